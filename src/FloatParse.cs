/*
 * Parses a float with the invariant culture after trimming and turning commas into dots, e.g. "
 * 2,5" gives 2.5; failing that it tries the current culture on the raw text, else it logs an error
 * and returns 1.
 */
using System.Globalization;
using UnityEngine;

public class FloatParse
{
    public static float Parse(string input)
    {
        if (!float.TryParse(input.Trim().Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out float result))
        {
            if (!float.TryParse(input, NumberStyles.Float, CultureInfo.CurrentCulture, out result))
            {
                Debug.LogError($"Failed to parse cooldown value: '{input}'");
                return 1f;
            }
        }
        return result;
    }
}
