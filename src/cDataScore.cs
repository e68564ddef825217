/*
 * Holds five score slots, each a profile name and a score kept as text, with a flag per slot that
 * marks it filled once either value is set. Slot indices run 0 to 4, and any other index throws an
 * IndexOutOfRangeException.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace PlanetDelta {
    class cDataScore {
        public bool[] isScore = new bool[5];
        public string[] scProfile = new string[5];
        public string[] scScore = new string[5];

        /// <summary>
        /// Only the flags are cleared here; names and scores stay null until set.
        /// </summary>
        public cDataScore() {
            for (int i = 0; i < 5; i++) {
                isScore[i] = false;
            }
        }

        public void SetName(int i, string text) {
            isScore[i] = true;
            scProfile[i] = text;
        }

        public void SetScore(int i, string text) {
            isScore[i] = true;
            scScore[i] = text;
        }
    }
}
