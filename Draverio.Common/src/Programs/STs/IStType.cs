/*
 * A checked type that is comparable and cloneable, with kind E and a data type. The builder makes
 * data types from text and types from a kind plus a data type.
 */
using System;
namespace Draverio.Common.Programs.STs
{
	public interface IStType : IComparable<IStType>
	{
		Enum_StType E { get; }
		IStDataType DataType { get; }
		IStType Clone();
	}
	public interface IStTypeBuilder
	{
		IStDataType CreateDataType(string text);
		IStType CreateType(Enum_StType e, IStDataType datatype);
	}
}
