using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace PlanetDelta
{
    /// <summary>
    /// One pad's state, kept with the state of the previous update so a press is seen once, and the
    /// pad's vibration. Vibration only runs while the Rumble option is Yes (saveData.rumble 0).
    /// </summary>
    public class cControlPad
    {
        /// <summary>
        /// Milliseconds of one update at the game's fixed step of 25 ms.
        /// </summary>
        public const int CCP_UPDATE_MS = 25;

        /// <summary>
        /// The pad that vibrates and opens the store.
        /// </summary>
        public PlayerIndex index = PlayerIndex.One;

        public GamePadState currentState;
        public GamePadState previousState;

        /// <summary>
        /// Milliseconds left of a timed vibration; 0 when none runs.
        /// </summary>
        public int rumbleTime = 0;
        /// <summary>
        /// Set while a vibration runs until resetRumbling, as the launcher's while charging.
        /// </summary>
        public bool rumbleContinuous = false;

        #region Update

        /// <summary>
        /// Takes the new state and counts a timed vibration down by one update.
        /// </summary>
        public void update(GamePadState state)
        {
            previousState = currentState;
            currentState = state;

            if (rumbleTime > 0)
            {
                rumbleTime -= CCP_UPDATE_MS;
                if (rumbleTime <= 0 && !rumbleContinuous)
                    stopRumbling();
            }
        }

        #endregion

        #region Buttons

        private bool firstPressed(Buttons button)
        {
            return currentState.IsButtonDown(button) && !previousState.IsButtonDown(button);
        }

        public bool A_firstPressed() { return firstPressed(Buttons.A); }
        public bool B_firstPressed() { return firstPressed(Buttons.B); }
        public bool X_firstPressed() { return firstPressed(Buttons.X); }
        public bool Y_firstPressed() { return firstPressed(Buttons.Y); }
        public bool Start_firstPressed() { return firstPressed(Buttons.Start); }
        public bool Up_firstPressed() { return firstPressed(Buttons.DPadUp); }
        public bool Down_firstPressed() { return firstPressed(Buttons.DPadDown); }
        public bool Left_firstPressed() { return firstPressed(Buttons.DPadLeft); }
        public bool Right_firstPressed() { return firstPressed(Buttons.DPadRight); }

        public bool Start_pressed()
        {
            return currentState.IsButtonDown(Buttons.Start);
        }

        /// <summary>
        /// A was down on the previous update and is up now.
        /// </summary>
        public bool A_released()
        {
            return previousState.IsButtonDown(Buttons.A) && !currentState.IsButtonDown(Buttons.A);
        }

        /// <summary>
        /// True only on the update where the pad goes from connected to not connected.
        /// </summary>
        public bool disconnected()
        {
            return previousState.IsConnected && !currentState.IsConnected;
        }

        #endregion

        #region Rumble

        /// <summary>
        /// Vibrates for ms milliseconds.
        /// </summary>
        public void rumble(int ms, float low, float high)
        {
            if (PlanetDelta.saveData.rumble != 0)
                return;
            rumbleContinuous = false;
            rumbleTime = ms;
            GamePad.SetVibration(index, low, high);
        }

        /// <summary>
        /// Vibrates until resetRumbling.
        /// </summary>
        public void rumble(float low, float high)
        {
            if (PlanetDelta.saveData.rumble != 0)
                return;
            rumbleContinuous = true;
            GamePad.SetVibration(index, low, high);
        }

        /// <summary>
        /// A short pulse for a combo.
        /// </summary>
        public void rumbleCombo(int ms, float low, float high)
        {
            rumble(ms, low, high);
        }

        /// <summary>
        /// Ends the vibration that runs until resetRumbling.
        /// </summary>
        public void resetRumbling()
        {
            if (rumbleContinuous)
                stopRumbling();
        }

        /// <summary>
        /// Stops any vibration at once.
        /// </summary>
        public void stopRumbling()
        {
            rumbleContinuous = false;
            rumbleTime = 0;
            GamePad.SetVibration(index, 0.0f, 0.0f);
        }

        #endregion
    }
}
