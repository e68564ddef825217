/*
 * Runs one play session of the game. Init prepares the alien, balls manager, background, Foso,
 * launcher and overlay windows for a scene and level. Update and Render are then called each
 * frame, and both branch on the same stateInGame value, which moves through an opening comic,
 * normal play, a mid-game comic and an ending comic. During play, InGameUpdate reads the balls
 * manager's state to drive the pause menu, the level summary, progress saving and the failure
 * window. Update's integer result tells the caller what to do next, and the summary fields it
 * fills are what RenderInGame draws.
 */
namespace PlanetDelta {
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Media;
    class cGamePlay {
        #region  FIELDS

        /// <summary>
        /// Number of Update calls a comic stays on screen before it advances by itself. timerIntro
        /// must exceed this value, so the switch happens on call 1001 unless A or Start ends the
        /// comic sooner.
        /// </summary>
        public const int TIMER_INTRO = 1000;
        // ESTADOS IN-GAME
        public const int STATE_FIRST_INTRO = 0;
        public const int STATE_INGAME = 1;
        public const int STATE_SECOND_INTRO = 2;
        public const int STATE_ENDING = 3;
        // ESTADOS DISPONIBLES DE GAMEPLAY
        public const int GP_HELP_INFINITE = -1;
        public const int GP_HELP_NONE = 0;
        /// <summary>
        /// Help counts that LoadBManager passes to BManager.loadLevel. GP_HELP_INFINITE (-1) marks
        /// unlimited help and GP_HELP_NONE no help; which one applies depends on difficulty, scene
        /// and level.
        /// </summary>
        public const int GP_HELP_LIMITED = 5;
        public const int GP_HELP_LIMITED02 = 10;
        // ESTADOS DE ESTE OBJETO
        public const int GP_STATE_GAMEPLAY = 0;
        public const int GP_STATE_MENU = 1;
        public const int GP_STATE_END_DEMO = 2;
        /// <summary>
        /// Returned by InGameUpdate when the escape menu's Update reports 2. It has the same value,
        /// 3, that InGameUpdate returns for the failed-level window's second action.
        /// </summary>
        public const int GP_OUT_ESC = 3;
        /// <summary>
        /// Returned by InGameUpdate when the failed-level window reports action 3.
        /// </summary>
        public const int GP_STATE_GAME_OVER = 4;
        public const int GP_STATE_GOODBYE = 5;
        // CONTROL ESTADOS INTERNOS DE ESTE OBJETO
        public int State;
        public int Level;
        public int Scene;
        /// <summary>
        /// One of the cSaveGameManager.EMode values, stored as an int. It decides how lives are
        /// loaded, which levels check records and how a completed level advances.
        /// </summary>
        public int gameMode;
        // VARIABLES DE INTRO
        private int stateInGame;
        private int timerIntro;
        // CONTROL DE USUARIOS ANTERIORES
        private bool firstTime = true;
        // CONTROL DE NIVELES Y DIFICULTADES
        private bool passedLevel;
        // VARIABLES PARA RECUPERAR TODOS LOS DATOS NECESARIOS A GUARDAR EN EL SAVEGAME
        private bool gpIsRainbow;
        private bool gpIsBomb;
        // TEXTURAS PARA INTROS
        private Texture2D texIntro01;
        private Texture2D texIntro02;
        private Texture2D texEnding;
        // ESCALA DE PANTALLA
        private Vector2 vScale;

        /// <summary>
        /// False until the first Init, which replaces the alien and balls manager made by the
        /// constructor. Later Init calls keep those two objects.
        /// </summary>
        public bool Initializated;

        // OBJETOS CONTENEDORES
        private cBackground Background;
        private cLauncher Launcher;
        private cBallsManager BManager;
        private cFoso Foso;
        private cAlien mAlien;
        private cEscapeMenu EscapeMenu = new cEscapeMenu();
        private cSummaryMark SummaryMark = new cSummaryMark();
        private cHelpGamePlay HelpGamePlay = new cHelpGamePlay();
        // VARIABLES DE TIEMPO
        private int mFrameCounter;
        private int mSeconds;
        // VARIABLES PARA VISUALIZAR EL SUMMARY
        private int gpChainBonus;
        private int gpScore;
        private int gpTimeLevel;
        /// <summary>
        /// Alien score captured in Init right after the level loads, before tutorial mode zeroes
        /// it. It is passed to the summary window.
        /// </summary>
        private int gpScoreIniLevel;
        private int gpLife;
        // VARIABLES PARA ASEGURAR QUE DECREMENTA UNA SOLA VEZ LA VIDA
        private bool decrLife;
        /// <summary>
        /// isDead and played feed LoadBManager's medium-difficulty help count. played becomes true
        /// when a level is completed and false when the alien dies.
        /// </summary>
        private bool isDead;
        // VARIABLES QUE CONTROLAN SI SE
        private bool played;
        // VARIABLE DE CHEQUEO PARA GUARDAR EN
        private bool checkRecord;
        
        /// <summary>
        /// One flag per comic (opening, mid-game, ending), so each comic's music starts only once.
        /// A new game clears them if the opening comic has already played.
        /// </summary>
        private bool[] playedComic = new bool[3];

        #endregion

        #region  CONSTRUCTORS

        /// <summary>
        /// The subobjects are built here, and Init reinitialises rather than recreates them. The
        /// exceptions are the alien and the balls manager, which the first Init replaces.
        /// </summary>
        public cGamePlay() {

            Foso = new cFoso();
            Background = new cBackground();
            Launcher = new cLauncher();
            BManager = new cBallsManager();
                        
            //Create something to avoid crashes
            isDead = false;
            played = false;
            mAlien = new cAlien();
            for (int i = 0; i < 3; i++) {
                playedComic[i] = false;
            }
            Initializated = false;
        }

        #endregion

        #region  METHODS

        /// <summary>
        /// Releases the alien, the Foso, the background, the launcher and the balls manager.
        /// </summary>
        public void Dispose() {
            mAlien.Dispose();
            Foso.Dispose();
            Background.Dispose();
            Launcher.Dispose();
            BManager.Dispose();
        }//end Dispose

        public int GetLife() {
            return gpLife;
        }

        public int GetMark() {
            return gpScore;
        }

        public bool GetCheckRecord() {
            return checkRecord;
        }

        public void SetCheckRecord(bool record) {
            checkRecord = record;
        }

        public int getTime() {
            return mSeconds;
        }

        /// <summary>
        /// Loads the level file named from Scene and Level; for example, Scene 1, Level 4 gives
        /// "Levels/scn1_4.lvl". The help count is chosen by difficulty: easy gets unlimited help
        /// and hard gets none. The play flag is passed through to loadLevel. A difficulty value
        /// that matches no case skips loadLevel after BManager.Init.
        /// </summary>
        private void LoadBManager(bool play) {
            BManager.Init(Foso, mAlien);
            string fileName = "Levels/scn" + Scene.ToString() + "_" + Level.ToString() + ".lvl";
            int numHelps;
            switch (PlanetDelta.saveData.difficulty) {
                case (int)cSaveGameManager.EDifficulty.eFacil:
                    numHelps = GP_HELP_INFINITE;
                    BManager.loadLevel(fileName, Scene, numHelps, play);
                break;
                case (int)cSaveGameManager.EDifficulty.eMedio:
                    numHelps = GP_HELP_NONE;
                    // Medium difficulty in scene 0: levels 0–2 get unlimited help, 3–5 get ten
                    // helps, 6–8 get five, and any other level gets none. In later scenes the
                    // player gets five helps while played is false (before any level is completed,
                    // or after a death), and none otherwise.
                    if (Scene == 0) {
                        if (Level >= 0 && Level < 3) {
                            numHelps = GP_HELP_INFINITE;
                        }
                        if (Level >= 3 && Level < 6) {
                            numHelps = GP_HELP_LIMITED02;
                        }
                        if (Level >= 6 && Level < 9) {
                            numHelps = GP_HELP_LIMITED;
                        }
                    }
                    else {
                        numHelps = GP_HELP_NONE;
                        if (!played) {
                            numHelps = GP_HELP_LIMITED;
                        }
                        if (isDead && !played) {
                            numHelps = GP_HELP_LIMITED;
                        }
                    }
                    BManager.loadLevel(fileName, Scene, numHelps, play);
                    break;
                case (int)cSaveGameManager.EDifficulty.eDificil:
                    numHelps = GP_HELP_NONE;
                    BManager.loadLevel(fileName, Scene, numHelps, play);
                    break;
            }
            SetVolume();
        }

        /// <summary>
        /// Prepares a level and always returns true. StateInit goes to State, scn and lvl pick the
        /// level and gMode sets the mode. When newGame is true, lives and score are reset instead
        /// of loaded from saveData. It is called by outside code and by InGameUpdate for the next
        /// level or a retry.
        /// </summary>
        public bool Init(int StateInit, int scn, int lvl, int gMode, bool newGame) {
            InitIntros();

            // Clearing the comic flags lets a new game replay every comic's music. The check on
            // the first flag skips the loop when no comic has played yet.
            if(newGame && playedComic[0])
                for (int i = 0; i < 3; i++)
                    playedComic[i] = false;

            if (!Initializated) {
                mAlien = new cAlien();
                BManager = new cBallsManager();
                Initializated = true;
            }
            // INICIALIZACION DE VARIABLES GenéRICAS DEL OBJETO GAMEPLAY
            if (newGame) {
                // New-game lives by difficulty: easy 7, medium 5, hard 3. Any other difficulty
                // value leaves the alien's lives unchanged.
                switch (PlanetDelta.saveData.difficulty) {
                    case (int)cSaveGameManager.EDifficulty.eFacil:
                        mAlien.setLifes(7);
                        break;
                    case (int)cSaveGameManager.EDifficulty.eMedio:
                        mAlien.setLifes(5);
                        break;
                    case (int)cSaveGameManager.EDifficulty.eDificil:
                        mAlien.setLifes(3);
                        break;
                }
                gpScore = 0;
            }

            decrLife = false;
            gpIsBomb = false;
            gpIsRainbow = false;
            // When this is not a new game, lives and score come from the arcade or normal save
            // slots. Tutorial mode keeps the alien's values here and zeroes them further down.
            if(newGame){
                gpScore = 0;
                mAlien.setPuntuacion(0);
            }else if(gMode == (int)cSaveGameManager.EMode.eArcade){
                mAlien.setLifes(PlanetDelta.saveData.lifesArcade);
                mAlien.setPuntuacion(PlanetDelta.saveData.scoreArcade);
            }else if(gMode == (int)cSaveGameManager.EMode.eNormal){
                mAlien.setLifes(PlanetDelta.saveData.lifes);
                mAlien.setPuntuacion(PlanetDelta.saveData.score);
            }
            mAlien.setMaxCombo(0);

            State = StateInit;
            Level = lvl;
            Scene = scn;
            gameMode = gMode;

            // Indices outside 0 to 100 fall back to 0; for example, Level -1 or 150 becomes level
            // 0, and the file name follows.
            if (Level < 0 || Level > 100) {
                Level = 0;
            }
            if (Scene < 0 || Scene > 100) {
                Scene = 0;
            }
            // Check if any check progress is needed
            switch (gameMode) {
                // Record checking: arcade checks only at scene 3 level 11, and normal checks at
                // scene 3 levels 9, 10 and 11. Every other mode or level clears the flag.
                case (int)cSaveGameManager.EMode.eArcade:
                    if (Scene == 3 && Level == 11) {
                        SetCheckRecord(true);
                    } else {
                        checkRecord = false;
                    }
                    break;
                case (int)cSaveGameManager.EMode.eNormal:
                    if (Scene == 3) {
                        if (Level == 9 || Level == 10 || Level == 11) {
                            SetCheckRecord(true);
                        }
                        else {
                            checkRecord = false;
                        }
                    }else {
                        checkRecord = false;
                    }
                    break;
                default:
                    checkRecord = false;
                    break;
            }

            Launcher.Init();
            EscapeMenu.Init();
            Background.Init(Level, Scene);
            Foso.Init(Scene);
            mAlien.Init();
            passedLevel = false;
            SummaryMark.Init(gameMode);
            HelpGamePlay.Init(gameMode, Scene, Level);

            // Tutorial starts directly in play. Otherwise the opening comic is shown for a new
            // game at scene 0 level 0, and any other scene goes straight to play.
            if (gameMode == (int)cSaveGameManager.EMode.eTutorial) {
                stateInGame = STATE_INGAME;
            } else {
                if (Scene == 0 && newGame) {
                    if (Level == 0) {
                        if (newGame) {
                            stateInGame = STATE_FIRST_INTRO;
                        } else {
                            stateInGame = STATE_INGAME;
                        }
                    }
                } else {
                    stateInGame = STATE_INGAME;
                }
            }

            // The level loads with play set to true only when going straight into play and this is
            // not the first Init. For the opening comic it loads with false, and Update reloads it
            // with true when the comic closes.
            if (stateInGame == STATE_INGAME && !firstTime) {
                LoadBManager(true);
            } else {
                LoadBManager(false);
            }


            // Captured after loading so the summary can show the gain since the level started. The
            // tutorial then runs with zero score and zero lives.
            gpScoreIniLevel = mAlien.getPuntuacion();
            if (gameMode == (int)cSaveGameManager.EMode.eTutorial) {
                mAlien.setPuntuacion(0);
                mAlien.setLifes(0);
            }
            // A new normal-mode game resets the stored normal progress.
            if (gameMode == (int)cSaveGameManager.EMode.eNormal) {
                if (newGame) {
                    cProgress.ResetProgress((int)cSaveGameManager.EMode.eNormal);
                }
            }
            // The level timer restarts on every Init, including retries and moves to the next
            // level.
            mSeconds = 0;
            mFrameCounter = 0;
            firstTime = false;
            return true;
        }//end iniciar

        /// <summary>
        /// Chooses the English comic textures when the language is English and the Spanish set
        /// otherwise. It runs on every Init.
        /// </summary>
        private void InitIntros() {
            if(cStaticVars.staLanguage == cStaticVars.ST_LANG_EN){
                texIntro01 = cStaticVars.content.Load<Texture2D>("Texture/Comic_Intro_EN");
                texIntro02 = cStaticVars.content.Load<Texture2D>("Texture/Comic_Medio_EN");
                texEnding = cStaticVars.content.Load<Texture2D>("Texture/Comic_Fin_EN");
            }else{
                texIntro01 = cStaticVars.content.Load<Texture2D>("Texture/Comic_Intro_ES");
                texIntro02 = cStaticVars.content.Load<Texture2D>("Texture/Comic_Medio_ES");
                texEnding = cStaticVars.content.Load<Texture2D>("Texture/Comic_Fin_ES");
        }
        }

        /// <summary>
        /// Per-frame update that returns a code for the caller. It returns 0 to continue, 1 after
        /// the mid-game comic and 5 when the ending comic closes. During play it returns whatever
        /// InGameUpdate returns.
        /// </summary>
        public int Update(cControlPad controls) {
            switch (stateInGame) {
                case STATE_FIRST_INTRO:
                    if(!playedComic[0]){
                        StartComicMusic(0);
                        playedComic[0] = true;
                    }
                    // Each comic closes after more than TIMER_INTRO calls, on a fresh A press, or
                    // while Start is held.
                    timerIntro++;
                    if (timerIntro > TIMER_INTRO || controls.A_firstPressed() || controls.Start_pressed()) {
                        stateInGame = STATE_INGAME;
                        timerIntro = 0;
                        // The opening comic had loaded the level with play set to false, so the
                        // level is loaded again here, ready for play.
                        LoadBManager(true);
                    }
                    break;
                case STATE_SECOND_INTRO:
                    if(!playedComic[1]){
                        StartComicMusic(1);
                        playedComic[1] = true;
                    }
                    timerIntro++;
                    if (timerIntro > TIMER_INTRO || controls.A_firstPressed() || controls.Start_pressed()) {
                        // The mid-game comic switches to play state without reloading; returning 1
                        // leaves the next level to the caller.
                        stateInGame = STATE_INGAME;
                        timerIntro = 0;
                        return 1; // END DEMO in scene 1 and play scene 2
                    }
                    break;
                case STATE_INGAME:
                    return InGameUpdate(controls);
                case STATE_ENDING:
                    if(!playedComic[2]){
                        StartComicMusic(2);
                        playedComic[2] = true;
                    }
                    timerIntro++;
                    if (timerIntro > TIMER_INTRO || controls.A_firstPressed() || controls.Start_pressed()) {
                        // stateInGame stays at STATE_ENDING, so the ending comic keeps drawing
                        // until the caller acts on 5.
                        timerIntro = 0;
                        return 5; // END DEMO in scene 2 and goodbye and back to main menu
                    }
                    break;
            }
            return 0;
        }//end Update

        /// <summary>
        /// BManager's STATE_LEVEL_COMPLETED means the level is won and STATE_GAME_OVER means the
        /// alien died; any other state is normal play, pause or help.
        /// </summary>
        private int InGameUpdate(cControlPad controls) {
            // A fresh progress helper is made on each call and used only for the saves and
            // progress queries below.
            cProgress lProgress = new cProgress();
            // Disconnecting the pad or pressing Start toggles the pause menu, with Back
            // preselected. In scene 0 this is ignored while the summary or help window is shown;
            // in scenes 1–3 only the summary blocks it, and other scene numbers ignore it. If a
            // submenu is open (GetStateEsc), the press only closes it. Otherwise the balls manager
            // is paused and the shared active flag is flipped.
            if ((controls.disconnected() || controls.Start_firstPressed()))
            {
                EscapeMenu.buttonExit.Selected = false;
                EscapeMenu.buttonMusic.Selected = false;
                EscapeMenu.buttonFX.Selected = false;
                EscapeMenu.buttonBack.Selected = true;
                switch (Scene) {
                    case 0: // Tutorial

                        // Tutorial is off if resume window is active
                        if (!SummaryMark.GetDisplayWindow() && !HelpGamePlay.GetDisplayLevel()) {
                            if (EscapeMenu.GetStateEsc()) {
                                EscapeMenu.SetStateEsc(0);
                            } else {
                                BManager.pause();
                                EscapeMenu.SetActiveEsc(!cEscapeMenu.GetActiveEsc());
                            }
                        }
                        break;
                    case 1: // Escena 1
                    case 2: // Escena2
                    case 3: // Escena3
                        if (!SummaryMark.GetDisplayWindow()) {
                            if (EscapeMenu.GetStateEsc()) {
                                EscapeMenu.SetStateEsc(0);
                            } else {
                                BManager.pause();
                                EscapeMenu.SetActiveEsc(!cEscapeMenu.GetActiveEsc());
                            }
                        }
                        break;
                }
                // end switch(Scene)
            }//end inputControl

            // Index of the next level to Init with. It stays 0 unless a progress query or the
            // tutorial sets it.
            int progress = 0;
            switch (BManager.GetState()) {
                // Runs every frame while the level-cleared summary is up. The balls manager and
                // the alien keep updating behind it, and SummaryMark.Update is called a second
                // time in the same frame if the window is still displayed.
                case cBallsManager.STATE_LEVEL_COMPLETED:
                    played = true;
                    SummaryMark.SetDisplayWindow(true);
                    passedLevel = true;
                    bool isSummaryActive = SummaryMark.Update(controls);
                    BManager.Update(controls, Launcher, Scene);
                    mAlien.Update();
                    if (SummaryMark.GetDisplayWindow()) {
                        isSummaryActive = SummaryMark.Update(controls);
                    }

                    // These snapshots feed the summary call in RenderInGame.
                    gpScore = mAlien.getPuntuacion();
                    gpChainBonus = mAlien.getMaxCombo();
                    gpTimeLevel = getTime();
                    gpLife = mAlien.getLifes();
                    gpIsBomb = BManager.boughtBomb();
                    gpIsRainbow = BManager.boughtRainbow();

                    // Once the summary is dismissed, its total mark is added to the alien's score.
                    // Outside the tutorial, progress is then saved with the lives left; in trial
                    // mode, completing scene 1 level 2 or 3 sets the record flag first.
                    if (!isSummaryActive) {
                        //RecalculateChainBonus
                        gpScore = SummaryMark.GetTotalMark();
                        mAlien.incrPuntuacion(gpScore, true); //we don't need to increment lifes for recalculate the score. 

                        if (gameMode != (int)cSaveGameManager.EMode.eTutorial) {
                            // Trial Mode
                            if (Guide.IsTrialMode && Scene == 1)
                                if (Level == 2 || Level == 3)
                                    checkRecord = true;
                            lProgress.SaveProgress(Level, Scene, passedLevel, gameMode, gpScore, mAlien.getLifes(), checkRecord);
                            // End of the level, saving game
                            cSaveGameManager.saveGame();
                        }
                        // Keeps the finished level, because Scene and progress may change below.
                        int currentLevel = Level;


                        // Check if user reached last level of a scene and go to next scene
                        if (gameMode == (int)cSaveGameManager.EMode.eArcade) {
                            // Arcade: the session moves on when ContinuousProgress reaches the
                            // scene's last level and the finished level is that level. Scene 0 at
                            // 8 switches to scene 1 and shows the mid-game comic. Scenes 1 and 2
                            // at 11 advance Scene and return 1. Scene 3 at 11 clears progress and
                            // shows the ending. In every other case the code below re-Inits at
                            // level progress.
                            progress = lProgress.ContinuousProgress(Scene);  // In Arcade mode, victory means complete all levels of there scene

                            switch (Scene) {
                                    // Check first scene END
                                case 0:
                                    if (progress == 8 && currentLevel == 8) {
                                        progress = 0;
                                        Scene = 1;
                                        stateInGame = STATE_SECOND_INTRO;
                                        return 0;
                                    }
                                    break;
                                // Check second scene END
                                case 1:
                                case 2:
                                    if (progress == 11 && currentLevel == 11) {
                                        progress = 0;
                                        Scene = Scene + 1;
                                        return 1;
                                    }
                                    break;
                                // Check last scene END = Game Over        
                                case 3:
                                    if (progress == 11 && currentLevel == 11) {
                                        cProgress.ResetProgress(gameMode);  // Player has to start from scratch
                                        stateInGame = STATE_ENDING;
                                        return 0;
                                    }
                                    break;
                            }

                        } else if (gameMode == (int)cSaveGameManager.EMode.eNormal) {
                            // Trial Mode
                            if (Guide.IsTrialMode && Scene == 1)
                                if (Level == 2 || Level == 3) {
                                    // Trial mode ends after scene 1 level 2 or 3: normal progress
                                    // is wiped and saved, and 2 is returned.
                                    cProgress.ResetProgress((int)cSaveGameManager.EMode.eNormal);
                                    cSaveGameManager.saveGame();
                                    return 2;
                                }

                            // Normal scene 0 advances through NormalProgress. Finishing level 8 at
                            // progress 8 moves to scene 1 with the mid-game comic.
                            if (Scene == 0) {
                                progress = lProgress.NormalProgress(Scene, false);

                                // Check first scene END, next scene with intro scene 2
                                if (progress == 8 && currentLevel == 8) {
                                    progress = 0;
                                    Scene = 1;
                                    stateInGame = STATE_SECOND_INTRO;
                                    return 0;
                                }
                            } else {
                                // Normal scenes 1–3: levels other than 0, 2, 3, 6, 7 and 8 go back
                                // to the level screen by returning 1. The exception is levels 9–11
                                // of scene 3, which clear progress and show the ending. Levels 0,
                                // 2, 3, 6, 7 and 8 instead continue straight to the level that
                                // NormalProgress gives.
                                if (Level != 0 && Level != 2 && Level != 3 && Level != 6 && Level != 7 && Level != 8) {
                                    if (progress > 11)
                                        progress = currentLevel;
                                    // To unblock levels without finish previous levels
                                    if (currentLevel == 9 || currentLevel == 10 || currentLevel == 11) {
                                        if (Scene == 3) {   // End Game
                                            cProgress.ResetProgress(gameMode);  // Player has to start from scratch
                                            stateInGame = STATE_ENDING;
                                            return 0;
                                        }
                                    }
                                    return 1;   // back to levelScreen    
                                } else {
                                    progress = lProgress.NormalProgress(Scene, false); // We dont need to check scene changes because it was done before walking through another scene but we need to set the player on next scene if its last level in one scene is played
                                }

                            }

                        } else if (gameMode == (int)cSaveGameManager.EMode.eTutorial) {
                            // The tutorial repeats the same level and breaks out, skipping the
                            // shared re-Init below.
                            progress = Level;
                            mAlien.Update();
                            Init(GP_STATE_GAMEPLAY, Scene, progress, gameMode, false);
                            break;
                        }
                        // Shared re-Init for arcade and normal. With newGame false, Init loads
                        // lives and score from saveData for the current mode and opens level
                        // progress.
                        mAlien.Update();
                        Init(GP_STATE_GAMEPLAY, Scene, progress, gameMode, false);
                    }

                    break;
                case cBallsManager.STATE_GAME_OVER:

                    // Game over: updates continue so the death plays out. The failure window
                    // starts only when getMuerteEnd reports that the death has finished.
                    BManager.Update(controls, Launcher, Scene);
                    mAlien.Update();
                    gpScore = mAlien.getPuntuacion();

                    if (mAlien.getMuerteEnd()) {
                        SummaryMark.SetDisplayWindow(true);
                        isDead = true;
                        played = false;
                        passedLevel = false;
                        // Outside the tutorial, one life is taken per failure and clamped to 0 for
                        // display. Zero lives set the record flag before the result is saved.
                        if (gameMode != (int)cSaveGameManager.EMode.eTutorial && !decrLife) {
                            mAlien.decrLifes(1);
                            decrLife = true;
                            gpLife = mAlien.getLifes();
                            if (gpLife < 0) {
                                gpLife = 0;
                            }
                            if (gpLife == 0) {
                                SetCheckRecord(true);
                            }
                            lProgress.SaveProgress(Level, Scene, passedLevel, gameMode, gpScore, gpLife, checkRecord); // Save gameover
                            // End of the level, saving game
                            cSaveGameManager.saveGame();
                        }
                        // Window actions: 1 retries the same level through Init (which clears
                        // decrLife), 2 returns 3, and 3 returns GP_STATE_GAME_OVER. Any other
                        // value keeps the window up.
                        int lWindowAction = SummaryMark.UpdateFailedWindow(controls, gpLife);
                        switch (lWindowAction) {
                            case 1:
                                // Load again current level
                                Init(GP_STATE_GAMEPLAY, Scene, Level, gameMode, false);
                                break;
                            case 2:
                                // In tutorial mode we need to back to level screen without going through start or profile screen
                                return 3;
                            case 3:
                                return GP_STATE_GAME_OVER;
                        }
                    }

                    break;
                default:
                    if (BManager.GetState() != cBallsManager.STATE_LEVEL_COMPLETED) {
                        // Normal play frames: the pause menu takes priority, then the level help
                        // window, then gameplay. A true result from HelpGamePlay.Update returns
                        // early, so the launcher skips that frame.
                        if (cEscapeMenu.GetActiveEsc()) {
                            if (2 == EscapeMenu.Update(controls,  1f)) {
                                return GP_OUT_ESC;
                            }
                            SetVolume();
                        } else if (HelpGamePlay.GetDisplayLevel()) {
                            if (HelpGamePlay.Update(controls, 1f)) {
                                return 0;
                            }
                        } else {
                            // The balls, the alien and the level timer advance only here, so time
                            // stops while the game is paused or help is shown.
                            BManager.Update(controls, Launcher, Scene);
                            mAlien.Update();

                            if (mFrameCounter == 40) {
                                mFrameCounter = 0;
                                mSeconds += 1;
                            } else {
                                mFrameCounter += 1;
                            }
                            if (HelpGamePlay.Update(controls, 1f)) {
                                return 0;
                            }
                            Launcher.Update(controls, BManager, mAlien);
                        }
                    }
                    break;
            }
            return 0;
        }// end InGameUpdate

        /// <summary>
        /// The comic texture is drawn at the origin, scaled by back-buffer size over 1024 on both
        /// axes. For example, 1280×720 gives a scale of 1.25 × 0.703, so a 1024×1024 image exactly
        /// covers the back buffer.
        /// </summary>
        private void RenderFirstIntro() {
            // SCALE
            vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / 1024f;
            vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / 1024f;

            // DRAW BACKGROUND
            cStaticVars.spriteBatch.Draw(texIntro01, Vector2.Zero, null, Color.White,
            0f, Vector2.Zero, vScale, SpriteEffects.None, 0f);
        }//end RenderFirstIntro

        private void RenderSecondIntro() {
            // SCALE
            vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / 1024f;
            vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / 1024f;

            // DRAW BACKGROUND
            cStaticVars.spriteBatch.Draw(texIntro02, Vector2.Zero, null, Color.White,
            0f, Vector2.Zero, vScale, SpriteEffects.None, 0f);
        }//end RenderSecondIntro

        private void RenderEnding() {
            // SCALE
            vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / 1024f;
            vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / 1024f;

            // DRAW BACKGROUND
            cStaticVars.spriteBatch.Draw(texEnding, Vector2.Zero, null, Color.White,
            0f, Vector2.Zero, vScale, SpriteEffects.None, 0f);
        }//end RenderEnding

        /// <summary>
        /// Draws whichever screen stateInGame selects, matching the branches of Update.
        /// </summary>
        public void Render() {
            switch (stateInGame) {
                case STATE_FIRST_INTRO:
                    RenderFirstIntro();
                    break;
                case STATE_SECOND_INTRO:
                    RenderSecondIntro();
                    break;
                case STATE_INGAME:
                    RenderInGame();
                    break;
                case STATE_ENDING:
                    RenderEnding();
                    break;
            }
        }//end Render

        /// <summary>
        /// Draws back to front: background, Foso back, balls, scope, Foso front, launcher, buyable
        /// items, effects, then the alien and its props. Help, summary and pause menu go on top.
        /// </summary>
        private void RenderInGame() {
            // DRAW BACKGROUND
            Background.Render();

            // DRAW FOSO
            Foso.RenderBack();

            // DRAW BALLS
            BManager.Render();

            // DRAW SCOPE
            Background.RenderScope();

            // DRAW FOSO FRONT
            Foso.RenderFront();

            // DRAW LAUNCHER
            Launcher.Render();

            // DRAW HELPERS
            BManager.RenderBuyable();

            // DRAW BALLS EFFECTS
            BManager.RenderFX();

            // DRAW ALIEN
            mAlien.Render();

            // DRAW ALIEN PROPS
            mAlien.RenderProps();

            // DRAW SUMMARY MARK
            HelpGamePlay.Render(Scene, Level);

            // The summary reuses the values InGameUpdate stored. The failed view shows gpScore as
            // it was updated during the death.
            if (BManager.GetState() == cBallsManager.STATE_LEVEL_COMPLETED) {
                SummaryMark.Render(gpScore, gpTimeLevel, gpChainBonus, cSummaryMark.CSM_STATE_LEVEL_CLEARED, gpScoreIniLevel, gpLife, gpIsBomb, gpIsRainbow);
            }
            if (BManager.GetState() == cBallsManager.STATE_GAME_OVER) {
                SummaryMark.Render(gpScore, gpTimeLevel, gpChainBonus, cSummaryMark.CSM_STATE_LEVEL_FAILED, gpScoreIniLevel, gpLife, gpIsBomb, gpIsRainbow);
            }
            // Pause-menu visibility mirrors the input gating in InGameUpdate; in scene 0 the help
            // window also hides it.
            switch (Scene) {
                case 0: // Tutorial
                    if (!SummaryMark.GetDisplayWindow() && !HelpGamePlay.GetDisplayLevel() && cEscapeMenu.GetActiveEsc()) {
                        // DRAW ESCAPE MENU
                        EscapeMenu.Render();
                    }
                    break;
                default:
                    if (!SummaryMark.GetDisplayWindow() && cEscapeMenu.GetActiveEsc()) {
                        // DRAW ESCAPE MENU
                        EscapeMenu.Render();
                    }
                    break;
            }
        }//end RenderGame

        /// <summary>
        /// Index 0 plays the opening music, 1 the mid-game music and 2 the ending comic music;
        /// other values play nothing.
        /// </summary>
        private void StartComicMusic(int nSound) {
            switch (nSound) {

                
                case 0:
                    cMusicManager.playMusic("comic_intro"); 
                    break;
                case 1: 
                    cMusicManager.playMusic("Comic_estrellados"); 
                    break;
                case 2: 
                    cMusicManager.playMusic("comic_fin"); 
                    break;
            }
        }

        private void SetVolume() {
        }


        private void LostFocus(bool focus) {
        }

        private bool OnQuite() {
            BManager.pause();
            return true;
        }
        #endregion
    }//end clase
}//end namespace
