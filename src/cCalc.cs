using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace PlanetDelta
{
    class cCalc
    {
        /// <summary>
        /// Rounded float constants, close to MathHelper's but not equal to them.
        /// </summary>
        public const float TwoPi = 6.28319f;
        public const float Pi = 3.14159f;
        public const float PiOver2 = 1.5708f;
        public const float PiOver4 = 0.785398f;
        public const float PiOver8 = 0.392699f;

        /// <summary>
        /// Calculates a perp product.
        /// </summary>
        /// <param name="a">The first vector.</param>
        /// <param name="b">The second vector.</param>
        /// <returns>A scalar with the result from the cross operation.</returns>
        public static float Cross(Vector2 a, Vector2 b){
            // The z component of the 3D cross product, a.X*b.Y - a.Y*b.X. It is positive when b
            // lies counter-clockwise from a.
            return Vector3.Cross(new Vector3(a, 0), new Vector3(b, 0)).Z;
        }

        #region Generators

        static Random random = new Random();

        /// <summary>
        /// Generates a random Natural number. This number 
        /// is within the range [min, max).
        /// </summary>
        /// <param name="min">The minimum bound.</param>
        /// <param name="max">The (exclusive) maximum bound.</param>
        public static int randomNatural(int min, int max)
        {
            return random.Next(min, max);
        }

        /// <summary>
        /// Generates a random Natural number. This number 
        /// is within the range [0, 999999).
        /// </summary>
        public static int randomNatural()
        {
            // The upper bound is exclusive, so the largest value is 999998.
            return random.Next(0, 999999);
        }

        /// <summary>
        /// Generates a random scalar.
        /// This number is within the range [0, 1).
        /// </summary>
        public static float randomScalar()
        {
            return (float)random.NextDouble();
        }

        /// <summary>
        /// Generates a random scalar.
        /// This number is within the range [min, max).
        /// </summary>
        /// <param name="min">The minimum bound.</param>
        /// <param name="max">The (exclusive) maximum bound.</param>
        public static float randomScalar(float min, float max)
        {
            return min + ((float)random.NextDouble() * (max - min));
        }

        /// <summary>
        /// Generates a random 2D vector.
        /// This vector is a unit vector.
        /// </summary>
        public static Vector2 randomDirection()
        {
            // random angle from 0 to 360
            float angle = randomScalar(0f, TwoPi);

            return new Vector2(
                (float)Math.Cos(angle),
                (float)Math.Sin(angle)
            );
        }


        /// <summary>
        /// Generates a random 2D vector.
        /// This vector is a unit vector with
        /// a random direction from [alpha, beta].
        /// </summary>
        public static Vector2 randomDirection(
            float alpha, 
            float beta)
        {
            // random angle from alpha to beta
            float angle = randomScalar(alpha, beta);

            return new Vector2(
                (float)Math.Cos(angle),
                (float)Math.Sin(angle)
            );
        }

        #endregion

        #region Angle Transcendentals
        /// <summary>
        /// Calculates the shortest distance between two angles, regardless of positivity.
        /// </summary>
        /// <param name="a">The first angle.</param>
        /// <param name="b">The second one.</param>
        /// <returns>A float with the distance between the angles.</returns>
        public static float distanceBetweenAngles(float a, float b){
            // A single shift of 2π is applied, so inputs are expected in (-2π, 2π).
            if(a < 0) a += TwoPi;
            if(b < 0) b += TwoPi;

            float distance = Math.Abs(b - a);

            // When the direct gap exceeds π, the way round through 0 is shorter. Example: a = 0.1
            // and b = 6.0 give 6.28319 - 6.0 + 0.1 = 0.383.
            if(distance > Pi){
                if(a > b){
                    distance = TwoPi - a + b;
                }else{
                    distance = TwoPi - b + a;
                }
            }

            return distance;
        }

        /// <summary>
        /// Interpolates two given angles with a given value. The interpolation is calculated taking into account the shortest path between the given angles.
        /// </summary>
        /// <param name="a">The initial angle.</param>
        /// <param name="b">The final angle.</param>
        /// <param name="interpolationValue">The interpolation amount.</param>
        /// <returns>A float with the new interpolated angle.</returns>
        public static float interpolateAngles(float a, float b, float interpolationValue)
        {
            float finalValue;

            // Over a gap wider than π the way round through 0 is shorter, so the result is taken
            // one turn on; an amount of 0.5 gives the midpoint of the shorter path.
            if(a > b){
                finalValue = a - b;

                if (finalValue > Pi)
                {
                    finalValue = finalValue * (1 - interpolationValue) + b + interpolationValue * TwoPi;
                }
                else
                {
                    finalValue = finalValue * (1 - interpolationValue) + b;
                }
            }else{
                finalValue = b - a;

                if (finalValue > Pi)
                {
                    finalValue = finalValue * interpolationValue + a + (1 - interpolationValue) * TwoPi;
                }
                else
                {
                    finalValue = finalValue * interpolationValue + a;
                }
            }

            return finalValue;
        }
        #endregion
    }
}
