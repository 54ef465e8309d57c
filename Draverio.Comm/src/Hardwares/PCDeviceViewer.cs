using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace Draverio.Comm.Hardwares
{
	/// <summary>
	/// Lists the devices present on this computer through the Windows SetupAPI, each with its
	/// problem code and a few registry properties (APIID is the SPDRP code of the property).
	/// </summary>
	public class PCDeviceViewer : IDisposable
	{
		private readonly List<PCDeviceInfo> devinfos = new List<PCDeviceInfo>();
		private IntPtr set = INVALID_HANDLE;

		/// <summary>
		/// SPDRP codes read for each device, with their names.
		/// </summary>
		private static readonly (int, string)[] Read = { (0, "DeviceDesc"), (1, "HardwareID"), (7, "Class"), (12, "FriendlyName") };

		public IList<PCDeviceInfo> DevInfos { get { return devinfos; } }

		public void FindAll()
		{
			devinfos.Clear();
			Dispose();
			set = SetupDiGetClassDevs(IntPtr.Zero, null, IntPtr.Zero, DIGCF_PRESENT | DIGCF_ALLCLASSES);
			if (set == INVALID_HANDLE)
				return;
			var data = new SP_DEVINFO_DATA { cbSize = Marshal.SizeOf<SP_DEVINFO_DATA>() };
			for (int i = 0; SetupDiEnumDeviceInfo(set, i, ref data); i++)
			{
				var info = new PCDeviceInfo();
				int status, problem;
				info.CM_PROB = CM_Get_DevNode_Status(out status, out problem, data.DevInst, 0) == 0 ? problem : -1;
				foreach (var (apiid, name) in Read)
				{
					var value = GetProperty(ref data, apiid);
					if (value != null)
						info.Props.Add(new PCDeviceProperty(apiid, name, value));
					if (apiid == 0)
						info.Name = value ?? string.Empty;
				}
				devinfos.Add(info);
			}
		}

		private string GetProperty(ref SP_DEVINFO_DATA data, int apiid)
		{
			var buffer = new byte[1024];
			int regtype, size;
			if (!SetupDiGetDeviceRegistryProperty(set, ref data, apiid, out regtype, buffer, buffer.Length, out size))
				return null;
			// REG_MULTI_SZ lists are joined with ';'.
			return Encoding.Unicode.GetString(buffer, 0, size).TrimEnd('\0').Replace('\0', ';');
		}

		public void Dispose()
		{
			if (set != INVALID_HANDLE)
				SetupDiDestroyDeviceInfoList(set);
			set = INVALID_HANDLE;
		}

		private static readonly IntPtr INVALID_HANDLE = new IntPtr(-1);
		private const int DIGCF_PRESENT = 0x02;
		private const int DIGCF_ALLCLASSES = 0x04;

		[StructLayout(LayoutKind.Sequential)]
		private struct SP_DEVINFO_DATA
		{
			public int cbSize;
			public Guid ClassGuid;
			public int DevInst;
			public IntPtr Reserved;
		}

		[DllImport("setupapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern IntPtr SetupDiGetClassDevs(IntPtr classguid, string enumerator, IntPtr hwndparent, int flags);

		[DllImport("setupapi.dll", SetLastError = true)]
		private static extern bool SetupDiEnumDeviceInfo(IntPtr set, int index, ref SP_DEVINFO_DATA data);

		[DllImport("setupapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern bool SetupDiGetDeviceRegistryProperty(IntPtr set, ref SP_DEVINFO_DATA data, int property, out int regtype, byte[] buffer, int buffersize, out int requiredsize);

		[DllImport("setupapi.dll", SetLastError = true)]
		private static extern bool SetupDiDestroyDeviceInfoList(IntPtr set);

		[DllImport("cfgmgr32.dll")]
		private static extern int CM_Get_DevNode_Status(out int status, out int problem, int devinst, int flags);
	}

	/// <summary>
	/// One device of PCDeviceViewer.
	/// </summary>
	public class PCDeviceInfo
	{
		public string Name { get; set; } = string.Empty;
		/// <summary>
		/// The device's problem code (CM_PROB_...), 0 when it works, -1 when unknown.
		/// </summary>
		public int CM_PROB { get; set; }
		public IList<PCDeviceProperty> Props { get; } = new List<PCDeviceProperty>();
	}

	/// <summary>
	/// One registry property of a device.
	/// </summary>
	public class PCDeviceProperty
	{
		public PCDeviceProperty(int apiid, string name, string value)
		{
			APIID = apiid;
			Name = name;
			Value = value;
		}

		public int APIID { get; }
		public string Name { get; }
		public string Value { get; }
	}
}
