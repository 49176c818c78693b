/*
 * Wraps an integer into 0 to d−1 for positive d, returning 0 when d is zero.
 */
using SharpDX;

namespace FlareTic.Core.Maths
{
    public static class MathUtils
    {
        public static int Zmod(int z, int d)
        {
            if (d == 0) return 0;
            else if (z >= d) return z % d;
            else if (z < 0)
            {
                // For -7 and 3, remainder is -1 and the result 2.
                int remainder = z % d;
                return remainder == 0 ? 0 : checked(remainder + d);
            }

            else return z;
        }
    }
}
