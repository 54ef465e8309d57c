/*
 * Converts between text and int in a chosen base, 10 by default, padding output with zeros to at
 * least NLess digits. Assert checks text strictly. ToTarget never rejects input and skips
 * characters that are not letters or digits.
 */
using System;
using System.Text;
using System.Linq;
using Draverio.UDVs.Interfaces;
using Draverio.Extensions.Interfaces;

namespace Draverio.Common.Converters.Objects
{
    public class QConverter_S_I32 : QConverter_S, IQConverter<string, int>
    {
        private int nbase;
        private int nless;

        public QConverter_S_I32() : this( 10, 0 ) { }

        public QConverter_S_I32( int _nbase, int _nless )
        {
            nbase = _nbase;
            nless = _nless;
        }

        public int NBase { get { return nbase; } }

        public int NLess { get { return nless; } }

        /// <summary>
        /// Letters count as digits 10 to 35 in either case. The check fails on a digit at or above
        /// the base, any other character, a '-' after a digit, or text with no digit at all.
        /// </summary>
        public bool Assert( string text )
        {
            ulong t = 0;
            bool negative = false;
            bool noDigits = true;
            foreach( char c in text )
            {
                if( c == '-' )
                {
                    if( !noDigits )
                        return false;
                    negative = true;
                }
                else
                {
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
                    t *= (ulong)nbase;
                    t += n;
                    noDigits = false;
                }
            }
            if( noDigits )
                return false;
            // Only 2^31 itself may exceed the int range, and only with a minus sign, as
            // int.MinValue. In base 16, "7FFFFFFF" passes and "FFFFFFFF" fails.
            if( ((t >> 31) != 0 && !(t == 0x80000000 && negative)) )
                return false;
            return true;
        }

        public int ToTarget( string text )
        {
            if( string.IsNullOrEmpty( text ) )
                return 0;
            uint r = 0;
            bool b = false;
            foreach( var c in text )
            {
                // A '-' anywhere in the text makes the result negative, so "12-" gives -12.
                if( c == '-' )
                    b = true;
                if( c >= '0' && c <= '9' )
                    r = (uint)(r * nbase + (c - '0'));
                else if( c >= 'a' && c <= 'z' )
                    r = (uint)(r * nbase + (c - 'a' + 10));
                else if( c >= 'A' && c <= 'Z' )
                    r = (uint)(r * nbase + (c - 'A' + 10));
            }
            ulong rt = r;
            int k;
            if( !b )
                k = 1;
            else
                k = -1;
            // The cast to int keeps the low 32 bits: in base 16, "FFFFFFFF" gives -1 and
            // "-80000000" gives int.MinValue.
            return (int)((long)rt * k);
        }

        public int ToTarget( string text, int start, int count )
        {
            if( start < 0 || count < 0 || start + count > text.Length )
                return 0;
            return ToTarget( text.Substring( start, count ) );
        }

        public string ToSource( int target )
        {
            StringBuilder sb = new StringBuilder();
            StringBuilder sz = new StringBuilder();
            int i = nless;
            // Bases other than 10 print the two's-complement bits, so -1 in base 16 is "FFFFFFFF"
            // with no sign. Base 10 prints the magnitude and special-cases int.MinValue, on which
            // Math.Abs throws.
            uint n = (uint)(nbase != 10 ? target :
                target == int.MinValue ? int.MinValue : Math.Abs( target ));
            // Digits come out lowest first, and at least NLess of them: 26 in base 16 with NLess 4
            // yields "001A" after reversal.
            while( i-- > 0 || n > 0 )
            {
                int t = (int)(n % nbase);
                n = (uint)(n / nbase);
                sb.Append( (char)(t < 10 ? t + '0' : t + 'A' - 10) );
            }
            if( nbase == 10 && target < 0 )
                sz.Append( '-' );
            // With NLess 0 the loop never runs for zero, so the '0' is added here.
            if( nless == 0 && target == 0 )
                sz.Append( '0' );
            foreach( var c in sb.ToString().Reverse() )
                sz.Append( c );
            return sz.ToString();
        }
    }
}
