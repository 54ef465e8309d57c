/*
 * Wraps a PID parameter enum value. It takes its display name from the resource key "PID_" plus
 * the enum name, and orders instances by the enum value.
 */
using Draverio.Common.Properties;
using System;
using System.Text;

namespace Draverio.Core.Programs.Ladders.LadExs.PIDs
{
	/// <summary>
	/// PID控制器的参数
	/// </summary>
	public class PIDParameter : IComparable
	{
		private Enum_PIDParameter e;
		public PIDParameter(Enum_PIDParameter _e)
		{
			this.e = _e;
		}
		public Enum_PIDParameter E { get { return this.e; } }
		public override string ToString()
		{
			return Resources.ResourceManager.GetString(string.Format("PID_{0}", this.e));
		}
		public int CompareTo(object obj)
		{
			// Any object that is not a PIDParameter, null included, compares as -1.
			if (!(obj is PIDParameter))
				return -1;
			var _that = (PIDParameter)obj;
			return this.e.CompareTo(_that.E);
		}
	}
}
