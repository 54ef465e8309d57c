/*
 * Type-checks structured-text operators and conversions. Each check takes the operand types and
 * returns the result type, or raises Callback with an error kind and returns null; a null argument
 * gives null without raising Callback. CheckOperatorMiddle sorts a binary operator by operand kind
 * in a fixed order (date, time, pointer, real, boolean, integer), and the first kind either
 * operand has picks the branch. Assignment goes through CheckAutoConversion. CheckForceConversion
 * tries that first and then allows real to integer. Inner strips the outermost array or pointer
 * step, and CloneToValue marks results as values.
 */
using System;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Core.CodeSys.Values;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Core.CodeSys.STs.Expressions;
using Draverio.Core.CodeSys.STs.Variables;

namespace Draverio.Core.CodeSys.STs
{

	/// <summary>
	/// Holds no state of its own beyond the Callback handlers, so one instance can check any number
	/// of expressions.
	/// </summary>
	public class StErrorChecker : IStErrorChecker
	{

		public StErrorChecker()
		{
		}

		/// <summary>
		/// With index 0 only right is checked: BoolNot needs a boolean and Minus an integer, and
		/// any other operator passes right's type through. With index 1, BoolNot and Minus pass
		/// right through. Every other case needs both operands.
		/// </summary>
		public IStType CheckOperatorMiddle(IStOper oper, int index, IStType left, IStType right)
		{
			if (oper == null)
			{
				return null;
			}
			if (right == null)
			{
				return null;
			}
			// left may still be null here, so only the error path reads it through a
			// null-conditional.
			if (index == 0 && oper.E == Enum_StOper.BoolNot)
			{
				if (!right.DataType.IsBoolean())
				{
					return CallbackConversionErrorAndReturnNull(left?.DataType, right.DataType);
				}
				return right.Clone();
			}
			if (index == 0 && oper.E == Enum_StOper.Minus)
			{
				if (!right.DataType.IsInteger())
				{
					return CallbackConversionErrorAndReturnNull(left?.DataType, right.DataType);
				}
				return right.Clone();
			}
			if (index == 0)
			{
				return right.Clone();
			}
			if (index == 1 && oper.E == Enum_StOper.BoolNot)
			{
				return right.Clone();
			}
			if (index == 1 && oper.E == Enum_StOper.Minus)
			{
				return right.Clone();
			}
			if (left == null)
			{
				return null;
			}
			// Assignment is decided before the kind branches. The result is a fresh type of left's
			// data type whenever right converts automatically to it.
			if (oper.E == Enum_StOper.AssignValue)
			{
				return CheckAutoConversion(right, left.DataType);
			}
			// A date pairs only with the identical date type for comparison, because CompareTo
			// must give 0; DATE against DATE_AND_TIME fails. For Add, Sub and Tilda a date takes a
			// time on either side and the result is the date, so DATE + TIME gives a DATE value.
			if (left.DataType.IsDate() || right.DataType.IsDate())
			{
				switch (oper.E)
				{
					case Enum_StOper.AssignValue:
						if (left.DataType.CompareTo(right.DataType) != 0)
						{
							return CallbackConversionErrorAndReturnNull(left.DataType, right.DataType);
						}
						return left.Clone();
					case Enum_StOper.EqualsRef:
					case Enum_StOper.EqualsValue:
					case Enum_StOper.NotEqualsRef:
					case Enum_StOper.NotEqualsValue:
					case Enum_StOper.BigThan:
					case Enum_StOper.BigEquals:
						if (left.DataType.CompareTo(right.DataType) != 0)
						{
							return CallbackConversionErrorAndReturnNull(left.DataType, right.DataType);
						}
						return new StType(Enum_StType.Value, new CsDataType(Enum_CsDataType.BOOL));
					case Enum_StOper.Add:
					case Enum_StOper.Sub:
					case Enum_StOper.Tilda:
						if (left.DataType.IsDate() && right.DataType.IsTime())
						{
							return CloneToValue(left);
						}
						if (left.DataType.IsTime() && right.DataType.IsDate())
						{
							return CloneToValue(right);
						}
						return CallbackConversionErrorAndReturnNull(left.DataType, right.DataType);
					default:
						return CallbackConversionErrorAndReturnNull(left.DataType, right.DataType);
				}
			}
			// Reached only when neither side is a date. An integer on either side is accepted for
			// comparison and arithmetic. Arithmetic also takes two times and gives left's type.
			if (left.DataType.IsTime() || right.DataType.IsTime())
			{
				switch (oper.E)
				{
					case Enum_StOper.AssignValue:
						{
							if (left.DataType.IsInteger())
							{
								return left.Clone();
							}
							if (right.DataType.IsInteger())
							{
								return left.Clone();
							}
							if (left.DataType.CompareTo(right.DataType) != 0)
							{
								return CallbackConversionErrorAndReturnNull(left.DataType, right.DataType);
							}
							return left.Clone();
						}

					case Enum_StOper.EqualsRef:
					case Enum_StOper.EqualsValue:
					case Enum_StOper.NotEqualsRef:
					case Enum_StOper.NotEqualsValue:
					case Enum_StOper.BigThan:
					case Enum_StOper.BigEquals:
						{
							if (left.DataType.IsInteger())
							{
								return new StType(Enum_StType.Value, new CsDataType(Enum_CsDataType.BOOL));
							}
							if (right.DataType.IsInteger())
							{
								return new StType(Enum_StType.Value, new CsDataType(Enum_CsDataType.BOOL));
							}
							if (left.DataType.CompareTo(right.DataType) != 0)
							{
								return CallbackConversionErrorAndReturnNull(left.DataType, right.DataType);
							}
							return new StType(Enum_StType.Value, new CsDataType(Enum_CsDataType.BOOL));
						}

					case Enum_StOper.Add:
					case Enum_StOper.Sub:
					case Enum_StOper.Mul:
					case Enum_StOper.Div:
					case Enum_StOper.Tilda:
						{
							// The non-integer side gives the result: INT * TIME gives a TIME value
							// and TIME / DINT gives a TIME value.
							if (left.DataType.IsInteger())
							{
								return CloneToValue(right);
							}
							if (right.DataType.IsInteger())
							{
								return CloneToValue(left);
							}
							if (left.DataType.IsTime() && right.DataType.IsTime())
							{
								return CloneToValue(left);
							}
							return CallbackConversionErrorAndReturnNull(left.DataType, right.DataType);
						}

					default:
						return CallbackConversionErrorAndReturnNull(left.DataType, right.DataType);
				}
			}
			// Pointers compare only with pointers. Add, Sub and Tilda take a pointer with an
			// integer and keep the pointer's type, so a pointer plus a pointer is a conversion
			// error.
			if (left.DataType.IsPointer() || right.DataType.IsPointer())
			{
				switch (oper.E)
				{
					case Enum_StOper.EqualsRef:
					case Enum_StOper.EqualsValue:
					case Enum_StOper.NotEqualsRef:
					case Enum_StOper.NotEqualsValue:
					case Enum_StOper.BigThan:
					case Enum_StOper.BigEquals:
						{
							if (left.DataType.IsPointer() && right.DataType.IsPointer())
							{
								return new StType(Enum_StType.Value, new CsDataType(Enum_CsDataType.BOOL));
							}
							return CallbackConversionErrorAndReturnNull(left.DataType, right.DataType);
						}

					case Enum_StOper.Add:
					case Enum_StOper.Sub:
					case Enum_StOper.Tilda:
						{
							if (left.DataType.IsInteger())
							{
								return CloneToValue(right);
							}
							if (right.DataType.IsInteger())
							{
								return CloneToValue(left);
							}
							return CallbackConversionErrorAndReturnNull(left.DataType, right.DataType);
						}

					case Enum_StOper.AssignValue:
						{
							return left.Clone();
						}

					default:
						// Flags the error at the left operand when left is the pointer, and as a
						// conversion error otherwise.
						return left.DataType.IsPointer() ? CallbackErrorAndReturnNull(Enum_StError.Unexpected, true) : CallbackConversionErrorAndReturnNull(left.DataType, right.DataType);
				}
			}
			// An integer with a real gives the real side.
			if (left.DataType.IsReal() || right.DataType.IsReal())
			{
				switch (oper.E)
				{
					case Enum_StOper.Add:
					case Enum_StOper.Sub:
					case Enum_StOper.Mul:
					case Enum_StOper.Div:
					case Enum_StOper.Tilda:
					case Enum_StOper.Pow:
					case Enum_StOper.AssignPow:
						{
							if (left.DataType.IsInteger())
							{
								return CloneToValue(right);
							}
							if (right.DataType.IsInteger())
							{
								return CloneToValue(left);
							}
							// Two reals give the wider one by MemoryOccupied: REAL (4 bytes) with
							// LREAL (8) gives LREAL. At equal size right wins.
							if (left.DataType.IsReal() && right.DataType.IsReal())
							{
								if (left.DataType.MemoryOccupied > right.DataType.MemoryOccupied)
								{
									return CloneToValue(left);
								}
								return CloneToValue(right);
							}
							return CallbackConversionErrorAndReturnNull(left.DataType, right.DataType);
						}

					case Enum_StOper.EqualsRef:
					case Enum_StOper.EqualsValue:
					case Enum_StOper.NotEqualsRef:
					case Enum_StOper.NotEqualsValue:
					case Enum_StOper.BigThan:
					case Enum_StOper.BigEquals:
						{
							if (left.DataType.IsInteger())
							{
								return new StType(Enum_StType.Value, new CsDataType(Enum_CsDataType.BOOL));
							}
							if (right.DataType.IsInteger())
							{
								return new StType(Enum_StType.Value, new CsDataType(Enum_CsDataType.BOOL));
							}
							if (left.DataType.IsReal() && right.DataType.IsReal())
							{
								return new StType(Enum_StType.Value, new CsDataType(Enum_CsDataType.BOOL));
							}
							return CallbackConversionErrorAndReturnNull(left.DataType, right.DataType);
						}

					default:
						// An operator a real does not take, such as Mod on a REAL, is flagged at
						// the left operand when left is real.
						return left.DataType.IsReal() ? CallbackErrorAndReturnNull(Enum_StError.Unexpected, true) : CallbackConversionErrorAndReturnNull(left.DataType, right.DataType);
				}
			}
			// Checked before integers, so a BOOL paired with an INT in And, Or or Xor lands here
			// and fails, because both sides must be boolean.
			if (left.DataType.IsBoolean() || right.DataType.IsBoolean())
			{
				switch (oper.E)
				{
					case Enum_StOper.AssignValue:
						{
							if (left.DataType.IsBoolean() && right.DataType.IsBoolean())
							{
								return CloneToValue(left);
							}
							if (left.DataType.IsInteger() || right.DataType.IsInteger())
							{
								return CloneToValue(left);
							}
							return CallbackConversionErrorAndReturnNull(left.DataType, right.DataType);
						}

					case Enum_StOper.And:
					case Enum_StOper.Or:
					case Enum_StOper.Xor:
					case Enum_StOper.Tilda:
						{
							if (left.DataType.IsBoolean() && right.DataType.IsBoolean())
							{
								return CloneToValue(left);
							}
							return CallbackConversionErrorAndReturnNull(left.DataType, right.DataType);
						}

					case Enum_StOper.EqualsRef:
					case Enum_StOper.EqualsValue:
					case Enum_StOper.NotEqualsRef:
					case Enum_StOper.NotEqualsValue:
					case Enum_StOper.BigThan:
					case Enum_StOper.BigEquals:
						{
							if (left.DataType.IsBoolean() && right.DataType.IsBoolean())
							{
								return new StType(Enum_StType.Value, new CsDataType(Enum_CsDataType.BOOL));
							}
							return CallbackConversionErrorAndReturnNull(left.DataType, right.DataType);
						}

					default:
						return CallbackConversionErrorAndReturnNull(left.DataType, right.DataType);
				}
			}
			// Only integers remain: arithmetic, bit and shift operators need both sides integer,
			// and the result is the wider type.
			if (left.DataType.IsInteger() || right.DataType.IsInteger())
			{
				switch (oper.E)
				{
					case Enum_StOper.Add:
					case Enum_StOper.Sub:
					case Enum_StOper.Mul:
					case Enum_StOper.Div:
					case Enum_StOper.Mod:
					case Enum_StOper.And:
					case Enum_StOper.Or:
					case Enum_StOper.Xor:
					case Enum_StOper.Tilda:
					case Enum_StOper.Left:
					case Enum_StOper.Right:
					case Enum_StOper.AssignLeft:
					case Enum_StOper.AssignRight:
					case Enum_StOper.AssignMod:
						{
							if (left.DataType.IsInteger() && right.DataType.IsInteger())
							{
								if (left.DataType.MemoryOccupied > right.DataType.MemoryOccupied)
								{
									return CloneToValue(left);
								}
								// At equal size left wins when right is unsigned, and otherwise
								// right wins, so the signed side wins a mixed pair: INT + UINT
								// gives INT, and UINT + INT gives INT. Two unsigned types give
								// left; two signed types give right.
								if (left.DataType.MemoryOccupied == right.DataType.MemoryOccupied && right.DataType.IsUnsigned())
								{
									return CloneToValue(left);
								}
								return CloneToValue(right);
							}
							return CallbackConversionErrorAndReturnNull(left.DataType, right.DataType);
						}

					case Enum_StOper.EqualsRef:
					case Enum_StOper.EqualsValue:
					case Enum_StOper.NotEqualsRef:
					case Enum_StOper.NotEqualsValue:
					case Enum_StOper.BigThan:
					case Enum_StOper.BigEquals:
						{
							if (left.DataType.IsInteger() && right.DataType.IsInteger())
							{
								return new StType(Enum_StType.Value, new CsDataType(Enum_CsDataType.BOOL));
							}
							return CallbackConversionErrorAndReturnNull(left.DataType, right.DataType);
						}

					default:
						// isleft is true when left is an integer, so the handler learns which side
						// the operator does not fit.
						return left.DataType.IsInteger() ? CallbackConversionErrorAndReturnNull(left.DataType, right.DataType, true) : CallbackConversionErrorAndReturnNull(left.DataType, right.DataType);
				}
			}
			// Neither side has any kind handled above, as with strings, structs or arrays.
			return CallbackErrorAndReturnNull();
		}

		/// <summary>
		/// Today accepts an integer or real operand and Next accepts an integer or boolean. Each
		/// gives a value of the operand's own type, and any other operator is Unexpected.
		/// </summary>
		public IStType CheckOperatorLeft(IStOper oper, IStType right)
		{
			if (oper == null)
			{
				return null;
			}
			if (right == null)
			{
				return null;
			}
			return oper.E == Enum_StOper.Today
				? right.DataType.IsInteger() || right.DataType.IsReal() ? CloneToValue(right) : CallbackErrorAndReturnNull()
				: oper.E == Enum_StOper.Next
				? right.DataType.IsInteger() || right.DataType.IsBoolean() ? CloneToValue(right) : CallbackErrorAndReturnNull()
				: CallbackErrorAndReturnNull();
		}

		public IStType CheckOperatorRight(IStOper oper, IStType left)
		{
			if (oper == null)
			{
				return null;
			}
			if (left == null)
			{
				return null;
			}
			// Only a pointer type qualifies; its clone keeps left's other settings, but the data
			// type becomes the pointed-to type.
			if (oper.E == Enum_StOper.Pointer)
			{
				// A POINTER TO INT gives INT, because Inner drops the last converter; the copy
				// keeps left's kind.
				if (left.DataType != null && left.DataType.IsPointer())
				{
					var type = left.Clone() as StType;
					type.DataType = Inner(left.DataType);
					return type;
				}
				// Both failures are flagged at the left operand.
				return CallbackErrorAndReturnNull(Enum_StError.Unexpected, true);
			}
			return CallbackErrorAndReturnNull(Enum_StError.Unexpected, true);
		}

		/// <summary>
		/// Accepts identical types, and integer, real, pointer or array pairs of the same kind. It
		/// also accepts integer to real and integer to and from boolean or time. Size is ignored,
		/// so LINT to SINT passes, while real to integer fails here.
		/// </summary>
		public IStType CheckAutoConversion(IStType origin, ICsDataType target)
		{
			if (origin == null)
			{
				return null;
			}
			if (target == null)
			{
				return null;
			}
			ICsDataType data = origin.DataType;
			var res = new StType(target);
			// CompareTo includes the converters and array bounds, so equal types must match them
			// too.
			if (data.CompareTo(target) == 0)
			{
				return res;
			}
			if (data.IsInteger() && target.IsInteger())
			{
				return res;
			}
			if (data.IsReal() && target.IsReal())
			{
				return res;
			}
			if (data.IsInteger() && target.IsReal())
			{
				return res;
			}
			if (data.IsPointer() && target.IsPointer())
			{
				return res;
			}
			if (data.IsInteger() && target.IsBoolean())
			{
				return res;
			}
			if (data.IsBoolean() && target.IsInteger())
			{
				return res;
			}
			if (data.IsInteger() && target.IsTime())
			{
				return res;
			}
			if (data.IsTime() && target.IsInteger())
			{
				return res;
			}
			if (data.IsArray() && target.IsArray())
			{
				// Different array bounds are not compared; only the element types must convert,
				// checked recursively. The inner check raises its own Callback, so failure here
				// returns null without a second one. ARRAY OF INT converts to ARRAY OF LREAL
				// because INT converts to LREAL.
				return CheckAutoConversion(new StType(Inner(data)), Inner(target)) != null ? res : null;
			}
			return CallbackConversionErrorAndReturnNull(data, target);
		}

		public IStType CheckForceConversion(IStType origin, ICsDataType target)
		{
			if (origin == null)
			{
				return null;
			}
			if (target == null)
			{
				return null;
			}
			ICsDataType data = origin.DataType;
			// A failed automatic check has already raised its CannotConvert callback before the
			// real-to-integer case below is tried.
			IStType autoconvert = CheckAutoConversion(origin, target);
			if (autoconvert != null)
			{
				return autoconvert;
			}
			// Only real to integer is added beyond automatic conversion: LREAL forced to DINT
			// passes, while TIME forced to REAL fails.
			var res = new StType(target.Clone());
			if (data.IsReal() && target.IsInteger())
			{
				return res;
			}
			return CallbackErrorAndReturnNull();
		}

		/// <summary>
		/// Returns null so callers can return its result directly. The event fires only when a
		/// handler is attached.
		/// </summary>
		public IStType CallbackErrorAndReturnNull(Enum_StError enumerror = Enum_StError.Unexpected, bool isleft = false)
		{
			var e = new StErrorCheckerCallbackErrorEventArgs();
			e.EnumError = enumerror;
			e.IsLeft = isleft;
			Callback?.Invoke(this, e);
			return null;
		}

		/// <summary>
		/// The handler is told that a conversion failed.
		/// </summary>
		public IStType CallbackConversionErrorAndReturnNull(ICsDataType source, ICsDataType target, bool isleft = false)
		{
			// Always reports CannotConvert; isleft tells the handler whether the left operand is
			// at fault.
			var e = new StErrorCheckerCallbackErrorEventArgs();
			e.EnumError = Enum_StError.CannotConvert;
			e.IsLeft = isleft;
			Callback?.Invoke(this, e);
			return null;
		}

		/// <summary>
		/// Operator results are values, never references. sttype must be non-null and must clone to
		/// an StType.
		/// </summary>
		/// <summary>
		/// The type a pointer points to, or an array holds: the type less its last converter.
		/// </summary>
		private static ICsDataType Inner(ICsDataType type)
		{
			// The type must have at least one converter; with none, RemoveAt(-1) throws
			// ArgumentOutOfRangeException. Working on a clone leaves the given type unchanged.
			ICsDataType inner = type.Clone();
			inner.Converters.RemoveAt(inner.Converters.Count - 1);
			return inner;
		}

		public IStType CloneToValue(IStType sttype)
		{
			// The kind is set on a clone, so the operand's own type object keeps its kind.
			var st = sttype.Clone() as StType;
			st.E = Enum_StType.Value;
			return st;
		}

		/// <summary>
		/// Raised for every error found; with no handler attached, errors only show as null
		/// results.
		/// </summary>
		public event StErrorCheckerCallbackErrorEventHandler Callback;

	}

}
