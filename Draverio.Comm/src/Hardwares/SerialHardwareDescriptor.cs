/*
 * Finds USB-to-serial converters on the PC by listing devices with PCDeviceViewer and reading the
 * COM number, VID and PID from three device properties. Each parsed device goes into the shared
 * static Detects list. GetUsbSerialConverters reruns that scan on every call and keeps only
 * devices matching one of the four known VID/PID pairs. GetUsbSerialConverter returns the first of
 * those, or null. Detection logging is written only when the LogUSBSerialDetection setting is
 * true.
 */
using Draverio.Common;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Draverio.Comm.Hardwares
{
	/// <summary>
	/// USB转串口设备的描述
	/// </summary>
	public class SerialHardwareDescriptor
	{
		/// <summary>
		/// A device counts as a converter only when its VID and PID both match the same numbered
		/// pair.
		/// </summary>
		public const int	VID_UsbSerialConverter_0	= 0x1A86;
		public const int	PID_UsbSerialConverter_0	= 0x7523;
		public const int	VID_UsbSerialConverter_1	= 0x04D9;
		public const int	PID_UsbSerialConverter_1	= 0xB534;
		public const int	VID_UsbSerialConverter_2	= 0x34B7;
		public const int	PID_UsbSerialConverter_2	= 0xFFFF;
		public const int	VID_UsbSerialConverter_3	= 0x2E88;
		public const int	PID_UsbSerialConverter_3	= 0x4603;
		private	string	name;
		private	int		vid;
		private	int		pid;

		/// <summary>
		/// Holds the results of the last scan for all callers; Detect clears and refills it on
		/// every call.
		/// </summary>
		private static List<SerialHardwareDescriptor> Detects = new List<SerialHardwareDescriptor>();
		private static void Detect()
		{

			if (App.MC?.GS?.LogUSBSerialDetection == true) App.Log.WriteDate("开始检测USB转串口的设备。");
			using (var pcvs = new PCDeviceViewer())
			{
				pcvs.FindAll();
				// Cleared before the refill, so devices that are no longer present drop out.
				Detects.Clear();
				foreach (var pci in pcvs.DevInfos)
				{
					PCDeviceProperty
						pcpro_matchclass = null,
						pcpro_hardwareids = null,
						pcpro_name = null;
					int
						indexOfcom = -1,
						indexOfPID = -1,
						indexOfVID = -1;
					int com = 0;
					int PID = 0;
					int VID = 0;
					if (App.MC?.GS?.LogUSBSerialDetection == true)
					{
						App.Log.WriteLine("Device : {0}", pci.Name);
						App.Log.WriteLine("\tCM_PROB = {0}", pci.CM_PROB);
					}
					foreach (var pro in pci.Props)
					{
						if (App.MC?.GS?.LogUSBSerialDetection == true) App.Log.WriteLine("\t(APIID={2}) Property {0} = {1}", pro.Name, pro.Value, pro.APIID);
						// Only the last property seen for each APIID is kept. Their roles follow
						// from the checks below: one is compared with PORTS, one is searched for
						// '(COM', and one is searched for PID and VID.
						switch (pro.APIID)
						{
							case 7: pcpro_matchclass = pro; break;
							case 1: pcpro_hardwareids = pro; break;
							case 12: pcpro_name = pro; break;
						}
					}
					if (pcpro_matchclass != null && pcpro_name != null && pcpro_hardwareids != null)
					{
						bool b = true;
						if (pcpro_matchclass.Value.ToUpper().Equals("PORTS") == false) b = false;
						// The positions are assigned inside the conditions, so all four checks run
						// and set their indexes even after an earlier check has failed.
						if ((indexOfcom = pcpro_name.Value.IndexOf("(COM")) < 0) b = false;
						if ((indexOfPID = pcpro_hardwareids.Value.IndexOf("PID")) < 0) b = false;
						if ((indexOfVID = pcpro_hardwareids.Value.IndexOf("VID")) < 0) b = false;
						if(indexOfVID<0) b = false;
						// Requires at least five characters from the start of each match, so at
						// least one character follows the four-character prefix.
						if (b && indexOfcom + 5 <= pcpro_name.Value.Length && indexOfPID + 5 <= pcpro_hardwareids.Value.Length && indexOfVID + 5 <= pcpro_hardwareids.Value.Length)
						{
							// Skips the four-character prefixes: '(COM', or 'PID'/'VID' plus one
							// separator. Example: in 'VID_1A86&PID_7523', VID starts at 0 and 4
							// points at '1', giving VID 0x1A86.
							indexOfcom += 4;
							indexOfPID += 4;
							indexOfVID += 4;
							while (indexOfcom < pcpro_name.Value.Length && char.IsDigit(pcpro_name.Value[indexOfcom])) com = com * 10 + (pcpro_name.Value[indexOfcom++] - '0');
							// Reads exactly four hex digits. If parsing fails, TryParse leaves the
							// value at 0, which matches none of the known pairs.
							int.TryParse(pcpro_hardwareids.Value.Substring(indexOfPID, 4), NumberStyles.HexNumber, null, out PID);
							int.TryParse(pcpro_hardwareids.Value.Substring(indexOfVID, 4), NumberStyles.HexNumber, null, out VID);
							var dac = new SerialHardwareDescriptor() { Name = string.Format("COM{0}", com), PID = PID, VID = VID };
							if (App.MC?.GS?.LogUSBSerialDetection == true)
							{
								App.Log.WriteLine("Detected {0}", pci.Name);
								App.Log.WriteLine("\tCOM = {0}", dac.Name);
								App.Log.WriteLine("\tVID = {0:X4}", dac.VID);
								App.Log.WriteLine("\tPID = {0:X4}", dac.PID);
							}
							Detects.Add(dac);
						}
					}
				}
			}
		}
		/// <summary>
		/// 获取第一个已知的USB转串口设备。
		/// </summary>
		/// <returns>设备描述，没有时为null</returns>
		public static SerialHardwareDescriptor	GetUsbSerialConverter()	{ var tpl = GetUsbSerialConverters(); if ( tpl == null ) return null; return tpl.FirstOrDefault(); }
		/// <summary>
		/// 获取所有已知的USB转串口设备。
		/// </summary>
		/// <returns>设备描述列表</returns>
		public static IList<SerialHardwareDescriptor>	GetUsbSerialConverters() {
			// Every call runs a full device enumeration, so the result reflects the hardware at
			// the moment of the call.
			Detect();
			return
				Detects.Where(_hw =>
					(_hw.PID == PID_UsbSerialConverter_0 && _hw.VID == VID_UsbSerialConverter_0) ||
					(_hw.PID == PID_UsbSerialConverter_1 && _hw.VID == VID_UsbSerialConverter_1) ||
					(_hw.PID == PID_UsbSerialConverter_2 && _hw.VID == VID_UsbSerialConverter_2) ||
					(_hw.PID == PID_UsbSerialConverter_3 && _hw.VID == VID_UsbSerialConverter_3)
				).ToList();
		}
		public	string	Name {
			get { return name; }
			set { name = value; }
		}
		public	int		VID {
			get { return vid; }
			set { vid = value; }
		}
		public int PID
		{
			get { return pid; }
			set { pid = value; }
		}
	}
}
