/*
 * Holds one row of an element table, which is either bound to an IValInfo or, while unbound, keeps
 * its own address, label, comment and user data type in local fields. Once bound, the getters read
 * from the info and the setters write to it. Assigning Address strips a trailing ".X" hex digit
 * into the word-bit index and analyzes the register. For an existing row with a valid address it
 * then binds the matching info from ValSys and carries the locally held text into it. Each change
 * raises PropertyChanged, the info's own Label, Comment and DataTypeFromUser changes are
 * forwarded, and user edits call NoticeModify on the current project.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Windows.Media;
using Draverio.Common;
using Draverio.Common.Files;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Values;
using Draverio.Common.UI.Colors;
using Draverio.Common.Mains;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Properties;

namespace Draverio.Core.Programs.Values
{
	public class ValElemItem: IValElemItem, IDisposable, INotifyPropertyChanged, IMonitorViewportElement
	{
		/// <summary>
		/// The owning list; rows created by the list indexers get that list as parent, and this is
		/// what ValSys is read through.
		/// </summary>
		private IValElemList parent;
		private IValInfo info;
		private bool iswordbit;
		private int wbindex;
		private bool isnew;
		/// <summary>
		/// Register part of the address only, without any ".X" word-bit suffix; the suffix is kept
		/// as iswordbit and wbindex.
		/// </summary>
		private string address;
		/// <summary>
		/// label, comment and datatypefromuser hold values only while no info is bound; the setters
		/// clear them when they write through to an info.
		/// </summary>
		private string label;
		private string comment;
		private IValError addresserror;
		private IValError labelerror;
		private IValDataType datatypefromuser;
		/// <summary>
		/// Last text given to SetValue, kept even when nothing is written to the device.
		/// </summary>
		private string setvalue;
		private int tick;
		private bool isreadonly;
		/// <summary>
		/// Binds the info through the Info setter, so the row subscribes to the info's events from
		/// the start.
		/// </summary>
		public ValElemItem(IValElemList _parent, IValInfo _info)
		{
			this.Parent = _parent;
			this.Info = _info;
			this.isnew = false;
			this.label = string.Empty;
			this.address = string.Empty;
			this.comment = string.Empty;
			this.iswordbit = false;
			this.wbindex = 0;
		}
		/// <summary>
		/// A new row with no info; it keeps IsNew true, so _SetAddress never binds it, and
		/// ValElemList_All.ApplyBack is what later binds it.
		/// </summary>
		public ValElemItem(IValElemList _parent)
		{
			this.Parent = _parent;
			this.isnew = true;
			this.label = string.Empty;
			this.address = string.Empty;
			this.comment = string.Empty;
			this.iswordbit = false;
			this.wbindex = 0;
		}
		/// <summary>
		/// Clearing Info goes through _SetInfo, which unsubscribes from the old info's events, so
		/// the info no longer calls back into this row.
		/// </summary>
		public void Dispose()
		{
			this.AddressError = null;
			this.LabelError = null;
			this.Info = null;
			this.Parent = null;
		}
		public IValElemList Parent
		{
			get
			{
				return this.parent;
			}
			set
			{
				this._SetParent(value);
			}
		}
		public virtual IValSystem ValSys
		{
			get
			{
				return this.parent?.ValSys;
			}
		}
		public IValInfo Info
		{
			get
			{
				return this.info;
			}
			set
			{
				this._SetInfo(value);
			}
		}
		public bool IsWordBit
		{
			get
			{
				return this.iswordbit;
			}
			set
			{
				this._SetIsWordBit(value);
			}
		}
		public int WBIndex
		{
			get
			{
				return this.wbindex;
			}
			set
			{
				this._SetWBIndex(value);
			}
		}
		public bool IsNew
		{
			get
			{
				return this.isnew;
			}
			set
			{
				this._SetIsNew(value);
			}
		}
		public string Address
		{
			get
			{
				return this._GetAddress();
			}
			set
			{
				this._SetAddress(value);
			}
		}
		public string Label
		{
			get
			{
				return this.info?.Label
						?? this.label;
			}
			set
			{
				this._SetLabel(value);
			}
		}
		public string Comment
		{
			get
			{
				return this._GetComment();
			}
			set
			{
				this._SetComment(value);
			}
		}
		public IValError AddressError
		{
			get
			{
				return this.addresserror;
			}
			set
			{
				this._SetAddressError(value);
			}
		}
		public IValError LabelError
		{
			get
			{
				return this.labelerror;
			}
			set
			{
				this._SetLabelError(value);
			}
		}
		public IValDataType DataTypeFromUser
		{
			get
			{
				return this.info?.DataTypeFromUser
						?? this.datatypefromuser;
			}
			set
			{
				this._SetDataTypeFromUser(value);
			}
		}
		public IList<IValDataType> DataTypeListFromUser
		{
			get
			{
				if (this.info != null)
				{
					return this.info.DataTypeListFromUser;
				}
				return ValDataType.ListForUser_All
								  .Cast<IValDataType>()
								  .ToList();
			}
		}
		/// <summary>
		/// Example: Address "" gives false, and "D100" with an analysis error also gives false;
		/// both must hold for true.
		/// </summary>
		public bool IsRealized
		{
			get
			{
				if (string.IsNullOrEmpty(this.Address))
				{
					return false;
				}
				if (this.addresserror != null)
				{
					return false;
				}
				return true;
			}
		}
		/// <summary>
		/// A bound row whose info has any ladder values uses the Used colour; unbound rows and rows
		/// without values use Normal, and a missing colour unit yields null.
		/// </summary>
		public Brush Background
		{
			get
			{
				ColorUnit cu0 = App.RS[Enum_ColorUsage.ElementTable, Enum_ColorStatus.Normal];
				ColorUnit cu1 = App.RS[Enum_ColorUsage.ElementTable, Enum_ColorStatus.Used];
				if (this.info == null)
				{
					return cu0?.Brush;
				}
				// Rows whose info has ladder values get the Used colour.
				if (this.info.LadVals.Count() == 0)
				{
					return cu0?.Brush;
				}
				return cu1?.Brush;
			}
		}
		/// <summary>
		/// Asks the bound info for a store in the data type it has in the program; an unbound row
		/// has no store, so ShowValue is empty and SetValue writes nothing.
		/// </summary>
		public IValStore Store
		{
			get
			{
				if (this.info == null)
				{
					return null;
				}
				return this.info.GetStore
								(ValBaseType.NULL,
								 0,
								 this.info.DataTypeInProgram,
								 ValAccessType.Normal,
								 0,
								 false);
			}
		}
		public string ShowValue
		{
			get
			{
				return this.Store?.ShowValue
						?? string.Empty;
			}
		}
		public string SetValue
		{
			get
			{
				return this.setvalue;
			}
			set
			{
				this._SetSetValue(value);
			}
		}
		public int Tick
		{
			get
			{
				return this.tick;
			}
			set
			{
				this.tick = value;
			}
		}
		public bool IsReadOnly
		{
			get
			{
				return this.isreadonly;
			}
			set
			{
				this._SetIsReadOnly(value);
			}
		}

		protected void _SetParent(IValElemList value)
		{
			this.parent = value;
			this.IvProp("Parent");
		}
		/// <summary>
		/// The old info is unsubscribed before it is replaced, otherwise it would keep raising
		/// events into this row. The four names raised after it are included because their getters
		/// read from the info.
		/// </summary>
		protected void _SetInfo(IValInfo value)
		{
			if (this.info != null)
			{
				this.info.PropertyChanged -= this.OnInfoPropertyChanged;
				this.info.LadValsChanged -= this.OnInfoLadValsChanged;
			}
			this.info = value;
			if (this.info != null)
			{
				this.info.PropertyChanged += this.OnInfoPropertyChanged;
				this.info.LadValsChanged += this.OnInfoLadValsChanged;
			}
			this.IvProp("Info");
			this.IvProp("Address");
			this.IvProp("Label");
			this.IvProp("Comment");
			this.IvProp("DataTypeFromUser");
		}
		/// <summary>
		/// Comment is raised too because _GetComment picks a per-bit comment by iswordbit and
		/// wbindex.
		/// </summary>
		protected void _SetIsWordBit(bool value)
		{
			this.iswordbit = value;
			this.IvProp("IsWordBit");
			this.IvProp("Comment");
		}
		protected void _SetWBIndex(int value)
		{
			this.wbindex = value;
			this.IvProp("WBIndex");
			this.IvProp("Comment");
		}
		protected void _SetIsNew(bool value)
		{
			if (this.isnew == value)
			{
				return;
			}
			this.isnew = value;
			this.IvProp("IsNew");
		}

		/// <summary>
		/// Example: register "D100" with IsWordBit and WBIndex 10 gives "D100.A", because the index
		/// is formatted as hex.
		/// </summary>
		protected string _GetAddress()
		{
			if (this.info == null)
			{
				if (this.IsWordBit)
				{
					return string.Format("{0}.{1:X1}", this.address, this.WBIndex);
				}
				return this.address;
			}
			if (this.IsWordBit)
			{
				return string.Format("{0}.{1:X1}", this.info.Address, this.WBIndex);
			}
			return this.info.Address;
		}
		/// <summary>
		/// Returns at once when this row is the one registered on its info, so rows cached by the
		/// list indexers keep their address.
		/// </summary>
		protected void _SetAddress(string value)
		{
			if (this.info?.ElemItem == this)
			{
				return;
			}
			bool iswordbit = false;
			int wbindex = 0;
			// Example: "D100.A" sets iswordbit with index 10 and leaves "D100"; "D100.3" gives
			// index 3. A letter outside A-F still marks a word bit but leaves the index 0.
			if (!string.IsNullOrEmpty(value) &&
				value.Length > 2 &&
				value[value.Length - 2] == '.' &&
				char.IsLetterOrDigit(value[value.Length - 1]))
			{
				iswordbit = true;
				if (value[value.Length - 1] >= '0' &&
					value[value.Length - 1] <= '9')
				{
					wbindex = value[value.Length - 1] - '0';
				}
				else if (value[value.Length - 1] >= 'A' &&
						 value[value.Length - 1] <= 'F')
				{
					wbindex = value[value.Length - 1] - 'A' + 10;
				}
				else if (value[value.Length - 1] >= 'a' &&
						 value[value.Length - 1] <= 'f')
				{
					wbindex = value[value.Length - 1] - 'a' + 10;
				}
				value = value.Substring(0, value.Length - 2);
			}
			this.address = value;
			this.IvProp("Address");
			// IvUnrealizedLabel0 is called before the change and IvUnrealizedLabel1 after it, each
			// only while the row is not realized at that moment.
			if (!this.IsRealized)
			{
				((ValSystem)this.ValSys).IvUnrealizedLabel0(this);
			}
			// Only the register part, without the suffix, is analyzed, and its error becomes
			// AddressError.
			IValAna ana
				  = this.ValSys?.GetAna(this.address);
			ana.AnalyzeRegisterOnly();
			this.AddressError
					= ana?.Error;
			// Only existing rows with a valid address are bound; new rows keep their data locally
			// until ApplyBack.
			if (this.AddressError == null &&
				this.ValSys != null &&
				this.IsNew == false)
			{
				IValInfo info
					   = this.ValSys[value];
				this.Info = info;
				// The word-bit state is set before the text below is copied, so a saved comment
				// goes into the per-bit slot of the new info.
				this.IsWordBit = iswordbit;
				this.WBIndex = wbindex;
				if (this.Info != null)
				{
					// With Info now set, these setters write the locally held values into the info
					// and clear the local fields.
					if (!string.IsNullOrEmpty(this.label))
					{
						this.Label = this.label;
					}
					if (!string.IsNullOrEmpty(this.comment))
					{
						this.Comment = this.comment;
					}
					if (this.datatypefromuser != null)
					{
						this.DataTypeFromUser = this.datatypefromuser;
					}
				}
			}
			else
			{
				// Unbinding: the word-bit state is still kept, and Address then falls back to the
				// local register text.
				this.IsWordBit = iswordbit;
				this.WBIndex = wbindex;
				this.Info = null;
			}
			if (!this.IsRealized)
			{
				((ValSystem)this.ValSys).IvUnrealizedLabel1(this);
			}
			App.MC.Pro?.NoticeModify();
		}
		/// <summary>
		/// Text that analyzes as a valid address is refused with a message. Otherwise a "_n" suffix
		/// is added until no other unrealized row owns the name and it is not a label already in
		/// use, unless it is this info's own label. Example: "Start" taken gives "Start_1", then
		/// "Start_2"; suffixes do not stack because each try starts from valueorg.
		/// </summary>
		protected void _SetLabel(string value)
		{
			IValElemItem ei
					   = this.ValSys.GetUnrealizedLabel(value);
			IValAna an
				  = this.ValSys.GetAna(value);
			string valueorg = value;
			int lndex = 0;
			bool ifnext = false;

			if (an.E == Enum_IValAna.Address &&
				an.Error == null)
			{
				App.MW.ShowUnder(string.Format(Draverio.Common.Properties.Resources.Format_CannotBeLabel_0Label, value));
				return;
			}
			while (ifnext == false)
			{
				ifnext = true;
				if (ei != null &&
					ei != this)
				{
					ifnext = false;
				}
				if (an.E == Enum_IValAna.Label &&
					this.info?.Label?.Equals(value) != true)
				{
					ifnext = false;
				}
				if (ifnext == false)
				{
					lndex++;
					value = string.Format
									("{0}_{1}",
									 valueorg,
									 lndex);
					ei = this.ValSys.GetUnrealizedLabel(value);
					an = this.ValSys.GetAna(value);
				}
			}
			if (!this.IsRealized)
			{
				((ValSystem)this.ValSys).IvUnrealizedLabel0(this);
			}
			// A bound row writes to the info and raises no Label event itself;
			// OnInfoPropertyChanged forwards one if the info reports the change.
			this.label = string.Empty;
			if (this.info != null)
			{
				this.info.Label = value;
				if (!this.IsRealized)
				{
					((ValSystem)this.ValSys).IvUnrealizedLabel1(this);
				}
				App.MC.Pro?.NoticeModify();
				return;
			}
			this.label = value;
			this.IvProp("Label");
			if (!this.IsRealized)
			{
				((ValSystem)this.ValSys).IvUnrealizedLabel1(this);
			}
			App.MC.Pro?.NoticeModify();
		}
		/// <summary>
		/// Example: wbindex 3 with only 2 entries in CommentWBs, or an empty entry 3, falls back to
		/// the info's whole-element comment.
		/// </summary>
		protected string _GetComment()
		{
			if (this.info == null)
			{
				return this.comment;
			}
			if (this.iswordbit &&
				this.wbindex >= 0 &&
				this.wbindex < this.info.CommentWBs.Count &&
				string.IsNullOrEmpty(this.info.CommentWBs[this.wbindex]) == false)
			{
				return this.info.CommentWBs[this.wbindex];
			}
			return this.info.Comment;
		}
		/// <summary>
		/// For a word bit with index 0 to 31, CommentWBs is padded with nulls up to the index.
		/// Example: Count 2 and index 5 adds four nulls, then sets entry 5. Any other case writes
		/// the whole-element comment.
		/// </summary>
		protected void _SetComment(string value)
		{
			this.comment = string.Empty;
			if (this.info != null)
			{
				if (this.iswordbit &&
					this.wbindex >= 0 &&
					this.wbindex < 32)
				{
					while (this.info.CommentWBs.Count <= this.wbindex)
					{
						this.info.CommentWBs.Add(null);
					}
					this.info.CommentWBs[this.wbindex] = value;
					this.IvProp("Comment");
				}
				else
				{
					this.info.Comment = value;
				}
				App.MC.Pro?.NoticeModify();
				return;
			}
			this.comment = value;
			this.IvProp("Comment");
			App.MC.Pro?.NoticeModify();
		}
		protected void _SetAddressError(IValError value)
		{
			this.addresserror = value;
			this.IvProp("AddressError");
		}
		protected void _SetLabelError(IValError value)
		{
			this.labelerror = value;
			this.IvProp("LabelError");
		}
		protected void _SetDataTypeFromUser(IValDataType value)
		{
			this.datatypefromuser = null;
			if (this.info != null)
			{
				this.info.DataTypeFromUser = value;
				App.MC.Pro?.NoticeModify();
				return;
			}
			this.datatypefromuser = value;
			this.IvProp("DataTypeFromUser");
			App.MC.Pro?.NoticeModify();
		}
		/// <summary>
		/// The text is always stored and announced, but it is sent to ComRunner only when a store
		/// exists and the row is not read-only.
		/// </summary>
		protected void _SetSetValue(string value)
		{
			this.setvalue = value;
			this.IvProp("SetValue");
			IValStore store
					= this.Store;
			if (store == null)
			{
				return;
			}
			if (this.IsReadOnly)
			{
				return;
			}
			App.MC.ComRunner.Write(store, value);
		}
		protected void _SetIsReadOnly(bool value)
		{
			this.isreadonly = value;
			this.IvProp("IsReadOnly");
		}

		/// <summary>
		/// Header slots 0, 1 and 2 get the shown Address, with any ".X" suffix, then Label and
		/// Comment.
		/// </summary>
		public void Save(ValElemItemHeader header)
		{
			FileFormat.AllocHeaderString(header, 0, this.Address);
			FileFormat.AllocHeaderString(header, 1, this.Label);
			FileFormat.AllocHeaderString(header, 2, this.Comment);
		}
		public void Load(ValElemItemHeader header)
		{
			// Address is set first so that any binding to an info happens before Label and
			// Comment, which then go to that info.
			this.Address = FileFormat.GetString(header.spAddress);
			this.Label = FileFormat.GetString(header.spLabel);
			this.Comment = FileFormat.GetString(header.spComment);
		}

		public event PropertyChangedEventHandler PropertyChanged;
		protected void IvProp(string name)
		{
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}

		/// <summary>
		/// Called from outside when the store's value changes, because ShowValue is computed on
		/// read and raises nothing by itself.
		/// </summary>
		public void IvValueChanged()
		{
			this.IvProp("ShowValue");
		}
		private void OnInfoPropertyChanged(Object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
			case "Label":
			{
				this.IvProp("Label");
				return;
			}
			case "Comment":
			{
				this.IvProp("Comment");
				return;
			}
			case "DataTypeFromUser":
			{
				this.IvProp("DataTypeFromUser");
				return;
			}
			}
			return;
		}
		/// <summary>
		/// The Background notice is sent through the main window's dispatcher.
		/// </summary>
		private void OnInfoLadValsChanged(Object sender, EventArgs e)
		{
			App.MW.DispatcherInvoke
					(new Action
							(() =>
							{
								this.IvProp("Background");
							}));
		}
	}
}
