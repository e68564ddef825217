/*
 * Loads the end-of-demo picture in English or Spanish and draws it over the whole screen, scaled
 * from a 1024-unit reference to the current back-buffer size. Init must run before Render. Render
 * must be called between the shared spriteBatch's Begin and End.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PlanetDelta
{
    class cEndDemo
    {
        public const float CED_SCREEN_WIDTH = 1280.0f;
        public const float CED_SCREEN_HEIGHT = 1024.0f;

        public const float CED_TIMER_SCREEN = 500.0f;

        private Texture2D texBackground;

        public const float  CED_TEXT_POSX = 690.0f;
        public const float CED_TEXT_POSY = 275.0f;

        public const float CED_BUTTON_WEB_POSX = 725.0f;
        public const float  CED_BUTTON_WEB_POSY = 355.0f;

        private Vector2 vScale;
        private Vector2 vTranslate;

        public bool Init()
        {

            // Any language code other than the English one gets the Spanish texture.
            if (cStaticVars.staLanguage == cStaticVars.ST_LANG_EN)
            {
                texBackground = cStaticVars.content.Load<Texture2D>("Texture/Final_Demo_EN");
            }
            else
            {
                texBackground = cStaticVars.content.Load<Texture2D>("Texture/Final_Demo_ES");
            }
            return true;
        }

        public void Render()
        {
            // Scale factors are the back-buffer size divided by 1024; a 768-pixel-high buffer
            // gives a Y scale of 0.75.
            vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / CED_SCREEN_HEIGHT;
            vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / CED_SCREEN_HEIGHT;
            vTranslate.X = CED_TEXT_POSX*cStaticVars.graphics.PreferredBackBufferWidth/CED_SCREEN_HEIGHT;
            vTranslate.Y = CED_TEXT_POSY * cStaticVars.graphics.PreferredBackBufferHeight / CED_SCREEN_HEIGHT;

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

        }
    }
}
