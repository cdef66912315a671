/*
 * A horizontal band between two x bounds, stored in ascending order whatever order the bounds are
 * given in.
 */
namespace SimulationServer.Structs
{
    public struct Corridor
    {
        public float xMin;
        public float xMax;

        public float GetCenter()
        {
            // Midpoint of the band: Corridor(10, 2) stores 2 and 10, which gives 2 + 8 / 2 = 6.
            return (xMin + (xMax - xMin) / 2);
        }

        public Corridor(float xLeft, float xRight)
        {
            if (xLeft < xRight)
            {
                xMin = xLeft;
                xMax = xRight;
            }
            else
            {
                xMin = xRight;
                xMax = xLeft;
            }
        }
    }
}
