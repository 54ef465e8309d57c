/*
 * A double-quoted string operand. Text holds the content without the quotes, and ToString puts
 * them back.
 */
namespace Draverio.Core.DirectlyAsse.Assemblies
{
	/// <summary>
	/// 字符串
	/// </summary>
	public class DADetailThumbString : DADetailThumbItem
	{
		public DADetailThumbString(string _text)
		{
			text = _text;
		}

		public override string ToString()
		{
			return string.Format("\"{0}\"" , text);
		}

		private string text;
		public string Text { get { return text; } }
	}
}
