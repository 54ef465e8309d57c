/*
 * Holds a free-text comment on a CFC sheet, starting as "???"; setting Text raises a property
 * change. It has no arguments and adds nothing to what the base class saves or loads.
 */
using Draverio.Common.Files;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.CFCs;

namespace Draverio.Core.CodeSys.CFCs
{
    public class PouCfcComment : PouCfcObject, IPouCfcComment
    {
        #region cfc_comment
        #region datum

        private string text;

        #endregion

        public PouCfcComment(PouCfc _cfc) : base(_cfc, Enum_PouCfcObject.Comment)
        {
            // alloc.
            text = "???";
        }

        public string Text
        {
            get { return text; }
            set { _SetText(value); }
        }

        protected void _SetText(string value)
        {
            // set.
            text = value;
            // event.
            IvProp("Text");
        }
        #endregion
    }
}
