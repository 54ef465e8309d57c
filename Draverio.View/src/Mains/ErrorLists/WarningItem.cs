/*
 * Creates warning entries for the error list. The factory implements IWarningItemCreator with one
 * Create overload per program element kind, and each overload hands its argument to the matching
 * WarningItem constructor. WarningItem reuses every ErrorItem constructor unchanged and only
 * overrides IsWarning, so a warning travels through the same error-list handling as an error but
 * is flagged as a warning.
 */
using Draverio.Common;
using Draverio.Common.Mains.ErrorLists;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.STLs;

namespace Draverio.View.Mains.ErrorLists
{
    /// <summary>
    /// The overload is picked at compile time from the argument's static type, which decides which
    /// base constructor records the element.
    /// </summary>
    public class WarningItemCreator : IWarningItemCreator
    {
        public IWarningItem Create(IStlUnit _unit) { return new WarningItem(_unit); }
        public IWarningItem Create(IFbdUnit _unit) { return new WarningItem(_unit); }
        public IWarningItem Create(ILadUnit _unit) { return new WarningItem(_unit); }
        public IWarningItem Create(IFbdVal _val) { return new WarningItem(_val); }
        public IWarningItem Create(ILadVal _val) { return new WarningItem(_val); }
        public IWarningItem Create(ILadNet _net) { return new WarningItem(_net); }
        /// <summary>
        /// Line and column are passed through unchanged to the function-block constructor.
        /// </summary>
        public IWarningItem Create(IFuncBlock _funcblock, int _line, int _column) { return new WarningItem(_funcblock, _line, _column); }
        public IWarningItem Create(IModbusItem _item) { return new WarningItem(_item); }
    }

    public class WarningItem : ErrorItem, IWarningItem
    {
        public WarningItem(ILadNet _net)
            : base(_net)
        {
        }

        public WarningItem(ILadUnit _ladunit)
            : base(_ladunit)
        {
        }

        public WarningItem(IStlUnit _stlunit)
            : base(_stlunit)
        {
        }

        public WarningItem(IFbdUnit _fbdunit)
            : base(_fbdunit)
        {
        }

        public WarningItem(ILadVal _ladval) : base(_ladval)
        {
        }

        public WarningItem(IFbdVal _fbdval) : base(_fbdval)
        {
        }

        public WarningItem(IFuncBlock _fbk, int _line, int _column) : base(_fbk, _line, _column)
        {
        }

        public WarningItem(IModbusItem _modbus) : base(_modbus)
        {
        }

        /// <summary>
        /// Fixed at true for every instance of this type.
        /// </summary>
        public override bool IsWarning
        {
            get { return true; }
        }
    }
}
