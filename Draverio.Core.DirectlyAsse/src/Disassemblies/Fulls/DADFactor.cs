/*
 * Holds an immutable triple of a factor kind, an operand index and an integer factor, set once by
 * the constructor and read through getter-only properties.
 */
namespace Draverio.Core.DirectlyAsse.Disassemblies.Fulls
{
    using System;

    /// <summary>
    /// 复杂公式.
    /// </summary>
    public class DADFactor
    {
        private Enum_DADFactor e;
        private Int32 operandindex;
        private Int32 factor;

        /// <summary>
        /// Stores its arguments as given, with no range check on the index or factor.
        /// </summary>
        public DADFactor(Enum_DADFactor _e, Int32 _operandindex, Int32 _factor)
        {
            this.e = _e;
            this.operandindex = _operandindex;
            this.factor = _factor;
        }

        public Enum_DADFactor E
        {
            get
            {
                return e;
            }
        }

        public Int32 OperandIndex
        {
            get
            {
                return operandindex;
            }
        }

        public Int32 Factor
        {
            get
            {
                return factor;
            }
        }
    }
}
