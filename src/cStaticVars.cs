/*
 * Holds shared objects and constants as static members: the graphics manager, content manager,
 * sprite batch, game time, language setting and sound identifiers. Other classes read them
 * directly, so graphics must be assigned before LoadContent runs, and content before anything
 * loads textures.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace PlanetDelta
{
    class cStaticVars
    {

        /// <summary>
        /// Sound identifiers. SOUND_BACK_WINDOWS and SOUND_WINDOWS_CLOSE share the value 9, so code
        /// that compares these ids cannot tell them apart.
        /// </summary>
        public const int SOUND_PROFILE_OVER = 0;
         public const int SOUND_OPTIONS_OVER = 1;
         public const int SOUND_CREDITS_OVER = 2;
         public const int SOUND_EXIT_OVER = 3;
         public const int SOUND_STORY_OVER = 4;
         public const int SOUND_ARCADE_OVER = 5;
         public const int SOUND_PRACTICE_OVER = 6;
         public const int SOUND_FLECHAS_BOYA = 7;
         public const int SOUND_ACCEPT_WINDOWS = 8;
         public const int SOUND_BACK_WINDOWS = 9;
         public const int SOUND_WINDOWS_CLOSE = 9;
         public const int SOUND_WINDOW_OPEN = 10;
         public const int SOUND_FLECHAS = 11;
         public const int SOUND_FX = 12;


        public static GraphicsDeviceManager graphics;
        public static ContentManager content;
        public static SpriteBatch spriteBatch;
        public static GameTime gameTime;
        public static Vector2 Dif = new Vector2();
        public static int staLanguage;
        public const int ST_LANG_EN = 0;
        public const int ST_LANG_ES = 1;

        public static void LoadContent()
        {
            spriteBatch = new SpriteBatch(graphics.GraphicsDevice);           
        }
    }
}
