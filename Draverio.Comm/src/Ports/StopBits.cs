/*
 * Wraps a System.IO.Ports.StopBits value in an IStopBits object with a configuration index, a
 * short display text and a static list of the choices offered. The wrapped value is fixed at
 * construction; only ConfigIndex can change afterwards.
 */
using Ints = System.IO.Ports.StopBits;
using System.Collections.Generic;
using System.IO.Ports;
using Draverio.Common.Comm;
using Draverio.Common.Comm.Ports;
using Draverio.Common.Programs.Values;

namespace Draverio.Comm.Ports
{
	/// <summary>
	/// 定义一个停止位的实体类。本类是不可变的
	/// </summary>
	public class StopBits : IStopBits
	{
		private Ints value;
		private byte	configindex;
		/// <summary>
		/// 默认构造函数
		/// </summary>
		/// <param name="_value">值</param>
		public StopBits(Ints _value) { value = _value; }
		/// <summary>
		/// 重载函数
		/// </summary>
		/// <returns>字符串</returns>
		public override string ToString()
		{
			// Any value not listed here falls back to object's ToString, which returns the type
			// name.
			switch (value)
			{
				case Ints.One:return "1";
				case Ints.Two:return "2";
				case Ints.OnePointFive:return "1.5";
				case Ints.None:return "0";
				default:return base.ToString();
			}
		}
		/// <summary>
		/// 读取值
		/// </summary>
		public Ints Value { get { return value; } }
		/// <summary>
		/// 读取或设置在配置文件中的关联性索引
		/// </summary>
		public byte ConfigIndex { get { return configindex; } set { configindex = value; } }

		#region IStopBits 成员

		/// <summary>
		/// 克隆
		/// </summary>
		/// <returns>初始化克隆体</returns>
		public IStopBits Clone() { return new StopBits(value) { ConfigIndex = ConfigIndex }; }

		#endregion

		/// <summary>
		/// 列表
		/// </summary>
		public static readonly List<StopBits> List = new List<StopBits>() { new StopBits(Ints.One), new StopBits(Ints.Two) };
	}
}
