/*
 * Draws strings with a bitmap font texture by looking up each character's source rectangle in a
 * fixed coordinate table and placing glyphs left to right with XNA's SpriteBatch. Init fills the
 * table and loads the texture through the shared content manager, so it must run before Draw.
 * Positions and glyph sizes use a 1280 by 1024 layout scaled to the preferred back buffer size,
 * with vertical positions measured up from the bottom.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace PlanetDelta
{
    public class cText
    {
        /// <summary>
        /// Subtracted from each glyph's width when advancing, so neighbouring glyphs overlap; a
        /// 40-pixel glyph at scale 1 moves the pen 22 units.
        /// </summary>
        public const float OFFSET_X = 18.0f;
        public float scale;
        /// <summary>
        /// Each row holds the left, top, right and bottom pixel edges of one glyph; the row index
        /// is the character code minus 33.
        /// </summary>
        private int[,] char_coords;
        private Vector2 vScale;
        private Vector2 vTranslate;
        private Texture2D Font;
        private Rectangle Rect;

        public void SetScale(float scl)
        {
            scale = scl;
        }

        public bool Init(string filename)
        {
            // Coordinates are in pixels of a 512-pixel texture, matching the divisions by 512 in
            // Draw.
            char_coords = new int[,] {{0,0,25,64},{26,0,60,64},{61,0,105,64},{106,0,148,64},{149,0,210,64},{211,0,257,64},{258,0,284,64},{285,0,311,64},
					{312,0,338,64},{339,0,375,64},{376,0,411,64},{412,0,438,64},{439,0,473,64},{0,64,26,128},{27,64,65,128},{66,64,106,128},{107,64,147,128},
					{148,64,188,128},{189,64,229,128},{230,64,270,128},{271,64,311,128},{312,64,352,128},{353,64,393,128},{394,64,434,128},{435,64,475,128},
					{476,64,502,128},{0,128,26,192},{27,128,61,192},{62,128,95,192},{96,128,130,192},{131,128,167,192},{168,128,208,192},{209,128,253,192},
					{254,128,296,192},{297,128,338,192},{339,128,380,192},{0,192,37,256},{38,192,74,256},{75,192,117,256},{118,192,160,256},{161,192,190,256},
					{191,192,228,256},{229,192,269,256},{270,192,306,256},{307,192,358,256},{359,192,401,256},{402,192,442,256},{0,256,39,320},{40,256,82,320},
					{83,256,123,320},{124,256,165,320},{166,256,207,320},{208,256,249,320},{250,256,292,320},{293,256,346,320},{347,256,386,320},{387,256,430,320},
					{431,256,469,320},{0,320,32,384},{33,320,71,384},{72,320,103,384},{104,320,146,384},{147,320,192,384},{193,320,219,384},{209,128,253,192},
					{254,128,296,192},{297,128,338,192},{339,128,380,192},{0,192,37,256},{38,192,74,256},{75,192,117,256},{118,192,160,256},{161,192,190,256},
					{191,192,228,256},{229,192,269,256},{270,192,306,256},{307,192,358,256},{359,192,401,256},{402,192,442,256},{0,256,39,320},{40,256,82,320},
					{83,256,123,320},{124,256,165,320},{166,256,207,320},{208,256,249,320},{250,256,292,320},{293,256,346,320},{347,256,386,320},{387,256,430,320},
					{431,256,469,320},{200,448,235,511},{236,448,262,511},{263,448,298,511},{299,448,342,511} };

            scale = 1.0f;
            Font = cStaticVars.content.Load<Texture2D>(filename);
            return true;
        }

        public void Draw(string str,int left,int top)
        {
            // Zero at scale 1; at scale 0.5 every glyph shifts 16 layout units left.
            float fOFFSET_X = 32 * (1 - scale); // slide the texts to the left slightly
            float xpos = left;
            float ypos = top;

            for (int i = 0;i < str.Length;i++)
            {
                int c = ((int)str[i]);

                // space
                if (c == 32 || c == 0)
                {
                    // Advances 7 units regardless of scale and draws nothing.
                    xpos += 7.0f;
                    continue;
                }

                // Runs exactly once. Codes below 33 other than 32 and 0, or beyond the table's
                // last row, throw IndexOutOfRangeException.
                for (int j = 0,index = c - 33; j < 1;j++)
                {
                    float left_u = ((float)char_coords[index, 0]) / 512.0f;
                    // The 2-pixel trim on top and bottom turns a 64-pixel cell into a 60-pixel
                    // source rectangle.
                    float top_v = (((float)char_coords[index, 1]) + 2.0f) / 512.0f;
                    float right_u = ((float)char_coords[index, 2]) / 512.0f;
                    float bottom_v = ((float)(char_coords[index, 3]) - 2.0f) / 512.0f;

                    int char_width = char_coords[index, 2] - char_coords[index, 0];
                    int char_height = char_coords[index, 3] - char_coords[index, 1];

                    Rect.X = (int)(left_u * 512.0f);
                    Rect.Width = (int)(right_u * 512.0f) - Rect.X;
                    Rect.Y = (int)(top_v * 512.0f);
                    Rect.Height = (int)(bottom_v * 512.0f) - Rect.Y;

                    // for scaling to any resolution
                    vScale.X = (scale * cStaticVars.graphics.PreferredBackBufferWidth)/1280.0f;
                    vScale.Y = (scale * cStaticVars.graphics.PreferredBackBufferHeight)/1024.0f;
                    vTranslate.X = (xpos - fOFFSET_X) * ((float)cStaticVars.graphics.PreferredBackBufferWidth) / 1280.0f;
                    // Flips y so ypos counts upward: with ypos 0 the glyph's top lands at 970, 54
                    // units above the bottom edge.
                    vTranslate.Y = (1024.0f - ypos - 54.0f) *  ((float)cStaticVars.graphics.PreferredBackBufferHeight) / 1024.0f;

                    cStaticVars.spriteBatch.Draw(Font, vTranslate, Rect, Color.White, 0, new Vector2(), vScale, SpriteEffects.None, 0);

                    // At scale 0.5 a 40-pixel glyph advances the pen by 11.
                    xpos += (char_width - OFFSET_X) * scale;
                }
            }
        }
    }
}
