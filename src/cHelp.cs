/*
 * Holds one shared ball position in screen-relative coordinates, which starts at and is reset to
 * the POSX/POSY_BALL_FOSO constants, alongside other layout and speed constants. It also turns
 * integers into decimal character arrays.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace PlanetDelta
{
    class cHelp
    {
        public const float FOSO_VELOCITY_Y = 0.005f;
        public const float FOSO_VELOCITY_X = 0.0005f;
        public const float INCR_FOSO = 0.05f;
        public const int NUM_ROWS = 15;
        public const int NUM_COLS = 6;
        public const float POSX_BALL_FOSO = 0.377f;
        public const float POSY_BALL_FOSO = 0.10f;
        public const float DESPY_BALL = 0.054f;
        public const float DESPX_BALL = 0.049f;
        public const float MAX_DESP_X = 0.0005f;
        public const float POSX_BALL_INIT = 0.32265624f;
        public const float POSY_BALL1_INIT = 0.35546875f;
        public const float POSY_BALL2_INIT = 0.091796875f;
        public const float POSY_BALL_END = 0.857f;

        /// <summary>
        /// Static, so every user shares one position until reset restores the defaults.
        /// </summary>
        private static float mPosXBall = POSX_BALL_FOSO;
        private static float mPosYBall = POSY_BALL_FOSO;


        public static float GetPosXBall()
        {
            return mPosXBall;
        }

        public static float GetPosYBall()
        {
            return mPosYBall;
        }

        public static void SetPosXBall(float X)
        {
            mPosXBall = X;
        }

        public static void SetPosYBall(float Y)
        {
            mPosYBall = Y;
        }

        public static void reset()
        {
            mPosXBall = POSX_BALL_FOSO;
            mPosYBall = POSY_BALL_FOSO;
        }

        /// <summary>
        /// Returns the decimal digits of num, with a leading '-' when it is negative, and writes
        /// the character count to length. For 0 the counting loop never runs, so length is 0 and
        /// the array is empty.
        /// </summary>
        public static char[] numtochar(int num, ref int length)
        {
            int acc = num;
            int acc2 = 0;
            bool neg = false;

            // The sign takes one extra slot, at index 0.
            if (num < 0)
            {
                acc2++;
                neg = true;
            }

            // Counts digits by dividing until the value is 0; for example, -45 gives -4 and then
            // 0, so acc2 ends at 3 including the sign.
            while (acc != 0)
            {
                acc = acc / 10;
                acc2++;
            }

            length = acc2;

            char[] vector = new char[acc2];

            // Fills the array from the right. C# % keeps the sign of num, so for negatives each
            // remainder is flipped: -45 % 10 is -5, giving '5', then -4 gives '4'.
            for (int i = acc2 - 1; i >= 0; i--)
            {
                acc = num % 10;

                if (neg)
                    acc = acc * -1;

                switch (acc)
                {
                    case 0:
                        vector[i] = '0';
                        break;
                    case 1:
                        vector[i] = '1';
                        break;
                    case 2:
                        vector[i] = '2';
                        break;
                    case 3:
                        vector[i] = '3';
                        break;
                    case 4:
                        vector[i] = '4';
                        break;
                    case 5:
                        vector[i] = '5';
                        break;
                    case 6:
                        vector[i] = '6';
                        break;
                    case 7:
                        vector[i] = '7';
                        break;
                    case 8:
                        vector[i] = '8';
                        break;
                    case 9:
                        vector[i] = '9';
                        break;
                    default:
                        vector[i] = 'n';
                        break;
                }

                num = num / 10;
            }

            // For negatives, slot 0 got '0' on the last pass and is replaced here by the sign, so
            // -45 becomes '-', '4', '5'.
            if (neg)
                vector[0] = '-';

            return vector;
        }
    }
}
