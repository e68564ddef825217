/*
 * Builds the level map PlanetDelta.levelMap from saved progress and writes new progress, lives and
 * records into PlanetDelta.saveData and PlanetDelta.scoreData. The public progress methods pick a
 * planet's saved bool array and pass it to a private rule set: meteor rules for planet 0 (9
 * levels) and layer rules for the other planets (12 levels). Each rule set first marks passed
 * levels with 1 and then opens the next playable levels with 2. The caller then gets back the
 * index of the first level marked 2. Each call replaces levelMap with a new array, so the map must
 * be rebuilt after SaveProgress before it reflects new progress.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace PlanetDelta
{
    //!Clase que gestiona el progreso del jugador
    /*!
     * El progreso se guarda de forma manual en la consola, mientras que en Windows se guarda directamente en el disco.
     */
    class cProgress
    {
        private cScore Score = new cScore();

        #region Progress

        /// <summary>
        /// Inicializa el mapa de niveles para el planeta de pr√°ctica, se abre todos los niveles que se pasan como parametros
        /// </summary>
        /// <param name="vProgress">0 numero de niveles</param>
        public void PracticeProgress(bool[] vProgress)
        {
            // Needs vProgress to hold at least 12 entries. A fresh array replaces levelMap, so any
            // earlier reference to the old map no longer sees changes.
            PlanetDelta.levelMap = new int[12];

            for (int i = 0; i < 12; i++)
                PlanetDelta.levelMap[i] = 0;
            // Here 2 marks a level given as open. Passed levels are not told apart from open ones.
            for (int i = 0; i < 12; i++)
                if (vProgress[i])
                    PlanetDelta.levelMap[i] = 2;

            // Opens the successors of each open level using a fixed graph: 0→1, 1→2 and 3, 2→4,
            // 3→5, 4→6 and 7, 5→7 and 8, 6→9, 7→10, 8→11. Levels 9 to 11 open nothing. Successors
            // always have higher indices than the level being scanned, so this downward scan has
            // already passed them and opening is one step only. For example, with only
            // vProgress[0] true, levels 0 and 1 end up as 2 and the rest as 0.
            for (int i = 11; i >= 0; i--)
            {
                if (PlanetDelta.levelMap[i] == 2)
                {
                    switch (i)
                    {
                        case 9:
                        case 10:
                        case 11:
                            break;

                        case 8:
                            PlanetDelta.levelMap[11] = 2;
                            break;
                        case 7:
                            PlanetDelta.levelMap[10] = 2;
                            break;
                        case 6:
                            PlanetDelta.levelMap[9] = 2;
                            break;

                        case 5:
                            PlanetDelta.levelMap[7] = 2;
                            PlanetDelta.levelMap[8] = 2;
                            break;
                        case 4:
                            PlanetDelta.levelMap[6] = 2;
                            PlanetDelta.levelMap[7] = 2;
                            break;
                        case 3:
                            PlanetDelta.levelMap[5] = 2;
                            break;
                        case 2:
                            PlanetDelta.levelMap[4] = 2;
                            break;

                        case 1:
                            PlanetDelta.levelMap[2] = 2;
                            PlanetDelta.levelMap[3] = 2;
                            break;
                        case 0:
                            PlanetDelta.levelMap[1] = 2;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Retorna el n√∫mero que indica cual es el nivel inacabado m√°s alto y que inicializa el mapa de niveles con la estructura base
        /// </summary>
        /// <param name="scn">Si el planeta en cuestion es el 0</param>
        /// <returns>0 numero de niveles superados</returns>
        public int ContinuousProgress(int scn)
        {
            // Stays null when scn is outside 0–3. The call below then reaches vProgress.Length
            // with a null array and fails, so scn must be 0 to 3.
            bool[] vProgress = null;
            int i;

            // Each case leaves vProgress pointing at the arcade progress array of planet scn.
            switch (scn)
            {
                case 0:
                    i = 0;
                    for (; i < 9; i++)
                        vProgress = PlanetDelta.saveData.scn0arcade;
                    break;
                case 1:
                    i = 0;
                    for (; i < 12; i++)
                        vProgress = PlanetDelta.saveData.scn1arcade;
                    break;
                case 2:
                    i = 0;
                    for (; i < 12; i++)
                        vProgress = PlanetDelta.saveData.scn2arcade;
                    break;
                case 3:
                    i = 0;
                    for (; i < 12; i++)
                        vProgress = PlanetDelta.saveData.scn3arcade;
                    break;
            }

            // Only planet 0 is built with the meteor rules. Every other planet uses the layer
            // rules.
            bool tutorial;
            if (scn == 0)
                tutorial = true;
            else
                tutorial = false;

            ContinuousProgress(vProgress, tutorial);

            // Returns the index of the first level marked 2. The loop reads a state and then
            // increments i, so it ends one past that level, and --i steps back. For example, with
            // levelMap {1,1,2,0,…} the loop stops with i = 3 and returns 2. When no level is 2,
            // for instance after the last meteor level is passed, it returns vProgress.Length - 1.
            int estado = 0;
            i = 0;
            while (estado != 2 && i < vProgress.Length)
            {
                estado = PlanetDelta.levelMap[i];
                i++;
            }

            return --i;
        }

        /// <summary>
        /// Retorna el n√∫mero que indica cual es el nivel inacabado m√°s alto y que inicializa el mapa de niveles con la estructura base
        /// </summary>
        /// <param name="scn">Si el planeta en cuestion es el 0</param>
        /// <returns>0 numero de niveles superados</returns>
        public int NormalProgress(int scn, bool AllBranch)
        {
            bool[] vProgress = null;
            int i;

            // Same selection as ContinuousProgress but from the story arrays. A scn outside 0–3
            // likewise leaves vProgress null and makes the scan below fail.
            switch (scn)
            {
                case 0:
                    vProgress = PlanetDelta.saveData.scn0story;
                    break;
                case 1:
                    vProgress = PlanetDelta.saveData.scn1story;
                    break;
                case 2:
                    vProgress = PlanetDelta.saveData.scn2story;
                    break;
                case 3:
                    vProgress = PlanetDelta.saveData.scn3story;
                    break;
            }

            bool tutorial;
            if (scn == 0)
                tutorial = true;
            else
                tutorial = false;

            // AllBranch only changes the result for planets 1–3. Planet 0 always goes to the
            // meteor rules.
            NormalProgress(vProgress, tutorial, AllBranch);

            // Same first-open-level scan as in ContinuousProgress, with the same Length - 1 result
            // when nothing is open.
            int estado = 0;
            i = 0;
            while (estado != 2 && i < vProgress.Length)
            {
                estado = PlanetDelta.levelMap[i];
                i++;
            }

            return --i;
        }

        /// <summary>
        /// Devuelve el nivel alcanzado por el jugador dependiendo del planeta que esté jugando
        /// </summary>
        /// <param name="vProgress">0 secuencia de booleanos que indica los niveles conseguidos</param>
        /// <param name="scn">1 el planeta por el que las reglas del llenado del mapa de nieves serán distintas</param>
        public void ContinuousProgress(bool[] vProgress, bool scn)
        {
            // A true flag sends the array to the 9-level meteor rules, a false one to the 12-level
            // layer rules.
            if (scn)
                ContinuousMeteorProgress(vProgress);
            else
                ContinuousLayerProgress(vProgress);
        }
        /// <summary>
        /// Devuelve el nivel alcanzado por el jugador dependiendo del planeta que esté jugando
        /// </summary>
        /// <param name="vProgress">0 secuencia de booleanos que indica los niveles conseguidos</param>
        /// <param name="scn">1 el planeta por el que las reglas del llenado del mapa de nieves serán distintas</param>
        public void NormalProgress(bool[] vProgress, bool scn, bool AllBranch)
        {
            // The tutorial planet uses the same meteor rules as continuous progress, so story and
            // arcade maps for planet 0 are built alike.
            if (scn)
                ContinuousMeteorProgress(vProgress);
            else
            {
                // NormalLayerProgress stops at the highest passed level.
                // NormalLayerProgressAllBranch keeps walking down and opens the successors of
                // several passed levels.
                if(!AllBranch)
                    NormalLayerProgress(vProgress);
                else
                    NormalLayerProgressAllBranch(vProgress);
            }
        }
        #endregion

        #region SaveProgress
        /// <summary>
        /// Salva el progreso en el base 64 del archivo
        /// </summary>
        /// <param name="lvl">El nivel que se ha conseguido</param>
        /// <param name="scn">El planeta</param>
        /// <param name="isPassed">Guardar el progreso</param>
        /// <param name="gameMode">Que tipo de modo de juego está jugando el jugador</param>
        /// <param name="score">La puntuación obtenida</param>
        /// <param name="lifes">El número de vidas que le quedan al jugador</param>
        /// <param name="checkRecord">Si se ha comprobado el record antes de guardar el resto</param>
        public void SaveProgress(int lvl, int scn, bool isPassed, int gameMode, int score, int lifes, bool checkRecord)
        {
            #region Guardar progreso
            // Nothing is marked when the level was not passed, and only the lives are kept. A
            // record can still be saved below.
            if (isPassed)
            {
                // Arcade writes arcade progress. Every other mode writes story progress, but records
                // are saved only for arcade and story. The historico arrays are set in both modes,
                // so they keep every level ever passed.
                if (gameMode == (int)cSaveGameManager.EMode.eArcade)
                {
                    // lvl indexes the planet's arrays directly, so it must be a valid level index
                    // for that planet. A scn outside 0–3 marks nothing but still stores lives and
                    // score.
                    switch (scn)
                    {
                        case 0:
                            PlanetDelta.saveData.scn0arcade[lvl] = true;
                            PlanetDelta.saveData.scn0historico[lvl] = true;
                            break;
                        case 1:
                            PlanetDelta.saveData.scn1arcade[lvl] = true;
                            PlanetDelta.saveData.scn1historico[lvl] = true;
                            break;
                        case 2:
                            PlanetDelta.saveData.scn2arcade[lvl] = true;
                            PlanetDelta.saveData.scn2historico[lvl] = true;
                            break;
                        case 3:
                            PlanetDelta.saveData.scn3arcade[lvl] = true;
                            PlanetDelta.saveData.scn3historico[lvl] = true;
                            break;
                    }

                    // Lives and score replace the stored values rather than being added to them,
                    // so the caller passes running totals.
                    PlanetDelta.saveData.lifesArcade = lifes;
                    PlanetDelta.saveData.scoreArcade = score;
                }
                else
                {
                    switch (scn)
                    {
                        case 0:
                            PlanetDelta.saveData.scn0story[lvl] = true;
                            PlanetDelta.saveData.scn0historico[lvl] = true;
                            break;
                        case 1:
                            PlanetDelta.saveData.scn1story[lvl] = true;
                            PlanetDelta.saveData.scn1historico[lvl] = true;
                            break;
                        case 2:
                            PlanetDelta.saveData.scn2story[lvl] = true;
                            PlanetDelta.saveData.scn2historico[lvl] = true;
                            break;
                        case 3:
                            PlanetDelta.saveData.scn3story[lvl] = true;
                            PlanetDelta.saveData.scn3historico[lvl] = true;
                            break;
                    }

                    PlanetDelta.saveData.lifes = lifes;
                    PlanetDelta.saveData.score = score;
                }
            }
            else if (gameMode == (int)cSaveGameManager.EMode.eArcade)
            {
                // A lost life is kept too: Retry reloads the lives from here.
                PlanetDelta.saveData.lifesArcade = lifes;
            }
            else
            {
                PlanetDelta.saveData.lifes = lifes;
            }
            #endregion
            #region Guardar récord
            // Runs whether or not the level was passed, so a lost game can still enter the score
            // table.
            if (checkRecord)
            {
                if (gameMode == (int)cSaveGameManager.EMode.eArcade)
                {
                    // The table for the current saveData.difficulty is changed in place, with the
                    // profile name stored as the player.
                    saveScore(PlanetDelta.scoreData.arcadeScores[PlanetDelta.saveData.difficulty], score, cProfile.profileName);
                }

                if (gameMode == (int)cSaveGameManager.EMode.eNormal)
                {
                    saveScore(PlanetDelta.scoreData.storyScores[PlanetDelta.saveData.difficulty], score, cProfile.profileName);
                }
            }
            #endregion
        }

        /// <summary>
        /// Inserts score into a five-slot table ordered from highest to lowest. scoreData must hold
        /// at least five entries, because indices 0–4 are read and written. A score not strictly
        /// above any stored score leaves the table unchanged.
        /// </summary>
        public void saveScore(ScorePlayer[] scoreData, int score, string player)
        {
            int str = -1;

            if (score == 0)
                score = 0;

            // Finds the first slot whose score is strictly lower. A tie therefore ranks below the
            // older entry. For example, scores {500,400,300,200,100} with a new 350 give str = 2.
            for (int i = 0; i < 5; i++)
            {
                if (score > scoreData[i].score)
                {
                    str = i;
                    break;
                }
            }

            if (str != -1)
            {
                // When the new score only beats the last entry, that entry is overwritten and
                // nothing is shifted.
                if (str == 4)
                {
                    scoreData[4].score = score;
                    scoreData[4].player = player;
                }
                else
                {
                    // Moves entries down from index 3 towards str, so the old slot 4 entry is
                    // dropped first and each entry is assigned onward before its own slot is
                    // written. In the 350 example, [4] takes [3]'s entry, [3] takes [2]'s, and
                    // then [2] gets score 350 and the player. Indices below str are left
                    // untouched.
                    for (int i = 3; i >= 0; i--)
                    {
                        if (i > str)
                            scoreData[i + 1] = scoreData[i];
                        else if (i == str)
                        {
                            scoreData[i + 1] = scoreData[i];

                            scoreData[i].score = score;
                            scoreData[i].player = player;
                        }
                    }
                }
            }
        }
        #endregion

        #region Otros

        #region ResetProgress
        /// <summary>
        /// Passes 0, 1 and 2 in turn. Each value clears only what the branch for the matching EMode
        /// value covers, and a value that matches none does nothing.
        /// </summary>
        public static void ResetProgress()
        {
            ResetProgress(0);
            ResetProgress(1);
            ResetProgress(2);
        }

        /// <summary>
        /// Planet 0 clears 9 entries and planets 1–3 clear 12, so the saved arrays must be at least
        /// that long.
        /// </summary>
        public static void ResetProgress(int gameMode)
        {
            //Resetear historico
            if (gameMode == (int)cSaveGameManager.EMode.eTutorial)
            {
                // The historico arrays are cleared only by this mode. Resetting arcade or story
                // keeps the record of every level ever passed.
                for (int i = 0; i < 9; i++)
                    PlanetDelta.saveData.scn0historico[i] = false;

                for (int i = 0; i < 12; i++)
                {
                    PlanetDelta.saveData.scn1historico[i] = false;
                    PlanetDelta.saveData.scn2historico[i] = false;
                    PlanetDelta.saveData.scn3historico[i] = false;
                }
            }
            else if (gameMode == (int)cSaveGameManager.EMode.eArcade) //Modo Arcade
            {
                for (int i = 0; i < 9; i++)
                    PlanetDelta.saveData.scn0arcade[i] = false;

                for (int i = 0; i < 12; i++)
                {
                    PlanetDelta.saveData.scn1arcade[i] = false;
                    PlanetDelta.saveData.scn2arcade[i] = false;
                    PlanetDelta.saveData.scn3arcade[i] = false;
                }

                // Arcade lives and score go back to 0 together with the arcade levels, so a reset
                // arcade run starts with nothing carried over.
                PlanetDelta.saveData.lifesArcade = 0;
                PlanetDelta.saveData.scoreArcade = 0;
            }
            else if (gameMode == (int)cSaveGameManager.EMode.eNormal) //Modo Story
            {
                for (int i = 0; i < 9; i++)
                    PlanetDelta.saveData.scn0story[i] = false;

                for (int i = 0; i < 12; i++)
                {
                    PlanetDelta.saveData.scn1story[i] = false;
                    PlanetDelta.saveData.scn2story[i] = false;
                    PlanetDelta.saveData.scn3story[i] = false;
                }

                // Story lives and score go back to 0 together with the story levels.
                PlanetDelta.saveData.lifes = 0;
                PlanetDelta.saveData.score = 0;
            }
        }
        #endregion

        #region ContinuousProgreess
        /// <summary>
        /// Builds a 9-level map for planet 0 and opens one level: the successor of the highest
        /// passed level, found by scanning downward. vProgress may hold at most 9 entries, or the
        /// copy below goes out of range.
        /// </summary>
        private void ContinuousMeteorProgress(bool[] vProgress)
        {
            PlanetDelta.levelMap = new int[9];
            int i;

            for (i = 0; i < vProgress.Length; i++)
            {
                if (vProgress[i])
                    PlanetDelta.levelMap[i] = 1;
                else
                    PlanetDelta.levelMap[i] = 0;
            }

            // When a passed level's successor is also passed, the scan moves down and tries the
            // next lower passed level. The first passed level with an unpassed successor gets that
            // successor set to 2, and the scan stops.
            i = 8;
            bool encontrado = false;

            while (i >= 0 && !encontrado)
            {
                if (PlanetDelta.levelMap[i] == 1)
                {
                    // Successors are 0→1, 1→2, 2→4, 3→5, 4→3, 5→6, 6→7, 7→8. For example, with
                    // levels 0 and 1 passed, i falls from 8 to 1, levelMap[2] is 0, and level 2
                    // becomes 2.
                    switch (i)
                    {
                        // Only level 8 reaches here, since it has no successor. Passing it ends
                        // the scan with no level marked 2.
                        default:
                            encontrado = true;
                            break;
                        case 0:
                        case 1:
                        case 5:
                        case 6:
                        case 7:
                            if (PlanetDelta.levelMap[i + 1] == 1)
                                i--;
                            else
                            {
                                PlanetDelta.levelMap[i + 1] = 2;
                                encontrado = true;
                            }
                            break;
                        case 2:
                        case 3:
                            if (PlanetDelta.levelMap[i + 2] == 1)
                                i--;
                            else
                            {
                                PlanetDelta.levelMap[i + 2] = 2;
                                encontrado = true;
                            }
                            break;
                        case 4:
                            if (PlanetDelta.levelMap[3] == 1)
                                i--;
                            else
                            {
                                PlanetDelta.levelMap[3] = 2;
                                encontrado = true;
                            }
                            break;
                    }
                }
                else
                {
                    // With no passed level found, the scan reaches level 0 unpassed and opens it,
                    // so an empty save starts at the first level.
                    if(i == 0)
                        PlanetDelta.levelMap[i] = 2;
                    --i;
                }
            }
        }

        /// <summary>
        /// Same single-opening scan as the meteor rules, over 12 levels. vProgress may hold at most
        /// 12 entries.
        /// </summary>
        private void ContinuousLayerProgress(bool[] vProgress)
        {
            bool encontrado = false;
            int i = 11;
            PlanetDelta.levelMap = new int[12];

            for (int j = 0; j < vProgress.Length; j++)
            {
                if (vProgress[j])
                    PlanetDelta.levelMap[j] = 1;
                else
                    PlanetDelta.levelMap[j] = 0;
            }

            while (i >= 0 && !encontrado)
            {
                if (PlanetDelta.levelMap[i] == 1)
                {
                    // Successors are 0→1, 1→2, 5→6, 2→4, 3→5, 4→3, 6→9, 7→10, 8→11, and for the
                    // last three levels 9→7, 10→8, 11→9. For example, with 0, 1 and 2 passed, the
                    // scan stops at 2 and opens level 4.
                    switch (i)
                    {
                        case 0:
                        case 1:
                        case 5:
                            if (PlanetDelta.levelMap[i + 1] == 1)
                                i--;
                            else
                            {
                                PlanetDelta.levelMap[i + 1] = 2;
                                encontrado = true;
                            }
                            break;
                        case 2:
                        case 3:
                            if (PlanetDelta.levelMap[i + 2] == 1)
                                i--;
                            else
                            {
                                PlanetDelta.levelMap[i + 2] = 2;
                                encontrado = true;
                            }
                            break;
                        case 4:
                            if (PlanetDelta.levelMap[3] == 1)
                                i--;
                            else
                            {
                                PlanetDelta.levelMap[3] = 2;
                                encontrado = true;
                            }
                            break;
                        case 6:
                        case 7:
                        case 8:
                            if (PlanetDelta.levelMap[i + 3] == 1)
                                i--;
                            else
                            {
                                PlanetDelta.levelMap[i + 3] = 2;
                                encontrado = true;
                            }
                            break;
                        // These levels point back to a lower index, i - 2. If that level is
                        // already passed, the scan carries on downward.
                        case 9:
                        case 10:
                        case 11:
                            if (PlanetDelta.levelMap[i - 2] == 1)
                                i--;
                            else
                            {
                                PlanetDelta.levelMap[i - 2] = 2;
                                encontrado = true;
                            }
                            break;
                        default:
                            i--;
                            break;
                    }
                }
                else
                {
                    if(i == 0)
                        PlanetDelta.levelMap[i] = 2;
                    --i;
                }
            }
        }
        #endregion

        #region NormalProgress
        /// <summary>
        /// Walks down from level 11 and opens every locked successor of each passed level, so
        /// several levels can end as 2 at once. The walk stops only when the condition written for
        /// a case holds, or after level 0.
        /// </summary>
        private void NormalLayerProgressAllBranch(bool[] vProgress)
        {
            bool encontrado = false;
            int i = 11;
            PlanetDelta.levelMap = new int[12];

            for (int j = 0; j < vProgress.Length; j++)
            {
                if (vProgress[j])
                    PlanetDelta.levelMap[j] = 1;
                else
                    PlanetDelta.levelMap[j] = 0;
            }

            while (i >= 0 && !encontrado)
            {
                if (PlanetDelta.levelMap[i] == 1)
                {
                    // For example, with 0 and 1 passed, levels 11 to 2 are skipped, case 1 opens 2
                    // and 3, and case 0 then finds level 1 passed and stops. NormalProgress would
                    // return 2.
                    switch (i)
                    {
                        //Si pasas del 0 al 1 debes de poder hacer el camino más corto y el sencillo
                        case 0: 
                            if (PlanetDelta.levelMap[i + 1] == 0) //1
                                PlanetDelta.levelMap[i + 1] = 2;
                            
                            encontrado = true;
                            break;

                        //Si pasas del 1 al 2 debes de poder hacer el camino corto, y siempre accedes al 3
                        case 1: //2
                            //Camino del 2
                            if (PlanetDelta.levelMap[i + 1] == 0) //2
                                PlanetDelta.levelMap[i + 1] = 2;

                            //Camino del 4   
                            if (PlanetDelta.levelMap[i + 2] == 0) //3
                                PlanetDelta.levelMap[i + 2] = 2;

                            // Always moves on to level 0, whose case or unpassed branch then ends
                            // the walk.
                            i--;
                            break;

                        //Si pasas del 2 y estás en el camino del 3 puedes acceder al 4, y siempre al 5
                        case 2:  //3
                            if (PlanetDelta.levelMap[i + 2] == 0) //4                        
                                PlanetDelta.levelMap[i + 2] = 2;

                            // Stops at once when level 3 is passed too. Otherwise the walk goes on
                            // to level 1, whose successors may still be locked.
                            i--;
                            if (PlanetDelta.levelMap[i + 2] == 1) //3
                                encontrado = true;
                            break;

                        //Si pasas del 3 y estás en la rama del 4 puedes acceder al 5, y siempre al 6
                        case 3:  
                            if (PlanetDelta.levelMap[i + 2] == 0) //5
                                PlanetDelta.levelMap[i + 2] = 2;

                            i--;
                            // Stops when level 4 is also passed. Otherwise the walk continues at
                            // level 2.
                            if (PlanetDelta.levelMap[i + 2] == 1) //4
                                encontrado = true;
                            break;

                        //Si pasas del 4 y estás en la rama 5 puedes acceder al 6 y lo ideal es que compruebes en la rama del 7
                        case 4:
                            if (PlanetDelta.levelMap[i + 2] == 0) //6
                                PlanetDelta.levelMap[i + 2] = 2;
                            if (PlanetDelta.levelMap[i + 3] == 0) //7
                                PlanetDelta.levelMap[i + 3] = 2;

                            i--;
                            // Stops when level 5 is also passed.
                            if (PlanetDelta.levelMap[i + 2] == 1) //5
                                encontrado = true;
                            break;

                        //Si pasas al 6 con la rama del 5 debes de confirmar al 7, y siempre te lleva al 8
                        case 5: 
                            if (PlanetDelta.levelMap[i + 2] == 0) //7
                                PlanetDelta.levelMap[i + 2] = 2;
                            if (PlanetDelta.levelMap[i + 3] == 0) //8
                                PlanetDelta.levelMap[i + 3] = 2;

                            i--;
                           
                            // Stops only when both 6 and 7 are passed. Otherwise it continues at
                            // level 4.
                            if (PlanetDelta.levelMap[i + 2] == 1 && PlanetDelta.levelMap[i + 3] == 1) //6
                                encontrado = true;
                            break;

                        //Si pasas al 7 por la rama del 6 puedes llegar o no a comprobar el 7
                        case 6: 
                            if (PlanetDelta.levelMap[i + 3] == 0) //9
                                PlanetDelta.levelMap[i + 3] = 2;

                            // Checked before the decrement, so it looks at levels 7 and 8.
                            if (PlanetDelta.levelMap[i + 1] == 1 && PlanetDelta.levelMap[i + 2] == 1) //7
                                encontrado = true;
                            i--;

                           
                            break;

                        //Si pasas al 8 por la rama del 7 puedes llegar o no a comprobar el 10
                        case 7:
                            if (PlanetDelta.levelMap[i + 3] == 0) //10
                                PlanetDelta.levelMap[i + 3] = 2;

                            i--;
                            // After the decrement i is 6, so this tests level 9.
                            if (PlanetDelta.levelMap[i + 3] == 1) //9
                                encontrado = true;

                            break;

                        //Si pasas al 9 por la rama del 8 puedes llegar al 10 y lo ideal es que compruebe el 11
                        case 8:
                            if (PlanetDelta.levelMap[i + 3] == 0) //11
                                PlanetDelta.levelMap[i + 3] = 2;

                            i--;
                            // After the decrement i is 7, so this tests levels 9 and 10.
                            if (PlanetDelta.levelMap[i + 2] == 1 && PlanetDelta.levelMap[i + 3] == 1) //9
                                encontrado = true;
                            break;

                        // Levels 9–11 have no successors here, so a passed one only moves the walk
                        // down.
                        default:
                            i--;
                            break;
                    }
                }
                else
                {
                    if(i == 0)
                        PlanetDelta.levelMap[i] = 2;
                    --i;
                }
            }
        }
        /// <summary>
        /// Opens the successors of only the highest passed level below 9 and then stops. Passed
        /// levels 9–11 are skipped over. An unpassed level 0 at the end of the walk is opened, as
        /// in the other rule sets.
        /// </summary>
        private void NormalLayerProgress(bool[] vProgress)
        {
            bool encontrado = false;
            int i = 11;
            PlanetDelta.levelMap = new int[12];

            for (int j = 0; j < vProgress.Length; j++)
            {
                if (vProgress[j])
                    PlanetDelta.levelMap[j] = 1;
                else
                    PlanetDelta.levelMap[j] = 0;
            }

            while (i >= 0 && !encontrado)
            {
                if (PlanetDelta.levelMap[i] == 1)
                {
                    switch (i)
                    {
                        case 0:
                            PlanetDelta.levelMap[i + 1] = 2;
                            encontrado = true;
                            break;

                        case 1:
                            // Levels 2 and 3 are opened only when both are locked. The second test
                            // relies on level 2 having just been set to 2, so if either one is
                            // already passed, nothing opens.
                            if (PlanetDelta.levelMap[i + 1] == 0 && PlanetDelta.levelMap[i + 2] == 0)
                                PlanetDelta.levelMap[i + 1] = 2;
                            if (PlanetDelta.levelMap[i + 2] == 0 && PlanetDelta.levelMap[i + 1] == 2)
                                PlanetDelta.levelMap[i + 2] = 2;
                            encontrado = true;
                            break;

                        case 2:
                        case 3:
                            // Levels 2 and 3 lead to 4 and 5 respectively.
                            if (PlanetDelta.levelMap[i + 2] == 0)
                                PlanetDelta.levelMap[i + 2] = 2;
                            encontrado = true;
                            break;

                        case 4:
                        case 5:
                            // Same both-or-neither rule: level 4 opens 6 and 7, and level 5 opens
                            // 7 and 8.
                            if (PlanetDelta.levelMap[i + 2] == 0 && PlanetDelta.levelMap[i + 3] == 0)
                                PlanetDelta.levelMap[i + 2] = 2;
                            if (PlanetDelta.levelMap[i + 3] == 0 && PlanetDelta.levelMap[i + 2] == 2)
                                PlanetDelta.levelMap[i + 3] = 2;
                            encontrado = true;
                            break;

                        // Level 6 leads to 9, level 7 to 10 and level 8 to 11. The walk ends here
                        // whether or not the successor was locked.
                        case 6:
                            if (PlanetDelta.levelMap[i + 3] == 0)
                            {
                                PlanetDelta.levelMap[i + 3] = 2;
                                i--;
                            }
                            encontrado = true;
                            break;

                        case 7:
                        case 8:
                            if (PlanetDelta.levelMap[i + 3] == 0)
                            {
                                PlanetDelta.levelMap[i + 3] = 2;
                                i--;
                            }
                            encontrado = true;
                            break;

                        default:
                            i--;
                            break;
                    }
                }
                else
                {
                    if(i == 0)
                        PlanetDelta.levelMap[i] = 2;
                    --i;
                }
            }
        }
        #endregion

        #endregion
    }
}
