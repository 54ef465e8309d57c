/*
 * The alias Ints names System.IO.Ports.Parity, since this class has the same name.
 */
using Ints = System.IO.Ports.Parity;
using System.Collections.Generic;
using Draverio.Common.Comm.Ports;

namespace Draverio.Comm.Ports
{
	/// <summary>
	/// 定义一个校验位的实体类。本类是不可变的
	/// </summary>
	public class Parity : IParity
	{
		private Ints value;
		private byte	configindex;
		public Parity(Ints _value) { value = _value; }
		public override string ToString() { return value.ToString(); }
		public Ints Value { get { return value; } }
		public byte ConfigIndex { get { return configindex; } set { configindex = value; } }
		public IParity Clone() { return new Parity(value) { ConfigIndex = ConfigIndex }; }
		/// <summary>
		/// 列表
		/// </summary>
		public static readonly List<Parity> List = new List<Parity>() { new Parity(Ints.None), new Parity(Ints.Odd), new Parity(Ints.Even) };
	}
}
