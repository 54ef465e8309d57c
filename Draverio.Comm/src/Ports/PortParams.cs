/*
 * Holds the settings of one serial connection: port name, baud rate, parity, data bits and stop
 * bits, each taken from a fixed list, plus a frame interval and a timeout. Each setter raises
 * PropertyChanged with the property's name. Clone and Load(IPortParams) copy through the setters,
 * so the timeout floor applies again. Save writes list items as numbers, and Load(XElement) maps
 * those numbers back to list items. The constructor runs Reset first, because Load(XElement) reads
 * the current values as its fallbacks.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using Draverio.Common.Comm.Ports;

namespace Draverio.Comm.Ports
{
	/// <summary>
	/// 定义一个串口参数：每项取自其列表，更改时通知
	/// </summary>
	public class PortParams : IPortParams, INotifyPropertyChanged
	{
		private string portname;
		private IBaudRate baudrate;
		private IParity parity;
		private IDataBits databits;
		private IStopBits stopbits;
		private int frameinterval;
		private int timeout;

		public PortParams() { Reset(); }

		/// <summary>
		/// The serial ports of this computer, read on each call.
		/// </summary>
		public IList<string> PortNameList { get { return System.IO.Ports.SerialPort.GetPortNames().ToList(); } }
		/// <summary>
		/// Each call builds a new list whose items are those of BaudRate.List, cast to the
		/// interface.
		/// </summary>
		public IList<IBaudRate> BaudRateList { get { return Ports.BaudRate.List.Cast<IBaudRate>().ToList(); } }
		public IList<IParity> ParityList { get { return Ports.Parity.List.Cast<IParity>().ToList(); } }
		public IList<IDataBits> DataBitsList { get { return Ports.DataBits.List.Cast<IDataBits>().ToList(); } }
		public IList<IStopBits> StopBitsList { get { return Ports.StopBits.List.Cast<IStopBits>().ToList(); } }

		public string PortName { get { return portname; } set { portname = value; IvProp("PortName"); } }
		public IBaudRate BaudRate { get { return baudrate; } set { baudrate = value; IvProp("BaudRate"); } }
		public IParity Parity { get { return parity; } set { parity = value; IvProp("Parity"); } }
		public IDataBits DataBits { get { return databits; } set { databits = value; IvProp("DataBits"); } }
		public IStopBits StopBits { get { return stopbits; } set { stopbits = value; IvProp("StopBits"); } }
		public int FrameInterval { get { return frameinterval; } set { frameinterval = value; IvProp("FrameInterval"); } }
		/// <summary>
		/// 读取或设置超时（毫秒），不小于 TimeoutMininum
		/// </summary>
		public int Timeout { get { return timeout; } set { timeout = System.Math.Max(value, TimeoutMininum); IvProp("Timeout"); } }
		/// <summary>
		/// This is the floor that Timeout clamps to: setting 50 stores 100, and setting 1500 stores
		/// 1500.
		/// </summary>
		public int TimeoutMininum { get { return 100; } }

		public IPortParams Clone() { PortParams temp = new PortParams(); temp.Load(this); return temp; }

		public void Load(IPortParams that)
		{
			PortName = that.PortName; BaudRate = that.BaudRate; Parity = that.Parity; DataBits = that.DataBits;
			StopBits = that.StopBits; FrameInterval = that.FrameInterval; Timeout = that.Timeout;
		}

		public void Save(XElement xe)
		{
			xe.SetV("PortName", PortName ?? string.Empty);
			// Each list item is stored as its number, either the baud rate or the enum value as
			// int, and Load(XElement) matches that number against the lists.
			xe.SetI("BaudRate", BaudRate.Value);
			xe.SetI("Parity", (int)Parity.Value);
			xe.SetI("DataBits", DataBits.Value);
			xe.SetI("StopBits", (int)StopBits.Value);
			xe.SetI("FrameInterval", FrameInterval);
			xe.SetI("Timeout", Timeout);
		}

		/// <summary>
		/// A stored value that is in no list keeps the current choice.
		/// </summary>
		public void Load(XElement xe)
		{
			PortName = xe.GetV("PortName", portname);
			// The GetI fallback reads baudrate.Value, so baudrate must be set before this runs;
			// the constructor's Reset sets it.
			BaudRate = BaudRateList.FirstOrDefault(_v => _v.Value == xe.GetI("BaudRate", baudrate.Value)) ?? baudrate;
			Parity = ParityList.FirstOrDefault(_v => (int)_v.Value == xe.GetI("Parity", (int)parity.Value)) ?? parity;
			DataBits = DataBitsList.FirstOrDefault(_v => _v.Value == xe.GetI("DataBits", databits.Value)) ?? databits;
			StopBits = StopBitsList.FirstOrDefault(_v => (int)_v.Value == xe.GetI("StopBits", (int)stopbits.Value)) ?? stopbits;
			FrameInterval = xe.GetI("FrameInterval", frameinterval);
			// This goes through the setter, so a stored 20 becomes 100.
			Timeout = xe.GetI("Timeout", timeout);
		}

		/// <summary>
		/// COM1, 115200, 8 data bits, no parity, one stop bit.
		/// </summary>
		public void Reset()
		{
			PortName = "COM1";
			// First throws if the list has no 115200 item, and each lookup below does the same for
			// its own value.
			BaudRate = BaudRateList.First(_v => _v.Value == 115200);
			Parity = ParityList.First(_v => _v.Value == System.IO.Ports.Parity.None);
			DataBits = DataBitsList.First(_v => _v.Value == 8);
			StopBits = StopBitsList.First(_v => _v.Value == System.IO.Ports.StopBits.One);
			FrameInterval = 0;
			Timeout = 1000;
		}

		public event PropertyChangedEventHandler PropertyChanged;
		protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
	}
}
