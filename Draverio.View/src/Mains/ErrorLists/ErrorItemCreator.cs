/*
 * Implements the IErrorItemCreator factory by passing each overload straight to the matching
 * ErrorItem constructor. Code that holds only the interface can therefore create error entries
 * typed as IErrorItem. Every parent lookup, message and location rule lives in ErrorItem.
 */
using Draverio.Common.Compile;
using Draverio.Common.Mains.ErrorLists;
using Draverio.Common.MotionControls.GCode;
using Draverio.Common.Programs.Converts.Logics;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.SFCs.Analyses;
using Draverio.Common.Programs.STLs;

namespace Draverio.View.Mains.ErrorLists
{
    /// <summary>
    /// Stateless, so one instance can serve any number of callers.
    /// </summary>
    public class ErrorItemCreator : IErrorItemCreator
    {
        public IErrorItem Create(IStlUnit _unit)
        {
            return new ErrorItem(_unit);
        }

        public IErrorItem Create(IFbdUnit _unit)
        {
            return new ErrorItem(_unit);
        }

        public IErrorItem Create(ILadUnit _unit)
        {
            return new ErrorItem(_unit);
        }

        public IErrorItem Create(IFbdVal _val)
        {
            return new ErrorItem(_val);
        }

        public IErrorItem Create(ILadVal _val)
        {
            return new ErrorItem(_val);
        }

        public IErrorItem Create(ILadNet _net)
        {
            return new ErrorItem(_net);
        }

        /// <summary>
        /// Line and column are stored as given. Because no G-code object is set, the Line and
        /// Column getters return them.
        /// </summary>
        public IErrorItem Create(IFuncBlock _funcblock, int _line, int _column)
        {
            return new ErrorItem(_funcblock, _line, _column);
        }

        public IErrorItem Create(ISysFuncRelinkFailed _relinkfailed)
        {
            return new ErrorItem(_relinkfailed);
        }

        /// <summary>
        /// Combines the function block position with the relink message.
        /// </summary>
        public IErrorItem Create(ISysFuncRelinkFailed _relinkfailed, IFuncBlock _funcblock, int _line, int _column)
        {
            return new ErrorItem(_relinkfailed, _funcblock, _line, _column);
        }

        public IErrorItem Create(IModbusItem _item)
        {
            return new ErrorItem(_item);
        }

        public IErrorItem Create(ISDOModbusItem _item)
        {
            return new ErrorItem(_item);
        }

        public IErrorItem Create(ISfcError _error)
        {
            return new ErrorItem(_error);
        }

        /// <summary>
        /// A null error yields an empty item rather than an exception.
        /// </summary>
        public IErrorItem Create(ILogicError _error)
        {
            return new ErrorItem(_error);
        }

        /// <summary>
        /// The net passed here overrides any net derived from the error's units.
        /// </summary>
        public IErrorItem Create(ILogicError _error, ILadNet _net)
        {
            return new ErrorItem(_error, _net);
        }

        /// <summary>
        /// Messages exist only for syntax and grammar errors; position comes from the G-code
        /// object.
        /// </summary>
        public IErrorItem Create(IGProgram _gprogram, IGObject _gobject)
        {
            return new ErrorItem(_gprogram, _gobject);
        }
    }
}
