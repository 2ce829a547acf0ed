/*
 * Small extension helpers on int, float, bool and string: range checks and clamps that accept
 * bounds in either order, wrap-around modulo, power-of-two and even rounding, time and ordinal
 * formatting, and lenient parsing that falls back to zero or false. Most of the rest are thin
 * wrappers over Mathf.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public static class DataExtension
{
    public static bool IsBetween<T>(this T val, T a, T b) where T : IComparable<T>
    {
        // Bounds may come in either order: the product is non-negative when val equals a bound or
        // lies between them. Example with ints: 5, 1, 9 gives 1*1; 5, 9, 1 gives -1*-1; 10, 1, 9
        // gives 1*-1, which is negative.
        return val.CompareTo(a) * b.CompareTo(val) >= 0;
    }
    public static bool IsIndexOf<T>(this int index, IList<T> list)
    {
        return index >= 0 && index < list.Count;
    }
    public static int Clamp(this int val, int a, int b)
    {
        // Reversed bounds are swapped so Mathf.Clamp always gets min before max.
        if (a > b)
        {
            return Mathf.Clamp(val, b, a);
        }
        return Mathf.Clamp(val, a, b);
    }
    public static int Abs(this int val)
    {
        return Mathf.Abs(val);
    }
    public static int Positive(this int val)
    {
        return val < 0 ? 0 : val;
    }
    public static int Mod(this int val, int len)
    {
        // A length below 1 returns 0. Negative values are shifted into [0,len): -1 mod 5 is (-1 %
        // 5 + 5) % 5 = 4, where C#'s % alone gives -1.
        if (len < 1)
            return 0;
        else if (val < 0)
            return (val % len + len) % len;
        return val % len;
    }
    public static float Pow(this int val, float p)
    {
        return Mathf.Pow(val, p);
    }
    public static int ToClosestPowerOfTwo(this int val, int max = 512)
    {
        // Mathf.ClosestPowerOfTwo may round down or up, e.g. 300 becomes 256 and 400 becomes 512;
        // anything above max is capped at max.
        val = Mathf.ClosestPowerOfTwo(val);
        return val > max ? max : val;
    }
    public static string ToD2(this int val)
    {
        // Single digits get a leading zero (7 gives "07"), negatives print "00", and values of 10
        // or more are unchanged.
        return val < 0 ? "00" : (val > 9 ? string.Empty : "0") + val;
    }
    public static string ToMinute(this int val)
    {
        // Whole hours are dropped before splitting into minutes and seconds: 3725 leaves 125,
        // shown as "02:05".
        int sub = val % 3600;
        return (sub / 60).ToD2() + ":" + (sub % 60).ToD2();
    }
    public static string ToHour(this int val)
    {
        // Hours are not wrapped at 24 and ToD2 only pads, so 3725 gives "01:02:05" and 360000
        // gives "100:00:00".
        return (val / 3600).ToD2() + ":" + val.ToMinute();
    }
    public static string ToNO(this int val)
    {
        // Only exactly 1, 2 and 3 get st, nd and rd; every other value takes th.
        return val == 1 ? "1st" : val == 2 ? "2nd" : val == 3 ? "3rd" : val + "th";
    }
    public static int ToInt(this bool val)
    {
        return val ? 1 : 0;
    }
    public static float Clamp(this float val, float a, float b)
    {
        if (a > b)
        {
            return Mathf.Clamp(val, b, a);
        }
        return Mathf.Clamp(val, a, b);
    }
    public static float Clamp01(this float val)
    {
        return Mathf.Clamp01(val);
    }
    public static float Sqrt(this float val)
    {
        return Mathf.Sqrt(val);
    }
    public static int FloorToInt(this float val)
    {
        return Mathf.FloorToInt(val);
    }
    public static int RoundToInt(this float val)
    {
        return Mathf.RoundToInt(val);
    }
    public static int CeilToInt(this float val)
    {
        return Mathf.CeilToInt(val);
    }
    public static float Abs(this float val)
    {
        return Mathf.Abs(val);
    }
    public static float Positive(this float val)
    {
        return val < 0 ? 0 : val;
    }
    public static float Pow(this float val, float p)
    {
        return Mathf.Pow(val, p);
    }
    public static int ToEven(this float val)
    {
        // Halves, rounds, then shifts left one bit to double, giving a nearby even integer: 5.2
        // becomes 2.6, then 3, then 6.
        return Mathf.RoundToInt(val * 0.5f) << 1;
    }
    public static int CeilToEven(this float val)
    {
        // Same as ToEven but rounds the half upward: 4.2 becomes 2.1, then 3, then 6.
        return Mathf.CeilToInt(val * 0.5f) << 1;
    }
    public static float ToRadian(this float val)
    {
        return val * Mathf.Deg2Rad;
    }
    public static float ToDegree(this float val)
    {
        return val * Mathf.Rad2Deg;
    }
    public static string ToF2(this float val)
    {
        // F without a precision uses the culture's default number of decimal digits.
        return string.Format("{0:F}", val);
    }
    public static int ParseInt(this string val)
    {
        int ret = 0;
        // On failure TryParse leaves ret at 0, so invalid, empty or null text yields 0 instead of
        // throwing.
        int.TryParse(val, out ret);
        return ret;
    }
    public static float ParseFloat(this string val)
    {
        float ret = 0f;
        float.TryParse(val, out ret);
        return ret;
    }
    public static bool ParseBool(this string val)
    {
        // Only text that parses to a nonzero integer is true; "true" is not an integer and gives
        // false.
        return ParseInt(val) != 0;
    }
}
