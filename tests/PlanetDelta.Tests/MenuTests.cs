using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace PlanetDelta.Tests
{
    /// <summary>
    /// The main menu's jobs, played with a pad on the real game.
    /// </summary>
    [Collection(GameCollection.Name)]
    public class MenuTests
    {
        [Fact]
        public void OptionsSetVolumesDifficultyAndRumbleAndCloseOnB()
        {
            GameRun.Play(g => Options(g));
        }

        static IEnumerable<object> Options(GameRun g)
        {
            foreach (object o in g.ToMainMenu()) yield return o;
            foreach (object o in g.Presses(Buttons.DPadRight, Buttons.A)) yield return o;
            Assert.True(g.MainMenu.GetActiveWindow(1));

            // Music: one step down from the default 3, then to the far left, which is mute.
            foreach (object o in g.Press(Buttons.DPadLeft)) yield return o;
            Assert.Equal(2, PlanetDelta.saveData.musicLevel);
            Assert.Equal(0.4f, GameRun.Volume("musicCat"), 3);
            foreach (object o in g.Presses(Buttons.DPadLeft, Buttons.DPadLeft, Buttons.DPadLeft)) yield return o;
            Assert.Equal(0, PlanetDelta.saveData.musicLevel);
            Assert.Equal(0f, GameRun.Volume("musicCat"));

            // FX one step up; difficulty Medium to Hard; rumble Yes to No.
            foreach (object o in g.Presses(Buttons.DPadDown, Buttons.DPadRight)) yield return o;
            Assert.Equal(4, PlanetDelta.saveData.soundLevel);
            Assert.Equal(0.8f, GameRun.Volume("soundCat"), 3);
            foreach (object o in g.Presses(Buttons.DPadDown, Buttons.DPadRight)) yield return o;
            Assert.Equal(2, PlanetDelta.saveData.difficulty);
            foreach (object o in g.Presses(Buttons.DPadDown, Buttons.DPadRight)) yield return o;
            Assert.Equal(1, PlanetDelta.saveData.rumble);

            PlanetDelta.buttonStates1.stopRumbling();
            PlanetDelta.buttonStates1.rumble(500, 0.2f, 0.2f);
            Assert.Equal(0, PlanetDelta.buttonStates1.rumbleTime);

            foreach (object o in g.Press(Buttons.B)) yield return o;
            Assert.False(g.MainMenu.GetActiveWindow(1));
            Assert.Equal(cMenu.STATE_MAIN_MENU, cMenu.stateMenu);
        }
    }
}
