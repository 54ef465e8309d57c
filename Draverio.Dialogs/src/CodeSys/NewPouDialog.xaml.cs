/*
 * A WPF user control that works as a dialog for naming a POU and choosing its type and programming
 * language. The chosen values live in dependency properties, which the caller can read or bind.
 * Each property is kept in step with its radio buttons in both directions: a checked radio button
 * sets the property, and a changed property checks the matching radio button. Assigning Lad
 * switches the dialog to a fixed name taken from that object. The Yes and No buttons only raise
 * events; acting on the result and closing the dialog is left to the handlers.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.Commands;
using Draverio.Common.Dialogs;
using Draverio.Common.Programs;
using Draverio.Common.Programs.CodeSys;

namespace Draverio.Dialogs.CodeSys
{
    /// <summary>
    /// NewPouDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class NewPouDialog : UserControl, IDialog
    {
        /// <summary>
        /// POUまたはactionの編集対象
        /// </summary>
        public static readonly DependencyProperty LadProperty =
            DependencyProperty.Register(
              "Lad",
              typeof(Draverio.Common.Programs.Ladders.ILad),
              typeof(NewPouDialog),
              new PropertyMetadata(null, OnPropertyChanged_Lad)
            );
        /// <summary>
        /// A non-null value copies its Name into PouName and locks the name box and the No button.
        /// Null clears the name and unlocks both. Because the default is null and WPF does not run
        /// change callbacks for default values, the controls keep their XAML state until Lad is
        /// first assigned.
        /// </summary>
        public Draverio.Common.Programs.Ladders.ILad Lad
        {
            get { return (Draverio.Common.Programs.Ladders.ILad)GetValue(LadProperty); }
            set { SetValue(LadProperty, value); }
        }
        private static void OnPropertyChanged_Lad(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is NewPouDialog dialog) dialog.OnLadChanged(e);
        }
        /// <summary>
        /// The name is copied once, when Lad changes, so later changes to Lad.Name are not shown
        /// unless Lad is assigned again.
        /// </summary>
        protected virtual void OnLadChanged(
          DependencyPropertyChangedEventArgs e
        )
        {
            if (Lad != null)
            {
                this.PouName = Lad.Name;
                this.TX_Name.IsEnabled = false;

                // A disabled button raises no Click, so the No event cannot fire from this button
                // while a Lad is set.
                this.BN_No.IsEnabled = false;
            }
            else
            {
                this.PouName = string.Empty;
                this.TX_Name.IsEnabled = true;

                this.BN_No.IsEnabled = true;
            }
        }

        /// <summary>
        /// POUの名称
        /// </summary>
        public static readonly DependencyProperty PouNameProperty =
            DependencyProperty.Register(
              "PouName",
              typeof(string),
              typeof(NewPouDialog),
              new PropertyMetadata(string.Empty, OnPropertyChanged_PouName)
            );
        /// <summary>
        /// Defaults to an empty string. When Lad is set, this holds Lad's name; otherwise it holds
        /// whatever the name box writes through its binding.
        /// </summary>
        public string PouName
        {
            get { return (string)GetValue(PouNameProperty); }
            set { SetValue(PouNameProperty, value); }
        }
        private static void OnPropertyChanged_PouName(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is NewPouDialog dialog) dialog.OnPouNameChanged(e);
        }
        /// <summary>
        /// Empty hook that runs only when the value actually changes; subclasses may override it.
        /// </summary>
        protected virtual void OnPouNameChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// 選択されたPOUの種類
        /// </summary>
        public static readonly DependencyProperty SelectedPouTypeProperty =
            DependencyProperty.Register(
              "SelectedPouType",
              typeof(Enum_Pou),
              typeof(NewPouDialog),
              new PropertyMetadata(Enum_Pou.Function, OnPropertyChanged_SelectedPouType)
            );
        /// <summary>
        /// The default is Function. The change callback does not run for the default value, so the
        /// initial radio button state comes from the XAML.
        /// </summary>
        public Enum_Pou SelectedPouType
        {
            get { return (Enum_Pou)GetValue(SelectedPouTypeProperty); }
            set { SetValue(SelectedPouTypeProperty, value); }
        }
        private static void OnPropertyChanged_SelectedPouType(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is NewPouDialog dialog) dialog.OnSelectedPouTypeChanged(e);
        }
        /// <summary>
        /// This does not loop. For example, setting Program checks RB_02, whose Checked handler
        /// sets Program again. WPF skips the callback when the new value equals the old one, so the
        /// chain stops there. A value not covered by the three cases leaves every radio button as
        /// it is.
        /// </summary>
        protected virtual void OnSelectedPouTypeChanged(DependencyPropertyChangedEventArgs e)
        {
            switch (SelectedPouType)
            {
                case Enum_Pou.Function:
                    this.RB_00.IsChecked = true;
                    break;
                case Enum_Pou.FunctionBlock:
                    this.RB_01.IsChecked = true;
                    break;
                case Enum_Pou.Program:
                    this.RB_02.IsChecked = true;
                    break;
            }
        }

        /// <summary>
        /// プログラムの記述言語
        /// </summary>
        public static readonly DependencyProperty SelectedProgStyleProperty =
            DependencyProperty.Register(
              "SelectedProgStyle",
              typeof(Enum_PouProgStyle),
              typeof(NewPouDialog),
              new PropertyMetadata(Enum_PouProgStyle.FBD, OnPropertyChanged_SelectedProgStyle)
            );
        public Enum_PouProgStyle SelectedProgStyle
        {
            get { return (Enum_PouProgStyle)GetValue(SelectedProgStyleProperty); }
            set { SetValue(SelectedProgStyleProperty, value); }
        }
        private static void OnPropertyChanged_SelectedProgStyle(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is NewPouDialog dialog) dialog.OnSelectedProgStyleChanged(e);
        }
        protected virtual void OnSelectedProgStyleChanged(DependencyPropertyChangedEventArgs e)
        {
            // This mirrors the six Checked handlers below. RB_10 to RB_15 map in order to LD, FBD,
            // IL, ST, SFC and CFC. A new language needs a radio button, a handler and a case here,
            // or the two sides drift apart.
            switch (SelectedProgStyle)
            {
                case Enum_PouProgStyle.LD:
                    this.RB_10.IsChecked = true;
                    break;
                case Enum_PouProgStyle.FBD:
                    this.RB_11.IsChecked = true;
                    break;
                case Enum_PouProgStyle.IL:
                    this.RB_12.IsChecked = true;
                    break;
                case Enum_PouProgStyle.ST:
                    this.RB_13.IsChecked = true;
                    break;
                case Enum_PouProgStyle.SFC:
                    this.RB_14.IsChecked = true;
                    break;
                case Enum_PouProgStyle.CFC:
                    this.RB_15.IsChecked = true;
                    break;
            }
        }


        /// <summary>
        /// POUの種類が選択可能か
        /// </summary>
        public static readonly DependencyProperty IsEditablePouTypeProperty =
            DependencyProperty.Register(
              "IsEditablePouType",
              typeof(bool),
              typeof(NewPouDialog),
              new PropertyMetadata(true, OnPropertyChanged_IsEditablePouType)
            );
        /// <summary>
        /// Defaults to true. Its change hook is empty, so any effect on the radio buttons has to
        /// come from bindings or overrides.
        /// </summary>
        public bool IsEditablePouType
        {
            get { return (bool)GetValue(IsEditablePouTypeProperty); }
            set { SetValue(IsEditablePouTypeProperty, value); }
        }
        private static void OnPropertyChanged_IsEditablePouType(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is NewPouDialog dialog) dialog.OnIsEditablePouTypeChanged(e);
        }
        protected virtual void OnIsEditablePouTypeChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// プログラムの記述言語が選択可能か
        /// </summary>
        public static readonly DependencyProperty IsEditableProgStyleProperty =
            DependencyProperty.Register(
              "IsEditableProgStyle",
              typeof(bool),
              typeof(NewPouDialog),
              new PropertyMetadata(true, OnPropertyChanged_IsEditableProgStyle)
            );
        /// <summary>
        /// Same pattern as IsEditablePouType, but for the language choice.
        /// </summary>
        public bool IsEditableProgStyle
        {
            get { return (bool)GetValue(IsEditableProgStyleProperty); }
            set { SetValue(IsEditableProgStyleProperty, value); }
        }
        private static void OnPropertyChanged_IsEditableProgStyle(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is NewPouDialog dialog) dialog.OnIsEditableProgStyleChanged(e);
        }
        protected virtual void OnIsEditableProgStyleChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Looks up the localized title on every get, so a change to the string table is picked up
        /// the next time the title is read.
        /// </summary>
        public object Title => Common.App.LS["Dialog.CodeSys.NewPou"];

        public NewPouDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raised with this control as sender, so handlers can read PouName, SelectedPouType and
        /// SelectedProgStyle from it.
        /// </summary>
        public event RoutedEventHandler Yes;

        /// <summary>
        /// Raised the same way as Yes, but never while a Lad is set, because the No button is then
        /// disabled.
        /// </summary>
        public event RoutedEventHandler No;


        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // Passes the button's own event args through instead of creating new ones.
            Yes?.Invoke(this, e);
        }

        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }

        /// <summary>
        /// Each of these handlers maps one radio button to one Enum_Pou value, the reverse of the
        /// switch in OnSelectedPouTypeChanged. Keep the two in the same order.
        /// </summary>
        private void RB_00_Checked(object sender, RoutedEventArgs e)
        {
            this.SelectedPouType = Enum_Pou.Function;
        }

        private void RB_01_Checked(object sender, RoutedEventArgs e)
        {
            this.SelectedPouType = Enum_Pou.FunctionBlock;
        }

        private void RB_02_Checked(object sender, RoutedEventArgs e)
        {
            this.SelectedPouType = Enum_Pou.Program;
        }

        /// <summary>
        /// Language handlers: each writes one Enum_PouProgStyle value, and the property callback
        /// then checks the same button again with no further change.
        /// </summary>
        private void RB_10_Checked(object sender, RoutedEventArgs e)
        {
            this.SelectedProgStyle = Enum_PouProgStyle.LD;
        }

        private void RB_11_Checked(object sender, RoutedEventArgs e)
        {
            this.SelectedProgStyle = Enum_PouProgStyle.FBD;
        }

        private void RB_12_Checked(object sender, RoutedEventArgs e)
        {
            this.SelectedProgStyle = Enum_PouProgStyle.IL;
        }

        private void RB_13_Checked(object sender, RoutedEventArgs e)
        {
            this.SelectedProgStyle = Enum_PouProgStyle.ST;
        }

        private void RB_14_Checked(object sender, RoutedEventArgs e)
        {
            this.SelectedProgStyle = Enum_PouProgStyle.SFC;
        }

        private void RB_15_Checked(object sender, RoutedEventArgs e)
        {
            this.SelectedProgStyle = Enum_PouProgStyle.CFC;
        }
    }
}
