/*
 * Lets the user choose how a route is replayed, and Mode decides which one of three panels is
 * visible: the mode selection, the G-code file tree or the theme buttons. Mode buttons switch to
 * G-code or theme mode, or raise JogStarted without changing Mode. The G-code tree is rebuilt from
 * the current G-code collection each time it becomes visible, and confirming a file raises
 * GFileSelected. Choosing a theme stores it in Theme and then raises ThemeStarted. Return buttons
 * set Mode back to None, and replacing RobotList selects its first robot.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.MotionControls.GCode;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.UI.TreeViews;

namespace Draverio.View.UDVs.Visuals
{
    /// <summary>
    /// 経路再生の選択肢コントロール
    /// </summary>
    public partial class UDVRouteSimulateSelector : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UDVRouteSimulateSelector()
        {
            // InitializeComponent builds the XAML part, including SP_ModeSelect, DP_GCodes,
            // SP_ThemeSelect and TV_GCodes, which the handlers below use, so it must run before
            // any of them.
            InitializeComponent();
        }

        // プロパティ類
        #region Property

        /// <summary>
        /// モードのプロパティの定義
        /// </summary>
        public static readonly DependencyProperty ModeProperty =
            DependencyProperty.Register(
                nameof(Mode),
                typeof(Enum_RouteSimulateMode),
                typeof(UDVRouteSimulateSelector),
                new PropertyMetadata(
                    Enum_RouteSimulateMode.None,
                    new PropertyChangedCallback(OnPropertyChanged_Mode)));

        /// <summary>
        /// モード
        /// </summary>
        public Enum_RouteSimulateMode Mode
        {
            // Mode defaults to None. WPF calls the change callback only when the value actually
            // changes, so the default never runs OnModeChanged, and setting the same mode again is
            // ignored.
            get
            {
                return (Enum_RouteSimulateMode)GetValue(ModeProperty);
            }
            set
            {
                SetValue(ModeProperty, value);
            }
        }

        /// <summary>
        /// モード変更時の処理を書くところ(static)
        /// </summary>
        private static void OnPropertyChanged_Mode(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            // 変更処理へ
            if (d is UDVRouteSimulateSelector) { ((UDVRouteSimulateSelector)d).OnModeChanged(e); }
        }

        /// <summary>
        /// モード変更時の処理を書くところ
        /// </summary>
        protected virtual void OnModeChanged(DependencyPropertyChangedEventArgs e)
        {
            // Each mode shows exactly one panel: None shows the mode selection, GCode the file
            // tree and Theme the theme buttons, and any other value collapses all three.
            // Collapsing DP_GCodes here is what lets DP_GCodes_IsVisibleChanged rebuild the tree
            // the next time GCode mode is entered.
            SP_ModeSelect.Visibility = (Mode == Enum_RouteSimulateMode.None) ? Visibility.Visible : Visibility.Collapsed;
            DP_GCodes.Visibility = (Mode == Enum_RouteSimulateMode.GCode) ? Visibility.Visible : Visibility.Collapsed;
            SP_ThemeSelect.Visibility = (Mode == Enum_RouteSimulateMode.Theme) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// テーマのプロパティの定義
        /// </summary>
        public static readonly DependencyProperty ThemeProperty =
            DependencyProperty.Register(
                nameof(Theme),
                typeof(Enum_RouteTheme),
                typeof(UDVRouteSimulateSelector),
                new PropertyMetadata(
                    Enum_RouteTheme.KnifeHorizontalMove_MaterialRotate,
                    new PropertyChangedCallback(OnPropertyChanged_Theme)));

        /// <summary>
        /// テーマ
        /// </summary>
        public Enum_RouteTheme Theme
        {
            // Theme defaults to KnifeHorizontalMove_MaterialRotate and is written by the theme
            // buttons just before ThemeStarted is raised.
            get
            {
                return (Enum_RouteTheme)GetValue(ThemeProperty);
            }
            set
            {
                SetValue(ThemeProperty, value);
            }
        }

        /// <summary>
        /// テーマ変更時の処理を書くところ(static)
        /// </summary>
        private static void OnPropertyChanged_Theme(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            // 変更処理へ
            if (d is UDVRouteSimulateSelector) { ((UDVRouteSimulateSelector)d).OnThemeChanged(e); }
        }

        /// <summary>
        /// テーマ変更時の処理を書くところ
        /// </summary>
        protected virtual void OnThemeChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// ロボットが居ているかどうかのプロパティの定義
        /// </summary>
        public static readonly DependencyProperty HasRobotProperty =
            DependencyProperty.Register(
                nameof(HasRobot),
                typeof(bool),
                typeof(UDVRouteSimulateSelector),
                new PropertyMetadata(
                    false,
                    new PropertyChangedCallback(OnPropertyChanged_HasRobot)));

        /// <summary>
        /// ロボットが居ているかどうか
        /// </summary>
        public bool HasRobot
        {
            get
            {
                return (bool)GetValue(HasRobotProperty);
            }
            set
            {
                SetValue(HasRobotProperty, value);
            }
        }

        /// <summary>
        /// ロボットが居ているかどうか変更時の処理を書くところ(static)
        /// </summary>
        private static void OnPropertyChanged_HasRobot(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            // 変更処理へ
            if (d is UDVRouteSimulateSelector) { ((UDVRouteSimulateSelector)d).OnHasRobotChanged(e); }
        }

        /// <summary>
        /// ロボットが居ているかどうか変更時の処理を書くところ
        /// </summary>
        protected virtual void OnHasRobotChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// ロボットリストのプロパティの定義
        /// </summary>
        public static readonly DependencyProperty RobotListProperty =
            DependencyProperty.Register(
                nameof(RobotList),
                typeof(IList<UDVRobot>),
                typeof(UDVRouteSimulateSelector),
                new PropertyMetadata(
                    new List<UDVRobot>(),
                    new PropertyChangedCallback(OnPropertyChanged_RobotList)));

        /// <summary>
        /// ロボットリスト
        /// </summary>
        public IList<UDVRobot> RobotList
        {
            // Only replacing the list, not adding items to the same list, changes the property
            // value and runs OnRobotListChanged. That method moves SelectedRobot to the first
            // robot: for [A, B] it becomes A, and for an empty or null list it becomes null.
            get
            {
                return (IList<UDVRobot>)GetValue(RobotListProperty);
            }
            set
            {
                SetValue(RobotListProperty, value);
            }
        }

        /// <summary>
        /// ロボットリスト変更時の処理を書くところ(static)
        /// </summary>
        private static void OnPropertyChanged_RobotList(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            // 変更処理へ
            if (d is UDVRouteSimulateSelector) { ((UDVRouteSimulateSelector)d).OnRobotListChanged(e); }
        }

        /// <summary>
        /// ロボットリスト変更時の処理を書くところ
        /// </summary>
        protected virtual void OnRobotListChanged(DependencyPropertyChangedEventArgs e)
        {
            // 先頭を選択
            SelectedRobot = RobotList?.FirstOrDefault();
        }

        /// <summary>
        /// 選択されたロボットのプロパティの定義
        /// </summary>
        public static readonly DependencyProperty SelectedRobotProperty =
            DependencyProperty.Register(
                nameof(SelectedRobot),
                typeof(UDVRobot),
                typeof(UDVRouteSimulateSelector),
                new PropertyMetadata(
                    null,
                    new PropertyChangedCallback(OnPropertyChanged_SelectedRobot)));

        /// <summary>
        /// 選択されたロボット
        /// </summary>
        public UDVRobot SelectedRobot
        {
            // SelectedRobot starts as null and is overwritten whenever RobotList is replaced; it
            // can also be set directly.
            get
            {
                return (UDVRobot)GetValue(SelectedRobotProperty);
            }
            set
            {
                SetValue(SelectedRobotProperty, value);
            }
        }

        /// <summary>
        /// 選択されたロボット変更時の処理を書くところ(static)
        /// </summary>
        private static void OnPropertyChanged_SelectedRobot(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            // 変更処理へ
            if (d is UDVRouteSimulateSelector) { ((UDVRouteSimulateSelector)d).OnSelectedRobotChanged(e); }
        }

        /// <summary>
        /// 選択されたロボット変更時の処理を書くところ
        /// </summary>
        protected virtual void OnSelectedRobotChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion


        /// <summary>
        /// Gファイルが選択されたときのイベント
        /// </summary>
        public event SelectedGFileEventHandler GFileSelected;


        /// <summary>
        /// G-Codeを選択する
        /// </summary>
        /// <param name="item"></param>
        public void Select(GCodeTreeItem item)
        {
            // With no subscribers, the null-conditional call skips the whole invocation, including
            // its arguments. So item is only dereferenced, through its GFile, when someone is
            // listening.
            this.GFileSelected?.Invoke(this, new SelectedGFileEventArgs(item.GFile));
        }


        // イベント
        /// <summary>
        /// テーマ開始イベント
        /// </summary>
        public event RoutedEventHandler ThemeStarted;

        /// <summary>
        /// ジョグ開始イベント
        /// </summary>
        public event RoutedEventHandler JogStarted;


        /// <summary>
        /// モード選択のボタンが押されたときの処理
        /// </summary>
        private void UDVRouteSimulateModeButton_Click(object sender, RoutedEventArgs e)
        {
            // アクションでなかったら帰る
            if (!(sender is UDVRouteSimulateModeButton)) { return; }

            // 強制型変換
            var tmp = (UDVRouteSimulateModeButton)sender;
            // Only GCode and Theme become the stored Mode. Jog fires JogStarted and leaves the
            // mode selection visible, and None or any other value falls through doing nothing.
            switch (tmp.Mode)
            {

                // 別のモードのとき、モードを変える
                case Enum_RouteSimulateMode.GCode:
                case Enum_RouteSimulateMode.Theme:
                // Setting Mode runs OnModeChanged, which hides the mode selection and shows the
                // chosen panel.
                Mode = tmp.Mode;
                break;

                // ジョグのとき、ジョグが押されたことをセットする
                case Enum_RouteSimulateMode.Jog:
                JogStarted?.Invoke(this, e);
                break;
            }
        }

        /// <summary>
        /// テーマのボタンが押されたときの処理
        /// </summary>
        private void UDVRouteThemeButton_Click(object sender, RoutedEventArgs e)
        {
            // アクションでなかったら帰る
            if (!(sender is UDVRouteThemeButton)) { return; }

            // 強制型変換
            var tmp = (UDVRouteThemeButton)sender;
            // Theme is stored before ThemeStarted is raised so handlers read the newly chosen
            // theme. ThemeStarted fires even when the same theme is picked again, although
            // OnThemeChanged then does not run.
            Theme = tmp.Theme;
            ThemeStarted?.Invoke(this, e);
        }

        /// <summary>
        /// G-Codeモードになったとき
        /// </summary>
        private void DP_GCodes_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // trueになったら
            if (!(bool)e.OldValue && (bool)e.NewValue)
            {
                // ツリーの設定を行う
                var gcs = (App.MC.Pro ?? App.MC.HelpPro)?.MC?.GCC;
                // Reached only on the hidden-to-visible change, that is, on entering GCode mode.
                // HelpPro is consulted only when Pro itself is null, and a null at any step leaves
                // the tree as it was.
                if (gcs != null)
                {
                    var tvc = TV_GCodes.Core;
                    TV_GCodes.IsFreeze = true;
                    // The tree is cleared and refilled on every entry into GCode mode, so it
                    // reflects the collection at that moment. IsFreeze stays true from before the
                    // clear until after the last file is placed.
                    tvc.Clear();  // クリア
                    // For each file, GetFromPath, given GCodeTreeItem.CreateFolder and true,
                    // returns the node for the file's TreePath, and that node's Data is replaced
                    // by a new item for the file.
                    foreach (var gfile in gcs.Files)
                    {
                        // ツリーコアを取得
                        var tmp = tvc.GetFromPath(gfile.TreePath, GCodeTreeItem.CreateFolder, true);
                        // ツリーに表示する用のデータをセットする
                        var itm = GCodeTreeItem.Create(gfile);
                        // Each item is given this control as its Selector, linking the tree entry
                        // back to the control that raises GFileSelected.
                        itm.Selector = this;
                        tmp.Data = itm;
                    }
                    TV_GCodes.IsFreeze = false;
                }
            }
        }

        /// <summary>
        /// ファイルが選択されたとき
        /// </summary>
        private void BN_GCode_Deside_Click(object sender, RoutedEventArgs e)
        {
            // G-Codeでないならば何もしない
            var gitm = TV_GCodes.SelectedItem?.Data as GCodeTreeItem;
            // Nothing selected, or a node whose Data is not a GCodeTreeItem, leaves GFileSelected
            // unraised.
            if (gitm == null) { return; }
            // 選択処理へ
            this.Select(gitm);
        }

        /// <summary>
        /// 選択モードを外す
        /// </summary>
        private void BN_GCode_Return_Click(object sender, RoutedEventArgs e)
        {
            // 何もなしモードへ
            Mode = Enum_RouteSimulateMode.None;
        }

        /// <summary>
        /// 選択モードを外す
        /// </summary>
        private void BN_Theme_Return_Click(object sender, RoutedEventArgs e)
        {
            // 何もなしモードへ
            Mode = Enum_RouteSimulateMode.None;
        }

    }
}
