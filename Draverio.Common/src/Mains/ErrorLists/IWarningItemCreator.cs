/*
 * A warning factory whose eight Create overloads have the same parameter lists as eight of
 * IErrorItemCreator's, but return IWarningItem.
 */
using Draverio.Common.MotionControls.GCode;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.SFCs.Analyses;
using Draverio.Common.Programs.STLs;

namespace Draverio.Common.Mains.ErrorLists
  {
  public interface IWarningItemCreator
    {
    IWarningItem Create(ILadNet _net);
    IWarningItem Create(ILadUnit _unit);
    IWarningItem Create(IStlUnit _unit);
    IWarningItem Create(IFbdUnit _unit);
    IWarningItem Create(ILadVal _val);
    IWarningItem Create(IFbdVal _val);
    IWarningItem Create(IFuncBlock _funcblock, int _line, int _column);
    IWarningItem Create(IModbusItem _item);
    }
  }
