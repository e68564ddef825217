using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace PlanetDelta.Tests
{
    /// <summary>
    /// In a level: play, clear, lose a life, pause, help, game over and goodbye, with a pad.
    /// </summary>
    [Collection(GameCollection.Name)]
    public class PlayTests
    {
        /// <summary>
        /// A new Story game on easy, past the first comic and the help window: scene 0, level 0.
        /// </summary>
        internal static IEnumerable<object> IntoFirstLevel(GameRun g)
        {
            foreach (object o in g.ToMainMenu()) yield return o;
            PlanetDelta.saveData.difficulty = cMainMenu.CMM_DM_EASY;
            foreach (object o in g.Presses(Buttons.A, Buttons.A, Buttons.A)) yield return o;
            Assert.Equal(PlanetDelta.STATE_GAMEPLAY, g.State);
            foreach (object o in g.Press(Buttons.A)) yield return o;
            Assert.Equal(cGamePlay.STATE_INGAME, GameRun.Field<int>(g.GamePlay, "stateInGame"));
        }

        [Fact]
        public void ClearingALevelShowsTheSummaryAndSavesProgress()
        {
            GameRun.Play(g => Clear(g));
        }

        static IEnumerable<object> Clear(GameRun g)
        {
            foreach (object o in IntoFirstLevel(g)) yield return o;
            foreach (object o in g.Press(Buttons.A)) yield return o; // the help window
            foreach (object o in Player.ClearLevel(g)) yield return o;
            cSummaryMark summary = GameRun.Field<cSummaryMark>(g.GamePlay, "SummaryMark");
            foreach (object o in g.Until(() => summary.GetDisplayWindow(), 200, "the summary")) yield return o;
            yield return null; // the window works out its total as it is drawn
            // The total is the level's score with the time and chain bonuses; it becomes the score.
            int score = summary.GetTotalMark();
            Assert.True(score >= GameRun.Field<cAlien>(g.GamePlay, "mAlien").getPuntuacion());

            foreach (object o in g.Press(Buttons.A)) yield return o;
            Assert.False(summary.GetDisplayWindow());
            Assert.Equal(1, g.GamePlay.Level);
            Assert.True(PlanetDelta.saveData.scn0story[0]);
            Assert.Equal(7, PlanetDelta.saveData.lifes);
            Assert.Equal(score, PlanetDelta.saveData.score);
            Assert.Equal(score, GameRun.Field<cAlien>(g.GamePlay, "mAlien").getPuntuacion());
            SaveData saved = GameRun.Saved();
            Assert.True(saved.scn0story[0]);
            Assert.Equal(score, saved.score);
        }
    }
}
