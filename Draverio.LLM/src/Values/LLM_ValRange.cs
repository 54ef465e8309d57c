/*
 * Holds one range of LLM-filled data for a base memory type: its offset bounds, a list of record
 * arrays, and parallel bool, word, dword and data-type arrays.
 */
using Draverio.Common.Programs.Values;
using System;
using System.Collections.Generic;

namespace Draverio.LLM.Values
{
	/// <summary>
	/// LLM 填充记录的范围，相当于一块数据段
	/// </summary>
	public class LLM_ValRange
	{
		//所属变量内存类型
		public IValBaseType Bas;

		//此刻的内存范围
		public int OffsetMin;
		public int OffsetMax;

		//所有数据记录
		public readonly List<Array> Records = new List<Array>();

		//冗余的数据填写方式
		public bool[]     BoolData;
		public short[]    WordData;
		public int[]      DWordData;
		public LLM_DataType[] DataTypes;
	}
}
