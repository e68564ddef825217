/*
 * Shows the end-of-level summary panel over the game screen and turns pad input on it into a
 * result. Init loads language-specific textures and sets up the buttons, and must run before
 * anything is drawn. Render draws nothing until displaySummary is set. It then dims the screen and
 * draws either the cleared window (score, time bonus, chain bonus, total and optional ball icons)
 * or the failed window (score, lives and buttons). Bonus and total values are computed as a side
 * effect of drawing. Update and UpdateFailedWindow clear displaySummary once the player confirms.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace PlanetDelta
{
    /// <summary>
    /// Holds both panel variants and shares one vScale/vTranslate pair and one markText between all
    /// drawing methods, so each render step recomputes them before use.
    /// </summary>
    class cSummaryMark
    {
        /// <summary>
        /// Layout reference resolution; textures are positioned for 1280x1024 and scaled by back
        /// buffer size divided by these, e.g. 1920x1080 gives 1.5 horizontally and about 1.055
        /// vertically.
        /// </summary>
        public const float CSMARK_SCREEN_WIDTH = 1280.0f;
        public const float CSMARK_SCREEN_HEIGHT = 1024.0f;
        // Happy Summary Configuration
        public const float CSM_WINDOW_SUMMARY_POSX = 432.0f;
        public const float CSM_WINDOW_SUMMARY_POSY = 336.0f;
        public const float CSM_ACCEPT_BUTTON_POSX = 759.0f;
        /// <summary>
        /// Offsets are relative to the summary window's Y, so 336 + 38 = 374 here.
        /// </summary>
        public const float CSM_ACCEPT_BUTTON_POSY = CSM_WINDOW_SUMMARY_POSY + 38.0f; 
        // Rainbow Ball Constant
        public const float CSM_RAINBOW_BALL_POSX = 852.0f;
        public const float CSM_RAINBOW_BALL_POSY = CSM_WINDOW_SUMMARY_POSY + 88.0f;
        // Bomb Ball Constants
        public const float CSM_BOMB_BALL_POSX = 816.0f;
        public const float CSM_BOMB_BALL_POSY = CSM_WINDOW_SUMMARY_POSY + 88.0f;
        // Values
        public const float CSM_SCORE_POSX = 761.0f;
        /// <summary>
        /// Score row Y is 336 + 330 = 666; CheckScore passes these text positions to markText in
        /// screen pixels without scaling by back buffer size.
        /// </summary>
        public const float CSM_SCORE_POSY = CSM_WINDOW_SUMMARY_POSY + 330.0f;
        public const float CSM_TIME_BONUS_RESUME_POSX = 490.0f;
        public const float CSM_TIME_BONUS_RESUME_POSY = CSM_WINDOW_SUMMARY_POSY + 261.0f;
        public const float CSM_TIME02_BONUS_RESUME_POSX = 761.0f;
        public const float CSM_TIME02_BONUS_RESUME_POSY = CSM_WINDOW_SUMMARY_POSY + 261.0f;
        public const int CSM_CHAIN_BONUS_RESUME_POSX = 761;
        /// <summary>
        /// Cast to int so the sum stays an integer constant: 336 + 226 = 562.
        /// </summary>
        public const int CSM_CHAIN_BONUS_RESUME_POSY = (int)CSM_WINDOW_SUMMARY_POSY + 226;
        public const int CSM_TOTAL_POSX = 761;
        public const int CSM_TOTAL_POSY = (int)CSM_WINDOW_SUMMARY_POSY + 155;
        // Ball Type
        public const int CSM_RAINBOW_TYPE = 0;
        public const int CSM_BOMB_TYPE = 1;
        // Title
        public const int TITLE_SCORE_POSX = 448;
        public const int TITLE_SCORE_POSY = 804;
        Texture2D texSummaryWindow;
        Texture2D texLevelCleared;
        Texture2D texLevelFailed;
        Texture2D texFailedWindow;
        // Ball Images
        Texture2D texFrame;
        Texture2D texRainbowBall;
        Texture2D texBombBall;
        // Variables
        cText title = new cText();
        cButton buttonAccept = new cButton();
        cButton buttonAcceptFailed = new cButton();
        cButton buttonRentry = new cButton();
        cButton buttonMenu = new cButton();
        cText markText = new cText();
        Texture2D texGrey;
        Vector2 vScale = new Vector2();
        Vector2 vTranslate = new Vector2();
        /// <summary>
        /// Mode passed to Init; compared against the tutorial mode to decide which failed-window
        /// buttons apply.
        /// </summary>
        int gameMode;
        // Choices
        public const int CSC_NUM_OPTIONS = 3;
        public const int CSC_MARK_POSX = 360;
        public const int CSC_MARK_POSY = 674;
        public const int CSC_MARK_SPACE = 100;
        // Scores
        int scoreMark;
        int timeBonusMark;
        int chainBonusMark;
        int totalMark;
        /// <summary>
        /// Starting score shown on the failed window; RenderFailedWindow overwrites it every time
        /// it draws.
        /// </summary>
        int scoreMarkIni;
        public const int CSM_LIFE_POSX = 550;
        public const int CSM_LIFE_POSY = 270;                          
        public const int CSM_MARK_POSX = 550;
        public const int CSM_MARK_POSY = 250; 
        /// <summary>
        /// A level time above 100 earns no time bonus; otherwise the bonus is (100 - time) *
        /// CSM_FACTOR, e.g. time 40 gives 60 * 100 = 6000.
        /// </summary>
        public const int CSM_TIME_MAX = 100;
        /// <summary>
        /// Also multiplies the chain count, so 3 chains give 300.
        /// </summary>
        public const int CSM_FACTOR = 100;
        int lifeMark;
        // Level Cleared
        public const float CSM_LEVEL_RESULTING_POSX = 427.0f;
        public const float CSM_LEVEL_RESULTING_POSY = 740f;
        /// <summary>
        /// Values of the state argument to Render and RenderLevelMessage; any other value draws
        /// only the dimmed overlay.
        /// </summary>
        public const int CSM_STATE_LEVEL_CLEARED = 0;
        public const int CSM_STATE_LEVEL_FAILED = 1;
        // Level Failed
        public const float CSM_WINDOW_FAILED_POSX = 432.0f;
        public const float CSM_WINDOW_FAILED_POSY = 440.0f;
        public const float CSM_BUTTON_RENTRY_POSX = 744.0f;
        public const float CSM_BUTTON_RENTRY_POSY = 465.0f;
        public const float CSM_BUTTON_RENTRY_ES_POSX = 650.0f;
        public const float CSM_BUTTON_RENTRY_ES_POSY = 465.0f;
        public const float CSM_BUTTON_MENU_POSX = 509.0f;
        public const float CSM_BUTTON_MENU_POSY = 465.0f;
        public const int CSM_SCORE_FAILED_POSX = 761;
        /// <summary>
        /// Evaluates to 440 + 158 = 598.
        /// </summary>
        public const int CSM_SCORE_FAILED_POSY = (int)CSM_WINDOW_FAILED_POSY + 158;
        public const int CSM_LIFE_FAILED_POSX = 761;
        public const int CSM_LIFE_FAILED_POSY = (int)CSM_WINDOW_FAILED_POSY + 109;
        // Internal Methods

        public void SetDisplayWindow(bool display)
        {
            // While false, Render draws nothing; the update methods set it back to false when the
            // player confirms.
            displaySummary = display;
        }
        public bool GetDisplayWindow()
        {
            return displaySummary;
        }

        /// <summary>
        /// CheckScore overwrites scoreMark, timeBonusMark, chainBonusMark and totalMark every frame
        /// the cleared window is drawn, so values set through these setters last only until the
        /// next render.
        /// </summary>
        public void SetScore(int gScore)
        {
            scoreMark = gScore;
        }
        public int GetScore()
        {
            return (scoreMark);
        }
        public void SetTimeBonus(int gTimeBonus)
        {
            timeBonusMark = gTimeBonus;
        }
        public int GetTimeBonus()
        {
            return(timeBonusMark);
        }
        public void SetChainBonus(int gChainBonus)
        {
            chainBonusMark = gChainBonus;
        }
        public int GetChainBonus()
        {
            return(chainBonusMark);
        }
        public void SetTotalMark(int gTotal)
        {
            totalMark = gTotal;
        }
        /// <summary>
        /// Holds whatever the last render produced: score plus bonuses after a cleared window, or
        /// the starting score after a failed window.
        /// </summary>
        public int GetTotalMark()
        {
            return(totalMark);
        }

        public void SetScoreMarkIni(int gScoreIni)
        {
            scoreMarkIni = gScoreIni;
        }

        public int GetScoreMarkIni()
        {
            return (scoreMarkIni);
        }

        bool displaySummary = false;

        /// <summary>
        /// Resets the panel to hidden and loads all textures and buttons; always returns true. Only
        /// English and Spanish have window textures and button images.
        /// </summary>
        public bool Init(int gMode)
        {
            gameMode = gMode;
            displaySummary = false;
            // set image
            texRainbowBall = cStaticVars.content.Load<Texture2D>("Texture/PekeArcoIris");
            texBombBall = cStaticVars.content.Load <Texture2D>("Texture/PekeBomba");
            texGrey = cStaticVars.content.Load<Texture2D>("Texture/Black");
            texFrame = cStaticVars.content.Load<Texture2D>("Texture/Marco");
            if(cStaticVars.staLanguage == cStaticVars.ST_LANG_EN)
            {
                texSummaryWindow = cStaticVars.content.Load<Texture2D>("Texture/WindowScores_EN");
                texLevelCleared = cStaticVars.content.Load<Texture2D>("Texture/LevelCleared_EN");
                texLevelFailed = cStaticVars.content.Load<Texture2D>("Texture/LevelFailed_EN");
                texFailedWindow = cStaticVars.content.Load<Texture2D>("Texture/WindowFailed_EN");
            }
            else
                if(cStaticVars.staLanguage == cStaticVars.ST_LANG_ES)
                {
                    texSummaryWindow = cStaticVars.content.Load<Texture2D>("Texture/WindowScores_ES");
                    texLevelCleared = cStaticVars.content.Load<Texture2D>("Texture/LevelCleared_ES");
                    texLevelFailed = cStaticVars.content.Load<Texture2D>("Texture/LevelFailed_ES");
                    texFailedWindow = cStaticVars.content.Load<Texture2D>("Texture/WindowFailed_ES");
                }
            if(cStaticVars.staLanguage == cStaticVars.ST_LANG_EN)
            {
                buttonAccept.Init(CSM_ACCEPT_BUTTON_POSX, CSM_ACCEPT_BUTTON_POSY, "AcceptOp_EN", "AcceptOpSelected_EN", 2);
                buttonRentry.Init(CSM_BUTTON_RENTRY_POSX, CSM_BUTTON_RENTRY_POSY, "RentryOp_EN", "RentryOpSelected_EN", 2);
                // The accept button for the out-of-lives case sits 16 px left and 1 px above the
                // English retry position, at (728, 464), in both languages.
                buttonAcceptFailed.Init(CSM_BUTTON_RENTRY_POSX - 16.0f, CSM_BUTTON_RENTRY_POSY - 1.0f, "AcceptOp_EN", "AcceptOpSelected_EN", 2);
            }
            else
                if(cStaticVars.staLanguage == cStaticVars.ST_LANG_ES)
                {
                    buttonAccept.Init(CSM_ACCEPT_BUTTON_POSX, CSM_ACCEPT_BUTTON_POSY, "AcceptOp_ES", "AcceptOpSelected_ES", 2);
                    // The Spanish retry button sits further left, at X 650, on the same row as the
                    // menu button.
                    buttonRentry.Init(CSM_BUTTON_RENTRY_ES_POSX, CSM_BUTTON_RENTRY_ES_POSY, "RentryOp_ES", "RentryOpSelected_ES", 2);
                    buttonAcceptFailed.Init(CSM_BUTTON_RENTRY_POSX - 16.0f, CSM_BUTTON_RENTRY_POSY - 1.0f, "AcceptOp_ES", "AcceptOpSelected_ES", 2);
                }
            buttonMenu.Init(CSM_BUTTON_MENU_POSX, CSM_BUTTON_MENU_POSY, "MenuOp_EN", "MenuOpSelected_EN", 2);
            // The cleared-window accept button starts selected, since Update reads it alone.
            buttonAccept.Selected = true;
            markText.Init("Texture/chars");
            markText.SetScale(0.7f);
            // Init Buttons
            buttonMenu.right = buttonRentry;
            buttonRentry.left = buttonMenu;
            buttonRentry.Selected = true;
            buttonMenu.Selected = false;
            // Clears the total so GetTotalMark reads 0 until a window is drawn.
            totalMark = 0;
            return (true);
        }
        /// <summary>
        /// Computes each summary value from the raw inputs, stores it in its field and draws it
        /// with markText in one pass. Drawing and scoring cannot be separated without losing the
        /// stored results.
        /// </summary>
        private void CheckScore(int gScore, int gTimeLevel, int gChainBonus)
        {
            float f_SCALE_X = 1.4285715f;
            float f_OFFSET_X = 0.0f;
            float f_OFFSET_Y = -17.0f;
            // Dividing by itself leaves a scale of 1.0, and the offsets are then replaced. Text is
            // drawn at each constant shifted by +15 in X and -23 in Y, so the score lands at (776,
            // 643).
            f_SCALE_X /= 1.4285715f;
            f_OFFSET_X = 15.0f;
            f_OFFSET_Y = -23.0f;

            string strMark;
            string strMarkIn = "";
            string strMarkAdd;
            // Every language other than English gets the Spanish suffix.
            if(cStaticVars.staLanguage == cStaticVars.ST_LANG_EN)
                strMarkAdd = " seconds";
            else
                strMarkAdd = " segundos";
            scoreMark = gScore;
            strMark = gScore.ToString();
            markText.Draw(strMark, (int)(f_OFFSET_X + (CSM_SCORE_POSX * f_SCALE_X)), (int)(f_OFFSET_Y + (int)(CSM_SCORE_POSY * f_SCALE_X)));
            // Times above the maximum are clamped to zero bonus and shown as "0 seconds" with a
            // separate 0. A time of exactly 100 takes the other branch and shows "0 seconds*100"
            // with a bonus of 0.
            if(gTimeLevel > CSM_TIME_MAX)
            {
                // finish, no bonus
                timeBonusMark = 0;
                strMarkIn = timeBonusMark.ToString();
                strMarkIn = strMarkIn + strMarkAdd;
                markText.Draw(strMarkIn, (int)(f_OFFSET_X+(CSM_TIME_BONUS_RESUME_POSX * f_SCALE_X)), (int)(f_OFFSET_Y+CSM_TIME_BONUS_RESUME_POSY * f_SCALE_X));
                strMark = timeBonusMark.ToString();
                markText.Draw(strMark, (int)(f_OFFSET_X+CSM_TIME02_BONUS_RESUME_POSX * f_SCALE_X), (int)(f_OFFSET_Y+CSM_TIME02_BONUS_RESUME_POSY * f_SCALE_X));
            }
            else
            {
                // 0 ... CSM_TIME_MAX
                int nTimeBonus = CSM_TIME_MAX - gTimeLevel;
                strMarkIn = nTimeBonus.ToString();
                strMarkIn = strMarkIn + strMarkAdd;
                // Builds the shown formula, e.g. "60 seconds*100", before drawing the product 6000
                // in the second column.
                strMarkIn = strMarkIn + "*";
                strMarkIn = strMarkIn + CSM_FACTOR.ToString();
                markText.Draw(strMarkIn, (int)(f_OFFSET_X+CSM_TIME_BONUS_RESUME_POSX * f_SCALE_X), (int)(f_OFFSET_Y+CSM_TIME_BONUS_RESUME_POSY * f_SCALE_X));
                timeBonusMark = nTimeBonus * CSM_FACTOR;
                strMark = timeBonusMark.ToString();
                markText.Draw(strMark, (int)(f_OFFSET_X+CSM_TIME02_BONUS_RESUME_POSX * f_SCALE_X), (int)(f_OFFSET_Y+CSM_TIME02_BONUS_RESUME_POSY * f_SCALE_X));
            }
            // Check CHAIN
            chainBonusMark = gChainBonus * CSM_FACTOR;
            strMark = chainBonusMark.ToString();
            markText.Draw(strMark, (int)(f_OFFSET_X+CSM_CHAIN_BONUS_RESUME_POSX * f_SCALE_X), (int)(f_OFFSET_Y+CSM_CHAIN_BONUS_RESUME_POSY * f_SCALE_X));
            // Check Total Mark
            totalMark = gScore + timeBonusMark + chainBonusMark;
            strMark = totalMark.ToString();
            markText.Draw(strMark, (int)(f_OFFSET_X+CSM_TOTAL_POSX * f_SCALE_X), (int)(f_OFFSET_Y+CSM_TOTAL_POSY * f_SCALE_X));
        }
        /// <summary>
        /// Handles input for the cleared window only. It returns the display flag, so false tells
        /// the caller the panel has just been closed.
        /// </summary>
        public bool Update(cControlPad controls)
        {
            int buttonRes = buttonAccept.Update(controls);
            // STATE_BUTTON_SELECTED from a button update is treated as a press everywhere in this class.
            if(buttonRes == cButton.STATE_BUTTON_SELECTED)
            {
                displaySummary = false;
                cMusicManager.playSound("acceptWindows");
            }
            // A fresh A press closes the panel even if the accept button did not react. If both
            // fire in the same frame, the sound plays twice.
            if(controls.A_firstPressed() == true)
            {
                displaySummary = false;
                cMusicManager.playSound("acceptWindows");
            }

            return(displaySummary);
        }
        /// <summary>
        /// Returns 0 when nothing was chosen, 1 for retry, 2 for menu and 3 for accept when no
        /// lives remain outside the tutorial. Every non-zero result also hides the panel.
        /// </summary>
        public int UpdateFailedWindow(cControlPad controls, int nLifes)
        {
            int buttonRes;
            // check lifes to active acceptButton
            if((nLifes <= 0) && (gameMode != (int)cSaveGameManager.EMode.eTutorial))
            {
                // In the no-lives case A is checked before the button, so a press returns 3
                // without updating buttonAcceptFailed that frame.
                if(controls.A_firstPressed() == true)
                {
                    displaySummary = false;
                    cMusicManager.playSound("acceptWindows");
                    return(3);
                }
                buttonRes = buttonAcceptFailed.Update(controls);
                if(buttonRes == cButton.STATE_BUTTON_SELECTED)
                {
                    displaySummary = false;
                    cMusicManager.playSound("acceptWindows");
                    return(3);
                }
            }
            else
            {
                // The tutorial always takes this branch regardless of lives. Retry is updated and
                // checked first, so menu is not updated in a frame where retry reports a press.
                buttonRes = buttonRentry.Update(controls);
                if(buttonRes == cButton.STATE_BUTTON_SELECTED)
                {
                    displaySummary = false;
                    cMusicManager.playSound("acceptWindows");
                    return(1);
                }
                buttonRes = buttonMenu.Update(controls);
                if(buttonRes == cButton.STATE_BUTTON_SELECTED)
                {
                    displaySummary = false;
                    cMusicManager.playSound("acceptWindows");
                    return(2);
                }
            }
            return(0);
        }
        // Render the specified ball type: Rainbow | Bomb
        private void RenderBall(int type)
        {
			// PreferredBackBufferWidth is an int divided by a float constant, so this is float
			// division; at 1280x1024 both factors are 1.0.
			vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / CSMARK_SCREEN_WIDTH;
			vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / CSMARK_SCREEN_HEIGHT;
            if(type == CSM_RAINBOW_TYPE)
            { 
				vTranslate.X = CSM_RAINBOW_BALL_POSX * (cStaticVars.graphics.PreferredBackBufferWidth / CSMARK_SCREEN_WIDTH);
                vTranslate.Y = (CSM_WINDOW_SUMMARY_POSY + 232.0f) * (cStaticVars.graphics.PreferredBackBufferHeight / CSMARK_SCREEN_HEIGHT);
                cStaticVars.spriteBatch.Draw(texRainbowBall, vTranslate, null, Color.White, 0.0f, Vector2.Zero, vScale, SpriteEffects.None, 0.0f);

            }
            if(type == CSM_BOMB_TYPE)
            {
				vTranslate.X = CSM_BOMB_BALL_POSX * (cStaticVars.graphics.PreferredBackBufferWidth / CSMARK_SCREEN_WIDTH);
                vTranslate.Y = (CSM_WINDOW_SUMMARY_POSY + 232.0f) * (cStaticVars.graphics.PreferredBackBufferHeight / CSMARK_SCREEN_HEIGHT);
                cStaticVars.spriteBatch.Draw(texBombBall, vTranslate, null, Color.White, 0.0f, Vector2.Zero, vScale, SpriteEffects.None, 0.0f);
            }
        }
        /// <summary>
        /// Draws the cleared or failed banner at reference position (427, 220), scaled to the back
        /// buffer.
        /// </summary>
        private void RenderLevelMessage(int state)
        {
			vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / CSMARK_SCREEN_WIDTH;
			vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / CSMARK_SCREEN_HEIGHT;
            // already check the level
            switch(state)
            {
                case CSM_STATE_LEVEL_CLEARED:
					vTranslate.X = CSM_LEVEL_RESULTING_POSX * (cStaticVars.graphics.PreferredBackBufferWidth / CSMARK_SCREEN_WIDTH);
                    vTranslate.Y = 220.0f * (cStaticVars.graphics.PreferredBackBufferHeight / CSMARK_SCREEN_HEIGHT);
					cStaticVars.spriteBatch.Draw(texLevelCleared, vTranslate, null, Color.White, 0.0f, Vector2.Zero, vScale, SpriteEffects.None, 0.0f);
                    break;
                case CSM_STATE_LEVEL_FAILED:
					vTranslate.X = CSM_LEVEL_RESULTING_POSX * (cStaticVars.graphics.PreferredBackBufferWidth / CSMARK_SCREEN_WIDTH);
                    vTranslate.Y = 220.0f * (cStaticVars.graphics.PreferredBackBufferHeight / CSMARK_SCREEN_HEIGHT);
					cStaticVars.spriteBatch.Draw(texLevelFailed, vTranslate, null, Color.White, 0.0f, Vector2.Zero, vScale, SpriteEffects.None, 0.0f);

                    break;
            }
        }
        /// <summary>
        /// Draws the failed window at reference (432, 328), then the numbers and buttons on top.
        /// The numbers use fixed screen pixels, not the back buffer scale.
        /// </summary>
        private void RenderFailedWindow(int gScoreIni, int gLife)
        {
			vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / CSMARK_SCREEN_WIDTH;
			vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / CSMARK_SCREEN_HEIGHT;
			vTranslate.X = CSM_WINDOW_FAILED_POSX * (cStaticVars.graphics.PreferredBackBufferWidth / CSMARK_SCREEN_WIDTH);
            vTranslate.Y = 328.0f * (cStaticVars.graphics.PreferredBackBufferHeight / CSMARK_SCREEN_HEIGHT);
			cStaticVars.spriteBatch.Draw(texFailedWindow, vTranslate, null, Color.White, 0.0f, Vector2.Zero, vScale, SpriteEffects.None, 0.0f);
            // Side effect: after this, GetScoreMarkIni and GetTotalMark both return the score
            // passed in.
            scoreMarkIni = gScoreIni;
            totalMark = gScoreIni;
            // Check For Right Draw
            string strScore = gScoreIni.ToString();
            // Right-aligns the score by moving it 10 px left per extra digit; "12345" has 5
            // digits, so it starts at 776 - 40 = 736.
            int nOffsetLenght = (strScore.Length - 1) * 10;
            markText.Draw(strScore, (776 - nOffsetLenght), 575);

            // guaranty LIFES
            lifeMark = gLife;
            strScore = gLife.ToString();
            markText.Draw(strScore, 776, 526);

            RenderLevelMessage(CSM_STATE_LEVEL_FAILED);
            // Must match UpdateFailedWindow: the tutorial always offers retry and menu, and other
            // modes show only the accept button once lives reach zero.
            if(gameMode != (int)cSaveGameManager.EMode.eTutorial)
            {
                if(gLife > 0)
                {
                    buttonRentry.Render();
                    buttonMenu.Render();
                }
                else
                    buttonAcceptFailed.Render();
            }
            else
            {
                buttonRentry.Render();
                buttonMenu.Render();
            }

        }
        /// <summary>
        /// Draws the window at reference (432, 176), the cleared banner, the computed values, the
        /// accept button and then the icons. Both icons can appear together.
        /// </summary>
        private void RenderClearedWindow(int gScore, int gTimeBonus, int gChainBonus, bool isBomb, bool isRainbow)
        {
			vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / CSMARK_SCREEN_WIDTH;
			vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / CSMARK_SCREEN_HEIGHT;
			vTranslate.X = CSM_WINDOW_SUMMARY_POSX * (cStaticVars.graphics.PreferredBackBufferWidth / CSMARK_SCREEN_WIDTH);
            vTranslate.Y = 176.0f * (cStaticVars.graphics.PreferredBackBufferHeight / CSMARK_SCREEN_HEIGHT);
			cStaticVars.spriteBatch.Draw(texSummaryWindow, vTranslate, null, Color.White, 0.0f, Vector2.Zero, vScale, SpriteEffects.None, 0.0f);
			RenderLevelMessage(CSM_STATE_LEVEL_CLEARED);
            // gTimeBonus carries the level time, not a bonus; CheckScore turns it into the bonus.
            CheckScore(gScore, gTimeBonus, gChainBonus);
            // render Ok button
            buttonAccept.Render();
            if(isRainbow == true)
                RenderBall(CSM_RAINBOW_TYPE);

            if(isBomb == true)
                RenderBall(CSM_BOMB_TYPE);

        }
        /// <summary>
        /// Does nothing while the panel is hidden. The failed window receives gScore as its
        /// starting score, and the gScoreIni argument is not read.
        /// </summary>
        public void Render(int gScore, int gTimeBonus, int gChainBonus, int state, int gScoreIni, int gLife, bool isBomb, bool isRainbow)
        {
            if(displaySummary == true)
            {
                vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / CSMARK_SCREEN_HEIGHT;
                vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / CSMARK_SCREEN_HEIGHT;
				// The dimming texture and the frame are drawn from the screen origin before either
				// window, so they sit underneath it.
				cStaticVars.spriteBatch.Draw(texGrey, Vector2.Zero, null, Color.White, 0.0f, Vector2.Zero, vScale, SpriteEffects.None, 0.0f);
				cStaticVars.spriteBatch.Draw(texFrame, Vector2.Zero, null, Color.White, 0.0f, Vector2.Zero, vScale, SpriteEffects.None, 0.0f);
                // Check if Level Is Cleared
                if(state == CSM_STATE_LEVEL_CLEARED)
                    RenderClearedWindow(gScore, gTimeBonus, gChainBonus, isBomb, isRainbow);
                
                // check if the level was failed
                if(state == CSM_STATE_LEVEL_FAILED)
                    RenderFailedWindow(gScore, gLife);

            }
        }
    }
}
