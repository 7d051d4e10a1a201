/*
 * Turns comma-separated text into a Vector3: the string overload splits on commas and the array
 * overload parses each part with the invariant culture, so a dot is always the decimal separator
 * whatever the device locale.
 */
using System.Globalization;
using UnityEngine;

namespace MiniGame
{
    public class VectorUtils
    {
        public VectorUtils()
        {
        }

        public static Vector3 String2Vector3(string[] arr)
        {
            if (arr.Length == 3) return new Vector3(float.Parse(arr[0], CultureInfo.InvariantCulture), float.Parse(arr[1], CultureInfo.InvariantCulture), float.Parse(arr[2], CultureInfo.InvariantCulture));
            // With two parts, z is 0, e.g. "1.5,2" gives (1.5, 2, 0).
            if (arr.Length == 2) return new Vector3(float.Parse(arr[0], CultureInfo.InvariantCulture), float.Parse(arr[1], CultureInfo.InvariantCulture),0);
            // Any other part count yields zero; unparsable parts throw.
            return Vector3.zero;
        }

        public static Vector3 String2Vector3(string str)
        {
            // Spaces stay in the parts, but float.Parse allows leading and trailing white space,
            // so "1, 2" still parses.
            return String2Vector3(str.Split(",".ToCharArray()));
        }
    }
}
