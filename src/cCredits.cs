#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace PlanetDelta
{
    /// <summary>
    /// Esta clase contiene todo lo referente a la pantalla de los créditos.
    /// </summary>
    public class cCredits
    {
        public const float C_SCREEN_WIDTH = 1280;
        public const float C_SCREEN_HEIGHT = 1024;

        public const float CREDITS_POSX = 384;
        public const float CREDITS_POSY = -1024;
        public const float CREDITS_SPACE = 100;

        public const float LOGO_POSX = 950;
        public const float LOGO_POSY = 120;

        // imágenes de la pantalla de créditos
        public Texture2D texLayout;
        public Texture2D texCredits;
        public Texture2D texFrame;
        public Texture2D texLogo;

        public Vector2 vScale;
        public Vector2 vTranslate;
        /// <summary>
        /// Static, so the scroll position is shared by every cCredits instance and survives
        /// re-creating the screen.
        /// </summary>
        public static int cont;

        // letras de los créditos
        public cText textNames = new cText();

        // inicializa las variables asociadas a los créditos
        public bool Init()
        {
            texLayout = cStaticVars.content.Load<Texture2D>("Texture/MenuBackground");
            texFrame = cStaticVars.content.Load<Texture2D>("Texture/Marco");
            texLogo = cStaticVars.content.Load<Texture2D>("Texture/logo_eds");

            // Only language values 0 and 1 load a credits image. Any other value leaves texCredits
            // unset.
            if (cStaticVars.staLanguage == cStaticVars.ST_LANG_EN)
                texCredits = cStaticVars.content.Load<Texture2D>("Texture/Creditos_EN");
            else if (cStaticVars.staLanguage == cStaticVars.ST_LANG_ES)
                texCredits = cStaticVars.content.Load<Texture2D>("Texture/Creditos_ES");

            textNames.Init("Texture/chars");
            InitCont();

            return true;
        }

        // Inicializa a valores por defecto los scrolls de los créditos
        public void InitCont()
        {
            // Starting at -1 places the image's top just below the bottom edge (1024 - (-1) =
            // 1025), so it scrolls in from off-screen.
            cont = -1;
        }

        // controla el update de la pantalla de créditos
        public int Update()
        {
            //actualiza el scroll de los créditos
            cont += 5;
            
            //si ha terminado vuelve al menú
            if (cont > 2050){
                // Reset before leaving so the next visit starts the scroll from the bottom again.
                InitCont();
                return cMainMenu.CMM_STATE_MAIN_MENU;
            }

            return cMainMenu.CMM_STATE_CREDITS;
        }

        // controla el render de la pantalla de créditos
        public void Render()
        {
            // dibuja fondo
            vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / C_SCREEN_HEIGHT;
            vScale.Y = (cStaticVars.graphics.PreferredBackBufferHeight / C_SCREEN_HEIGHT);

            // The background is drawn first so that the logo, the credits and the frame all lie on
            // top of it.
            cStaticVars.spriteBatch.Draw(texLayout, Vector2.Zero, null, Color.White, 0.0f, Vector2.Zero, vScale, SpriteEffects.None, 0.0f);

            // dibuja logo
            vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / C_SCREEN_WIDTH;
            vScale.Y = (cStaticVars.graphics.PreferredBackBufferHeight / C_SCREEN_HEIGHT);
            vTranslate.X = LOGO_POSX * (cStaticVars.graphics.PreferredBackBufferWidth / C_SCREEN_WIDTH);
            vTranslate.Y = 776 * (cStaticVars.graphics.PreferredBackBufferHeight / C_SCREEN_HEIGHT);

            cStaticVars.spriteBatch.Draw(texLogo, vTranslate, null, Color.White, 0.0f, Vector2.Zero, vScale, SpriteEffects.None, 0.0f);

            // dibuja textura
            vTranslate.X = CREDITS_POSX * (cStaticVars.graphics.PreferredBackBufferWidth / C_SCREEN_WIDTH);
            // Y = 1024 - cont moves the image up as cont grows. At the end it is near -1030, past
            // the top edge for an image up to about 1030 reference pixels tall.
            vTranslate.Y = (1024-cont) *(cStaticVars.graphics.PreferredBackBufferHeight / C_SCREEN_HEIGHT);
            
            cStaticVars.spriteBatch.Draw(texCredits, vTranslate, null, Color.White, 0.0f, Vector2.Zero, vScale, SpriteEffects.None, 0.0f);

            // dibuja marcos

            vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / C_SCREEN_HEIGHT;
            vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / C_SCREEN_HEIGHT;

            // The frame is drawn last so it covers the credits scrolling beneath its edges.
            cStaticVars.spriteBatch.Draw(texFrame, Vector2.Zero, null, Color.White, 0.0f, Vector2.Zero, vScale, SpriteEffects.None, 0.0f);
        }
    }
}
