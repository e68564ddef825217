/*
 * Checks that running the main-menu script to its end leaves the menu on its main page, pad one
 * recorded as the player, and the game in its menu state.
 */
using Microsoft.Xna.Framework;
using Xunit;

namespace PlanetDelta.Tests
{
    [Collection(GameCollection.Name)]
    public class StartTests
    {
        [Fact]
        public void TheGameBootsToTheMainMenuWithThePadThatPressedA()
        {
            GameRun game = GameRun.Play(g => g.ToMainMenu());
            Assert.True(game.scriptEnded);
            Assert.Equal(cMenu.STATE_MAIN_MENU, cMenu.stateMenu);
            Assert.Equal(PlayerIndex.One, PlanetDelta.playerIndex);
            Assert.Equal(PlanetDelta.STATE_MENU, game.State);
        }
    }
}
