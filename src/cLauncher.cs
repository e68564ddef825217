/*
 * Drives the shot launcher: a power value that swings between empty and full while A is held, a
 * release that is reported once, and an automatic countdown that fires the shot if the player
 * waits too long. Update turns pad input, the balls manager's state and the alien's press and
 * release into mState changes. RenderPulsador moves the button sprite and also raises or drains
 * Power, so power only changes on drawn frames while the escape menu is closed. Callers read the
 * shot through State and GetPower, and OnQuite tells when the launcher is at rest.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;

namespace PlanetDelta
{
    class cLauncher
    {
        /// <summary>
        /// The cycle runs CLEAR2 (empty), then PULSE_ANIM, then PULSE while charging, then RELEASE
        /// on let-go or auto-shot, then RELEASE_READED once State has reported it, then CLEAR while
        /// Power drains, and back to CLEAR2.
        /// </summary>
        public const int LAUNCHER_STATE_PULSE_ANIM = 0;
        public const int LAUNCHER_STATE_PULSE = 1;
        public const int LAUNCHER_STATE_RELEASE = 2;
        public const int LAUNCHER_STATE_RELEASE_READED = 3;
        public const int LAUNCHER_STATE_CLEAR = 4;
        public const int LAUNCHER_STATE_CLEAR2 = 5;

        /// <summary>
        /// The button sprite slides right by 0.0005 per drawn frame up to about 0.005, roughly ten
        /// frames, and slides back when not charging.
        /// </summary>
        public const float LAUNCHER_LIMIT_BUTTON = 0.005f;
        public const float LAUNCHER_VELOCITY_BUTTON = 0.0005f;
        /// <summary>
        /// Power gained per drawn frame; starting from 0, it reaches the 12.5 turnaround after 50
        /// frames.
        /// </summary>
        public const float LAUNCHER_VELOCITY_BAR = 0.25f;

        public const float LAUNCHER_POS_X = 0.28203124f;
        public const float LAUNCHER_POS_Y = 0.18359375f;
        public const float LAUNCHER_SIZE_X = 0.025f;
        public const float LAUNCHER_SIZE_Y = 0.03125f;

        public const float ENERGY_BAR_POS_X = 0.33671874f;
        public const float ENERGY_BAR_POS_Y = 0.16894531f;
        public const float ENERGY_BAR_SIZE_X = 0.0125f;
        public const float ENERGY_BAR_SIZE_Y = 0.125f;

        public const float ENERGY_BAR_POS_X_2 = 0.3375f;
        public const float ENERGY_BAR_POS_Y_2 = 0.16601562f;
        public const float ENERGY_BAR_SIZE_X_2 = 0.0109375f;
        public const float ENERGY_BAR_SIZE_Y_2 = 0.12890625f;

        /// <summary>
        /// Used as the auto counter's delay and as the starting count for retrasoBig and
        /// retrasoDecr.
        /// </summary>
        public const int DELAYAUTOSHOOT = 40;

        private int mState;
        private float Pos_Pulsador;
        /// <summary>
        /// Internally Power runs from -1 to 12.5; GetPower and the bar clamp it to 0..11, so the
        /// bar shows full or empty for a few frames at each end.
        /// </summary>
        private float Power;
        private float incrPower;
        private ADImage Pulsador;
        private ADImage Energia;
        private ADImage Energia2;

        private ADImage mAutoCounter;
        private ADImage mBigAutoCounter;

        /// <summary>
        /// retrasoBig counts from 40 down to -1 in each cycle of the idle countdown; mBigShow is
        /// how many such cycles pass before the large counter and the alarm appear.
        /// </summary>
        private int retrasoBig;
        private int mBigShow;

        /// <summary>
        /// Frames to wait after a release is read before draining starts. It is set to 1 after the
        /// first wait, so later shots wait a single frame until the next Init.
        /// </summary>
        private int retrasoDecr;

        /// <summary>
        /// True from an A press until A is released, so holding A starts a new charge as soon as
        /// the bar is empty and the balls are idle, not only on the press frame.
        /// </summary>
        private bool launching = false;

        public cLauncher()
        {
            Pulsador = new ADImage();
            Energia = new ADImage();
            Energia2 = new ADImage();
            
            mAutoCounter = new ADImage();
            mBigAutoCounter = new ADImage();
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Loads the sprites and resets to CLEAR2 with an empty bar. It reads saveData.difficulty,
        /// so the countdown range follows whatever setting is loaded at that moment.
        /// </summary>
        public bool Init()
        {
            Energia.AddImage("Texture/Barra_Energia", false, false);
            Energia2.AddImage("Texture/Barra_Energia2", false, false);
            Pulsador.AddImage("Texture/Boton_Impulsor", false, false);

            Energia.SetRelativePos(ENERGY_BAR_POS_X, ENERGY_BAR_POS_Y);
            Energia2.SetRelativePos(ENERGY_BAR_POS_X_2, ENERGY_BAR_POS_Y_2);

            // The scale is the back-buffer size over 1280x1024, the same ratio as cStaticVars.Dif.
            Energia.SetScale((float)cStaticVars.graphics.PreferredBackBufferWidth / 1280.0f, (float)cStaticVars.graphics.PreferredBackBufferHeight / 1024.0f);
            Energia2.SetScale((float)cStaticVars.graphics.PreferredBackBufferWidth / 1280.0f, (float)cStaticVars.graphics.PreferredBackBufferHeight / 1024.0f);
            Pulsador.SetScale((float)cStaticVars.graphics.PreferredBackBufferWidth / 1280.0f, (float)cStaticVars.graphics.PreferredBackBufferHeight / 1024.0f);

            mAutoCounter.AddImage("Texture/Numeros_Vidas_Bolas", false, false);
            mAutoCounter.CreateAnim(32.0f, 32.0f);
            mAutoCounter.SetDelay(DELAYAUTOSHOOT);
            mAutoCounter.SetFirstFrame(4, 1);

            // Easy and medium count a longer range and wait 5 cycles before the large warning;
            // hard counts a shorter range and warns at once.
            switch (PlanetDelta.saveData.difficulty)
            {
                case (int)cSaveGameManager.EDifficulty.eFacil:
                case (int)cSaveGameManager.EDifficulty.eMedio:
                    mAutoCounter.SetLastFrame(1, 4);
                    mBigShow = 5;
                    break;
                case (int)cSaveGameManager.EDifficulty.eDificil:
                    mAutoCounter.SetLastFrame(4, 2);
                    mBigShow = 0;
                    break;
            }

            mAutoCounter.SetRelativePos(0.329f, 0.3085f);
            mAutoCounter.SetDirection(false);
            mAutoCounter.AnimReset();
            mAutoCounter.SetLoop(false);

            mBigAutoCounter.AddImage("Texture/Bolas", false, false);
            mBigAutoCounter.CreateAnim(64.0f, 64.0f);
            mBigAutoCounter.SetDelay(0);
            mBigAutoCounter.SetFirstFrame(9, 4);
            mBigAutoCounter.SetLastFrame(13, 4);
            mBigAutoCounter.SetRelativePos(0.183f, 0.33f);
            mBigAutoCounter.SetDirection(false);
            mBigAutoCounter.AnimReset();
            mBigAutoCounter.SetLoop(false);
            mBigAutoCounter.SetVisible(false);

            mAutoCounter.SetScale((float)cStaticVars.graphics.PreferredBackBufferWidth / 1280.0f, (float)cStaticVars.graphics.PreferredBackBufferHeight / 1024.0f);
            mBigAutoCounter.SetScale((float)cStaticVars.graphics.PreferredBackBufferWidth / 1280.0f, (float)cStaticVars.graphics.PreferredBackBufferHeight / 1024.0f);

            retrasoBig = DELAYAUTOSHOOT;
            Power = 0;
            incrPower = LAUNCHER_VELOCITY_BAR;
            mState = LAUNCHER_STATE_CLEAR2;

            Pos_Pulsador = 0;

            retrasoDecr = DELAYAUTOSHOOT;

            return true;
        }

        /// <summary>
        /// True when Power is at or below 0 and the balls manager is idle, meaning no charge or
        /// drain is in progress.
        /// </summary>
        public bool OnQuite(cBallsManager BManager)
        {
            if (Power <= 0 && BManager.GetState() == cBallsManager.STATE_IDLE)
                return true;

            return false;
        }

        public void Update(cControlPad controls, cBallsManager BManager, cAlien Alien)
        {
            if (controls.A_firstPressed())
            {
                launching = true;
            }
            else if (controls.A_released())
            {
                launching = false;
            }

            // A new charge begins only from an empty bar with idle balls. PULSE_ANIM waits until
            // Alien.Press returns true, and only then does Power start rising in RenderPulsador.
            if (launching && Power <= 0 && BManager.GetState() == cBallsManager.STATE_IDLE)
            {
                mState = LAUNCHER_STATE_PULSE_ANIM;
                if (Alien.Press())
                    mState = LAUNCHER_STATE_PULSE;
            }
            else if (mState == LAUNCHER_STATE_PULSE_ANIM)
            {
                if (Alien.Press())
                    mState = LAUNCHER_STATE_PULSE;
            }
            else if (controls.A_released() && mState == LAUNCHER_STATE_PULSE
                && mState == LAUNCHER_STATE_PULSE)
            {
                // Letting go while charging fires the shot: the big warning is hidden, medium
                // difficulty restarts its five-cycle grace, and the countdown cycle and rumble are
                // reset.
                mState = LAUNCHER_STATE_RELEASE;
                Alien.Release();

                mBigAutoCounter.SetVisible(false);
                if (PlanetDelta.saveData.difficulty == (int)cSaveGameManager.EDifficulty.eMedio)
                    mBigShow = 5;
                retrasoBig = DELAYAUTOSHOOT;
                PlanetDelta.buttonStates1.resetRumbling();
            }

            // After State has reported the release, this waits retrasoDecr frames, then moves to
            // CLEAR so RenderPulsador drains Power, and rewinds both counters for the next
            // countdown.
            if (mState == LAUNCHER_STATE_RELEASE_READED)
            {
                if (retrasoDecr == 0)
                {
                    mState = LAUNCHER_STATE_CLEAR;
                    retrasoDecr = 1;
                    mAutoCounter.AnimReset();
                    mBigAutoCounter.AnimReset();
                    Alien.Release();
                }
                else
                    retrasoDecr--;
            }
            else if (BManager.GetState() == cBallsManager.STATE_IDLE)
            {
                // The auto-shot countdown runs only when difficulty is above 0 and the balls are
                // idle.
                if (PlanetDelta.saveData.difficulty > 0)
                {
                    mAutoCounter.Update();

                    if (mAutoCounter.GetEnd())
                    {
                        // In CLEAR2 the bar is empty, so the auto-shot gets a random power below
                        // 10.9. In any other state the current Power is kept, so a half-charged
                        // bar fires as it stands.
                        if (mState == LAUNCHER_STATE_CLEAR2)
                        {
                            Power = cCalc.randomScalar(0, 10.9f);
                        }

                        if (PlanetDelta.saveData.difficulty == (int)cSaveGameManager.EDifficulty.eMedio)
                            mBigShow = 5;
                        retrasoBig = DELAYAUTOSHOOT;
                        PlanetDelta.buttonStates1.rumble(300, 0.35f, 0.55f);
                        mBigAutoCounter.SetVisible(false);

                        mState = LAUNCHER_STATE_RELEASE;
                    }
                    else
                    {
                        // Each frame that does not end the counter steps retrasoBig. At 7, the big
                        // counter and alarm appear once the grace cycles are used up; at -1, the
                        // big counter hides and advances a frame, or one grace cycle is spent.
                        // Then a new 41-frame cycle starts.
                        retrasoBig--;

                        if (retrasoBig == 7)
                        {
                            if (mBigShow == 0)
                            {
                                BManager.alarm();
                                mBigAutoCounter.SetVisible(true);
                            }
                        }
                        else if (retrasoBig == -1)
                        {
                            if (mBigShow == 0)
                            {
                                mBigAutoCounter.SetVisible(false);
                                mBigAutoCounter.Update();
                            }
                            else
                                mBigShow--;

                            retrasoBig = DELAYAUTOSHOOT;
                        }
                    }
                }
            }
            else if (BManager.GetState() == cBallsManager.STATE_LEVEL_COMPLETED ||
                BManager.GetState() == cBallsManager.STATE_GAME_OVER)
            {
                // On level end or game over the counters fade out instead of counting.
                mAutoCounter.DecAlpha();
                mBigAutoCounter.DecAlpha();
            }
        }

        public void Render()
        {
            RenderPulsador();
            RenderEnergy();
        }

        void RenderPulsador()
        {
            // Power logic lives in rendering and pauses while the escape menu is open.
            if (!cEscapeMenu.GetActiveEsc())
            {
                if (mState == LAUNCHER_STATE_PULSE)
                {
                    if (Pos_Pulsador < LAUNCHER_LIMIT_BUTTON)
                        Pos_Pulsador = Pos_Pulsador + LAUNCHER_VELOCITY_BUTTON;

                    // Bounces Power: past 12.5 it starts falling from 11 in 0.25 steps, and at -1
                    // or below it starts rising from 0. For example, 12.5 becomes 11 and then
                    // 10.75 in the same frame.
                    if (Power >= 12.5f)
                    {
                        incrPower = -1.0f / 4.0f;
                        Power = 11;
                    }
                    else if (Power <= -1)
                    {
                        incrPower = LAUNCHER_VELOCITY_BAR;
                        Power = 0;
                    }

                    Power = Power + incrPower;

                    // Rumble grows with Power: 0 gives 0.04 and about 0.118, while 11 gives 0.128
                    // and about 0.247.
                    if (Power >= 0)
                        PlanetDelta.buttonStates1.rumble((Power + 5.0f) / 125.0f, (Power + 10.0f) / 85.0f);
                }
                else if (Pos_Pulsador > 0)
                    Pos_Pulsador = Pos_Pulsador - LAUNCHER_VELOCITY_BUTTON;
                else if (mState == LAUNCHER_STATE_CLEAR)
                {
                    // Draining starts only once the button has slid back. Power drops by 1 per
                    // frame and snaps to 0 below that, for example 2.5, 1.5, 0.5, -0.5, 0, and
                    // then the state becomes CLEAR2.
                    if (Power > 0)
                        Power = Power - 1;
                    else
                        Power = 0;

                    if (Power == 0)
                        mState = LAUNCHER_STATE_CLEAR2;
                }
            }

            Pulsador.SetRelativePos(LAUNCHER_POS_X + Pos_Pulsador, LAUNCHER_POS_Y);
            Pulsador.Render();
        }

        void RenderEnergy()
        {
            // The fill is hidden while the launcher is at rest.
            if (mState != LAUNCHER_STATE_CLEAR2)
            {
                // The fill fraction is Power over 11, clamped, and the bar is shifted up by the
                // unfilled part: Power 5.5 gives 0.5 and a Y of 0.16894531 - 0.0625 = 0.10644531.
                float div = Power / 11.0f;
                if (div > 1.0f)
                    div = 1.0f;
                else if (div < 0)
                    div = 0;

                Energia.SetTextureCoef(1.0f, div);
                Energia.SetRelativePos(ENERGY_BAR_POS_X, ENERGY_BAR_POS_Y + (ENERGY_BAR_SIZE_Y * div) - ENERGY_BAR_SIZE_Y);
                Energia.Render();
            }

            mAutoCounter.Render();
            mBigAutoCounter.Render();

            // Energia2 is drawn last, over the fill and the counters.
            Energia2.Render();
        }

        /// <summary>
        /// Reporting RELEASE moves the state to RELEASE_READED, so only the first call after a
        /// release sees it, and Update's drain delay starts on the next frame.
        /// </summary>
        public int State()
        {
            if (mState == LAUNCHER_STATE_RELEASE)
            {
                mState = LAUNCHER_STATE_RELEASE_READED;
                return LAUNCHER_STATE_RELEASE;
            }
            return mState;
        }        

        /// <summary>
        /// Power clamped to 0..11, the range the bar shows.
        /// </summary>
        public float GetPower()
        {
            if (Power > 11)
                return 11.0f;
            if (Power < 0)
                return 0.0f;
            return Power;
        }
    }
}
