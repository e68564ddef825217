using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace PlanetDelta
{
    /*Se encarga de generar las explosiones que se crean con todas las bolas y aliens*/
    class cFXManager
    {
        #region Constantes
        /// <summary>
        /// Sound identifiers. The playback below uses sound names rather than these values.
        /// </summary>
        public const int S_FOSO = 0;  /**< Identificador constante del sonido de los aliens mirando y sin mirar*/
        public const int S_BOMBA = 1;  /**< Identificador constante del sonido que se produce en la explosión de una bomba.*/
        public const int S_CHOQUE_BLOQUE = 2;  /**< Identificador constante del sonido que se produce cuando una pelota choca contra otra pelota.*/
        public const int S_CHOQUE_BOLA = 3;  /**< Identificador constante del sonido que se produce cuando una pelota incolora se convierte en la pelota recolectada.*/
        public const int S_COMBO = 4;  /**< Identificador constante del sonido que se produce cuando se hace un combo en Resbalón*/
        public const int S_DESBLOQUEO = 5;  /**< Identificador constante del sonido que se produce cuando se desbloquea una pelota.*/
        public const int S_GAS = 6;  /**< Identificador constante del sonido que se produce por la explosión de un gas.*/
        public const int S_INCOLORA = 7;  /**< Identificador constante del sonido que se produce cuando explota una roca pegada a la superficie del mapa.*/
        public const int S_ROTURA_ROCA = 8;  /**< Identificador constante del sonido que se produce cuando un alien choca con un muro.*/
        public const int S_LANZAMIENTO = 9;  /**< Identificador constante del sonido que se produce al lanzar la bola.*/
        public const int S_LASER = 10;  /**< Identificador constante del sonido que se produce cuando se libera un rayo.*/
        public const int S_PULSADOR = 11;  /**< Identificador constante del sonido que se produce cuando se pulsa un botón del menú de juego.*/
        public const int S_DERROTA = 12;  /**< Identificador constante del sonido que aparece cuando el jugador pierde una partida.*/
        public const int S_VICTORIA = 13;  /**< Identificador constante del sonido que aparece cuando el jugador ha superado todos los niveles.*/
        public const int S_EXTRALIFE = 14; /**< Identificador constante del sonido que aparece cuando el jugador gana una vida extra.*/
        public const int S_PAUSE = 15; /**< Identificador constante del sonido que aparece cuando el juego se pausa.*/
        public const int S_ALARM = 16; /**< Identificador constante del sonido que aparece al pasar un turno.*/
        public const int S_SWAP = 17; /**< Identificador constante del sonido que aparece al hacer click en el intercambio.*/
        #endregion

        #region Attributes
        /// <summary>
        /// Effects currently playing on the grid.
        /// </summary>
        private List<cFX> listFX = new List<cFX>();
        /// <summary>
        /// Bomb chain cells are collected here while listFX is being enumerated and added only
        /// after the loop. Adding directly to listFX inside the foreach would throw.
        /// </summary>
        private List<Vector2> listFXBomba = new List<Vector2>();
        #endregion

        #region Methods
        public cFXManager()
        {
        }

        /**
         * Libera memoria
         */
        public void Dispose()
        {
            listFX.Clear();
            listFXBomba.Clear();
        }

        /**
         * Se encarga de inicializar cP_FXManager.
         */
        public void Init()
        {
            listFX.Clear();
            listFXBomba.Clear();
        }
        
        /**
         * Inicializa un objecto cFX que puede ser una explosión de una bomba, gas, rayo, bola incolora, roca o bola desbloqueada
         *  dependiendo del parámetro Tipo. Luego se añade a la lista de efectos que están reproduciéndose.
         * @param CellX Casilla X en la que se ha producido la colisión.
         * @param CellY Casilla Y en la que se ha producido la colisión.
         * @param InitBall Datos sobre la bola con la que ha colisionado.
         * @param Ball Es un puntero de la bola lanzada.
         * @param Sound Se utilizará para saber que sonido se tiene que activar.
         */
        public void addFX(cBall[][] matrix, int cellX, int cellY, cBall InitBall, bool bomba, cAlien Alien)
        {
            cFX fx = new cFX();
            bool encontrado = false;

            // Types from cFX: 0 unlock, 1 rock, 2 bomb, 3 colourless, 4 target, 5 gas. A failed
            // Init adds nothing.
            if (fx.Init(matrix, cellX, cellY, InitBall, bomba))
            {
                if (listFX.Count > 0)
                {
                    // A pending bomb or gas effect on the same cell, one that has not yet
                    // executed, suppresses a duplicate. Chained bombs can reach one cell from
                    // several neighbours.
                    if (fx.getType() == 2 || fx.getType() == 5) //Si la bomba y gas tiene un fx activo sobre la misma casilla. No crear ese FX
                    {
                        foreach (cFX i in listFX)
                        {
                            if (i.getCellX() == cellX && i.getCellY() == cellY && fx.getType() == i.getType() && i.NumEjecucion() == 0)
                            {
                                encontrado = true;
                            }
                        }
                    }
                }

                if (!encontrado)
                {
                    // A target hit not caused by a bomb is replaced by one effect on every ball of
                    // colour 43 across the 6×15 grid. The original fx is discarded.
                    if (fx.getType() == 4 && !bomba) //Si se ha creado el FX después de un diana de color
                    {
                        fx.Dispose();
                        for (int i = 0; i < 15; i++)
                            for (int j = 0; j < 6; j++)
                                if (!EmptyBall(matrix, j, i) && CompareBallsColor(matrix, 43, j, i))
                                {
                                    fx = new cFX();
                                    if (fx.Init(matrix, j, i, InitBall, bomba))
                                    {
                                        listFX.Add(fx);
                                    }
                                }
                    }
                    else //Sino es un diana, añadir un FX normal a la lista.
                    {
                        listFX.Add(fx);
                        // Only a directly added bomb triggers the alien combo. Chained bombs go
                        // through the same path, so each one counts.
                        if (fx.getType() == 2)
                            Alien.Combo();
                    }

                    // For a target this switch uses the type of the last fx created in the loop.
                    switch (fx.getType())
                    {
                        case 2:
                            cMusicManager.playSound("Bomba");
                            PlanetDelta.buttonStates1.rumbleCombo(300, 0.6f, 0.4f);
                            break;
                        case 1:
                            cMusicManager.playSound("Rotura_Roca");
                            PlanetDelta.buttonStates1.rumble(250, 0.6f, 0.6f);
                            break;
                        case 0:
                            cMusicManager.playSound("Desbloqueo");
                            PlanetDelta.buttonStates1.rumbleCombo(100, 0.05f, 0.15f);
                            break;
                        case 3:
                            cMusicManager.playSound("Combo");
                            PlanetDelta.buttonStates1.rumbleCombo(150, 0.15f, 0.1f);
                            break;
                        case 4:
                            cMusicManager.playSound("Incolora");
                            PlanetDelta.buttonStates1.rumbleCombo(100, 0.05f, 0.15f);
                            break;
                    }
                }
            }
        }

        /**
         * Actualiza todos los FX que haya en la lista y se encarga de poner como invisible o visible cada una de las bolas que tienen objetos de FX encima de ellas' para que el objeto FX se pinte por encima de todas las bolas.
         * @see cFX
         * @return Si el tipo de FX activo es desbloqueo o incolora.
         */
        public bool Update(cBall[][] matrix, cAlien Alien)
        {
            // ret is true while any effect has not yet finished its grid change, so the caller can
            // wait before moving on.
            bool ret = false;
            bool finish = true;
            if (listFX.Count == 0)
                return ret;

            foreach (cFX i in listFX)
            {
                if (i.getEnd())
                {
                    i.setVisible(false);
                }
                else
                {
                    finish = false;
                    switch (i.getType())
                    {
                        #region FXBomba
                        // A bomb acts in two steps on different frames. It first queues its
                        // neighbours, then removes its own ball and adds 50 points.
                        case 2: //FXBomba
                            if (i.getFrame(2, 2) && i.NumEjecucion() < 1)
                            {
                                i.Ejecutar();
                                ProcessBombs(matrix, i.getCellX(), i.getCellY());
                            }
                            else if (i.getFrame(2, 3) && i.NumEjecucion() < 2)
                            {
                                i.Ejecutar();
                                Alien.incrPuntuacion(50, false);
                                DeleteBall(matrix, i.getCellX(), i.getCellY());
                            }
                            if (i.NumEjecucion() < 2)
                                ret = true;
                            break;
                        #endregion
                        #region FXRoca
                        case 1: //FXRoca
                            // A rock removes itself. The ball that hit it moves into the freed
                            // cell, one row up.
                            if (i.getFrame(6, 1) && i.NumEjecucion() < 1)
                            {
                                i.Ejecutar();
                                DeleteBall(matrix, i.getCellX(), i.getCellY());
                                if (i.getInitBall() != null && matrix[i.getInitBall().GetCellX()][i.getInitBall().GetCellY()] != null)
                                {
                                    SetBallEndPos(matrix[i.getInitBall().GetCellX()][i.getInitBall().GetCellY()], i.getCellX(), i.getCellY());
                                    matrix[i.getCellX()][i.getCellY()] = matrix[i.getInitBall().GetCellX()][i.getInitBall().GetCellY()];
                                    matrix[i.getInitBall().GetCellX()][i.getInitBall().GetCellY()] = null;
                                    // The moved ball still carries its old row, so the row is
                                    // corrected by hand.
                                    matrix[i.getCellX()][i.getCellY()].SetCellY(matrix[i.getCellX()][i.getCellY()].GetCellY() - 1);
                                }
                            }
                            if (i.NumEjecucion() < 1)
                                ret = true;
                            break;
                        #endregion
                        #region FXDesbloqueo
                        case 0: //FXDesbloqueo
                            if (i.getFrame(4, 2) && i.NumEjecucion() < 1)
                            {
                                i.Ejecutar();
                                // Removing the lock keeps only the last digit of the colour.
                                // Example: 13 becomes 3.
                                matrix[i.getCellX()][i.getCellY()].SetColor(matrix[i.getCellX()][i.getCellY()].GetColor() % 10);
                                Alien.incrPuntuacion(25, false);
                            }
                            if (i.NumEjecucion() < 1)
                                ret = true;
                            break;
                        #endregion
                        #region FXIncolora
                        case 3: //FXIncolora
                            if (i.getFrame(4, 2) && i.NumEjecucion() < 1)
                            {
                                i.Ejecutar();
                                DeleteBall(matrix, i.getCellX(), i.getCellY());
                                if(i.getBomba())
                                    Alien.incrPuntuacion(50, false);
                            }
                            if (i.NumEjecucion() < 1)
                                ret = true;
                            break;
                        #endregion
                        #region FXDiana
                        case 4: //FXDiana
                            if (i.getFrame(3, 3) && i.NumEjecucion() < 1)
                            {
                                i.Ejecutar();
                                // Colour 45 paints the target cell with 42. Any other colour
                                // copies the incoming ball's colour.
                                if (i.getInitBall().GetColor() == 45)
                                    matrix[i.getCellX()][i.getCellY()].SetColor(42);
                                else
                                    matrix[i.getCellX()][i.getCellY()].SetColor(i.getInitBall().GetColor());
                                Alien.incrPuntuacion(25, false);
                            }
                            if (i.NumEjecucion() < 1)
                                ret = true;
                            break;
                        #endregion
                        #region FXGas
                        case 5: //FXGas
                            if (i.getFrame(2, 1) && i.NumEjecucion() < 1)
                            {
                                i.Ejecutar();
                                DeleteBall(matrix, i.getCellX(), i.getCellY());
                                cMusicManager.playSound("Gas");
                                PlanetDelta.buttonStates1.rumble(200, 0.05f, 0.2f);
                            }
                            if (i.NumEjecucion() < 1)
                                ret = true;
                            break;
                        #endregion
                    }

                    i.Update();
                }
            }

            // The list is cleared only once every effect has ended, so finished effects stay
            // listed but hidden until then.
            if (finish)
            {
                listFX.Clear();
            }

            // Queued chain bombs are added here, after the enumeration above has finished.
            if(listFXBomba.Count > 0)
            {
                foreach (Vector2 i in listFXBomba)
                {
                    addFX(matrix, (int)i.X, (int)i.Y, null, true, Alien);
                }
                listFXBomba.Clear();
            }

            return ret;
        }

        /**
         * Se encarga de llamar a todos los objetos FX de la lista que haya que pintar.
         */
        public void Render()
        {
            foreach (cFX i in listFX)
            {
                i.Render();
            }
        }
        #endregion

        #region OtherMethods
        /**
         * Elimina la bola que queda en la posicion (CellX, CellY) de la matriz.
         * @param CellX Casilla X en la que se encuentra la bola a eliminar.
         * @param CellY Casilla Y en la que se encuentra la bola a eliminar.
         */
        private void DeleteBall(cBall[][] matrix, int CellX, int CellY)
        {
            matrix[CellX][CellY] = null;
        }

        /**
         * Compara el color pasado por el parametro con el que hay en las coordenadas (CellX, CellY)
         * @param Color Color con el que se quiere comparar.
         * @param CellX Coordenada X de la casilla con la que hay que comparar.
         * @param CellY Coordenada Y de la casilla con la que hay que comparar.
         * @return Boolean que indica si los dos colores son los mismos.
         */
        private bool CompareBallsColor(cBall[][] matrix, int Color, int CellX, int CellY)
        {
            if (Color == matrix[CellX][CellY].GetColor())
                return true;
            return false;
        }

        /**
         * Compara el tipo pasado por el parametro con el que habiendo en las coordenadas (CellX, CellY)
         * @param Color Color con el que se quiere comparar.
         * @param CellX Coordenada X de la casilla con la que hay que comparar.
         * @param CellY Coordenada Y de la casilla con la que hay que comparar.
         * @return Boolean que indica si los dos tipos son los mismos.
         */
        private bool CompareBallsType(cBall[][] matrix, int Type, int CellX, int CellY)
        {
            if (Type == matrix[CellX][CellY].GetTypeBall())
                return true;
            return false;
        }

        /**
         * Comprueba si la casilla dada por las coordenadas (CellX, CellY) está vacía.
         * @param CellX Coordenada X de la casilla a comprobar.
         * @param CellY Coordenada Y de la casilla a comprobar.
         * @return Boolean que indica si la casilla está vacía.
         */
        private bool EmptyBall(cBall[][] matrix, int CellX, int CellY)
        {
            // Out-of-grid cells count as empty. This lets neighbour checks skip bounds tests on
            // the 6-column by 15-row grid.
            if (CellX < 0 || CellX > 5 || CellY < 0 || CellY > 14)
                return true;
            return matrix[CellX][CellY] == null;
        }

        /**
         * Comprueba que casillas contiguas de la explosión de la bomba está ocupadas y las añade a una lista para animar y eliminar las bolas.
         * @param bomba Bola bomba de la matriz.
         */
        private void ProcessBombs(cBall[][] matrix, int bombX, int bombY)
        {
            if (!EmptyBall(matrix, bombX - 1, bombY))
            {
                addFXBomba(bombX - 1, bombY);
            }

            if (!EmptyBall(matrix, bombX + 1, bombY))
            {
                addFXBomba(bombX + 1, bombY);
            }

            if (!EmptyBall(matrix, bombX, bombY - 1))
            {
                addFXBomba(bombX, bombY - 1);
            }

            if (!EmptyBall(matrix, bombX, bombY + 1))
            {
                addFXBomba(bombX, bombY + 1);
            }

            // Rows are offset like a hex grid. Even rows have their diagonal neighbours on the
            // left, odd rows on the right.
            if (bombY % 2 == 0) //Casilla par
            {
                if (!EmptyBall(matrix, bombX - 1, bombY - 1))
                {
                    addFXBomba(bombX - 1, bombY - 1);
                }

                if (!EmptyBall(matrix, bombX - 1, bombY + 1))
                {
                    addFXBomba(bombX - 1, bombY + 1);
                }
            }
            else
            {
                if (!EmptyBall(matrix, bombX + 1, bombY - 1))
                {
                    addFXBomba(bombX + 1, bombY - 1);
                }

                if (!EmptyBall(matrix, bombX + 1, bombY + 1))
                {
                    addFXBomba(bombX + 1, bombY + 1);
                }
            }
        }

        private void addFXBomba(int cellX, int cellY)
        {
            Vector2 vector = new Vector2(cellX, cellY);
            listFXBomba.Add(vector);
        }

        /**
         * Actualiza la posición final de la bola.
         * @param Ball Puntero de la bola a actualizar.
         * @param CellX Posición de la nueva casilla X.
         * @param CellY Posición de la nueva casilla Y.
         */
        private void SetBallEndPos(cBall Ball, int CellX, int CellY)
        {
            float offsetX;

            // Odd rows are shifted by half a cell: 0.025 against a column width of 0.049. Rows are
            // 0.054 apart. Example: cell (2,3) gets x = base + 0.098 + 0.025 and y = base + 0.162.
            if (CellY % 2 != 0)
                offsetX = 0.025f;
            else
                offsetX = 0;

            Ball.SetEndPos(cHelp.GetPosXBall() + CellX * 0.049f + offsetX, cHelp.GetPosYBall() + CellY * (0.108f / 2));
        }

        /**
         *Se utiliza para parar un sonido activo.
         * @param Sound Identificar del sonido.
         */
        public void StopSound(int Sound)
        {
        }

        /**
         * Se utiliza para cambiar el volumen de un sonido.
         * @param Sound Identificador del sonido.
         * @param Volume Nuevo volumen del sonido.
         */
        public void SetVolume(int Sound, float Volume)
        {
        }

        /**
         * Se utiliza para cambiar el volumen de todos los sonidos.
         * @param Volume Nuevo volumen para todos los sonidos.
         */
        public void SetVolume(float Volume)
        {
        }
        #endregion
    }
}
