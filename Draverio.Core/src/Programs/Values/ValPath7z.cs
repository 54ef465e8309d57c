/*
 * Packs chart data files into an archive and reads such archives back into curves and timelines.
 * Save and Load start FileHelper's asynchronous compress or decompress, then block the calling
 * thread, polling every 100 ms until the completion callback sets a flag, while progress callbacks
 * update ExportProgress or ImportProgress. Extraction goes to a fixed folder under the user's
 * application-data directory; Load empties it first and Dispose deletes it. Failures are shown
 * through the main window and returned as false or null.
 */
using Draverio.Common;
using Draverio.Common.Files;
using Draverio.Common.IO;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Programs.Values;
using Draverio.Common.UI;
using Draverio.Core.Progresses;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;

namespace Draverio.Core.Programs.Values
{
	/// <summary>
	/// 曲线数据文件
	/// </summary>
	public class ValPath7z : IDisposable
	{
		private ValPathList pathlist;
		private string zipfile;
		private string unzipdir;

		/// <summary>
		/// 导出进度
		/// </summary>
		private ExportProgress exportprog;
		/// <summary>
		/// 导入进度
		/// </summary>
		private ImportProgress importprog;

		public ValPath7z( ValPathList _pathlist, string _zipfile )
		{
			pathlist = _pathlist;
			zipfile = _zipfile;
			// Every instance computes this same extraction folder.
			unzipdir = String.Format( @"{0}\Norrotor\Diagrams", Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ) );
		}
		public void Dispose()
		{
			if( Directory.Exists( unzipdir ) )
			{
				unzipdir.SafeDeleteDirectory();
			}

			pathlist = null;
			importprog = null;
			exportprog = null;
		}

		public ExportProgress ExportProgress
		{
			get
			{
				return exportprog;
			}
			set
			{
				exportprog = value;
			}
		}
		public ImportProgress ImportProgress
		{
			get
			{
				return importprog;
			}
			set
			{
				importprog = value;
			}
		}

		/// <summary>
		/// 保存，成功返回 true
		/// </summary>
		public bool Save( IEnumerable<string> files )
		{
			string tmpfile = null;
			bool done = false;
			bool ok = false;
			try
			{
				FileHelper.CompressFileAsync( String.Empty, new Action<string, double>(
						( _message, _prec ) => { if( exportprog != null ) exportprog.ZipFinished = (int)( _prec * 100 ); }
					), new Action<string, bool>( ( _outfile, _ok ) =>
					{
						// The compressor writes to a temporary file whose path comes back here;
						// that file is later copied over zipfile.
						tmpfile = _outfile;
						done = true;
						ok = _ok;
					}
				), files.ToArray() );
				// The loop ends only once the completion callback has run.
				while( !done )
				{
					// 等待完成中，后续处理进度
					Thread.Sleep( 100 );
				}

				if( !ok )
				{
					throw new Exception( Common.Properties.Resources.Message_ZipNotSuccess );
				}
				if( !File.Exists( tmpfile ) )
				{
					throw new FileNotFoundException();
				}

				// 写入文件
				File.Copy( tmpfile, zipfile, true );
			} catch( Exception exce )
			{
				// Errors are shown as a message through the main window's dispatcher.
				App.MW.DispatcherInvoke( new Action( () =>
				{
					App.MW.ShowUnder( exce.Message, Enum_MessageBoxIcon.Error );
				} ) );
				return false;
			}
			// The temporary file is deleted only after a successful copy, and any error while
			// deleting it is ignored.
			try { File.Delete( tmpfile ); } catch( Exception ) { }

			return true;
		}

		/// <summary>
		/// 读取，成功返回非空
		/// </summary>
		public ValPath7zLoadResult Load()
		{
			ValPath7zLoadResult retn = new ValPath7zLoadResult();
			bool unzip_done = false;
			bool unzip_ok = false;
			try
			{
				// Files left in the folder by an earlier import are removed before extraction.
				unzipdir.SafeDeleteDirectory();
				Directory.CreateDirectory( unzipdir );
				FileHelper.DecompressFileAsync( zipfile, unzipdir, String.Empty,
					new Action<string, double>(
						( _message, _prec ) => { if( importprog != null ) importprog.UnzipFinished = (int)( _prec * 100 ); }
					),
					new Action<string, bool>( ( _message, _ok ) => { unzip_done = true; unzip_ok = _ok; } ) );
				while( !unzip_done )
				{
					// 等待完成中，后续处理进度
					Thread.Sleep( 100 );
				}
				if( !unzip_ok )
				{
					throw new Exception( Common.Properties.Resources.Message_UnzipNotSuccess );
				}

				// 查找解压后的内容

				List<string> txts = new List<string>();
				List<string> csvs = new List<string>();

				// Only files directly in the extraction folder are scanned, and extensions match
				// case-insensitively, so DATA.CSV counts.
				foreach( string ts in Directory.GetFiles( unzipdir ) )
				{
					if( ts.EndsWith( ".txt", StringComparison.CurrentCultureIgnoreCase ) )
					{
						txts.Add( ts );
					}
					if( ts.EndsWith( ".csv", StringComparison.CurrentCultureIgnoreCase ) )
					{
						csvs.Add( ts );
					}
				}
				// With neither kind of file present the archive is rejected; otherwise curves come
				// from the first CSV in Directory.GetFiles order when one exists, or else from the
				// % lines of the first text file.
				if( txts.Count == 0 && csvs.Count == 0 )
				{
					throw new FileNotFoundException( Common.Properties.Resources.Message_NoValidDiagramFiles );
				}

				// 读取 - -!
				if( csvs.Count == 0 )
				{
					retn.Items.AddRange( LoadItemFromTxt( txts[ 0 ] ) );
				}
				else
				{
					retn.Items.AddRange( LoadItemFromCsv( csvs[ 0 ] ) );
				}

				// Every text file becomes a timeline over the same item list, even when the curves
				// were read from a CSV.
				foreach( var ts in txts )
				{
					ValPathTimeline tim = LoadTimeline( ts, retn.Items );
					retn.Timelines.Add( tim );
				}
			} catch( Exception exce )
			{
				App.MW.DispatcherInvoke( new Action( () =>
				{
					App.MW.ShowUnder( exce.Message, Enum_MessageBoxIcon.Error );
				} ) );
				// Any failure discards the partial result, so callers get null.
				retn = null;
			}

			return retn;
		}

		private List<ValPathItem> LoadItemFromCsv( string filename )
		{
			using( CsvReader cr = new CsvReader( filename ) )
			{
				return LoadItemFromCsv( this.pathlist, cr );
			}
		}

		/// <summary>
		/// Reads the curves of the rows left in the reader, as the archive's CSV holds them; the
		/// chart import of a plain CSV file reads them the same way.
		/// </summary>
		internal static List<ValPathItem> LoadItemFromCsv( ValPathList pathlist, CsvReader cr )
		{
			var retn = new List<ValPathItem>();

			string[] line = null;
			ValPathItem item = null;

			while( ( line = cr.ReadLine() ) != null )
			{
				double n, x;
				// A row whose first two cells parse as numbers is a point (first, second) of the
				// latest declared curve, and rows before any declaration are dropped; e.g. after a
				// declaration row, 0.5,12 adds Point(0.5, 12).
				if( line.Length >= 2 && double.TryParse( line[ 0 ], out n ) && double.TryParse( line[ 1 ], out x ) )
				{
					// 正式记录
					if( item != null )
					{
						item.AddPoint( new Point( n, x ) );
					}
				}
				else if( line.Length >= 2 )
				{
					// 声明 - -!
					var ts = line[ 0 ];
					// Any other row of two or more cells declares a curve named by its first cell,
					// with the upper-cased second cell parsed as Enum_IValDataType; an unparsable
					// type leaves DataType null, and one-cell rows are ignored.
					Enum_IValDataType ts_m = 0;
					IValDataType dat = null;

					if( Enum.TryParse( line[ 1 ].ToUpper(), out ts_m ) )
					{
						dat = ValDataType.Get( ts_m );
					}

					item = new ValPathItem( pathlist );
					item.Name = ts;
					item.DataType = dat;
					retn.Add( item );
				}
			}

			return retn;
		}

		private List<ValPathItem> LoadItemFromTxt( string filename )
		{
			var retn = new List<ValPathItem>();

			var lines = File.ReadAllLines( filename );
			foreach( var l in lines )
			{
				var p = l.Trim();
				// Only lines starting with % declare curves, in the form "% name type"; lines with
				// fewer than two words or an unknown type add nothing.
				if( p.StartsWith( "%" ) )
				{
					var spl = p.Substring( 1 ).Trim().Split();

					Enum_IValDataType ts_m = 0;
					if( spl.Length >= 2 && Enum.TryParse( spl[ 1 ].ToUpper(), out ts_m ) )
					{
						var item = new ValPathItem( this.pathlist );
						item.Name = spl[ 0 ];
						item.DataType = ValDataType.Get( ts_m );
						retn.Add( item );
					}
				}
			}

			return retn;
		}

		private ValPathTimeline LoadTimeline( string filename, List<ValPathItem> items )
		{
			// items 是一样的 别的地方兼容不过去你自己复制一遍吧。。。
			// 所以 timelines 里就不用复制 items 了
			var pc = new Dictionary<IValPathItem, MQuickTendencyPath>();
			foreach( var it in items )
			{
				// Each item gets its own empty path in this timeline.
				pc[ it ] = new MQuickTendencyPath();
			}

			var fn = Path.GetFileName( filename );
			var ts_o = Path.Combine( App.Path, @"Backups\Diagrams" );
			if( !Directory.Exists( ts_o ) )
			{
				Directory.CreateDirectory( ts_o );
			}
			var ts_o2 = Path.Combine( ts_o, fn );
			// The text file is copied under App.Path\Backups\Diagrams, overwriting any copy with
			// the same name, and the timeline keeps that copy's path, which outlasts the
			// extraction folder.
			File.Copy( filename, ts_o2, true );

			var retn = new ValPathTimeline( pathlist.Parent, ts_o2, pc );

			int minimum = int.MaxValue, maximum = int.MinValue;
			foreach( var ts in File.ReadAllLines( filename ) )
			{
				var l = ts.Trim();
				if( l.StartsWith( "%" ) )
				{
					continue;
				}

				var spl = l.Split();
				double t;
				// Data lines are those that do not start with % and hold two or more words with a
				// numeric first word; the range spans those first values truncated to int, e.g.
				// 0.5 and 3.9 give 0 to 3.
				if( spl.Length >= 2 && double.TryParse( spl[ 0 ], out t ) )
				{
					minimum = Math.Min( minimum, (int)t );
					maximum = Math.Max( maximum, (int)t );
				}
			}

			// With no data lines the range passed is int.MaxValue to int.MinValue.
			retn.SetTimeRange( minimum, maximum );

			return retn;
		}
	}
}
