/*
 * Holds one table instruction for a ladder unit: a mode, three operand values (address, pulse and
 * direction) and an ordered, observable list of TBLItem rows. The constructor fills the shared
 * static value types from the first non-null parent it sees and then creates the three operands
 * with default text. Several Save/Load overload pairs (binary stream, located file headers,
 * communication data, CSV, ladder unit operands and a named tree) move this state in and out, and
 * most of them write the mode, then the row count, then each row through TBLItem's matching
 * overload. GetError and ForEachLadVal visit the three operands first and then each row's values
 * in list order.
 */
namespace Draverio.Core.Programs.Ladders.LadExs.TBLs
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.ComponentModel;
	using System.Collections.ObjectModel;
	using System.IO;
	using System.Xml.Linq;

	using Draverio.Common;
	using Draverio.Common.Programs.Values;
	using Draverio.Common.Programs.Ladders;
	using Draverio.Common.Files;
	using Draverio.Common.IO;
	using Draverio.Common.Comm.Datas;





	/// <summary>
	/// PLS可変出力のための命令・TBL命令クラス
	/// </summary>
	public class TBL : ILadEx, INotifyPropertyChanged
	{
		/// <summary>
		/// One entry per value Enum.GetValues returns for Enum_TBLMode, in that order; the
		/// constructor takes the first entry as the default mode, and ModeList hands out this same
		/// shared list.
		/// </summary>
		public static readonly List<TBLMode> Modes
			= Enum.GetValues( typeof( Enum_TBLMode ) )
				  .Cast< Enum_TBLMode >()
				  .Select( delegate ( Enum_TBLMode e ) { return new TBLMode( e ); } )
				  .ToList();

		/// <summary>
		/// These value types are static, so every TBL shares them; they are created once by the
		/// first constructor call that has a non-null parent, and later parents never replace them.
		/// </summary>
		public static ILadValType ValType_Address;
		public static ILadValType ValType_Pulse;
		public static ILadValType ValType_Frequency;
		public static ILadValType ValType_Number;
		public static ILadValType ValType_Condition_WaitSignal;
		public static ILadValType ValType_Condition_ATCTime;
		public static ILadValType ValType_Condition_PulseFinish;
		public static ILadValType ValType_Jump;
		public static ILadValType ValType_End;
		ILadUnit parent;
		TBLMode mode;
		ObservableCollection< TBLItem > items;
		/// <summary>
		/// The three operands stay null when the object is built with a null parent.
		/// </summary>
		ILadVal address;
		ILadVal pulse;
		ILadVal direction;

		public
		TBL( ILadUnit _parent )
		{
			// Each type is created only while still null, so the parent passed first decides all
			// nine for the life of the process.
			if( _parent != null )
			{
				if( ValType_Address                    == null ) ValType_Address                    = _parent.CreateValType( Enum_IValDataType.WORD, "D0" );
				if( ValType_Pulse                      == null ) ValType_Pulse                      = _parent.CreateValType( Enum_IValDataType.BOOL, "Y0" );
				if( ValType_Frequency                  == null ) ValType_Frequency                  = _parent.CreateValType( Enum_IValDataType.WORD, "K0" );
				if( ValType_Number                     == null ) ValType_Number                     = _parent.CreateValType( Enum_IValDataType.WORD, "K0" );
				if( ValType_Jump                       == null ) ValType_Jump                       = _parent.CreateValType( Enum_IValDataType.WORD, "K0" );
				if( ValType_End                        == null ) ValType_End                        = _parent.CreateValType( Enum_IValDataType.BOOL, "M0" );
				if( ValType_Condition_WaitSignal       == null ) ValType_Condition_WaitSignal       = _parent.CreateValType( Enum_IValDataType.BOOL, "M0" );
				if( ValType_Condition_ATCTime          == null ) ValType_Condition_ATCTime          = _parent.CreateValType( Enum_IValDataType.WORD, "D0", "K0" );
				if( ValType_Condition_PulseFinish      == null ) ValType_Condition_PulseFinish      = _parent.CreateValType( Enum_IValDataType.DWORD, "K0" );
			}

			items = new ObservableCollection<TBLItem>();

			Parent = _parent;
			// Going through the Mode property raises PropertyChanged; the result is null if the
			// enum has no values.
			Mode = Modes.FirstOrDefault();
			if( Parent != null )
			{
				address = Parent.CreateVal( ValType_Address );
				pulse = Parent.CreateVal( ValType_Pulse );
				// Direction is created from the pulse value type, so it gets the same BOOL type as
				// pulse.
				direction = Parent.CreateVal( ValType_Pulse );

				address.Text = "D0";
				pulse.Text = "Y000";
				direction.Text = "Y003";
			}
		}

		#region ILadEx 実装
		public bool IsPlsTable { get { return true; } }
		public bool IsPlsBlock { get { return false; } }
		public bool IsPlsIdUsed { get { return true; } }
		public bool IsFileUsed { get { return true; } }

		/// <summary>
		/// Both setters go through the protected helpers below, which store the value and then
		/// raise PropertyChanged with the property's name.
		/// </summary>
		public ILadUnit Parent { get { return parent; } set { this._SetParent( value ); } }
		public TBLMode Mode { get { return mode; } set { _SetMode( value ); } }
		public IList<TBLMode> ModeList { get { return Modes; } }

		public IList<TBLItem> Items { get { return items; } }
		public ILadVal Address { get { return address; } }
		public ILadVal Pulse { get { return pulse; } }
		public ILadVal Direction { get { return direction; } }
		#endregion

		#region プロパティ
		protected void _SetParent( ILadUnit value ) { parent = value; this.IvProp( "Parent" ); }
		protected void _SetMode( TBLMode value ) { mode = value; this.IvProp( "Mode" ); }
		#endregion


		#region ILadEx メソッド
		/// <summary>
		/// Returns only the first error found, checking address, pulse and direction, then each
		/// row's Freq, Number, Jump, Condition and End; null means none. Example: if row 1's End
		/// and row 2's Jump both hold errors, row 1's End is reported because row 1 is finished
		/// first.
		/// </summary>
		public ILadExError GetError()
		{
			if( address.Error   != null ) return new LadExError( address.Error.ToString() );
			if( pulse.Error     != null ) return new LadExError( pulse.Error.ToString() );
			if( direction.Error != null ) return new LadExError( direction.Error.ToString() );
			foreach( var item in items )
			{
				if( item.Freq.Error      != null ) return new LadExError( item.Freq.Error.ToString() );
				if( item.Number.Error    != null ) return new LadExError( item.Number.Error.ToString() );
				if( item.Jump.Error      != null ) return new LadExError( item.Jump.Error.ToString() );
				if( item.Condition.Error != null ) return new LadExError( item.Condition.Error.ToString() );
				if( item.End.Error       != null ) return new LadExError( item.End.Error.ToString() );
			}

			return null;
		}
		/// <summary>
		/// Visits values in the same order as GetError; a null action is skipped. A row's WaitEvent
		/// is not visited because it is not a ladder value.
		/// </summary>
		public void ForEachLadVal( Action< ILadVal > action )
		{
			if( action != null ) action( address );
			if( action != null ) action( pulse );
			if( action != null ) action( direction );

			foreach( var item in items )
			{
				if( action != null ) action( item.Freq );
				if( action != null ) action( item.Number );
				if( action != null ) action( item.Jump );
				if( action != null ) action( item.Condition );
				if( action != null ) action( item.End );
			}
		}

		/// <summary>
		/// The copy gets fresh operand objects from the new parent and then takes over this table's
		/// texts, mode and rows through Load(ILadEx).
		/// </summary>
		public ILadEx Clone( ILadUnit _parent )
		{
			TBL result = new TBL( _parent );
			result.Load( this );
			return result;
		}

		/// <summary>
		/// Anything that is not a TBL is ignored. Operand texts are copied rather than the value
		/// objects, so the copy keeps its own ILadVal instances.
		/// </summary>
		public void Load( ILadEx _that )
		{
			if( !( _that is TBL ) ) return;
			TBL that = (TBL)_that;

			address.Text = that.Address.Text;
			pulse.Text = that.Pulse.Text;
			direction.Text = that.Direction.Text;
			Mode = that.Mode;

			// Existing rows are cleared first so the source rows replace them, and each row is
			// cloned with this table as its owner.
			items.Clear();
			foreach( var item in that.Items.Select( delegate ( TBLItem i ) { return i.Clone( this ); } ) )
				items.Add( item );
		}

		public void Save( XElement xe ) { }
		public void Load( XElement xe ) { }

		/// <summary>
		/// Binary layout: the mode as Int32, the row count as Int32, then each row in list order;
		/// the operand texts are not part of this stream.
		/// </summary>
		public void Save( BinaryWriter bw )
		{
			bw.Write( (int)mode.E );

			bw.Write( items.Count() );
			foreach( TBLItem item in items )
			{
				item.Save( bw );
			}
		}
		public void Load( BinaryReader br )
		{
			Enum_TBLMode emode = (Enum_TBLMode)br.ReadInt32();
			// The field is set directly, so no PropertyChanged is raised; a stored value with no
			// matching mode leaves the mode null.
			mode = this.ModeList.FirstOrDefault( delegate ( TBLMode _mode ) { return _mode.E == emode; } );

			int count = br.ReadInt32();
			// The post-decrement test runs the body exactly count times; a count of zero or less
			// reads no rows.
			while( count-- > 0 )
			{
				TBLItem item = new TBLItem(this);
				item.Load( br );
				items.Add( item );
			}
		}




		/// <summary>
		/// The table header's location goes into header.lpArgs at the index equal to the parent's
		/// operand count; lpItem points at the first row header, or is -1 when there are no rows.
		/// </summary>
		public void Save( LadderUnitHeader header )
		{
			LocatedFileHeader xh = FileFormat.AllocHeader( FileHeaderTypes.TBL, -1 );
			TBLHeader h = (TBLHeader)xh.Header;
			// One element header is allocated per row before any is filled, so the headers line up
			// with the rows by index.
			LocatedFileHeader[] hd_items = items.Select( delegate ( TBLItem _item ) { return FileFormat.AllocHeader( FileHeaderTypes.TBL_Element, -1 ); } ).ToArray();

			header.lpArgs[ Parent.Count ] = xh.LPHeader;
			h.bMode = (byte)mode.E;
			h.dwItemCount = items.Count();
			h.lpItem = hd_items.FirstOrDefault()?.LPHeader ?? -1;

			for( int index=0; index<items.Count(); index++ )
			{
				TBLItem item = items[ index ];
				TBLElementHeader h_item = (TBLElementHeader)hd_items[ index ].Header;
				item.Save( h_item );
			}
		}

		/// <summary>
		/// Reads the table header from the same lpArgs slot that Save uses, matching the mode by
		/// the numeric value of bMode. Row headers are read as one run from lpItem: with lpItem 100
		/// and a HeaderSize of 16, rows are read at 100, 116 and 132.
		/// </summary>
		public void Load( LadderUnitHeader header )
		{
			TBLHeader hd = (TBLHeader)FileFormat.GetHeader( header.lpArgs[ Parent.Count ], FileHeaderTypes.TBL );
			int hd_item = hd.lpItem;

			Mode = Modes.FirstOrDefault( delegate ( TBLMode _mode ) { return (int)_mode.E == hd.bMode; } );

			for( int index=0; index<hd.dwItemCount; index++ )
			{
				TBLElementHeader hd_item_ = (TBLElementHeader)FileFormat.GetHeader( hd_item, FileHeaderTypes.TBL_Element );

				TBLItem item = new TBLItem( this );
				item.Load( hd_item_ );

				items.Add( item );

				hd_item += hd_item_.HeaderSize;
			}
		}

		/// <summary>
		/// Same layout as Save(LadderUnitHeader), but the table header's location is returned to
		/// the caller instead of being stored in a unit header.
		/// </summary>
		public int SaveFile()
		{
			LocatedFileHeader xh = FileFormat.AllocHeader( FileHeaderTypes.TBL, -1 );
			TBLHeader h = (TBLHeader)xh.Header;
			LocatedFileHeader[] hd_items = items.Select( delegate ( TBLItem _item ) { return FileFormat.AllocHeader( FileHeaderTypes.TBL_Element, -1 ); } ).ToArray();

			h.bMode = (byte)mode.E;
			h.dwItemCount = items.Count();
			h.lpItem = hd_items.FirstOrDefault()?.LPHeader ?? -1;

			for( int index=0; index<items.Count(); index++ )
			{
				TBLItem item = items[ index ];
				TBLElementHeader h_item = (TBLElementHeader)hd_items[ index ].Header;
				item.Save( h_item );
			}

			return xh.LPHeader;
		}

		public void LoadFile( int lpheader )
		{
			// A location of zero or below means there is no stored table, and nothing is loaded.
			if( lpheader <= 0 ) return;

			TBLHeader hd = (TBLHeader)FileFormat.GetHeader( lpheader, FileHeaderTypes.TBL );
			int hd_item = hd.lpItem;

			Mode = Modes.FirstOrDefault( delegate ( TBLMode _mode ) { return (int)_mode.E == hd.bMode; } );

			for( int index=0; index<hd.dwItemCount; index++ )
			{
				TBLElementHeader hd_item_ = (TBLElementHeader)FileFormat.GetHeader( hd_item, FileHeaderTypes.TBL_Element );

				TBLItem item = new TBLItem( this );
				item.Load( hd_item_ );

				items.Add( item );

				hd_item += hd_item_.HeaderSize;
			}
		}

		/// <summary>
		/// Writes the tag 221, the parent's PlsId, the parent's first three operand values, the
		/// mode, the row count and then the rows; Load checks the same tag through LadExHelper and
		/// must read in this order.
		/// </summary>
		public void Save( ICommProjectData data )
		{
			data.WriteUShort( 221 );
			data.WriteInt( parent.PlsId );
			for( int index = 0; index < 3; index++ ) data.WriteValue( parent[ index ] );

			data.WriteUShort( (ushort)mode.E );

			data.WriteInt( items.Count() );
			for( int index = 0; index < items.Count(); index++ )
			{
				items[index].Save( data );
			}
		}
		public void Load( ICommProjectData data )
		{
			LadExHelper.LoadAssertOrThrowException( this, data, 221 );
			// These values go into the parent unit's first three operands, not into the address,
			// pulse and direction fields of this object.
			for( int index = 0; index < 3; index++ ) data.ReadValue( parent[ index ] );

			ushort modeindex = data.ReadUShort();
			Mode = ModeList.FirstOrDefault( delegate ( TBLMode _mode ) { return (ushort)_mode.E == modeindex; } );

			int count = data.ReadInt();
			items.Clear();
			while( count-- > 0 )
			{
				TBLItem item = new TBLItem(this);
				item.Load( data );
				items.Add( item );
			}
		}

		public void Save( CsvWriter cw )
		{
			// The total counts every line after this one: the column header, mode, row count,
			// column titles and one line per row. With 3 rows it is 4 + 3 = 7.
			cw.WriteLine( global::Draverio.Common.Properties.Resources.LadEx_Csv_TotalLine, ( 4 + items.Count() ).ToString() );
			cw.WriteLine( global::Draverio.Common.Properties.Resources.TBL_Csv_Header );
			
			cw.WriteLine( global::Draverio.Common.Properties.Resources.TBL_Mode, Mode?.ToString() ?? string.Empty );
			cw.WriteLine( global::Draverio.Common.Properties.Resources.TBL_Csv_ItemsCount, items.Count().ToString() );
			cw.WriteLine( global::Draverio.Common.Properties.Resources.TBL_Frequency,
						  global::Draverio.Common.Properties.Resources.TBL_Number,
						  global::Draverio.Common.Properties.Resources.TBL_WaitEvent,
						  global::Draverio.Common.Properties.Resources.TBL_Condition,
						  global::Draverio.Common.Properties.Resources.TBL_Jump,
						  global::Draverio.Common.Properties.Resources.TBL_EndSignal );

			foreach( TBLItem item in items )
			{
				// WaitEvent is written with ToString, and Load matches it back by comparing
				// against each choice's ToString.
				cw.WriteLine( item.Freq.Text, item.Number.Text, item.WaitEvent.ToString(), item.Condition.Text, item.Jump.Text, item.End.Text );
			}
		}
		public void Load( CsvReader cr )
		{
			string[] line = cr.ReadLine();
			int linecount = 0;

			int totalcount = 0;

			// Without a parsable total in the second field, nothing more is read.
			if( line.Length < 2 ) return;
			if( !int.TryParse( line[ 1 ], out totalcount ) ) return;

			line = cr.ReadLine();
			// Counting starts at the total, and every line consumed below decrements it. With 3
			// rows: 7 − 4 header lines − 3 rows = 0, so the final loop skips nothing.
			totalcount--;

			//TBLヘッダー

			line = cr.ReadLine();
			if( line.Length >= 2 ) Mode = ModeList.FirstOrDefault( delegate ( TBLMode _mode ) { return _mode.ToString().Equals( line[1] ); } );
			totalcount--;

			line = cr.ReadLine();
			// If the count field is missing or fails to parse, linecount stays 0, no rows are
			// read, and the remaining lines are still skipped by the final loop.
			if( line.Length >= 2 ) int.TryParse( line[ 1 ], out linecount );	//このTBLの行数
			totalcount--;

			

			line = cr.ReadLine();//情報各列の表題
			totalcount--;

			Items.Clear();

			for( int index=0; index<linecount; index++ )
			{
				TBLItem item = new TBLItem( this );

				line = cr.ReadLine();
				totalcount--;

				int i = 0;
				// The index moves forward only when a field is present, so trailing fields that
				// are missing keep the defaults of the new TBLItem.
				if( line.Length > i ) item.Freq.Text      = line[ i++ ];
				if( line.Length > i ) item.Number.Text    = line[ i++ ];
				// The increment is a separate statement after the if, because the lambda captures
				// i and must read line[i] before it advances; text that matches no choice leaves
				// WaitEvent null.
				if( line.Length > i ) item.WaitEvent      = item.WaitEventList.FirstOrDefault( delegate( TBLWaitEvent _ev ) { return _ev.ToString().Equals( line[ i ] ); } ); i++;
				if( line.Length > i ) item.Condition.Text = line[ i++ ];
				if( line.Length > i ) item.Jump.Text      = line[ i++ ];
				if( line.Length > i ) item.End.Text       = line[ i++ ];

				Items.Add( item );
			}

			// Reads and discards any lines still counted in the total, so the reader ends after
			// this table's block; a negative remainder skips nothing.
			for( ; totalcount > 0; totalcount-- )
			{
				line = cr.ReadLine();
			}
		}

		public void Save( ILadUnit unit )
		{
			// Units with fewer than three operands are left unchanged; operands 0, 1 and 2 map to
			// address, pulse and direction, which Load(ILadUnit) reads back in the same order.
			if( unit.Count < 3 ) return;

			unit[ 0 ].Text = address.Text;
			unit[ 1 ].Text = pulse.Text;
			unit[ 2 ].Text = direction.Text;
		}

		public void Load( ILadUnit unit )
		{
			if( unit.Count < 3 ) return;

			address.Text = unit[ 0 ].Text;
			pulse.Text = unit[ 1 ].Text;
			direction.Text = unit[ 2 ].Text;
		}

		public ILadExView CreateView()
		{
			return new TBLView();
		}

		public bool CanEdit( ILadExView view )
		{
			// Only a TBLView, the view type CreateView returns, can edit this table.
			if( !( view is TBLView ) ) return false;
			return true;
		}

		public void NoticeDeviceChanged()
        {
        }

        /// <summary>
        /// Builds a "TBL" node that holds a "Mode" leaf with the mode's text and an "Items" node of
        /// variable length with one subtree per row.
        /// </summary>
        public ILadExTree GetTree()
        {
            LadExTree result = new LadExTree( "TBL", null );
            LadExTree treeitems = new LadExTree( "Items", null );
            treeitems.IsConstLength = false;

            result.Children.Add( new LadExTree( "Mode", Mode.ToString() ) );
            result.Children.Add( treeitems );

            foreach( TBLItem item in items ) 
            {
                LadExTree itemTree = item.GetTree();
                treeitems.Children.Add( itemTree );
            }

            return result;
        }

        /// <summary>
        /// Children are matched by name, and unknown names are ignored. The mode is matched by its
        /// text, an "Items" node replaces all rows, and null row subtrees are skipped.
        /// </summary>
        public void Load( ILadExTree tree )
        {
            for( int index = 0; index < tree.Count; index++ )
            {
                ILadExTree child = tree[ index ];
                if( child == null ) continue;

                switch( child.Name )
                {
                case "Mode":
                    Mode = ModeList.FirstOrDefault( delegate ( TBLMode _mode ) 
                                                    {
														return _mode.ToString().Equals( child.Data.ToString() );
                                                    } );
                    break;

                case "Items":
                    items.Clear();
                    for( int i = 0; i < child.Count; i++ )
                    {
                        ILadExTree itemTree = child[ i ];

                        if( itemTree != null )
                        {
                            TBLItem item = new TBLItem( this );
                            item.Load( itemTree );
                            items.Add( item );
                        }
                    }
                    break;
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Subscribers are called synchronously with the changed property's name.
		/// </summary>
		protected void IvProp( string name ) { if( PropertyChanged != null ) PropertyChanged( this, new PropertyChangedEventArgs( name ) ); }
		#endregion

        #region 列挙型から

        /// <summary>
        /// Built from Enum_TBLWaitEvent the same way Modes is built, giving one shared entry per
        /// enum value.
        /// </summary>
        public static readonly List<TBLWaitEvent> WaitEvents
            = Enum.GetValues( typeof( Enum_TBLWaitEvent ) )
                  .Cast< Enum_TBLWaitEvent >()
                  .Select( delegate ( Enum_TBLWaitEvent e ) { return new TBLWaitEvent( e ); } )
                  .ToList();
        #endregion
    }
}
