/*
 * A PouCmdNewBlock that, after the base constructor runs, assigns the given caret to the inherited
 * caret field once more.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys;

namespace Draverio.Core.CodeSys.Cmds
{
    public class PouCmdNewBlockEN : PouCmdNewBlock
    {
        public PouCmdNewBlockEN(Pou _parent, PouCaret _caret) :
            base(_parent, _caret)
        {
            caret = _caret;
        }
    }
}
