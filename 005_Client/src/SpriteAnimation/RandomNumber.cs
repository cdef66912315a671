using System;

namespace Client.SpriteAnimation
{
    class RandomNumber
    {

        /// <summary>
        /// Generates a random value between min and max
        /// </summary>
        public static float GetValue(int min, int max)
        {
            // The seed comes from the clock, so calls within the same tick produce the same value.
            int seed = (int)DateTime.Now.Ticks;
            Random r = new Random(seed);
            // The result is in [min, max + 1), since a fraction in [0, 1) is added to an integer
            // in [min, max).
            return r.Next(min,max) + (float)r.NextDouble();
        }
    }
}
