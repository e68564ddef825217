/*
 * Drives a bare cControlPad with hand-built GamePadStates and no game running, to pin its edge
 * rules: a press or release counts on one update only, only the D-pad gives directions, a
 * disconnect fires on the update it happens, and vibration obeys the saved Rumble option and its
 * 25 ms countdown. Each update shifts the current state into the previous one, so most tests run a
 * first update to set the previous state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace PlanetDelta.Tests
{
    /// <summary>
    /// The pad rules every screen rests on, fed real GamePadStates.
    /// </summary>
    [Collection(GameCollection.Name)]
    public class ControlPadTests
    {
        /// <summary>
        /// Thumbsticks at zero and triggers at 0; the disconnect test relies on a state made this
        /// way counting as connected, unlike GamePadState.Default.
        /// </summary>
        static GamePadState Held(params Buttons[] buttons)
        {
            return new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, buttons);
        }

        [Fact]
        public void APressIsSeenOnceAndItsReleaseOnce()
        {
            cControlPad pad = new cControlPad();
            pad.update(Held());
            pad.update(Held(Buttons.A));
            Assert.True(pad.A_firstPressed());
            Assert.False(pad.A_released());

            pad.update(Held(Buttons.A));
            Assert.False(pad.A_firstPressed());
            Assert.False(pad.A_released());

            pad.update(Held());
            Assert.True(pad.A_released());
            pad.update(Held());
            Assert.False(pad.A_released());
        }

        [Fact]
        public void DirectionsAreTheDPadAndStartCountsWhileHeld()
        {
            cControlPad pad = new cControlPad();
            pad.update(Held(Buttons.DPadLeft, Buttons.Start));
            Assert.True(pad.Left_firstPressed());
            Assert.False(pad.Right_firstPressed());
            // A fresh pad's previous state holds no buttons, so buttons held on its first update
            // count as first presses.
            Assert.True(pad.Start_firstPressed());

            pad.update(Held(Buttons.LeftThumbstickRight, Buttons.Start));
            // LeftThumbstickRight is down, but only DPadRight counts as Right.
            Assert.False(pad.Right_firstPressed());
            Assert.False(pad.Start_firstPressed());
            Assert.True(pad.Start_pressed());
        }

        [Fact]
        public void DisconnectedFiresOnlyWhenThePadGoesAway()
        {
            cControlPad pad = new cControlPad();
            pad.update(Held());
            Assert.False(pad.disconnected());

            pad.update(GamePadState.Default);
            Assert.True(pad.disconnected());
            pad.update(GamePadState.Default);
            Assert.False(pad.disconnected());
        }

        [Fact]
        public void ACopiedStateDoesNotFireAgain()
        {
            // cMenu copies the chosen pad's state into pad 1 when a player takes a pad.
            cControlPad pad = new cControlPad();
            pad.update(Held());
            pad.currentState = Held(Buttons.A);
            pad.update(Held(Buttons.A));
            Assert.False(pad.A_firstPressed());
        }

        [Fact]
        public void VibrationRunsOnlyWhileTheRumbleOptionIsYes()
        {
            // saveData is a static shared with the game tests, so its Rumble value is put back in
            // finally.
            int rumble = PlanetDelta.saveData.rumble;
            try
            {
                cControlPad pad = new cControlPad();
                // 1 is No: both rumble overloads return before touching the timer or the flag.
                PlanetDelta.saveData.rumble = 1;
                pad.rumble(500, 0.2f, 0.2f);
                pad.rumble(0.2f, 0.2f);
                Assert.Equal(0, pad.rumbleTime);
                Assert.False(pad.rumbleContinuous);

                PlanetDelta.saveData.rumble = 0;
                pad.rumble(50, 0.2f, 0.2f);
                Assert.Equal(50, pad.rumbleTime);
                pad.update(Held());
                // Two updates at 25 ms take 50 to 25, then to 0, which stops the vibration.
                pad.update(Held());
                Assert.Equal(0, pad.rumbleTime);

                // The launcher's vibration runs until it is reset, and a pause stops any at once.
                pad.rumble(0.1f, 0.1f);
                pad.update(Held());
                // rumbleTime is 0 here, so the update counts nothing down and the continuous
                // vibration keeps running.
                Assert.True(pad.rumbleContinuous);
                pad.resetRumbling();
                Assert.False(pad.rumbleContinuous);
                pad.rumbleCombo(300, 0.6f, 0.4f);
                pad.stopRumbling();
                Assert.Equal(0, pad.rumbleTime);
            }
            finally
            {
                PlanetDelta.saveData.rumble = rumble;
            }
        }
    }
}
