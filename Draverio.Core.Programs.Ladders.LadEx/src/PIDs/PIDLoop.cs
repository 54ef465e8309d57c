/*
 * Identifies a PID control loop by integer ID and displays it as K followed by the ID, so ID 3
 * shows as K3.
 */
namespace Draverio.Core.Programs.Ladders.LadExs.PIDs
{
	/// <summary>
	/// 控制回路
	/// </summary>
	public class PIDLoop
	{
		private int id;
		public PIDLoop(int _id)
		{
			this.id = _id;
		}
		public override string ToString()
		{
			return string.Format("K{0}", this.id);
		}
		public int ID { get { return this.id; } }
	}
}
