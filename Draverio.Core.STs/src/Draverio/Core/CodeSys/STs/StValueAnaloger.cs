/*
 * Evaluates expression operators on boxed int, long, float or double values and pairs each result
 * with a new StType whose data type is named after the operands' promotion, such as DINT, UDINT,
 * LREAL or BOOL. AnalogConvert casts a value to the kind and width of a target type.
 * AnalogOperatorLeft applies unary minus and ~. AnalogOperatorMiddle is driven by an operand
 * index: index 0 yields the first operand, and for ?: and selection the index decides which
 * operand is picked and when stop is raised. Every path reads operands through the To* helpers,
 * which accept only those four boxes and read anything else as zero.
 */
using Draverio.Common.Programs.STs;
using Draverio.Core.STs.Expressions;
using Draverio.Core.STs.Variables;

namespace Draverio.Core.CodeSys.STs
{
    /// <summary>
    /// 计算代码
    /// </summary>
    public class StValueAnaloger : IStValueAnaloger
    {
        /// <summary>
        /// 管理器
        /// </summary>
        IStCore core;
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_core">管理器</param>
        public StValueAnaloger(IStCore _core)
        {
            // No null check is made here; the stored core is exposed through Core and passed to
            // every StDataType that the operator paths create.
            core = _core;
        }
        /// <summary>
        /// 管理器
        /// </summary>
        public IStCore Core => core;
        /// <summary>
        /// 类型转换
        /// </summary>
        /// <param name="valuetype">左边类型</param>
        /// <param name="value">左边值</param>
        /// <param name="convertto">希望的输出类型</param>
        /// <returns>返回转换后的值</returns>
        public object AnalogConvert(IStType valuetype, object value, IStType convertto)
        {
            // A null target gives null instead of a converted value.
            if (convertto == null)
                return null;
            // Only the target's IsReal and MemoryOccupied choose the result: a real over 4 bytes
            // becomes double, other reals float, integers over 4 bytes long, and all remaining
            // types int. Example: an 8-byte non-real target turns a boxed int 7 into long 7, while
            // a boxed double 2.9 comes back as long 0, since ToLong reads only int and long.
            if (convertto.DataType.IsReal())
            {
                if (convertto.DataType.MemoryOccupied > 4)
                    return ToDouble(value);
                return ToFloat(value);
            }
            else
            {
                if (convertto.DataType.MemoryOccupied > 4)
                    return ToLong(value);
                return ToInt(value);
            }
        }
        /// <summary>
        /// 计算单目运算符
        /// </summary>
        /// <param name="oper">运算符</param>
        /// <param name="righttype">右边类型</param>
        /// <param name="rightvalue">右边值</param>
        /// <param name="outputtype">输出类型</param>
        /// <returns>返回计算后的值</returns>
        public object AnalogOperatorLeft(IStOper oper, IStType righttype, object rightvalue, out IStType outputtype)
        {
            // outputtype starts as null so that every early return, including the unknown-operator
            // path at the end, leaves it null.
            outputtype = null;
            // A missing operator, type or value ends the evaluation with null.
            if (oper == null)
                return null;
            if (righttype == null)
                return null;
            if (rightvalue == null)
                return null;
            // - (左)
            if (oper.E == Enum_StOper.OP_NEGATIVE)
            {
                // Negation keeps the operand's own type, so a DINT stays DINT and an LREAL stays
                // LREAL; the arithmetic width is picked from IsReal and MemoryOccupied in the same
                // way as in AnalogConvert.
                outputtype = righttype;
                if (righttype.DataType.IsReal())
                {
                    if (righttype.DataType.MemoryOccupied > 4)
                        return -ToDouble(rightvalue);
                    return -ToFloat(rightvalue);
                }
                else
                {
                    if (righttype.DataType.MemoryOccupied > 4)
                        return -ToLong(rightvalue);
                    // A 4-byte or smaller integer is read by ToInt, so a boxed long is cut to 32
                    // bits before it is negated; a boxed int 5 gives int -5.
                    return -ToInt(rightvalue);
                }
            }
            // ~
            if (oper.E == Enum_StOper.Tilda)
            {
                // Complement also keeps the operand's type and uses only the integer readers,
                // picked by size alone; ~5 gives int -6 and ~0L gives long -1.
                outputtype = righttype;
                if (righttype.DataType.MemoryOccupied > 4)
                    return ~ToLong(rightvalue);
                return ~ToInt(rightvalue);
            }
            // 未知运算符
            return null;
        }
        /// <summary>
        /// 计算双目运算符
        /// </summary>
        /// <param name="oper">运算符</param>
        /// <param name="index">序号</param>
        /// <param name="lefttype">左边类型</param>
        /// <param name="leftvalue">左边值</param>
        /// <param name="righttype">右边类型</param>
        /// <param name="rightvalue">右边值</param>
        /// <param name="outputtype">输出类型</param>
        /// <param name="stop">结束运算</param>
        /// <returns>返回计算后的值</returns>
        public object AnalogOperatorMiddle(IStOper oper, int index, IStType lefttype, object leftvalue, IStType righttype, object rightvalue, out IStType outputtype, out bool stop)
        {
            // Both out values start as null and false, so every early return reports no type and
            // does not ask the caller to stop.
            outputtype = null;
            stop = false;
            // Operator and right side are checked before the index is examined; the left side is
            // checked only after the ?: and selection branches, which can hand lefttype and
            // leftvalue back unchanged even when they are null.
            if (oper == null)
                return null;
            if (righttype == null)
                return null;
            if (rightvalue == null)
                return null;
            // Index 0 carries no operation: the right operand is returned with its own type, so it
            // can be passed back as the left side at index 1.
            if (index == 0)
            {
                outputtype = righttype;
                return rightvalue;
            }
            else if (index == 1 && oper.E == Enum_StOper.OP_QUESTION)
            {   // 条件成立
                // At index 1 leftvalue holds the condition; a nonzero condition picks this operand
                // (the true branch) and sets stop, otherwise the condition itself is returned so
                // that index 2 can test it again. Example: condition 1 with operands 10 and 20
                // returns 10 at index 1 with stop set.
                if (ToInt(leftvalue) != 0)
                {
                    stop = true;
                    outputtype = righttype;
                    return rightvalue;
                }
                else
                {
                    outputtype = lefttype;
                    return leftvalue;
                }
            }
            else if (index == 2 && oper.E == Enum_StOper.OP_QUESTION)
            {   // 条件不成立
                // When the value returned at index 1 is passed in again, a zero condition picks
                // this operand (the false branch) and sets stop. Example: condition 0 with
                // operands 10 and 20 returns 0 without stop at index 1, then 20 with stop at index
                // 2.
                if (ToInt(leftvalue) == 0)
                {
                    stop = true;
                    outputtype = righttype;
                    return rightvalue;
                }
                else
                {
                    outputtype = lefttype;
                    return leftvalue;
                }
            }
            else if (index > 0 && oper.E == Enum_StOper.OP_ANDDEC)
            {   // 选一个
                // The selector in leftvalue is compared with index - 1, so selector k picks the
                // operand at index k + 1 and sets stop. Example: selector 2 is returned unchanged
                // at indexes 1 and 2 and picks the operand at index 3. A selector that matches no
                // index never sets stop, and a long selector is cut to 32 bits by ToInt before the
                // test.
                if (ToInt(leftvalue) == index - 1)
                {
                    stop = true;
                    outputtype = righttype;
                    return rightvalue;
                }
                else
                {
                    // A non-matching selector is returned as is, with its own type, so the same
                    // selector reaches the next index.
                    outputtype = lefttype;
                    return leftvalue;
                }
            }
            else if (lefttype == null)
                return null;
            else if (leftvalue == null)
                return null;
            // The operators below share one promotion rule: any real operand makes the calculation
            // real, any operand over 4 bytes makes it 8 bytes wide, and an unsigned result type
            // needs both operands unsigned. Operators with no case fall through to the null return
            // at the end.
            switch (oper.E)
            {
                // +
                case Enum_StOper.OP_PLUS:
                    {
                        // Example: DINT + LREAL has a real operand of 8 bytes, so the sum is
                        // computed in double and typed LREAL, while INT + REAL stays within 4
                        // bytes and gives a float typed REAL.
                        if (lefttype.DataType.IsReal() || righttype.DataType.IsReal())
                        {   // 只要有浮点数，则用浮点数计算
                            if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
                            {   // 只要有8字节数据，则用8字节浮点数计算
                                // Each result builds a fresh StDataType named through Text and
                                // wraps it in a new StType; no type object is shared between
                                // results.
                                StDataType _restype = new StDataType(core) { Text = "LREAL" };
                                outputtype = new StType(_restype);
                                return ToDouble(leftvalue) + ToDouble(rightvalue);
                            }
                            else
                            {
                                StDataType _restype = new StDataType(core) { Text = "REAL" };
                                outputtype = new StType(_restype);
                                return ToFloat(leftvalue) + ToFloat(rightvalue);
                            }
                        }
                        else
                        {   // 全部整数
                            if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
                            {   // 只要有8字节数据，则用8字节整数计算
                                StDataType _restype = new StDataType(core) { Text = "LINT" };
                                // For + the unsigned case changes only the result type name; the
                                // sum is computed with the signed readers, and in two's complement
                                // the bits match the unsigned sum, so a ULINT stored as -1 plus 1
                                // gives 0.
                                if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
                                    _restype = new StDataType(core) { Text = "ULINT" };
                                outputtype = new StType(_restype);
                                return ToLong(leftvalue) + ToLong(rightvalue);
                            }
                            else
                            {   // 只有4或2字节，则有符号不突变为无符号
                                // Example: UINT + INT gives DINT, and only UINT + UDINT or another
                                // pair of unsigned operands gives UDINT.
                                StDataType _restype = new StDataType(core) { Text = "DINT" };
                                if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
                                    _restype = new StDataType(core) { Text = "UDINT" };
                                outputtype = new StType(_restype);
                                // Unless the build turns on overflow checking, an int sum that
                                // overflows wraps: 2147483647 + 1 gives -2147483648.
                                return ToInt(leftvalue) + ToInt(rightvalue);
                            }
                        }
                    }
                // -
                case Enum_StOper.OP_MINUS:
                    {
                        // Subtraction uses the same promotion and result type names as addition;
                        // only the operator differs.
                        if (lefttype.DataType.IsReal() || righttype.DataType.IsReal())
                        {   // 只要有浮点数，则用浮点数计算
                            if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
                            {   // 只要有8字节数据，则用8字节浮点数计算
                                StDataType _restype = new StDataType(core) { Text = "LREAL" };
                                outputtype = new StType(_restype);
                                return ToDouble(leftvalue) - ToDouble(rightvalue);
                            }
                            else
                            {
                                StDataType _restype = new StDataType(core) { Text = "REAL" };
                                outputtype = new StType(_restype);
                                return ToFloat(leftvalue) - ToFloat(rightvalue);
                            }
                        }
                        else
                        {   // 全部整数
                            if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
                            {   // 只要有8字节数据，则用8字节整数计算
                                StDataType _restype = new StDataType(core) { Text = "LINT" };
                                if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
                                    _restype = new StDataType(core) { Text = "ULINT" };
                                outputtype = new StType(_restype);
                                // An unsigned result below zero wraps in the same bits: ULINT 0 -
                                // 1 gives long -1, which ToULong reads back as
                                // 18446744073709551615.
                                return ToLong(leftvalue) - ToLong(rightvalue);
                            }
                            else
                            {   // 只有4或2字节，则有符号不突变为无符号
                                StDataType _restype = new StDataType(core) { Text = "DINT" };
                                if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
                                    _restype = new StDataType(core) { Text = "UDINT" };
                                outputtype = new StType(_restype);
                                return ToInt(leftvalue) - ToInt(rightvalue);
                            }
                        }
                    }
                // *
                case Enum_StOper.OP_MULTI:
                    {
                        // Unlike + and -, the integer branches here form the product on ToULong or
                        // ToUInt values when both operands are unsigned.
                        if (lefttype.DataType.IsReal() || righttype.DataType.IsReal())
                        {   // 只要有浮点数，则用浮点数计算
                            if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
                            {   // 只要有8字节数据，则用8字节浮点数计算
                                StDataType _restype = new StDataType(core) { Text = "LREAL" };
                                outputtype = new StType(_restype);
                                return ToDouble(leftvalue) * ToDouble(rightvalue);
                            }
                            else
                            {
                                StDataType _restype = new StDataType(core) { Text = "REAL" };
                                outputtype = new StType(_restype);
                                return ToFloat(leftvalue) * ToFloat(rightvalue);
                            }
                        }
                        else
                        {   // 全部整数
                            if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
                            {   // 只要有8字节数据，则用8字节整数计算
                                if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
                                {
                                    StDataType _restype = new StDataType(core) { Text = "ULINT" };
                                    outputtype = new StType(_restype);
                                    // The cast back to long keeps the 64-bit pattern of the ulong
                                    // product, so the boxed value stays a long that ToULong reads
                                    // back unchanged.
                                    return (long)(ToULong(leftvalue) * ToULong(rightvalue));
                                }
                                else
                                {
                                    StDataType _restype = new StDataType(core) { Text = "LINT" };
                                    outputtype = new StType(_restype);
                                    return ToLong(leftvalue) * ToLong(rightvalue);
                                }
                            }
                            else
                            {   // 只有4或2字节，则有符号不突变为无符号
                                if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
                                {
                                    StDataType _restype = new StDataType(core) { Text = "UDINT" };
                                    outputtype = new StType(_restype);
                                    // The cast back to int keeps the result in a box that ToInt
                                    // and ToUInt accept; 65536 * 65536 wraps to 0 in uint and is
                                    // boxed as int 0 unless overflow checking is on.
                                    return (int)(ToUInt(leftvalue) * ToUInt(rightvalue));
                                }
                                else
                                {
                                    StDataType _restype = new StDataType(core) { Text = "DINT" };
                                    outputtype = new StType(_restype);
                                    return ToInt(leftvalue) * ToInt(rightvalue);
                                }
                            }
                        }
                    }
                // /
                case Enum_StOper.OP_DEVIDE:
                    {
                        // A zero float or double divisor yields infinity or NaN, while the integer
                        // branches below throw DivideByZeroException on a zero divisor.
                        if (lefttype.DataType.IsReal() || righttype.DataType.IsReal())
                        {   // 只要有浮点数，则用浮点数计算
                            if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
                            {   // 只要有8字节数据，则用8字节浮点数计算
                                StDataType _restype = new StDataType(core) { Text = "LREAL" };
                                outputtype = new StType(_restype);
                                return ToDouble(leftvalue) / ToDouble(rightvalue);
                            }
                            else
                            {
                                StDataType _restype = new StDataType(core) { Text = "REAL" };
                                outputtype = new StType(_restype);
                                return ToFloat(leftvalue) / ToFloat(rightvalue);
                            }
                        }
                        else
                        {   // 全部整数
                            if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
                            {   // 只要有8字节数据，则用8字节整数计算
                                if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
                                {
                                    StDataType _restype = new StDataType(core) { Text = "ULINT" };
                                    outputtype = new StType(_restype);
                                    // Unsigned division has to run on ulong: a ULINT stored as
                                    // long -2 reads as 18446744073709551614, and halving it gives
                                    // 9223372036854775807, where signed long division would give
                                    // -1.
                                    return (long)(ToULong(leftvalue) / ToULong(rightvalue));
                                }
                                else
                                {
                                    StDataType _restype = new StDataType(core) { Text = "LINT" };
                                    outputtype = new StType(_restype);
                                    return ToLong(leftvalue) / ToLong(rightvalue);
                                }
                            }
                            else
                            {   // 只有4或2字节，则有符号不突变为无符号
                                if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
                                {
                                    StDataType _restype = new StDataType(core) { Text = "UDINT" };
                                    outputtype = new StType(_restype);
                                    // At 4 bytes a UDINT stored as int -2 reads as 4294967294
                                    // through ToUInt, so dividing by 2 gives 2147483647 instead of
                                    // the signed -1.
                                    return (int)(ToUInt(leftvalue) / ToUInt(rightvalue));
                                }
                                else
                                {
                                    StDataType _restype = new StDataType(core) { Text = "DINT" };
                                    outputtype = new StType(_restype);
                                    // Signed integer division truncates toward zero: -7 / 2 gives
                                    // -3.
                                    return ToInt(leftvalue) / ToInt(rightvalue);
                                }
                            }
                        }
                    }
                // %
                case Enum_StOper.OP_MOD:
                    {
                        // Modulo has no real branch, so operands are always read as integers;
                        // width and signedness follow the division rules, and a zero divisor
                        // throws DivideByZeroException.
                        if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
                        {   // 只要有8字节数据，则用8字节整数计算
                            if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
                            {
                                StDataType _restype = new StDataType(core) { Text = "ULINT" };
                                outputtype = new StType(_restype);
                                return (long)(ToULong(leftvalue) % ToULong(rightvalue));
                            }
                            else
                            {
                                StDataType _restype = new StDataType(core) { Text = "LINT" };
                                outputtype = new StType(_restype);
                                return ToLong(leftvalue) % ToLong(rightvalue);
                            }
                        }
                        else
                        {   // 只有4或2字节，则有符号不突变为无符号
                            if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
                            {
                                StDataType _restype = new StDataType(core) { Text = "UDINT" };
                                outputtype = new StType(_restype);
                                // Example: a UDINT stored as -1 reads as 4294967295, and
                                // 4294967295 % 10 gives 5, where the signed -1 % 10 would give -1.
                                return (int)(ToUInt(leftvalue) % ToUInt(rightvalue));
                            }
                            else
                            {
                                StDataType _restype = new StDataType(core) { Text = "DINT" };
                                outputtype = new StType(_restype);
                                // A signed remainder takes the sign of the dividend: -7 % 3 gives
                                // -1 and 7 % -3 gives 1.
                                return ToInt(leftvalue) % ToInt(rightvalue);
                            }
                        }
                    }
                // && and
                case Enum_StOper.OP_BIT_AND:
                // Logical and bitwise AND share one bitwise path, so 0 and 1 operands give 0 or 1,
                // while other nonzero values combine bit by bit: 2 AND 1 gives 0. The result type
                // is an integer type, not BOOL.
                case Enum_StOper.OP_AND:
                    {
                        if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
                        {   // 只要有8字节数据，则用8字节整数计算
                            StDataType _restype = new StDataType(core) { Text = "LINT" };
                            if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
                                _restype = new StDataType(core) { Text = "ULINT" };
                            outputtype = new StType(_restype);
                            return ToLong(leftvalue) & ToLong(rightvalue);
                        }
                        else
                        {   // 只有4或2字节，则有符号不突变为无符号
                            StDataType _restype = new StDataType(core) { Text = "DINT" };
                            if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
                                _restype = new StDataType(core) { Text = "UDINT" };
                            outputtype = new StType(_restype);
                            return ToInt(leftvalue) & ToInt(rightvalue);
                        }
                    }
                // || or
                case Enum_StOper.OP_BIT_OR:
                // OR likewise serves both forms with a bitwise |; 2 OR 1 gives 3, which still
                // counts as true where a value is tested against zero, as the ?: branches do.
                case Enum_StOper.OP_OR:
                    {
                        if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
                        {   // 只要有8字节数据，则用8字节整数计算
                            StDataType _restype = new StDataType(core) { Text = "LINT" };
                            if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
                                _restype = new StDataType(core) { Text = "ULINT" };
                            outputtype = new StType(_restype);
                            return ToLong(leftvalue) | ToLong(rightvalue);
                        }
                        else
                        {   // 只有4或2字节，则有符号不突变为无符号
                            StDataType _restype = new StDataType(core) { Text = "DINT" };
                            if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
                                _restype = new StDataType(core) { Text = "UDINT" };
                            outputtype = new StType(_restype);
                            return ToInt(leftvalue) | ToInt(rightvalue);
                        }
                    }
                // ~~|| ~~or
                case Enum_StOper.OP_BIT_XOR:
                    {
                        // Only the bitwise XOR reaches this case, and with no real branch every
                        // operand goes through ToLong or ToInt; 6 XOR 3 gives 5.
                        if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
                        {   // 只要有8字节数据，则用8字节整数计算
                            StDataType _restype = new StDataType(core) { Text = "LINT" };
                            if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
                                _restype = new StDataType(core) { Text = "ULINT" };
                            outputtype = new StType(_restype);
                            return ToLong(leftvalue) ^ ToLong(rightvalue);
                        }
                        else
                        {   // 只有4或2字节，则有符号不突变为无符号
                            StDataType _restype = new StDataType(core) { Text = "DINT" };
                            if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
                                _restype = new StDataType(core) { Text = "UDINT" };
                            outputtype = new StType(_restype);
                            return ToInt(leftvalue) ^ ToInt(rightvalue);
                        }
                    }
                // ==
                case Enum_StOper.OP_EQUAL:
                    {
                        // Comparisons type their result BOOL but box it as int 1 or 0, which ToInt
                        // can read when the result later serves as a ?: condition or selector.
                        if (lefttype.DataType.IsReal() || righttype.DataType.IsReal())
                        {   // 只要有浮点数，则用浮点数计算
                            if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
                            {   // 只要有8字节数据，则用8字节浮点数计算
                                StDataType _restype = new StDataType(core) { Text = "BOOL" };
                                outputtype = new StType(_restype);
                                // Reals compare exactly, so LREAL 0.1 + 0.2 compared with 0.3
                                // gives 0, and NaN compared with anything, itself included, gives
                                // 0.
                                return ToDouble(leftvalue) == ToDouble(rightvalue) ? 1 : 0;
                            }
                            else
                            {
                                StDataType _restype = new StDataType(core) { Text = "BOOL" };
                                outputtype = new StType(_restype);
                                return ToFloat(leftvalue) == ToFloat(rightvalue) ? 1 : 0;
                            }
                        }
                        else
                        {   // 全部整数
                            // Integer equality ignores signedness: values are sign-extended and
                            // compared bit for bit, so a UDINT stored as -1 equals DINT -1.
                            if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
                            {   // 只要有8字节数据，则用8字节整数计算
                                StDataType _restype = new StDataType(core) { Text = "BOOL" };
                                outputtype = new StType(_restype);
                                return ToLong(leftvalue) == ToLong(rightvalue) ? 1 : 0;
                            }
                            else
                            {   // 只有4或2字节，则有符号不突变为无符号
                                StDataType _restype = new StDataType(core) { Text = "BOOL" };
                                outputtype = new StType(_restype);
                                return ToInt(leftvalue) == ToInt(rightvalue) ? 1 : 0;
                            }
                        }
                    }
                // <>
                case Enum_StOper.OP_NOT_EQUAL:
                    {
                        if (lefttype.DataType.IsReal() || righttype.DataType.IsReal())
                        {   // 只要有浮点数，则用浮点数计算
                            if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
                            {   // 只要有8字节数据，则用8字节浮点数计算
                                StDataType _restype = new StDataType(core) { Text = "BOOL" };
                                outputtype = new StType(_restype);
                                // <> is the inverse of the == test in every branch, so a NaN
                                // operand makes it 1.
                                return ToDouble(leftvalue) == ToDouble(rightvalue) ? 0 : 1;
                            }
                            else
                            {
                                StDataType _restype = new StDataType(core) { Text = "BOOL" };
                                outputtype = new StType(_restype);
                                return ToFloat(leftvalue) == ToFloat(rightvalue) ? 0 : 1;
                            }
                        }
                        else
                        {   // 全部整数
                            if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
                            {   // 只要有8字节数据，则用8字节整数计算
                                StDataType _restype = new StDataType(core) { Text = "BOOL" };
                                outputtype = new StType(_restype);
                                return ToLong(leftvalue) == ToLong(rightvalue) ? 0 : 1;
                            }
                            else
                            {   // 只有4或2字节，则有符号不突变为无符号
                                StDataType _restype = new StDataType(core) { Text = "BOOL" };
                                outputtype = new StType(_restype);
                                return ToInt(leftvalue) == ToInt(rightvalue) ? 0 : 1;
                            }
                        }
                    }
                // >=
                case Enum_StOper.OP_GREATEREQUAL:
                    {
                        if (lefttype.DataType.IsReal() || righttype.DataType.IsReal())
                        {   // 只要有浮点数，则用浮点数计算
                            if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
                            {   // 只要有8字节数据，则用8字节浮点数计算
                                StDataType _restype = new StDataType(core) { Text = "BOOL" };
                                outputtype = new StType(_restype);
                                return ToDouble(leftvalue) >= ToDouble(rightvalue) ? 1 : 0;
                            }
                            else
                            {
                                StDataType _restype = new StDataType(core) { Text = "BOOL" };
                                outputtype = new StType(_restype);
                                return ToFloat(leftvalue) >= ToFloat(rightvalue) ? 1 : 0;
                            }
                        }
                        else
                        {   // 全部整数
                            if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
                            {   // 只要有8字节数据，则用8字节整数计算
                                StDataType _restype = new StDataType(core) { Text = "BOOL" };
                                outputtype = new StType(_restype);
                                // In mixed-sign tests a negative stored value on the unsigned side
                                // stands for a number above every signed value. So an unsigned
                                // left that reads negative is always >= a signed right, and a
                                // signed left is never >= an unsigned right that reads negative;
                                // otherwise the two values are compared as signed numbers.
                                if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
                                    return ToULong(leftvalue) < ToULong(rightvalue) ? 0 : 1;
                                else if (lefttype.DataType.IsUnsigned() && !righttype.DataType.IsUnsigned())
                                    return (ToLong(leftvalue) >= 0 && ToLong(leftvalue) < ToLong(rightvalue)) ? 0 : 1;
                                else if (!lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
                                    return (ToLong(rightvalue) < 0 || ToLong(leftvalue) < ToLong(rightvalue)) ? 0 : 1;
                                else
                                    return ToLong(leftvalue) < ToLong(rightvalue) ? 0 : 1;
                            }
                            else
                            {   // 只有4或2字节，则有符号不突变为无符号
                                StDataType _restype = new StDataType(core) { Text = "BOOL" };
                                outputtype = new StType(_restype);
                                // Example: a UDINT stored as -1 (4294967295) >= DINT 5 gives 1,
                                // and DINT 5 >= that UDINT gives 0, where a plain signed test
                                // would give 0 and 1.
                                if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
                                    return ToUInt(leftvalue) < ToUInt(rightvalue) ? 0 : 1;
                                else if (lefttype.DataType.IsUnsigned() && !righttype.DataType.IsUnsigned())
                                    return (ToInt(leftvalue) >= 0 && ToInt(leftvalue) < ToInt(rightvalue)) ? 0 : 1;
                                else if (!lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
                                    return (ToInt(rightvalue) < 0 || ToInt(leftvalue) < ToInt(rightvalue)) ? 0 : 1;
                                else
                                    return ToInt(leftvalue) < ToInt(rightvalue) ? 0 : 1;
                            }
                        }
                    }
                // <=
                case Enum_StOper.OP_LEQUAL:
                    {
                        if (lefttype.DataType.IsReal() || righttype.DataType.IsReal())
                        {   // 只要有浮点数，则用浮点数计算
                            if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
                            {   // 只要有8字节数据，则用8字节浮点数计算
                                StDataType _restype = new StDataType(core) { Text = "BOOL" };
                                outputtype = new StType(_restype);
                                return ToDouble(leftvalue) <= ToDouble(rightvalue) ? 1 : 0;
                            }
                            else
                            {
                                StDataType _restype = new StDataType(core) { Text = "BOOL" };
                                outputtype = new StType(_restype);
                                return ToFloat(leftvalue) <= ToFloat(rightvalue) ? 1 : 0;
                            }
                        }
                        else
                        {   // 全部整数
                            if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
                            {   // 只要有8字节数据，则用8字节整数计算
                                StDataType _restype = new StDataType(core) { Text = "BOOL" };
                                outputtype = new StType(_restype);
                                // <= mirrors >=: an unsigned left that reads negative is never <=
                                // a signed right, and an unsigned right that reads negative makes
                                // the test 1 for any signed left.
                                if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
                                    return ToULong(leftvalue) > ToULong(rightvalue) ? 0 : 1;
                                else if (lefttype.DataType.IsUnsigned() && !righttype.DataType.IsUnsigned())
                                    return (ToLong(leftvalue) < 0 || ToLong(leftvalue) > ToLong(rightvalue)) ? 0 : 1;
                                else if (!lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
                                    return (ToLong(rightvalue) >= 0 && ToLong(leftvalue) > ToLong(rightvalue)) ? 0 : 1;
                                else
                                    return ToLong(leftvalue) > ToLong(rightvalue) ? 0 : 1;
                            }
                            else
                            {   // 只有4或2字节，则有符号不突变为无符号
                                StDataType _restype = new StDataType(core) { Text = "BOOL" };
                                outputtype = new StType(_restype);
                                // Example: a UDINT stored as -1 <= DINT 0 gives 0, DINT 7 <= UDINT
                                // 3 gives 0, and DINT -4 <= UDINT 3 gives 1.
                                if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
                                    return ToUInt(leftvalue) > ToUInt(rightvalue) ? 0 : 1;
                                else if (lefttype.DataType.IsUnsigned() && !righttype.DataType.IsUnsigned())
                                    return (ToInt(leftvalue) < 0 || ToInt(leftvalue) > ToInt(rightvalue)) ? 0 : 1;
                                else if (!lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
                                    return (ToInt(rightvalue) >= 0 && ToInt(leftvalue) > ToInt(rightvalue)) ? 0 : 1;
                                else
                                    return ToInt(leftvalue) > ToInt(rightvalue) ? 0 : 1;
                            }
                        }
                    }
                // >
                case Enum_StOper.OP_GRETHAN:
                    {
                        if (lefttype.DataType.IsReal() || righttype.DataType.IsReal())
                        {   // 只要有浮点数，则用浮点数计算
                            if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
                            {   // 只要有8字节数据，则用8字节浮点数计算
                                StDataType _restype = new StDataType(core) { Text = "BOOL" };
                                outputtype = new StType(_restype);
                                return ToDouble(leftvalue) > ToDouble(rightvalue) ? 1 : 0;
                            }
                            else
                            {
                                StDataType _restype = new StDataType(core) { Text = "BOOL" };
                                outputtype = new StType(_restype);
                                return ToFloat(leftvalue) > ToFloat(rightvalue) ? 1 : 0;
                            }
                        }
                        else
                        {   // 全部整数
                            if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
                            {   // 只要有8字节数据，则用8字节整数计算
                                StDataType _restype = new StDataType(core) { Text = "BOOL" };
                                outputtype = new StType(_restype);
                                // For > the mixed cases give 1 unless the left is in range and not
                                // above the right: an unsigned left that reads negative gives 1,
                                // and an unsigned right that reads negative gives 0.
                                if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
                                    return ToULong(leftvalue) > ToULong(rightvalue) ? 1 : 0;
                                else if (lefttype.DataType.IsUnsigned() && !righttype.DataType.IsUnsigned())
                                    return (ToLong(leftvalue) >= 0 && ToLong(leftvalue) <= ToLong(rightvalue)) ? 0 : 1;
                                else if (!lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
                                    return (ToLong(rightvalue) < 0 || ToLong(leftvalue) <= ToLong(rightvalue)) ? 0 : 1;
                                else
                                    return ToLong(leftvalue) > ToLong(rightvalue) ? 1 : 0;
                            }
                            else
                            {   // 只有4或2字节，则有符号不突变为无符号
                                StDataType _restype = new StDataType(core) { Text = "BOOL" };
                                outputtype = new StType(_restype);
                                // Example: UINT 3 > INT -1 passes the left >= 0 test, and 3 <= -1
                                // is false, so the result is 1.
                                if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
                                    return ToUInt(leftvalue) > ToUInt(rightvalue) ? 1 : 0;
                                else if (lefttype.DataType.IsUnsigned() && !righttype.DataType.IsUnsigned())
                                    return (ToInt(leftvalue) >= 0 && ToInt(leftvalue) <= ToInt(rightvalue)) ? 0 : 1;
                                else if (!lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
                                    return (ToInt(rightvalue) < 0 || ToInt(leftvalue) <= ToInt(rightvalue)) ? 0 : 1;
                                else
                                    return ToInt(leftvalue) > ToInt(rightvalue) ? 1 : 0;
                            }
                        }
                    }
                // <
                case Enum_StOper.OP_LESSTHAN:
                    {
                        if (lefttype.DataType.IsReal() || righttype.DataType.IsReal())
                        {   // 只要有浮点数，则用浮点数计算
                            if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
                            {   // 只要有8字节数据，则用8字节浮点数计算
                                StDataType _restype = new StDataType(core) { Text = "BOOL" };
                                outputtype = new StType(_restype);
                                return ToDouble(leftvalue) < ToDouble(rightvalue) ? 1 : 0;
                            }
                            else
                            {
                                StDataType _restype = new StDataType(core) { Text = "BOOL" };
                                outputtype = new StType(_restype);
                                return ToFloat(leftvalue) < ToFloat(rightvalue) ? 1 : 0;
                            }
                        }
                        else
                        {   // 全部整数
                            if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
                            {   // 只要有8字节数据，则用8字节整数计算
                                StDataType _restype = new StDataType(core) { Text = "BOOL" };
                                outputtype = new StType(_restype);
                                // For < an unsigned left that reads negative gives 0, and an
                                // unsigned right that reads negative gives 1 for any signed left.
                                if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
                                    return ToULong(leftvalue) < ToULong(rightvalue) ? 1 : 0;
                                else if (lefttype.DataType.IsUnsigned() && !righttype.DataType.IsUnsigned())
                                    return (ToLong(leftvalue) < 0 || ToLong(leftvalue) >= ToLong(rightvalue)) ? 0 : 1;
                                else if (!lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
                                    return (ToLong(rightvalue) >= 0 && ToLong(leftvalue) >= ToLong(rightvalue)) ? 0 : 1;
                                else
                                    return ToLong(leftvalue) < ToLong(rightvalue) ? 1 : 0;
                            }
                            else
                            {   // 只有4或2字节，则有符号不突变为无符号
                                StDataType _restype = new StDataType(core) { Text = "BOOL" };
                                outputtype = new StType(_restype);
                                // Example: DINT -1 < a UDINT stored as -2 gives 1, because the
                                // right side reads as 4294967294, though the raw ints compare -1 <
                                // -2 as false.
                                if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
                                    return ToUInt(leftvalue) < ToUInt(rightvalue) ? 1 : 0;
                                else if (lefttype.DataType.IsUnsigned() && !righttype.DataType.IsUnsigned())
                                    return (ToInt(leftvalue) < 0 || ToInt(leftvalue) >= ToInt(rightvalue)) ? 0 : 1;
                                else if (!lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
                                    return (ToInt(rightvalue) >= 0 && ToInt(leftvalue) >= ToInt(rightvalue)) ? 0 : 1;
                                else
                                    return ToInt(leftvalue) < ToInt(rightvalue) ? 1 : 0;
                            }
                        }
                    }
            }
            // Operators without a case, and OP_QUESTION past index 2 or a negative index with
            // OP_ANDDEC, reach this point and give null with outputtype still null.
            return null;
        }
        /// <summary>
        /// 获取或赋值计算右值
        /// </summary>
        /// <param name="oper">运算符</param>
        /// <param name="lefttype">左边类型</param>
        /// <param name="leftvalue">左边值/返回值</param>
        /// <param name="outputtype">输出类型</param>
        /// <returns>返回计算后的值，如果为null标识是赋值运算</returns>
        public object AnalogOperatorRight(IStOper oper, IStType lefttype, object leftvalue, out IStType outputtype)
        {
            // Every argument is ignored; the result and outputtype are null on each call.
            outputtype = null;
            return null;
        }
        /// <summary>
        /// 转换成int类型
        /// </summary>
        /// <param name="value">原始值</param>
        /// <returns>返回转换后的值</returns>
        public int ToInt(object value)
        {
            // Only boxed int and long are read. A long keeps its low 32 bits unless overflow
            // checking is on, so 4294967301 becomes 5; null, float, double and any other box read
            // as 0.
            if (value is int _int) return _int;
            if (value is long _long) return (int)_long;
            return 0;
        }
        /// <summary>
        /// 转换成uint类型
        /// </summary>
        /// <param name="value">原始值</param>
        /// <returns>返回转换后的值</returns>
        public uint ToUInt(object value)
        {
            // The two's-complement bits of a signed box are reinterpreted: int -1 becomes
            // 4294967295, which is how the unsigned arithmetic and comparison paths see a UDINT
            // stored as a negative int.
            if (value is int _int) return (uint)_int;
            if (value is long _long) return (uint)_long;
            return 0;
        }
        /// <summary>
        /// 转换成long类型
        /// </summary>
        /// <param name="value">原始值</param>
        /// <returns>返回转换后的值</returns>
        public long ToLong(object value)
        {
            // Widening an int keeps its sign, so a 4-byte unsigned value stored as int -1 reads
            // here as long -1.
            if (value is int _int) return _int;
            if (value is long _long) return _long;
            return 0;
        }
        /// <summary>
        /// 转换成ulong类型
        /// </summary>
        /// <param name="value">原始值</param>
        /// <returns>返回转换后的值</returns>
        public ulong ToULong(object value)
        {
            // An int is sign-extended before it is reinterpreted, so int -1 becomes
            // 18446744073709551615, not 4294967295.
            if (value is int _int) return (ulong)_int;
            if (value is long _long) return (ulong)_long;
            return 0;
        }
        /// <summary>
        /// 转换成float类型
        /// </summary>
        /// <param name="value">原始值</param>
        /// <returns>返回转换后的值</returns>
        public float ToFloat(object value)
        {
            // A float box is checked first and returned as is; a double is rounded to the nearest
            // float, and an int or long above 2^24 in magnitude can lose low digits, so 16777217
            // becomes 16777216.
            if (value is float _float) return _float;
            if (value is double _double) return (float)_double;
            if (value is int _int) return _int;
            if (value is long _long) return _long;
            return 0;
        }
        /// <summary>
        /// 转换成double类型
        /// </summary>
        /// <param name="value">原始值</param>
        /// <returns>返回转换后的值</returns>
        public double ToDouble(object value)
        {
            // Each supported box widens to double exactly, except a long above 2^53 in magnitude;
            // null and other boxes read as 0.
            if (value is float _float) return _float;
            if (value is double _double) return _double;
            if (value is int _int) return _int;
            if (value is long _long) return _long;
            return 0;
        }
    }
}
