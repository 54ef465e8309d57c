/*
 * Converts strings to bytes and back with one Encoding fixed at construction. The parameterless
 * constructor uses Encoding.Default.
 */
using System.Text;
using Draverio.UDVs.Interfaces;

namespace Draverio.Common.Converters.Objects
{
    public class QConverter_S_B : QConverter_S, IQConverter<string, byte[]>
    {
        private Encoding encoding;

        public QConverter_S_B() : this( Encoding.Default ) { }

        public QConverter_S_B( Encoding _encoding )
        {
            encoding = _encoding;
        }

        public Encoding Encoding { get { return encoding; } }

        public byte[] ToTarget( string s )
        {
            // A null argument to either method throws ArgumentNullException from the Encoding
            // rather than returning an empty result.
            return encoding.GetBytes( s );
        }

        public string ToSource( byte[] b )
        {
            return encoding.GetString( b );
        }
    }
}
