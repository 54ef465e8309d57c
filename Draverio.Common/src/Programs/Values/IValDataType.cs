/*
 * The data format of a value, with its kind, size, equivalent .NET type and spreadsheet text, plus
 * an occupied count for a base type and an offset.
 */
using System;
using Draverio.Common.Compile;
using Draverio.Common.Programs.Devices;
namespace Draverio.Common.Programs.Values
{
  ///<summary> 信号のデータ形式の属性を公開するインターフェイスです。 </summary>
	public interface IValDataType : IComparable, IComparable<IValDataType>
	{
		Enum_IValDataType E { get; }
		int SizeOf { get; }
		Type GetEquivalentType();
		string ToExcelString();
		int GetOccupiedCount(IValBaseType bas, int offset);
	}
}
