/*
 * Double counterpart of the float converter. ToTarget yields 0 for text that does not parse, and
 * ToSource formats with NDot fixed decimals, 2 by default.
 */
using System;
using Draverio.UDVs.Interfaces;
using Draverio.Extensions.Interfaces;

namespace Draverio.Common.Converters.Objects
{
    public class QConverter_S_F64 : QConverter_S, IQConverter<string, double>
    {
        private int ndot;

        public QConverter_S_F64() : this( 2 ) { }

        public QConverter_S_F64( int _ndot )
        {
            ndot = _ndot;
        }

        public int NDot { get { return ndot; } }

        public double ToTarget(string s)
        {
            double r = 0.0;
            double.TryParse( s, out r );
            return r;
        }

        public string ToSource(double f64)
        {
            string r = string.Format( "{0:f" + ndot.ToString() + "}", f64 );
            // When there is no '.', as with NDot 0 or a culture that uses a comma, the formatted
            // text is returned as is.
            int n = r.LastIndexOf( '.' );
            if( n < 0 )
                return r;
            int i = r.Length - 1;
            // Zeros are removed from the end, and a jump of two when the dot precedes the zero
            // removes the dot as well. So 3.10 gives "3.1" and 4.00 gives "4".
            while( i > n && r[ i ] == '0' )
                i -= i - 1 == n ? 2 : 1;
            return r.SafeSub( 0, i + 1 );
        }
    }
}
