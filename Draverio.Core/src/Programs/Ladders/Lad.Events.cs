/*
 * Keeps a ladder program's derived state in step with its networks and local arguments. It clears
 * cached files and acceptance flags after changes, and swaps built-in default comments after a
 * language switch. Argument renames are handled in two steps. PropertyChanging runs before the
 * name changes: it drops the old name from argsdict and unregisters it from each network's table.
 * PropertyChanged runs after: it registers the new name and rewrites the text of every referencing
 * element. Row-comment and network-height changes are forwarded as events to subscribers.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Linq;
using System.ComponentModel;
using System.Collections.Specialized;

using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Values;
using Draverio.Common.UI;

using Draverio.Core.STs;
using Draverio.Core.Programs.STLs;
using Draverio.Core.Programs.FBDs;

namespace Draverio.Core.Programs.Ladders
{
	/// <summary>
	/// ラダープログラムを定義します。
	/// </summary>
	public partial class Lad :
		ILad
	{
		/// <summary>タイトルの上下の間隔を指定します。</summary>
		public static readonly double TitleMargin = 3.0;

		/// <summary>挿入モードであるかを取得または設定します。</summary>
		public static bool IsInsertMode = false;

		/// <summary>DB?.Dなら1, DB?.DBDなら4を使うかを設定します</summary>
		public static bool UsedDBCD = true;

		/// <summary>FBDユニットを追加する処理を表します。</summary>
		private delegate void Action_FbdUnitAdd(IFbdUnit unit, IFbdNet net);
		/// <summary>ラダーユニットを追加する処理を表します。</summary>
		private delegate void Action_LadUnitAdd(ILadUnit unit, ILadNet net);
		/// <summary>STLユニットを追加する処理を表します。</summary>
		private delegate void Action_StlUnitAdd(IStlUnit unit, IStlNet net);

#region 外部参照可能
		/// <summary>ネットワークの状態などが変化した場合に実行します。</summary>
		public void IvOtherChanged()
		{
			// The three file references are dropped and the program is marked modified and not
			// accepted, together with its STL and FBD views. Each non-null network is marked the
			// same way in all three views, and also loses its structure acceptance.
			CFile = null;
			OFile = null;
			CSimuFile = null;
			IsModified = true;
			IsAccepted = false;
			Stl.IsModified = true;
			Stl.IsAccepted = false;
			Fbd.IsModified = true;
			Fbd.IsAccepted = false;
			for (int i = 0; i < this.Count; ++i)
			{
				ILadNet net = this[i];
				if (net != null)
				{
					net.IsModified = true;
					net.IsAccepted = false;
					net.IsStructureAccepted = false;
					net.StlNet.IsModified = true;
					net.StlNet.IsAccepted = false;
					net.FbdNet.IsModified = true;
					net.FbdNet.IsAccepted = false;
				}
			}
		}
#endregion 外部参照可能

#region 言語更新用
		/// <summary>
		/// 言語を変更後のコメントの更新を行うために使用されます。
		/// </summary>
		public void IvLang()
		{
			// Work is done only when the current language differs from the cached lang. lang is
			// updated at the end, so further calls do nothing until the language changes again.
			if (lang != Draverio.Common.App.LS.Lang)
			{
				if (!string.IsNullOrEmpty(Comment))
				{
					// Only the two built-in default texts are replaced, so a user-written program
					// comment stays as it is.
					if (Comment.Equals("程序注释") || Comment.Equals("Program comment"))
					{
						Comment = Draverio.Common.Properties.Resources.ProgramComment;
					}
				}
				foreach (LadNet net in nets)
				{
					if (string.IsNullOrEmpty(net.Comment))
					{
						net.Comment = net.Comment;
					}
					// Each network comment that equals one of the two built-in default texts is
					// replaced in the same way.
					if (net.Comment.Equals("网络注释") || net.Comment.Equals("Network comment"))
					{
						net.Comment = Draverio.Common.Properties.Resources.NetworkComment;
					}
				}
				lang = Draverio.Common.App.LS.Lang;
			}
		}
#endregion 言語更新用

#region 内部参照用
		/// <summary>ローカル引数が変更された場合に実行します。</summary>
		private void OnLadArgCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
		{
			// IDs are renumbered to match list positions after every change. For example, removing
			// index 1 of three arguments gives the former index 2 the ID 1.
			for (int i = 0; i < args.Count(); ++i)
			{
				args[i].ID = i;
			}
			// Subscribers are notified after renumbering but before argsdict is updated below.
			if (ArgsChanged != null)
			{
				ArgsChanged(this, e);
			}
			// A Reset carries no OldItems, so the dictionary is rebuilt from args. When two
			// arguments share a name, the later one keeps the entry.
			if (e.Action == NotifyCollectionChangedAction.Reset)
			{
				argsdict.Clear();
				foreach (LadArgVal val in args)
				{
					val.PropertyChanging += OnLadArgPropertyChanging;
					val.PropertyChanged += OnLadArgPropertyChanged;
					if (argsdict.ContainsKey(val.Name))
					{
						argsdict[val.Name] = val;
					}
					else
					{
						argsdict.Add(val.Name, val);
					}
				}
			}
			else
			{
				// A removed argument's entry is dropped only if the dictionary still maps its name
				// to that same object. Another argument registered under the same name therefore
				// keeps its entry.
				if (e.OldItems != null)
				{
					foreach (LadArgVal val in e.OldItems)
					{
						val.PropertyChanging -= OnLadArgPropertyChanging;
						val.PropertyChanged -= OnLadArgPropertyChanged;
						if (!string.IsNullOrEmpty(val.Name))
						{
							if (argsdict.ContainsKey(val.Name))
							{
								if (argsdict[val.Name] == val)
								{
									argsdict.Remove(val.Name);
								}
							}
						}
					}
				}
				// New arguments with an empty name get handlers but are not indexed. A duplicate
				// name overwrites the existing entry.
				if (e.NewItems != null)
				{
					foreach (LadArgVal val in e.NewItems)
					{
						val.PropertyChanging += OnLadArgPropertyChanging;
						val.PropertyChanged += OnLadArgPropertyChanged;
						if (!string.IsNullOrEmpty(val.Name))
						{
							if (argsdict.ContainsKey(val.Name))
							{
								argsdict[val.Name] = val;
							}
							else
							{
								argsdict.Add(val.Name, val);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// This runs before Name changes, so val.Name still holds the old name here.
		/// </summary>
		private void OnLadArgPropertyChanging(Object sender, PropertyChangingEventArgs e)
		{
			if (!(sender is ILadArgVal)) return;
			if (!e.PropertyName.Equals("Name")) return;
			ILadArgVal val = (ILadArgVal)sender;
			if (GetArg(val.Name) == val)
			{
				argsdict.Remove(val.Name);
			}
			// VS.Lad points to this program while the networks are walked, and the previous value
			// is restored at the end.
			ILad _lad = Draverio.Common.App.VS.Lad;
			Draverio.Common.App.VS.Lad = this;
			foreach (LadNet net in nets)
			{
				// Each network is searched in its own view. Lad and STL elements are matched
				// through Store.Parent, while FBD elements are matched through
				// LadVal.Store.Parent. The old name is unregistered once for every matching
				// element.
				switch (net.ProgType)
				{
					case Enum_ProgramType.Lad:
						foreach (LadUnit unit in net.GetAll())
						{
							for (int i = 0; i < unit.Count; ++i)
							{
								if (unit[i]?.Store?.Parent == val) net.TableUnregist(val.Name);
							}
						}
						break;
					case Enum_ProgramType.Stl:
						foreach (StlUnit unit in net.StlNet.Children)
						{
							for (int i = 0; i < unit.Count; ++i)
							{
								if (unit[i]?.Store?.Parent == val) net.TableUnregist(val.Name);
							}
						}
						break;
					case Enum_ProgramType.FBD:
						foreach (FbdUnit unit in net.FbdNet.GetAll())
						{
							for (int i = 0; i < unit.Count; ++i)
							{
								if (unit[i]?.LadVal?.Store?.Parent == val) net.TableUnregist(val.Name);
							}
						}
						break;
				}
			}
			Draverio.Common.App.VS.Lad = _lad;
		}

		/// <summary>
		/// This runs after Name changes, so val.Name is the new name.
		/// </summary>
		private void OnLadArgPropertyChanged(Object sender, PropertyChangedEventArgs e)
		{
			if (!(sender is ILadArgVal)) return;
			if (!e.PropertyName.Equals("Name")) return;
			ILadArgVal val = (ILadArgVal)sender;
			// The new name is added only if nothing is registered under it. An existing entry
			// under that name is kept.
			if (GetArg(val.Name) == null)
			{
				argsdict.Add(val.Name, val);
			}
			ILad _lad = Draverio.Common.App.VS.Lad;
			Draverio.Common.App.VS.Lad = this;
			foreach (LadNet net in nets)
			{
				switch (net.ProgType)
				{
					case Enum_ProgramType.Lad:
						foreach (LadUnit unit in net.GetAll())
						{
							for (int i = 0; i < unit.Count; ++i)
							{
								ILadVal ele = unit[i];
								if (ele?.Store?.Parent == val)
								{
									// Each element bound to the renamed argument is registered
									// under the new name and shows that name as its text.
									net.TableRegist(val.Name, val);
									ele.Text = val.Name;
								}
							}
						}
						break;
					case Enum_ProgramType.Stl:
						foreach (StlUnit unit in net.StlNet.Children)
						{
							for (int i = 0; i < unit.Count; ++i)
							{
								ILadVal ele = unit[i];
								if (ele?.Store?.Parent == val)
								{
									net.TableRegist(val.Name, val);
									ele.Text = val.Name;
								}
							}
						}
						break;
					case Enum_ProgramType.FBD:
						foreach (FbdUnit unit in net.FbdNet.GetAll())
						{
							for (int i = 0; i < unit.Count; ++i)
							{
								IFbdVal ele = unit[i];
								if (ele?.LadVal?.Store?.Parent == val)
								{
									net.TableRegist(val.Name, val);
									ele.Text = val.Name;
								}
							}
						}
						break;
				}
			}
			Draverio.Common.App.VS.Lad = _lad;
			// The slower ladder update flag is set on the main window's dispatcher.
			Draverio.Common.App.MW.DispatcherInvoke(new Action(delegate() { Draverio.Common.App.MW.IsSlowerUpdateLadder = true; }));
		}
#endregion 内部参照用

#region 内部通信用
		/// <summary>
		/// 行コメントの高さが変更された場合に実行します。
		/// </summary>
		/// <param name="net">高さ変更を検出したネットワークを指定します。</param>
		/// <param name="row">高さ変更を検出した行を指定します。</param>
		/// <param name="countdelta">行コメントの行数の変化を指定します。</param>
		/// <param name="heightdelta">行コメントの高さの変化を指定します。</param>
		internal void IvRowCommentHeight(ILadNet net, ILadRow row, int countdelta, double heightdelta)
		{
			if (RowCommentHeightChanged != null)
			{
				RowCommentHeightChanged(this, new RowCommentHeightChangedEventArgs(net, row, countdelta, heightdelta));
			}
		}

		/// <summary>
		/// ネットワークの実際高さが0に設定された場合に実行します。
		/// </summary>
		/// <param name="net">高さ変更を検出したネットワークを指定します。</param>
		internal void IvNetActualHeight0(ILadNet net)
		{
			if (NetActualHeightChanged != null)
			{
				// A height of zero is reported as a negative delta. For example, an ActualHeight
				// of 40 is sent as -40, and IvNetActualHeight1 later sends +40.
				NetActualHeightChanged(this, new NetActualHeightChangedEventArgs(net, -net.ActualHeight));
			}
		}

		/// <summary>
		/// ネットワークの実際高さが値をもつように設定された場合に実行します。
		/// </summary>
		/// <param name="net">高さ変更を検出したネットワークを指定します。</param>
		internal void IvNetActualHeight1(ILadNet net)
		{
			if (NetActualHeightChanged != null)
			{
				NetActualHeightChanged(this, new NetActualHeightChangedEventArgs(net, net.ActualHeight));
			}
		}
#endregion 内部通信用
	}
}
