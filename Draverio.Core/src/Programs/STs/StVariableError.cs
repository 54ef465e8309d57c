/*
 * Wraps an existing error to add a variable name and data type, forwarding every other member to
 * the wrapped error. Setters on Place, Message, Index and Length write through to it, so those
 * changes are also visible via Origin. The wrapped error must not be null, since each forwarded
 * member dereferences it.
 */
using Draverio.Common;
using Draverio.Common.Programs.STs;
using System;

namespace Draverio.Core.Programs.STs
{
    public class StVariableError : IStVariableError, IStError
    {
        private IStError origin;
        private string varname;
        private IStDataType datatype;

        public StVariableError(IStError _origin)
        {
            origin = _origin;
        }
        public IStError Origin { get { return origin; } }
        public string VariableName { get { return varname; } set { varname = value; } }
        public IStDataType DataType { get { return datatype; } set { datatype = value; } }

        public IStCore Parent { get { return origin.Parent; } }
        public Enum_StError E { get { return origin.E; } }
        public Enum_StErrorPlace Place { get { return origin.Place; } set { origin.Place = value; } }
        public string Message { get { return origin.Message; } set { origin.Message = value; } }
        public int Index { get { return origin.Index; } set { origin.Index = value; } }
        public int Length { get { return origin.Length; } set { origin.Length = value; } }
    }
}
