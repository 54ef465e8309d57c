/*
 * Kinds of input keys, numbered 0 to 7.
 */
namespace Draverio.Common.Programs.Values
{
	public enum Enum_IValInputKey
	{
		Address = 0, Label = 1, Comment = 2, BaseOnly = 3,
		V = 4, Z = 5, BitWord = 6, WordBit = 7
	}
}
