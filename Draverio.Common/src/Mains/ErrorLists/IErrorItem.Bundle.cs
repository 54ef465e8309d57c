/*
 * Declares error-list entries and their factories. An IErrorItem holds settable references to
 * ladder nets, units and values, STL and FBD units, function blocks, G-code objects and Modbus
 * items, along with a message and line and column numbers. IErrorItemCreator builds an IErrorItem
 * from each kind of source, including relink failures, SFC errors and logic errors.
 * IWarningItemCreator covers fewer sources and returns IWarningItem.
 */
using System;
using System.ComponentModel;

using Draverio.Common.Files;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.Libraries;

namespace Draverio.Common.Mains.ErrorLists
{
    public interface IErrorItem :
        IDisposable,
        INotifyPropertyChanged
    {
        ILad Lad { get; set; }

        ILadNet Net { get; set; }
        ILadUnit LadUnit { get; set; }
        Programs.STLs.IStlUnit StlUnit { get; set; }
        Programs.FBDs.IFbdUnit FbdUnit { get; set; }
        ILadVal LadVal { get; set; }
        Programs.FBDs.IFbdVal FbdVal { get; set; }
        Programs.FuncBlocks.IFuncBlock Fbk { get; set; }
        MotionControls.GCode.IGProgram GProgram { get; set; }
        MotionControls.GCode.IGObject GObject { get; set; }

        /// <summary>
        /// Line and Column are plain ints; the function-block overloads of both creators take a
        /// matching _line and _column pair.
        /// </summary>
        int Line { get; set; }
        int Column { get; set; }

        Programs.Modbuses.IModbusItem Modbus { get; set; }
        Programs.Modbuses.ISDOModbusItem SDO_Modbus { get; set; }

        string Message { get; set; }
        /// <summary>
        /// IsWarning has no setter here, so whether an item counts as a warning is decided inside
        /// the implementing type.
        /// </summary>
        bool IsWarning { get; }
    }
    public interface IErrorItemCreator
    {
        /// <summary>
        /// Each overload takes one source, and C# picks the overload by the argument's static type.
        /// A reference typed only as object matches none of them.
        /// </summary>
        IErrorItem Create( ILadNet     _net );
        IErrorItem Create( ILadUnit    _unit );
        IErrorItem Create( Programs.STLs.IStlUnit _unit );
        IErrorItem Create( Programs.FBDs.IFbdUnit _unit );
        IErrorItem Create( ILadVal     _val );
        IErrorItem Create( Programs.FBDs.IFbdVal _val );
        IErrorItem Create( Programs.FuncBlocks.IFuncBlock _funcblock, int _line, int _column );

        /// <summary>
        /// A relink failure can be reported on its own or tied to a function block and a line and
        /// column position.
        /// </summary>
        IErrorItem Create( Compile.ISysFuncRelinkFailed _relinkfailed );
        IErrorItem Create( Compile.ISysFuncRelinkFailed _relinkfailed,
                           Programs.FuncBlocks.IFuncBlock         _funcblock,
                           int _line, int _column );

        IErrorItem Create( Programs.Modbuses.IModbusItem _item );
        IErrorItem Create( Programs.Modbuses.ISDOModbusItem _item );

        IErrorItem Create( Programs.SFCs.Analyses.ISfcError _error );

        IErrorItem Create( Programs.Converts.Logics.ILogicError _error );
        /// <summary>
        /// A logic error can likewise be reported alone or together with its ILadNet.
        /// </summary>
        IErrorItem Create( Programs.Converts.Logics.ILogicError _error,
                           ILadNet                              _net );

        IErrorItem Create( MotionControls.GCode.IGProgram _gprogram,
                           MotionControls.GCode.IGObject  _gobject );

    }
    /// <summary>
    /// Unlike IErrorItemCreator, this has no overloads for relink failures, ISDOModbusItem, SFC
    /// errors, logic errors or G-code sources, and it returns IWarningItem.
    /// </summary>
    public interface IWarningItemCreator
    {
        IWarningItem Create( ILadNet _net );
        IWarningItem Create( ILadUnit _unit );
        IWarningItem Create( Programs.STLs.IStlUnit _unit );
        IWarningItem Create( Programs.FBDs.IFbdUnit _unit );
        IWarningItem Create( ILadVal _val );
        IWarningItem Create( Programs.FBDs.IFbdVal _val );
        IWarningItem Create( Programs.FuncBlocks.IFuncBlock _funcblock, int _line, int _column );

        IWarningItem Create( Programs.Modbuses.IModbusItem _item );
       
    }
}
