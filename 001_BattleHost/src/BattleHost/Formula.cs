/*
 * TpFormula maps a tp pair to a value between 3000 and 10000. Mathf supplies the long, int and
 * float helpers used with it: absolute value, minimum, ceiling, clamps and power.
 */
using System;
using System.Collections.Generic;

namespace BattleHost
{
    class Formula
    {
        static public long TpFormula(long tp, long dtp)
        {
            // Multiplying before dividing keeps integer precision: tp 300 and dtp 700 give
            // 7000*300/1000 = 2100, plus 3000 = 5100. tp 0 gives 3000, and tp + dtp of 0 throws
            // DivideByZeroException.
            return 3000 + 7000 * tp / (tp + dtp);
        }
    }

    class Mathf
    {
        static public long Abs(long value)
        {
            if (value < 0)
                return -value;

            return value;
        }

        static public long Min(long value1, long value2)
        {
            return value1 > value2 ? value2 : value1;
        }

        static public int CeilToInt(float f)
        {
            // Math.Ceiling rounds toward positive infinity, so 2.1f gives 3 and -2.1f gives -2.
            return (int)System.Math.Ceiling(f);
        }

        static public long Clamp(long value, long min, long max)
        {
            if (value < min)
            {
                value = min;
            }
            else if (value > max)
            {
                value = max;
            }

            return value;
        }

        static public int Clamp(int value, int min, int max)
        {
            if (value < min)
            {
                value = min;
            }
            else if (value > max)
            {
                value = max;
            }

            return value;
        }

        static public float ClampMin(float value, float min)
        {
            if (value < min)
            {
                value = min;
            }
            return value;
        }

        static public float ClampMax(float value, float max)
        {
            if (value > max)
            {
                value = max;
            }
            return value;
        }

        static public int ClampMax(int value, int max)
        {
            if (value > max)
            {
                value = max;
            }
            return value;
        }

        static public float Pow(float v1, float v2)
        {
            return (float)System.Math.Pow(v1, v2);
        }
    }
}
