/*
 * Plays the real game through GameRun and its virtual pad: each test hands Play a script whose
 * steps run one update at a time inside the game's Update, so every Assert checks the game between
 * updates and a failing one throws from that Update. Each script boots to the main menu, whose
 * cursor starts on Story, and walks it with D-pad moves and A, B or X presses. Scripts that end by
 * the game quitting set GameRun.step before the quitting press, and their test checks that step
 * and that the script never ran out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace PlanetDelta.Tests
{
    /// <summary>
    /// The main menu's jobs, played with a pad on the real game.
    /// </summary>
    [Collection(GameCollection.Name)]
    public class MenuTests
    {
        [Fact]
        public void OptionsSetVolumesDifficultyAndRumbleAndCloseOnB()
        {
            GameRun.Play(g => Options(g));
        }

        static IEnumerable<object> Options(GameRun g)
        {
            foreach (object o in g.ToMainMenu()) yield return o;
            // Right moves from Story to Options, and A opens its window, number 1.
            foreach (object o in g.Presses(Buttons.DPadRight, Buttons.A)) yield return o;
            Assert.True(g.MainMenu.GetActiveWindow(1));

            // Music: one step down from the default 3, then to the far left, which is mute.
            foreach (object o in g.Press(Buttons.DPadLeft)) yield return o;
            Assert.Equal(2, PlanetDelta.saveData.musicLevel);
            // The last argument compares to three decimal places; this and the FX check below pin
            // level 2 to 0.4 and level 4 to 0.8.
            Assert.Equal(0.4f, GameRun.Volume("musicCat"), 3);
            foreach (object o in g.Presses(Buttons.DPadLeft, Buttons.DPadLeft, Buttons.DPadLeft)) yield return o;
            // From 2, the first two presses reach 0; the third leaves it there, as the bar stops
            // at its left end.
            Assert.Equal(0, PlanetDelta.saveData.musicLevel);
            Assert.Equal(0f, GameRun.Volume("musicCat"));

            // FX one step up; difficulty Medium to Hard; rumble Yes to No.
            foreach (object o in g.Presses(Buttons.DPadDown, Buttons.DPadRight)) yield return o;
            Assert.Equal(4, PlanetDelta.saveData.soundLevel);
            Assert.Equal(0.8f, GameRun.Volume("soundCat"), 3);
            foreach (object o in g.Presses(Buttons.DPadDown, Buttons.DPadRight)) yield return o;
            Assert.Equal(2, PlanetDelta.saveData.difficulty);
            foreach (object o in g.Presses(Buttons.DPadDown, Buttons.DPadRight)) yield return o;
            Assert.Equal(1, PlanetDelta.saveData.rumble);

            // With Rumble now No, a timed vibration asked for after clearing any running one
            // leaves the timer at 0.
            PlanetDelta.buttonStates1.stopRumbling();
            PlanetDelta.buttonStates1.rumble(500, 0.2f, 0.2f);
            Assert.Equal(0, PlanetDelta.buttonStates1.rumbleTime);

            foreach (object o in g.Press(Buttons.B)) yield return o;
            Assert.False(g.MainMenu.GetActiveWindow(1));
            Assert.Equal(cMenu.STATE_MAIN_MENU, cMenu.stateMenu);
        }

        [Fact]
        public void HighScoresShowStoryOrArcadeAndBReturnsToOptions()
        {
            GameRun.Play(g => HighScores(g));
        }

        static IEnumerable<object> HighScores(GameRun g)
        {
            foreach (object o in g.ToMainMenu()) yield return o;
            foreach (object o in g.Presses(Buttons.DPadRight, Buttons.A)) yield return o;
            // Music, FX, Difficulty, Rumble, Scores
            foreach (object o in g.Presses(Buttons.DPadDown, Buttons.DPadDown, Buttons.DPadDown, Buttons.DPadDown, Buttons.A)) yield return o;
            // Score is a private field of the Options screen, read by reflection.
            cScore score = GameRun.Field<cScore>(g.Menu.Options, "Score");
            Assert.True(score.GetDisplayScore());
            Assert.Equal(cMainMenu.CMM_MODE_NORMAL, score.gMode);
            // Play starts from a new ScoreData, so this is the default table's top score for the
            // current difficulty.
            Assert.Equal(60000, PlanetDelta.scoreData.storyScores[PlanetDelta.saveData.difficulty][0].score);

            // Right and Left switch the table between arcade and story.
            foreach (object o in g.Press(Buttons.DPadRight)) yield return o;
            Assert.Equal(cMainMenu.CMM_MODE_CONTINUOUS, score.gMode);
            foreach (object o in g.Press(Buttons.DPadLeft)) yield return o;
            Assert.Equal(cMainMenu.CMM_MODE_NORMAL, score.gMode);

            // B leaves the table but not Options: the window stays open with its rows shown.
            foreach (object o in g.Press(Buttons.B)) yield return o;
            Assert.False(score.GetDisplayScore());
            Assert.True(g.MainMenu.GetActiveWindow(1));
            Assert.True(GameRun.Field<bool>(g.Menu.Options, "displayOptionsContent"));
        }

        [Fact]
        public void CreditsScrollToTheMainMenuAndBLeavesEarly()
        {
            GameRun.Play(g => Credits(g));
        }

        static IEnumerable<object> Credits(GameRun g)
        {
            foreach (object o in g.ToMainMenu()) yield return o;
            // Left from Story lands on Credits.
            foreach (object o in g.Presses(Buttons.DPadLeft, Buttons.A)) yield return o;
            Assert.Equal(cMenu.STATE_CREDITS, cMenu.stateMenu);
            Assert.True(cCredits.cont > 0);
            foreach (object o in g.Press(Buttons.B)) yield return o;
            Assert.Equal(cMenu.STATE_MAIN_MENU, cMenu.stateMenu);

            // The cursor is still on Credits, so A opens them again; this time they run to their
            // end.
            foreach (object o in g.Press(Buttons.A)) yield return o;
            Assert.Equal(cMenu.STATE_CREDITS, cMenu.stateMenu);
            // 500 updates bound the scroll; the credits return to the main menu by themselves,
            // with the game still in its menu state.
            foreach (object o in g.Until(() => cMenu.stateMenu != cMenu.STATE_CREDITS, 500, "the end of the credits")) yield return o;
            Assert.Equal(cMenu.STATE_MAIN_MENU, cMenu.stateMenu);
            Assert.Equal(PlanetDelta.STATE_MENU, g.State);
        }

        [Fact]
        public void TheTrialDisablesArcadeAndPracticeAndExitsThroughTheEndOfDemo()
        {
            // Console output is caught to see the store stub's message, and restored in finally
            // even when Play throws.
            StringWriter console = new StringWriter();
            TextWriter stdout = Console.Out;
            Console.SetOut(console);
            try
            {
                GameRun game = GameRun.Play(g => Trial(g));
                Assert.Equal("A on the end-of-demo screen", game.step);
                // scriptEnded false means the game quit on its own before the script ran out.
                Assert.False(game.scriptEnded, "A on the end-of-demo screen quits");
            }
            finally
            {
                Console.SetOut(stdout);
            }
            Assert.Contains("Marketplace", console.ToString());
            // Checked after Play: the store request has left the game a trial.
            Assert.True(Guide.IsTrialMode);
        }

        static IEnumerable<object> Trial(GameRun g)
        {
            foreach (object o in g.ToMainMenu()) yield return o;
            // Arcade and Practice are there, disabled: A on them opens nothing.
            foreach (object o in g.Presses(Buttons.DPadDown, Buttons.A)) yield return o;
            Assert.Equal(cMenu.STATE_MAIN_MENU, cMenu.stateMenu);
            Assert.False(g.MainMenu.GetActiveWindow(0));
            // The second Down reaches Practice.
            foreach (object o in g.Presses(Buttons.DPadDown, Buttons.A)) yield return o;
            Assert.Equal(cMenu.STATE_MAIN_MENU, cMenu.stateMenu);
            Assert.Equal(PlanetDelta.STATE_MENU, g.State);

            // Practice, Right: Exit, A: the end-of-demo screen. B returns to the menu.
            foreach (object o in g.Presses(Buttons.DPadRight, Buttons.A)) yield return o;
            Assert.Equal(PlanetDelta.STATE_END_DEMO, g.State);
            foreach (object o in g.Press(Buttons.B)) yield return o;
            Assert.Equal(PlanetDelta.STATE_MENU, g.State);
            Assert.Equal(cMenu.STATE_MAIN_MENU, cMenu.stateMenu);
            // Back from the end-of-demo screen, the menu song plays again.
            Assert.Equal("menu", GameRun.StaticField<string>(typeof(cMusicManager), "currentSong"));

            // X asks the store and returns to the menu, still a trial.
            foreach (object o in g.Press(Buttons.A)) yield return o;
            Assert.Equal(PlanetDelta.STATE_END_DEMO, g.State);
            foreach (object o in g.Press(Buttons.X)) yield return o;
            Assert.Equal(PlanetDelta.STATE_MENU, g.State);
            Assert.True(Guide.IsTrialMode);

            foreach (object o in g.Press(Buttons.A)) yield return o;
            Assert.Equal(PlanetDelta.STATE_END_DEMO, g.State);
            g.step = "A on the end-of-demo screen";
            // Once the game quits, Update stops advancing the script, so the Assert.Fail below
            // runs only if A did not quit.
            foreach (object o in g.Press(Buttons.A)) yield return o;
            Assert.Fail("A on the end-of-demo screen did not quit");
        }

        [Fact]
        public void ExitInTheFullGameAsksYesOrNo()
        {
            GameRun game = GameRun.Play(g => Exit(g));
            Assert.Equal("Yes", game.step);
            Assert.False(game.scriptEnded, "Yes quits");
        }

        static IEnumerable<object> Exit(GameRun g)
        {
            // Play forces trial mode before the game starts, so the full game is set from inside
            // the script, which first runs in the game's Update.
            Guide.SimulateTrialMode = false;
            foreach (object o in g.ToMainMenu()) yield return o;
            // Story, Right: Options, Down: Exit, A: the confirm over the menu, on No.
            foreach (object o in g.Presses(Buttons.DPadRight, Buttons.DPadDown, Buttons.A)) yield return o;
            // In the full game, Exit asks before quitting, and the game stays in its menu state
            // while it asks.
            Assert.True(g.MainMenu.GetDisplayExitWindow());
            Assert.Equal(PlanetDelta.STATE_MENU, g.State);
            Assert.Equal(cMenu.STATE_MAIN_MENU, cMenu.stateMenu);
            g.step = "No";
            // The confirm opens on No, so A here closes it without quitting.
            foreach (object o in g.Press(Buttons.A)) yield return o;
            Assert.False(g.MainMenu.GetDisplayExitWindow());
            Assert.Equal(PlanetDelta.STATE_MENU, g.State);

            // B closes it too.
            foreach (object o in g.Press(Buttons.A)) yield return o;
            Assert.True(g.MainMenu.GetDisplayExitWindow());
            foreach (object o in g.Press(Buttons.B)) yield return o;
            Assert.False(g.MainMenu.GetDisplayExitWindow());
            Assert.Equal(PlanetDelta.STATE_MENU, g.State);
            Assert.Equal(cMenu.STATE_MAIN_MENU, cMenu.stateMenu);

            foreach (object o in g.Press(Buttons.A)) yield return o;
            Assert.True(g.MainMenu.GetDisplayExitWindow());
            g.step = "Yes";
            // Left moves the confirm from No to Yes; the Assert.Fail runs only if that A does not
            // quit.
            foreach (object o in g.Presses(Buttons.DPadLeft, Buttons.A)) yield return o;
            Assert.Fail("Yes did not quit");
        }

        [Fact]
        public void XInTheMainMenuAsksTheStoreForTheSignedInProfile()
        {
            StringWriter console = new StringWriter();
            TextWriter stdout = Console.Out;
            Console.SetOut(console);
            try
            {
                // This script ends by itself, so GameRun exits the game after it.
                GameRun.Play(g => Buy(g));
            }
            finally
            {
                Console.SetOut(stdout);
            }
            // The stub's ShowMarketplace prints the PlayerIndex it receives, so One shows that the
            // request came from pad One, where the signed-in profile is.
            Assert.Contains("Marketplace asked for by One", console.ToString());
        }

        static IEnumerable<object> Buy(GameRun g)
        {
            foreach (object o in g.ToMainMenu()) yield return o;
            foreach (object o in g.Press(Buttons.X)) yield return o;
            Assert.Equal(cMenu.STATE_MAIN_MENU, cMenu.stateMenu);
            Assert.True(Guide.IsTrialMode);
        }
    }
}
