/*
 * Extends the standard ComboBox with its own style, four dependency properties and hover, press
 * and open behaviour wired to parts of its template. An Error value drives the Decoration
 * property, and each selection change copies the selected item's text into InputtedText. After the
 * template is applied, the text box, cover border and down button are located by part name. The
 * cover's mouse events repaint its border through UpdateCover, and a press on the cover or a click
 * on the button opens the drop-down. Wheel input is marked handled while the list is closed.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;

using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.UI.ComboBoxs;
using Draverio.Extensions.Interfaces;
using Draverio.UDVs.Interfaces;

namespace Draverio.Common.UI
{
    public class MComboBox : ComboBox
    {
        /// <summary>
        /// Shared by every instance and read by UpdateCover on each mouse event, so replacing one
        /// brush changes all combo boxes from their next update.
        /// </summary>
        public static Brush BorderBrush_MouseOver = new SolidColorBrush ( Color.FromArgb ( 255 , 104 , 113 , 215 ) );
        public static Brush BorderBrush_MouseDown = new SolidColorBrush ( Color.FromArgb ( 255 , 24 , 17 , 114 ) );

        /// <summary>
        /// The readonly property fields below can only be assigned here, and registration runs once
        /// before any instance reads them.
        /// </summary>
        static MComboBox ()
        {
            // A null default Error is treated by OnErrorChanged the same as an error of kind None.
            ErrorProperty = DependencyProperty.Register ( "Error" , typeof ( MComboBoxError ) , typeof ( MComboBox ) , new PropertyMetadata ( null , OnPropertyChanged_Error ) );
            DecorationProperty = DependencyProperty.Register ( "Decoration" , typeof ( Enum_MTextDecoration ) , typeof ( MComboBox ) , new PropertyMetadata ( Enum_MTextDecoration.None , OnPropertyChanged_Decoration ) );
            IsHitTextOnlyProperty = DependencyProperty.Register ( "IsHitTextOnly" , typeof ( bool ) , typeof ( MComboBox ) , new PropertyMetadata ( true , OnPropertyChanged_IsHitTextOnly ) );
            InputtedTextProperty = DependencyProperty.Register ( "InputtedText" , typeof ( string ) , typeof ( MComboBox ) , new PropertyMetadata ( string.Empty , OnPropertyChanged_InputtedText ) );

            // With no default style key, the constructor assigns the style itself.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata ( typeof ( MComboBox ) , new FrameworkPropertyMetadata ( null ) );
            // These defaults apply only until a style or local value overrides them.
            FrameworkElement.HeightProperty.OverrideMetadata ( typeof ( MComboBox ) , new FrameworkPropertyMetadata ( 22.0 ) );
            Control.PaddingProperty.OverrideMetadata ( typeof ( MComboBox ) , new FrameworkPropertyMetadata ( new Thickness ( 2 , 0 , 2 , 0 ) ) );
            FrameworkElement.MarginProperty.OverrideMetadata ( typeof ( MComboBox ) , new FrameworkPropertyMetadata ( new Thickness ( 1 , 0 , 1 , 0 ) ) );
            FrameworkElement.VerticalAlignmentProperty.OverrideMetadata ( typeof ( MComboBox ) , new FrameworkPropertyMetadata ( VerticalAlignment.Center ) );
            FrameworkElement.HorizontalAlignmentProperty.OverrideMetadata ( typeof ( MComboBox ) , new FrameworkPropertyMetadata ( HorizontalAlignment.Stretch ) );
        }

        public MComboBox ()
        {
            // FindResource throws if no resource with this key is reachable from the element or
            // the application.
            Style = (Style)FindResource ( "Style_MComboBox" );
            VerticalContentAlignment = VerticalAlignment.Stretch;
            HorizontalContentAlignment = HorizontalAlignment.Stretch;

            this.HighestOptimize ( true );
        }

        /// <summary>
        /// The setter is protected, so outside code can read Error but only this class or a
        /// subclass can set it.
        /// </summary>
        public MComboBoxError Error
        {
            get { return (MComboBoxError)GetValue ( ErrorProperty ); }
            protected set { SetValue ( ErrorProperty , value ); }
        }

        private static void OnPropertyChanged_Error ( DependencyObject d , DependencyPropertyChangedEventArgs e )
        {
            if ( d is MComboBox )
            {
                ( (MComboBox)d ).OnErrorChanged ( e );
            }
        }

        protected virtual void OnErrorChanged ( DependencyPropertyChangedEventArgs e )
        {
            // For example, an Error whose E is None, or no Error at all, gives None; any other E
            // gives Error.
            Decoration = Error == null || Error.E == Enum_MComboBoxError.None ? Enum_MTextDecoration.None : Enum_MTextDecoration.Error;
        }

        /// <summary>
        /// Decoration is derived from Error here and is not validated on its own.
        /// </summary>
        public Enum_MTextDecoration Decoration
        {
            get { return (Enum_MTextDecoration)GetValue ( DecorationProperty ); }
            protected set { SetValue ( DecorationProperty , value ); }
        }

        private static void OnPropertyChanged_Decoration ( DependencyObject d , DependencyPropertyChangedEventArgs e )
        {
            if ( d is MComboBox )
            {
                ( (MComboBox)d ).OnDecorationChanged ( e );
            }
        }

        /// <summary>
        /// Empty hook for subclasses that react to a new decoration.
        /// </summary>
        protected virtual void OnDecorationChanged ( DependencyPropertyChangedEventArgs e )
        {
        }

        public bool IsHitTextOnly
        {
            get { return (bool)GetValue ( IsHitTextOnlyProperty ); }
            set { SetValue ( IsHitTextOnlyProperty , value ); }
        }

        private static void OnPropertyChanged_IsHitTextOnly ( DependencyObject d , DependencyPropertyChangedEventArgs e )
        {
            if ( d is MComboBox )
            {
                ( (MComboBox)d ).OnIsHitTextOnlyChanged ( e );
            }
        }

        /// <summary>
        /// Empty hook for subclasses; this class does not read IsHitTextOnly itself.
        /// </summary>
        protected virtual void OnIsHitTextOnlyChanged ( DependencyPropertyChangedEventArgs e )
        {
        }

        public string InputtedText
        {
            get { return (string)GetValue ( InputtedTextProperty ); }
            set { SetValue ( InputtedTextProperty , value ); }
        }

        private static void OnPropertyChanged_InputtedText ( DependencyObject d , DependencyPropertyChangedEventArgs e )
        {
            if ( d is MComboBox )
            {
                ( (MComboBox)d ).OnInputtedTextChanged ( e );
            }
        }

        protected virtual void OnInputtedTextChanged ( DependencyPropertyChangedEventArgs e )
        {
        }

        public static readonly DependencyProperty ErrorProperty;
        public static readonly DependencyProperty DecorationProperty;
        public static readonly DependencyProperty IsHitTextOnlyProperty;
        public static readonly DependencyProperty InputtedTextProperty;

        /// <summary>
        /// Template parts that stay null when the template lacks the named element or it has
        /// another type, so every use checks for null first.
        /// </summary>
        private TextBox ui_text = null;
        private Border ui_cover = null;
        private Button ui_down = null;

        public override void OnApplyTemplate ()
        {
            base.OnApplyTemplate ();

            DependencyObject obj = null;
            // GetTemplateChild returns null for a missing part, and the type test then fails, so
            // the field is left as it was.
            if ( ( obj = GetTemplateChild ( "PART_Text" ) ) is TextBox )
            {
                ui_text = (TextBox)obj;
            }

            if ( ( obj = GetTemplateChild ( "PART_Down" ) ) is Button )
            {
                ui_down = (Button)obj;
            }

            if ( ( obj = GetTemplateChild ( "PART_Cover" ) ) is Border )
            {
                ui_cover = (Border)obj;
            }

            if ( ui_text != null )
            {
                ui_text.MouseDown += new MouseButtonEventHandler ( OnTextMouseDown );
            }

            if ( ui_cover != null )
            {
                ui_cover.MouseEnter += new MouseEventHandler ( OnCoverMouseEnter );
                ui_cover.MouseLeave += new MouseEventHandler ( OnCoverMouseLeave );
                ui_cover.MouseDown += new MouseButtonEventHandler ( OnCoverMouseDown );
                ui_cover.MouseUp += new MouseButtonEventHandler ( OnCoverMouseUp );
            }

            if ( ui_down != null )
            {
                // Replaces any content the template gave the button with the small arrow glyph.
                ui_down.Content = new MComboBox_Arrow_Down ();
                ui_down.Click += new RoutedEventHandler ( OnDownClick );
            }
        }

        /// <summary>
        /// The pressed case is tested first because IsMouseOver is also true while the button is
        /// held. For example, hovering with the left button down gives the dark brush, hovering
        /// alone gives the light one, and leaving the cover clears the border.
        /// </summary>
        protected void UpdateCover ()
        {
            if ( ui_cover == null ) { return; }

            if ( ui_cover.IsMouseOver && Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed )
            {
                ui_cover.BorderBrush = BorderBrush_MouseDown;
            }
            else if ( ui_cover.IsMouseOver )
            {
                ui_cover.BorderBrush = BorderBrush_MouseOver;
            }
            else
            {
                ui_cover.BorderBrush = Brushes.Transparent;
            }
        }

        /// <summary>
        /// Raised after the base handling whenever ItemsSource changes, passing on the same change
        /// arguments.
        /// </summary>
        public event DependencyPropertyChangedEventHandler ItemsSourceChanged = null;

        protected override void OnGotKeyboardFocus ( KeyboardFocusChangedEventArgs e )
        {
            base.OnGotKeyboardFocus ( e );
        }

        protected override void OnPropertyChanged ( DependencyPropertyChangedEventArgs e )
        {
            base.OnPropertyChanged ( e );

            if ( e.Property == ItemsSourceProperty )
            {
                if ( ItemsSourceChanged != null ) { ItemsSourceChanged ( this , e ); }
            }
        }

        protected override void OnSelectionChanged ( SelectionChangedEventArgs e )
        {
            base.OnSelectionChanged ( e );

            // For example, selecting the item 42 sets InputtedText to "42", and clearing the
            // selection sets it to the empty string.
            InputtedText = SelectedItem == null ? string.Empty : SelectedItem.ToString ();
        }

        private void OnTextMouseDown ( object sender , MouseButtonEventArgs e )
        {
        }

        private void OnCoverMouseEnter ( object sender , MouseEventArgs e )
        {
            UpdateCover ();
        }

        private void OnCoverMouseLeave ( object sender , MouseEventArgs e )
        {
            UpdateCover ();
        }

        /// <summary>
        /// The border is updated before anything else so that the pressed brush shows at once.
        /// </summary>
        private void OnCoverMouseDown ( object sender , MouseButtonEventArgs e )
        {
            UpdateCover ();

            // On a non-editable box a press anywhere on the cover opens the list. When it is
            // editable, only the border changes.
            if ( !IsEditable )
            {
                IsDropDownOpen = true;
                return;
            }
        }

        private void OnCoverMouseUp ( object sender , MouseButtonEventArgs e )
        {
            UpdateCover ();
        }

        private void OnDownClick ( object sender , RoutedEventArgs e )
        {
            // Opens the list whether or not the box is editable.
            IsDropDownOpen = true;
        }

        protected override void OnPreviewMouseWheel ( MouseWheelEventArgs e )
        {
            base.OnPreviewMouseWheel ( e );

            // While the list is closed, marking the preview event handled also marks the bubbling
            // wheel event handled, so the combo box does not act on it. While the list is open the
            // wheel passes through unchanged.
            if ( !IsDropDownOpen )
            {
                e.Handled = true;
                return;
            }
            else
            {
                return;
            }
        }
    }

    /// <summary>
    /// Sizes the shared arrow glyph to 8 by 4 for the combo box's down button.
    /// </summary>
    internal class MComboBox_Arrow_Down : MValueBox_Arrow_Down
    {
        public MComboBox_Arrow_Down ()
        {
            this.Width = 8;
            this.Height = 4;
        }
    }
}
