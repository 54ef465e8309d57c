/*
 * Turns an export item into a print item. The constructor casts the print enum to the export enum,
 * and E and Parent cast back from what the base class stores.
 */
using Draverio.Common.Dialogs.Exports;
using Draverio.Common.Dialogs.Printers;

namespace Draverio.Dialogs.Projects.Printers
{
	public class PrintItem : Exports.ExportItem, IPrintItem
	{
		public PrintItem( Enum_PrintItem _e, PrintType _parent, object _data )
			: base( (Enum_ExportItem)_e, _parent, _data ){
		}

		public new Enum_PrintItem E{ get{ return (Enum_PrintItem)base.E; } }
		public new PrintType Parent{
			get{ return parent as PrintType; }
			set{ _SetParent( value ); }
		}
		IPrintType IPrintItem.Parent{
			get{ return Parent; }
			// The interface setter accepts only a PrintType; any other IPrintType implementation
			// fails the cast.
			set { Parent = (PrintType)value; }
		}
	}
}
