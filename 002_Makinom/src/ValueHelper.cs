/*
 * Provides stateless static helpers for clamping, angle wrapping, rectangle and vector scaling,
 * enum-selected math, operators, comparisons and DateTime arithmetic. SecureRotation and
 * SecureRotation2 move a value by only one 360 step. For that reason Get4Directional,
 * Get8Directional and the Direction360 case of GetMathf call SecureRotation in a loop, while
 * ToAngle wraps in a single pass. GetMathf, the UseOperator overloads, the check methods and the
 * DateTime helpers each pick one branch from an enum. When no branch matches, they leave the input
 * unchanged, return it, or return false or 0. Rect and Vector arguments are value copies, so only
 * the ref overloads change the caller's data.
 */
namespace Makinom
{
    using UnityEngine;
    using System;

    public static class ValueHelper
    {
        /// <summary>
        /// Min is tested first, so a reversed range still gives a result. With min 5 and max 2, an
        /// input of 3 gives 5 and an input of 7 gives 2.
        /// </summary>
        public static void Limit(ref float value, float min, float max)
        {
            if (value < min)
            {
                value = min;
            }
            else if (value > max)
            {
                value = max;
            }
        }

        /// <summary>
        /// Shifts by at most one full turn. For example, -30 becomes 330 and 400 becomes 40, but
        /// 800 becomes only 440 and -800 becomes -440. The value 360 itself is kept, so callers
        /// that need a guaranteed range must loop.
        /// </summary>
        public static void SecureRotation(ref float value)
        {
            if (value < 0)
            {
                value += 360;
            }
            else if (value > 360)
            {
                value -= 360;
            }
        }

        /// <summary>
        /// Uses the same single step for a target range of [-180, 180]. For example, 200 becomes
        /// -160 and -190 becomes 170, while values more than one turn outside the range stay
        /// outside.
        /// </summary>
        public static void SecureRotation2(ref float value)
        {
            if (value < -180)
            {
                value += 360;
            }
            else if (value > 180)
            {
                value -= 360;
            }
        }


        /// <summary>
        /// Wraps in one pass by adding or removing whole turns. A negative value gets its truncated
        /// turn count plus one: -30 gets one turn and gives 330, while -360 gets two turns and
        /// gives 360, not 0. A value above 360 loses its whole turns, so 750 gives 30 and 720 gives
        /// 0.
        /// </summary>
        public static void ToAngle(ref float value)
        {
            if (value < 0)
            {
                value += ((int)(-value / 360) + 1) * 360;
            }
            else if (value > 360)
            {
                value -= (int)(value / 360) * 360;
            }
        }

        /// <summary>
        /// Raises max by whole turns until it is at least min, so a range of 300..60 becomes
        /// 300..420. The value is then lowered until it is at most max and raised until it is at
        /// least min. If the range is shorter than a full turn, the value can still end up above
        /// max.
        /// </summary>
        public static float ClampAngle(float value, float min, float max)
        {
            while (max < min) { max += 360; }
            while (value > max) { value -= 360; }
            while (value < min) { value += 360; }
            if (value > max)
            {
                // Picks the nearer bound by comparing the value's distance from the range midpoint
                // with half a turn. With min -30 and max 30: a value of 100 stays 100, and since
                // 100 - 0 < 180 the result is 30. A value of 200 stays 200, and since 200 ≥ 180
                // the result is -30.
                if (value - (max + min) * 0.5f < 180f)
                {
                    return max;
                }
                else
                {
                    return min;
                }
            }
            return value;
        }

        public static int Get4Directional(float rotation)
        {
            // The loop guarantees the value is in [0, 360] before it is divided, since a single
            // SecureRotation call may not be enough.
            while (rotation < 0f || rotation > 360f)
            {
                SecureRotation(ref rotation);
            }
            // Adding 45 before dividing centres the four sectors on 0, 90, 180 and 270. So 44
            // gives 0, 45 gives 1, 314 gives 3, and both 315 and 360 give 4, which is wrapped back
            // to 0.
            int v = (int)((rotation + 45f) / 90f);
            return v >= 4 ? 0 : v;
        }

        public static int Get8Directional(float rotation)
        {
            while (rotation < 0f || rotation > 360f)
            {
                SecureRotation(ref rotation);
            }
            // Uses the same scheme with eight 45-degree sectors. So 22 gives 0, 22.5 gives 1, and
            // 337.5 gives 8, which is wrapped back to 0.
            int v = (int)((rotation + 22.5f) / 45f);
            return v >= 8 ? 0 : v;
        }

        /// <summary>
        /// Follows the same rule as the float overload, so a reversed range resolves the same way.
        /// </summary>
        public static void Limit(ref int value, int min, int max)
        {
            if (value < min)
            {
                value = min;
            }
            else if (value > max)
            {
                value = max;
            }
        }

        /// <summary>
        /// Returns the time of the last key without subtracting the time of the first key, so a
        /// curve with keys from 1 to 3 reports 3. A null curve or a curve with no keys gives 0.
        /// </summary>
        public static float GetCurveDuration(AnimationCurve curve)
        {
            if (curve != null && curve.length > 0)
            {
                return curve[curve.length - 1].time;
            }

            return 0;
        }

        /// <summary>
        /// Scales position and size on the copied Rect and returns it. For example, (10, 20, 100,
        /// 50) with factors 2 and 0.5 gives (20, 10, 200, 25).
        /// </summary>
        public static Rect RecalculateRect(Rect rect, float factorX, float factorY)
        {
            rect.x *= factorX;
            rect.y *= factorY;

            rect.width *= factorX;
            rect.height *= factorY;

            return rect;
        }

        /// <summary>
        /// Scales x and z by factorX and y and w by factorY. This matches the padding layout in
        /// RectAddPadding, where x and z move the horizontal edges and y and w move the vertical
        /// edges.
        /// </summary>
        public static Vector4 RecalculateVector4(Vector4 v4, float factorX, float factorY)
        {
            v4.x *= factorX;
            v4.y *= factorY;

            v4.z *= factorX;
            v4.w *= factorY;

            return v4;
        }

        public static Vector2 RecalculateVector2(Vector2 v2, float factorX, float factorY)
        {
            v2.x *= factorX;
            v2.y *= factorY;

            return v2;
        }

        /// <summary>
        /// Setting xMin on a Unity Rect keeps xMax fixed and changes the width, so each edge moves
        /// on its own. For example, x 10 and width 100 padded by (5, 0, 5, 0) gives x 5 and width
        /// 110.
        /// </summary>
        public static void RectAddPadding(ref Rect rect, Vector4 padding)
        {
            rect.xMin -= padding.x;
            rect.xMax += padding.z;
            rect.yMin -= padding.y;
            rect.yMax += padding.w;
        }

        /// <summary>
        /// Undoes RectAddPadding when given the same padding, moving each edge inward by the
        /// matching component.
        /// </summary>
        public static void RectRemovePadding(ref Rect rect, Vector4 padding)
        {
            rect.xMin += padding.x;
            rect.xMax -= padding.z;
            rect.yMin += padding.y;
            rect.yMax -= padding.w;
        }

        /// <summary>
        /// Widens the rect in place to the bounding box of both rects: each edge becomes the outer
        /// of the two. The other rect is unchanged.
        /// </summary>
        public static void RectCombine(ref Rect rect, Rect other)
        {
            if (rect.xMin > other.xMin)
            {
                rect.xMin = other.xMin;
            }

            if (rect.xMax < other.xMax)
            {
                rect.xMax = other.xMax;
            }

            if (rect.yMin > other.yMin)
            {
                rect.yMin = other.yMin;
            }

            if (rect.yMax < other.yMax)
            {
                rect.yMax = other.yMax;
            }
        }

        /// <summary>
        /// None, and any type not listed, return the value unchanged. The trigonometric cases use
        /// radians, as Mathf does.
        /// </summary>
        public static float GetMathf(float value, FloatMathType type)
        {
            if (type == FloatMathType.None)
            {
                return value;
            }

            if (FloatMathType.Negate == type)
            {
                return -value;
            }

            if (FloatMathType.Abs == type)
            {
                return Mathf.Abs(value);
            }

            if (FloatMathType.Acos == type)
            {
                return Mathf.Acos(value);
            }

            if (FloatMathType.Asin == type)
            {
                return Mathf.Asin(value);
            }

            if (FloatMathType.Atan == type)
            {
                return Mathf.Atan(value);
            }

            if (FloatMathType.Ceil == type)
            {
                return Mathf.Ceil(value);
            }

            if (FloatMathType.Clamp01 == type)
            {
                return Mathf.Clamp01(value);
            }

            // Truncates to int before the power-of-two lookup. For example, 5.9 becomes 5, which
            // gives 4 here and 8 under NextPowerOf2.
            if (FloatMathType.ClosestPowerOf2 == type)
            {
                return Mathf.ClosestPowerOfTwo((int)value);
            }

            if (FloatMathType.Cos == type)
            {
                return Mathf.Cos(value);
            }

            if (FloatMathType.Exp == type)
            {
                return Mathf.Exp(value);
            }

            if (FloatMathType.Floor == type)
            {
                return Mathf.Floor(value);
            }

            if (FloatMathType.GammaToLinearSpace == type)
            {
                return Mathf.GammaToLinearSpace(value);
            }

            if (FloatMathType.LinearToGammaSpace == type)
            {
                return Mathf.LinearToGammaSpace(value);
            }

            if (FloatMathType.Log10 == type)
            {
                return Mathf.Log10(value);
            }

            if (FloatMathType.NextPowerOf2 == type)
            {
                return Mathf.NextPowerOfTwo((int)value);
            }

            if (FloatMathType.Round == type)
            {
                return Mathf.Round(value);
            }

            if (FloatMathType.Sign == type)
            {
                return Mathf.Sign(value);
            }

            if (FloatMathType.Sin == type)
            {
                return Mathf.Sin(value);
            }

            if (FloatMathType.Sqrt == type)
            {
                return Mathf.Sqrt(value);
            }

            // Returns the triangular number of the truncated value, computed in int arithmetic.
            // For example, 4 gives 10, and 3.7 becomes 3, which gives 6.
            if (FloatMathType.Sum == type)
            {
                int i = (int)value;
                i = i * (i + 1) / 2;
                return i;
            }

            if (FloatMathType.Tan == type)
            {
                return Mathf.Tan(value);
            }

            if (FloatMathType.MinusOne == type)
            {
                return value - 1;
            }

            if (FloatMathType.PlusOne == type)
            {
                return value + 1;
            }

            // Loops SecureRotation until the value is in [0, 360]. For example, -30 gives 330, and
            // 360 stays 360.
            if (FloatMathType.Direction360 == type)
            {
                while (value < 0f || value > 360f)
                {
                    SecureRotation(ref value);
                }

                return value;
            }

            // Returns the sector index as a float: 0 to 3 for Direction4, and 0 to 7 for
            // Direction8.
            if (FloatMathType.Direction4 == type)
            {
                return Get4Directional(value);
            }

            if (FloatMathType.Direction8 == type)
            {
                return Get8Directional(value);
            }

            return value;
        }

        /// <summary>
        /// Uses value as the right operand. For Divide with a zero value, no later branch matches,
        /// so result is left unchanged. Log uses value as the base: a result of 8 with value 2
        /// gives 3. An unknown operator leaves result untouched.
        /// </summary>
        public static void UseOperator(ref float result, float value, FloatOperator formulaOperator)
        {
            if (formulaOperator == FloatOperator.Add)
            {
                result += value;
            }
            else if (FloatOperator.Sub == formulaOperator)
            {
                result -= value;
            }
            else if (FloatOperator.Multiply == formulaOperator)
            {
                result *= value;
            }
            else if (FloatOperator.Divide == formulaOperator && value != 0)
            {
                result /= value;
            }
            else if (FloatOperator.Modulo == formulaOperator)
            {
                result %= value;
            }
            else if (FloatOperator.PowerOf == formulaOperator)
            {
                result = Mathf.Pow(result, value);
            }
            else if (FloatOperator.Log == formulaOperator)
            {
                result = Mathf.Log(result, value);
            }
            else if (FloatOperator.Set == formulaOperator)
            {
                result = value;
            }
        }

        /// <summary>
        /// In the int overload, both Divide and Modulo are skipped when value is 0. Integer
        /// division truncates toward zero: 7 / 2 gives 3 and -7 / 2 gives -3.
        /// </summary>
        public static void UseOperator(ref int result, int value, FloatOperator formulaOperator)
        {
            if (formulaOperator == FloatOperator.Add)
            {
                result += value;
            }
            else if (FloatOperator.Sub == formulaOperator)
            {
                result -= value;
            }
            else if (FloatOperator.Multiply == formulaOperator)
            {
                result *= value;
            }
            else if (FloatOperator.Divide == formulaOperator && value != 0)
            {
                result /= value;
            }
            else if (FloatOperator.Modulo == formulaOperator && value != 0)
            {
                result %= value;
            }
            else if (FloatOperator.PowerOf == formulaOperator)
            {
                // PowerOf and Log are computed in float and then truncated to int. For example, 2
                // to the power 10 gives 1024.
                result = (int)Mathf.Pow(result, value);
            }
            else if (FloatOperator.Log == formulaOperator)
            {
                result = (int)Mathf.Log(result, value);
            }
            else if (FloatOperator.Set == formulaOperator)
            {
                result = value;
            }
        }

        /// <summary>
        /// Only Replace and ReplaceAll read value2. Set and the two append operators use only
        /// value.
        /// </summary>
        public static void UseOperator(ref string result, string value, StringOperator stringOperator, string value2)
        {
            if (stringOperator == StringOperator.Set)
            {
                result = value;
            }
            else if (StringOperator.AppendFront == stringOperator)
            {
                result = value + result;
            }
            else if (StringOperator.AppendBack == stringOperator)
            {
                result = result + value;
            }
            else if (StringOperator.Replace == stringOperator)
            {
                result = TextHelper.ReplaceFirst(result, value, value2);
            }
            else if (StringOperator.ReplaceAll == stringOperator)
            {
                // Repeats the replacement because a single pass can create new matches. For
                // example, replacing "ab" with "b" in "aaab" gives "aab", then "ab", then "b".
                while (result.IndexOf(value) >= 0)
                {
                    result = result.Replace(value, value2);
                    // Stops after one pass when value2 itself contains value. Otherwise each pass
                    // would recreate value and the loop would never end: replacing "a" with "aa"
                    // runs only once.
                    if (value2 != null && value2.IndexOf(value) >= 0)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Evaluates all cases as a single boolean expression. checkFor2 is read only as the upper
        /// bound of the two range checks. For example, 5 passes RangeInclusive 5..10 but fails
        /// RangeExclusive 5..10. The Approximately checks convert both ints to float, and an
        /// unmatched check gives false.
        /// </summary>
        public static bool CheckValue(int value, int checkFor, int checkFor2, ValueCheckType check)
        {
            if (ValueCheckType.IsEqual == check && value == checkFor ||
                ValueCheckType.IsLess == check && value < checkFor ||
                ValueCheckType.IsLessEqual == check && value <= checkFor ||
                ValueCheckType.IsGreater == check && value > checkFor ||
                ValueCheckType.IsGreaterEqual == check && value >= checkFor ||
                ValueCheckType.NotEqual == check && value != checkFor ||
                ValueCheckType.RangeInclusive == check && value >= checkFor && value <= checkFor2 ||
                ValueCheckType.RangeExclusive == check && value > checkFor && value < checkFor2 ||
                ValueCheckType.Approximately == check && Mathf.Approximately(value, checkFor) ||
                ValueCheckType.NotApproximately == check && !Mathf.Approximately(value, checkFor))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// In the float overload, IsEqual and NotEqual compare exactly, while Approximately and
        /// NotApproximately allow Mathf's small tolerance.
        /// </summary>
        public static bool CheckValue(float value, float checkFor, float checkFor2, ValueCheckType check)
        {
            if (ValueCheckType.IsEqual == check && value == checkFor ||
                ValueCheckType.IsLess == check && value < checkFor ||
                ValueCheckType.IsLessEqual == check && value <= checkFor ||
                ValueCheckType.IsGreater == check && value > checkFor ||
                ValueCheckType.IsGreaterEqual == check && value >= checkFor ||
                ValueCheckType.NotEqual == check && value != checkFor ||
                ValueCheckType.RangeInclusive == check && value >= checkFor && value <= checkFor2 ||
                ValueCheckType.RangeExclusive == check && value > checkFor && value < checkFor2 ||
                ValueCheckType.Approximately == check && Mathf.Approximately(value, checkFor) ||
                ValueCheckType.NotApproximately == check && !Mathf.Approximately(value, checkFor))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// IsEqual uses string ==, which compares content and accepts null on either side. The
        /// other three checks call a method on value itself.
        /// </summary>
        public static bool CheckValue(string value, string checkFor, StringValueCheck check)
        {
            if (StringValueCheck.IsEqual == check && value == checkFor ||
                StringValueCheck.StartsWith == check && value.StartsWith(checkFor) ||
                StringValueCheck.EndsWith == check && value.EndsWith(checkFor) ||
                StringValueCheck.Contains == check && value.Contains(checkFor))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// DateTime comparison operators compare ticks only and ignore Kind, so a local time and a
        /// UTC time with equal ticks count as equal.
        /// </summary>
        public static bool CheckDateTime(DateTime value, DateTime checkFor, DateTime checkFor2, DateTimeCheck check)
        {
            if (DateTimeCheck.IsEqual == check && value == checkFor ||
                DateTimeCheck.IsLess == check && value < checkFor ||
                DateTimeCheck.IsLessEqual == check && value <= checkFor ||
                DateTimeCheck.IsGreater == check && value > checkFor ||
                DateTimeCheck.IsGreaterEqual == check && value >= checkFor ||
                DateTimeCheck.NotEqual == check && value != checkFor ||
                DateTimeCheck.RangeInclusive == check && value >= checkFor && value <= checkFor2 ||
                DateTimeCheck.RangeExclusive == check && value > checkFor && value < checkFor2)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Negates offset first for Sub, so Add and Sub share the same add branch. Any other
        /// non-Set operator adds offset as well.
        /// </summary>
        public static DateTime ChangeDateTime(DateTime date, float offset, DateTimeOperator op, DateTimePartType type)
        {
            if (DateTimeOperator.Sub == op)
            {
                offset = -offset;
            }

            // Set adds the difference between the target and the current part, so the other parts
            // are kept. For example, at 10:45, setting the minute to 30 calls AddMinutes(-15) and
            // gives 10:30.
            if (type == DateTimePartType.Tick)
            {
                if (DateTimeOperator.Set == op)
                {
                    return date.AddTicks((long)offset - date.Ticks);
                }
                else
                {
                    return date.AddTicks((long)offset);
                }
            }
            else if (DateTimePartType.Millisecond == type)
            {
                if (DateTimeOperator.Set == op)
                {
                    return date.AddMilliseconds(offset - date.Millisecond);
                }
                else
                {
                    return date.AddMilliseconds(offset);
                }
            }
            else if (DateTimePartType.Second == type)
            {
                if (DateTimeOperator.Set == op)
                {
                    return date.AddSeconds(offset - date.Second);
                }
                else
                {
                    return date.AddSeconds(offset);
                }
            }
            else if (DateTimePartType.Minute == type)
            {
                if (DateTimeOperator.Set == op)
                {
                    return date.AddMinutes(offset - date.Minute);
                }
                else
                {
                    return date.AddMinutes(offset);
                }
            }
            else if (DateTimePartType.Hour == type)
            {
                if (DateTimeOperator.Set == op)
                {
                    return date.AddHours(offset - date.Hour);
                }
                else
                {
                    return date.AddHours(offset);
                }
            }
            else if (DateTimePartType.Day == type)
            {
                // Setting a day past the month's end rolls into the next month. On day 10 of a
                // 30-day month, setting day 31 adds 21 days and lands on day 1 of the following
                // month. Month and Year truncate offset to int, and AddMonths clamps the day, so
                // day 31 moved into a 30-day month becomes day 30.
                if (DateTimeOperator.Set == op)
                {
                    return date.AddDays(offset - date.Day);
                }
                else
                {
                    return date.AddDays(offset);
                }
            }
            else if (DateTimePartType.Month == type)
            {
                if (DateTimeOperator.Set == op)
                {
                    return date.AddMonths((int)offset - date.Month);
                }
                else
                {
                    return date.AddMonths((int)offset);
                }
            }
            else if (DateTimePartType.Year == type)
            {
                if (DateTimeOperator.Set == op)
                {
                    return date.AddYears((int)offset - date.Year);
                }
                else
                {
                    return date.AddYears((int)offset);
                }
            }

            return date;
        }

        /// <summary>
        /// Returns the chosen part as a float. Day is the day of the month, and an unmatched type
        /// gives 0.
        /// </summary>
        public static float GetDateTimePart(DateTime date, DateTimePartType type)
        {
            if (type == DateTimePartType.Tick)
            {
                return date.Ticks;
            }
            else if (DateTimePartType.Millisecond == type)
            {
                return date.Millisecond;
            }
            else if (DateTimePartType.Second == type)
            {
                return date.Second;
            }
            else if (DateTimePartType.Minute == type)
            {
                return date.Minute;
            }
            else if (DateTimePartType.Hour == type)
            {
                return date.Hour;
            }
            else if (DateTimePartType.Day == type)
            {
                return date.Day;
            }
            else if (DateTimePartType.Month == type)
            {
                return date.Month;
            }
            else if (DateTimePartType.Year == type)
            {
                return date.Year;
            }

            return 0f;
        }

        /// <summary>
        /// Single parts are components, while the Total parts span the whole interval. For 1 h 30
        /// min, Minutes is 30 but TotalMinutes is 90, and Hours is 1 but TotalHours is 1.5. An
        /// unmatched type gives 0.
        /// </summary>
        public static float GetTimeSpanPart(TimeSpan timeSpan, TimeSpanPartType type)
        {
            if (type == TimeSpanPartType.Tick)
            {
                return timeSpan.Ticks;
            }
            else if (TimeSpanPartType.Millisecond == type)
            {
                return timeSpan.Milliseconds;
            }
            else if (TimeSpanPartType.Second == type)
            {
                return timeSpan.Seconds;
            }
            else if (TimeSpanPartType.Minute == type)
            {
                return timeSpan.Minutes;
            }
            else if (TimeSpanPartType.Hour == type)
            {
                return timeSpan.Hours;
            }
            else if (TimeSpanPartType.Day == type)
            {
                return timeSpan.Days;
            }
            else if (TimeSpanPartType.TotalMilliseconds == type)
            {
                return (float)timeSpan.TotalMilliseconds;
            }
            else if (TimeSpanPartType.TotalSeconds == type)
            {
                return (float)timeSpan.TotalSeconds;
            }
            else if (TimeSpanPartType.TotalMinutes == type)
            {
                return (float)timeSpan.TotalMinutes;
            }
            else if (TimeSpanPartType.TotalHours == type)
            {
                return (float)timeSpan.TotalHours;
            }
            else if (TimeSpanPartType.TotalDays == type)
            {
                return (float)timeSpan.TotalDays;
            }

            return 0f;
        }

        /// <summary>
        /// Compares each channel exactly with no tolerance, so 0.5 and 0.5000001 count as
        /// different.
        /// </summary>
        public static bool SameColor(Color color, Color color2)
        {
            return color.r == color2.r &&
                color.g == color2.g &&
                color.b == color2.b &&
                color.a == color2.a;
        }
    }
}
