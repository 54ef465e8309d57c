/*
 * Wraps an access-direction enum value. It gets a display name from the resource key "PID_" plus
 * the enum name, and orders instances by the enum value.
 */
using Draverio.Common.Properties;
using System;
using System.Text;

namespace Draverio.Core.Programs.Ladders.LadExs.PIDs
{
	/// <summary>
	/// PID数据区的访问者
	/// </summary>
	public class PIDAccessable : IComparable
	{
		private Enum_PIDAccessable e;
		public PIDAccessable(Enum_PIDAccessable _e)
		{
			this.e = _e;
		}
		public Enum_PIDAccessable E { get { return this.e; } }
		public override string ToString()
		{
			return Resources.ResourceManager.GetString(string.Format("PID_{0}", this.e));
		}
		public int CompareTo(object obj)
		{
			// Any object that is not a PIDAccessable, null included, compares as -1.
			if (!(obj is PIDAccessable))
				return -1;
			var _that = (PIDAccessable)obj;
			return this.e.CompareTo(_that.E);
		}
	}
}
