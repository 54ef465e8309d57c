namespace Draverio.Common.Programs.Values
{
  ///<summary> 信号について発生した障害の種類を列挙します。 </summary>
	public enum Enum_IValError
	{
		/// <summary>
		/// SyntaxError is 0 and the other members are numbered in order, so new members go at the
		/// end to keep existing numbers.
		/// </summary>
		SyntaxError = 0, OutOfRange, OutOfVZRange, OutOfArray, IllegalUsage,
		UnsupportedBasetype, UnsupportedDatatype, UnsupportedVZ, AlreadyVZ,
		NotIntegerAsArrayValueIndex, UnsupportedWordBit, UnsupportedBitWord,
		Overflow, EightOnly, FloatEvenAddressOnly, Undefined, Unused, Empty,
		CannotFoundSubRoutine, CannotFoundFuncBlock,
		CannotFoundModbus, CannotFoundPlsBlock, CannotWrite,
    AlphaDigitUDLOnly, Unknown, ZRNR_SameInput,
		InvalidDelta, InvalidDeltaWithFrom,
		ArrayCannotBeConst,
		MustBeCounter, MustBeCounterWord, MustBeCounterDword,
		MustBeTimer, MustBeTimer100ms, MustBeTimer10ms, MustBeTimer1ms,
    ST_AlreadyLabel,
		// An element that reports no fault (030 FbdVal hides it outside operation elements)
		OK,
		// The name 008 (ZRNR) uses
		SameInput = ZRNR_SameInput,
	}
	public interface IValError
	{
    ///<summary> 障害の列挙データを取得するプロパティです。 </summary>
		Enum_IValError E { get; }
    ///<summary> 障害について、理解できる文字列の情報を取得するプロパティです。 </summary>
		string Message { get; }
	}
}
