/*
 * Plays a one-shot animated effect over a single cell of the ball board. Init reads the ball at
 * Matrix[cellX][cellY] and, from its colour and then its type, picks a sprite sheet, an animation
 * layout, position offsets and one of the FX_ kinds stored in mType. Update advances the animation
 * and Render draws it until getEnd reports the end. The effect also carries its cell, the
 * triggering ball, a bomb flag and a counter raised by Ejecutar, all for the caller to read. After
 * Dispose the instance must not be used, because the ADImage reference is null then.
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
    class cFX
    {
        /// <summary>
        /// These are the values Init writes into mType and getType returns.
        /// </summary>
        public const int FX_BLOQUEADA = 0;
        public const int FX_BLOQUE = 1;
        public const int FX_BOMBA = 2;
        public const int FX_COMBO = 3;
        public const int FX_COLORLESS = 4;
        public const int FX_GAS = 5;

        public const float OFFSET_MULT_X = (0.025f);
        public const float OFFSET_REST_X = (20);
        public const float OFFSET_MULT_Y = (0.028301887f);
        public const float OFFSET_REST_Y = (16.981133f);

        /// <summary>
        /// OX and OY shift most effects after the per-sheet pixel offset, in the same units as the
        /// ball's GetX and GetY.
        /// </summary>
        public const float OX = (-0.037f);
        public const float OY = (0.05f);

        //para fx tal que bloqueos
        public const float BOX = (-0.062f);
        /// <summary>
        /// BOX is used by the bomb and ROMP effects, and BOY by those two and also as the Y shift
        /// of the gas effect.
        /// </summary>
        public const float BOY = (0.12f);

        /// <summary>
        /// Set by Init whenever the cell holds a ball. For COLOURLESS and BLOQ balls it also
        /// switches the effect to the combo sheet.
        /// </summary>
        private bool mBomba;
        private ADImage mFX;

        private int mType;

        private int mCellX;
        private int mCellY;

        /// <summary>
        /// Stored from Init or setInitBall and handed back by getInitBall, never read inside this
        /// class.
        /// </summary>
        private cBall mInitBall;

        /// <summary>
        /// Reset to 0 by Init and raised by one on each Ejecutar call; NumEjecucion reads it.
        /// </summary>
        private int mEjecucion;

        public int getType()
        {
            return mType;
        }

        public int getCellX()
        {
            return mCellX;
        }

        public int getCellY()
        {
            return mCellY;
        }

        /// <summary>
        /// Reports ADImage.GetEnd; every sheet that Init sets up is non-looping.
        /// </summary>
        public bool getEnd()
        {
            return mFX.GetEnd();
        }

        /// <summary>
        /// Forwards to ADImage.GetFrame; a negative X or Y becomes a large unsigned value through
        /// the cast.
        /// </summary>
        public bool getFrame(int X, int Y)
        {
            return mFX.GetFrame((uint)X, (uint)Y);
        }

        public cBall getInitBall()
        {
            return mInitBall;
        }

        public void setInitBall(cBall InitBall)
        {
            mInitBall = InitBall;
        }

        public int NumEjecucion()
        {
            return mEjecucion;
        }

        public void Ejecutar()
        {
            mEjecucion++;
        }

        public bool getBomba()
        {
            return mBomba;
        }

        public void setVisible(bool visible)
        {
            mFX.SetVisible(visible);
        }

        /// <summary>
        /// The ADImage exists from construction, so setVisible and getEnd can be called before
        /// Init, though no image is added until Init runs.
        /// </summary>
        public cFX()
        {
            mFX = new ADImage();
        }
         
        // Destructor
        public void Dispose()
        {
            mFX.Destroy();
            mFX = null;
        }

        /// <summary>
        /// Returns false and changes nothing when the cell is empty; an index outside the matrix
        /// throws instead. Colour is tested first, so a bomb, rainbow, gas or colourless ball gets
        /// its colour's effect whatever its type, and only other colours reach the type switch. An
        /// unlisted type also returns false, but by then the cell, ball, counter and bomb flag have
        /// been overwritten while mType keeps its old value.
        /// </summary>
        public bool Init(cBall[][] Matrix, int cellX, int cellY, cBall InitBall, bool bomba)
        {
            if (Matrix[cellX][cellY] == null)
            {
                return false;
            }

            mCellX = cellX;
            mCellY = cellY;

            mInitBall = InitBall;
            mEjecucion = 0;
            mBomba = bomba;

            float scaleX, scaleY;
            const float BASE_WIDTH = 1280.0f;
            const float BASE_HEIGHT = 1024.0f;
            int offsetX = 0;
            int offsetY = 0;

            // These are ratios of the back buffer to a 1280x1024 reference, for example 0.625 and
            // 0.5859375 at 800x600.
            scaleX = cStaticVars.graphics.PreferredBackBufferWidth / BASE_WIDTH;
            scaleY = cStaticVars.graphics.PreferredBackBufferHeight / BASE_HEIGHT;

            switch (Matrix[cellX][cellY].GetColor())
            {
                case cBall.BOMB:
                case cBall.EXP_BOMB: //esfera rara
                    mFX.AddImage("Texture/Ani_Bomba", false, false);
                    mFX.SetScale(scaleX, scaleY);
                    // Pixel offsets are divided by the back buffer size to bring them into the
                    // ball's coordinate units. At 1280x1024 the bomb shift is 22/1280 = 0.0171875
                    // on X and -76/1024 = -0.07421875 on Y. Adding BOX and BOY then gives a net
                    // -0.0448125 and 0.04578125.
                    mFX.SetPos(Matrix[cellX][cellY].GetX() + 22f/cStaticVars.graphics.PreferredBackBufferWidth, Matrix[cellX][cellY].GetY() - 76f / cStaticVars.graphics.PreferredBackBufferHeight);
                    mFX.SetPos(mFX.GetPos() + new Vector2(BOX, BOY));

                    mFX.SetScale(2.0f, 2.0f);
                    mFX.CreateAnim(128, 128);
                    mFX.SetLastFrame(4, 3);
                    mFX.SetDelay(1.0f);
                    mFX.SetLoop(false);
                    //Explosion
                    mType = FX_BOMBA;
                    return true;
                case cBall.RAINBOW:
                    mFX.AddImage("Texture/Ani_Combo", false, false);
                    mFX.SetScale(scaleX, scaleY);
                    mFX.SetPos(Matrix[cellX][cellY].GetX() + 26f / cStaticVars.graphics.PreferredBackBufferWidth, Matrix[cellX][cellY].GetY() - 36f / cStaticVars.graphics.PreferredBackBufferHeight);
                    mFX.SetPos(mFX.GetPos() + new Vector2(OX, OY));

                    mFX.SetScale(2.0f, 2.0f);
                    mFX.CreateAnim(64, 64);
                    mFX.SetLastFrame(7, 4);
                    mFX.SetDelay(0.0f);
                    mFX.SetLoop(false);
                    //Explosion
                    mType = FX_COMBO;
                    return true;
                case cBall.GAS:
                    mFX.AddImage("Texture/Ani_Gas", false, false);
                    mFX.SetScale(scaleX, scaleY);
                    mFX.SetPos(Matrix[cellX][cellY].GetX() + 29f / cStaticVars.graphics.PreferredBackBufferWidth, Matrix[cellX][cellY].GetY() - 10f / cStaticVars.graphics.PreferredBackBufferHeight);
                    // The gas sheet pairs OX with BOY, while the other sheets take both shifts
                    // from the same pair.
                    mFX.SetPos(mFX.GetPos() + new Vector2(OX, BOY));

                    mFX.SetScale(2.0f, 2.0f);
                    mFX.CreateAnim(64, 128);
                    mFX.SetLastFrame(1, 4);
                    mFX.SetDelay(0.0f);
                    mFX.SetLoop(false);
                    //Explosion
                    mType = FX_GAS;
                    return true;
                case cBall.COLOURLESS: //esfera rara
                    // With the bomba flag, a colourless ball uses the combo sheet and reports
                    // FX_COMBO instead of FX_COLORLESS; only its pixel offset stays the same.
                    if (!bomba)
                    {
                        mFX.AddImage("Texture/Ani_Incolora", false, false);
                        mFX.SetScale(scaleX, scaleY);
                        mFX.SetPos(Matrix[cellX][cellY].GetX() + 32f / cStaticVars.graphics.PreferredBackBufferWidth, Matrix[cellX][cellY].GetY() - 32f / cStaticVars.graphics.PreferredBackBufferHeight);
                        mFX.SetPos(mFX.GetPos() + new Vector2(OX, OY));
                        mFX.SetScale(2.0f, 2.0f);
                        mFX.CreateAnim(64, 64);
                        mFX.SetLastFrame(3, 4);
                        mFX.SetDelay(0.0f);
                        mFX.SetLoop(false);

                        mType = FX_COLORLESS;
                        return true;
                    }
                    else  //ANIMACION QUE SE USARA SI ESTAMOS CON LA BOMBA
                    {
                        mFX.AddImage("Texture/Ani_Combo", false, false);
                        mFX.SetScale(scaleX, scaleY);
                        mFX.SetPos(Matrix[cellX][cellY].GetX() + 32f / cStaticVars.graphics.PreferredBackBufferWidth, Matrix[cellX][cellY].GetY() - 32f / cStaticVars.graphics.PreferredBackBufferHeight);
                        mFX.SetPos(mFX.GetPos() + new Vector2(OX, OY));

                        mFX.SetScale(2.0f, 2.0f);
                        mFX.CreateAnim(64, 64);
                        mFX.SetLastFrame(7, 4);
                        mFX.SetDelay(0.0f);
                        mFX.SetLoop(false);
                        //Explosion
                        mType = FX_COMBO;
                        return true;
                    }
                default:
                    // Reached only for colours not handled above, so here the ball's type decides
                    // the sheet.
                    switch (Matrix[cellX][cellY].GetTypeBall())
                    {
                        case cBall.ROMP:
                            mFX.AddImage("Texture/Ani_Bloque", false, false);
                            mFX.SetScale(scaleX, scaleY);
                            mFX.SetPos(Matrix[cellX][cellY].GetX() + 32f / cStaticVars.graphics.PreferredBackBufferWidth, Matrix[cellX][cellY].GetY() - 180f / cStaticVars.graphics.PreferredBackBufferHeight);
                            mFX.SetPos(mFX.GetPos() + new Vector2(BOX, BOY));

                            mFX.SetScale(2.0f, 2.0f);
                            mFX.CreateAnim(128, 128);
                            mFX.SetLastFrame(7, 4);
                            mFX.SetDelay(0.0f);
                            mFX.SetLoop(false);
                            //Explosion
                            mType = FX_BLOQUE;
                            return true;
                        case cBall.BLOQ:

                            // As with colourless balls, the bomba flag turns a BLOQ effect into
                            // the combo effect with FX_COMBO.
                            if (!bomba)
                            {  //ANIMACIONES SIN BOMBA
                                mFX.AddImage("Texture/Ani_Bloqueada", false, false);
                                mFX.SetScale(scaleX, scaleY);
                                mFX.SetPos(Matrix[cellX][cellY].GetX() + 29f / cStaticVars.graphics.PreferredBackBufferWidth, Matrix[cellX][cellY].GetY() - 35f / cStaticVars.graphics.PreferredBackBufferHeight);
                                mFX.SetPos(mFX.GetPos() + new Vector2(OX, OY));
                                mFX.SetScale(2.0f, 2.0f);
                                mFX.CreateAnim(64, 64);
                                mFX.SetLastFrame(4, 4);
                                mFX.SetDelay(0);
                                mFX.SetLoop(false);

                                mType = FX_BLOQUEADA;
                                return true;
                            }
                            else
                            { //ANIMACIONES QUE SE USARAN SI TENEMOS LA BOMBA
                                mFX.AddImage("Texture/Ani_Combo", false, false);
                                mFX.SetScale(scaleX, scaleY);
                                mFX.SetPos(Matrix[cellX][cellY].GetX() + 26f / cStaticVars.graphics.PreferredBackBufferWidth, Matrix[cellX][cellY].GetY() - 36f / cStaticVars.graphics.PreferredBackBufferHeight);
                                mFX.SetPos(mFX.GetPos() + new Vector2(OX, OY));

                                mFX.SetScale(2.0f, 2.0f);
                                mFX.CreateAnim(64, 64);
                                mFX.SetLastFrame(7, 4);
                                mFX.SetDelay(0.0f);
                                mFX.SetLoop(false);
                                mType = FX_COMBO;
                                return true;
                            }

                        // Plain, up and down balls share the combo explosion, used when they are
                        // cleared in a matched group or a bomb clears the balls around it.
                        case cBall.BALL_NORMAL:
                        case cBall.UP:
                        case cBall.DOWN:
                            //esta es la animacion de la bomba cuando "arrasamos" con las bolas de alrededor
                            mFX.AddImage("Texture/Ani_Combo", false, false);
                            mFX.SetScale(scaleX, scaleY);
                            mFX.SetPos(Matrix[cellX][cellY].GetX() + 26f / cStaticVars.graphics.PreferredBackBufferWidth, Matrix[cellX][cellY].GetY() - 36f / cStaticVars.graphics.PreferredBackBufferHeight);
                            mFX.SetPos(mFX.GetPos() + new Vector2(OX, OY));

                            mFX.SetScale(2.0f, 2.0f);
                            mFX.CreateAnim(64, 64);
                            mFX.SetLastFrame(7, 4);
                            mFX.SetDelay(0.0f);
                            mFX.SetLoop(false);
                            mType = FX_COMBO;
                            return true;
                        // Any other type yields no effect: no image was added, and the caller gets
                        // false.
                        default:
                            return false;
                    }
            }
        }

        /// <summary>
        /// Only the gas effect moves after Init. Each Update passes SetRelativePos the current
        /// position with 0.01 added to Y, so its motion depends on how often Update is called.
        /// </summary>
        public void Update()
        {
            mFX.Update();

            if (mType == FX_GAS)
            {
                mFX.SetRelativePos(mFX.GetPosX(), mFX.GetPosY() + 0.01f);
            }
        }

        public void Render()
        {
            mFX.Render();
        }

    }
}
