/*
 * Text style flags whose values are distinct bits, so styles combine bitwise.
 */
namespace Draverio.MarkDown.Core
{
	public enum Enum_TextStyle
	{
		None=0x0,
		Bold=0x1,
		Itatic=0x2,
		Underline=0x4,
		DeleteLine=0x8,
	}
}
