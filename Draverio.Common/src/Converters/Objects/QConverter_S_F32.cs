/*
 * Parses text to a float, returning 0 when parsing fails. Prints a float with NDot fixed decimals,
 * 2 by default, minus any trailing zeros.
 */
using System;
using Draverio.UDVs.Interfaces;
using Draverio.Extensions.Interfaces;

namespace Draverio.Common.Converters.Objects
{
    public class QConverter_S_F32 : QConverter_S, IQConverter<string, float>
    {
        private int ndot;

        public QConverter_S_F32() : this( 2 ) { }

        public QConverter_S_F32( int _ndot )
        {
            ndot = _ndot;
        }

        public int NDot { get { return ndot; } }

        public float ToTarget(string s)
        {
            float r = 0.0f;
            float.TryParse( s, out r );
            return r;
        }

        public string ToSource(float f32)
        {
            string r = string.Format( "{0:f" + ndot.ToString() + "}", f32 );
            int n = r.LastIndexOf( '.' );
            if( n < 0 )
                return r;
            int i = r.Length - 1;
            // Trailing zeros are dropped one at a time, stepping two when the zero sits right
            // after the dot so that the dot goes too. With two decimals, 1.50 ends as "1.5" and
            // 2.00 as "2".
            while( i > n && r[ i ] == '0' )
                i -= i - 1 == n ? 2 : 1;
            return r.SafeSub( 0, i + 1 );
        }
    }
}
