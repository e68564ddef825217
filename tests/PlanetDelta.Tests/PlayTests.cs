using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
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
            // The launcher's hum, heard while A is held, stops as the ball flies.
            foreach (object o in g.Until(() => Player.Ready(g), 400, "a ready launcher")) yield return o;
            g.Hold(Buttons.A, true);
            Cue hum = null;
            foreach (object o in g.Until(() => (hum = GameRun.StaticField<Cue>(typeof(cMusicManager), "sound")).Name == "pulsador", 200, "the hum")) yield return o;
            Assert.False(hum.IsStopped);
            g.Hold(Buttons.A, false);
            foreach (object o in g.Until(() => GameRun.Field<int>(Player.Launcher(g), "mState") > cLauncher.LAUNCHER_STATE_RELEASE, 100, "the shot")) yield return o;
            Assert.True(hum.IsStopped);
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

        [Fact]
        public void ThePitRisesAndOverflowsAndRetryCostsOneLife()
        {
            GameRun.Play(g => Retry(g));
        }

        static IEnumerable<object> Retry(GameRun g)
        {
            foreach (object o in IntoFirstLevel(g)) yield return o;
            foreach (object o in g.Press(Buttons.A)) yield return o; // the help window
            // The pit rises after 10 shots that clear nothing, 15 on easy.
            cBallsManager balls = Player.Balls(g);
            PlanetDelta.saveData.difficulty = cMainMenu.CMM_DM_MEDIUM;
            Player.Load(g, "test_wall.lvl");
            Assert.Equal(10, GameRun.Field<int>(balls, "Temblor"));
            PlanetDelta.saveData.difficulty = cMainMenu.CMM_DM_EASY;
            Player.Load(g, "test_wall.lvl");
            for (int shot = 0; shot < 15; shot++)
                foreach (object o in Player.Miss(g)) yield return o;
            foreach (object o in g.Until(() => Player.Ready(g), 600, "the board to settle")) yield return o;
            Assert.Equal(0, GameRun.Field<int>(balls, "altura"));
            foreach (object o in Player.Miss(g)) yield return o;
            foreach (object o in g.Until(() => Player.Ready(g) || Player.Over(g), 600, "the pit to rise")) yield return o;
            Assert.Equal(1, GameRun.Field<int>(balls, "altura"));

            foreach (object o in Player.Overflow(g)) yield return o;
            cSummaryMark summary = GameRun.Field<cSummaryMark>(g.GamePlay, "SummaryMark");
            foreach (object o in g.Until(() => summary.GetDisplayWindow(), 600, "the failed window")) yield return o;
            Assert.Equal(6, g.GamePlay.GetLife());
            foreach (object o in g.Press(Buttons.A)) yield return o;
            Assert.NotEqual(cBallsManager.STATE_GAME_OVER, Player.Balls(g).GetState());
            Assert.Equal(0, g.GamePlay.Level);
            Assert.Equal(6, GameRun.Field<cAlien>(g.GamePlay, "mAlien").getLifes());
        }

        [Fact]
        public void TheFailedWindowsMenuLeavesAndTheLastLifeEndsInTheGameOverScreen()
        {
            SaveData save = new SaveData();
            save.scn0story[0] = true;
            save.lifes = 2;
            save.score = 3000;
            GameRun.Play(g => GameOver(g), GameRun.StorageWith(save));
        }

        /// <summary>
        /// Continue Story from the main menu into its meteor level, and lose it.
        /// </summary>
        static IEnumerable<object> ContinueAndLose(GameRun g)
        {
            foreach (object o in g.Presses(Buttons.A, Buttons.DPadDown, Buttons.A, Buttons.A)) yield return o;
            Assert.Equal(PlanetDelta.STATE_GAMEPLAY, g.State);
            foreach (object o in g.Press(Buttons.A)) yield return o; // the help window
            Player.Load(g, "test_wall.lvl");
            Assert.Equal(3000, GameRun.Field<cAlien>(g.GamePlay, "mAlien").getPuntuacion()); // the saved score
            foreach (object o in Player.Overflow(g)) yield return o;
            foreach (object o in g.Until(() => GameRun.Field<cSummaryMark>(g.GamePlay, "SummaryMark").GetDisplayWindow(), 600, "the failed window")) yield return o;
        }

        static IEnumerable<object> GameOver(GameRun g)
        {
            foreach (object o in g.ToMainMenu()) yield return o;
            PlanetDelta.saveData.difficulty = cMainMenu.CMM_DM_EASY;
            foreach (object o in ContinueAndLose(g)) yield return o;
            Assert.Equal(1, g.GamePlay.GetLife());
            // Left: Menu, A: the main menu.
            foreach (object o in g.Presses(Buttons.DPadLeft, Buttons.A)) yield return o;
            Assert.Equal(PlanetDelta.STATE_MENU, g.State);
            Assert.Equal(cMenu.STATE_MAIN_MENU, cMenu.stateMenu);
            Assert.Equal(1, PlanetDelta.saveData.lifes);

            // The last life: A on the failed window gives the game-over screen with the score, the
            // saved one plus any group a missed shot cleared by chance.
            foreach (object o in ContinueAndLose(g)) yield return o;
            Assert.Equal(0, g.GamePlay.GetLife());
            int score = GameRun.Field<cAlien>(g.GamePlay, "mAlien").getPuntuacion();
            foreach (object o in g.Press(Buttons.A)) yield return o;
            Assert.Equal(PlanetDelta.CM_STATE_GAME_OVER, g.State);
            Assert.Equal(score, g.GamePlay.GetMark());
            foreach (object o in g.Press(Buttons.A)) yield return o;
            Assert.Equal(PlanetDelta.STATE_MENU, g.State);
            Assert.Equal(cMenu.STATE_MAIN_MENU, cMenu.stateMenu);
            Assert.False(PlanetDelta.saveData.scn0story[0]);
        }

        [Fact]
        public void AGasBallRisesFromTheTopRowWithoutLeavingTheBoard()
        {
            GameRun.Play(g => Gas(g));
        }

        static IEnumerable<object> Gas(GameRun g)
        {
            foreach (object o in IntoFirstLevel(g)) yield return o;
            foreach (object o in g.Press(Buttons.A)) yield return o; // the help window
            Player.Load(g, "test_gas.lvl");
            foreach (object o in g.Until(() => Player.Ready(g), 400, "the board to settle")) yield return o;
            // It rose to the top row, which holds no ball.
            cBall[][] m = GameRun.Field<cBall[][]>(Player.Balls(g), "matrix");
            Assert.Null(m[0][13]);
            Assert.Null(m[0][14]);
        }

        [Fact]
        public void TheHelpWindowClosesOnAThenBSwapsAndXAndYBuyOnceWithThePoints()
        {
            SaveData save = new SaveData();
            save.scn0story[0] = true;
            save.lifes = 3;
            save.score = 45000;
            GameRun.Play(g => Buy(g), GameRun.StorageWith(save));
        }

        static IEnumerable<object> Buy(GameRun g)
        {
            foreach (object o in g.ToMainMenu()) yield return o;
            PlanetDelta.saveData.difficulty = cMainMenu.CMM_DM_EASY;
            foreach (object o in g.Presses(Buttons.A, Buttons.DPadDown, Buttons.A, Buttons.A)) yield return o;
            Assert.Equal(1, g.GamePlay.Level);
            cHelpGamePlay help = GameRun.Field<cHelpGamePlay>(g.GamePlay, "HelpGamePlay");
            Assert.True(help.GetDisplayLevel());
            foreach (object o in g.Press(Buttons.A)) yield return o;
            Assert.False(help.GetDisplayLevel());

            cBallsManager balls = Player.Balls(g);
            cAlien alien = GameRun.Field<cAlien>(g.GamePlay, "mAlien");
            Assert.Equal(15, GameRun.Field<int>(balls, "Temblor")); // shots before the pit rises, on easy
            Player.Load(g, "test_chain.lvl");
            foreach (object o in g.Until(() => Player.Ready(g), 400, "a ready launcher")) yield return o;

            // X: a rainbow ball comes next, for 10,000; Y waits while it is there.
            foreach (object o in g.Press(Buttons.X)) yield return o;
            Assert.Equal(cBall.RAINBOW, balls.initBall2.GetColor());
            Assert.Equal(35000, alien.getPuntuacion());
            foreach (object o in g.Press(Buttons.Y)) yield return o;
            Assert.Equal(35000, alien.getPuntuacion());

            // B swaps the two balls; then Y: a bomb comes next, for 25,000.
            int first = balls.initBall1.GetColor();
            foreach (object o in g.Press(Buttons.B)) yield return o;
            foreach (object o in g.Until(() => Player.Ready(g), 400, "the swap")) yield return o;
            Assert.Equal(cBall.RAINBOW, balls.initBall1.GetColor());
            Assert.Equal(first, balls.initBall2.GetColor());
            foreach (object o in g.Press(Buttons.Y)) yield return o;
            Assert.Equal(cBall.EXP_BOMB, balls.initBall2.GetColor());
            Assert.Equal(10000, alien.getPuntuacion());

            // Once a level each: after a shot, X buys nothing though the points are there.
            foreach (object o in Player.Fire(g, 0)) yield return o;
            foreach (object o in g.Until(() => Player.Ready(g), 600, "the board to settle")) yield return o;
            int points = alien.getPuntuacion();
            Assert.True(points >= 10000);
            foreach (object o in g.Press(Buttons.X)) yield return o;
            Assert.Equal(points, alien.getPuntuacion());
            Assert.NotEqual(cBall.RAINBOW, balls.initBall2.GetColor());

            // The bomb lands beside the chained ball at (5, 2), whose blast is drawn on the screen.
            Assert.Equal(cBall.EXP_BOMB, balls.initBall1.GetColor());
            foreach (object o in Player.Fire(g, 10)) yield return o;
            List<cFX> blasts = GameRun.Field<List<cFX>>(GameRun.Field<cFXManager>(balls, "mFXManager"), "listFX");
            System.Predicate<cFX> chained = f => f.getBomba() && f.getCellX() == 5 && f.getCellY() == 2;
            foreach (object o in g.Until(() => blasts.Exists(chained), 600, "the chained ball's blast")) yield return o;
            Vector2 at = GameRun.Field<ADImage>(blasts.Find(chained), "mFX").GetPos();
            Assert.InRange(at.X, 0f, 1f);
            Assert.InRange(at.Y, 0f, 1f);
        }

        [Fact]
        public void PauseSetsTheVolumeResumesAndSavesAndItsExitLeavesForTheMenu()
        {
            GameRun.Play(g => Pause(g));
        }

        static IEnumerable<object> Pause(GameRun g)
        {
            foreach (object o in IntoFirstLevel(g)) yield return o;
            foreach (object o in g.Press(Buttons.A)) yield return o; // the help window
            foreach (object o in g.Press(Buttons.Start)) yield return o;
            Assert.True(cEscapeMenu.GetActiveEsc());
            // Up, Up: Music; Left: one step down, heard at once.
            foreach (object o in g.Presses(Buttons.DPadUp, Buttons.DPadUp, Buttons.DPadLeft)) yield return o;
            Assert.Equal(2, PlanetDelta.saveData.musicLevel);
            Assert.Equal(0.4f, GameRun.Volume("musicCat"), 3);
            // B resumes and saves.
            foreach (object o in g.Press(Buttons.B)) yield return o;
            Assert.False(cEscapeMenu.GetActiveEsc());
            Assert.Equal(2, GameRun.Saved().musicLevel);

            // Start, A on Back resumes too.
            foreach (object o in g.Presses(Buttons.Start, Buttons.A)) yield return o;
            Assert.False(cEscapeMenu.GetActiveEsc());
            Assert.Equal(PlanetDelta.STATE_GAMEPLAY, g.State);

            // Start, Left: Exit, A: are you sure (on No), Left: Yes, A: the main menu.
            foreach (object o in g.Presses(Buttons.Start, Buttons.DPadLeft, Buttons.A)) yield return o;
            Assert.True(GameRun.Field<cEscapeMenu>(g.GamePlay, "EscapeMenu").GetStateEsc());
            foreach (object o in g.Presses(Buttons.DPadLeft, Buttons.A)) yield return o;
            Assert.Equal(PlanetDelta.STATE_MENU, g.State);
            Assert.Equal(cMenu.STATE_MAIN_MENU, cMenu.stateMenu);
        }
    }
}
