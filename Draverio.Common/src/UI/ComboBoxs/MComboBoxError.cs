/*
 * Holds one Enum_MComboBoxError value, set in the constructor and read back through E.
 */
using System.Windows;

namespace Draverio.Common.UI.ComboBoxs
{
	public class MComboBoxError
	{
		private Enum_MComboBoxError e = Enum_MComboBoxError.Normal;

		public MComboBoxError( Enum_MComboBoxError _e ) { e = _e; }

		public Enum_MComboBoxError E { get { return e; } }
	}
}
