/*
 * Immutable pair of a selected CFC object and the caret kind that says how it was hit. As a struct
 * it compares by both fields, which PouCfcCaret relies on for Contains and Remove.
 */
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.CFCs;

namespace Draverio.Core.CodeSys.CFCs
{
    public struct PouCfcCaretItem
    {
        #region cfc_caret_item
        #region datum

        private Enum_PouCfcCaret e;
        private PouCfcObject obj;

        #endregion

        public PouCfcCaretItem(Enum_PouCfcCaret _e, PouCfcObject _obj)
        {
            // set.
            e = _e;
            obj = _obj;
        }

        public Enum_PouCfcCaret E { get { return e; } }
        public PouCfcObject Obj { get { return obj; } }
        #endregion
    }
}
