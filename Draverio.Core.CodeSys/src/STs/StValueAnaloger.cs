/*
 * Computes the results of prefix and binary ST operators on boxed numeric values, and reports the
 * type of each result. Values are carried as boxed Int32, Int64, float or double. Unsigned results
 * are kept as signed bit patterns of the same width, and the To* helpers reinterpret them whenever
 * a type says unsigned. Binary result types follow one promotion rule: real if either side is
 * real, 8 bytes if either side occupies more than 4, and unsigned only if both sides are unsigned.
 * AnalogOperatorMiddle also has index-driven branches in which operands arrive one at a time, the
 * running result comes back in as the left value, and a stop flag ends the walk. Missing inputs
 * and unhandled operators produce null instead of an exception.
 */
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Core.CodeSys.STs.Expressions;
using Draverio.Core.CodeSys.Values;
using System;

namespace Draverio.Core.CodeSys.STs
{
	/// <summary>
	/// Has no fields, so every method works only on its arguments and a single instance can be
	/// shared.
	/// </summary>
	public class StValueAnaloger : IStValueAnaloger
	{
		/// <summary>
		/// The target representation depends only on convertto. Real types become double above 4
		/// bytes and float otherwise. Other types become long above 4 bytes and int otherwise. For
		/// example, a 2-byte integer target with a boxed Int64 0x1_0000_0007 gives ToInt's low 32
		/// bits, 7.
		/// </summary>
		public object AnalogConvert(IStType valuetype, object value, IStType convertto)
		{
			// A null target yields null, so callers must treat null as "no conversion made".
			if (convertto == null)
				return null;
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
		/// Evaluates a prefix operator on one operand, and the result keeps that operand's type. A
		/// missing argument, or any operator other than the two handled here, returns null with
		/// outputtype left null, so callers can tell that nothing was evaluated.
		/// </summary>
		public object AnalogOperatorLeft(IStOper oper, IStType righttype, object rightvalue, out IStType outputtype)
		{
			outputtype = null;
			if (oper == null)
				return null;
			if (righttype == null)
				return null;
			if (rightvalue == null)
				return null;
			// Negation takes both kind and width from the operand type. For example, a 4-byte real
			// 2.5f gives boxed -2.5f, and an 8-byte integer 7 gives boxed -7L.
			if (oper.E == Enum_StOper.OperatorRevert)
			{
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
					return -ToInt(rightvalue);
				}
			}
			// Complement only separates the 4-byte and 8-byte widths. For example, 4-byte 5 gives
			// ~5 = -6, which ToUInt reads back as 4294967290.
			if (oper.E == Enum_StOper.Tilda)
			{
				outputtype = righttype;
				if (righttype.DataType.MemoryOccupied > 4)
					return ~ToLong(rightvalue);
				return ~ToInt(rightvalue);
			}
			return null;
		}
		/// <summary>
		/// Plain binary operators need both sides and use the promotion rule. For the index-driven
		/// operators, index counts operands, leftvalue and lefttype carry the result so far, and
		/// stop = true marks that result as final. Output is null whenever an input is missing or
		/// the operator has no case.
		/// </summary>
		public object AnalogOperatorMiddle(IStOper oper, int index, IStType lefttype, object leftvalue, IStType righttype, object rightvalue, out IStType outputtype, out bool stop)
		{
			outputtype = null;
			stop = false;
			if (oper == null)
				return null;
			if (righttype == null)
				return null;
			if (rightvalue == null)
				return null;
			// The first operand has nothing to combine with, so it becomes the running result
			// unchanged.
			if (index == 0)
			{
				outputtype = righttype;
				return rightvalue;
			}
			// A nonzero running value (the index 0 operand) selects operand 1 and stops the walk.
			// Otherwise the running value passes on unchanged so index 2 can test it again. These
			// tests come before the left null checks, and ToInt(null) is 0, so a null running
			// value counts as zero.
			if (index == 1 && oper.E == Enum_StOper.OperatorAnd)
			{
				if (ToInt(leftvalue) != 0)
				{
					stop = true;
					outputtype = righttype;
					return rightvalue;
				}
				outputtype = lefttype;
				return leftvalue;
			}
			// A zero running value selects operand 2 and stops the walk. Trace for operands 0, 10,
			// 20: index 0 returns 0, index 1 sees 0 and returns 0, and index 2 sees 0 and returns
			// 20 with stop set.
			if (index == 2 && oper.E == Enum_StOper.OperatorAnd)
			{
				if (ToInt(leftvalue) == 0)
				{
					stop = true;
					outputtype = righttype;
					return rightvalue;
				}
				outputtype = lefttype;
				return leftvalue;
			}
			// The running value remains the selector from index 0, and operand k (k ≥ 1) is taken
			// when the selector equals k - 1. With selector 2, index 1 compares 2 with 0, index 2
			// compares with 1, and index 3 matches and returns operand 3 with stop set. Each
			// non-matching step returns the selector itself.
			if (index > 0 && oper.E == Enum_StOper.OperatorPic)
			{
				if (ToInt(leftvalue) == index - 1)
				{
					stop = true;
					outputtype = righttype;
					return rightvalue;
				}
				outputtype = lefttype;
				return leftvalue;
			}
			// Only the switch below needs a left operand. These checks run after the index-driven
			// branches so that those branches still work with a null left.
			if (lefttype == null)
				return null;
			if (leftvalue == null)
				return null;
			// Comparisons return boxed int 1 or 0 with a TypeBool output type. Every branch of
			// every case returns, so no case falls through.
			switch (oper.E)
			{
				// calculations
				case Enum_StOper.OperatorAdd:
					// For example, a 4-byte real 1.5f plus an 8-byte integer 2L takes the double
					// path, because one side is real and one side exceeds 4 bytes, giving 3.5 as
					// TypeLFloat.
					if (lefttype.DataType.IsReal() || righttype.DataType.IsReal())
					{
						if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeLFloat);
							outputtype = new StType(outputdatatyperl);
							return ToDouble(leftvalue) + ToDouble(rightvalue);
						}
						else
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeFloat);
							outputtype = new StType(outputdatatyperl);
							return ToFloat(leftvalue) + ToFloat(rightvalue);
						}
					}
					else
					{
						if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeIntL);
							// Addition produces the same bits for signed and unsigned operands, so
							// unsignedness only changes the reported type, not the arithmetic.
							if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
								outputdatatyperl = new CsDataType(Enum_CsDataType.TypeUintL);
							outputtype = new StType(outputdatatyperl);
							return ToLong(leftvalue) + ToLong(rightvalue);
						}
						else
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeInt);
							if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
								outputdatatyperl = new CsDataType(Enum_CsDataType.TypeUint);
							outputtype = new StType(outputdatatyperl);
							return ToInt(leftvalue) + ToInt(rightvalue);
						}
					}
				case Enum_StOper.OperatorSub:
					if (lefttype.DataType.IsReal() || righttype.DataType.IsReal())
					{
						if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeLFloat);
							outputtype = new StType(outputdatatyperl);
							return ToDouble(leftvalue) - ToDouble(rightvalue);
						}
						else
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeFloat);
							outputtype = new StType(outputdatatyperl);
							return ToFloat(leftvalue) - ToFloat(rightvalue);
						}
					}
					else
					{
						if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeIntL);
							if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
								outputdatatyperl = new CsDataType(Enum_CsDataType.TypeUintL);
							outputtype = new StType(outputdatatyperl);
							return ToLong(leftvalue) - ToLong(rightvalue);
						}
						else
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeInt);
							if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
								outputdatatyperl = new CsDataType(Enum_CsDataType.TypeUint);
							outputtype = new StType(outputdatatyperl);
							return ToInt(leftvalue) - ToInt(rightvalue);
						}
					}
				case Enum_StOper.OperatorMul:
					if (lefttype.DataType.IsReal() || righttype.DataType.IsReal())
					{
						if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeLFloat);
							outputtype = new StType(outputdatatyperl);
							return ToDouble(leftvalue) * ToDouble(rightvalue);
						}
						else
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeFloat);
							outputtype = new StType(outputdatatyperl);
							return ToFloat(leftvalue) * ToFloat(rightvalue);
						}
					}
					else
					{
						if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
						{
							if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
							{
								ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeUintL);
								outputtype = new StType(outputdatatyperl);
								// The unsigned product is cast back unchecked so the boxed value
								// stays an Int64, which is the only 8-byte form that ToLong and
								// ToULong accept.
								return unchecked((long)(ToULong(leftvalue) * ToULong(rightvalue)));
							}
							else
							{
								ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeIntL);
								outputtype = new StType(outputdatatyperl);
								return ToLong(leftvalue) * ToLong(rightvalue);
							}
						}
						else
						{
							if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
							{
								ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeUint);
								outputtype = new StType(outputdatatyperl);
								return unchecked((int)(ToUInt(leftvalue) * ToUInt(rightvalue)));
							}
							else
							{
								ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeInt);
								outputtype = new StType(outputdatatyperl);
								return ToInt(leftvalue) * ToInt(rightvalue);
							}
						}
					}
				// Integer division here, like integer modulo, throws DivideByZeroException when
				// the right side is 0, while the real paths return infinity or NaN.
				case Enum_StOper.OperatorDiv:
					if (lefttype.DataType.IsReal() || righttype.DataType.IsReal())
					{
						if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeLFloat);
							outputtype = new StType(outputdatatyperl);
							return ToDouble(leftvalue) / ToDouble(rightvalue);
						}
						else
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeFloat);
							outputtype = new StType(outputdatatyperl);
							return ToFloat(leftvalue) / ToFloat(rightvalue);
						}
					}
					else
					{
						if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
						{
							if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
							{
								ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeUintL);
								outputtype = new StType(outputdatatyperl);
								return unchecked((long)(ToULong(leftvalue) / ToULong(rightvalue)));
							}
							else
							{
								ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeIntL);
								outputtype = new StType(outputdatatyperl);
								return ToLong(leftvalue) / ToLong(rightvalue);
							}
						}
						else
						{
							// Unsigned division differs from signed division. For example,
							// 0xFFFFFFFF stored as int -1 is read as 4294967295 and halved to
							// 2147483647, while the signed path gives -1 / 2 = 0.
							if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
							{
								ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeUint);
								outputtype = new StType(outputdatatyperl);
								return unchecked((int)(ToUInt(leftvalue) / ToUInt(rightvalue)));
							}
							else
							{
								ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeInt);
								outputtype = new StType(outputdatatyperl);
								return ToInt(leftvalue) / ToInt(rightvalue);
							}
						}
					}
				// Modulo chooses only by width and signedness and has no real-number path.
				case Enum_StOper.OperatorMod:
					if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
					{
						if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeUintL);
							outputtype = new StType(outputdatatyperl);
							return unchecked((long)(ToULong(leftvalue) % ToULong(rightvalue)));
						}
						else
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeIntL);
							outputtype = new StType(outputdatatyperl);
							return ToLong(leftvalue) % ToLong(rightvalue);
						}
					}
					else
					{
						if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeUint);
							outputtype = new StType(outputdatatyperl);
							return unchecked((int)(ToUInt(leftvalue) % ToUInt(rightvalue)));
						}
						else
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeInt);
							outputtype = new StType(outputdatatyperl);
							return ToInt(leftvalue) % ToInt(rightvalue);
						}
					}
				
				// Bit
				case Enum_StOper.OperatorBitMultiple:
				case Enum_StOper.OperatorBitOr:
					// Both operators above share this bitwise AND, with width and unsignedness
					// promoted as in arithmetic. For example, 12 & 10 gives 8.
					if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
					{
						ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeIntL);
						if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
							outputdatatyperl = new CsDataType(Enum_CsDataType.TypeUintL);
						outputtype = new StType(outputdatatyperl);
						return ToLong(leftvalue) & ToLong(rightvalue);
					}
					else
					{
						ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeInt);
						if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
							outputdatatyperl = new CsDataType(Enum_CsDataType.TypeUint);
						outputtype = new StType(outputdatatyperl);
						return ToInt(leftvalue) & ToInt(rightvalue);
					}
				case Enum_StOper.OperatorBitAdd:
				case Enum_StOper.OperatorBitOrLing:
					// Both operators share this bitwise OR. For example, 12 | 10 gives 14.
					if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
					{
						ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeIntL);
						if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
							outputdatatyperl = new CsDataType(Enum_CsDataType.TypeUintL);
						outputtype = new StType(outputdatatyperl);
						return ToLong(leftvalue) | ToLong(rightvalue);
					}
					else
					{
						ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeInt);
						if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
							outputdatatyperl = new CsDataType(Enum_CsDataType.TypeUint);
						outputtype = new StType(outputdatatyperl);
						return ToInt(leftvalue) | ToInt(rightvalue);
					}
				// Exclusive OR with the same promotion. For example, 12 ^ 10 gives 6.
				case Enum_StOper.OperatorXor:
					if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
					{
						ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeIntL);
						if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
							outputdatatyperl = new CsDataType(Enum_CsDataType.TypeUintL);
						outputtype = new StType(outputdatatyperl);
						return ToLong(leftvalue) ^ ToLong(rightvalue);
					}
					else
					{
						ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeInt);
						if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
							outputdatatyperl = new CsDataType(Enum_CsDataType.TypeUint);
						outputtype = new StType(outputdatatyperl);
						return ToInt(leftvalue) ^ ToInt(rightvalue);
					}

				// Integer equality ignores signedness, because equal bit patterns are equal either
				// way. Real equality is exact after both sides are converted to the same float or
				// double width.
				case Enum_StOper.OperatorBoEquals:
					if (lefttype.DataType.IsReal() || righttype.DataType.IsReal())
					{
						if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeBool);
							outputtype = new StType(outputdatatyperl);
							return ToDouble(leftvalue) == ToDouble(rightvalue) ? 1 : 0;
						}
						else
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeBool);
							outputtype = new StType(outputdatatyperl);
							return ToFloat(leftvalue) == ToFloat(rightvalue) ? 1 : 0;
						}
					}
					else
					{
						if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeBool);
							outputtype = new StType(outputdatatyperl);
							return ToLong(leftvalue) == ToLong(rightvalue) ? 1 : 0;
						}
						else
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeBool);
							outputtype = new StType(outputdatatyperl);
							return ToInt(leftvalue) == ToInt(rightvalue) ? 1 : 0;
						}
					}
				// Same tests as equality with 1 and 0 swapped.
				case Enum_StOper.OperatorBoNotEqu:
					if (lefttype.DataType.IsReal() || righttype.DataType.IsReal())
					{
						if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeBool);
							outputtype = new StType(outputdatatyperl);
							return ToDouble(leftvalue) == ToDouble(rightvalue) ? 0 : 1;
						}
						else
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeBool);
							outputtype = new StType(outputdatatyperl);
							return ToFloat(leftvalue) == ToFloat(rightvalue) ? 0 : 1;
						}
					}
					else
					{
						if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeBool);
							outputtype = new StType(outputdatatyperl);
							return ToLong(leftvalue) == ToLong(rightvalue) ? 0 : 1;
						}
						else
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeBool);
							outputtype = new StType(outputdatatyperl);
							return ToInt(leftvalue) == ToInt(rightvalue) ? 0 : 1;
						}
					}
				// Computed as "not less than". In mixed-sign integer cases, the unsigned side's
				// stored bits are read as signed, and a negative stored value there means an
				// unsigned value above every signed value of that width.
				case Enum_StOper.OperatorBoGe:
					if (lefttype.DataType.IsReal() || righttype.DataType.IsReal())
					{
						if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeBool);
							outputtype = new StType(outputdatatyperl);
							return ToDouble(leftvalue) >= ToDouble(rightvalue) ? 1 : 0;
						}
						else
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeBool);
							outputtype = new StType(outputdatatyperl);
							return ToFloat(leftvalue) >= ToFloat(rightvalue) ? 1 : 0;
						}
					}
					else
					{
						if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeBool);
							outputtype = new StType(outputdatatyperl);
							if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
							{
								// Both sides unsigned, so both are reinterpreted and compared
								// directly.
								return ToULong(leftvalue) < ToULong(rightvalue) ? 0 : 1;
							}
							else if (lefttype.DataType.IsUnsigned() && !righttype.DataType.IsUnsigned())
							{
								// Left unsigned, right signed: the result is false only when
								// left's stored bits are non-negative and smaller than right. A
								// left of 2^63, stored as a negative long, exceeds any signed
								// right, so the result is 1.
								return ToLong(leftvalue) >= 0 && ToLong(leftvalue) < ToLong(rightvalue) ? 0 : 1;
							}
							else if (!lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
							{
								// Left signed, right unsigned: a negative stored right is a huge
								// unsigned value, so left is smaller and the result is 0.
								return ToLong(rightvalue) < 0 || ToLong(leftvalue) < ToLong(rightvalue) ? 0 : 1;
							}
							else
							{
								return ToLong(leftvalue) < ToLong(rightvalue) ? 0 : 1;
							}
						}
						else
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeBool);
							outputtype = new StType(outputdatatyperl);
							if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
							{
								return ToUInt(leftvalue) < ToUInt(rightvalue) ? 0 : 1;
							}
							else if (lefttype.DataType.IsUnsigned() && !righttype.DataType.IsUnsigned())
							{
								// For example, unsigned 4294967295 stored as -1 against signed 5:
								// ToInt(left) is negative, so the result is 1.
								return ToInt(leftvalue) >= 0 && ToInt(leftvalue) < ToInt(rightvalue) ? 0 : 1;
							}
							else if (!lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
							{
								return ToInt(rightvalue) < 0 || ToInt(leftvalue) < ToInt(rightvalue) ? 0 : 1;
							}
							else
							{
								return ToInt(leftvalue) < ToInt(rightvalue) ? 0 : 1;
							}
						}
					}
				// Computed as "not greater than", with the same reading of a negative stored
				// unsigned value.
				case Enum_StOper.OperatorBoLe:
					if (lefttype.DataType.IsReal() || righttype.DataType.IsReal())
					{
						if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeBool);
							outputtype = new StType(outputdatatyperl);
							return ToDouble(leftvalue) <= ToDouble(rightvalue) ? 1 : 0;
						}
						else
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeBool);
							outputtype = new StType(outputdatatyperl);
							return ToFloat(leftvalue) <= ToFloat(rightvalue) ? 1 : 0;
						}
					}
					else
					{
						if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeBool);
							outputtype = new StType(outputdatatyperl);
							if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
							{
								return ToULong(leftvalue) > ToULong(rightvalue) ? 0 : 1;
							}
							else if (lefttype.DataType.IsUnsigned() && !righttype.DataType.IsUnsigned())
							{
								// Left unsigned, right signed: a negative stored left is above any
								// signed right, giving 0. Otherwise the signed comparison decides.
								return ToLong(leftvalue) < 0 || ToLong(leftvalue) > ToLong(rightvalue) ? 0 : 1;
							}
							else if (!lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
							{
								// Left signed, right unsigned: a negative stored right is above
								// every signed left, giving 1.
								return ToLong(rightvalue) >= 0 && ToLong(leftvalue) > ToLong(rightvalue) ? 0 : 1;
							}
							else
							{
								return ToLong(leftvalue) > ToLong(rightvalue) ? 0 : 1;
							}
						}
						else
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeBool);
							outputtype = new StType(outputdatatyperl);
							if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
							{
								return ToUInt(leftvalue) > ToUInt(rightvalue) ? 0 : 1;
							}
							else if (lefttype.DataType.IsUnsigned() && !righttype.DataType.IsUnsigned())
							{
								return ToInt(leftvalue) < 0 || ToInt(leftvalue) > ToInt(rightvalue) ? 0 : 1;
							}
							else if (!lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
							{
								return ToInt(rightvalue) >= 0 && ToInt(leftvalue) > ToInt(rightvalue) ? 0 : 1;
							}
							else
							{
								return ToInt(leftvalue) > ToInt(rightvalue) ? 0 : 1;
							}
						}
					}

				// Same-sign cases compare directly, and mixed-sign cases compute "not less than or
				// equal".
				case Enum_StOper.OperatorBoGt:
					if (lefttype.DataType.IsReal() || righttype.DataType.IsReal())
					{
						if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeBool);
							outputtype = new StType(outputdatatyperl);
							return ToDouble(leftvalue) > ToDouble(rightvalue) ? 1 : 0;
						}
						else
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeBool);
							outputtype = new StType(outputdatatyperl);
							return ToFloat(leftvalue) > ToFloat(rightvalue) ? 1 : 0;
						}
					}
					else
					{
						if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeBool);
							outputtype = new StType(outputdatatyperl);
							if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
							{
								return ToULong(leftvalue) > ToULong(rightvalue) ? 1 : 0;
							}
							else if (lefttype.DataType.IsUnsigned() && !righttype.DataType.IsUnsigned())
							{
								// For example, unsigned 3 against signed -1: the test 3 ≤ -1
								// fails, so the result is 1.
								return ToLong(leftvalue) >= 0 && ToLong(leftvalue) <= ToLong(rightvalue) ? 0 : 1;
							}
							else if (!lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
							{
								return ToLong(rightvalue) < 0 || ToLong(leftvalue) <= ToLong(rightvalue) ? 0 : 1;
							}
							else
							{
								return ToLong(leftvalue) > ToLong(rightvalue) ? 1 : 0;
							}
						}
						else
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeBool);
							outputtype = new StType(outputdatatyperl);
							if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
							{
								return ToUInt(leftvalue) > ToUInt(rightvalue) ? 1 : 0;
							}
							else if (lefttype.DataType.IsUnsigned() && !righttype.DataType.IsUnsigned())
							{
								return ToInt(leftvalue) >= 0 && ToInt(leftvalue) <= ToInt(rightvalue) ? 0 : 1;
							}
							else if (!lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
							{
								return ToInt(rightvalue) < 0 || ToInt(leftvalue) <= ToInt(rightvalue) ? 0 : 1;
							}
							else
							{
								return ToInt(leftvalue) > ToInt(rightvalue) ? 1 : 0;
							}
						}
					}

				// Same-sign cases compare directly, and mixed-sign cases compute "not greater than
				// or equal".
				case Enum_StOper.OperatorBoLt:
					if (lefttype.DataType.IsReal() || righttype.DataType.IsReal())
					{
						if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeBool);
							outputtype = new StType(outputdatatyperl);
							return ToDouble(leftvalue) < ToDouble(rightvalue) ? 1 : 0;
						}
						else
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeBool);
							outputtype = new StType(outputdatatyperl);
							return ToFloat(leftvalue) < ToFloat(rightvalue) ? 1 : 0;
						}
					}
					else
					{
						if (lefttype.DataType.MemoryOccupied > 4 || righttype.DataType.MemoryOccupied > 4)
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeBool);
							outputtype = new StType(outputdatatyperl);
							if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
							{
								return ToULong(leftvalue) < ToULong(rightvalue) ? 1 : 0;
							}
							else if (lefttype.DataType.IsUnsigned() && !righttype.DataType.IsUnsigned())
							{
								return ToLong(leftvalue) < 0 || ToLong(leftvalue) >= ToLong(rightvalue) ? 0 : 1;
							}
							else if (!lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
							{
								// For example, signed -5 against unsigned 2^64 - 1 stored as -1L:
								// the first test fails, so the result is 1.
								return ToLong(rightvalue) >= 0 && ToLong(leftvalue) >= ToLong(rightvalue) ? 0 : 1;
							}
							else
							{
								return ToLong(leftvalue) < ToLong(rightvalue) ? 1 : 0;
							}
						}
						else
						{
							ICsDataType outputdatatyperl = new CsDataType(Enum_CsDataType.TypeBool);
							outputtype = new StType(outputdatatyperl);
							if (lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
							{
								return ToUInt(leftvalue) < ToUInt(rightvalue) ? 1 : 0;
							}
							else if (lefttype.DataType.IsUnsigned() && !righttype.DataType.IsUnsigned())
							{
								return ToInt(leftvalue) < 0 || ToInt(leftvalue) >= ToInt(rightvalue) ? 0 : 1;
							}
							else if (!lefttype.DataType.IsUnsigned() && righttype.DataType.IsUnsigned())
							{
								return ToInt(rightvalue) >= 0 && ToInt(leftvalue) >= ToInt(rightvalue) ? 0 : 1;
							}
							else
							{
								return ToInt(leftvalue) < ToInt(rightvalue) ? 1 : 0;
							}
						}
					}
			}
			// Any operator without a case above ends here with null and a null outputtype, the
			// same signal as missing input.
			return null;
		}
		/// <summary>
		/// No postfix operator is evaluated: every call returns null and sets outputtype to null.
		/// </summary>
		public object AnalogOperatorRight(IStOper oper, IStType lefttype, object leftvalue, out IStType outputtype)
		{
			outputtype = null;
			return null;
		}

		/// <summary>
		/// Reads only boxed Int32 and Int64. Every other value, including null, uint, float, double
		/// and bool, gives 0. In the default unchecked context, an Int64 keeps its low 32 bits, so
		/// 0x1_0000_0005 gives 5.
		/// </summary>
		public int ToInt(object value)
		{
			if (value is Int32)
				return (int)value;
			if (value is Int64)
				return (int)(Int64)value;
			return 0;
		}
		/// <summary>
		/// Reinterprets the same accepted values as unsigned, so -1 gives 4294967295.
		/// </summary>
		public uint ToUInt(object value)
		{
			if (value is Int32)
				return (uint)(int)value;
			if (value is Int64)
				return (uint)(Int64)value;
			return 0;
		}
		/// <summary>
		/// Sign-extends an Int32, so -1 gives -1L.
		/// </summary>
		public Int64 ToLong(object value)
		{
			if (value is Int32)
				return (int)value;
			if (value is Int64)
				return (Int64)value;
			return 0;
		}
		/// <summary>
		/// Sign-extends an Int32 before reinterpreting, so -1 gives 18446744073709551615 rather
		/// than 4294967295.
		/// </summary>
		public UInt64 ToULong(object value)
		{
			if (value is Int32)
				return (ulong)(int)value;
			if (value is Int64)
				return (ulong)(Int64)value;
			return 0;
		}
		/// <summary>
		/// Also accepts float and double. A double narrows to the nearest float, and integers above
		/// 2^24 may lose their low digits.
		/// </summary>
		public float ToFloat(object value)
		{
			if (value is float)
				return (float)value;
			if (value is double)
				return (float)(double)value;
			if (value is Int32)
				return (int)value;
			if (value is Int64)
				return (Int64)value;
			return 0;
		}
		/// <summary>
		/// Widening from float is exact, but Int64 values beyond 2^53 may round.
		/// </summary>
		public double ToDouble(object value)
		{
			if (value is float)
				return (float)value;
			if (value is double)
				return (double)value;
			if (value is Int32)
				return (int)value;
			if (value is Int64)
				return (Int64)value;
			return 0;
		}
	}
}
