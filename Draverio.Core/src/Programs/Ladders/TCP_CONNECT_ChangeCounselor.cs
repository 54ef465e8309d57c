/*
 * Watches a ladder unit across a device change. Before the change, it reports a message when the
 * old device has the TCPConnectExtension property set and the new one does not. After the change,
 * it refreshes the unit's type from its enum value.
 */
using System.Collections.Generic;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common;

namespace Draverio.Core.Programs.Ladders
{
	/// <summary>
	/// 对机器的改变的顾问。
	/// </summary>
	public class TCP_CONNECT_ChangeCounselor : IDeviceChangeCounselor
	{
		private ILadUnit unit;
		public TCP_CONNECT_ChangeCounselor(ILadUnit _unit)
		{
			this.unit = _unit;
		}

		public ILadUnit Unit => this.unit;

		public IEnumerable<string> HappensWhileChange(IDevice old_device, IDevice new_device)
		{
			bool b1 = false, b2 = false;
			// A missing device or property leaves its flag false. So only old true with new false,
			// including a null new device, produces the message.
			old_device?.Properties?.TryGet("TCPConnectExtension", out b1);
			new_device?.Properties?.TryGet("TCPConnectExtension", out b2);
			if (b1 && (b2 == false))
			{
				yield return Draverio.Common.Properties.Resources.Message_UnsupportingDomainNameAndDNSInput;
			}
			yield break; 
		}

		public void ExecuteAfterChanged(IDevice old_device, IDevice new_device)
		{
			if (unit.Type == null)
				return;
			// Replaces the unit's type with whatever LadUnitType.Get returns for the same enum
			// value; a unit without a type is left untouched.
			unit.Type = LadUnitType.Get(unit.Type.E);
		}
	}
}
