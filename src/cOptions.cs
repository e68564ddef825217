/*
 * Runs the options window: Init loads language-specific textures and links a grid of cButton
 * neighbours for music, effects, difficulty, rumble yes/no, scores and accept. Update is called
 * once per frame. It reads and writes the chosen values in PlanetDelta.saveData and hands input to
 * the cScore view while that view is open. Otherwise it runs the control groups in a fixed order,
 * sharing a changeOption flag so only one group reacts per frame. Render draws everything scaled
 * from a 1280x1024 layout to the preferred back buffer size. Init must run before Update or
 * Render, and Update returns false on the frame the window closes.
 */
namespace PlanetDelta
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;

    /// <summary>
    /// Holds the option window's textures, buttons and visibility flags. The difficulty and rumble
    /// buttons are looked up by the saved difficulty and rumble values, so those values must stay
    /// in 0..2 and 0..1.
    /// </summary>
    internal class cOptions
    {
        /// <summary>
        /// Reference resolution for every position below. Each coordinate is multiplied by back
        /// buffer size divided by these values. For example, at 1920x1080 the X scale is 1920/1280
        /// = 1.5 and the Y scale is 1080/1024 ≈ 1.055.
        /// </summary>
        public const float CO_SCREEN_HEIGHT = 1024f;
        public const float CO_SCREEN_WIDTH = 1280f;
        /// <summary>
        /// Positions in reference pixels. Render also uses several literal Y values instead of the
        /// matching POSY constants, so changing a constant does not move every drawn element.
        /// </summary>
        public const float OP_BUTTON_ACCEPT_POSX = 1003f;
        public const float OP_BUTTON_ACCEPT_POSY = 397f;
        public const float OP_BUTTON_BACK_POSX = 871f;
        public const float OP_BUTTON_BACK_POSY = 405f;
        public const float OP_BUTTON_CLOSE_WINDOW_POSX = 1136f;
        public const float OP_BUTTON_CLOSE_WINDOW_POSY = 722f;
        public const float OP_BUTTON_DIFFICULTY_POSX = 872f;
        public const float OP_BUTTON_DIFFICULTY_POSY = 606f;
        public const float OP_BUTTON_LANGUAGE_POSX = 872f;
        public const float OP_BUTTON_LANGUAGE_POSY = 533f;
        public const float OP_BUTTON_MUSIC_POSX = 872f;
        public const float OP_BUTTON_MUSIC_POSY = 681f;
        public const float OP_BUTTON_SCORES_POSX = 872f;
        public const float OP_BUTTON_SCORES_POSY = 459f;
        public const float OP_BUTTON_SOUND_POSX = 875f;
        public const float OP_BUTTON_SOUND_POSY = 715f;
        public const float OP_DIFFICULTY_LEVEL_POSX = 892f;
        public const float OP_DIFFICULTY_LEVEL_POSY = 570f;
        public const float OP_DIFFICULTY_WINDOW_POSX = 768f;
        public const float OP_DIFFICULTY_WINDOW_POSY = 258f;
        public const float OP_FULL_CHECK_POSX = 875f;
        public const float OP_FULL_CHECK_POSY = 461f;
        public const float OP_FULLSCREEN_TITLE_POSX = 872f;
        public const float OP_FULLSCREEN_TITLE_POSY = 462f;
        public const float OP_LANGUAGE_SELECTION_POSX = 895f;
        public const float OP_LANGUAGE_SELECTION_POSY = 497f;
        public const float OP_LANGUAGE_WINDOW_POSX = 384f;
        public const float OP_LANGUAGE_WINDOW_POSY = 385f;
        public const float OP_LEFT_ARROW01_POSX = 873f;
        public const float OP_LEFT_ARROW01_POSY = 570f;
        public const float OP_LEFT_ARROW02_POSX = 873f;
        public const float OP_LEFT_ARROW02_POSY = 497f;
        /// <summary>
        /// Both mute toggles share X 1019 and differ only in row: effects at 643 and music at 681.
        /// </summary>
        public const float OP_MUTE_OFF_FX_POSY = 643f;
        public const float OP_MUTE_OFF_MUSIC_POSY = 681f;
        public const float OP_MUTE_OFF_POSX = 1019f;
        /// <summary>
        /// The arrays below are sized with the literals 2 and 3 rather than these constants, so a
        /// change here alone does not resize them.
        /// </summary>
        public const int OP_NUM_LANGUAGES = 2;
        public const int OP_NUM_LEVELS_DIFFICULTY = 3;
        public const float OP_RIGHT_ARROW01_POSX = 1095f;
        public const float OP_RIGHT_ARROW01_POSY = 570f;
        public const float OP_RIGHT_ARROW02_POSX = 1095f;
        public const float OP_RIGHT_ARROW02_POSY = 497f;
        public const float OP_SCREEN_DIFFICULTY_POSX = 872f;
        public const float OP_SCREEN_DIFFICULTY_POSY = 570f;
        public const float OP_SCREEN_FX_POSX = 872f;
        public const float OP_SCREEN_FX_POSY = 643f;
        public const float OP_SCREEN_LANGUAGE_POSX = 872f;
        public const float OP_SCREEN_LANGUAGE_POSY = 497f;
        public const float OP_SCREEN_MUSIC_POSX = 872f;
        public const float OP_SCREEN_MUSIC_POSY = 681f;
        public const float OP_TIMER_WINDOW_LANGUAGE = 70f;
        /// <summary>
        /// Five volume steps spaced 14 pixels apart (1048, 1062, 1076, 1090, 1104), with the
        /// effects row at Y 647 and the music row at Y 685.
        /// </summary>
        public const float OP_VOLUME01_FX_POSX = 1048f;
        public const float OP_VOLUME01_FX_POSY = 647f;
        public const float OP_VOLUME01_POSX = 1048f;
        public const float OP_VOLUME01_POSY = 685f;
        public const float OP_VOLUME02_FX_POSX = 1062f;
        public const float OP_VOLUME02_FX_POSY = 647f;
        public const float OP_VOLUME02_POSX = 1062f;
        public const float OP_VOLUME02_POSY = 685f;
        public const float OP_VOLUME03_FX_POSX = 1076f;
        public const float OP_VOLUME03_FX_POSY = 647f;
        public const float OP_VOLUME03_POSX = 1076f;
        public const float OP_VOLUME03_POSY = 685f;
        public const float OP_VOLUME04_FX_POSX = 1090f;
        public const float OP_VOLUME04_FX_POSY = 647f;
        public const float OP_VOLUME04_POSX = 1090f;
        public const float OP_VOLUME04_POSY = 685f;
        public const float OP_VOLUME05_FX_POSX = 1104f;
        public const float OP_VOLUME05_FX_POSY = 647f;
        public const float OP_VOLUME05_POSX = 1104f;
        public const float OP_VOLUME05_POSY = 685f;
        public const float OP_WINDOW_POSX = 853f;
        public const float OP_WINDOW_POSY = 380f;

        /// <summary>
        /// Indexes a two-element array, so only 0 and 1 are valid; any other value throws
        /// IndexOutOfRangeException. Nothing else in this class reads these flags.
        /// </summary>
        public bool GetMute(int type)
        {
            return this.muteControl[type];
        }

        public void SetMute(int type, bool mute)
        {
            this.muteControl[type] = mute;
        }

        /// <summary>
        /// Private accessors for displayWindow; the rest of the class assigns the field directly.
        /// </summary>
        private void SetDisplayWindow(bool display)
        {
            this.displayWindow = display;
        }

        private bool GetDisplayWindow()
        {
            return this.displayWindow;
        }

        /// <summary>
        /// Always returns true. It resets the visibility flags, loads scores for modes 1 and 2,
        /// then builds the buttons. The navigation links depend on saveData.difficulty and
        /// saveData.rumble, so saveData must be loaded first.
        /// </summary>
        public bool Init()
        {
            this.displayOptionsContent = true;
            this.displayWindow = true;
            this.displayDifficultyWindow = false;
            this.displayLanguageWindow = false;
            this.LoadConfig();
            this.Score.Init();
            this.Score.LoadScore(1);
            this.Score.LoadScore(2);
            this.texLayout = cStaticVars.content.Load<Texture2D>("Texture/WindowOptions");
            this.texScreenMusic = cStaticVars.content.Load<Texture2D>("Texture/ScreenMusic");
            this.buttonScreenDifficulty.Init(OP_SCREEN_DIFFICULTY_POSX, OP_SCREEN_DIFFICULTY_POSY, "ScreenDifficulty");
            this.texScreenLanguage = cStaticVars.content.Load<Texture2D>("Texture/ScreenLanguage");
            // The arrays are created with null elements, so these must be allocated before any
            // Init call on them.
            this.buttonLevelDifficulty[0] = new cButton();
            this.buttonLevelDifficulty[1] = new cButton();
            this.buttonLevelDifficulty[2] = new cButton();
            this.buttonYesNo[0] = new cButton();
            this.buttonYesNo[1] = new cButton();
            // Only exact EN or ES values load the titles and the localised buttons; any other
            // language value skips this whole block.
            if (cStaticVars.staLanguage == cStaticVars.ST_LANG_EN)
            {
                this.texSoundTitle = cStaticVars.content.Load<Texture2D>("Texture/SoundOp_EN");
                this.texMusicTitle = cStaticVars.content.Load<Texture2D>("Texture/MusicOp_EN");
                this.texDifficultyTitle = cStaticVars.content.Load<Texture2D>("Texture/DifficultyOp_EN");
                this.texRumbleTitle = cStaticVars.content.Load<Texture2D>("Texture/RumbleOp_EN");
                this.texDifficultyWindow[0] = cStaticVars.content.Load<Texture2D>("Texture/easyWindowProps_EN");
                this.texDifficultyWindow[1] = cStaticVars.content.Load<Texture2D>("Texture/mediumWindowProps_EN");
                this.texDifficultyWindow[2] = cStaticVars.content.Load<Texture2D>("Texture/hardWindowProps_EN");
                this.buttonLevelDifficulty[0].Init(OP_DIFFICULTY_LEVEL_POSX, OP_DIFFICULTY_LEVEL_POSY, "Easy_EN", "Easy_Selected_EN", 2);
                this.buttonLevelDifficulty[1].Init(OP_DIFFICULTY_LEVEL_POSX, OP_DIFFICULTY_LEVEL_POSY, "Medium_EN", "Medium_Selected_EN", 2);
                this.buttonLevelDifficulty[2].Init(OP_DIFFICULTY_LEVEL_POSX, OP_DIFFICULTY_LEVEL_POSY, "Hard_EN", "Hard_Selected_EN", 2);
                this.buttonScores.Init(OP_BUTTON_SCORES_POSX, OP_BUTTON_SCORES_POSY, "ScoresOp_EN", "ScoresOpSelected_EN", 2);
                this.buttonAccept.Init(OP_BUTTON_ACCEPT_POSX, OP_BUTTON_ACCEPT_POSY, "AcceptOp_EN", "AcceptOpSelected_EN", 2);
                this.buttonYesNo[0].Init(OP_LANGUAGE_SELECTION_POSX, OP_LANGUAGE_SELECTION_POSY, "YesOp_EN", "YesOpSelected_EN", 2);
            }
            else if (cStaticVars.staLanguage == cStaticVars.ST_LANG_ES)
            {
                this.texSoundTitle = cStaticVars.content.Load<Texture2D>("Texture/SoundOp_ES");
                this.texMusicTitle = cStaticVars.content.Load<Texture2D>("Texture/MusicOp_ES");
                this.texDifficultyTitle = cStaticVars.content.Load<Texture2D>("Texture/DifficultyOp_ES");
                this.texRumbleTitle = cStaticVars.content.Load<Texture2D>("Texture/RumbleOp_ES");
                this.texDifficultyWindow[0] = cStaticVars.content.Load<Texture2D>("Texture/easyWindowProps_ES");
                this.texDifficultyWindow[1] = cStaticVars.content.Load<Texture2D>("Texture/mediumWindowProps_ES");
                this.texDifficultyWindow[2] = cStaticVars.content.Load<Texture2D>("Texture/hardWindowProps_ES");
                this.buttonLevelDifficulty[0].Init(OP_DIFFICULTY_LEVEL_POSX, OP_DIFFICULTY_LEVEL_POSY, "Easy_ES", "Easy_Selected_ES", 2);
                this.buttonLevelDifficulty[1].Init(OP_DIFFICULTY_LEVEL_POSX, OP_DIFFICULTY_LEVEL_POSY, "Medium_ES", "Medium_Selected_ES", 2);
                this.buttonLevelDifficulty[2].Init(OP_DIFFICULTY_LEVEL_POSX, OP_DIFFICULTY_LEVEL_POSY, "Hard_ES", "Hard_Selected_ES", 2);
                this.buttonScores.Init(OP_BUTTON_SCORES_POSX, OP_BUTTON_SCORES_POSY, "ScoresOp_ES", "ScoresOpSelected_ES", 2);
                this.buttonAccept.Init(OP_BUTTON_ACCEPT_POSX, OP_BUTTON_ACCEPT_POSY, "AcceptOp_ES", "AcceptOpSelected_ES", 2);
                this.buttonYesNo[0].Init(OP_LANGUAGE_SELECTION_POSX, OP_LANGUAGE_SELECTION_POSY, "YesOp_ES", "YesOpSelected_ES", 2);
            }
            // The No button, arrows and close button use one texture set for every language.
            this.buttonYesNo[1].Init(OP_LANGUAGE_SELECTION_POSX, OP_LANGUAGE_SELECTION_POSY, "NoOp", "NoOpSelected", 2);
            this.buttonLeft01.Init(OP_LEFT_ARROW01_POSX, OP_LEFT_ARROW01_POSY, "cursorLeft", "cursorLeftSelected", 2);
            this.buttonRight01.Init(OP_RIGHT_ARROW01_POSX, OP_RIGHT_ARROW01_POSY, "cursorRight", "cursorRightSelected", 2);
            this.buttonLeft02.Init(OP_LEFT_ARROW02_POSX, OP_LEFT_ARROW02_POSY, "cursorLeft", "cursorLeftSelected", 2);
            this.buttonRight02.Init(OP_RIGHT_ARROW02_POSX, OP_RIGHT_ARROW02_POSY, "cursorRight", "cursorRightSelected", 2);
            this.buttonCloseWindow.Init(OP_BUTTON_CLOSE_WINDOW_POSX, OP_BUTTON_CLOSE_WINDOW_POSY, "CloseWindowOp", "CloseWindowOpSelected", 2);
            // The mute buttons use Mute_OFF as the normal image and Mute_ON as the selected one,
            // so Selected on these buttons means muted.
            this.muteMusicButton.UseSelected();
            this.muteMusicButton.Init(OP_MUTE_OFF_POSX, OP_MUTE_OFF_MUSIC_POSY, "Mute_OFF", "Mute_ON", 2);
            this.muteFxButton.UseSelected();
            this.muteFxButton.Init(OP_MUTE_OFF_POSX, OP_MUTE_OFF_FX_POSY, "Mute_OFF", "Mute_ON", 2);
            // Unlike the block above, any language other than EN falls through to the ES music
            // label here.
            if (cStaticVars.staLanguage == cStaticVars.ST_LANG_EN)
            {
                this.buttonMusic.Init(OP_BUTTON_MUSIC_POSX, OP_BUTTON_MUSIC_POSY, "MusicOp_EN", "MusicOp_Selected_EN", 2);
            }
            else
            {
                this.buttonMusic.Init(OP_BUTTON_MUSIC_POSX, OP_BUTTON_MUSIC_POSY, "MusicOp_ES", "MusicOp_Selected_ES", 2);
            }
            this.buttonFX.Init(OP_SCREEN_FX_POSX, OP_SCREEN_FX_POSY, "FX", "FX_Selected", 2);
            // Focus starts on the music row. Music and effects are chained vertically, and effects
            // leads down to the difficulty level currently saved.
            this.buttonMusic.Selected = true;
            this.buttonMusic.useSelected = true;
            this.buttonFX.useSelected = true;
            this.buttonLevelDifficulty[0].useSelected = true;
            this.buttonLevelDifficulty[1].useSelected = true;
            this.buttonLevelDifficulty[2].useSelected = true;
            this.buttonMusic.slide = this.slideMusic;
            this.buttonFX.slide = this.slideFX;
            this.buttonMusic.mute = this.muteMusicButton;
            this.buttonFX.mute = this.muteFxButton;
            this.buttonMusic.down = this.buttonFX;
            this.buttonFX.up = this.buttonMusic;
            // Only the saved difficulty's button is a navigation target. Left and right then move
            // between the three levels without wrapping: level 0 has no left link and level 2 has
            // no right link.
            this.buttonFX.down = this.buttonLevelDifficulty[PlanetDelta.saveData.difficulty];
            this.buttonLevelDifficulty[0].up = this.buttonFX;
            this.buttonLevelDifficulty[1].up = this.buttonFX;
            this.buttonLevelDifficulty[2].up = this.buttonFX;
            // Down from difficulty reaches the yes/no button of the saved rumble choice, and that
            // button leads back up. Update re-links these every frame because both values can
            // change.
            this.buttonLevelDifficulty[PlanetDelta.saveData.difficulty].up = this.buttonFX;
            this.buttonLevelDifficulty[PlanetDelta.saveData.difficulty].down = this.buttonYesNo[PlanetDelta.saveData.rumble];
            this.buttonYesNo[PlanetDelta.saveData.rumble].up = this.buttonLevelDifficulty[PlanetDelta.saveData.difficulty];
            this.buttonYesNo[0].down = this.buttonScores;
            this.buttonYesNo[1].down = this.buttonScores;
            this.buttonScores.down = this.buttonAccept;
            this.buttonAccept.up = this.buttonScores;
            // Yes and No link to each other both ways, so left or right from either end wraps to
            // the other.
            this.buttonYesNo[0].right = this.buttonYesNo[1];
            this.buttonYesNo[1].left = this.buttonYesNo[0];
            this.buttonYesNo[1].right = this.buttonYesNo[0];
            this.buttonYesNo[0].left = this.buttonYesNo[1];
            this.buttonLevelDifficulty[0].right = this.buttonLevelDifficulty[1];
            this.buttonLevelDifficulty[1].left = this.buttonLevelDifficulty[0];
            this.buttonLevelDifficulty[1].right = this.buttonLevelDifficulty[2];
            this.buttonLevelDifficulty[2].left = this.buttonLevelDifficulty[1];
            // This uses the language value as the yes/no index for now. Update replaces the link
            // with the rumble index each frame.
            this.buttonScores.up = this.buttonYesNo[cStaticVars.staLanguage];
            this.titles.Init("Texture/chars");
            // A slider status of -1 stands for the muted state: initButtons sets status to the
            // saved level minus one, and level 0 means muted. In that case the matching mute
            // button starts selected.
            if (this.slideMusic.status == -1)
            {
                this.muteMusicButton.Selected = true;
            }
            if (this.slideFX.status == -1)
            {
                this.muteFxButton.Selected = true;
            }
            return true;
        }

        /// <summary>
        /// Has an empty body, so Init's call to it changes nothing.
        /// </summary>
        private void LoadConfig()
        {
        }

        /// <summary>
        /// Only the button of the current rumble choice gets input. Afterwards, whichever yes/no
        /// button reports Selected is written to saveData.rumble; if both do, the higher index
        /// wins. Returns whether the button consumed input.
        /// </summary>
        private bool UpdateRumble(cControlPad controls)
        {
            bool changeOption = false;
            this.buttonYesNo[PlanetDelta.saveData.rumble].Update(controls, ref changeOption);
            for (int i = 0; i < this.buttonYesNo.Length; i++)
            {
                if (this.buttonYesNo[i].Selected)
                {
                    PlanetDelta.saveData.rumble = i;
                    // Index 0 is the Yes button. Moving onto it gives one 500-unit pulse at
                    // 0.2/0.2 strength, and firstRumble stops it repeating every frame. Selecting
                    // No re-arms the pulse, so No then Yes vibrates again.
                    if (i == 0)
                    {
                        if (this.firstRumble)
                        {
                            this.firstRumble = false;
                            controls.rumble(500, 0.2f, 0.2f);
                        }
                    }
                    else
                    {
                        this.firstRumble = true;
                    }
                }
            }
            return changeOption;
        }

        /// <summary>
        /// Same pattern as UpdateRumble: the saved difficulty's button gets input, and any selected
        /// level becomes saveData.difficulty. The description window is shown only while that
        /// level's button holds focus.
        /// </summary>
        private bool UpdateDifficulty(cControlPad controls)
        {
            bool changeOption = false;
            this.buttonLevelDifficulty[PlanetDelta.saveData.difficulty].Update(controls, ref changeOption);
            for (int i = 0; i < this.buttonLevelDifficulty.Length; i++)
            {
                if (this.buttonLevelDifficulty[i].Selected)
                {
                    PlanetDelta.saveData.difficulty = i;
                }
            }
            if (this.buttonLevelDifficulty[PlanetDelta.saveData.difficulty].Selected)
            {
                this.displayDifficultyWindow = true;
            }
            else
            {
                this.displayDifficultyWindow = false;
            }
            // Mirrors the difficulty into the score view. All six mode buttons are cleared, and
            // then one is set. For example, with difficulty 2 and gMode 1 only buttonArcade[2] is
            // selected; any gMode other than 1 selects the story row instead.
            this.Score.buttonArcade[0].Selected = false;
            this.Score.buttonArcade[1].Selected = false;
            this.Score.buttonArcade[2].Selected = false;
            this.Score.buttonStory[0].Selected = false;
            this.Score.buttonStory[1].Selected = false;
            this.Score.buttonStory[2].Selected = false;
            if (this.Score.gMode == 1)
            {
                this.Score.buttonArcade[PlanetDelta.saveData.difficulty].Selected = true;
            }
            else
            {
                this.Score.buttonStory[PlanetDelta.saveData.difficulty].Selected = true;
            }
            return changeOption;
        }

        /// <summary>
        /// Returns false only on the frame the window closes (close button, accept or B), after
        /// saving where relevant; otherwise it returns true.
        /// </summary>
        public bool Update(cControlPad controls)
        {
            // The static changeOption is checked before any other work so that the navigation graph and
            // slider positions are rebuilt from the saved data on the first frame after it is set;
            // clearing it here keeps that rebuild to a single frame.
            if (firstUpdate)
            {
                // initButtons moves focus back to music, rebuilds the links and reloads slider
                // positions from the saved sound and music levels.
                this.initButtons();
                firstUpdate = false;
            }
            // Counts frames while the language window is visible and hides it once the count
            // passes 100, then resets the counter.
            if (this.displayLanguageWindow)
            {
                this.timer++;
                if (this.timer > 100)
                {
                    this.displayLanguageWindow = false;
                    this.timer = 0;
                }
            }
            int buttonRes;
            // While the score view is open, only it and the close button receive input. None of
            // the option controls update in that frame.
            if (this.Score.GetDisplayScore())
            {
                buttonRes = this.Score.Update(controls);
                // A positive result from the score view sets the content flag again, but Render
                // still hides the option content while scores are displayed.
                if (buttonRes > 0)
                {
                    this.displayOptionsContent = true;
                }
                // A button Update result of STATE_BUTTON_SELECTED is what this class treats as
                // activation, here, for accept and for scores alike.
                buttonRes = this.buttonCloseWindow.Update(controls);
                // Closing from the score view shuts the whole options window, not just the scores,
                // and does not save.
                if (buttonRes == cButton.STATE_BUTTON_SELECTED)
                {
                    this.displayWindow = false;
                    this.displayOptionsContent = true;
                    this.Score.SetDisplayScore(false);
                    // Raising the timer to at least 100 means that if the language window is
                    // showing on reopen, it hides on the next counted frame (101 > 100).
                    if (this.timer < 100)
                    {
                        this.timer = 100;
                    }
                    return this.displayWindow;
                }
                return true;
            }
            // Each control group receives the shared changeOption and later groups run only while it is
            // still false, so at most one group consumes input in a frame. Difficulty is tried
            // first, then rumble, accept, scores, effects and music; reordering changes which
            // control wins when input could reach more than one.
            bool changeOption = this.UpdateDifficulty(controls);
            if (!changeOption)
            {
                changeOption = this.UpdateRumble(controls);
            }
            // Rumble and difficulty may have changed this frame. Re-linking before accept and
            // scores update keeps vertical navigation pointing at the buttons actually shown.
            this.buttonLevelDifficulty[PlanetDelta.saveData.difficulty].down = this.buttonYesNo[PlanetDelta.saveData.rumble];
            this.buttonYesNo[PlanetDelta.saveData.rumble].up = this.buttonLevelDifficulty[PlanetDelta.saveData.difficulty];
            this.buttonScores.up = this.buttonYesNo[PlanetDelta.saveData.rumble];
            if (!changeOption)
            {
                // Accept saves the game, plays the confirm sound, hides every sub-window and
                // closes the options window.
                buttonRes = this.buttonAccept.Update(controls, ref changeOption);
                if (buttonRes == cButton.STATE_BUTTON_SELECTED)
                {
                    cSaveGameManager.saveGame();
                    cMusicManager.playSound("acceptWindows");
                    this.displayWindow = false;
                    this.displayOptionsContent = true;
                    this.displayDifficultyWindow = false;
                    this.displayLanguageWindow = false;
                    if (this.timer < 100)
                    {
                        this.timer = 100;
                    }
                    return this.displayWindow;
                }
            }
            // B saves and closes like Accept, but it is checked regardless of changeOption, so it
            // works even in a frame where another control took the input.
            if (controls.B_firstPressed() && !this.Score.GetDisplayScore())
            {
                cSaveGameManager.saveGame();
                cMusicManager.playSound("acceptWindows");
                this.displayWindow = false;
                this.displayOptionsContent = true;
                this.Score.SetDisplayScore(false);
                if (this.timer < 100)
                {
                    this.timer = 100;
                }
                return this.displayWindow;
            }
            if (!changeOption)
            {
                // Opening scores keeps the window open and returns true. From the next frame on,
                // the early branch above sends input to the score view.
                buttonRes = this.buttonScores.Update(controls, ref changeOption);
                if (buttonRes == cButton.STATE_BUTTON_SELECTED)
                {
                    cMusicManager.playSound("acceptWindows");
                    this.displayOptionsContent = false;
                    this.Score.SetDisplayScore(true);
                    if (this.timer < 100)
                    {
                        this.timer = 100;
                    }
                }
            }
            // Before the effects and music buttons handle input, the step matching the stored
            // level is marked selected, or the mute toggle when the status is negative. This keeps
            // the buttons' state in line with the sliders.
            if (this.buttonFX.slide.status >= 0)
            {
                this.buttonFX.slide.buttonStatusVolume[this.buttonFX.slide.status].Selected = true;
            }
            else
            {
                this.buttonFX.mute.Selected = true;
            }
            if (this.buttonMusic.slide.status >= 0)
            {
                this.buttonMusic.slide.buttonStatusVolume[this.buttonMusic.slide.status].Selected = true;
            }
            else
            {
                this.buttonMusic.mute.Selected = true;
            }
            if (!changeOption)
            {
                buttonRes = this.buttonFX.Update(controls, ref changeOption);
                if (changeOption)
                {
                    // Muted maps to level 0. Otherwise the highest selected step index plus one is
                    // stored, giving levels 1..5. For example, if step index 3 is selected,
                    // soundLevel becomes 4, and initButtons later maps 4 back to status 3.
                    int newVolume = 0;
                    if (this.buttonFX.mute.Selected)
                    {
                        newVolume = 0;
                        PlanetDelta.saveData.soundLevel = 0;
                    }
                    else
                    {
                        for (int i = 0; i < this.buttonFX.slide.buttonStatusVolume.Length; i++)
                        {
                            if (this.buttonFX.slide.buttonStatusVolume[i].Selected)
                            {
                                newVolume = i;
                            }
                        }
                        PlanetDelta.saveData.soundLevel = newVolume + 1;
                    }
                    // Applies the new saved levels at once, so the change is heard while the
                    // window is still open.
                    cMusicManager.updateVolumes();
                }
            }
            if (!changeOption)
            {
                // Same as the effects group, writing musicLevel instead.
                buttonRes = this.buttonMusic.Update(controls, ref changeOption);
                if (changeOption)
                {
                    int newVolume = 0;
                    if (this.buttonMusic.mute.Selected)
                    {
                        newVolume = 0;
                        PlanetDelta.saveData.musicLevel = 0;
                    }
                    else
                    {
                        for (int j = 0; j < this.buttonMusic.slide.buttonStatusVolume.Length; j++)
                        {
                            if (this.buttonMusic.slide.buttonStatusVolume[j].Selected)
                            {
                                newVolume = j;
                            }
                        }
                        PlanetDelta.saveData.musicLevel = newVolume + 1;
                    }
                    cMusicManager.updateVolumes();
                }
            }
            return true;
        }

        /// <summary>
        /// Resets selection so only music has focus, and repeats Init's link setup using the
        /// current saved difficulty and rumble. Slider status is set from the saved levels before
        /// each slider's Init runs; a saved 0 gives -1, the muted state.
        /// </summary>
        private void initButtons()
        {
            this.buttonMusic.Selected = true;
            this.buttonAccept.Selected = false;
            this.buttonYesNo[0].Selected = false;
            this.buttonYesNo[1].Selected = false;
            this.buttonLevelDifficulty[0].Selected = false;
            this.buttonLevelDifficulty[1].Selected = false;
            this.buttonLevelDifficulty[2].Selected = false;
            this.buttonScores.Selected = false;
            this.buttonMusic.Selected = true;
            this.buttonMusic.useSelected = true;
            this.buttonFX.useSelected = true;
            this.buttonLevelDifficulty[0].useSelected = true;
            this.buttonLevelDifficulty[1].useSelected = true;
            this.buttonLevelDifficulty[2].useSelected = true;
            this.buttonMusic.slide = this.slideMusic;
            this.buttonFX.slide = this.slideFX;
            this.buttonMusic.mute = this.muteMusicButton;
            this.buttonFX.mute = this.muteFxButton;
            this.buttonMusic.down = this.buttonFX;
            this.buttonFX.up = this.buttonMusic;
            this.buttonFX.down = this.buttonLevelDifficulty[PlanetDelta.saveData.difficulty];
            this.buttonLevelDifficulty[0].up = this.buttonFX;
            this.buttonLevelDifficulty[1].up = this.buttonFX;
            this.buttonLevelDifficulty[2].up = this.buttonFX;
            this.buttonLevelDifficulty[PlanetDelta.saveData.difficulty].up = this.buttonFX;
            this.buttonLevelDifficulty[PlanetDelta.saveData.difficulty].down = this.buttonYesNo[PlanetDelta.saveData.rumble];
            this.buttonYesNo[PlanetDelta.saveData.rumble].up = this.buttonLevelDifficulty[PlanetDelta.saveData.difficulty];
            this.buttonYesNo[0].down = this.buttonScores;
            this.buttonYesNo[1].down = this.buttonScores;
            this.buttonScores.down = this.buttonAccept;
            this.buttonAccept.up = this.buttonScores;
            this.buttonYesNo[0].right = this.buttonYesNo[1];
            this.buttonYesNo[1].left = this.buttonYesNo[0];
            this.buttonYesNo[1].right = this.buttonYesNo[0];
            this.buttonYesNo[0].left = this.buttonYesNo[1];
            this.buttonLevelDifficulty[0].right = this.buttonLevelDifficulty[1];
            this.buttonLevelDifficulty[1].left = this.buttonLevelDifficulty[0];
            this.buttonLevelDifficulty[1].right = this.buttonLevelDifficulty[2];
            this.buttonLevelDifficulty[2].left = this.buttonLevelDifficulty[1];
            this.buttonScores.up = this.buttonYesNo[cStaticVars.staLanguage];
            this.slideMusic.status = PlanetDelta.saveData.musicLevel - 1;
            this.slideFX.status = PlanetDelta.saveData.soundLevel - 1;
            this.slideMusic.Init(0);
            this.slideFX.Init(1);
        }

        /// <summary>
        /// Draws only the yes/no button for the saved rumble choice. The scale set here is not
        /// passed to the button.
        /// </summary>
        private void RenderLanguage()
        {
            this.vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / CO_SCREEN_WIDTH;
            this.vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / CO_SCREEN_HEIGHT;
            this.buttonYesNo[PlanetDelta.saveData.rumble].Render();
        }

        /// <summary>
        /// Only the chosen difficulty level is drawn. Its description window is drawn afterwards so
        /// it appears on top, and only while that button has focus.
        /// </summary>
        private void RenderDifficulty()
        {
            this.buttonLevelDifficulty[PlanetDelta.saveData.difficulty].Render();
            if (this.displayDifficultyWindow)
            {
                this.RenderWindowDifficulty();
            }
        }

        /// <summary>
        /// Places the description window at (768, 638) in reference pixels. For example, at
        /// 1920x1080 it lands at about (1152, 673).
        /// </summary>
        private void RenderWindowDifficulty()
        {
            this.vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / CO_SCREEN_WIDTH;
            this.vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / CO_SCREEN_HEIGHT;
            this.vTranslate.X = OP_DIFFICULTY_WINDOW_POSX * (cStaticVars.graphics.PreferredBackBufferWidth / CO_SCREEN_WIDTH);
            this.vTranslate.Y = 638f * (cStaticVars.graphics.PreferredBackBufferHeight / CO_SCREEN_HEIGHT);
            cStaticVars.spriteBatch.Draw(this.texDifficultyWindow[PlanetDelta.saveData.difficulty], this.vTranslate, null, Color.White, 0f, Vector2.Zero, this.vScale, SpriteEffects.None, 0f);
        }

        /// <summary>
        /// The layout at reference (853, 132) and the close button are always drawn. The option
        /// content is drawn only while it is enabled and scores are hidden, and the score view is
        /// drawn last so it covers the layout.
        /// </summary>
        public void Render()
        {
            this.vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / CO_SCREEN_WIDTH;
            this.vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / CO_SCREEN_HEIGHT;
            this.vTranslate.X = OP_WINDOW_POSX * (cStaticVars.graphics.PreferredBackBufferWidth / CO_SCREEN_WIDTH);
            this.vTranslate.Y = 132f * (cStaticVars.graphics.PreferredBackBufferHeight / CO_SCREEN_HEIGHT);
            cStaticVars.spriteBatch.Draw(this.texLayout, this.vTranslate, null, Color.White, 0f, Vector2.Zero, this.vScale, SpriteEffects.None, 0f);
            if (this.displayOptionsContent && !this.Score.GetDisplayScore())
            {
                this.vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / CO_SCREEN_WIDTH;
                this.vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / CO_SCREEN_HEIGHT;
                this.vTranslate.X = OP_SCREEN_MUSIC_POSX * (cStaticVars.graphics.PreferredBackBufferWidth / CO_SCREEN_WIDTH);
                this.vTranslate.Y = 349f * (cStaticVars.graphics.PreferredBackBufferHeight / CO_SCREEN_HEIGHT);
                cStaticVars.spriteBatch.Draw(this.texScreenMusic, this.vTranslate, null, Color.White, 0f, Vector2.Zero, this.vScale, SpriteEffects.None, 0f);
                // The effects row reuses the music screen texture, drawn at reference Y 311.
                this.vTranslate.X = OP_SCREEN_FX_POSX * (cStaticVars.graphics.PreferredBackBufferWidth / CO_SCREEN_WIDTH);
                this.vTranslate.Y = 311f * (cStaticVars.graphics.PreferredBackBufferHeight / CO_SCREEN_HEIGHT);
                this.muteFxButton.Render();
                cStaticVars.spriteBatch.Draw(this.texScreenMusic, this.vTranslate, null, Color.White, 0f, Vector2.Zero, this.vScale, SpriteEffects.None, 0f);
                this.vTranslate.X = 872f * (cStaticVars.graphics.PreferredBackBufferWidth / CO_SCREEN_WIDTH);
                this.vTranslate.Y = 530f * (cStaticVars.graphics.PreferredBackBufferHeight / CO_SCREEN_HEIGHT);
                this.muteMusicButton.Render();
                this.vTranslate.X = OP_SCREEN_LANGUAGE_POSX * (cStaticVars.graphics.PreferredBackBufferWidth / CO_SCREEN_WIDTH);
                this.vTranslate.Y = 497f * (cStaticVars.graphics.PreferredBackBufferHeight / CO_SCREEN_HEIGHT);
                cStaticVars.spriteBatch.Draw(this.texScreenLanguage, this.vTranslate, null, Color.White, 0f, Vector2.Zero, this.vScale, SpriteEffects.None, 0f);
                this.vTranslate.X = OP_BUTTON_SOUND_POSX * (cStaticVars.graphics.PreferredBackBufferWidth / CO_SCREEN_WIDTH);
                this.vTranslate.Y = 277f * (cStaticVars.graphics.PreferredBackBufferHeight / CO_SCREEN_HEIGHT);
                cStaticVars.spriteBatch.Draw(this.texSoundTitle, this.vTranslate, null, Color.White, 0f, Vector2.Zero, this.vScale, SpriteEffects.None, 0f);
                this.vTranslate.X = OP_BUTTON_MUSIC_POSX * (cStaticVars.graphics.PreferredBackBufferWidth / CO_SCREEN_WIDTH);
                this.vTranslate.Y = 311f * (cStaticVars.graphics.PreferredBackBufferHeight / CO_SCREEN_HEIGHT);
                cStaticVars.spriteBatch.Draw(this.texMusicTitle, this.vTranslate, null, Color.White, 0f, Vector2.Zero, this.vScale, SpriteEffects.None, 0f);
                this.vTranslate.X = OP_BUTTON_DIFFICULTY_POSX * (cStaticVars.graphics.PreferredBackBufferWidth / CO_SCREEN_WIDTH);
                this.vTranslate.Y = 386f * (cStaticVars.graphics.PreferredBackBufferHeight / CO_SCREEN_HEIGHT);
                cStaticVars.spriteBatch.Draw(this.texDifficultyTitle, this.vTranslate, null, Color.White, 0f, Vector2.Zero, this.vScale, SpriteEffects.None, 0f);
                this.vTranslate.X = 872f * (cStaticVars.graphics.PreferredBackBufferWidth / CO_SCREEN_WIDTH);
                this.vTranslate.Y = 459f * (cStaticVars.graphics.PreferredBackBufferHeight / CO_SCREEN_HEIGHT);
                cStaticVars.spriteBatch.Draw(this.texRumbleTitle, this.vTranslate, null, Color.White, 0f, Vector2.Zero, this.vScale, SpriteEffects.None, 0f);
                // Sliders are drawn before the music and effects buttons, and the mute toggles are
                // drawn last so they sit on top of the slider rows.
                this.buttonScreenDifficulty.Render();
                this.buttonLeft01.Render();
                this.buttonRight01.Render();
                this.buttonLeft02.Render();
                this.buttonRight02.Render();
                this.buttonScores.Render();
                this.buttonAccept.Render();
                this.RenderDifficulty();
                this.RenderLanguage();
                this.slideMusic.Render();
                this.slideFX.Render();
                this.buttonMusic.Render();
                this.buttonFX.Render();
                this.muteMusicButton.Render();
                this.muteFxButton.Render();
            }
            this.buttonCloseWindow.Render();
            if (this.Score.GetDisplayScore())
            {
                this.Score.Render();
            }
        }

        /// <summary>
        /// Static, so it is shared by every cOptions instance and starts false. Setting it true
        /// makes the next Update rebuild from saveData.
        /// </summary>
        public static bool firstUpdate;
        private Texture2D texLayout;
        private Texture2D[] texVolume01 = new Texture2D[5];
        private Texture2D texSoundTitle;
        private Texture2D texMusicTitle;
        private Texture2D texDifficultyTitle;
        private Texture2D texRumbleTitle;
        private Texture2D texScreenMusic;
        private Texture2D texScreenLanguage;
        private Texture2D[] texDifficultyWindow = new Texture2D[3];
        private cText titles = new cText();
        /// <summary>
        /// Scratch vectors reused by every draw; each draw recomputes them from the current back
        /// buffer size first.
        /// </summary>
        private Vector2 vScale;
        private Vector2 vTranslate;
        private cScore Score = new cScore();
        private cSlide slideMusic = new cSlide();
        private cSlide slideFX = new cSlide();
        private bool[] muteControl = new bool[2];
        /// <summary>
        /// Frame counter for the language window. Every close path raises it to at least 100.
        /// </summary>
        private int timer;
        /// <summary>
        /// Cleared on close; Update returns this value on that frame.
        /// </summary>
        private bool displayWindow;
        /// <summary>
        /// False while the score view is open, which hides the option controls in Render.
        /// </summary>
        private bool displayOptionsContent;
        private cButton buttonLeft01 = new cButton();
        private cButton buttonRight01 = new cButton();
        private cButton buttonLeft02 = new cButton();
        private cButton buttonRight02 = new cButton();
        private cButton buttonScores = new cButton();
        private cButton buttonAccept = new cButton();
        private cButton buttonCloseWindow = new cButton();
        private bool displayDifficultyWindow;
        /// <summary>
        /// Elements stay null until Init allocates them. The array is indexed by
        /// saveData.difficulty, so only 0..2 are valid.
        /// </summary>
        private cButton[] buttonLevelDifficulty = new cButton[3];
        private bool displayLanguageWindow;
        /// <summary>
        /// Index 0 is Yes and index 1 is No; the array is indexed by saveData.rumble.
        /// </summary>
        private cButton[] buttonYesNo = new cButton[2];
        private cButton buttonFX = new cButton();
        private cButton buttonMusic = new cButton();
        /// <summary>
        /// Attached to buttonMusic.mute and buttonFX.mute. Their Selected state is what Update
        /// reads to store a level of 0.
        /// </summary>
        private cButton muteMusicButton = new cButton();
        private cButton muteFxButton = new cButton();
        private cButton buttonScreenDifficulty = new cButton();
        /// <summary>
        /// True means the next move onto Yes triggers a vibration; it is cleared after the pulse
        /// and set again when No is chosen.
        /// </summary>
        private bool firstRumble = true;
    }
}
