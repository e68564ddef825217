/*
 * Runs the ball grid of one puzzle level: it parses a level file into a 6-column by 15-row matrix,
 * deals the player a current and a next ball, and advances a frame-driven state machine from
 * Update. A shot passes through STATE_UPDATING_BALLS (animation and landing), STATE_MOVING (gas
 * balls rise, the rest settle toward row 0), STATE_ELIMINATE and STATE_ELIMINATING (match marking
 * and effects, looping back to moving), then STATE_VERIFY_END_LEVEL and STATE_MOVE_FOSO before
 * input resumes in STATE_IDLE. Along that path the matrix, the shared grid origin kept in cHelp,
 * the pit (cFoso), the alien's score and mood, and the cFXManager are read and changed. Init must
 * run before loadLevel. The state machine pauses on any frame in which cFXManager.Update returns
 * true.
 */
namespace PlanetDelta
{
    using System;
    using System.IO;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;

    /// <summary>
    /// Cells are addressed [column][row] and odd rows are drawn 0.025 further right, so a cell's
    /// diagonal neighbors are (column - 1, row ± 1) on even rows and (column + 1, row ± 1) on odd
    /// rows; matching, falling, rising, chained effects and placement all share that parity rule.
    /// </summary>
    internal class cBallsManager
    {
        /// <summary>
        /// Values for mState that Update dispatches on each frame. STATE_LEVEL_COMPLETED and
        /// STATE_GAME_OVER end the shot cycle, because Update skips its whole switch while either
        /// is set; SetState can still force any value from outside.
        /// </summary>
        public const int STATE_IDLE = 0;
        public const int STATE_UPDATING_BALLS = 1;
        public const int STATE_MOVING = 3;
        public const int STATE_ELIMINATE = 4;
        public const int STATE_ELIMINATING = 5;
        public const int STATE_LEVEL_COMPLETED = 6;
        public const int STATE_GAME_OVER = 7;
        public const int STATE_VERIFY_END_LEVEL = 8;
        public const int STATE_MOVE_FOSO = 9;
        public const int STATE_SWITCH_BALL = 10;

        /// <summary>
        /// Holds 6 column arrays; the constructor gives each one 15 row slots. A null slot means an
        /// empty cell, which EmptyBall and every scan in this class rely on.
        /// </summary>
        private cBall[][] matrix = new cBall[6][];
        /// <summary>
        /// Set when a launched ball has been written into the matrix; the next STATE_IDLE frame
        /// consumes it by moving the next ball's color into the current slot and drawing a fresh
        /// next ball.
        /// </summary>
        private bool NeedBall;
        /// <summary>
        /// initBall1 is the ball the launcher fires and initBall2 the one waiting behind it. Swaps,
        /// purchases and queue advances only change their colors, positions and target heights; the
        /// two objects themselves are created once in Init and reused.
        /// </summary>
        public cBall initBall1, initBall2;
        /// <summary>
        /// Indexed by base color minus 1. UpdateActiveColors sets an entry when any grid ball has
        /// that base color, and NextBall deals only colors whose entry is true.
        /// </summary>
        private bool[] ActiveColors = new bool[8];
        /// <summary>
        /// Grid ball currently playing its idle animation, picked at random in STATE_IDLE. At most
        /// one animates at a time, and a launch stops it early.
        /// </summary>
        private cBall mAnimBall;
        private int mState;
        /// <summary>
        /// Shots left before the pit rises. loadLevel sets it from the difficulty, each launch
        /// subtracts one, and a shot that eliminated something gets that one back in
        /// STATE_VERIFY_END_LEVEL. At 0 the grid shakes in STATE_IDLE; below 0 MoveFoso raises the
        /// pit and resets it to 0.
        /// </summary>
        private int Temblor;
        private cFoso mFoso;
        /// <summary>
        /// Raised by an elimination round, by a bomb launch, or by a shot landing against a
        /// BOMB-colored ball; STATE_VERIFY_END_LEVEL consumes it to refund the Temblor decrement of
        /// that shot.
        /// </summary>
        private bool Eliminated;
        /// <summary>
        /// Target Y of the grid origin; MovematrixUp eases the origin in cHelp toward it. Each pit
        /// rise adds INCR_FOSO, each accepted pit drop subtracts it, and UpdateEliminating keeps it
        /// from going below its starting value of 0.1.
        /// </summary>
        private float posFinalY;
        /// <summary>
        /// Number of pit steps the grid has climbed. VerifyEndLevel uses it to pick the losing row,
        /// 14 minus altura, and it is added to a ball's row when choosing the alien's mood.
        /// </summary>
        private int altura;
        private cFXManager mFXManager;
        private cAlien mAlien;
        private ADImage mHelpBall;
        /// <summary>
        /// Shots that still show the landing preview. It is decremented once per launch while
        /// positive; a negative value is never decremented, so the preview then stays available for
        /// the whole level.
        /// </summary>
        private int mHelps;
        private ADImage mBuyBomb;
        private ADImage mBuyRainbow;
        /// <summary>
        /// Each purchase is allowed once until Init clears these flags again; loadLevel leaves them
        /// untouched.
        /// </summary>
        private bool mBoughtBomb;
        private bool mBoughtRainbow;
        private int i0;
        private int j0;
        private int Incremento;
        /// <summary>
        /// Color code, 1 to 8, last returned by NextBall; used to reroll an immediate repeat of the
        /// same color.
        /// </summary>
        private int PreviousBall;
        /// <summary>
        /// Direction of the idle shake: true drifts the grid origin right until its X passes
        /// 0.3775, false drifts it left until it falls below 0.3765, so it oscillates in that
        /// narrow band.
        /// </summary>
        private bool right = true;
        /// <summary>
        /// S2_NORMAL, S2_ESPERA and S2_PRISA select Normal, Espera and Prisa on the alien and the
        /// matching in-game music.
        /// </summary>
        private int AlienState;
        /// <summary>
        /// Marks that the shot just fired was a bomb, so UpdateMoving detonates every EXP_BOMB ball
        /// once the grid has stopped moving.
        /// </summary>
        private bool mThrowedBomb;
        /// <summary>
        /// Lets the charging sounds start only once per charge; a release sets it back to true.
        /// </summary>
        private bool mSoundsLauncher;
        /// <summary>
        /// Normal and rainbow balls cleared since the last scoring. They accumulate over every
        /// elimination round of one shot, so a cascade is scored as one combo when CalculatePoints
        /// runs and resets them.
        /// </summary>
        private int mActualCombo;
        private int mActualComboRainbow;
        /// <summary>
        /// The ball animated last, so the random picker in STATE_IDLE does not replay the same ball
        /// twice in a row.
        /// </summary>
        private cBall lastAnimBall;
        /// <summary>
        /// Set once Temblor is 0 at the end of a shot; VerifyEndLevel then starts the alien's mood
        /// at S2_ESPERA instead of S2_NORMAL. Only loadLevel sets it back to false.
        /// </summary>
        private bool mFosoMov;
        /// <summary>
        /// Allocates the 6 by 15 grid storage, the effects manager and the three HUD sprites; the
        /// level itself comes later from Init and loadLevel.
        /// </summary>
        public cBallsManager()
        {
            for (int i = 0; i < 6; i++)
            {
                this.matrix[i] = new cBall[15];
            }

            this.mFXManager = new cFXManager();

            // The preview marker is one 64 by 64 frame of the ball sheet, frame (14, 4) set as
            // both first and last frame so it shows a single image; it stays hidden until the
            // launcher is charged.
            this.mHelpBall = new ADImage();
            this.mHelpBall.AddImage("Texture/Bolas", false, false);
            this.mHelpBall.CreateAnim(64f, 64f);
            this.mHelpBall.SetDelay(1f);
            this.mHelpBall.SetFirstFrame(14, 4);
            this.mHelpBall.SetLastFrame(14, 4);
            this.mHelpBall.SetVisible(false);

            this.AlienState = cAlien.S2_NORMAL;

            this.mBuyBomb = new ADImage();
            this.mBuyBomb.AddImage("Texture/Compra_Bomba", false, false);
            this.mBuyBomb.SetRelativePos(0.692f, 0.608f);

            this.mBuyRainbow = new ADImage();
            this.mBuyRainbow.AddImage("Texture/Compra_Arcoiris", false, false);
            this.mBuyRainbow.SetRelativePos(0.692f, 0.635f);

            // Both purchase icons start dimmed at alpha 0.2; RenderBuyable recomputes their alpha
            // every frame from the score and purchase state.
            this.mBuyBomb.SetAlpha(0.2f);
            this.mBuyRainbow.SetAlpha(0.2f);

            // Calculamos escalado en función de los píxeles de la pantalla
            this.mHelpBall.SetScale(cStaticVars.graphics.PreferredBackBufferWidth / 1280f, cStaticVars.graphics.PreferredBackBufferHeight / 1024f);
            // For a 1920 by 1080 back buffer each pair of factors is 1.5 and about 1.055,
            // stretching art laid out for 1280 by 1024 to the actual resolution.
            this.mBuyBomb.SetScale(cStaticVars.graphics.PreferredBackBufferWidth / 1280f, cStaticVars.graphics.PreferredBackBufferHeight / 1024f);
            this.mBuyRainbow.SetScale(cStaticVars.graphics.PreferredBackBufferWidth / 1280f, cStaticVars.graphics.PreferredBackBufferHeight / 1024f);
        }

        /// <summary>
        /// Libera los recursos de la clase
        /// </summary>
        public void Dispose()
        {
            // Only the effects manager reference is dropped, so Update and RenderFX, which both
            // call it, must not be used after this.
            this.mFXManager = null;
        }

        /// <summary>
        /// Establece un estado para el cBallsManager.
        /// </summary>
        /// <param name="type">Estado.</param>
        public void SetState(int type)
        {
            // No validation: a value outside the STATE_ constants makes Update's switch match no
            // case, so nothing advances until the state is set again.
            this.mState = type;
        }

        /// <summary>
        /// Pausa la OST y el sonido del laser
        /// </summary>
        public void pause()
        {
            // Stops controller rumble and the looping laser charge sound, then plays the pause
            // cue.
            PlanetDelta.buttonStates1.stopRumbling();
            cMusicManager.pauseLaser();
            cMusicManager.playSound("pausa");
        }
        
        public void alarm()
        {
            cMusicManager.playSound("alarm");
        }
        /// <summary>
        /// Reports whether the bomb was bought since the last Init.
        /// </summary>
        public bool boughtBomb()
        {
            return this.mBoughtBomb;
        }

        public bool boughtRainbow()
        {
            return this.mBoughtRainbow;
        }

        /// <summary>
        /// Inicializa el cBallsManager.
        /// </summary>
        /// <param name="Foso">Referencia a un foso.</param>
        /// <param name="Alien">Referencia a un alien.</param>
        /// <returns>True si todo va bien.</returns>
        public bool Init(cFoso Foso, cAlien Alien)
        {
            // Clears all 90 cells, resets effects and creates new queue ball objects. It must
            // precede loadLevel, which initializes initBall1 and initBall2 and reads mAlien.
            this.InitMatrix();
            this.mFXManager.Init();

            this.initBall1 = new cBall();
            this.initBall2 = new cBall();

            this.NeedBall = false;

            this.mActualCombo = 0;
            this.mActualComboRainbow = 0;

            this.mAnimBall = null;
            // Starting in STATE_UPDATING_BALLS lets the first frames animate the queue balls into
            // their slots before STATE_IDLE reads any input.
            this.mState = STATE_UPDATING_BALLS;
            this.mFoso = Foso;

            // altura and posFinalY describe the pit's height. They are reset here and not in
            // loadLevel, so a level loaded without a new Init keeps the previous height.
            this.altura = 0;

            this.posFinalY = 0.1f;
            this.mAlien = Alien;
            this.mBoughtBomb = false;
            this.mBoughtRainbow = false;
            this.mSoundsLauncher = true;

            return true;
        }

        /// <summary>
        /// Carga un nivel determinado.
        /// </summary>
        /// <param name="fileName">Path para el archivo asociado al nivel.</param>
        /// <param name="Scene">Número de la escena (necesario para seleccionar la OST).</param>
        /// <param name="numHelps">Número de ayudas disponibles desde el Mapa en este nivel.</param>
        /// <param name="play">Si es falso, no actualiza la música del juego.</param>
        /// <returns>True si no hay excepciones.</returns>
        public bool loadLevel(string fileName, int Scene, int numHelps, bool play)
        {
            // Restores the shared grid origin in cHelp before any ball position below is computed
            // from it.
            cHelp.reset();

            TextReader tr;
            try
            {
                // If the file cannot be opened, false is returned before any cell is written.
                // loadLevel never clears the matrix itself; that is done by Init.
                tr = new StreamReader("Content/" + fileName);
            }
            catch (Exception)
            {

                return false;
            }

            // Fixed buffer of 100 characters. Each file line is copied in and terminated with char
            // 0, which is not a digit or comma and so ends the field loop.
            char[] line = new char[100];
            float controlLine = 0;

            // Exactly 15 lines are read. The first line read fills row 14 and the last fills row
            // 0, because each ball is placed at row 14 - lines.
            for (int lines = 0; lines < 15; lines++)
            {
                char[] auxLine = tr.ReadLine().ToCharArray();

                for (int i = 0; i < auxLine.Length; i++)
                {
                    line[i] = auxLine[i];
                }

                line[auxLine.Length] = (char)0;

                int index = 0;
                int temp = 0;
                char character = line[index];
                int col = 0;
                // Fields are comma-separated decimal numbers. A digit accumulates into temp; a
                // comma after a nonzero value places a ball and moves to the next column; an empty
                // or zero field only skips a column. For "1,,3", type 1 goes in column 0, column 1
                // stays empty, and type 3 is placed after the loop in column 2.
                while (character == '1' || character == '2' || character == '3' || character == '4' || character == '5' || character == '6' || character == '7' || character == '8' || character == '9' || character == '0' || character == ',')
                {
                    if (character == ',')
                    {
                        if (temp != 0)
                        {
                            this.NewBall(temp, col, 14 - lines);
                            // Only types below 10 receive a random starting rotation; larger type
                            // codes are placed without one.
                            if (temp < 10)
                            {
                                this.matrix[col][(14 - lines)].Rotate(cCalc.randomNatural(0, 359) + 1);
                            }
                            temp = 0;
                            col++;
                        }
                        else if (temp == 0)
                        {
                            col++;
                        }
                    }
                    else
                    {
                        temp = temp * 10;
                        // Turns the ASCII digit into its value: '7' is 55 - 48 = 7, and "12"
                        // accumulates as 1 * 10 + 2 = 12.
                        temp = temp + ((int)character - 48);
                    }

                    index++;
                    character = line[index];
                }

                // The last field has no trailing comma, so a value still pending when the loop
                // stops is placed here in the current column.
                if (temp != 0)
                {
                    this.NewBall(temp, col, 14 - lines);
                    controlLine += col + (14 - lines * 100);
                    if (temp < 10)
                    {
                        this.matrix[col][(14 - lines)].Rotate(cCalc.randomNatural(0, 359) + 1);
                    }
                }

                temp = 0;
            }

            // Actualizamos estado del alien

            this.AlienState = cAlien.S2_NORMAL;

            // The mood follows the highest occupied row plus altura. Rows are scanned upward, so a
            // higher ball overrides a lower one. At altura 0 a top ball in row 8 gives S2_ESPERA,
            // one in row 11 gives S2_PRISA, and balls no higher than row 6 keep S2_NORMAL.
            for (int i = 0; i < 15; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    if (!this.EmptyBall(j, i))
                    {
                        this.matrix[j][i].Rotate(0);

                        // Actualizamos la canción inicial

                        if (i + this.altura > 6 && i + this.altura <= 10)
                        {
                            this.AlienState = cAlien.S2_ESPERA;
                        }
                        else if (i + this.altura > 10)
                        {
                            this.AlienState = cAlien.S2_PRISA;
                        }
                    }
                }
            }

            switch (this.AlienState)
            {
                case cAlien.S2_ESPERA:
                    this.mAlien.Espera();
                    break;
                case cAlien.S2_NORMAL:
                    this.mAlien.Normal();
                    break;
                case cAlien.S2_PRISA:
                    this.mAlien.Prisa();
                    break;
            }

            if (play)
            {
                // With play false the mood is still applied to the alien; only the music change is
                // skipped.
                cMusicManager.playInGameMusic(Scene, this.AlienState);
            }

            this.mHelps = numHelps;

            // Easy allows 15 shots before the shake starts, medium and hard 10 each; any other
            // difficulty value leaves Temblor at whatever it held before.
            switch (PlanetDelta.saveData.difficulty)
            {
                case (int)cSaveGameManager.EDifficulty.eFacil:
                    this.Temblor = 15;
                    break;
                case (int)cSaveGameManager.EDifficulty.eMedio:
                    this.Temblor = 10;
                    break;
                case (int)cSaveGameManager.EDifficulty.eDificil:
                    this.Temblor = 10;
                    break;
            }
            // Clears the flag that VerifyEndLevel uses to start the mood at S2_ESPERA.
            this.mFosoMov = false;

            tr.Close();
            // ActiveColors must describe the loaded grid before NextBall runs, so the first two
            // balls are dealt from colors that actually appear in the level.
            this.UpdateActiveColors();
            // The current ball starts at the next-ball slot and slides to its own slot, while the
            // next ball starts at y -0.208 and slides into the next-ball slot. The first draw
            // skips the duplicate check; the second rerolls once if it repeats the first.
            this.initBall1.Init(this.NextBall(false), cHelp.POSX_BALL_INIT, cHelp.POSY_BALL2_INIT);
            this.initBall1.SetEndPosY(cHelp.POSY_BALL1_INIT);
            this.initBall2.Init(this.NextBall(true), cHelp.POSX_BALL_INIT, -0.20820314f);
            this.initBall2.SetEndPosY(cHelp.POSY_BALL2_INIT);
            return true;
        }

        /// <summary>
        /// Inicializa la matriz de bolas asignando null a todos sus elementos.
        /// </summary>
        private void InitMatrix()
        {
            // Every one of the 90 cells ends up null, which is the empty marker for the rest of
            // the class.
            for (int i = 0; i < 15; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    this.DeleteBall(j, i);
                    this.matrix[j][i] = null;
                }
            }
        }

        /// <summary>
        /// Actualiza el estado del cBallsManager.
        /// </summary>
        /// <param name="controls">Referencia a un cControlPad (mando del jugador).</param>
        /// <param name="launcher">Referencia a un cLauncher (las balas del jugador).</param>
        /// <param name="scene">Número de la escena (necesario para la OST).</param>
        public void Update(cControlPad controls, cLauncher launcher, int scene)
        {
            // Idle animation: on a STATE_IDLE frame with no ball animating, one random cell is
            // tried. An empty cell, the (i0, j0) cell, or the ball animated last time means no
            // animation starts this frame, and another cell is tried on the next one.
            if (this.mAnimBall == null && this.mState == STATE_IDLE)
            {
                int i = cCalc.randomNatural(0, 6);
                int j = cCalc.randomNatural(0, 15);

                if ((this.i0 != i) || (this.j0 != j))
                {
                    this.mAnimBall = this.matrix[i][j];
                    if (this.mAnimBall != null)
                    {
                        if (this.lastAnimBall == this.mAnimBall)
                        {
                            this.mAnimBall = null;
                        }
                        else
                        {
                            this.mAnimBall.showAnim(true);
                        }
                    }
                }
            }
            else if (this.mAnimBall != null)
            {
                // Animate returns true when the animation has finished; the slot is then freed for
                // a new random pick.
                this.lastAnimBall = this.mAnimBall;
                if (this.mAnimBall.Animate() == true)
                {
                    this.mAnimBall.showAnim(false);
                    this.mAnimBall = null;
                }
            }

            // Runs every frame, before the effects check, regardless of state.
            if (this.mAlien.playExtraLife() == true)
            {
                cMusicManager.playSound("vidaextra2");
            }

            // While the effects manager returns true, none of the state handling below runs, so
            // every state change waits for the running effects, which receive the matrix, to
            // finish.
            if (!this.mFXManager.Update(this.matrix, this.mAlien))
            {
                if ((this.mState != STATE_LEVEL_COMPLETED) && (this.mState != STATE_GAME_OVER))
                {
                    switch (this.mState)
                    {
                        case STATE_IDLE:
                            // A ball landed on the last shot, so the queue advances.
                            // VerifyEndLevel runs first for its mood and music refresh, but the
                            // state it sets is replaced by STATE_UPDATING_BALLS below so the queue
                            // balls can animate into place.
                            if (this.NeedBall)
                            {
                                this.VerifyEndLevel(scene);
                                this.NeedBall = false;
                                // The old next ball's color moves into the current slot.
                                // ActiveColors is refreshed before the new next ball is drawn, so
                                // colors cleared by the last shot are no longer dealt.
                                this.initBall1.Init(this.initBall2.GetColor(), cHelp.POSX_BALL_INIT, cHelp.POSY_BALL2_INIT);
                                this.initBall1.SetEndPosY(cHelp.POSY_BALL1_INIT);
                                this.UpdateActiveColors();
                                this.initBall2.Init(this.NextBall(true), cHelp.POSX_BALL_INIT, -0.20820314f);
                                this.initBall2.SetEndPosY(cHelp.POSY_BALL2_INIT);
                                this.mState = STATE_UPDATING_BALLS;
                                return;
                            }

                            // Shake: with no shots left before the pit moves, the grid origin
                            // drifts by FOSO_VELOCITY_X per frame and turns at the 0.3775 and
                            // 0.3765 bounds; the pit moves with it and tiembla re-places every
                            // ball's X.
                            if (this.Temblor == 0)
                            {
                                if (this.right)
                                {
                                    if (cHelp.GetPosXBall() <= 0.3775f)
                                    {
                                        cHelp.SetPosXBall(cHelp.GetPosXBall() + cHelp.FOSO_VELOCITY_X);
                                        this.mFoso.PosX += cHelp.FOSO_VELOCITY_X;
                                    }
                                    else
                                    {
                                        this.right = false;
                                    }
                                }
                                else
                                {
                                    if (cHelp.GetPosXBall() >= 0.3765f)
                                    {
                                        cHelp.SetPosXBall(cHelp.GetPosXBall() - cHelp.FOSO_VELOCITY_X);
                                        this.mFoso.PosX -= cHelp.FOSO_VELOCITY_X;
                                    }
                                    else
                                    {
                                        this.right = true;
                                    }
                                }

                                this.tiembla();
                            }

                            // The launcher's release fires the charged shot and its pulse is charging.
                            // Any other state lets the buttons swap or buy.
                            if (launcher.State() == cLauncher.LAUNCHER_STATE_RELEASE)
                            {
                                this.mThrowedBomb = false;
                                this.mSoundsLauncher = true;

                                // Firing ends the shake: the origin snaps back to POSX_BALL_FOSO,
                                // the pit returns to X 0 and the balls are re-placed, so the shot
                                // travels against the rest position.
                                if (cHelp.GetPosXBall() != cHelp.POSX_BALL_FOSO)
                                {
                                    cHelp.SetPosXBall(cHelp.POSX_BALL_FOSO);
                                    this.mFoso.PosX = 0;
                                    this.tiembla();
                                }

                                // The launcher power, truncated to int, is handed to the ball. The
                                // preview code below reads the same value as a column (power / 2)
                                // plus a row parity bit (power % 2).
                                this.initBall1.Launched((int)(launcher.GetPower()));

                                // EXP_BOMB is the bomb color set by the purchase below. Counting the
                                // shot as an elimination returns the launch to Temblor, so a bomb
                                // never brings the pit closer.
                                if (this.initBall1.GetColor() == cBall.EXP_BOMB)
                                {
                                    this.mThrowedBomb = true;
                                    this.Eliminated = true;
                                }

                                this.mState = STATE_UPDATING_BALLS;
                                this.Temblor--;
                                this.mHelpBall.SetVisible(false);
                                if (this.mHelps > 0)
                                {
                                    this.mHelps--;
                                }

                                // Charging sounds are stopped here; mSoundsLauncher was set back
                                // to true above so the next charge starts them again.
                                cMusicManager.stopSound("laser");
                                cMusicManager.stopSound("pulsador");
                                cMusicManager.playSound("lanzamiento");
                                // Any running idle animation is reset and hidden before the shot
                                // travels.
                                if (this.mAnimBall != null)
                                {
                                    this.mAnimBall.ResetAnim();

                                    this.mAnimBall.showAnim(false);

                                    this.mAnimBall = null;
                                }
                            }
                            else
                            {
                                // While the launcher is charging, the landing preview is shown
                                // when helps remain (positive) or are unlimited (negative).
                                if (launcher.State() == cLauncher.LAUNCHER_STATE_PULSE)
                                {
                                    if ((this.mHelps > 0) || (this.mHelps < 0))
                                    {
                                        int val = (int)(launcher.GetPower());

                                        float x = cHelp.GetPosXBall() + (val * 0.0245f);
                                        // The power selects a column and a row parity: for a power
                                        // of 5, cellX is 5 / 2 = 2, the odd bit 1 is kept, and the
                                        // marker X is the origin plus 5 * 0.0245 = 0.1225.
                                        int cellX = val / 2;
                                        int cellY = -1; // Si no se encuentra ningún lugar valido no se dibuja
                                        bool ok = false;
                                        // Scans the column from row 14 toward row 0 and stops at
                                        // the first occupied cell; the last empty cell that passed
                                        // the parity test, the lowest-numbered one, is kept. A
                                        // cell of the power's parity always qualifies; otherwise
                                        // an odd row needs its left neighbor empty or column 0,
                                        // and an even row needs its right neighbor empty or column
                                        // 5.
                                        for (int cellYTemp = 14; (cellYTemp >= 0) && !ok; cellYTemp--)
                                        {
                                            if (this.matrix[cellX][cellYTemp] == null)
                                            {
                                                if (cellYTemp % 2 == (val % 2))
                                                {
                                                    cellY = cellYTemp;
                                                }
                                                else if (cellYTemp % 2 == 1)
                                                {
                                                    if (cellX == 0)
                                                    {
                                                        cellY = cellYTemp;
                                                    }
                                                    else if (this.matrix[cellX - 1][cellYTemp] == null)
                                                    {
                                                        cellY = cellYTemp;
                                                    }
                                                }
                                                else if (cellX == 5)
                                                {
                                                    cellY = cellYTemp;
                                                }
                                                else if (this.matrix[cellX + 1][cellYTemp] == null)
                                                {
                                                    cellY = cellYTemp;
                                                }
                                            }
                                            else
                                            {
                                                ok = true;
                                            }
                                        }

                                        // The marker sits at the origin Y plus the row times
                                        // DESPY_BALL; rows whose parity differs from the power bit
                                        // get 0.01 added, except row 0, which uses the plain
                                        // value.
                                        float y;
                                        if (cellY == 0)
                                        {
                                            y = cHelp.GetPosYBall() + (cellY * cHelp.DESPY_BALL);
                                        }
                                        else if (cellY % 2 != val % 2)
                                        {
                                            y = cHelp.GetPosYBall() + (cellY * cHelp.DESPY_BALL) + 0.01f;
                                        }
                                        else
                                        {
                                            y = cHelp.GetPosYBall() + (cellY * cHelp.DESPY_BALL);
                                        }

                                        // Fewer than 5 remaining helps fade the marker: 4 gives
                                        // alpha 0.8 and 1 gives 0.2. Five or more, or a negative
                                        // (unlimited) count, keeps it fully opaque.
                                        if (this.mHelps > 0 && this.mHelps < 5)
                                        {
                                            this.mHelpBall.SetAlpha(mHelps * 0.2f);
                                        }
                                        else
                                        {
                                            this.mHelpBall.SetAlpha(1.0f);
                                        }
                                        this.mHelpBall.SetRelativePos(x, y);
                                        this.mHelpBall.SetVisible(true);
                                    }

                                    // The pulse and laser sounds start only on the first charging
                                    // frame; the flag stays false until the next release.
                                    if (this.mSoundsLauncher)
                                    {
                                        cMusicManager.playSound("pulsador");
                                        cMusicManager.playSound("laser");
                                        this.mSoundsLauncher = false;
                                    }
                                }
                                else if (controls.B_firstPressed())
                                {
                                    // B starts a swap: both queue balls get temporary target
                                    // heights, and SwitchBalls waits until they arrive before
                                    // exchanging their colors.
                                    this.mState = STATE_SWITCH_BALL;
                                    this.initBall1.SetEndPosY(0.22261874f);
                                    this.initBall2.SetEndPosY(0.22464688f);
                                    cMusicManager.playSound("swap");
                                    controls.rumble(150, 0.15f, 0.3f);
                                }
                                else if (controls.X_firstPressed() &&
                                    (this.mBoughtRainbow == false) &&
                                     (this.mAlien.getPuntuacion() >= cBall.PRIZERAINBOW) &&
                                     (this.initBall2.GetColor() != cBall.EXP_BOMB))
                                {
                                    // X buys a rainbow as the next ball, once per Init, when the
                                    // score covers PRIZERAINBOW and the next ball is not already a
                                    // bomb; the price is deducted immediately.
                                    this.mBuyRainbow.SetAlpha(0.2f);
                                    this.mBoughtRainbow = true;
                                    this.mAlien.decrPuntuacion(cBall.PRIZERAINBOW);
                                    this.initBall2.SetColor(cBall.RAINBOW);
                                    // After paying, the bomb icon is dimmed if the remaining
                                    // points no longer cover its PRIZEBOMB price.
                                    if (this.mAlien.getPuntuacion() < cBall.PRIZEBOMB)
                                    {
                                        this.mBuyBomb.SetAlpha(0.2f);
                                    }
                                    cMusicManager.playSound("swap");
                                    controls.rumble(100, 0.4f, 0.4f);
                                }
                                else if (controls.Y_firstPressed() &&
                                    (this.mBoughtBomb == false) &&
                                     (this.mAlien.getPuntuacion() >= cBall.PRIZEBOMB) &&
                                     (this.initBall2.GetColor() != cBall.RAINBOW))
                                {
                                    // Y buys a bomb as the next ball under the mirror-image rules:
                                    // not bought yet, PRIZEBOMB affordable, and the next ball not
                                    // already a rainbow. The rainbow icon is dimmed if the
                                    // remaining score no longer covers PRIZERAINBOW.
                                    this.mBuyBomb.SetAlpha(0.2f);
                                    this.mBoughtBomb = true;
                                    this.mAlien.decrPuntuacion(cBall.PRIZEBOMB);
                                    this.initBall2.SetColor(cBall.EXP_BOMB);
                                    if (this.mAlien.getPuntuacion() < cBall.PRIZERAINBOW)
                                    {
                                        this.mBuyRainbow.SetAlpha(0.2f);
                                    }
                                    cMusicManager.playSound("swap");
                                    controls.rumble(100, 0.4f, 0.4f);
                                }

                                // Icons light up again whenever the score covers an item not yet
                                // bought; RenderBuyable recomputes the same alpha each frame,
                                // including the check on the next ball's color.
                                if ((!this.mBoughtBomb) && (this.mAlien.getPuntuacion() >= cBall.PRIZEBOMB))
                                {
                                    this.mBuyBomb.SetAlpha(1.0f);
                                }

                                if ((this.mBoughtRainbow == false) && (this.mAlien.getPuntuacion() >= cBall.PRIZERAINBOW))
                                {
                                    this.mBuyRainbow.SetAlpha(1.0f);
                                }
                            }
                            break;
                        case STATE_SWITCH_BALL:
                            this.SwitchBalls();
                            break;
                        case STATE_UPDATING_BALLS:
                            this.UpdateBalls();
                            break;
                        case STATE_MOVING:
                            this.UpdateMoving();
                            break;
                        case STATE_ELIMINATE:
                            this.UpdateEliminate();
                            break;
                        case STATE_ELIMINATING:
                            this.UpdateEliminating();
                            break;
                        case STATE_VERIFY_END_LEVEL:
                            // A shot that removed balls, or a bomb shot, refunds the Temblor
                            // decrement of its launch, so only shots that clear nothing bring the
                            // pit closer.
                            if (this.Eliminated)
                            {
                                this.Temblor++;
                                this.Eliminated = false;
                            }

                            // Temblor 0 here means the next shot that clears nothing will raise
                            // the pit; VerifyEndLevel shows that through the alien's mood.
                            if (this.Temblor == 0)
                            {
                                this.mFosoMov = true;
                            }

                            // Scores the whole cascade of this shot at once, since the counters
                            // grew across every elimination round before reaching this state.
                            if ((this.mActualComboRainbow > 0) || (this.mActualCombo > 0))
                            {
                                this.CalculatePoints();
                            }
                            // VerifyEndLevel leaves STATE_GAME_OVER, STATE_LEVEL_COMPLETED or
                            // STATE_MOVE_FOSO. The two end states trigger the alien's ending and
                            // the result sound once, because Update does not enter the switch
                            // again while they are set.
                            this.VerifyEndLevel(scene);
                            if (this.mState == STATE_LEVEL_COMPLETED)
                            {
                                this.mAlien.endLevel(true);
                                cMusicManager.stopMusic();
                                cMusicManager.playSound("Victoria");
                            }
                            else if (this.mState == STATE_GAME_OVER)
                            {
                                this.mAlien.endLevel(false);
                                cMusicManager.stopMusic();
                                cMusicManager.playSound("Derrota");
                            }
                            break;
                        case STATE_MOVE_FOSO:
                            this.MoveFoso();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites only the X of each ball from the current grid origin, keeping its Y; odd rows
        /// keep their 0.025 offset. Called each shaking frame and when a launch snaps the origin
        /// back.
        /// </summary>
        private void tiembla()
        {
            for (int i = 0; i < 15; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    if (!this.EmptyBall(j, i))
                    {
                        float newX;
                        if (this.matrix[j][i].GetCellY() % 2 != 0)
                        {
                            newX = 0.025f;
                        }
                        else
                        {
                            newX = 0;
                        }

                        newX += cHelp.GetPosXBall() + (this.matrix[j][i].GetCellX() * cHelp.DESPX_BALL);

                        float newY = this.matrix[j][i].GetY();

                        this.matrix[j][i].SetPos(newX, newY);
                    }
                }
            }
        }

        /// <summary>
        /// Actualiza el movimiento del Foso.
        /// </summary>
        private void MoveFoso()
        {
            // Temblor below 0 means a shot that cleared nothing was fired with no allowance left:
            // the pit rises one step, the target Y grows by INCR_FOSO and altura grows by 1.
            // Temblor is reset to 0, so this block runs on the first frame only and the shaking
            // continues.
            if (this.Temblor < 0)
            {
                cMusicManager.playSound("Foso");
                PlanetDelta.buttonStates1.rumble(500, 0.4f, 0.4f);
                this.mFoso.Up();
                this.posFinalY += cHelp.INCR_FOSO;

                this.Temblor = 0;
                this.altura++;
            }

            // Runs on every frame of STATE_MOVE_FOSO, also when the pit did not rise, so Y moves
            // started by UP and DOWN balls during elimination finish here.
            this.MovematrixUp();

            // When mFoso.Update returns false the pit move is treated as finished: every ball
            // snaps to its exact cell and input resumes in STATE_IDLE.
            if (!this.mFoso.Update())
            {
                this.Reposicionar();
                this.mState = STATE_IDLE;
            }
        }

        /// <summary>
        /// Reposiciona las bolas.
        /// </summary>
        private void Reposicionar()
        {
            // Rebuilds each ball's cell indices from its slot and snaps it to its computed
            // position, dropping any easing or shake offset. Odd rows use 0.024999999 here instead
            // of the 0.025 used by the other placement code.
            for (int i = 0; i < 15; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    if (!this.EmptyBall(j, i))
                    {
                        this.matrix[j][i].SetCellX(j);
                        this.matrix[j][i].SetCellY(i);

                        float posX = cHelp.GetPosXBall() + (j * cHelp.DESPX_BALL);
                        if (i % 2 != 0)
                        {
                            posX += 0.024999999f;
                        }

                        float posY = cHelp.GetPosYBall() + (i * cHelp.DESPY_BALL);

                        this.matrix[j][i].SetPos(posX, posY);
                    }
                }
            }
        }

        /// <summary>
        /// Sube la matriz en caso de q el Foso se mueva en el eje Y.
        /// </summary>
        /// <returns>True si ha habido movimiento.</returns>
        private bool MovematrixUp()
        {
            // Steps the shared origin Y toward posFinalY by FOSO_VELOCITY_Y per call and clamps so
            // it never overshoots; both directions are handled because DOWN balls can lower the
            // target. Balls get a new Y from their row, while X keeps its current value.
            bool ok = false;

            if (cHelp.GetPosYBall() < this.posFinalY)
            {
                cHelp.SetPosYBall(cHelp.GetPosYBall() + cHelp.FOSO_VELOCITY_Y);
                if (cHelp.GetPosYBall() > this.posFinalY)
                {
                    cHelp.SetPosYBall(this.posFinalY);
                }
                ok = true;
            }
            else if (cHelp.GetPosYBall() > this.posFinalY)
            {
                cHelp.SetPosYBall(cHelp.GetPosYBall() - cHelp.FOSO_VELOCITY_Y);
                if (cHelp.GetPosYBall() < this.posFinalY)
                {
                    cHelp.SetPosYBall(this.posFinalY);
                }
                ok = true;
            }

            if (ok)
            {
                for (int i = 0; i < 15; i++)
                {
                    for (int j = 0; j < 6; j++)
                    {
                        if (!this.EmptyBall(j, i))
                        {
                            float posX = this.matrix[j][i].GetX();
                            float posY = cHelp.GetPosYBall() + (this.matrix[j][i].GetCellY() * cHelp.DESPY_BALL);

                            this.matrix[j][i].SetPos(posX, posY);
                        }
                    }
                }
            }
            return ok;
        }

        /// <summary>
        /// Actualiza la bola Bomba y los FX relacionados con ella.
        /// </summary>
        private void UpdateBombs()
        {
            // Hands every EXP_BOMB ball on the grid to the effects manager with the flag set to
            // true, the same flag used when a shot lands against a BOMB-colored ball. Called once
            // from UpdateMoving after a bomb shot has settled.
            for (int i = 0; i < 15; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    if ((!this.EmptyBall(j, i)) && (this.matrix[j][i].GetColor() == cBall.EXP_BOMB))
                    {
                        this.mFXManager.addFX(this.matrix, j, i, null, true, this.mAlien);
                    }
                }
            }
        }

        /// <summary>
        /// Actualiza el movimiento de las bolas del nivel.
        /// </summary>
        private void UpdateBalls()
        {
            // One animation frame: balls whose target differs from their position step toward it,
            // and settled balls whose impact sound has not played get one. move records whether
            // anything is still travelling.
            bool move = false;

            for (int i = 0; i < 15; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    if (!this.EmptyBall(j, i))
                    {
                        if ((this.matrix[j][i].GetXf() != this.matrix[j][i].GetX()) ||
                            (this.matrix[j][i].GetYf() != this.matrix[j][i].GetY()))
                        {
                            this.matrix[j][i].Update(this.matrix);
                            move = true;
                        }
                        else
                        {
                            if (!this.matrix[j][i].GetPlayedSound())
                            {
                                // A settled ball in row 0 plays the block sound. In other rows the
                                // first check looks at the cell in row cellY - 1 of the launched
                                // ball initBall1, not of this ball.
                                if (i == 0)
                                {
                                    cMusicManager.playSound("Choque_Bloque");
                                    PlanetDelta.buttonStates1.rumble(100, 0.3f, 0.1f);
                                }
                                else
                                {
                                    // Rocks play the block impact sound. A gas ball is
                                    // silent and every other ball plays the ball impact sound.
                                    if (this.CompareBallsType(cBall.ROMP, initBall1.GetCellX(), initBall1.GetCellY() - 1) || this.CompareBallsType(cBall.ROCK, initBall1.GetCellX(), initBall1.GetCellY() - 1))
                                    {
                                        cMusicManager.playSound("Choque_Bloque");
                                        PlanetDelta.buttonStates1.rumble(100, 0.3f, 0.1f);
                                    }
                                    else if (!this.CompareBallsColor(cBall.GAS, initBall1.GetCellX(), initBall1.GetCellY() - 1))
                                    {
                                        cMusicManager.playSound("Choque_Bola");
                                        PlanetDelta.buttonStates1.rumble(100, 0.3f, 0.1f);
                                    }

                                    // The second check chooses the diagonal at row i - 1 by this
                                    // ball's column parity: even columns look at j - 1 only when j
                                    // - 1 is at least 1, odd columns at j + 1 only when j + 1 is
                                    // at most 4. An empty diagonal there plays the block sound.
                                    if (j % 2 == 0)
                                    {
                                        if (j - 1 > 0)
                                        {
                                            if (this.CompareBallsType(cBall.ROMP, j - 1, i - 1) || this.CompareBallsType(cBall.ROCK, j - 1, i - 1) || this.EmptyBall(j - 1, i - 1))
                                            {
                                                cMusicManager.playSound("Choque_Bloque");
                                                PlanetDelta.buttonStates1.rumble(100, 0.3f, 0.1f);
                                            }
                                            else if (!this.CompareBallsColor(cBall.GAS, j - 1, i - 1))
                                            {
                                                cMusicManager.playSound("Choque_Bola");
                                                PlanetDelta.buttonStates1.rumble(100, 0.3f, 0.1f);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (j + 1 < 5)
                                        {
                                            if (this.CompareBallsType(cBall.ROMP, j + 1, i - 1) || this.CompareBallsType(cBall.ROCK, j + 1, i - 1) || this.EmptyBall(j + 1, i - 1))
                                            {
                                                cMusicManager.playSound("Choque_Bloque");
                                                PlanetDelta.buttonStates1.rumble(100, 0.3f, 0.1f);
                                            }
                                            else if (!this.CompareBallsColor(cBall.GAS, j + 1, i - 1))
                                            {
                                                cMusicManager.playSound("Choque_Bola");
                                                PlanetDelta.buttonStates1.rumble(100, 0.3f, 0.1f);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The queue balls are advanced after the grid on every frame; either one still moving
            // keeps the shot in this state.
            this.initBall1.Update(this.matrix);
            if ((this.initBall1.GetXf() != this.initBall1.GetX()) ||
                (this.initBall1.GetYf() != this.initBall1.GetY()))
            {
                move = true;
            }

            this.initBall2.Update(this.matrix);
            if ((this.initBall2.GetXf() != this.initBall2.GetX()) ||
                (this.initBall2.GetYf() != this.initBall2.GetY()))
            {
                move = true;
            }

            // Launched-ball STATE_STOP means it reached its cell. It must become a grid ball before
            // the settle check can move the state machine on.
            if (this.initBall1.GetState() == cBall.STATE_STOP)
            {
                // A stopped shot is written into the grid first; the settle check waits until a
                // later frame.
                this.UpdateFallingNewBall();
            }
            else
            {
                if (!move)
                {
                    // Only when nothing moved does the shot move on to STATE_MOVING, which is
                    // handled in this same frame.
                    this.mState = STATE_MOVING;
                    this.UpdateMoving();
                }
            }
        }

        /// <summary>
        /// Intercambia el next con la próxima bola a utilizar.
        /// </summary>
        private void SwitchBalls()
        {
            // Waits for both queue balls to reach the temporary heights set when B was pressed,
            // then swaps their colors rather than the objects and sends each back to its regular
            // slot. A current ball found in STATE_STOP is landed as in UpdateBalls.
            bool move = false;

            this.initBall1.Update(this.matrix);
            if ((this.initBall1.GetXf() != this.initBall1.GetX()) ||
                (this.initBall1.GetYf() != this.initBall1.GetY()))
            {
                move = true;
            }

            this.initBall2.Update(this.matrix);
            if ((this.initBall2.GetXf() != this.initBall2.GetX()) ||
                (this.initBall2.GetYf() != this.initBall2.GetY()))
            {
                move = true;
            }

            if (this.initBall1.GetState() == cBall.STATE_STOP)
            {
                this.UpdateFallingNewBall();
            }
            else
            {
                if (!move)
                {
                    int temp = this.initBall1.GetColor();
                    this.initBall1.SetColor(this.initBall2.GetColor());
                    this.initBall2.SetColor(temp);

                    this.initBall1.SetEndPosY(cHelp.POSY_BALL1_INIT);
                    this.initBall2.SetEndPosY(cHelp.POSY_BALL2_INIT);

                    this.mState = STATE_UPDATING_BALLS;
                    this.UpdateBalls();
                }
            }
        }

        /// <summary>
        /// Actualiza la caida de la bola recien lanzada, si llega a su fin la
        /// transforma en una bola del nivel y comprueba si hay bolas q puedan
        /// eliminarse.
        /// </summary>
        private void UpdateFallingNewBall()
        {
            // Writes the stopped shot into the matrix as a new grid ball that eases from the
            // shot's position to its cell, flags NeedBall, and puts the launched object back to
            // STATE_IDLE for reuse. The rest only picks contact effects and one impact sound; its
            // early returns skip later sound checks, not any state change.
            if (this.initBall1.GetState() == cBall.STATE_STOP)
            {
                // Bola q cae (esta recien lanzada o bien es una extra)
                this.NewBall(this.initBall1.GetColor(), this.initBall1.GetX(), this.initBall1.GetY(), this.initBall1.GetCellX(), this.initBall1.GetCellY());
                this.NeedBall = true;
                this.initBall1.SetState(cBall.STATE_IDLE);
                this.mState = STATE_UPDATING_BALLS;

                // When the shot's power parity differs from its landing row's parity, only the
                // straight cell in row cellY - 1 is checked: a ROMP ball gets an effect, a
                // BOMB-colored ball gets the bomb effect (flag true) and counts as an elimination,
                // and a COLOURLESS ball gets an effect.
                if (this.initBall1.GetPower() % 2 != this.initBall1.GetCellY() % 2)
                {
                    if (this.CompareBallsType(cBall.ROMP, this.initBall1.GetCellX(), this.initBall1.GetCellY() - 1))
                    {
                        this.mFXManager.addFX(this.matrix, this.initBall1.GetCellX(), this.initBall1.GetCellY() - 1, this.initBall1, false, this.mAlien);
                    }
                    else if (this.CompareBallsColor(cBall.BOMB, this.initBall1.GetCellX(), this.initBall1.GetCellY() - 1))
                    {
                        this.mFXManager.addFX(this.matrix, this.initBall1.GetCellX(), this.initBall1.GetCellY() - 1, this.initBall1, true, this.mAlien);
                        this.Eliminated = true;
                    }
                    else if (this.CompareBallsColor(cBall.COLOURLESS, this.initBall1.GetCellX(), this.initBall1.GetCellY() - 1))
                    {
                        this.mFXManager.addFX(this.matrix, this.initBall1.GetCellX(), this.initBall1.GetCellY() - 1, this.initBall1, false, this.mAlien);
                    }

                    // Row 0 always plays the block sound and returns; otherwise the block sound is
                    // for ROMP or ROCK neighbors, the ball sound for anything but gas, and a gas
                    // neighbor stays silent.
                    if (this.initBall1.GetCellY() == 0)
                    {
                        cMusicManager.playSound("Choque_Bloque");
                        PlanetDelta.buttonStates1.rumble(150, 0.3f, 0.1f);
                        this.matrix[this.initBall1.GetCellX()][this.initBall1.GetCellY()].GetPlayedSound();
                        return;
                    }
                    else
                    {
                        if (this.CompareBallsType(cBall.ROMP, this.initBall1.GetCellX(), this.initBall1.GetCellY() - 1) || this.CompareBallsType(cBall.ROCK, this.initBall1.GetCellX(), this.initBall1.GetCellY() - 1))
                        {
                            cMusicManager.playSound("Choque_Bloque");
                            PlanetDelta.buttonStates1.rumble(150, 0.3f, 0.1f);
                            return;
                        }
                        else if (!this.CompareBallsColor(cBall.GAS, this.initBall1.GetCellX(), this.initBall1.GetCellY() - 1))
                        {
                            cMusicManager.playSound("Choque_Bola");
                            PlanetDelta.buttonStates1.rumble(150, 0.3f, 0.1f);
                            return;
                        }
                    }
                }
                else
                {
                    // Matching parity: the shot touches the straight cell in row cellY - 1 and one
                    // diagonal in that row, left on even rows and right on odd rows; ROMP effects
                    // and impact sounds are checked for both.
                    this.matrix[this.initBall1.GetCellX()][this.initBall1.GetCellY()].GetPlayedSound();
                    if (this.CompareBallsType(cBall.ROMP, this.initBall1.GetCellX(), this.initBall1.GetCellY() - 1))
                    {
                        this.mFXManager.addFX(this.matrix, this.initBall1.GetCellX(), this.initBall1.GetCellY() - 1, this.initBall1, false, this.mAlien);
                    }

                    if (this.initBall1.GetCellY() == 0)
                    {
                        cMusicManager.playSound("Choque_Bloque");
                        PlanetDelta.buttonStates1.rumble(150, 0.3f, 0.1f);
                    }
                    else if (this.CompareBallsType(cBall.ROMP, this.initBall1.GetCellX(), this.initBall1.GetCellY() - 1) || this.CompareBallsType(cBall.ROCK, this.initBall1.GetCellX(), this.initBall1.GetCellY() - 1))
                    {
                        cMusicManager.playSound("Choque_Bloque");
                        PlanetDelta.buttonStates1.rumble(150, 0.3f, 0.1f);
                    }
                    else if (!this.CompareBallsColor(cBall.GAS, this.initBall1.GetCellX(), this.initBall1.GetCellY() - 1))
                    {
                        cMusicManager.playSound("Choque_Bola");
                        PlanetDelta.buttonStates1.rumble(150, 0.3f, 0.1f);
                    }

                    if (this.initBall1.GetCellY() % 2 == 0)
                    {
                        // Comprueba choque en la diagonal izquierda superior
                        if (this.CompareBallsType(cBall.ROMP, this.initBall1.GetCellX() - 1, this.initBall1.GetCellY() - 1))
                        {
                            this.mFXManager.addFX(this.matrix, this.initBall1.GetCellX() - 1, this.initBall1.GetCellY() - 1, this.initBall1, false, this.mAlien);
                        }

                        if (this.initBall1.GetCellY() == 0)
                        {
                            cMusicManager.playSound("Choque_Bloque");
                            PlanetDelta.buttonStates1.rumble(150, 0.3f, 0.1f);
                            return;
                        }

                        // Choque en la diagonal izquierda superior
                        if (this.initBall1.GetCellX() - 1 > 0)
                        {
                            // The left diagonal sound is checked only when that column index is at
                            // least 1; on the right side it needs the index to be at most 4, and
                            // an empty right diagonal plays the block sound.
                            if (this.CompareBallsType(cBall.ROMP, this.initBall1.GetCellX() - 1, this.initBall1.GetCellY() - 1) || this.CompareBallsType(cBall.ROCK, this.initBall1.GetCellX() - 1, this.initBall1.GetCellY() - 1))
                            {
                                cMusicManager.playSound("Choque_Bloque");
                                PlanetDelta.buttonStates1.rumble(150, 0.3f, 0.1f);
                                return;
                            }
                            else if (!this.CompareBallsColor(cBall.GAS, this.initBall1.GetCellX() - 1, this.initBall1.GetCellY() - 1))
                            {
                                cMusicManager.playSound("Choque_Bola");
                                PlanetDelta.buttonStates1.rumble(150, 0.3f, 0.1f);
                                return;
                            }
                        }
                    }
                    else
                    {
                        // Comprueba choque en la diagonal derecha superior
                        if (this.CompareBallsType(cBall.ROMP, this.initBall1.GetCellX() + 1, this.initBall1.GetCellY() - 1))
                        {
                            this.mFXManager.addFX(this.matrix, this.initBall1.GetCellX() + 1, this.initBall1.GetCellY() - 1, this.initBall1, false, this.mAlien);
                        }

                        if (this.initBall1.GetCellY() == 0)
                        {
                            cMusicManager.playSound("Choque_Bloque");
                            PlanetDelta.buttonStates1.rumble(150, 0.3f, 0.1f);
                            return;
                        }

                        // Choque derecha superior
                        if (this.initBall1.GetCellX() + 1 < 5)
                        {
                            if (this.CompareBallsType(cBall.ROMP, this.initBall1.GetCellX() + 1, this.initBall1.GetCellY() - 1) || this.CompareBallsType(cBall.ROCK, this.initBall1.GetCellX() + 1, this.initBall1.GetCellY() - 1) || this.EmptyBall(this.initBall1.GetCellX() + 1, this.initBall1.GetCellY() - 1))
                            {
                                cMusicManager.playSound("Choque_Bloque");
                                PlanetDelta.buttonStates1.rumble(150, 0.3f, 0.1f);
                                return;
                            }
                            else if (!this.CompareBallsColor(cBall.GAS, this.initBall1.GetCellX() + 1, this.initBall1.GetCellY() - 1))
                            {
                                cMusicManager.playSound("Choque_Bola");
                                PlanetDelta.buttonStates1.rumble(150, 0.3f, 0.1f);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Actualiza el caída y subida de las bolas afectadas por la última bola lanzada.
        /// </summary>
        private void UpdateMoving()
        {
            bool move = false;

            // Set first so that, when nothing falls or rises and no bomb is pending, the next
            // frame runs matching.
            this.mState = STATE_ELIMINATE;

            if (this.UpdateFalling())
            {
                move = true;
            }

            if (this.UpdateRising())
            {
                move = true;
            }

            // Any movement sends the shot back through STATE_UPDATING_BALLS to animate it; the
            // cycle of moving and animating repeats until a pass moves nothing.
            if (move)
            {
                this.mState = STATE_UPDATING_BALLS;
                this.UpdateBalls();
            }
            else
            {
                if (this.mThrowedBomb)
                {
                    // A bomb shot detonates only once the grid is stable, and clearing the flag
                    // makes it detonate a single time; the effects it starts hold the state
                    // machine until they end.
                    this.UpdateBombs();
                    this.mThrowedBomb = false;
                    this.mState = STATE_UPDATING_BALLS;
                    this.UpdateBalls();
                }
            }
        }

        /// <summary>
        /// Actualiza la caída de las bolas q tienen números pares detrás.
        /// </summary>
        /// <returns></returns>
        private bool UpdateFalling()
        {
            // One settling pass toward row 0 over idle balls that are not gas. Rows are scanned
            // upward from 1, so a ball moved into row i - 1 is not moved again in this pass;
            // UpdateMoving and UpdateBalls repeat passes until one moves nothing. Balls marked for
            // deletion keep their cells.
            bool updated = false;
            bool dropAgain = false;
            for (int i = 1; i < 15; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    // Gas balls never fall; UpdateRising moves them the opposite way. Only idle
                    // balls move, so balls marked for clearing stay put.
                    if ((!this.EmptyBall(j, i)) &&
                        !this.CompareBallsColor(cBall.GAS, j, i) &&
                        (this.matrix[j][i].GetState() == cBall.STATE_IDLE))
                    {
                        dropAgain = false;
                        // Straight drop first. If that cell is taken, an odd row tries (j + 1, i -
                        // 1) and an even row (j - 1, i - 1), each within the column range.
                        if (this.EmptyBall(j, i - 1))
                        {
                            updated = true;
                            dropAgain = true;
                            this.SetBallEndPos(this.matrix[j][i], j, i - 1);
                            this.matrix[j][i - 1] = this.matrix[j][i];
                            this.matrix[j][i].SetCellX(j);
                            this.matrix[j][i].SetCellY(i - 1);
                            this.matrix[j][i] = null;
                        }
                        else
                        {
                            if (i % 2 != 0)
                            {
                                if (j < 5)
                                {
                                    if (this.EmptyBall(j + 1, i - 1))
                                    {
                                        updated = true;
                                        this.SetBallEndPos(this.matrix[j][i], j + 1, i - 1);
                                        this.matrix[j + 1][i - 1] = this.matrix[j][i];
                                        this.matrix[j][i].SetCellX(j + 1);
                                        this.matrix[j][i].SetCellY(i - 1);
                                        this.matrix[j][i] = null;
                                    }
                                }
                            }
                            else
                            {
                                if (j > 0)
                                {
                                    if (this.EmptyBall(j - 1, i - 1))
                                    {
                                        updated = true;
                                        this.SetBallEndPos(this.matrix[j][i], j - 1, i - 1);
                                        this.matrix[j - 1][i - 1] = this.matrix[j][i];
                                        this.matrix[j][i].SetCellX(j - 1);
                                        this.matrix[j][i].SetCellY(i - 1);
                                        this.matrix[j][i] = null;
                                    }
                                }
                            }
                        }

                        // After a straight drop, the ball may take a second straight step to row i
                        // - 2 in the same pass, only if that cell and its diagonal in row i - 1
                        // are both free. EmptyBall counts out-of-range cells as empty, so at
                        // column 5 on an odd row that diagonal always qualifies.
                        if (dropAgain && (i > 1))
                        {
                            dropAgain = false;
                            if (i % 2 != 0)
                            {
                                if ((j < 6) && (this.EmptyBall(j + 1, i - 1)))
                                {
                                    dropAgain = true;
                                }
                            }
                            else
                            {
                                if ((j > 0) && (this.EmptyBall(j - 1, i - 1)))
                                {
                                    dropAgain = true;
                                }
                            }

                            if (this.EmptyBall(j, i - 2))
                            {
                                if (dropAgain)
                                {
                                    updated = true;
                                    this.SetBallEndPos(this.matrix[j][i - 1], j, i - 2);
                                    this.matrix[j][i - 2] = this.matrix[j][i - 1];
                                    this.matrix[j][i - 1].SetCellX(j);
                                    this.matrix[j][i - 1].SetCellY(i - 2);
                                    this.matrix[j][i - 1] = null;
                                }
                            }
                        }
                    }
                }
            }
            return updated;
        }

        /// <summary>
        /// Actualiza la subida de las bolas afectadas por el disparo.
        /// </summary>
        private bool UpdateRising()
        {
            bool move = false;
            bool risen = false;
            bool riseAgain = false;

            // Gas balls move toward row 14. Rows descend so that each ball moves at most once
            // per pass.
            for (int i = 14; i >= 0; i--)
            {
                for (int j = 0; j < 6; j++)
                {
                    // Elimina bolas inalcanzables
                    if (i == 14)
                    {
                        // Any ball in row 14, of any kind, is removed at the start of each pass,
                        // so a gas ball that rose into row 14 disappears on the following pass.
                        if (this.matrix[j][i] != null)
                        {
                            this.DeleteBall(j, i);
                        }
                    }
                    else if (this.CompareBallsColor(cBall.GAS, j, i) && (this.matrix[j][i].GetState() == cBall.STATE_IDLE))
                    {
                        riseAgain = false;
                        risen = false;
                        cBall ballTemp = this.matrix[j][i];
                        // Gas rises straight to row i + 1 when free, else to the diagonal: odd
                        // rows try j + 1, even rows j - 1. The unchecked EmptyBall form stays
                        // within bounds here because i is at most 13 and the column guards keep
                        // the diagonal inside 0 to 5.
                        if (this.EmptyBall(j, i + 1, false))
                        {
                            move = true;
                            riseAgain = true;
                            risen = true;
                            this.SetBallEndPos(this.matrix[j][i], j, i + 1);
                            ballTemp.SetCellX(j);
                            ballTemp.SetCellY(i + 1);
                            this.matrix[j][i + 1] = this.matrix[j][i];
                            this.matrix[j][i] = null;
                        }
                        else
                        {
                            if (i % 2 != 0)
                            {
                                if ((j < 5) && (this.EmptyBall(j + 1, i + 1, false)))
                                {
                                    move = true;
                                    risen = true;
                                    this.SetBallEndPos(this.matrix[j][i], j + 1, i + 1);
                                    ballTemp.SetCellX(j + 1);
                                    ballTemp.SetCellY(i + 1);
                                    this.matrix[j + 1][i + 1] = this.matrix[j][i];
                                    this.matrix[j][i] = null;
                                }
                            }
                            else
                            {
                                if ((j > 0) && (this.EmptyBall(j - 1, i + 1, false)))
                                {
                                    move = true;
                                    risen = true;
                                    this.SetBallEndPos(this.matrix[j][i], j - 1, i + 1);
                                    ballTemp.SetCellX(j - 1);
                                    ballTemp.SetCellY(i + 1);
                                    this.matrix[j - 1][i + 1] = this.matrix[j][i];
                                    this.matrix[j][i] = null;
                                }
                            }
                        }

                        // Second step, mirroring UpdateFalling: the ball moves straight on to row
                        // i + 2 when that cell and its diagonal in row i + 1 are both free, and
                        // only for i below 13.
                        if (riseAgain && (i < 15))
                        {
                            riseAgain = false;
                            if (i % 2 != 0)
                            {
                                if ((j < 6) && (this.EmptyBall(j + 1, i + 1, true)))
                                {
                                    riseAgain = true;
                                }
                            }
                            else
                            {
                                if ((j > 0) && (this.EmptyBall(j - 1, i + 1, false)))
                                {
                                    riseAgain = true;
                                }
                            }

                            if ((i < 13) && (this.EmptyBall(j, i + 2, false)))
                            {
                                if (riseAgain)
                                {
                                    move = true;
                                    this.SetBallEndPos(this.matrix[j][i + 1], j, i + 2);
                                    ballTemp.SetCellX(j);
                                    ballTemp.SetCellY(i + 2);
                                    this.matrix[j][i + 2] = this.matrix[j][i + 1];
                                    this.matrix[j][i + 1] = null;
                                }
                            }
                        }

                        // Aqui se destruyen las bolas que se han caido de otras filas.
                        // Solo actua para bolas extras q son indestruibles.

                        if (risen)
                        {
                            // After a gas ball rises, its new row is checked; if every occupied
                            // cell in it holds gas, the risen ball is handed to the effects
                            // manager.
                            bool onlyGasInRow = true;
                            for (int k = 0; k < 6; k++)
                            {
                                if ((!this.EmptyBall(k, ballTemp.GetCellY(), false)) && (!this.CompareBallsColor(cBall.GAS, k, ballTemp.GetCellY())))
                                {
                                    onlyGasInRow = false;
                                }
                            }

                            if (onlyGasInRow)
                            {
                                this.mFXManager.addFX(this.matrix, ballTemp.GetCellX(), ballTemp.GetCellY(), null, false, this.mAlien);
                            }
                        }
                    }
                }
            }
            return move;
        }

        /// <summary>
        /// Actualiza las bolas que deben eliminarse.
        /// </summary>
        private void UpdateEliminate()
        {
            // Marks every matchable ball with STATE_DELETE. The state moves to ELIMINATING if anything
            // was marked, otherwise to VERIFY_END_LEVEL.
            bool move = false;

            for (int i = 0; i < 15; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    if (!this.EmptyBall(j, i))
                    {
                        int color = this.matrix[j][i].GetBaseColor();
                        // Base color 0 or below is not matched here; the rainbow is handled
                        // below.
                        if (color > 0)
                        {
                            // Counts the six neighbors with this base color or rainbow. Two or
                            // more marks this ball and each matching neighbor, so every ball of a
                            // connected same-color group of three or more is marked. For red balls
                            // at (1, 4), (2, 4), (3, 4), the middle one counts 2 and marks all
                            // three. Balls already marked still count.
                            int aux = 0;
                            if (this.CompareBaseBallsColor(color, j - 1, i, true))
                            {
                                aux++;
                            }

                            if (this.CompareBaseBallsColor(color, j + 1, i, true))
                            {
                                aux++;
                            }

                            if (this.CompareBaseBallsColor(color, j, i - 1, true))
                            {
                                aux++;
                            }

                            if (i % 2 == 0)
                            {
                                if (this.CompareBaseBallsColor(color, j - 1, i - 1, true))
                                {
                                    aux++;
                                }
                            }
                            else
                            {
                                if (this.CompareBaseBallsColor(color, j + 1, i - 1, true))
                                {
                                    aux++;
                                }
                            }

                            if (this.CompareBaseBallsColor(color, j, i + 1, true))
                            {
                                aux++;
                            }

                            if (i % 2 == 0)
                            {
                                if (this.CompareBaseBallsColor(color, j - 1, i + 1, true))
                                {
                                    aux++;
                                }
                            }
                            else
                            {
                                if (this.CompareBaseBallsColor(color, j + 1, i + 1, true))
                                {
                                    aux++;
                                }
                            }

                            if (aux >= 2)
                            {
                                this.matrix[j][i].SetState(cBall.STATE_DELETE);

                                if (this.CompareBaseBallsColor(color, j - 1, i, true))
                                {
                                    this.matrix[j - 1][i].SetState(cBall.STATE_DELETE);
                                }

                                if (this.CompareBaseBallsColor(color, j + 1, i, true))
                                {
                                    this.matrix[j + 1][i].SetState(cBall.STATE_DELETE);
                                }

                                if (this.CompareBaseBallsColor(color, j, i - 1, true))
                                {
                                    this.matrix[j][i - 1].SetState(cBall.STATE_DELETE);
                                }

                                if (i % 2 == 0)
                                {
                                    if (this.CompareBaseBallsColor(color, j - 1, i - 1, true))
                                    {
                                        this.matrix[j - 1][i - 1].SetState(cBall.STATE_DELETE);
                                    }
                                }
                                else
                                {
                                    if (this.CompareBaseBallsColor(color, j + 1, i - 1, true))
                                    {
                                        this.matrix[j + 1][i - 1].SetState(cBall.STATE_DELETE);
                                    }
                                }

                                if (this.CompareBaseBallsColor(color, j, i + 1, true))
                                {
                                    this.matrix[j][i + 1].SetState(cBall.STATE_DELETE);
                                }

                                if (i % 2 == 0)
                                {
                                    if (this.CompareBaseBallsColor(color, j - 1, i + 1, true))
                                    {
                                        this.matrix[j - 1][i + 1].SetState(cBall.STATE_DELETE);
                                    }
                                }
                                else
                                {
                                    if (this.CompareBaseBallsColor(color, j + 1, i + 1, true))
                                    {
                                        this.matrix[j + 1][i + 1].SetState(cBall.STATE_DELETE);
                                    }
                                }
                                move = true;
                            }
                        }
                        else
                        {
                            // A rainbow has no positive base color and is handled here. Its
                            // neighbors are tallied by base color, colorRainbowBlock records any
                            // colored neighbor, and colorRainbowExtraLife records any rainbow
                            // neighbor.
                            if (this.matrix[j][i].GetColor() == cBall.RAINBOW)
                            {
                                int[] colors = new int[8];
                                bool colorRainbowExtraLife = false;
                                bool colorRainbowBlock = false;

                                // Inicializamos cada color con 0 ocurrencias
                                for (int k = 0; k < 8; k++)
                                {
                                    colors[k] = 0;
                                }

                                // Miramos a izquierda
                                if (!this.EmptyBall(j - 1, i))
                                {
                                    int temp = this.matrix[j - 1][i].GetBaseColor();
                                    if (temp > 0)
                                    {
                                        colors[temp - 1]++;
                                        colorRainbowBlock = true;
                                    }
                                    else if (this.matrix[j - 1][i].GetColor() == cBall.RAINBOW)
                                    {
                                        colorRainbowExtraLife = true;
                                    }
                                }

                                // Miramos a derecha
                                if (!this.EmptyBall(j + 1, i))
                                {
                                    int temp = this.matrix[j + 1][i].GetBaseColor();
                                    if (temp > 0)
                                    {
                                        colors[temp - 1]++;
                                        colorRainbowBlock = true;
                                    }
                                    else if (this.matrix[j + 1][i].GetColor() == cBall.RAINBOW)
                                    {
                                        colorRainbowExtraLife = true;
                                    }
                                }

                                // Miramos arriba
                                if (!this.EmptyBall(j, i - 1))
                                {
                                    int temp = this.matrix[j][i - 1].GetBaseColor();
                                    if (temp > 0)
                                    {
                                        colors[temp - 1]++;
                                        colorRainbowBlock = true;
                                    }
                                    else if (this.matrix[j][i - 1].GetColor() == cBall.RAINBOW)
                                    {
                                        colorRainbowExtraLife = true;
                                    }
                                }

                                // Miramos abajo
                                if (!this.EmptyBall(j, i + 1))
                                {
                                    int temp = this.matrix[j][i + 1].GetBaseColor();
                                    if (temp > 0)
                                    {
                                        colors[temp - 1]++;
                                        colorRainbowBlock = true;
                                    }
                                    else if (this.matrix[j][i + 1].GetColor() == cBall.RAINBOW)
                                    {
                                        colorRainbowExtraLife = true;
                                    }
                                }

                                // Miramos arriba-abajo
                                if (i % 2 == 0)
                                {
                                    if (!this.EmptyBall(j - 1, i - 1))
                                    {
                                        int temp = this.matrix[j - 1][i - 1].GetBaseColor();
                                        if (temp > 0)
                                        {
                                            colors[temp - 1]++;
                                            colorRainbowBlock = true;
                                        }
                                        else if (this.matrix[j - 1][i - 1].GetColor() == cBall.RAINBOW)
                                        {
                                            colorRainbowExtraLife = true;
                                        }
                                    }

                                    if (!this.EmptyBall(j - 1, i + 1))
                                    {
                                        int temp = this.matrix[j - 1][i + 1].GetBaseColor();
                                        if (temp > 0)
                                        {
                                            colors[temp - 1]++;
                                            colorRainbowBlock = true;
                                        }
                                        else if (this.matrix[j - 1][i + 1].GetColor() == cBall.RAINBOW)
                                        {
                                            colorRainbowExtraLife = true;
                                        }
                                    }
                                }
                                else
                                {
                                    if (!this.EmptyBall(j + 1, i - 1))
                                    {
                                        int temp = this.matrix[j + 1][i - 1].GetBaseColor();
                                        if (temp > 0)
                                        {
                                            colors[temp - 1]++;
                                            colorRainbowBlock = true;
                                        }
                                        else if (this.matrix[j + 1][i - 1].GetColor() == cBall.RAINBOW)
                                        {
                                            colorRainbowExtraLife = true;
                                        }
                                    }

                                    if (!this.EmptyBall(j + 1, i + 1))
                                    {
                                        int temp = this.matrix[j + 1][i + 1].GetBaseColor();
                                        if (temp > 0)
                                        {
                                            colors[temp - 1]++;
                                            colorRainbowBlock = true;
                                        }
                                        else if (this.matrix[j + 1][i + 1].GetColor() == cBall.RAINBOW)
                                        {
                                            colorRainbowExtraLife = true;
                                        }
                                    }
                                }

                                //  Vamos poniendo el estado crackling
                                // segun los colores alrededor del arco iris
                                if (!this.EmptyBall(j - 1, i))
                                {
                                    int temp = this.matrix[j - 1][i].GetBaseColor();
                                    if (temp > 0)
                                    {
                                        // A colored neighbor is marked with the rainbow when at
                                        // least two neighbors share its color or another rainbow
                                        // touches this one; a rainbow neighbor is marked when any
                                        // colored neighbor exists. Two blue neighbors and one
                                        // green mark the rainbow and both blues but not the green.
                                        if ((colors[temp - 1] >= 2) || (colorRainbowExtraLife))
                                        {
                                            this.matrix[j][i].SetState(cBall.STATE_DELETE);
                                            this.matrix[j - 1][i].SetState(cBall.STATE_DELETE);
                                            move = true;
                                        }
                                    }
                                    else if (this.matrix[j - 1][i].GetColor() == cBall.RAINBOW)
                                    {
                                        if (colorRainbowBlock)
                                        {
                                            this.matrix[j][i].SetState(cBall.STATE_DELETE);
                                            this.matrix[j - 1][i].SetState(cBall.STATE_DELETE);
                                            move = true;
                                        }
                                    }
                                }

                                if (!this.EmptyBall(j + 1, i))
                                {
                                    int temp = this.matrix[j + 1][i].GetBaseColor();
                                    if (temp > 0)
                                    {
                                        if ((colors[temp - 1] >= 2) || (colorRainbowExtraLife))
                                        {
                                            this.matrix[j][i].SetState(cBall.STATE_DELETE);
                                            this.matrix[j + 1][i].SetState(cBall.STATE_DELETE);
                                            move = true;
                                        }
                                    }
                                    else if (this.matrix[j + 1][i].GetColor() == cBall.RAINBOW)
                                    {
                                        if (colorRainbowBlock)
                                        {
                                            this.matrix[j][i].SetState(cBall.STATE_DELETE);
                                            this.matrix[j + 1][i].SetState(cBall.STATE_DELETE);
                                            move = true;
                                        }
                                    }
                                }

                                if (!this.EmptyBall(j, i - 1))
                                {
                                    int temp = this.matrix[j][i - 1].GetBaseColor();
                                    if (temp > 0)
                                    {
                                        if ((colors[temp - 1] >= 2) || (colorRainbowExtraLife))
                                        {
                                            this.matrix[j][i].SetState(cBall.STATE_DELETE);
                                            this.matrix[j][i - 1].SetState(cBall.STATE_DELETE);
                                            move = true;
                                        }
                                    }
                                    else if (this.matrix[j][i - 1].GetColor() == cBall.RAINBOW)
                                    {
                                        if (colorRainbowBlock)
                                        {
                                            this.matrix[j][i].SetState(cBall.STATE_DELETE);
                                            this.matrix[j][i - 1].SetState(cBall.STATE_DELETE);
                                            move = true;
                                        }
                                    }
                                }

                                if (!this.EmptyBall(j, i + 1))
                                {
                                    int temp = this.matrix[j][i + 1].GetBaseColor();
                                    if (temp > 0)
                                    {
                                        if ((colors[temp - 1] >= 2) || (colorRainbowExtraLife))
                                        {
                                            this.matrix[j][i].SetState(cBall.STATE_DELETE);
                                            this.matrix[j][i + 1].SetState(cBall.STATE_DELETE);
                                            move = true;
                                        }
                                    }
                                    else if (this.matrix[j][i + 1].GetColor() == cBall.RAINBOW)
                                    {
                                        if (colorRainbowBlock)
                                        {
                                            this.matrix[j][i].SetState(cBall.STATE_DELETE);
                                            this.matrix[j][i + 1].SetState(cBall.STATE_DELETE);
                                            move = true;
                                        }
                                    }
                                }

                                if (i % 2 == 0)
                                {
                                    if (!this.EmptyBall(j - 1, i - 1))
                                    {
                                        int temp = this.matrix[j - 1][i - 1].GetBaseColor();
                                        if (temp > 0)
                                        {
                                            if ((colors[temp - 1] >= 2) || (colorRainbowExtraLife))
                                            {
                                                this.matrix[j][i].SetState(cBall.STATE_DELETE);
                                                this.matrix[j - 1][i - 1].SetState(cBall.STATE_DELETE);
                                                move = true;
                                            }
                                        }
                                        else if (this.matrix[j - 1][i - 1].GetColor() == cBall.RAINBOW)
                                        {
                                            if (colorRainbowBlock)
                                            {
                                                this.matrix[j][i].SetState(cBall.STATE_DELETE);
                                                this.matrix[j - 1][i - 1].SetState(cBall.STATE_DELETE);
                                                move = true;
                                            }
                                        }
                                    }

                                    if (!this.EmptyBall(j - 1, i + 1))
                                    {
                                        int temp = this.matrix[j - 1][i + 1].GetBaseColor();
                                        if (temp > 0)
                                        {
                                            if ((colors[temp - 1] >= 2) || (colorRainbowExtraLife))
                                            {
                                                this.matrix[j][i].SetState(cBall.STATE_DELETE);
                                                this.matrix[j - 1][i + 1].SetState(cBall.STATE_DELETE);
                                                move = true;
                                            }
                                        }
                                        else if (this.matrix[j - 1][i + 1].GetColor() == cBall.RAINBOW)
                                        {
                                            if (colorRainbowBlock)
                                            {
                                                this.matrix[j][i].SetState(cBall.STATE_DELETE);
                                                this.matrix[j - 1][i + 1].SetState(cBall.STATE_DELETE);
                                                move = true;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (!this.EmptyBall(j + 1, i - 1))
                                    {
                                        int temp = this.matrix[j + 1][i - 1].GetBaseColor();
                                        if (temp > 0)
                                        {
                                            if ((colors[temp - 1] >= 2) || (colorRainbowExtraLife))
                                            {
                                                this.matrix[j][i].SetState(cBall.STATE_DELETE);
                                                this.matrix[j + 1][i - 1].SetState(cBall.STATE_DELETE);
                                                move = true;
                                            }
                                        }
                                        else if (this.matrix[j + 1][i - 1].GetColor() == cBall.RAINBOW)
                                        {
                                            if (colorRainbowBlock)
                                            {
                                                this.matrix[j][i].SetState(cBall.STATE_DELETE);
                                                this.matrix[j + 1][i - 1].SetState(cBall.STATE_DELETE);
                                                move = true;
                                            }
                                        }
                                    }

                                    if (!this.EmptyBall(j + 1, i + 1))
                                    {
                                        int temp = this.matrix[j + 1][i + 1].GetBaseColor();
                                        if (temp > 0)
                                        {
                                            if ((colors[temp - 1] >= 2) || (colorRainbowExtraLife))
                                            {
                                                this.matrix[j][i].SetState(cBall.STATE_DELETE);
                                                this.matrix[j + 1][i + 1].SetState(cBall.STATE_DELETE);
                                                move = true;
                                            }
                                        }
                                        else if (this.matrix[j + 1][i + 1].GetColor() == cBall.RAINBOW)
                                        {
                                            if (colorRainbowBlock)
                                            {
                                                this.matrix[j][i].SetState(cBall.STATE_DELETE);
                                                this.matrix[j + 1][i + 1].SetState(cBall.STATE_DELETE);
                                                move = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Marking nothing ends the cascade and sends the shot to the end-of-shot checks.
            if (!move)
            {
                this.mState = STATE_VERIFY_END_LEVEL;
            }
            else
            {
                this.mState = STATE_ELIMINATING;
            }
        }

        /// <summary>
        /// Comprueba si dos bolas tienen el mismo color.
        /// </summary>
        /// <param name="Color">Color a comprobar.</param>
        /// <param name="CellX">Posición x de la bola a comprobar.</param>
        /// <param name="CellY">Posición y de la bola a comprobar.</param>
        /// <param name="Rainbow">True si se considera Rainbow como color igualmente válido.</param>
        /// <returns>True si el Color indicado y el color de la bola son iguales.</returns>
        private bool CompareBaseBallsColor(int Color, int CellX, int CellY, bool Rainbow)
        {
            // Empty or out-of-range cells never match; with Rainbow true, a rainbow ball matches
            // any color.
            if (this.EmptyBall(CellX, CellY))
            {
                return false;
            }
            if (Color == this.matrix[CellX][CellY].GetBaseColor())
            {
                return true;
            }

            if (Rainbow && (this.matrix[CellX][CellY].GetColor() == cBall.RAINBOW))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Comprueba si dos bolas tienen el mismo color.
        /// </summary>
        /// <param name="Color">Color a comprobar.</param>
        /// <param name="CellX">Posición x de la bola a comprobar.</param>
        /// <param name="CellY">Posición y de la bola a comprobar.</param>
        /// <returns>True si el Color indicado y el color de la bola son iguales.</returns>
        private bool CompareBallsColor(int Color, int CellX, int CellY)
        {
            // Compares the full color from GetColor, which is how GAS, BOMB, COLOURLESS and
            // RAINBOW balls are recognized; empty or out-of-range cells return false.
            if (this.EmptyBall(CellX, CellY))
            {
                return false;
            }
            if (Color == this.matrix[CellX][CellY].GetColor())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Comprueba si dos bolas tienen el mismo tipo.
        /// </summary>
        /// <param name="Type">Tipo a comprobar.</param>
        /// <param name="CellX">Posición x de la bola a comprobar.</param>
        /// <param name="CellY">Posición y de la bola a comprobar.</param>
        /// <returns>True si el Tipo indicado y el tipo de la bola son iguales.</returns>
        private bool CompareBallsType(int Type, int CellX, int CellY)
        {
            // Compares the ball's kind from GetTypeBall (ROMP, ROCK, UP, DOWN, BLOQ are checked in
            // this class) rather than its color; empty or out-of-range cells return false.
            if (this.EmptyBall(CellX, CellY))
            {
                return false;
            }
            if (Type == this.matrix[CellX][CellY].GetTypeBall())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Actualiza todas las bolas marcadas como eliminables.
        /// </summary>
        private void UpdateEliminating()
        {
            // One pass over balls marked STATE_DELETE: applies their UP or DOWN pit effect, counts
            // them for scoring and hands them to the effects manager. The cell is not set to null
            // here. The state then returns to STATE_MOVING so the grid settles and matching runs
            // again.
            for (int i = 0; i < 15; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    // Only balls marked STATE_DELETE by UpdateEliminate are cleared.
                    if ((!this.EmptyBall(j, i)) && (this.matrix[j][i].GetState() == cBall.STATE_DELETE))
                    {
                        // An UP ball raises the pit one step. A DOWN ball lowers it only if the pit agrees
                        // (Down returns true), and the grid never goes below y 0.1.
                        if (this.CompareBallsType(cBall.UP, j, i))
                        {
                            cMusicManager.playSound("Foso");
                            PlanetDelta.buttonStates1.rumble(500, 0.4f, 0.4f);
                            this.mFoso.Up();
                            this.posFinalY += cHelp.INCR_FOSO;
                            this.altura++;
                        }
                        else if (this.CompareBallsType(cBall.DOWN, j, i) && this.mFoso.Down())
                        {
                            cMusicManager.playSound("Foso");
                            PlanetDelta.buttonStates1.rumble(500, 0.4f, 0.4f);
                            // Lowering is clamped at 0.1: when the subtraction undershoots,
                            // posFinalY is set to 0.1 and altura++ cancels the decrement, so
                            // altura only drops on a full step.
                            if (this.posFinalY > 0.1f)
                            {
                                this.posFinalY -= cHelp.INCR_FOSO;
                                this.altura--;
                                if (this.posFinalY < 0.1f)
                                {
                                    this.posFinalY = 0.1f;
                                    this.altura++;
                                }
                            }
                        }

                        // Actualizamos el alien en consecuencia
                        if (this.matrix[j][i].GetColor() == cBall.RAINBOW)
                        {
                            // Rainbow balls are counted apart because CalculatePoints values them
                            // at 200 instead of 100.
                            this.mActualComboRainbow++;
                        }
                        else
                        {
                            this.mActualCombo++;
                        }

                        this.mFXManager.addFX(this.matrix, j, i, null, false, this.mAlien);
                        // Chained (BLOQ) balls next to a cleared ball get an effect too, using the same
                        // parity-dependent diagonals as matching.
                        if (this.CompareBallsType(cBall.BLOQ, j - 1, i))
                        {
                            this.mFXManager.addFX(this.matrix, j - 1, i, null, false, this.mAlien);
                        }

                        if (this.CompareBallsType(cBall.BLOQ, j + 1, i))
                        {
                            this.mFXManager.addFX(this.matrix, j + 1, i, null, false, this.mAlien);
                        }

                        if (this.CompareBallsType(cBall.BLOQ, j, i - 1))
                        {
                            this.mFXManager.addFX(this.matrix, j, i - 1, null, false, this.mAlien);
                        }

                        if (this.CompareBallsType(cBall.BLOQ, j, i + 1))
                        {
                            this.mFXManager.addFX(this.matrix, j, i + 1, null, false, this.mAlien);
                        }

                        if (i % 2 == 0)
                        {
                            if (this.CompareBallsType(cBall.BLOQ, j - 1, i - 1))
                            {
                                this.mFXManager.addFX(this.matrix, j - 1, i - 1, null, false, this.mAlien);
                            }

                            if (this.CompareBallsType(cBall.BLOQ, j - 1, i + 1))
                            {
                                this.mFXManager.addFX(this.matrix, j - 1, i + 1, null, false, this.mAlien);
                            }
                        }
                        else
                        {
                            if (this.CompareBallsType(cBall.BLOQ, j + 1, i - 1))
                            {
                                this.mFXManager.addFX(this.matrix, j + 1, i - 1, null, false, this.mAlien);
                            }

                            if (this.CompareBallsType(cBall.BLOQ, j + 1, i + 1))
                            {
                                this.mFXManager.addFX(this.matrix, j + 1, i + 1, null, false, this.mAlien);
                            }
                        }
                    }
                }
            }
            // Eliminated = true makes STATE_VERIFY_END_LEVEL refund this shot's Temblor decrement,
            // and Combo is called once per elimination round.
            this.mState = STATE_MOVING;
            this.Eliminated = true;
            this.mAlien.Combo();
        }

        /// <summary>
        /// Elimina una determinada bola de la matriz y la libera.
        /// </summary>
        /// <param name="CellX">Posición x de la matriz.</param>
        /// <param name="CellY">Posición y de la matriz.</param>
        private void DeleteBall(int CellX, int CellY)
        {
            // Only clears the slot; any removal animation is left to the effects manager.
            this.matrix[CellX][CellY] = null;
        }

        /// <summary>
        /// Renderiza el cBallsManager.
        /// </summary>
        public void Render()
        {
            // Grid first, queue balls over it and the preview marker on top; effects are drawn
            // separately through RenderFX.
            this.Rendermatrix();
            this.RenderInitBall();
            this.mHelpBall.Render();
        }

        /// <summary>
        /// Renderiza solo la información de lo que se puede comprar.
        /// </summary>
        /// <remarks>
        /// Este método tiene que ir en la capa superior del fondo para poder comprar desde el fondo animado.
        /// </remarks>
        public void RenderBuyable()
        {
            // Each icon is lit only when its item is affordable, not yet bought, and the next ball
            // is not the other special item, matching the purchase conditions in Update.
            if ((this.mBoughtRainbow == false) && (this.mAlien.getPuntuacion() >= cBall.PRIZERAINBOW) && (this.initBall2.GetColor() != cBall.EXP_BOMB))
            {
                this.mBuyRainbow.SetAlpha(1.0f);
            }
            else
            {
                this.mBuyRainbow.SetAlpha(0.2f);
            }

            if ((this.mBoughtBomb == false) && (this.mAlien.getPuntuacion() >= cBall.PRIZEBOMB) && (this.initBall2.GetColor() != cBall.RAINBOW))
            {
                this.mBuyBomb.SetAlpha(1.0f);
            }
            else
            {
                this.mBuyBomb.SetAlpha(0.2f);
            }

            mBuyBomb.Render();
            mBuyRainbow.Render();
        }

        /// <summary>
        /// Renderiza los efectos del nivel.
        /// </summary>
        public void RenderFX()
        {
            this.mFXManager.Render();
        }

        /// <summary>
        /// Renderiza la matriz actual.
        /// </summary>
        private void Rendermatrix()
        {
            for (int i = 0; i < 15; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    if (!this.EmptyBall(j, i))
                    {
                        this.matrix[j][i].Render();
                    }
                }
            }
        }

        /// <summary>
        /// Renderiza las próximas bolas que se van a lanzar.
        /// </summary>
        private void RenderInitBall()
        {
            this.initBall1.Render();
            this.initBall2.Render();
        }

        /// <summary>
        /// Crea una nueva bola del nivel.
        /// </summary>
        /// <param name="type">Variable con el tipo de la bola a crear.</param>
        /// <param name="posX">Posición x de la bola en el nivel.</param>
        /// <param name="posY">Posición y de la bola en el nivel.</param>
        /// <param name="cellX">Cellx de la matriz.</param>
        /// <param name="cellY">Celly de la matriz.</param>
        private void NewBall(int type, float posX, float posY, int cellX, int cellY)
        {
            // Used for the landed shot: the ball starts at the given screen position and Init also
            // receives the cell's computed target, so UpdateBalls eases it in. The slot is
            // overwritten without checking whether it held a ball.
            float newX;
            cBall newBall = new cBall();
            if (cellY % 2 != 0)
            {
                newX = 0.025f;
            }
            else
            {
                newX = 0;
            }

            float finaly = cHelp.GetPosYBall() + (cellY * cHelp.DESPY_BALL);
            float finalx = cHelp.GetPosXBall() + (cellX * cHelp.DESPX_BALL) + newX;

            newBall.Init(type, posX, posY, finalx, finaly);
            newBall.SetCellX(cellX);
            newBall.SetCellY(cellY);
            this.matrix[cellX][cellY] = newBall;
        }

        /// <summary>
        /// Crea una nueva bola del nivel, calculando la posición inicial en función de la posición final
        /// que se desee.
        /// </summary>
        /// <param name="type">Variable para el tipo de la bola.</param>
        /// <param name="posX">Posición x de la bola en la matriz.</param>
        /// <param name="posY">Posición y de la bola en la matriz.</param>
        private void NewBall(int type, int posX, int posY)
        {
            // Used while loading: the ball is created directly at its cell's position. Row 3 is
            // odd, so column 2 is placed at the origin X plus 2 * DESPX_BALL plus 0.025.
            float newX;
            cBall newBall = new cBall();
            if (posY % 2 != 0)
            {
                newX = 0.025f;
            }
            else
            {
                newX = 0;
            }

            float finaly = cHelp.GetPosYBall() + (posY * cHelp.DESPY_BALL);
            float finalx = cHelp.GetPosXBall() + (posX * cHelp.DESPX_BALL) + newX;

            newBall.Init(type, finalx, finaly);
            newBall.SetCellX(posX);
            newBall.SetCellY(posY);
            this.matrix[posX][posY] = newBall;
        }

        /// <summary>
        /// Crea una nueva bola del nivel.
        /// </summary>
        /// <param name="posX">Posición x de la bola en la matriz.</param>
        /// <param name="posY">Posición y de la bola en la matriz.</param>
        private void NewBall(int posX, int posY)
        {
            // The random value modulo 8, plus 1, gives a type from 1 to 8 for any non-negative
            // draw.
            this.NewBall(cCalc.randomNatural(100, 10000) % 8 + 1, posX, posY);
        }

        /// <summary>
        /// Comprueba si una determinada posición de la matriz esta vacia.
        /// </summary>
        /// <param name="posX">Posición x de la matriz.</param>
        /// <param name="posY">Posición y de la matriz.</param>
        /// <param name="ComprobarBordes">Si es true comprueba los bordes, además de si la posición
        /// esta vacia en la matriz.</param>
        /// <returns>True si la posición tiene una bola o se sale del rango, false en cualquier otro caso.</returns>
        private bool EmptyBall(int posX, int posY, bool ComprobarBordes)
        {
            // Returns true when the cell holds no ball. With ComprobarBordes true, coordinates
            // outside columns 0 to 5 or rows 0 to 14 also count as empty; with it false, such
            // coordinates make the array index throw IndexOutOfRangeException.
            if (ComprobarBordes == true)
            {
                if ((posX < 0) || (posX > 5) || (posY < 0) || (posY > 14))
                {
                    return true;
                }
            }
            return this.matrix[posX][posY] == null;
        }

        /// <summary>
        /// Comprueba si una determinada posición de la matriz esta vacia, y comprueba los bordes de la matriz.
        /// </summary>
        /// <param name="posX">Posición x de la matriz.</param>
        /// <param name="posY">Posición y de la matriz.</param>
        /// <returns>True si la posición tiene una bola o se sale del rango, false en cualquier otro caso.</returns>
        private bool EmptyBall(int posX, int posY)
        {
            // Most neighbor probes use this checked form, so looking past an edge reads as empty
            // instead of throwing.
            return this.EmptyBall(posX, posY, true);
        }

        /// <summary>
        /// Devuelve el tipo de la próxima bola a usar.
        /// </summary>
        /// <param name="ComprobarDuplicados">True si se desean comprobar las bolas duplicadas.</param>
        /// <returns>El tipo de la próxima bola.</returns>
        private int NextBall(bool ComprobarDuplicados)
        {
            // Collects the active color indices, then picks one at random and returns it plus 1.
            // With entries 1 and 4 active, colors is [1, 4]; a draw of 7 gives 7 % 2 = 1,
            // colors[1] = 4, and the result is 5.
            int[] colors = new int[8];
            int actualPossibles = 0;

            for (int i = 0; i < 8; i++)
            {
                if (this.ActiveColors[i])
                {
                    colors[actualPossibles] = i;
                    actualPossibles++;
                }
            }

            // No active colors left sets STATE_LEVEL_COMPLETED; actualPossibles becomes 1 so the
            // modulo below has a divisor, and colors[0], still 0, yields color 1.
            if (actualPossibles == 0)
            {
                this.mState = STATE_LEVEL_COMPLETED;
                actualPossibles = 1;
            }

            int next = cCalc.randomNatural() % actualPossibles;

            // Only one reroll: the same color can still come back, and with a single active color
            // a repeat is always allowed.
            if (ComprobarDuplicados && actualPossibles != 1 && this.PreviousBall == colors[next] + 1)
            {
                this.Incremento += this.PreviousBall;
                next = cCalc.randomNatural() % actualPossibles;
            }

            this.PreviousBall = colors[next] + 1;
            this.Incremento += this.PreviousBall;

            return this.PreviousBall;
        }

        /// <summary>
        /// Devuelve el estado actual del cBallsManager.
        /// </summary>
        /// <returns>Estado actual.</returns>
        public int GetState()
        {
            return this.mState;
        }

        private void Printmatrix()
        {
        }

        /// <summary>
        /// Actualiza el array ActiveColors en función de los colores que existen
        /// en la matriz actual.
        /// </summary>
        private void UpdateActiveColors()
        {
            // Rebuilt from scratch from every ball's GetBaseColor(false); a nonzero base color c
            // marks entry c - 1, so base colors are expected to lie in 1 to 8.
            for (int i = 0; i < 8; i++)
            {
                this.ActiveColors[i] = false;
            }

            for (int i = 0; i < 15; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    if (matrix[j][i] != null && matrix[j][i].GetBaseColor(false) != 0)
                    {
                        this.ActiveColors[matrix[j][i].GetBaseColor(false) - 1] = true;
                    }
                }
            }
        }

        /// <summary>
        /// Establece las posiciones final de una bola.
        /// </summary>
        /// <param name="Ball">Bola a la que le establecemos los valores.</param>
        /// <param name="CellX">Posición x en la matriz.</param>
        /// <param name="CellY">Posición y en la matriz.</param>
        private void SetBallEndPos(cBall Ball, int CellX, int CellY)
        {
            float newX;

            // Same cell-to-screen formula as NewBall: origin X plus column times DESPX_BALL, plus
            // 0.025 on odd rows, and origin Y plus row times DESPY_BALL. Only the target changes;
            // UpdateBalls moves the ball there.
            if (CellY % 2 != 0)
            {
                newX = 0.025f;
            }
            else
            {
                newX = 0;
            }

            Ball.SetEndPos(cHelp.GetPosXBall() + (CellX * cHelp.DESPX_BALL) + newX, cHelp.GetPosYBall() + (CellY * cHelp.DESPY_BALL));
        }

        /// <summary>
        /// Comprueba que el nivel no ha terminado ni el jugador ha perdido.
        /// Actualiza también el estado del Alien.
        /// </summary>
        private void VerifyEndLevel(int scene)
        {
            // Any ball but a gas ball on the losing row ends the game. That row is 14 at
            // altura 0 and moves toward row 0 as the pit rises; for example, altura 2 checks row
            // 12.
            bool allEmpty = true;
            for (int i = 0; i < 6; i++)
            {
                if (!this.EmptyBall(i, 15 - this.altura - 1) && !this.CompareBallsColor(cBall.GAS, i, 15 - this.altura - 1))
                {
                    this.mState = STATE_GAME_OVER;
                    return;
                }
            }

            // The mood restarts at S2_NORMAL, or S2_ESPERA once mFosoMov is set, and then follows
            // the highest occupied row plus altura as in loadLevel.
            this.AlienState = cAlien.S2_NORMAL;

            if (this.mFosoMov == true)
            {
                this.AlienState = cAlien.S2_ESPERA;
            }

            for (int i = 0; i < 15; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    if (!this.EmptyBall(j, i))
                    {
                        // allEmpty ignores balls whose GetBaseColor(false) is not above 0, so such
                        // balls may still be on the grid when the level counts as completed.
                        if (this.matrix[j][i].GetBaseColor(false) > 0)
                        {
                            allEmpty = false;
                        }

                        if (i + this.altura > 6 && i + this.altura <= 10)
                        {
                            this.AlienState = cAlien.S2_ESPERA;
                        }
                        else if (i + this.altura > 10)
                        {
                            this.AlienState = cAlien.S2_PRISA;
                        }
                    }
                }
            }

            switch (this.AlienState)
            {
                case cAlien.S2_ESPERA:
                    this.mAlien.Espera();
                    break;
                case cAlien.S2_NORMAL:
                    this.mAlien.Normal();
                    break;
                case cAlien.S2_PRISA:
                    this.mAlien.Prisa();
                    break;
            }

            // The music is refreshed on every call that passes the losing-row test, with the mood
            // just chosen.
            cMusicManager.playInGameMusic(scene, this.AlienState);

            // A level with colored balls left always goes to STATE_MOVE_FOSO, even when the pit
            // will not rise, so MoveFoso can finish any pending Y move and return to STATE_IDLE.
            if (allEmpty)
            {
                this.mState = STATE_LEVEL_COMPLETED;
            }
            else
            {
                this.mState = STATE_MOVE_FOSO;
            }
        }

        /// <summary>
        /// Calcula los puntos del combo realizado por el jugador.
        /// </summary>
        private void CalculatePoints()
        {
            // The longest combo, normal plus rainbow, is recorded on the alien before scoring.
            if ((this.mActualCombo + this.mActualComboRainbow) > (this.mAlien.getMaxCombo()))
            {
                this.mAlien.setMaxCombo(this.mActualCombo + this.mActualComboRainbow);
            }

            // Cálculo del multiplicador de puntos
            int score = (this.mActualCombo * 100) + (this.mActualComboRainbow * 200);
            // Normal balls score 100 and rainbow balls 200; more than 3 balls doubles the total
            // and more than 4 quadruples it. Three normal and two rainbow: 300 + 400 = 700, times
            // 4 = 2800; four normal: 400 times 2 = 800; three normal stay at 300.
            if ((this.mActualCombo + this.mActualComboRainbow) > 3)
            {
                int multiplicador = 2;

                if ((this.mActualCombo + this.mActualComboRainbow) > 4)
                {
                    multiplicador += 2;
                }

                score = score * multiplicador;
            }
            this.mAlien.incrPuntuacion(score, false);
            // Counters are reset so the next shot starts its combo from zero.
            this.mActualComboRainbow = 0;
            this.mActualCombo = 0;
        }
    }
}
