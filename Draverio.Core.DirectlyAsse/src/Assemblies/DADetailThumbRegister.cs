/*
 * A register operand identified by a bank value from Enum_DADetailThumbRegister and an index.
 * ToString joins the enum name and the number, so Parse("sp") prints as R13. The index is stored
 * as given, with no range check.
 */
using System;

namespace Draverio.Core.DirectlyAsse.Assemblies
{
	/// <summary>
	/// 寄存器
	/// </summary>
	public class DADetailThumbRegister : DADetailThumbItem
	{
		public DADetailThumbRegister(Enum_DADetailThumbRegister _e , int _index)
		{
			e = _e;
			index = _index;
		}

		public override string ToString()
		{
			return string.Format("{0}{1}" , e , index);
		}

		private Enum_DADetailThumbRegister e;
		/// <summary>
		/// 寄存器类型
		/// </summary>
		public Enum_DADetailThumbRegister E { get { return e; } }
		private int index;
		/// <summary>
		/// 寄存器编号
		/// </summary>
		public int Index { get { return index; } }
	}
}
