/*
 * Holds the settings of a CAM ladder extension (a counter, a number store, a target, a reference
 * mode with its address, and an ordered list of CAMItem entries) and moves them between several
 * formats. The constructor binds the values to a parent ladder unit, using value types kept in
 * shared static fields. The paired Save/Load overloads then carry the same values through binary
 * streams, file headers, communication project data, CSV, the extension tree and the ladder unit's
 * operands. Each Load reads in the order its matching Save writes. Mode changes made through the
 * RefMode property raise PropertyChanged so a bound view can refresh.
 */
using Draverio.Common;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Files;
using Draverio.Common.IO;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Draverio.Core.Programs.Ladders.LadExs.CAMs
{
	public class CAM : ILadEx, INotifyPropertyChanged
	{
		/// <summary>
		/// These are shared by every CAM instance: each field is created once, by the first
		/// constructor call that gets a non-null parent, and later instances reuse it even when
		/// their parent differs.
		/// </summary>
		public static ILadValType ValType_Counter;
		public static ILadValType ValType_NumStore;
		public static ILadValType ValType_Target;
		public static ILadValType ValType_RefAddr;

		ILadUnit parent;
		ObservableCollection<CAMItem> items;
		ILadVal counter;
		ILadVal numstore;
		ILadVal target;
		CAMRefMode refmode;
		ILadVal refaddr;

		/// <summary>
		/// Instance values are created only when a parent is given; with a null parent, counter,
		/// numstore, target and refaddr stay null and the reference mode is left unset.
		/// </summary>
		public CAM(ILadUnit _parent)
		{
			if(_parent != null)
			{
				if(ValType_Counter == null)
				{
					ValType_Counter = _parent?.CreateValType( Enum_IValDataType.DWORD, "CV235" );
				}
				if(ValType_NumStore == null)
				{
					ValType_NumStore = _parent?.CreateValType( Enum_IValDataType.WORD, "D0" );
				}
				if(ValType_Target == null)
				{
					ValType_Target = _parent?.CreateValType( Enum_IValDataType.DWORD, "D0", "K0" );
				}
				if(ValType_RefAddr == null)
				{
					ValType_RefAddr = _parent?.CreateValType( Enum_IValDataType.WORD, "D0" );
				}
			}

			this.items = new ObservableCollection<CAMItem>();
			this.Parent = _parent;
			if ( this.Parent != null )
			{
				counter = this.Parent?.CreateVal( ValType_Counter );
				numstore = this.Parent?.CreateVal( ValType_NumStore );
				target = this.Parent?.CreateVal( ValType_Target );
				// The default mode is the first entry of CAMRefMode.List.
				refmode = RefModeList.FirstOrDefault();
				refaddr = this.Parent?.CreateVal( ValType_RefAddr );

				counter.Text = "CV235";
				numstore.Text = "D0";
				target.Text = "K0";
				refaddr.Text = "D0";
			}
		}

		public bool IsPlsTable
		{
			get
			{
				return true;
			}
		}

		public bool IsPlsBlock
		{
			get
			{
				return false;
			}
		}

		public bool IsPlsIdUsed
		{
			get
			{
				return false;
			}
		}

		public bool IsFileUsed
		{
			get
			{
				return true;
			}
		}

		public ILadUnit Parent
		{
			get
			{
				return this.parent;
			}
			set
			{
				this._SetParent( value );
			}
		}

		public IList<CAMItem> Items
		{
			get
			{
				return this.items;
			}
		}

		public ILadVal Counter
		{
			get
			{
				return counter;
			}
		}
		public ILadVal NumStore
		{
			get
			{
				return numstore;
			}
		}
		public ILadVal Target
		{
			get
			{
				return target;
			}
		}
		public CAMRefMode RefMode
		{
			get
			{
				return refmode;
			}
			set
			{
				this._SetRefMode( value );
			}
		}
		public IList<CAMRefMode> RefModeList
		{
			get
			{
				return CAMRefMode.List;
			}
		}
		public ILadVal RefAddr
		{
			get
			{
				return refaddr;
			}
		}
		public bool IsRefAddrEnable
		{
			get
			{
				return RefMode.E == Enum_CAMRefMode.Only;
			}
		}

		protected void _SetParent( ILadUnit value )
		{
			this.parent = value;
			IvProp( "Parent" );
		}
		protected void _SetRefMode( CAMRefMode value )
		{
			this.refmode = value;
			IvProp( "RefMode" );
			// IsRefAddrEnable is derived from the mode, so it is announced alongside RefMode to
			// keep bindings on it current.
			IvProp( "IsRefAddrEnable" );
		}

		/// <summary>
		/// Returns the first error found, checking the four own values in fixed order and then each
		/// item's Target before its Address; null means no value has an error.
		/// </summary>
		public ILadExError GetError()
		{

			if ( this.counter.Error != null ) return new LadExError( this.counter.Error.ToString() );
			if ( this.numstore.Error != null ) return new LadExError( this.numstore.Error.ToString() );
			if ( this.target.Error != null ) return new LadExError( this.target.Error.ToString() );
			if ( this.refaddr.Error != null ) return new LadExError( this.refaddr.Error.ToString() );
			
			foreach ( var camItem in this.items )
			{
				if ( camItem.Target.Error != null )
				{
					return new LadExError( camItem.Target.Error.ToString() );
				}
				if ( camItem.Address.Error != null )
				{
					return new LadExError( camItem.Address.Error.ToString() );
				}
			}

			return null;
		}

		/// <summary>
		/// The copy is built against the new parent; Load then copies the text of every value and
		/// clones each item with the copy as its owner.
		/// </summary>
		public ILadEx Clone( ILadUnit _parent )
		{
			var cam = new CAM( _parent );
			cam.Load( this );
			return cam;
		}

		public void Load( ILadEx _that )
		{
			// Any ILadEx that is not a CAM is ignored, leaving this instance unchanged.
			if ( !(_that is CAM) ) return;
			var that = (CAM)_that;

			this.counter.Text = that.counter.Text;

			this.numstore.Text = that.numstore.Text;
			this.target.Text = that.target.Text;
			this.refaddr.Text = that.refaddr.Text;

			// Set through the property, not the field, so PropertyChanged fires for RefMode and
			// IsRefAddrEnable.
			this.RefMode = that.RefMode;

			// Cleared first so the copied items replace the current list rather than being added
			// to it.
			this.items.Clear();
			
			foreach ( var item in that.Items )
			{
				this.items.Add( item.Clone( this ) );
			}
		}

		public void Save( XElement xe )
		{


		}

		public void Load( XElement xe )
		{

		}

		/// <summary>
		/// Writes the number store, target and reference address text, then the mode as an int, the
		/// item count and each item; Load(BinaryReader) reads in exactly this order. The counter is
		/// not part of this stream; Save(ILadUnit) puts it in the unit's first operand.
		/// </summary>
		public void Save( BinaryWriter bw )
		{
			bw.WriteSizedString( this.numstore.Text );
			bw.WriteSizedString( this.target.Text );
			bw.WriteSizedString( this.refaddr.Text );
			bw.Write( (int)this.refmode.E );

			bw.Write( this.items.Count() );
			foreach ( var item in this.items )
			{
				item.Save( bw );
			}
		}

		public void Load( BinaryReader br )
		{
			this.numstore.Text = br.ReadSizedString();
			this.target.Text = br.ReadSizedString();
			this.refaddr.Text = br.ReadSizedString();
			var erefmode = (Enum_CAMRefMode)br.ReadInt32();
			// Assigned to the field, so no PropertyChanged is raised; a stored value that matches
			// no list entry leaves the mode null.
			this.refmode = this.RefModeList.FirstOrDefault( _refmode => _refmode.E == erefmode );

			int count = br.ReadInt32();
			while ( count-- > 0 )
			{
				var item = new CAMItem( this );
				item.Load( br );
				this.items.Add( item );
			}
		}

		/// <summary>
		/// Allocates a CAM header, stores the three texts in header string slots 0 to 2, and
		/// returns the header's position for LoadFile.
		/// </summary>
		public int SaveFile()
		{
			var lppage = FileFormat.AllocHeader( FileHeaderTypes.CAM, -1 );
			var page = (CAMHeader)lppage.Header;

			FileFormat.AllocHeaderString( page, 0, this.numstore.Text );
			FileFormat.AllocHeaderString( page, 1, this.target.Text );
			FileFormat.AllocHeaderString( page, 2, this.refaddr.Text );
			// Only the CAMHeader_2_3_19 header form has a field for the reference mode; with
			// another form the mode is not written.
			if(page is CAMHeader_2_3_19)
			{
				((CAMHeader_2_3_19)page).dwRefMode = (int)this.refmode.E;
			}
			// All element headers are allocated before any is filled, and lpItem points at the
			// first. LoadFile walks on from there by adding each element's HeaderSize, so it reads
			// the elements as lying one after another.
			var cammems = this.items.Select( e => FileFormat.AllocHeader( FileHeaderTypes.CAMElement, -1 ) ).ToArray();

			page.dwItemCount = this.items.Count();
			// -1 marks an empty item list.
			page.lpItem = this.items.Count() > 0 ? cammems.First().LPHeader : -1;
			for ( int i = 0; i < this.items.Count(); i++ )
			{
				var mem = (CAMElementHeader)cammems[i].Header;
				this.items[i].Save( mem );
			}

			return lppage.LPHeader;
		}

		public void LoadFile( int lpheader )
		{
			// A position of zero or less means nothing was stored, so the current settings stay.
			if ( lpheader <= 0 ) return;
			var page = (CAMHeader)FileFormat.GetHeader( lpheader, FileHeaderTypes.CAM );

			this.numstore.Text = FileFormat.GetString( page.spNumStore );
			this.target.Text = FileFormat.GetString( page.spMaxTarget );
			this.refaddr.Text = FileFormat.GetString( page.spRefAddr );
			// With another header form the reference mode keeps its current value.
			if ( page is CAMHeader_2_3_19 )
			{
				CAMHeader_2_3_19 hd2319 = (CAMHeader_2_3_19)page;
				this.RefMode = this.RefModeList.FirstOrDefault( _rm => (int)_rm.E == hd2319.dwRefMode );
			}

			this.items.Clear();
			int lpitem = page.lpItem;
			for ( int i = 0; i < page.dwItemCount; i++ )
			{
				var element = (CAMElementHeader)FileFormat.GetHeader( lpitem, FileHeaderTypes.CAMElement );
				var item = new CAMItem( this );
				item.Load( element );
				this.items.Add( item );

				// Steps to the next element: with lpItem at P and a first element of size S, the
				// second is read from P + S.
				lpitem += element.HeaderSize;
			}
		}

		/// <summary>
		/// Write order is: type tag, the parent's PlsId, the store index of the parent's first
		/// operand, the number store's index, target, mode as one byte, reference address, item
		/// count, then the items. Load(ICommProjectData) depends on this order.
		/// </summary>
		public void Save( ICommProjectData data )
		{
			data.WriteUShort( (ushort)Enum_LadExType2.CAM );
			data.WriteInt( this.parent.PlsId );
			data.WriteInt( this.parent[0].Store.Idx );
			data.WriteInt( this.numstore.Store.Idx );
			data.WriteValue( this.target );

			data.WriteByte( (byte)this.refmode.E );
			data.WriteValue( this.refaddr );

			data.WriteInt( this.items.Count() );
			for ( int i = 0; i < this.items.Count(); i++ )
			{
				this.items[i].Save( data );
			}

		}

		public void Load( ICommProjectData data )
		{
			// After this helper's check, the reads below follow the write order of
			// Save(ICommProjectData).
			LadExHelper.LoadAssertOrThrowException( this, data, (int)Enum_LadExType2.CAM );

			// Store indexes come back as text: an index of 5 gives the parent's first operand the
			// text "CV5", and the same value on the next read gives the number store "D5".
			this.parent[0].Text = ("CV" + data.ReadInt());
			this.numstore.Text = ("D" + data.ReadInt());
			data.ReadValue( this.target );

			byte refmodebyte = data.ReadByte();
			// Matched by casting each mode's E to a byte, the same width Save writes.
			this.RefMode = this.RefModeList.FirstOrDefault( _refmode => (byte)_refmode.E == refmodebyte );
			data.ReadValue( this.refaddr );

			int count = data.ReadInt();
			this.items.Clear();
			while ( count-- > 0 )
			{
				var item = new CAMItem( this );
				item.Load( data );
				this.items.Add( item );
			}
		}

		public void Save( CsvWriter cw )
		{
			// The count excludes the total line itself. It is eight fixed lines (header, five
			// settings, item count, column header) plus one per item, so three items give 11.
			cw.WriteLine( Resources.LadEx_Csv_TotalLine, (8 + this.items.Count()).ToString() );
			cw.WriteLine( Resources.CAM_Csv_Header );
			cw.WriteLine( Resources.CAM_Csv_Counter, this.Counter.ShowName );
			cw.WriteLine( Resources.CAM_Csv_Maxinum, this.Target.ShowName );
			cw.WriteLine( Resources.CAM_Csv_NumStore, this.NumStore.ShowName );
			cw.WriteLine( Resources.CAM_Csv_ReflictMode, this.RefMode.ToString() );
			cw.WriteLine( Resources.CAM_Csv_ReflictAddress, this.RefAddr.ShowName );
			cw.WriteLine( Resources.CAM_Csv_ItemsCount, this.items.Count() );
			cw.WriteLine( Resources.CAM_Csv_TargetValue, Resources.CAM_Csv_OperatedAddress, Resources.CAM_Csv_Operation );
			foreach(var item in this.items )
			{
				cw.WriteLine( item.Target.ShowName, item.Address.ShowName, item.Mode.ToString() );
			}
		}

		/// <summary>
		/// Reads the block Save(CsvWriter) writes, in the same line order, decrementing total for
		/// every line after the total line; a setting line with fewer than two columns leaves that
		/// value as it was.
		/// </summary>
		public void Load( CsvReader cr )
		{
			var line = cr.ReadLine();
			int total = 0;
			int count = 0;
			// A short or non-numeric total line ends the read after consuming only that line.
			if ( line.Length < 2 ) return;
			if ( !int.TryParse( line[1], out total ) ) return;

			line = cr.ReadLine();
			total--;

			line = cr.ReadLine();
			if ( line.Length >= 2 ) this.Counter.Text = line[1];
			total--;

			line = cr.ReadLine();
			if ( line.Length >= 2 ) this.Target.Text = line[1];
			total--;

			line = cr.ReadLine();
			if ( line.Length >= 2 ) this.NumStore.Text = line[1];
			total--;

			line = cr.ReadLine();
			// Matched by the mode's ToString text; no match leaves RefMode null.
			if ( line.Length >= 2 ) this.RefMode = this.RefModeList.FirstOrDefault( _refmode => _refmode.ToString().Equals( line[1] ) );
			total--;

			line = cr.ReadLine();
			if ( line.Length >= 2 ) this.RefAddr.Text = line[1];
			total--;

			line = cr.ReadLine();
			// The item count comes from this line, not from total; an unparsable count reads no
			// items.
			if ( line.Length >= 2 ) int.TryParse( line[1], out count );
			total--;

			line = cr.ReadLine();
			total--;

			this.Items.Clear();
			for ( int i = 0; i < count; i++ )
			{
				var item = new CAMItem( this );

				line = cr.ReadLine();
				total--;
				// Missing columns leave the item's default Target, Address or Mode.
				if ( line.Length != 0 ) item.Target.Text = line[0];
				if ( line.Length > 1 ) item.Address.Text = line[1];
				if ( line.Length > 2 ) item.Mode = item.ModeList.FirstOrDefault( _mode => _mode.ToString().Equals( line[2] ) );

				this.Items.Add( item );
			}

			// Lines counted by total but not consumed above are read and dropped, so the reader
			// ends just after this block. With total 11 and 3 item lines read, nothing is left to
			// skip.
			for ( ; total > 0; total-- )
			{
				line = cr.ReadLine();
			}
		}

		public void Save( ILadUnit unit )
		{
			// Needs at least two operands: the first gets the counter text and the second the item
			// count as text, for example "4" for four items.
			if ( unit.Count < 2 )
			{
				return;
			}

			unit[0].Text = this.counter.Text;
			unit[1].Text = this.items.Count().ToString();
		}

		public void Load( ILadUnit unit )
		{
			if ( unit.Count < 2 )
			{
				return;
			}
			// Only the counter is read back; the second operand is derived from the item list and
			// is not loaded.
			this.counter.Text = unit[0].Text;
		}

		/// <summary>
		/// Node names here must match the cases in Load(ILadExTree); the counter is not included in
		/// the tree.
		/// </summary>
		public ILadExTree GetTree()
		{
			var tree = new LadExTree( "CAM" );
			var items = new LadExTree( "Items" );

			tree.Children.Add( new LadExTree( "NumberStore", this.numstore ) );
			tree.Children.Add( new LadExTree( "Target", this.target ) );
			tree.Children.Add( new LadExTree( "ReflictAddress", this.refaddr ) );
			tree.Children.Add( new LadExTree( "ReflictMode", this.refmode.ToString() ) );

			// Marks the item list as variable in length.
			items.IsConstLength = false;
			tree.Children.Add( items );

			foreach ( var item in this.items )
			{
				var itemTree = item.GetTree();
				items.Children.Add( itemTree );
			}

			return tree;
		}

		public void Load( ILadExTree tree )
		{
			for ( int i = 0; i < tree.Count; i++ )
			{
				var child = tree[i];
				if ( child == null ) continue;
				// Unknown names are skipped, and nodes may arrive in any order.
				switch ( child.Name )
				{
				case "NumberStore":
					this.numstore.Text = child.Data.ToString();
					break;
				case "Target":
					this.target.Text = child.Data.ToString();
					break;
				case "ReflictAddress":
					this.refaddr.Text = child.Data.ToString();
					break;
				case "ReflictMode":
					// Written to the field, so no PropertyChanged fires; the mode is matched by
					// its ToString text and becomes null when none matches.
					this.refmode = this.RefModeList.FirstOrDefault( _refmode => _refmode.ToString().Equals( child.Data.ToString() ) );
					break;
				case "Items":
					this.items.Clear();
					for ( int j = 0; j < child.Count; j++ )
					{
						var itemTree = child[j];
						var item = new CAMItem( this );
						item.Load( itemTree );
						this.items.Add( item );
					}
					break;
				default:
					break;
				}
			}
		}

		public ILadExView CreateView()
		{
			return new CAMView();
		}

		public bool CanEdit( ILadExView view )
		{
			return true;
		}

		/// <summary>
		/// Visits the four own values, then each item's Address before its Target; a null action
		/// does nothing.
		/// </summary>
		public void ForEachLadVal( Action<ILadVal> action )
		{
			action?.Invoke( this.counter );
			action?.Invoke( this.numstore );
			action?.Invoke( this.target );
			action?.Invoke( this.refaddr );
			foreach ( var item in this.items )
			{
				action?.Invoke( item.Address );
				action?.Invoke( item.Target );
			}
		}

		public void NoticeDeviceChanged()
		{
			//Nothing to do
		}

		#region notifychanged
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Raises PropertyChanged for the given property name, with this instance as sender.
		/// </summary>
		protected void IvProp( string name )
		{
			this.PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( name ) );
		}
		#endregion
	}
	
}
