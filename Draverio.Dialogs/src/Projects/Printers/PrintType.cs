/*
 * Presents an export type as a print type. E casts the stored enum back to Enum_PrintType, and
 * IPrintType.Items lazily yields only the base items that implement IPrintItem.
 */
using Draverio.Common.Dialogs.Exports;
using Draverio.Common.Dialogs.Printers;
using System.Collections.Generic;

namespace Draverio.Dialogs.Projects.Printers
{
	public class PrintType : Exports.ExportType, IPrintType
	{
		public PrintType( Enum_PrintType _e ) : base( (Enum_ExportType)_e ) { }

		public new Enum_PrintType E{ get{ return (Enum_PrintType)base.E; } }
		IEnumerable<IPrintItem> IPrintType.Items {
			get {
				foreach( var e in this.Items ) {
					if( e is IPrintItem ) yield return (IPrintItem)e;
				}
			}
		}
	}
}
