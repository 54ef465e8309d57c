/*
 * Generates a small C source with IST_ClearState and IST_ClearOutput from the state graph and the
 * Y value range, collects ladder units whose Ex is writable or readable, and wires the project's
 * change notifications. Collection changes on ladders and libraries keep the name lookups laddict
 * and libladdict in step, mark the project modified, invalidate the compile state and re-raise the
 * event inside App.MW.DispatcherInvoke. Global size settings are fanned out as MinWidth, MaxWidth,
 * MinHeight or MaxHeight notices to ladders, their Stl or their Fbd. Find, compare and
 * batch-replace jobs report completion here, and the progress is ended once the counters in the
 * current progress object reach their totals.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Libraries.Ladders;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Properties;
using Draverio.Core.Programs.FuncBlocks;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Values;
using Draverio.Core.Progresses;

#endregion


namespace Draverio.Core
{
	public partial class Project : IProject, ISerializable, INotifyPropertyChanging, INotifyPropertyChanged, IDisposable
	{
		#region 相关字段 ==================================================

		/// <summary>
		/// Matches names of the form L&lt;digits&gt;::&lt;rest&gt;; for "L3::count" group 1 is "3"
		/// and group 2 is "count". It is anchored at both ends, so text before the L or a missing
		/// "::" fails the match.
		/// </summary>
		public static readonly Regex LocalVarRegex = new Regex(@"^L(\d+)::(.+)$", RegexOptions.Compiled);
		/// <summary>
		/// The field is readonly but the List itself is mutable and static, so any change to its
		/// contents is seen by every project.
		/// </summary>
		public static readonly List<string> List_FbkIgnores = new List<string>() { "XBit", "YBit", "SBit", "MBit", "EXBit", "EYBit", "CBit", "TBit", "DWord", "VWord", "ZWord", "CVWord", "TVWord", "CVDoubleWord", "AIWord", "AOWord" };

		#endregion

        //////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        #region 生成相关代码 ==============================================

        public void ToISTAuxFunctions(string filename)
        {
            // Creates the target folder first so the StreamWriter below does not fail on a missing
            // directory.
            string dir = Path.GetDirectoryName(filename);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            // These -1 values are overwritten by FindStateRange; when it finds nothing it leaves
            // start -1 and count 0, so the generated loop reads for (i = -1; i < -1; i++) and runs
            // zero times.
            int movmstart, movmlen;
            movmstart = movmlen = -1;
            int clmovmstart, clmovmlen;
            clmovmstart = clmovmlen = -1;
            FindStateRange(1, out movmstart, out movmlen);
            FindStateRange(2, out clmovmstart, out clmovmlen);
            // Passing false overwrites any existing file instead of appending to it.
            using (StreamWriter writer = new StreamWriter(filename, false))
            {
                writer.Write($"#include <stdint.h>{Environment.NewLine}");
                writer.Write($"#include <stdlib.h>{Environment.NewLine}");
                writer.Write($"#include <math.h>{Environment.NewLine}");
                writer.Write($"#include \"downlib.h\"{Environment.NewLine}");
                writer.Write($"#include \"downf.h\"{Environment.NewLine}");
                writer.Write($"#include \"downc.h\"{Environment.NewLine}");

                // Each state span becomes one C loop clearing SBit; a span found as start 10,
                // count 5 prints for (i = 10; i < 15; i++).
                writer.Write($"void IST_ClearState(){Environment.NewLine}" +
                             "{" + $"{Environment.NewLine}" +
                             $"int i = 0;{Environment.NewLine}" +
                             $"for (i = {movmstart}; i < {movmstart + movmlen}; i++) SBit[i] = 0;{Environment.NewLine}" +
                             $"for (i = {clmovmstart}; i < {clmovmstart + clmovmlen}; i++) SBit[i] = 0;{Environment.NewLine}" +
                             "}" + $"{Environment.NewLine}");

                writer.Write($"void IST_ClearOutput(){Environment.NewLine}" +
                             "{" + $"{Environment.NewLine}");
                // The output loop covers the whole Y range taken from ValBaseType, from Start up
                // to Start + Count.
                var yvt = ValBaseType.Get(Enum_IValBaseType.Y);
                writer.Write($"int i = 0;{Environment.NewLine}" +
                             $"for (i = {yvt.Start}; i < {yvt.Start + yvt.Count}; i++) YBit[i] = 0;{Environment.NewLine}");

                writer.Write("}" + $"{Environment.NewLine}");
            }
        }

        /// <summary>
        /// Breadth-first walk over SGraph.Transforms from state si, returning the smallest
        /// contiguous span that covers every reachable state above 2. The span is min..max, so
        /// numbers in between that were never reached fall inside it too, and si itself is not
        /// counted. Example: 1→[5,3], 5→[8], 3→[1] gives 5 (start 5, count 1), then 3 (start 3,
        /// count 3), then 8 (count 6), so states 3..8. Returns false with start -1 and count 0 when
        /// there is no graph or nothing qualifies.
        /// </summary>
        protected bool FindStateRange(int si, out int start, out int count)
        {
            var vs = new HashSet<int>();
            var qs = new Queue<int>();
            List<int> li = null;
            var sg = this.SGraph;
            start = -1;
            count = 0;
            if (sg ==null)
            {
                return false;
            }
            qs.Enqueue(si);
            vs.Add(si);
            while (qs.Count() > 0)
            {
                si = qs.Dequeue();
                if (sg.Transforms.TryGetValue(si, out li))
                {
                    if (li != null)
                    {
                        for (int i = 0; i < li.Count; i++)
                        {
                            var it = li[i];
                            // States 0, 1 and 2 are neither counted nor expanded, so the walk
                            // stops at them; the visited set keeps cycles in the graph from
                            // looping forever.
                            if (it > 2 && !vs.Contains(it))
                            {
                                if (start < 0)
                                {
                                    start = it;
                                    count = 1;
                                }
                                else if (it < start)
                                {
                                    // Extending downward keeps the end fixed: span 5..5 and it = 3
                                    // give count (5 + 1) - 3 = 3 and start 3.
                                    count = (start + count) - it;
                                    start = it;
                                }
                                else if (it >= start + count)
                                {
                                    // Extending upward; a value already inside the span changes
                                    // nothing.
                                    count = it - start + 1;
                                }
                                qs.Enqueue(it);
                                vs.Add(it);
                            }
                        }
                    }
                }
            }
            return start >= 0;
        }
        #endregion
        //////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        #region 可写影响单元 ==============================================

        public IList<ILadUnit> ExwUnits => this.exwunits;

        /// <summary>
        /// Rebuilds exwunits from scratch, adding each unit seen by ForEachLadUnit whose Ex
        /// implements ILadExWritable; the net callback does nothing. Clearing first keeps repeated
        /// calls from duplicating entries.
        /// </summary>
        public void GatherExwUnits()
        {
            this.exwunits.Clear();
            this.ForEachLadUnit(
                unit =>
                {
                    // A null Ex fails the is test, so such units are skipped.
                    if (unit.Ex is ILadExWritable == false) return;

                    this.exwunits.Add(unit);
                },
                net =>
                {
                }
            );
        }
        #endregion

        //////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        #region 可读影响单元 ==============================================

        public IList<ILadUnit> ExrUnits => this.exrunits;

        /// <summary>
        /// Same walk as GatherExwUnits but for ILadExReadable; a unit whose Ex implements both
        /// interfaces ends up in both lists.
        /// </summary>
        public void GatherExrUnits()
        {
            this.exrunits.Clear();
            this.ForEachLadUnit(
                unit =>
                {
                    if (unit.Ex is ILadExReadable == false) return;

                    this.exrunits.Add(unit);
                },
                net =>
                {
                }
            );
        }
        #endregion

        //////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        #region 相关事件 ==================================================

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        public event NotifyCollectionChangedEventHandler LadChanged;
        public event NotifyCollectionChangedEventHandler FbkChanged;
        public event NotifyCollectionChangedEventHandler PbkChanged;
        public event NotifyCollectionChangedEventHandler LibChanged;
        public event NotifyCollectionChangedEventHandler StChanged;

        public void IvProp0(string name)
		{
			// Copying the delegate to a local means a handler removed between the null check and
			// the call cannot leave a null to invoke.
			var dlg = PropertyChanging;
			if (dlg != null) dlg(this, new PropertyChangingEventArgs(name));
        }

		public void IvProp1(string name)
		{
			var dlg = PropertyChanged;
			if (dlg != null) dlg(this, new PropertyChangedEventArgs(name));
        }
        #endregion

        //////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        #region 相关传回 ==================================================

        public void IvLads0(string name)
        {
            // Forwards a property-changing notice to every ladder; the Stl and Fbd variants below
            // skip ladders whose view is null.
            foreach (var it in lads) it.IvProp0(name);
        }

        public void IvLads1(string name)
        {
            foreach (var it in lads) it.IvProp1(name);
        }

        public void IvStls0(string name)
        {
            foreach (var it in lads) if (it.Stl != null) it.Stl.IvProp0(name);
        }

        public void IvStls1(string name)
        {
            foreach (var it in lads) if (it.Stl != null) it.Stl.IvProp1(name);
        }

        public void IvFbds0(string name)
        {
            foreach (var it in lads) if (it.Fbd != null) it.Fbd.IvProp0(name);
        }

        public void IvFbds1(string name)
        {
            foreach (var it in lads) if (it.Fbd != null) it.Fbd.IvProp1(name);
        }

        /// <summary>
        /// Keeps laddict and the per-ladder Name handlers matched to the lads collection. A Reset
        /// carries no item lists, so the dictionary is cleared and rebuilt from the current
        /// contents; otherwise removed ladders are detached and dropped before new ones are
        /// attached and added.
        /// </summary>
        private void OnLadChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == NotifyCollectionChangedAction.Reset)
			{
				laddict.Clear();
				foreach (var it in lads)
				{
					it.PropertyChanging += OnLadPropertyChanging;
					it.PropertyChanged += OnLadPropertyChanged;
					laddict.GetOrAdd(it.Name, it);
                }
			}
			else
			{
				if (e.OldItems != null)
				{
					foreach (Lad it in e.OldItems)
					{
						it.PropertyChanging -= OnLadPropertyChanging;
						it.PropertyChanged -= OnLadPropertyChanged;
						laddict.RemoveIfIs(it.Name, it);
					}
				}
				if (e.NewItems != null)
				{
					foreach (Lad it in e.NewItems)
					{
						it.PropertyChanging += OnLadPropertyChanging;
						it.PropertyChanged += OnLadPropertyChanged;
						laddict.GetOrAdd(it.Name, it);
					}
				}
			}
			// Every ladder collection change marks the project modified and invalidates the
			// compile state before LadChanged is raised inside App.MW.DispatcherInvoke.
			IsModified = true;
            this.InvalidateCompileFace();
			App.MW.DispatcherInvoke(() =>
			{
				var dlg = LadChanged;
				if (dlg != null) dlg(this, e);
			});
		}

		/// <summary>
		/// Together with OnLadPropertyChanged this re-keys a renamed ladder: the entry under the
		/// old name is removed while Name still holds it, and the changed handler adds it back
		/// under the new name. Other property names are ignored.
		/// </summary>
		private void OnLadPropertyChanging(object sender, PropertyChangingEventArgs e)
		{
			if (sender is Lad && e.PropertyName.Equals("Name"))
			{
				var lad = (Lad)sender;
				laddict.RemoveIfIs(lad.Name, lad);
			}
		}

		private void OnLadPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (sender is Lad && e.PropertyName.Equals("Name"))
			{
				var lad = (Lad)sender;
                laddict.GetOrAdd(lad.Name, lad);
			}
		}

		private void OnFbkChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Function block changes have no name lookup to maintain here; they only mark the
			// project modified, invalidate the compile state and re-raise FbkChanged.
			IsModified = true;
           this.InvalidateCompileFace();
			App.MW.DispatcherInvoke(() =>
			{
				var dlg = FbkChanged;
				if (dlg != null) dlg(this, e);
			});
		}

		private void OnStChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			IsModified = true;
           this.InvalidateCompileFace();
			App.MW.DispatcherInvoke(() =>
			{
				var dlg = StChanged;
				if (dlg != null) dlg(this, e);
			});
		}

		private void OnPbkChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Unlike the other collection handlers this neither sets IsModified nor invalidates
			// the compile state; it only re-raises PbkChanged.
			App.MW.DispatcherInvoke(() =>
			{
				var dlg = PbkChanged;
				if (dlg != null) dlg(this, e);
			});
		}

		/// <summary>
		/// Each library ladder is registered in libladdict twice, under its bare name and under
		/// Namespace + "." + name; a library with namespace Motion holding ladder Home adds keys
		/// Home and Motion.Home. Removal undoes both keys, so the add and remove branches must
		/// build the keys the same way.
		/// </summary>
		private void OnLibChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == NotifyCollectionChangedAction.Reset)
			{
				libladdict.Clear();
				foreach (var library in libs)
				{
					foreach (var lad in library.Lads)
					{
						libladdict.GetOrAdd(lad.Name, lad);
						libladdict.GetOrAdd(library.Namespace + "." + lad.Name, lad);
					}
				}
			}
			else
			{
				if (e.OldItems != null)
				{
					foreach (ILibrary library in e.OldItems)
					{
						foreach (var lad in library.Lads)
						{
							libladdict.RemoveIfIs(lad.Name, lad);
							libladdict.RemoveIfIs(library.Namespace + "." + lad.Name, lad);
						}
					}
				}
				if (e.NewItems != null)
				{
					foreach (ILibrary library in e.NewItems)
					{
						foreach (var lad in library.Lads)
						{
							libladdict.GetOrAdd(lad.Name, lad);
							libladdict.GetOrAdd(library.Namespace + "." + lad.Name, lad);
						}
					}
				}
			}
			IsModified = true;
           this.InvalidateCompileFace();
			App.MW.DispatcherInvoke(() =>
			{
				var dlg = LibChanged;
				if (dlg != null) dlg(this, e);
			});
		}

		/// <summary>
		/// Translates a global setting name into the matching view property and notifies every
		/// ladder (Lad*), each ladder's Stl (Stl*) or each ladder's Fbd (Fbd*); names not listed
		/// are ignored. The case list must stay in step with OnGlobalSettingPropertyChanged so each
		/// Changing notice has its Changed partner.
		/// </summary>
		private void OnGlobalSettingPropertyChanging(object sender, PropertyChangingEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "LadMinWidth":
				IvLads0("MinWidth");
				break;
				case "LadMaxWidth":
				IvLads0("MaxWidth");
				break;
				case "StlMinWidth":
				IvStls0("MinWidth");
				break;
				case "StlMaxWidth":
				IvStls0("MaxWidth");
				break;
				case "FbdMinWidth":
				IvFbds0("MinWidth");
				break;
				case "FbdMaxWidth":
				IvFbds0("MaxWidth");
				break;
				case "LadMinHeight":
				IvLads0("MinHeight");
				break;
				case "LadMaxHeight":
				IvLads0("MaxHeight");
				break;
				case "StlMinHeight":
				IvStls0("MinHeight");
				break;
				case "StlMaxHeight":
				IvStls0("MaxHeight");
				break;
				case "FbdMinHeight":
				IvFbds0("MinHeight");
				break;
				case "FbdMaxHeight":
				IvFbds0("MaxHeight");
				break;
			}
		}

		private void OnGlobalSettingPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "LadMinWidth":
				IvLads1("MinWidth");
				break;
				case "LadMaxWidth":
				IvLads1("MaxWidth");
				break;
				case "StlMinWidth":
				IvStls1("MinWidth");
				break;
				case "StlMaxWidth":
				IvStls1("MaxWidth");
				break;
				case "FbdMinWidth":
				IvFbds1("MinWidth");
				break;
				case "FbdMaxWidth":
				IvFbds1("MaxWidth");
				break;
				case "LadMinHeight":
				IvLads1("MinHeight");
				break;
				case "LadMaxHeight":
				IvLads1("MaxHeight");
				break;
				case "StlMinHeight":
				IvStls1("MinHeight");
				break;
				case "StlMaxHeight":
				IvStls1("MaxHeight");
				break;
				case "FbdMinHeight":
				IvFbds1("MinHeight");
				break;
				case "FbdMaxHeight":
				IvFbds1("MaxHeight");
				break;
			}
		}
		#endregion

		//////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		#region 相关进度 ==================================================

		internal void IvFindCompleted()
		{
			// Runs inside the dispatcher call and ends the find only when the current progress is
			// a FindProgress and all five finished counters have reached their counts. The
			// per-item overloads call this after each increment, so with LadderCount 3 the first
			// two ladder reports return early and only the report that completes every counter
			// gets through.
			App.MW.DispatcherInvoke(() =>
			{
				var ps = progress as FindProgress;
				if(ps == null) return;
				
				if (ps.LadderFinished < ps.LadderCount) return;
				if (ps.FuncBlockFinished < ps.FuncBlockCount) return;
				if (ps.ModbusFinished < ps.ModbusCount) return;
				if (ps.SDOModbusFinished < ps.SDOModbusCount) return;
				if (ps.InstructionFinished < ps.InstructionCount) return;

                EndProgress();

                // The status text and the result count from the task are shown only after
                // EndProgress.
                App.MW.UnderlineMessage = Resources.Message_FindSuccess;
                App.MW.ShowUnder(string.Format(Resources.Format_FindSuccess_0Number, ps.Task.ResultCount));

				// UI纠正要在进度重置后更新
				App.MW.UpdateFind(ps.Task);
			});
		}

		/// <summary>
		/// Same completion gate as the find version, but the fifth counter is ParamsFinished rather
		/// than InstructionFinished, and afterwards the compare results are refreshed and a docked
		/// panel is shown.
		/// </summary>
		internal void IvCompareCompleted()
		{
			App.MW.DispatcherInvoke(() =>
			{
				var ps = progress as CompareProgress;
				if (ps == null) return;

				if (ps.LadderFinished < ps.LadderCount) return;
				if (ps.FuncBlockFinished < ps.FuncBlockCount) return;
				if (ps.ModbusFinished < ps.ModbusCount) return;
				if (ps.SDOModbusFinished < ps.SDOModbusCount) return;
				if (ps.ParamsFinished < ps.ParamsCount) return;

                EndProgress();

                App.MW.UnderlineMessage = Resources.Message_CompareSuccess;
                App.MW.ShowUnder(Resources.Message_CompareSuccess);

				// UI纠正要在进度重置后更新
				App.MW.UpdateCompare();
				App.MW.DockShow(14);
            });
		}

		/// <summary>
		/// Counts one finished ladder and re-checks completion; if the current progress is not a
		/// FindProgress the report is dropped.
		/// </summary>
		internal void IvFindCompleted(Lad lad)
		{
			App.MW.DispatcherInvoke(() =>
			{
				var ps = progress as FindProgress;
				if (ps == null) return;
				ps.LadderFinished++;
				IvFindCompleted();
			});
		}

		/// <summary>
		/// Same as the ladder overload but advances FuncBlockFinished.
		/// </summary>
		internal void IvFindCompleted(FuncBlock fbk)
		{
			App.MW.DispatcherInvoke(() =>
			{
				var ps = progress as FindProgress;
				if (ps == null) return;
				ps.FuncBlockFinished++;
				IvFindCompleted();
			});
		}

		/// <summary>
		/// Counts one finished ladder toward a CompareProgress and re-checks completion; any other
		/// progress type drops the report.
		/// </summary>
		internal void IvCompareCompleted(Lad lad)
		{
			App.MW.DispatcherInvoke(() =>
			{
				var ps = progress as CompareProgress;
				if (ps == null) return;
				ps.LadderFinished++;
				IvCompareCompleted();
			});
		}

		/// <summary>
		/// Batch replace keeps no per-item counters: the first report that finds a
		/// BatchReplaceProgress ends it.
		/// </summary>
		internal void IvBatchReplaceCompleted(Lad lad)
		{
			App.MW.DispatcherInvoke(() =>
			{
				if (!(progress is BatchReplaceProgress)) return;
				IvBatchReplaceCompleted();
			});
		}

		/// <summary>
		/// ps is taken from progress before EndProgress runs, and its Task is still used afterwards
		/// for UpdateBatchReplace.
		/// </summary>
		internal void IvBatchReplaceCompleted()
		{
			App.MW.DispatcherInvoke(() =>
			{
				var ps = progress as BatchReplaceProgress;
				if (ps == null) return;

				EndProgress();

                App.MW.UnderlineMessage = Resources.Message_FindSuccess;

				// UI纠正要在进度重置后更新
				App.MW.UpdateBatchReplace(ps.Task);
			});
		}
		#endregion

	}
}
