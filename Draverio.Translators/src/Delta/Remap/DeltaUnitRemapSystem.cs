/*
 * Turns one parsed Delta instruction unit into a string array: the instruction name first, then
 * its converted operands. The constructor fills a dictionary keyed by each remap's Source name,
 * and the dictionary is not written anywhere else. Both Convert overloads look up the unit's
 * instruction name there and hand the unit to the matching DeltaUnitRemap. When there is no match,
 * they fall back to ToArray, which converts each operand on its own through the
 * DeltaValueRemapSystem with no data type.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using Draverio.Common;
using Draverio.Common.Programs.Values;

namespace Draverio.Translators.Delta.Remap
{
	/// <summary>
	/// 单元项重映射系统
	/// </summary>
	public class DeltaUnitRemapSystem
	{
		/// <summary>
		/// 列表
		/// </summary>
		private Dictionary<string, DeltaUnitRemap> remaps;
		/// <summary>
		/// 数据类型组
		/// </summary>
		private Enum_IValDataType[] DataTypes_Load;
		private Enum_IValDataType[] DataTypes_Word;
		private Enum_IValDataType[] DataTypes_Word2;
		private Enum_IValDataType[] DataTypes_DWord2;
		private Enum_IValDataType[] DataTypes_Float2;
		private Enum_IValDataType[] DataTypes_Word3;
		private Enum_IValDataType[] DataTypes_DWord3;
		private Enum_IValDataType[] DataTypes_Float3;

		/// <summary>
		/// Registers the instructions whose operands need more than a one-to-one conversion.
		/// </summary>
		public DeltaUnitRemapSystem()
		{
			remaps = new Dictionary<string, DeltaUnitRemap>();
			// Entries are keyed by source name, so the ZRST entry is found under "ZRST" even
			// though it emits "RST". If a Source appeared twice, the later entry would replace the
			// earlier one.
			foreach (var remap in new DeltaUnitRemap[] {
				new DeltaUnitRemapMC(), new DeltaUnitRemapMCR(), new DeltaUnitRemapZRST(), new DeltaUnitRemapBON(), new DeltaUnitRemapSQR(),
				new DeltaUnitRemapInc("INC", "INC"), new DeltaUnitRemapInc("DEC", "DEC"),
				new DeltaUnitRemapInc("DINC", "DINC", Enum_IValDataType.DWORD), new DeltaUnitRemapInc("DDEC", "DDEC", Enum_IValDataType.DWORD),
				new DeltaUnitRemapShift("SFTL", "SFTL"), new DeltaUnitRemapShift("SFTR", "SFTR"),
				new DeltaUnitRemapSET("SET", "SET"), new DeltaUnitRemapSET("RST", "RST"),
				new DeltaUnitRemapDRVI("DRVI", "DRVI"), new DeltaUnitRemapDRVI("DDRVI", "DDRVI", Enum_IValDataType.DWORD) })
				remaps[remap.Source] = remap;
		}

		/// <summary>
		/// 转换
		/// </summary>
		/// <param name="unit">单元项</param>
		/// <param name="vr">元件重映射系统</param>
		/// <returns></returns>
		public string[] Convert(ISPs.DeltaUnit unit, DeltaValueRemapSystem vr)
		{
			if (unit is ISPs.DeltaRect)
			{
				DeltaUnitRemap remap = null;
				var rect = (ISPs.DeltaRect)unit;
				// The lookup uses the dictionary's default case-sensitive comparison on the box's
				// InstName. Names with no entry get the plain one-to-one conversion.
				if (!remaps.TryGetValue(rect.InstName, out remap))
					return ToArray(unit, vr);
				return remap.Convert(unit, vr);
			}
			else
			{
				return ToArray(unit, vr);
			}
		}

		/// <summary>
		/// 转换
		/// </summary>
		/// <param name="unit">单元项</param>
		/// <param name="vr">元件重映射系统</param>
		/// <returns></returns>
		public string[] Convert(DVPs.DeltaUnit unit, DeltaValueRemapSystem vr)
		{
			DeltaUnitRemap remap = null;
			// TryGetValue throws on a null key, so a null or empty name goes straight to ToArray.
			if (string.IsNullOrEmpty(unit.Name))
				return ToArray(unit, vr);
			if (!remaps.TryGetValue(unit.Name, out remap))
				return ToArray(unit, vr);
			return remap.Convert(unit, vr);
		}

		/// <summary>
		/// 转换为字符串数组
		/// </summary>
		/// <param name="unit">单元项</param>
		/// <param name="vr">元件重映射系统</param>
		/// <returns></returns>
		public string[] ToArray(ISPs.DeltaUnit unit, DeltaValueRemapSystem vr)
		{
			if (unit is ISPs.DeltaRect)
			{
				ISPs.DeltaRect rect = (ISPs.DeltaRect)unit;
				// There is one slot for the name plus one per operand, with inputs before outputs.
				// For example, a box with two inputs and one output gives name, in0, in1, out0.
				string[] ret = new string[rect.Inputs.Count() + rect.Outputs.Count() + 1];
				ret[0] = rect.InstName;
				for (int i = 0; i < rect.Inputs.Count(); i++)
					ret[1 + i] = vr.Convert(rect.Inputs[i]);
				for (int i = 0; i < rect.Outputs.Count(); i++)
					ret[1 + i + rect.Inputs.Count()] = vr.Convert(rect.Outputs[i]);
				return ret;
			}
			else
			{
				// A unit that is not a box yields only its Symbol, and no operands are converted.
				return new[] { unit.Symbol };
			}
		}

		/// <summary>
		/// 转换为字符串数组
		/// </summary>
		/// <param name="unit">单元项</param>
		/// <param name="vr">元件重映射系统</param>
		/// <returns></returns>
		public string[] ToArray(DVPs.DeltaUnit unit, DeltaValueRemapSystem vr)
		{
			// Each item becomes exactly one entry, converted without a data type. For example, a
			// name with three items gives a four-element array.
			string[] ret = new string[unit.Items.Count() + 1];
			ret[0] = unit.Name;
			for (int i = 0; i < unit.Items.Count(); i++)
			{
				ret[1 + i] = vr.Convert(unit.Items[i]);
			}
			return ret;
		}
	}
}
