/*
 * Holds one monitor table: a name, a comment and an ordered list of ValMoniItem entries belonging
 * to a ValMoniSystem. Item edits change the list at once, but the matching CollectionChanged
 * events are posted to the main window's dispatcher, and only while IsListObserved is true;
 * switching it back on raises one Reset so views can resync. Name, Comment and IsListObserved
 * report their changes through PropertyChanged. Save and Load move the name and the items to and
 * from file headers, and each item writes and reads its own header.
 */
using static Draverio.Common.App;
using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.Programs.Values;
using Draverio.Common.UI;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Linq;

namespace Draverio.Core.Programs.Values
{
	/// <summary>
	/// 监控表格
	/// </summary>
	public class ValMoniList : IValMoniList
	{
		private ValMoniSystem parent;

		private IValSystem valsys;

		private string name;

		private string comment;

		private bool islistobserved;

		private List<ValMoniItem> items;

		public ValMoniList( ValMoniSystem _parent, IValSystem _valsys )
		{
			parent = _parent;
			valsys = _valsys;
			name = Common.Properties.Resources.NewTable;
			comment = String.Empty;
			items = new List<ValMoniItem>();
			// Tables start observed, so edits are reported from the first Add.
			islistobserved = true;
		}
		/// <summary>
		/// After Dispose, items is null, so Count, the indexer and every edit method throw.
		/// </summary>
		public void Dispose()
		{
			if( items != null )
			{
				items.Clear();
			}
			parent = null;
			valsys = null;
			name = null;
			comment = null;
			items = null;
			islistobserved = false;
		}

		public new ValMoniSystem Parent
		{
			get
			{
				return parent;
			}
		}
		IValMoniSystem IValMoniList.Parent
		{
			get
			{
				return Parent;
			}
		}
		public IValSystem ValSys
		{
			get
			{
				return valsys;
			}
		}
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				_SetName( value );
			}
		}
		public string Comment
		{
			get
			{
				return comment;
			}
			set
			{
				_SetComment( value );
			}
		}
		public bool IsListObserved
		{
			get
			{
				return islistobserved;
			}
			set
			{
				_SetIsListObserved( value );
			}
		}
		public IList<ValMoniItem> Items
		{
			get
			{
				return items;
			}
		}

		public int Count
		{
			get
			{
				return items.Count();
			}
		}
		/// <summary>
		/// Out-of-range ids give null rather than an exception, e.g. id 3 on a three-item table.
		/// </summary>
		public IValMoniItem this[ int id ]
		{
			get
			{
				if( id < 0 || id >= Count )
				{
					return null;
				}
				return items[ id ];
			}
		}

		/// <summary>
		/// Raises PropertyChanged even when the value is unchanged; only IsListObserved skips equal
		/// values.
		/// </summary>
		protected void _SetName( string value )
		{
			name = value;
			IvProp( "Name" );
		}
		protected void _SetComment( string value )
		{
			comment = value;
			IvProp( "Comment" );
		}
		protected void _SetIsListObserved( bool value )
		{
			if( islistobserved == value )
			{
				return;
			}
			islistobserved = value;
			IvProp( "IsListObserved" );
			// Edits made while unobserved sent no events, so a Reset is raised here, synchronously
			// on the calling thread, for listeners to rebuild from Items.
			if( islistobserved )
			{
				CollectionChanged?.Invoke( this, new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Reset ) );
			}
		}

		/// <summary>
		/// The new item takes the store's ShowName and Dat and goes through Add, so it is reported
		/// like any other added item.
		/// </summary>
		public IValMoniItem Create( IValStore vs )
		{
			ValMoniItem item = new ValMoniItem( this );

			item.IsReadOnly = true;
			item.Name = vs.ShowName;
			item.DataType = vs.Dat;
			item.IsReadOnly = false;

			Add( item );
			return item;
		}
		/// <summary>
		/// The item has this table as its parent but is not placed in items and raises no event.
		/// </summary>
		public IValMoniItem CreateVirtual()
		{
			return new ValMoniItem( this );
		}
		public void Add( IValMoniItem item )
		{
			// The cast throws InvalidCastException for any IValMoniItem that is not a ValMoniItem.
			items.Add( (ValMoniItem)item );
			// Index of the appended item: with three items already present it is 3.
			int id = items.Count - 1;
			if( islistobserved )
			{
				// The event is posted to the main window's dispatcher and runs later on the UI
				// thread. The index is taken at the time of the add, not when the event runs.
				MW.Dispatcher.BeginInvoke( DispatcherPriority.Normal, new ThreadStart(
					() => CollectionChanged?.Invoke( this, new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Add, item, id ) ) ) );
			}
		}
		public void Insert( int id, IValMoniItem item )
		{
			// id is not checked here, so List.Insert throws ArgumentOutOfRangeException unless 0
			// <= id <= Count.
			items.Insert( id, (ValMoniItem)item );
			if( islistobserved )
			{
				MW.Dispatcher.BeginInvoke( DispatcherPriority.Normal, new ThreadStart(
					() => CollectionChanged?.Invoke( this, new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Add, item, id ) ) ) );
			}
		}
		public void InsertRange( int index, IEnumerable<IValStore> stores )
		{
			// Indexes outside 0..Count are ignored without an error, e.g. 5 on a four-item table.
			if( index < 0 )
			{
				return;
			}
			if( index > items.Count )
			{
				return;
			}
			// Each store becomes a new item built the same way as in Create; the whole range is
			// reported by one Reset instead of an Add event per item.
			items.InsertRange( index, stores.Select
				( ( IValStore _store ) =>
				{
					ValMoniItem retn = new ValMoniItem( this );
					retn.IsReadOnly = true;
					retn.Name = _store.ShowName;
					retn.DataType = _store.Dat;
					retn.IsReadOnly = false;

					return retn;
				} ) );
			if( islistobserved )
			{
				MW.Dispatcher.BeginInvoke( DispatcherPriority.Normal, new ThreadStart(
					() => CollectionChanged?.Invoke( this, new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Reset ) ) ) );
			}
		}
		public bool Remove( IValMoniItem item )
		{
			// The position is taken before removal so the Remove event can report where the item
			// was.
			int id = items.IndexOf( (ValMoniItem)item );
			if( id < 0 )
			{
				return false;
			}

			items.RemoveAt( id );
			if( islistobserved )
			{
				MW.Dispatcher.BeginInvoke( DispatcherPriority.Normal, new ThreadStart(
					() => CollectionChanged?.Invoke(
						this, new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Remove, item, id ) ) ) );
			}
			return true;
		}
		public void Clear()
		{
			items.Clear();
			if( islistobserved )
			{
				MW.Dispatcher.BeginInvoke( DispatcherPriority.Normal, new ThreadStart(
					() => CollectionChanged?.Invoke( this, new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Reset ) ) ) );
			}
		}

		public void Save( MonitorTableHeader header )
		{
			// The table name goes into string slot 0 of the table header.
			FileFormat.AllocHeaderString( header, 0, name );
			// All item headers are allocated before any item is written, so lpItem can hold the
			// first one's offset; an empty table stores -1.
			var itemheaders = items.Select
				( ( ValMoniItem item ) =>
				{
					return FileFormat.AllocHeader( FileHeaderTypes.Monitor_Table_Item );
				} ).ToArray();
			header.dwItemCount = Count;
			header.lpItem = (itemheaders.FirstOrDefault()?.LPHeader) ?? -1;

			for( int i = 0; i < Count; i++ )
			{
				var item = items[ i ];
				MonitorItemHeader itemheader = (MonitorItemHeader)itemheaders[ i ].Header;

				item.Save( itemheader );
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public event NotifyCollectionChangedEventHandler CollectionChanged;

		protected void IvProp( string name )
		{
			PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( name ) );
		}

		[HandleProcessCorruptedStateExceptions]
		public void Load( MonitorTableHeader header )
		{
			try
			{
				// Name...
				Name = FileFormat.GetString( header.spName );
				int lphead = header.lpItem;

				// Items are replaced here without any CollectionChanged event.
				items.Clear();
				// Items are read from consecutive headers, starting at lpItem and advancing by
				// each header's size; at most 65536 are read, whatever dwItemCount says.
				for( int j = 0; j < Math.Min( 65536, header.dwItemCount ); j++ )
				{
					ValMoniItem item = new ValMoniItem( this );
					MonitorItemHeader itemheader = (MonitorItemHeader)FileFormat.GetHeader( lphead, FileHeaderTypes.Monitor_Table_Item );
					item.Load( itemheader );

					items.Add( item );
					lphead += itemheader.HeaderSize;
				}
			} catch( Exception ex )
			{
				// On any failure, including corrupted-state exceptions that the attribute lets
				// this catch receive on .NET Framework, the table is left empty and named
				// #Exception!.
				Name = "#Exception!";
				items.Clear();
			}
		}
	}
}
