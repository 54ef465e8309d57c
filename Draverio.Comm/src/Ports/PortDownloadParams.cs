/*
 * Holds the byte count of each download packet, which Reset and so the constructor set to 1024,
 * and copies it to and from another instance or an XML element. Each set of PackSize raises
 * PropertyChanged.
 */
using System.ComponentModel;
using System.Xml.Linq;
using Draverio.Common.Comm.Ports;

namespace Draverio.Comm.Ports
{
	/// <summary>
	/// 定义一个串口下载参数：每个下载包的字节数
	/// </summary>
	public class PortDownloadParams : IPortDownloadParams, INotifyPropertyChanged
	{
		private int packsize;

		public PortDownloadParams() { Reset(); }

		public int PackSize { get { return packsize; } set { packsize = value; IvProp("PackSize"); } }

		public IPortDownloadParams Clone() { PortDownloadParams temp = new PortDownloadParams(); temp.Load(this); return temp; }
		public void Load(IPortDownloadParams that) { PackSize = that.PackSize; }

		public void Save(XElement xe) { xe.SetI("PackSize", PackSize); }
		/// <summary>
		/// 1024 is passed to GetI as the fallback, the same value Reset sets.
		/// </summary>
		public void Load(XElement xe) { PackSize = xe.GetI("PackSize", 1024); }
		public void Reset() { PackSize = 1024; }

		public event PropertyChangedEventHandler PropertyChanged;
		protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
	}
}
