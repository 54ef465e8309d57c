/*
 * Holds a value-box error code and turns it into text looked up in App.LS under
 * "Error.ValueBoxError." plus the code's name. It returns an empty string when no text is found
 * for that key.
 */
namespace Draverio.Common.UI.ValueBoxs
{
    public class MValueBoxError
    {
        private Enum_MValueBoxError e;

        public MValueBoxError(Enum_MValueBoxError _e)
        {
            this.e = _e;
        }

        public Enum_MValueBoxError E
        {
            get
            {
                return this.e;
            }
        }

        public override string ToString()
        {
            Langs.LangText lt = App.LS[string.Format("Error.ValueBoxError.{0}", e)];
            if(lt != null)
            {
                return lt.ToString();
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
