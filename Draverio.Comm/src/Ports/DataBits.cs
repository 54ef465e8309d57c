/*
 * A selectable data-bits value: an int with a ConfigIndex byte, where ToString gives the bare
 * number.
 */
using System.Collections.Generic;
using Draverio.Common.Comm.Ports;

namespace Draverio.Comm.Ports
{
	/// <summary>
	/// 定义一个数据位的实体类。本类是不可变的
	/// </summary>
	public class DataBits : IDataBits
	{
		private int value;
		private byte	configindex;
		public DataBits(int _value) { value = _value; }
		public override string ToString() { return value.ToString(); }
		public int Value { get { return value; } }
		public byte ConfigIndex { get { return configindex; } set { configindex = value; } }
		/// <summary>
		/// Clone copies both fields.
		/// </summary>
		public IDataBits Clone() { return new DataBits(value) { ConfigIndex = ConfigIndex }; }
		/// <summary>
		/// 列表
		/// </summary>
		public static readonly List<DataBits> List = new List<DataBits>() { new DataBits(7), new DataBits(8) };
	}
}
