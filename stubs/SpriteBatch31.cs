// XNA 3.1's SpriteBatch.Begin(SpriteBlendMode, SpriteSortMode, SaveStateMode) and its two enums,
// which MonoGame (XNA 4.0's API) does not have, put onto MonoGame's Begin(SpriteSortMode, BlendState).
// Only the members the game calls are here.
namespace Microsoft.Xna.Framework.Graphics
{
    public enum SpriteBlendMode
    {
        AlphaBlend
    }

    public enum SaveStateMode
    {
        None
    }

    public static class SpriteBatch31
    {
        /// <summary>
        /// XNA 3.1's AlphaBlend is straight (not premultiplied) alpha. XNA 4.0 has no render
        /// state to save, so SaveStateMode changes nothing.
        /// </summary>
        public static void Begin(this SpriteBatch spriteBatch, SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
        {
            spriteBatch.Begin(sortMode, BlendState.NonPremultiplied);
        }
    }
}
