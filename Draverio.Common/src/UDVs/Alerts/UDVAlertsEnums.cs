/*
 * Declares the enums behind the alert choice interfaces: data types, languages, bit alert kinds,
 * compare items, compare alert kinds, value slots and condition kinds.
 */
using System;


namespace Draverio.Common.UDVs.Alerts
{
	/// <summary>
	/// Members count up from zero in order, so the first member of each enum is its default value.
	/// </summary>
	public enum Enum_UDVAlertDataType
    {
		Boolean = 0,
		UnsignedShort,
		UnsignedInt,
		Short,
		Int,
		BcdShort,
		BcdInt,
		Float,
	}


	public enum Enum_UDVAlertLanguage
    {
		Chinese = 0,
		English,
	}


	public enum Enum_UDVBitAlertType
    {
		SequentlyBit = 0,
		SequentlyWordBit,
		Word,
	}


	public enum Enum_UDVCmpAlertCmpItemType
    {
		LowLow = 0,
		Low,
		High,
		HighHigh,
	}


	public enum Enum_UDVCmpAlertType
    {
		ValueCompare = 0,
		Value,
	}


	public enum Enum_UDVCmpAlertValItemType
    {
		Value1 = 0,
		Value2,
		Value3,
		Value4,
	}


	public enum Enum_UDVDisAlertCondition
    {
		BitOn = 0,
		BitOff,
		FixedValue,
		RangeValue,
		OutOfRangeValue,
	}
}
