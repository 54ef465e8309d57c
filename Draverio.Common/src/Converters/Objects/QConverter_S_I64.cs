/*
 * Converts between long and text in a radix set once by the constructor, which every method reads.
 * Assert checks text strictly, ToTarget parses without checking, and ToSource writes digits with
 * optional zero padding.
 */
using System;
using System.Linq;
using System.Text;
using Draverio.UDVs.Interfaces;
using Draverio.Extensions.Interfaces;

namespace Draverio.Common.Converters.Objects
{
    /// <summary>
    /// 64-bit version of QConverter_S_I32, with the same digit, sign and padding rules.
    /// </summary>
    public class QConverter_S_I64 : QConverter_S, IQConverter<string, long>
    {
        /// <summary>
        /// Radix for parsing and formatting; Assert rejects any digit at or above it.
        /// </summary>
        private int nbase;
        /// <summary>
        /// Minimum digit count for ToSource, filled with leading zeros.
        /// </summary>
        private int nless;

        public QConverter_S_I64() : this( 10, 0 ) { }

        public QConverter_S_I64( int _nbase, int _nless )
        {
            nbase = _nbase;
            nless = _nless;
        }

        public int NBase { get { return nbase; } }

        public int NLess { get { return nless; } }

        public bool Assert( string text )
        {
            ulong t = 0;
            bool negative = false;
            bool noDigits = true;
            foreach( char c in text )
            {
                if( c == '-' )
                {
                    // A '-' after a digit fails, but several leading '-' are accepted and count as
                    // one.
                    if( !noDigits )
                        return false;
                    negative = true;
                    continue;
                }
                ulong n = 0;
                if( c >= '0' && c <= '9' )
                    n = (ulong)(c - '0');
                else if( c >= 'a' && c <= 'z' )
                    n = (ulong)(c - 'a' + 10);
                else if( c >= 'A' && c <= 'Z' )
                    n = (ulong)(c - 'A' + 10);
                else
                    return false;
                if( n >= (ulong)nbase )
                    return false;
                // Fails before t * nbase + n could pass the ulong range, so the bit-63 check below
                // sees the true value rather than a wrapped one.
                if( t > (ulong.MaxValue - n) / (ulong)nbase )
                    return false;
                t *= (ulong)nbase;
                t += n;
                noDigits = false;
            }
            // Empty text, or text made only of '-', is rejected.
            if( noDigits )
                return false;
            // Any bit at 63 is out of range, except exactly 2^63 when the text is negative.
            if( ((t >> 63) != 0 && !(t == 0x8000000000000000UL && negative)) )
                return false;
            return true;
        }

        /// <summary>
        /// Lenient parse: non-digits are skipped, a '-' anywhere negates the result, and overflow
        /// wraps silently.
        /// </summary>
        public long ToTarget( string text )
        {
            if( string.IsNullOrEmpty( text ) )
                return 0;
            ulong r = 0;
            bool b = false;
            foreach( var c in text )
            {
                if( c == '-' )
                    b = true;
                // r is multiplied as long and cast back, so a total past 64 bits keeps only its
                // low bits.
                if( c >= '0' && c <= '9' )
                    r = (ulong)((long)r * nbase + (c - '0'));
                else if( c >= 'a' && c <= 'z' )
                    r = (ulong)((long)r * nbase + (c - 'a' + 10));
                else if( c >= 'A' && c <= 'Z' )
                    r = (ulong)((long)r * nbase + (c - 'A' + 10));
            }
            ulong rt = r;
            int k;
            if( !b )
                k = 1;
            else
                k = -1;
            // Text for 2^63 with a '-' gives long.MinValue, since negating it in an unchecked
            // context wraps back to itself.
            return (long)rt * k;
        }

        public long ToTarget( string text, int start, int count )
        {
            if( start < 0 || count < 0 || start + count > text.Length )
                return 0;
            return ToTarget( text.Substring( start, count ) );
        }

        public string ToSource( long target )
        {
            StringBuilder sb = new StringBuilder();
            StringBuilder sz = new StringBuilder();
            int i = nless;
            // Only base 10 prints a sign; other bases print the raw two's-complement bits.
            ulong n = (ulong)(nbase != 10 ? target :
                target == long.MinValue ? long.MinValue : Math.Abs( target ));
            // Digits are made least significant first and reversed into sz later; for example,
            // base 16 with nless 4 and target 255 builds "FF00" and returns "00FF".
            while( i-- > 0 || n > 0 )
            {
                int t = (int)(n % (ulong)nbase);
                n = (n / (ulong)nbase);
                sb.Append( (char)(t < 10 ? t + '0' : t + 'A' - 10) );
            }
            // long.MinValue skips Math.Abs, which would throw for it, and its ulong cast is 2^63,
            // so this sign and the digits give "-9223372036854775808".
            if( nbase == 10 && target < 0 )
                sz.Append( '-' );
            // With no padding, the loop writes nothing for zero.
            if( nless == 0 && target == 0 )
                sz.Append( '0' );
            foreach( var c in sb.ToString().Reverse() )
                sz.Append( c );
            return sz.ToString();
        }
    }
}
