/*
 * Keeps a project's ordered list of monitor tables and reads and writes them in the file format.
 * Construction yields two tables, and the first gets the default-table name. Save writes a table
 * count and the first table header's offset, and then each table fills its own header; Load grows
 * the list to the stored count, walks the headers back to back and posts a Reset. Create and
 * Remove raise CollectionChanged synchronously, while IvCollectionReset posts it to the main
 * window's dispatcher.
 */
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.Programs.Values;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Xml.Linq;
using Progress = Draverio.Core.Progresses;

namespace Draverio.Core.Programs.Values
{
	/// <summary>
	/// 监控表格系统
	/// </summary>
	public class ValMoniSystem : IValMoniSystem
	{
		private Project parent;

		private List<ValMoniList> children;

		public ValMoniSystem( Project _parent )
		{
			children = new List<ValMoniList>();
			// Parent must be set before the tables are built, because they take parent.VS.
			Parent = _parent;
			children.Add( new ValMoniList( this, parent.VS ) { Name = Common.Properties.Resources.DefaultTable } );
			children.Add( new ValMoniList( this, parent.VS ) );
		}
		public void Dispose()
		{
			Parent = null;
			if( children != null )
			{
				foreach( ValMoniList v in children )
				{
					v.Dispose();
				}
				children.Clear();
			}
			children = null;
		}

		public new Project Parent
		{
			get
			{
				return parent;
			}
			set
			{
				_SetParent( value );
			}
		}
		IProject IValMoniSystem.Parent
		{
			get
			{
				return Parent;
			}
		}
		public IList<ValMoniList> Children
		{
			get
			{
				return children;
			}
		}
		public int Count
		{
			get
			{
				return children.Count();
			}
		}
		public IValMoniList this[ int id ]
		{
			get
			{
				if( id < 0 || id >= Count )
				{
					return null;
				}
				return children[ id ];
			}
		}

		protected void _SetParent( Project value )
		{
			parent = value;
			IvProp( "Parent" );
		}

		public void Save( XElement xe )
		{
		}

		public void Load( XElement xe )
		{
		}

		public void Save( BinaryWriter bw )
		{
		}

		public void Load( BinaryReader br )
		{
		}

		public void Save( Common.Files.MonitorHeader header )
		{
			Progress.FormattedFileSaveProgress prog = null;
			// Saved tables are counted only when the project's progress is a
			// FormattedFileSaveProgress.
			if( parent.Progress is Progress.FormattedFileSaveProgress )
			{
				prog = (Progress.FormattedFileSaveProgress)parent.Progress;
			}

			// Headers for every table are allocated first so lpTable can hold the first offset, or
			// -1 when there are no tables.
			var tableheaders = children.Select
				( ( ValMoniList list ) =>
				{
					return FileFormat.AllocHeader( FileHeaderTypes.Monitor_Table );
				} ).ToArray();
			header.dwTableCount = Count;
			header.lpTable = tableheaders.FirstOrDefault()?.LPHeader ?? -1;

			for( int i = 0; i < Count; i++ )
			{
				var tableheader = (MonitorTableHeader)tableheaders[ i ].Header;

				children[ i ].Save( tableheader );
				if( prog != null )
				{
					prog.Saved++;
				}
			}
		}

		public void Load( MonitorHeader header )
		{
			// The list only grows: with two tables present and a stored count of 1, the second
			// table stays and keeps its contents.
			while( Count < header.dwTableCount )
			{
				children.Add( new ValMoniList( this, parent.VS ) );
			}

			// Table headers are read one after another, each at the previous offset plus its
			// HeaderSize.
			int lphead = header.lpTable;
			for( int i = 0; i < header.dwTableCount; i++ )
			{
				MonitorTableHeader tableheader = (MonitorTableHeader)FileFormat.GetHeader( lphead, FileHeaderTypes.Monitor_Table );

				children[ i ].Load( tableheader );
				lphead += tableheader.HeaderSize;
			}
			IvCollectionReset();
		}

		public IValMoniList Create()
		{
			return Create( null );
		}
		public IValMoniList Create( string name )
		{
			ValMoniList retn = new ValMoniList( this, parent.VS );
			// A null or empty name falls back to the name the new table's constructor gave it.
			if( String.IsNullOrEmpty( name ) )
			{
				name = retn.Name;
			}

			// GetUniqueName receives the existing tables' names to pick the new table's name.
			retn.Name = children.GetUniqueName<ValMoniList>( name, ( ValMoniList _list ) => { return _list.Name; } );
			children.Add( retn );
			CollectionChanged?.Invoke( this, new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Add, retn ) );
			return retn;
		}

		public IValMoniList CreateVirtual()
		{
			return new ValMoniList( this, parent.VS ) { Name = "Virtual" };
		}

		public void Remove( IValMoniList list )
		{
			if( !( list is ValMoniList ) )
			{
				return;
			}

			children.Remove( (ValMoniList)list );
			// The event carries the removed list but no index.
			CollectionChanged?.Invoke( this, new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Remove, list ) );
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public event NotifyCollectionChangedEventHandler CollectionChanged;

		protected void IvProp( string name )
		{
			PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( name ) );
		}
		/// <summary>
		/// Renames tables after a language change. The first table gets the default-table name,
		/// tables with items keep their names, and each empty table gets the new-table name, or
		/// that name with a _n suffix not used by an earlier table. Example: an empty second table
		/// gets the plain new-table name and n becomes 1; a later empty table gets the _1 form, or
		/// _2 if an earlier table already uses _1.
		/// </summary>
		public void IvLang()
		{
			// 重设
			int n = 0;
			foreach( var lt in children )
			{
				if( lt == children.FirstOrDefault() )
				{
					lt.Name = Common.Properties.Resources.DefaultTable;
					continue;
				}

				if( lt.Count > 0 )
				{
					continue;
				}

				string ideal = Common.Properties.Resources.NewTable;
				if( n > 0 )
				{
					ideal = String.Format( "{0}_{1}", ideal, n );
				}
				while( true )
				{
					bool exist = false;

					foreach( var jt in children )
					{
						// Only tables before the current one are checked for a clash.
						if( jt == lt )
						{
							break;
						}
						if( jt.Name.Equals( ideal ) )
						{
							exist = true;
						}

						if( exist ) break;
					}

					if( !exist ) break;
					ideal = String.Format( "{0}_{1}", Common.Properties.Resources.NewTable, ++n );
				}
				lt.Name = ideal;
				n++;
			}
		}

		public void IvCollectionReset()
		{
			// Posted to the main window's dispatcher, so the Reset arrives later on the UI thread.
			MW.Dispatcher.BeginInvoke( new ThreadStart( () =>
			{
				CollectionChanged?.Invoke( this, new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Reset ) );
			} ) );
		}
	}
}
