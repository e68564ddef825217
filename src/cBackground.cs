/*
 * Picks and draws the backdrop of a play scene and a frame strip across the bottom of the screen.
 * Init chooses both textures through cStaticVars.content from the scenario number and the level.
 * Render stretches the backdrop over the whole back buffer, and RenderScope places the frame near
 * the bottom. Init has to run before either draw call so both textures are set. Both draws go
 * through the shared cStaticVars.spriteBatch, which must be between Begin and End as SpriteBatch
 * requires.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace PlanetDelta
{
    class cBackground
    {

        private Texture2D texBackground;      // Textura del fondo
        private Texture2D texScope;      // Textura del marco inferior

        /// <summary>
        /// Rebuilt on every draw call from the current back buffer size, so a change of resolution
        /// shows on the next frame without calling Init again.
        /// </summary>
        private Vector2 vScale;
        private Vector2 vTranslate;

        public void Dispose()
        {

        }

         /// <summary>
         /// Scn 1, 2 and 3 have their own cases, and every other value, 0 included, falls to the
         /// default case. Within each scenario the level picks one of three backdrops: 0–1 loads
         /// 01, 2–5 loads 02, and anything else loads 03. For example, level 4 loads 02, while
         /// level 6 or -1 loads 03. Whenever it returns, it returns true.
         /// </summary>
         public bool Init(int level, int Scn)
        {

            switch (Scn) //comprobamos que escenario es
            {
                default:    //meteorito, y por seguridad cualquier otro escenario
                    texScope = cStaticVars.content.Load<Texture2D>("Texture/Panoramico_Meteorito");
                    switch (level) //cargamos el nivel segun la parte que estemos
                    {
                        case 0:
                        case 1:
                            texBackground = cStaticVars.content.Load<Texture2D>("Texture/MeteorBackground01");
                            break;
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                            texBackground = cStaticVars.content.Load<Texture2D>("Texture/MeteorBackground02");
                            break;
                        default:
                            texBackground = cStaticVars.content.Load<Texture2D>("Texture/MeteorBackground03");
                            break;
                    }

                    break;

                case 1:    //corteza

                    texScope = cStaticVars.content.Load<Texture2D>("Texture/Panoramico_Corteza");
                    if (level >= 0 && level <= 1) //cargamos el nivel segun la parte que estemos
                    {
                        texBackground = cStaticVars.content.Load<Texture2D>("Texture/CrustBackground01");
                    }
                    else if (level >= 2 && level <= 5)
                    {
                        texBackground = cStaticVars.content.Load<Texture2D>("Texture/CrustBackground02");
                    }
                    else
                    {
                        texBackground = cStaticVars.content.Load<Texture2D>("Texture/CrustBackground03");
                    }

                    break;

                case 2:    //manto

                    texScope = cStaticVars.content.Load<Texture2D>("Texture/Panoramico_Manto");
                    if (level >= 0 && level <= 1) //cargamos el nivel segun la parte que estemos
                    {
                        texBackground = cStaticVars.content.Load<Texture2D>("Texture/MantoBackground01");
                    }
                    else if (level >= 2 && level <= 5)
                    {
                        texBackground = cStaticVars.content.Load<Texture2D>("Texture/MantoBackground02");
                    }
                    else
                    {
                        texBackground = cStaticVars.content.Load<Texture2D>("Texture/MantoBackground03");
                    }

                    break;

                case 3:    //nucleo
                    texScope = cStaticVars.content.Load<Texture2D>("Texture/Panoramico_Nucleo");
                    if (level >= 0 && level <= 1) //cargamos el nivel segun la parte que estemos
                    {
                        texBackground = cStaticVars.content.Load<Texture2D>("Texture/CoreBackground01");
                    }
                    else if (level >= 2 && level <= 5)
                    {
                        texBackground = cStaticVars.content.Load<Texture2D>("Texture/CoreBackground02");
                    }
                    else
                    {
                        texBackground = cStaticVars.content.Load<Texture2D>("Texture/CoreBackground03");
                    }

                    break;
            }

            return true;
        }
        // imagen de fondo
        public void Render()
        {

            //imagen a pantalla completa
            vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / 1024f;
            vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / 1024f;

            // The destination is the full preferred back buffer, so the texture is stretched to
            // fill it whatever its own size or aspect ratio.
            cStaticVars.spriteBatch.Draw(texBackground, new Rectangle(0, 0, cStaticVars.graphics.PreferredBackBufferWidth, cStaticVars.graphics.PreferredBackBufferHeight), Color.White);

        }

        public void RenderScope()
        {
            // Scale is measured against a 1024x1024 reference: at 1280x1024 the frame is drawn at
            // (1.25, 1.0), and at 800x600 at (0.78125, 0.5859375).
            vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / 1024f;
            vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / 1024f;

            vTranslate.X = 0f;
            // The top edge sits at 896 of 1024 reference units, which leaves 128 units below it.
            // At a height of 600 this is 896 × 0.5859375 = 525, and a frame 128 texels tall then
            // ends at exactly 600.
            vTranslate.Y = 896f * (cStaticVars.graphics.PreferredBackBufferHeight / 1024f);

            // No rotation and a zero origin, so vTranslate is the frame's top-left corner on
            // screen.
            cStaticVars.spriteBatch.Draw(texScope, vTranslate, null, Color.White, 0f, Vector2.Zero, vScale, SpriteEffects.None, 0f);

        }

    }

}
