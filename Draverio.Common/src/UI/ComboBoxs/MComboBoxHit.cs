/*
 * Records where a search text matched inside a combo box item: the match start, the match length
 * and the rest of the name after a prefix match. Each setter raises PropertyChanged so that bound
 * views refresh. Dispose clears the remaining text and drops the parent reference.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace Draverio.Common.UI.ComboBoxs
{
	public class MComboBoxHit : IMComboBoxHit , INotifyPropertyChanged , IDisposable
	{
		private IMComboBoxItemCore parent = null;
		private int start = 0;
		private int count = 0;
		private string remaintext = null;

		//=======================================================================================//
		// コンストラクタ

		public MComboBoxHit( IMComboBoxItemCore _parent )
		{
			parent = _parent;
		}
		public void Dispose()
		{
			// This goes through the setter, so listeners still get a RemainText change before the
			// parent is released.
			RemainText = string.Empty;

			parent = null;
		}

		//=======================================================================================//

		public IMComboBoxItemCore Parent { get { return parent; } }

		public int Start
		{
			get { return start; }
			set { start = value; IvProp( "Start" ); }
		}

		public int Count
		{
			get { return count; }
			set { count = value; IvProp( "Count" ); }
		}

		public string RemainText
		{
			get { return remaintext; }
			set { remaintext = value; IvProp( "RemainText" ); }
		}

		//=======================================================================================//
		// イベント

		public event PropertyChangedEventHandler PropertyChanged;

		protected void IvProp( string name )
		{
			PropertyChanged?.Invoke( this , new PropertyChangedEventArgs( name ) );
		}
	}
}
