using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace PlanetDelta.Tests
{
    /// <summary>
    /// Options, progress and high scores kept across runs of the game, in one save folder.
    /// </summary>
    [Collection(GameCollection.Name)]
    public class SaveTests
    {
        [Fact]
        public void OptionsProgressAndHighScoresComeBackAtTheNextStart()
        {
            string folder = Directory.CreateTempSubdirectory("planetdelta").FullName;
            GameRun.Play(g => FirstRun(g), folder);
            GameRun.Play(g => NextRun(g), folder);
        }

        static IEnumerable<object> FirstRun(GameRun g)
        {
            foreach (object o in g.ToMainMenu()) yield return o;
            // A high score, as a game over records it.
            new cProgress().saveScore(PlanetDelta.scoreData.storyScores[cMainMenu.CMM_DM_EASY], 77777, cProfile.profileName);
            // Options: Down, Down: Difficulty; Left: Easy; B closes and saves.
            foreach (object o in g.Presses(Buttons.DPadRight, Buttons.A, Buttons.DPadDown, Buttons.DPadDown, Buttons.DPadLeft, Buttons.B)) yield return o;
            Assert.Equal(cMainMenu.CMM_DM_EASY, PlanetDelta.saveData.difficulty);
            // Story, New, the world map, the comic: clear the first level.
            foreach (object o in g.Presses(Buttons.DPadLeft, Buttons.A, Buttons.A, Buttons.A, Buttons.A)) yield return o;
            foreach (object o in Player.ClearAndClose(g)) yield return o;
            Assert.True(PlanetDelta.saveData.scn0story[0]);
        }

        static IEnumerable<object> NextRun(GameRun g)
        {
            Assert.Equal(cMainMenu.CMM_DM_MEDIUM, PlanetDelta.saveData.difficulty);
            foreach (object o in g.ToMainMenu()) yield return o;
            yield return null;
            Assert.Equal(Environment.UserName, g.Menu.Profile.getProfileName());
            Assert.Equal(cMainMenu.CMM_DM_EASY, PlanetDelta.saveData.difficulty);
            Assert.True(PlanetDelta.saveData.scn0story[0]);
            Assert.Equal(7, PlanetDelta.saveData.lifes);
            Assert.Equal(77777, PlanetDelta.scoreData.storyScores[cMainMenu.CMM_DM_EASY][0].score);
            // Story, A; Down: Continue is offered, A: the world map.
            foreach (object o in g.Presses(Buttons.A, Buttons.DPadDown, Buttons.A)) yield return o;
            Assert.Equal(cMenu.STATE_SELECT_SCENERY, cMenu.stateMenu);
            Assert.False(g.MainMenu.GetNewOrContinue());
        }

        [Fact]
        public void APadWithNoProfilePlaysAsGuestAndSavesNothing()
        {
            string folder = Directory.CreateTempSubdirectory("planetdelta").FullName;
            GameRun.Play(g => Guest(g), folder);
            Assert.Empty(Directory.GetFileSystemEntries(folder, "*", SearchOption.AllDirectories));
        }

        static IEnumerable<object> Guest(GameRun g)
        {
            g.pad = 1;
            foreach (object o in g.ToMainMenu()) yield return o;
            yield return null;
            Assert.Equal(PlayerIndex.Two, PlanetDelta.playerIndex);
            Assert.Equal("Guest", g.Menu.Profile.getProfileName());
            // Options: Left: music down; B closes and would save.
            foreach (object o in g.Presses(Buttons.DPadRight, Buttons.A, Buttons.DPadLeft, Buttons.B)) yield return o;
            Assert.Equal(2, PlanetDelta.saveData.musicLevel);
            Assert.False(g.MainMenu.GetActiveWindow(1));
        }
    }
}
