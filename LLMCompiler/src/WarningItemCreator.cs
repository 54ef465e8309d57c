/*
 * Builds WarningItem instances behind the IWarningItemCreator interface, with one overload for
 * each source kind; VirtualMainWindow.GetWarningItemCreator hands out a new instance of this
 * class.
 */
using Draverio.Common.Mains.ErrorLists;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.STLs;

namespace LLMCompiler
{
    /// <summary>
    /// Holds no state; each call makes a new item from its argument, and calling twice with the
    /// same source gives two separate items.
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
        /// The position arguments go through unchanged to the matching WarningItem constructor.
        /// </summary>
        public IWarningItem Create(IFuncBlock _funcblock, int _line, int _column) { return new WarningItem(_funcblock, _line, _column); }
        public IWarningItem Create(IModbusItem _item) { return new WarningItem(_item); }
    }
}
