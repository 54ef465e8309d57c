/*
 * A selectable baud rate: an int with a ConfigIndex byte, where ToString gives the bare number.
 */
using System.Collections.Generic;
using Draverio.Common.Comm.Ports;

namespace Draverio.Comm.Ports
{
	/// <summary>
	/// 定义一个波特率的实体类。本类是不可变的
	/// </summary>
	public class BaudRate : IBaudRate
	{
		private int value;
		private byte	configindex;
		public BaudRate(int _value) { value = _value; }
		public override string ToString() { return value.ToString(); }
		public int Value { get { return value; } }
		public byte ConfigIndex { get { return configindex; } set { configindex = value; } }
		/// <summary>
		/// Clone copies both Value and ConfigIndex.
		/// </summary>
		public IBaudRate Clone() { return new BaudRate(value) { ConfigIndex = ConfigIndex }; }
		/// <summary>
		/// 列表
		/// </summary>
		public static readonly List<BaudRate> List = new List<BaudRate>() { new BaudRate(2400), new BaudRate(4800), new BaudRate(9600), new BaudRate(19200), new BaudRate(38400), new BaudRate(57600), new BaudRate(115200), new BaudRate(230400), new BaudRate(460800) };
	}
}
