/*
 * Maps register addresses, labels, ladder arguments and locals of a project to value-info objects
 * and to the stores that read or write them, and keeps their comments, labels, locks and pending
 * write ranges. Text is analysed by GetAna, then GetInfo or TryInfo resolve it to an info held in
 * a per-base SegTree inside infotree, and GetStore asks that info for a store; most lookups run
 * through th_futex.Invoke and leave their outcome in a per-thread last-error slot that callers
 * read with GetLastError straight after. Read and Write move values between stores and the Binary
 * field of infos, splitting 32-bit data over two neighbouring indexes except for CV at index 200
 * or above. Monitoring gathers the infos behind visible viewport elements into sorted segments and
 * refreshes their values, while the range methods collect pending writes into device segments. The
 * Save and Load overloads persist labels, comments and local variables to XML, file headers and
 * serialization info.
 */
using System;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Linq;
using System.IO;
using Draverio.Common;
using Draverio.Common.IO;
using Draverio.Common.Files;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using Draverio.Common.Threads;
using Draverio.Common.Collection;
using Draverio.Common.Mains;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Devices;
using Draverio.Core;
using Draverio.Core.Programs;
using Draverio.Core.Programs.Devices;
using Draverio.Core.Programs.Values;
using Draverio.Core.Programs.Ladders;

namespace Draverio.Core.Programs.Values
{
	public unsafe partial class ValSystem : IValSystem, IDisposable
	{
		#region Fields

		/// <summary>
		/// Owning project; _SetParent keeps its PropertyChanged subscription in step,
		/// GetSavedLocals walks its ladders, and GetStore reads its CPU properties.
		/// </summary>
		private Project parent;
		/// <summary>
		/// Editing device; GetInfo rejects base types it does not support, and assigning it reloads
		/// base limits and the system register definitions.
		/// </summary>
		private Device device;
		/// <summary>
		/// Separate monitoring device; only basedict_moni and OverflowInMonitoringDevice use it, so
		/// its limits never change those of the editing device.
		/// </summary>
		private IDevice device_moni;
		private Lad lad;
		private double unitwidth;
		private int unitmaxchar;
		/// <summary>
		/// While true, GetInfo hands out new infos without storing them in infotree or raising Add,
		/// so every call for an unknown address builds a fresh object.
		/// </summary>
		private bool isinfomasked;
		/// <summary>
		/// Mirrored into every SegTree by _SetIsEventFrozen.
		/// </summary>
		private bool iseventfrozen;
		/// <summary>
		/// Bumped by IvLabel1 and IvDataTypeFromUser and read through ChangedTick.
		/// </summary>
		private int changedtick;
		/// <summary>
		/// One SegTree per base-type name, keyed exactly like basedict; an info's Idx is its key
		/// inside the tree of its base.
		/// </summary>
		protected Dictionary<string, SegTree<uint, IValInfo>> infotree;
		/// <summary>
		/// Label text to info, kept by IvLabel0 and IvLabel1; label lookups read it directly and
		/// LabelMatchList's one-character mode reads it by position.
		/// </summary>
		protected RBTree<string, IValInfo> labeldict;
		/// <summary>
		/// Base types keyed by ToString; GetBase upper-cases its input before looking here, and
		/// _SetDevice loads device limits into these entries.
		/// </summary>
		protected Dictionary<string, IValBaseType> basedict;
		/// <summary>
		/// Second set of base types indexed by the integer value of each enum, so position i must
		/// hold the base whose E equals i; loaded from the monitoring device.
		/// </summary>
		protected List<IValBaseType> basedict_moni;
		/// <summary>
		/// Upper-cased substring of a label to the Label input keys whose label contains it, filled
		/// by IvLabel1 for every substring of two or more characters.
		/// </summary>
		protected Dictionary<string, IList<IValInputKey>> inkeydict;
		/// <summary>
		/// Labels named in value lists that have no info yet, keyed by label; the first
		/// registration of a label wins.
		/// </summary>
		protected Dictionary<string, IValElemItem> unrealizedlabels;
		/// <summary>
		/// Infos whose system register entry has Mathmatic set; refilled by LoadSystem.
		/// </summary>
		private SortedSet<IValInfo> mathuseds;
		/// <summary>
		/// Infos whose system register entry has Shift set; refilled by LoadSystem.
		/// </summary>
		private SortedSet<IValInfo> shiftuseds;
		/// <summary>
		/// Index register stores looked up by Vzi when GetVI resolves V indexing; a Vzi past the
		/// end fails with OutOfVZRange.
		/// </summary>
		private List<IValStore> vstores;
		/// <summary>
		/// Same role as vstores for Z indexing.
		/// </summary>
		private List<IValStore> zstores;
		/// <summary>
		/// One sample info per base type at index 0, in ValBaseType.List order, backing the demo
		/// stores.
		/// </summary>
		private List<IValInfo> demoinfos;
		private IValInfo demonullinfo;
		/// <summary>
		/// Sample stores picked by the base's enum value; GetDemoStore returns these shared objects
		/// instead of building new ones.
		/// </summary>
		private List<IValStore> demostores;
		/// <summary>
		/// Word-bit variants of the demo stores, in the same order.
		/// </summary>
		private List<IValStore> demostorewbs;
		/// <summary>
		/// Bit-word variants of the demo stores, in the same order.
		/// </summary>
		private List<IValStore> demostorebws;
		private IValStore demonullstore;
		/// <summary>
		/// Recently used input keys, newest first, trimmed by AddRecent to fewer than 256 entries.
		/// </summary>
		private List<IValInputKey> recents;
		/// <summary>
		/// Local variable names and comments read by the Load overloads, returned by
		/// GetPreloadedLocals for ladders to pick up.
		/// </summary>
		private List<ILadLocalValPreloadInfo> localvaluepreloads;
		/// <summary>
		/// Shared info of base K returned for every constant, so all constant stores hang off one
		/// info.
		/// </summary>
		private IValInfo constinfo;
		private IValInfo nullinfo;
		/// <summary>
		/// Last error per calling thread, written by SetLastError and read or cleared only for
		/// Thread.CurrentThread.
		/// </summary>
		private Dictionary<Thread, IValError> th_lasterrors;
		/// <summary>
		/// Infos locked through SetLock; IsLock tests membership.
		/// </summary>
		private SortedSet<IValInfo> lockeds;
		private Futex th_futex;
		private DateTime readtime;
		private DateTime writetime;
		/// <summary>
		/// Viewports whose visible elements drive MonitorValueSegments and MonitorBackView.
		/// </summary>
		private List<IMonitorViewport> monivpts;
		/// <summary>
		/// Ranges keyed by their start info; AddRange merges touching ranges of the same base
		/// before storing the result here.
		/// </summary>
		private RBTree<IValInfo, IValRange> rangetree;
		/// <summary>
		/// Single infos given a pending BinaryWrite by AddRange(IValStore, object); GetRanges
		/// groups them into runs of consecutive indexes.
		/// </summary>
		private SortedSet<IValInfo> rangetree_di;

		#endregion

		#region ctor,dtor

		/// <summary>
		/// Builds every lookup table empty except the base-type entries, one empty SegTree per base
		/// name, and the sample infos and stores used for demo analysis.
		/// </summary>
		public ValSystem(Project _parent)
		{
			parent = _parent;

			labeldict = new RBTree<string, IValInfo>();
			// basedict and basedict_moni each take their own Clone of the list entries, and device
			// data is loaded into these copies by the setters.
			basedict = ValBaseType.List.Select(b => b.Clone()).ToDictionary(b => b.ToString());
			basedict_moni = ValBaseType.List.Select(b => b.Clone()).Cast<IValBaseType>().ToList();
			inkeydict = new Dictionary<string, IList<IValInputKey>>();
			infotree = new Dictionary<string, SegTree<uint, IValInfo>>();
			unrealizedlabels = new Dictionary<string, IValElemItem>();
			vstores = new List<IValStore>();
			zstores = new List<IValStore>();
			// Built from ValBaseType.List in order, so demoinfos and the three demo store lists
			// line up by position; GetDemoStore relies on that when it indexes them by enum value.
			demoinfos = ValBaseType.List.Select(b => new ValInfo(this) { Bas = b, Idx = 0 }).Cast<IValInfo>().ToList();
			demostores = demoinfos.Select(i => new ValStore((ValInfo)i)).Cast<IValStore>().ToList();
			demostorewbs = demoinfos.Select(i => new ValStore((ValInfo)i) { Acc = ValAccessType.WordBit }).Cast<IValStore>().ToList();
			demostorebws = demoinfos.Select(i => new ValStore((ValInfo)i) { Acc = ValAccessType.BitWord }).Cast<IValStore>().ToList();
			demonullinfo = new ValInfo(this) { Bas = ValBaseType.NULL, Idx = 0 };
			demonullstore = new ValStore((ValInfo)demonullinfo) { Acc = ValAccessType.NullPtr };
			recents = new List<IValInputKey>();
			monivpts = new List<IMonitorViewport>();
			constinfo = new ValInfo(this) { Bas = ValBaseType.Get(Enum_IValBaseType.K), Idx = 0 };
			nullinfo = new ValInfo(this) { Bas = ValBaseType.NULL, Idx = 0 };
			th_lasterrors = new Dictionary<Thread, IValError>();
			th_futex = new Futex();
			unitwidth = 100;
			unitmaxchar = 12;

			rangetree = new RBTree<IValInfo, IValRange>();
			rangetree_di = new SortedSet<IValInfo>();
			mathuseds = new SortedSet<IValInfo>();
			shiftuseds = new SortedSet<IValInfo>();
			lockeds = new SortedSet<IValInfo>();
			localvaluepreloads = new List<ILadLocalValPreloadInfo>();

			(demostores[14] as ValStore).Acc = ValAccessType.Const;
			(demostores[15] as ValStore).Acc = ValAccessType.Const;
			(demostores[16] as ValStore).Acc = ValAccessType.Local;
			(demostores[17] as ValStore).Acc = ValAccessType.Local;
			(demostores[18] as ValStore).Acc = ValAccessType.Local;
			(demostores[19] as ValStore).Acc = ValAccessType.Local;
			(demostores[33] as ValStore).Acc = ValAccessType.Argument;
			(demostorebws[33] as ValStore).Acc = ValAccessType.ArgumentBitWord;

			// Every base name in basedict gets a SegTree, so an infotree lookup fails only for a
			// name that basedict does not have either.
			foreach (var kv in basedict)
			{
				infotree.Add(kv.Key, new SegTree<uint, IValInfo>());
			}
		}

		/// <summary>
		/// Disposes every stored info before the containers are cleared, because GetInfos
		/// enumerates infotree and needs it intact; then empties and drops each collection.
		/// </summary>
		public void Dispose()
		{
			foreach (var info in GetInfos()) info.Dispose();
			if (infotree != null)
				foreach (var kv in infotree) kv.Value.Clear();
			if (vstores != null) foreach (IValStore vs in vstores) vs.Dispose();
			if (zstores != null) foreach (IValStore vs in zstores) vs.Dispose();
			if (demoinfos != null) foreach (var info in demoinfos) info.Dispose();
			if (demostorewbs != null) foreach (IValStore vs in demostorewbs) vs.Dispose();
			if (demostorebws != null) foreach (IValStore vs in demostorebws) vs.Dispose();
			demonullstore?.Dispose();
			demonullinfo?.Dispose();

			labeldict?.Clear();
			basedict?.Clear();
			basedict_moni?.Clear();
			inkeydict?.Clear();
			infotree?.Clear();
			vstores?.Clear();
			zstores?.Clear();
			demoinfos?.Clear();
			demostorewbs?.Clear();
			demostorebws?.Clear();
			recents?.Clear();
			monivpts?.Clear();
			unrealizedlabels?.Clear();

			labeldict = null;
			basedict = null;
			basedict_moni = null;
			inkeydict = null;
			infotree = null;
			vstores = null;
			zstores = null;
			demoinfos = null;
			demostorewbs = null;
			demostorebws = null;
			demonullinfo = null;
			demonullstore = null;
			recents = null;
			monivpts = null;
			unrealizedlabels = null;
		}

		#endregion

		#region Properties

		/// <summary>
		/// 親プロジェクトを取得と設定します。
		/// </summary>
		public Project Parent { get { return parent; } set { _SetParent(value); } }
		/// <summary>
		/// The interface setter casts to Project, so assigning any other IProject implementation
		/// throws InvalidCastException; the Device and Lad interface setters cast the same way.
		/// </summary>
		IProject IValSystem.Parent { get { return Parent; } set { Parent = (Project)value; } }
		/// <summary>
		/// 使用するデバイスを取得と設定します。
		/// </summary>
		public Device Device { get { return device; } set { _SetDevice(value); } }
		IDevice IValSystem.Device { get { return Device; } set { Device = (Device)value; } }
		/// <summary>
		/// モニタリングデバイスを取得と設定します。
		/// </summary>
		public IDevice Device_Moni { get { return device_moni; } set { _SetDevice_Moni(value); } }
		/// <summary>
		/// 使用するラダーを取得と設定します。
		/// </summary>
		public Lad Lad { get { return lad; } set { _SetLad(value); } }
		ILad IValSystem.Lad { get { return lad; } set { Lad = (Lad)value; } }
		/// <summary>
		/// 単位幅を取得と設定します。
		/// </summary>
		public double UnitWidth { get { return unitwidth; } set { _SetUnitWidth(value); } }
		/// <summary>
		/// 値 System の単位最大桁数を取得と設定します。
		/// </summary>
		public int UnitMaxChar { get { return unitmaxchar; } set { _SetUnitMaxChar(value); } }
		/// <summary>
		/// 値情報をマスクしておくのを取得と設定します。
		/// </summary>
		public bool IsInfoMasked { get { return isinfomasked; } set { _SetIsInfoMasked(value); } }
		/// <summary>
		/// イベントを遮断するのを取得と設定します。
		/// </summary>
		public bool IsEventFrozen { get { return iseventfrozen; } set { _SetIsEventFrozen(value); } }
		/// <summary>
		/// IValSystem が何か変更を受けるとき、単調増加します。
		/// </summary>
		public int ChangedTick { get { return changedtick; } }

		/// <summary>
		/// 値のエラーを伝達する通路を取得します。
		/// </summary>
		public ValErrorTalker ErrorTalker { get { return errtalker; } }
		IValErrorTalker IValSystem.ErrorTalker { get { return errtalker; } }

		#endregion

		#region internal protected Setters

		/// <summary>
		/// 親プロジェクトを設定します。
		/// </summary>
		protected void _SetParent(Project value)
		{
			// Unhooking the old parent first leaves at most one subscription when the parent is
			// replaced or set to null.
			if (parent != null) parent.PropertyChanged -= OnParentPropertyChanged;
			parent = value;
			if (parent != null) parent.PropertyChanged += OnParentPropertyChanged;
		}

		/// <summary>
		/// 使用するデバイスを設定します。
		/// </summary>
		protected void _SetDevice(Device value)
		{
			// Assigning the same device again does nothing; assigning null keeps the previously
			// loaded base limits and system registers.
			if (device == value) return;
			// Assigned before the loops below so the GetInfo calls, which test
			// IsSupportedInDevice(Device), already check against the new device.
			device = value;
			if (device == null) return;
			errtalker.Device = value;
			// Each device value definition is loaded into the basedict entry named like its enum
			// value; definitions with no matching entry are ignored.
			foreach (var vb in device.Vals)
			{
				IValBaseType tartype = null;
				if (basedict.TryGetValue(vb.E.ToString(), out tartype))
				{
					((ValBaseType)tartype).Load(vb);
				}
			}
			// Limits are rebuilt from scratch: every stored info loses its old limits, then each
			// device limit is attached to its info, which GetInfo creates if needed.
			foreach (var vi in GetInfos()) vi.Limits.Clear();
			foreach (var vl in device.ValueLimits) GetInfo(vl.Bas, vl.Idx).Limits.Add(vl);

			// The RT1061 file and the device's SpecialRegistersSymbol group replace the default
			// file and the Common group when they apply.
			string filename = string.Format("{0}/Xmls/SystemRegisters.xml", App.Path);
			string groupsym = "Common";
			if (device?.IsRT1061 ?? false)
				filename = string.Format("{0}/Xmls/SystemRegisters_RT1061.xml", App.Path);
			if (!string.IsNullOrEmpty(device?.SpecialRegistersSymbol))
				groupsym = device.SpecialRegistersSymbol;

			var doc = XDocument.Load(filename);
			var xe = doc.Root.Element(groupsym);
			// ClearSystem runs first so registers marked by the previous device lose their system
			// label, comment and access flags before the new group is applied.
			ClearSystem();
			LoadSystem(xe);
		}

		/// <summary>
		/// モニタリングデバイスを設定します。
		/// </summary>
		protected void _SetDevice_Moni(IDevice value)
		{
			if (device_moni == value) return;
			device_moni = value;
			if (device_moni == null) return;
			foreach (var vb in device_moni.Vals)
			{
				// The monitoring list is indexed by enum value; definitions whose value falls
				// outside the list are skipped.
				var tarenum = (int)vb.E;
				if (0 <= tarenum && tarenum < basedict_moni.Count)
				{
					((ValBaseType)basedict_moni[tarenum]).Load(vb);
				}
			}
		}

		/// <summary>
		/// 使用するラダーを設定します。
		/// </summary>
		protected void _SetLad(Lad value)
		{
			lad = value;
		}

		/// <summary>
		/// 単位幅を設定します。
		/// </summary>
		protected void _SetUnitWidth(double value)
		{
			unitwidth = value;
		}

		/// <summary>
		/// 値 System の単位最大桁数を設定します。
		/// </summary>
		protected void _SetUnitMaxChar(int value)
		{
			unitmaxchar = value;
		}

		/// <summary>
		/// 値情報をマスクしておくのを設定します。
		/// </summary>
		protected void _SetIsInfoMasked(bool value)
		{
			isinfomasked = value;
		}

		/// <summary>
		/// イベントを遮断するのを設定します。
		/// </summary>
		protected void _SetIsEventFrozen(bool value)
		{
			// The flag change and the SegTree snapshot happen inside th_futex.Invoke; segtrees
			// stays null when the value is unchanged, so only a real change is pushed to each
			// tree.
			SegTree<uint, IValInfo>[] segtrees = null;
			th_futex.Invoke(() =>
			{
				if (iseventfrozen == value) return;
				iseventfrozen = value;
				segtrees = infotree.Values.ToArray();
			});
			if (segtrees != null)
				foreach (var segtree in segtrees)
					segtree.IsEventFrozen = iseventfrozen;
		}

		#endregion

		#region protected Methods

		/// <summary>
		/// 最後のエラーをセットします。
		/// </summary>
		protected void SetLastError(IValError lasterror)
		{
			// Keyed by Thread, so each thread sees only the outcome of its own last call; a null
			// error still occupies the entry and reads back as no error.
			if (th_lasterrors.ContainsKey(Thread.CurrentThread))
				th_lasterrors[Thread.CurrentThread] = lasterror;
			else
				th_lasterrors.Add(Thread.CurrentThread, lasterror);
		}

		#endregion

		#region public Methods

		/// <summary>
		/// 現在のスレッドにおける最後のエラーを取得します。
		/// </summary>
		public IValError GetLastError()
		{
			// Returns null when this thread has recorded nothing or its last recorded call
			// succeeded.
			return th_futex.Invoke(() =>
			{
				IValError err = null;
				th_lasterrors.TryGetValue(Thread.CurrentThread, out err);
				return err;
			});
		}

		/// <summary>
		/// 現在のスレッドにおける最後のエラーをクリアします。
		/// </summary>
		public void ClearLastError()
		{
			th_futex.Invoke(() =>
			{
				// Only this thread's entry is removed; other threads keep theirs.
				if (th_lasterrors.ContainsKey(Thread.CurrentThread))
					th_lasterrors.Remove(Thread.CurrentThread);
			});
		}

		/// <summary>
		/// ベース要素を取得します。
		/// </summary>
		public IValBaseType GetBase(string s)
		{
			return th_futex.Invoke(() =>
			{
				// Starts as UnsupportedBasetype and is cleared only when the upper-cased name is
				// found, e.g. "d" finds the entry keyed "D".
				ValError err = new ValError(Enum_IValError.UnsupportedBasetype);
				IValBaseType tartype = null;
				// Empty or null input returns null without touching the thread's last error.
				if (string.IsNullOrEmpty(s)) return tartype;
				basedict.TryGetValue(s.ToUpper(), out tartype);
				if (tartype != null) err = null;
				SetLastError(err);
				return tartype;
			});
		}

		/// <summary>
		/// サンプルとして解析オブジェクトを取得します。
		/// </summary>
		public IValAna GetDemoAna(string text)
		{
			// The literal K8ARG0 is analysed as K8M0 and then retagged with base ARG and
			// ArgumentBitWord access, so a sample store exists for a bit-word argument; every
			// other text goes to GetAna.
			if (text == "K8ARG0")
				return new ValAna(this, "K8M0")
				{
					Bas = ValBaseType.Get(Enum_IValBaseType.ARG),
					Acc = ValAccessType.ArgumentBitWord
				};
			else
				return GetAna(text);
		}

		/// <summary>
		/// 解析オブジェクトを取得します。
		/// </summary>
		public IValAna GetAna(string text)
		{
			return th_futex.Invoke(() =>
			{
				IValError err = null;
				IValInfo labinfo = null;
				IValAna ana = null;
				IValBaseType vzb = null;
				int vzi = 0;
				int bitwordbit = 0;

				// Empty text still yields an analysis object, carrying whatever error ValAna
				// reports for it.
				if (string.IsNullOrEmpty(text))
				{
					ana = new ValAna(this, text);
				}
				else if ((labinfo = lad?.GetArgWithArrayIndex(text, out vzb, out vzi)) != null)
				{
					// Ladder arguments with an array index are tried before bit-word arguments and
					// before labels; with no ladder both argument checks are skipped.
					ana = new ValAna(labinfo, Enum_IValAna.Argument, vzb as ValBaseType, vzi);
				}
				else if ((labinfo = lad?.GetArgWithBitWord(text, out vzb, out vzi, out bitwordbit)) != null)
				{
					// The bit count decides the data type: 16 bits gives Word, 17 or more gives
					// DWord.
					ana = new ValAna(labinfo, Enum_IValAna.Argument, vzb as ValBaseType, vzi, ValAccessType.ArgumentBitWord, bitwordbit, bitwordbit > 16 ? ValDataType.DWord : ValDataType.Word);
				}
				else if ((labinfo = TryInfoFromLabelWithArrayIndex(text, out vzb, out vzi)) != null)
				{
					// Labels are tried only after the ladder's arguments, so an argument with the
					// same name wins.
					ana = new ValAna(labinfo, Enum_IValAna.Label, vzb as ValBaseType, vzi);
				}
				else
				{
					// Anything else is parsed as a plain address or constant by ValAna itself.
					ana = new ValAna(this, text);
				}
				// The analysis error becomes this thread's last error, and a successful analysis
				// clears it.
				err = ana.Error;
				SetLastError(err);
				return ana;
			});
		}

		/// <summary>
		/// 値情報を取得します。
		/// </summary>
		public IValInfo GetInfo(string text)
		{
			return th_futex.Invoke(() =>
			{
				IValError err = null;
				IValAna ana = GetAna(text);
				IValInfo info = null;
				// A failed analysis returns null with the analysis error left as the thread's last
				// error.
				if (ana.Error != null)
				{
					SetLastError(ana.Error);
					return info;
				}
				if (ana.E == Enum_IValAna.Argument)
				{
					// Arguments and locals come from the analysis first and then from the current
					// ladder; with no ladder or no match the result is null with Undefined.
					info = ana.Info;
					if (info == null) info = lad?.GetArg(text);
					if (info == null) err = new ValError(Enum_IValError.Undefined);
					SetLastError(err);
				}
				else if (ana.E == Enum_IValAna.Local)
				{
					info = ana.Info;
					if (info == null) info = lad?.GetLocal(text);
					if (info == null) err = new ValError(Enum_IValError.Undefined);
					SetLastError(err);
				}
				else if (ana.E == Enum_IValAna.Const)
				{
					// Every constant maps to the single shared constinfo.
					info = constinfo;
					SetLastError(err);
				}
				else
				{
					// Addresses and labels resolve through the base-and-index overload, which may
					// create and store the info.
					info = GetInfo(ana.Bas, ana.Idx, ana.Acc, ana.Arg, ana.IsHighHalf);
				}
				return info;
			});
		}

		/// <summary>
		/// 値情報を取得を試みます。
		/// </summary>
		public IValInfo TryInfo(string text)
		{
			return th_futex.Invoke(() =>
			{
				IValError err = null;
				IValAna ana = GetAna(text);
				IValInfo info = null;
				if (ana.Error != null)
				{
					SetLastError(ana.Error);
					return info;
				}
				if (ana.E == Enum_IValAna.Local)
				{
					// Unlike GetInfo, locals are only searched with TryLocal and nothing is
					// created.
					info = lad?.TryLocal(text);
					if (info == null) err = new ValError(Enum_IValError.Undefined);
					SetLastError(err);
				}
				else if (ana.E == Enum_IValAna.Const)
				{
					info = constinfo;
					SetLastError(err);
				}
				else
				{
					// Other kinds go to the index overload of TryInfo, which returns only infos
					// already stored.
					info = TryInfo(ana.Bas, ana.Idx, ana.Acc, ana.Arg, ana.IsHighHalf);
				}
				return info;
			});
		}

		/// <summary>
		/// 値情報を取得します。
		/// </summary>
		public IValInfo GetInfo(IValBaseType bas, int idx)
		{
			// Plain access with no argument and no high-half flag.
			return GetInfo(bas, idx, ValAccessType.Normal, 0, false);
		}

		/// <summary>
		/// 値情報を取得します。
		/// </summary>
		public IValInfo GetInfo(IValBaseType bas, int idx, IValAccessType acc, int arg, bool ishighhalf)
		{
			// Checks run in order: null base, index outside a non-constant base, base with no
			// SegTree, base not supported by Device; each failure returns null with its own error.
			var info = th_futex.Invoke(() =>
			{
				IValError err = null;
				if (bas == null)
				{
					err = new ValError(Enum_IValError.UnsupportedBasetype);
					SetLastError(err);
					return null; // 要求値が基本要素が見つからない
				}
				// Constant bases skip the range check, so any index is accepted for them.
				if (bas.IsConst == false && bas.Contain(idx) == false)
				{
					err = new ValError(Enum_IValError.OutOfRange) { Bas = bas };
					SetLastError(err);
					return null; // 要求値が範囲外
				}
				SegTree<uint, IValInfo> segtree = null;
				uint idx2 = (uint)idx;
				if (infotree.TryGetValue(bas.ToString(), out segtree) == false)
				{
					err = new ValError(Enum_IValError.UnsupportedBasetype);
					SetLastError(err);
					return null; // 要求値が基本要素が見つからない
				}
				if (!bas.IsSupportedInDevice(Device))
				{
					err = new ValError(Enum_IValError.UnsupportedBasetype);
					SetLastError(err);
					return null; // 要求値が使用デバイスで使用できない
				}
				// Infos are created lazily: the first request for an address builds it, stores it
				// in the SegTree and raises an Add event, and later requests return that same
				// object.
				IValInfo info = segtree[idx2];
				if (info == null)
				{
					info = new ValInfo(this) { Bas = (ValBaseType)bas, Idx = idx };
					// When IsInfoMasked is set the new info is returned but not stored, so the
					// next call builds another one and no Add event is raised.
					if (IsInfoMasked == false)
					{
						segtree[idx2] = info;
						RaiseEvent(new ValSystemEventArgs(info, Enum_ValSystemEvent.Add));
					}
				}
				SetLastError(err);
				return info;
			});


			// With the CvTvCommentAsCT setting, C and CV at one index share a comment, as do T and
			// TV, whichever side of the pair is requested.
			if (App.MC.GS.CvTvCommentAsCT)
			{
				Enum_IValBaseType? anoenumbase = null;
				switch (info?.Bas?.E)
				{
					case Enum_IValBaseType.CV: anoenumbase = Enum_IValBaseType.C; break;
					case Enum_IValBaseType.TV: anoenumbase = Enum_IValBaseType.T; break;
					case Enum_IValBaseType.C: anoenumbase = Enum_IValBaseType.CV; break;
					case Enum_IValBaseType.T: anoenumbase = Enum_IValBaseType.TV; break;
				}
				// The partner at the same index is looked up or created without an Add event; with
				// IsInfoMasked it is built but not stored.
				if (anoenumbase != null)
				{
					GetBase(anoenumbase.ToString());
					var info0 = info as ValInfo;
					var info1 = th_futex.Invoke(() =>
					{
						SegTree<uint, IValInfo> segtree = null;
						uint idx2 = (uint)idx;
						if (infotree.TryGetValue(anoenumbase.ToString(), out segtree) == false)
						{
							return null;
						}
						IValInfo infox = segtree[idx2];
						if (infox == null)
						{
							infox = new ValInfo(this) { Bas = ValBaseType.Get((Enum_IValBaseType)anoenumbase), Idx = idx };
							if (IsInfoMasked == false)
							{
								segtree[idx2] = infox;
							}
						}
						return infox;
					}) as ValInfo;
					// Both sides point at each other; an empty comment is filled from the partner,
					// otherwise this info's comment overwrites the partner's, e.g. C5 "a" with CV5
					// "b" leaves both "a", and empty C5 with CV5 "b" leaves both "b".
					if (info0 != null && info1 != null)
					{
						info0.CommentParallel = info1;
						info1.CommentParallel = info0;
						if (string.IsNullOrEmpty(info0.Comment)) { info0.Comment = info1.Comment; }
						else { info1.Comment = info0.Comment; }
					}
				}
			}

			return info;
		}

		/// <summary>
		/// 値情報を取得を試みます。
		/// </summary>
		public IValInfo TryInfo(IValBaseType bas, int idx)
		{
			return TryInfo(bas, idx, ValAccessType.Normal, 0, false);
		}

		/// <summary>
		/// 値情報を取得を試みます。
		/// </summary>
		public IValInfo TryInfo(IValBaseType bas, int idx, IValAccessType acc, int arg, bool ishighhalf)
		{
			return th_futex.Invoke(() =>
			{
				IValError err = null;
				SegTree<uint, IValInfo> segtree = null;
				uint idx2 = (uint)idx;
				// No range or device checks here: a known base returns whatever is stored at the
				// index, or null with Undefined, and never creates an info.
				if (infotree.TryGetValue(bas.ToString(), out segtree) == false)
				{
					err = new ValError(Enum_IValError.UnsupportedBasetype);
					SetLastError(err);
					return null; // 要求値が基本要素が見つからない
				}
				var info = segtree[idx2];
				if (info == null) err = new ValError(Enum_IValError.Undefined);
				SetLastError(err);
				return info;
			});
		}

		/// <summary>
		/// 値情報名から値情報を取得します。
		/// </summary>
		public IValInfo TryInfoFromLabel(string name)
		{
			// Direct labeldict lookup outside th_futex; null when no info carries the label.
			IValInfo info;
			labeldict.TryGetValue(name, out info);
			return info;
		}

		/// <summary>
		/// 配列添字付きの値情報文字列から値情報を取得します。
		/// </summary>
		public IValInfo TryInfoFromLabelWithArrayIndex(string text, out IValBaseType vzb, out int vzi)
		{
			vzb = null;
			vzi = 0;
			if (string.IsNullOrEmpty(text)) return null;
			int bloc = text.IndexOf('[');
			int eloc = text.LastIndexOf(']');
			// Text without a bracket pair, or with ']' before '[', is looked up as a whole label
			// with vzb left null and vzi 0.
			if (bloc < 0 || eloc < 0 || bloc > eloc) return TryInfoFromLabel(text);
			IValSystem valsys = Parent?.VS;
			// The index is analysed through the parent project's value system, so without a parent
			// the lookup fails.
			if (valsys == null) return null;

			// The base is the text before the first '[' and the index text lies between it and the
			// last ']', e.g. Tbl[D3] splits into Tbl and D3.
			string sbase = text.SafeSub(0, bloc);
			string sindex = text.SafeSubE(bloc + 1, eloc - 1);
			IValAna ana = valsys.GetAna(sindex);
			if (ana == null) return null;
			if (ana.Error != null) return null;
			// A normal D register index passes its base and index out, so Tbl[D3] yields vzb D and
			// vzi 3.
			if (ana.Acc?.E == Enum_IValAccessType.Normal && ana.Bas?.E == Enum_IValBaseType.D)
			{
				vzb = ana.Bas;
				vzi = ana.Idx;
				return TryInfoFromLabel(sbase);
			}
			else if (ana.Acc?.E == Enum_IValAccessType.Const && ana.Bas?.E == Enum_IValBaseType.K)
			{
				// A K constant index passes its value as vzi, so Tbl[K5] yields vzb K and vzi 5; a
				// value that does not parse as int fails the lookup.
				vzb = ana.Bas;
				if (!int.TryParse(ana.Val?.ToString(), out vzi)) return null;
				return TryInfoFromLabel(sbase);
			}
			// Any other kind of index makes the whole lookup fail.
			return null;
		}

		/// <summary>
		/// 値の保管庫を取得します。
		/// </summary>
		public IValStore GetStore(string text, IValDataType dat)
		{
			return th_futex.Invoke(() =>
			{
				IValError err = null;
				IValAna ana = GetAna(text);
				// On an analysis error GetAna has already stored that error as the last error, so
				// returning null is enough.
				if (ana.Error != null) return null;
				IValInfo info = null;
				if (ana.E == Enum_IValAna.Argument)
				{
					// Arguments and locals go through GetInfo(text) so the ladder is consulted;
					// other kinds resolve by base and index.
					info = GetInfo(text);
				}
				else if (ana.E == Enum_IValAna.Local)
				{
					info = GetInfo(text);
				}
				else
				{
					info = GetInfo(ana.Bas, ana.Idx, ana.Acc, ana.Arg, ana.IsHighHalf);
				}
				// The error left by the info lookup decides failure, so that lookup must be the
				// last call that sets this thread's error before this line.
				err = GetLastError();
				if (err != null)
				{
					SetLastError(err);
					return null; // ValInfoの取得に失敗
				}
				// The store comes from the info itself, and when the lookup succeeded the info's
				// own last error is what gets reported.
				var store = info?.GetStore(text, dat);
				if (err == null) err = info?.GetLastError();
				// A FLOAT store at an odd index is flagged when the CPU reports HardFloat or has
				// no such property, e.g. D11 as FLOAT gets FloatEvenAddressOnly while D10 does
				// not; the store is returned either way.
				if (err == null && store != null
					&& store.Dat.E == Enum_IValDataType.FLOAT
					&& (store.Idx & 1) != 0)
				{
					bool hardfloat = false;
					if (!parent.Device.Cpu.Properties.TryGet("HardFloat", out hardfloat)) hardfloat = true;
					if (hardfloat)
					{
						err = new ValError(Enum_IValError.FloatEvenAddressOnly);
						SetLastError(err);
						return store; // 強制、float型（32bit）なのにアドレスが奇数
					}
				}
				SetLastError(err);
				return store;
			});
		}

		/// <summary>
		/// 値の保管庫を取得を試みます。
		/// </summary>
		public IValStore TryStore(string text, IValDataType dat)
		{
			return th_futex.Invoke(() =>
			{
				IValError err = null;
				IValAna ana = GetAna(text);
				if (ana.Error != null) return null;
				// Uses TryInfo, so an address with no stored info fails with Undefined instead of
				// being created.
				IValInfo info = TryInfo(ana.Bas, ana.Idx, ana.Acc, ana.Arg, ana.IsHighHalf);
				err = GetLastError();
				if (err != null)
				{
					SetLastError(err);
					return null; // ValInfoの取得に失敗
				}
				var store = info?.TryStore(text, dat);
				if (err == null) err = info?.GetLastError();
				SetLastError(err);
				return store;
			});
		}

		/// <summary>
		/// 値の保管庫を取得します。
		/// </summary>
		public IValStore GetStore(IValBaseType bas, int idx, IValBaseType vzb, int vzi, IValDataType dat, IValAccessType acc, int arg, bool ishighhalf)
		{
			return th_futex.Invoke(() =>
			{
				IValError err = null;
				// Fails with the info lookup's error; otherwise the info builds the store from the
				// index register, data type and access details.
				IValInfo info = GetInfo(bas, idx, acc, arg, ishighhalf);
				err = GetLastError();
				if (err != null)
				{
					SetLastError(err);
					return null; // ValInfoの取得に失敗
				}
				var store = info?.GetStore(vzb, vzi, dat, acc, arg, ishighhalf);
				if (err == null) err = info?.GetLastError();
				SetLastError(err);
				return store;
			});
		}

		/// <summary>
		/// 値の保管庫を取得を試みます。
		/// </summary>
		public IValStore TryStore(IValBaseType bas, int idx, IValBaseType vzb, int vzi, IValDataType dat, IValAccessType acc, int arg, bool ishighhalf)
		{
			return th_futex.Invoke(() =>
			{
				IValError err = null;
				// Same as the GetStore overload above, except that the info is only looked up,
				// never created.
				IValInfo info = TryInfo(bas, idx, acc, arg, ishighhalf);
				err = GetLastError();
				if (err != null)
				{
					SetLastError(err);
					return null; // ValInfoの取得に失敗
				}
				var store = info?.TryStore(vzb, vzi, dat, acc, arg, ishighhalf);
				if (err == null) err = info?.GetLastError();
				SetLastError(err);
				return store;
			});
		}

		/// <summary>
		/// 値の保管庫を取得します。
		/// </summary>
		public IValStore GetStore(IValStore from, IValStoreDelta delta)
		{
			// A multiplier of 1 applies the delta once.
			return GetStore(from, delta, 1);
		}

		/// <summary>
		/// 値の保管庫を取得します。
		/// </summary>
		public IValStore GetStore(IValStore from, IValStoreDelta delta, int multiply)
		{
			return th_futex.Invoke(() =>
			{
				IValError err = null;
				// The delta must be valid on its own, and the delta between from and delta.Store0
				// must be valid too.
				if (delta == null || delta.IsValid() == false)
				{
					err = new ValError(Enum_IValError.InvalidDelta);
					SetLastError(err);
					return null; // 要求値が無効な値保管庫の差分
				}
				if (from.GetDelta(delta.Store0).IsValid() == false)
				{
					err = new ValError(Enum_IValError.InvalidDeltaWithFrom);
					SetLastError(err);
					return null; // 要求値が無効な値保管庫間の差分
				}
				// A constant from yields new K text: from plus (Store1 minus Store0) times
				// multiply, e.g. K10 with a delta from K1 to K3 and multiply 2 gives K14; FLOAT
				// constants do the same in floating point.
				if (from.IsConst)
				{
					if (from.Dat.E == Enum_IValDataType.FLOAT)
						return GetStore("K" + (from.GetFloat() + (delta.Store1.GetFloat() - delta.Store0.GetFloat()) * multiply),
							from.Dat);
					else
						return GetStore("K" + (from.GetInt() + (delta.Store1.GetInt() - delta.Store0.GetInt()) * multiply),
							from.Dat);
				}
				// Other stores shift index, index-register index and argument by the same scaled
				// differences, e.g. D100 with Store0 D0, Store1 D4 and multiply 3 gives D112;
				// base, data type and access stay those of from.
				return GetStore(
					from.Bas, from.Idx + (delta.Store1.Idx - delta.Store0.Idx) * multiply,
					from.Vzb, from.Vzi + (delta.Store1.Vzi - delta.Store0.Vzi) * multiply,
					from.Dat,
					from.Acc, from.Arg + (delta.Store1.Arg - delta.Store0.Arg) * multiply, from.IsHighHalf);
			});
		}

		/// <summary>
		/// VZ値情報を取得します。
		/// </summary>
		public IValInfo GetVZ(IValStore store)
		{
			// Returns null when the store has no index register, the shared constinfo for a K
			// index, and otherwise the info of the index register itself.
			if (store.Vzb == null || store.Vzb.E == Enum_IValBaseType.NULL) return null;
			// VZ値情報が存在しない場合はnull
			if (store.Vzb.E == Enum_IValBaseType.K) return constinfo;
			// VZ値情報が<K>の場合は<K>値情報
			return GetInfo(store.Vzb, store.Vzi, ValAccessType.Normal, 0, store.IsHighHalf);
		}

		/// <summary>
		/// VI値情報を取得します。
		/// </summary>
		public IValInfo GetVI(IValStore store)
		{
			return th_futex.Invoke(() =>
			{
				IValError err = null;
				IValStore vzstore = null;
				// VI値情報が存在しない場合はnull

				if (store.Vzb == null) return null;

				// A K index is fixed, so the target is Idx plus Vzi, e.g. D10 with K3 gives D13.
				if (store.Vzb.E == Enum_IValBaseType.K)
				{
					return GetInfo(store.Bas, store.Idx + store.Vzi, store.Acc, store.Arg, store.IsHighHalf);
				}
				// V and Z indexes take the current integer value of the vstores or zstores entry
				// at position Vzi; a position past the list end fails with OutOfVZRange.
				if (store.Vzb.E == Enum_IValBaseType.V)
				{
					if (vstores == null || store.Vzi >= vstores.Count())
					{
						err = new ValError(Enum_IValError.OutOfVZRange);
						SetLastError(err);
						return null; // 要求値が範囲外
					}
					vzstore = vstores[store.Vzi];
				}
				if (store.Vzb.E == Enum_IValBaseType.Z)
				{
					if (zstores == null || store.Vzi >= zstores.Count())
					{
						err = new ValError(Enum_IValError.OutOfVZRange);
						SetLastError(err);
						return null; // 要求値が範囲外
					}
					vzstore = zstores[store.Vzi];
				}
				// Any other index base leaves vzstore null and fails with UnsupportedVZ.
				if (vzstore == null)
				{
					err = new ValError(Enum_IValError.UnsupportedVZ);
					SetLastError(err);
					return null;
				}

				// The register's value is added to the base index, e.g. D10 with a Z store holding
				// 7 resolves to D17.
				int idx = vzstore.GetInt();
				return GetInfo(store.Bas, store.Idx + idx, store.Acc, store.Arg, store.IsHighHalf);
			});
		}

		/// <summary>
		/// 値情報を取得します。
		/// </summary>
		public IValInfo this[string text]
		{
			get
			{
				// Same as GetInfo(text), so reading the indexer with an unknown address creates
				// its info.
				return GetInfo(text);
			}
		}

		/// <summary>
		/// サンプルとしての値の保管庫を取得します。
		/// </summary>
		public IValStore GetDemoStore(string text)
		{
			return th_futex.Invoke(() =>
			{
				IValError err = null;
				IValAna ana = GetDemoAna(text);
				if (ana.Error != null)
				{
					err = ana.Error;
					SetLastError(err);
					return null; // ValInfoの取得に失敗
				}
				// A NullPtr analysis gets the single shared null store.
				if (ana.E == Enum_IValAna.NullPtr)
				{
					SetLastError(err);
					return demonullstore;
				}
				SetLastError(err);
				if (ana.Acc != null)
				{
					// Access kinds are told apart by their enum bits: a set 2 bit selects the
					// bit-word sample, a set 1 bit the word-bit sample, and neither the plain
					// sample, each picked by the base's enum value.
					if (((int)ana.Acc.E & 2) != 0) return demostorebws[(int)ana.Bas.E];
					if (((int)ana.Acc.E & 1) != 0) return demostorewbs[(int)ana.Bas.E];
				}
				return demostores[(int)ana.Bas.E];
			});
		}

		/// <summary>
		/// Information をベクトルで取得します。
		/// </summary>
		public SegTree<uint, IValInfo> GetSegTree(IValBaseType bas)
		{
			return th_futex.Invoke(() =>
			{
				IValError err = null;
				SegTree<uint, IValInfo> segtree = null;
				// The SegTree returned is the one held in infotree, so changes through it affect
				// this system.
				if (infotree.TryGetValue(bas.ToString(), out segtree) == false)
				{
					err = new ValError(Enum_IValError.UnsupportedBasetype);
					SetLastError(err);
					return null; // 要求値が基本要素が見つからない
				}
				SetLastError(err);
				return segtree;
			});
		}

		/// <summary>
		/// 値アクセスモードを参照します。
		/// </summary>
		public IValAccessType GetAccessType(Enum_IValAccessType e)
		{
			// Linear search; null when no access type has this enum value.
			return ValAccessType.List
				.FirstOrDefault(_type => _type.E == e);
		}

		/// <summary>
		/// Information のリストを取得します。
		/// </summary>
		public IList<IValInfo> GetList(IValBaseType bas)
		{
			return th_futex.Invoke(() =>
			{
				var infos = GetSegTree(bas);
				// An unknown base gives an empty array rather than null, so callers can enumerate
				// without checking.
				if (infos == null) return (IList<IValInfo>)new IValInfo[0];
				return new ValSystemList(infos);
			});
		}

		/// <summary>
		/// 入力キー候補のリストを取得します。
		/// </summary>
		public IList<IValInputKey> GetInputKeys(ILadValType type, string text)
		{
			var list = new List<IValInputKey>();
			var valsets = new List<Enum_IValBaseType>();
			// Takes the device of the project reached through App.MC, not this system's Device
			// field.
			IDevice device = App.MC?.Pro?.Device;

			// With no text, one key per base type offered by type is listed, marked bit-word or
			// word-bit from the sample store; argument and local bases, bases the device does not
			// support, and bases already listed are left out.
			if (string.IsNullOrEmpty(text))
			{
				for (int i = 0; i < type.Count; i++)
				{
					var demo = type[i];
					if (demo?.Store?.Bas == null) continue;
					if (demo.Store.Bas.E == Enum_IValBaseType.ARG) continue;
					if (demo.Store.Bas.E == Enum_IValBaseType.LB) continue;
					if (demo.Store.Bas.E == Enum_IValBaseType.LW) continue;
					if (demo.Store.Bas.E == Enum_IValBaseType.LF) continue;
					if (demo.Store.Bas.E == Enum_IValBaseType.LD) continue;
					if (demo.Store.Bas.IsSupportedInDevice(device) == false) continue;
					if (list.FirstOrDefault(_ik => _ik.Bas?.E == demo.Store.Bas.E) != null) continue;

					var ik = new ValInputKey(demo.Store.Bas);
					if (demo.Store.Acc.E == Enum_IValAccessType.IsBitWord) ik.E = Enum_IValInputKey.BitWord;
					if (demo.Store.Acc.E == Enum_IValAccessType.IsWordBit) ik.E = Enum_IValInputKey.WordBit;
					list.Add(ik);
				}
			}
			else
			{
				for (int i = 0; i < type.Count; i++)
				{
					var demo = type[i];
					if (demo?.Store?.Bas == null) continue;
					if (demo.Store.Bas.IsSupportedInDevice(device) == false) continue;
					// Bases whose name starts with the typed text, ignoring case, contribute their
					// recent keys, and each base only once.
					if (demo.Store.Bas.ToString().StartsWith(text, StringComparison.CurrentCultureIgnoreCase) == false) continue;
					if (valsets.Contains(demo.Store.Bas.E)) continue;

					valsets.Add(demo.Store.Bas.E);
					list.AddRange(recents.Where(inkey =>
					{
						if (inkey.Info?.Bas == null) return false;
						if (inkey.Info.Bas.E != demo.Store.Bas.E) return false;
						// A recent key is kept only when its bit mode matches the sample entry:
						// bit-word entries take bit-word keys, word-bit entries word-bit keys, and
						// plain entries neither kind.
						if (demo.IsBitWord && inkey.E != Enum_IValInputKey.BitWord) return false;
						if (demo.IsWordBit && inkey.E != Enum_IValInputKey.WordBit) return false;
						if (!demo.IsBitWord && !demo.IsWordBit && (inkey.E == Enum_IValInputKey.BitWord || inkey.E == Enum_IValInputKey.WordBit)) return false;
						return true;
					}));
				}

				// Locals of the current ladder are offered only when type accepts their local base
				// and their name starts with the text, ignoring case.
				if (lad != null)
				{
					// ローカル
					bool bargon = false;
					bool iargon = false;
					bool fargon = false;
					bool targon = false;
					for (int i = 0; i < type.Count; i++)
					{
						var vtype = type[i];
						bargon |= vtype?.Store?.Bas?.E == Enum_IValBaseType.LB;
						bargon |= vtype?.Store?.Bas?.E == Enum_IValBaseType.LB;
						iargon |= vtype?.Store?.Bas?.E == Enum_IValBaseType.LW;
						fargon |= vtype?.Store?.Bas?.E == Enum_IValBaseType.LF;
						targon |= vtype?.Store?.Bas?.E == Enum_IValBaseType.LD;
					}
					foreach (var val in lad.Locals)
					{
						if (val.Bas.E == Enum_IValBaseType.LB && bargon == false) continue;
						if (val.Bas.E == Enum_IValBaseType.LW && iargon == false) continue;
						if (val.Bas.E == Enum_IValBaseType.LF && fargon == false) continue;
						if (val.Bas.E == Enum_IValBaseType.LD && targon == false) continue;
						if (val.Name.StartsWith(text, StringComparison.CurrentCultureIgnoreCase) == false) continue;
						var ik = new ValInputKey(Enum_IValInputKey.Label, val);
						list.Add(ik);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// ラベル用の入力キーリストを取得します。
		/// </summary>
		public IValSystem_LabelMatchList GetLabelMatchList()
		{
			// Each call returns a new list object that starts with empty input.
			return new LabelMatchList(this);
		}

		/// <summary>
		/// 最近使用した入力キーリストを取得します。
		/// </summary>
		public IList<IValInputKey> GetRecents(IValBaseType bas)
		{
			// A null or NULL base returns a copy of every recent key; the copy keeps later
			// AddRecent calls from changing the returned list.
			if (bas == null || bas.E == Enum_IValBaseType.NULL) return recents.ToList();
			return recents.Where(
				inkey => inkey.Info?.Bas?.E == bas.E)
				.ToList();
		}

		/// <summary>
		/// 値情報の種類をします。
		/// </summary>
		public IEnumerable<IValInfo> GetInfos()
		{
			// Takes a snapshot of the tree collection, then walks each SegTree by position and
			// skips empty slots; the walk is lazy and reads infotree only when enumerated.
			foreach (var list in infotree.Values.ToArray())
			{
				for (int i = 0; i < list.Count; i++)
				{
					IValInfo info = ((IQList<IValInfo>)list)[i];
					if (info != null)
						yield return info;
				}
			}
		}

		/// <summary>
		/// コンパイル対象に含まれている値情報を取得します。
		/// </summary>
		public IEnumerable<IValInfo> GetSavedInfos()
		{
			foreach (var info in GetInfos())
			{
				// An info counts as saved when it has a label, a comment, any word-bit comment, or
				// a user data type different from its default; untouched addresses are left out.
				if (!string.IsNullOrEmpty(info.Label) || !string.IsNullOrEmpty(info.Comment) || info.CommentWBs.Count != 0 || info.DataTypeFromUser != info.DataTypeAsDefault)
					yield return info;
			}
		}

		/// <summary>
		/// コンパイル対象に含まれているローカル値情報を取得します。
		/// </summary>
		public IEnumerable<ILadLocalVal> GetSavedLocals()
		{
			Project pro = Parent;
			if (pro == null) yield break;
			// Locals are gathered from every ladder of the parent project; with no parent nothing
			// is returned.
			foreach (var lad in pro.Lads)
			{
				foreach (var val in lad.GetLocals())
				{
					yield return val;
				}
			}
		}

		/// <summary>
		/// ロード処理中に読み込んで、事前に読み込んでいたローカル変数を取得します。
		/// </summary>
		public IEnumerable<ILadLocalValPreloadInfo> GetPreloadedLocals()
		{
			// The list filled by the last Load, returned as is.
			return localvaluepreloads;
		}

		/// <summary>
		/// 基本要素種類をコピーして取得します。
		/// </summary>
		public IEnumerable<IValBaseType> GetBaseTypes()
		{
			return ValBaseType.List;
		}

		/// <summary>
		/// データ種別をコピーして取得します。
		/// </summary>
		public IEnumerable<IValDataType> GetDataTypes()
		{
			return ValDataType.List;
		}

		/// <summary>
		/// STのデータ型からデータ型を参照します。
		/// </summary>
		public IValDataType GetDataType(IStDataType sttype)
		{
			// Names are matched upper-cased; signed and unsigned integers share WORD or DWORD, all
			// time and date types map to DWORD, and unknown or null types give null.
			switch (sttype?.Text?.ToUpper())
			{
				case "BOOL": return ValDataType.Get(Enum_IValDataType.BOOL);
				case "INT": return ValDataType.Get(Enum_IValDataType.WORD);
				case "UINT":
				case "WORD": return ValDataType.Get(Enum_IValDataType.WORD);
				case "DINT": return ValDataType.Get(Enum_IValDataType.DWORD);
				case "UDINT":
				case "DWORD": return ValDataType.Get(Enum_IValDataType.DWORD);
				case "REAL": return ValDataType.Get(Enum_IValDataType.FLOAT);
				case "TIME":
				case "TIME_OF_DAY":
				case "DATE":
				case "DATE_AND_TIME":
				case "DT": return ValDataType.Get(Enum_IValDataType.DWORD);
				default: return null;
			}
		}

		/// <summary>
		/// 最近使用した入力キーを追加します。
		/// </summary>
		public void AddRecent(IValInputKey inkey)
		{
			// Keys of local variables are never remembered.
			if (inkey.Info?.Bas?.IsLocal == true) return;
			// An equal key already in the list is taken out and its stored instance is reused at
			// the front.
			int idn = recents.IndexOf(inkey);
			if (idn >= 0)
			{
				inkey = recents[idn];
				recents.RemoveAt(idn);
			}
			// RecentInputCount rises on every use, including re-use of a key already present.
			if (inkey.Info != null) inkey.Info.RecentInputCount++;
			recents.Insert(0, inkey);
			// Trimming runs while 256 or more keys remain, so at most 255 stay; each dropped key
			// lowers its info's count, e.g. a new key added to 255 entries drops the oldest.
			while (recents.Count() >= 256)
			{
				inkey = recents.LastOrDefault();
				if (inkey.Info != null) inkey.Info.RecentInputCount--;
				recents.RemoveAt(recents.Count() - 1);
			}
		}

		/// <summary>
		/// 最近使用した入力キーをテキスト情報から追加を試みます。
		/// </summary>
		public void AddRecent(string text)
		{
			IValAna ana = GetAna(text);
			// Any analysis error ends the call without adding anything.
			if (GetLastError() != null) return;
			if (ana.E == Enum_IValAna.Local) return;
			// Locals are skipped; other addresses resolve to an info, created if needed.
			IValInfo info = GetInfo(ana.Bas, ana.Idx, ana.Acc, ana.Arg, ana.IsHighHalf);
			if (info == null) return;
			// The key kind follows the analysis: bit-word and word-bit keys keep the bit argument,
			// V and Z indexed keys keep the register index, and everything else is a plain address
			// key.
			var inkey = new ValInputKey(Enum_IValInputKey.Address, info);
			if (ana.E == Enum_IValAna.BitWord) { inkey.E = Enum_IValInputKey.BitWord; inkey.Argument = ana.Arg; }
			else if (ana.E == Enum_IValAna.WordBit) { inkey.E = Enum_IValInputKey.WordBit; inkey.Argument = ana.Arg; }
			else if (ana.Vzb?.E == Enum_IValBaseType.V) { inkey.E = Enum_IValInputKey.V; inkey.Argument = ana.Vzi; }
			else if (ana.Vzb?.E == Enum_IValBaseType.Z) { inkey.E = Enum_IValInputKey.Z; inkey.Argument = ana.Vzi; }
			AddRecent(inkey);
		}

		/// <summary>
		/// 文字列値のデータストアを参照します。
		/// </summary>
		public IValStore GetStringStore(string text)
		{
			// Text in double quotes goes to the constant info's own store parser; any other text
			// becomes a fresh constant String store whose value is the raw text, e.g. abc without
			// quotes is stored as abc.
			if (string.IsNullOrEmpty(text) == false
				&& text.StartsWith("\"")
				&& text.EndsWith("\""))
			{
				return constinfo.GetStore(text, ValDataType.String);
			}
			var newstore = new ValStore(constinfo as ValInfo)
			{
				Vzb = ValBaseType.NULL,
				Vzi = 0,
				Dat = ValDataType.String,
				Acc = ValAccessType.Const,
				Arg = 0
			};
			((IValStore)newstore).Value = text;
			return newstore;
		}

		/// <summary>
		/// 未実装の変数値名から値リスト要素への対応表をラベル名で取得します。
		/// </summary>
		public IValElemItem GetUnrealizedLabel(string label)
		{
			IValElemItem elem = null;
			// Null when the label was never registered as unrealized.
			unrealizedlabels.TryGetValue(label, out elem);
			return elem;
		}

		/// <summary>
		/// コメント内で関連のあるコメントの結合を構築します。
		/// </summary>
		public void BuildCommentBindingCvTv2CT()
		{
			th_futex.Invoke(() =>
			{
				SegTree<uint, IValInfo> segc = null, segt = null;
				SegTree<uint, IValInfo> segcv = null, segtv = null;
				// All four trees C, T, CV and TV must exist; if any lookup fails nothing is bound.
				if (infotree.TryGetValue(Enum_IValBaseType.C.ToString().ToUpper(), out segc) == false) return;
				if (infotree.TryGetValue(Enum_IValBaseType.T.ToString().ToUpper(), out segt) == false) return;
				if (infotree.TryGetValue(Enum_IValBaseType.CV.ToString().ToUpper(), out segcv) == false) return;
				if (infotree.TryGetValue(Enum_IValBaseType.TV.ToString().ToUpper(), out segtv) == false) return;
				foreach (KeyValuePair<uint, IValInfo> kv in segc.Concat(segt).Concat(segcv).Concat(segtv))
				{
					var info0 = kv.Value as ValInfo;
					// Infos already paired are skipped, so repeated calls only bind infos added
					// since the last one.
					if (info0.CommentParallel == null)
					{
						Enum_IValBaseType? anoenumbase = null;
						switch (info0?.Bas?.E)
						{
							case Enum_IValBaseType.CV: anoenumbase = Enum_IValBaseType.C; break;
							case Enum_IValBaseType.TV: anoenumbase = Enum_IValBaseType.T; break;
							case Enum_IValBaseType.C: anoenumbase = Enum_IValBaseType.CV; break;
							case Enum_IValBaseType.T: anoenumbase = Enum_IValBaseType.TV; break;
						}
						if (anoenumbase != null)
						{
							var bas = GetBase(anoenumbase.ToString());
							var info1 = th_futex.Invoke(() =>
							{
								SegTree<uint, IValInfo> segtree = null;
								uint idx = (uint)info0.Idx;
								if (infotree.TryGetValue(anoenumbase.ToString(), out segtree) == false)
								{
									return null;
								}
								IValInfo infox = segtree[idx];
								if (infox == null)
								{
									// A partner not yet stored is created at the same index and
									// stored unless IsInfoMasked, with no Add event.
									infox = new ValInfo(this) { Bas = ValBaseType.Get((Enum_IValBaseType)anoenumbase), Idx = info0.Idx };
									if (IsInfoMasked == false)
									{
										segtree[idx] = infox;
									}
								}
								return infox;
							}) as ValInfo;
							if (info0 != null && info1 != null)
							{
								// Comments follow the same rule as in GetInfo: an empty side takes
								// the other's comment, otherwise info0's comment overwrites its
								// partner's.
								info0.CommentParallel = info1;
								info1.CommentParallel = info0;
								if (string.IsNullOrEmpty(info0.Comment)) { info0.Comment = info1.Comment; }
								else { info1.Comment = info0.Comment; }
							}
						}
					}
				}
			});
		}

		/// <summary>
		/// コメント内で関連のあるコメントの結合を解除します。
		/// </summary>
		public void ClearCommentBindingCvTv2CT()
		{
			th_futex.Invoke(() =>
			{
				SegTree<uint, IValInfo> segc = null, segt = null;
				SegTree<uint, IValInfo> segcv = null, segtv = null;
				if (infotree.TryGetValue(Enum_IValBaseType.C.ToString().ToUpper(), out segc) == false) return;
				if (infotree.TryGetValue(Enum_IValBaseType.T.ToString().ToUpper(), out segt) == false) return;
				if (infotree.TryGetValue(Enum_IValBaseType.CV.ToString().ToUpper(), out segcv) == false) return;
				if (infotree.TryGetValue(Enum_IValBaseType.TV.ToString().ToUpper(), out segtv) == false) return;
				foreach (KeyValuePair<uint, IValInfo> kv in segc.Concat(segt).Concat(segcv).Concat(segtv))
				{
					var info0 = kv.Value as ValInfo;
					// Only the links are removed; comments already copied between partners stay as
					// they are.
					info0.CommentParallel = null;
				}
			});
		}

		#endregion

		#region public Methods : Interface of xl:{int}

		/// <summary>
		/// Writes one ValueInfo element for every stored info of every base, whether or not it has
		/// a label or comment, with the address as Name and the label as Alias.
		/// </summary>
		public void Save(XElement xe)
		{
			foreach (SegTree<uint, IValInfo> segtree in infotree.Values)
			{
				for (int i = 0; i < segtree.Count; i++)
				{
					var vi = segtree[(uint)i];
					if (vi == null) continue;
					XElement xe_each = new XElement("ValueInfo");
					xe_each.SetV("Name", vi.Address);
					xe_each.SetV("Comment", vi.Comment);
					xe_each.SetV("Alias", vi.Label);
					xe.Add(xe_each);
				}
			}
		}

		/// <summary>
		/// Reads ValueInfo elements back; each Name goes through the indexer, which creates the
		/// info, and names that do not resolve are skipped.
		/// </summary>
		public void Load(XElement xe)
		{
			foreach (XElement xe_each in xe.Elements("ValueInfo"))
			{
				string name = xe_each.GetV("Name");
				if (string.IsNullOrEmpty(name)) continue;
				IValInfo valinfo = this[name];
				if (valinfo == null) continue;
				valinfo.Comment = xe_each.GetV("Comment");
				valinfo.Label = xe_each.GetV("Alias");
			}
		}

		#endregion

		#region public Methods : Interface of bwbo:{}

		public void Save(BinaryWriter bw)
		{
		}

		public void Load(BinaryReader br)
		{
		}

		#endregion

		#region public Methods : Interface of cmenured:{(#{int})*(@{int})}

		/// <summary>
		/// Allocates all value headers and then all local headers before filling any, and records
		/// the first location of each group, or -1 when a group is empty.
		/// </summary>
		public void Save(ValueManagerHeader header)
		{
			var infos = GetSavedInfos().ToList();
			var locals = GetSavedLocals().ToList();
			int infocount = infos.Count();
			int localcount = locals.Count();
			var HDRs = new LocatedFileHeader[infocount];
			var HDRl = new LocatedFileHeader[localcount];
			// Load walks these headers by adding each HeaderSize to the previous location, so it
			// reads them back only if consecutive AllocHeader calls place them back to back.
			for (int i = 0; i < infocount; i++) HDRs[i] = FileFormat.AllocHeader(FileHeaderTypes.ValueHeader, -1);
			for (int i = 0; i < localcount; i++) HDRl[i] = FileFormat.AllocHeader(FileHeaderTypes.ValueHeader, -1);
			header.lpValue = HDRs.FirstOrDefault()?.LPHeader ?? -1;
			header.lpLocal = HDRl.FirstOrDefault()?.LPHeader ?? -1;
			header.dwValueCount = infocount;
			header.dwLocalCount = localcount;
			for (int i = 0; i < infocount; i++)
			{
				var info = infos[i];
				var valhdr = (ValueHeader)HDRs[i].Header;
				// String slots 0 to 3 hold the address, comment, label and the name of the user
				// data type.
				FileFormat.AllocHeaderString(valhdr, 0, info.Address);
				FileFormat.AllocHeaderString(valhdr, 1, info.Comment);
				FileFormat.AllocHeaderString(valhdr, 2, info.Label);
				FileFormat.AllocHeaderString(valhdr, 3, info.DataTypeFromUser.E.ToString());
				// V3_0_13 headers also get one WordBitInfoHeader per non-empty word-bit comment,
				// tagged with its bit index; dwWordBits is their count and lpWordBits the first
				// one, or -1 when none.
				if (valhdr is ValueHeader_V3_0_13)
				{
					var valhdrex = (ValueHeader_V3_0_13)valhdr;
					var wbs = new List<LocatedFileHeader>();
					for (int j = 0; j < info.CommentWBs.Count; j++)
					{
						if (!string.IsNullOrEmpty(info.CommentWBs[j]))
						{
							var wbshdr = FileFormat.AllocHeader(FileHeaderTypes.WordBitInfoHeader, -1);
							var wbshdrx = wbshdr.Header as WordBitInfoHeader;
							wbshdrx.bIndex = (byte)j;
							FileFormat.AllocHeaderString(wbshdrx, 0, info.CommentWBs[j]);
							wbs.Add(wbshdr);
						}
					}
					valhdrex.dwWordBits = wbs.Count;
					valhdrex.lpWordBits = -1;
					if (wbs.Count > 0) valhdrex.lpWordBits = wbs[0].LPHeader;
				}
			}
			for (int i = 0; i < localcount; i++)
			{
				var loc = locals[i];
				var valhdr = (ValueHeader)HDRl[i].Header;
				// Locals are stored as L, the ladder key, two colons and the local name, e.g.
				// L3::cnt, with an empty alias; Load splits this form with Project.LocalVarRegex.
				string name = string.Format("L{0}::{1}", loc.LadParent.KeyID, loc.Name);
				FileFormat.AllocHeaderString(valhdr, 0, name);
				FileFormat.AllocHeaderString(valhdr, 1, loc.Comment);
				FileFormat.AllocHeaderString(valhdr, 2, string.Empty);
			}
		}

		/// <summary>
		/// Writes the same layout as Save, but infos that have an initial value in initlist are
		/// written after the others, once each, carrying their initial value in slot 3.
		/// </summary>
		public void Save_ssr(ValueManagerHeader header, List<IValInitItem> initlist)
		{
			var infos = new List<IValInfo>();
			var infoss = GetSavedInfos().ToList();
			foreach (var valinfo in infoss)
			{
				// 初期値があったら、外す必要がある
				if (!initlist.Any(item => GetInfo(item.Store.Address) == valinfo))
				{
					// An info is kept here only if no init item's address resolves to it, so it is
					// not written twice.
					infos.Add(valinfo);
				}
			}
			var locals = GetSavedLocals().ToList();
			// The value count covers the kept infos plus every init item; init headers start right
			// after the kept infos.
			int infocount = infos.Count() + initlist.Count;
			int localcount = locals.Count();
			var HDRs = new LocatedFileHeader[infocount];
			var HDRl = new LocatedFileHeader[localcount];
			for (int i = 0; i < infocount; i++) HDRs[i] = FileFormat.AllocHeader(FileHeaderTypes.ValueHeader, -1);
			for (int i = 0; i < localcount; i++) HDRl[i] = FileFormat.AllocHeader(FileHeaderTypes.ValueHeader, -1);
			header.lpValue = HDRs.FirstOrDefault()?.LPHeader ?? -1;
			header.lpLocal = HDRl.FirstOrDefault()?.LPHeader ?? -1;
			header.dwValueCount = infocount;
			header.dwLocalCount = localcount;
			for (int i = 0; i < infos.Count(); i++)
			{
				var info = infos[i];
				var valhdr = (ValueHeader)HDRs[i].Header;
				FileFormat.AllocHeaderString(valhdr, 0, info.Address);
				FileFormat.AllocHeaderString(valhdr, 1, info.Comment);
				FileFormat.AllocHeaderString(valhdr, 2, info.Label);
				FileFormat.AllocHeaderString(valhdr, 3, string.Empty);
			}
			for (int i = 0; i < initlist.Count(); i++)
			{
				var info = GetInfo(initlist[i].Store.Address.ToString());
				var valhdr = (ValueHeader)HDRs[i + infos.Count].Header;
				FileFormat.AllocHeaderString(valhdr, 0, initlist[i].Store.Address);
				FileFormat.AllocHeaderString(valhdr, 1, initlist[i].Store.Comment);
				FileFormat.AllocHeaderString(valhdr, 2, info.Label);
				FileFormat.AllocHeaderString(valhdr, 3, initlist[i].SetValue);
				// BOOL stores its enum value as the init type, other non-FLOAT types store their
				// enum value plus one, and FLOAT does not set the field.
				if (initlist[i].DataType.E == Enum_IValDataType.BOOL) // Boolか
				{
					valhdr.bInitType = (byte)initlist[i].DataType.E;
				}
				else if (initlist[i].DataType.E != Enum_IValDataType.FLOAT) // 浮動小数点
				{
					valhdr.bInitType = (byte)(initlist[i].DataType.E + 1);
				}
			}
			for (int i = 0; i < localcount; i++)
			{
				var loc = locals[i];
				var valhdr = (ValueHeader)HDRl[i].Header;
				string name = string.Format("L{0}::{1}", loc.LadParent.KeyID, loc.Name);
				FileFormat.AllocHeaderString(valhdr, 0, name);
				FileFormat.AllocHeaderString(valhdr, 1, loc.Comment);
				FileFormat.AllocHeaderString(valhdr, 2, string.Empty);
			}
		}

		/// <summary>
		/// Reads value headers from lpValue onward, advancing by each header's own size, and
		/// applies comment, label, old init data and, where present, data type and word-bit
		/// comments.
		/// </summary>
		public void Load(ValueManagerHeader header)
		{
			int lp = header.lpValue;
			for (int i = 0; i < header.dwValueCount; i++)
			{
				var valhdr = (ValueHeader)FileFormat.GetHeader(lp, FileHeaderTypes.ValueHeader);
				string name = FileFormat.GetString(valhdr.spName);
				var info = this[name];
				// The location moves before the null check, so an address that no longer resolves
				// does not break the walk.
				lp += valhdr.HeaderSize;
				if (info == null) continue;
				info.Comment = FileFormat.GetString(valhdr.spComment);
				info.Label = FileFormat.GetString(valhdr.spAlias);
				info.OldVer_InitValue = FileFormat.GetString(valhdr.spInitValue);
				info.OldVer_InitDataType = ValDataType.Get((Enum_IValDataType)valhdr.bInitType);
				// Only V3_0_5 headers carry a data type name; a name that is not an
				// Enum_IValDataType member leaves the type unchanged.
				if (valhdr is ValueHeader_V3_0_5)
				{
					string strtyp = FileFormat.GetString(((ValueHeader_V3_0_5)valhdr).spDataType);
					var dtt = Enum_IValDataType.BOOL;
					if (Enum.TryParse(strtyp, out dtt))
					{
						ValDataType dt = ValDataType.Get(dtt);
						info.DataTypeFromUser = dt;
					}
				}
				if (valhdr is ValueHeader_V3_0_13)
				{
					var valhdrex = (ValueHeader_V3_0_13)valhdr;
					int lpwb = valhdrex.lpWordBits;
					// Word-bit comments are read only when the header lists 32 or fewer; each goes
					// to its bit index, padding CommentWBs with nulls, e.g. index 5 on an empty
					// list adds six entries.
					if (valhdrex.dwWordBits <= 32)
					{
						for (int j = 0; j < valhdrex.dwWordBits; j++)
						{
							var wbs = FileFormat.GetHeader(lpwb, FileHeaderTypes.WordBitInfoHeader) as WordBitInfoHeader;
							if (wbs != null)
							{
								int idn = wbs.bIndex;
								string comment = FileFormat.GetString(wbs.spComment);
								while (info.CommentWBs.Count <= idn) info.CommentWBs.Add(null);
								info.CommentWBs[idn] = comment;
								lpwb += wbs.HeaderSize;
							}
						}
					}
				}
			}
			// Earlier preloads are discarded before the locals of this header are read.
			localvaluepreloads.Clear();
			lp = header.lpLocal;
			for (int i = 0; i < header.dwLocalCount; i++)
			{
				LadLocalValPreloadInfo info = new LadLocalValPreloadInfo();
				var valhdr = (ValueHeader)FileFormat.GetHeader(lp, FileHeaderTypes.ValueHeader);
				string name = FileFormat.GetString(valhdr.spName);
				// Names are split by Project.LocalVarRegex into ladder key and local name; names
				// that do not match, or whose key is not an int, are not kept.
				var m = Project.LocalVarRegex.Match(name);
				if (m.Success)
				{
					int kid = 0;
					if (int.TryParse(m.Groups[1].Value, out kid))
					{
						info.LadderKeyId = kid;
						info.Name = m.Groups[2].Value;
						info.Comment = FileFormat.GetString(valhdr.spComment);
						localvaluepreloads.Add(info);
						lp += valhdr.HeaderSize;
					}
				}
			}
		}

		#endregion

		#region public Methods : Interface of Serializable:[Serializable()]

		/// <summary>
		/// Flattens saved infos and locals into numbered keys; each info also gets an InitType of 0
		/// and an empty InitValue.
		/// </summary>
		public void Save(SerializationInfo info)
		{
			var infos = GetSavedInfos().ToList();
			var locals = GetSavedLocals().ToList();
			info.AddValue("ValueManager_InfosCount", infos.Count());
			info.AddValue("ValueManager_LocalInfosCount", locals.Count());
			for (int i = 0; i < infos.Count(); i++)
			{
				info.AddValue(string.Format("ValueManager_Name{0}", i), infos[i].Address);
				info.AddValue(string.Format("ValueManager_Comment{0}", i), infos[i].Comment);
				info.AddValue(string.Format("ValueManager_Alias{0}", i), infos[i].Label);
				byte t = 0;
				string v = string.Empty;
				info.AddValue(string.Format("ValueManager_InitType{0}", i), t);
				info.AddValue(string.Format("ValueManager_InitValue{0}", i), v);
			}
			for (int i = 0; i < locals.Count(); i++)
			{
				// Locals use the same L, key, two colons, name form as the header format.
				string name = string.Format("L{0:d}::{1:s}", locals[i].LadParent.KeyID, locals[i].Name);
				info.AddValue(string.Format("ValueManager_LocalName{0}", i), name);
				info.AddValue(string.Format("ValueManager_LocalComment{0}", i), locals[i].Comment);
			}
		}

		/// <summary>
		/// Restores labels and comments by numbered key; names go through the indexer and
		/// unresolved ones are skipped, and locals are collected as preloads.
		/// </summary>
		public void Load(SerializationInfo info)
		{
			int count = info.GetInt32("ValueManager_InfosCount");
			for (int i = 0; i < count; i++)
			{
				string k = info.GetString(string.Format("ValueManager_Name{0}", i));
				var vi = this[k];
				if (vi == null) continue;
				vi.Comment = info.GetString(string.Format("ValueManager_Comment{0}", i));
				vi.Label = info.GetString(string.Format("ValueManager_Alias{0}", i));
			}
			localvaluepreloads.Clear();
			count = info.GetInt32("ValueManager_LocalInfosCount");
			for (int i = 0; i < count; i++)
			{
				LadLocalValPreloadInfo li = new LadLocalValPreloadInfo();
				string name = info.GetString(string.Format("ValueManager_LocalName{0}", i));
				var m = Project.LocalVarRegex.Match(name);
				if (m.Success)
				{
					int kid = 0;
					if (int.TryParse(m.Groups[1].Value, out kid))
					{
						li.LadderKeyId = kid;
						li.Name = m.Groups[2].Value;
						li.Comment = info.GetString(string.Format("ValueManager_LocalComment{0}", i));
						localvaluepreloads.Add(li);
					}
				}
			}
		}

		#endregion

		#region Simultaneous methods : Interface of xl, bwbo, and inzui, and initial

		/// <summary>
		/// System に属しているものをやめます。
		/// </summary>
		public void ClearSystem()
		{
			// Resets only infos flagged as system: readable and writable again, label and comment
			// cleared, default status restored.
			foreach (var vi in GetInfos())
			{
				if (vi.IsSystem)
				{
					vi.IsSystem = false;
					vi.CanRead = vi.CanWrite = true;
					vi.Label = string.Empty;
					vi.Comment = string.Empty;
					vi.IsDefaultStatus = true;
				}
			}
		}

		/// <summary>
		/// 値情報を XML から取得します。
		/// </summary>
		public void LoadSystem(XElement xe)
		{
			// Only the top call clears the math and shift sets; nested Group elements recurse and
			// keep adding to them.
			if (!xe.Name.LocalName.Equals("Group"))
			{
				shiftuseds.Clear();
				mathuseds.Clear();
			}
			foreach (var xe_each in xe.Elements())
			{
				if (xe_each.Name.LocalName.Equals("Group"))
				{
					LoadSystem(xe_each);
				}
				else
				{
					string name = xe_each.GetV("Name");
					string alias = xe_each.GetV("NickName");
					string desc = xe_each.GetV("Describe");
					string type = xe_each.GetV("Type");
					bool read = xe_each.GetB("CanRead");
					bool write = xe_each.GetB("CanWrite");
					bool mathmode = xe_each.GetB("Mathmatic");
					bool shiftmode = xe_each.GetB("Shift");
					var datatype_enum = Enum_IValDataType.BOOL;
					// Language 0 takes the Describe_En text instead of Describe.
					if (App.LS.Lang == 0) desc = xe_each.GetV("Describe_En");
					// Each listed register name is resolved with GetInfo, so its info is created
					// if needed; names that do not resolve are skipped.
					IValInfo info = GetInfo(name);
					if (info != null)
					{
						info.IsSystem = true;
						info.CanRead = read;
						info.CanWrite = write;
						info.Label = alias;
						info.Comment = desc;
						// An entry stays marked as system only when it has a non-empty NickName.
						info.IsSystem &= !string.IsNullOrEmpty(info.Label);
						info.IsDefaultStatus = true;
						// A Type that parses is looked up in the info's allowed list, and
						// DataTypeFromUser is given null when that list lacks it.
						if (Enum.TryParse(type, out datatype_enum))
							info.DataTypeFromUser = info.DataTypeListFromUser.FirstOrDefault(_datatype => _datatype.E == datatype_enum);
						// RT1061 devices make every listed register readable and writable whatever
						// CanRead and CanWrite say.
						if (Device?.IsRT1061 ?? false)
						{
							info.CanRead = true;
							info.CanWrite = true;
						}
						if (mathmode) mathuseds.Add(info);
						if (shiftmode) shiftuseds.Add(info);
					}
				}
			}
		}

		/// <summary>
		/// Maps a stored init type byte to a data type; 1 and any value not listed fall back to
		/// BOOL.
		/// </summary>
		public Enum_IValDataType GetOldVersionInitDataType(int index)
		{
			switch (index)
			{
				case 0: return Enum_IValDataType.BOOL;
				case 2: return Enum_IValDataType.WORD;
				case 3: return Enum_IValDataType.UWORD;
				case 4: return Enum_IValDataType.DWORD;
				case 5: return Enum_IValDataType.UDWORD;
				case 6: return Enum_IValDataType.HEX;
				case 7: return Enum_IValDataType.FLOAT;
				case 8: return Enum_IValDataType.DHEX;
				case 9: return Enum_IValDataType.STRING;
				default: return Enum_IValDataType.BOOL;
			}
		}

		#endregion

		#region SetR, SetS

		/// <summary>
		/// ベース種類とインデックスからロックを掛けています。
		/// </summary>
		public void SetLock(IValInfo vi)
		{
			// The set changes inside th_futex.Invoke, but the Update of App.LV.ActivedItem is
			// dispatched even when the info was null or already locked.
			th_futex.Invoke(() =>
			{
				if (vi == null) return;
				if (lockeds.Contains(vi)) return;
				lockeds.Add(vi);
			});
			App.MW.DispatcherInvoke(() =>
			{
				App.LV.ActivedItem?.Update();
			});
		}

		/// <summary>
		/// ベース種類とインデックスからロックを外しています。
		/// </summary>
		public void SetUnlock(IValInfo vi)
		{
			// Same pattern as SetLock: removal inside th_futex.Invoke, Update dispatched in every
			// case.
			th_futex.Invoke(() =>
			{
				if (vi == null) return;
				if (!lockeds.Contains(vi)) return;
				lockeds.Remove(vi);
			});
			App.MW.DispatcherInvoke(() =>
			{
				App.LV.ActivedItem?.Update();
			});
		}

		/// <summary>
		/// すべてのロックを外します。
		/// </summary>
		public void ClearUnlocks()
		{
			th_futex.Invoke(() =>
			{
				lockeds.Clear();
			});
			App.MW.DispatcherInvoke(() =>
			{
				App.LV.ActivedItem?.Update();
			});
		}

		#endregion

		#region Probation
		/// <summary>
		/// ロックされているかを判定します。
		/// </summary>
		public bool IsLock(IValInfo vi)
		{
			// Any exception, including one raised by th_futex.Invoke, reads as not locked.
			try
			{
				return th_futex.Invoke(() =>
				{
					if (vi == null) return false;
					if (!lockeds.Contains(vi)) return false;
					return true;
				});
			}
			catch (Exception) { return false; }
		}

		/// <summary>
		/// ValInfoを外部XMLで登録しているシンボルを使うのに必要なコメント文で登録しておきます。
		/// </summary>
		public void SystemRegistersCommentIvLang(XElement xe = null)
		{
			XElement xe_common;
			// The top call loads the same file and group that _SetDevice picks; nested Group
			// elements recurse with the element passed in.
			if (xe == null)
			{
				string filename = string.Format("{0}/Xmls/SystemRegisters.xml", App.Path);
				string groupsym = "Common";
				if (device?.IsRT1061 ?? false)
					filename = string.Format("{0}/Xmls/SystemRegisters_RT1061.xml", App.Path);
				if (!string.IsNullOrEmpty(device?.SpecialRegistersSymbol))
					groupsym = device.SpecialRegistersSymbol;
				var doc = XDocument.Load(filename);
				xe_common = doc.Root.Element(groupsym);
			}
			else xe_common = xe;
			foreach (var xe_each in xe_common.Elements())
			{
				if (xe_each.Name.LocalName.Equals("Group"))
				{
					SystemRegistersCommentIvLang(xe_each);
				}
				else
				{
					string name = xe_each.GetV("Name");
					string desc = xe_each.GetV("Describe");
					if (App.LS.Lang == 0) desc = xe_each.GetV("Describe_En");
					// Only comments are rewritten, in the current language; labels and access
					// flags stay as they are.
					IValInfo info = GetInfo(name);
					if (info != null)
						info.Comment = desc;
				}
			}
		}

		/// <summary>
		/// 古いラベルに類似するラベルを検索します。
		/// </summary>
		public string SimiliarLabel(string oldlabel)
		{
			if (string.IsNullOrEmpty(oldlabel))
			{
				return null;
			}
			// Matching uses upper-cased text against the upper-cased keys of inkeydict.
			oldlabel = oldlabel.ToUpper();
			Dictionary<string, int> hits = new Dictionary<string, int>();
			// Every substring from two characters up to one less than the full length is looked
			// up, and each Label key found adds one hit to its label, e.g. a 10-character text
			// gives 44 substrings.
			for (int l = 2; l < oldlabel.Length; l++)
			{
				for (int i = 0; i <= oldlabel.Length - l; i++)
				{
					string key = oldlabel.SafeSub(i, l);
					IList<IValInputKey> vip = null;
					if (inkeydict.TryGetValue(key, out vip))
					{
						if (vip != null)
						{
							foreach (var vi in vip)
							{
								if (vi.E == Enum_IValInputKey.Label)
								{
									if (hits.ContainsKey(vi.Info.Label) == false) hits.Add(vi.Info.Label, 1);
									else hits[vi.Info.Label]++;
								}
							}
						}
					}
				}
			}
			int maxhits = 0;
			string maxhitlabel = null;
			foreach (var hit in hits)
			{
				// Using >= means a later label in enumeration order wins a tie.
				if (hit.Value >= maxhits)
				{
					maxhits = hit.Value; maxhitlabel = hit.Key;
				}
			}
			// The best label needs at least the text length to the power 1.2 hits, e.g. 16 for a
			// 10-character text since 10 to the 1.2 is about 15.85; fewer gives null.
			if (maxhits < Math.Pow(oldlabel.Length, 1.2))
			{
				return null;
			}
			return maxhitlabel;
		}
		#endregion

		/// <summary>
		/// segtreeを前詰にします。
		/// </summary>
		public event ValSystemEventHandler Event;

		/// <summary>
		/// GetInfo raises Add through this when it stores a new info.
		/// </summary>
		public void RaiseEvent(ValSystemEventArgs e) => Event?.Invoke(this, e);

		/// <summary>
		/// Forwards to the SegTree of vi's base at vi's index; a base without a tree is ignored.
		/// </summary>
		public void RaiseContextInSegTree(IValInfo vi)
		{
			SegTree<uint, IValInfo> segtree = null;
			if (infotree.TryGetValue(vi.Bas.ToString(), out segtree) == false) return;
			segtree.RaiseContext((uint)vi.Idx);
		}

		/// <summary>
		/// ReadTime is stamped by MonitorBackView; WriteTime is copied into BinaryTime by every
		/// Write to an info.
		/// </summary>
		public DateTime ReadTime { get { return readtime; } set { readtime = value; } }
		public DateTime WriteTime { get { return writetime; } set { writetime = value; } }

		#region Value Read/Write

		/// <summary>
		/// 保持している値をリセットします。
		/// </summary>
		public void ClearValues()
		{
			// Zeroes Binary of every stored info; pending BinaryWrite values and ranges are not
			// touched.
			foreach (var segtree in infotree.Values)
			{
				foreach (var info in segtree.Values)
				{
					info.Binary = 0;
				}
			}
		}

		/// <summary>
		/// 値を読み取ります。
		/// </summary>
		public T Read<T>(IValInfo vi)
		{
			return Read<T>(vi, 0);
		}

		/// <summary>
		/// 値を読み取ります。
		/// </summary>
		public T Read<T>(IValInfo vi, int offset)
		{
			// A null info, or an offset that leads to an index GetInfo rejects, reads as
			// default(T).
			if (vi == null) return default(T);
			if (offset != 0) vi = GetInfo(vi.Bas, vi.Idx + offset);
			if (vi == null) return default(T);

			// Types of 16 bits or less take the info's Binary alone, truncated by the cast.
			if (typeof(T) == typeof(bool)) return (T)(object)((vi.Binary != 0) ? true : false);
			if (typeof(T) == typeof(byte)) return (T)(object)(byte)(vi.Binary);
			if (typeof(T) == typeof(char)) return (T)(object)(char)(vi.Binary);
			if (typeof(T) == typeof(ushort)) return (T)(object)(ushort)(vi.Binary);
			if (typeof(T) == typeof(short)) return (T)(object)(short)(vi.Binary);

			uint u = vi.Binary;
			// Wider types join two neighbours, low word here and high word at the next index, e.g.
			// D10 0x1234 and D11 0xABCD read as 0xABCD1234; CV at index 200 or above holds all 32
			// bits itself.
			if (vi.Bas.E != Enum_IValBaseType.CV || vi.Idx < 200)
			{
				IValInfo vi2 = GetInfo(vi.Bas, vi.Idx + 1);
				ushort u2 = Read<ushort>(vi2);
				u = (u & 0xFFFF) | ((uint)u2 << 16);
			}
			if (typeof(T) == typeof(uint)) return (T)(object)u;
			if (typeof(T) == typeof(int)) return (T)(object)(int)(u);
			if (typeof(T) == typeof(float))
			{
				// The 32 bits are reinterpreted as a float, not converted.
				float f = *((float*)(&u));
				return (T)(object)f;
			}
			return default(T);
		}

		/// <summary>
		/// 値を読み取ります。
		/// </summary>
		public T Read<T>(IValStore vs)
		{
			return Read<T>(vs, 0);
		}

		/// <summary>
		/// 値を読み取ります。
		/// </summary>
		public T Read<T>(IValStore vs, int offset)
		{
			if (vs == null) return default(T);
			IValInfo vi = vs.Parent;

			// Constants convert from the store's own value; a constant read as a type not listed
			// here falls through to the later branches.
			if (vs.IsConst)
			{
				if (typeof(T) == typeof(bool)) return (T)(object)((vs.GetUInt() != 0) ? true : false);
				if (typeof(T) == typeof(short)) return (T)(object)(short)(vs.GetInt());
				if (typeof(T) == typeof(ushort)) return (T)(object)(ushort)(vs.GetUInt());
				if (typeof(T) == typeof(int)) return (T)(object)(vs.GetInt());
				if (typeof(T) == typeof(uint)) return (T)(object)(vs.GetUInt());
				if (typeof(T) == typeof(float)) return (T)(object)(float)(vs.GetFloat());
				if (typeof(T) == typeof(double)) return (T)(object)(double)(vs.GetFloat());
				if (typeof(T) == typeof(string)) return (T)(object)vs.GetText();
			}

			// An argument reads through the store it is bound to; an undetermined argument, or a
			// parent that is not ILadArgVal, reads as default.
			if (vs.IsArgument)
			{
				if ((vi is ILadArgVal) == false) return default(T);
				var arg = (ILadArgVal)vi;
				if (arg.IsValueDetermined == false) return default(T);
				var detstore = arg.GetDeterminedStore(vs);
				return Read<T>(detstore);
			}

			// Locals hold no value here and always read as default.
			if (vs.IsLocal)
			{
				return default(T);
			}

			// Bit-word reads Arg consecutive bits starting at Idx plus index plus offset, highest
			// first, so values 1, 0, 1, 1 at the first four indexes give 0b1101, which is 13.
			if (vs.IsBitWord)
			{
				uint val = 0;
				short vz = 0;
				if (vs.IsVz)
				{
					var vzs = GetInfo(vs.Vzb, vs.Vzi);
					vz = Read<short>(vzs);
				}
				// An array index replaces any register index: a K index is used as is, any other
				// base is read as a short.
				if (vs.IsArrayIndex)
				{
					if (vs.Vzb.E == Enum_IValBaseType.K) vz = (short)vs.Vzi;
					else { var vzs = GetInfo(vs.Vzb, vs.Vzi); vz = Read<short>(vzs); }
				}
				for (int i = vs.Arg - 1; i >= 0; i--)
				{
					var vi2 = GetInfo(vi.Bas, vi.Idx + vz + offset + i);
					val <<= 1;
					val += Read<bool>(vi2) ? 1u : 0;
				}
				if (typeof(T) == typeof(ushort)) return (T)(object)(ushort)val;
				if (typeof(T) == typeof(short)) return (T)(object)(short)val;
				if (typeof(T) == typeof(uint)) return (T)(object)val;
				if (typeof(T) == typeof(int)) return (T)(object)(int)val;
				return default(T);
			}

			// Word-bit reads bit Arg of the word at the shifted index, e.g. Arg 3 of 0x0008 is
			// true; only bool results are supported.
			if (vs.IsWordBit)
			{
				short vz = 0;
				if (vs.IsVz)
				{
					var vzs = GetInfo(vs.Vzb, vs.Vzi);
					vz = Read<short>(vzs);
				}
				if (vs.IsArrayIndex)
				{
					if (vs.Vzb.E == Enum_IValBaseType.K) vz = (short)vs.Vzi;
					else { var vzs = GetInfo(vs.Vzb, vs.Vzi); vz = Read<short>(vzs); }
				}
				if (offset != 0 || vz != 0) vi = GetInfo(vi.Bas, vi.Idx + offset + vz);
				if (vi == null) return default(T);
				var valu = vi.Binary;
				if (typeof(T) == typeof(bool)) return (T)(object)((((valu >> vs.Arg) & 1) != 0) ? true : false);
				return default(T);
			}

			// Indexed stores read the target at Idx plus index plus offset as a plain info; a K
			// index is used as a constant.
			if (vs.IsVz || vs.IsArrayIndex)
			{
				short vz = 0;
				if (vs.Vzb.E != Enum_IValBaseType.K)
				{
					var vzs = GetInfo(vs.Vzb, vs.Vzi);
					vz = Read<short>(vzs);
				}
				else vz = (short)vs.Vzi;
				vi = GetInfo(vi.Bas, vi.Idx + vz + offset);
				return Read<T>(vi);
			}

			if (offset != 0) vi = GetInfo(vi.Bas, vi.Idx + offset);
			return Read<T>(vi);
		}

		/// <summary>
		/// 値を読み取ります。
		/// </summary>
		public object Read(IValStore vs)
		{
			// Dispatches on the data type's equivalent CLR type; types other than the six listed
			// return null.
			Type type = vs.Dat.GetEquivalentType();
			if (type == typeof(bool)) return Read<bool>(vs);
			if (type == typeof(short)) return Read<short>(vs);
			if (type == typeof(ushort)) return Read<ushort>(vs);
			if (type == typeof(int)) return Read<int>(vs);
			if (type == typeof(uint)) return Read<uint>(vs);
			if (type == typeof(float)) return Read<float>(vs);
			return null;
		}

		/// <summary>
		/// 値を書き込みます。
		/// </summary>
		public void Write<T>(IValInfo vi, T val)
		{
			Write<T>(vi, val, 0);
		}

		/// <summary>
		/// 値を書き込みます。
		/// </summary>
		public void Write<T>(IValInfo vi, T val, int offset)
		{
			// A null info, or an offset to an index GetInfo rejects, writes nothing.
			if (vi == null) return;
			if (offset != 0)
			{
				vi = GetInfo(vi.Bas, vi.Idx + offset);
			}
			if (vi == null) return;

			((ValInfo)vi).BinaryTime = WriteTime;
			// Bool bases accept only bool values; any other type is ignored.
			if (vi.Bas.DefaultDataType.E == Enum_IValDataType.BOOL)
			{
				if (val is bool) vi.Binary = (uint)(((bool)(object)val) ? 1 : 0);
				return;
			}
			else
			{
				// 16-bit and smaller values go into this info alone; a short is sign-extended by
				// the cast, so -1 stores 0xFFFFFFFF.
				if (val is byte) { vi.Binary = (byte)(object)val; return; }
				if (val is char) { vi.Binary = (char)(object)val; return; }
				if (val is ushort) { vi.Binary = (ushort)(object)val; return; }
				if (val is short) { vi.Binary = (uint)(short)(object)val; return; }
				// CV at index 200 or above keeps a whole int or uint in one info.
				if (vi.Bas.E == Enum_IValBaseType.CV && vi.Idx >= 200)
				{
					if (val is int) vi.Binary = (uint)(int)(object)val;
					if (val is uint) { vi.Binary = (uint)(object)val; return; }
				}
				else
				{
					// Elsewhere 32-bit values are split into two words, e.g. 0x00012345 writes
					// 0x2345 here and 0x0001 at the next index; floats are split by their raw
					// bits.
					uint u = 0;
					if (val is int) u = (uint)(int)(object)val;
					if (val is uint) u = (uint)(object)val;
					if (val is float) { float f = (float)(object)val; u = *((uint*)(&f)); }
					Write<ushort>(vi, (ushort)u, 0);
					Write<ushort>(vi, (ushort)(u >> 16), 1);
				}
			}
		}

		/// <summary>
		/// 値を書き込みます。
		/// </summary>
		public void Write<T>(IValStore vs, T val)
		{
			Write<T>(vs, val, 0);
		}

		/// <summary>
		/// 値を書き込みます。
		/// </summary>
		public void Write<T>(IValStore vs, T val, int offset)
		{
			if (vs == null) return;
			IValInfo vi = vs.Parent;
			// Writes to locals are dropped.
			if (vs.IsLocal) return;

			// Bit-word writes the low Arg bits of the value, lowest bit first, to consecutive bool
			// entries from the shifted index; values of types not listed leave u at 0 and write
			// zeros.
			if (vs.IsBitWord)
			{
				uint u = 0;
				short vz = 0;
				if (val is short) u = (uint)(short)(object)val;
				if (val is ushort) u = (ushort)(object)val;
				if (val is int) u = (uint)(int)(object)val;
				if (val is uint) u = (uint)(object)val;
				if (vs.IsVz)
				{
					var vzs = GetInfo(vs.Vzb, vs.Vzi);
					vz = Read<short>(vzs);
				}
				if (vs.IsArrayIndex)
				{
					if (vs.Vzb.E == Enum_IValBaseType.K) vz = (short)vs.Vzi;
					else { var vzs = GetInfo(vs.Vzb, vs.Vzi); vz = Read<short>(vzs); }
				}
				for (int i = 0; i < vs.Arg; i++)
				{
					Write<bool>(vs.Parent, (u & 1) != 0, offset + i + vz);
					u >>= 1;
				}
				return;
			}

			// Word-bit does a read-modify-write of one word, e.g. setting bit 3 in 0x0001 writes
			// 0x0009; non-bool values write nothing.
			if (vs.IsWordBit)
			{
				if ((val is bool) == false) return;
				var b = (bool)(object)val;
				short vz = 0;
				if (vs.IsVz)
				{
					var vzs = GetInfo(vs.Vzb, vs.Vzi);
					vz = Read<short>(vzs);
				}
				if (vs.IsArrayIndex)
				{
					if (vs.Vzb.E == Enum_IValBaseType.K) vz = (short)vs.Vzi;
					else { var vzs = GetInfo(vs.Vzb, vs.Vzi); vz = Read<short>(vzs); }
				}
				vi = vs.Parent;
				if (offset != 0 || vz != 0) vi = GetInfo(vi.Bas, vi.Idx + offset + vz);
				// Reading the whole word first keeps the other 15 bits as they were.
				var u = Read<ushort>(vi);
				if (b) u |= (ushort)(1 << vs.Arg);
				else u &= (ushort)(~(1 << vs.Arg));
				Write<ushort>(vi, u, 0);
				return;
			}

			// Indexed stores resolve the target index first and then write as to a plain info,
			// applying offset there.
			if (vs.IsVz || vs.IsArrayIndex)
			{
				short vz = 0;
				if (vs.Vzb.E != Enum_IValBaseType.K)
				{
					var vi2 = GetInfo(vs.Vzb, vs.Vzi);
					vz = Read<short>(vi2);
				}
				else vz = (short)vs.Vzi;
				vi = vs.Parent;
				vi = GetInfo(vi.Bas, vi.Idx + vz);
				Write<T>(vi, val, offset);
				return;
			}
			Write<T>(vs.Parent, val, offset);
		}

		/// <summary>
		/// バイトデータを読み取ります。
		/// </summary>
		public byte[] ReadBytes(IValInfo vi, int offset, int count)
		{
			if (vi == null) return null;
			if (offset != 0) vi = GetInfo(vi.Bas, vi.Idx + offset);
			if (vi == null) return null;

			byte[] bindata = new byte[count];
			// Bytes per entry: 4 for CV at 200 or above, 1 for bool bases, otherwise 2.
			int offdat = 2;
			if (vi.Bas.E == Enum_IValBaseType.CV && vi.Idx >= 200) offdat = 4;
			else if (vi.Bas.DefaultDataType.E == Enum_IValDataType.BOOL) offdat = 1;

			// count / offdat entries are read low byte first, e.g. count 6 on word entries reads
			// three words; leftover bytes and entries that do not resolve stay zero.
			for (int u = 0; u < count / offdat; u++)
			{
				var vi2 = GetInfo(vi.Bas, vi.Idx + u);
				if (vi2 != null)
				{
					uint v = vi2.Binary;
					for (int k = 0; k < offdat; k++)
					{
						bindata[u * offdat + k] = (byte)v;
						v >>= 8;
					}
				}
			}
			return bindata;
		}

		/// <summary>
		/// バイトデータを書き込みます。
		/// </summary>
		public void WriteBytes(IValInfo vi, int offset, byte[] data)
		{
		}

		/// <summary>
		/// 依存関係にある値情報のコレクションを取得します。
		/// </summary>
		public IEnumerable<IValInfo> GetDepends(IMonitorViewportElement mve)
		{
			// Range elements cover Count consecutive items from the store's index; other elements
			// fall through to the store overload at the end.
			if (mve is IMonitorViewportElementRange)
			{
				var range = (IMonitorViewportElementRange)mve;
				var store = mve.Store;
				int start = store.Idx;
				int span = 1;
				if (store == null) yield break;
				if (store.IsConst) yield break;
				if (store.IsLocal) yield break;
				// A register index yields the register's info first and moves the start by its
				// value; a K index moves it by Vzi.
				if (store.IsVz || store.IsArrayIndex)
				{
					short vz = 0;
					if (store.Vzb.E != Enum_IValBaseType.K)
					{
						var vzs = GetInfo(store.Vzb, store.Vzi);
						if (vzs != null) yield return vzs;
						vz = Read<short>(vzs);
					}
					else vz = (short)store.Vzi;
					start += vz;
				}
			
				// Bit-word elements span Arg entries per item.
				if (store.IsBitWord)
				{
					span = store.Arg;
				}
				else if (store.IsWordBit)
				{
					// Word-bit ranges yield the first word, then one more word each time the bit
					// position passes 15, e.g. Arg 14 with Count 4 yields the first word and the
					// next one.
					int bit = store.Arg;
					yield return store.Parent;
					for (int i = 0; i < range.Count; i++)
					{
						bit++;
						if (bit >= 16)
						{
							IValInfo vi = GetInfo(store.Bas, ++start);
							if (vi == null || OverflowInMonitoringDevice(vi)) yield break;
							yield return vi;
							bit = 0;
						}
					}
					yield break;
				}
				else
				{
					var vi = store.Parent;
					// Data wider than two bytes spans two entries per item, except CV at 200 or
					// above.
					if (store.Dat.SizeOf > 2)
					{
						if (vi.Bas.E != Enum_IValBaseType.CV || vi.Idx < 200) span = 2;
					}
				}
				// The walk stops at the first entry that does not resolve or that the monitoring
				// device cannot hold.
				for (int i = 0; i < span * range.Count; i++)
				{
					IValInfo vi = GetInfo(store.Bas, start + i);
					if (vi == null || OverflowInMonitoringDevice(vi)) break;
					yield return vi;
				}
				yield break;
			}

			// Non-range elements stop at the first dependency outside the monitoring device.
			foreach (var store in GetDepends(mve.Store))
			{
				if (store == null || OverflowInMonitoringDevice(store)) break;
				yield return store;
			}
		}

		/// <summary>
		/// 依存関係にある値情報のコレクションを取得します。
		/// </summary>
		public IEnumerable<IValInfo> GetDepends(IValStore vs)
		{
			if (vs == null) yield break;
			if (vs.IsConst) yield break;
			if (vs.IsLocal) yield break;
			// An argument depends on whatever its determined store depends on; an undetermined
			// argument has none.
			if (vs.IsArgument)
			{
				if (vs.Parent is ILadArgVal)
				{
					var arg = (ILadArgVal)vs.Parent;
					if (arg.IsValueDetermined)
					{
						var detstore = arg.GetDeterminedStore(vs);
						foreach (var sto in GetDepends(detstore))
							if (sto != null) yield return sto;
					}
				}
				yield break;
			}
			var vi = vs.Parent;
			short vz = 0;
			// The index register's info is yielded before the target, so monitoring reads the
			// register as well.
			if (vs.IsVz || vs.IsArrayIndex)
			{
				vz = 0;
				if (vs.Vzb.E != Enum_IValBaseType.K)
				{
					var vzs = GetInfo(vs.Vzb, vs.Vzi);
					if (vzs != null) yield return vzs;
					vz = Read<short>(vzs);
				}
				else vz = (short)vs.Vzi;
				vi = GetInfo(vi.Bas, vi.Idx + vz);
			}

			// Bit-word yields Arg consecutive entries from the parent index plus the register
			// value.
			if (vs.IsBitWord)
			{
				for (int i = 0; i < vs.Arg; i++)
				{
					vi = vs.Parent;
					vi = GetInfo(vi.Bas, vi.Idx + vz + i);
					if (vi != null)
					{
						yield return vi;
					}
				}
			}
			else
			{
				if (vi != null)
				{
					yield return vi;
					// Wide data adds the next index as the high word, except CV at 200 or above.
					if (vs.Dat.SizeOf > 2)
					{
						if (vi.Bas.E != Enum_IValBaseType.CV || vi.Idx < 200)
						{
							vi = GetInfo(vi.Bas, vi.Idx + 1);
							if (vi != null)
							{
								yield return vi;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// モニタリングデバイスでオーバーフローするかを判定します。
		/// </summary>
		public bool OverflowInMonitoringDevice(IValInfo info)
		{
			// With no monitoring device nothing overflows; otherwise a null info or base, a base
			// outside basedict_moni, a base the device does not support, or an index in neither
			// Contain nor ContainEx counts as overflow.
			if (device_moni == null) return false;
			if (info == null) return true;
			if (info.Bas == null) return true;
			int enumbase = (int)info.Bas.E;
			if (enumbase < 0) return true;
			if (enumbase >= basedict_moni.Count) return true;
			var bas = basedict_moni[enumbase];
			if (!bas.IsSupportedInDevice(device_moni)) return true;
			if (!bas.Contain(info.Idx) && !bas.ContainEx(info.Idx)) return true;
			return false;
		}

		/// <summary>
		/// モニタリングビューポートコレクションを取得します。
		/// </summary>
		public IList<IMonitorViewport> MonitorViewports
		{
			// The list itself, so callers add and remove viewports on it directly.
			get { return monivpts; }
		}

		/// <summary>
		/// モニタリングビューポートに対応する値情報のコレクションを取得します。
		/// </summary>
		public IList<IMonitorValueSegment> MonitorValueSegments
		{
			get
			{
				int i0 = 0;   // 区切りの開始点
				// A fresh tick per call marks infos already collected, so each info appears once
				// even if several elements depend on it.
				int monitick = App.MC.CreateTick();
				var vis = new List<IValInfo>();
				var mvss = new List<IMonitorValueSegment>();

				foreach (var mvp in monivpts.ToArray())
				{
					foreach (var mve in mvp.Visibles)
					{
						foreach (var store in GetDepends(mve))
						{
							if (store == null) continue;
							if (store.Tick == monitick) continue;
							if (store.IsConst) continue;
							// Local and argument bases are never sent to the device.
							if (store.Bas.E == Enum_IValBaseType.LB) continue;
							if (store.Bas.E == Enum_IValBaseType.LF) continue;
							if (store.Bas.E == Enum_IValBaseType.LW) continue;
							if (store.Bas.E == Enum_IValBaseType.LD) continue;
							if (store.Bas.E == Enum_IValBaseType.ARG) continue;
							store.Tick = monitick;
							vis.Add(store);
						}
					}
				}

				try
				{
					// A failing sort is ignored and the list is segmented in whatever order it
					// holds.
					if (vis.Count() > 0) vis.Sort();
				}
				catch (Exception) { }

				for (int i = 0; i < vis.Count(); i++)
				{
					// Each item extends the current segment while first-to-current still passes
					// _AssertValueSegment; on failure the segment closes at the previous item and
					// a new one starts here, e.g. D0, D1, D5, M0 gives D0 to D5 and M0.
					if (_AssertValueSegment(vis, i0, i) == false)
					{
						var vs = _CreateValueSegment(vis, i0, i - 1);
						if (vs != null) mvss.Add(vs);
						i0 = i; // 新しい区切りの開始点
					}
				}
				// The last open segment is added after the loop; an empty list adds nothing
				// because the range check fails.
				var vst = _CreateValueSegment(vis, i0, vis.Count() - 1); // 残りをすべて登録
				if (vst != null) mvss.Add(vst);

				return mvss;
			}
		}

		/// <summary>
		/// 値情報に対するセグメントを生成できるかの判定を行います。
		/// </summary>
		protected bool _AssertValueSegment(IList<IValInfo> vis, int i0, int i1)
		{
			// Length counts every index from first to last, gaps included; the default limit is 32
			// entries.
			if (i0 > i1 || i0 < 0 || i1 >= vis.Count) return false;
			IValInfo vifst = vis[i0];
			IValInfo vilst = vis[i1];
			int maxsegmentlength = 32;
			// IsMC devices use a limit per base type instead, 125 for any base not listed.
			if (Device?.IsMC ?? false)
				switch (vifst.Bas.E)
				{
					case Enum_IValBaseType.X: maxsegmentlength = 0x100; break;
					case Enum_IValBaseType.Y: maxsegmentlength = 0x7D0; break;
					case Enum_IValBaseType.M: maxsegmentlength = 0x7D0; break;
					case Enum_IValBaseType.S: maxsegmentlength = 0x7D0; break;
					case Enum_IValBaseType.C: maxsegmentlength = 0x7D0; break;
					case Enum_IValBaseType.T: maxsegmentlength = 0x7D0; break;
					case Enum_IValBaseType.SM: maxsegmentlength = 0x7D0; break;
					default: maxsegmentlength = 125; break;
				}
			// A segment never mixes bases or crosses from CV below 200 to CV at 200 or above, and
			// CV at 200 or above gets half the limit.
			if (vifst.Bas.E != vilst.Bas.E) return false;
			if (vifst.Bas.E == Enum_IValBaseType.CV && vifst.Idx < 200 && vilst.Idx >= 200) return false;
			if (vifst.Bas.E == Enum_IValBaseType.CV && vifst.Idx >= 200) maxsegmentlength /= 2;
			// For example D0 to D40 is 41 entries and fails the default limit of 32.
			if (vilst.Idx - vifst.Idx + 1 > maxsegmentlength) return false;
			return true;
		}

		/// <summary>
		/// 値情報に対するセグメントを生成します。
		/// </summary>
		protected IMonitorValueSegment _CreateValueSegment(IList<IValInfo> vis, int i0, int i1)
		{
			if (_AssertValueSegment(vis, i0, i1) == false) return null;
			IValInfo vifst = vis[i0];
			IValInfo vilst = vis[i1];
			// Length covers the gaps between the first and last info as well.
			return new MonitorValueSegment(vifst) { Length = vilst.Idx - vifst.Idx + 1 };
		}

		/// <summary>
		/// 値をバックで読む処理を扱います。
		/// </summary>
		public void MonitorBackView()
		{
			try
			{
				// Stamps ReadTime, refreshes every visible element once per pass, then notifies
				// viewports in a second loop; an exception abandons the pass without updating
				// lastmonitick.
				ReadTime = DateTime.Now;
				int monitick = App.MC.CreateTick();
				foreach (var mvp in monivpts.ToArray())
				{
					foreach (var mve in mvp.Visibles)
					{
						if (mve?.Store == null) continue;
						// An element shared by several viewports is refreshed only once per pass.
						if (mve.Tick == monitick) continue;
						if (mve.Store.IsConst) continue;
						if (mve.Store.IsLocal) continue;
						if (mve is IMonitorViewportElementRange)
						{
							var mver = (IMonitorViewportElementRange)mve;
							// Range elements refresh each dependency's DWord store and compare a
							// snapshot of the raw Binary values with the one kept from the last
							// pass.
							var depends = GetDepends(mver).ToList();
							var prevdata = mver.LastData;
							var currdata = depends.Select(_depend => _depend.Binary).ToArray();
							foreach (var vi in depends)
							{
								var vs = vi.GetStore(ValBaseType.NULL, 0, ValDataType.DWord, ValAccessType.Normal, 0, false);
								if (vs != null) vs.Value = Read(vs);
							}
							// An element not seen in the previous pass is always marked changed;
							// otherwise only a data difference marks it, e.g. a range showing 5, 6
							// and then 5, 7 is marked.
							if (mve.Tick != lastmonitick) mve.Store.Tick = monitick;
							else if (prevdata == null || prevdata.SequenceEqual(currdata) == false) mve.Store.Tick = monitick;
							mve.Tick = monitick;
							mver.LastData = currdata;
						}
						else
						{
							// Single elements compare the old and newly read value with
							// object.Equals.
							object oldval = mve.Store.Value;
							mve.Store.Value = Read(mve.Store);
							object newval = mve.Store.Value;
							if (mve.Tick != lastmonitick) mve.Store.Tick = monitick;
							else if (object.Equals(oldval, newval) == false) mve.Store.Tick = monitick;
							mve.Tick = monitick;
						}
					}
				}
				foreach (var mvp in monivpts.ToArray())
				{
					foreach (var mve in mvp.Visibles)
					{
						if (mve?.Store == null) continue;
						// Elements that force notice are reported on every pass; others only when
						// their store was marked in this pass.
						if (mve is IMonitorViewportElement_ForceNotice || mve.Store.Tick == monitick)
							mvp.NoticeChange(mve);
					}
				}
				// Recorded last so the next pass can tell which elements this pass saw.
				lastmonitick = monitick;
			}
			catch (Exception) { }
		}

		#endregion

		#region Ranges

		private IValRange _Di2Range(IList<IValInfo> vis)
		{
			// Packs a run of infos into one ValRangeWithData from their BinaryWrite values, each
			// placed by its index relative to the first info.
			var vifst = vis.FirstOrDefault();
			var vilst = vis.LastOrDefault();
			int vsize = vilst.Idx - vifst.Idx + 1;
			int offdat = vifst.Bas.DefaultDataType.SizeOf;
			if (vifst.Bas.E == Enum_IValBaseType.CV && vifst.Idx >= 200) offdat = 4;

			byte[] bvs = new byte[vsize * offdat];
			foreach (var vi in vis)
			{
				// Four-byte entries store each 16-bit half high byte first, low half first, e.g.
				// 0x11223344 becomes 33 44 11 22.
				if (offdat == 4)
				{
					bvs[(vi.Idx - vifst.Idx) * 4] = (byte)(vi.BinaryWrite >> 08);
					bvs[(vi.Idx - vifst.Idx) * 4 + 1] = (byte)(vi.BinaryWrite >> 00);
					bvs[(vi.Idx - vifst.Idx) * 4 + 2] = (byte)(vi.BinaryWrite >> 24);
					bvs[(vi.Idx - vifst.Idx) * 4 + 3] = (byte)(vi.BinaryWrite >> 16);
				}
				else if (offdat == 2)
				{
					// Word entries are high byte first, e.g. 0x1234 becomes 12 34.
					bvs[(vi.Idx - vifst.Idx) * 2] = (byte)(vi.BinaryWrite >> 08);
					bvs[(vi.Idx - vifst.Idx) * 2 + 1] = (byte)(vi.BinaryWrite >> 00);
				}
				else
				{
					bvs[vi.Idx - vifst.Idx] = (byte)(vi.BinaryWrite >> 00);
				}
			}
			return new ValRangeWithData(vifst, vsize, bvs);
		}

		/// <summary>
		/// 値情報からレンジ取得するが、値情報の書き込み値を使用し、範囲が前後していたら揃えて織り直します。
		/// </summary>
		/// <returns></returns>
		public IEnumerable<IValRange> GetRanges()
		{
			// Stored ranges are returned unchanged; pending single writes are grouped into runs of
			// consecutive indexes of one base.
			var vrl = rangetree.Values.ToList();

			var list = new List<IValInfo>();
			foreach (var vi in rangetree_di)
			{
				var vi2 = list.LastOrDefault();
				if (vi2 == null)
				{
					list.Add(vi);
				}
				else
				{
					// A run breaks on a new base, a gap, or the CV step from below 200 to 200 or
					// above, e.g. D5, D6, D7, D9 give D5 to D7 and D9.
					if (false
						|| vi2.Bas.E != vi.Bas.E
						|| vi2.Idx + 1 != vi.Idx
						|| (vi2.Bas.E == Enum_IValBaseType.CV && vi2.Idx < 200 && vi.Idx >= 200))
					{
						vrl.Add(_Di2Range(list));
						list.Clear();
					}
					list.Add(vi);
				}
			}
			if (list.Count() > 0)
			{
				vrl.Add(_Di2Range(list));
			}
			return vrl;
		}

		/// <summary>
		/// 保有している全レンジを削除します。
		/// </summary>
		public void ClearRanges()
		{
			rangetree.Clear();
			rangetree_di.Clear();
		}

		/// <summary>
		/// 値のレンジを追加します。
		/// </summary>
		public void AddRange(IValRange range)
		{
			var vistart = range.Start;
			var viend = GetInfo(range.Start.Bas, range.Start.Idx + range.Count - 1);
			// rmin and rmax are what rangetree.GetLess returns for the new start and the new end
			// info.
			var rmin = rangetree.GetLess(vistart);
			var rmax = rangetree.GetLess(viend);
			var rjoin = range;
			// rmin joins when it has the same base and the new start is not past its end, e.g. D0
			// with count 10 joins a new range from D10 but not one from D11.
			bool jumin = rmin != null
				&& vistart.Bas.E == rmin.Start.Bas.E
				&& !(vistart.Idx > rmin.Start.Idx + rmin.Count);
			// rmax joins when it is not rmin, starts at or after the new start, and the new range
			// ends at or after the entry just before rmax starts, for example a new D0..D9 with
			// rmax starting at D10.
			bool jumax = rmax != null
				&& rmax != rmin
				&& viend.Bas.E == rmax.Start.Bas.E
				&& rmax.Start.Idx >= vistart.Idx
				&& !(viend.Idx < rmax.Start.Idx - 1);
			// If any of the three carries data, the merged range carries data too.
			bool withdata = false
				|| rmin is IValRangeWithData
				|| rmax is IValRangeWithData
				|| range is IValRangeWithData;

			// Ranges never join across the CV index 200 boundary, in either direction.
			if (jumin && vistart.Bas.E == Enum_IValBaseType.CV && rmin.Start.Idx < 200 && vistart.Idx >= 200)
			{
				jumin = false;
			}
			if (jumax && viend.Bas.E == Enum_IValBaseType.CV && rmax.Start.Idx >= 200 && viend.Idx < 200)
			{
				jumax = false;
			}

			// rjend is exclusive: the furthest end among the new range and each joining neighbour.
			int rjend = range.Start.Idx + range.Count;
			if (jumin) rjend = Math.Max(rjend, rmin.Start.Idx + rmin.Count);
			if (jumax) rjend = Math.Max(rjend, rmax.Start.Idx + rmax.Count);

			if (jumin && jumax)
			{
				// The joined span runs from the start of rmin to the furthest end of the three
				// ranges, with the new range in between.
				rjoin = new ValRange(rmin.Start, rjend - rmin.Start.Idx);
				if (withdata)
				{
					var rdjoin = new ValRangeWithData(rmin.Start, rjend - rmin.Start.Idx);
					rdjoin.ReadData(rmin);
					rdjoin.ReadData(range);
					rdjoin.ReadData(rmax);
					rjoin = rdjoin;
				}
			}
			else
			{
				// With only rmin joining the merge starts at rmin; with only rmax joining it
				// starts at the new range.
				if (jumin)
				{
					rjoin = new ValRange(rmin.Start, rjend - rmin.Start.Idx);
					if (withdata)
					{
						var rdjoin = new ValRangeWithData(rmin.Start, rjend - rmin.Start.Idx);
						rdjoin.ReadData(rmin);
						rdjoin.ReadData(range);
						rjoin = rdjoin;
					}
				}
				if (jumax)
				{
					rjoin = new ValRange(range.Start, rjend - range.Start.Idx);
					if (withdata)
					{
						var rdjoin = new ValRangeWithData(range.Start, rjend - range.Start.Idx);
						rdjoin.ReadData(range);
						rdjoin.ReadData(rmax);
						rjoin = rdjoin;
					}
				}
			}
			// Joined neighbours are removed before the merged range is stored under its start,
			// which also replaces any entry already there.
			if (jumin) rangetree.Remove(rmin.Start);
			if (jumax) rangetree.Remove(rmax.Start);

			rangetree[rjoin.Start] = rjoin;
		}

		/// <summary>
		/// 値のレンジを追加します。
		/// </summary>
		public void AddRange(IValInfo start, int count)
		{
			AddRange(new ValRange(start, count));
		}

		/// <summary>
		/// 値のレンジを追加します。
		/// </summary>
		public void AddRange(IValInfo start, int count, byte[] data)
		{
			AddRange(new ValRangeWithData(start, count, data));
		}

		/// <summary>
		/// 値のレンジ(ダイレクト)を追加します。
		/// </summary>
		public unsafe void AddRange(IValStore store, object data)
		{
			// Converts data to raw bits: bool, int, uint and float directly; other values by their
			// text, as float for FLOAT stores, else int, then uint, then ON or TRUE and OFF or
			// FALSE; unparsable text leaves 0.
			uint csdata = 0;
			if (data is bool) csdata = (uint)(((bool)data) ? 1 : 0);
			else if (data is int) csdata = (uint)(int)data;
			else if (data is uint) csdata = (uint)data;
			else if (data is float) { float f = (float)data; csdata = *((uint*)(&f)); }
			else if (data != null)
			{
				if (store.Dat.E == Enum_IValDataType.FLOAT)
				{
					Single f = 0;
					if (Single.TryParse(data.ToString(), out f))
						csdata = *((uint*)(&f));
				}
				else
				{
					int d = 0;
					uint u = 0;
					if (int.TryParse(data.ToString(), out d)) csdata = (uint)d;
					else if (uint.TryParse(data.ToString(), out u)) csdata = u;
					else if (data.ToString().ToUpper().Equals("ON", StringComparison.CurrentCultureIgnoreCase)) csdata = 1;
					else if (data.ToString().ToUpper().Equals("OFF", StringComparison.CurrentCultureIgnoreCase)) csdata = 0;
					else if (data.ToString().ToUpper().Equals("TRUE", StringComparison.CurrentCultureIgnoreCase)) csdata = 1;
					else if (data.ToString().ToUpper().Equals("FALSE", StringComparison.CurrentCultureIgnoreCase)) csdata = 0;
				}
			}

			// CV at 200 or above takes all 32 bits in one info; other bases take the low word and,
			// for data over two bytes, the high word at the next index, e.g. 70000 gives 0x1170
			// and 0x0001.
			if (store.Bas.E == Enum_IValBaseType.CV && store.Idx >= 200)
			{
				var vi = store.Parent;
				vi.BinaryWrite = csdata;
				// Each written info is queued once in rangetree_di for GetRanges.
				if (!rangetree_di.Contains(vi)) rangetree_di.Add(vi);
			}
			else
			{
				var vi = store.Parent;
				vi.BinaryWrite = (ushort)csdata;
				if (!rangetree_di.Contains(vi)) rangetree_di.Add(vi);
				if (store.Dat.SizeOf > 2)
				{
					vi = GetInfo(vi.Bas, vi.Idx + 1);
					vi.BinaryWrite = (ushort)(csdata >> 16);
					if (!rangetree_di.Contains(vi)) rangetree_di.Add(vi);
				}
			}
		}

		/// <summary>
		/// 値のレンジからデバイス向リフレッシュセグメントを取得します。
		/// </summary>
		public IEnumerable<IMonitorImmeDataSegment> RangeWritableSegments()
		{
			var allss = new List<IMonitorImmeDataSegment>();
			var allrs = GetRanges();
			foreach (var allr in allrs)
			{
				// Ranges without data produce no segment.
				if (allr is IValRangeWithData)
				{
					var rd = (IValRangeWithData)allr;
					// Data ranges are cut into chunks of 26 entries, or 13 for CV at 200 or above,
					// e.g. 60 entries give chunks of 26, 26 and 8.
					int mptck = 26;
					if (rd.Start.Bas.E == Enum_IValBaseType.CV && rd.Start.Idx >= 200) mptck = 13;
					for (int i = 0; i < rd.Count; i += mptck)
					{
						int countmore = Math.Min(mptck, rd.Count - i);

						byte[] xb = new byte[0];
						// Bool bases pack one bit per entry, bit j into byte j/8, e.g. 26 entries
						// need 4 bytes; other bases copy their bytes for the chunk.
						if (rd.Start.Bas.DefaultDataType.E == Enum_IValDataType.BOOL)
						{
							xb = new byte[(countmore - 1) / 8 + 1];
							for (int j = 0; j < countmore; j++)
							{
								xb[j / 8] |= (byte)((rd.Data[i + j] == 0 ? 0 : 1) << (j & 7));
							}
						}
						else if (rd.Start.Bas.E == Enum_IValBaseType.CV && rd.Start.Idx >= 200)
						{
							xb = new byte[countmore * 4];
							Array.Copy(rd.Data, i * 4, xb, 0, xb.Length);
						}
						else
						{
							xb = new byte[countmore * rd.Start.Bas.DefaultDataType.SizeOf];
							Array.Copy(rd.Data, i * rd.Start.Bas.DefaultDataType.SizeOf, xb, 0, xb.Length);
						}
						// Each segment starts at the info of its chunk's first index.
						var mpr = new MonitorImmeDataSegment(GetInfo(rd.Start.Bas, rd.Start.Idx + i), countmore, xb);
						allss.Add(mpr);
					}
				}
			}
			return allss;
		}

		/// <summary>
		/// 値情報の範囲移動を行います。
		/// </summary>
		/// <param name="src">移動元</param>
		/// <param name="dst">移動先</param>
		/// <param name="count">範囲の長さ</param>
		public void MoveRangeInfo(IValInfo src, IValInfo dst, int count)
		{
			// A move is queued only if an info in the source span has a label or comment; the scan
			// stops at the first index that does not resolve.
			bool isnecessary = false;
			for (int i = 0; i < count; i++)
			{
				IValInfo onesrc = GetInfo(src.Bas, src.Idx + i);
				if (onesrc == null) break;
				if (!string.IsNullOrEmpty(onesrc.Label)) isnecessary = true;
				if (!string.IsNullOrEmpty(onesrc.Comment)) isnecessary = true;
				if (isnecessary) break;
			}
			if (!isnecessary)
			{
				return;
			}
			var move = new ValInfoMove(src, dst, count);
			App.MC.QuestMove(move);
		}

		#endregion

		/// <summary>
		/// シフト算術演算で使用しているかどうか
		/// </summary>
		public bool IsShiftUsed(IValInfo vi) { return shiftuseds.Contains(vi); }

		/// <summary>
		/// 四則算術演算で使用しているかどうか
		/// </summary>
		public bool IsMathmaticUsed(IValInfo vi) { return mathuseds.Contains(vi); }

		private void OnParentPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
		}

		/// <summary>
		/// Reads vi.Label, so it removes only the entries of the label vi holds when called;
		/// IvLabel1 indexes the current one. Every substring of two or more characters is a bucket
		/// key, and only vi's key leaves each bucket.
		/// </summary>
		internal void IvLabel0(IValInfo vi)
		{
			string label = vi.Label;
			if (string.IsNullOrEmpty(label)) return;
			labeldict.Remove(label);
			for (int l = 2; l <= label.Length; l++)
			{
				for (int i = 0; i <= label.Length - l; i++)
				{
					string key = label.SafeSub(i, l);
					IList<IValInputKey> vip = null;
					if (inkeydict.TryGetValue(key.ToUpper(), out vip))
					{
						var vik = vip.FirstOrDefault(_ik => _ik.Info == vi);
						if (vik != null) vip.Remove(vik);
					}
				}
			}
		}

		/// <summary>
		/// Indexes a label of length n under its n(n-1)/2 substrings of two or more characters,
		/// e.g. ABCD under AB, BC, CD, ABC, BCD and ABCD; keys are upper-cased while each input key
		/// keeps the original text and its start position.
		/// </summary>
		internal void IvLabel1(IValInfo vi)
		{
			string labeltext = vi.Label;
			if (string.IsNullOrEmpty(vi.Label)) return;
			labeldict.Add(labeltext, vi);
			for (int slen = 2; slen <= labeltext.Length; slen++)
			{
				for (int i = 0; i <= labeltext.Length - slen; i++)
				{
					string key = labeltext.SafeSub(i, slen);
					IList<IValInputKey> vip = null;
					if (!inkeydict.TryGetValue(key.ToUpper(), out vip))
					{
						vip = new List<IValInputKey>();
						inkeydict.Add(key.ToUpper(), vip);
					}
					var ik = new ValInputKey(Enum_IValInputKey.Label, vi);
					ik.InputText = key;
					ik.MatchIndex = i;
					vip.Add(ik);
				}
			}
			// Bumped so readers of ChangedTick see that labels changed.
			changedtick++;
		}

		/// <summary>
		/// Removes the entry for ve's label, if there is one.
		/// </summary>
		internal void IvUnrealizedLabel0(IValElemItem ve)
		{
			string label = ve.Label;
			if (string.IsNullOrEmpty(label)) return;
			if (!unrealizedlabels.ContainsKey(label)) return;
			unrealizedlabels.Remove(label);
		}

		/// <summary>
		/// Adds ve under its label unless that label is already registered.
		/// </summary>
		internal void IvUnrealizedLabel1(IValElemItem ve)
		{
			string label = ve.Label;
			if (string.IsNullOrEmpty(label)) return;
			if (unrealizedlabels.ContainsKey(label)) return;
			unrealizedlabels.Add(label, ve);
		}

		/// <summary>
		/// Snapshots the values first so entries can be removed during the loop; only entries from
		/// ValElemList_User lists are removed.
		/// </summary>
		internal void IvUnrealizeLabelClearUsers()
		{
			foreach (var ve in unrealizedlabels.Values.ToArray())
			{
				if (ve.Parent is ValElemList_User)
					unrealizedlabels.Remove(ve.Label);
			}
		}

		/// <summary>
		/// Removes every unrealized label that came from the given list.
		/// </summary>
		internal void IvUnrealizeLabelClear(IValElemList list)
		{
			foreach (var ve in unrealizedlabels.Values.ToArray())
			{
				if (ve.Parent == list)
					unrealizedlabels.Remove(ve.Label);
			}
		}

		/// <summary>
		/// Counts the change and tells the parent project, so ST data types can follow.
		/// </summary>
		internal void IvDataTypeFromUser(IValInfo vi)
		{
			changedtick++;
			if (parent != null) parent.NoticeModifyDataTypeToST();
		}

		#region LabelMatchList

		/// <summary>
		/// Presents labels matching typed text as an indexed list: one character walks a window of
		/// labeldict by position, longer text reads the substring bucket from inkeydict.
		/// </summary>
		public class LabelMatchList : IValSystem_LabelMatchList
		{
			private ValSystem vs;
			private string inputtext;
			private int keystart = 0;
			private int keyend = 0;
			/// <summary>
			/// Checked by PackageAsProfix before it builds a new key.
			/// </summary>
			Dictionary<IValInfo, ValInputKey> vi2iks = new Dictionary<IValInfo, ValInputKey>();

			public LabelMatchList(ValSystem _vs)
			{
				vs = _vs;
				inputtext = string.Empty;
			}

			public void Dispose()
			{
				vs = null;
			}

			public ValSystem VS { get { return vs; } }
			IValSystem IValSystem_LabelMatchList.VS { get { return VS; } }

			public string InputText
			{
				get { return inputtext; }
				set { _SetInputText(value); }
			}
			/// <summary>
			/// Recomputes the one-character window and raises a Reset on every set, even for empty
			/// text.
			/// </summary>
			protected void _SetInputText(string value)
			{
				inputtext = value;
				if (vs != null && !string.IsNullOrEmpty(value))
				{
					if (value.Length == 1)
					{
						// The window runs from the position GetMoreKey reports for the character
						// to the one it reports for the next character code, e.g. B runs up to
						// where C would start; z and Z extend to the end, and the end never
						// precedes the start.
						var beginkey = value[0];
						var endkeystr = value;
						string nextkey = ((char)(beginkey + 1)).ToString();
						string match;
						if (vs.labeldict.GetMoreKey(endkeystr, out match)) keystart = vs.labeldict.IndexOf(match);
						else keystart = vs.labeldict.Count;
						string match2;
						if (beginkey == 'z' || beginkey == 'Z') keyend = vs.labeldict.Count;
						else if (vs.labeldict.GetMoreKey(nextkey, out match2)) keyend = vs.labeldict.IndexOf(match2);
						else keyend = vs.labeldict.Count;
						if (keyend < keystart) keyend = keystart;
					}
				}
				CollectionChanged?.Invoke(this, new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
			}

			/// <summary>
			/// Wraps an info as a Label key with the current input text and match position 0.
			/// </summary>
			protected IValInputKey PackageAsProfix(IValInfo vi)
			{
				ValInputKey vik = null;
				if (vi == null) return null;
				if (vi2iks.TryGetValue(vi, out vik) == false)
				{
					vik = new ValInputKey(Enum_IValInputKey.Label, vi);
					vik.InputText = InputText;
					vik.MatchIndex = 0;
				}
				return vik;
			}

			public int Count 
			{
				get 
				{
					try
					{
						// Empty text, a disposed list or any exception counts as no matches.
						if (string.IsNullOrEmpty(inputtext)) return 0;
						if (vs == null) return 0;
						// One character uses the window size; longer text uses the bucket of its
						// upper-cased form, so case does not matter there.
						if (inputtext.Length == 1)
						{
							return vs.th_futex.Invoke(() =>
							{
								return keyend - keystart;
							});
						}
						IList<IValInputKey> iks = null;
						if (vs.inkeydict == null) return 0;
						if (vs.inkeydict.TryGetValue(inputtext.ToUpper(), out iks) == false) return 0;
						return iks.Count();
					}
					catch (Exception) { return 0; } 
				}
			}
			public IValInputKey this[int id] 
			{
				get 
				{
					try
					{
						if (string.IsNullOrEmpty(inputtext)) return null;
						if (vs == null) return null;
						if (inputtext.Length == 1)
						{
							// In one-character mode id is an offset into the window, so keystart
							// is added to reach the labeldict position.
							return PackageAsProfix(vs.th_futex.Invoke(() =>
							{
								return ((IQList<IValInfo>)vs.labeldict)[id + keystart];
							}));
						}
						IList<IValInputKey> iks = null;
						if (vs.inkeydict == null) return null;
						if (vs.inkeydict.TryGetValue(inputtext.ToUpper(), out iks) == false) return null;
						// Out-of-range ids return null instead of throwing.
						if (id < 0 || id >= iks.Count()) return null;
						return iks[id];
					}
					catch (Exception) { return null; }
				}
			}

			public event System.Collections.Specialized.NotifyCollectionChangedEventHandler CollectionChanged;
		}

		#endregion
	}
}
