/*
 * Runs the game-over screen. Init loads the language's textures and sets up the menu button and
 * the score text. Update counts frames and reports when to leave. Render draws the background,
 * frame, title and final-score window scaled to the back buffer, then the score digits and the
 * button. Update returns CGO_STATE_GAME_OVER while the screen stays and CGO_STATE_MENU once it
 * ends; each exit path first resets the given mode's progress through cProgress. Init must run
 * before the first Update or Render, since it zeroes the timer and loads every texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PlanetDelta
{
    class cGameOver
    {
        public const float CGO_SCREEN_WIDTH = 1280.0f;
        public const float CGO_SCREEN_HEIGHT = 1024.0f;

        public const float CGO_TIMER_SCREEN = 400.0f;

        private Texture2D texBackground;
        private Texture2D texFrame;

        public const float CGO_TEXT_POSX = 128;
        public const float CGO_TEXT_POSY = 629;

        public const float CGO_MENU_BUTTON_POSX = 591;
        public const float CGO_MENU_BUTTON_POSY = 409;

        public const float CGO_SCORE_WINDOW_POSX = 395;
        public const float CGO_SCORE_WINDOW_POSY = 334;
        public const int CGO_DISPLAY_POSX = 635;
        public const int CGO_DISPLAY_POSY = 437;

        private Texture2D texText;
        private Texture2D texWindow;

        private Vector2 vScale;
        private Vector2 vTranslate;

        private cButton buttonMenu = new cButton();
        private cText markText = new cText();

        /// <summary>
        /// Counts Update calls; zeroed by Init and by the timeout, A or Start exit.
        /// </summary>
        int timer;

        /// <summary>
        /// Screen codes that Update returns to its caller.
        /// </summary>
        public const int CGO_STATE_GAME_OVER = 3;
        public const int CGO_STATE_MENU = 1;

        public bool Init()
        {
            timer = 0;

            texBackground = cStaticVars.content.Load<Texture2D>("Texture/MenuBackground");
            texFrame = cStaticVars.content.Load<Texture2D>("Texture/Marco");

            if (cStaticVars.staLanguage == cStaticVars.ST_LANG_EN)
            {
                texText = cStaticVars.content.Load<Texture2D>("Texture/GameOver_EN");
                texWindow = cStaticVars.content.Load<Texture2D>("Texture/FinalScore_EN");
            }
            else
            {
                texText = cStaticVars.content.Load<Texture2D>("Texture/GameOver_ES");
                texWindow = cStaticVars.content.Load<Texture2D>("Texture/FinalScore_ES");
            }
            

            buttonMenu.Init(CGO_MENU_BUTTON_POSX, CGO_MENU_BUTTON_POSY, "MenuOp_EN", "MenuOpSelected_EN", 2);
            markText.Init("Texture/chars");
            markText.SetScale(0.7f);

            return true;
        }

        public int Update(cControlPad controls, int gameMode)
        {
            timer++;
            // update buttons
            int option;
            // STATE_BUTTON_SELECTED from the menu button leaves at once, and resets progress as the
            // timeout or A/Start path does.
            option = buttonMenu.Update(controls);

            if (option == cButton.STATE_BUTTON_SELECTED)
            {
                cProgress.ResetProgress(gameMode);
                return CGO_STATE_MENU;
            }

            // The timer test is strict, so the screen leaves on the 401st Update unless A or Start
            // is pressed earlier.
            if ((timer > CGO_TIMER_SCREEN) || controls.A_firstPressed() || controls.Start_firstPressed())
            {
                timer = 0;
                // Progress for this mode is reset when leaving by timeout, A or Start.
                cProgress.ResetProgress(gameMode);
                return CGO_STATE_MENU;
            }

            return CGO_STATE_GAME_OVER;
           
        }

        /// <summary>
        /// finalMark is the score to show; it is drawn as text through markText.
        /// </summary>
        public void Render( int finalMark)
        {
            vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / CGO_SCREEN_HEIGHT;
            vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / CGO_SCREEN_HEIGHT;
            
            cStaticVars.spriteBatch.Draw(
                texBackground,
                Vector2.Zero,
                null,
                Color.White,
                0,
                Vector2.Zero,
                vScale,
                SpriteEffects.None,
                0);

            cStaticVars.spriteBatch.Draw(
                texFrame,
                Vector2.Zero,
                null,
                Color.White,
                0,
                Vector2.Zero,
                vScale,
                SpriteEffects.None,
                0);

            // The title and score window use a separate X scale based on the 1280-wide reference,
            // while the two full-screen layers above are scaled by 1024 on both axes.
            vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / CGO_SCREEN_WIDTH;
            vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / CGO_SCREEN_HEIGHT;

            // Positions are reference coordinates multiplied by the same scale; on a 640x512
            // buffer the title lands at 64,133.5.
            vTranslate.X = CGO_TEXT_POSX * (cStaticVars.graphics.PreferredBackBufferWidth / CGO_SCREEN_WIDTH);
            vTranslate.Y = 267 * (cStaticVars.graphics.PreferredBackBufferHeight / CGO_SCREEN_HEIGHT);

            cStaticVars.spriteBatch.Draw(
                texText,
                vTranslate,
                null,
                Color.White,
                0,
                Vector2.Zero,
                vScale,
                SpriteEffects.None,
                0);

            vTranslate.X = CGO_SCORE_WINDOW_POSX * (cStaticVars.graphics.PreferredBackBufferWidth / CGO_SCREEN_WIDTH);
            vTranslate.Y = 434 * (cStaticVars.graphics.PreferredBackBufferHeight / CGO_SCREEN_HEIGHT);

            cStaticVars.spriteBatch.Draw(
                texWindow,
                vTranslate,
                null,
                Color.White,
                0,
                Vector2.Zero,
                vScale,
                SpriteEffects.None,
                0);

            // Shifts the number 8 units left per extra digit so that longer scores grow leftwards
            // from CGO_DISPLAY_POSX. A score of 12345 has 5 digits, giving an offset of 32 and an
            // x of 603. These coordinates are passed to markText without the back-buffer scale.
            int offset = (finalMark.ToString().Length - 1) * 8;

            markText.Draw(finalMark.ToString(), CGO_DISPLAY_POSX - offset, CGO_DISPLAY_POSY);
            
            buttonMenu.Render();
        }
    }
}
