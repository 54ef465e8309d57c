/*
 * Shows one ProgressItem, bound as the DataContext, by copying its text, status and percentage
 * into the text, colour, progress bar, buttons and an optional password box. When the DataContext
 * changes, the view moves its PropertyChanged subscription from the old item to the new one and
 * redraws, and every later item change redraws through Update. On becoming visible it registers
 * with the nearest ProgressScheduleDialog ancestor, and it unregisters when hidden. Button clicks
 * are forwarded to the item's Parent dialog.
 */
using System.ComponentModel;

using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls;

namespace Draverio.Dialogs.Progresses
{
    //진행 항목 UI
    public partial class ProgressItemView : UserControl
    {
        //구역 -------------------------------------------------------------
        #region 변수

        //고정 변수
        protected static readonly Brush Brush_Warning, Brush_Error;

        //비고정 변수
        private ProgressScheduleDialog dialog;

        //UI
        private Draverio.Common.UI.MPasswordBox ui_pswd;

        #endregion
        //구역 -------------------------------------------------------------
        #region 생성, 전원

        //정적 생성자
        static ProgressItemView()
        {
            // The warning and error text colours are built once and shared by every instance.
            Brush_Warning = new SolidColorBrush(new Color() { A = 255, R = 84, G = 82, B = 9});
            Brush_Error = new SolidColorBrush(new Color() { A = 255, R = 109, G = 7, B = 5 });
            // Frozen brushes are read-only, which lets the shared static instances be used by any
            // control on any thread.
            Brush_Warning.Freeze();
            Brush_Error.Freeze();
        }

        //생성자
        public ProgressItemView()
        {
            InitializeComponent();
        }

        #endregion
        //구역 -------------------------------------------------------------
        #region 항목

        //코어
        public ProgressItem Core {
            // This is null when the DataContext is not a ProgressItem; Update then finds every
            // status test false and shows empty black text, a zero hidden bar and hidden buttons.
            get { return DataContext as ProgressItem; }
        }

        //갱신
        public void Update()
        {
            //텍스트
            TL_Text.Text = this.Core?.Text ?? string.Empty;
            // Error gives bold dark red text, Warning gives dark yellow text, and every other
            // status gives black text.
            TL_Text.Foreground = 
                this.Core?.Status == Enum_ProgressStatus.Error ? Brush_Error :
                this.Core?.Status == Enum_ProgressStatus.Warning ? Brush_Warning : Brushes.Black;
            TL_Text.FontWeight =
                this.Core?.Status == Enum_ProgressStatus.Error ? FontWeights.Bold : FontWeights.Normal;

            //진행 막대
            UI_Bar.Percentage = this.Core?.Percentage ?? 0;
            // The bar is visible only for Scrolling and Percentage, and only Scrolling sets
            // IsScrolling.
            UI_Bar.IsScrolling = this.Core?.Status == Enum_ProgressStatus.Scrolling;
            UI_Bar.Visibility =
                this.Core?.Status == Enum_ProgressStatus.Scrolling ||
                this.Core?.Status == Enum_ProgressStatus.Percentage ? Visibility.Visible : Visibility.Hidden;

            //선택
            BN_Yes.Visibility =
                this.Core?.Status == Enum_ProgressStatus.Yes ||
                this.Core?.Status == Enum_ProgressStatus.YesNo ||
                this.Core?.Status == Enum_ProgressStatus.Password ||
                this.Core?.Status == Enum_ProgressStatus.Finish ? Visibility.Visible : Visibility.Hidden;
            // The No button appears only for YesNo and Password, so Yes and Finish show a single
            // button.
            BN_No.Visibility =
                this.Core?.Status == Enum_ProgressStatus.YesNo ||
                this.Core?.Status == Enum_ProgressStatus.Password ? Visibility.Visible : Visibility.Hidden;
            // DoneYes, DoneNo and Done each show exactly one of the three result labels.
            TL_Yes.Visibility = this.Core?.Status == Enum_ProgressStatus.DoneYes ? Visibility.Visible : Visibility.Hidden;
            TL_No.Visibility = this.Core?.Status == Enum_ProgressStatus.DoneNo ? Visibility.Visible : Visibility.Hidden;
            TL_Ok.Visibility = this.Core?.Status == Enum_ProgressStatus.Done ? Visibility.Visible : Visibility.Hidden;
            // Finish relabels the Yes button with Dialog_Finish; every other status uses
            // Dialog_Ensure.
            BN_Yes.Content = this.Core?.Status == Enum_ProgressStatus.Finish ?
                Draverio.Common.Properties.Resources.Dialog_Finish : Draverio.Common.Properties.Resources.Dialog_Ensure;

            //비밀번호
            if (this.Core?.Status == Enum_ProgressStatus.Password && ui_pswd == null)
            {
                // The password box is created the first time a Password status is seen and is kept
                // afterwards; later statuses only hide it.
                ui_pswd = new Draverio.Common.UI.MPasswordBox();
                ui_pswd.Width = 240;
                ui_pswd.Height = 23;
                ui_pswd.Margin = new Thickness(4, 0, 0, 0);
                ui_pswd.HorizontalAlignment = HorizontalAlignment.Left;
                ui_pswd.VerticalAlignment = VerticalAlignment.Center;
                Grid.SetColumn(ui_pswd, 0);
                GD_Main.Children.Add(ui_pswd);
            }
            // Until the box exists, TL_Text visibility is left alone, and once it exists the box
            // and TL_Text are never visible at the same time.
            if (ui_pswd != null)
            {
                ui_pswd.Visibility = this.Core?.Status == Enum_ProgressStatus.Password ? Visibility.Visible : Visibility.Hidden;
                TL_Text.Visibility = this.Core?.Status == Enum_ProgressStatus.Password ? Visibility.Hidden : Visibility.Visible;
            }
        }

        #endregion
        //구역 -------------------------------------------------------------
        #region 속성

        //속성이 바뀌었을 때
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            //항목 교체되었을 경우
            if (e.Property == DataContextProperty)
            {
                //재설정
                if (e.OldValue is ProgressItem) ((ProgressItem)e.OldValue).PropertyChanged -= OnCorePropertyChanged;
                // Unsubscribing the old item first keeps a replaced item from redrawing this view.
                if (e.NewValue is ProgressItem) ((ProgressItem)e.NewValue).PropertyChanged += OnCorePropertyChanged;

                //갱신
                Update();
            }

            //보이기 상태가 변했을 경우
            if (e.Property == IsVisibleProperty)
            {
                //보이기 상태
                if (!(bool)e.OldValue && (bool)e.NewValue)
                {
                    // The found dialog is stored so that the hide branch removes the view from the
                    // same dialog it was added to.
                    dialog = this.FindAncestor<ProgressScheduleDialog>();
                    dialog?.ItemView_Add(this);
                }

                //보이지 않기 상태
                if ((bool)e.OldValue && !(bool)e.NewValue)
                {
                    dialog?.ItemView_Remove(this);
                    // Clearing the reference makes the next show look up the ancestor again.
                    if (dialog != null) dialog = null; ;
                }
            }
        }

        //코어 속성이 바뀌었을 때
        void OnCorePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change triggers a full redraw, whichever property changed.
            Update();
        }

        #endregion
        //구역 -------------------------------------------------------------
        #region 클릭

        //예
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            //예외 : 비밀번호
            if (this.Core?.Status == Enum_ProgressStatus.Password)
            {
                // For Password status, the typed password is sent to the dialog in place of
                // InvokeYes; the box exists here because Update created it when Password was set.
                this.Core?.Parent?.SubmitPassword(ui_pswd.Password);
            }

            //예외 : 일반
            else
            {
                this.Core?.Parent?.InvokeYes();
            }
        }

        //아니오
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            // The No button always calls InvokeNo, whether the status is YesNo or Password.
            this.Core?.Parent?.InvokeNo();
        }

        #endregion
    }
}
