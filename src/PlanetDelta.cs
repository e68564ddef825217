/*
 * Runs the game's top-level loop: a timed logo intro, then a state machine that passes each
 * frame's pad input to the menu, gameplay, end-of-demo, game-over or goodbye screen and draws that
 * same screen. The constructor puts graphics and content into shared static fields, LoadContent
 * loads the logo, and initializeAfterLoading builds all the screens while the intro is paused
 * half-way. Update reads the pads into cControlPad objects, advances either the intro or the
 * current screen, and takes the integer returned as the next state. Draw renders the screen that
 * state selects inside one sprite batch, with a loading icon on top while saving or loading.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace PlanetDelta
{
    public class PlanetDelta : Game
    {
        /// <summary>
        /// Screen objects are created here, and initializeAfterLoading calls Init on each of them.
        /// </summary>
        cMenu Menu = new cMenu();
        cEndDemo EndDemo = new cEndDemo();
        cGameOver GameOver = new cGameOver();
        cBye Bye = new cBye();

        /// <summary>
        /// Top-level state codes, compared against the integers each screen's Update returns; the
        /// switches in Update and Draw handle these five.
        /// </summary>
        public const int STATE_GAMEPLAY = 0;
        public const int STATE_MENU = 1;
        public const int STATE_END_DEMO = 2;
        public const int CM_STATE_GAME_OVER = 3;
        public const int CM_STATE_GOODBYE = 5;
        int state = PlanetDelta.STATE_MENU;

        public const int CM_FROM_EXIT_TO_EXIT = 10;

        /// <summary>
        /// These are static so other classes can read the loaded settings, as cLauncher does with
        /// saveData.difficulty.
        /// </summary>
        static public SaveData saveData = new SaveData();
        static public ScoreData scoreData = new ScoreData();

        private bool firstUpdate = true;
        
        /// <summary>
        /// Total intro length in milliseconds: the first 1500 fade the logo in and the last 1500
        /// fade it out.
        /// </summary>
        public const int INTRO_TIME = 3000;

        cGamePlay gamePlay = null;
        public static int[] levelMap;

        cMusicManager musicManager = new cMusicManager();

        /// <summary>
        /// Static so gameplay classes can reach the active player's pad, as cLauncher does for
        /// rumble; once past the previous screen, it is the only pad that gets updated.
        /// </summary>
        static public cControlPad buttonStates1 = new cControlPad();
        cControlPad buttonStates2 = new cControlPad();
        cControlPad buttonStates3 = new cControlPad();
        cControlPad buttonStates4 = new cControlPad();

        int introState = 0; //0 = acercandose, 1 = fin espera, 2 = alejando

        Texture2D texIntro;

        /// <summary>
        /// Milliseconds left in the intro. It counts down only while introState is 0 or 2, and
        /// screens are updated and drawn only after it reaches 0 or below.
        /// </summary>
        int intro = INTRO_TIME;

        bool initialized = false;

        public static PlayerIndex playerIndex;

        public PlanetDelta()
        {
            // The gamer services component is what Guide and Gamer.SignedInGamers rely on; Update
            // and buyGame use both.
            Components.Add(new GamerServicesComponent(this));

            // Graphics and content are kept in cStaticVars so screen classes can load textures and
            // read the back-buffer size without a reference to the game.
            cStaticVars.graphics = new GraphicsDeviceManager(this);
            cStaticVars.content = new ContentManager(Services);
            cStaticVars.content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            musicManager.initialize();
            
            // Default scores are set before the save load, which happens later, in Update.
            cSaveGameManager.setDefaultScores();

            base.Initialize();
        }

        /// <summary>
        /// Builds every screen and fixes timing and scale. Update calls it once, while the intro is
        /// held in introState 1, so this setup runs behind the logo.
        /// </summary>
        protected void initializeAfterLoading()
        {
            // Both branches set English, so the resource value currently changes nothing.
            if (global::PlanetDelta.Properties.Resources.language == "spanish")
                cStaticVars.staLanguage = cStaticVars.ST_LANG_EN;
            else
                cStaticVars.staLanguage = cStaticVars.ST_LANG_EN;

            gamePlay = new cGamePlay();
            gamePlay.Init(0, 0, 0, 0, true);

            Menu.Init();
            GameOver.Init();
            EndDemo.Init();
            Bye.Init();

            // A 25 ms fixed step gives 40 updates per second; per-frame amounts such as
            // cLauncher's 0.25 power step are counted in these steps.
            TargetElapsedTime = new TimeSpan(0, 0, 0, 0, 25);
            IsFixedTimeStep = true;
            
            // Scale factors against a 1280x1024 reference; for example, a 1280x720 back buffer
            // gives X 1.0 and Y 0.703125.
            cStaticVars.Dif.X = (float)cStaticVars.graphics.PreferredBackBufferWidth / 1280.0f;
            cStaticVars.Dif.Y = (float)cStaticVars.graphics.PreferredBackBufferHeight / 1024.0f;
            
            initialized = true;
        }

        protected override void LoadContent()
        {
            // Loaded before the first Update, so the intro has its logo and the save manager has
            // its loading icon.
            cStaticVars.LoadContent();

            texIntro = cStaticVars.content.Load<Texture2D>("Texture/Logo_PELLELIX_3D");

            cSaveGameManager.texLoading = cStaticVars.content.Load<Texture2D>("Texture/Icono_Loading");

        }

        protected override void UnloadContent()
        {
            musicManager.dispose();
        }

        protected override void Update(GameTime gameTime)
        {
            // While the system guide is on screen, game logic and input are frozen, but
            // base.Update still runs so the gamer services component keeps working.
            if (Guide.IsVisible)
            {
                base.Update(gameTime);
                return;
            }

            cStaticVars.gameTime = gameTime;
            
            // On the menu's previous screen all four pads are read, presumably to see which one
            // presses; otherwise only the chosen player's pad drives buttonStates1.
            if (cMenu.stateMenu == cMenu.STATE_PREVIOUS_SCREEN)
            {
                buttonStates1.update(GamePad.GetState(PlayerIndex.One));
                buttonStates2.update(GamePad.GetState(PlayerIndex.Two));
                buttonStates3.update(GamePad.GetState(PlayerIndex.Three));
                buttonStates4.update(GamePad.GetState(PlayerIndex.Four));
            }
            else
            {
                // The save is loaded once, on the first update outside that screen, when
                // playerIndex is known.
                if (firstUpdate)
                {
                    firstUpdate = false;
                    cSaveGameManager.loadGame();
                }

                // buyGame reads this index to open the marketplace for the same player.
                buttonStates1.index = playerIndex;

                buttonStates1.update(GamePad.GetState(playerIndex));
            }

            // This runs on the update after introState became 1 below, so the logo has fully faded
            // in before setup starts; introState 2 then resumes the countdown for the fade-out.
            if (!initialized && introState == 1)
            {
                initializeAfterLoading();

                initialized = true;
                introState = 2;
            }

            if (intro > 0)
            {
                // Above 1500 ms left the logo is fading in. Below that, introState is held at 1
                // until initialized, and afterwards stays 2 because this branch no longer changes
                // it.
                if (intro > INTRO_TIME - 1500)
                    introState = 0;
                else if (!initialized)
                    introState = 1;

                if (introState == 0 || introState == 2)
                    intro -= cStaticVars.gameTime.ElapsedGameTime.Milliseconds;
            }
            else
            {
                musicManager.update();

                switch (state)
                {
                    // Any exit from gameplay makes the menu offer to continue, and the returned
                    // code picks the next screen. Gameplay's own GP_STATE_GAME_OVER is mapped to
                    // the top-level game-over state, which is then handled on the next frame.
                    case STATE_GAMEPLAY:
                        state = gamePlay.Update(buttonStates1);
                        if (state != STATE_GAMEPLAY)
                            Menu.SetContinue();
                        if (state == STATE_MENU)
                            Menu.GoToSelectScn();
                        else if (state == CM_STATE_GAME_OVER)
                        {
                            // Code 3 from gameplay returns to a freshly initialised menu showing
                            // its end screen, instead of going to the game-over screen.
                            Menu.Init();
                            Menu.SetEndScreen();
                            state = STATE_MENU;
                        }
                        else if (state == STATE_END_DEMO)
                        {
                            EndDemo.Init();
                        }
                        else if (state == cGamePlay.GP_STATE_GAME_OVER)
                            state = CM_STATE_GAME_OVER;
                        break;
                    case STATE_MENU:
                        // The menu sees all four pads. Entering gameplay starts a run using the
                        // screen, level, mode and new-or-continue choice taken from the menu.
                        state = Menu.Update(buttonStates1, buttonStates2, buttonStates3, buttonStates4);
                        if (state == STATE_GAMEPLAY)
                            gamePlay.Init(cGamePlay.GP_STATE_GAMEPLAY, Menu.GetScn(), Menu.GetLvl(), Menu.GetGameMode(), Menu.MainMenu.GetNewOrContinue());

                        // The exit request arrives as a menu-specific code in the same integer.
                        if (state == cMenu.STATE_EXIT)
                            this.Exit();
                        break;
                    case STATE_END_DEMO:
                        // End-of-demo screen: A quits, B returns to the main menu, and X opens the
                        // marketplace and then returns the same way.
                        if (buttonStates1.A_firstPressed())
                            this.Exit();
                        else if (buttonStates1.B_firstPressed())
                        {
                            state = STATE_MENU;
                            cMenu.stateMenu = cMenu.STATE_MAIN_MENU;
                            cMusicManager.playMusic("menu");
                        }
                        else if (buttonStates1.X_firstPressed())
                        {
                            buyGame();

                            state = STATE_MENU;
                            cMenu.stateMenu = cMenu.STATE_MAIN_MENU;
                            cMusicManager.playMusic("menu");
                        }
                        break;
                    case CM_STATE_GOODBYE:
                        // The come-from-exit flag is copied from the main menu's own goodbye
                        // object every frame before this screen updates, so both agree on how it
                        // was reached.
                        Bye.SetComeFromExit(Menu.MainMenu.Bye.GetComeFromExit());
                        state = Bye.Update(buttonStates1);
                        if (state == STATE_MENU)
                        {
                            cMusicManager.playMusic("menu");
                            Menu.SetStateMenu(cMenu.STATE_MAIN_MENU);
                        }
                        break;
                    case CM_STATE_GAME_OVER:
                        // The game-over screen is given the selected game mode; when it returns to
                        // the menu, the main menu and its music are restored.
                        state = GameOver.Update(buttonStates1, Menu.GetGameMode());
                        if (state == STATE_MENU)
                        {
                            Menu.SetStateMenu(cMenu.STATE_MAIN_MENU);
                            cMusicManager.playMusic("menu");
                        }
                        break;
                }
            }
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            // One sprite batch wraps all drawing for the frame, so the screens and renderIntro
            // only issue Draw calls.
            cStaticVars.graphics.GraphicsDevice.Clear(Color.White);
            cStaticVars.spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
            if (intro > 0)
                renderIntro();
            else
            {
                // Drawing follows the same state as Update; the game-over screen shows the mark of
                // the finished run, taken from gamePlay.
                switch (state)
                {
                    case STATE_GAMEPLAY:
                        gamePlay.Render();
                        break;
                    case STATE_MENU:
                        Menu.Render();
                        break;
                    case STATE_END_DEMO:
                        EndDemo.Render();
                        break;
                    case CM_STATE_GAME_OVER:
                        GameOver.Render(gamePlay.GetMark());
                        break;
                    case CM_STATE_GOODBYE:
                        Bye.Render();
                        break;
                }
            }

            // Drawn last so the loading icon sits over whatever screen is shown.
            if (cSaveGameManager.savingOrLoading)
                cSaveGameManager.renderLoading();

            cStaticVars.spriteBatch.End();
            base.Draw(gameTime);
        }

        /// <summary>
        /// Fades the logo with alpha. In state 0, 2250 ms left gives (3000 - 2250) / 1500 = 0.5; in
        /// state 2, 750 ms left gives 750 / 1500 = 0.5; state 1 holds it nearly opaque.
        /// </summary>
        public void renderIntro()
        {
            cStaticVars.graphics.GraphicsDevice.Clear(Color.White);
            float alpha = 0.0f;

            if (introState == 0)
                alpha = (float)(INTRO_TIME - intro) / 1500.0f;
            else if (introState == 1)
                alpha = 0.98f;
            else if (introState == 2)
                alpha = (float)intro / 1500.0f;

            cStaticVars.spriteBatch.Draw(texIntro, new Rectangle(100, 120, cStaticVars.graphics.PreferredBackBufferWidth - 100, cStaticVars.graphics.PreferredBackBufferHeight - 100), new Color(255.0f, 255.0f, 255.0f, alpha));
        }

        /// <summary>
        /// Opens the marketplace for the player on buttonStates1 only when that player is signed in
        /// to Live; otherwise it does nothing.
        /// </summary>
        static public void buyGame()
        {
            if (Gamer.SignedInGamers[buttonStates1.index] != null && Gamer.SignedInGamers[buttonStates1.index].IsSignedInToLive)
                Guide.ShowMarketplace(buttonStates1.index);
        }
    }
}
