/*
 * Wraps a device interruption as a special input key, showing its ID after a "K" prefix as the
 * text and the interruption's own string as the comment.
 */
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Values;

namespace Draverio.View.Programs.Ladders
{
	public class InterruptionIdKey : ISpecialInputKey
	{
		private IDeviceInterruption core;
		public InterruptionIdKey(IDeviceInterruption _core)
		{
			core = _core;
		}
		public IDeviceInterruption Core
		{
			get { return core; }
		}
		public string Text
		{
			get { return "K" + core.ID.ToString(); }
		}
		public string Comment
		{
			get { return core.ToString(); }
		}
	}
}
