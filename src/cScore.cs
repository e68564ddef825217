/*
 * Runs the high-score screen, where the player views the saved arcade or story table for the
 * current difficulty and goes back to the main menu. Init loads language-dependent textures and
 * buttons, then links the buttons for pad navigation. Update and Render must run after Init, and
 * they share gMode and PlanetDelta.saveData.difficulty: Update moves gMode to whichever mode
 * button is selected, and Render reads that mode's five rows from PlanetDelta.scoreData.
 * OrderScore separately sorts the per-difficulty InfoScore tables into descending order.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization;
#endregion

namespace PlanetDelta
{
    class cScore
    {
        //Score------------
        public const float CSC_SCREEN_WIDTH = 1280f;
        /// <summary>
        /// Reference resolution for Render, which divides the back-buffer size by these values so
        /// layout coordinates written for 1280x1024 scale to any buffer.
        /// </summary>
        public const float CSC_SCREEN_HEIGHT = 1024f;

        // constantes del menú
        public const float CSC_NUM_OPTIONS = 3;
        public const float CSC_LEFT_POINTER_POSX = 240;
        public const float CSC_LEFT_POINTER_POSY = 310;
        public const float CSC_RIGHT_POINTER_POSX = 980;
        public const float CSC_RIGHT_POINTER_POSY = 310;

        // constantes de los botones
        public const float CS_SCORES_TITLE_POSX = 872;
        public const float CS_SCORES_TITLE_POSY = 717;

        /// <summary>
        /// Used as the shared position of all six mode/difficulty buttons, so they overlap and only
        /// the one drawn by RenderGameModeScore is visible.
        /// </summary>
        public const float CS_SCREEN_MUSIC_POSX = 872;
        public const float CS_SCREEN_MUSIC_POSY = 681;

        public const float CS_LEFT_ARROW_POSX = 873;
        public const float CS_LEFT_ARROW_POSY = 681;

        public const float CS_GAME_MODE_TITLE_POSX = 872;
        public const float CS_GAME_MODE_TITLE_POSY = 681;

        public const float CS_RIGHT_ARROW_POSX = 1095;
        public const float CS_RIGHT_ARROW_POSY = 681;

        public const float CS_SCREEN_SCORES_POSX = 872;
        public const float CS_SCREEN_SCORES_POSY = 436;

        public const float CS_BUTTON_BACK_POSX = 871;
        public const float CS_BUTTON_BACK_POSY = 404;

        public const float CS_MARK_POSX_NAME = 1734;
        public const float CS_MARK_POSX = 1834;
        public const float CS_MARK_POSY = 1272;
        /// <summary>
        /// Render halves this value, so score rows are 50 units apart.
        /// </summary>
        public const float CS_MARK_SPACE = 100;

        public cButton buttonBack = new cButton();
        cButton buttonContinue = new cButton();
        cButton buttonLeft = new cButton(); //Izquieda
        cButton buttonRight = new cButton(); //derecha
        /// <summary>
        /// Indexed by difficulty (cMainMenu.CMM_DM_EASY/MEDIUM/HARD), so
        /// PlanetDelta.saveData.difficulty must stay within 0..2.
        /// </summary>
        public cButton[] buttonArcade = new cButton[3]; //arcade
        /// <summary>
        /// Same difficulty indexing as buttonArcade; the two arrays hold the story and arcade
        /// variants of each entry.
        /// </summary>
        public cButton[] buttonStory = new cButton[3]; //history

        Texture2D[] texGModeTitle = new Texture2D[4];
        Texture2D texTitleScore;

        Texture2D texScreen01;
        Texture2D texScreen02;

        cText textScore = new cText();

        Vector2 vScale;
        Vector2 vTranslate;

        // Datos Score
        cDataScore[] DataScore = new cDataScore[3];

        // Datos Score
        cInfoScore[] InfoScoreStory = new cInfoScore[3];
        /// <summary>
        /// One table per difficulty for each mode; OrderScore reads five infoScore strings and five
        /// infoProfile names from each table and writes them back sorted.
        /// </summary>
        cInfoScore[] InfoScoreArcade = new cInfoScore[3];

        /// <summary>
        /// Set back to 0 whenever the screen is left through Update.
        /// </summary>
        public int option;

        /// <summary>
        /// Compared only against cMainMenu.CMM_MODE_CONTINUOUS and cMainMenu.CMM_MODE_NORMAL. Any other
        /// value falls to the story branch in Update and RenderGameModeScore but draws no rows in
        /// Render.
        /// </summary>
        public int gMode; //1 Arcade 2 history

        bool displayScore;

        public bool GetDisplayScore()
        {
            return displayScore;
        }

        public void SetDisplayScore(bool display)
        {
            displayScore = display;
        }

        public bool Init()
        {
            displayScore = false;
            // Init picks the initially selected button and the back button's up link from this
            // value, so gMode must be set before those checks below.
            gMode = 2; //historia por defecto
            // inicializa score
            for (int i = 0; i < 3; i++)
            {
                // Each difficulty slot gets fresh objects on every Init, so any previously held
                // table contents are dropped.
                DataScore[i] = new cDataScore();
                InfoScoreStory[i] = new cInfoScore();
                InfoScoreArcade[i] = new cInfoScore();
            }

            // inicializa botones
            buttonArcade[0] = new cButton();
            buttonArcade[1] = new cButton();
            buttonArcade[2] = new cButton();
            buttonStory[0] = new cButton();
            buttonStory[1] = new cButton();
            buttonStory[2] = new cButton();

            // Any language other than English falls to the Spanish assets.
            if (cStaticVars.staLanguage == cStaticVars.ST_LANG_EN)
            {
                texTitleScore = cStaticVars.content.Load<Texture2D>("Texture/ScoresOp_EN");

                // Each button takes a normal and a selected asset name; the same pair of
                // coordinates is used for all six.
                buttonArcade[0].Init(cScore.CS_SCREEN_MUSIC_POSX, cScore.CS_SCREEN_MUSIC_POSY, "ArcadeScoreEasy_EN", "ArcadeScoreEasy_EN_Selected", cButton.CB_INC);
                buttonArcade[1].Init(cScore.CS_SCREEN_MUSIC_POSX, cScore.CS_SCREEN_MUSIC_POSY, "ArcadeScoreMedium_EN", "ArcadeScoreMedium_EN_Selected", cButton.CB_INC);
                buttonArcade[2].Init(cScore.CS_SCREEN_MUSIC_POSX, cScore.CS_SCREEN_MUSIC_POSY, "ArcadeScoreHard_EN", "ArcadeScoreHard_EN_Selected", cButton.CB_INC);

                buttonStory[0].Init(cScore.CS_SCREEN_MUSIC_POSX, cScore.CS_SCREEN_MUSIC_POSY, "storyScoreEasy_EN", "storyScoreEasy_EN_Selected", cButton.CB_INC);
                buttonStory[1].Init(cScore.CS_SCREEN_MUSIC_POSX, cScore.CS_SCREEN_MUSIC_POSY, "storyScoreMedium_EN", "storyScoreMedium_EN_Selected", cButton.CB_INC);
                buttonStory[2].Init(cScore.CS_SCREEN_MUSIC_POSX, cScore.CS_SCREEN_MUSIC_POSY, "storyScoreHard_EN", "storyScoreHard_EN_Selected", cButton.CB_INC);
            }
            else
            {
                texTitleScore = cStaticVars.content.Load<Texture2D>("Texture/ScoresOp_ES");

                buttonArcade[0].Init(cScore.CS_SCREEN_MUSIC_POSX, cScore.CS_SCREEN_MUSIC_POSY, "ArcadeScoreEasy_ES", "ArcadeScoreEasy_ES_Selected", cButton.CB_INC);
                buttonArcade[1].Init(cScore.CS_SCREEN_MUSIC_POSX, cScore.CS_SCREEN_MUSIC_POSY, "ArcadeScoreMedium_ES", "ArcadeScoreMedium_ES_Selected", cButton.CB_INC);
                buttonArcade[2].Init(cScore.CS_SCREEN_MUSIC_POSX, cScore.CS_SCREEN_MUSIC_POSY, "ArcadeScoreHard_ES", "ArcadeScoreHard_ES_Selected", cButton.CB_INC);

                buttonStory[0].Init(cScore.CS_SCREEN_MUSIC_POSX, cScore.CS_SCREEN_MUSIC_POSY, "storyScoreEasy_ES", "storyScoreEasy_ES_Selected", cButton.CB_INC);
                buttonStory[1].Init(cScore.CS_SCREEN_MUSIC_POSX, cScore.CS_SCREEN_MUSIC_POSY, "storyScoreMedium_ES", "storyScoreMedium_ES_Selected", cButton.CB_INC);
                buttonStory[2].Init(cScore.CS_SCREEN_MUSIC_POSX, cScore.CS_SCREEN_MUSIC_POSY, "storyScoreHard_ES", "storyScoreHard_ES_Selected", cButton.CB_INC);
            }

            // Background panels drawn behind the title and the score rows in Render.
            texScreen01 = cStaticVars.content.Load<Texture2D>("Texture/ScreenDifficulty");
            texScreen02 = cStaticVars.content.Load<Texture2D>("Texture/ScreenScores");

            if (cStaticVars.staLanguage == cStaticVars.ST_LANG_EN)
            {
                buttonBack.Init(cScore.CS_BUTTON_BACK_POSX, cScore.CS_BUTTON_BACK_POSY, "BackOp_EN", "BackOpSelected_EN", cButton.CB_INC);
            }
            else
            {
                buttonBack.Init(cScore.CS_BUTTON_BACK_POSX, cScore.CS_BUTTON_BACK_POSY, "BackOp_ES", "BackOpSelected_ES", cButton.CB_INC);
            }

            buttonLeft.Init(cScore.CS_LEFT_ARROW_POSX, cScore.CS_LEFT_ARROW_POSY, "cursorLeft", "cursorLeftSelected", cButton.CB_INC);
            buttonRight.Init(cScore.CS_RIGHT_ARROW_POSX, cScore.CS_RIGHT_ARROW_POSY, "cursorRight", "cursorRightSelected", cButton.CB_INC);

            // Marks the mode button for the saved difficulty as selected and makes it the target
            // of the back button's up link, so navigation starts on the visible button.
            if (gMode == cMainMenu.CMM_MODE_CONTINUOUS)
            {
                buttonArcade[PlanetDelta.saveData.difficulty].Selected = true;
                buttonBack.up = buttonArcade[PlanetDelta.saveData.difficulty];
            }
            else
            {
                buttonStory[PlanetDelta.saveData.difficulty].Selected = true;
                buttonBack.up = buttonStory[PlanetDelta.saveData.difficulty];
            }

            //creando links entre botones
            buttonArcade[cMainMenu.CMM_DM_EASY].down = buttonBack;
            buttonArcade[cMainMenu.CMM_DM_MEDIUM].down = buttonBack;
            buttonArcade[cMainMenu.CMM_DM_HARD].down = buttonBack;

            buttonStory[cMainMenu.CMM_DM_EASY].down = buttonBack;
            buttonStory[cMainMenu.CMM_DM_MEDIUM].down = buttonBack;
            buttonStory[cMainMenu.CMM_DM_HARD].down = buttonBack;

            // Each arcade button and the story button of the same difficulty are both left and
            // right of each other, so either arrow swaps the mode, and all six point down to back.
            buttonArcade[cMainMenu.CMM_DM_EASY].left = buttonArcade[cMainMenu.CMM_DM_EASY].right = buttonStory[cMainMenu.CMM_DM_EASY];
            buttonArcade[cMainMenu.CMM_DM_MEDIUM].left = buttonArcade[cMainMenu.CMM_DM_MEDIUM].right = buttonStory[cMainMenu.CMM_DM_MEDIUM];
            buttonArcade[cMainMenu.CMM_DM_HARD].left = buttonArcade[cMainMenu.CMM_DM_HARD].right = buttonStory[cMainMenu.CMM_DM_HARD];

            buttonStory[cMainMenu.CMM_DM_EASY].right = buttonStory[cMainMenu.CMM_DM_EASY].left = buttonArcade[cMainMenu.CMM_DM_EASY];
            buttonStory[cMainMenu.CMM_DM_MEDIUM].right = buttonStory[cMainMenu.CMM_DM_MEDIUM].left = buttonArcade[cMainMenu.CMM_DM_MEDIUM];
            buttonStory[cMainMenu.CMM_DM_HARD].right = buttonStory[cMainMenu.CMM_DM_HARD].left = buttonArcade[cMainMenu.CMM_DM_HARD];


            textScore.Init("Texture/chars");
            // Shrinks the glyphs so that a name and a score fit on each 50-unit row.
            textScore.SetScale(0.57f);
            
            return true;
        }

        public bool CheckScore()
        {
            return false;
        }

        public void LoadScore(int GMode)
        {
        }

        /// <summary>
        /// Handles one frame of input. It returns CMM_STATE_MAIN_MENU when the screen is left and
        /// otherwise returns CMM_BASE_ACTIVE, after updating the current mode button and syncing
        /// gMode to the selection.
        /// </summary>
        public int Update(cControlPad controls)
        {
            bool clicked = false;
            int val1, val2;
            // pulsando botón adelante
            val1 = buttonBack.Update(controls, ref clicked);
            // Back can be triggered by activating the back button or by a fresh B press, whichever
            // comes first.
            if (val1 == cButton.CB_ACTIVATED || controls.B_firstPressed())
            {
                // Clears selection state and resets option before leaving, so the next visit
                // starts from a neutral state.
                option = 0;
                cMusicManager.playSound("backWindows");
                displayScore = false;
                buttonBack.Selected = false;

                if (displayScore)
                {
                    return cMainMenu.CMM_BASE_SCORES;
                }
                else
                {
                    return cMainMenu.CMM_STATE_MAIN_MENU;
                }
            }
            else
            {
                // Only the button of the current mode at the saved difficulty receives input; the
                // other mode's button is reached through its left/right links.
                if (gMode == cMainMenu.CMM_MODE_CONTINUOUS)
                    val1 = buttonArcade[PlanetDelta.saveData.difficulty].Update(controls, ref clicked);
                else
                    val2 = buttonStory[PlanetDelta.saveData.difficulty].Update(controls, ref clicked);

                // The selected flags are checked after the update so that gMode and back's up link
                // follow the selection into the other mode. If both flags are set, the arcade
                // check runs first and wins.
                if (buttonArcade[PlanetDelta.saveData.difficulty].Selected)
                {
                    gMode = cMainMenu.CMM_MODE_CONTINUOUS;
                    buttonBack.up = buttonArcade[ PlanetDelta.saveData.difficulty];
                }
                else if (buttonStory[PlanetDelta.saveData.difficulty].Selected)
                {
                    gMode = cMainMenu.CMM_MODE_NORMAL;
                    buttonBack.up = buttonStory[ PlanetDelta.saveData.difficulty];
                }
            }
            // Keeps the score screen active for another frame.
            return cMainMenu.CMM_BASE_ACTIVE;
        }

        /// <summary>
        /// Draws the single mode button for the saved difficulty: arcade when gMode equals
        /// CMM_MODE_CONTINUOUS, story for any other value.
        /// </summary>
        public void RenderGameModeScore()
        {
            if (gMode == cMainMenu.CMM_MODE_CONTINUOUS)
            {
                buttonArcade[PlanetDelta.saveData.difficulty].Render();
            }
            else
            {
                buttonStory[PlanetDelta.saveData.difficulty].Render();
            }
        }

        /// <summary>
        /// Draws the title, the two panels, the back and arrow buttons, the current mode button,
        /// and then five name/score rows. Every sprite position is multiplied by the same
        /// back-buffer ratio as its scale.
        /// </summary>
        public void Render()
        {
            // Example: a 640x512 back buffer gives a scale of 0.5 on both axes, so the title lands
            // at (436, 137.5).
            vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / CSC_SCREEN_WIDTH;
            vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / CSC_SCREEN_HEIGHT;

            vTranslate.X = CS_SCORES_TITLE_POSX * (cStaticVars.graphics.PreferredBackBufferWidth / CSC_SCREEN_WIDTH);
            vTranslate.Y = 275 * (cStaticVars.graphics.PreferredBackBufferHeight / CSC_SCREEN_HEIGHT);

            cStaticVars.spriteBatch.Draw(texTitleScore, vTranslate, null, Color.White, 0.0f, Vector2.Zero, vScale, SpriteEffects.None, 0.0f);

            vTranslate.X = CS_SCREEN_SCORES_POSX * (cStaticVars.graphics.PreferredBackBufferWidth / CSC_SCREEN_WIDTH);
            vTranslate.Y = 313 * (cStaticVars.graphics.PreferredBackBufferHeight / CSC_SCREEN_HEIGHT);

            cStaticVars.spriteBatch.Draw(texScreen01, vTranslate, null, Color.White, 0.0f, Vector2.Zero, vScale, SpriteEffects.None, 0.0f);

            vTranslate.X = 872 * (cStaticVars.graphics.PreferredBackBufferWidth / CSC_SCREEN_WIDTH);
            vTranslate.Y = 332 * (cStaticVars.graphics.PreferredBackBufferHeight / CSC_SCREEN_HEIGHT);

            cStaticVars.spriteBatch.Draw(texScreen02, vTranslate, null, Color.White, 0.0f, Vector2.Zero, vScale, SpriteEffects.None, 0.0f);

            buttonBack.Render();
            buttonLeft.Render();
            buttonRight.Render();

            // Drawn after the arrow buttons so that it appears on top of them.
            RenderGameModeScore();

            // If gMode matches neither mode, these stay empty and every row draws blank text.
            string strScore = "";
            string strName = "";

            // Reads entries 0..4, so every arcadeScores and storyScores list must hold at least
            // five entries for each difficulty in use.
            for (int i = 0; i < 5; i++)
            {
                if (gMode == cMainMenu.CMM_MODE_CONTINUOUS)
                {
                    strScore = PlanetDelta.scoreData.arcadeScores[ PlanetDelta.saveData.difficulty ][ i ].score.ToString();
                    strName = PlanetDelta.scoreData.arcadeScores[PlanetDelta.saveData.difficulty][i].player;
                }
                else if (gMode == cMainMenu.CMM_MODE_NORMAL)
                {
                    strScore = PlanetDelta.scoreData.storyScores[ PlanetDelta.saveData.difficulty ][ i ].score.ToString();
                    strName = PlanetDelta.scoreData.storyScores[PlanetDelta.saveData.difficulty][i].player;
                }

                // Rows go upward from y = 620: i = 0 gives 620, i = 1 gives 570, and so on down to
                // i = 4 at 420. Names sit at x = 883 and scores at x = 1083.
                textScore.Draw(strName, 883, (int)(-i * cScore.CS_MARK_SPACE / 2) + 620);
                textScore.Draw(strScore, 1083, (int)(-i * cScore.CS_MARK_SPACE / 2) + 620);
            }
        }

        /// <summary>
        /// Sorts each of the six tables (arcade and story times three difficulties) into descending
        /// score order in place. It first finds the five largest distinct values by repeated
        /// maximum passes, then drops each entry into the slot whose value it matches, and finally
        /// copies the ordered tables over the originals.
        /// </summary>
        private void OrderScore()
        {
            int i, j, k;

            // Datos Score
            int[][] ArrayStoryScore = new int[3][];
            // ranked[difficulty][rank] holds the rank-th largest distinct score; 0 means no value
            // has been found for that rank.
            int[][] ArrayArcadeScore = new int[3][];

            for (i = 0; i < 3; i++)
            {
                ArrayStoryScore[i] = new int[5];
                ArrayArcadeScore[i] = new int[5];
            }

            // Datos Score
            cInfoScore[] InfoScoreStoryOrdered = new cInfoScore[3];
            cInfoScore[] InfoScoreArcadeOrdered = new cInfoScore[3];
            for (i = 0; i < 3; i++)
            {
                InfoScoreStoryOrdered[i] = new cInfoScore();
                InfoScoreArcadeOrdered[i] = new cInfoScore();
            }

            // inicializa
            for (i = 0; i < 5; i++)
            {
                for (j = 0; j < 3; j++)
                {
                    // Every rank starts at 0, and each pass below only accepts values greater than
                    // the current one, so scores of zero or less are never ranked.
                    ArrayStoryScore[j][i] = 0;
                    ArrayArcadeScore[j][i] = 0;
                }
            }

            // Pass r takes the largest value that differs from ranks 0..r-1. Equal scores are
            // therefore counted once, and when fewer than five distinct positive values exist, the
            // remaining ranks stay 0.
            for (j = 0; j < 3; j++)
            {
                // busca mejores scores Arcade modo
                for (i = 0; i < 5; i++)
                {
                    // int.Parse throws on text that is not a whole number or is out of Int32
                    // range, which aborts the whole sort.
                    k = int.Parse(InfoScoreArcade[j].infoScore[i]);

                    if (k > ArrayArcadeScore[j][0])
                    {
                        ArrayArcadeScore[j][0] = k;
                    }
                }

                for (i = 0; i < 5; i++)
                {
                    k = int.Parse(InfoScoreArcade[j].infoScore[i]);

                    // Excluding the rank-0 value is what makes this pass find the second largest
                    // value.
                    if (k > ArrayArcadeScore[j][1] && k != ArrayArcadeScore[j][0])
                    {
                        ArrayArcadeScore[j][1] = k;
                    }
                }

                for (i = 0; i < 5; i++)
                {
                    k = int.Parse(InfoScoreArcade[j].infoScore[i]);

                    if (k > ArrayArcadeScore[j][2] && k != ArrayArcadeScore[j][0] && k != ArrayArcadeScore[j][1])
                    {
                        ArrayArcadeScore[j][2] = k;
                    }
                }

                for (i = 0; i < 5; i++)
                {
                    k = int.Parse(InfoScoreArcade[j].infoScore[i]);

                    if (k > ArrayArcadeScore[j][3] && k != ArrayArcadeScore[j][0] && k != ArrayArcadeScore[j][1] && k != ArrayArcadeScore[j][2])
                    {
                        ArrayArcadeScore[j][3] = k;
                    }
                }

                for (i = 0; i < 5; i++)
                {
                    k = int.Parse(InfoScoreArcade[j].infoScore[i]);

                    if (k > ArrayArcadeScore[j][4] && k != ArrayArcadeScore[j][0] && k != ArrayArcadeScore[j][1] && k != ArrayArcadeScore[j][2] && k != ArrayArcadeScore[j][3])
                    {
                        ArrayArcadeScore[j][4] = k;
                    }
                }
            }

            // ordena por el mejor
            for (j = 0; j < 3; j++)
            {
                // Example: the scores 300, 100, 500, 200, 400 give ranks 500, 400, 300, 200, 100.
                // Entry 2 (500) then goes to slot 0 and entry 0 (300) goes to slot 2. The else-if
                // chain places each entry in at most one slot.
                for (i = 0; i < 5; i++)
                {
                    k = int.Parse(InfoScoreArcade[j].infoScore[i]);
                    if (k == ArrayArcadeScore[j][0])
                    {
                        InfoScoreArcadeOrdered[j].SetNameProfile(0, InfoScoreArcade[j].infoProfile[i]);
                        InfoScoreArcadeOrdered[j].SetScoreInfo(0, InfoScoreArcade[j].infoScore[i]);
                    }
                    else if (k == ArrayArcadeScore[j][1])
                    {
                        InfoScoreArcadeOrdered[j].SetNameProfile(1, InfoScoreArcade[j].infoProfile[i]);
                        InfoScoreArcadeOrdered[j].SetScoreInfo(1, InfoScoreArcade[j].infoScore[i]);
                    }
                    else if (k == ArrayArcadeScore[j][2])
                    {
                        InfoScoreArcadeOrdered[j].SetNameProfile(2, InfoScoreArcade[j].infoProfile[i]);
                        InfoScoreArcadeOrdered[j].SetScoreInfo(2, InfoScoreArcade[j].infoScore[i]);
                    }
                    else if (k == ArrayArcadeScore[j][3])
                    {
                        InfoScoreArcadeOrdered[j].SetNameProfile(3, InfoScoreArcade[j].infoProfile[i]);
                        InfoScoreArcadeOrdered[j].SetScoreInfo(3, InfoScoreArcade[j].infoScore[i]);
                    }
                    else if (k == ArrayArcadeScore[j][4])
                    {
                        InfoScoreArcadeOrdered[j].SetNameProfile(4, InfoScoreArcade[j].infoProfile[i]);
                        InfoScoreArcadeOrdered[j].SetScoreInfo(4, InfoScoreArcade[j].infoScore[i]);
                    }
                }
            }

            // STORY modo
            for (j = 0; j < 3; j++)
            {
                // busca mejores scores Story modo
                for (i = 0; i < 5; i++)
                {
                    // The story tables go through the same maximum passes as the arcade ones.
                    k = int.Parse(InfoScoreStory[j].infoScore[i]);

                    if (k > ArrayStoryScore[j][0])
                    {
                        ArrayStoryScore[j][0] = k;
                    }
                }

                for (i = 0; i < 5; i++)
                {
                    k = int.Parse(InfoScoreStory[j].infoScore[i]);

                    if (k > ArrayStoryScore[j][1] && k != ArrayStoryScore[j][0])
                    {
                        ArrayStoryScore[j][1] = k;
                    }
                }

                for (i = 0; i < 5; i++)
                {
                    k = int.Parse(InfoScoreStory[j].infoScore[i]);

                    if (k > ArrayStoryScore[j][2] && k != ArrayStoryScore[j][0] && k != ArrayStoryScore[j][1])
                    {
                        ArrayStoryScore[j][2] = k;
                    }
                }

                for (i = 0; i < 5; i++)
                {
                    k = int.Parse(InfoScoreStory[j].infoScore[i]);

                    if (k > ArrayStoryScore[j][3] && k != ArrayStoryScore[j][0] && k != ArrayStoryScore[j][1] && k != ArrayStoryScore[j][2])
                    {
                        ArrayStoryScore[j][3] = k;
                    }
                }

                for (i = 0; i < 5; i++)
                {
                    k = int.Parse(InfoScoreStory[j].infoScore[i]);

                    if (k > ArrayStoryScore[j][4] && k != ArrayStoryScore[j][0] && k != ArrayStoryScore[j][1] && k != ArrayStoryScore[j][2] && k != ArrayStoryScore[j][3])
                    {
                        ArrayStoryScore[j][4] = k;
                    }
                }
            }

            // ordena por el mejor
            for (j = 0; j < 3; j++)
            {
                // The story placement works like the arcade placement pass above.
                for (i = 0; i < 5; i++)
                {
                    k = int.Parse(InfoScoreStory[j].infoScore[i]);
                    if (k == ArrayStoryScore[j][0])
                    {
                        InfoScoreStoryOrdered[j].SetNameProfile(0, InfoScoreStory[j].infoProfile[i]);
                        InfoScoreStoryOrdered[j].SetScoreInfo(0, InfoScoreStory[j].infoScore[i]);
                    }
                    else if (k == ArrayStoryScore[j][1])
                    {
                        InfoScoreStoryOrdered[j].SetNameProfile(1, InfoScoreStory[j].infoProfile[i]);
                        InfoScoreStoryOrdered[j].SetScoreInfo(1, InfoScoreStory[j].infoScore[i]);
                    }
                    else if (k == ArrayStoryScore[j][2])
                    {
                        InfoScoreStoryOrdered[j].SetNameProfile(2, InfoScoreStory[j].infoProfile[i]);
                        InfoScoreStoryOrdered[j].SetScoreInfo(2, InfoScoreStory[j].infoScore[i]);
                    }
                    else if (k == ArrayStoryScore[j][3])
                    {
                        InfoScoreStoryOrdered[j].SetNameProfile(3, InfoScoreStory[j].infoProfile[i]);
                        InfoScoreStoryOrdered[j].SetScoreInfo(3, InfoScoreStory[j].infoScore[i]);
                    }
                    else if (k == ArrayStoryScore[j][4])
                    {
                        InfoScoreStoryOrdered[j].SetNameProfile(4, InfoScoreStory[j].infoProfile[i]);
                        InfoScoreStoryOrdered[j].SetScoreInfo(4, InfoScoreStory[j].infoScore[i]);
                    }
                }
            }

            // reset to default
            for (j = 0; j < 3; j++)
            {
                // The ordered copies overwrite every one of the five slots in each original table,
                // for both modes and all three difficulties.
                for (i = 0; i < 5; i++)
                {
                    // reset a valor por defecto
                    InfoScoreArcade[j].SetNameProfile(i, InfoScoreArcadeOrdered[j].infoProfile[i]);
                    InfoScoreArcade[j].SetScoreInfo(i, InfoScoreArcadeOrdered[j].infoScore[i]);

                    InfoScoreStory[j].SetNameProfile(i, InfoScoreStoryOrdered[j].infoProfile[i]);
                    InfoScoreStory[j].SetScoreInfo(i, InfoScoreStoryOrdered[j].infoScore[i]);
                }
            }
        }
    }
}
