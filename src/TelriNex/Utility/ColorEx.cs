using System.Text;
using UnityEngine;

namespace TelriNex.Utility
{
    public static class ColorEx
    {
        /// <summary>
        /// 颜色转字符串，默认返回Unity的色值
        /// </summary>
        /// <param name = "color"></param>
        /// <returns></returns>
        public static string Color2String( this Color color )
        {
            StringBuilder builder = new StringBuilder();
            // Unity's 0–1 channels are scaled to 0–255, e.g. (1, 0.5, 0) gives "#ff8000". Alpha is
            // dropped.
            builder.Append( "#" ).Append( System.Convert.ToString( Mathf.RoundToInt( color.r * 255 ), 16 ).PadLeft( 2, '0' ) ).Append( System.Convert.ToString( Mathf.RoundToInt( color.g * 255 ), 16 ).PadLeft( 2, '0' ) ).Append( System.Convert.ToString( Mathf.RoundToInt( color.b * 255 ), 16 ).PadLeft( 2, '0' ) );
            return builder.ToString();
        }

        /// <summary>
        /// 字符串转颜色，支持Unity的色值和".Net"的色值
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static Color String2Color(this string color)
        {
            if ( color.StartsWith( "#" ) )
            {
                color = color.Substring( 1 );
            }
            // Needs six hex digits after an optional '#'; fewer throws and extra characters are
            // ignored. Values are scaled to 0–1, e.g. "ff8000" gives Color(1, 0.5, 0) with alpha 1.
            int r = System.Convert.ToInt32( color.Substring( 0, 2 ), 16 );
            int g = System.Convert.ToInt32( color.Substring( 2, 2 ), 16 );
            int b = System.Convert.ToInt32( color.Substring( 4, 2 ), 16 );
            return new Color( r / 255f, g / 255f, b / 255f );
        }
    }
}
