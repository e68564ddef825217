/*
 * Holds five profile entries, each a name and a score as text, starting as an empty name and a
 * score of "0", with a flag per slot that is set when either value is written.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace PlanetDelta {
    class cInfoScore {
        public bool[] isInfo = new bool[5];
        public string[] infoProfile = new string[5];
        public string[] infoScore = new string[5];

        public cInfoScore() {
            for (int i = 0; i < 5; i++) {
                isInfo[i] = false;
                infoProfile[i] = "";
                infoScore[i] = "0";
            }
        }

        public void SetNameProfile(int i, string text) {
            isInfo[i] = true;
            infoProfile[i] = text;
        }

        public void SetScoreInfo(int i, string text) {
            isInfo[i] = true;
            infoScore[i] = text;
        }

        /// <summary>
        /// Treats a slot as empty when its name is blank or a single space, or when its score is
        /// the text "0". The isInfo flag is not consulted, so a slot with a name but score "0"
        /// still counts as empty.
        /// </summary>
        public bool isNull(int i) {
            if (infoProfile[i] == "" || infoProfile[i] == " " || infoScore[i] == "0") {
                return true;
            }
            return false;
        }
    }
}
