/*
 * Holds one HMIPLINE ladder extension's settings: a selected plane and thirteen ladder values,
 * each a device address text such as D0 or M3. It moves these settings between the storage forms
 * of the ILadEx contract. The constructor builds the values from the parent unit using shared
 * static value types, so an instance needs a non-null parent before any load, save or error check.
 * The binary, file, TCP, CSV and tree forms all handle the values in one fixed order, motion plot
 * first and end index last. The plane is stored by ID in most forms, and by one-based position in
 * a ladder unit. The Plane and Parent setters raise PropertyChanged, while several loaders set the
 * plane field directly and raise nothing.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.Planes;
using Draverio.Common.Files;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Linq;
using System.IO;
using Draverio.Common.Comm.Datas;
using Draverio.Common.IO;
using Draverio.Common;
using System.Linq;
using Draverio.Common.Collection;
using Draverio.Common.Comm;
using Draverio.Common.Programs;

namespace Draverio.Core.Programs.Ladders.LadExs.HMIPLINEs
{
	public class HMIPLINE : ILadEx, INotifyPropertyChanged
	{
		/// <summary>
		/// Value types shared by all instances. Each is created once, by the first constructor call
		/// that has a parent, and later instances reuse it even under another parent.
		/// </summary>
		public static ILadValType ValType_MotionPlot;
		public static ILadValType ValType_AutoSwitch;
		public static ILadValType ValType_NextBit;
		public static ILadValType ValType_PrevBit;
		public static ILadValType ValType_DestAddr;
		public static ILadValType ValType_SaveToFile;
		public static ILadValType ValType_ExportFile;
		public static ILadValType ValType_FileAddr;
		public static ILadValType ValType_FileFirst;
		public static ILadValType ValType_RefreshIndex;
		public static ILadValType ValType_ClearIndex;
		public static ILadValType ValType_DeleteIndex;
		public static ILadValType ValType_EndIndex;
		
		/// <summary>
		/// Selected plane. It can be null when the plane list is empty or a load finds no matching
		/// ID.
		/// </summary>
		private IPlaneSystem plane;
		private ILadUnit parent;
		/// <summary>
		/// The thirteen values below are created in the constructor and stay null when it gets a
		/// null parent.
		/// </summary>
		private ILadVal motionplot;
		private ILadVal autoswitch;
		private ILadVal nextbit;
		private ILadVal prevbit;
		private ILadVal destaddr;
		private ILadVal savetofile;
		private ILadVal exportfile;
		private ILadVal fileaddr;
		private ILadVal filefirst;
		private ILadVal refreshindex;
		private ILadVal clearindex;
		private ILadVal deleteindex;
		private ILadVal endindex;
		
		public HMIPLINE(ILadUnit _parent)
		{
			if (_parent != null)
			{
				// Creates each missing shared type with a WORD or BOOL data type and a D0 or M0
				// default; types already set are left untouched.
				if (ValType_MotionPlot == null) { ValType_MotionPlot = _parent.CreateValType(Enum_IValDataType.WORD, "D0"); }
				if (ValType_AutoSwitch == null) { ValType_AutoSwitch = _parent.CreateValType(Enum_IValDataType.BOOL, "M0"); }
				if (ValType_NextBit == null) { ValType_NextBit = _parent.CreateValType(Enum_IValDataType.BOOL, "M0"); }
				if (ValType_PrevBit == null) { ValType_PrevBit = _parent.CreateValType(Enum_IValDataType.BOOL, "M0"); }
				if (ValType_NextBit == null) { ValType_NextBit = _parent.CreateValType(Enum_IValDataType.BOOL, "M0"); }
				if (ValType_DestAddr == null) { ValType_DestAddr = _parent.CreateValType(Enum_IValDataType.WORD, "D0"); }
				if (ValType_SaveToFile == null) { ValType_SaveToFile = _parent.CreateValType(Enum_IValDataType.BOOL, "M0"); }
				if (ValType_ExportFile == null) { ValType_ExportFile = _parent.CreateValType(Enum_IValDataType.BOOL, "M0"); }
				if (ValType_FileAddr == null) { ValType_FileAddr = _parent.CreateValType(Enum_IValDataType.WORD, "D0"); }
				if (ValType_FileFirst == null) { ValType_FileFirst = _parent.CreateValType(Enum_IValDataType.WORD, "D0"); }
				if (ValType_RefreshIndex == null) { ValType_RefreshIndex = _parent.CreateValType(Enum_IValDataType.BOOL, "M0"); }
				if (ValType_ClearIndex == null) { ValType_ClearIndex = _parent.CreateValType(Enum_IValDataType.BOOL, "M0"); }
				if (ValType_DeleteIndex == null) { ValType_DeleteIndex = _parent.CreateValType(Enum_IValDataType.BOOL, "M0"); }
				if (ValType_EndIndex == null) { ValType_EndIndex = _parent.CreateValType(Enum_IValDataType.BOOL, "M0"); }
			}
			this.Parent = _parent;
			if (this.Parent != null)
			{
				// Starts on the first available plane, or null when the list is empty.
				this.plane = PlaneList.FirstOrDefault();
				this.motionplot = this.Parent.CreateVal(ValType_MotionPlot);
				this.autoswitch = this.Parent.CreateVal(ValType_AutoSwitch);
				this.nextbit = this.Parent.CreateVal(ValType_NextBit);
				this.prevbit = this.Parent.CreateVal(ValType_PrevBit);
				this.destaddr = this.Parent.CreateVal(ValType_DestAddr);
				this.savetofile = this.Parent.CreateVal(ValType_SaveToFile);
				this.exportfile = this.Parent.CreateVal(ValType_ExportFile);
				this.fileaddr = this.Parent.CreateVal(ValType_FileAddr);
				this.filefirst = this.Parent.CreateVal(ValType_FileFirst);
				this.refreshindex = this.Parent.CreateVal(ValType_RefreshIndex);
				this.clearindex = this.Parent.CreateVal(ValType_ClearIndex);
				this.deleteindex = this.Parent.CreateVal(ValType_DeleteIndex);
				this.endindex = this.Parent.CreateVal(ValType_EndIndex);
				// Default addresses: word values take D0 to D3 and bit values take M0 to M8, so a
				// fresh instance has no two values on one address.
				this.motionplot.Text = "D0";
				this.autoswitch.Text = "M0";
				this.nextbit.Text = "M1";
				this.prevbit.Text = "M2";
				this.destaddr.Text = "D1";
				this.savetofile.Text = "M3";
				this.exportfile.Text = "M4";
				this.fileaddr.Text = "D2";
				this.filefirst.Text = "D3";
				this.refreshindex.Text = "M5";
				this.clearindex.Text = "M6";
				this.deleteindex.Text = "M7";
				this.endindex.Text = "M8";
			}
		}

		/// <summary>
		/// These flags report that this extension uses a PLS table, a PLS id and files, but not a
		/// PLS block.
		/// </summary>
		public bool IsPlsTable => true;
		public bool IsPlsBlock => false;
		public bool IsPlsIdUsed => true;
		public bool IsFileUsed => true;
		
		public IPlaneSystem Plane
		{
			get => this.plane;
			set => this._SetPlane(value);
		}
		/// <summary>
		/// Builds a new snapshot list from the project's planes on every access. It gives an empty
		/// array when the app, project or plane collection is null.
		/// </summary>
		public IList<IPlaneSystem> PlaneList => (IList<IPlaneSystem>)App.MC?.Pro?.Planes?.ToList() ?? new IPlaneSystem[0];

		public ILadUnit Parent
		{
			get => this.parent;
			set => this._SetParent(value);
		}
		
		public ILadVal MotionPlot => this.motionplot;
		public ILadVal AutoSwitch => this.autoswitch;
		public ILadVal NextBit => this.nextbit;
		public ILadVal PrevBit => this.prevbit;
		public ILadVal DestAddr => this.destaddr;
		public ILadVal SaveToFile => this.savetofile;
		public ILadVal ExportFile => this.exportfile;
		public ILadVal FileAddr => this.fileaddr;
		public ILadVal FileFirst => this.filefirst;
		public ILadVal RefreshIndex => this.refreshindex;
		public ILadVal ClearIndex => this.clearindex;
		public ILadVal DeleteIndex => this.deleteindex;
		public ILadVal EndIndex => this.endindex;
		
		/// <summary>
		/// Raises PropertyChanged for Parent on every set, even when the value is unchanged.
		/// </summary>
		protected void _SetParent(ILadUnit value)
		{
			this.parent = value;
			this.IvProp(nameof(this.Parent));
		}
		
		/// <summary>
		/// Raises PropertyChanged for Plane on every set, even when the value is unchanged.
		/// </summary>
		protected void _SetPlane(IPlaneSystem value)
		{
			this.plane = value;
			this.IvProp(nameof(this.Plane));
		}

		/// <summary>
		/// Returns the first value error in the fixed order, wrapped as text, or null if none of
		/// the thirteen values reports one; a later error shows only once earlier ones are gone.
		/// </summary>
		public ILadExError GetError()
		{
			if (this.motionplot.Error != null) { return new LadExError(this.motionplot.Error.ToString()); }
			if (this.autoswitch.Error != null) { return new LadExError(this.autoswitch.Error.ToString()); }
			if (this.nextbit.Error != null) { return new LadExError(this.nextbit.Error.ToString()); }
			if (this.prevbit.Error != null) { return new LadExError(this.prevbit.Error.ToString()); }
			if (this.destaddr.Error != null) { return new LadExError(this.destaddr.Error.ToString()); }
			if (this.savetofile.Error != null) { return new LadExError(this.savetofile.Error.ToString()); }
			if (this.exportfile.Error != null) { return new LadExError(this.exportfile.Error.ToString()); }
			if (this.fileaddr.Error != null) { return new LadExError(this.fileaddr.Error.ToString()); }
			if (this.filefirst.Error != null) { return new LadExError(this.filefirst.Error.ToString()); }
			if (this.refreshindex.Error != null) { return new LadExError(this.refreshindex.Error.ToString()); }
			if (this.clearindex.Error != null) { return new LadExError(this.clearindex.Error.ToString()); }
			if (this.deleteindex.Error != null) { return new LadExError(this.deleteindex.Error.ToString()); }
			if (this.endindex.Error != null) { return new LadExError(this.endindex.Error.ToString()); }
			return null;
		}
		
		/// <summary>
		/// The copy gets fresh values from the new parent; Load then copies over only the plane and
		/// each value's Text.
		/// </summary>
		public ILadEx Clone(ILadUnit _parent)
		{
			var ret = new HMIPLINE(_parent);
			ret.Load(this);
			return ret;
		}

		public void Load(ILadEx _that)
		{
			// Any other extension type is ignored silently. The plane is copied into the field
			// directly, so no PropertyChanged is raised.
			if (!(_that is HMIPLINE)) { return; }
			var that = (HMIPLINE)_that;
			this.plane = that.plane;
			this.motionplot.Text = that.motionplot.Text;
			this.autoswitch.Text = that.autoswitch.Text;
			this.nextbit.Text = that.nextbit.Text;
			this.prevbit.Text = that.prevbit.Text;
			this.destaddr.Text = that.destaddr.Text;
			this.savetofile.Text = that.savetofile.Text;
			this.exportfile.Text = that.exportfile.Text;
			this.fileaddr.Text = that.fileaddr.Text;
			this.filefirst.Text = that.filefirst.Text;
			this.refreshindex.Text = that.refreshindex.Text;
			this.clearindex.Text = that.clearindex.Text;
			this.deleteindex.Text = that.deleteindex.Text;
			this.endindex.Text = that.endindex.Text;
		}

		#region Load&Save XElement
		
		public void Save(XElement xe) { }
		public void Load(XElement xe) { }
		
		#endregion

		#region Load&Save BinaryStream

		/// <summary>
		/// Layout: an Int32 plane ID (0 when no plane is set), then thirteen sized strings in the
		/// fixed order. Load(BinaryReader) must read the same sequence.
		/// </summary>
		public void Save(BinaryWriter bw)
		{
			bw.Write(this.plane?.ID ?? 0);
			bw.WriteSizedString(this.motionplot.Text);
			bw.WriteSizedString(this.autoswitch.Text);
			bw.WriteSizedString(this.nextbit.Text);
			bw.WriteSizedString(this.prevbit.Text);
			bw.WriteSizedString(this.destaddr.Text);
			bw.WriteSizedString(this.savetofile.Text);
			bw.WriteSizedString(this.exportfile.Text);
			bw.WriteSizedString(this.fileaddr.Text);
			bw.WriteSizedString(this.filefirst.Text);
			bw.WriteSizedString(this.refreshindex.Text);
			bw.WriteSizedString(this.clearindex.Text);
			bw.WriteSizedString(this.deleteindex.Text);
			bw.WriteSizedString(this.endindex.Text);
		}

		public void Load(BinaryReader br)
		{
			var planeid = br.ReadInt32();
			// Matches by ID with no fallback, so an ID missing from the current list leaves the
			// plane null.
			this.plane = this.PlaneList.FirstOrDefault(_plane => _plane.ID == planeid);
			this.motionplot.Text = br.ReadSizedString();
			this.autoswitch.Text = br.ReadSizedString();
			this.nextbit.Text = br.ReadSizedString();
			this.prevbit.Text = br.ReadSizedString();
			this.destaddr.Text = br.ReadSizedString();
			this.savetofile.Text = br.ReadSizedString();
			this.exportfile.Text = br.ReadSizedString();
			this.fileaddr.Text = br.ReadSizedString();
			this.filefirst.Text = br.ReadSizedString();
			this.refreshindex.Text = br.ReadSizedString();
			this.clearindex.Text = br.ReadSizedString();
			this.deleteindex.Text = br.ReadSizedString();
			this.endindex.Text = br.ReadSizedString();
		}
		
		#endregion

		#region Load&Save FileManager
		
		public int SaveFile()
		{
			// Allocates a new header of the HMIPLINE type and stores the plane ID plus thirteen
			// strings in slots 0 to 12. The slot order matches the sp fields LoadFile reads:
			// motion plot in slot 0, end index in slot 12.
			var header = FileFormat.AllocHeader(FileHeaderTypes.HMIPLINELadderArgumentHeader, -1);
			var hd = (HMIPLINELadderArgumentHeader)header.Header;
			hd.dwPlaneID = this.Plane?.ID ?? 0;
			FileFormat.AllocHeaderString(hd, 0, this.motionplot.Text);
			FileFormat.AllocHeaderString(hd, 1, this.autoswitch.Text);
			FileFormat.AllocHeaderString(hd, 2, this.nextbit.Text);
			FileFormat.AllocHeaderString(hd, 3, this.prevbit.Text);
			FileFormat.AllocHeaderString(hd, 4, this.destaddr.Text);
			FileFormat.AllocHeaderString(hd, 5, this.savetofile.Text);
			FileFormat.AllocHeaderString(hd, 6, this.exportfile.Text);
			FileFormat.AllocHeaderString(hd, 7, this.fileaddr.Text);
			FileFormat.AllocHeaderString(hd, 8, this.filefirst.Text);
			FileFormat.AllocHeaderString(hd, 9, this.refreshindex.Text);
			FileFormat.AllocHeaderString(hd, 10, this.clearindex.Text);
			FileFormat.AllocHeaderString(hd, 11, this.deleteindex.Text);
			FileFormat.AllocHeaderString(hd, 12, this.endindex.Text);
			// This handle is what LoadFile expects to be given back.
			return header.LPHeader;
		}

		public void LoadFile(int lpheader)
		{
			// A handle of zero or less means nothing was saved, so the current settings stay as
			// they are.
			if (lpheader <= 0) { return; }
			var hdThis = (HMIPLINELadderArgumentHeader)FileFormat.GetHeader(lpheader, FileHeaderTypes.HMIPLINELadderArgumentHeader);
			this.plane = this.PlaneList.FirstOrDefault(_plane => _plane.ID == hdThis.dwPlaneID);
			// Unlike the binary load, an unknown plane ID falls back to the first plane; the plane
			// stays null only when no planes exist.
			if (this.plane == null) { this.plane = this.PlaneList.FirstOrDefault(); }
			this.motionplot.Text = FileFormat.GetString(hdThis.spMotionPlot);
			this.autoswitch.Text = FileFormat.GetString(hdThis.spAutoSwitch);
			this.nextbit.Text = FileFormat.GetString(hdThis.spNextBit);
			this.prevbit.Text = FileFormat.GetString(hdThis.spPrevBit);
			this.destaddr.Text = FileFormat.GetString(hdThis.spDestAddr);
			this.savetofile.Text = FileFormat.GetString(hdThis.spSaveToFile);
			this.exportfile.Text = FileFormat.GetString(hdThis.spExportFile);
			this.fileaddr.Text = FileFormat.GetString(hdThis.spFileAddr);
			this.filefirst.Text = FileFormat.GetString(hdThis.spFileFirst);
			this.refreshindex.Text = FileFormat.GetString(hdThis.spRefreshIndex);
			this.clearindex.Text = FileFormat.GetString(hdThis.spClearIndex);
			this.deleteindex.Text = FileFormat.GetString(hdThis.spDeleteIndex);
			this.endindex.Text = FileFormat.GetString(hdThis.spEndIndex);
		}

		#endregion

		#region Load&Save TCPData

		public void Save(ICommProjectData data)
		{
			// Record tag 248, then the parent's PlsId as an int. Load passes the same 248 to
			// LadExHelper.LoadAssertOrThrowException and reads the plane byte right after that
			// call.
			data.WriteUShort(248);
			data.WriteInt(this.parent.PlsId);
			// The plane ID is sent as a single byte, so only IDs 0 to 255 come back unchanged.
			data.WriteByte((byte)this.plane.ID);
			data.WriteValue(this.MotionPlot);	
			data.WriteValue(this.AutoSwitch);
			data.WriteValue(this.NextBit);
			data.WriteValue(this.PrevBit);
			data.WriteValue(this.DestAddr);
			data.WriteValue(this.SaveToFile);
			data.WriteValue(this.ExportFile);
			data.WriteValue(this.FileAddr);
			data.WriteValue(this.FileFirst);
			data.WriteValue(this.RefreshIndex);
			data.WriteValue(this.ClearIndex);
			data.WriteValue(this.DeleteIndex);
			data.WriteValue(this.EndIndex);
			// Twelve zero ints pad the record. Load reads and drops the same twelve, so the
			// padding count must change on both sides together.
			for (int i = 0; i < 12; i++) { data.WriteInt(0); }
		}

		public void Load(ICommProjectData data)
		{
			// From the plane byte on, reads follow the write order of Save(ICommProjectData)
			// exactly, ending with the twelve padding ints.
			LadExHelper.LoadAssertOrThrowException(this, data, 248);
			var planeid = (int)data.ReadByte();
			// Uses the Plane setter, so listeners hear of the change; an unmatched ID sets the
			// plane to null.
			this.Plane = this.PlaneList.FirstOrDefault(_plane => _plane.ID == planeid);
			data.ReadValue(this.MotionPlot);
			data.ReadValue(this.AutoSwitch);
			data.ReadValue(this.NextBit);
			data.ReadValue(this.PrevBit);
			data.ReadValue(this.DestAddr);
			data.ReadValue(this.SaveToFile);
			data.ReadValue(this.ExportFile);
			data.ReadValue(this.FileAddr);
			data.ReadValue(this.FileFirst);
			data.ReadValue(this.RefreshIndex);
			data.ReadValue(this.ClearIndex);
			data.ReadValue(this.DeleteIndex);
			data.ReadValue(this.EndIndex);
			for (int i = 0; i < 12; i++) { data.ReadInt(); }
		}
		
		#endregion

		#region Load&Save CSV
		
		public void Save(CsvWriter cw)
		{
			// The count 15 covers the header line, the plane line and the thirteen value lines
			// that follow. Load counts them down so it can skip any extra lines.
			cw.WriteLine(Draverio.Common.Properties.Resources.LadEx_Csv_TotalLine, (15).ToString());
			cw.WriteLine(Draverio.Common.Properties.Resources.HMIPLINE_Csv_Header);
			cw.WriteLine(Draverio.Common.Properties.Resources.HMIPLINE_PlaneIndex, (this.Plane?.ID ?? 0).ToString());
			// Writes each value's ShowName, while Load(CsvReader) puts the read cell into Text.
			cw.WriteLine(Draverio.Common.Properties.Resources.HMIPLINE_MotionPlot, this.MotionPlot.ShowName);
			cw.WriteLine(Draverio.Common.Properties.Resources.HMIPLINE_AutoSwitch, this.AutoSwitch.ShowName);
			cw.WriteLine(Draverio.Common.Properties.Resources.HMIPLINE_NextBit, this.NextBit.ShowName);
			cw.WriteLine(Draverio.Common.Properties.Resources.HMIPLINE_PrevBit, this.PrevBit.ShowName);
			cw.WriteLine(Draverio.Common.Properties.Resources.HMIPLINE_DestAddr, this.DestAddr.ShowName);
			cw.WriteLine(Draverio.Common.Properties.Resources.HMIPLINE_SaveToFile, this.SaveToFile.ShowName);
			cw.WriteLine(Draverio.Common.Properties.Resources.HMIPLINE_ExportFile, this.ExportFile.ShowName);
			cw.WriteLine(Draverio.Common.Properties.Resources.HMIPLINE_FileAddr, this.FileAddr.ShowName);
			cw.WriteLine(Draverio.Common.Properties.Resources.HMIPLINE_FileFirst, this.FileFirst.ShowName);
			cw.WriteLine(Draverio.Common.Properties.Resources.HMIPLINE_RefreshIndex, this.RefreshIndex.ShowName);
			cw.WriteLine(Draverio.Common.Properties.Resources.HMIPLINE_ClearIndex, this.ClearIndex.ShowName);
			cw.WriteLine(Draverio.Common.Properties.Resources.HMIPLINE_DeleteIndex, this.DeleteIndex.ShowName);
			cw.WriteLine(Draverio.Common.Properties.Resources.HMIPLINE_EndIndex, this.EndIndex.ShowName);
		}

		public void Load(CsvReader cr)
		{
			var values = cr.ReadLine();
			int total = 0;
			var planeid = 0;
			// A missing or non-numeric count stops the load after consuming only the first line.
			if (values.Length < 2) { return; }
			if (!int.TryParse(values[1], out total)) { return; }
			// Each of the next fifteen lines is read and counted down whether or not it has a
			// second cell. A line without one leaves that setting as it was.
			values = cr.ReadLine(); total--; // Header
			// A plane cell that does not parse leaves the plane unchanged; a parsed ID with no
			// match sets it to null.
			values = cr.ReadLine(); if (values.Length >= 2 && int.TryParse(values[1], out planeid)) { this.Plane = this.PlaneList.FirstOrDefault(_plane => _plane.ID == planeid); } total--;
			values = cr.ReadLine(); if (values.Length >= 2) { this.MotionPlot.Text = values[1]; } total--;
			values = cr.ReadLine(); if (values.Length >= 2) { this.AutoSwitch.Text = values[1]; } total--;
			values = cr.ReadLine(); if (values.Length >= 2) { this.NextBit.Text = values[1]; } total--;
			values = cr.ReadLine(); if (values.Length >= 2) { this.PrevBit.Text = values[1]; } total--;
			values = cr.ReadLine(); if (values.Length >= 2) { this.DestAddr.Text = values[1]; } total--;
			values = cr.ReadLine(); if (values.Length >= 2) { this.SaveToFile.Text = values[1]; } total--;
			values = cr.ReadLine(); if (values.Length >= 2) { this.ExportFile.Text = values[1]; } total--;
			values = cr.ReadLine(); if (values.Length >= 2) { this.FileAddr.Text = values[1]; } total--;
			values = cr.ReadLine(); if (values.Length >= 2) { this.FileFirst.Text = values[1]; } total--;
			values = cr.ReadLine(); if (values.Length >= 2) { this.RefreshIndex.Text = values[1]; } total--;
			values = cr.ReadLine(); if (values.Length >= 2) { this.ClearIndex.Text = values[1]; } total--;
			values = cr.ReadLine(); if (values.Length >= 2) { this.DeleteIndex.Text = values[1]; } total--;
			values = cr.ReadLine(); if (values.Length >= 2) { this.EndIndex.Text = values[1]; } total--;
			// With a count of 15, total is 0 after the end index line and nothing more is read.
			// With 17, two extra lines are read and dropped. With a count under 15, all fifteen
			// lines are still read.
			for (; total > 0; total--) { values = cr.ReadLine(); }
		}

		#endregion

		public void Save(ILadUnit unit)
		{
			// Stores the plane as a one-based number in the unit's first value, so plane ID 2
			// becomes "3". With no values or no plane, nothing is written.
			if (unit.Count < 1) { return; }
			if (this.plane == null) { return; }
			unit[0].Text = (this.plane.ID + 1).ToString();
		}

		public void Load(ILadUnit unit)
		{
			if (unit.Count < 1) { return; }
			// Reads the number back as a zero-based index into PlaneList, not as an ID: "3" gives
			// index 2.
			var planeid = unit[0].GetInt() - 1;
			// An out-of-range index falls back to 0, so "0" gives -1 and then 0. The next check
			// returns when the plane list is empty, leaving the plane unchanged.
			if (planeid < 0 || planeid >= this.PlaneList.Count) { planeid = 0; }
			if (planeid < 0 || planeid >= this.PlaneList.Count) { return; }
			this.Plane = this.PlaneList[planeid];
		}
		
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Raised only by the Plane and Parent setters; changes to value text are not reported
		/// here.
		/// </summary>
		protected void IvProp(string name) => this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

		public ILadExView CreateView() => new HMIPLINEView();
		/// <summary>
		/// Only views of type HMIPLINEView can edit this extension.
		/// </summary>
		public bool CanEdit(ILadExView view) => view is HMIPLINEView;
		/// <summary>
		/// Visits the thirteen values in the same fixed order the serializers use; a null action
		/// does nothing.
		/// </summary>
		public void ForEachLadVal(System.Action<ILadVal> action)
		{
			action?.Invoke(this.motionplot);
			action?.Invoke(this.autoswitch);
			action?.Invoke(this.nextbit);
			action?.Invoke(this.prevbit);
			action?.Invoke(this.destaddr);
			action?.Invoke(this.savetofile);
			action?.Invoke(this.exportfile);
			action?.Invoke(this.fileaddr);
			action?.Invoke(this.filefirst);
			action?.Invoke(this.refreshindex);
			action?.Invoke(this.clearindex);
			action?.Invoke(this.deleteindex);
			action?.Invoke(this.endindex);
		}

		public void NoticeDeviceChanged()
		{
		}

		public ILadExTree GetTree()
		{
			// The root carries no data. Each child pairs a lowercase key with its value, and
			// Load(ILadExTree) matches children by those keys. The plane is not part of the tree.
			return new LadExTree("HMIPLINE", null)
			{
				Children =
				{
					new LadExTree("motionplot", this.motionplot),
					new LadExTree("autoswitch", this.autoswitch),
					new LadExTree("nextbit", this.nextbit),
					new LadExTree("prevbit", this.prevbit),
					new LadExTree("destaddr", this.destaddr),
					new LadExTree("savetofile", this.savetofile),
					new LadExTree("exportfile", this.exportfile),
					new LadExTree("fileaddr", this.fileaddr),
					new LadExTree("filefirst", this.filefirst),
					new LadExTree("refreshindex", this.refreshindex),
					new LadExTree("clearindex", this.clearindex),
					new LadExTree("deleteindex", this.deleteindex),
					new LadExTree("endindex", this.endindex),
				}
			};
		}

		public void Load(ILadExTree tree)
		{
			// Children are matched by name, so their order does not matter. Null children and
			// unknown names are skipped, and a value with no matching child keeps its text.
			for (int i = 0; i < tree.Count; i++)
			{
				var treei = tree[i];
				if (treei == null) { continue; }
				switch (treei.Name)
				{
					case "motionplot": this.motionplot.Text = treei.Data.ToString(); break;
					case "autoswitch": this.autoswitch.Text = treei.Data.ToString(); break;
					case "nextbit": this.nextbit.Text = treei.Data.ToString(); break;
					case "prevbit": this.prevbit.Text = treei.Data.ToString(); break;
					case "destaddr": this.destaddr.Text = treei.Data.ToString(); break;
					case "savetofile": this.savetofile.Text = treei.Data.ToString(); break;
					case "exportfile": this.exportfile.Text = treei.Data.ToString(); break;
					case "fileaddr": this.fileaddr.Text = treei.Data.ToString(); break;
					case "filefirst": this.filefirst.Text = treei.Data.ToString(); break;
					case "refreshindex": this.refreshindex.Text = treei.Data.ToString(); break;
					case "clearindex": this.clearindex.Text = treei.Data.ToString(); break;
					case "deleteindex": this.deleteindex.Text = treei.Data.ToString(); break;
					case "endindex": this.endindex.Text = treei.Data.ToString(); break;
				}
			}
		}
	}
}
