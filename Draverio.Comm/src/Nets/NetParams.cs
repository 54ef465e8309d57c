/*
 * Holds the PLC network settings and raises PropertyChanged when they change. IPAddress is the
 * address in use and IPAddress_UserInput is the one the user entered. While RemoteDownload is
 * false the two setters mirror each other; turning it on pins IPAddress to loopback and keeps the
 * user's entry for when it is turned off. The class also copies from another instance, reads and
 * writes an XML element, syncs from the project or a dynamic-IP identity, and keeps one restore
 * point. NetAdvancedParams holds packet size and retry count in the same way.
 */
using Draverio.Common;
using Draverio.Common.Comm;
using Draverio.Common.Comm.Catchs;
using Draverio.Common.Comm.Nets;
using Draverio.Common.Params;
using System.ComponentModel;
using System.Net;
using System.Xml.Linq;
using INetParams = Draverio.Common.Comm.Nets.INetParams;

namespace Draverio.Comm.Nets
{
	/// <summary>
	/// 定义一个网络参数
	/// </summary>
	public class NetParams : INetParams, INotifyPropertyChanged
	{
		/// <summary>
		/// IPv4 addresses are kept as int values.
		/// </summary>
		private int ipaddress;
		/// <summary>
		/// The restore fields hold the snapshot taken by SaveRestore; RemoteDownload and
		/// IsAllowedChangeMore are not part of it.
		/// </summary>
		private int ipaddress_restore;
		private int ipaddress_userinput;
		private int ipaddress_userinput_restore;
		private bool remotedownload;
		private int port; private int port_restore;
		private int timeout; private int timeout_restore;
		private int station; private int station_restore;
		private bool isallowedchangemore;

		/// <summary>
		/// 默认构造函数
		/// </summary>
		public NetParams() { ipaddress = -1062731320/*192.168.1.8*/; ipaddress_userinput = ipaddress; remotedownload = false; port = 2022; timeout = 2000; station = 1; isallowedchangemore = false; }
		/// <summary>
		/// 读取或设置PLC的远程IP
		/// </summary>
		public int IPAddress { get { return ipaddress; } set { _SetIPAddress(value); } }
		/// <summary>
		/// 读取或设置用户输入的远程IP
		/// </summary>
		public int IPAddress_UserInput { get { return ipaddress_userinput; } set { _SetIPAddress_UserInput(value); } }
		/// <summary>
		/// 读取或设置是否远程下载
		/// </summary>
		public bool RemoteDownload { get { return remotedownload; } set { _SetRemoteDownload(value); } }
		/// <summary>
		/// 读取或设置PLC的端口
		/// </summary>
		public int Port { get { return port; } set { port = value; IvProp("Port"); } }
		/// <summary>
		/// 读取或设置IP的超时（毫秒）
		/// </summary>
		public int Timeout { get { return timeout; } set { timeout = value; IvProp("Timeout"); } }
		/// <summary>
		/// 读取或设置站点号
		/// </summary>
		public int Station { get { return station; } set { station = value; IvProp("Station"); } }
		/// <summary>
		/// 读取或设置是否允许更改端口号和站点号
		/// </summary>
		public bool IsAllowedChangeMore
		{
			get { return isallowedchangemore; }
			set
			{
				if (isallowedchangemore == value) return;
				isallowedchangemore = value;
				IvProp("IsAllowedChangeMore");
				// Turning the option off resets Port to 2022 and Station to 1; turning it on keeps
				// the current values.
				if (value == false)
				{
					Port = 2022;
					Station = 1;
				}
			}
		}

		protected void _SetIPAddress(int value)
		{
			// This equality guard ends the mirroring. Setting IPAddress sets IPAddress_UserInput,
			// which sets IPAddress back to the same value, and that call returns here.
			if (ipaddress == value) return;
			ipaddress = value;
			IvProp("IPAddress");
			if (RemoteDownload == false) IPAddress_UserInput = IPAddress;
		}
		protected void _SetIPAddress_UserInput(int value)
		{
			if (ipaddress_userinput == value) return;
			ipaddress_userinput = value;
			IvProp("IPAddress_UserInput");
			if (RemoteDownload == false) IPAddress = IPAddress_UserInput;
		}
		protected void _SetRemoteDownload(bool value)
		{
			if (remotedownload == value) return;
			remotedownload = value;
			IvProp("RemoteDownload");
			// Switching on overwrites only IPAddress. IPAddress_UserInput keeps the user's value,
			// and the else branch puts it back when switching off.
			if (RemoteDownload == true) IPAddress = 2130706433/*127.0.0.1*/;
			else IPAddress = IPAddress_UserInput;
		}

		#region IClone 成员

		/// <summary>
		/// 克隆对象
		/// </summary>
		/// <returns>新实例</returns>
		public INetParams Clone()
		{
			NetParams temp = new NetParams(); temp.Load(this); return temp;
		}

		#endregion
		/// <summary>
		/// 加载参数
		/// </summary>
		/// <param name="that">参数</param>
		public void Load(INetParams that)
		{
			// These three fields are written directly, bypassing the setters, so no mirroring
			// happens and no PropertyChanged is raised for them. The remaining properties go
			// through their setters and do raise it.
			ipaddress = that.IPAddress; ipaddress_userinput = that.IPAddress_UserInput; remotedownload = that.RemoteDownload;
			Port = that.Port;
			Timeout = that.Timeout;
			Station = that.Station;
			// Copied last: if this changes the flag to false, it resets Port and Station and
			// overrides the values just copied.
			IsAllowedChangeMore = that.IsAllowedChangeMore;
		}

		#region IXml 成员
		/// <summary>
		/// 保存参数
		/// </summary>
		/// <param name="xe">xml节点</param>
		public void Save(XElement xe)
		{
			xe.SetB("RemoteDownload", RemoteDownload);
			xe.SetI("IPAddress", IPAddress);
			xe.SetI("IPAddress_UserInput", IPAddress_UserInput);
			xe.SetI("Port", Port);
			xe.SetI("Timeout", Timeout);
			xe.SetI("Station", Station);
			xe.SetB("IsAllowedChangeMore", IsAllowedChangeMore);
		}
		/// <summary>
		/// 加载参数
		/// </summary>
		/// <param name="xe">xml节点</param>
		public void Load(XElement xe)
		{
			// RemoteDownload is loaded first so the later setters see the final mode. In local
			// mode, setting IPAddress also copies it into IPAddress_UserInput before that key is
			// read, so a missing IPAddress_UserInput defaults to the loaded IPAddress.
			RemoteDownload = xe.GetB("RemoteDownload", false);
			IPAddress = xe.GetI("IPAddress", -1062731320/*192.168.1.8*/);
			IPAddress_UserInput = xe.GetI("IPAddress_UserInput", IPAddress);
			Port = xe.GetI("Port", 2022);
			Timeout = xe.GetI("Timeout", 2000);
			Station = xe.GetI("Station", 1);
			IsAllowedChangeMore = xe.GetB("IsAllowedChangeMore", false);
		}
		/// <summary>
		/// 从工程里同步下载参数
		/// </summary>
		/// <param name="downloading">是否重启下载过程</param>
		public void SynchorousFromProject(bool downloading)
		{
			// Returns with nothing changed if the project, its network parameters or its Com2
			// parameters are missing. Otherwise Station always takes Com2's station number.
			// IPAddress takes IPSource only for a download in local mode with DynamicIP off and no
			// MitarixDrawStartInfo.
			IProject pro = App.MC.Pro; if (pro == null) return;
			Draverio.Common.Params.INetParams net = pro.Para.Net; if (net == null) return;

			IPLCCommParams com2 = pro.Para.Com2; if (com2 == null) return;

			/*
			 * 如果是下载行为。且要求改IP，
			 * 如果是远程下载，不需要更改IP（改了也没用）
			 * 如果不是远程下载，也不是动态IP，且没有调试行为时，从工程获取参数来更改IP
			 */
			if (downloading && RemoteDownload == false && net.DynamicIP == false && App.MitarixDrawStartInfo == null)
				IPAddress = net.IPSource;

			Station = com2.StationNumber;
		}
		/// <summary>
		/// 从动态IP通信的身份信息同步参数
		/// </summary>
		/// <param name="dip">动态IP信息</param>
		public void SynchorousFromDynamicInfo(IPlcCatchDynamicIP dip)
		{
			// In remote mode only the user input changes, and IPAddress stays at loopback.
			IPAddress_UserInput = (int)dip.IPAddress;
			if (RemoteDownload == false) IPAddress = IPAddress_UserInput;
			return;
		}
		/// <summary>
		/// 保存还原点
		/// </summary>
		public void SaveRestore()
		{
			ipaddress_restore = ipaddress;
			ipaddress_userinput_restore = ipaddress_userinput;
			port_restore = port;
			timeout_restore = timeout;
			station_restore = station;
		}
		/// <summary>
		/// 加载还原点
		/// </summary>
		public void LoadRestore()
		{
			// Restoring goes through the setters, so in local mode the two addresses mirror each
			// other and the value set last, the user input, ends up in both.
			IPAddress = ipaddress_restore;
			IPAddress_UserInput = ipaddress_userinput_restore;
			Port = port_restore;
			Timeout = timeout_restore;
			Station = station_restore;
		}
		#endregion

		#region INotifyPropertyChanged 成员

		/// <summary>
		/// 属性已更改
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// 激活更改事件
		/// </summary>
		/// <param name="name">属性名</param>
		protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
		#endregion
	}

	/// <summary>
	/// 定义一个进阶参数
	/// </summary>
	public class NetAdvancedParams : INetAdvancedParams, INotifyPropertyChanged
	{
		/// <summary>
		/// Reset writes these fields back to 1024 and 20 directly, so it raises no PropertyChanged.
		/// </summary>
		private int packsize;
		private int retry;

		/// <summary>
		/// 默认构造函数
		/// </summary>
		public NetAdvancedParams() { packsize = 1024; retry = 20; }
		/// <summary>
		/// 读取或设置网络包大小
		/// </summary>
		public int PackSize { get { return packsize; } set { _SetPackSize(value); } }
		/// <summary>
		/// 读取或设置重试次数
		/// </summary>
		public int Retry { get { return retry; } set { _SetRetry(value); } }

		/// <summary>
		/// These setters raise PropertyChanged even when the value is unchanged, unlike the guarded
		/// setters in NetParams.
		/// </summary>
		protected void _SetPackSize(int value) { packsize = value; IvProp("PackSize"); }
		protected void _SetRetry(int value) { retry = value; IvProp("Retry"); }

		#region IClone 成员

		/// <summary>
		/// 克隆对象
		/// </summary>
		/// <returns>新实例</returns>
		public INetAdvancedParams Clone()
		{
			NetAdvancedParams temp = new NetAdvancedParams(); temp.Load(this); return temp;
		}

		#endregion

		/// <summary>
		/// 加载参数
		/// </summary>
		/// <param name="that">参数</param>
		public void Load(INetAdvancedParams that) { PackSize = that.PackSize; Retry = that.Retry; }

		#region IXml 成员
		/// <summary>
		/// 保存参数
		/// </summary>
		/// <param name="xe">xml节点</param>
		public void Save(XElement xe) { xe.SetI("PackSize", PackSize); xe.SetI("Retry", Retry); }
		/// <summary>
		/// 加载参数
		/// </summary>
		/// <param name="xe">xml节点</param>
		public void Load(XElement xe) { PackSize = xe.GetI("PackSize"); Retry = xe.GetI("Retry"); }
		/// <summary>
		/// 重置参数
		/// </summary>
		public void Reset() { packsize = 1024; retry = 20; }
		#endregion

		#region INotifyPropertyChanged 成员

		/// <summary>
		/// 属性已更改
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// 激活更改事件
		/// </summary>
		/// <param name="name">属性名</param>
		protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
		#endregion
	}
}
