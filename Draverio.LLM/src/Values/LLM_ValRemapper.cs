/*
 * Collects operand names that failed with syntax, range or datatype errors and splits each into a
 * letter prefix and a numeric offset. It then remaps these names into unused address space. Notice
 * calls fill UnkRemaps with null-valued keys. RemapAuto gathers free segments for each
 * non-constant, non-local base type, groups the sorted names by prefix and closeness, and gives
 * each group the first segment large enough to hold it. Repair calls then rewrite operand text and
 * register comments through the mapped IValInfo. Notice must cover all units before RemapAuto
 * runs, and RemapAuto must run before Repair, since Repair skips any name that has no mapping.
 */
using Draverio.Common;
using Draverio.Common.LLM.Values;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Values;
using Draverio.Common.Translators.GX;
using System.Collections.Generic;

namespace Draverio.LLM.Values
{
	/// <summary>
	/// LLM AI 变量重定向
	/// </summary>
	public class LLM_ValRemapper : ILLM_ValRemapper
	{
		/// <summary>
		/// 变量名联合帮助结构，便于对连续变量名排序整理
		/// </summary>
		private struct UnknownName : System.IComparable<UnknownName>
		{
			public string BaseName;
			public int    Offset;

			//构造
			public UnknownName(string _bas, int _ofs)
			{
				this.BaseName = _bas;
				this.Offset = _ofs;
			}

			//排序
			public int CompareTo(UnknownName that)
			{
				// Empty base names sort before all named entries; named entries compare by prefix
				// and then numerically by offset, so D2 sorts before D10, unlike a plain string
				// order.
				bool ben = string.IsNullOrEmpty( this.BaseName);
				bool then = string.IsNullOrEmpty( that.BaseName);
				if (ben && then) return 0;

				if (ben) return -1;

				if (then) return 1;

				int res = this.BaseName.CompareTo( that.BaseName);
				if (0 != res) return res;

				return this.Offset.CompareTo( that.Offset);
			}
		}

		//未知变量名的变量映射表，解构排序
		private readonly System.Collections.Generic.SortedDictionary<UnknownName, IValInfo> UnkRemaps = new SortedDictionary<UnknownName, IValInfo>();

		//AI太不可靠了，而且计算量比较小，所以阈值只需要2倍内存复制的长度
		public const int FreeSegmentThreshold = 16;





		//-----------[映射表的相关操作]---------------------------------------------------------------------------------------------

		//检查语句单元，发现变量错误则记下来
		public void Notice(ILadUnit unit)
		{
			if (null == unit)
				return;

			for (int i = 0; i < unit.Count; ++i)
				this.Notice( unit[i]);
		}

		//检查语句单元，发现变量错误则记下来
		public void Notice(IStlUnit unit)
		{
			if (null == unit)
				return;

			for (int i = 0; i < unit.Count; ++i)
				this.Notice( unit[i]);
		}

		//检查语句单元，发现变量错误则记下来
		public void Notice(IFbdUnit unit)
		{
			if (null == unit)
				return;

			// FBD elements expose their operand through LadVal; a null element passes null, which
			// the ILadVal overload ignores.
			for (int i = 0; i < unit.Count; ++i)
				this.Notice( unit[i]?.LadVal);
		}

		//检查变量，发现变量错误则记下来
		public void Notice(ILadVal val)
		{
			if (null == val)
				return;

			if (null == val.Error)
				return;

			// Only SyntaxError, OutOfRange and UnsupportedDatatype are recorded; a value with no Error object is
			// skipped. Repair uses the same filter.
			if ( Enum_IValError.SyntaxError != val.Error.E 
				&& Enum_IValError.OutOfRange != val.Error.E
				&& Enum_IValError.UnsupportedDatatype != val.Error.E)
				return;

			UnknownName unk;
			// Text that does not split into a prefix and an integer, such as a name with no digit,
			// is not recorded.
			if (!this.GetUnknownName( val.Text, out unk))
				return;

			//如果已经重定向过，就忽略
			if (this.UnkRemaps.ContainsKey( unk))
				return;

			//添加为空，表示等待重定向处理
			this.UnkRemaps.Add( unk, null);
		}

		//尝试返回未知名称，成功时返回<paramref name="unk"/>有效，返回true，发现不是未知名字，则返回false，且<paramref name="unk"/>无效
		private bool GetUnknownName(string text, out UnknownName unk)
		{
			unk = new UnknownName();

			if (string.IsNullOrEmpty( text))
				return false;
			
			//找到第一个数字，往前的都是BaseName
			int i0 = -1;
			// The first digit splits the name: "D100" gives i0 = 1, BaseName "D" and Offset 100.
			for (int i = 0; i < text.Length; ++i) if (char.IsDigit( text[ i]))
			{ i0 = i; break; }

			if (i0 < 0)
				return false;

			//解析偏移地址
			int ofs;
			// The whole remainder must parse as an int, so "K4M0" fails here because "4M0" is not
			// a number.
			if (!int.TryParse( text.Substring( i0), out ofs))
				return false;

			//返回名字结果
			unk.BaseName = text.Substring( 0, i0);
			unk.Offset = ofs;

			return true;
		}





		//-----------[更新映射表的逻辑]---------------------------------------------------------------------------------------------

		//自动为未知变量重定向名字
		public void RemapAuto()
		{
			//方案一：
			//查询变量表
			//找到每个基本类型未知区间段
			//将【未知变量表】内容顺序填进未知区间段
			//每次尝试填入，需要比剩余区间段大
			//填入成功或者，检查间隔较大则放弃

			IValSystem vs = App.VS;

			if (null == vs)
				return;

			
			//整理可用剩余内存段
			var sds = new System.Collections.Generic.List<int>();
			// sds, ms and the other lists hold inclusive [start, end] pairs of free offsets; each
			// *_base keeps the last base type of that kind that was seen.
			var sd_base = null as IValBaseType;

			var ms = new System.Collections.Generic.List<int>();
			var m_base = null as IValBaseType;

			var xs = new System.Collections.Generic.List<int>();
			var x_base = null as IValBaseType;

			var ys = new System.Collections.Generic.List<int>();
			var y_base = null as IValBaseType;

			var ts = new System.Collections.Generic.List<int>();
			var t_base = null as IValBaseType;

			var cs = new System.Collections.Generic.List<int>();
			var c_base = null as IValBaseType;

			foreach (IValBaseType bas in vs.GetBaseTypes())
			{
				if (bas.IsConst || bas.IsLocal )
					continue;

				switch( bas.E)
				{
				case Enum_IValBaseType.SD:
					sd_base = bas;
					this.GatherFreeSegments( vs, bas, sds);
					break;

				case Enum_IValBaseType.M:
					m_base = bas;
					this.GatherFreeSegments( vs, bas, ms);
					break;

				case Enum_IValBaseType.X:
					x_base = bas;
					this.GatherFreeSegments( vs, bas, xs);
					break;

				case Enum_IValBaseType.Y:
					y_base = bas;
					this.GatherFreeSegments( vs, bas, ys);
					break;

				case Enum_IValBaseType.T:
					t_base = bas;
					this.GatherFreeSegments( vs, bas, ts);
					break;

				case Enum_IValBaseType.C:
					c_base = bas;
					this.GatherFreeSegments( vs, bas, cs);
					break;
				}
			}
			


			//简化连续内存
			var unk_list = System.Linq.Enumerable.ToList( this.UnkRemaps.Keys);
			// UnkRemaps keeps its keys sorted, so names with the same prefix are adjacent and in
			// offset order. A group grows while each next name stays close to the group's last
			// member, and i runs to Count to flush the final group. Example: D10, D12, D20, M5
			// gives the groups {D10, D12}, {D20} (gap 8) and {M5}.
			if (unk_list.Count > 0)
			{
				int unk_i0 = 0;
				int unk_i1 = 0;

				var unk0 = unk_list[ 0];
				var unk1 = unk0;
				for (int i = 0; i <= unk_list.Count; ++i)
				{
					if (i >= unk_list.Count
						|| this.MustSeperate( unk1, unk_list[ i]))
					{
						//执行一组
						if (!string.IsNullOrEmpty( unk0.BaseName))
						{
							//根据变量表类型配合
							IValBaseType fs_base = null;
							List<int> fs_list = null;
							// The prefix is matched case-insensitively, and several prefixes share
							// one free list, such as SM and M. A group with an unlisted prefix, or
							// whose base type was not found, stays unmapped.
							switch( unk0.BaseName.ToUpper())
							{
							case "SM":
							case "M":
								fs_base = m_base;
								fs_list = ms;
								break;

							case "SD":
							case "F":
							case "R":
							case "D":
								fs_base = sd_base;
								fs_list = sds;
								break;

							case "LC":
							case "C":
								fs_base = c_base;
								fs_list = cs;
								break;

							case "ST":
							case "T":
								fs_base = t_base;
								fs_list = ts;
								break;

							case "X":
								fs_base = x_base;
								fs_list = xs;
								break;

							case "Y":
								fs_base = y_base;
								fs_list = ys;
								break;
							}

							if (null != fs_base
								&& null != fs_list)
								this.RemapTo( unk_list, unk_i0, unk_i1, fs_base, fs_list);
						}


						//进行下一组
						if (i < unk_list.Count)
						{
							// The current name starts the next group as both its first and its
							// last member.
							unk_i0 = unk_i1 = i;
							unk0 = unk1 = unk_list[ i];
						}
					}
					else if (i < unk_list.Count)
					{
						unk_i1 = i;
						unk1 = unk_list[ i];
					}
				}
			}

		}



		//通过再声明修改变量名
		public void RemapManual()
		{
		}








		//-----------[自动映射逻辑]---------------------------------------------------------------------------------------------

		//AI太不可靠了，而且计算量不大，所以这里只考虑未知名字转换，不考虑定值内存与备注注释填写

		//将这部分未知变量名，与这部分内存段匹配。如果可匹配，则更新映射表，返回true
		private bool RemapTo( System.Collections.Generic.List<UnknownName> unk_list, int unk_i0, int unk_i1, IValBaseType fs_base, System.Collections.Generic.List<int> fs_list)
		{
			IValSystem vs = App.VS;

			if (null == vs)
				return false;

			//整理未知变量范围
			int unk_base = unk_list[ unk_i0 ].Offset;
			// The span is inclusive: D10 to D12 gives unk_range 3.
			int unk_range = unk_list[ unk_i1 ].Offset - unk_base + 1;

			//遍历判定可用内存段
			for (int i = 0; i + 1 < fs_list.Count; i += 2)
			{
				int ofs0 = fs_list[ i + 0];
				int len = fs_list[ i + 1] - ofs0 + 1;

				//合理则进行重定向
				if (len >= unk_range)
				{
					for (int x = unk_i0; x <= unk_i1; ++x)
					{
						var unk = unk_list[ x];
						// Relative spacing is kept: with a segment starting at 200, D10 maps to
						// 200 and D12 maps to 202.
						this.UnkRemaps[ unk] = vs.GetInfo( fs_base, ofs0 - unk_base + unk.Offset);
					}

					//缩短内存段，再也不再匹配了
					fs_list[ i + 0] = ofs0 + unk_range;
					return true;
				}
			}

			// When no segment fits, the group's values stay null and Repair leaves those names
			// unchanged.
			return false;
		}

		//抓取内存段的可用内存
		private void GatherFreeSegments(IValSystem vs, IValBaseType bas, System.Collections.Generic.List<int> freesegs)
		{
			var infos = vs.GetSegTree( bas);
			var preInfo = null as IValInfo;
			for (int i = 0; i < infos.Count; ++i)
			{
				// Entries are walked in index order, and only entries with at least one LadVal
				// count as used; the gaps between used entries are the candidate free segments.
				var info = ((Draverio.Common.Collection.IQList<IValInfo>)infos)[ i];
				if (null != info
					&& info.LadVals.Count > 0)
				{
					// The gap runs from just after the previous used entry, or from bas.Start, up
					// to just before this one: with previous Idx 9 and this Idx 40 it is 10..39,
					// and its length 30 meets the threshold of 16.
					int cus0 = null != preInfo ? preInfo.Idx + 1 : bas.Start;
					int cuse = info.Idx - 1;
					int cus = cuse - cus0 + 1;
					if (cus >= FreeSegmentThreshold)
					{
						freesegs.Add( cus0);
						freesegs.Add( cuse);
					}

					preInfo = info;
				}
			}

			// The tail gap runs from after the last used entry up to bas.End - 1; when nothing is
			// used, it covers the type from bas.Start.
			if (null == preInfo
				|| bas.Contain(preInfo.Idx + 1))
			{
				int cus0 = null != preInfo ? preInfo.Idx + 1 : bas.Start;
				int cuse = bas.End - 1;
				int cus = cuse - cus0 + 1;
				if (cus >= FreeSegmentThreshold)
				{
					freesegs.Add( cus0);
					freesegs.Add( cuse);
				}
			}
		}

		//判断两个未知变量，是否应该分开
		private bool MustSeperate(UnknownName unk0, UnknownName unk1)
		{
			//不同名字
			if (unk0.BaseName != unk1.BaseName)
				return true;

			//限制间隔
			if (unk1.Offset - unk0.Offset > 4)
				return true;

			return false;
		}






		//-----------[加载、保存、更新]------------------------------------------------------------------------------------------

		public void Repair(ILadUnit unit)
		{
			if (null == unit)
				return;
			
			for (int i = 0; i < unit.Count; ++i)
				this.Repair( unit[ i]);
		}

		public void Repair(IStlUnit unit)
		{
			if (null == unit)
				return;
			
			for (int i = 0; i < unit.Count; ++i)
				this.Repair( unit[ i]);
		}

		public void Repair(IFbdUnit unit)
		{
			if (null == unit)
				return;
			
			for (int i = 0; i < unit.Count; ++i)
				this.Repair( unit[ i]?.LadVal);
		}

		public void Repair(ILadVal val)
		{
			if (null == val)
				return;

			if (null == val.Error)
				return;

			// The same error filter as Notice keeps Repair to the names that Notice could have
			// recorded.
			if ( Enum_IValError.SyntaxError != val.Error.E 
				&& Enum_IValError.OutOfRange != val.Error.E
				&& Enum_IValError.UnsupportedDatatype != val.Error.E)
				return;

			UnknownName unk;
			if (!this.GetUnknownName( val.Text, out unk))
				return;

			IValInfo info;
			if (!this.UnkRemaps.TryGetValue( unk, out info))
				return;

			//如果没有找到匹配，也没有办法，
			if (null == info)
				return;

			//尝试修改名字
			val.Text = info.ShowName;
		}

		/// <summary>
		/// Register comments keyed by an unknown name are moved onto the info the name was remapped
		/// to; empty comments and unmapped names are skipped.
		/// </summary>
		public void Repair(IGXUnconvertedData unc_data)
		{
			//修正变量注释
			foreach (var kn in unc_data.RegisterComments)
			{
				UnknownName unk;
				if ( string.IsNullOrEmpty( kn.Value)
					|| !this.GetUnknownName( kn.Key, out unk))
					continue;

				IValInfo info;
				if (!this.UnkRemaps.TryGetValue( unk, out info))
					continue;

				if (null == info)
					continue;

				info.Comment = kn.Value;
			}
		}
	}
}
