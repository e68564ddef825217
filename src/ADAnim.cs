/*
 * Holds a start point and an end point as two vectors. The constructor or the setters write them,
 * and the getters read them back as integer coordinates.
 */
using Microsoft.Xna.Framework;

namespace PlanetDelta
{
    class ADAnim
    {
        // 2D animation

        Vector2 Ini;
        Vector2 End;

        public ADAnim(float a, float b, float c, float d)
        {
            Ini.X = a;
            Ini.Y = b;
            End.X = c;
            End.Y = d;
        }

        public void SetIni(float a, float b)
        {
            Ini.X = a;
            Ini.Y = b;
        }
        public void SetEnd(float a, float b)
        {
            End.X = a;
            End.Y = b;
        }

        /// <summary>
        /// Each getter casts to int, which truncates toward zero, so 3.7 reads as 3 and -3.7 as -3.
        /// </summary>
        public int GetX0()
        {
            return (int)Ini.X;
        }

        public int GetY0()
        {
            return (int)Ini.Y;
        }
        public int GetXf()
        {
            return (int)End.X;
        }
        public int GetYf()
        {
            return (int)End.Y;
        }

    }


}
