/*
 * Holds one library's descriptive settings, ladder programs, function blocks, value ranges,
 * dependency names and two raw byte blobs. Every settable property writes its field through a
 * `_SetXXX` method that raises PropertyChanging before the write and PropertyChanged after it.
 * Save(LibraryHeader) serialises the library into the FileFormat header tree: the main header,
 * then one sub-header per rely, ladder, function block and range, then the two blobs in free
 * memory. Load reads the same layout back, walking each run of sub-headers by HeaderSize.
 * DebugPrint registers ladder entry points with DADS, feeds it the machine data, and writes a text
 * report.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Collection;
using Draverio.Common.Compile.DirectlyAsse;
using Draverio.Common.Files;
using Draverio.Common.Libraries.FuncBlocks;
using Draverio.Common.Libraries.Ladders;
using Draverio.Common.Libraries.Values;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Values;
using Draverio.Core.Libraries.FuncBlocks;
using Draverio.Core.Libraries.Ladders;
using Draverio.Core.Libraries.Values;

namespace Draverio.Core {
	using Draverio.Core.Programs.Devices;

	public class Library : ILibrary {
		/* Fields */
		private bool						isdisposed;
		/// <summary>
		/// Written only through Parent, so even the constructor's assignment goes through the
		/// change-event path.
		/// </summary>
		private Project						parent;
		private string						name;
		private string						_namespace;
		private string						comment;
		private string						filename;
		private IDevice						device;
		private uint						startaddress;						//代码起始地址
		private MemoryStream				machinedata;						//代码额外数据，报就打包在这里
		private MemoryStream				funcblockdata;						//编译自FuncBlock.cs
		private List<string>				relies;
		private List<LibValRange>			ranges;
		private ObservableCollection<LibLad>		lads;
		private ObservableCollection<LibFuncBlock>	fbks;
		/// <summary>
		/// After Load this is the last loaded ladder whose IsMain is true, or null when none is.
		/// </summary>
		private LibLad						main;
		private string						ladderentrynameprofix;							//梯形图入口函数名前缀
		private string						callmentryname;
		private string						callm8entryname;
		

		/* Constructors */
		public Library(Project _parent) {
			Parent					= _parent;
			Name					= "新库";
			Namespace				= "Common";
			Filename				= string.Empty;
			// Device is taken from the parent project; a null parent leaves it null.
			Device					= Parent?.Device;
			machinedata				= new MemoryStream();
			funcblockdata			= new MemoryStream();
			relies					= new List<string>();
			ranges					= new List<LibValRange>();
			lads					= new ObservableCollection<LibLad>();
			fbks					= new ObservableCollection<LibFuncBlock>();
			main					= null;

			// Must run after `ranges` exists; it fills the fixed default range layout that
			// LoadFace later pairs up by index.
			InitializeRange();
		}

		/// <summary>
		/// A second call returns at once. The setters clear Parent and Device, so listeners still
		/// receive events, but the two streams are not touched here.
		/// </summary>
		public void Dispose() {
			if(isdisposed) {
				return;
			}
			isdisposed = true;

			Parent					= null;
			Device					= null;
			relies.Clear();
			ranges.Clear();
			lads.Clear();
			fbks.Clear();
		}

		public override string ToString() =>
			Name;

		/* Properties ILibrary */
		public bool IsDisposed =>
			isdisposed;

		public Project Parent {
			get => parent;
			set => _SetParent(value);
		}
		IProject ILibrary.Parent {
			get => Parent;
			// An `ILibrary` parent that is not a `Project` becomes null through the `as` cast.
			set => Parent = value as Project;
		}

		public string Name {
			get => name;
			set => _SetName(value);
		}

		public string Namespace {
			get => _namespace;
			set => _SetNamespace(value);
		}

		public string Comment {
			get => comment;
			set => _SetComment(value);
		}

		public string Filename {
			get => filename;
			set => _SetFilename(value);
		}

		public IDevice Device {
			get => device;
			set => _SetDevice(value);
		}

		public IDevice DeviceAncestor {
			// Walks one level up: a device with a parent reports that parent, a top-level device
			// reports itself, and no device gives null.
			get => device?.Parent ?? device;
			set => _SetDeviceAncestor(value);
		}

		/// <summary>
		/// Chooses the series list in a fixed order: RT1061 is tested first, then the AIO series,
		/// and anything else, including a null device, gets the PLC list. A new list is built on
		/// every read.
		/// </summary>
		public IList<IDevice> DeviceList =>
			((device?.IsRT1061 ?? false) ?
			DeviceSeries.PLC_RT1061.Devices.Cast<IDevice>().ToList() :
			(device?.Series?.E == Enum_DeviceSeries.AIO) ?
			DeviceSeries.AIO.Devices.Cast<IDevice>().ToList() :
			DeviceSeries.PLC.Devices.Cast<IDevice>().ToList());

		/// <summary>
		/// The ancestor comes first, followed by its children. The list is empty when there is no
		/// device, and it is rebuilt on every read.
		/// </summary>
		public IList<IDevice> SubDeviceList {
			get {
				var list = new List<IDevice>();
				if(DeviceAncestor != null) {
					list.Add(DeviceAncestor);
					list.AddRange(DeviceAncestor.Children);
				}
				return list;
			}
		}

		public uint StartAddress {
			get => startaddress;
			set => _SetStartAddress(value);
		}

		public MemoryStream MachineData =>
			machinedata;

		public MemoryStream FuncBlockData =>
			funcblockdata;

		public IList<string> Relies =>
			relies;

		public IList<LibValRange> Ranges =>
			ranges;

		public IList<LibLad> Lads =>
			lads;
		IEnumerable<ILibLad> ILibrary.Lads =>
			Lads;

		public IList<LibFuncBlock> Fbks =>
			fbks;
		IEnumerable<ILibFuncBlock> ILibrary.Fbks =>
			Fbks;

		public LibLad Main {
			get => main;
			set => _SetMain(value);
		}
		ILibLad ILibrary.Main =>
			Main;

		public string LadderEntryNameProfix {
			get => ladderentrynameprofix;
			set => _SetLadderEntryNameProfix(value);
		}

		public string CallmEntryName {
			get => callmentryname;
			set => _SetCallmEntryName(value);
		}

		public string Callm8EntryName {
			get => callm8entryname;
			set => _SetCallm8EntryName(value);
		}

		/* Method `_SetXXX` */
		protected void _SetParent(Project value) {
			IvProp0("Parent");
			parent = value;
			IvProp1("Parent");
		}

		protected void _SetName(string value) {
			IvProp0("Name");
			name = value;
			IvProp1("Name");
		}

		protected void _SetNamespace(string value) {
			IvProp0("Namespace");
			_namespace = value;
			IvProp1("Namespace");
		}

		protected void _SetComment(string value) {
			IvProp0("Comment");
			comment = value;
			IvProp1("Comment");
		}

		protected void _SetFilename(string value) {
			IvProp0("Filename");
			filename = value;
			IvProp1("Filename");
		}

		protected void _SetDevice(IDevice value) {
			IvProp0("Device");
			// SubDeviceList is derived from `device`, so its events are raised together with
			// Device's.
			IvProp0("SubDeviceList");
			device = value;
			IvProp1("Device");
			IvProp1("SubDeviceList");
		}

		protected void _SetDeviceAncestor(IDevice value) {
			// When the ancestor is unchanged, Device is kept, so a selected child device survives.
			// Otherwise Device becomes the given value itself.
			if(DeviceAncestor == value) {
				return;
			}
			Device = value;
		}

		protected void _SetStartAddress(uint value) {
			IvProp0("StartAddress");
			startaddress = value;
			IvProp1("StartAddress");
		}

		protected void _SetLadderEntryNameProfix(string value) {
			IvProp0("LadderEntryNameProfix");
			ladderentrynameprofix = value;
			IvProp1("LadderEntryNameProfix");
		}

		protected void _SetCallmEntryName(string value) {
			IvProp0("CallmEntryName");
			callmentryname = value;
			IvProp1("CallmEntryName");
		}

		protected void _SetCallm8EntryName(string value) {
			IvProp0("Callm8EntryName");
			callm8entryname = value;
			IvProp1("Callm8EntryName");
		}

		protected void _SetMain(LibLad value) {
			IvProp0("Main");
			main = value;
			IvProp1("Main");
		}

		/* Methods  */
		public int LadCount =>
			lads.Count();
		public ILibLad GetLad(int id) {
			// Out-of-range ids return null rather than throwing; with three ladders, id 3 gives
			// null.
			if(id < 0 || id >= LadCount) {
				return null;
			}
			return lads[id];
		}
		public int FbkCount =>
			fbks.Count();
		public ILibFuncBlock GetFbk(int id) {
			if(id < 0 || id >= FbkCount) {
				return null;
			}
			return fbks[id];
		}

		/// <summary>
		/// Rebuilds the default ranges by the area's type. The byte and word types (UByte,
		/// UWord, UInt16, UInt32) get blocks 0 to 2, Int gets only block 0, and the bit and
		/// floating types in the last case group get none. Any other listed area falls to default
		/// and gets blocks 0 and 1. Where default sits in the switch does not matter.
		/// </summary>
		protected void InitializeRange() {
			// The switch below works out a per-type block count. For example, UByte gets ranges
			// for blocks 0, 1 and 2, three in all, because the loop bound is inclusive.
			ranges.Clear();
			foreach(var bas in Draverio.Core.Programs.Values.ValBaseType.ListVar) {
				bool flags = true;
				int block = 0;
				switch(bas.E) {
					case Enum_IValBaseType.UByte:
					case Enum_IValBaseType.UWord:
					case Enum_IValBaseType.UInt16:
					case Enum_IValBaseType.UInt32:
						block = 2;
						break;
					case Enum_IValBaseType.Int:
						block = 0;
						break;
					default:
						block = 1;
						break;
					case Enum_IValBaseType.Bool:
					case Enum_IValBaseType.Real:
					case Enum_IValBaseType.Float:
					case Enum_IValBaseType.Double:
						flags = false;
						break;
				}
				if(flags) {
					for(int i = 0; i <= block; i++) {
						LibValRange range = new LibValRange(this, bas, i);
						ranges.Add(range);
					}
				}
			}
		}
		IEnumerable<ILibValRange> ILibrary.Ranges =>
			ranges;

		/// <summary>
		/// Types are matched on `E`, not by reference. The first range with that type and block
		/// wins, and null is returned when none matches.
		/// </summary>
		public ILibValRange GetRange(IValBaseType bas, int block) {
			foreach(var range in ranges) {
				if(range.Bas.E == bas.E && range.Block == block) {
					return range;
				}
			}
			return null;
		}

		public int GetRangeBlock(IValBaseType bas, int idx) {
			foreach(var range in ranges) {
				// The interval is half-open: with Start 100 and Count 50, indices 100 to 149 map
				// to the range's block, 150 does not, and -1 is returned when no range holds the
				// index.
				if(range.Bas.E == bas.E && idx >= range.Start && idx < range.Start + range.Count) {
					return range.Block;
				}
			}
			return -1;
		}

		/// <summary>
		/// Only the face is copied into a new library under the same parent. Ladders, function
		/// blocks, relies and both data streams keep the constructor's empty state.
		/// </summary>
		public Library CloneFace() {
			var lib = new Library(parent);
			lib.LoadFace(this);
			return lib;
		}
		ILibrary ILibrary.CloneFace() => CloneFace();

		public void LoadFace(Library that) {
			Name				= that.Name;
			Namespace			= that.Namespace;
			Comment				= that.Comment;
			Filename			= that.Filename;
			Device				= that.Device;
			// Ranges are paired by position, so both libraries are assumed to share the
			// InitializeRange order; ranges beyond the shorter list are left as they are.
			for(int i = 0; i < ranges.Count(); i++) {
				if(i < that.ranges.Count()) {
					var range		= ranges[i];
					var thatrange	= that.ranges[i];
					range.Load(thatrange);
				}
			}
		}
		/// <summary>
		/// An argument that is not a `Library` becomes null through the `as` cast.
		/// </summary>
		void ILibrary.LoadFace(ILibrary that) => LoadFace(that as Library);

		public bool Save() {
			// A bare name such as "lib.bin" has an empty directory part, so it returns false just
			// as an empty filename does.
			if(string.IsNullOrEmpty(filename)) {
				return false;
			}
			string dirc = System.IO.Path.GetDirectoryName(filename);
			if(string.IsNullOrEmpty(dirc)) {
				return false;
			}
			if(!Directory.Exists(dirc)) {
				Directory.CreateDirectory(dirc);
			}
			// Resets FileFormat's save state before any header is allocated, then points the file
			// header at the newly allocated library header.
			FileFormat.SaveReset(FileFormat.Flags.Type_LibraryAssemblyBin);

			var fileHeader				= FileFormat.FileHeader;
			var spProjectHD				= FileFormat.AllocHeader(FileHeaderTypes.LibraryFile);
			var projectHD				= (LibraryHeader)spProjectHD.Header;
			fileHeader.lpProject		= spProjectHD.LPHeader;

			Save(projectHD);

			// Only the final write is guarded; an exception thrown while building headers in
			// Save(projectHD) still propagates to the caller.
			try {
				FileFormat.SaveFile(filename);
			}
			catch(Exception) {						//保存可能会出很多种问题，我就在这里特殊处理异常了
				return false;
			}

			return true;
		}

		public void Save(LibraryHeader hd) {
			// String slots 0 to 3 hold name, namespace, comment and filename, which Load reads
			// back through spName, spNamespace, spComment and spFilename.
			FileFormat.AllocHeaderString(hd, 0, Name);
			FileFormat.AllocHeaderString(hd, 1, Namespace);
			FileFormat.AllocHeaderString(hd, 2, Comment);
			FileFormat.AllocHeaderString(hd, 3, Filename);

			// Stores 0 when there is no device, then resolves Device again from Device.List by
			// that code, falling back to the list's first entry. Saving can therefore change
			// Device and raise its events.
			hd.dwDeviceType				= Device?.IdentifyCode ?? 0;
			var dev						= Draverio.Core.Programs.Devices.Device.List.FirstOrDefault(_dev => _dev.IdentifyCode == hd.dwDeviceType);
			Device						= dev ?? Draverio.Core.Programs.Devices.Device.List.FirstOrDefault();

			// Each kind is allocated in one pass before any header is filled. Its first LPHeader,
			// or -1 when the kind is empty, becomes the run pointer that Load steps through by
			// HeaderSize.
			var hd_relies				= relies.Select(rely => FileFormat.AllocHeader(FileHeaderTypes.LibraryRely)).ToArray();
			var hd_lads					= lads.Select(lad => FileFormat.AllocHeader(FileHeaderTypes.LibraryLadder)).ToArray();
			var hd_fbks					= fbks.Select(fbk => FileFormat.AllocHeader(FileHeaderTypes.FuncBlockLibrary)).ToArray();
			var hd_ranges				= ranges.Select(range => FileFormat.AllocHeader(FileHeaderTypes.LibraryValueRange)).ToArray();

			hd.dwReliesCount			= hd_relies.Length;
			hd.lpRelies					= hd_relies.FirstOrDefault()?.LPHeader ?? -1;

			hd.dwLadsCount				= hd_lads.Length;
			hd.lpLads					= hd_lads.FirstOrDefault()?.LPHeader ?? -1;

			hd.dwFbksCount				= hd_fbks.Length;
			hd.lpFbks					= hd_fbks.FirstOrDefault()?.LPHeader ?? -1;

			hd.dwRangesCount			= hd_ranges.Length;
			hd.lpRanges					= hd_ranges.FirstOrDefault()?.LPHeader ?? -1;

			for(int i = 0; i < hd_relies.Length; i++) {
				var relyHD				= hd_relies[i].Header as LibraryRelyHeader;
				FileFormat.AllocHeaderString(relyHD, 0, relies[i]);
			}

			for(int i = 0; i < hd_lads.Length; i++) {
				var ladHD				= hd_lads[i].Header as LibraryLadderHeader;
				lads[i].Save(ladHD);
			}

			for(int i = 0; i < hd_fbks.Length; i++) {
				var fbkHD				= hd_fbks[i].Header as LibraryFuncBlockHeader;
				fbks[i].Save(fbkHD);
			}

			for(int i = 0; i < hd_ranges.Length; i++) {
				var rangeHD				= hd_ranges[i].Header as LibraryValueRangeHeader;
				ranges[i].Save(rangeHD);
			}

			{
				// The machine data is written between free-memory slots 0 and 1, and the function
				// block data follows directly, so Load finds it at lpMemory plus dwMemorySize.
				// Position is reset first so the whole stream is copied whatever was read before.
				FileFormat.AllocFreeMemory(hd, 0);
				byte[] filebuf			= new Byte[machinedata.Length];
				machinedata.Position	= 0;
				machinedata.Read(filebuf, 0, filebuf.Length);
				hd.dwMemorySize			= filebuf.Length;
				FileFormat.FreeWriter.Write(filebuf, 0, filebuf.Length);
				FileFormat.AllocFreeMemory(hd, 1);
			}
			{
				byte[] filebuf			= new Byte[funcblockdata.Length];
				funcblockdata.Position	= 0;
				funcblockdata.Read(filebuf, 0, filebuf.Length);
				hd.dwFuncBlockOFileSize	= filebuf.Length;
				FileFormat.FreeWriter.Write(filebuf, 0, filebuf.Length);
			}
		}

		/// <summary>
		/// Replaces the name strings, relies, ladders, function blocks, ranges and, when present,
		/// both blobs. Device and StartAddress are not read from the header here.
		/// </summary>
		public void Load(LibraryHeader hd) {
			Name					= FileFormat.GetString(hd.spName);
			Namespace				= FileFormat.GetString(hd.spNamespace);
			Comment					= FileFormat.GetString(hd.spComment);
			Filename				= FileFormat.GetString(hd.spFilename);
			
			relies.Clear();
			lads.Clear();
			fbks.Clear();
			ranges.Clear();
			// Cleared through the field, so no Main change event is raised; the ladder loop below
			// sets it the same way.
			main					= null;

			int lpRelyHD			= hd.lpRelies;
			int lpLadderHD			= hd.lpLads;
			int lpFbkHD				= hd.lpFbks;
			int lpRangeHD			= hd.lpRanges;

			for(int i = 0; i < hd.dwReliesCount; i++) {
				var libRelyHD		= FileFormat.GetHeader(lpRelyHD, FileHeaderTypes.LibraryRely) as LibraryRelyHeader;
				string relyname		= FileFormat.GetString(libRelyHD.spName);
				relies.Add(relyname);
				// Advancing by each header's own HeaderSize reaches the next header of the same
				// kind in the run.
				lpRelyHD			+= libRelyHD.HeaderSize;
			}
			for(int i = 0; i < hd.dwLadsCount; i++) {
				var libLadderHD		= FileFormat.GetHeader(lpLadderHD, FileHeaderTypes.LibraryLadder) as LibraryLadderHeader;
				var ladder			= new LibLad(this);
				ladder.Load(libLadderHD);
				lads.Add(ladder);
				if(ladder.IsMain) {
					main			= ladder;
				}
				lpLadderHD			+= libLadderHD.HeaderSize;
			}
			for(int i = 0; i < hd.dwFbksCount; i++) {
				var libFbkHD		= FileFormat.GetHeader(lpFbkHD, FileHeaderTypes.FuncBlockLibrary) as LibraryFuncBlockHeader;
				var fbk				= new LibFuncBlock(this);
				fbk.Load(libFbkHD);
				fbks.Add(fbk);
				lpFbkHD				+= libFbkHD.HeaderSize;
			}
			for(int i = 0; i < hd.dwRangesCount; i++) {
				var libRangeHD		= FileFormat.GetHeader(lpRangeHD, FileHeaderTypes.LibraryValueRange) as LibraryValueRangeHeader;
				var range			= new LibValRange(this, Draverio.Core.Programs.Values.ValBaseType.NULL, 0);		//这么写傻废柴偷懒.jpg
				range.Load(libRangeHD);
				ranges.Add(range);
				lpRangeHD			+= libRangeHD.HeaderSize;
			}

			// Blobs sized outside 1 to 524287 bytes are skipped, and the stream keeps its earlier
			// content; a dwMemorySize of 0 leaves machinedata as it was before Load.
			if(hd.dwMemorySize > 0 && hd.dwMemorySize < 524288) {
				FileFormat.FreeReader.BaseStream.Position	= hd.lpMemory;
				byte[] buffer = FileFormat.FreeReader.ReadBytes(hd.dwMemorySize);
				machinedata?.Dispose();
				machinedata				= new MemoryStream(buffer);
			}
			if(hd.dwFuncBlockOFileSize > 0 && hd.dwFuncBlockOFileSize < 524288) {
				// The offset is computed in long so the sum cannot overflow int. It uses
				// dwMemorySize even when the machine data block itself was skipped above.
				FileFormat.FreeReader.BaseStream.Position	= (long)hd.lpMemory + hd.dwMemorySize;
				byte[] buffer = FileFormat.FreeReader.ReadBytes(hd.dwFuncBlockOFileSize);
				funcblockdata?.Dispose();
				funcblockdata			= new MemoryStream(buffer);
			}
		}

		/// <summary>
		/// A missing file returns silently. Read errors are logged, and if the exception comes
		/// before the new stream is assigned, the old machinedata remains.
		/// </summary>
		public void LoadMachineData(string filename) {
			if(!File.Exists(filename)) {
				return;
			}
			FileStream fs				= null;
			try {
				fs						= File.OpenRead(filename);
				byte[] buffer			= new byte[fs.Length];
				fs.Read(buffer, 0, buffer.Length);
				machinedata?.Close();
				machinedata				= new MemoryStream(buffer);
			}
			catch(Exception ex) {
				Log.WriteDate(ex.Message);
				Log.WriteDate(ex.StackTrace);
			}
			finally {
				fs?.Close();
			}
		}

		/// <summary>
		/// Behaves like LoadMachineData but replaces funcblockdata.
		/// </summary>
		public void LoadFuncBlockData(string filename) {
			if(!File.Exists(filename)) {
				return;
			}
			FileStream fs				= null;
			try {
				fs						= File.OpenRead(filename);
				byte[] buffer			= new byte[fs.Length];
				fs.Read(buffer, 0, buffer.Length);
				funcblockdata?.Close();
				funcblockdata			= new MemoryStream(buffer);
			}
			catch(Exception ex) {
				Log.WriteDate(ex.Message);
				Log.WriteDate(ex.StackTrace);
			}
			finally {
				fs?.Close();
			}
		}

		public void DebugPrint(string filename) {
			// DADS is cleared and rebuilt from this library alone. Entries use absolute addresses:
			// with StartAddress 0x1000 and InitAddress 0x20, the init entry sits at 0x1020.
			DADS.Clear();
			DADS.StartAddress			= StartAddress;
			foreach(var lad in lads) {
				DADS.AddEntry(lad.InitEntryName, (uint)(StartAddress + lad.InitAddress), (uint)lad.InitOccupied);
				DADS.AddEntry(lad.DataEntryName, (uint)(StartAddress + lad.DataAddress), (uint)lad.DataOccupied);
			}
			DADS.LoadBin(MachineData);
			StreamWriter sw				= new StreamWriter(filename, false);
			sw.WriteLine("名称 = {0}", Name);
			sw.WriteLine("命名空间 = {0}", Namespace);
			sw.WriteLine("起始地址 = {0}", StartAddress);
			foreach(var lad in lads) {
				sw.WriteLine(new string('=', 40));
				sw.WriteLine("程序 = {0}", lad.Name);
				sw.WriteLine("初始化程序名称 = {0}", lad.InitEntryName);
				sw.WriteLine("初始化程序起始地址 = 0x{0:X8}", lad.InitAddress);
				sw.WriteLine("初始化程序长度 = {0}", lad.InitOccupied);
				var thumblist			= DADS.GetEntry(lad.InitEntryName)?.GetThumbList();
				{
					// `ii` survives across thumbs, giving a merge-style walk that expects both
					// thumbs and infos in ascending address order. For each thumb, infos are
					// skipped until one reaches the thumb's address, and the info is kept only on
					// an exact match.
					int ii = 0;
					if(thumblist != null) {
						foreach(var thumb in thumblist) {
							ILibThumbInfo info = null;
							// For example, with infos at 0x1010 and 0x1030 and thumbs at 0x1010,
							// 0x1020 and 0x1030, the first thumb matches, the second stops on
							// 0x1030 without a match, and the third matches 0x1030 because `ii`
							// did not advance.
							for(; ii < lad.InitThumbInfos.Count(); ii++) {
								info = lad.InitThumbInfos[ii];
								int ta = (int)(info.DataOffset + lad.InitAddress + StartAddress);
								if(ta != thumb.Address) {
									info = null;
								}
								if(ta >= thumb.Address) {
									break;
								}
							}

							if(info != null) {
								sw.WriteLine("{0} => {1},{2},{3},{4}", thumb, info.E, info.Bas, info.Block, info.TargetName);
							}
							else {
								sw.WriteLine("{0}", thumb);
							}
						}
					}
				}
				sw.WriteLine("执行程序名称 = {0}", lad.DataEntryName);
				sw.WriteLine("执行程序起始地址 = 0x{0:X8}", lad.DataAddress);
				sw.WriteLine("执行程序长度 = {0}", lad.DataOccupied);
				{
					int ii = 0;
					// The same walk is done for the execution entry, restarting `ii` at 0 and
					// using ThumbInfos offset by DataAddress.
					thumblist				= DADS.GetEntry(lad.DataEntryName)?.GetThumbList();
					if(thumblist != null) {
						foreach(var thumb in thumblist) {
							ILibThumbInfo info = null;
							for(; ii < lad.ThumbInfos.Count(); ii++) {
								info = lad.ThumbInfos[ii];
								int ta = (int)(info.DataOffset + lad.DataAddress + StartAddress);
								if(ta != thumb.Address) {
									info = null;
								}
								if(ta >= thumb.Address) {
									break;
								}
							}

							if(info != null) {
								sw.WriteLine("{0} => {1},{2},{3},{4}", thumb, info.E, info.Bas, info.Block, info.TargetName);
							}
							else {
								sw.WriteLine("{0}", thumb);
							}
						}
					}
				}
			}
			// Each function is printed as a C-style prototype, for example "int f(int a,int b);",
			// with commas only between arguments.
			foreach(var fbk in fbks) {
				sw.WriteLine(new string('=', 40));
				sw.WriteLine("函数功能块 = {0}", fbk.Name);
				sw.WriteLine("参数不超过4时，调用方法 = {0}", fbk.CallmEntryName);
				sw.WriteLine("参数不超过8时，调用方法 = {0}", fbk.Callm8EntryName);
				foreach(var func in fbk.Funcs) {
					sw.Write("{0} {1}(", func.ReturnType.CType, func.Name);
					for(int k = 0; k < func.Count; k++) {
						var arg			= func[k];
						if(k > 0) {
							sw.Write(",");
						}
						sw.Write("{0} {1}", arg.CType, arg.CName);
					}
					sw.WriteLine(");");
				}
			}
			sw.Close();
		}

		/* INotifyXXChanged */
		public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// IvProp0 and IvProp1 are always called in pairs around a field write, so listeners see
		/// the old value on PropertyChanging and the new one on PropertyChanged.
		/// </summary>
		public void IvProp0(string propname) =>
			PropertyChanging?.Invoke(this, new System.ComponentModel.PropertyChangingEventArgs(propname));
		public void IvProp1(string propname) =>
			PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propname));
	}
}
