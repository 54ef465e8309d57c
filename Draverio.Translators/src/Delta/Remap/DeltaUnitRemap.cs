using System;
using System.Linq;
using System.Collections.Generic;
using Draverio.Common.Programs.Values;

namespace Draverio.Translators.Delta.Remap
{
	/// <summary>
	/// 单元项重映射
	/// </summary>
	public class DeltaUnitRemap
	{
		/// <summary>
		/// 源
		/// </summary>
		protected string source;
		/// <summary>
		/// 目标
		/// </summary>
		protected string target;
		/// <summary>
		/// 数据类型
		/// </summary>
		protected List<Enum_IValDataType> datatypes;

		/// <summary>
		/// 构造
		/// </summary>
		/// <param name="_source">源</param>
		/// <param name="_target">目标</param>
		public DeltaUnitRemap(string _source, string _target)
		{
			source = _source;
			target = _target;
			datatypes = new List<Enum_IValDataType>();
		}

		/// <summary>
		/// 构造
		/// </summary>
		/// <param name="_source">源</param>
		/// <param name="_target">目标</param>
		/// <param name="_datatypes">数据类型</param>
		public DeltaUnitRemap(string _source, string _target, IEnumerable<Enum_IValDataType> _datatypes)
		{
			source = _source;
			target = _target;
			datatypes = _datatypes.ToList();
		}

		/// <summary>
		/// 源
		/// </summary>
		public string Source
		{
			get { return source; }
		}
		/// <summary>
		/// 目标
		/// </summary>
		public string Target
		{
			get { return target; }
		}
		/// <summary>
		/// 数据类型
		/// </summary>
		public IList<Enum_IValDataType> DataTypes
		{
			get { return datatypes; }
		}

		/// <summary>
		/// 转换为字符串数组
		/// </summary>
		/// <param name="unit">单元项</param>
		/// <param name="vr">元件映射系统</param>
		/// <returns></returns>
		public virtual string[] Convert(ISPs.DeltaUnit unit, DeltaValueRemapSystem vr)
		{
			if (unit is ISPs.DeltaRect)
			{
				ISPs.DeltaRect rect = (ISPs.DeltaRect)unit;
				// Slot 0 holds the target instruction name, then inputs, then outputs in order.
				string[] ret = new string[rect.Inputs.Count() + rect.Outputs.Count() + 1];
				ret[0] = target;
				for (int i = 0; i < rect.Inputs.Count(); i++)
				{
					string _ret = rect.Inputs[i];
					// Operands beyond the listed data types fall back to the untyped conversion.
					if (i < datatypes.Count())
					{
						_ret = vr.Convert(_ret, datatypes[i]);
					}
					else
					{
						_ret = vr.Convert(_ret);
					}
					ret[1 + i] = _ret;
				}
				for (int i = 0; i < rect.Outputs.Count(); i++)
				{
					string _ret = rect.Outputs[i];
					// Output data types follow the input ones in the same list, so output i uses
					// entry i plus the input count.
					if (i + rect.Inputs.Count() < datatypes.Count())
					{
						_ret = vr.Convert(_ret, datatypes[i + rect.Inputs.Count()]);
					}
					else
					{
						_ret = vr.Convert(_ret);
					}
					ret[1 + i + rect.Inputs.Count()] = _ret;
				}

				return ret;
			}
			else
			{
				// Units that are not boxes yield a single fixed "A" entry.
				return new[] { "A" };
			}
		}

		/// <summary>
		/// 转换为字符串数组
		/// </summary>
		/// <param name="unit">单元项</param>
		/// <param name="vr">元件映射系统</param>
		/// <returns></returns>
		public virtual string[] Convert(DVPs.DeltaUnit unit, DeltaValueRemapSystem vr)
		{
			List<string> ret = new List<string>();
			int idatatype = 0, iindex = 0;
			// A pulse unit takes a "P" suffix on the target name, as in "INCP".
			if (unit.IsPulse)
				ret.Add(target + "P");
			else
				ret.Add(target);

			// ConvertOne advances iindex itself, by two for double-word types, so this loop must
			// not also increment it.
			while (iindex < unit.Items.Count())
			{
				string _ret = string.Empty;
				if (idatatype < datatypes.Count())
				{
					// Each typed operand consumes one data type entry, whatever number of items it
					// reads.
					_ret = ConvertOne(unit, vr, ref iindex, datatypes[idatatype++]);
				}
				else
				{
					_ret = ConvertOne(unit, vr, ref iindex);
				}
				ret.Add(_ret);
			}

			return ret.ToArray();
		}

		/// <summary>
		/// 转换一个
		/// </summary>
		/// <param name="unit">单元项</param>
		/// <param name="vr">元件重映射系统</param>
		/// <param name="iindex">转换项下标</param>
		/// <returns></returns>
		protected virtual string ConvertOne(DVPs.DeltaUnit unit, DeltaValueRemapSystem vr, ref int iindex)
		{
			// Past the end an empty string is returned, so callers with fixed operand slots get ""
			// rather than an exception.
			if (iindex >= unit.Items.Count())
				return string.Empty;

			string ret = unit.Items[iindex++];
			ret = vr.Convert(ret);
			return ret;
		}

		/// <summary>
		/// 转换一个
		/// </summary>
		/// <param name="unit">单元项</param>
		/// <param name="vr">元件重映射系统</param>
		/// <param name="iindex">转换项下标</param>
		/// <param name="datatype">数据类型</param>
		/// <returns></returns>
		protected virtual string ConvertOne(DVPs.DeltaUnit unit, DeltaValueRemapSystem vr, ref int iindex, Enum_IValDataType datatype)
		{
			if (iindex >= unit.Items.Count())
				return string.Empty;

			string ret = unit.Items[iindex++];
			if (datatype == Enum_IValDataType.DWORD ||
				datatype == Enum_IValDataType.DNIndirections ||
				datatype == Enum_IValDataType.DIndexing)
			{
				// Double-word operands take the next item as their upper part when one exists; at
				// the end the single item is converted alone.
				if (iindex >= unit.Items.Count())
				{
					return vr.Convert(ret, datatype);
				}
				else
				{
					ret = vr.Convert(ret, unit.Items[iindex++], datatype);
					return ret;
				}
			}
			else
			{
				ret = vr.Convert(ret, datatype);
				return ret;
			}
		}
	}

	/// <summary>
	/// MC
	/// </summary>
	public class DeltaUnitRemapMC : DeltaUnitRemap
	{
		/// <summary>
		/// 构造
		/// </summary>
		public DeltaUnitRemapMC()
			: base(@"MC", @"MC")
		{ }

		/// <summary>
		/// 转换为字符串数组
		/// </summary>
		/// <param name="unit">单元项</param>
		/// <param name="vr">元件映射系统</param>
		/// <returns></returns>
		public override string[] Convert(ISPs.DeltaUnit unit, DeltaValueRemapSystem vr)
		{
			// The target expects an extra operand after MC, so a fixed one is supplied and the
			// source operands are dropped.
			return new[] { @"MC", @"M8151" };
		}

		/// <summary>
		/// 转换为字符串数组
		/// </summary>
		/// <param name="unit">单元项</param>
		/// <param name="vr">元件映射系统</param>
		/// <returns></returns>
		public override string[] Convert(DVPs.DeltaUnit unit, DeltaValueRemapSystem vr)
		{
			return new[] { @"MC", @"M8151" };
		}
	}

	/// <summary>
	/// MCR
	/// </summary>
	public class DeltaUnitRemapMCR : DeltaUnitRemap
	{
		/// <summary>
		/// 构造
		/// </summary>
		public DeltaUnitRemapMCR()
			: base(@"MCR", @"MCR")
		{ }

		/// <summary>
		/// 转换为字符串数组
		/// </summary>
		/// <param name="unit">单元项</param>
		/// <param name="vr">元件映射系统</param>
		/// <returns></returns>
		public override string[] Convert(ISPs.DeltaUnit unit, DeltaValueRemapSystem vr)
		{
			return new[] {@"MCR"};
		}

		/// <summary>
		/// 转换为字符串数组
		/// </summary>
		/// <param name="unit">单元项</param>
		/// <param name="vr">元件映射系统</param>
		/// <returns></returns>
		public override string[] Convert(DVPs.DeltaUnit unit, DeltaValueRemapSystem vr)
		{
			return new[] { @"MCR" };
		}
	}

	/// <summary>
	/// INC
	/// </summary>
	public class DeltaUnitRemapInc : DeltaUnitRemap
	{
		/// <summary>
		/// 构造
		/// </summary>
		public DeltaUnitRemapInc(string _source, string _target)
			: this(_source, _target, Enum_IValDataType.WORD)
		{ }

		/// <summary>
		/// 构造
		/// </summary>
		public DeltaUnitRemapInc(string _source, string _target, Enum_IValDataType _datatype)
			: base(_source, _target, new[] { _datatype })
		{ }

		/// <summary>
		/// 转换为字符串数组
		/// </summary>
		/// <param name="unit">单元项</param>
		/// <param name="vr">元件映射系统</param>
		/// <returns></returns>
		public override string[] Convert(ISPs.DeltaUnit unit, DeltaValueRemapSystem vr)
		{
			if (unit is ISPs.DeltaRect)
			{
				ISPs.DeltaRect rect = (ISPs.DeltaRect)unit;
				// The same operand is written twice, as source and destination, so the target
				// increments it in place.
				return new[] { target, vr.Convert(rect.Outputs[0], datatypes.FirstOrDefault()), vr.Convert(rect.Outputs[0], datatypes.FirstOrDefault()) };
			}
			else
			{
				return base.Convert(unit, vr);
			}
		}

		/// <summary>
		/// 转换为字符串数组
		/// </summary>
		/// <param name="unit">单元项</param>
		/// <param name="vr">元件映射系统</param>
		/// <returns></returns>
		public override string[] Convert(DVPs.DeltaUnit unit, DeltaValueRemapSystem vr)
		{
			// Items[0] is read without a bounds check, so a unit with no items throws.
			return new[] { unit.IsPulse ? target + "P" : target, vr.Convert(unit.Items[0], datatypes.FirstOrDefault()), vr.Convert(unit.Items[0], datatypes.FirstOrDefault()) };
		}
	}

	/// <summary>
	/// SFTL
	/// </summary>
	public class DeltaUnitRemapShift : DeltaUnitRemap
	{
		/// <summary>
		/// 构造
		/// </summary>
		public DeltaUnitRemapShift(string _source, string _target)
			: this(_source, _target, Enum_IValDataType.WORD)
		{ }

		/// <summary>
		/// 构造
		/// </summary>
		public DeltaUnitRemapShift(string _source, string _target, Enum_IValDataType _datatype)
			: base(_source, _target, new[] { _datatype, _datatype, _datatype })
		{ }

		/// <summary>
		/// 转换为字符串数组
		/// </summary>
		/// <param name="unit">单元项</param>
		/// <param name="vr">元件映射系统</param>
		/// <returns></returns>
		public override string[] Convert(ISPs.DeltaUnit unit, DeltaValueRemapSystem vr)
		{
			if (unit is ISPs.DeltaRect)
			{
				ISPs.DeltaRect rect = (ISPs.DeltaRect)unit;
				// The first input is repeated as the fourth operand.
				return new[] { target, vr.Convert(rect.Inputs[0], datatypes.FirstOrDefault()), vr.Convert(rect.Inputs[1], datatypes.FirstOrDefault()), vr.Convert(rect.Inputs[0], datatypes.FirstOrDefault()) };
			}
			else
			{
				return base.Convert(unit, vr);
			}
		}

		/// <summary>
		/// 转换为字符串数组
		/// </summary>
		/// <param name="unit">单元项</param>
		/// <param name="vr">元件映射系统</param>
		/// <returns></returns>
		public override string[] Convert(DVPs.DeltaUnit unit, DeltaValueRemapSystem vr)
		{
			string[] ret = new string[4];
			int iindex = 0;
			// Both operands use datatypes[0]; the other two entries only fill out the list.
			string m1 = ConvertOne(unit, vr, ref iindex, datatypes[0]);
			string m2 = ConvertOne(unit, vr, ref iindex, datatypes[0]);
			ret[0] = unit.IsPulse ? target + "P" : target;
			ret[1] = m1;
			ret[2] = m2;
			ret[3] = m1;
			return ret;
		}
	}

	/// <summary>
	/// ZRST
	/// </summary>
	public class DeltaUnitRemapZRST : DeltaUnitRemap
	{
		/// <summary>
		/// 构造
		/// </summary>
		public DeltaUnitRemapZRST()
			: base(@"ZRST", @"RST")
		{ }

		/// <summary>
		/// 转换为字符串数组
		/// </summary>
		/// <param name="unit">单元项</param>
		/// <param name="vr">元件映射系统</param>
		/// <returns></returns>
		public override string[] Convert(ISPs.DeltaUnit unit, DeltaValueRemapSystem vr)
		{
			if (unit is ISPs.DeltaRect)
			{
				ISPs.DeltaRect rect = (ISPs.DeltaRect)unit;
				DeltaValue dv1, dv2;
				dv1 = new DeltaValue(rect.Inputs[0]);
				dv2 = new DeltaValue(rect.Inputs[1]);
				// The second operand becomes a count, for example D10 to D14 gives K5; it assumes
				// both ends are the same element type.
				return new[] { target, vr.Convert(rect.Inputs[0], Enum_IValDataType.BOOL), @"K" + (dv2.Index - dv1.Index + 1) };
			}
			else
			{
				return base.Convert(unit, vr);
			}
		}

		/// <summary>
		/// 转换为字符串数组
		/// </summary>
		/// <param name="unit">单元项</param>
		/// <param name="vr">元件映射系统</param>
		/// <returns></returns>
		public override string[] Convert(DVPs.DeltaUnit unit, DeltaValueRemapSystem vr)
		{
			DeltaValue dv1, dv2;
			dv1 = new DeltaValue(unit.Items[0]);
			dv2 = new DeltaValue(unit.Items[1]);
			// Items[0] and Items[1] are both required.
			return new[] { unit.IsPulse ? target + "P" : target, vr.Convert(unit.Items[0], Enum_IValDataType.BOOL), @"K" + (dv2.Index - dv1.Index + 1) };
		}
	}

	/// <summary>
	/// BON
	/// </summary>
	public class DeltaUnitRemapBON : DeltaUnitRemap
	{
		/// <summary>
		/// 构造
		/// </summary>
		public DeltaUnitRemapBON()
			: base(@"BON", @"OUT")
		{ }

		/// <summary>
		/// 转换为字符串数组
		/// </summary>
		/// <param name="unit">单元项</param>
		/// <param name="vr">元件映射系统</param>
		/// <returns></returns>
		public override string[] Convert(ISPs.DeltaUnit unit, DeltaValueRemapSystem vr)
		{
			if (unit is ISPs.DeltaRect)
			{
				ISPs.DeltaRect rect = (ISPs.DeltaRect)unit;
				DeltaValue dv2;
				dv2 = new DeltaValue(rect.Inputs[1]);
				string tmp = vr.Convert(rect.Inputs[0], Enum_IValDataType.WORD);
				// The bit number is appended after a dot to the word operand, for example "D0.3".
				tmp = string.Format("{0}.{1}", tmp, dv2.Value);
				return new[] { target, tmp, vr.Convert(rect.Outputs[0], Enum_IValDataType.BOOL) };
			}
			else
			{
				return base.Convert(unit, vr);
			}
		}

		/// <summary>
		/// 转换为字符串数组
		/// </summary>
		/// <param name="unit">单元项</param>
		/// <param name="vr">元件映射系统</param>
		/// <returns></returns>
		public override string[] Convert(DVPs.DeltaUnit unit, DeltaValueRemapSystem vr)
		{
			// Items are the word, the output bit and the bit number, as in "BON D0 M0 K3".
			DeltaValue dv3;
			dv3 = new DeltaValue(unit.Items[2]);
			string tmp = vr.Convert(unit.Items[0], Enum_IValDataType.WORD);
			tmp = string.Format("{0}.{1}", tmp, dv3.Value);
			return new[] { unit.IsPulse ? target + "P" : target, tmp, vr.Convert(unit.Items[1], Enum_IValDataType.BOOL) };
		}
	}

	/// <summary>
	/// SQR
	/// </summary>
	public class DeltaUnitRemapSQR : DeltaUnitRemap
	{
		/// <summary>
		/// 构造
		/// </summary>
		public DeltaUnitRemapSQR()
			: base(@"SQR", @"MUL")
		{ }

		/// <summary>
		/// 转换为字符串数组
		/// </summary>
		/// <param name="unit">单元项</param>
		/// <param name="vr">元件映射系统</param>
		/// <returns></returns>
		public override string[] Convert(ISPs.DeltaUnit unit, DeltaValueRemapSystem vr)
		{
			if (unit is ISPs.DeltaRect)
			{
				ISPs.DeltaRect rect = (ISPs.DeltaRect)unit;
				// Squaring is written as a multiply of the input by itself into a double-word
				// destination.
				return new[] { target, vr.Convert(rect.Inputs[0], Enum_IValDataType.WORD), vr.Convert(rect.Inputs[0], Enum_IValDataType.WORD), vr.Convert(rect.Outputs[0], Enum_IValDataType.DWORD) };
			}
			else
			{
				return base.Convert(unit, vr);
			}
		}

		/// <summary>
		/// 转换为字符串数组
		/// </summary>
		/// <param name="unit">单元项</param>
		/// <param name="vr">元件映射系统</param>
		/// <returns></returns>
		public override string[] Convert(DVPs.DeltaUnit unit, DeltaValueRemapSystem vr)
		{
			string[] ret = new string[4];
			int iindex = 0;
			// Both operands are converted untyped, so neither consumes a double-word pair.
			string d1 = ConvertOne(unit, vr, ref iindex);
			string d2 = ConvertOne(unit, vr, ref iindex);
			ret[0] = unit.IsPulse ? target + "P" : target;
			ret[1] = d1;
			ret[2] = d1;
			ret[3] = d2;
			return ret;
		}
	}

	/// <summary>
	/// SET
	/// </summary>
	public class DeltaUnitRemapSET : DeltaUnitRemap
	{
		/// <summary>
		/// 构造
		/// </summary>
		public DeltaUnitRemapSET(string _source, string _target)
			: base(_source, _target, new Enum_IValDataType[1])
		{ }

		/// <summary>
		/// 转换为字符串数组
		/// </summary>
		/// <param name="unit">单元项</param>
		/// <param name="vr">元件映射系统</param>
		/// <returns></returns>
		public override string[] Convert(ISPs.DeltaUnit unit, DeltaValueRemapSystem vr)
		{
			// Reset-style output is written with a fixed count of K1.
			return new[] { target, vr.Convert(unit.DevName, Enum_IValDataType.BOOL), @"K1" };
		}

		/// <summary>
		/// 转换为字符串数组
		/// </summary>
		/// <param name="unit">单元项</param>
		/// <param name="vr">元件映射系统</param>
		/// <returns></returns>
		public override string[] Convert(DVPs.DeltaUnit unit, DeltaValueRemapSystem vr)
		{
			return new[] { unit.IsPulse ? target + "P" : target, vr.Convert(unit.Items.FirstOrDefault(), Enum_IValDataType.BOOL), @"K1" };
		}
	}

	/// <summary>
	/// DRVI
	/// </summary>
	public class DeltaUnitRemapDRVI : DeltaUnitRemap
	{
		/// <summary>
		/// 构造
		/// </summary>
		public DeltaUnitRemapDRVI(string _source, string _target)
			: this(_source, _target, Enum_IValDataType.WORD)
		{ }

		/// <summary>
		/// 构造
		/// </summary>
		public DeltaUnitRemapDRVI(string _source, string _target, Enum_IValDataType _datatype)
			: base(_source, _target, new[] { _datatype, _datatype, default(Enum_IValDataType), default(Enum_IValDataType) })
		{ }


		/// <summary>
		/// 转换为字符串数组
		/// </summary>
		/// <param name="unit">单元项</param>
		/// <param name="vr">元件映射系统</param>
		/// <returns></returns>
		public override string[] Convert(ISPs.DeltaUnit unit, DeltaValueRemapSystem vr)
		{
			if (unit is ISPs.DeltaRect)
			{
				ISPs.DeltaRect rect = (ISPs.DeltaRect)unit;
				// The first two inputs swap places and two fixed K100 operands are inserted
				// between them and the outputs.
				return new[] { target, vr.Convert(rect.Inputs[1], datatypes[1]), vr.Convert(rect.Inputs[0], datatypes[0]), @"K100", @"K100", vr.Convert(rect.Outputs[0], datatypes[2]), vr.Convert(rect.Outputs[1], datatypes[3]) };
			}
			else
			{
				return base.Convert(unit, vr);
			}
		}

		/// <summary>
		/// 转换为字符串数组
		/// </summary>
		/// <param name="unit">单元项</param>
		/// <param name="vr">元件映射系统</param>
		/// <returns></returns>
		public override string[] Convert(DVPs.DeltaUnit unit, DeltaValueRemapSystem vr)
		{
			string[] ret = new string[7];
			int iindex = 0;
			ret[0] = unit.IsPulse ? target + "P" : target;
			// Items are read in source order while the results fill slots 2 then 1, which swaps
			// the first two operands.
			ret[2] = ConvertOne(unit, vr, ref iindex, datatypes[0]);
			ret[1] = ConvertOne(unit, vr, ref iindex, datatypes[1]);
			ret[3] = @"K100";
			ret[4] = @"K100";
			ret[5] = ConvertOne(unit, vr, ref iindex, datatypes[2]);
			// For double-word units each output skips one more item, keeping later reads aligned
			// with their source positions.
			if (datatypes[0] == Enum_IValDataType.DWORD) iindex++;
			ret[6] = ConvertOne(unit, vr, ref iindex, datatypes[3]);
			if (datatypes[0] == Enum_IValDataType.DWORD) iindex++;
			return ret;
		}
	}
}
