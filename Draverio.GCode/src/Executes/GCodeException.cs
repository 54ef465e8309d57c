/*
 * An exception that carries a GCodeErrorCode and builds its Message from that code alone, so
 * callers can read ErrorCode instead of parsing the text.
 */
using System;

namespace Draverio.GCode.Executes
{
    public class GCodeException : Exception
    {
        private GCodeErrorCode _errorCode;

        public GCodeException(GCodeErrorCode errorCode)
        {
            this._errorCode = errorCode;
        }

        public override string Message
        {
            get { return String.Format("GCode Exception : {0}", this._errorCode); }
        }

        public GCodeErrorCode ErrorCode
        {
            get
            {
                return this._errorCode;
            }
        }
    }
}
