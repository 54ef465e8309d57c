/*
 * Formats a float with at most seven significant digits: plain decimal for decimal exponents from
 * -3 to 6, and a mantissa with an "e" exponent otherwise. ToTarget finds the decimal exponent by a
 * binary search over powers of ten. It then prints digits by dividing by a falling place value and
 * strips trailing zeros. ToSource parses the text back and gives 0 when parsing fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.UDVs.Interfaces;
using Draverio.Extensions.Interfaces;
using System.Text;

namespace Draverio.Common.Converters.Objects
{
    public class QConverter_F32_S : QConverter_F, IQConverter<float, string>
    {
        public string ToTarget(float f)
        {
            if( f == 0.0f)
                return "0";
            if( float.IsNaN( f ))
                return "NaN";
            if( double.IsPositiveInfinity( f ))
                return "∞";
            if( double.IsNegativeInfinity( f ))
                return "-∞";
            StringBuilder sb = new StringBuilder();
            if( f < 0.0f )
            {
                sb.Append( "-" );
                f = -f;
            }
            // tmp is the value still to print and tmp2 is the place value of the next digit.
            double tmp = f;
            double tmp2 = 1.0;
            int Factor = 0;
            int N = 7;
            if( f < 1.0f )
            {
                //context(f < 1.0), factors need 1 ~ -INF
                double td = 0.1;
                List<double> values = new List<double>();
                // The entries are 10^-1, 10^-2, 10^-4, 10^-8 and so on, each the square of the
                // last. Trying them from the largest down sets the exponent's bits one at a time.
                while( td > float.Epsilon )
                {
                    values.Add( td );
                    td *= td;
                }
                for( int i = values.Count() - 1; i >= 0; i-- )
                {
                    if( tmp / (tmp2 * values[i]) < 10 )
                    {
                        Factor -= (1 << i);
                        tmp2 *= values[i];

                    }
                }
                // Exponents -1 to -3 stay in plain decimal, and N grows by the leading zeros so
                // that seven significant digits remain. For example, 0.05 gives Factor -2 and N 9,
                // and the output starts "0.05".
                if( Factor >= -3 )
                {
                    N -= Factor;
                    Factor = 0;
                }
                else
                {
                    // Smaller values are scaled into [1, 10) so that only the mantissa is printed,
                    // and Factor becomes the "e" suffix.
                    tmp /= tmp2;
                }
                tmp2 = 1.0;
            }
            else
            {
                double td = 10;
                List<double> values = new List<double>();
                // Going upward, the same search over 10, 100, 1e4, 1e8 and so on leaves Factor as
                // the largest power of ten not above the value.
                while( td < float.MaxValue )
                {
                    values.Add( td );
                    td *= td;
                }
                for( int i = values.Count() - 1; i >= 0; i-- )
                {
                    if( tmp / (tmp2 * values[i]) >= 1 )
                    {
                        Factor += (1 << i);
                        tmp2 *= values[i];

                    }
                }
                // Below 1e7, tmp2 keeps 10^Factor so printing starts at the leading place. For
                // 12345 it prints 1, 2, 3, 4, 5, then the dot once tmp2 falls to 0.1, then 0 and
                // 0, and the zeros are later stripped to give "12345".
                if( Factor < 7 )
                {
                    Factor = 0;
                }
                else
                {
                    // Digits are truncated, not rounded, so 123456789f prints as "1.234567e8".
                    tmp /= tmp2;
                    tmp2 = 1.0;
                }
            }

            for( int i = 0; i < N; i++ )
            {
                // "0.1234567e3"
                int number = (int)(tmp / tmp2);
                sb.Append( number );
                double next = tmp - number * tmp2;
                tmp2 = tmp2 / 10;
                if( i + 1 < N )
                {
                    // The dot follows the units digit, which is detected by tmp2 having just
                    // dropped to 0.1, and it is never written as the last character.
                    if( tmp2 == 0.1 )
                        sb.Append( "." );
                }
                tmp = next;
            }
            // Trailing zeros, and a dot left alone at the end, are stripped only when a dot was
            // written and the remainder has dropped below one unit.
            if( tmp < 1 && sb.ToString().IndexOf( '.' ) >= 0 )
            {
                // "*.0000"
                String org = sb.ToString();
                int last = org.Length;
                for( int i = last - 1; i >= 0; i-- )
                {
                    if( org[ i ] == '0' )
                        last--;
                    else if( org[ i ] == '.' )
                    {
                        last--;
                        break;
                    }
                    else
                        break;
                }
                if( last < org.Length )
                    sb = sb.Remove( last, org.Length - last );
            }
            if( Factor != 0 )
            {
                sb.Append( "e" );
                sb.Append( Factor );
            }
            return sb.ToString();
        }

        public float ToSource(string t)
        {
            float f = 0.0f;
            float.TryParse( t, out f );
            return f;
        }
    }
}
