/*
 * Wraps a DAThumb with each operand string parsed into a DADetailThumbItem. Create picks
 * DADetailLabelTargeted for DALabelTargeted input so the label fields are kept. Both constructors
 * run Analyze once to build Items from Operands.
 */
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.Assemblies
{
	/// <summary>
	/// 细节化分析过的DAThumb
	/// </summary>
	public class DADetailThumb : DAThumb
	{
		/// <summary>
		/// 创建
		/// </summary>
		/// <param name="thumb"></param>
		/// <returns></returns>
		public static DADetailThumb Create(DAThumb thumb)
		{
			if (thumb is DALabelTargeted)
				return new DADetailLabelTargeted(thumb);
			return new DADetailThumb(thumb);
		}
		public DADetailThumb(Enum_DAThumb _e, Enum_DAThumb_Size _enumsize = Enum_DAThumb_Size.Default, Enum_DAThumb_Condition _enumcond = Enum_DAThumb_Condition.None) : base(_e, _enumsize, _enumcond)
		{
			items = new List<DADetailThumbItem>();
			Analyze();
		}

		public DADetailThumb(DAThumb _that) : base(_that)
		{
			items = new List<DADetailThumbItem>();
			Analyze();
		}

		private List<DADetailThumbItem> items;
		public IList<DADetailThumbItem> Items { get { return items; } }

		/// <summary>
		/// Call again after changing Operands. Items is cleared and refilled in operand order, and
		/// an operand that Parse does not recognise appears as a null entry.
		/// </summary>
		public void Analyze()
		{
			items.Clear();
			foreach(var op in Operands)
			{
				items.Add(DADetailThumbItem.Parse(op));
			}
		}
	}
}
