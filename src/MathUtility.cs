/*
 * Random helpers built on one shared System.Random instance that is created with the class.
 */
using System;

/// <summary>
/// Gives the utility methods for mathematics.
/// </summary>
public static class MathUtility
{
    private static readonly Random random = new Random();

    /// <summary>
    /// Random value.
    /// </summary>
    /// <param name="min">Minimum border value.</param>
    /// <param name="max">Maximum border value (including).</param>
    /// <returns>Random value between min and max.</returns>
    public static int GetRandom(int min, int max)
    {
        // max + 1 makes the upper bound inclusive, so GetRandom(1, 6) returns 1 to 6. With max at
        // int.MaxValue the sum wraps to int.MinValue, and Next throws.
        return random.Next(min, max + 1);
    }

    /// <summary>
    /// Returns random bool that looks like this:
    /// if <see cref="GetRandom"/> &gt; 500, return true, otherwise - false.
    /// </summary>
    /// <returns>Bool value.</returns>
    public static bool GetRandomBool()
    {
        // Of the 1001 possible values 0..1000, only 501..1000 give true, so the chance is
        // 500/1001, just under a half.
        return GetRandom(0, 1000) > 500;
    }

    /// <summary>
    /// Returns random value from params array.
    /// </summary>
    /// <typeparam name="T">Type of the element inside params.</typeparam>
    /// <param name="values">Params array of elements.</param>
    /// <returns>Random element from the params array.</returns>
    public static T SelectRandomValue<T>(params T[] values)
    {
        // Picks an index from 0 to Length - 1. With no arguments this becomes GetRandom(0, -1),
        // Next returns 0, and reading values[0] throws.
        var index = GetRandom(0, values.Length - 1);
        return values[index];
    }

}
