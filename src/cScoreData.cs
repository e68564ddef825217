/*
 * Defines the two documents that cSaveGameManager serializes as XML. SaveData holds one profile's
 * scores, lives, rumble, difficulty, volume levels and per-scene completion flags, and ScoreData
 * holds two sets of score tables.
 */
using System;

namespace PlanetDelta
{
    public class SaveData
    {
        public int score; 
        public int lifes;
        public int scoreArcade;
        public int lifesArcade;

        public int rumble = 0;

        /// <summary>
        /// Scene 0 has 9 flags and scenes 1 to 3 have 12 each, in each of the three flag sets.
        /// </summary>
        public bool[] scn0story = new bool[9];
        public bool[] scn1story = new bool[12];
        public bool[] scn2story = new bool[12];
        public bool[] scn3story = new bool[12];

        public bool[] scn0arcade = new bool[9];
        public bool[] scn1arcade = new bool[12];
        public bool[] scn2arcade = new bool[12];
        public bool[] scn3arcade = new bool[12];

        public bool[] scn0historico = new bool[9];
        public bool[] scn1historico = new bool[12];
        public bool[] scn2historico = new bool[12];
        public bool[] scn3historico = new bool[12];

        /// <summary>
        /// These defaults apply when no save file is read; volume level 3 becomes 0.6 through
        /// cMusicManager.updateVolumes.
        /// </summary>
        public int difficulty = 1;
        public int musicLevel = 3;
        public int soundLevel = 3;
    }

    public class ScoreData
    {
        public static String NO_PLAYER = "NO PLAYER";

        public ScorePlayer[][] storyScores = new ScorePlayer[3][];
        public ScorePlayer[][] arcadeScores = new ScorePlayer[3][];

        /// <summary>
        /// Builds 3 tables of 5 entries for each kind, each entry starting at score 0 and
        /// NO_PLAYER.
        /// </summary>
        public ScoreData()
        {
            for (int i = 0; i < 3; i++)
            {
                storyScores[i] = new ScorePlayer[5];
                arcadeScores[i] = new ScorePlayer[5];

                for (int j = 0; j < 5; j++)
                {
                    storyScores[i][j].score = 0;
                    storyScores[i][j].player = NO_PLAYER;

                    arcadeScores[i][j].score = 0;
                    arcadeScores[i][j].player = NO_PLAYER;
                }
            }
        }
    }
}
