/*
 * Runs the game's front end as a state machine keyed by the static stateMenu. Its screens are a
 * loading and title screen, the main menu, credits, and the scenery and level selection maps. Init
 * loads textures and lays out five progress balls, scaling them from a 1280x1024 reference to the
 * back buffer. Init must run before Update or Render, because both read the arrays it fills. Each
 * frame Update passes the pads to the sub-menu for the current state and takes its return value as
 * the next state. Render then draws whatever state Update left, and GoToSelectScn brings the
 * player back into selection after a game.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace PlanetDelta
{
    /// <summary>
    /// Owns the sub-menu objects (main menu, options, credits, scenery map, level map) and routes
    /// input and drawing to the one that matches stateMenu, plus the options overlay on top of any
    /// state.
    /// </summary>
    class cMenu
    {
        #region Constantes
        /// <summary>
        /// Written into timeScreen by SetEndScreen. Any value above 1 makes the loading screen skip
        /// its batches and accept a start press at once. ShowProfile also uses it as the x
        /// coordinate of the profile name.
        /// </summary>
        public const int TIMER_PREVIOUS_SCREEN = 100;

       // Screen Resolution
        public const float CM_SCREEN_WIDTH = 1280;    
        /// <summary>
        /// Reference resolution that all position constants are written in. Positions are
        /// multiplied by back-buffer size over these values, so at 1920x1080 an x of 532 becomes
        /// 798.
        /// </summary>
        public const float CM_SCREEN_HEIGHT = 1024;    
 
        // Title position
        public const float CM_TITLE_POSX = 120;
        /// <summary>
        /// The title is drawn at y 196 in RenderPreviousScreen, not at this value.
        /// </summary>
        public const float CM_TITLE_POSY = 572;

        //    Delta Framework Position
        public const float CM_WINDOW_FIRST_POSX = 499;
        /// <summary>
        /// Frame, button, logo and loading-text positions, in reference pixels.
        /// </summary>
        public const float CM_WINDOW_FIRST_POSY = 274;
        public const float CM_BUTTON_OK_POSX = 643;
        public const float CM_BUTTON_OK_POSY = 292;
        public const float CM_SCREEN_POSX = 512;
        public const float CM_SCREEN_POSY = 327;
        public const float CM_SMS_POSX = 511;
        public const float CM_SMS_POSY = 356;
        public const float CM_LOGO_POSX = 940;
        public const float CM_LOGO_POSY = 120;
        public const int CM_LOADING_POSX = 549;
        public const int CM_LOADING_POSY = 238;
       
        //    string
        public const int STATE_PREVIOUS_SCREEN = 14;

        /// <summary>
        /// Menu states kept in stateMenu. Sub-menu Update methods return these, and Update switches
        /// on them.
        /// </summary>
        public const int STATE_MAIN_MENU = 0;
        public const int STATE_OPTIONS = 1;
        public const int STATE_GAME_MODE = 2;
        public const int STATE_PROFILE = 3;
        public const int STATE_NEW_PROFILE = 4;
        public const int STATE_SELECT_PROFILE = 5;
        public const int STATE_DELETE_PROFILE = 6;
        public const int STATE_CREDITS = 7;
        public const int STATE_SCORE = 8; 
        public const int STATE_STADISTICS = 9; 
        public const int STATE_SELECT_SCENERY = 10;
        public const int STATE_SELECT_LEVEL = 11; 
        public const int STATE_NEW_OR_CONTINUE = 12; 
        public const int STATE_SUMARY_MARK = 13;
         /// <summary>
         /// The negative values leave the menu: STATE_PLAY makes Update return CM_STATE_GAMEPLAY,
         /// and STATE_EXIT is passed straight back to the caller.
         /// </summary>
         public const int STATE_PLAY = -1;
        public const int STATE_EXIT = -2;

        /// <summary>
        /// Return codes of Update. They share one integer space with the STATE_ values: 2 is also
        /// STATE_GAME_MODE and 5 is also STATE_SELECT_PROFILE. A 2 or 5 from MainMenu.Update is
        /// therefore handed straight back to the caller.
        /// </summary>
        public const int CM_STATE_GAMEPLAY = 0;
        public const int CM_STATE_MENU = 1;
        public const int CM_STATE_END_DEMO = 2;
        public const int CM_STATE_GOODBYE = 5;

        public const int CM_FIRST_PROFILE_POS_X = 537;
        public const int CM_FIRST_PROFILE_POS_Y = 317;

        //    Textball cosas
        public const float TEXTBALL_POS_Y = 210;
        /// <summary>
        /// X positions of the five loading balls, 44 reference pixels apart. Init adds a language
        /// offset to each and places them all on one row.
        /// </summary>
        public const float TEXTBALL_POS_X_1 = 532;
        public const float TEXTBALL_POS_X_2 = 576;
        public const float TEXTBALL_POS_X_3 = 620;
        public const float TEXTBALL_POS_X_4 = 664;
        public const float TEXTBALL_POS_X_5 = 708;

        //    Select Language

        public const float FIRST_LANGUAGE_POS_X = 512;
        public const float FIRST_LANGUAGE_POS_Y = 326;

        /// <summary>
        /// Language button positions, in reference pixels.
        /// </summary>
        public const int  BUTTON_ENGLISH_POS_X = 521;
        public const int BUTTON_ENGLISH_POS_Y = 295;
        public const int BUTTON_SPANISH_POS_X = 658;
        public const int BUTTON_SPANISH_POS_Y = 295;
   
        #endregion



        #region Atributos
        /// <summary>
        /// Built in the constructor so it exists before Init, which calls its Init.
        /// </summary>
        public cMainMenu MainMenu;
        /// <summary>
        /// Static, so every cMenu instance shares one current state, and it survives
        /// re-initialisation. Starts on the loading screen.
        /// </summary>
        public static int stateMenu = STATE_PREVIOUS_SCREEN;
        /// <summary>
        /// True from the last loading batch until a pad presses A or Start. Picks between the
        /// press-start button and the loading text in RenderPreviousScreen.
        /// </summary>
        private bool waitingStart;
        /// <summary>
        /// False only before the first Init. Later Init calls go straight to the main menu instead
        /// of the loading screen.
        /// </summary>
        private bool previousPassed;
        private Texture2D PreviousScreen;
        private Texture2D texTitle;
        private Texture2D texLogoEds;
        private Texture2D texFrame;
        /// <summary>
        /// Scratch vectors that RenderPreviousScreen rewrites before every draw.
        /// </summary>
        private Vector2 vScale;
        private Vector2 vTranslate;
        private cButton buttonAccept;
        cButton pressStart = new cButton();
        cText nameProfile = new cText();
        cText lastProfile = new cText();
        /// <summary>
        /// Zero while the loading batches run. After them it counts frames until input is accepted,
        /// and SetEndScreen jumps it to 100.
        /// </summary>
        int timeScreen;
        public cText play= new cText(); 
        /// <summary>
        /// One ball per loading batch, with a matching frame sprite drawn at the same spot. Null
        /// until Init fills them.
        /// </summary>
        ADImage[] TextBall = new ADImage[5];
        ADImage[] TextCenefa = new ADImage[5];
        public cProfile Profile = new cProfile();
        public cOptions Options = new cOptions();
        public cCredits Credits = new cCredits();
        public cSceneryMap SceneryMap = new cSceneryMap();
        public cLevelMap LevelMap = new cLevelMap();
        int NumProfiles;
        /// <summary>
        /// Copy of MainMenu's two window flags, refreshed in each Update. Index 0 is closed as soon
        /// as it is seen open. Index 1 is the options overlay that Render draws.
        /// </summary>
        public bool[] activeWindow = new bool[2];
        /// <summary>
        /// Copied from MainMenu.gameMode when the player enters scenery selection from the main
        /// menu.
        /// </summary>
        int gameMode;
        /// <summary>
        /// Despite the name this is a flag, false after Init.
        /// </summary>
        bool nPlayers;
        /// <summary>
        /// Number of loading batches done: 0 to 4 while loading, 5 when all are done, 6 after the
        /// start press. RenderPreviousScreen shows StateLoading+1 balls, capped at 5.
        /// </summary>
        int StateLoading;
        /// <summary>
        /// -1 until the first Init, then 0 after the first Init and 1 after any later one.
        /// </summary>
        int StateSelectLanguage;
        #endregion
        /*#########################################
        //#  
        //#                   OWN METHODS 
        //#
        //#########################################*/

        public void SetEndScreen()
        {
            // With timeScreen above 1, the next visit to STATE_PREVIOUS_SCREEN skips loading and
            // waits only for a start press.
            timeScreen= TIMER_PREVIOUS_SCREEN;
        }
        //   Constructor
        public cMenu()
        {
            // Lets Init tell its first run apart from later ones.
            StateSelectLanguage= -1;
            MainMenu = new cMainMenu();
        }

        int ExistProfile()
        {
            // Always 0, so NumProfiles is 0 after every Init.
            return 0;
            
        }

        //    Inicialización
        public bool Init()
        {
            // ST_LANG_EN picks the English assets. Any other value picks Spanish.
            if(cStaticVars.staLanguage == cStaticVars.ST_LANG_EN )
            {
                // Only the press-start art depends on the language here. The accept button below
                // is chosen the same way.
                pressStart.Init(400,100, "PressA_EN"); 
            }
            else
            {
                pressStart.Init(400,100, "PressA_ES");
            }
            // The image slots are replaced on every Init, so earlier animation state is dropped.
            for( int i=0; i <TextBall.Length; ++i)
            {
                TextBall[i] = new ADImage();
            }
            for(int i = 0; i <TextCenefa.Length; ++i)
            {
                TextCenefa[i] = new ADImage();
            }
            nPlayers = false;
            StateLoading = 0;
            for (int i = 0; i < 2; i++ )
            {
                activeWindow[i] = false;
            }
            Options.Init();
            play.Init("Texture/chars");
            buttonAccept = new cButton();
            if(cStaticVars.staLanguage == cStaticVars.ST_LANG_EN)
            {
                buttonAccept.Init(CM_BUTTON_OK_POSX, CM_BUTTON_OK_POSY,"AcceptOp_EN","AcceptOpSelected_EN", 2);
            }
            else
            {
                buttonAccept.Init(CM_BUTTON_OK_POSX, CM_BUTTON_OK_POSY,"AcceptOp_ES","AcceptOpSelected_ES", 2);
            }
            // These four textures are loaded here and drawn only by RenderPreviousScreen, so Init
            // must come before the first Render on the loading screen.
            PreviousScreen = cStaticVars.content.Load<Texture2D>("Texture/MenuBackground");
            texTitle = cStaticVars.content.Load<Texture2D>("Texture/Game_Logo");
            texLogoEds = cStaticVars.content.Load<Texture2D>("Texture/logo_eds");
            texFrame = cStaticVars.content.Load<Texture2D>("Texture/Marco");
            nameProfile.Init("Texture/chars");
            nameProfile.SetScale(0.7f);
            timeScreen = 0;
            // On the first call previousPassed is false, so the menu opens on the loading screen
            // and the flag is then set. Every later call starts at the main menu.
            if(previousPassed)
                stateMenu = STATE_MAIN_MENU;
            else
            {
                stateMenu = STATE_PREVIOUS_SCREEN;
                previousPassed = true;
            }
            NumProfiles= ExistProfile();
            lastProfile.Init("Texture/chars");
            MainMenu.Init();
            Credits.Init();

            // Ratios of the back buffer to the 1280x1024 reference. At 1920x1080 they are 1.5 and
            // 1.0546875.
            float referenceWidth = cStaticVars.graphics.PreferredBackBufferWidth/CM_SCREEN_WIDTH;  
            float referenceHeight = cStaticVars.graphics.PreferredBackBufferHeight/CM_SCREEN_HEIGHT;  

            float CM_VALUE_Y = 0;
            float CM_VALUE_X = 0;
           
            // Spanish shifts all balls 22 reference pixels right, and every language lifts them 9.
            // English ball 1 therefore sits at (532, 201) reference, which is (798, about 212) at
            // 1920x1080.
            if(cStaticVars.staLanguage != cStaticVars.ST_LANG_EN)
            {
                CM_VALUE_X = 22;
            }
            
            CM_VALUE_Y =-9;
            // Each ball is one still cell of the 64x64-cell Bolas sheet. First and last frame are
            // the same, so nothing animates. Balls use columns 1, 3, 2, 4 and 6, and their frame
            // sprites all use column 9.
            TextBall[0].AddImage("Texture/Bolas", false, false);
            TextBall[0].CreateAnim(64, 64);
            TextBall[0].SetDelay(1);
            TextBall[0].SetLoop(false);
            TextBall[0].SetFirstFrame(1,1);
            TextBall[0].SetLastFrame(1,1);
            TextBall[0].SetPos((CM_VALUE_X + TEXTBALL_POS_X_1)*referenceWidth, (CM_VALUE_Y + TEXTBALL_POS_Y) * referenceHeight);
            // This uniform scale is overwritten by the per-axis scale in the loop below.
            TextBall[0].SetScale(0.6f);

            TextCenefa[0].AddImage("Texture/Bolas", false, false);
            TextCenefa[0].CreateAnim(64, 64);
            TextCenefa[0].SetDelay(1);
            TextCenefa[0].SetLoop(false);
            TextCenefa[0].SetFirstFrame(9,1);
            TextCenefa[0].SetLastFrame(9,1);
            TextCenefa[0].SetPos((CM_VALUE_X+ TEXTBALL_POS_X_1) * referenceWidth, (CM_VALUE_Y +  TEXTBALL_POS_Y) *referenceHeight);
            TextCenefa[0].SetScale(0.6f);

            TextBall[1].AddImage("Texture/Bolas", false, false);
            TextBall[1].CreateAnim(64, 64);
            TextBall[1].SetDelay(1);
            TextBall[1].SetLoop(false);
            TextBall[1].SetFirstFrame(3,1);
            TextBall[1].SetLastFrame(3,1);
            TextBall[1].SetPos((CM_VALUE_X+TEXTBALL_POS_X_2) * referenceWidth, (CM_VALUE_Y +  TEXTBALL_POS_Y) *referenceHeight);
            TextBall[1].SetScale(0.6f);

            TextCenefa[1].AddImage("Texture/Bolas", false, false);
            TextCenefa[1].CreateAnim(64, 64);
            TextCenefa[1].SetDelay(1);
            TextCenefa[1].SetLoop(false);
            TextCenefa[1].SetFirstFrame(9,1);
            TextCenefa[1].SetLastFrame(9,1);
            TextCenefa[1].SetPos((CM_VALUE_X + TEXTBALL_POS_X_2) * referenceWidth, (CM_VALUE_Y + TEXTBALL_POS_Y) *referenceHeight);
            TextCenefa[1].SetScale(0.6f);

            TextBall[2].AddImage("Texture/Bolas", false, false);
            TextBall[2].CreateAnim(64, 64);
            TextBall[2].SetDelay(1);
            TextBall[2].SetLoop(false);
            TextBall[2].SetFirstFrame(2,1);
            TextBall[2].SetLastFrame(2,1);
            TextBall[2].SetPos((CM_VALUE_X + TEXTBALL_POS_X_3) * referenceWidth, (CM_VALUE_Y + TEXTBALL_POS_Y) * referenceHeight);
            TextBall[2].SetScale(0.6f);

            TextCenefa[2].AddImage("Texture/Bolas", false, false);
            TextCenefa[2].CreateAnim(64, 64);
            TextCenefa[2].SetDelay(1);
            TextCenefa[2].SetLoop(false);
            TextCenefa[2].SetFirstFrame(9,1);
            TextCenefa[2].SetLastFrame(9,1);
            TextCenefa[2].SetPos((CM_VALUE_X + TEXTBALL_POS_X_3) * referenceWidth, (CM_VALUE_Y + TEXTBALL_POS_Y) * referenceHeight);
            TextCenefa[2].SetScale(0.6f);

            TextBall[3].AddImage("Texture/Bolas", false, false);
            TextBall[3].CreateAnim(64, 64);
            TextBall[3].SetDelay(1);
            TextBall[3].SetLoop(false);
            TextBall[3].SetFirstFrame(4,1);
            TextBall[3].SetLastFrame(4,1);
            TextBall[3].SetPos((CM_VALUE_X +TEXTBALL_POS_X_4) * referenceWidth, (CM_VALUE_Y + TEXTBALL_POS_Y) *referenceHeight);
            TextBall[3].SetScale(0.6f);

            TextCenefa[3].AddImage("Texture/Bolas", false, false);
            TextCenefa[3].CreateAnim(64, 64);
            TextCenefa[3].SetDelay(1);
            TextCenefa[3].SetLoop(false);
            TextCenefa[3].SetFirstFrame(9,1);
            TextCenefa[3].SetLastFrame(9,1);
            TextCenefa[3].SetPos((CM_VALUE_X + TEXTBALL_POS_X_4) * referenceWidth, (CM_VALUE_Y +  TEXTBALL_POS_Y) *referenceHeight);
            TextCenefa[3].SetScale(0.6f);

            TextBall[4].AddImage("Texture/Bolas", false, false);
            TextBall[4].CreateAnim(64, 64);
            TextBall[4].SetDelay(1);
            TextBall[4].SetLoop(false);
            TextBall[4].SetFirstFrame(6,1);
            TextBall[4].SetLastFrame(6,1);
            TextBall[4].SetPos((CM_VALUE_X+TEXTBALL_POS_X_5) * referenceWidth, (CM_VALUE_Y + TEXTBALL_POS_Y) *referenceHeight);
            TextBall[4].SetScale(0.6f);

            TextCenefa[4].AddImage("Texture/Bolas", false, false);
            TextCenefa[4].CreateAnim(64, 64);
            TextCenefa[4].SetDelay(1);
            TextCenefa[4].SetLoop(false);
            TextCenefa[4].SetFirstFrame(9,1);
            TextCenefa[4].SetLastFrame(9,1);
            TextCenefa[4].SetPos((CM_VALUE_X+ TEXTBALL_POS_X_5) * referenceWidth, (CM_VALUE_Y + TEXTBALL_POS_Y) *referenceHeight);
            TextCenefa[4].SetScale(0.6f);

            for(int i =0; i<5; i++)
            {
                // Scales each sprite by 0.6 times the screen ratio on each axis, so the balls
                // stretch with the back buffer the same way their positions do.
                TextBall[i].SetScale(referenceWidth*0.6f,referenceHeight*0.6f);
                TextCenefa[i].SetScale(referenceWidth*0.6f,referenceHeight*0.6f);
            }
            // Goes -1 to 0 on the first Init, and becomes 1 on any later Init.
            if(StateSelectLanguage == -1)
            {
                StateSelectLanguage= 0;
            }
            else
            {
                StateSelectLanguage = 1;
            }



            return true;
        }

        //    Update
        public int Update(cControlPad controls, cControlPad controls2, cControlPad controls3, cControlPad controls4)
        {
                // Each case asks the active sub-menu for the next state. The window handling after
                // the switch still runs unless a case returns early.
                switch(stateMenu)
                {
                    case STATE_MAIN_MENU:
                        // The main menu's return value becomes the new state directly, including
                        // the exit codes checked below.
                        stateMenu = MainMenu.Update(controls);
                        if(stateMenu == STATE_SELECT_SCENERY)
                        {
                            // Prepares the scenery map when leaving the main menu. It uses the
                            // static profile name and MainMenu's new-or-continue choice, and
                            // passes true as the last argument, unlike the call from level
                            // selection.
                            SceneryMap.Init(MainMenu.gameMode, cProfile.profileName, MainMenu.GetNewOrContinue(),true);
                            gameMode = MainMenu.gameMode;
                            // Closes both windows here and in MainMenu so no overlay carries over
                            // into scenery selection.
                            for(int i = 0; i < 2; i++ )
                            {
                                activeWindow[i] = false;
                                MainMenu.SetActiveWindow(i, false);
                            }
                        }
                        else if(stateMenu == STATE_EXIT)
                        {
                          // These early returns skip the window handling below for this frame.
                          return STATE_EXIT;
                        }
                        else if(stateMenu == CM_STATE_END_DEMO)
                        {
                            return CM_STATE_END_DEMO;
                        }
                        else if(stateMenu == CM_STATE_GOODBYE)
                        {
                            return CM_STATE_GOODBYE;
                        }
                    break;

                    case STATE_SELECT_LEVEL:
                        // When the player backs out of level selection, the scenery map is
                        // re-initialised with false as its last argument, and the next frame runs
                        // scenery selection.
                        stateMenu = LevelMap.Update(controls, 1.0f);    
                        if(stateMenu == STATE_SELECT_SCENERY)
                        {
                             SceneryMap.Init(MainMenu.gameMode, Profile.getProfileName(), MainMenu.GetNewOrContinue(),false);
                        }
                    break;

                    case STATE_SELECT_SCENERY:
                        //JUEGO
                        stateMenu = SceneryMap.Update(controls,1.0f);
                    
                        if(stateMenu == STATE_SELECT_LEVEL)
                        {
                            bool currentNew;
                            // Which option the scenery map had selected, passed to the level map
                            // as its new-or-continue flag.
                            currentNew = SceneryMap.selectedOption;
                            // The level map gets the chosen scenery, its progress, the history and
                            // the SceneryMap itself. It is updated once in this same frame, so its
                            // result replaces STATE_SELECT_LEVEL at once.
                            LevelMap.Init(SceneryMap.scenery, MainMenu.gameMode, currentNew, SceneryMap.GetProgressVector(SceneryMap.scenery), 
                                              SceneryMap.historical, MainMenu.GetNewOrContinue(),SceneryMap); 
                            stateMenu = LevelMap.Update(controls,1.0f);  
                            // Scenery 0 bypasses level selection whatever LevelMap returned. The
                            // state becomes STATE_PLAY, so this Update returns CM_STATE_GAMEPLAY.
                            if(SceneryMap.scenery== 0) //Volvemos a cargar el mapa del mundo si hemos retrocedido del primer panel
                            {
                                stateMenu = STATE_PLAY;
                            }
                        }
                    break;
                    case STATE_CREDITS:
                        // B always returns to the main menu. Otherwise the credits screen chooses
                        // the next state.
                        if(controls.B_firstPressed())
                        {
                            stateMenu = STATE_MAIN_MENU;
                        }
                        else
                        {
                            stateMenu = Credits.Update();
                        }
                    break;
                    case STATE_PREVIOUS_SCREEN:

                        // While timeScreen is 0, each Update runs one batch of AddImage calls on a
                        // throwaway ADImage, then advances StateLoading. The work is spread over
                        // five frames, and the loading balls advance between them.
                        if( timeScreen == 0)
                        {
                            // Discarded at the end of the frame, so only what AddImage does with
                            // each name matters.
                            ADImage CargandoColores = new ADImage();
                            switch(StateLoading)
                            {
                                case 0:
                                    CargandoColores.AddImage("Texture/Bolas"  , false, false);
                                    CargandoColores.AddImage("Texture/Ani_Bloqueada"  , false, false);
                                    CargandoColores.AddImage("Texture/Ani_Bloque" , false, false);
                                    CargandoColores.AddImage("Texture/Ani_Bomba" , false, false);
                                    CargandoColores.AddImage("Texture/Ani_Combo" , false, false);
                                    CargandoColores.AddImage("Texture/Ani_Incolora" , false, false);
                                    CargandoColores.AddImage("Texture/Ani_Gas", false, false);
                                    CargandoColores.AddImage("Texture/Anims_1" , false, false);
                                    CargandoColores.AddImage("Texture/Anims_2" , false, false);
                                    CargandoColores.AddImage("Texture/Anims_3" , false, false);
                                    CargandoColores.AddImage("Texture/Anims_4" , false, false);
                                    CargandoColores.AddImage("Texture/Anims_5" , false, false);
                                    CargandoColores.AddImage("Texture/Anims_6" , false, false);
                                    CargandoColores.AddImage("Texture/Anims_7" , false, false);
                                    CargandoColores.AddImage("Texture/Anims_8" , false, false);
                                    CargandoColores.AddImage("Texture/Anims_9" , false, false);
                                    StateLoading++;
                                break;

                                case 1:
                                    CargandoColores.AddImage("Texture/Panoramico_Meteorito", false, false);
                                    CargandoColores.AddImage("Texture/Panoramico_Corteza" , false, false);
                                    CargandoColores.AddImage("Texture/Panoramico_Manto" , false, false);
                                    CargandoColores.AddImage("Texture/Panoramico_Nucleo" , false, false);
                                    CargandoColores.AddImage("Texture/MeteorBackground01" , false, false);
                                    CargandoColores.AddImage("Texture/MeteorBackground02" , false, false);
                                    CargandoColores.AddImage("Texture/MeteorBackground03" , false, false);
                                    CargandoColores.AddImage("Texture/CrustBackground01" , false, false);
                                    CargandoColores.AddImage("Texture/CrustBackground02" , false, false);
                                    CargandoColores.AddImage("Texture/CrustBackground03" , false, false);
                                    StateLoading++;
                                break;
                                case 2:
                                    CargandoColores.AddImage("Texture/MantoBackground01" , false, false);
                                    CargandoColores.AddImage("Texture/MantoBackground02" , false, false);
                                    CargandoColores.AddImage("Texture/MantoBackground03" , false, false);
                                    CargandoColores.AddImage("Texture/CoreBackground01" , false, false);
                                    CargandoColores.AddImage("Texture/CoreBackground02" , false, false);
                                    CargandoColores.AddImage("Texture/CoreBackground03" , false, false);
                                    StateLoading++;

                                break;

                                case 3 :
                                    // The localised batch depends on the language set before this
                                    // frame. Both branches list twenty names.
                                    if(cStaticVars.staLanguage == cStaticVars.ST_LANG_EN)
                                    {
                                        //Texturas EN
                                        CargandoColores.AddImage("Texture/Impulsor_PrimerPlano_EN"  , false, false);
                                        CargandoColores.AddImage("Texture/Comic_Medio_EN"  , false, false);
                                        CargandoColores.AddImage("Texture/Comic_Fin_EN"  , false, false);
                                        CargandoColores.AddImage("Texture/AcceptOp_EN"  , false, false);
                                        CargandoColores.AddImage("Texture/AcceptOpSelected_EN"  , false, false);
                                        CargandoColores.AddImage("Texture/MenuOp_EN"  , false, false);
                                        CargandoColores.AddImage("Texture/MenuOpSelected_EN"  , false, false);
                                        CargandoColores.AddImage("Texture/chooseBranchWindow_EN"  , false, false);
                                        CargandoColores.AddImage("Texture/Comic_Intro_EN"  , false, false);
                                        CargandoColores.AddImage("Texture/EscSure_EN"  , false, false);
                                        CargandoColores.AddImage("Texture/WindowScores_EN"  , false, false);
                                        CargandoColores.AddImage("Texture/LevelCleared_EN"  , false, false);
                                        CargandoColores.AddImage("Texture/LevelFailed_EN"  , false, false);
                                        CargandoColores.AddImage("Texture/WindowFailed_EN"  , false, false);
                                        CargandoColores.AddImage("Texture/RentryOp_EN"  , false, false);
                                        CargandoColores.AddImage("Texture/RentryOpSelected_EN"  , false, false);
                                        CargandoColores.AddImage("Texture/PlayMG_EN"  , false, false);
                                        CargandoColores.AddImage("Texture/PlayMG_EN_Selected"  , false, false);
                                        CargandoColores.AddImage("Texture/BackMG_EN"  , false, false);
                                        CargandoColores.AddImage("Texture/BackMG_EN_Selected"  , false, false);
                                    }
                                    else
                                    {
                                        //Texturas ES
                                        CargandoColores.AddImage("Texture/Impulsor_PrimerPlano_ES"  , false, false);
                                        CargandoColores.AddImage("Texture/Comic_Medio_ES"  , false, false);
                                        CargandoColores.AddImage("Texture/Comic_Fin_ES"  , false, false);
                                        CargandoColores.AddImage("Texture/chooseBranchWindow_ES"  , false, false);
                                        CargandoColores.AddImage("Texture/Comic_Intro_ES"  , false, false);
                                        CargandoColores.AddImage("Texture/EscSure_ES"  , false, false);
                                        CargandoColores.AddImage("Texture/WindowScores_ES"  , false, false);
                                        CargandoColores.AddImage("Texture/LevelCleared_ES"  , false, false);
                                        CargandoColores.AddImage("Texture/LevelFailed_ES"  , false, false);
                                        CargandoColores.AddImage("Texture/WindowFailed_ES"  , false, false);
                                        CargandoColores.AddImage("Texture/RentryOp_ES"  , false, false);
                                        CargandoColores.AddImage("Texture/RentryOpSelected_ES"  , false, false);
                                        CargandoColores.AddImage("Texture/PlayMG_ES"  , false, false);
                                        CargandoColores.AddImage("Texture/PlayMG_ES_Selected"  , false, false);
                                        CargandoColores.AddImage("Texture/BackMG_ES"  , false, false);
                                        CargandoColores.AddImage("Texture/BackMG_ES_Selected"  , false, false);
                                        CargandoColores.AddImage("Texture/AcceptOp_ES"  , false, false);
                                        CargandoColores.AddImage("Texture/AcceptOpSelected_ES"  , false, false);
                                        CargandoColores.AddImage("Texture/MenuOp_EN"  , false, false);
                                        CargandoColores.AddImage("Texture/MenuOpSelected_EN"  , false, false);
                                    }
                                    StateLoading++;
                                break;
                                case 4:
                                    //Texturas Comunes
                                    CargandoColores.AddImage("Texture/Impulsor_SegundoPlano"  , false, false);
                                    CargandoColores.AddImage("Texture/selectLevelCrust"  , false, false);
                                    CargandoColores.AddImage("Texture/selectLevelManto"  , false, false);
                                    CargandoColores.AddImage("Texture/selectLevelCore"  , false, false);
                                    CargandoColores.AddImage("Texture/DisplayHistorical"  , false, false);
                                    CargandoColores.AddImage("Texture/PassedPath01", false, false);
                                    CargandoColores.AddImage("Texture/PassedPath02", false, false);
                                    CargandoColores.AddImage("Texture/PassedPath03", false, false);
                                    CargandoColores.AddImage("Texture/PassedPath04"  , false, false);
                                    CargandoColores.AddImage("Texture/Black"  , false, false);
                                    CargandoColores.AddImage("Texture/Numeros_Vidas_Bolas", false, false);
                                    CargandoColores.AddImage("Texture/Compra_Bomba", false, false);
                                    CargandoColores.AddImage("Texture/Compra_Arcoiris", false, false);
                                    CargandoColores.AddImage("Texture/Barra_Energia", false, false);
                                    CargandoColores.AddImage("Texture/Barra_Energia2" , false, false);
                                    CargandoColores.AddImage("Texture/Boton_Impulsor", false, false);
                                    CargandoColores.AddImage("Texture/WindowEscape", false, false);
                                    CargandoColores.AddImage("Texture/WindowEscapeSure", false, false);
                                    CargandoColores.AddImage("Texture/Limite_Foso_Meteorito", false, false);
                                    CargandoColores.AddImage("Texture/PekeArcoIris", false, false);
                                    CargandoColores.AddImage("Texture/PekeBomba", false, false);
                                    CargandoColores.AddImage("Texture/buttonScreen", false, false);
                                    CargandoColores.AddImage("Texture/selectSceneryMap", false, false);
                                    CargandoColores.AddImage("Texture/DisplayPassed", false, false);
                                    CargandoColores.AddImage("Texture/Personaje"  , false, false);
                                    CargandoColores.AddImage("Texture/Tunel_Corteza"  , false, false);
                                    CargandoColores.AddImage("Texture/Tunel_Manto"  , false, false);
                                    CargandoColores.AddImage("Texture/Tunel_Nucleo"  , false, false);
                                    CargandoColores.AddImage("Texture/DisplayPointer"  , false, false);

                                    
                                    StateLoading++;
                                    // After the last batch the screen starts waiting for a start
                                    // press. The next frame falls into default, which moves
                                    // timeScreen to 1.
                                    waitingStart=true;
                                break;

                                default:
                                    // Runs only once StateLoading passes 4, and only while
                                    // timeScreen is 0. It ends the batch phase.
                                    timeScreen++; 
                                break;
                            }
                        }
                        else
                        {
                            // Input is ignored until timeScreen passes 1. After the loading
                            // batches that takes two more frames: timeScreen goes 0 to 1 in
                            // default, then 1 to 2 here. From the eight Update on, a press is
                            // accepted.
                            if (timeScreen > 1)
                            {
                                // Pads are checked in order 1 to 4, so if two press in the same
                                // frame the lower-numbered pad wins. The winning pad becomes
                                // PlanetDelta.playerIndex.
                                if (controls.A_firstPressed() || controls.Start_firstPressed())
                                {
                                    waitingStart = false;
                                    StateLoading++;
                                    stateMenu = STATE_MAIN_MENU;
                                    PlanetDelta.playerIndex = PlayerIndex.One;
                                }
                                else if (controls2.A_firstPressed() || controls2.Start_firstPressed())
                                {
                                    waitingStart = false;
                                    StateLoading++;
                                    stateMenu = STATE_MAIN_MENU;
                                    PlanetDelta.playerIndex = PlayerIndex.Two;
                                    // Copies the winning pad's state into controls. The rest of
                                    // the menu reads only controls, so it then sees that pad as if
                                    // it were pad one.
                                    controls.currentState = controls2.currentState;
                                }
                                else if (controls3.A_firstPressed() || controls3.Start_firstPressed())
                                {
                                    waitingStart= false;
                                    StateLoading++;
                                    stateMenu = STATE_MAIN_MENU;
                                    PlanetDelta.playerIndex = PlayerIndex.Three;
                                    controls.currentState = controls3.currentState;
                                }
                                else if (controls4.A_firstPressed() || controls4.Start_firstPressed())
                                {
                                    waitingStart = false;
                                    StateLoading++;
                                    stateMenu = STATE_MAIN_MENU;
                                    PlanetDelta.playerIndex = PlayerIndex.Four;
                                    controls.currentState = controls4.currentState;
                                }
                            }
                            else
                            {
                                 timeScreen++; 
                            }
                        }
                    break;
                }

                bool activeMenu;
                // Never set in the window-0 branch, so window 0 is closed on the same Update that
                // finds it open.
                activeMenu = false;


                for(int i = 0; i < 2; i++ )
                {
                    // Reads MainMenu's flags after the state step, so a window opened by
                    // MainMenu.Update this frame is handled in this same call.
                    activeWindow[i] =  MainMenu.GetActiveWindow(i);
                }
                if(activeWindow[0])
                {
                    if(!activeMenu)
                    {
                        MainMenu.SetActiveWindow(0,false);              
                    }
                }
                else if(activeWindow[1])
                {
                    // Window 0 is checked first, so if both are open, options is not updated this
                    // frame. Options.Update returning false closes window 1.
                    activeMenu= Options.Update(controls);
                    if(!activeMenu)
                    {
                        MainMenu.SetActiveWindow(1, false);              
                    }
                }
                                                                             

                
                // STATE_PLAY maps to CM_STATE_GAMEPLAY. Every other state that reaches here,
                // including loading, credits and the map screens, keeps the caller in the menu.
                if(stateMenu == STATE_PLAY)
                    return CM_STATE_GAMEPLAY;
                else
                    return CM_STATE_MENU; 
        }
        public void SetContinue()
        {
            // Besides delegating to the main menu, this reapplies music volumes, which options may
            // have changed.
            MainMenu.SetContinue();
            cMusicManager.updateVolumes();
        }
        //    Render
        public void Render()
        {
            // Draws only what Update left in stateMenu. States without a case draw nothing here.
            switch(stateMenu)
            {
                case STATE_MAIN_MENU:
                    
                    MainMenu.Render();
                    // The profile name is drawn between the menu and its last-frame layer, so that
                    // layer is drawn over the name.
                    ShowProfile();
            MainMenu.RenderLastFrame();
                break;
                case STATE_OPTIONS:
                break;
                case STATE_NEW_PROFILE:
                break;
                case STATE_PROFILE:
                break;
                 
                 
                case STATE_CREDITS:
                            
                            // Closes both MainMenu windows on every credits frame, so the options
                            // overlay cannot stay open over the credits.
                            for(int i = 0; i < 2; i++ )
                            {
                                MainMenu.SetActiveWindow(i,false);              
                            }
                            
                            Credits.Render();
                break;
                case STATE_SELECT_SCENERY:

                    SceneryMap.Render();
                break;
                case STATE_SELECT_LEVEL:
                    LevelMap.Render();
                break;
                case STATE_PREVIOUS_SCREEN:
                    RenderPreviousScreen();
                break;
            }
            // Uses the window flags copied in the last Update, and draws the pause frame and
            // options on top of whatever state was drawn above.
            if (activeWindow[1])
            {
                MainMenu.RenderPauseFrame();
                Options.Render();
            }
            
        }

        void ShowProfile()
        {
            // Draws the current profile's name at (100, 813) in unscaled screen pixels. The x
            // comes from TIMER_PREVIOUS_SCREEN.
            lastProfile.Draw(Profile.getProfileName(), TIMER_PREVIOUS_SCREEN, 813);
        }
        //    Getters & Setters
        public int GetGameMode()
        {
            // Only updated when the main menu moves to scenery selection, or through SetGameMode.
            return gameMode;
        }
        public void SetGameMode(int gMode)
        {
            gameMode = gMode;
        }
        public bool GetNumPlayers()
        {
            // Returns the flag that Init resets to false, not a count.
            return nPlayers;
        }
        public void SetNumPlayers(bool numPlayers)
        {
            nPlayers = numPlayers;
        }
        public int GetStateMenu()
        {
            return stateMenu;
        }
        public void SetStateMenu(int sMenu)
        {
            // Writes the shared static state, which affects every cMenu instance.
            stateMenu = sMenu;
        }
        public int GetLvl()
        {
            // Read from the sub-maps directly, so the values are those left by the last selection.
            return LevelMap.selectedLevel;
        }
        public int GetScn()
        {
                return SceneryMap.scenery;
        }

        bool IsSurvival()
        {
            return false;
        }

        public String GetProfile()
        {
            // Returns a fixed string, not the profile's name.
            return "LOL";
        }

        public void GoToSelectScn()
        {
        
            // Called on the way back from gameplay, so the menu music restarts before the map is
            // rebuilt.
            cMusicManager.playMusic("menu");
            switch (MainMenu.gameMode)
            {
                // Mode 1 always reopens scenery selection from a fresh init, and forces the
                // new-or-continue choice to false.
                case 1:
                    stateMenu = STATE_SELECT_SCENERY;
                    MainMenu.SetNewOrContinue(false);
                    SceneryMap.Init(MainMenu.gameMode, Profile.getProfileName(), false, true);
                break;
                case 2:
                    MainMenu.SetNewOrContinue(false);
                    int currentScenery;
                    //Cargamos el ultimo escenario que pasamos
                    currentScenery = SceneryMap.GetScenery(); 
                    SceneryMap.Init(MainMenu.gameMode, Profile.getProfileName(), false, true);
                    SceneryMap.ActFromGamePlay();
                    //Desde GamePlay? no podemos avanzar un escenario
                    if( currentScenery == SceneryMap.GetScenery())
                    {
                        stateMenu = STATE_SELECT_LEVEL;         
                        LevelMap.Init(SceneryMap.scenery, MainMenu.gameMode, true, SceneryMap.GetProgressVector(SceneryMap.scenery), 
                                              SceneryMap.historical, MainMenu.GetNewOrContinue(),SceneryMap); 


                    }//Desde GamePlay? pasamos un nuevo escenario y tenemos que escojer el escenario siguiente
                    else
                    {
                         stateMenu = STATE_SELECT_SCENERY;         

                    }
                break;
                // Mode 0, and any mode without a case, leaves stateMenu as it was.
                case 0:
                break;
                
            
            }
        }

        // Private methods
        private void RenderPreviousScreen()
        {
            // Draws the background and frame first, scaled to the back buffer, so the title, logo
            // and balls below are drawn over them.
            vScale.X = cStaticVars.graphics.PreferredBackBufferWidth/CM_SCREEN_HEIGHT;   
            vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight/CM_SCREEN_HEIGHT;  
            cStaticVars.spriteBatch.Draw(PreviousScreen, Vector2.Zero, null, Color.White, 0.0f,  Vector2.Zero, vScale, SpriteEffects.None, 0);  
            cStaticVars.spriteBatch.Draw(texFrame, Vector2.Zero, null, Color.White, 0.0f,  Vector2.Zero, vScale, SpriteEffects.None, 0);  
            
            vScale.X = cStaticVars.graphics.PreferredBackBufferWidth/CM_SCREEN_WIDTH;   
            vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight/CM_SCREEN_HEIGHT;  
            // The title is placed at (120, 196) reference. At 1920x1080 that is (180, about
            // 206.7).
            vTranslate.X = CM_TITLE_POSX * (cStaticVars.graphics.PreferredBackBufferWidth/CM_SCREEN_WIDTH);
            vTranslate.Y = 196  * (cStaticVars.graphics.PreferredBackBufferHeight/CM_SCREEN_HEIGHT);  
            cStaticVars.spriteBatch.Draw(texTitle, vTranslate, null, Color.White, 0.0f,  Vector2.Zero, vScale, SpriteEffects.None, 0);  
            vTranslate.X = CM_LOGO_POSX *(cStaticVars.graphics.PreferredBackBufferWidth/CM_SCREEN_WIDTH);
            // The logo is placed at (940, 776) reference, scaled the same way.
            vTranslate.Y = 776 * (cStaticVars.graphics.PreferredBackBufferHeight/CM_SCREEN_HEIGHT);  
            cStaticVars.spriteBatch.Draw(texLogoEds, vTranslate, null, Color.White, 0.0f,  Vector2.Zero, vScale, SpriteEffects.None, 0); 
            
            // Shows one ball per finished batch plus one, capped at 5. That is one ball before
            // loading starts and all five once StateLoading reaches 5.
            for(int i =0; i<StateLoading +1;i++)
            {
                if(i < 5)
                {
                    TextBall[i].Render();
                    TextCenefa[i].Render();
                }
            }

            
            // The start prompt replaces the loading text after the last batch. After the press the
            // state moves to the main menu, so this screen is no longer drawn.
            if ( waitingStart )
               pressStart.Render();
            else
            {
                if(cStaticVars.staLanguage == cStaticVars.ST_LANG_EN)
                {
                    // The trailing NUL is part of the string handed to cText.Draw.
                    play.Draw("Loading...\0", CM_LOADING_POSX,CM_LOADING_POSY);
                }
                else
                {
                    play.Draw("Cargando...\0", CM_LOADING_POSX,CM_LOADING_POSY);
                }
            }      

         }

        public void LostFocus(bool focus)
        {
            // Only the main menu is told about focus changes.
            MainMenu.LostFocus(focus);
        }
    }
}
