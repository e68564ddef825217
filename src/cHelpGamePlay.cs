/*
 * Shows a tutorial help window over the HUD for the current tutorial level and hides it once the
 * player presses A. Init must be called first with the scene and the level. It turns the window on
 * only for the HUD scene and loads the backdrop, the frame, a language-specific accept button and
 * the one window image for that level. Each frame, Update reports whether the window is still open
 * and clears the flag on an A press. Render draws the overlay only while that flag is set and the
 * scene is the HUD. Layout values are written against a 1280 by 1024 reference screen and scaled
 * to the back buffer when drawn.
 */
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
    /// Keeps the state for one help overlay: a visibility flag, the loaded textures and the current
    /// layout in reference units.
    /// </summary>
    class cHelpGamePlay
    {
        /// <summary>
        /// Reference resolution for the layout constants. Render divides the back buffer size by
        /// these to get scale factors, so a 1280x720 back buffer gives a vertical factor of 720 /
        /// 1024 = 0.703125.
        /// </summary>
        public const float CHGP_SCREEN_WIDTH = 1280f;
        public const float CHGP_SCREEN_HEIGHT = 1024f;
        public const float CHGP_BUTTON_CONTINUE_POSX = 957f;
        public const float CHGP_BUTTON_CONTINUE_POSY = 80f;
        public const float CHGP_POINTER_POSX = 0.7f;
        public const float CHGP_POINTER_POSY = 0.08f;     
        public const float DISPLAY_BOX_POSX = 430f;
        public const float DISPLAY_BOX_POSY = 244f;
        public const float BUTTON_ACCEPT_POSX = 739f;
        public const float BUTTON_ACCEPT_POSY = 255f;
        public const float MESSAGE_LEVEL_POSX = 0.45f;
        public const float MESSAGE_LEVEL_POSY = 0.5f;
        public const float MESSAGE_LEVEL_INC = 20f;
        /// <summary>
        /// Window X and per-level window Y in reference units. Render treats each Y as the gap
        /// between the window's lower edge and the bottom of the 1024-high reference screen.
        /// </summary>
        public const float WINDOW_POSX = 116f;
        public const float WINDOW_01_POSY = 215f;
        public const float WINDOW_02_POSY = 273f;
        public const float WINDOW_03_POSY = 225f;
        public const float WINDOW_04_POSY = 273f;
        public const float WINDOW_05_POSY = 273f;
        public const float WINDOW_06_POSY = 273f;
        public const float WINDOW_07_POSY = 225f;
        public const float WINDOW_08_POSY = 273f;
        public const float WINDOW_09_POSY = 215f;
        /// <summary>
        /// The accept button's X depends on the language and its Y on the level. SetWindowPos picks
        /// these values and Render passes them to the button.
        /// </summary>
        public const float BUTTON_PLAY_EN_POSX = 478f;
        public const float BUTTON_PLAY_ES_POSX = 502f;
        public const float BUTTON_PLAY_01_POSY = 150f;
        public const float BUTTON_PLAY_02_POSY = 204f;
        public const float BUTTON_PLAY_03_POSY = 177f;
        public const float BUTTON_PLAY_04_POSY = 204f;
        public const float BUTTON_PLAY_05_POSY = 204f;
        public const float BUTTON_PLAY_06_POSY = 204f;
        public const float BUTTON_PLAY_07_POSY = 177f;
        public const float BUTTON_PLAY_08_POSY = 204f;
        public const float BUTTON_PLAY_09_POSY = 150f;

        /// <summary>
        /// One slot per tutorial level, indexed by the level constant. Init fills only the slot for
        /// the level it is given, so Render has to be called with that same level.
        /// </summary>
        Texture2D[] texDisplayBox = new Texture2D[(int)CDefinitions.LEVEL_TUTORIAL_TOTAL];

        cText text = new cText();
 
        cButton buttonCloseWindow = new cButton();
        cButton buttonAccept = new cButton();

        /// <summary>
        /// Visibility flag that Update clears and Render checks. It is public and can also be
        /// reached through SetDisplayLevel and GetDisplayLevel.
        /// </summary>
        public bool displayLevel = false;

        Texture2D texFrame;
        Texture2D texGrey;

        /// <summary>
        /// vScale is reused inside Render: it is set first for the backdrop and the frame, then
        /// overwritten for the window image.
        /// </summary>
        Vector2 vScale;
        Vector2 vTranslate;

        /// <summary>
        /// Current layout in reference units. Init resets it and SetWindowPos fills it again on
        /// every Render.
        /// </summary>
        float posWindowX = 0f;
        float posWindowY = 0f;
        float posButtonX = 0f;
        float posButtonY = 0f;

        public void SetDisplayLevel( bool display )
        {
            displayLevel = display;
        }

        public bool GetDisplayLevel()
        {
            return displayLevel;
        }

        /// <summary>
        /// Prepares the overlay for one level. It returns true on every path, so the result carries
        /// no error information.
        /// </summary>
        public bool Init(int gMode, int scn, int Level)
        {
            posWindowX = WINDOW_POSX;
            posWindowY = WINDOW_01_POSY;
            posButtonX = 0f;
            posButtonY = 0f;

            // Only the HUD scene starts with the window shown; every other scene starts hidden.
            // Render also checks the scene, so a flag left set cannot draw the overlay in another
            // scene.
            if( scn == (int)CDefinitions.SCENE_HUD )
            {
                displayLevel = true;
            }
            else
            {
                displayLevel = false;
            }

            text.Init("Texture/chars");

            texGrey    = cStaticVars.content.Load<Texture2D>("Texture/Black");
            texFrame = cStaticVars.content.Load<Texture2D>("Texture/Marco");

            // The language picks both the button art and the window image. If staLanguage matches
            // neither constant, the button is not set up and no window image is loaded.
            if (cStaticVars.staLanguage == cStaticVars.ST_LANG_EN)
            {
                buttonAccept.Init(0f, 0f, "PlayMG_EN", "PlayMG_EN_Selected", 2);

                // A level value outside the nine tutorial constants matches no case and leaves
                // every slot as it was.
                switch (Level)
                {
                    case (int)CDefinitions.LEVEL_TUTORIAL_01:
                        texDisplayBox[(int)CDefinitions.LEVEL_TUTORIAL_01] = cStaticVars.content.Load<Texture2D>("Texture/Ventana_Tutorial_01_EN");
                        break;
                    case (int)CDefinitions.LEVEL_TUTORIAL_02:
                        texDisplayBox[(int)CDefinitions.LEVEL_TUTORIAL_02] = cStaticVars.content.Load<Texture2D>("Texture/Ventana_Tutorial_02_EN");
                        break;
                    case (int)CDefinitions.LEVEL_TUTORIAL_03:
                        texDisplayBox[(int)CDefinitions.LEVEL_TUTORIAL_03] = cStaticVars.content.Load<Texture2D>("Texture/Ventana_Tutorial_03_EN");
                        break;
                    case (int)CDefinitions.LEVEL_TUTORIAL_04:
                        texDisplayBox[(int)CDefinitions.LEVEL_TUTORIAL_04] = cStaticVars.content.Load<Texture2D>("Texture/Ventana_Tutorial_04_EN");
                        break;
                    case (int)CDefinitions.LEVEL_TUTORIAL_05:
                        texDisplayBox[(int)CDefinitions.LEVEL_TUTORIAL_05] = cStaticVars.content.Load<Texture2D>("Texture/Ventana_Tutorial_05_EN");
                        break;
                    case (int)CDefinitions.LEVEL_TUTORIAL_06:
                        texDisplayBox[(int)CDefinitions.LEVEL_TUTORIAL_06] = cStaticVars.content.Load<Texture2D>("Texture/Ventana_Tutorial_06_EN");
                        break;
                    case (int)CDefinitions.LEVEL_TUTORIAL_07:
                        texDisplayBox[(int)CDefinitions.LEVEL_TUTORIAL_07] = cStaticVars.content.Load<Texture2D>("Texture/Ventana_Tutorial_07_EN");
                        break;
                    case (int)CDefinitions.LEVEL_TUTORIAL_08:
                        texDisplayBox[(int)CDefinitions.LEVEL_TUTORIAL_08] = cStaticVars.content.Load<Texture2D>("Texture/Ventana_Tutorial_08_EN");
                        break;
                    case (int)CDefinitions.LEVEL_TUTORIAL_09:
                        texDisplayBox[(int)CDefinitions.LEVEL_TUTORIAL_09] = cStaticVars.content.Load<Texture2D>("Texture/Ventana_Tutorial_09_EN");
                        break;
                }
            }
            else if (cStaticVars.staLanguage == cStaticVars.ST_LANG_ES)
            {
                buttonAccept.Init(0f, 0f, "PlayMG_ES", "PlayMG_ES_Selected", 2);

                switch (Level)
                {
                    case (int)CDefinitions.LEVEL_TUTORIAL_01:
                        texDisplayBox[(int)CDefinitions.LEVEL_TUTORIAL_01] = cStaticVars.content.Load<Texture2D>("Texture/Ventana_Tutorial_01_ES");
                        break;
                    case (int)CDefinitions.LEVEL_TUTORIAL_02:
                        texDisplayBox[(int)CDefinitions.LEVEL_TUTORIAL_02] = cStaticVars.content.Load<Texture2D>("Texture/Ventana_Tutorial_02_ES");
                        break;
                    case (int)CDefinitions.LEVEL_TUTORIAL_03:
                        texDisplayBox[(int)CDefinitions.LEVEL_TUTORIAL_03] = cStaticVars.content.Load<Texture2D>("Texture/Ventana_Tutorial_03_ES");
                        break;
                    case (int)CDefinitions.LEVEL_TUTORIAL_04:
                        texDisplayBox[(int)CDefinitions.LEVEL_TUTORIAL_04] = cStaticVars.content.Load<Texture2D>("Texture/Ventana_Tutorial_04_ES");
                        break;
                    case (int)CDefinitions.LEVEL_TUTORIAL_05:
                        texDisplayBox[(int)CDefinitions.LEVEL_TUTORIAL_05] = cStaticVars.content.Load<Texture2D>("Texture/Ventana_Tutorial_05_ES");
                        break;
                    case (int)CDefinitions.LEVEL_TUTORIAL_06:
                        texDisplayBox[(int)CDefinitions.LEVEL_TUTORIAL_06] = cStaticVars.content.Load<Texture2D>("Texture/Ventana_Tutorial_06_ES");
                        break;
                    case (int)CDefinitions.LEVEL_TUTORIAL_07:
                        texDisplayBox[(int)CDefinitions.LEVEL_TUTORIAL_07] = cStaticVars.content.Load<Texture2D>("Texture/Ventana_Tutorial_07_ES");
                        break;
                    case (int)CDefinitions.LEVEL_TUTORIAL_08:
                        texDisplayBox[(int)CDefinitions.LEVEL_TUTORIAL_08] = cStaticVars.content.Load<Texture2D>("Texture/Ventana_Tutorial_08_ES");
                        break;
                    case (int)CDefinitions.LEVEL_TUTORIAL_09:
                        texDisplayBox[(int)CDefinitions.LEVEL_TUTORIAL_09] = cStaticVars.content.Load<Texture2D>("Texture/Ventana_Tutorial_09_ES");
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true while the window stays open. When the window is hidden, it returns false at
        /// once without reading input.
        /// </summary>
        public bool Update(cControlPad controls, float scale)
        {
            if (!displayLevel) { return false; }

            // When A_firstPressed is true, the window is hidden and this same call returns false,
            // so the caller sees the window as closed on the frame it is dismissed.
            if (controls.A_firstPressed())
            {
                displayLevel = false;
                
            }

            return displayLevel;
        }

        /// <summary>
        /// Fills the layout fields from the constant tables. A level outside the tutorial set keeps
        /// the previous Y values, and a language other than English or Spanish keeps the previous
        /// button X.
        /// </summary>
        public void SetWindowPos( int level )
        {
            posWindowX = WINDOW_POSX;
            if (cStaticVars.staLanguage == cStaticVars.ST_LANG_EN)
            {
                posButtonX = BUTTON_PLAY_EN_POSX;
            }
            else if(cStaticVars.staLanguage == cStaticVars.ST_LANG_ES)
            {
                posButtonX = BUTTON_PLAY_ES_POSX;
            }
            switch( level )
            {
                case (int)CDefinitions.LEVEL_TUTORIAL_01:
                    posButtonY = BUTTON_PLAY_01_POSY;
                    posWindowY = WINDOW_01_POSY;
                    break;
                case (int)CDefinitions.LEVEL_TUTORIAL_02:
                    posButtonY = BUTTON_PLAY_02_POSY;
                    posWindowY = WINDOW_02_POSY;
                    break;
                case (int)CDefinitions.LEVEL_TUTORIAL_03:
                    posButtonY = BUTTON_PLAY_03_POSY;
                    posWindowY = WINDOW_03_POSY;
                    break;
                case (int)CDefinitions.LEVEL_TUTORIAL_04:
                    posButtonY = BUTTON_PLAY_04_POSY;
                    posWindowY = WINDOW_04_POSY;
                    break;
                case (int)CDefinitions.LEVEL_TUTORIAL_05:
                    posButtonY = BUTTON_PLAY_05_POSY;
                    posWindowY = WINDOW_05_POSY;
                    break;
                case (int)CDefinitions.LEVEL_TUTORIAL_06:
                    posButtonY = BUTTON_PLAY_06_POSY;
                    posWindowY = WINDOW_06_POSY;
                    break;
                case (int)CDefinitions.LEVEL_TUTORIAL_07:
                    posButtonY = BUTTON_PLAY_07_POSY;
                    posWindowY = WINDOW_07_POSY;
                    break;
                case (int)CDefinitions.LEVEL_TUTORIAL_08:
                    posButtonY = BUTTON_PLAY_08_POSY;
                    posWindowY = WINDOW_08_POSY;
                    break;
                case (int)CDefinitions.LEVEL_TUTORIAL_09:
                    posButtonY = BUTTON_PLAY_09_POSY;
                    posWindowY = WINDOW_09_POSY;
                    break;
            }
        }

        public void Render(int scn, int level)
        {
            // Both conditions are needed, because the flag alone would draw the overlay in
            // whatever scene the caller is rendering.
            if (displayLevel && scn == (int)CDefinitions.SCENE_HUD)
            {
                // Scale for the dark backdrop and the frame, which are both drawn from the
                // top-left corner of the screen.
                vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / CHGP_SCREEN_HEIGHT;
                vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / CHGP_SCREEN_HEIGHT;

                //Draw Black background
                cStaticVars.spriteBatch.Draw(texGrey, Vector2.Zero, null, Color.White,
                           0f, Vector2.Zero, vScale, SpriteEffects.None, 0f);

                //Draw frame
                cStaticVars.spriteBatch.Draw(texFrame, Vector2.Zero, null, Color.White,
                           0f, Vector2.Zero, vScale, SpriteEffects.None, 0f);

                // The window image uses each axis's own reference size, so a 1280x720 back buffer
                // gives a scale of (1.0, 0.703125).
                vScale.X = cStaticVars.graphics.PreferredBackBufferWidth  / CHGP_SCREEN_WIDTH;
                vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / CHGP_SCREEN_HEIGHT;

                // Called on every frame so the layout follows the level passed in and the current
                // language.
                SetWindowPos( level );

                // The window X in reference units is scaled by the horizontal factor, e.g. 116
                // stays 116 at a width of 1280 and becomes 58 at a width of 640.
                vTranslate.X = posWindowX * (cStaticVars.graphics.PreferredBackBufferWidth / CHGP_SCREEN_WIDTH);

                // yRes is the window height in reference units that is subtracted below: 512 for
                // levels 1, 3, 7 and 9, and 256 for all other levels.
                float yRes = 256f;
                switch (level)
                {
                    case (int)CDefinitions.LEVEL_TUTORIAL_01:
                    case (int)CDefinitions.LEVEL_TUTORIAL_03:
                    case (int)CDefinitions.LEVEL_TUTORIAL_07:
                    case (int)CDefinitions.LEVEL_TUTORIAL_09:
                        yRes = 512f;
                        break;
                }

                // Converts the bottom-based reference Y into a top-left screen Y. Level 1 gives
                // 1024 - 215 - 512 = 297, which becomes 222.75 on a 768-high back buffer, and
                // level 2 gives 1024 - 273 - 256 = 495.
                vTranslate.Y = (CHGP_SCREEN_HEIGHT - posWindowY - yRes) * (cStaticVars.graphics.PreferredBackBufferHeight / CHGP_SCREEN_HEIGHT);

                //Draw ScreenMessage
                cStaticVars.spriteBatch.Draw(texDisplayBox[level], vTranslate, null, Color.White,
                    0f, Vector2.Zero, vScale, SpriteEffects.None, 0f);

                // The button position is assigned in reference units, as SetWindowPos chose it,
                // and is not multiplied by vScale here.
                buttonAccept.posX = posButtonX;
                buttonAccept.posY = posButtonY;
                buttonAccept.Render();
            }
        }

    }
}
