/*
 * Bit flags for how a value is accessed, and an interface that exposes one combination as E.
 */
using System;
namespace Draverio.Common.Programs.Values
{
	public enum Enum_IValAccessType
	{
		Normal = 0x00,
		IsWordBit = 0x01, IsBitWord = 0x02, Const = 0x04,
		/// <summary>
		/// ArgumentBitWord combines Argument | IsBitWord, 0x10 | 0x02 = 0x12. Every other member
		/// besides Normal takes a single bit, so values combine with |.
		/// </summary>
		Local = 0x08, Argument = 0x10, ArgumentBitWord = Argument | IsBitWord,
		Part = 0x20,
		NullPtr = 0x40,
		Write = 0x80,
		Bit = 0x100,
		Read = 0x200,
		// 038 compiler back end
		Meta = 0x400,
		Vz = 0x800,
	}
  ///<summary> Acc属性を公開するインターフェイスです。 </summary>
	public interface IValAccessType : IComparable, IComparable<IValAccessType>
	{
    ///<summary> Acc属性を列挙型で取得するプロパティです。 </summary>
		Enum_IValAccessType E { get; }
	}
}
