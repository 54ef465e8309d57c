/*
 * Wraps one object shown in an MComboBox and passes name, comment and selection through to it when
 * it implements IMComboBoxItemCore. While alive, the wrapper listens to the wrapped object's
 * PropertyChanged and raises only Name and Comment changes again as its own. Dispose removes that
 * handler and clears both references. Hit either matches the search text against Name itself or
 * hands the search to the core, depending on the parent's IsHitTextOnly.
 */
using System.ComponentModel;
using System.Windows;

namespace Draverio.Common.UI.ComboBoxs
{
	public class MComboBoxItemCore : IMComboBoxItemCore , INotifyPropertyChanged
	{
		private MComboBox parent = null;
		private object obj = null;

		private bool isselected = false;

		public MComboBoxItemCore( MComboBox _parent , object _obj )
		{
			parent = _parent;
			obj = _obj;

			if ( obj is INotifyPropertyChanged )
			{
				( (INotifyPropertyChanged)obj ).PropertyChanged += OnPropertyChanged;
			}
		}
		public void Dispose()
		{
			if ( obj is INotifyPropertyChanged )
			{
				( (INotifyPropertyChanged)obj ).PropertyChanged -= OnPropertyChanged;
			}

			parent = null;
			obj = null;
		}

		//=======================================================================================//
		// アクセサ
		//=======================================================================================//

		public MComboBox Parent { get { return parent; } }
		public object Obj { get { return obj; } }

		public IMComboBoxItemCore Core
		{
			get
			{
				if ( !( obj is IMComboBoxItemCore ) ) return null;
				return (IMComboBoxItemCore)obj;
			}
		}

		/// <summary>
		/// The name falls back from the core's name to the object's ToString, then to an empty
		/// string, so Name is never null.
		/// </summary>
		public string Name { get { return Core?.Name ?? obj?.ToString() ?? string.Empty; } }
		public string Comment { get { return Core?.Comment ?? string.Empty; } }

		public bool IsSelected
		{
			get
			{
				return isselected;
			}
			set
			{
				_SetIsSelected( value );
			}
		}
		protected void _SetIsSelected( bool value )
		{
			isselected = value;

			// The selection is pushed down into the wrapped core before listeners are notified, so
			// both agree when handlers run.
			if ( Core != null ) Core.IsSelected = value;

			IvProp( "IsSelected" );
		}

		public IMComboBoxHit Hit( string text )
		{
			// With text-only matching, the name is searched ignoring case. For example, the name
			// "Apple" with the text "ap" gives Start 0, Count 2 and RemainText "ple". RemainText
			// is filled only for a prefix match shorter than the name; a missing parent counts as
			// not text-only.
			if ( parent?.IsHitTextOnly ?? false )
			{
				int index = Name.IndexOf( text , System.StringComparison.CurrentCultureIgnoreCase );
				if ( index < 0 ) return null;

				return new MComboBoxHit( this )
				{
					Start = index ,
					Count = text.Length ,
					RemainText = ( index == 0 && text.Length < Name.Length ) ? Name.Substring( text.Length ) : string.Empty ,
				};
			}

			return Core?.Hit( text );
		}

		//=======================================================================================//
		// イベント
		//=======================================================================================//

		public event PropertyChangedEventHandler PropertyChanged;

		protected void IvProp( string name )
		{
			PropertyChanged?.Invoke( this , new PropertyChangedEventArgs( name ) );
		}

		private void OnPropertyChanged( object sender , PropertyChangedEventArgs e )
		{
			switch ( e.PropertyName )
			{
			case "Name":
				IvProp( "Name" );
				return;
			case "Comment":
				IvProp( "Comment" );
				return;
			}
		}
	}
}
