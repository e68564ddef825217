/*
 * Models one piece of a grid puzzle. An integer code picks the piece's kind and colour,
 * LoadTexture builds up to four sprite layers for that code from the "Texture/Bolas" sheet, and
 * Render draws them at the current centre. Each frame the caller runs Update, which steps the
 * centre toward a target point. A plain move ends in STATE_IDLE, while a launch started by
 * Launched runs through STATE_UP, STATE_RIGHT and STATE_DOWN, with UpdateStates choosing each next
 * target from the grid passed in. One of the Init overloads must run before Update, Render or
 * Animate, since only LoadTexture creates the optional layers.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;


namespace PlanetDelta
{
    /// <summary>
    /// Holds the position, launch physics and sprite layers of a single piece. Update and
    /// UpdateStates take a cBall[][] grid, read as matrix[cell X][row], in which null marks an
    /// empty cell.
    /// </summary>
    class cBall
    {
        /// <summary>
        /// Piece extent in the same relative units as positions. Update uses SIZE_X as the distance
        /// before Xf at which a rightward launch starts its next phase.
        /// </summary>
        public const float SIZE_X = 0.05f;
        public const float SIZE_Y = 0.0625f;

        /// <summary>
        /// UpdateStates advances a launch with State++, so STATE_UP, STATE_RIGHT, STATE_DOWN and
        /// STATE_STOP must keep consecutive values in that order. STATE_MOVE is a plain glide to
        /// (Xf, Yf) that falls back to STATE_IDLE on arrival.
        /// </summary>
        public const int STATE_IDLE = 0;
        public const int STATE_UP = 1;
        public const int STATE_RIGHT = 2;
        public const int STATE_DOWN = 3;
        public const int STATE_STOP = 4;
        public const int STATE_MOVE = 5;
        public const int STATE_DELETE = 6;
        /// <summary>
        /// Fixed step per Update call for plain moves. BALL_SPEED_X is also the snap distance on X,
        /// so a gap under 0.01 is closed in one step, and BALL_SPEED_Y is the vertical speed every
        /// Init starts with.
        /// </summary>
        public const float BALL_SPEED_X = 0.01f;
        public const float BALL_SPEED_Y = 0.02f;

        /// <summary>
        /// Equals the count of base colour codes, AZUL (1) to VERDE (8).
        /// </summary>
        public const int NUM_BALLS = 8;

        /// <summary>
        /// Piece codes use the tens digit for the kind and the units digit for the colour: 1–8
        /// plain, 11–18 BLOQ, 21–28 UP, 31–38 DOWN, 41–45 special, 51–54 rock and 61–64 broken
        /// rock. GetTypeBall maps these ranges, and GetBaseColor takes the code modulo 10, so
        /// UP_ROJA (25) has base colour ROJA (5).
        /// </summary>
        public const int AZUL = 1;
        public const int DORADA = 2;
        public const int MORADA = 3;
        public const int NARANJA = 4;
        public const int ROJA = 5;
        public const int ROSA = 6;
        public const int TURQUESA = 7;
        public const int VERDE = 8;

        public const int BLOQ_AZUL = 11;
        public const int BLOQ_DORADA = 12;
        public const int BLOQ_MORADA = 13;
        public const int BLOQ_NARANJA = 14;
        public const int BLOQ_ROJA = 15;
        public const int BLOQ_ROSA = 16;
        public const int BLOQ_TURQUESA = 17;
        public const int BLOQ_VERDE = 18;

        public const int UP_AZUL = 21;
        public const int UP_DORADA = 22;
        public const int UP_MORADA = 23;
        public const int UP_NARANJA = 24;
        public const int UP_ROJA = 25;
        public const int UP_ROSA = 26;
        public const int UP_TURQUESA = 27;
        public const int UP_VERDE = 28;

        public const int DOWN_AZUL = 31;
        public const int DOWN_DORADA = 32;
        public const int DOWN_MORADA = 33;
        public const int DOWN_NARANJA = 34;
        public const int DOWN_ROJA = 35;
        public const int DOWN_ROSA = 36;
        public const int DOWN_TURQUESA = 37;
        public const int DOWN_VERDE = 38;

        /// <summary>
        /// Special codes lie above DOWN_VERDE, so GetBaseColor returns 0 for them.
        /// </summary>
        public const int RAINBOW = 41;
        public const int BOMB = 42;
        public const int COLOURLESS = 43; 
        public const int GAS = 44;
        public const int EXP_BOMB = 45;

        public const int CORTEZA = 51;
        public const int MANTO = 52;
        public const int METEORITO = 53;
        public const int NUCLEO = 54;

        public const int CORTEZA_ROMP = 61;
        public const int MANTO_ROMP = 62;
        public const int METEORITO_ROMP = 63;
        public const int NUCLEO_ROMP = 64;

        /// <summary>
        /// Kind values returned by GetTypeBall; -1 stands for a code outside every range.
        /// </summary>
        public const int BALL_NORMAL = 1;
        public const int BLOQ = 2;
        public const int UP = 3;
        public const int DOWN = 4;
        public const int SPECIAL = 5;
        public const int ROCK = 6;
        public const int ROMP = 7;

        public const int PRIZERAINBOW = 10000;
        public const int PRIZEBOMB = 25000;

        /// <summary>
        /// TextBall exists for every piece, TextCenefa only for plain, UP and DOWN kinds,
        /// TextFlecha only for UP and DOWN, and TextAnimacion for plain, BLOQ, UP and DOWN. Render,
        /// ResetAnim, Rotate and Animate touch a layer only for the kinds that own it, which keeps
        /// the null layers from being used.
        /// </summary>
        private ADImage TextBall;
        private ADImage TextFlecha;
        private ADImage TextCenefa;
        private ADImage TextAnimacion;

        /// <summary>
        /// Posición actual del centro de la bola
        /// </summary>
        private float X0;
        private float Y0;

        /// <summary>
        /// Posición a la que se moverá el centro de la bola
        /// </summary>
        private float Xf;
        private float Yf;

        /// <summary>
        /// X0 recorded when the launch enters STATE_RIGHT. Update only applies horizontal
        /// acceleration, and only triggers the early phase change, while this lies more than SIZE_X
        /// left of Xf.
        /// </summary>
        private float mStartX;

        /// <summary>
        /// Piece code from the tables above. The Init overloads set it before LoadTexture runs, and
        /// SetColor changes it and rebuilds the layers.
        /// </summary>
        private int mColor;
        private int State;
        /// <summary>
        /// Launch strength from Launched. It sets the initial vertical speed, the target column
        /// (mPower / 2) and the horizontal travel, and its parity steers row choice in
        /// UpdateStates. Zero makes the horizontal move use the fixed step.
        /// </summary>
        private int mPower;
        /// <summary>
        /// Grid cell the launch lands in. UpdateStates sets mCellY to -1 on leaving STATE_UP and
        /// keeps it there when no row qualifies.
        /// </summary>
        private int mCellX;
        private int mCellY;

        /// <summary>
        /// Set when a launch reaches STATE_STOP; Render then draws nothing.
        /// </summary>
        private bool NoRender;

        /// <summary>
        /// Signed vertical step applied on each Update outside STATE_MOVE, changed by
        /// mAccelerationY after every step.
        /// </summary>
        private float mBallSpeedY;

        private float mBallSpeedX;

        /// <summary>
        /// Per-step changes to the launch speeds. Launched sets mAccelerationY to -0.0014, so a
        /// speed of 0.047 drops to 0.0456 after one step.
        /// </summary>
        private float mAccelerationY;
        private float mAccelerationX;

        /// <summary>
        /// One-shot flag read by GetPlayedSound. It is cleared whenever a new target is set and set
        /// again by the first read.
        /// </summary>
        private bool mPlayedSound;

        /// <summary>
        /// Set through showAnim; gates drawing of TextAnimacion in Render.
        /// </summary>
        private bool mShowAnim;




        /// <summary>
        /// Only TextBall is created here. The other layers stay null until LoadTexture builds the
        /// ones the piece's kind uses.
        /// </summary>
        public cBall()
        {
            TextBall = new ADImage();
            TextCenefa = null;
            TextFlecha = null;
            TextAnimacion = null;
            mShowAnim = false;
        }

        /// <summary>
        /// Destroys every layer that exists and nulls it. TextBall is destroyed without a null
        /// check, so it must exist; SetColor recreates it right after.
        /// </summary>
        private void Dispose()
        {
            TextBall.Destroy();
            TextBall = null;
            if (TextFlecha != null)
            {
                TextFlecha.Destroy();
                TextFlecha = null;
            }
            if (TextCenefa != null)
            {
                TextCenefa.Destroy();
                TextCenefa = null;
            }
            if (TextAnimacion != null)
            {
                TextAnimacion.Destroy();
                TextAnimacion = null;
            }
        }

        /// <summary>
        /// Places the piece at rest at (0, 0). mPlayedSound starts true, so GetPlayedSound returns
        /// true. mPower, the cell fields and the horizontal launch values keep whatever they held.
        /// </summary>
        public bool Init(int color)
        {
            mColor = color;
            State = STATE_IDLE;
            mPlayedSound = true;
            X0 = Xf = Y0 = Yf = 0;
            if (!LoadTexture())
            {
                return false;
            }
            NoRender = false;
            mBallSpeedY = BALL_SPEED_Y;
            mAccelerationY = 0;
            return true;
        }

        /// <summary>
        /// Places the piece at rest on (Xini, Yini), with the target equal to the start, so Update
        /// has nothing to move.
        /// </summary>
        public bool Init(int color, float Xini, float Yini)
        {
            mColor = color;
            State = STATE_IDLE;
            mPlayedSound = true;
            X0 = Xf = Xini;
            Y0 = Yf = Yini;
            if (!LoadTexture())
            {
                return false;
            }
            NoRender = false;
            mBallSpeedY = BALL_SPEED_Y;
            mAccelerationY = 0;
            return true;
        }

        /// <summary>
        /// Starts the piece at (Xini, Yini) already gliding in STATE_MOVE toward (Xfin, Yfin).
        /// mPlayedSound is false, so the first GetPlayedSound call returns false.
        /// </summary>
        public bool Init(int color, float Xini, float Yini, float Xfin, float Yfin)
        {
            mColor = color;
            State = STATE_MOVE;
            mPlayedSound = false;
            X0 = Xini; Xf = Xfin; Y0 = Yini; Yf = Yfin;
            if (!LoadTexture())
            {
                return false;
            }
            NoRender = false;
            mBallSpeedY = BALL_SPEED_Y;
            mAccelerationY = 0;
            return true;
        }

        /// <summary>
        /// Fills TextBall from the shared sheet and picks its frame range from the piece code. It
        /// then creates the extra layers the kind needs and scales all of them. It returns true on
        /// every path.
        /// </summary>
        private bool LoadTexture()
        {
            TextBall.AddImage("Texture/Bolas", false, false);
            TextBall.CreateAnim(64, 64);
            TextBall.SetDelay(1);
            TextBall.SetLoop(false);

            // Plain, UP and DOWN pieces share one face per colour, so their frame is chosen from
            // the base colour. For example, UP_VERDE (28) gives base 8 and frame (4, 1), the same
            // as VERDE. Every other code is matched directly, and a code with no case gets no
            // frame range set here.
            int TypeBall = GetTypeBall();
            int BaseColor;

            if ((TypeBall == BALL_NORMAL) || (TypeBall == UP) || (TypeBall == DOWN))
            {
                BaseColor = GetBaseColor();
                switch (BaseColor)
                {
                    case AZUL:
                        TextBall.SetFirstFrame(6, 1);
                        TextBall.SetLastFrame(6, 1);
                        break;
                    case DORADA:
                        TextBall.SetFirstFrame(3, 1);
                        TextBall.SetLastFrame(3, 1);
                        break;
                    case MORADA:
                        TextBall.SetFirstFrame(8, 1);
                        TextBall.SetLastFrame(8, 1);
                        break;
                    case NARANJA:
                        TextBall.SetFirstFrame(2, 1);
                        TextBall.SetLastFrame(2, 1);
                        break;
                    case ROJA:
                        TextBall.SetFirstFrame(1, 1);
                        TextBall.SetLastFrame(1, 1);
                        break;
                    case ROSA:
                        TextBall.SetFirstFrame(7, 1);
                        TextBall.SetLastFrame(7, 1);
                        break;
                    case TURQUESA:
                        TextBall.SetFirstFrame(5, 1);
                        TextBall.SetLastFrame(5, 1);
                        break;
                    case VERDE:
                        TextBall.SetFirstFrame(4, 1);
                        TextBall.SetLastFrame(4, 1);
                        break;
                }
            }
            else
            {
                switch (mColor)
                {
                    case BLOQ_AZUL:
                        TextBall.SetFirstFrame(15, 1);
                        TextBall.SetLastFrame(15, 1);
                        break;
                    case BLOQ_DORADA:
                        TextBall.SetFirstFrame(12, 1);
                        TextBall.SetLastFrame(12, 1);
                        break;
                    case BLOQ_MORADA:
                        TextBall.SetFirstFrame(1, 2);
                        TextBall.SetLastFrame(1, 2);
                        break;
                    case BLOQ_NARANJA:
                        TextBall.SetFirstFrame(11, 1);
                        TextBall.SetLastFrame(11, 1);
                        break;
                    case BLOQ_ROJA:
                        TextBall.SetFirstFrame(10, 1);
                        TextBall.SetLastFrame(10, 1);
                        break;
                    case BLOQ_ROSA:
                        TextBall.SetFirstFrame(16, 1);
                        TextBall.SetLastFrame(16, 1);
                        break;
                    case BLOQ_TURQUESA:
                        TextBall.SetFirstFrame(14, 1);
                        TextBall.SetLastFrame(14, 1);
                        break;
                    case BLOQ_VERDE:
                        TextBall.SetFirstFrame(13, 1);
                        TextBall.SetLastFrame(13, 1);
                        break;
                    case RAINBOW:
                        TextBall.SetFirstFrame(15, 4);
                        TextBall.SetLastFrame(15, 4);
                        break;
                    // BOMB and EXP_BOMB span several frames with delay 4, and COLOURLESS and GAS
                    // also span several frames. Animate cycles TextBall for BOMB, GAS and
                    // COLOURLESS.
                    case BOMB:
                        TextBall.SetFirstFrame(12, 3);
                        TextBall.SetLastFrame(14, 3);
                        TextBall.SetDelay(4);
                        break;
                    case COLOURLESS:
                        TextBall.SetFirstFrame(10, 2);
                        TextBall.SetLastFrame(3, 3);
                        TextBall.SetDelay(2);
                        break;
                    case GAS:
                        TextBall.SetFirstFrame(15, 3);
                        TextBall.SetLastFrame(8, 4);
                        break;
                    case EXP_BOMB:
                        TextBall.SetFirstFrame(12, 3);
                        TextBall.SetLastFrame(14, 3);
                        TextBall.SetDelay(4);
                        break;
                    case CORTEZA:
                        TextBall.SetFirstFrame(4, 2);
                        TextBall.SetLastFrame(4, 2);
                        break;
                    case MANTO:
                        TextBall.SetFirstFrame(6, 2);
                        TextBall.SetLastFrame(6, 2);
                        break;
                    case METEORITO:
                        TextBall.SetFirstFrame(2, 2);
                        TextBall.SetLastFrame(2, 2);
                        break;
                    case NUCLEO:
                        TextBall.SetFirstFrame(8, 2);
                        TextBall.SetLastFrame(8, 2);
                        break;
                    case CORTEZA_ROMP:
                        TextBall.SetFirstFrame(5, 2);
                        TextBall.SetLastFrame(5, 2);
                        break;
                    case MANTO_ROMP:
                        TextBall.SetFirstFrame(7, 2);
                        TextBall.SetLastFrame(7, 2);
                        break;
                    case METEORITO_ROMP:
                        TextBall.SetFirstFrame(3, 2);
                        TextBall.SetLastFrame(3, 2);
                        break;
                    case NUCLEO_ROMP:
                        TextBall.SetFirstFrame(9, 2);
                        TextBall.SetLastFrame(9, 2);
                        break;
                }
            }

            // Plain, UP and DOWN pieces get TextCenefa, UP and DOWN also get TextFlecha, and
            // plain, BLOQ, UP and DOWN get TextAnimacion. Special, rock and broken-rock pieces
            // keep only TextBall.
            switch (GetTypeBall())
            {
                case BALL_NORMAL:
                    TextCenefa = new ADImage();
                    TextCenefa.AddImage("Texture/Bolas", false, false);
                    TextCenefa.CreateAnim(64, 64);
                    TextCenefa.SetDelay(1);
                    TextCenefa.SetFirstFrame(9, 1);
                    TextCenefa.SetLastFrame(9, 1);
                    TextCenefa.SetLoop(false);

                    TextAnimacion = new ADImage();
                    TextAnimacion.AddImage("Texture/Bolas", false, false);
                    TextAnimacion.CreateAnim(64, 64);
                    TextAnimacion.SetDelay(1);
                    TextAnimacion.SetFirstFrame(16, 4);
                    TextAnimacion.SetLastFrame(9, 5);
                    TextAnimacion.SetLoop(false);

                    break;
                case BLOQ:
                    TextAnimacion = new ADImage();
                    TextAnimacion.AddImage("Texture/Bolas", false, false);
                    TextAnimacion.CreateAnim(64, 64);
                    TextAnimacion.SetDelay(1);
                    TextAnimacion.SetFirstFrame(10, 5);
                    TextAnimacion.SetLastFrame(3, 6);
                    TextAnimacion.SetLoop(false);

                    break;
                case UP:
                    TextCenefa = new ADImage();
                    TextCenefa.AddImage("Texture/Bolas", false, false);
                    TextCenefa.CreateAnim(64, 64);
                    TextCenefa.SetDelay(1);
                    TextCenefa.SetFirstFrame(9, 1);
                    TextCenefa.SetLastFrame(9, 1);
                    TextCenefa.SetLoop(false);

                    TextFlecha = new ADImage();
                    TextFlecha.AddImage("Texture/Bolas", false, false);
                    TextFlecha.CreateAnim(64, 64);
                    TextFlecha.SetDelay(1);
                    TextFlecha.SetFirstFrame(4, 3);
                    TextFlecha.SetLastFrame(11, 3);
                    TextFlecha.SetLoop(false);
                    TextFlecha.SetAngle(0.0f);

                    TextAnimacion = new ADImage();
                    TextAnimacion.AddImage("Texture/Bolas", false, false);
                    TextAnimacion.CreateAnim(64, 64);
                    TextAnimacion.SetDelay(1);
                    TextAnimacion.SetFirstFrame(16, 4);
                    TextAnimacion.SetLastFrame(9, 5);
                    TextAnimacion.SetLoop(false);

                    break;
                // The DOWN layers match UP, except that TextFlecha keeps the last angle set,
                // 3.14f, while UP's stays at 0.
                case DOWN:
                    TextCenefa = new ADImage();
                    TextCenefa.AddImage("Texture/Bolas", false, false);
                    TextCenefa.CreateAnim(64, 64);
                    TextCenefa.SetDelay(1);
                    TextCenefa.SetFirstFrame(9, 1);
                    TextCenefa.SetLastFrame(9, 1);
                    TextCenefa.SetLoop(false);

                    TextFlecha = new ADImage();
                    TextFlecha.AddImage("Texture/Bolas", false, false);
                    TextFlecha.CreateAnim(64, 64);
                    TextFlecha.SetDelay(1);
                    TextFlecha.SetFirstFrame(4, 3);
                    TextFlecha.SetLastFrame(11, 3);
                    TextFlecha.SetAngle(180);
                    TextFlecha.SetLoop(false);
                    TextFlecha.SetAngle(3.14f);

                    TextAnimacion = new ADImage();
                    TextAnimacion.AddImage("Texture/Bolas", false, false);
                    TextAnimacion.CreateAnim(64, 64);
                    TextAnimacion.SetDelay(1);
                    TextAnimacion.SetFirstFrame(16, 4);
                    TextAnimacion.SetLastFrame(9, 5);
                    TextAnimacion.SetLoop(false);

                    break;
                default:
                    break;
            }

            // Scales each layer by the back buffer size against a 1280×1024 reference; for
            // example, a 640×512 buffer gives 0.5 on both axes.
            if (TextBall != null)
                TextBall.SetScale(cStaticVars.graphics.PreferredBackBufferWidth / 1280.0f, cStaticVars.graphics.PreferredBackBufferHeight / 1024.0f);
            if (TextCenefa != null)
                TextCenefa.SetScale(cStaticVars.graphics.PreferredBackBufferWidth / 1280.0f,
                cStaticVars.graphics.PreferredBackBufferHeight / 1024.0f);
            if (TextAnimacion != null)
                TextAnimacion.SetScale(cStaticVars.graphics.PreferredBackBufferWidth / 1280.0f,
                cStaticVars.graphics.PreferredBackBufferHeight / 1024.0f);
            if (TextFlecha != null)
                TextFlecha.SetScale(cStaticVars.graphics.PreferredBackBufferWidth / 1280.0f,
                cStaticVars.graphics.PreferredBackBufferHeight / 1024.0f);

            return true;
        }

        /// <summary>
        /// Moves the piece instantly. Current and target position become the same point, so Update
        /// makes no move, and State is left unchanged.
        /// </summary>
        public void SetPos(float x, float y)
        {
            X0 = x;
            Y0 = y;
            Xf = x;
            Yf = y;
        }

        /// <summary>
        /// Each SetEndPos variant switches to STATE_MOVE and re-arms the one-shot sound flag.
        /// Update then glides at the fixed step and returns to STATE_IDLE on arrival, replacing any
        /// launch in progress.
        /// </summary>
        public void SetEndPos(float x, float y)
        {
            Xf = x;
            Yf = y;
            State = STATE_MOVE;
            mPlayedSound = false;
        }

        public void SetEndPosX(float x)
        {
            Xf = x;
            State = STATE_MOVE;
            mPlayedSound = false;
        }

        public void SetEndPosY(float y)
        {
            Yf = y;
            State = STATE_MOVE;
            mPlayedSound = false;
        }

        /// <summary>
        /// Current centre. GetXf and GetYf give the target that Update steps toward.
        /// </summary>
        public float GetX()
        {
            return X0;
        }

        public float GetY()
        {
            return Y0;
        }

        public float GetXf()
        {
            return Xf;
        }

        public float GetYf()
        {
            return Yf;
        }

        public int GetPower()
        {
            return mPower;
        }

        public int GetCellX()
        {
            return mCellX;
        }

        public int GetCellY()
        {
            return mCellY;
        }

        public void SetCellX(int CellX)
        {
            mCellX = CellX;
        }

        public void SetCellY(int CellY)
        {
            mCellY = CellY;
        }

        /// <summary>
        /// Runs one frame. It turns a layer during launch states, steps X0 and Y0 toward the
        /// target, and on arrival either ends a plain move or hands over to UpdateStates for the
        /// next launch phase. The grid is only read, through UpdateStates.
        /// </summary>
        public void Update(cBall[][] matrix)
        {
            switch (State)
            {
                // In every launch phase the piece keeps turning by -24 per frame, on top of any
                // turn the X step adds below.
                case STATE_UP:
                    Rotate(-24);
                    break;
                case STATE_DOWN:
                    Rotate(-24);
                    break;
                case STATE_RIGHT:
                    Rotate(-24);
                    break;
            }

            if (State != STATE_IDLE)
            {
                 //Mover la bola
                if (X0 < Xf)
                {
                    // The gap is closed outright when smaller than one fixed step. Plain moves,
                    // and launches with mPower 0, use the fixed step. Other launches add
                    // mBallSpeedX, which mAccelerationX changes only while mStartX is more than
                    // SIZE_X left of Xf.
                    if (Xf - X0 < BALL_SPEED_X)
                        X0 = Xf;
                    else
                    {
                        if ((State == STATE_MOVE) || (mPower == 0))
                        {
                            X0 += BALL_SPEED_X;
                            Rotate(-24);
                        }
                        else
                        {
                            X0 += mBallSpeedX;

                            if (mStartX < Xf - SIZE_X)
                            {
                                mBallSpeedX += mAccelerationX;

                                // Inside the last SIZE_X before Xf in STATE_RIGHT, the
                                // acceleration grows sevenfold on each step it stays there; for
                                // example, -0.0002 becomes -0.0014.
                                if ((X0 > Xf - SIZE_X) && (State == STATE_RIGHT))
                                    mAccelerationX += 6 * mAccelerationX;
                            }
                        }
                    }
                }
                else
                    if (X0 > Xf)
                    {
                        // Only plain moves step left. In a launch phase, a piece right of Xf stays
                        // put on X unless it is within one fixed step, where it snaps.
                        if (X0 - Xf < BALL_SPEED_X)
                            X0 = Xf;
                        else
                            if (State == STATE_MOVE)
                            {
                                X0 -= BALL_SPEED_X;
                                Rotate(24);
                            }
                    }

                if (Y0 < Yf)
                {
                    // The gap is closed when smaller than mBallSpeedY. In STATE_DOWN the speed is
                    // negative, so the second test governs, and with Y0 below Yf it is always
                    // true, making the piece snap at once.
                    if ((Yf - Y0 < mBallSpeedY) || ((State == STATE_DOWN) && (Y0 - Yf < mBallSpeedY * (-1.0f))))
                        Y0 = Yf;
                    else
                        if (State == STATE_MOVE)
                            Y0 += BALL_SPEED_Y;
                        else
                        {
                            // Launch phases add the signed speed instead of stepping toward Yf, so
                            // direction comes from the sign of mBallSpeedY, which mAccelerationY
                            // shifts on each step. Starting from 0.047 with -0.0014, the speed
                            // turns negative after 34 steps.
                            Y0 += mBallSpeedY;
                            mBallSpeedY += mAccelerationY;
                        }
                }
                else
                    if (Y0 > Yf)
                    {
                        // With Y0 above Yf in STATE_DOWN, the snap happens once the gap is under
                        // |mBallSpeedY|; for example, a gap of 0.015 against a speed of -0.02
                        // snaps.
                        if ((Y0 - Yf < mBallSpeedY) || ((State == STATE_DOWN) && (Y0 - Yf < mBallSpeedY * (-1.0f))))
                            Y0 = Yf;
                        else
                            if (State == STATE_MOVE)
                                Y0 -= BALL_SPEED_Y;
                            else
                            {
                                // The same signed step as above, so a negative speed moves the
                                // piece toward a smaller Yf.
                                Y0 += mBallSpeedY;
                                mBallSpeedY += mAccelerationY;
                            }
                    }
            }

            // Arrival ends a plain move. In launch states it runs UpdateStates, which moves to the
            // next phase and may set a new target.
            if ((X0 == Xf) && (Y0 == Yf))
            {
                if (State == STATE_MOVE)
                    State = STATE_IDLE;
                else if (State != STATE_IDLE)
                    UpdateStates(matrix);
            }
            else
            {
                // A rightward launch that started more than SIZE_X before Xf switches to
                // STATE_DOWN as soon as X0 passes Xf - SIZE_X, without waiting for both
                // coordinates to arrive. For example, Xf = 0.30 triggers at X0 > 0.25.
                if ((X0 > Xf - SIZE_X) && (State == STATE_RIGHT) && (mStartX < Xf - SIZE_X))
                    UpdateStates(matrix);
            }

            return;
        }

        /// <summary>
        /// Advances a launch by one phase and sets its next target. It does nothing in STATE_STOP
        /// or in non-launch states.
        /// </summary>
        public void UpdateStates(cBall[][] matrix)
        {
            bool CellFound = false;

            switch (State)
            {
                // The column is mPower / 2 with integer division, and the horizontal target is
                // mPower × 0.0245 right of cHelp.GetPosXBall(); for example, power 7 gives column
                // 3 and an offset of 0.1715. The horizontal speed starts at 0.56 times the current
                // vertical speed and then changes by -0.0002 per step.
                case STATE_UP:
                    State++;
                    mCellX = mPower / 2;
                    mCellY = -1;
                    Xf = cHelp.GetPosXBall() + mPower * 0.0245f;
                    mBallSpeedX = mBallSpeedY * 0.56f;
                    mAccelerationX = -0.0002f;
                    mStartX = X0;
                    break;
                case STATE_RIGHT:
                    State++;
                    // Scans column mCellX from row BLOQ_NARANJA (14) toward row 0, stopping at the
                    // first occupied cell. Each empty row that passes the test overwrites mCellY,
                    // so the last one accepted before the block wins. A row whose parity matches
                    // mPower passes at once. Otherwise, an odd row needs column 0 or an empty cell
                    // to its left, and an even row needs column 5 or an empty cell to its right.
                    for (int Y = BLOQ_NARANJA; ((Y >= 0) && !CellFound); Y--)
                    {
                        if (matrix[mCellX][Y] == null)
                        {
                            if (Y % 2 == mPower % 2)
                                mCellY = Y;
                            else
                                if (Y % 2 == 1)
                                {
                                    if (mCellX == 0)
                                        mCellY = Y;
                                    else
                                        if (matrix[mCellX - 1][Y] == null)
                                            mCellY = Y;
                                }
                                else
                                {
                                    if (mCellX == 5)
                                        mCellY = Y;
                                    else
                                        if (matrix[mCellX + 1][Y] == null)
                                            mCellY = Y;
                                }
                        }
                        else
                            CellFound = true;
                    }

                    // The landing row sets Yf by adding 0.054 per row plus BALL_SPEED_X to
                    // cHelp.GetPosYBall(); for example, row 3 adds 0.172. The vertical speed
                    // becomes -0.4 times the current horizontal speed, so it is negative while
                    // mBallSpeedX is positive.
                    Yf = (cHelp.GetPosYBall() + mCellY * 0.054f) + BALL_SPEED_X;
                    mBallSpeedY = -0.4f * mBallSpeedX;
                    mAccelerationX = -0.0001f;
                    break;
                // Reaching the target in STATE_DOWN ends the launch: the piece moves to STATE_STOP
                // and is no longer drawn.
                case STATE_DOWN:
                    State++;
                    NoRender = true;
                    break;
            }
        }

        /// <summary>
        /// Draws TextBall and then the layers its kind owns, all at the current centre, with
        /// TextAnimacion shown only while mShowAnim is set. TextBall is drawn at angle 0 each time,
        /// so only TextCenefa and TextFlecha show accumulated rotation.
        /// </summary>
        public void Render()
        {
            if (!NoRender)
            {
                TextBall.SetRelativePos(X0, Y0);
                TextBall.SetAngle(0);
                TextBall.Render();
                if (GetTypeBall() == BALL_NORMAL)
                {
                    TextCenefa.SetRelativePos(X0, Y0);
                    TextCenefa.Render();
                    if (mShowAnim)
                    {
                        TextAnimacion.SetRelativePos(X0, Y0);
                        TextAnimacion.Render();
                    }
                }
                else if ((GetTypeBall() == UP) || (GetTypeBall() == DOWN))
                {
                    TextCenefa.SetRelativePos(X0, Y0);
                    TextCenefa.Render();
                    TextFlecha.SetRelativePos(X0, Y0);
                    TextFlecha.Render();
                    if (mShowAnim)
                    {
                        TextAnimacion.SetRelativePos(X0, Y0);
                        TextAnimacion.Render();
                    }
                }
                else if (GetTypeBall() == BLOQ)
                {
                    if (mShowAnim)
                    {
                        TextAnimacion.SetRelativePos(X0, Y0);
                        TextAnimacion.Render();
                    }
                }
            }
       }

        /// <summary>
        /// Rewinds every layer the kind owns and sets TextBall back to forward playback, which
        /// Animate flips for COLOURLESS pieces.
        /// </summary>
        public void ResetAnim()
        {
            TextBall.SetDirection(true);
            TextBall.AnimReset();

            if (GetTypeBall() == BALL_NORMAL)
            {
                TextCenefa.AnimReset();
                TextAnimacion.AnimReset();
            }
            else
                if ((GetTypeBall() == cBall.UP) || (GetTypeBall() == cBall.DOWN))
                {
                    TextCenefa.AnimReset();
                    TextFlecha.AnimReset();
                    TextAnimacion.AnimReset();
                }
                else if (GetTypeBall() == cBall.BLOQ)
                {
                    TextAnimacion.AnimReset();
                }
        }

        public int GetColor()
        {
            return mColor;
        }

        /// <summary>
        /// Returns mColor % 10 for codes up to DOWN_VERDE (38), else 0. With NoBloq true, BLOQ
        /// codes also give 0, so BLOQ_ROJA (15) yields 0, or 5 when NoBloq is false.
        /// </summary>
        public int GetBaseColor(bool NoBloq)
        {
            if ((mColor <= DOWN_VERDE) && ((mColor < BLOQ_AZUL) || (mColor > BLOQ_VERDE) || (!NoBloq)))
                return mColor % 10;

            return 0;
        }
        /// <summary>
        /// The parameterless form treats BLOQ pieces as having no base colour; LoadTexture calls it
        /// for plain, UP and DOWN pieces.
        /// </summary>
        public int GetBaseColor()
        {
            return GetBaseColor(true);
        }

        /// <summary>
        /// Classifies the code by range. Codes between ranges, such as 9 or 46, give -1, and
        /// LoadTexture then sets no frame range and creates no extra layer.
        /// </summary>
        public int GetTypeBall()
        {
            if ((mColor >= AZUL) && (mColor <= VERDE))
                return BALL_NORMAL;

            if ((mColor >= BLOQ_AZUL) && (mColor <= BLOQ_VERDE))
                return BLOQ;

            if ((mColor >= UP_AZUL) && (mColor <= UP_VERDE))
                return UP;

            if ((mColor >= DOWN_AZUL) && (mColor <= DOWN_VERDE))
                return DOWN;

            if ((mColor >= RAINBOW) && (mColor <= EXP_BOMB))
                return SPECIAL;

            if ((mColor >= CORTEZA) && (mColor <= NUCLEO))
                return ROCK;

            if ((mColor >= CORTEZA_ROMP) && (mColor <= NUCLEO_ROMP))
                return ROMP;

            return -1;
        }

        public int GetState()
        {
            return State;
        }

        /// <summary>
        /// Sets the state with no other change; targets, speeds and the sound flag are left as they
        /// are.
        /// </summary>
        public void SetState(int newState)
        {
            State = newState;
        }

        /// <summary>
        /// Starts a launch in STATE_UP toward Yf = 0.857 without changing Xf. Power / 2000.0f is
        /// float division, so power 10 gives an initial speed of 0.042 + 0.005 = 0.047.
        /// </summary>
        public void Launched(int Power)
        {
            State = STATE_UP;
            mPower = Power;
            Yf = 0.857f;
            mBallSpeedY = 42.0f/1000.0f + Power/2000.0f;
            mAccelerationY = -0.0014f;
            mAccelerationX = 0;
        }

        /// <summary>
        /// Replaces the code and rebuilds the layers; position, state and mShowAnim are kept.
        /// </summary>
        public void SetColor(int Color)
        {
            mColor = Color;
            // The layers of the old colour are released, and LoadTexture builds the new ones.
            Dispose();
            TextBall = new ADImage();
            LoadTexture();
        }

        /// <summary>
        /// Returns the flag and then sets it, so after a new target the first call gives false and
        /// later calls give true. GAS pieces always give true without touching the flag.
        /// </summary>
        public bool GetPlayedSound()
        {
            if (mColor == GAS)
                return true;

            bool value = mPlayedSound;
            mPlayedSound = true;
            return value;
        }

        /// <summary>
        /// Adds the angle to the layer that turns for this kind: TextCenefa for plain, UP and DOWN
        /// pieces, and TextBall for BLOQ, rock and broken rock. Special pieces have TextBall reset
        /// to 0 instead, and codes of kind -1 are left alone.
        /// </summary>
        public void Rotate(float angle)
        {
            switch (GetTypeBall())
            {
                case BALL_NORMAL:
                    TextCenefa.SetAngle(TextCenefa.GetAngle() + angle);
                    break;
                case UP:
                    TextCenefa.SetAngle(TextCenefa.GetAngle() + angle);
                    break;
                case DOWN:
                    TextCenefa.SetAngle(TextCenefa.GetAngle() + angle);
                    break;
                case BLOQ:
                    TextBall.SetAngle(TextBall.GetAngle() + angle);
                    break;
                case SPECIAL:
                    TextBall.SetAngle(0);
                    break;
                case ROCK:
                    TextBall.SetAngle(TextBall.GetAngle() + angle);
                    break;
                case ROMP:
                    TextBall.SetAngle(TextBall.GetAngle() + angle);
                    break;
                case GAS:
                    TextBall.SetAngle(0);
                    break;
            }
        }

        /// <summary>
        /// Advances the kind's animation one step and returns true when a full cycle has just
        /// finished, rewinding it for the next cycle. Kinds with no animation here return true at
        /// once.
        /// </summary>
        public bool Animate()
        {
            int TypeBall = GetTypeBall();

            switch (TypeBall)
            {
                case BALL_NORMAL:
                case BLOQ:
                    if (TextAnimacion.GetEnd())
                    {
                        TextAnimacion.AnimReset();
                        return true;
                    }
                    else
                    {
                        TextAnimacion.Update();
                        return false;
                    }
                case UP:
                case DOWN:
                    // UP and DOWN pieces finish only when both TextAnimacion and TextFlecha have
                    // ended; until then both keep being updated.
                    if (TextAnimacion.GetEnd() && TextFlecha.GetEnd())
                    {
                        TextAnimacion.AnimReset();
                        TextFlecha.AnimReset();
                        return true;
                    }
                    else
                    {
                        TextAnimacion.Update();
                        TextFlecha.Update();
                        return false;
                    }
                case SPECIAL:
                    switch (mColor)
                    {
                        // COLOURLESS plays forward, then backward. The end of the forward pass
                        // reverses direction and returns false; only the end of the backward pass
                        // returns true, leaving the direction forward again.
                        case COLOURLESS:
                            if (TextBall.GetEnd())
                            {
                                if (TextBall.GetDirection())
                                {
                                    TextBall.SetDirection(false);
                                    TextBall.AnimReset();
                                    return false;
                                }
                                else
                                {
                                    TextBall.SetDirection(true);
                                    TextBall.AnimReset();
                                    return true;
                                }
                            }
                            else
                            {
                                TextBall.Update();
                                return false;
                            }
                        case BOMB:
                        case GAS:
                            if (TextBall.GetEnd())
                            {
                                TextBall.AnimReset();
                                return true;
                            }
                            else
                            {
                                TextBall.Update();
                                return false;
                            }
                        // RAINBOW and EXP_BOMB have no cycle here and report done immediately.
                        default:
                            return true;
                    }
                default:
                    return true;
            }
        }

        /// <summary>
        /// Toggles the TextAnimacion overlay in Render; Animate advances it whether or not it is
        /// shown.
        /// </summary>
        public void showAnim(bool show)
        {
            mShowAnim = show;
        }
    }
}
