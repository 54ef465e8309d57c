/*
 * A factory with one Create overload for each source of an error: ladder networks, units and
 * values, STL and FBD units, function-block text positions, relink failures, Modbus items, SFC and
 * logic errors, and G-code objects.
 */
using Draverio.Common.Compile;
using Draverio.Common.Programs.Converts.Logics;
using Draverio.Common.MotionControls.GCode;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.SFCs.Analyses;
using Draverio.Common.Programs.STLs;

namespace Draverio.Common.Mains.ErrorLists
  {
  public interface IErrorItemCreator
    {
    /// <summary>
    /// Many overloads take one reference parameter, so a bare null argument is ambiguous at compile
    /// time and needs a cast to choose an overload.
    /// </summary>
    IErrorItem Create(ILadNet _net);
    IErrorItem Create(ILadUnit _unit);
    IErrorItem Create(IStlUnit _unit);
    IErrorItem Create(IFbdUnit _unit);
    IErrorItem Create(ILadVal _val);
    IErrorItem Create(IFbdVal _val);

    IErrorItem Create(IFuncBlock _funcblock, int _line, int _column);

    IErrorItem Create(ISysFuncRelinkFailed _relinkfailed);
    IErrorItem Create(ISysFuncRelinkFailed _relinkfailed, IFuncBlock _funcblock, int _line, int _column);

    IErrorItem Create(IModbusItem _item);
    IErrorItem Create(ISDOModbusItem _item);

    IErrorItem Create(ISfcError _error);
    IErrorItem Create(ILogicError _error);
    IErrorItem Create(ILogicError _error, ILadNet _net);

    IErrorItem Create(IGProgram _gprogram, IGObject _gobject);
    }
  }
