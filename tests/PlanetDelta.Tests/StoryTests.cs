/*
 * Each test hands GameRun.Play a static iterator that re-yields every step of GameRun's own
 * scripts (ToMainMenu, Press, Presses, Until) and of Player.ClearAndClose, asserting between them,
 * so each assertion sees the game only after the preceding steps have run. Tests that need
 * progress seed it by passing StorageWith a prepared SaveData; the others pass no storage. Private
 * fields such as stateInGame, mAlien, displayLost, currentSong and music are read by name through
 * GameRun.Field and StaticField, so renaming them breaks these tests at run time rather than at
 * compile time. The scripts also read and write shared statics (cMenu.stateMenu,
 * PlanetDelta.saveData, Guide.SimulateTrialMode), which is why the class sits in a named xUnit
 * collection: tests in one collection are not run in parallel.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace PlanetDelta.Tests
{
    /// <summary>
    /// Into a level: the modes, the world map, the level map and the comics, played with a pad.
    /// </summary>
    [Collection(GameCollection.Name)]
    public class StoryTests
    {
        [Fact]
        public void NewStoryStartsSceneZeroWithTheFirstComicAndTheDifficultysLives()
        {
            GameRun.Play(g => NewStory(g));
        }

        static IEnumerable<object> NewStory(GameRun g)
        {
            foreach (object o in g.ToMainMenu()) yield return o;
            // Easy is written into the shared save data once the main menu is up; the seven lives
            // asserted below belong to this difficulty, not to any stored value.
            PlanetDelta.saveData.difficulty = cMainMenu.CMM_DM_EASY;
            // Story, A: New or Continue; New, A: the world map.
            foreach (object o in g.Presses(Buttons.A, Buttons.A)) yield return o;
            Assert.Equal(cMenu.STATE_SELECT_SCENERY, cMenu.stateMenu);
            // Here a single A reaches gameplay with no Until, so the scenery's first level starts
            // directly from the world map.
            foreach (object o in g.Press(Buttons.A)) yield return o;
            Assert.Equal(PlanetDelta.STATE_GAMEPLAY, g.State);
            cGamePlay play = g.GamePlay;
            Assert.Equal(0, play.Scene);
            Assert.Equal(0, play.Level);
            Assert.Equal(cGamePlay.STATE_FIRST_INTRO, GameRun.Field<int>(play, "stateInGame"));
            Assert.Equal(7, GameRun.Field<cAlien>(play, "mAlien").getLifes());
            Assert.Equal("comic_intro", GameRun.StaticField<string>(typeof(cMusicManager), "currentSong"));
            // The cue is captured while the comic plays so the same object can be checked as
            // stopped after the skip, rather than whatever cue is current then.
            Cue comic = GameRun.StaticField<Cue>(typeof(cMusicManager), "music");
            Assert.False(comic.IsStopped);

            // A skips the comic: the level is on, and its music takes the comic's place.
            foreach (object o in g.Press(Buttons.A)) yield return o;
            Assert.Equal(cGamePlay.STATE_INGAME, GameRun.Field<int>(play, "stateInGame"));
            Assert.Equal("Meteor_loop1", GameRun.StaticField<string>(typeof(cMusicManager), "currentSong"));
            Assert.True(comic.IsStopped);
        }

        /// <summary>
        /// Nine scene-0 story flags plus scn1story[0] and [1] put Continue at scenery 1 with the
        /// branch after level 1 next; the 4 lives and 5000 score are checked on the alien in
        /// ContinueStory, and other tests start from this and change lives or score.
        /// </summary>
        static SaveData StoryProgress()
        {
            SaveData save = new SaveData();
            for (int i = 0; i < 9; i++)
                save.scn0story[i] = true;
            save.scn1story[0] = true;
            save.scn1story[1] = true;
            save.lifes = 4;
            save.score = 5000;
            return save;
        }

        [Fact]
        public void ContinueStoryOpensTheCurrentSceneryAndItsBranch()
        {
            GameRun.Play(g => ContinueStory(g), GameRun.StorageWith(StoryProgress()));
        }

        static IEnumerable<object> ContinueStory(GameRun g)
        {
            foreach (object o in g.ToMainMenu()) yield return o;
            // Story, A; Down: Continue, A: the world map at the current scenery.
            foreach (object o in g.Presses(Buttons.A, Buttons.DPadDown, Buttons.A)) yield return o;
            Assert.Equal(cMenu.STATE_SELECT_SCENERY, cMenu.stateMenu);
            // Scenery 1 because every scene-0 flag in StoryProgress is set.
            Assert.Equal(1, g.Menu.SceneryMap.scenery);
            foreach (object o in g.Press(Buttons.A)) yield return o;
            Assert.Equal(cMenu.STATE_SELECT_LEVEL, cMenu.stateMenu);
            // B goes back to the world map.
            foreach (object o in g.Press(Buttons.B)) yield return o;
            Assert.Equal(cMenu.STATE_SELECT_SCENERY, cMenu.stateMenu);
            foreach (object o in g.Press(Buttons.A)) yield return o;
            Assert.Equal(cMenu.STATE_SELECT_LEVEL, cMenu.stateMenu);

            // The branch after level 1 offers levels 2 and 3: Right picks 3, A plays it.
            foreach (object o in g.Presses(Buttons.DPadRight, Buttons.A)) yield return o;
            // Unlike the first level in NewStory, a level chosen on the level map is waited for:
            // Until keeps yielding until gameplay starts, with 200 as its bound and the text
            // naming what was awaited.
            foreach (object o in g.Until(() => g.State == PlanetDelta.STATE_GAMEPLAY, 200, "the level")) yield return o;
            cGamePlay play = g.GamePlay;
            Assert.Equal(1, play.Scene);
            Assert.Equal(3, play.Level);
            cAlien alien = GameRun.Field<cAlien>(play, "mAlien");
            // Lives and score come from the save (4 and 5000), not from the difficulty.
            Assert.Equal(4, alien.getLifes());
            Assert.Equal(5000, alien.getPuntuacion());
        }

        [Fact]
        public void ClearedLevelsOfASceneryReturnToItsLevelMapAtTheBranch()
        {
            // No scene-1 flag is set, so scenery 1 opens at level 0.
            SaveData save = new SaveData();
            for (int i = 0; i < 9; i++)
                save.scn0story[i] = true;
            save.lifes = 4;
            GameRun.Play(g => SceneryOneLevels(g), GameRun.StorageWith(save));
        }

        static IEnumerable<object> SceneryOneLevels(GameRun g)
        {
            foreach (object o in g.ToMainMenu()) yield return o;
            PlanetDelta.saveData.difficulty = cMainMenu.CMM_DM_EASY;
            // Continue, the world map at scenery 1, A: its level map, A: level 0.
            foreach (object o in g.Presses(Buttons.A, Buttons.DPadDown, Buttons.A, Buttons.A, Buttons.A)) yield return o;
            foreach (object o in g.Until(() => g.State == PlanetDelta.STATE_GAMEPLAY, 200, "the level")) yield return o;
            Assert.Equal(1, g.GamePlay.Scene);
            Assert.Equal(0, g.GamePlay.Level);
            foreach (object o in Player.ClearAndClose(g)) yield return o;
            // Level 1 follows in the game; once it is cleared, the level map of scenery 1.
            Assert.Equal(1, g.GamePlay.Level);
            foreach (object o in Player.ClearAndClose(g)) yield return o;
            // After the second clear the game does leave gameplay, so the test waits for the menu
            // state before checking the map.
            foreach (object o in g.Until(() => g.State == PlanetDelta.STATE_MENU, 200, "the map")) yield return o;
            Assert.Equal(cMenu.STATE_SELECT_LEVEL, cMenu.stateMenu);
            Assert.Equal(1, g.Menu.SceneryMap.scenery);
            // At the branch, Left picks level 2, A plays it.
            foreach (object o in g.Presses(Buttons.DPadLeft, Buttons.A)) yield return o;
            foreach (object o in g.Until(() => g.State == PlanetDelta.STATE_GAMEPLAY, 200, "the level")) yield return o;
            Assert.Equal(1, g.GamePlay.Scene);
            Assert.Equal(2, g.GamePlay.Level);
        }

        [Fact]
        public void ContinueIsNotOfferedWithNoLivesLeft()
        {
            SaveData save = StoryProgress();
            // Zero lives removes Continue, so Down from New lands on Back and A stays on the main
            // menu.
            save.lifes = 0;
            GameRun.Play(g => NoContinue(g), GameRun.StorageWith(save));
        }

        static IEnumerable<object> NoContinue(GameRun g)
        {
            foreach (object o in g.ToMainMenu()) yield return o;
            // Story, A; Down goes from New straight to Back.
            foreach (object o in g.Presses(Buttons.A, Buttons.DPadDown, Buttons.A)) yield return o;
            Assert.Equal(cMenu.STATE_MAIN_MENU, cMenu.stateMenu);
        }

        [Fact]
        public void NewStoryOverProgressAsksFirstAndYesWipesIt()
        {
            GameRun.Play(g => LostProgress(g), GameRun.StorageWith(StoryProgress()));
        }

        static IEnumerable<object> LostProgress(GameRun g)
        {
            foreach (object o in g.ToMainMenu()) yield return o;
            // Story, A; New, A: the lost-progress question, on No. No keeps the progress.
            foreach (object o in g.Presses(Buttons.A, Buttons.A)) yield return o;
            // displayLost is the flag for the lost-progress question; with progress stored, New
            // raises it instead of opening the world map.
            Assert.True(GameRun.Field<bool>(g.MainMenu, "displayLost"));
            // The question opens on No, so a plain A answers No and the progress stays.
            foreach (object o in g.Press(Buttons.A)) yield return o;
            Assert.False(GameRun.Field<bool>(g.MainMenu, "displayLost"));
            Assert.Equal(cMenu.STATE_MAIN_MENU, cMenu.stateMenu);
            Assert.True(PlanetDelta.saveData.scn1story[0]);

            foreach (object o in g.Press(Buttons.A)) yield return o;
            Assert.True(GameRun.Field<bool>(g.MainMenu, "displayLost"));
            // Left moves the answer to Yes; A then clears the story flags of scenes 0 and 1 and
            // the lives, and opens the world map for a new story.
            foreach (object o in g.Presses(Buttons.DPadLeft, Buttons.A)) yield return o;
            Assert.Equal(cMenu.STATE_SELECT_SCENERY, cMenu.stateMenu);
            Assert.False(PlanetDelta.saveData.scn0story[0]);
            Assert.False(PlanetDelta.saveData.scn1story[0]);
            Assert.Equal(0, PlanetDelta.saveData.lifes);
        }

        [Fact]
        public void TheTrialStopsAtTheEndOfDemoAfterSceneOneLevelTwo()
        {
            SaveData save = StoryProgress();
            // Raising the score to 50000 makes the score-table check below pass.
            save.score = 50000; // enough for the high scores
            GameRun.Play(g => TrialEnd(g), GameRun.StorageWith(save));
        }

        static IEnumerable<object> TrialEnd(GameRun g)
        {
            foreach (object o in g.ToMainMenu()) yield return o;
            PlanetDelta.saveData.difficulty = cMainMenu.CMM_DM_EASY;
            // Continue, the world map at scenery 1, Left: level 2 of the branch.
            foreach (object o in g.Presses(Buttons.A, Buttons.DPadDown, Buttons.A, Buttons.A, Buttons.DPadLeft, Buttons.A)) yield return o;
            foreach (object o in g.Until(() => g.State == PlanetDelta.STATE_GAMEPLAY, 200, "the level")) yield return o;
            Assert.Equal(2, g.GamePlay.Level);
            foreach (object o in Player.ClearAndClose(g)) yield return o;

            // Clearing scene 1 level 2 ends in the end-of-demo state instead of the next level or
            // a map.
            Assert.Equal(PlanetDelta.STATE_END_DEMO, g.State);
            // The save began with scn1story[0] set, yet it reads false once the demo has ended.
            Assert.False(PlanetDelta.saveData.scn1story[0]);
            // The run's score is entered in the easy story table under the current profile name.
            Assert.Contains(PlanetDelta.scoreData.storyScores[cMainMenu.CMM_DM_EASY], e => e.player == cProfile.profileName);
            // B: the menu, with its music.
            foreach (object o in g.Press(Buttons.B)) yield return o;
            Assert.Equal(PlanetDelta.STATE_MENU, g.State);
            Assert.Equal(cMenu.STATE_MAIN_MENU, cMenu.stateMenu);
            // Leaving the demo screen with B also switches the music back to the menu song.
            Assert.Equal("menu", GameRun.StaticField<string>(typeof(cMusicManager), "currentSong"));
        }

        /// <summary>
        /// Reads the private in-game state of the current gameplay by name.
        /// </summary>
        static int StateInGame(GameRun g)
        {
            return GameRun.Field<int>(g.GamePlay, "stateInGame");
        }

        [Fact]
        public void ArcadeRunsTheLevelsInItsOrder()
        {
            GameRun.Play(g => Arcade(g));
        }

        static IEnumerable<object> Arcade(GameRun g)
        {
            // Trial mode is switched off before the menu is reached, as Practice does too.
            Guide.SimulateTrialMode = false;
            foreach (object o in g.ToMainMenu()) yield return o;
            PlanetDelta.saveData.difficulty = cMainMenu.CMM_DM_EASY;
            // Practice stays disabled until meteor level 8 is cleared: Up, A opens nothing.
            foreach (object o in g.Presses(Buttons.DPadUp, Buttons.A)) yield return o;
            Assert.Equal(cMenu.STATE_MAIN_MENU, cMenu.stateMenu);
            // Down: Story, Down: Arcade, A; New, A; the world map, A; A skips the comic.
            foreach (object o in g.Presses(Buttons.DPadDown, Buttons.DPadDown, Buttons.A, Buttons.A, Buttons.A)) yield return o;
            Assert.Equal(PlanetDelta.STATE_GAMEPLAY, g.State);
            Assert.Equal(cMainMenu.CMM_MODE_CONTINUOUS, g.GamePlay.gameMode);
            // This A skips the opening comic; the level numbers below apply only after it.
            foreach (object o in g.Press(Buttons.A)) yield return o;
            Assert.Equal(0, g.GamePlay.Level);
            foreach (object o in Player.ClearAndClose(g)) yield return o;
            Assert.Equal(1, g.GamePlay.Level);
            // Arcade clears are stored in their own flags and lives: scn0arcade[0] is set while
            // scn0story[0] stays false, and lifesArcade holds the easy count of 7.
            Assert.True(PlanetDelta.saveData.scn0arcade[0]);
            Assert.False(PlanetDelta.saveData.scn0story[0]);
            Assert.Equal(7, PlanetDelta.saveData.lifesArcade);
        }

        [Fact]
        public void PracticePlaysPassedLevelsWithNoLivesAndNoScore()
        {
            SaveData save = new SaveData();
            for (int i = 0; i < 9; i++)
                save.scn0historico[i] = true;
            save.scn1historico[0] = true;
            save.score = 5000;
            save.lifes = 4;
            GameRun.Play(g => Practice(g), GameRun.StorageWith(save));
        }

        static IEnumerable<object> Practice(GameRun g)
        {
            Guide.SimulateTrialMode = false;
            foreach (object o in g.ToMainMenu()) yield return o;
            // Up: Practice, A: the world map of sceneries 1 to 3, at scenery 1.
            foreach (object o in g.Presses(Buttons.DPadUp, Buttons.A)) yield return o;
            Assert.Equal(cMenu.STATE_SELECT_SCENERY, cMenu.stateMenu);
            foreach (object o in g.Press(Buttons.A)) yield return o;
            Assert.Equal(cMenu.STATE_SELECT_LEVEL, cMenu.stateMenu);
            // The level map is for scenery 1, the scenery the world map was on.
            Assert.Equal(1, g.Menu.SceneryMap.scenery);
            foreach (object o in g.Press(Buttons.A)) yield return o;
            foreach (object o in g.Until(() => g.State == PlanetDelta.STATE_GAMEPLAY, 200, "the level")) yield return o;
            Assert.Equal(cMainMenu.CMM_MODE_PRACTICE, g.GamePlay.gameMode);
            Assert.Equal(1, g.GamePlay.Scene);
            Assert.Equal(0, g.GamePlay.Level);
            cAlien alien = GameRun.Field<cAlien>(g.GamePlay, "mAlien");
            // A practice level starts the alien with 0 lives and 0 score whatever the save holds.
            Assert.Equal(0, alien.getLifes());
            Assert.Equal(0, alien.getPuntuacion());
        }

        [Fact]
        public void MeteorLevelEightLeadsToTheSecondComicWhichEndsByItself()
        {
            SaveData save = new SaveData();
            // Flags 0 to 7 leave level 8 as the next meteor level, so Continue and the world map
            // go straight into it.
            for (int i = 0; i < 8; i++)
                save.scn0story[i] = true;
            save.lifes = 3;
            GameRun.Play(g => SecondComic(g), GameRun.StorageWith(save));
        }

        static IEnumerable<object> SecondComic(GameRun g)
        {
            foreach (object o in g.ToMainMenu()) yield return o;
            PlanetDelta.saveData.difficulty = cMainMenu.CMM_DM_EASY;
            // Continue, the world map: meteor level 8.
            foreach (object o in g.Presses(Buttons.A, Buttons.DPadDown, Buttons.A, Buttons.A)) yield return o;
            Assert.Equal(PlanetDelta.STATE_GAMEPLAY, g.State);
            Assert.Equal(8, g.GamePlay.Level);
            foreach (object o in Player.ClearAndClose(g)) yield return o;
            Assert.Equal(cGamePlay.STATE_SECOND_INTRO, StateInGame(g));
            Assert.Equal("Comic_estrellados", GameRun.StaticField<string>(typeof(cMusicManager), "currentSong"));
            // No button: the comic ends after its time, and the map of scenery 1 follows.
            foreach (object o in g.Until(() => g.State != PlanetDelta.STATE_GAMEPLAY, cGamePlay.TIMER_INTRO + 50, "the end of the comic")) yield return o;
            Assert.Equal(PlanetDelta.STATE_MENU, g.State);
            // The meteor is finished: the world map, at scenery 1.
            Assert.Equal(cMenu.STATE_SELECT_SCENERY, cMenu.stateMenu);
            Assert.Equal(1, g.Menu.SceneryMap.scenery);
            // Clearing level 8 set the last scene-0 story flag, which is what moves the world map
            // on to scenery 1.
            Assert.True(PlanetDelta.saveData.scn0story[8]);
        }

        [Fact]
        public void TheEndingComicLeadsToTheGoodbyeScreenThenTheMenu()
        {
            SaveData save = new SaveData();
            for (int i = 0; i < 9; i++)
                save.scn0story[i] = save.scn1story[i] = save.scn2story[i] = save.scn3story[i] = true;
            save.scn1story[9] = save.scn2story[9] = true;
            save.lifes = 3;
            GameRun.Play(g => Ending(g), GameRun.StorageWith(save));
        }

        static IEnumerable<object> Ending(GameRun g)
        {
            foreach (object o in g.ToMainMenu()) yield return o;
            PlanetDelta.saveData.difficulty = cMainMenu.CMM_DM_EASY;
            // Continue, the world map at scenery 3, A: its one open level, the last.
            foreach (object o in g.Presses(Buttons.A, Buttons.DPadDown, Buttons.A)) yield return o;
            Assert.Equal(3, g.Menu.SceneryMap.scenery);
            foreach (object o in g.Press(Buttons.A)) yield return o;
            foreach (object o in g.Until(() => g.State == PlanetDelta.STATE_GAMEPLAY, 200, "the level")) yield return o;
            Assert.Equal(3, g.GamePlay.Scene);
            Assert.Equal(11, g.GamePlay.Level);
            foreach (object o in Player.ClearAndClose(g)) yield return o;
            Assert.Equal(cGamePlay.STATE_ENDING, StateInGame(g));
            Assert.Equal("comic_fin", GameRun.StaticField<string>(typeof(cMusicManager), "currentSong"));
            // The scene-3 story flags read false once the ending starts.
            Assert.False(PlanetDelta.saveData.scn3story[0]);

            // Start skips the ending: the goodbye screen, then A: the menu.
            foreach (object o in g.Press(Buttons.Start)) yield return o;
            Assert.Equal(PlanetDelta.CM_STATE_GOODBYE, g.State);
            foreach (object o in g.Press(Buttons.A)) yield return o;
            Assert.Equal(PlanetDelta.STATE_MENU, g.State);
            Assert.Equal(cMenu.STATE_MAIN_MENU, cMenu.stateMenu);
            Assert.Equal("menu", GameRun.StaticField<string>(typeof(cMusicManager), "currentSong"));
        }
    }
}
