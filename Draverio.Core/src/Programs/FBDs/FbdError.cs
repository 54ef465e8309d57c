/*
 * Holds one FBD error kind and its display text, looked up in the localized strings under
 * "Error.FbdError." followed by the enum member name; ToString returns Text, which can be
 * overwritten.
 */
using static Draverio.Common.App;
using Draverio.Common.Programs.FBDs;

namespace Draverio.Core.Programs.FBDs
{
    public class FbdError : IFbdError
    {
        private Enum_IFbdError e;
        private string text;
        public FbdError(Enum_IFbdError _e)
        {
            this.e = _e;
            // Text is null when the lookup returns null.
            text = LS[$"Error.FbdError.{e}"]?.ToString();
        }
        public override string ToString()
        {
            return Text;
        }


        public Enum_IFbdError E
        {
            get { return e; }
        }
        public string Text
        {
            get { return text; }
            set { this.text = value; }
        }
    }
}
