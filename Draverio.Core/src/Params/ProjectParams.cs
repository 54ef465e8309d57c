/*
 * Gathers one project's PLC settings and moves them between storage and transfer forms. The
 * settings cover the serial, USB, network and CAN ports, passwords, input filter, power-loss hold,
 * expansion modules, analog channels and several smaller groups, and each group is a child object
 * created with this instance as its owner. The same settings can be read from or written to
 * project XML, a sectioned binary stream, located file headers from FileFormat, the byte buffer
 * exchanged with the device, a variable system at fixed offsets, and another IProjectParams.
 * Assigning NewDevice refreshes the device-dependent children, rebinds the port descriptions and
 * then raises CommInfosChanged. Property notifications always come in pairs: IvProp0 before the
 * change and IvProp1 after it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Security.Cryptography;
using System.Xml.Linq;
using System.ComponentModel;
using Draverio.Common;
using Draverio.Common.Files;
using Draverio.Common.Params;
using Draverio.Common.Comm;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Comm.Ports;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Collection;
using Draverio.Core.Params;
using Draverio.Core.Progresses;
using Draverio.Core.Programs.Devices;
using Draverio.Core.Programs.Ladders;

namespace Draverio.Core.Params
{
	/// <summary>
	/// 基本设置等信息的类
	/// </summary>
	public class ProjectParams :IProjectParams, IDisposable, INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// Backing field for Parent. The setter raises change notifications, and the version checks
		/// in Load(BinaryReader) and the project password hand-off in Load(IProjectParams) read
		/// this field.
		/// </summary>
		private Project parent;
		/// <summary>
		/// The device currently selected for the project. DeviceList, SubDeviceList,
		/// NewDeviceAncestor and the port Info bindings made in _SetNewDevice are all derived from
		/// it.
		/// </summary>
		private IDevice newdevice;//新设备信息
		private PLCCommParams com232;//232 COM1
		private PLCCommParams com485;//485 COM
		private PLCCommParams com2;//232/485 COM2
		/// <summary>
		/// Backs both Com2RT and Com3, so those two properties return the same object.
		/// </summary>
		private PLCCommParams com2rt;//232/485 COM2 设置串口和网口
		private PLCCommParams com4;//232/485 COM4
		private UsbParams usb;
		private NetParams net;
		private CANCommParams comcan;
		private PasswordParams password;
		private FilterParams filter;
		private HoldParams hold;//掉电保持时间
		private ExModParams exmods;
		private AnalogParams analog;
		private OtherParams other;
		private HighCounterParams highcounter;
		private IORelinkParams iorelink;
		private PlaneContactParams planecontact;
		private PulseParams pulse;

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="_parent">父对象</param>
		public ProjectParams(Project _parent)
		{
			parent = _parent;
			// This is a raw field write, not the setter, because the child parameter objects that
			// _SetNewDevice refreshes do not exist yet at this point.
			newdevice = Parent?.Device;
			com232 = new PLCCommParams(this);
			com485 = new PLCCommParams(this);
			com2 = new PLCCommParams(this);
			com2rt = new PLCCommParams(this);
			com4 = new PLCCommParams(this);
			usb = new UsbParams(this);
			net = new NetParams(this);
			comcan = new CANCommParams(this);
			password = new PasswordParams(this);
			hold = new HoldParams(this);
			exmods = new ExModParams(this);
			filter = new FilterParams(this);
			analog = new AnalogParams(this);
			other = new OtherParams(this);
			highcounter = new HighCounterParams(this);
			iorelink = new IORelinkParams(this);
			planecontact = new PlaneContactParams(this);
			pulse = new PulseParams(this);

			// The field is reset to null so that the setter call below sees a real change.
			// _SetNewDevice returns early when the value is unchanged, so without this reset the
			// children and port infos would never be set up.
			newdevice = null;
			// Going through the property raises the Parent changing and changed events.
			Parent = _parent;
			NewDevice = Parent?.Device;

			// Gives COM2 its defaults: 115200 baud, TCP/IP master, optional type mask, Ethernet.
			// If BaudRateList has no 115200 entry, FirstOrDefault returns null and BaudRate
			// becomes null.
			com2.BaudRate = com2.BaudRateList.FirstOrDefault(_baudrate => _baudrate.Value == 115200);
			com2.ComType = Enum_PLCCommTypes.TCPIPMaster;
			com2.ComTypeMask = Enum_PLCCommTypeMask.Optional;
			com2.IsEtherNet = true;

		}

		/// <summary>
		/// 释放函数
		/// </summary>
		public void Dispose()
		{
			// Parent is cleared first, which raises its notifications. The listed children are
			// then disposed and their fields set to null. After this call, the property getters no
			// longer have objects to return.
			Parent = null;
			com232?.Dispose();
			com485?.Dispose();
			com2?.Dispose();
			com2rt?.Dispose();
			com4?.Dispose();
			usb?.Dispose();
			net?.Dispose();
			comcan?.Dispose();
			password?.Dispose();
			hold?.Dispose();
			exmods?.Dispose();
			filter?.Dispose();
			analog?.Dispose();
			other?.Dispose();

			com232 = null;
			com485 = null;
			com2 = null;
			com2rt = null;
			com4 = null;
			usb = null;
			net = null;
			comcan = null;
			password = null;
			hold = null;
			exmods = null;
			filter = null;
			analog = null;
			other = null;
		}

		/// <summary>
		/// 属性:项目
		/// </summary>
		public Project Parent
		{
			get
			{ return parent; }
			set
			{ _SetParent(value); }
		}
		/// <summary>
		/// Reference For IProjectParams
		/// </summary>
		IProject IProjectParams.Parent
		{
			get
			{ return Parent; }
		}

		/// <summary>
		/// 属性:新设备信息
		/// </summary>
		public IDevice NewDevice
		{
			get
			{ return newdevice; }
			set
			{ _SetNewDevice(value); }
		}
		/// <summary>
		/// 属性:新设备的父设备信息，如果没有父级则就是新设备的信息
		/// </summary>
		public IDevice NewDeviceAncestor
		{
			// Returns the device's parent if it has one, otherwise the device itself. Returns null
			// when no device is set.
			get
			{ return newdevice?.Parent ?? newdevice; }
			// Goes through _SetNewDeviceAncestor. That method only changes NewDevice when the
			// given value differs from the current ancestor.
			set
			{ _SetNewDeviceAncestor(value); }
		}

		/// <summary>
		/// 属性:新设备列表
		/// </summary>
		public IList<IDevice> DeviceList
		{
			get
			{
				// The catalogue is chosen by the current device. The RT1061 flag is checked before
				// the series. A null device, or a series not listed here, falls back to the PLC
				// catalogue. Each read builds a new list.
				if (newdevice?.IsRT1061 ?? false)
				{
					return DeviceSeries.PLC_RT1061.Devices.Cast<IDevice>().ToList();
				}
				else if (newdevice?.Series?.E == Enum_DeviceSeries.AIO)
				{
					return DeviceSeries.AIO.Devices.Cast<IDevice>().ToList();
				}
				else if (newdevice?.Series?.E == Enum_DeviceSeries.AIO_GT)
				{
					return DeviceSeries.AIO_GT.Devices.Cast<IDevice>().ToList();
				}
				else if (newdevice?.Series?.E == Enum_DeviceSeries.MC)
				{
					return DeviceSeries.MC.Devices.Cast<IDevice>().ToList();
				}
				else if (newdevice?.Series?.E == Enum_DeviceSeries.PLC_Bus)
				{
					return DeviceSeries.PLC_Bus.Devices.Cast<IDevice>().ToList();
				}
				else
				{
					return DeviceSeries.PLC.Devices.Cast<IDevice>().ToList();
				}
			}
		}
		/// <summary>
		/// 属性:新设备二级列表
		/// </summary>
		public IList<IDevice> SubDeviceList
		{
			get
			{
				// Builds a new list on each read: the ancestor first, then its Children. For
				// example, a base model with two variants yields three entries. When no device is
				// set, the list is empty.
				List<IDevice> devices = new List<IDevice>();
				if (NewDeviceAncestor != null)
				{
					devices.Add(NewDeviceAncestor);
					devices.AddRange(NewDeviceAncestor.Children);
				}
				return devices;
			}
		}

		/// <summary>
		/// 通信参数 232
		/// </summary>
		public PLCCommParams Com232
		{
			get
			{
				// Every read first removes unsupported baud rates from this port's list, so
				// reading the property has a side effect on the port.
				com232.Remove_UnsupportedBaudRate();
				return com232;
			}
		}
		/// <summary>
		/// The explicit interface members forward to the public properties, so callers using the
		/// interface get the same baud-rate trimming.
		/// </summary>
		IPLCCommParams IProjectParams.Com232
		{
			get
			{ return Com232; }
		}
		/// <summary>
		/// 通信参数 485
		/// </summary>
		public PLCCommParams Com485
		{
			get
			{
				com485.Remove_UnsupportedBaudRate();
				return com485;
			}
		}
		IPLCCommParams IProjectParams.Com485
		{
			get
			{ return Com485; }
		}
		/// <summary>
		/// 通信参数 2 该2口是232口（232/485）或者485口（可以是自己选择）
		/// </summary>
		public PLCCommParams Com2
		{
			get
			{
				com2.Remove_UnsupportedBaudRate();
				return com2;
			}
		}
		IPLCCommParams IProjectParams.Com2
		{
			get
			{ return Com2; }
		}
		/// <summary>
		/// 通信参数 2 rt
		/// </summary>
		public PLCCommParams Com2RT
		{
			get
			{
				com2rt.Remove_UnsupportedBaudRate();
				return com2rt;
			}
		}
		IPLCCommParams IProjectParams.Com2RT
		{
			get
			{ return Com2RT; }
		}
		/// <summary>
		/// 通信参数 3 rt
		/// </summary>
		public PLCCommParams Com3
		{
			// Trims and returns com2rt, the same object that Com2RT returns.
			get
			{
				com2rt.Remove_UnsupportedBaudRate();
				return com2rt;
			}
		}
		IPLCCommParams IProjectParams.Com3
		{
			get
			{ return Com3; }
		}
		/// <summary>
		/// COM4 parameters. Like the other serial ports, its list of unsupported baud rates is
		/// trimmed on each read.
		/// </summary>
		public PLCCommParams Com4
		{
			get
			{
				com4.Remove_UnsupportedBaudRate();
				return com4;
			}
		}
		IPLCCommParams IProjectParams.Com4
		{
			get
			{ return Com4; }
		}

		/// <summary>
		/// USB 通信参数
		/// </summary>
		public UsbParams Usb
		{
			get
			{ return usb; }
		}
		IUsbParams IProjectParams.Usb
		{
			get
			{ return Usb; }
		}
		/// <summary>
		/// Net 通信参数
		/// </summary>
		public NetParams Net
		{
			get
			{ return net; }
		}
		INetParams IProjectParams.Net
		{
			get
			{ return Net; }
		}
		/// <summary>
		/// CAN 通信参数
		/// </summary>
		public CANCommParams ComCAN
		{
			get
			{ return comcan; }
		}
		ICANCommParams IProjectParams.ComCAN
		{
			get
			{ return ComCAN; }
		}

		/// <summary>
		/// 密码 参数
		/// </summary>
		public PasswordParams Password
		{
			get
			{ return password; }
		}
		IPasswordParams IProjectParams.Password
		{
			get
			{ return Password; }
		}

		/// <summary>
		/// 滤波 参数
		/// </summary>
		public FilterParams Filter
		{
			get
			{ return filter; }
		}
		IFilterParams IProjectParams.Filter
		{
			get
			{ return Filter; }
		}
		/// <summary>
		/// 掉电保持 参数
		/// </summary>
		public HoldParams Hold
		{
			get
			{ return hold; }
		}
		IHoldParams IProjectParams.Hold
		{
			get
			{ return Hold; }
		}
		/// <summary>
		/// 扩展模块 参数
		/// </summary>
		public ExModParams ExMods
		{
			get
			{ return exmods; }
		}
		IExModParams IProjectParams.ExMods
		{
			get
			{ return ExMods; }
		}
		/// <summary>
		/// 模拟量信号 参数
		/// </summary>
		public AnalogParams Analog
		{
			get
			{ return analog; }
		}
		IAnalogParams IProjectParams.Analog
		{
			get
			{ return Analog; }
		}
		/// <summary>
		/// 其他 参数
		/// </summary>
		public OtherParams Other
		{
			get
			{ return other; }
		}
		IOtherParams IProjectParams.Other
		{
			get
			{ return Other; }
		}
		/// <summary>
		/// 高速计数器 参数
		/// </summary>
		public HighCounterParams HighCounter
		{
			get
			{ return highcounter; }
		}
		IHighCounterParams IProjectParams.HighCounter
		{
			get
			{ return this.HighCounter; }
		}
		/// <summary>
		/// IO直连 参数
		/// </summary>
		public IORelinkParams IORelink
		{
			get
			{ return iorelink; }
		}
		IIORelinkParams IProjectParams.IORelink
		{
			get
			{ return IORelink; }
		}
		/// <summary>
		/// 面触点 参数
		/// </summary>
		public PlaneContactParams PlaneContact
		{
			get
			{ return planecontact; }
		}
		IPlaneContactParams IProjectParams.PlaneContact
		{
			get
			{ return PlaneContact; }
		}
		/// <summary>
		/// 脉冲 参数
		/// </summary>
		public PulseParams Pulse
		{
			get
			{ return pulse; }
		}
		IPulseParams IProjectParams.Pulse
		{
			get
			{ return Pulse; }
		}

		/// <summary>
		/// Raises the changing and changed events even when the new value equals the current one.
		/// </summary>
		protected void _SetParent(Project value)
		{
			IvProp0("Parent");
			parent = value;
			IvProp1("Parent");
		}

		protected void _SetNewDevice(IDevice value)
		{
			// A null value is ignored, so NewDevice cannot be cleared through the setter.
			// Reassigning the same device is also ignored.
			if (value == null)
				return;
			if (newdevice == value)
				return;
			// A device counts as a new series only if it is not a child of the current device, not
			// the current device's parent, and not a sibling under the same parent. When no device
			// is set yet, all three tests pass, so the first assignment counts as a new series.
			// Switching from a variant back to its base model does not.
			bool isnewseries = (newdevice?.Children?.Any(child => (child == value)) != true)
				&& (newdevice?.Parent != value)
				&& (newdevice?.Parent?.Children?.Any(child => (child == value)) != true);

			// The changing events for NewDevice and the two properties derived from it are all
			// raised before the field changes. Their changed events are all raised after it.
			IvProp0("NewDevice");
			IvProp0("NewDeviceAncestor");
			IvProp0("SubDeviceList");
			newdevice = value;
			IvProp1("NewDevice");
			IvProp1("NewDeviceAncestor");
			IvProp1("SubDeviceList");

			// The children are refreshed only after newdevice holds the new value. Analog gets
			// IvNewDevice for a new series and IvNewDevice_Sub within the same family.
			exmods.IvNewDevice();
			filter.IvNewDevice();
			hold.IvNewDevice();
			if (isnewseries)
				analog.IvNewDevice();
			else
				analog.IvNewDevice_Sub();
			net.IvNewDevice();

			//修改时修改新的COM口信息
			if (newdevice != null)
			{
				// ComIndex selects the port by position: 0 is com232, 1 is com485, 2 is com2.
				// com2rt and com4 are never rebound here.
				List<PLCCommParams> coms = new List<PLCCommParams>()
				{
					com232, com485, com2
				};
				// Infos are cleared first, so a port that the new device does not describe ends up
				// with a null Info rather than a stale one.
				foreach (PLCCommParams param in coms) { param.Info = null; }
				foreach (IDeviceCOMInfo comi in newdevice.COMInfos)
				{
					// Entries whose ComIndex is outside 0 to 2 are skipped, so an index of 3 or -1
					// has no effect.
					if (comi.ComIndex < 0 || comi.ComIndex >= coms.Count())
					{
						continue;
					}
					coms[comi.ComIndex].Info = comi;
				}
				//修改时修改新的NET口信息
				net.Info = newdevice.NETInfo;
			}

			// Raised after every accepted device change, once the port and net infos have been
			// rebound.
			CommInfosChanged?.Invoke(this, new EventArgs());
		}

		protected void _SetNewDeviceAncestor(IDevice value)
		{
			// When the value already is the current ancestor, nothing changes. Otherwise the
			// picked device itself becomes NewDevice, so its own parent becomes the new ancestor.
			if (NewDeviceAncestor == value)
				return;
			NewDevice = value;
		}
		
		/// <summary>
		/// 保存
		/// </summary>
		/// <param name="xe">写入对象</param>
		public void Save(XElement xe)
		{
		}
		/// <summary>
		/// 加载
		/// </summary>
		/// <param name="xe">加载对象</param>
		public void Load(XElement xe)
		{
			// Each section is read only if its element exists. A missing element leaves that
			// group's current values untouched. The net, com2, CAN and other groups are not read
			// from XML.
			XElement element;
			if ((element = xe.Element("CommunicationInterfaceParams232")) != null)
				com232.Load(element);
			if ((element = xe.Element("CommunicationInterfaceParams485")) != null)
				com485.Load(element);
			//如果有其他232通讯口，都维护检查是否有这个参数
			if ((element = xe.Element("USBCommunicationParams")) != null)
				usb.Load(element);
			if ((element = xe.Element("PasswordParams")) != null)
				password.Load(element);
			if ((element = xe.Element("FilterParams")) != null)
				filter.Load(element);
			if ((element = xe.Element("HoldingSectionParams")) != null)
				hold.Load(element);
			if ((element = xe.Element("AnalogQuantityParams")) != null)
				analog.Load(element);
			if ((element = xe.Element("ExpansionModuleParams")) != null)
				exmods.Load(element);
		}
		/// <summary>
		/// 保存
		/// </summary>
		/// <param name="bw">写入对象</param>
		public void Save(BinaryWriter bw)
		{
		}
		/// <summary>
		/// 加载
		/// </summary>
		/// <param name="br">加载对象</param>
		public void Load(BinaryReader br)
		{
			//基本232通信参数
			br.ReadUInt16();
			// Each section is preceded by a 2-byte value that is read and discarded. The sections
			// must be read in exactly this order for the stream to line up.
			com232.Load(br);

			//基本485通信参数
			br.ReadUInt16();
			com485.Load(br);

			//USB通信参数
			br.ReadUInt16();
			usb.Load(br);

			//密码信息
			br.ReadUInt16();
			password.Load(br);

			//直接编程还是上传
			br.ReadUInt16();
			other.Load(br);

			//掉电保持
			br.ReadUInt16();
			hold.Load(br);

			//模拟量信号
			br.ReadUInt16();
			analog.Load(br);

			//模块信息
			br.ReadUInt16();
			exmods.Load(br);

			// 滤波设置
			if (parent.Version.CompareTo(2, 2, 4) >= 0)
			{
				// The filter section is present only when the parent project's version is 2.2.4 or
				// later. This check requires parent to be non-null.
				br.ReadUInt16();
				filter.Load(br);
			}
		}


		/// <summary>
		/// 保存文件的头
		/// </summary>
		/// <param name="header">文件头</param>
		public void Save(ProjectParamsHeader header)
		{
			// Each section follows the same steps: allocate a header of the section's type, store
			// its location in the matching project-header field, then let the child fill the
			// header. Load(ProjectParamsHeader) reads the sections back through those stored
			// locations.
			LocatedFileHeader fh;
			fh = FileFormat.AllocHeader(FileHeaderTypes.CommunicationParams, -1);
			CommunicationParamsHeader ch = (CommunicationParamsHeader)fh.Header;
			header.lpCom232 = fh.LPHeader;
			com232.Save(ch);

			fh = FileFormat.AllocHeader(FileHeaderTypes.CommunicationParams, -1);
			ch = (CommunicationParamsHeader)fh.Header;
			header.lpCom485 = fh.LPHeader;
			com485.Save(ch);

			fh = FileFormat.AllocHeader(FileHeaderTypes.USBParams, -1);
			USBParamsHeader uh = (USBParamsHeader)fh.Header;
			header.lpUsb = fh.LPHeader;
			usb.Save(uh);

			fh = FileFormat.AllocHeader(FileHeaderTypes.PasswordParams, -1);
			PasswordHeader ph = (PasswordHeader)fh.Header;
			header.lpPassword = fh.LPHeader;
			password.Save(ph);

			fh = FileFormat.AllocHeader(FileHeaderTypes.OtherParams, -1);
			OtherParamsHeader oh = (OtherParamsHeader)fh.Header;
			header.lpOther = fh.LPHeader;
			other.Save(oh);

			fh = FileFormat.AllocHeader(FileHeaderTypes.HoldingSection, -1);
			HoldingSectionHeader hh = (HoldingSectionHeader)fh.Header;
			header.lpHolding = fh.LPHeader;
			hold.Save(hh);

			fh = FileFormat.AllocHeader(FileHeaderTypes.AIOAnalogParamsEx, -1);
			AIOAnalogParamsHeader ah = (AIOAnalogParamsHeader)fh.Header;
			header.lpAnalog = fh.LPHeader;
			analog.Save(ah);

			fh = FileFormat.AllocHeader(FileHeaderTypes.ExpansionParam, -1);
			ExpansionHeader eh = (ExpansionHeader)fh.Header;
			header.lpExpansion = fh.LPHeader;
			exmods.Save(eh);

			fh = FileFormat.AllocHeader(FileHeaderTypes.FilterParams, -1);
			FilterHeader fih = (FilterHeader)fh.Header;
			header.lpFilter = fh.LPHeader;
			filter.Save(fih);
			
			// Each is test runs independently. A header whose type matches several of these
			// classes receives every matching section.
			if (header is ProjectParamsHeader_Version_2_3_6)
			{
				ProjectParamsHeader_Version_2_3_6 rh = (ProjectParamsHeader_Version_2_3_6)header;
				fh = FileFormat.AllocHeader(FileHeaderTypes.NetParams, -1);
				NetParamsHeader nh = (NetParamsHeader)fh.Header;
				rh.lpNet = fh.LPHeader;
				net.Save(nh);
			}
			if (header is ProjectParamsHeader_Version_2_3_7)
			{
				ProjectParamsHeader_Version_2_3_7 rh = (ProjectParamsHeader_Version_2_3_7)header;
				fh = FileFormat.AllocHeader(FileHeaderTypes.CommunicationParams, -1);
				CommunicationParamsHeader ch1 = (CommunicationParamsHeader)fh.Header;
				rh.lpCom2 = fh.LPHeader;
				com2.Save(ch1);
			}
			if (header is ProjectParamsHeader_Version_2_3_11)
			{
				ProjectParamsHeader_Version_2_3_11 rh = (ProjectParamsHeader_Version_2_3_11)header;
				// The analog settings are written a second time, into their own header referenced
				// by lpaioanalog.
				fh = FileFormat.AllocHeader(FileHeaderTypes.AIOAnalogParamsEx, -1);
				AIOAnalogParamsHeader ah1 = (AIOAnalogParamsHeader)fh.Header;
				rh.lpaioanalog = fh.LPHeader;
				analog.Save(ah1);
			}
			if (header is ProjectParamsHeader_Version_2_3_15)
			{
				ProjectParamsHeader_Version_2_3_15 rh = (ProjectParamsHeader_Version_2_3_15)header;
				fh = FileFormat.AllocHeader(FileHeaderTypes.CommunicationParams, -1);
				CommunicationParamsHeader ch1 = (CommunicationParamsHeader)fh.Header;
				rh.lpCom2RT = fh.LPHeader;
				com2rt.Save(ch1);
			}
			if (header is ProjectParamsHeader_V3_0_10)
			{
				ProjectParamsHeader_V3_0_10 rh = (ProjectParamsHeader_V3_0_10)header;
				fh = FileFormat.AllocHeader(FileHeaderTypes.CANCommParams, -1);
				CANCommParamsHeader_V3_0_10 ch1 = (CANCommParamsHeader_V3_0_10)fh.Header;
				rh.lpCANComm = fh.LPHeader;
				ComCAN.Save(ch1);
			}
		}
		/// <summary>
		/// 加载文件的头
		/// </summary>
		/// <param name="header">文件头</param>
		public void Load(ProjectParamsHeader header)
		{
			// Progress reporting is optional. When a file-load progress is active, ByteLoaded is
			// moved to each section's location before that section is read.
			FormattedFileLoadProgress progress = Common.App.MC.Pro?.Progress as FormattedFileLoadProgress;

			if(progress!=null)progress.ByteLoaded = header.lpCom232;
			CommunicationParamsHeader com232i = (CommunicationParamsHeader)FileFormat.GetHeader(header.lpCom232, FileHeaderTypes.CommunicationParams);
			com232.Load(com232i);
			
			if (progress != null) progress.ByteLoaded = header.lpCom485;
			CommunicationParamsHeader com485i = (CommunicationParamsHeader)FileFormat.GetHeader(header.lpCom485, FileHeaderTypes.CommunicationParams);
			com485.Load(com485i);

			if (progress != null) progress.ByteLoaded = header.lpUsb;
			USBParamsHeader usbi = (USBParamsHeader)FileFormat.GetHeader(header.lpUsb, FileHeaderTypes.USBParams);
			usb.Load(usbi);

			if (progress != null) progress.ByteLoaded = header.lpPassword;
			PasswordHeader passwordi = (PasswordHeader)FileFormat.GetHeader(header.lpPassword, FileHeaderTypes.PasswordParams);
			password.Load(passwordi);

			if (progress != null) progress.ByteLoaded = header.lpOther;
			OtherParamsHeader otheri = (OtherParamsHeader)FileFormat.GetHeader(header.lpOther, FileHeaderTypes.OtherParams);
			other.Load(otheri);

			if (progress != null) progress.ByteLoaded = header.lpHolding;
			HoldingSectionHeader holdi = (HoldingSectionHeader)FileFormat.GetHeader(header.lpHolding, FileHeaderTypes.HoldingSection);
			hold.Load(holdi);

			if (progress != null) progress.ByteLoaded = header.lpAnalog;
			AIOAnalogParamsHeader analogi = (AIOAnalogParamsHeader)FileFormat.GetHeader(header.lpAnalog, FileHeaderTypes.AIOAnalogParamsEx);
			// Only the analog header is checked for null. When it is absent, the analog settings
			// keep their current values.
			if(analogi!=null)
				analog.Load(analogi);

			if (progress != null) progress.ByteLoaded = header.lpExpansion;
			ExpansionHeader expi = (ExpansionHeader)FileFormat.GetHeader(header.lpExpansion, FileHeaderTypes.ExpansionParam);
			exmods.Load(expi);

			if (progress != null) progress.ByteLoaded = header.lpFilter;
			FilterHeader fi = (FilterHeader)FileFormat.GetHeader(header.lpFilter, FileHeaderTypes.FilterParams);
			filter.Load(fi);

			if (header is ProjectParamsHeader_Version_2_3_6)
			{
				ProjectParamsHeader_Version_2_3_6 nh = (ProjectParamsHeader_Version_2_3_6)header;

				if (progress != null) progress.ByteLoaded = nh.lpNet;
				NetParamsHeader netforprojecti = (NetParamsHeader)FileFormat.GetHeader(nh.lpNet, FileHeaderTypes.NetParams);
				net.Load(netforprojecti);

			}
			else
			{
				// A header without a net section puts the network parameters into protocol work
				// mode instead of leaving their prior values.
				net.SetWorkModeAsProtocol();
			}
			if (header is ProjectParamsHeader_Version_2_3_7)
			{
				ProjectParamsHeader_Version_2_3_7 nh = (ProjectParamsHeader_Version_2_3_7)header;

				if (progress != null) progress.ByteLoaded = nh.lpCom2;
				CommunicationParamsHeader com2i = (CommunicationParamsHeader)FileFormat.GetHeader(nh.lpCom2, FileHeaderTypes.CommunicationParams);
				com2.Load(com2i);
			}
			if (header is ProjectParamsHeader_Version_2_3_11)
			{
				ProjectParamsHeader_Version_2_3_11 nh = (ProjectParamsHeader_Version_2_3_11)header;

				if (progress != null) progress.ByteLoaded = nh.lpaioanalog;
				AIOAnalogParamsHeader ais = (AIOAnalogParamsHeader)FileFormat.GetHeader(nh.lpaioanalog, FileHeaderTypes.AIOAnalogParamsEx);
				// When present, this section is loaded after the lpAnalog one, so its values take
				// precedence.
				analog.Load(ais);
			}
			if (header is ProjectParamsHeader_Version_2_3_15)
			{
				ProjectParamsHeader_Version_2_3_15 nh = (ProjectParamsHeader_Version_2_3_15)header;

				if (progress != null) progress.ByteLoaded = nh.lpCom2RT;
				CommunicationParamsHeader com2i = (CommunicationParamsHeader)FileFormat.GetHeader(nh.lpCom2RT, FileHeaderTypes.CommunicationParams);
				com2rt.Load(com2i);
			}
			if (header is ProjectParamsHeader_V3_0_10)
			{
				ProjectParamsHeader_V3_0_10 nh = (ProjectParamsHeader_V3_0_10)header;

				if (progress != null) progress.ByteLoaded = nh.lpCANComm;
				CANCommParamsHeader_V3_0_10 com2i = (CANCommParamsHeader_V3_0_10)FileFormat.GetHeader(nh.lpCANComm, FileHeaderTypes.CANCommParams);
				ComCAN.Load(com2i);
			}

		}


		/// <summary>
		/// 保存缓冲区信息
		/// </summary>
		/// <param name="data"></param>
		public void Save(ICommProjectData data)
		{
			// The block is opened with BlockWriteEnter(2) and closed with BlockWriteLeave(4).
			// Load(ICommProjectData) reads the same fields in the same order, so any field added
			// or moved here must be changed there at the same position.
			data.BlockWriteEnter(2);
			// RT只保存TS密码信息
			if (NewDevice.IsRT1061)
			{
				// 清理掉原本的就好了
				IValSystem t1 = Common.App.VS;
				// The RT1061 layout differs. The shared variable system is cleared and filled from
				// these parameters, and 14848 bytes starting at FSD0 are copied into the buffer.
				// The three password records follow, then the block is closed early.
				t1.ClearValues();
				Save(t1);
				byte[] b = t1.ReadBytes(t1["FSD0"], 0, 14848);
				data.Write(data.Index, b, 0, b.Length);
				data.Index += b.Length;

				// Each password record is a flag, a one-byte length, then that many hash bytes.
				// Because the length is cast to a byte, only up to 255 bytes can be described.
				data.WriteBool(password.HasUpload);
				data.WriteByte((byte)password.MD5Upload.Data.Length);
				data.Write(data.Index, password.MD5Upload.Data, 0, password.MD5Upload.Data.Length);
				data.Index += password.MD5Upload.Data.Length;

				data.WriteBool(password.HasDownload);
				data.WriteByte((byte)password.MD5Download.Data.Length);
				data.Write(data.Index, password.MD5Download.Data, 0, password.MD5Download.Data.Length);
				data.Index += password.MD5Download.Data.Length;

				data.WriteBool(password.HasMonitor);
				data.WriteByte((byte)password.MD5Monitor.Data.Length);
				data.Write(data.Index, password.MD5Monitor.Data, 0, password.MD5Monitor.Data.Length);
				data.Index += password.MD5Monitor.Data.Length;
				data.BlockWriteLeave(4);
				return;
			}
			// The WriteLog calls label the sections as they are written. ClearLog at the end
			// discards those labels.
			data.WriteLog("基本232，485串口通信参数");
			com232.Save0(data);
			com485.Save0(data);
			//232、485 站号设置
			data.WriteByte((byte)com232.StationNumber);
			data.WriteShort((short)usb.Timeout);
			data.WriteLog("密码信息");
			data.WriteBool(password.HasUpload);
			data.WriteByte((byte)password.MD5Upload.Data.Length);
			data.Write(data.Index, password.MD5Upload.Data, 0, password.MD5Upload.Data.Length);
			data.Index += password.MD5Upload.Data.Length;
			data.WriteByte((byte)com232.ComType);
			data.WriteByte((byte)com485.ComType);
			data.WriteBool(password.HasDownload);
			data.WriteByte((byte)password.MD5Download.Data.Length);
			data.Write(data.Index, password.MD5Download.Data, 0, password.MD5Download.Data.Length);
			data.Index += password.MD5Download.Data.Length;
			data.WriteBool(password.HasMonitor);
			data.WriteByte((byte)password.MD5Monitor.Data.Length);
			data.Write(data.Index, password.MD5Monitor.Data, 0, password.MD5Monitor.Data.Length);
			data.Index += password.MD5Monitor.Data.Length;
			data.WriteByte((byte)filter.ModeIndex);
			// The filter time is sent as 2 to the power of (TimeIndex + 1). For example, TimeIndex
			// 2 is sent as 8, and Load turns 8 back into log2(8) - 1 = 2.
			data.WriteShort((short)Math.Pow(2, filter.TimeIndex + 1));
			data.WriteLog("掉电保持信息");
			hold.Save0(data);
			data.WriteLog("模拟量I信息(0)");
			analog.Save0(data);
			data.WriteLog("模拟量AO信息(0)");
			analog.Save1(data);
			data.WriteLog("扩展模块型号信息");
			exmods.Save0(data);
			data.WriteLog("串口数据位，超时时间");
			data.WriteByte(com232.BufferBits.ConfigIndex);
			data.WriteByte(com485.BufferBits.ConfigIndex);
			// The hold no-clear flag is sent as a 2-byte 1 or 0.
			data.WriteShort((short)(hold.NotClear?1:0));
			data.WriteShort((short)com232.Timeout);
			data.WriteShort((short)com485.Timeout);
			data.WriteLog("扩展模块滤波信息");
			exmods.Save1(data);
			data.WriteLog("模拟量AI信息(1)");
			analog.Save2(data);
			data.WriteLog("模拟量AI信息(2)");
			analog.Save3(data);
			data.WriteLog("扩展模块信息(2)");
			exmods.Save2(data);
			data.WriteLog("串口额外通信信息");
			//COM2
			data.WriteByte((byte)(com485.StationNumber));
			data.WriteBool(usb.IsAutoRelink);
			data.WriteByte((byte)(com232.RetransCount));
			data.WriteByte((byte)(com485.RetransCount));
			data.WriteLog("看门狗");
			data.WriteBool(other.IsWatchDog);
			data.WriteUShort((ushort)(other.WatchDogTime));
			//滤波设置
			data.WriteLog("滤波信息");
			//if exist error code of rtc report
			data.WriteBool(other.IsRTCErrorReport);
			data.WriteByte((byte)(other.RTCFormat));
			data.WriteUShort((ushort)(other.HoldingDetectTime));
			filter.Save0(data);
			data.WriteLog("CV32掉电保持");
			hold.Save1(data);
			hold.Save2(data);
			data.WriteLog("扩展模块IO板类型");
			// Sends the type of the first expansion unit when a mini IO board is present, and 0
			// otherwise. On load, a nonzero value shifts the units down one slot.
			if (exmods.HasMiniIO)
			{
				data.WriteByte((byte)exmods.Children.FirstOrDefault().Type.E);
			}
			else {
				data.WriteByte(0);
			}
			data.WriteLog("扩展模块使用数量");
			data.WriteByte((byte)exmods.ExistCount);
			data.WriteLog("Modbus帧间隔时间");
			data.WriteUShort((ushort)com232.FrameInterval);
			data.WriteUShort((ushort)com485.FrameInterval);
			data.WriteLog("网口模块");
			//是否存在网口模块
			data.WriteByte(1);
			com2rt.SaveCom2(data);
			net.Save0(data);
			data.WriteBool(other.IsHardwareRestore);
			data.WriteLog("一体机模拟量AI");
			analog.Save4(data);
			data.WriteLog("CAN 通信参数");
			comcan.Save0(data);
			// These 6 bytes are skipped without being written, and Load skips the same 6.
			data.Index += 6;
			data.WriteLog("扩展模块 模式更改寄存器");
			exmods.Save3(data);
			data.WriteLog("一体机 模式更改寄存器");
			analog.Save5(data);
			data.WriteLog("V3 模块9~16");
			exmods.Save4(data);
			data.WriteLog("CAN模块信息");
			SaveCANCom(data);
			SaveCANExt(data);
			data.WriteLog("网口连接超时时间");
			data.WriteUShort((ushort)com2.ConnectTimeout);
			data.WriteLog("网口新内容");
			data.WriteUShort((ushort)com2.SlaveHandleTime);
			data.WriteUShort((ushort)com2.ServerPort);
			data.WriteBool(com2.IsFreePort);
			data.WriteBool(com2.IsTCPIPSlave);
			data.WriteBool(com2.IsTCPIPMaster);
			data.WriteUShort((ushort)com2.FreeConnectTimeout);
			data.WriteLog("网口参数从COM2独立");
			data.WriteByte(com2.BufferBits.ConfigIndex);
			data.WriteByte((byte)com2.StationNumber);
			data.WriteByte((byte)com2.RetransCount);
			data.WriteUShort((ushort)com2.Timeout);
			data.WriteUShort((ushort)com2.FrameInterval);
			data.WriteLog("CAN自动节点配置");
			data.WriteBool(exmods.AutoDistriCANNodes);
			data.WriteLog("AO模拟量偏移数据寄存器设置");
			analog.Save6(data);
			data.WriteLog("动态IP设置");
			data.WriteBool(net.DynamicIP);
			data.WriteLog("DNS支持");
			data.WriteBool(net.DNS_Used);
			// The byte order of DNS_IP is reversed. The loop takes bytes from the low end and
			// shifts each one left, so 0x0A000001 is sent as 0x0100000A. Load applies the same
			// reversal to get the value back.
			uint d = 0;
			for (int i = 0; i < 4; i++)
			{
				d <<= 8;
				d |= (byte)(net.DNS_IP >> (8 * i));
			}
			data.WriteUInt(d);
			data.WriteUShort((ushort)net.DNS_Port);
			data.WriteUShort((ushort)net.DNS_Timeout);


			// 数据结束标志符
			data.BlockWriteLeave(4);
			data.ClearLog();
		}
		/// <summary>
		/// 加载缓冲区信息
		/// </summary>
		/// <param name="data"></param>
		public void Load(ICommProjectData data)
		{
			
			// May be null. In that case the version cut-off further down is not applied, and the
			// whole block is read.
			IPlcInfo plc = Common.App.MC.UpRunner.PlcInfo;
			// The config block as CommProjectData.LoadConfig writes it: its 4-byte size, then this
			// class's own 2-byte one, so the settings start at offset 6.
			data.DataType = data.GetType(Enum_ICommProjectDataType.Config);
			data.Index = 6;//high 1
			data.WriteLog("基本232，485串口通信参数");
			com232.Load0(data);
			com485.Load0(data);
			//232、485 站号设置
			com232.StationNumber = data.ReadByte();
			//串口超时时间设置
			usb.Timeout = data.ReadShort();
			data.WriteLog("密码信息");
			password.HasUpload = data.ReadBool();
			// Each hash is read using its length prefix. A length of 0 gives an empty hash.
			byte len = data.ReadByte();
			byte[] md5 = new byte[len];
			data.Read(data.Index, md5, 0, md5.Length);
			data.Index += len;
			password.MD5Upload = new MD5String(md5, md5.Length);
			com232.ComType = (Enum_PLCCommTypes)data.ReadByte();
			com485.ComType = (Enum_PLCCommTypes)data.ReadByte();
			password.HasDownload = data.ReadBool();
			len = data.ReadByte();
			md5 = new byte[len];
			data.Read(data.Index, md5, 0, md5.Length);
			data.Index += len;
			password.MD5Download = new MD5String(md5, md5.Length);
			password.HasMonitor = data.ReadBool();
			len = data.ReadByte();
			md5 = new byte[len];
			data.Read(data.Index, md5, 0, md5.Length);
			data.Index += len;
			password.MD5Monitor = new MD5String(md5, md5.Length);
			filter.ModeIndex = data.ReadByte();
			// Reverses the power-of-two encoding used by Save. For example, a received 8 gives
			// log2(8) - 1 = 2.
			filter.TimeIndex = (int)Math.Log(data.ReadShort(), 2) - 1;
			data.WriteLog("掉电保持信息");
			hold.Load0(data);
			data.WriteLog("模拟量I信息(0)");
			analog.Load0(data);
			data.WriteLog("模拟量AO信息(0)");
			analog.Load1(data);
			data.WriteLog("扩展模块型号信息");
			exmods.Load0(data);
			data.WriteLog("串口数据位，超时时间");
			byte configindex = data.ReadByte();
			// The data-bit setting is found by its ConfigIndex. An index not in the list gives
			// null.
			com232.BufferBits = com232.BufferBitsList.FirstOrDefault(_bufferbit => (_bufferbit.ConfigIndex == configindex));
			configindex = data.ReadByte();
			com485.BufferBits = com485.BufferBitsList.FirstOrDefault(_bufferbit => (_bufferbit.ConfigIndex == configindex));
			hold.NotClear = data.ReadShort()>0;
			com232.Timeout = data.ReadShort();
			com485.Timeout = data.ReadShort();
			data.WriteLog("扩展模块滤波信息");
			exmods.Load1(data);
			data.WriteLog("模拟量AI信息(1)");
			analog.Load2(data);
			data.WriteLog("模拟量AI信息(2)");
			analog.Load3(data);
			data.WriteLog("扩展模块信息(2)");
			exmods.Load2(data);
			data.WriteLog("串口额外通信信息");
			//COM2
			com485.StationNumber = data.ReadByte();
			usb.IsAutoRelink = data.ReadBool();
			com232.RetransCount = data.ReadByte();
			com485.RetransCount = data.ReadByte();
			data.WriteLog("看门狗");
			other.IsWatchDog = data.ReadBool();
			other.WatchDogTime = data.ReadUShort();
			//滤波设置
			data.WriteLog("滤波信息");
			//if exist error code of rtc report
			other.IsRTCErrorReport = data.ReadBool();
			other.RTCFormat = data.ReadByte();
			other.HoldingDetectTime = data.ReadUShort();
			filter.Load0(data);
			data.WriteLog("CV32掉电保持");
			hold.Load1(data);
			hold.Load2(data);
			data.WriteLog("扩展模块IO板类型");
			byte exmodtype = data.ReadByte();
			Enum_IExModUnitType emod = (Enum_IExModUnitType)exmodtype;
			// A nonzero board type moves each unit's settings up one slot, starting from the end.
			// With four units, slot 3 takes slot 2, 2 takes 1 and 1 takes 0. Slot 0 is then freed
			// for the board of that type. If TypeList lacks the type, slot 0's Type becomes null.
			if (exmodtype != 0)
			{
				for (int i = exmods.Count - 1; i > 0; --i)
				{
					exmods[i].Load(exmods[i - 1]);
				}
				exmods[0].Type = exmods[0].TypeList.FirstOrDefault(_type => (_type.E == emod));
			}
			data.WriteLog("扩展模块使用数量");
			// The stored used-unit count is read and ignored.
			data.ReadByte();
			//CV32没有存储这个数据是直接读入现场的数据
			data.WriteLog("Modbus帧间隔时间");
			com232.FrameInterval = data.ReadUShort();
			com485.FrameInterval = data.ReadUShort();
			data.WriteLog("网口模块");
			//是否存在网口模块
			data.ReadByte();
			// The network-module byte was read and discarded above, so this continues right after
			// it.
			com2rt.LoadCom2(data);
			net.Load0(data);
			other.IsHardwareRestore = data.ReadBool();
			data.WriteLog("一体机模拟量AI");
			analog.Load4(data);
			data.WriteLog("CAN 通信参数");
			comcan.Load0(data);
			data.Index += 6;
			data.WriteLog("扩展模块 模式更改寄存器");
			exmods.Load3(data);
			data.WriteLog("一体机 模式更改寄存器");
			analog.Load5(data);
			data.WriteLog("V3 模块9~16");
			exmods.Load4(data);
			data.WriteLog("CAN模块信息");
			// Reading stops here when the PLC reports an app version of 3.0.61 or lower. The CAN,
			// COM2 network, auto-node, AO offset and DNS settings then keep their current values.
			if ((plc != null) && (plc.AppVersion <= new Common.Version(3, 0, 61)))
			{
				return;
			}
			LoadCANCom(data);
			LoadCANExt(data);
			data.WriteLog("网口连接超时时间");
			com2.ConnectTimeout = data.ReadUShort();
			data.WriteLog("网口新内容");
			com2.SlaveHandleTime = data.ReadUShort();
			com2.ServerPort = data.ReadUShort();
			com2.IsFreePort = data.ReadBool();
			com2.IsTCPIPSlave = data.ReadBool();
			com2.IsTCPIPMaster = data.ReadBool();
			com2.FreeConnectTimeout = data.ReadUShort();
			data.WriteLog("网口参数从COM2独立");
			byte com2_bufferbit_index = data.ReadByte();
			com2.BufferBits = com2.BufferBitsList.FirstOrDefault(_bufferbit => (_bufferbit.ConfigIndex == com2_bufferbit_index));
			com2.StationNumber = data.ReadByte();
			com2.RetransCount = data.ReadByte();
			com2.Timeout = data.ReadUShort();
			com2.FrameInterval = data.ReadUShort();
			data.WriteLog("CAN自动节点配置");
			exmods.AutoDistriCANNodes = data.ReadBool();
			// When automatic CAN node assignment is on and the device attaches a CAN module, each
			// unit's used flag is saved to IsUsed_Last and then cleared.
			if (exmods.AutoDistriCANNodes && data.Device.AttachCANModule)
			{
				//如果扩展模块是CAN CPU，并且扩展
				foreach (ExModUnit unit in exmods.Children)
				{
					//读入之前的数据到need_customset 修改支持最后一个数据
					unit.IsUsed_Last = unit.IsUsed;
					unit.IsUsed = false;
				}
			}
			data.WriteLog("AO模拟量偏移数据寄存器设置");
			analog.Load6(data);
			data.WriteLog("动态IP设置");
			net.DynamicIP = data.ReadBool();
			data.WriteLog("DNS支持");
			net.DNS_Used = data.ReadBool();
			uint d = data.ReadUInt();
			uint dd = 0;
			for (int i = 0; i < 4; i++)
			{
				dd <<= 8;
				dd |= ((d >> (8 * i)) &0xff);
			}
			// After the byte reversal, the result is cast to int to fit DNS_IP.
			net.DNS_IP = (int)dd;
			net.DNS_Port = data.ReadUShort();
			net.DNS_Timeout = data.ReadUShort();

		}
		/// <summary>
		///保存CAN通信参数
		/// </summary>
		/// <param name="data"></param>
		protected void SaveCANCom(ICommProjectData data)
		{
			// Builds the fixed CAN record in memory, then copies it into the buffer and advances
			// Index past it. The record ends with 112 zero bytes, which LoadCANCom skips as 0x70.
			// The module type falls back to Custom when there is no device.
			MemoryStream ms = new MemoryStream();
			BinaryWriter nbw = new BinaryWriter(ms);
			nbw.Write((byte)(parent?.Device?.CANModuleType ?? Enum_IExModUnitType.Custom));
			nbw.Write((byte)ComCAN.StationNumber);
			nbw.Write(ComCAN.BaudRate?.ConfigIndex ?? 0);
			nbw.Write((byte)0);//m_bCANPermanent
			nbw.Write((ushort)ComCAN.Timeout);
			nbw.Write((byte)ComCAN.RetransCount);
			nbw.Write((byte)0);//m_bNodeId
			byte[] d = new byte[112];
			nbw.Write(d);
			byte[] data0 = ms.ToArray();
			data.Write(data.Index, data0, 0, data0.Length);
			data.Index += data0.Length;
		}
		/// <summary>
		/// 加载CAN通讯参数
		/// </summary>
		/// <param name="data"></param>
		protected void LoadCANCom(ICommProjectData data)
		{
			// The module-type byte is read and not applied, so the CAN module type always comes
			// from the device.
			data.ReadByte();//m_enmCanModuleType
			ComCAN.StationNumber = data.ReadByte();
			int bitrate_cfgindex = data.ReadByte();
			ComCAN.BaudRate = ComCAN.BaudRateList.FirstOrDefault(_bitrate => (_bitrate.ConfigIndex == bitrate_cfgindex));
			data.ReadByte();//m_bCANPermanent
			ComCAN.Timeout = data.ReadUShort();
			ComCAN.RetransCount = data.ReadByte();
			data.ReadByte();//m_bNodeId
			data.Index += 0x70;
		}
		/// <summary>
		///保存CAN通信参数
		/// </summary>
		/// <param name="data"></param>
		protected void SaveCANExt(ICommProjectData data)
		{
			// Writes 16 records of four values each: used flag, type, node id and baud index. A
			// missing unit slot is written as zeros, so the record count stays fixed.
			MemoryStream ms = new MemoryStream();
			BinaryWriter nbw = new BinaryWriter(ms);
			for (int i = 0; i < 16; ++i)
			{
				IExModUnit unit = exmods[i];
				if (unit != null)
				{
					nbw.Write(unit.IsUsed);
					nbw.Write((byte)(unit.Type?.E ?? 0));
					nbw.Write((byte)unit.NodeId);
					nbw.Write(unit.Baudrate?.ConfigIndex ?? 0);
				}
				else {
					nbw.Write(false);
					nbw.Write((byte)0);
					nbw.Write((byte)0);
					nbw.Write((byte)0);
				}
			}
			byte[] data0 = ms.ToArray();
			data.Write(data.Index, data0, 0, data0.Length);
			data.Index += data0.Length;
		}
		/// <summary>
		/// 加载CAN通讯参数
		/// </summary>
		/// <param name="data"></param>
		protected void LoadCANExt(ICommProjectData data)
		{
			for (int i = 0; i < 16; ++i)
			{
				IExModUnit unit = exmods[i];
				if (unit != null)
				{
					// The used flag is applied only when the expansion plugin is valid. Otherwise
					// the byte is still read so that the following fields stay aligned.
					if (exmods.IsPluginValid) unit.IsUsed = data.ReadBool();
					else data.ReadBool();
					IExModUnitType type = ExModUnitType.Get((Enum_IExModUnitType)data.ReadByte());
					// An unknown type code leaves the unit's current type unchanged. An unknown
					// baud index on the next lines gives a null Baudrate.
					if (type != null) unit.Type = type;
					unit.NodeId = data.ReadByte();
					int baudrate_cfgindex = data.ReadByte();
					unit.Baudrate = unit.BaudrateList.FirstOrDefault(_bitrate => (_bitrate.ConfigIndex == baudrate_cfgindex));
				}
				else
				{
					// A missing unit still consumes its 4-byte record.
					data.Index += 4;
				}
			}
		}


		/// <summary>
		/// 保存参数至变量系统
		/// </summary>
		/// <param name="vs">变量系统</param>
		public void Save(IValSystem vs)
		{
			// Each serial port uses its own block of 0x14 (20) entries, at offsets 0, 20, 40, 60
			// and 80. Load(IValSystem) must use the same offsets. The USB, password, CAN and
			// analog groups are not stored in the variable system.
			com232.Save(vs, 0x00);//0
			com485.Save(vs, 0x14);//20
			com2.Save(vs, 0x28);//40
			com2rt.Save(vs, 0x3c);//60
			com4.Save(vs, 0x50);//80
			net.Save(vs);
			hold.Save(vs);
			exmods.Save(vs);
			filter.Save(vs);
			other.Save(vs);
			highcounter.Save(vs);
			iorelink.Save(vs);
			planecontact.Save(vs);
			pulse.Save(vs);
		}
		/// <summary>
		/// 从变量系统加载参数
		/// </summary>
		/// <param name="vs">变量系统</param>
		public void Load(IValSystem vs)
		{
			com232.Load(vs, 0x00);
			com485.Load(vs, 0x14);
			com2.Load(vs, 0x28);
			com2rt.Load(vs, 0x3c);
			com4.Load(vs, 0x50);
			net.Load(vs);
			hold.Load(vs);
			exmods.Load(vs);
			filter.Load(vs);
			other.Load(vs);
			highcounter.Load(vs);
			iorelink.Load(vs);
			planecontact.Load(vs);
			pulse.Load(vs);
		}


		/// <summary>
		/// 复制
		/// </summary>
		/// <returns>复制后的</returns>
		public IProjectParams Clone()
		{
			ProjectParams that = new ProjectParams(parent);
			// The copy shares the same parent. Load sets the device first, so port infos are in
			// place before the values are copied. The project password is the project's own (a
			// file load sets it there), so the copy shows the project's.
			that.Load(this);
			if (parent != null) { that.password.HasProjectPassword = parent.IsPasswordEnable; that.password.MD5Project = parent.MD5Password; }
			return that;
		}
		/// <summary>
		/// 详细复制
		/// </summary>
		/// <param name="that">外部对象</param>
		public void Load(IProjectParams that)
		{
			// The setter ignores a null device, so copying from a source without a device keeps
			// this instance's current device.
			NewDevice = that.NewDevice;
			com232.Load(that.Com232);
			com485.Load(that.Com485);
			com2.Load(that.Com2);
			com2rt.Load(that.Com2RT);
			com4.Load(that.Com4);
			usb.Load(that.Usb);
			net.Load(that.Net);
			comcan.Load(that.ComCAN);
			password.Load(that.Password);
			// The project's live parameters carry the project password to the project, which
			// saves it and asks for it on opening.
			if (parent != null && parent.Para == this) { parent.IsPasswordEnable = password.HasProjectPassword; parent.MD5Password = password.MD5Project; }
			hold.Load(that.Hold);
			exmods.Load(that.ExMods);
			filter.Load(that.Filter);
			analog.Load(that.Analog);
			other.Load(that.Other);
			highcounter.Load(that.HighCounter);
			iorelink.Load(that.IORelink);
			planecontact.Load(that.PlaneContact);
			pulse.Load(that.Pulse);
		}


		/// <summary>
		/// [属性发生变更]
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		/// <summary>
		/// [属性已变更]
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Raised by _SetNewDevice after the COM and net infos have been rebound to the new device.
		/// </summary>
		public event EventHandler CommInfosChanged;
		/// <summary>
		/// [属性发生变更的事件]
		/// </summary>
		/// <param name="name">属性名称</param>
		protected void IvProp0(string name)
		{ PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name)); }
		/// <summary>
		/// [属性已变更的事件]
		/// </summary>
		/// <param name="name">属性名称</param>
		protected void IvProp1(string name)
		{ PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
	}
}
