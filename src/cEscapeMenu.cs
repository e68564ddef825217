/*
 * Runs the in-game escape menu: a sound-options screen with music and effects volume slides, mute
 * toggles, and Back and Exit buttons, plus a yes/no confirmation screen reached from Exit. Init
 * loads textures and wires the buttons into a navigation grid, and it must run before Update or
 * Render. Each frame, Update dispatches on stateEsc to the handler for that screen. The handler
 * writes chosen volumes into PlanetDelta.saveData and returns 0 when the menu is closed, 1 while
 * it is open, or 2 when exit is confirmed. Render draws a backdrop and then the current screen,
 * scaled from a 1280x1024 layout.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace PlanetDelta
{
    class cEscapeMenu
    {
        // menu x,y positions
        public const float EM_SCREEN_WIDTH = 1280;
        /// <summary>
        /// Together with EM_SCREEN_WIDTH, this is the reference resolution the position constants
        /// are authored in. Drawing multiplies each position by the backbuffer size divided by
        /// these values.
        /// </summary>
        public const float EM_SCREEN_HEIGHT = 1024;
        // states
        public const int EM_STATE_ESC = 0;
        /// <summary>
        /// stateEsc holds one of these values. For any other value, Update returns 0 and Render
        /// draws only the backdrop.
        /// </summary>
        public const int EM_STATE_CONFIRM = 1;
        // windows
        public const float EM_WINDOW_ESC_POSX = 432;
        public const float EM_WINDOW_ESC_POSY = 386;
        public const float EM_TITLE_MUSIC_POSX = 559;
        public const float EM_TITLE_MUSIC_POSY = 521;
        public const float EM_TITLE_FX_POSX = 559;
        public const float EM_TITLE_FX_POSY = 484;
        public const float EM_TITLE_SOUND_POSX = 562;
        public const float EM_TITLE_SOUND_POSY = 555;
        // volume music
        public const float EM_VOLUME00_POSX = 735;
        public const float EM_VOLUME01_POSX = 749;
        public const float EM_VOLUME02_POSX = 763;
        public const float EM_VOLUME03_POSX = 777;
        public const float EM_VOLUME04_POSX = 791;
        public const float EM_VOLUME_MUSIC_POSY = 525;
        // volume fx
        public const float EM_VOLUME_FX_POSY = 478;
        // buttons
        public const float EM_BUTTON_EXIT_POSX = 567;
        public const float EM_BUTTON_EXIT_POSY = 448;
        public const float EM_BUTTON_BACK_POSX = 719;
        public const float EM_BUTTON_BACK_POSY = 448;
        public const float EM_BUTTON_VOLVER_POSX = 689;
        public const float EM_BUTTON_VOLVER_POSY = 448;
        // confirm
        public const float EM_WINDOW_CONFIRM_POSX = 537;
        public const float EM_WINDOW_CONFIRM_POSY = 458;
        public const float EM_SMS_CONFIRM_POSX = 558;
        public const float EM_SMS_CONFIRM_POSY = 525;
        public const float EM_BUTTON_YES_POSX = 578;
        public const float EM_BUTTON_YES_POSY = 484;
        public const float EM_BUTTON_NO_POSX = 737;
        public const float EM_BUTTON_NO_POSY = 484;
        // mute
        public const float EM_MUTE_OFF_POSX = 707;
        public const float EM_MUTE_OFF_MUSIC_POSY = 521;
        public const float EM_MUTE_OFF_FX_POSY = 483;
        // menu textures
        Texture2D[] texMusic = new Texture2D[5];	// background for music status (5 positions)
        Texture2D[] texFX = new Texture2D[5];	// background for fx status (5 positions)
        Texture2D texEscWindow;				// esc window
        Texture2D texConfirmWindow;				// confirm window
        Texture2D texFrame;					// frame sup-left
        Texture2D texGrey;					// frame grey
        Texture2D texSoundTitle;				// soud  
        Texture2D texSmsConfirm;				// are you sure?

        public cButton buttonExit = new cButton();
        public cButton buttonBack = new cButton();
        cButton buttonYes = new cButton();
        cButton buttonNo = new cButton();
        /// <summary>
        /// buttonFX and buttonMusic act as rows: each carries a slide and a mute button assigned in
        /// Init, and UpdateEscScreen reads the selection on them to derive the saved level.
        /// </summary>
        public cButton buttonFX = new cButton();
        public cButton buttonMusic = new cButton();

        // buttons
        cButton muteMusicButton = new cButton();
        cButton muteFxButton = new cButton();

        // slides
        cSlide slideMusic = new cSlide();
        cSlide slideFX = new cSlide();
        // scale
        Vector2 vScale;
        Vector2 vTranslate;

        int stateEsc;
        /// <summary>
        /// Static, so it is shared by every cEscapeMenu and readable through GetActiveEsc without
        /// an instance; true means the menu is open.
        /// </summary>
        static Boolean activeEsc;

        public static Boolean GetActiveEsc()
        {
            return activeEsc;
        }

        /// <summary>
        /// Closing through this setter also calls cMusicManager.resumeLaser. Paths that assign
        /// activeEsc directly, such as the Yes branch of UpdateConfirmScreen, skip that call.
        /// </summary>
        public void SetActiveEsc(Boolean active)
        {
            activeEsc = active;

            if (!active)
            {
                 cMusicManager.resumeLaser();
            }
            
        }

        /// <summary>
        /// Returns true for the confirmation screen or any state other than EM_STATE_ESC. It does
        /// not report whether the menu is open; GetActiveEsc does that.
        /// </summary>
        public Boolean GetStateEsc()
        {
            if (stateEsc != EM_STATE_ESC)
                return true;
            else
                return false;
        }

        public void SetStateEsc(int state)
        {
            stateEsc = state;
        }

        /// <summary>
        /// Resets to the closed escape screen and rebuilds slides and buttons from the saved levels
        /// and the current language. Always returns true. It reads cStaticVars.content and
        /// staLanguage, so those must be set first.
        /// </summary>
        public Boolean Init()
        {
            stateEsc = EM_STATE_ESC;
            activeEsc = false;

            // Saved levels use 0 for mute and 1 upward for a volume step, while slide status is an
            // index with -1 for mute: saved 3 gives status 2, and saved 0 gives -1.
            slideMusic.status = PlanetDelta.saveData.musicLevel - 1;
            slideFX.status = PlanetDelta.saveData.soundLevel - 1;            

            slideMusic.Init(2);
            slideFX.Init(3);

            // texturas
            texGrey = cStaticVars.content.Load<Texture2D>("Texture/Black");
            texFrame = cStaticVars.content.Load<Texture2D>("Texture/Marco");
            texEscWindow = cStaticVars.content.Load<Texture2D>("Texture/WindowEscape_New");
            texConfirmWindow = cStaticVars.content.Load<Texture2D>("Texture/WindowEscapeSure");
            muteMusicButton.UseSelected();
            muteMusicButton.Init(EM_MUTE_OFF_POSX, EM_MUTE_OFF_MUSIC_POSY, "Mute_OFF_MenuEsc", "Mute_ON", 2);
            muteFxButton.UseSelected();
            muteFxButton.Init(EM_MUTE_OFF_POSX, EM_MUTE_OFF_FX_POSY, "Mute_OFF_MenuEsc", "Mute_ON", 2);

            // Any language value other than ST_LANG_EN loads the _ES assets.
            if (cStaticVars.staLanguage == cStaticVars.ST_LANG_EN)
            {
                texSoundTitle = cStaticVars.content.Load<Texture2D>("Texture/SoundOp_EN");
                texSmsConfirm = cStaticVars.content.Load<Texture2D>("Texture/EscSure_EN");
            }
            else
            {
                texSoundTitle = cStaticVars.content.Load<Texture2D>("Texture/SoundOp_ES");
                texSmsConfirm = cStaticVars.content.Load<Texture2D>("Texture/EscSure_ES");
            }

            if (cStaticVars.staLanguage == cStaticVars.ST_LANG_EN)
            {
                buttonBack.Init(EM_BUTTON_BACK_POSX, EM_BUTTON_BACK_POSY, "BackOp_EN", "BackOpSelected_EN", 2);
                buttonYes.Init(EM_BUTTON_YES_POSX, EM_BUTTON_YES_POSY, "YesOp_EN", "YesOpSelected_EN", 2);
            }
            else
            {
                buttonBack.Init(EM_BUTTON_VOLVER_POSX, EM_BUTTON_VOLVER_POSY, "BackOp_ES", "BackOpSelected_ES", 2);
                buttonYes.Init(EM_BUTTON_YES_POSX, EM_BUTTON_YES_POSY, "YesOp_ES", "YesOpSelected_ES", 2);
            }

            // Back starts highlighted. The links below form the navigation grid: Exit and Back sit
            // side by side at the bottom, both go up to FX, FX goes up to Music, and FX goes down
            // to Back.
            buttonBack.Selected = true;

            buttonBack.left = buttonExit;
            buttonExit.right = buttonBack;
            buttonBack.up = buttonFX;
            buttonExit.up = buttonFX;

            buttonFX.up = buttonMusic;
            buttonFX.down = buttonBack;
            buttonMusic.down = buttonFX;

            buttonBack.useSelected = true; 
            buttonExit.useSelected = true;
            buttonMusic.useSelected = true;
            buttonFX.useSelected = true;

            // Attaching the slide and mute button here lets UpdateEscScreen read the volume choice
            // through buttonFX and buttonMusic.
            buttonMusic.slide = slideMusic;
            buttonFX.slide = slideFX;
            buttonMusic.mute = muteMusicButton;
            buttonFX.mute = muteFxButton;
    
            if (cStaticVars.staLanguage == cStaticVars.ST_LANG_EN)
            {
                buttonMusic.Init(EM_TITLE_MUSIC_POSX, EM_TITLE_MUSIC_POSY, "MusicOp_EN", "MusicOp_Selected_EN", 2);
            }
            else
            {
                buttonMusic.Init(EM_TITLE_MUSIC_POSX, EM_TITLE_MUSIC_POSY, "MusicOp_ES", "MusicOp_Selected_ES", 2);
            }
            buttonFX.Init(EM_TITLE_MUSIC_POSX, EM_TITLE_FX_POSY, "FX", "FX_Selected", 2);
            buttonNo.Init(EM_BUTTON_NO_POSX, EM_BUTTON_NO_POSY, "NoOp", "NoOpSelected", 2);
            // Exit loads the _EN textures in either language.
            buttonExit.Init(EM_BUTTON_EXIT_POSX, EM_BUTTON_EXIT_POSY, "MenuOp_EN", "MenuOpSelected_EN", 2);

            buttonNo.Selected = true;
            buttonNo.useSelected = true;
            // Yes and No are linked only to each other, left and right, so navigation stays inside
            // the confirmation pair.
            buttonNo.left = buttonYes;
            buttonYes.useSelected = true;
            buttonYes.right = buttonNo;

            // A muted level (status -1) has no volume step to highlight, so the mute button is
            // selected instead.
            if (slideMusic.status == -1)
            {
                muteMusicButton.Selected = true;
            }
            if (slideFX.status == -1)
            {
                muteFxButton.Selected = true;
            }

            return true;
        }

        private void SaveConfig()
        {
        }

        /// <summary>
        /// buttonPressed is passed by ref through each button's Update after Exit. Once a button
        /// reports a press, the later checks are skipped, so one input affects only one of them per
        /// frame. Returns 1 while activeEsc is true, otherwise 0.
        /// </summary>
        int UpdateEscScreen(cControlPad controls, float scale)
        {
            int action;

            Boolean buttonPressed = false;

            action = buttonExit.Update(controls, ref buttonPressed);
            // STATE_BUTTON_SELECTED means activated. Choosing exit only opens the confirmation,
            // with "no" preselected so a repeated press does not leave the game.
            if (action == cButton.STATE_BUTTON_SELECTED)
            {
                cMusicManager.playSound("backWindows");
                SaveConfig();
                buttonNo.Selected = true;
                buttonYes.Selected = false;
                stateEsc = EM_STATE_CONFIRM; // confirm esc
                activeEsc = true;
            }
            // While the menu is open, B closes it through SetActiveEsc and then saves the game.
            if (activeEsc == true)
            {
                if (controls.B_firstPressed())
                {
                    SetActiveEsc(false);
                    cSaveGameManager.saveGame();
                }
            }
            
            if (buttonPressed == false)
            {
                // Back clears activeEsc directly rather than through SetActiveEsc, so it calls
                // resumeLaser itself before saving.
                action = buttonBack.Update(controls, ref buttonPressed);
                if (action == cButton.STATE_BUTTON_SELECTED)
                {
                    cMusicManager.playSound("backWindows");
                    SaveConfig();
                    activeEsc = false;
                    cMusicManager.resumeLaser();
                    cSaveGameManager.saveGame();
                }
            }
            
            // Before the rows are updated, the highlight is re-asserted each frame from the stored
            // status: a non-negative status selects the volume button at that index, and -1
            // selects mute.
            if (buttonFX.slide.status >= 0) // Hay seleccionado un volumen
            {
                buttonFX.slide.buttonStatusVolume[buttonFX.slide.status].Selected = true;
            }
            else
            {
                buttonFX.mute.Selected = true;
            }
            if (buttonMusic.slide.status >= 0) // Hay seleccionado un volumen
            {
                buttonMusic.slide.buttonStatusVolume[buttonMusic.slide.status].Selected = true;
            }
            else
            {
                buttonMusic.mute.Selected = true;
            }
            // button fx
            if (buttonPressed == false)
            {
                action = buttonFX.Update(controls, ref buttonPressed);
                if (buttonPressed == true)
                {
                    // The new level is 0 when mute is selected. Otherwise it is one plus the
                    // highest selected index, since later matches overwrite earlier ones:
                    // selecting index 2 stores 3. If nothing is selected, it stays 0.
                    int newFxValue = 0;

                    if (buttonFX.mute.Selected == true)
                    {
                        newFxValue = 0;
                    }
                    else
                    {
                        for (int i = 0; i < buttonFX.slide.buttonStatusVolume.Length; i++)
                        {
                            if (buttonFX.slide.buttonStatusVolume[i].Selected == true)
                                newFxValue = (i + 1);
                        }
                    }
                    PlanetDelta.saveData.soundLevel=newFxValue;

                    cMusicManager.updateVolumes();
                }
            }
            // button music
            if (buttonPressed == false)
            {
                // Same derivation as the effects row, written to musicLevel instead of soundLevel.
                action = buttonMusic.Update(controls, ref buttonPressed);
                if (buttonPressed == true)
                {
                    int newMusicVolumenValue = 0;
                    
                    if (buttonMusic.mute.Selected == true)
                    {
                        newMusicVolumenValue = 0;
                    }
                    else
                    {
                        for (int i = 0; i < buttonMusic.slide.buttonStatusVolume.Length; i++)
                        {
                            if (buttonMusic.slide.buttonStatusVolume[i].Selected == true)
                                newMusicVolumenValue = (i + 1);
                        }
                    }
                    PlanetDelta.saveData.musicLevel = newMusicVolumenValue;

                    cMusicManager.updateVolumes();
                }
            }
            
            if (activeEsc)
                return 1;

            return 0;
        }

        /// <summary>
        /// Yes is tested before No, so Yes wins if both report selection in the same frame. Yes
        /// returns 2 with activeEsc false. No goes back to the escape screen with the menu still
        /// open and returns 1.
        /// </summary>
        int UpdateConfirmScreen(cControlPad controls, float scale)
        {
            int action;

            action = buttonYes.Update(controls);
            if (action == cButton.STATE_BUTTON_SELECTED)
            {
                cMusicManager.playSound("acceptWindows");
                stateEsc = EM_STATE_ESC;
                activeEsc = false;
                return 2; // close menu
            }
            action = buttonNo.Update(controls);
            if (action == cButton.STATE_BUTTON_SELECTED)
            {
                cMusicManager.playSound("backWindows");
                 activeEsc = true;
                stateEsc = EM_STATE_ESC;
            }

            if (activeEsc)
                return 1;

            return 0;
        }

        /// <summary>
        /// Return codes: 0 when the menu is closed or stateEsc is unknown, 1 while the menu stays
        /// open, and 2 when exit was confirmed.
        /// </summary>
        public int Update(cControlPad controls, float scale)
        {
            if (stateEsc == EM_STATE_ESC)
            {
                return UpdateEscScreen(controls, scale);
		    }
		    else if (stateEsc == EM_STATE_CONFIRM)
		    {
			    return UpdateConfirmScreen(controls, scale);
		    }
            return 0;
        }

        /// <summary>
        /// Each position is a design coordinate times the backbuffer size over 1280 or 1024. At a
        /// 1920x1080 backbuffer, the window x of 432 becomes 648 and vScale is about (1.5, 1.055).
        /// Later draws land on top, so the window goes first.
        /// </summary>
        void RenderEscScreen()
        {
            vScale.X = (float)cStaticVars.graphics.PreferredBackBufferWidth / EM_SCREEN_WIDTH;
            vScale.Y = (float)cStaticVars.graphics.PreferredBackBufferHeight / EM_SCREEN_HEIGHT;

            vTranslate.X = EM_WINDOW_ESC_POSX * ((float)cStaticVars.graphics.PreferredBackBufferWidth / EM_SCREEN_WIDTH);
            vTranslate.Y = 382 * ((float)cStaticVars.graphics.PreferredBackBufferHeight / EM_SCREEN_HEIGHT);
            cStaticVars.spriteBatch.Draw(texEscWindow, vTranslate, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);

            vTranslate.X = EM_TITLE_SOUND_POSX * ((float)cStaticVars.graphics.PreferredBackBufferWidth / EM_SCREEN_WIDTH);
            vTranslate.Y = 437 * ((float)cStaticVars.graphics.PreferredBackBufferHeight / EM_SCREEN_HEIGHT);
            cStaticVars.spriteBatch.Draw(texSoundTitle, vTranslate, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);

            slideMusic.Render();
            slideFX.Render();
            
            buttonMusic.Render();
            buttonFX.Render();

            buttonExit.Render();
            buttonBack.Render();
            muteMusicButton.Render();
            muteFxButton.Render();
        }

        /// <summary>
        /// Same scaling as the escape screen. Yes and No are drawn last so they sit over the
        /// confirm window and its message.
        /// </summary>
        void RenderConfirmScreen()
        {
            vScale.X = (float)cStaticVars.graphics.PreferredBackBufferWidth / EM_SCREEN_WIDTH;
            vScale.Y = (float)cStaticVars.graphics.PreferredBackBufferHeight / EM_SCREEN_HEIGHT;

            vTranslate.X = EM_WINDOW_CONFIRM_POSX * ((float)cStaticVars.graphics.PreferredBackBufferWidth / EM_SCREEN_WIDTH);
            vTranslate.Y = 438 * ((float)cStaticVars.graphics.PreferredBackBufferHeight / EM_SCREEN_HEIGHT);
            cStaticVars.spriteBatch.Draw(texConfirmWindow, vTranslate, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);

            vTranslate.X = EM_SMS_CONFIRM_POSX * ((float)cStaticVars.graphics.PreferredBackBufferWidth / EM_SCREEN_WIDTH);
            vTranslate.Y = 467 * ((float)cStaticVars.graphics.PreferredBackBufferHeight / EM_SCREEN_HEIGHT);
            cStaticVars.spriteBatch.Draw(texSmsConfirm, vTranslate, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);

            buttonYes.Render();
            buttonNo.Render();
        }

        /// <summary>
        /// Draws the texGrey backdrop and the frame at the origin, then only the screen for the
        /// current state. It calls cStaticVars.spriteBatch.Draw without Begin or End, so it must
        /// run between the caller's Begin and End.
        /// </summary>
        public void Render()
        {
            vScale.X = (float)cStaticVars.graphics.PreferredBackBufferWidth / EM_SCREEN_HEIGHT;
            vScale.Y = (float)cStaticVars.graphics.PreferredBackBufferHeight / EM_SCREEN_HEIGHT;

            cStaticVars.spriteBatch.Draw(texGrey, Vector2.Zero, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);
            cStaticVars.spriteBatch.Draw(texFrame, Vector2.Zero, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);

            if (stateEsc == EM_STATE_ESC)
            {
                RenderEscScreen();
            }
            else if (stateEsc == EM_STATE_CONFIRM)
            {
                RenderConfirmScreen();
            }
        }
    }
}
