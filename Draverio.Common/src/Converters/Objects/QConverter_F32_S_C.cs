/*
 * Formats a float through the native FloatToString export of OpenGcc.dll when the value passes the
 * range test, and through float.ToString otherwise. Trailing fractional zeros are then trimmed
 * from the native result. All instances share one 256-byte static buffer for the native output.
 */
using System;
using Draverio.Extensions.Interfaces;
using Draverio.UDVs.Interfaces;
using System.Runtime.InteropServices;
using System.Text;

namespace Draverio.Common.Converters.Objects
{
    public class QConverter_F32_S_C : QConverter_F, IQConverter<float, string>
    {
        [DllImport("OpenGcc.dll")]
        static extern int FloatToString( float f32, byte[] buf, int nbuf );
        static byte[] _s_buffer = new byte[ 256 ];

        public string ToTarget(float f)
        {
            if( (f > +1.0E-06 && f < +1.0E+08) || (f > -1.0E-06 && f < -1.0E+08) )
            {
                int len = FloatToString( f, _s_buffer, _s_buffer.Length );
                var s = Encoding.ASCII.GetString( _s_buffer, 0, len );
                // Zeros are trimmed only when a dot is present, so "100" stays whole, while
                // "12.500" becomes "12.5" and "3.000" becomes "3".
                if( s.IndexOf( '.' ) >= 0 && s.EndsWith( "0" ) )
                {
                    var i = s.Length - 1;
                    for( ; s[ i ] == '0'; --i ) { }
                    if( s[ i ] == '.' )
                        --i;
                    return s.Substring( 0, i + 1 );
                }
                else
                    return s;
            }
            else
                return f.ToString();
        }

        public float ToSource(string t)
        {
            float f = 0.0f;
            float.TryParse( t, out f );
            return f;
        }
    }
}
