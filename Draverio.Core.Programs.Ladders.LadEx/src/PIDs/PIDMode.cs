/*
 * Wraps a PID mode enum value. Handle shows a localized resource string; any other value falls
 * back to the default ToString, which gives the type name.
 */
namespace Draverio.Core.Programs.Ladders.LadExs.PIDs
{
	/// <summary>
	/// PID控制器的模式
	/// </summary>
	public class PIDMode
	{
		private Enum_PIDMode e;
		public PIDMode(Enum_PIDMode _e)
		{
			this.e = _e;
		}
		public Enum_PIDMode E { get { return this.e; } }
		public override string ToString()
		{
			if (e == Enum_PIDMode.Handle)
				return Common.Properties.Resources.PID_Handle;
			return base.ToString();
		}
	}
}
