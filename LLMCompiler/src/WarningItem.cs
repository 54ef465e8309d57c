/*
 * Marks error-list entries as warnings: WarningItem reuses ErrorItem's constructor for each source
 * kind and changes only IsWarning to true.
 */
using Draverio.Common.Mains.ErrorLists;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.STLs;
using Draverio.View.Mains.ErrorLists;

namespace LLMCompiler
{
    /// <summary>
    /// Each constructor passes its source straight to the ErrorItem constructor of the same shape.
    /// </summary>
    public class WarningItem : ErrorItem, IWarningItem
    {
        /// <summary>
        /// This override is the only thing that sets a warning apart from an ErrorItem built from
        /// the same source.
        /// </summary>
        public override bool IsWarning { get { return true; } }

        public WarningItem(ILadNet _net) : base(_net) { }
        public WarningItem(ILadUnit _ladunit) : base(_ladunit) { }
        public WarningItem(IStlUnit _stlunit) : base(_stlunit) { }
        public WarningItem(IFbdUnit _fbdunit) : base(_fbdunit) { }
        public WarningItem(ILadVal _ladval) : base(_ladval) { }
        public WarningItem(IFbdVal _fbdval) : base(_fbdval) { }
        /// <summary>
        /// The line and column are passed on unchanged, to point into the function block.
        /// </summary>
        public WarningItem(IFuncBlock _fbk, int _line, int _column) : base(_fbk, _line, _column) { }
        public WarningItem(IModbusItem _modbus) : base (_modbus) { }
    }
}
