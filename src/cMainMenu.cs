/*
 * Runs the game's main menu: Init loads the localized buttons and textures, wires each button's
 * neighbours and starts the menu music, and it must run before Update or Render. Each frame Update
 * feeds the pad to the corner buttons (Credits, Options, Exit), then to any open dialog, then to
 * whichever button column arrowContent selects: the game-mode column or the New/Continue/Back
 * column. It returns a CMM_STATE_* code. The fields displayLost, displayExitWindow, activeWindow
 * and controlMainMenu carry the modal state between Update and the render methods. The Yes and No
 * buttons are shared by the exit dialog and the lost-progress dialog, so whichever dialog opens
 * moves them into place. Render draws the background, a shooting star, a circling buoy and the
 * active column, and RenderLastFrame draws the dim frame and dialogs on top.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace PlanetDelta
{
    /// <summary>
    /// Holds every button, texture and animation value of the menu as instance fields, so one
    /// instance keeps its selection, chosen mode and dialog state across frames until Init resets
    /// them.
    /// </summary>
    class cMainMenu
    {
        //MENU MUSIC INDEX
        public const int MUSIC_MENU = 0;
        /// <summary>
        /// gameMode values. continueGame is read at gameMode - 1, so Continuous (1) uses slot 0,
        /// the arcade slot, and Normal (2) uses slot 1, the story slot.
        /// </summary>
        public const int CMM_MODE_PRACTICE = 0;
        public const int CMM_MODE_CONTINUOUS = 1;
        public const int CMM_MODE_NORMAL = 2;
        public const int CMM_MODE_SURVIVAL = 0;
        /// <summary>
        /// Codes that Update hands to its caller. 0 also means "nothing happened", which is what
        /// the column updates return when no button fired, so it reads as staying in the main menu.
        /// </summary>
        public const int CMM_STATE_MAIN_MENU = 0;
        public const int CMM_STATE_END_DEMO = 2;
        public const int CMM_STATE_CREDITS = 7;
        public const int CMM_STATE_SELECT_SCENERY = 10;
        public const int CMM_STATE_GOODBYE = 5;
        public const int CMM_STATE_SCORES = 8;
        // Difficulties, as saveData.difficulty holds them
        public const int CMM_DM_EASY = 0;
        public const int CMM_DM_MEDIUM = 1;
        public const int CMM_DM_HARD = 2;
        /// <summary>
        /// What the score view returns while it stays open; above 0, so Options shows its panel
        /// again once the view returns something else.
        /// </summary>
        public const int CMM_BASE_ACTIVE = 1;
        /// <summary>
        /// Aliases CMM_STATE_SCORES, so both names give 8.
        /// </summary>
        public const int CMM_BASE_SCORES = CMM_STATE_SCORES;
        public const float CMM_SPEECHBALLOON_POSX = 335.00f;
        public const float CMM_SPEECHBALLOON_POSY = 40.00f;
        public const float CMM_SPEECHBALLOON_POSXf = 280.00f;
        public const float CMM_SPEECHBALLOON_POSYf = 40.00f;
        /// <summary>
        /// Exit dialog position in the 1280x1024 layout space. RenderAskExit multiplies it by
        /// back-buffer size over CM_SCREEN_*, so at 1280x720 the window's Y of 449 - 2 = 447 lands
        /// at 447 * 0.703125 ≈ 314 pixels.
        /// </summary>
        public const float CMM_EXIT_WINDOW_POSX = 499.00f;
        public const float CMM_EXIT_WINDOW_POSY = 449.00f;
        public const float CMM_EXIT_SMS_POSX = 511.00f;
        public const float CMM_EXIT_SMS_POSY = 525.00f;
        /// <summary>
        /// Yes and No positions for the exit dialog. Update writes them back into buttonYes and
        /// buttonNo whenever the exit dialog opens, because the lost-progress dialog moves the same
        /// two buttons elsewhere.
        /// </summary>
        public const float CMM_BUTTON_YES_POSX = 515.00f;
        public const float CMM_BUTTON_YES_POSY = 483.00f;
        public const float CMM_BUTTON_NO_POSX = 706.00f;
        public const float CMM_BUTTON_NO_POSY = 483.00f;

        /// <summary>
        /// Resting point of the buoy. Render adds the moveH and moveV offsets to it every frame.
        /// </summary>
        public const float CMM_BUOY_POSX = 380.00f;
        public const float CMM_BUOY_POSY = 40.00f;

        //SIZE REDUCED PROPORTION
        public const float CM_SCREEN_WIDTH = 1280.00f;
        public const float CM_SCREEN_HEIGHT = 1024.00f;

        public const int NUM_OPTIONS = 7;
        public Texture2D texLayout;

        public Texture2D texBuoy;

        public Texture2D texBuoyTrial;

        /// <summary>
        /// Dialog art chosen by language in LoadNewOrContinue. It stays null if the language is
        /// neither English nor Spanish.
        /// </summary>
        public Texture2D texLostProgress;

        public Texture2D texFrame;

        public Texture2D texExitWindow;

        /// <summary>
        /// Scratch vectors reused by every draw in this class. Each render method sets them just
        /// before its Draw calls, so no value carries meaning from one draw to the next.
        /// </summary>
        public Vector2 vScale;

        public Vector2 vTranslate;

        /// <summary>
        /// Buoy phase in radians. Render adds BUOY_SPEED to it each call and wraps it just past 2π.
        /// </summary>
        public float buoyAngle = 0;

        /// <summary>
        /// True while the "progress will be lost" dialog is showing. Update turns it into
        /// controlMainMenu = false, so the corner buttons ignore input while it is up.
        /// </summary>
        public bool displayLost = false;

        //PERSISTENT GAME VARIABLES
        public int gameMode = -1;
        /// <summary>
        /// Which column takes input and is drawn: STATE_GAME_MODE_ARROWS (0) or
        /// STATE_NEWORCONTINUE_ARROWS (1). gameMode, above, stays -1 until a mode button fires.
        /// </summary>
        public int arrowContent = 0;
        /// <summary>
        /// True when the chosen start wipes progress and begins fresh, false when Continue was
        /// picked. Callers read it through GetNewOrContinue after CMM_STATE_SELECT_SCENERY comes
        /// back.
        /// </summary>
        public bool newgame = false;
        private Texture2D texStar;
        private Texture2D texSmsExit;
        private Texture2D texGrey;
        /// <summary>
        /// Frame counter for the shooting star. It counts up to the first appearance at 100, and
        /// later up to CMM_TIMER_STAR while the star waits off screen.
        /// </summary>
        private int timerStar = 0;
        /// <summary>
        /// Only the parity matters: even flies the star left and odd flies it right. RenderStar
        /// mirrors the sprite for odd values.
        /// </summary>
        private int direction;
        private bool displayStar = false;

        /// <summary>
        /// True while the exit confirmation is open. Like displayLost, it takes control away from
        /// the corner buttons.
        /// </summary>
        private bool displayExitWindow = false;
        /// <summary>
        /// Values of arrowContent.
        /// </summary>
        public const int STATE_GAME_MODE_ARROWS = 0;
        public const int STATE_NEWORCONTINUE_ARROWS = 1;

        /// <summary>
        /// Radians added per Render call, so one full buoy circle takes about 2π / 0.05 ≈ 126
        /// calls.
        /// </summary>
        public const float BUOY_SPEED = 0.05f;
        public const int CMM_OPNUM_OPTIONS = 3;
        /// <summary>
        /// Only the MAX horizontal and MIN vertical values are read, as the starting moveH (13) and
        /// moveV (5) in Init.
        /// </summary>
        public const float CMM_MOVING_HORIZONTAL_MAX = 13.00f;

        public const float CMM_MOVING_HORIZONTAL_MIN = 5.00f;

        public const float CMM_INCREASE_MOVING_HORIZONTAL = 0.1f;

        public const float CMM_INCREASE_MOVING_VERTICAL = 0.1f;

        public const float CMM_MOVING_VERTICAL_MAX = 13.00f;

        public const float CMM_MOVING_VERTICAL_MIN = 5.00f;

        /// <summary>
        /// Lost-progress dialog positions in layout space. UpdateNewOrContinue writes the Yes and
        /// No values into the shared buttons when New is pressed.
        /// </summary>
        public const float CMM_LOST_PROGRESS_POSX = 384.00f;
        public const float CMM_LOST_PROGRESS_POSY = 449.00f;
        public const float CMM_LOST_YES_POSX = 511.00f;
        public const float CMM_LOST_YES_POSY = 465.90f;
        public const float CMM_LOST_NO_POSX = 707.00f;
        public const float CMM_LOST_NO_POSY = 465.00f;

        /// <summary>
        /// Buoy offsets in layout units. They are also copied into every column button's offset, so
        /// the buttons float with the buoy. Because Render subtracts cos and sin of a phase that
        /// steps by 0.05, the offsets move on a circle of radius about 1 / (2·sin 0.025) ≈ 20. From
        /// the start values this gives moveH roughly -6.5 to 33.5 and moveV roughly -35 to 5.
        /// </summary>
        private float moveH = 0;
        private float moveV = 0;
        private float incrementMoveX = 0;
        private float incrementMoveY = 0;
        /// <summary>
        /// Star limits in layout units. A left-flying star respawns with X from CMM_POSX_STAR_MIN
        /// upward, starts at height 1020, and moves 23 across and 20 down per frame.
        /// </summary>
        public const float CMM_POSX_STAR_MIN = 600.00f;
        public const float CMM_POSX_STAR_MAX = 1400.00f;
        public const float CMM_POSY_STAR_INI = 1020.00f;
        public const float CMM_INCREASE_MOVING_STAR_H = 23.00f;

        public const float CMM_INCREASE_MOVING_STAR_V = 20.00f;

        public const float CMM_TIMER_STAR = 500.00f;
        /// <summary>
        /// posYstar counts up from the bottom of the layout. RenderStar converts it with 1024 -
        /// posY - 64, so the start value of 1020 puts the sprite's top at -60, just above the
        /// screen, and lowering posY moves the star down.
        /// </summary>
        private float posXstar = 0;
        private float posYstar = 0;
        //GRAPHICS MEMBERS

        private cButton buttonPlay = new cButton();
        /// <summary>
        /// Story (buttonNormal), Arcade (buttonContinuous) and Practice (buttonSurvival) form the
        /// game-mode column. buttonOptions, buttonExit and buttonCredits sit in the corners.
        /// </summary>
        private cButton buttonSurvival = new cButton();
        private cButton buttonContinuous = new cButton();
        private cButton buttonNormal = new cButton();
        private cButton buttonOptions = new cButton();
        private cButton buttonContinueDes = new cButton();
        public cButton buttonCredits = new cButton();

        public cButton buttonProfile = new cButton();
        public cButton buttonNew = new cButton();
        public cButton buttonContinue = new cButton();
        public cButton buttonBack = new cButton();
        public cText title = new cText();
        /// <summary>
        /// Index 1 is the Options flag that Update checks before letting the corner buttons act.
        /// Index 0 is only ever cleared here, alongside it, on mode changes.
        /// </summary>
        public bool[] activeWindow = new bool[2];
        public cBye Bye = new cBye();

        //SMS buttons
        private cButton buttonYes = new cButton();
        /// <summary>
        /// Yes and No are shared by both confirmation dialogs. Only their positions differ, and the
        /// code that opens each dialog sets those positions.
        /// </summary>
        private cButton buttonNo = new cButton();

        /// <summary>
        /// Shown only in trial mode: buttonTrial is the buy badge, and buttonTrialMode is the "not
        /// available" notice drawn while a disabled mode button is selected.
        /// </summary>
        private cButton buttonExit = new cButton();
        private cButton buttonTrial = new cButton();
        private cButton buttonContinuousDes = new cButton();
        private cButton buttonSurvivalDes = new cButton();
        private cButton buttonTrialMode = new cButton();

        public const int buttonNormal_X0 = 50;
        public const int buttonNormal_Xf = 300;
        public const int buttonNormal_Y0 = 5;
        public const int buttonNormal_Yf = 100;

        public const int buttonContinuous_X0 = 50;
        public const int buttonContinuous_Xf = 300;
        public const int buttonContinuous_Y0 = 30;
        public const int buttonContinuous_Yf = 80;

        public const int buttonSurvival_X0 = 50;
        public const int buttonSurvival_Xf = 300;
        public const int buttonSurvival_Y0 = 20;
        public const int buttonSurvival_Yf = 100;

        public const int buttonNew_X0 = 50;
        public const int buttonNew_Xf = 300;
        public const int buttonNew_Y0 = 5;
        public const int buttonNew_Yf = 100;

        public const int buttonContinue_X0 = 50;
        public const int buttonContinue_Xf = 300;
        public const int buttonContinue_Y0 = 30;
        public const int buttonContinue_Yf = 80;

        public const int buttonBack_X0 = 50;
        public const int buttonBack_Xf = 300;
        public const int buttonBack_Y0 = 20;
        public const int buttonBack_Yf = 100;

        public const int buttonCredits_X0 = 93;
        public const int buttonCredits_Xf = 205;
        public const int buttonCredits_Y0 = 83;
        public const int buttonCredits_Yf = 195;

        public const int buttonProfile_X0 = 26;
        public const int buttonProfile_Xf = 231;
        public const int buttonProfile_Y0 = 25;
        public const int buttonProfile_Yf = 231;

        public const int buttonOptions_X0 = 43;
        public const int buttonOptions_Xf = 215;
        public const int buttonOptions_Y0 = 44;
        public const int buttonOptions_Yf = 211;

        public const int buttonExit_X0 = 44;
        public const int buttonExit_Xf = 215;
        public const int buttonExit_Y0 = 87;
        public const int buttonExit_Yf = 180;

        /// <summary>
        /// Expects gameMode 1 (arcade) or 2 (story). Any other value indexes outside the two-slot
        /// array and throws IndexOutOfRangeException.
        /// </summary>
        public bool GetContinueGame(int gameMode)
        {
            return continueGame[gameMode - 1];
        }


        /// <summary>
        /// True means the next scenery selection starts a new game rather than continuing.
        /// </summary>
        public bool GetNewOrContinue()
        {
            return newgame;
        }

        public void SetNewOrContinue(bool nOrC)
        {
            newgame = nOrC;
        }

        /// <summary>
        /// iWindow must be 0 or 1, the size of activeWindow.
        /// </summary>
        public bool GetActiveWindow(int iWindow)
        {
            return activeWindow[iWindow];
        }

        public void SetActiveWindow(int iWindow, bool onOff)
        {
            activeWindow[iWindow] = onOff;
        }

        public bool GetDisplayExitWindow()
        {
            return displayExitWindow;
        }

        public void SetDisplayExitWindow(bool exit)
        {
            displayExitWindow = exit;
        }
        
        /// <summary>
        /// Slot 0 says arcade progress can be continued, slot 1 says story progress can.
        /// SetContinue recomputes both from the save data.
        /// </summary>
        private bool[] continueGame = new bool[2];

        /// <summary>
        /// Gates the Credits, Options and Exit buttons. Update sets it again near the end of every
        /// frame from the two dialog flags.
        /// </summary>
        private bool controlMainMenu = false;
        
        public bool GetControlMainMenu()
        {
            return controlMainMenu;
        }

        public void SetControlMainMenu(bool control)
        {
            controlMainMenu = control;
        }
       
        /// <summary>
        /// Only the English and Spanish branches set up the Practice and Story buttons. The Arcade
        /// button uses the same art in every language. It returns true whatever the Init calls
        /// report.
        /// </summary>
        private bool LoadGameModes()
        {
            if (cStaticVars.staLanguage == cStaticVars.ST_LANG_EN)
            {
                //Practice
                buttonSurvival.Init(498, CMM_EXIT_WINDOW_POSX, "PracticeOP_EN", "PracticeOPSelected_EN", 2);
                //Normal
                buttonNormal.Init(498, 699, "Story_EN", "Story_Selected_EN", 2);
            }

            if (cStaticVars.staLanguage == cStaticVars.ST_LANG_ES)
            {
                //Practice
                buttonSurvival.Init(498, CMM_EXIT_WINDOW_POSX, "PracticeOP_ES", "PracticeOPSelected_ES", 2);
                //Normal
                buttonNormal.Init(498, 699, "Story_ES", "Story_Selected_ES", 2);
            }

            //Arcade Practice
            buttonContinuous.Init(513, 599, "Arcade_2", "Arcade_Selected_2", 2);
            return true;
        }

        /// <summary>
        /// Loads the lost-progress art and the New, Continue and Back buttons for the current
        /// language. It stops with false at the first of those three whose Init reports failure,
        /// and the disabled Continue and Yes results are not checked.
        /// </summary>
        private bool LoadNewOrContinue()
        {
            //Textures
            if (cStaticVars.staLanguage == cStaticVars.ST_LANG_EN)
            {
                texLostProgress = cStaticVars.content.Load<Texture2D>("Texture/LostProgress_EN");
            }
            else if (cStaticVars.staLanguage == cStaticVars.ST_LANG_ES)
            {
                texLostProgress = cStaticVars.content.Load<Texture2D>("Texture/LostProgress_ES");
            }

            if (cStaticVars.staLanguage == cStaticVars.ST_LANG_EN)
            {
                //LoadNewOrContinue_EN_Start
                if (!buttonNew.Init(498, 699, "NewGameOp_EN", "NewGameOpSelected_EN", 2))
                {
                    return false;
                }
                if (!buttonContinue.Init(513, 599, "ContinueGameOp_EN", "ContinueGameOpSelected_EN", 2))
                {
                    return false;
                }
                if (!buttonBack.Init(498, CMM_EXIT_WINDOW_POSX, "BackArrowOp_EN", "BackArrowOpSelected_EN", 2))
                {
                    return false;
                }
                buttonContinueDes.Init(513, 599, "ContinueGameOpDesact_EN");
                buttonYes.Init(CMM_LOST_YES_POSX, CMM_LOST_YES_POSY, "YesOp_EN", "YesOpSelected_EN", 2);
            }
            else if (cStaticVars.staLanguage == cStaticVars.ST_LANG_ES)
            {
                //LoadNewOrContinue_ES_Start
                if (!buttonNew.Init(498, 699, "NewGameOp_ES", "NewGameOpSelected_ES", 2))
                {
                    return false;
                }
                if (!buttonContinue.Init(513, 599, "ContinueGameOp_ES", "ContinueGameOpSelected_ES", 2))
                {
                    return false;
                }
                if (!buttonBack.Init(498, CMM_EXIT_WINDOW_POSX, "BackArrowOp_ES", "BackArrowOpSelected_ES", 2))
                {
                    return false;
                }
                buttonContinueDes.Init(513, 599, "ContinueGameOpDesact_ES");
                buttonYes.Init(CMM_LOST_YES_POSX, CMM_LOST_YES_POSY, "YesOp_ES", "YesOpSelected_ES", 2);
            }

            // Init runs this after placing Yes and No for the exit dialog, so after Init both
            // buttons sit at the lost-progress positions until Exit moves them back.
            buttonNo.Init(CMM_LOST_NO_POSX, CMM_LOST_NO_POSY, "NoOp", "NoOpSelected", 2);

            return true;
        }

        /// <summary>
        /// Arcade slot: any true flag in the first 9 entries of scn0arcade or the first 12 of
        /// scn1-scn3arcade makes it true. A true scn3arcade[11] is checked last and forces false,
        /// so scn0arcade[2] plus scn3arcade[11] still gives false. Each array must have at least
        /// that many entries.
        /// </summary>
        public void SetContinue()
        {
            continueGame[0] = false;

            //Check the EpisodeArcade
            bool[] Episode = PlanetDelta.saveData.scn0arcade;
            for (int i = 0; i < 9; i++)
            {
                if (Episode[i] == true)
                {
                    continueGame[0] = true;
                }
            }
            Episode = PlanetDelta.saveData.scn1arcade;
            for (int i = 0; i < 12; i++)
            {
                if (Episode[i] == true)
                {
                    continueGame[0] = true;
                }
            }
            Episode = PlanetDelta.saveData.scn2arcade;
            for (int i = 0; i < 12; i++)
            {
                if (Episode[i] == true)
                {
                    continueGame[0] = true;
                }
            }
            // Inside this loop a true entry at index 11 overrides any true value found earlier in
            // any arcade scene.
            Episode = PlanetDelta.saveData.scn3arcade;
            for (int i = 0; i < 12; i++)
            {
                if (Episode[i] == true)
                {
                    continueGame[0] = true;
                    //I don't have the end scenery for arcade
                    if (i == 11)
                    {
                        continueGame[0] = false;
                    }
                }
            }

            // Story slot: true if any checked entry in scn0-scn2story is set. In scn3story, the
            // highest true index decides: 9-11 gives false and 0-8 gives true. So [4] and [10] set
            // gives false, while [4] alone gives true.
            continueGame[1] = false;
            //Check the Episode for Story
            Episode = PlanetDelta.saveData.scn0story;
            for (int i = 0; i < 9; i++)
            {
                if (Episode[i] == true)
                {
                    continueGame[1] = true;
                }
            }
            //Check the Episode for Story
            Episode = PlanetDelta.saveData.scn1story;
            for (int i = 0; i < 12; i++)
            {
                if (Episode[i] == true)
                {
                    continueGame[1] = true;
                }
            }
            //Check the Episode for Story
            Episode = PlanetDelta.saveData.scn2story;
            for (int i = 0; i < 12; i++)
            {
                if (Episode[i] == true)
                {
                    continueGame[1] = true;
                }
            }
            //Check the Episode for Story
            Episode = PlanetDelta.saveData.scn3story;

            for (int i = 0; i < 12; i++)
            {
                if (Episode[i] == true)
                {
                    continueGame[1] = true;
                    if (i == 11 || i == 10 || i == 9)
                    {
                        continueGame[1] = false;
                    }
                    else
                    {
                        continueGame[1] = true;
                    }
                }
             }

            // Only the chosen mode's lives are checked: story lives clear slot 1, and any other
            // gameMode (arcade, practice, or -1) checks arcade lives and clears slot 0. For
            // example, lifes = 0 in story mode makes Continue unavailable even with scenes
            // completed.
            if (gameMode == CMM_MODE_NORMAL) //STORY
            {
                if (PlanetDelta.saveData.lifes <= 0)
                {
                    continueGame[1] = false;
                    return;
                }
            }
            else // ARCADE
            {
                if (PlanetDelta.saveData.lifesArcade <= 0)
                {
                    continueGame[0] = false;
                    return;
                }
            }
        }
        /// <summary>
        /// Resets every per-visit flag, loads all content, links the buttons and starts the menu
        /// music. It returns true whatever the loaders report.
        /// </summary>
        public bool Init()
        {
            //Intitial Data
            arrowContent = STATE_GAME_MODE_ARROWS;

            incrementMoveX = 0;
            incrementMoveY = 0;
            moveH = CMM_MOVING_HORIZONTAL_MAX;
            moveV = CMM_MOVING_VERTICAL_MIN;

            // UpdateStar rolls direction again when the star first appears, so this roll only
            // chooses the start X: 600 for even, 0 for odd.
            direction = cCalc.randomNatural(0, 100);
            if (direction % 2 == 0)
            {
                posXstar = CMM_POSX_STAR_MIN;
            }
            else
            {
                posXstar = 0;
            }
            posYstar = CMM_POSY_STAR_INI;
            displayStar = false;
            timerStar = 0;

            displayExitWindow = false;
            displayLost = false;
            controlMainMenu = true;

            for (int i = 0; i < 2; i++)
            {
                activeWindow[i] = false;
            }

            //Load Graphics
            if (cStaticVars.staLanguage == cStaticVars.ST_LANG_EN)
            {
                buttonOptions.Init(973, 749, "OptionsOp_EN", "OptionsOpSelected_EN", 2);
                buttonExit.Init(969, 0, "ExitOp_EN", "ExitOpSelected_EN", 2);
                buttonCredits.Init(0, 0, "CreditsOp_EN", "CreditsOpSelected_EN", 2);
                buttonYes.Init(CMM_BUTTON_YES_POSX, CMM_BUTTON_YES_POSY, "YesOp_EN", "YesOpSelected_EN", 2);
                texSmsExit = cStaticVars.content.Load<Texture2D>("Texture/EscSure_EN");
                //Practice and Buy buttons for the trial mode
                buttonSurvivalDes.Init(0, 0, "PracticeOPDes_EN", "PracticeOPDes_Selected_EN", 2);
                buttonTrial.Init(408, 20 + 15, "Buy_Game_EN");
                buttonTrialMode.Init(385, CMM_BUOY_POSY + 80 /*120*/, "NotAvailableTrial_EN");
            }
            else if (cStaticVars.staLanguage == cStaticVars.ST_LANG_ES)
            {
                buttonOptions.Init(973, 749, "OptionsOp_ES", "OptionsOpSelected_ES", 2);
                buttonExit.Init(969, 0, "ExitOp_ES", "ExitOpSelected_ES", 2);
                buttonCredits.Init(0, 0, "CreditsOp_ES", "CreditsOpSelected_ES", 2);
                buttonYes.Init(CMM_BUTTON_YES_POSX, CMM_BUTTON_YES_POSY, "YesOp_ES", "YesOpSelected_ES", 2);
                texSmsExit = cStaticVars.content.Load<Texture2D>("Texture/EscSure_ES");
                //Practice and Buy buttons for the trial mode
                buttonSurvivalDes.Init(0, 0, "PracticeOPDes_ES", "PracticeOPDes_Selected_ES", 2);
                buttonTrial.Init(408, 20 + 15, "Buy_Game_ES");
                buttonTrialMode.Init(385, CMM_BUOY_POSY + 80 /*120*/, "NotAvailableTrial_ES");
            }

            texExitWindow = cStaticVars.content.Load<Texture2D>("Texture/WindowFirstProfile");
            //Arcade Desact
            buttonContinuousDes.Init(0, 0, "ArcadeDes_2", "ArcadeDes_Selected", 2);
            //Profile and Arrows
            buttonProfile.Init(63, 720, "ProfileOp", "ProfileOp", 2);
            buttonNo.Init(CMM_BUTTON_NO_POSX, CMM_BUTTON_NO_POSY, "NoOp", "NoOpSelected", 2);

            //Textures
            texStar = cStaticVars.content.Load<Texture2D>("Texture/Fugaz_64");
            texLayout = cStaticVars.content.Load<Texture2D>("Texture/MenuBackground");
            texFrame = cStaticVars.content.Load<Texture2D>("Texture/Marco");
            texBuoy = cStaticVars.content.Load<Texture2D>("Texture/Buoy");
            texBuoyTrial = cStaticVars.content.Load<Texture2D>("Texture/Buoy_Trial");
            texGrey = cStaticVars.content.Load<Texture2D>("Texture/Black");

            LoadGameModes();
            // Runs after the corner Yes and No Init calls on purpose of order: it re-initialises
            // buttonYes and buttonNo at the lost-progress positions.
            LoadNewOrContinue();
            title.Init("Texture/chars");

            //Initial value of main menu
            gameMode = -1;

            // Story starts highlighted, and the game-mode column is the one shown first because
            // arrowContent was reset above.
            buttonNormal.Selected = true;
            buttonContinuous.Selected = false;   
            buttonSurvival.Selected = false;

            //Buttons Movement System
            //Arcade Practice
            buttonContinuous.left = buttonCredits;
            // Each left, right, up or down field names the button that the matching pad direction
            // leads to from this one. Left of the column goes to Credits. Right goes to Options,
            // or to Exit from Practice.
            buttonContinuous.right = buttonOptions;
            
            //Practice
            buttonSurvival.left = buttonCredits;
            buttonSurvival.right = buttonExit;

            //Surv, Cont, Norm Desact
            //Arcade Practice Desact
            buttonContinuousDes.left = buttonCredits;
            buttonContinuousDes.right = buttonOptions;

            //Practice Desact
            buttonSurvivalDes.left = buttonCredits;
            buttonSurvivalDes.right = buttonExit;

            //Move to Story
            buttonNormal.left = buttonCredits;
            buttonNormal.right = buttonOptions;

            //Move to Options
            buttonOptions.down = buttonExit;
            buttonOptions.left = buttonNormal;

            //Exit key
            buttonExit.up = buttonOptions;
            buttonExit.left = buttonSurvival;

            //Credits key
            buttonCredits.right = buttonSurvival;

            //From No progress lost to yes or no selected
            buttonYes.right = buttonNo;
            // Yes and No point at each other in both directions, so either horizontal press
            // toggles between them.
            buttonYes.left = buttonNo;
            buttonNo.right = buttonYes;
            buttonNo.left = buttonYes;
            //Initial Selected style "white_style"
            buttonNo.Selected = true;

            // These vertical links are the unlocked, full-game layout. UpdateGameModes overwrites
            // the column's up/down links every frame to match trial and unlock state.
            buttonContinuous.up = buttonNormal;
            buttonContinuous.down = buttonSurvival;
            buttonSurvival.up = buttonContinuous;
            buttonSurvival.down = buttonNormal;

            //Practice Desact
            buttonSurvivalDes.up = buttonContinuousDes;
            buttonSurvivalDes.down = buttonNormal;

            //ArcadeDesact
            buttonContinuousDes.up = buttonNormal;
            buttonContinuousDes.down = buttonSurvivalDes;

            //New or Continue
            buttonNew.Selected = true;

            //Start music
            cMusicManager.updateVolumes();
            // Volumes are refreshed before the menu track starts, so the track plays at the
            // current settings.
            cMusicManager.playMusic("menu");
            return true;
        }

        /// <summary>
        /// Rebuilds the column's vertical ring for the current trial or unlock state, then updates
        /// Story, Arcade and Practice in that order until one uses the frame's input. Story and
        /// Arcade switch to the New/Continue column and return 0. Practice skips that column and
        /// returns CMM_STATE_SELECT_SCENERY directly.
        /// </summary>
        private int UpdateGameModes(cControlPad controls, ref bool changeOption)
        {
            //TRIAL MODE, IT CAN ONLY PLAY THE FIRST LEVEL CONTINUOUS AND SURVIVAL ARE DISABLE
            if (Guide.IsTrialMode)
            {
                // Trial ring: Story, up to disabled Practice, up to disabled Arcade, up back to
                // Story. Down runs the same three in reverse.
                buttonNormal.up = buttonSurvivalDes;
                buttonNormal.down = buttonContinuousDes;

                buttonSurvivalDes.up = buttonContinuousDes;
                buttonSurvivalDes.down = buttonNormal;
                //Arcade Practice Desact
                buttonContinuousDes.up = buttonNormal;
                buttonContinuousDes.down = buttonSurvivalDes;

                // If an enabled Practice or Arcade kept the highlight, no link leads away from it
                // any more, so the highlight moves to Story.
                if (buttonSurvival.Selected || buttonContinuous.Selected)
                {
                    //To avoid unreachable buttons
                    buttonNormal.Selected = true;
                    buttonSurvival.Selected = false;
                    buttonContinuous.Selected = false;
                }
            }
            else
            {
                //If the player hasn't unlocked the Survival mode
                if (PlanetDelta.saveData.scn0historico[8] == false)
                {
                    // scn0historico[8] unset means Practice is still locked. The ring then runs
                    // through the live Arcade button and the disabled Practice one.
                    buttonNormal.up = buttonSurvivalDes;
                    buttonNormal.down = buttonContinuous;

                    buttonSurvivalDes.up = buttonContinuous;
                    buttonSurvivalDes.down = buttonNormal;

                    buttonContinuous.up = buttonNormal;
                    buttonContinuous.down = buttonSurvivalDes;

                    if (buttonSurvival.Selected || buttonContinuousDes.Selected)
                    {
                        //To avoid unreachable buttons
                        buttonNormal.Selected = true;
                        buttonSurvival.Selected = false;
                        buttonContinuousDes.Selected = false;
                    }
                }
                else
                {
                    buttonNormal.up = buttonSurvival;
                    buttonNormal.down = buttonContinuous;

                    buttonSurvival.up = buttonContinuous;
                    buttonSurvival.down = buttonNormal;
                    //Arcade Practice
                    buttonContinuous.up = buttonNormal;
                    buttonContinuous.down = buttonSurvival;

                    // Practice is unlocked here, so a highlight left on a disabled button is moved
                    // to Story for the same reason.
                    if (buttonSurvivalDes.Selected || buttonContinuousDes.Selected)
                    {
                        //To avoid unreachable buttons
                        buttonNormal.Selected = true;
                        buttonSurvivalDes.Selected = false;
                        buttonContinuousDes.Selected = false;
                    }
                }
            }

            // Update returns STATE_BUTTON_SELECTED when the button is activated. changeOption is
            // set when this frame already moved or used the selection, and the later buttons skip
            // their updates so one input cannot act twice.
            int buttonRes = buttonNormal.Update(controls, ref changeOption);
            // Story fires: opens the New/Continue column with New highlighted and No pre-set for
            // the lost-progress dialog.
            if (buttonRes == cButton.STATE_BUTTON_SELECTED)
            {
                //Mode= Normal
                SetActiveWindow(0, false);
                arrowContent = 1;

                buttonNo.Selected = true;
                buttonYes.Selected = false;
                // Story mode is set before SetContinue so that its lives check uses story lives.
                gameMode = CMM_MODE_NORMAL;
                SetContinue();
                buttonNew.Selected = true;
                buttonContinue.Selected = false;
            }
            // Each later button runs only if no earlier one moved or used the selection this
            // frame.
            if (!changeOption)
            {
                
                //TRIAL MODE
                if (Guide.IsTrialMode)
                {
                    //ARCADE Practice DESACT (BUY THE GAME)
                    buttonRes = buttonContinuousDes.Update(controls, ref changeOption);
                }
                else
                {
                    //ARCADE Practice
                    buttonRes = buttonContinuous.Update(controls, ref changeOption);
                    // Arcade fires: same switch to the New/Continue column as Story, but with
                    // arcade lives deciding whether Continue is offered.
                    if (buttonRes == cButton.STATE_BUTTON_SELECTED)
                    {
                        //Mode = Continuous
                        SetActiveWindow(0, false);
                        arrowContent = 1;
                        // Arcade mode is set before SetContinue so that its lives check uses
                        // arcade lives.
                        gameMode = CMM_MODE_CONTINUOUS;
                        SetContinue();
                        buttonNo.Selected = true;
                        buttonYes.Selected = false;
                        buttonNew.Selected = true;
                        buttonContinue.Selected = false;
                    }
                }
            }
            if (!changeOption)
            {
                //TRIAL MODE
                if (Guide.IsTrialMode)
                {
                    //Practice DESACT (BUY THE GAME)
                    buttonRes = buttonSurvivalDes.Update(controls, ref changeOption);
                }
                else
                {
                    // Locked Practice gets the disabled button, whose result is ignored, so
                    // selecting it has no effect.
                    if (PlanetDelta.saveData.scn0historico[8] == false)
                    {
                        //Practice DESACT
                        buttonRes = buttonSurvivalDes.Update(controls, ref changeOption);
                    }
                    else
                    {
                        //Practice
                        buttonRes = buttonSurvival.Update(controls, ref changeOption);
                        if (buttonRes == cButton.STATE_BUTTON_SELECTED)
                        {
                            //Mode = Survival press Continuous or press survival
                            SetActiveWindow(0, false);
                            SetActiveWindow(1, false);

                            // Practice always starts fresh and clears both window flags before
                            // leaving the menu.
                            newgame = true;

                            arrowContent = 0;
                            gameMode = CMM_MODE_PRACTICE;
                            // With gameMode 0, SetContinue's lives check takes the arcade branch.
                            SetContinue();
                            buttonSurvival.Selected = true;
                            buttonContinue.Selected = false;
                            return CMM_STATE_SELECT_SCENERY;
                        }
                    }
                }
            }
            // No transition. Update passes this 0 on, which callers read as CMM_STATE_MAIN_MENU.
            return 0;
        }
        /// <summary>
        /// Returns 1 after Yes, which resets the chosen mode's progress, 0 after No, and -1 while
        /// the dialog stays open. It hides itself in both decided cases.
        /// </summary>
        private int UpdateLostProgressMsg(cControlPad controls, ref bool changeOption)
        {
            // No is updated only when Yes left changeOption false, so a press that moved the
            // highlight this frame is not also taken as a choice.
            int buttonRes = buttonYes.Update(controls, ref changeOption);
            if (buttonRes == cButton.STATE_BUTTON_SELECTED)
            {
                cMusicManager.playSound("acceptWindows");
                displayLost = false;
                cProgress.ResetProgress(gameMode);
                // cProgress.ResetProgress receives the current gameMode before the caller starts a
                // new game.
                return 1;
            }
            else if (!changeOption)
            {
                buttonRes = buttonNo.Update(controls, ref changeOption);
                if (buttonRes == cButton.STATE_BUTTON_SELECTED)
                {
                    cMusicManager.playSound("backWindows");
                    displayLost = false;
                    return 0;
                }
            }
            return -1;
        }
        /// <summary>
        /// Returns 1 for Yes, 0 for No or a fresh B press, and -1 otherwise.
        /// </summary>
        private int UpdateAskExit(cControlPad controls)
        {
            // A local flag is used instead of Update's changeOption, so the dialog runs on its own
            // input tracking. Update already skips this call when changeOption is set.
            bool optionClicked = false;
            int buttonRes = buttonYes.Update(controls, ref optionClicked);
            if (buttonRes == cButton.STATE_BUTTON_SELECTED)
            {
                cMusicManager.playSound("acceptWindows");
                displayExitWindow = false;
                return 1;
            }
            else if (!optionClicked)
            {
                // This Update overload takes no ref flag. B counts as No, but only when Yes did
                // not use the input first.
                buttonRes = buttonNo.Update(controls);
                if (buttonRes == cButton.STATE_BUTTON_SELECTED || (controls.B_firstPressed()))
                {
                    cMusicManager.playSound("backWindows");
                    displayExitWindow = false;
                    return 0;
                }
            }
            return -1;
        }

        /// <summary>
        /// Runs only after Story or Arcade fired, so gameMode is 1 or 2 here. Practice never sets
        /// arrowContent to 1, which keeps the gameMode - 1 index in range. It returns
        /// CMM_STATE_SELECT_SCENERY when a start is chosen, otherwise 0.
        /// </summary>
        private int UpdateNewOrContinue(cControlPad controls, ref bool changeOption)
        {
            //New oR CONTINUE
            //Automatic movement when there's NO continue game
            if (continueGame[gameMode - 1])
            {
                // With saved progress, the column runs New, Continue, Back. Without it, New and
                // Back link straight to each other so the hidden Continue can't be reached.
                buttonNew.down = buttonContinue;
                buttonContinue.up = buttonNew; 
                buttonContinue.down = buttonBack;
                buttonBack.up = buttonContinue;
            }
            else
            {
                buttonNew.down = buttonBack;
                buttonBack.up = buttonNew;
            }
            // B is checked before the dialog, so B in the lost-progress dialog closes both the
            // dialog and this column and returns to the game modes.
            if (controls.B_firstPressed())
            {
                SetActiveWindow(0, false);
                arrowContent = 0;
                displayLost = false;
                buttonNew.Selected = true;
                buttonContinue.Selected = false;
                buttonBack.Selected = false;
                return 0;
            }
            else if (displayLost)
            {
                // While the dialog is up, only its Yes and No get input. Yes has already reset
                // progress, so the new game can start directly.
                int messageRes = UpdateLostProgressMsg(controls, ref changeOption);
                if (messageRes == 1)
                {
                    newgame = true;
                    arrowContent = 0;
                    displayLost = false;
                    return CMM_STATE_SELECT_SCENERY;
                }
                else if (messageRes == 0)
                {
                    displayLost = false;
                }
            }
            else//NO lost progress Message
            {
                // New, Continue and Back run in order, each only if the previous one did not use
                // the frame's input.
                int buttonRes;
                //NEW
                if (!changeOption)
                {
                    buttonRes = buttonNew.Update(controls, ref changeOption);
                    if (buttonRes == cButton.STATE_BUTTON_SELECTED)
                    {
                        // The exit window moves the same Yes and No buttons.
                        buttonYes.posX = CMM_LOST_YES_POSX;
                        buttonYes.posY = CMM_LOST_YES_POSY;
                        buttonNo.posX = CMM_LOST_NO_POSX;
                        buttonNo.posY = CMM_LOST_NO_POSY;
                        //Lost Progress Msg, Continue game or not
                        if (gameMode > 0)
                        {
                            // No saved progress means nothing can be lost, so the warning is
                            // skipped and a fresh game starts at once.
                            if (!continueGame[gameMode - 1])
                            {
                                //Go to the start scenery
                                newgame = true;
                                arrowContent = 0;
                                return CMM_STATE_SELECT_SCENERY;
                            }
                            // Saved progress exists: show the warning and wait for Yes or No on
                            // later frames.
                            displayLost = true;
                        }
                        else
                        {
                            displayLost = true;
                        }
                    }
                }

                //CONTINUE						
                if (!changeOption && gameMode > 0 && continueGame[gameMode - 1])
                {
                    // Offered only when saved progress exists. Continue leaves newgame false so
                    // the scenery selection resumes progress.
                    buttonRes = buttonContinue.Update(controls, ref changeOption);
                    if (buttonRes == cButton.STATE_BUTTON_SELECTED)
                    {
                        //Mode Continue
                        SetActiveWindow(0, false);
                        SetActiveWindow(1, false);
                        newgame = false;
                        arrowContent = 0;
                        displayLost = false;            
                        //Go to new scenery, merged
                        return CMM_STATE_SELECT_SCENERY;
                    }
                }

                //BACK
                if (!changeOption)
                {
                    // Back returns to the game-mode column with New highlighted for the next
                    // visit.
                    buttonRes = buttonBack.Update(controls, ref changeOption);
                    if (buttonRes == cButton.STATE_BUTTON_SELECTED)
                    {
                        //Back Mode
                        SetActiveWindow(0, false);
                        arrowContent = 0;
                        buttonNew.Selected = true;
                        buttonBack.Selected = false;
                        displayLost = false;
                        return 0;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Drives the shooting star. It waits 100 frames, flies across while falling, then hides
        /// off screen and respawns on a countdown to CMM_TIMER_STAR.
        /// </summary>
        private void UpdateStar()
        {
            // This count runs every frame. While the star is off screen it is bumped once more
            // below, so the wait advances by 2 per frame.
            timerStar++;
            // The star first shows at 100 while it waits at its start height. A respawned star
            // is already flying by then, so its direction holds.
            if (timerStar == 100.00f && posYstar == CMM_POSY_STAR_INI)
            {
                displayStar = true;
                direction = cCalc.randomNatural(0, 100);
            }
            // Moves 23 left or right and 20 down in layout units each frame. A star starting from
            // 600 going left passes -50 after about 29 frames.
            if (displayStar)
            {
                if (direction % 2 == 0)
                {
                    posXstar -= CMM_INCREASE_MOVING_STAR_H;
                }
                else
                {
                    posXstar += CMM_INCREASE_MOVING_STAR_H;
                }
                posYstar -= CMM_INCREASE_MOVING_STAR_V;
            }
            // Off-screen test per direction. A left flyer hides past X -50, a right flyer past
            // twice the back-buffer width.
            if (direction % 2 == 0)
            {
                if (posXstar < -50.00f)
                {
                    displayStar = false;
                    // The double increment still always lands on 500: an even count steps …498 to
                    // 500, and an odd count steps …499 to 500 through the top increment alone.
                    // Leaving at 129, for example, means 186 waiting frames.
                    if (timerStar < CMM_TIMER_STAR)
                    {
                        timerStar++;
                    }
                    if (timerStar == CMM_TIMER_STAR)
                    {
                        displayStar = true;
                        timerStar = 0;
                        // Respawns somewhere from 600 rightward for a left flyer. If
                        // randomScalar() is non-negative, the float remainder keeps X within [600,
                        // 1401).
                        posXstar = cCalc.randomScalar() % (CMM_POSX_STAR_MAX - CMM_POSX_STAR_MIN + 1) + CMM_POSX_STAR_MIN;
                        posYstar = CMM_POSY_STAR_INI;
                    }
                }
            }
            else
            {
                // The right flyer's hide test compares layout X against back-buffer pixels, so the
                // hide point depends on the screen width.
                if (posXstar > (cStaticVars.graphics.PreferredBackBufferWidth * 2))
                {
                    displayStar = false;
                    if (timerStar < CMM_TIMER_STAR)
                    {
                        timerStar++;
                    }
                    if (timerStar == CMM_TIMER_STAR)
                    {
                        displayStar = true;
                        timerStar = 0;
                        // Right flyers respawn in [0, 601) under the same non-negative assumption.
                        posXstar = cCalc.randomScalar() % (600 - 0 + 1) + 0;
                        posYstar = CMM_POSY_STAR_INI;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a CMM_STATE_* for transitions, STATE_EXIT when exit is confirmed, and
        /// CMM_STATE_MAIN_MENU to stay here.
        /// Menu buttons run only when Options is closed and the menu has control.
        /// </summary>
        public int Update(cControlPad controls)
        {
            //button results, initial state to NONE("0" not CMM_STATE_MAIN_MENU)
            int buttonRes = 0;
            // changeOption records that some button moved or used the selection this frame. Every
            // later block checks it, so one input acts only once.
            bool changeOption = false;

            //fugazs
            UpdateStar();

            // X triggers the buy flow in every menu state, before any other input handling.
            if (controls.X_firstPressed())
                PlanetDelta.buyGame();
            // The corner buttons act only with Options closed and no dialog holding control. The
            // order Credits, Options, Exit decides which one sees the input first.
            if (!activeWindow[1])//NOT Options open
            {
                if (GetControlMainMenu())
                {
                    //Credits
                    buttonRes = buttonCredits.Update(controls, ref changeOption);
                    if (buttonRes == cButton.STATE_BUTTON_SELECTED)
                    {
                        cCredits.cont = -1;
                        return CMM_STATE_CREDITS;
                    }
                    //Options
                    if (!changeOption)
                    {
                        buttonRes = buttonOptions.Update(controls, ref changeOption);
                        if (buttonRes == cButton.STATE_BUTTON_SELECTED)
                        {
                            // Opening Options returns right away. On later frames, activeWindow[1]
                            // keeps the corner buttons inactive.
                            SetActiveWindow(1, true);
                            cOptions.firstUpdate = true;

                            return CMM_STATE_MAIN_MENU;
                        }
                    }
                    //Exit
                    if (!changeOption)
                    {
                        buttonRes = buttonExit.Update(controls, ref changeOption);
                        if (buttonRes == cButton.STATE_BUTTON_SELECTED)
                        {
                            // In trial mode Exit skips the confirmation and asks the caller for
                            // the demo-end state.
                            if (Guide.IsTrialMode)
                            {
                                return CMM_STATE_END_DEMO;
                            }
                            else
                            {
                                // Opens the exit dialog and closes every other window, so only one
                                // dialog is ever drawn over the menu.
                                displayExitWindow =true;
                                SetActiveWindow(0, false);
                                SetActiveWindow(1, false);
                                displayLost = false;

                                // No is pre-selected, and the shared Yes and No buttons are moved
                                // into the exit window, which the lost-progress dialog may have
                                // moved them out of.
                                SetControlMainMenu(false);
                                buttonNo.Selected = true;
                                buttonYes.Selected = false;
                                // The lost-progress window moves the same Yes and No buttons.
                                buttonYes.posX = CMM_BUTTON_YES_POSX;
                                buttonYes.posY = CMM_BUTTON_YES_POSY;
                                buttonNo.posX = CMM_BUTTON_NO_POSX;
                                buttonNo.posY = CMM_BUTTON_NO_POSY;
                                return CMM_STATE_MAIN_MENU;
                            }
                        }
                    }
                }
            }
            else//Options open
            {
                // While Options is open, the lost-progress dialog is still served here.
                if (displayLost) //lost progress msg
                {
                    bool optionClicked = false;
                    // A local flag keeps this dialog's input separate from the main changeOption.
                    int result = UpdateLostProgressMsg(controls, ref optionClicked);
                    if (result == 1)
                    {
                        newgame = true;
                        arrowContent = 0;
                        return CMM_STATE_SELECT_SCENERY;
                    }
                    else if (result == 0)
                    {
                        displayLost = false;
                    }
                }
            }
            // The exit dialog runs only when nothing earlier used the frame's input.
            if (!changeOption && displayExitWindow)
            {
                buttonRes = UpdateAskExit(controls);
                if (buttonRes == 1)
                {
                    displayExitWindow = false;
                    return cMenu.STATE_EXIT;
                }
                else if (buttonRes == 0)
                {
                    displayExitWindow = false;
                    return CMM_STATE_MAIN_MENU;
                }
            }
            // Recomputes control for the next frame: any open dialog blocks the corner buttons,
            // and RenderLastFrame draws the pause frame while control is off.
            if (displayExitWindow || displayLost)
            {
                SetControlMainMenu(false);
            }
            else if (!displayExitWindow && !displayLost)
            {
                SetControlMainMenu(true);
            }
            // New/Continue runs before the game modes. Only the column that arrowContent names at
            // that moment gets the input.
            if (!changeOption && arrowContent == STATE_NEWORCONTINUE_ARROWS)
            {
                buttonRes = UpdateNewOrContinue(controls, ref changeOption);
            }
            // If New/Continue used the input, changeOption is set and this column is skipped, even
            // when arrowContent was just switched back to 0.
            if (!changeOption && arrowContent == STATE_GAME_MODE_ARROWS)
            {
                buttonRes = UpdateGameModes(controls, ref changeOption);
            }
            // Whatever the active column returned: 0 to stay, or CMM_STATE_SELECT_SCENERY.
            return buttonRes;
        }

        /// <summary>
        /// Draws the game-mode column with the buoy offsets applied, picking the enabled or
        /// disabled version of each button from the same trial and unlock state that
        /// UpdateGameModes uses.
        /// </summary>
        private void RenderGameModes()
        {
            // Every button, including the disabled ones, gets the same offsets so the whole column
            // moves as one with the buoy.
            buttonSurvival.offsetX = moveH;
            buttonContinuous.offsetX = moveH;
            buttonNormal.offsetX = moveH;
            //Desact
            buttonContinuousDes.offsetX = moveH;
            buttonSurvivalDes.offsetX = moveH;

            // moveV is negated, so the buttons move the other way on Y from the raw offset.
            buttonNormal.offsetY = -moveV;
            buttonContinuous.offsetY = -moveV;
            buttonSurvival.offsetY = -moveV;
            //Desact
            buttonContinuousDes.offsetY = -moveV;
            buttonSurvivalDes.offsetY = -moveV;

            if (Guide.IsTrialMode)
            {
                //Desact
                buttonContinuousDes.posX = buttonContinuous.posX;
                // The disabled buttons copy the enabled ones' positions every frame, so they
                // always fill the same slots.
                buttonContinuousDes.posY = buttonContinuous.posY;
                buttonContinuousDes.Render();

                buttonSurvivalDes.posX = buttonSurvival.posX;
                buttonSurvivalDes.posY = buttonSurvival.posY;
                buttonSurvivalDes.Render();

                // The "not available" notice appears only while a disabled mode button holds the
                // highlight.
                if (buttonContinuousDes.Selected ||buttonSurvivalDes.Selected )
                {
                    buttonTrialMode.Render();
                }
            }
            else
            {
                //If the player hasn't unlocked the Survival mode
                if (PlanetDelta.saveData.scn0historico[8] == false)
                {
                    //Desact
                    buttonSurvivalDes.posX = buttonSurvival.posX;
                    // Locked Practice is drawn disabled in its usual slot, while Arcade stays
                    // live.
                    buttonSurvivalDes.posY = buttonSurvival.posY;
                    buttonSurvivalDes.Render();
                    buttonContinuous.Render();
                }
                else
                {
                    buttonSurvival.Render();
                    buttonContinuous.Render();
                }
            }
            // Story is drawn in every state; only the other two modes vary.
            buttonNormal.Render();
        }

        /// <summary>
        /// Draws nothing unless displayLost is set, so callers may call it every frame.
        /// </summary>
        private void RenderLostProgressMsg()
        {
            if (displayLost)
            {
                // Scale and position both use back-buffer size over layout size. The Y is raised 2
                // layout units, e.g. 447 × 0.703125 ≈ 314 at 720 lines.
                vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / CM_SCREEN_WIDTH;
                vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / CM_SCREEN_HEIGHT;
                vTranslate.X = CMM_LOST_PROGRESS_POSX * (cStaticVars.graphics.PreferredBackBufferWidth / CM_SCREEN_WIDTH);
                vTranslate.Y = (CMM_LOST_PROGRESS_POSY - 2) * (cStaticVars.graphics.PreferredBackBufferHeight / CM_SCREEN_HEIGHT);

                cStaticVars.spriteBatch.Draw(texLostProgress, vTranslate, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);
                buttonYes.Render();
                buttonNo.Render();
            }
        }

        /// <summary>
        /// Draws the exit window, its message and the shared Yes and No buttons, only while
        /// displayExitWindow is set.
        /// </summary>
        private void RenderAskExit()
        {
            if (displayExitWindow)
            {
                vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / CM_SCREEN_WIDTH;
                vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / CM_SCREEN_HEIGHT;
                vTranslate.X = CMM_EXIT_WINDOW_POSX * (cStaticVars.graphics.PreferredBackBufferWidth / CM_SCREEN_WIDTH);
                vTranslate.Y = (CMM_EXIT_WINDOW_POSY - 2) * (cStaticVars.graphics.PreferredBackBufferHeight / CM_SCREEN_HEIGHT);

                cStaticVars.spriteBatch.Draw(texExitWindow, vTranslate, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);

                // The message art sits 12 layout units right of the window's left edge (511 vs
                // 499).
                vTranslate.X = CMM_EXIT_SMS_POSX * (cStaticVars.graphics.PreferredBackBufferWidth / CM_SCREEN_WIDTH);
                vTranslate.Y = 467.00f * (cStaticVars.graphics.PreferredBackBufferHeight / CM_SCREEN_HEIGHT);

                cStaticVars.spriteBatch.Draw(texSmsExit, vTranslate, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);
                
                buttonYes.Render();
                buttonNo.Render();
            }
        }

        /// <summary>
        /// Draws the New/Continue column with the buoy offsets, like the game-mode column. It
        /// shares UpdateNewOrContinue's need for gameMode 1 or 2.
        /// </summary>
        private void RenderNewOrContinue()
        {
            buttonNew.offsetX = moveH;
            buttonContinue.offsetX = moveH;
            buttonContinueDes.offsetX = moveH;
            buttonBack.offsetX = moveH;

            buttonNew.offsetY = -moveV;
            buttonContinue.offsetY = -moveV;
            buttonContinueDes.offsetY = -moveV;
            buttonBack.offsetY = -moveV;

            buttonNew.Render();
            // Without saved progress, the greyed Continue stands in the slot the live one would
            // use.
            if (continueGame[gameMode - 1])
            {
                buttonContinue.Render();
            }
            else
            {
                buttonContinueDes.Render();
            }
            buttonBack.Render();
            // The lost-progress dialog is drawn last, over the column.
            RenderLostProgressMsg();
        }

        /// <summary>
        /// Draws the star at its layout position scaled to the back buffer. Both branches use the
        /// same placement and differ only in the X scale sign.
        /// </summary>
        private void RenderStar()
        {
            if (direction % 2 == 0)
            {
                vScale.X = (cStaticVars.graphics.PreferredBackBufferWidth / CM_SCREEN_WIDTH);
                vScale.Y = (cStaticVars.graphics.PreferredBackBufferHeight / CM_SCREEN_HEIGHT);
                vTranslate.X = posXstar * (cStaticVars.graphics.PreferredBackBufferWidth / CM_SCREEN_WIDTH);
                // Flips bottom-based posYstar into top-based screen Y and lifts it 64 units, e.g.
                // posY 1020 gives (1024 - 1020 - 64) = -60.
                vTranslate.Y = ((CM_SCREEN_HEIGHT - posYstar) - 64) * (cStaticVars.graphics.PreferredBackBufferHeight / CM_SCREEN_HEIGHT);

                cStaticVars.spriteBatch.Draw(texStar, vTranslate, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);
            }
            else
            {
                // A negative X scale mirrors the sprite so a right-flying star faces right. With a
                // zero origin, the mirrored image extends to the left of vTranslate.
                vScale.X = -(cStaticVars.graphics.PreferredBackBufferWidth / CM_SCREEN_WIDTH);
                vScale.Y = (cStaticVars.graphics.PreferredBackBufferHeight / CM_SCREEN_HEIGHT);
                vTranslate.X = posXstar * (cStaticVars.graphics.PreferredBackBufferWidth / CM_SCREEN_WIDTH);
                vTranslate.Y = ((CM_SCREEN_HEIGHT - posYstar) - 64) * (cStaticVars.graphics.PreferredBackBufferHeight / CM_SCREEN_HEIGHT);

                cStaticVars.spriteBatch.Draw(texStar, vTranslate, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);
            }
        }

        /// <summary>
        /// Dims the screen with the black texture and draws the frame over it. RenderLastFrame uses
        /// it as the backdrop while a dialog holds control.
        /// </summary>
        public void RenderPauseFrame()
        {
            vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / CM_SCREEN_HEIGHT;
            vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / CM_SCREEN_HEIGHT;

            // Black is drawn first so the frame stays visible on top of the dimmed layer.
            cStaticVars.spriteBatch.Draw(texGrey, Vector2.Zero, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);
            cStaticVars.spriteBatch.Draw(texFrame, Vector2.Zero, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Draws the whole menu in back-to-front order: background, star, frame, buoy, active
        /// column, corner buttons, then the trial badge. It also advances the buoy, so the float
        /// speed follows the number of Render calls.
        /// </summary>
        public void Render()
        {
            // vScale is set here for the background and then set again after RenderStar, because
            // RenderStar's mirrored branch can leave a negative X scale.
            vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / CM_SCREEN_HEIGHT;
            vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / CM_SCREEN_HEIGHT;

            cStaticVars.spriteBatch.Draw(texLayout, Vector2.Zero, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);
            // The star goes between the background and the frame, so the frame covers it at the
            // edges.
            RenderStar();
            // Restores a positive scale before the frame is drawn, undoing any mirror that
            // RenderStar left.
            vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / CM_SCREEN_HEIGHT;
            vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / CM_SCREEN_HEIGHT;

            cStaticVars.spriteBatch.Draw(texFrame, Vector2.Zero, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);

            // The wrap uses a value a hair above 2π, which keeps the phase bounded for cos and
            // sin.
            buoyAngle += BUOY_SPEED;
            // Wrapping keeps buoyAngle small however long the menu stays open.
            if (buoyAngle > 6.28319f)
            {
                buoyAngle -= 6.28319f;
            }
            // cos and sin of the phase are the per-frame steps. Summed over a full turn they
            // cancel, so the offsets circle instead of drifting.
            incrementMoveX = (float)Math.Cos(buoyAngle);
            incrementMoveY = (float)Math.Sin(buoyAngle);
            // Subtracting the steps makes moveH and moveV trace a circle of radius about 20 around
            // a fixed centre.
            moveH -= incrementMoveX;
            moveV -= incrementMoveY;
            vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / CM_SCREEN_WIDTH;
            vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / CM_SCREEN_HEIGHT;
            // The buoy sits at its base position plus the moving offsets, converted to screen
            // pixels on each axis.
            vTranslate.X = (CMM_BUOY_POSX + moveH) * (cStaticVars.graphics.PreferredBackBufferWidth / CM_SCREEN_WIDTH);
            // The extra -64 raises the buoy 64 layout units above CMM_BUOY_POSY.
            vTranslate.Y = (CMM_BUOY_POSY + moveV - 64) * (cStaticVars.graphics.PreferredBackBufferHeight / CM_SCREEN_HEIGHT);

            // The trial build shows a different buoy image in the same place.
            if (Guide.IsTrialMode)
            {   
                cStaticVars.spriteBatch.Draw(texBuoyTrial, vTranslate, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);
            }
            else
            {
                cStaticVars.spriteBatch.Draw(texBuoy, vTranslate, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);
          
            }
            // Only one column is drawn, matching the one Update feeds with input. Any other
            // arrowContent value draws neither.
            switch (arrowContent)
            {
                case STATE_GAME_MODE_ARROWS:
                    RenderGameModes();
                    break;
                case STATE_NEWORCONTINUE_ARROWS:
                    RenderNewOrContinue();
                    break;
                default:
                    break;
            }
            // Corner buttons are drawn after the column, so they appear above it.
            buttonProfile.Render();
            buttonOptions.Render();
            buttonExit.Render();
            buttonCredits.Render();
            if (Guide.IsTrialMode)
            {
                buttonTrial.Render();
            }
        }
        /// <summary>
        /// Draws the overlays meant to go after Render: the dim frame and lost-progress dialog when
        /// the menu has no control, then the exit dialog, which checks its own flag.
        /// </summary>
        public void RenderLastFrame()
        {
            // controlMainMenu is false while either dialog is open, so the dim backdrop is drawn
            // under both.
            if(!GetControlMainMenu())
            {
                RenderPauseFrame();
                RenderLostProgressMsg();
            }
            // Drawn after the pause frame, so the exit dialog sits above the dimmed layer.
            RenderAskExit();
        }
        public void LostFocus(bool focus)
        {
        }
    }
}
