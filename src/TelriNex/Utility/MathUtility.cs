using UnityEngine;

namespace TelriNex.Utility
{
    public class MathUtility
    {
        /// <summary>
        /// True when the points lie less than a millimetre apart.
        /// </summary>
        public static bool isEqual( Vector3 a, Vector3 b )
        {
            return ( a - b ).sqrMagnitude < 1e-6f;
        }
    }
}
