/*
 * Converts between hex text and bytes, using two flags fixed at construction: withspace selects
 * space-separated tokens, and with0x adds or accepts a "0x" prefix. ToSource writes uppercase
 * two-digit hex and puts "0x" once, before the first byte. Its output therefore parses back
 * through ToTarget with the same flags.
 */
using System;
using Draverio.UDVs.Interfaces;
using System.Text;
using System.Collections.Generic;
using Draverio.Extensions.Interfaces;

namespace Draverio.Common.Converters.Objects
{
    public class QConverter_SHex_Bytes : QConverter_S, IQConverter<string, byte[]>
    {
        private bool with0x;
        private bool withspace;

        public QConverter_SHex_Bytes( bool _with0x, bool _withspace )
        {
            with0x = _with0x;
            withspace = _withspace;
        }

        public byte[] ToTarget( string s )
        {
            List<byte> bs = new List<byte>();
            if( withspace )
            {
                // With spaces enabled, each token must be valid hex; a bad token throws a
                // FormatException. With the 0x flag set, a leading "0x" on a token is skipped.
                foreach( string x in s.Split( new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries ) )
                {
                    string t = with0x && x.StartsWith( "0x", StringComparison.Ordinal ) ? x.Substring( 2 ) : x;
                    bs.Add( byte.Parse( t, System.Globalization.NumberStyles.HexNumber ) );
                }
            }
            else
            {
                // Without spaces, the text is read in pairs, and a lone last character forms its
                // own byte, so "ABC" gives AB and 0C. Pairs that are not hex are skipped silently,
                // which is how a leading "0x" pair drops out.
                for( int i = 0; i < s.Length; i += 2 )
                {
                    string ts;
                    if( i + 1 < s.Length )
                        ts = new string( new char[] { s[ i ], s[ i + 1 ] } );
                    else
                        ts = s[ i ].ToString();
                    byte trans;
                    if( byte.TryParse( ts, System.Globalization.NumberStyles.HexNumber, null, out trans ) )
                        bs.Add( trans );
                }
            }
            return bs.ToArray();
        }

        public string ToSource( byte[] data )
        {
            // Null or empty input yields an empty string, not a bare "0x".
            if( data == null || data.Length <= 0 )
                return string.Empty;
            StringBuilder sb = new StringBuilder();
            if( with0x )
                sb.Append( "0x" );
            foreach( var c in data )
            {
                sb.Append( string.Format( "{0:X2}", c ) );
                if( withspace )
                    sb.Append( " " );
            }
            // TrimEnd removes the space written after the last byte.
            return sb.ToString().TrimEnd();
        }
    }
}
