/*
 * An error-list entry that can point at many kinds of program element, a line and column, or a
 * Modbus item, with a message and a warning flag that is read-only through this interface.
 */
using System;
using System.ComponentModel;
using Draverio.Common.MotionControls.GCode;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.STLs;

namespace Draverio.Common.Mains.ErrorLists
  {
  public interface IErrorItem : IDisposable, INotifyPropertyChanged
    {
    ILad Lad { get; set; }
    ILadNet Net { get; set; }
    ILadUnit LadUnit { get; set; }
    IStlUnit StlUnit { get; set; }
    IFbdUnit FbdUnit { get; set; }
    ILadVal LadVal { get; set; }
    IFbdVal FbdVal { get; set; }
    IFuncBlock Fbk { get; set; }
    IGProgram GProgram { get; set; }
    IGObject GObject { get; set; }
    int Line { get; set; }
    int Column { get; set; }
    IModbusItem Modbus { get; set; }
    ISDOModbusItem SDO_Modbus { get; set; }

    string Message { get; set; }
    bool IsWarning { get; }
    }
  }
