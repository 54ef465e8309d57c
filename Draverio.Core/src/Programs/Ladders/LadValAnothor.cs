/*
 * Pairs a variable type with a list of operations, where each operation couples an integer
 * operator code with an operand type. The list starts empty and is exposed directly through Opers,
 * so callers add to and edit it in place. Each LadValAnothorOperation is a struct whose two values
 * are set once in its constructor and only read afterwards.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using System.Collections.Generic;
using Draverio.Core.Programs.Ladders.LadExs;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Mains.Monitor;

namespace Draverio.Core.Programs.Ladders
{
    /// <summary>对应变量的链接结构。</summary>
    public class LadValAnothor
    {
        /// <summary>变量类型。</summary>
        private ILadValType valtype;

        /// <summary>并附加的操作列表。</summary>
        private List<LadValAnothorOperation> opers;

        /// <summary>构造器。</summary>
        public LadValAnothor(ILadValType _valtype)
        {
            valtype = _valtype;
            // The list is created here so Opers never returns null for a newly built object.
            opers = new List<LadValAnothorOperation>();
        }

        /// <summary>使用的类型。</summary>
        public ILadValType ValType
        {
            get { return valtype; }
        }

        /// <summary>运算列表。</summary>
        public IList<LadValAnothorOperation> Opers
        {
            get { return opers; }
        }
    }

    /// <summary>变量链接结构中的操作单元。</summary>
    public struct LadValAnothorOperation
    {
        /// <summary>操作符。</summary>
        private int valid;

        /// <summary>操作数。</summary>
        private ILadValType valtype;

        /// <summary>构建对象。</summary>
        public LadValAnothorOperation(int _valid,
            ILadValType _valtype)
        {
            // There are no setters, so to change an operation a caller builds a new value and
            // replaces the old one in Opers.
            valid = _valid;
            valtype = _valtype;
        }

        /// <summary>操作符。</summary>
        public int ValID
        {   
            get { return valid; }
        }

        /// <summary>操作数。</summary>
        public ILadValType ValType
        {
            get { return valtype; }
        }
    }
}
