/*
 * A selectable buffer-bits value: an int with a ConfigIndex byte, where ToString gives the bare
 * number.
 */
using System.Collections.Generic;
using Draverio.Common.Comm.Ports;

namespace Draverio.Comm.Ports
{
	/// <summary>
	/// 定义一个缓存位的实体类。本类是不可变的
	/// </summary>
	public class BufferBits : IBufferBits
	{
		private int value;
		private byte	configindex;
		public BufferBits(int _value) { value = _value; }
		public override string ToString() { return value.ToString(); }
		public int Value { get { return value; } }
		public byte ConfigIndex { get { return configindex; } set { configindex = value; } }
		/// <summary>
		/// The copy carries the same ConfigIndex as well as the same value.
		/// </summary>
		public IBufferBits Clone() { return new BufferBits(value) { ConfigIndex = ConfigIndex }; }
		/// <summary>
		/// 列表
		/// </summary>
		public static readonly List<BufferBits> List = new List<BufferBits>() { new BufferBits(8), new BufferBits(16), new BufferBits(32), new BufferBits(64) };
	}
}
