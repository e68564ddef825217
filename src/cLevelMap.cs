/*
 * Drives a level-select map screen. Init loads textures and buttons, and works out from the game
 * mode and the progress array which levels can be played and where the player marker starts.
 * Update reads the pad on each call and returns a state code: TP_SELECT while the player is
 * choosing, TP_BACK, or cMenu.STATE_PLAY with selectedLevel set. Render draws the map, the level
 * overlays, the paths, the cursor and the marker. Both Update and Render branch on the meteor
 * scenery versus the layer sceneries, and Update also branches on level-choice mode versus
 * continue/back mode. Update sets playerPos as the marker target, Render copies it into
 * ActPlayerPos, and Update then tests that copy for arrival, so Init must run before either.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PlanetDelta
{
    class cLevelMap
    {

        /** GENERAL */
        public const float CLM_SCREEN_WIDTH = 1280.0f;
        public const float CLM_SCREEN_HEIGHT = 1024.0f;
        public const float CLM_OPNUM_OPTIONS_TUTORIAL = 10.0f;
        public const float CLM_OPNUM_OPTIONS = 13.0f;

        public const float CLM_OPTION_POSX = 245.0f;
        public const float CLM_OPTION_POSY = 600.0f;
        public const float CLM_OPTION_INCRX = 130.0f;
        public const float CLM_OPTION_INCRY = 50.0f;

        /// <summary>
        /// Layout positions of the continue and back cursors. RenderNoLvlPointer uses the X values,
        /// and with Y = 60 the flipped top edge is 1024 − 60 − 128 = 836, the literal it draws at.
        /// </summary>
        public const float CLM_CONTINUE_POSX = 895.0f;
        public const float CLM_CONTINUE_POSY = 60.0f;
        public const float CLM_BACK_POSX = 185.0f;
        public const float CLM_BACK_POSY = 60.0f;

        /// <summary>
        /// Cursor and overlay anchor for each level marker, 00 to 11, read through
        /// SetDisplayPosition. Y counts up from the bottom: level 00 at 821 draws its 128-tall
        /// sprite at 1024 − 821 − 128 = 75 from the top, and level 09 at 81 lands at 815, so the
        /// map runs from top to bottom on screen. Init passes the same coordinates as literals to
        /// the level buttons.
        /// </summary>
        public const float CLM_SCREEN_00_POSX = 576.0f;
        public const float CLM_SCREEN_00_POSY = 821.0f;
        public const float CLM_SCREEN_01_POSX = 576.0f;
        public const float CLM_SCREEN_01_POSY = 699.0f;
        public const float CLM_SCREEN_02_POSX = 337.0f;
        public const float CLM_SCREEN_02_POSY = 512.0f;
        public const float CLM_SCREEN_03_POSX = 815.0f;
        public const float CLM_SCREEN_03_POSY = 512.0f;
        public const float CLM_SCREEN_04_POSX = 337.0f;
        public const float CLM_SCREEN_04_POSY = 390.0f;
        public const float CLM_SCREEN_05_POSX = 815.0f;
        public const float CLM_SCREEN_05_POSY = 390.0f;
        public const float CLM_SCREEN_06_POSX = 98.0f;
        public const float CLM_SCREEN_06_POSY = 203.0f;
        public const float CLM_SCREEN_07_POSX = 576.0f;
        public const float CLM_SCREEN_07_POSY = 203.0f;
        public const float CLM_SCREEN_08_POSX = 1054.0f;
        public const float CLM_SCREEN_08_POSY = 203.0f;
        public const float CLM_SCREEN_09_POSX = 98.0f;
        public const float CLM_SCREEN_09_POSY = 81.0f;
        public const float CLM_SCREEN_10_POSX = 576.0f;
        public const float CLM_SCREEN_10_POSY = 81.0f;
        public const float CLM_SCREEN_11_POSX = 1054.0f;
        public const float CLM_SCREEN_11_POSY = 81.0f;

        /// <summary>
        /// Blink half-period of the playable-level cursor, counted in DisplayLevelToPlay calls and
        /// multiplied by cteTimerDisplay.
        /// </summary>
        public const float CLM_TIMER_POINTER = 35.0f;

        /// <summary>
        /// Marker target on each level, set through SetPlayerPosition. Each lies within 1 unit in X
        /// of the matching CLM_SCREEN anchor and 4 to 6 units lower in layout Y, so slightly
        /// further down on screen.
        /// </summary>
        public const float CLM_PLAYER_LEVEL00_POSX = 576.0f;
        public const float CLM_PLAYER_LEVEL00_POSY = 815.0f;
        public const float CLM_PLAYER_LEVEL01_POSX = 576.0f;
        public const float CLM_PLAYER_LEVEL01_POSY = 693.0f;
        public const float CLM_PLAYER_LEVEL02_POSX = 336.0f;
        public const float CLM_PLAYER_LEVEL02_POSY = 506.0f;
        public const float CLM_PLAYER_LEVEL03_POSX = 814.0f;
        public const float CLM_PLAYER_LEVEL03_POSY = 506.0f;
        public const float CLM_PLAYER_LEVEL04_POSX = 336.0f;
        public const float CLM_PLAYER_LEVEL04_POSY = 384.0f;
        public const float CLM_PLAYER_LEVEL05_POSX = 814.0f;
        public const float CLM_PLAYER_LEVEL05_POSY = 386.0f;
        public const float CLM_PLAYER_LEVEL06_POSX = 97.0f;
        public const float CLM_PLAYER_LEVEL06_POSY = 197.0f;
        public const float CLM_PLAYER_LEVEL07_POSX = 576.0f;
        public const float CLM_PLAYER_LEVEL07_POSY = 197.0f;
        public const float CLM_PLAYER_LEVEL08_POSX = 1053.0f;
        public const float CLM_PLAYER_LEVEL08_POSY = 197.0f;
        public const float CLM_PLAYER_LEVEL09_POSX = 97.0f;
        public const float CLM_PLAYER_LEVEL09_POSY = 75.0f;
        public const float CLM_PLAYER_LEVEL10_POSX = 576.0f;
        public const float CLM_PLAYER_LEVEL10_POSY = 75.0f;
        public const float CLM_PLAYER_LEVEL11_POSX = 1053.0f;
        public const float CLM_PLAYER_LEVEL11_POSY = 75.0f;


        public const float CLM_INCREASE_MOVE_HORIZONTAL = 2.310f;
        public const float CLM_INCREASE_MOVE_VERTICAL = 1.815f;

        /// <summary>
        /// Anchor of the path sprite that leads into each level, used by DisplayPathPassed. Levels
        /// 1 to 6 use PATH with number level − 1, level 7 uses PATH_06 or PATH_07 depending on its
        /// branch, and levels 8 to 11 use PATH with the same number.
        /// </summary>
        public const float CLM_PATH_00_POSX = 624.0f;
        public const float CLM_PATH_00_POSY = 793.0f;
        public const float CLM_PATH_01_POSX = 390.0f;
        public const float CLM_PATH_01_POSY = 564.0f;
        public const float CLM_PATH_02_POSX = 633.0f;
        public const float CLM_PATH_02_POSY = 564.0f;
        public const float CLM_PATH_03_POSX = 385.0f;
        public const float CLM_PATH_03_POSY = 483.0f;
        public const float CLM_PATH_04_POSX = 863.0f;
        public const float CLM_PATH_04_POSY = 483.0f;
        public const float CLM_PATH_05_POSX = 151.0f;
        public const float CLM_PATH_05_POSY = 255.0f;
        public const float CLM_PATH_06_POSX = 394.0f;
        public const float CLM_PATH_06_POSY = 255.0f;
        public const float CLM_PATH_07_POSX = 628.0f;
        public const float CLM_PATH_07_POSY = 255.0f;
        public const float CLM_PATH_08_POSX = 872.0f;
        public const float CLM_PATH_08_POSY = 255.0f;
        public const float CLM_PATH_09_POSX = 146.0f;
        public const float CLM_PATH_09_POSY = 174.0f;
        public const float CLM_PATH_10_POSX = 624.0f;
        public const float CLM_PATH_10_POSY = 174.0f;
        public const float CLM_PATH_11_POSX = 1102.0f;
        public const float CLM_PATH_11_POSY = 174.0f;

        public const float CLM_BUTTON_SCALE = 1.0f;


        /// <summary>
        /// Accept-button position for the explain window; RenderExplainWindow reads the window X
        /// but draws at a literal top-down Y.
        /// </summary>
        public const float CLM_WINDOW_CHOOSE_BRANCH_POSX = 161.0f;
        public const float CLM_WINDOW_CHOOSE_BRANCH_POSY = 295.0f;
        public const float CLM_BUTTON_ACCEPT_POSX = 663.0f;
        public const float CLM_BUTTON_ACCEPT_POSY = 292.0f;

        /// <summary>
        /// Background textures indexed by SceneryMode, with SELECT_LEVEL for the meteor map and
        /// SP_LEVEL01 to SP_LEVEL03 for the layers. RenderLayer indexes the array with scenery
        /// itself, so a layer scenery value has to be a valid index below 4.
        /// </summary>
        Texture2D[] texLayout = new Texture2D[4];
        Texture2D texCursor;
        Texture2D texPassedDisplay;
        Texture2D texHistoricalDisplay;
        Texture2D texPath01, texPath02;
        Texture2D texPlayer;
        Texture2D texWindow;
        Texture2D texGrey;

        /// <summary>
        /// Scratch scale and top-left position shared by the draw helpers; each helper recomputes
        /// them before it draws.
        /// </summary>
        Vector2 vScale;
        Vector2 vTranslate;

        /// <summary>
        /// One button per level marker, with length nScreen; the continue, back and accept buttons
        /// are created with the object and set up in Init.
        /// </summary>
        cButton[] buttonLevels;
        cButton buttonContinue = new cButton(), buttonBack = new cButton(), buttonAccept = new cButton();
        cText TitleGameMode = new cText();
        /// <summary>
        /// Per-level EProgress state, where PR_PLAYED marks a passed level and PR_DISPLAY a
        /// playable one. For a loaded game and in historic mode it is the caller's own array.
        /// </summary>
        int[] progressVector;
        float[] alphaPathsLevel = new float[12];
        /// <summary>
        /// Lets Update run initButtonLinks once, on the first historic-mode call after Init.
        /// </summary>
        bool firstUpdate = true;
        /// <summary>
        /// Save-data flags for the current scenery, read by IsHistoricalPassed; this is the same
        /// array object as the one in PlanetDelta.saveData.
        /// </summary>
        bool[] historicLevels;

        int scenery;

        /// <summary>
        /// Blink counter advanced by DisplayLevelToPlay; Init starts it at the on threshold.
        /// </summary>
        int cont;
        /// <summary>
        /// Number of level markers: 9 when Init gets scenery 0, otherwise 12.
        /// </summary>
        int nScreen;
        /// <summary>
        /// Level to play once Update returns STATE_PLAY; it is -1 until Init or a selection sets
        /// it.
        /// </summary>
        public int selectedLevel;
        /// <summary>
        /// Level the marker starts from; UpdateLayerSelected sends the marker back here before
        /// heading to a level picked in mid-move.
        /// </summary>
        public int beginLevel;
        /// <summary>
        /// Cursor slot drawn by the pointer renderers. It holds a level index, or a button slot
        /// whose number depends on the mode: 0 for back and 1 for continue in continue/back mode,
        /// and 9 for back in meteor selection.
        /// </summary>
        int option;
        int gameMode;
        float posDisplayX, posDisplayY;
        float posPassedPathX, posPassedPathY;
        /// <summary>
        /// True while the explain window is open; Init sets it and UpdateExplainWindow clears it.
        /// </summary>
        bool displayWindow;
        /// <summary>
        /// True for level-choice mode, handled by UpdateSelected, and false for continue/back mode,
        /// handled by UpdateNoSelected.
        /// </summary>
        bool selectedOption;
        /// <summary>
        /// Count of PR_DISPLAY levels found by Init; when it is 1, Update holds the screen in
        /// continue/back mode.
        /// </summary>
        int numLvls;

        /// <summary>
        /// Multiplier for the blink thresholds: the number of playable levels in historic mode, and
        /// 1 otherwise.
        /// </summary>
        int cteTimerDisplay;

        /// <summary>
        /// Per-level progress of the practice route that RenderPracticePath draws in historic mode.
        /// It comes from the scenery map in that mode, and is otherwise a zero-filled array of 9 or
        /// 12 entries.
        /// </summary>
        int[] vPracticePath;

        /// <summary>
        /// Marker state: playerPos is the current target, ActPlayerPos is the position last drawn,
        /// and finalPlayerPos is a queued second target, where -1/-1 means none. moving is set once
        /// a level is picked.
        /// </summary>
        bool moving;
        float ActPlayerPosX;
        float ActPlayerPosY;
        float playerPosX;
        float playerPosY;
        float finalPlayerPosX;
        float finalPlayerPosY;

        /// <summary>
        /// Returns the array held in vPracticePath as the same reference.
        /// </summary>
        int[] GetPracticePath()
        {
            return vPracticePath;
        }

        /// <summary>
        /// Resets per-visit state, loads assets and picks the starting level. It returns false as
        /// soon as a level, continue or back button fails to initialise, and true otherwise. The
        /// steps run in a fixed order and each later one overrides selectedLevel: it starts at -1,
        /// becomes 0 for a new game outside historic mode, then the highest passed level, and on
        /// the meteor scenery the highest PR_DISPLAY level in progressVec.
        /// </summary>
        public bool Init(int scn, int gMode, bool selOp, int[] progressVec, int[] historicalVec, bool newgame, cSceneryMap SceneryMap)
        {
            // Park the marker on level 0 first, so it has a position even if no later step finds a
            // level.
            firstUpdate = true;

            moving = false;
            SetPlayerPosition(0);
            ActPlayerPosX = playerPosX;
            ActPlayerPosY = playerPosY;
            // -1/-1 means no queued second target; UpdateLayerSelected tests for exactly this
            // pair.
            finalPlayerPosX = -1;
            finalPlayerPosY = -1;

            // The explain window is reopened on every Init; RenderLayer shows it only in
            // SC_PLANETARIO_1 outside historic mode while level 0 is playable.
            displayWindow = true;

            // Story mode on a loaded game, and historic mode always, start in level-choice mode.
            // Every other case starts in the continue/back mode.
            if (gMode == (int)ECampaign.CAMP_PLAY_MODE && !newgame)
            {
                selectedOption = true;
            }
            else
            {
                selectedOption = false;
            }

            if (gMode == (int)ECampaign.CAMP_HISTORIC_MODE)
            {
                selectedOption = true;
            }

            gameMode = gMode;

            texLayout[(int)SceneryMode.SELECT_LEVEL] = cStaticVars.content.Load<Texture2D>("Texture/selectSceneryMap");
            texLayout[(int)SceneryMode.SP_LEVEL01] = cStaticVars.content.Load<Texture2D>("Texture/selectLevelCrust");
            texLayout[(int)SceneryMode.SP_LEVEL02] = cStaticVars.content.Load<Texture2D>("Texture/selectLevelManto");
            texLayout[(int)SceneryMode.SP_LEVEL03] = cStaticVars.content.Load<Texture2D>("Texture/selectLevelCore");
            texPassedDisplay = cStaticVars.content.Load<Texture2D>("Texture/DisplayPassed");
            texHistoricalDisplay = cStaticVars.content.Load<Texture2D>("Texture/DisplayHistorical");
            texPath01 = cStaticVars.content.Load<Texture2D>("Texture/PassedPath01");
            texPath02 = cStaticVars.content.Load<Texture2D>("Texture/PassedPath02");

            texPlayer = cStaticVars.content.Load<Texture2D>("Texture/Personaje");

            texGrey = cStaticVars.content.Load<Texture2D>("Texture/Black");

            texCursor = cStaticVars.content.Load<Texture2D>("Texture/DisplayPointer");

            // Only English and Spanish are handled here. For any other language texWindow keeps
            // its earlier value, and the continue, back and accept button setup further down is
            // skipped too.
            if (cStaticVars.staLanguage == cStaticVars.ST_LANG_EN)
            {
                texWindow = cStaticVars.content.Load<Texture2D>("Texture/chooseBranchWindow_EN");
            }
            else if (cStaticVars.staLanguage == cStaticVars.ST_LANG_ES)
            {
                texWindow = cStaticVars.content.Load<Texture2D>("Texture/chooseBranchWindow_ES");
            }

            scenery = scn;

            // nScreen sizes buttonLevels, progressVector and vPracticePath, and bounds every
            // per-level loop.
            if (scn == 0)
            {
                nScreen = 9;
            }
            else
            {
                nScreen = 12;
            }

            selectedLevel = -1;

            buttonLevels = new cButton[nScreen];
            progressVector = new int[nScreen];

            if (scn == 0)
            {
                vPracticePath = new int[9];
            }
            else
            {
                vPracticePath = new int[12];
            }

            // In historic mode, progressVector becomes the caller's array itself (arrays are
            // references), so later writes go to the caller's data.
            if (gameMode == (int)ECampaign.CAMP_HISTORIC_MODE)
            {
                progressVector = progressVec;
                // In historic mode the practice route comes from the scenery map and replaces the
                // fresh array.
                vPracticePath = SceneryMap.GetPracticePath(scn);
            }

            // A loaded game always takes the caller's progress. A new game outside historic mode keeps
            // the fresh array, clears it, and makes only level 0 playable.
            if (!newgame)
            {
                progressVector = progressVec;
            }
            else
            {
                if (gameMode != (int)ECampaign.CAMP_HISTORIC_MODE)
                {
                    for (int i = 0; i < nScreen; ++i)
                    {
                        progressVector[i] = (int)EProgress.PR_NONE;
                    }

                    progressVector[0] = (int)EProgress.PR_DISPLAY;
                    selectedLevel = 0;
                }
            }

            // The ascending scan leaves selectedLevel on the highest passed level. alphaPathsLevel
            // starts at 1 for passed levels and at 0 for the rest. Example: progress {PLAYED,
            // PLAYED, DISPLAY, ...} gives selectedLevel 1.
            for (int i = 0; i < nScreen; ++i)
            {
                if (IsScreenPassed(i))
                {
                    selectedLevel = i;
                    alphaPathsLevel[i] = 1.0f;
                }
                else
                {
                    alphaPathsLevel[i] = 0.0f;
                }
            }

            // The meteor scenery reads the caller's progressVec directly at indices 0 to 8, and
            // the last PR_DISPLAY entry there wins over the passed level found above.
            if (scn == (int)EScenery.SC_METEORITO)
            {
                for (int i = 0; i < 9; ++i)
                {
                    if (progressVec[i] == (int)EProgress.PR_DISPLAY)
                    {
                        selectedLevel = i;
                    }

                }
            }

            // If selectedLevel is still -1, SetPlayerPosition matches no case and the marker stays
            // on level 0 from the start of Init.
            SetPlayerPosition(selectedLevel);
            ActPlayerPosX = playerPosX;
            ActPlayerPosY = playerPosY;
            finalPlayerPosX = -1;
            finalPlayerPosY = -1;

            // The starting level is recorded here for the move-back leg in UpdateLayerSelected.
            beginLevel = selectedLevel;

            numLvls = 0;

            int indx = 0;
            bool first = false;

            // Count the playable levels and remember the first one. Example: PR_DISPLAY at 2 and 3
            // gives numLvls 2 and indx 2; PR_DISPLAY only at 4 gives numLvls 1, which puts the
            // marker on level 4 and forces continue/back mode.
            for (int i = 0; i < nScreen; ++i)
            {
                if (progressVector[i] == (int)EProgress.PR_DISPLAY)
                {
                    ++numLvls;

                    if (!first)
                    {
                        first = true;
                        indx = i;
                    }
                }
            }

            if (numLvls == 1)
            {
                SetPlayerPosition(indx);
                selectedOption = false;
            }

            if (gameMode == (int)ECampaign.CAMP_HISTORIC_MODE)
            {
                cteTimerDisplay = 0;
                for (int i = 0; i < nScreen; ++i)
                {
                    if (IsLvlSelected(i))
                    {
                        ++cteTimerDisplay;
                    }
                }
            }
            else
            {
                cteTimerDisplay = 1;
            }

            // Start at the on threshold, 35 × cteTimerDisplay, so the first DisplayLevelToPlay
            // call already draws.
            cont = (int)CLM_TIMER_POINTER * cteTimerDisplay;

            option = 0;

            // The cursor starts on the first playable level. The caps of 8 and 11 keep the scan
            // inside the array, and with no playable level the scan ends on the last index.
            if (scn == (int)EScenery.SC_METEORITO)
            {

                while (!IsLvlSelected(option) && option < 8)
                {
                    ++option;
                }
            }
            else
            {
                while (!IsLvlSelected(option) && option < 11)
                {
                    ++option;
                }
            }

  
            // SC_METEORITO and SC_PLANETARIO_1 both read scn1historico. Any other scenery value
            // leaves historicLevels holding what it held before.
            switch (scenery)
            {
                case (int)EScenery.SC_METEORITO: historicLevels = PlanetDelta.saveData.scn1historico; break;

                case (int)EScenery.SC_PLANETARIO_1: historicLevels = PlanetDelta.saveData.scn1historico; break;

                case (int)EScenery.SC_PLANETARIO_2: historicLevels = PlanetDelta.saveData.scn2historico; break;

                case (int)EScenery.SC_PLANETARIO_3: historicLevels = PlanetDelta.saveData.scn3historico; break;
            }

            // Buttons 9 to 11 exist only outside the meteor scenery. buttonLevels was sized by
            // nScreen above, which is 12 unless scn is 0.
            int nButtonsCount;

            if (scn != (int)EScenery.SC_METEORITO)
                nButtonsCount = 12;
            else
                nButtonsCount = 9;

            for (int i = 0; i < nButtonsCount; ++i)
            {
                buttonLevels[i] = new cButton();
            }

            // These button positions repeat the CLM_SCREEN_nn anchors.
            if (!buttonLevels[0].Init(576.0f, 821.0f, "buttonScreen")) return false;
            if (!buttonLevels[1].Init(576.0f, 699.0f, "buttonScreen")) return false;
            if (!buttonLevels[2].Init(337.0f, 512.0f, "buttonScreen")) return false;
            if (!buttonLevels[3].Init(815.0f, 512.0f, "buttonScreen")) return false;
            if (!buttonLevels[4].Init(337.0f, 390.0f, "buttonScreen")) return false;
            if (!buttonLevels[5].Init(815.0f, 390.0f, "buttonScreen")) return false;
            if (!buttonLevels[6].Init(98.0f, 203.0f, "buttonScreen")) return false;
            if (!buttonLevels[7].Init(576.0f, 203.0f, "buttonScreen")) return false;
            if (!buttonLevels[8].Init(1054.0f, 203.0f, "buttonScreen")) return false;

            if (scn != (int)EScenery.SC_METEORITO)
            {
                if (!buttonLevels[9].Init(98.0f, 81.0f, "buttonScreen")) return false;
                if (!buttonLevels[10].Init(576.0f, 81.0f, "buttonScreen")) return false;
                if (!buttonLevels[11].Init(1054.0f, 81.0f, "buttonScreen")) return false;
            }

            if (cStaticVars.staLanguage == cStaticVars.ST_LANG_EN)
            {
                // A failed continue or back button aborts Init, while the accept button's result
                // is not checked.
                if (!buttonContinue.Init(940.0f, 56.0f, "PlayMG_EN", "PlayMG_EN_Selected", 2)) return false;
                if (!buttonBack.Init(67.0f, 52.0f, "BackMG_EN", "BackMG_EN_Selected", 2)) return false;
                buttonAccept.Init(CLM_BUTTON_ACCEPT_POSX, CLM_BUTTON_ACCEPT_POSY, "AcceptOp_EN", "AcceptOpSelected_EN", 2);
            }
            else if (cStaticVars.staLanguage == cStaticVars.ST_LANG_ES)
            {
                if (!buttonContinue.Init(940.0f, 56.0f, "PlayMG_ES", "PlayMG_ES_Selected", 2)) return false;
                if (!buttonBack.Init(67.0f, 52.0f, "BackMG_ES", "BackMG_ES_Selected", 2)) return false;
                buttonAccept.Init(CLM_BUTTON_ACCEPT_POSX, CLM_BUTTON_ACCEPT_POSY, "AcceptOp_ES", "AcceptOpSelected_ES", 2);
            }

            buttonBack.SetScale(CLM_BUTTON_SCALE);
            buttonContinue.SetScale(CLM_BUTTON_SCALE);

            TitleGameMode.Init("Texture/chars");


            return true;
        }



        /// <summary>
        /// Sets the marker target for a level from the CLM_PLAYER_LEVEL constants. Any Screen
        /// outside 0 to 11, such as -1, leaves playerPosX/Y unchanged.
        /// </summary>
        void SetPlayerPosition(int Screen)
        {
            switch (Screen)
            {
                case 0:
                    playerPosX = CLM_PLAYER_LEVEL00_POSX;
                    playerPosY = CLM_PLAYER_LEVEL00_POSY;
                    break;
                case 1:
                    playerPosX = CLM_PLAYER_LEVEL01_POSX;
                    playerPosY = CLM_PLAYER_LEVEL01_POSY;
                    break;
                case 2:
                    playerPosX = CLM_PLAYER_LEVEL02_POSX;
                    playerPosY = CLM_PLAYER_LEVEL02_POSY;
                    break;
                case 3:
                    playerPosX = CLM_PLAYER_LEVEL03_POSX;
                    playerPosY = CLM_PLAYER_LEVEL03_POSY;
                    break;
                case 4:
                    playerPosX = CLM_PLAYER_LEVEL04_POSX;
                    playerPosY = CLM_PLAYER_LEVEL04_POSY;
                    break;
                case 5:
                    playerPosX = CLM_PLAYER_LEVEL05_POSX;
                    playerPosY = CLM_PLAYER_LEVEL05_POSY;
                    break;
                case 6:
                    playerPosX = CLM_PLAYER_LEVEL06_POSX;
                    playerPosY = CLM_PLAYER_LEVEL06_POSY;
                    break;
                case 7:
                    playerPosX = CLM_PLAYER_LEVEL07_POSX;
                    playerPosY = CLM_PLAYER_LEVEL07_POSY;
                    break;
                case 8:
                    playerPosX = CLM_PLAYER_LEVEL08_POSX;
                    playerPosY = CLM_PLAYER_LEVEL08_POSY;
                    break;
                case 9:
                    playerPosX = CLM_PLAYER_LEVEL09_POSX;
                    playerPosY = CLM_PLAYER_LEVEL09_POSY;
                    break;
                case 10:
                    playerPosX = CLM_PLAYER_LEVEL10_POSX;
                    playerPosY = CLM_PLAYER_LEVEL10_POSY;
                    break;
                case 11:
                    playerPosX = CLM_PLAYER_LEVEL11_POSX;
                    playerPosY = CLM_PLAYER_LEVEL11_POSY;
                    break;
            }
        }

        /// <summary>
        /// Sets posDisplayX/Y to a level's CLM_SCREEN anchor for the draw helpers that read those
        /// fields next; case 1 uses literals equal to the CLM_SCREEN_01 values. A value outside 0
        /// to 11 keeps the previous position.
        /// </summary>
        void SetDisplayPosition(int Screen)
        {
            switch (Screen)
            {
                case 0:
                    posDisplayX = CLM_SCREEN_00_POSX;
                    posDisplayY = CLM_SCREEN_00_POSY;
                    break;
                case 1:
                    posDisplayX = 576.0f;
                    posDisplayY = 699.0f;
                    break;
                case 2:
                    posDisplayX = CLM_SCREEN_02_POSX;
                    posDisplayY = CLM_SCREEN_02_POSY;
                    break;
                case 3:
                    posDisplayX = CLM_SCREEN_03_POSX;
                    posDisplayY = CLM_SCREEN_03_POSY;
                    break;
                case 4:
                    posDisplayX = CLM_SCREEN_04_POSX;
                    posDisplayY = CLM_SCREEN_04_POSY;
                    break;
                case 5:
                    posDisplayX = CLM_SCREEN_05_POSX;
                    posDisplayY = CLM_SCREEN_05_POSY;
                    break;
                case 6:
                    posDisplayX = CLM_SCREEN_06_POSX;
                    posDisplayY = CLM_SCREEN_06_POSY;
                    break;
                case 7:
                    posDisplayX = CLM_SCREEN_07_POSX;
                    posDisplayY = CLM_SCREEN_07_POSY;
                    break;
                case 8:
                    posDisplayX = CLM_SCREEN_08_POSX;
                    posDisplayY = CLM_SCREEN_08_POSY;
                    break;
                case 9:
                    posDisplayX = CLM_SCREEN_09_POSX;
                    posDisplayY = CLM_SCREEN_09_POSY;
                    break;
                case 10:
                    posDisplayX = CLM_SCREEN_10_POSX;
                    posDisplayY = CLM_SCREEN_10_POSY;
                    break;
                case 11:
                    posDisplayX = CLM_SCREEN_11_POSX;
                    posDisplayY = CLM_SCREEN_11_POSY;
                    break;
            }
        }

        /// <summary>
        /// True only for PR_PLAYED; Screen must be a valid index into progressVector.
        /// </summary>
        bool IsScreenPassed(int Screen)
        {
            if (progressVector[Screen] == (int)EProgress.PR_PLAYED)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same test as IsLvlSelected: the level is PR_DISPLAY.
        /// </summary>
        bool isLevelSelectable(int lvl)
        {
            return (progressVector[lvl] == (int)EProgress.PR_DISPLAY);
        }

        bool IsLvlSelected(int Screen)
        {
            if (progressVector[Screen] == (int)EProgress.PR_DISPLAY)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads the save-data flag chosen in Init; Screen must fall within that array's length.
        /// </summary>
        bool IsHistoricalPassed(int Screen)
        {
            return historicLevels[Screen];
        }


        /// <summary>
        /// Meteor selection. Option 9 stands for the back button, matching case 9 in
        /// RenderMeteorPointer. Returns TP_BACK on back, STATE_PLAY once a chosen level's marker has
        /// arrived, and otherwise TP_SELECT.
        /// </summary>
        int UpdateMeteorSelected(cControlPad controls, float scale)
        {
            int result = buttonBack.Update(controls);

            if (result == (int)ERes.RES_SELECT)
            {
                // Hovering back moves the cursor to slot 9, which RenderMeteorPointer draws at the
                // back position.
                option = 9;
            }
            else if (result == (int)ERes.RES_ACTION)
            {
                cMusicManager.playSound("backWindows");
                return (int)ETypeLevel.TP_BACK;
            }

            // Only playable level buttons are updated, so other levels cannot be hovered or
            // clicked.
            for (int i = 0; i < nScreen; ++i)
            {
                if (IsLvlSelected(i))
                {
                    result = buttonLevels[i].Update(controls);

                    if (result == (int)ERes.RES_SELECT)
                    {
                        // Hovering a playable level moves the cursor onto it.
                        option = i;
                    }
                    else if (result == (int)ERes.RES_ACTION)
                    {
                        if (progressVector[i] == (int)EProgress.PR_DISPLAY)
                        {
                            // A click only sets the target and moving; the STATE_PLAY return waits
                            // for the arrival test below.
                            selectedLevel = i;
                            SetPlayerPosition(selectedLevel);
                            moving = true;
                        }
                    }
                }
            }

            // This is exact float equality. It becomes true once a Render has run
            // RenderPlayerProgressPosition, which copies playerPos into ActPlayerPos, and
            // RenderMeteor calls that only outside historic mode. A click therefore returns
            // STATE_PLAY on the first Update after a render.
            if (moving && ActPlayerPosX == playerPosX && ActPlayerPosY == playerPosY)
            {
                return cMenu.STATE_PLAY;
            }

            return (int)ETypeLevel.TP_SELECT;
        }


        /// <summary>
        /// Layer-scenery selection in level-choice mode. It handles marker arrival, left/right
        /// pairing in story mode and clicks on playable buttons, then retargets the marker to the
        /// highlighted button. It returns STATE_PLAY on arrival or on a historic-mode click,
        /// TP_BACK when the clicked index equals CANCEL_BRANCH, and TP_SELECT otherwise.
        /// </summary>
        int UpdateLayerSelected(cControlPad controls, float scale)
        {

            // Arrival is tested in a window strictly inside ±4 px, after truncation to int. With
            // no queued target this ends the move and returns STATE_PLAY; otherwise the queued
            // target becomes the current one and the move continues.
            if (moving && (int)ActPlayerPosX > (int)(playerPosX - 4) && (int)ActPlayerPosX < (int)(playerPosX + 4) &&
                (int)ActPlayerPosY > (int)(playerPosY - 4) && (int)ActPlayerPosY < (int)(playerPosY + 4))
            {
                // Example: a target of 576 gives bounds (int)572 and (int)580, so ActPlayerPosX
                // must truncate to 573–579. Render copies the target exactly, so the test passes
                // on the first Update after a render.
                if (finalPlayerPosX == -1 && finalPlayerPosY == -1)
                {
                    moving = false;
                    return cMenu.STATE_PLAY;
                }
                else
                {
                    playerPosX = finalPlayerPosX;
                    playerPosY = finalPlayerPosY;
                    finalPlayerPosX = -1;
                    finalPlayerPosY = -1;
                }

            }

            // Story mode only. With at least two playable levels, atIndex1 is the first and
            // atIndex2 the last; with exactly one, atIndex2 stays -1 and this block does nothing.
            if (gameMode == (int)ECampaign.CAMP_PLAY_MODE)
            {
                int atIndex1=-1, atIndex2=-1;

                for (int k = 0; k < buttonLevels.Length; k++)
                {
                    if (IsLvlSelected(k))
                    {
                        if (atIndex1 == -1) atIndex1 = k;
                        else atIndex2 = k;
                    }
                }

                if (atIndex1 >= 0 && atIndex2 >= 0)
                {
                    if (!buttonLevels[atIndex1].Selected && !buttonLevels[atIndex2].Selected)
                    {
                        // While neither end is highlighted, Left highlights the first playable
                        // level and Right the last.
                        if (controls.Left_firstPressed())
                        {
                            buttonLevels[atIndex1].Selected = true;
                        }
                        if (controls.Right_firstPressed())
                        {
                            buttonLevels[atIndex2].Selected = true;
                        }
                    }
                    // These links are reset on every call so left/right moves between the two
                    // ends; any playable level between them is not linked here.
                    buttonLevels[atIndex1].right = buttonLevels[atIndex2];
                    buttonLevels[atIndex2].left = buttonLevels[atIndex1];
                }

            }

            // A clicked button sets buttonClick through ref. The check sits before the next
            // button's Update, so buttons after the clicked one are not updated on this call.
            bool buttonClick = false;
            for (int i = 0; i < nScreen; ++i)
            {
                if (IsLvlSelected(i))
                {
                    if (buttonClick) break;

                    int result = buttonLevels[i].Update(controls, ref buttonClick);

                    if (result == (int)ERes.RES_SELECT)
                    {
                        option = i;
                    }
                    else if (result == (int)ERes.RES_ACTION)
                    {
                        int button =i;

                        // The clicked level index itself is compared with CANCEL_BRANCH.
                        if (button == (int)EButtonLvl.CANCEL_BRANCH)
                        {
                            cMusicManager.playSound("backWindows");
                            return (int)ETypeLevel.TP_BACK;
                        }
                        else
                        {
                            cMusicManager.playSound("acceptWindows");
                        }

                        if (progressVector[i] == (int)EProgress.PR_DISPLAY)
                        {
                            // Historic mode plays the clicked level at once, without moving the
                            // marker.
                            if (gameMode == (int)ECampaign.CAMP_HISTORIC_MODE)
                            {
                                selectedLevel = i;
                                return cMenu.STATE_PLAY;
                            }
                            else
                            {
                                // A repeat click on the level already being travelled to is
                                // ignored.
                                if (selectedLevel != i || !moving)
                                {
                                    selectedLevel = i;

                                    // Mid-move, the new level is queued in finalPlayerPos and the
                                    // current leg is aimed back at beginLevel. The marker returns
                                    // to the start and then heads out again, and the arrival test
                                    // above switches between the legs.
                                    if (moving)
                                    {
                                        SetPlayerPosition(selectedLevel);
                                        finalPlayerPosX = playerPosX;
                                        finalPlayerPosY = playerPosY;
                                        SetPlayerPosition(beginLevel);
                                    }
                                    else
                                    {
                                        // At rest, aim straight at the clicked level and start
                                        // moving.
                                        SetPlayerPosition(selectedLevel);
                                        moving = true;
                                    }
                                }
                            }

                        }

                    }
                }
            }


            // This runs after the click handling. The first button with Selected set overrides the
            // target with that button's posX/posY, so the target follows the highlight and
            // replaces any target set above.
            for (int i = 0; i < buttonLevels.Length; i++)
            {
                if (buttonLevels[i].Selected)
                {
                    playerPosX = buttonLevels[i].posX;
                    playerPosY = buttonLevels[i].posY;
                    break;
                }
            }

            return (int)ETypeLevel.TP_SELECT;

        }


        /// <summary>
        /// Sends level-choice mode to the meteor or the layer handler, by scenery.
        /// </summary>
        int UpdateSelected(cControlPad controls, float scale)
        {
            if (scenery == (int)EScenery.SC_METEORITO)
            {
                return UpdateMeteorSelected(controls, scale);
            }
            else
            {
                return UpdateLayerSelected(controls, scale);
            }
        }

        /// <summary>
        /// Continue/back mode. A or the continue button picks the lowest displayable level and
        /// returns STATE_PLAY; back returns TP_BACK. Option 0 is back and 1 is continue, matching
        /// RenderNoLvlPointer.
        /// </summary>
        int UpdateNoSelected(cControlPad controls, float scale)
        {
            // A works like the continue button and is checked first, so the buttons are not
            // updated on a call where A was pressed.
            if (controls.A_firstPressed())
            {
                cMusicManager.playSound("acceptWindows");

                selectedLevel = 0;

                // Finds the lowest PR_DISPLAY index, for example 1 for {PLAYED, DISPLAY, ...}. The
                // loop reads progressVector up to index 11, so a playable level has to exist
                // before the end of the array.
                while (selectedLevel < 12)
                {
                    if (progressVector[selectedLevel] == (int)EProgress.PR_DISPLAY)
                    {
                        break;
                    }

                    ++selectedLevel;
                }

                option = 1;
                return cMenu.STATE_PLAY;
            }


            int result = buttonContinue.Update(controls);

            if (result == (int)ERes.RES_SELECT)
            {
                option = 1;
            }
            else if (result == (int)ERes.RES_ACTION)
            {
                cMusicManager.playSound("acceptWindows");

                selectedLevel = 0;

                while (selectedLevel < 12)
                {
                    if (progressVector[selectedLevel] == (int)EProgress.PR_DISPLAY)
                    {
                        break;
                    }

                    ++selectedLevel;
                }

                option = 1;
                return cMenu.STATE_PLAY;
            }

            result = buttonBack.Update(controls);

            if (result == (int)ERes.RES_SELECT)
            {
                option = 0;
            }
            else if (result == (int)ERes.RES_ACTION)
            {
                cMusicManager.playSound("backWindows");
                return (int)ETypeLevel.TP_BACK;
            }

            return (int)ETypeLevel.TP_SELECT;
        }

        /// <summary>
        /// Closes the explain window on A or on an accept-button action. It returns TP_OP1 while
        /// the window stays open and TP_OP0 once it is closed.
        /// </summary>
        int UpdateExplainWindow(cControlPad controls)
        {
            if (controls.A_firstPressed())
            {
                displayWindow = false;
                cMusicManager.playSound("acceptWindows");
            }

            int res = buttonAccept.Update(controls);

            if (res == (int)(ERes.RES_ACTION))
            {
                cMusicManager.playSound("acceptWindows");
                displayWindow = false;
            }

            if (displayWindow)
                return (int)ETypeLevel.TP_OP1;

            return (int)ETypeLevel.TP_OP0;
        }

        /// <summary>
        /// Entry point for each call. It runs the explain window first, then B for back, then the
        /// mode handler, then the arcade override. On the first historic-mode call it only wires
        /// the button links and, outside arcade mode, returns TP_SELECT.
        /// </summary>
        public int Update(cControlPad controls, float scale)
        {
            int change = (int)ETypeLevel.TP_SELECT;

            if (displayWindow)
            {
                // The result is not used here; the call only clears displayWindow, and the
                // selection handling below still runs on the same call.
                UpdateExplainWindow(controls);
            }

            // B goes back from every mode, ahead of the arcade override below.
            if (controls.B_firstPressed())
            {
                cMusicManager.playSound("backWindows");
                return (int)ETypeLevel.TP_BACK;
            }

            // Keeps the rule Init applied: a single playable level means continue/back mode.
            if (numLvls == 1)
            {
                selectedOption = false;
            }


            // initButtonLinks reads progressVector, which Init has already set; the mode handlers
            // are skipped on this call.
            if (firstUpdate && gameMode == (int)ECampaign.CAMP_HISTORIC_MODE)
            {
                firstUpdate = false;
                initButtonLinks();

            }
            else if (!selectedOption)
            {
                change = UpdateNoSelected(controls, scale);
            }
            else
            {
                change = UpdateSelected(controls, scale);
            }

            // Arcade mode overrides every result: it auto-picks the lowest displayable level and
            // returns STATE_PLAY every frame.
            if (gameMode == (int)ECampaign.CAMP_ARCADE_MODE)
            {
                option = 1;

                selectedLevel = 0;

                // Uses the same lowest-PR_DISPLAY scan as UpdateNoSelected; for example, {PLAYED,
                // PLAYED, DISPLAY} gives 2.
                while (selectedLevel < 12)
                {
                    if (progressVector[selectedLevel] == (int)EProgress.PR_DISPLAY)
                    {
                        break;
                    }

                    ++selectedLevel;
                }

                return cMenu.STATE_PLAY;
            }

            return change;
        }

        /// <summary>
        /// Highlights level 0 and links pad navigation between neighbouring playable markers. The
        /// links run 0–1 vertically, 1 to 2 on the left and 3 on the right, 2–4 and 3–5 vertically,
        /// 4 to 6 and 7, 5 to 7 and 8, then 6–9, 7–10 and 8–11 vertically. A pair is linked only
        /// when both ends are PR_DISPLAY, and the reverse link points back up. When 4, 5 and 7 are
        /// all playable, the 5–7 pair runs later and overwrites 7.up with 5. Links are only ever
        /// set here, never cleared.
        /// </summary>
        public void initButtonLinks()
        {
            buttonLevels[0].Selected = true;

            if (isLevelSelectable(0) && isLevelSelectable(1))
            {
                buttonLevels[0].down = buttonLevels[1];
                buttonLevels[1].up = buttonLevels[0];
            }

            if (isLevelSelectable(1) && isLevelSelectable(2))
            {
                buttonLevels[1].left = buttonLevels[2];
                buttonLevels[2].up = buttonLevels[2].right = buttonLevels[1];
            }

            if (isLevelSelectable(1) && isLevelSelectable(3))
            {
                buttonLevels[1].right = buttonLevels[3];
                buttonLevels[3].up = buttonLevels[3].left = buttonLevels[1];
            }

            if (isLevelSelectable(2) && isLevelSelectable(4))
            {
                buttonLevels[2].down = buttonLevels[4];
                buttonLevels[4].up = buttonLevels[2];
            }

            if (isLevelSelectable(3) && isLevelSelectable(5))
            {
                buttonLevels[3].down = buttonLevels[5];
                buttonLevels[5].up = buttonLevels[3];
            }

            if (isLevelSelectable(4) && isLevelSelectable(6))
            {
                buttonLevels[4].left = buttonLevels[6];
                buttonLevels[6].up = buttonLevels[6].right = buttonLevels[4];
            }

            if (isLevelSelectable(4) && isLevelSelectable(7))
            {
                buttonLevels[4].right = buttonLevels[7];
                buttonLevels[7].up = buttonLevels[7].left = buttonLevels[4];
            }

            if (isLevelSelectable(5) && isLevelSelectable(7))
            {
                buttonLevels[5].left = buttonLevels[7];
                buttonLevels[7].up = buttonLevels[7].right = buttonLevels[5];
            }

            if (isLevelSelectable(5) && isLevelSelectable(8))
            {
                buttonLevels[5].right = buttonLevels[8];
                buttonLevels[8].up = buttonLevels[8].left = buttonLevels[5];
            }

            if (isLevelSelectable(6) && isLevelSelectable(9))
            {
                buttonLevels[6].down = buttonLevels[9];
                buttonLevels[9].up = buttonLevels[6];
            }

            if (isLevelSelectable(7) && isLevelSelectable(10))
            {
                buttonLevels[7].down = buttonLevels[10];
                buttonLevels[10].up = buttonLevels[7];
            }

            if (isLevelSelectable(8) && isLevelSelectable(11))
            {
                buttonLevels[8].down = buttonLevels[11];
                buttonLevels[11].up = buttonLevels[8];
            }
        }

        /// <summary>
        /// Draws the player sprite at the current target. It first copies playerPos into
        /// ActPlayerPos, so the marker jumps straight to the target and the next selection Update
        /// sees it as arrived. Example on a 1024-tall buffer: the level 0 target Y of 815 gives a
        /// top edge of 1024 − 815 − 128 = 81.
        /// </summary>
        void RenderPlayerProgressPosition(int Screen)
        {
            ActPlayerPosX = playerPosX;
            ActPlayerPosY = playerPosY;

            // Scale to the back buffer: 1280×1024 gives (1, 1), and 1024×768 gives (0.8, 0.75).
            vScale.X = (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_WIDTH);
            vScale.Y = (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

            vTranslate.X = (ActPlayerPosX) * (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_WIDTH);
            vTranslate.Y = (CLM_SCREEN_HEIGHT - ActPlayerPosY - (128.0f)) * (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

            cStaticVars.spriteBatch.Draw(texPlayer, vTranslate, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);

        }

        /// <summary>
        /// Blinks the playable-level cursor at posDisplayX/Y, which the caller sets first with
        /// SetDisplayPosition. Each call advances the shared counter cont. With cteTimerDisplay at
        /// 1 it skips drawing while cont is 1 to 34, draws while cont is 35 to 70, and resets to 0
        /// right after the draw at 70. Every playable level drawn in a frame advances cont, which
        /// is why the thresholds scale with cteTimerDisplay.
        /// </summary>
        void DisplayLevelToPlay(int level)
        {
            ++cont;

            if (cont < CLM_TIMER_POINTER * cteTimerDisplay)
            {
                return;
            }

            vScale.X = (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_WIDTH);
            vScale.Y = (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

            vTranslate.X = (posDisplayX) * (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_WIDTH);
            vTranslate.Y = (CLM_SCREEN_HEIGHT - posDisplayY - (128.0f)) * (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

            cStaticVars.spriteBatch.Draw(texCursor, vTranslate, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);

            if (cont == CLM_TIMER_POINTER * 2 * cteTimerDisplay)
            {
                cont = 0;
            }
        }

        /// <summary>
        /// Draws the path sprite that leads into a level, at its CLM_PATH anchor. Levels 1, 4, 5
        /// and 9 to 11 use texPath01 with a 64-unit height offset. Levels 2, 3, 6, 7 and 8 use
        /// texPath02 with a 256-unit offset, flipped horizontally for levels 2 and 6 and for level
        /// 7 when branch is false. branch picks which of the two routes into level 7 is drawn, and
        /// level 0 or any value above 11 draws nothing.
        /// </summary>
        void DisplayPathPassed(int level, bool branch)
        {
            if (gameMode != (int)ECampaign.CAMP_HISTORIC_MODE && alphaPathsLevel[level] < 1.0f)
            {
                alphaPathsLevel[level] += 0.002f;
            }

            vScale.X = (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_WIDTH);
            vScale.Y = (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

            switch (level)
            {
                // Example on a 1024-tall buffer: PATH_00 at Y 793 gives a top edge of 1024 − 793 −
                // 64 = 167.
                case 1:
                    posPassedPathX = CLM_PATH_00_POSX;
                    posPassedPathY = CLM_PATH_00_POSY;

                    vTranslate.X = (posPassedPathX) * (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_WIDTH);
                    vTranslate.Y = (CLM_SCREEN_HEIGHT - posPassedPathY - (64.0f)) * (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

                    cStaticVars.spriteBatch.Draw(texPath01, vTranslate, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);
                    break;

                case 2:
                    posPassedPathX = CLM_PATH_01_POSX;
                    posPassedPathY = CLM_PATH_01_POSY;

                    vScale.X = (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_WIDTH);
                    vScale.Y = (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

                    vTranslate.X = (posPassedPathX) * (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_WIDTH);
                    vTranslate.Y = (CLM_SCREEN_HEIGHT - posPassedPathY - (256.0f)) * (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

                    cStaticVars.spriteBatch.Draw(texPath02, vTranslate, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.FlipHorizontally, 0);
                    break;

                case 3:
                    posPassedPathX = CLM_PATH_02_POSX;
                    posPassedPathY = CLM_PATH_02_POSY;

                    vTranslate.X = (posPassedPathX) * (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_WIDTH);
                    vTranslate.Y = (CLM_SCREEN_HEIGHT - posPassedPathY - (256.0f)) * (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

                    cStaticVars.spriteBatch.Draw(texPath02, vTranslate, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);
                    break;

                case 4:
                    posPassedPathX = CLM_PATH_03_POSX;
                    posPassedPathY = CLM_PATH_03_POSY;

                    vTranslate.X = (posPassedPathX) * (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_WIDTH);
                    vTranslate.Y = (CLM_SCREEN_HEIGHT - posPassedPathY - (64.0f)) * (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

                    cStaticVars.spriteBatch.Draw(texPath01, vTranslate, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);
                    break;

                case 5:
                    posPassedPathX = CLM_PATH_04_POSX;
                    posPassedPathY = CLM_PATH_04_POSY;

                    vTranslate.X = (posPassedPathX) * (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_WIDTH);
                    vTranslate.Y = (CLM_SCREEN_HEIGHT - posPassedPathY - (64.0f)) * (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

                    cStaticVars.spriteBatch.Draw(texPath01, vTranslate, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);
                    break;

                case 6:
                    posPassedPathX = CLM_PATH_05_POSX;
                    posPassedPathY = CLM_PATH_05_POSY;

                    vScale.X = (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_WIDTH);
                    vScale.Y = (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

                    vTranslate.X = (posPassedPathX) * (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_WIDTH);
                    vTranslate.Y = (CLM_SCREEN_HEIGHT - posPassedPathY - (256.0f)) * (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

                    cStaticVars.spriteBatch.Draw(texPath02, vTranslate, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.FlipHorizontally, 0);
                    break;

                case 7:
                    if (branch)
                    {
                        posPassedPathX = CLM_PATH_06_POSX;
                        posPassedPathY = CLM_PATH_06_POSY;

                        vTranslate.X = (posPassedPathX) * (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_WIDTH);
                        vTranslate.Y = (CLM_SCREEN_HEIGHT - posPassedPathY - (256.0f)) * (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

                        cStaticVars.spriteBatch.Draw(texPath02, vTranslate, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);
                    }
                    else
                    {
                        posPassedPathX = CLM_PATH_07_POSX;
                        posPassedPathY = CLM_PATH_07_POSY;

                        vScale.X = (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_WIDTH);
                        vScale.Y = (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

                        vTranslate.X = (posPassedPathX) * (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_WIDTH);
                        vTranslate.Y = (CLM_SCREEN_HEIGHT - posPassedPathY - (256.0f)) * (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

                        cStaticVars.spriteBatch.Draw(texPath02, vTranslate, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.FlipHorizontally, 0);
                    }
                    break;

                case 8:
                    posPassedPathX = CLM_PATH_08_POSX;
                    posPassedPathY = CLM_PATH_08_POSY;

                    vTranslate.X = (posPassedPathX) * (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_WIDTH);
                    vTranslate.Y = (CLM_SCREEN_HEIGHT - posPassedPathY - (256.0f)) * (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

                    cStaticVars.spriteBatch.Draw(texPath02, vTranslate, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);
                    break;

                case 9:
                    posPassedPathX = CLM_PATH_09_POSX;
                    posPassedPathY = CLM_PATH_09_POSY;

                    vTranslate.X = (posPassedPathX) * (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_WIDTH);
                    vTranslate.Y = (CLM_SCREEN_HEIGHT - posPassedPathY - (64.0f)) * (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

                    cStaticVars.spriteBatch.Draw(texPath01, vTranslate, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);
                    break;

                case 10:
                    posPassedPathX = CLM_PATH_10_POSX;
                    posPassedPathY = CLM_PATH_10_POSY;

                    vTranslate.X = (posPassedPathX) * (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_WIDTH);
                    vTranslate.Y = (CLM_SCREEN_HEIGHT - posPassedPathY - (64.0f)) * (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

                    cStaticVars.spriteBatch.Draw(texPath01, vTranslate, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);
                    break;

                case 11:
                    posPassedPathX = CLM_PATH_11_POSX;
                    posPassedPathY = CLM_PATH_11_POSY;

                    vTranslate.X = (posPassedPathX) * (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_WIDTH);
                    vTranslate.Y = (CLM_SCREEN_HEIGHT - posPassedPathY - (64.0f)) * (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

                    cStaticVars.spriteBatch.Draw(texPath01, vTranslate, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);
                    break;
            }
        }

        /// <summary>
        /// Draws the cursor for continue/back mode: option 0 over back, option 1 over continue, and
        /// nothing for any other value. The literal Y of 836 is already in top-down units and is
        /// only scaled, not flipped.
        /// </summary>
        void RenderNoLvlPointer()
        {
            vScale.X = (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_WIDTH);
            vScale.Y = (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

            switch (option)
            {
                case 0:
                    vTranslate.X = (CLM_BACK_POSX) * (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_WIDTH);
                    vTranslate.Y = (836.0f) * (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

                    cStaticVars.spriteBatch.Draw(texCursor, vTranslate, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);

                    break;
                case 1:
                    vTranslate.X = (CLM_CONTINUE_POSX) * (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_WIDTH);
                    vTranslate.Y = (836.0f) * (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

                    cStaticVars.spriteBatch.Draw(texCursor, vTranslate, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);

                    break;
            }




        }

        /// <summary>
        /// Draws the cursor for meteor level-choice mode at a level anchor for options 0 to 8, or
        /// at the back position for option 9. Any other option leaves the position at (0, 0), which
        /// flips to a top edge of 1024 − 0 − 128 = 896.
        /// </summary>
        void RenderMeteorPointer()
        {
            float posX = 0.0f;
            float posY = 0.0f;

            switch (option)
            {
                case 0: case 1: case 2: case 3: case 4: case 5: case 6: case 7: case 8:
                    SetDisplayPosition(option); posX = posDisplayX; posY = posDisplayY; break;
                case 9: posX = CLM_BACK_POSX; posY = CLM_BACK_POSY; break;
            }

            vScale.X = (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_WIDTH);
            vScale.Y = (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

            vTranslate.X = (posX) * (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_WIDTH);
            vTranslate.Y = (CLM_SCREEN_HEIGHT - posY - (128.0f)) * (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

            cStaticVars.spriteBatch.Draw(texCursor, vTranslate, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Cursor for the layer maps: option 12 means back. Every other value goes through
        /// SetDisplayPosition, so an index above 11 reuses the last anchor that was set.
        /// </summary>
        void RenderLayerPointer()
        {
            float posX, posY;

            switch (option)
            {
                case 12: posX = CLM_BACK_POSX; posY = CLM_BACK_POSY; break;
                default:
                    SetDisplayPosition(option); posX = posDisplayX; posY = posDisplayY; break;
            }

            vScale.X = (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_WIDTH);
            vScale.Y = (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

            vTranslate.X = (posX) * (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_WIDTH);
            vTranslate.Y = (CLM_SCREEN_HEIGHT - posY - (128.0f)) * (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

            cStaticVars.spriteBatch.Draw(texCursor, vTranslate, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Draws the historic overlay at posDisplayX/Y, which the caller sets first with
        /// SetDisplayPosition.
        /// </summary>
        void RenderHistoricalLvL()
        {
            vScale.X = (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_WIDTH);
            vScale.Y = (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

            vTranslate.X = (posDisplayX) * (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_WIDTH);
            vTranslate.Y = (CLM_SCREEN_HEIGHT - posDisplayY - (128.0f)) * (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

            cStaticVars.spriteBatch.Draw(texHistoricalDisplay, vTranslate, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Same as RenderHistoricalLvL, but draws the passed overlay.
        /// </summary>
        void RenderPassedLvL()
        {
            vScale.X = (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_WIDTH);
            vScale.Y = (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

            vTranslate.X = (posDisplayX) * (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_WIDTH);
            vTranslate.Y = (CLM_SCREEN_HEIGHT - posDisplayY - (128.0f)) * (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

            cStaticVars.spriteBatch.Draw(texPassedDisplay, vTranslate, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Draws texGrey from the origin, then the window at layout X 161 and a top-down Y of 217,
        /// then the accept button. vTranslate is computed before the texGrey draw, which uses
        /// Vector2.Zero instead. vScale is reset to the width/1280 ratio before the window is
        /// drawn.
        /// </summary>
        void RenderExplainWindow()
        {
            vScale.X = (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_HEIGHT);
            vScale.Y = (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

            vTranslate.X = (CLM_WINDOW_CHOOSE_BRANCH_POSX) * (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_WIDTH);
            vTranslate.Y = (217.0f) * (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);
            cStaticVars.spriteBatch.Draw(texGrey, Vector2.Zero, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);

            vScale.X = (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_WIDTH);
            vScale.Y = (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

            cStaticVars.spriteBatch.Draw(texWindow, vTranslate, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);
            buttonAccept.Render();
        }

        /// <summary>
        /// Historic-mode overlay. For each level, a PR_PLAYED entry in vPracticePath draws the
        /// passed marker and its incoming path, and a PR_DISPLAY entry in progressVector draws the
        /// blinking cursor. Level 7 draws the route from 4, the route from 5, or both, depending on
        /// which of those are played in vPracticePath.
        /// </summary>
        void RenderPracticePath()
        {
            for (int i = 0; i < nScreen; ++i)
            {
                if (vPracticePath[i] == (int)EProgress.PR_PLAYED)
                {
                    SetDisplayPosition(i);
                    RenderPassedLvL();


                    if (i == 7 && vPracticePath[4] == (int)EProgress.PR_PLAYED)
                    {
                        DisplayPathPassed(i, true);
                    }
                    if (i == 7 && vPracticePath[5] == (int)EProgress.PR_PLAYED)
                    {
                        DisplayPathPassed(i, false);
                    }

                    if (i != 7)
                    {
                        DisplayPathPassed(i, false);
                    }
                }

                // This reads progressVector rather than vPracticePath, so the cursor marks the
                // levels that are playable in the caller's progress.
                if (progressVector[i] == (int)EProgress.PR_DISPLAY)
                {
                    SetDisplayPosition(i);
                    DisplayLevelToPlay(i);
                }

            }
        }


        /// <summary>
        /// Meteor map frame, drawn in call order. It draws the background, the level buttons and
        /// back/continue. Then, for each level, it draws the historic overlay, the passed overlay
        /// with its incoming path, and the blinking cursor. Last come the pointer for the current
        /// mode and, outside historic mode, the player marker.
        /// </summary>
        void RenderMeteor()
        {
            vScale.X = (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_HEIGHT);
            vScale.Y = (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

            cStaticVars.spriteBatch.Draw(texLayout[(int)SceneryMode.SELECT_LEVEL], Vector2.Zero, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);

            for (int i = 0; i < nScreen; ++i)
            {
                buttonLevels[i].Render();
            }

            buttonBack.Render();
            buttonContinue.Render();

            if (!selectedOption)
            {
                buttonContinue.Render();
            }

            // Level 7 can draw two incoming paths when both 4 and 5 are passed. Next to a playable
            // cursor, the path drawn leads into selectedLevel, not into i.
            for (int i = 0; i < nScreen; ++i)
            {
                if (IsHistoricalPassed(i))
                {
                    SetDisplayPosition(i);
                    RenderHistoricalLvL();
                }

                if (IsScreenPassed(i))
                {
                    SetDisplayPosition(i);
                    RenderPassedLvL();

                    if (i == 7 && IsScreenPassed(4))
                    {
                        DisplayPathPassed(i, true);
                    }
                    if (i == 7 && IsScreenPassed(5))
                    {
                        DisplayPathPassed(i, false);
                    }

                    if (i != 7)
                    {
                        DisplayPathPassed(i, false);
                    }

                }
                if (IsLvlSelected(i))
                {
                    SetDisplayPosition(i);
                    DisplayLevelToPlay(i);

                    if (selectedLevel == 7 && IsScreenPassed(4))
                    {
                        DisplayPathPassed(selectedLevel, true);
                    }
                    if (selectedLevel == 7 && IsScreenPassed(5))
                    {
                        DisplayPathPassed(selectedLevel, false);
                    }

                    if (selectedLevel != 7)
                    {
                        DisplayPathPassed(selectedLevel, false);
                    }
                }
            }

            if (!selectedOption)
            {
                RenderNoLvlPointer();
            }
            else
            {
                RenderMeteorPointer();
            }

            // Historic mode draws no marker here, so ActPlayerPos is not refreshed in that mode.
            if (gameMode != (int)ECampaign.CAMP_HISTORIC_MODE)
            {
                RenderPlayerProgressPosition(selectedLevel);
            }
        }

        /// <summary>
        /// Layer map frame, drawn in the same sequence as RenderMeteor. It adds the path into the
        /// marker's level even before that level is passed, the practice route in historic mode or
        /// the explain window otherwise, and the player marker in every mode. No pointer is drawn
        /// here.
        /// </summary>
        void RenderLayer()
        {
            vScale.X = (cStaticVars.graphics.PreferredBackBufferWidth / CLM_SCREEN_HEIGHT);
            vScale.Y = (cStaticVars.graphics.PreferredBackBufferHeight / CLM_SCREEN_HEIGHT);

            cStaticVars.spriteBatch.Draw(texLayout[scenery], Vector2.Zero, null, Color.White, 0, Vector2.Zero, vScale, SpriteEffects.None, 0);

            for (int i = 0; i < nScreen; ++i)
            {
                buttonLevels[i].Render();
            }

            buttonBack.Render();
            buttonContinue.Render();

            if (!selectedOption)
            {
                buttonContinue.Render();
            }

            for (int i = 0; i < nScreen; ++i)
            {
                if (IsHistoricalPassed(i))
                {
                    SetDisplayPosition(i);
                    RenderHistoricalLvL();
                }

                if (IsScreenPassed(i))
                {
                    SetDisplayPosition(i);
                    RenderPassedLvL();

                    if (i == 7 && IsScreenPassed(4))
                    {
                        DisplayPathPassed(i, true);
                    }
                    if (i == 7 && IsScreenPassed(5))
                    {
                        DisplayPathPassed(i, false);
                    }

                    if (i != 7)
                    {
                        DisplayPathPassed(i, false);
                    }

                }
                else if (selectedLevel == i)
                {
                    // Reached when level i is not passed but selectedLevel points at it, so the
                    // path into the marker's level shows before that level is played.
                    if (i == 7 && IsScreenPassed(4))
                    {
                        DisplayPathPassed(i, true);
                    }
                    if (i == 7 && IsScreenPassed(5))
                    {
                        DisplayPathPassed(i, false);
                    }

                    if (i != 7)
                    {
                        DisplayPathPassed(i, false);
                    }
                }

                if (IsLvlSelected(i))
                {
                    SetDisplayPosition(i);
                    DisplayLevelToPlay(i);


                    // Unlike in RenderMeteor, this is an else-if chain, so at most one path into
                    // level 7 is drawn here, preferring the route from 4.
                    if (selectedLevel == 7 && IsScreenPassed(4))
                    {
                        DisplayPathPassed(selectedLevel, true);
                    }
                    else if (selectedLevel == 7 && IsScreenPassed(5))
                    {
                        DisplayPathPassed(selectedLevel, false);
                    }


                    else if (selectedLevel != 7)
                    {
                        DisplayPathPassed(selectedLevel, false);
                    }
                }
            }

            // The explain window appears only in SC_PLANETARIO_1 outside historic mode, while
            // displayWindow is set and level 0 is playable. It is drawn after the map overlays.
            if (gameMode == (int)ECampaign.CAMP_HISTORIC_MODE)
            {
                RenderPracticePath();
            }
            else if (scenery == (int)EScenery.SC_PLANETARIO_1 && displayWindow && progressVector[0] == (int)EProgress.PR_DISPLAY)
            {
                RenderExplainWindow();
            }

            // The marker is drawn last, after any window; this call also refreshes ActPlayerPos
            // for the arrival test.
            RenderPlayerProgressPosition(selectedLevel);
        }

        /// <summary>
        /// Draws the meteor or the layer map, by scenery; each helper overwrites vScale and
        /// vTranslate.
        /// </summary>
        public void Render()
        {
            if (scenery == (int)EScenery.SC_METEORITO)
            {
                RenderMeteor();
            }
            else
            {
                RenderLayer();
            }
        }
    }
}
