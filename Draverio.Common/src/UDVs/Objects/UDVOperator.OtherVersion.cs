/*
 * Lists arithmetic and And, Or, Xor, Not operators, numbered from Add as 0 to Not as 7.
 */
namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// UDV运算运算符。
	/// </summary>
	public enum UDVOperator
	{
		Add,
		Sub,
		Mul,
		Div,
		And,
		Or,
		Xor,
		Not,
	}

}
