/*
 * A sprite that holds one or more loaded textures plus position, scale, rotation, a gray-or-white
 * tint chosen from Alpha, and an optional sprite-sheet animation, and draws itself through the
 * shared cStaticVars.spriteBatch. AddImage loads a texture, makes it current and copies its size
 * into sizeX/sizeY. CreateAnim must come after that, because it divides that size into a grid of
 * clipX by clipY frames and records the first frame range; AddAnim appends more ranges. Update
 * steps the current 1-based column/row through the grid, and Render turns that column/row into a
 * source rectangle and draws it.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PlanetDelta
{
    class ADImage
    {
        /// <summary>
        /// Format codes; nothing in this class reads them.
        /// </summary>
        public const int AD_PNG = 0;
        public const int AD_JPG = 1;
        public const int AD_TGA = 2;
        public const int AD_GIF = 3;
        public const int AD_BMP = 4;
        public const int AD_PCX = 5;
        public const int AD_DDS = 6;
        /// <summary>
        /// Values for SetDirection: true steps frames forward toward a range's end, false steps
        /// backward toward its start.
        /// </summary>
        public const bool AD_NORMAL = true;
        public const bool AD_INVERSE = false;
        private int i;
        /// <summary>
        /// Indexed by ImageAct; Render and MouseOver read the current entry directly.
        /// </summary>
        private List<Texture2D> textures = new List<Texture2D>();
        /// <summary>
        /// Frame ranges indexed by AnimAct; CreateAnim adds entry 0 and AddAnim the rest, so Anims
        /// should equal the count.
        /// </summary>
        private List<ADAnim> animSizes = new List<ADAnim>();

        /// <summary>
        /// Scratch values recomputed on every Render call.
        /// </summary>
        private Rectangle rectAnim;
        private Vector2 vScale;
        private Vector2 vTranslate;
        private Vector2 vOrigin;
        public ADImage()
        {
            Pos = new Vector2(0.0F, 0.0F);
            Scale = new Vector2(1.0F, 1.0F);
            Angle = 0.0F;
            Alpha = 1.0F;
            Animated = false;
            bAnimPause = false;
            ImageAct = 0;
            Images = 0;
            // With Delay 1 the frame advances on every second Update call (see Update).
            Delay = 1;
            DelayAct = 0;
            sizeX = 0;
            sizeY = 0;
            // A 1x1 clip and 1x1 grid keep the frame fields valid before CreateAnim; Animated is
            // false, so Render uses the whole texture.
            clipX = 1;
            clipY = 1;
            AnimActX = 1;
            AnimActY = 1;
            AnimsX = 1;
            AnimsY = 1;
            Looping = true;
            i = 0;
            bEnd = false;
            order = true;
            mVisible = true;
            mTexCoefX = 1.0F;
            mTexCoefY = 1.0F;
        }

        public ADImage(int x, int y)
            : this()
        {
            SetPos(x, y);
        }

        public void Update()
        {
            // Waits Delay calls between steps: with Delay 2, DelayAct goes 0→1→2 on three calls
            // and the fourth call advances the frame, so a step happens every Delay+1 calls.
            if (Images > 0 && Animated && !bAnimPause)
            {
                if (DelayAct < Delay)
                {
                    DelayAct++;
                    return;
                }

                switch (order)
                {
                    case false:
                        UpdateInverseAnim();
                        break;

                    case true:
                        UpdateNormalAnim();
                        break;
                }

                DelayAct = 0;
            }
        }

        public void Render()
        {
            if (Images > 0 && mVisible)
            {
                if (Animated)
                {
                    // Columns and rows are 1-based, so frame column 3 of a 64-pixel clip gives X
                    // 128 and width 64.
                    rectAnim.X = (int)clipX * ((int)AnimActX - 1);
                    rectAnim.Width = (int)clipX * (int)AnimActX - rectAnim.X;
                    rectAnim.Y = (int)clipY * ((int)AnimActY - 1);
                    rectAnim.Height = (int)clipY * (int)AnimActY - rectAnim.Y;

                    vScale.X = Scale.X;
                    vScale.Y = Scale.Y;
                    vOrigin.X = sizeX / 2.0f;
                    vOrigin.Y = sizeY / 2.0f;
                    vTranslate.X = Pos.X * cStaticVars.graphics.PreferredBackBufferWidth;
                    // Pos is a fraction of the back buffer with Y measured upward from the bottom.
                    // After the origin is added, Y is H - Pos.Y*H - sizeY/2*Dif.Y. For example,
                    // with H 720, Pos.Y 0, sizeY 100 and Dif.Y 1 this gives 670, so an unscaled
                    // sprite's bottom edge sits on the screen bottom.
                    vTranslate.Y = cStaticVars.graphics.PreferredBackBufferHeight - (Pos.Y * cStaticVars.graphics.PreferredBackBufferHeight) - (sizeY * cStaticVars.Dif.Y);

                    vTranslate = vTranslate + vOrigin * cStaticVars.Dif;
                    // Alpha does not blend; it only picks a gray tint below 0.5 and white
                    // otherwise.
                    if (Alpha < 0.5f)
                    {
                        cStaticVars.spriteBatch.Draw(textures[(int)ImageAct], vTranslate, rectAnim, Color.Gray, Angle, vOrigin, vScale, SpriteEffects.None, 0);
                    }
                    else
                    {
                        cStaticVars.spriteBatch.Draw(textures[(int)ImageAct], vTranslate, rectAnim, Color.White, Angle, vOrigin, vScale, SpriteEffects.None, 0);
                    }
                }
                else
                {
                    rectAnim.X = 0;
                    // The texture coefficients crop from the right horizontally and keep the
                    // bottom part vertically. With sizeY 200 and mTexCoefY 0.25, Y is 150 and the
                    // height is 50, which is the bottom quarter.
                    rectAnim.Width = (int)(sizeX * mTexCoefX) - rectAnim.X;
                    rectAnim.Y = (int)(sizeY * (1.0f - mTexCoefY));
                    rectAnim.Height = (int)sizeY - rectAnim.Y;

                    vScale.X = Scale.X;
                    vScale.Y = Scale.Y;
                    vOrigin.X = sizeX / 2.0f;
                    vOrigin.Y = sizeY / 2.0f;
                    vTranslate.X = Pos.X * cStaticVars.graphics.PreferredBackBufferWidth;
                    vTranslate.Y = cStaticVars.graphics.PreferredBackBufferHeight - (Pos.Y * cStaticVars.graphics.PreferredBackBufferHeight) - (sizeY * cStaticVars.Dif.Y);

                    vTranslate = vTranslate + vOrigin * cStaticVars.Dif;
                    if (Alpha < 0.5f)
                    {
                        cStaticVars.spriteBatch.Draw(textures[(int)ImageAct], vTranslate, rectAnim, Color.Gray, Angle, vOrigin, vScale, SpriteEffects.None, 0);
                    }
                    else
                    {
                        cStaticVars.spriteBatch.Draw(textures[(int)ImageAct], vTranslate, rectAnim, Color.White, Angle, vOrigin, vScale, SpriteEffects.None, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Only the textures and image counters are cleared; frame ranges, size and position stay
        /// as they were.
        /// </summary>
        public void Destroy()
        {
            textures.Clear();
            Images = 0;
            ImageAct = 0;
        }

        public bool MouseOver(int x, int y)
        {
            // Uses the frame size of an animated sprite, else the full texture size, and Pos as a
            // pixel position. Throws if no image has been added.
            float width = textures[(int)(ImageAct)].Width;
            float height = textures[(int)(ImageAct)].Height;
            if (Animated)
            {
                i++;
                // Edges are excluded by the strict comparisons, and the hit box uses the frame
                // size rather than the texture size.
                if ((x > Pos.X) && (x < (Pos.X + (clipX * Scale.X))) && (y > Pos.Y) && (y < (Pos.Y + (clipY * Scale.Y))))
                {
                    return true;
                }
                return false;
            }
            if ((x > Pos.X) && (x < (Pos.X + (width * Scale.X))) && (y > Pos.Y) && (y < (Pos.Y + (height * Scale.Y))))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A rectangle test only; pixel alpha is not read.
        /// </summary>
        public bool InAlpha(int x, int y)
        {
            return MouseOver(x, y);
        }

        public int GetWidth()
        {
            return (int)sizeX;
        }

        public int GetHeight()
        {
            return (int)sizeY;
        }

        public Vector2 GetPos()
        {
            return Pos;
        }

        public float GetPosX()
        {
            return Pos.X;
        }

        public float GetAngle()
        {
            return Angle;
        }

        public float GetPosY()
        {
            return Pos.Y;
        }

        public Vector2 GetScale()
        {
            return Scale;
        }

        public float GetScaleX()
        {
            return Scale.X;
        }

        public float GetScaleY()
        {
            return Scale.Y;
        }

        public float GetAlpha()
        {
            return Alpha;
        }

        public float GetDelay()
        {
            return Delay;
        }

        public void SetLoop(bool loop)
        {
            Looping = loop;
        }

        public bool GetLoop()
        {
            return Looping;
        }

        public bool GetEnd()
        {
            return bEnd;
        }

        /// <summary>
        /// Returns the 1-based linear frame number: with AnimsX 4, column 2 of row 3 gives
        /// (3-1)*4+2 = 10.
        /// </summary>
        public uint AnimPause()
        {
            bAnimPause = true;
            return (((AnimActY - 1) * AnimsX) + AnimActX);
        }

        public uint AnimResume()
        {
            bAnimPause = false;
            return (((AnimActY - 1) * AnimsX) + AnimActX);
        }

        /// <summary>
        /// Needs at least one frame range, since it indexes animSizes. The method restarts from the
        /// range start when playing forward and from its end when playing backward, and clears bEnd
        /// and the delay count.
        /// </summary>
        public void AnimReset()
        {
            bAnimPause = false;
            if (order)
            {
                AnimActX = (uint)animSizes[AnimAct].GetX0();
                AnimActY = (uint)animSizes[AnimAct].GetY0();
            }
            else
            {
                AnimActX = (uint)animSizes[AnimAct].GetXf();
                AnimActY = (uint)animSizes[AnimAct].GetYf();
            }
            bEnd = false;
            DelayAct = 0;
        }

        /// <summary>
        /// Ignores the current range: it parks on column 1 of the last grid row and pauses.
        /// </summary>
        public void AnimStop()
        {
            bAnimPause = true;
            AnimActX = 1;
            AnimActY = AnimsY;
        }

        /// <summary>
        /// For example, a 256x128 texture with a 64x64 clip gives a 4x2 grid, and sizeX/sizeY
        /// become 64x64, so GetWidth/GetHeight and Render then use the frame size. Whole-frame
        /// counts are truncated, so any leftover pixels are ignored.
        /// </summary>
        public void CreateAnim(float NewclipX, float NewclipY)
        {
            Animated = true;
            clipX = NewclipX;
            clipY = NewclipY;
            AnimsX = (uint)(sizeX / clipX);
            AnimsY = (uint)(sizeY / clipY);
            sizeX = clipX;
            sizeY = clipY;
            AnimActY = 1;
            AnimActX = 1;
            Anims = 1;
            AnimAct = 0;

            // SetLastFrame then passes AnimsX, AnimsY to the new range's SetEnd.
            ADAnim newAnim = new ADAnim(AnimActX, AnimActY, AnimsX + 1, AnimsY + 1);
            animSizes.Add(newAnim);
            SetLastFrame(AnimsX, AnimsY);
        }

        /// <summary>
        /// Rejects any coordinate beyond the grid with -1. Otherwise it makes the new range
        /// current, jumps to its first frame and returns its index, so the first AddAnim after
        /// CreateAnim returns 1.
        /// </summary>
        public int AddAnim(uint X0, uint Y0, uint Xf, uint Yf)
        {
            if (X0 > AnimsX || Y0 > AnimsY || Xf > AnimsX || Yf > AnimsY)
            {
                return -1;
            }
            ADAnim newAnim = new ADAnim(X0, Y0, Xf, Yf);
            animSizes.Add(newAnim);
            AnimActX = X0;
            AnimActY = Y0;
            Anims++;
            AnimAct = (int)Anims - 1;
            return AnimAct;
        }

        /// <summary>
        /// Valid indices are 0 to Anims-1. The delay count, pause flag and bEnd are left unchanged.
        /// </summary>
        public bool SetAnim(int Anim)
        {
            if ((Anim >= Anims) || (Anim < 0))
            {
                return false;
            }
            AnimAct = Anim;
            AnimActX = (uint)animSizes[AnimAct].GetX0();
            AnimActY = (uint)animSizes[AnimAct].GetY0();
            return true;
        }

        public bool SetFrame(uint X, uint Y)
        {
            // X and Y are checked against the grid and, separately, against the current range's X
            // and Y bounds.
            if ((X > AnimsX) || (Y > AnimsY) || (X > animSizes[AnimAct].GetXf()) || (X < animSizes[AnimAct].GetX0()) || (Y < animSizes[AnimAct].GetY0()) || (Y > animSizes[AnimAct].GetYf()))
            {
                return false;
            }
            AnimActX = X;
            AnimActY = Y;
            return true;
        }

        public void SetFirstFrame(uint X, uint Y)
        {
            // Moves the current range's start with no bounds check and jumps there.
            animSizes[AnimAct].SetIni(X, Y);
            AnimActY = Y;
            AnimActX = X;
        }

        public void SetLastFrame(uint X, uint Y)
        {
            animSizes[AnimAct].SetEnd(X, Y);
        }

        public bool GetFrame(uint X, uint Y)
        {
            return ((AnimActX == X) && (AnimActY == Y));
        }

        uint GetFrameX()
        {
            return AnimActX;
        }

        uint GetFrameY()
        {
            return AnimActY;
        }

        public void SetPos(Vector2 newPos)
        {
            Pos = newPos;
        }

        public void SetPos(int x, int y)
        {
            Pos = new Vector2(x, y);
        }

        public void SetPos(float x, float y)
        {
            Pos = new Vector2(x, y);
        }

        /// <summary>
        /// Both overloads assign Pos exactly as SetPos does.
        /// </summary>
        public void SetRelativePos(Vector2 newPos)
        {
            Pos = newPos;
        }

        public void SetRelativePos(float x, float y)
        {
            Pos = new Vector2(x, y);
        }

        public void SetAngle(float Rotate)
        {
            Angle = Rotate;
        }

        public void SetScale(Vector2 newScale)
        {
            Scale = newScale;
        }

        public void SetScale(float newScaleX, float newScaleY)
        {
            Scale.X = newScaleX;
            Scale.Y = newScaleY;
        }

        public void SetScale(float newScale)
        {
            Scale.X = newScale;
            Scale.Y = newScale;
        }

        public void SetScaleX(float newScaleX)
        {
            Scale.X = newScaleX;
        }

        public void SetScaleY(float newScaleY)
        {
            Scale.Y = newScaleY;
        }

        public void SetDelay(float Del)
        {
            Delay = Del;
        }

        public void SetSize(float SizeX, float SizeY)
        {
            sizeX = SizeX;
            sizeY = SizeY;
        }

        public void SetAlpha(float newAlpha)
        {
            Alpha = newAlpha;
        }

        /// <summary>
        /// Steps of 0.025 take about 40 calls to go from 0 to 1. The value is clamped at 1, and the
        /// method returns false once Alpha is already at or above 1.
        /// </summary>
        public bool IncAlpha()
        {
            if (Alpha < 1.0f)
            {
                Alpha += 0.025f;
            }
            else
            {
                return false;
            }
            if (Alpha > 1.0f)
            {
                Alpha = 1.0f;
            }
            return true;
        }

        /// <summary>
        /// Mirror of IncAlpha: clamps at 0 and returns false once Alpha is already at or below 0.
        /// </summary>
        public bool DecAlpha()
        {
            if (Alpha > 0.0F)
            {
                Alpha -= 0.025f;
            }
            else
            {
                return false;
            }
            if (Alpha < 0.0F)
            {
                Alpha = 0.0F;
            }
            return true;
        }

        /// <summary>
        /// Switches the texture but not sizeX/sizeY, so the size from the last AddImage or
        /// CreateAnim stays in use.
        /// </summary>
        public bool SetImage(uint Img)
        {
            if ((Img >= 0) && (Img < Images))
            {
                ImageAct = Img;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Loads File through the content manager by asset name. Returns the new texture count, not
        /// its index: the first image returns 1, while SetImage expects 0. The new texture's size
        /// replaces any frame size set by CreateAnim.
        /// </summary>
        public int AddImage(string File, bool useAlpha, bool useCompressionDxt)
        {
            int newTex = -1;
            Texture2D newTexture = cStaticVars.content.Load<Texture2D>(File);
            textures.Add(newTexture);
            newTex = textures.Count;
            ImageAct = (uint)(textures.Count - 1);
            Images++;
            UpdateRes();
            UpdateSize();
            return newTex;
        }

        public int AddImage(string File, int index, int ext, bool useAlpha, bool useCompressionDxt)
        {
            return -1;
        }

        public void SetVisible(bool Visible)
        {
            mVisible = Visible;
        }

        public bool GetVisible()
        {
            return mVisible;
        }

        /// <summary>
        /// Only the non-animated Render path reads these.
        /// </summary>
        public void SetTextureCoef(float TextureCoefX, float TextureCoefY)
        {
            mTexCoefX = TextureCoefX;
            mTexCoefY = TextureCoefY;
        }

        public void SetDirection(bool dir)
        {
            order = dir;
        }

        public bool GetDirection()
        {
            return order;
        }
        private void UpdateSize()
        {
            sizeX = textures[(int)ImageAct].Width;
            sizeY = textures[(int)ImageAct].Height;
        }

        private void UpdateRes()
        {
        }

        private void BindTexture()
        {
        }

        private void RenderQuad()
        {
        }

        private void UpdateNormalAnim()
        {
            // Stepping walks the whole grid row by row; the range only decides where playback
            // stops. For example, range (1,1)-(2,2) on a 4x2 grid visits
            // (1,1),(2,1),(3,1),(4,1),(1,2),(2,2).
            if (AnimActX != animSizes[AnimAct].GetXf() || AnimActY != animSizes[AnimAct].GetYf())
            {
                if (AnimActX < AnimsX)
                {
                    AnimActX++;
                    return;
                }
                AnimActX = 1;
                if (AnimActY < AnimsY)
                {
                    AnimActY++;
                    return;
                }
                // This point is reached at the last grid cell without meeting the range end. It
                // pauses without setting bEnd when not looping; otherwise it resets and forces row
                // 1.
                if (!Looping)
                {
                    bAnimPause = true;
                    return;
                }
                AnimReset();
                AnimActY = 1;
                return;
            }

            // At the range end it pauses and sets bEnd, or when looping jumps back to the range
            // start on this step.
            if (AnimActX == animSizes[AnimAct].GetXf() && AnimActY == animSizes[AnimAct].GetYf())
            {
                if (!Looping)
                {
                    bAnimPause = true;
                    bEnd = true;
                    return;
                }
                AnimActX = (uint)animSizes[AnimAct].GetX0();
                AnimActY = (uint)animSizes[AnimAct].GetY0();
            }
        }

        private void UpdateInverseAnim()
        {
            // Mirror of the forward walk: the column counts down and wraps to AnimsX while moving
            // up a row, until the range start is reached.
            if (AnimActX != animSizes[AnimAct].GetX0() || AnimActY != animSizes[AnimAct].GetY0())
            {
                if (AnimActX > 1)
                {
                    AnimActX--;
                    return;
                }
                AnimActX = AnimsX;
                if (AnimActY > 1)
                {
                    AnimActY--;
                    return;
                }
                // This point is reached at grid cell (1,1) without meeting the range start. It
                // pauses without bEnd when not looping; otherwise AnimReset, in reverse order,
                // restores the range end.
                if (!Looping)
                {
                    bAnimPause = true;
                    return;
                }
                AnimReset();
                AnimActY = (uint)animSizes[AnimAct].GetYf();
                return;
            }
            if (AnimActX == animSizes[AnimAct].GetX0() && AnimActY == animSizes[AnimAct].GetY0())
            {
                if (!Looping)
                {
                    bAnimPause = true;
                    bEnd = true;
                    return;
                }
                AnimActX = (uint)animSizes[AnimAct].GetXf();
                AnimActY = (uint)animSizes[AnimAct].GetYf();
            }
        }
        
        #region Variables
        /// <summary>
        /// Index into textures of the texture drawn.
        /// </summary>
        private uint ImageAct;
        private uint Images;
        private Vector2 Pos;
        private Vector2 Scale;
        private float Angle;
        private float Alpha;
        private bool Animated;
        private bool bAnimPause;
        private int AnimAct;
        private bool Looping;
        private bool bEnd;
        private uint Anims;
        private uint AnimsX;
        private uint AnimsY;
        /// <summary>
        /// Current frame column and row, both 1-based.
        /// </summary>
        private uint AnimActX;
        private uint AnimActY;
        private float Delay;
        private float DelayAct;
        private float clipX;
        private float clipY;
        /// <summary>
        /// Drawn size: the texture size after AddImage, and the frame size after CreateAnim.
        /// </summary>
        private float sizeX;
        private float sizeY;
        private bool order;
        private bool mVisible;
        /// <summary>
        /// Fractions of the width and height kept by the non-animated Render path.
        /// </summary>
        private float mTexCoefX;
        private float mTexCoefY;
        #endregion
    }
}
