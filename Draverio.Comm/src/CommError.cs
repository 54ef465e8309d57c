/*
 * Wraps an Enum_CommError code as an ICommError; the code is fixed when the object is built and is
 * read through E, while Name and Message always return an empty string.
 */
using Draverio.Common.Comm;

namespace Draverio.Comm
{
    public class CommError : ICommError
    {
        Enum_CommError e;

        public CommError(Enum_CommError _e)
        {
            this.e = _e;
        }

        public Enum_CommError E
        {
            get
            {
                return this.e;
            }
        }

        public string Name
        {
            get
            {
                return string.Empty;
            }
        }

        public string Message
        {
            get
            {
                return string.Empty;
            }
        }
    }
}
