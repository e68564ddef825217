/*
 * Shows a language-specific thank-you screen until a timer runs out or A or Start is newly
 * pressed, then returns the next state code. Init loads the background (English for ST_LANG_EN,
 * Spanish otherwise) and clears comeFromExit, so SetComeFromExit must be called after Init. That
 * flag decides whether Update exits with CB_FROM_EXIT_TO_EXIT or CB_STATE_MENU. Render stretches
 * the texture from a 1280x1024 design size to the back buffer.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace PlanetDelta
{
    class cBye
    {
        public const float CB_SCREEN_WIDTH = 1280.0f;
        public const float CB_SCREEN_HEIGHT = 1024.0f;
        public const float CB_TIMER_SCREEN = 200.0f;

        public const Int32 CB_STATE_GOODBYE = 5;
        public const Int32 CB_STATE_MENU = 1;
        public const Int32 CB_FROM_EXIT_TO_EXIT = 10;

        private Texture2D texBackground;

        private Vector2 vScale;
        public Int32 timer;
        private bool comeFromExit;

        public bool GetComeFromExit()
        {
            return comeFromExit;
        }

        public void SetComeFromExit(bool fromExit)
        {
            comeFromExit = fromExit;
        }

        public void InitTimer()
        {
            timer = 0;
        }

        public bool Init()
        {
            timer = 0;
            if (cStaticVars.staLanguage == cStaticVars.ST_LANG_EN)
            {
                texBackground = cStaticVars.content.Load<Texture2D>("Texture/ThanksForPlaying_EN");
            }
            else
            {
                texBackground = cStaticVars.content.Load<Texture2D>("Texture/ThanksForPlaying_ES");
            }
            comeFromExit = false;
            return true;
        }

        public Int32 Update(cControlPad controls)
        {
            timer++;
            // Starting from 0, the 201st call passes the 200 limit. The timer is reset on exit, so
            // the next showing starts fresh.
            if (timer > CB_TIMER_SCREEN || controls.A_firstPressed() || controls.Start_firstPressed() )
            {
                timer = 0;
                if (comeFromExit == true)
                {
                    return CB_FROM_EXIT_TO_EXIT;
                }
                return CB_STATE_MENU;
            }

            return CB_STATE_GOODBYE;
        }

        public void Render()
        {
            // For example, a 1920x1080 back buffer gives scales of 1.5 and about 1.055, which
            // fills the screen from the top-left corner.
            vScale.X = cStaticVars.graphics.PreferredBackBufferWidth / (float)CB_SCREEN_WIDTH;
            vScale.Y = cStaticVars.graphics.PreferredBackBufferHeight / (float)CB_SCREEN_HEIGHT;
            cStaticVars.spriteBatch.Draw(texBackground, Vector2.Zero, null, Color.White, 0.0f, Vector2.Zero, vScale, SpriteEffects.None, 0);
        }
    }
}
