/*
 * An immediate operand holding a signed int. ToString prefixes it with #, so 5 prints as #5.
 */
namespace Draverio.Core.DirectlyAsse.Assemblies
{
	/// <summary>
	/// 细节化的DAThumb操作数，立即值
	/// </summary>
	public class DADetailThumbImmediate : DADetailThumbItem
	{
		public DADetailThumbImmediate(int _value)
		{
			value = _value;
		}
		public override string ToString()
		{
			return "#" + value.ToString();
		}
		private int value;
		/// <summary>
		/// 值
		/// </summary>
		public int Value { get { return value; } }
	}
}
