/*
 * The receiver of find hits, holding a range and format, a hit count and three update flags, with
 * Report calls for units, text spans in function blocks, ISt, STB or any object, register hits
 * with an address offset, Modbus items, unit-type text and G-code programs.
 */
using System;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.STs;

namespace Draverio.Common.Mains.Finds
  {
  public interface IFindTask
    {
    IFindRange Range { get; }
    IFindFormat Format { get; }

    int ResultCount { get; }
    bool IsUpdateFind { get; }
    bool IsUpdateReplace { get; }
    bool IsUpdateProTree { get; }

    void Report(ILadUnit unit);
    void Report(Programs.STLs.IStlUnit unit);
    void Report(IFbdUnit unit);
    void Report(IFuncBlock fbk, int start, int count);
    void Report(ISt st, int start, int count);
    void Report(ISTB stb, int start, int count);
    /// <summary>
    /// Overloads are chosen at compile time, so an IFuncBlock held in an object-typed variable
    /// comes here rather than to the IFuncBlock form.
    /// </summary>
    void Report(object obj, int start, int count);
    void ReportRegister(IFuncBlock fbk, int start, int text_count, int addr_offset);
    void ReportRegister(ISt st, int start, int text_count, int addr_offset);
    void ReportRegister(ISTB stb, int start, int text_count, int addr_offset);
    void ReportRegister(object obj, int start, int text_count, int addr_offset);
    void Report(IModbusItem mbsitem);
    void Report(ISDOModbusItem mbsitem);
    void Report(ILadUnitType unittype, int start, int count, bool isdescription);
    void Report(MotionControls.GCode.IGProgram gprog, int start, int count);
    }
  }
