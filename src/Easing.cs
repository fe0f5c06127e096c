/*
 * Easing curves that map a progress value k, normally from 0 to 1, to an eased value that starts
 * at 0 and ends at 1. Each nested class holds one curve family: In starts slowly, Out finishes
 * slowly as the mirror of In, and InOut applies In over the first half and Out over the second.
 * EndGame uses Cubic.In to shape its fades.
 */
using UnityEngine;

public class Easing
{
    public static float Linear(float k)
    {
        return k;
    }

    public class Quadratic
    {
        public static float In(float k)
        {
            return k * k;
        }

        public static float Out(float k)
        {
            return k * (2f - k);
        }

        public static float InOut(float k)
        {
            // Doubling k maps each half onto a unit range, and the second branch shifts k back
            // down; e.g. k 0.75 becomes 1.5, then 0.5, giving -0.5 * (0.5 * -1.5 - 1) = 0.875.
            if ((k *= 2f) < 1f)
            {
                return 0.5f * k * k;
            }

            return -0.5f * (--k * (k - 2f) - 1f);
        }
    };

    public class Cubic
    {
        public static float In(float k)
        {
            return k * k * k;
        }

        public static float Out(float k)
        {
            // The prefix decrement happens before the multiplications read k, so this is 1 + (k -
            // 1)^3; k 0.5 gives 1 - 0.125 = 0.875.
            return 1f + (--k) * k * k;
        }

        public static float InOut(float k)
        {
            if ((k *= 2f) < 1f)
            {
                return 0.5f * k * k * k;
            }

            return 0.5f * ((k -= 2) * k * k + 2);
        }
    };

    public class Quartic
    {
        public static float In(float k)
        {
            return k * k * k * k;
        }

        public static float Out(float k)
        {
            return 1f - (--k) * k * k * k;
        }

        public static float InOut(float k)
        {
            if ((k *= 2f) < 1f)
            {
                return 0.5f * k * k * k * k;
            }

            return -0.5f * ((k -= 2) * k * k * k - 2);
        }
    };

    public class Quintic
    {
        public static float In(float k)
        {
            return k * k * k * k * k;
        }

        public static float Out(float k)
        {
            return 1f + (--k) * k * k * k * k;
        }

        public static float InOut(float k)
        {
            if ((k *= 2f) < 1f)
            {
                return 0.5f * k * k * k * k * k;
            }

            return 0.5f * ((k -= 2) * k * k * k * k + 2);
        }
    };

    public class Sinusoidal
    {
        public static float In(float k)
        {
            return 1f - Mathf.Cos(k * Mathf.PI / 2f);
        }

        public static float Out(float k)
        {
            return Mathf.Sin(k * Mathf.PI / 2f);
        }

        public static float InOut(float k)
        {
            return 0.5f * (1f - Mathf.Cos(Mathf.PI * k));
        }
    };

    public class Exponential
    {
        public static float In(float k)
        {
            // 1024^(k - 1) equals 2^(10(k - 1)), which would be 1/1024 at k 0, so 0 is returned
            // exactly there.
            return k == 0 ? 0 : Mathf.Pow(1024, k - 1);
        }

        public static float Out(float k)
        {
            // 1 - 2^-10 falls short of 1, so k 1 is returned exactly.
            return k == 1 ? 1 : 1f - Mathf.Pow(2, -10 * k);
        }

        public static float InOut(float k)
        {
            if (k == 0) return 0;
            if (k == 1) return 1;
            if ((k *= 2f) < 1f) return 0.5f * Mathf.Pow(1024, k - 1);
            return 0.5f * (-Mathf.Pow(2, -10 * (k - 1)) + 2);
        }
    };

    public class Circular
    {
        public static float In(float k)
        {
            return 1f - Mathf.Sqrt(1f - k * k);
        }

        public static float Out(float k)
        {
            // Equals sqrt(1 - (k - 1)^2), a quarter circle that ends at 1.
            return Mathf.Sqrt(1f - (--k) * k);
        }

        public static float InOut(float k)
        {
            if ((k *= 2f) < 1f)
            {
                return -0.5f * (Mathf.Sqrt(1f - k * k) - 1);
            }

            return 0.5f * (Mathf.Sqrt(1f - (k -= 2) * k) + 1);
        }
    };

    public class Elastic
    {
        public static float In(float k)
        {
            if (k == 0) return 0;
            if (k == 1) return 1;

            // A sine with period 0.4 under an exponential envelope, so the curve oscillates
            // outside the 0 to 1 range; the endpoints are returned exactly.
            return -Mathf.Pow(2, 10 * (k -= 1)) * Mathf.Sin((k - 0.1f) * (2 * Mathf.PI) / 0.4f);
        }

        public static float Out(float k)
        {
            if (k == 0) return 0;
            if (k == 1) return 1;

            return Mathf.Pow(2, -10 * k) * Mathf.Sin((k - 0.1f) * (2 * Mathf.PI) / 0.4f) + 1f;
        }

        public static float InOut(float k)
        {
            if ((k *= 2f) < 1f)
            {
                return -0.5f * Mathf.Pow(2, 10 * (k -= 1f)) * Mathf.Sin((k - 0.1f) * (2 * Mathf.PI) / 0.4f);
            }

            return Mathf.Pow(2, -10 * (k -= 1f)) * Mathf.Sin((k - 0.1f) * (2 * Mathf.PI) / 0.4f) * 0.5f + 1f;
        }
    };

    public class Back
    {
        /// <summary>
        /// Sets how far the curve overshoots: In dips below 0 before rising, and Out passes 1
        /// before settling.
        /// </summary>
        private static float s = 1.70158f;

        public static float In(float k)
        {
            return k * k * ((s + 1) * k - s);
        }

        public static float Out(float k)
        {
            return (--k) * k * ((s + 1) * k + s) + 1;
        }

        /// <summary>
        /// Static field initializers run in textual order, so s already holds its value when s2 is
        /// computed.
        /// </summary>
        private static float s2 = s * 1.525f;

        public static float InOut(float k)
        {
            if ((k *= 2f) < 1f)
            {
                return 0.5f * (k * k * ((s2 + 1) * k - s2));
            }

            return 0.5f * ((k -= 2) * k * ((s2 + 1) * k + s2) + 2);
        }
    };

    public class Bounce
    {
        public static float In(float k)
        {
            // Mirrors Out on both axes.
            return 1f - Out(1f - k);
        }

        public static float Out(float k)
        {
            // Four parabolic arcs with 7.5625 = 2.75^2, so the first arc reaches 1 at k = 1/2.75
            // and the later arcs bottom out at 0.75, 0.9375 and 0.984375. E.g. k 0.5 falls in the
            // second arc: 7.5625 * (0.5 - 1.5/2.75)^2 + 0.75 ≈ 0.766.
            if (k < (1f / 2.75f))
            {
                return 7.5625f * k * k;
            }
            else if (k < (2f / 2.75f))
            {
                return 7.5625f * (k -= (1.5f / 2.75f)) * k + 0.75f;
            }
            else if (k < (2.5f / 2.75f))
            {
                return 7.5625f * (k -= (2.25f / 2.75f)) * k + 0.9375f;
            }
            else
            {
                return 7.5625f * (k -= (2.625f / 2.75f)) * k + 0.984375f;
            }
        }

        public static float InOut(float k)
        {
            if (k < 0.5f)
                return In(k * 2f) * 0.5f;
            return Out(k * 2f - 1f) * 0.5f + 0.5f;
        }
    };
};
