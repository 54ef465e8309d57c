/*
 * Edits one UDV screen or window through a WPF dialog. Setting Core copies its name, ID, brushes
 * and, for a window, its size into the editable New* dependency properties, and shows or hides the
 * size rows. The user edits only those copies, so Core stays untouched until Apply runs. Apply
 * makes the ID and then the name unique among the project's other windows or screens, writes the
 * copies back to Core and, when IsNew is set, adds Core to the project. The two buttons only raise
 * Yes or No, and the host decides what follows.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.UI;
using Draverio.Common.UDVs;

namespace Draverio.View.UDVs.Dialogs {
  /// <summary>
  /// ダイアログ
  /// </summary>
  public partial class UDVScreenSettingDialog: UserControl, IDialog {

    public UDVScreenSettingDialog() {
      // Loads the XAML that creates the RD_, TL_ and VX_ elements, which OnCoreChanged reaches
      // into, so Core must not be set before this call.
      InitializeComponent();
    }

    #region ダイアログのプロパティ

    /// <summary>
    /// Read from App.LS by key on every access, so the caption follows that table rather than a
    /// value fixed at construction.
    /// </summary>
    public object Title { get { return App.LS["UDV.Dialogs.Screen"]; } }

    #endregion

    #region Core

    public IUDVScreen Core {
      get { return (IUDVScreen) GetValue( CoreProperty ); }
      set { SetValue( CoreProperty, value ); }
    }
    /// <summary>
    /// Each change of Core runs OnCoreChanged through this callback, which is how the dialog gets
    /// filled.
    /// </summary>
    public static readonly DependencyProperty CoreProperty =
      DependencyProperty.Register(
        "Core",
        typeof( IUDVScreen ),
        typeof( UDVScreenSettingDialog ),
        new PropertyMetadata( null, OnPropertyChanged_Core )
      );
    private static void OnPropertyChanged_Core( DependencyObject d, DependencyPropertyChangedEventArgs e ) {
      if ( d is UDVScreenSettingDialog ) ((UDVScreenSettingDialog) d).OnCoreChanged( e );
    }
    /// <summary>
    /// When Core becomes null, the New* values keep their previous contents, and only the layout is
    /// reset, to the non-window form.
    /// </summary>
    private void OnCoreChanged( DependencyPropertyChangedEventArgs e ) {
      if ( Core != null ) {
        //共通項目を読み取る
        this.NewName = Core.Name;
        this.NewId = Core.ID;
        this.NewBackground = Core.Background;
        this.NewForeground = Core.Foreground;
        if ( Core is IUDVWindow ) {
          IUDVWindow window = Core as IUDVWindow;
          this.NewWindowWidth = window.Width;
          this.NewWindowHeight = window.Height;
        }
      }

      //ウィンドウだった場合の処理
      if ( Core is IUDVWindow ) {
        // A fixed 26-pixel height, together with Visible, shows the width and height rows only for
        // windows.
        RD_WindowWidth.Height = RD_WindowHeight.Height = new GridLength( 26, GridUnitType.Pixel );
        TL_WindowWidth.Visibility = TL_WindowHeight.Visibility = VX_WindowWidth.Visibility = VX_WindowHeight.Visibility = Visibility.Visible;
      }

      //ウィンドウでは無かった場合の処理
      else {
        // A row height of 0 closes the gap in the grid, and collapsing the controls alone would
        // not close it.
        RD_WindowWidth.Height = RD_WindowHeight.Height = new GridLength( 0, GridUnitType.Pixel );
        TL_WindowWidth.Visibility = TL_WindowHeight.Visibility = VX_WindowWidth.Visibility = VX_WindowHeight.Visibility = Visibility.Collapsed;
      }
    }

    #endregion
    #region IsNew

    public bool IsNew {
      get { return (bool) GetValue( IsNewProperty ); }
      set { SetValue( IsNewProperty, value ); }
    }
    /// <summary>
    /// Only Apply reads IsNew: when it is true, Core is added to the project's list; when false,
    /// Core is changed in place.
    /// </summary>
    public static readonly DependencyProperty IsNewProperty =
      DependencyProperty.Register(
        "IsNew",
        typeof( bool ),
        typeof( UDVScreenSettingDialog ),
        new PropertyMetadata( false, OnPropertyChanged_IsNew )
      );
    private static void OnPropertyChanged_IsNew( DependencyObject d, DependencyPropertyChangedEventArgs e ) {
      if ( d is UDVScreenSettingDialog ) ((UDVScreenSettingDialog) d).OnIsNewChanged( e );
    }
    private void OnIsNewChanged( DependencyPropertyChangedEventArgs e ) {

    }

    #endregion

    #region NewName

    public string NewName {
      get { return (string) GetValue( NewNameProperty ); }
      set { SetValue( NewNameProperty, value ); }
    }
    public static readonly DependencyProperty NewNameProperty =
      DependencyProperty.Register(
        "NewName",
        typeof( string ),
        typeof( UDVScreenSettingDialog ),
        new PropertyMetadata( null, OnPropertyChanged_NewName )
      );
    private static void OnPropertyChanged_NewName( DependencyObject d, DependencyPropertyChangedEventArgs e ) {
      if ( d is UDVScreenSettingDialog ) ((UDVScreenSettingDialog) d).OnNewNameChanged( e );
    }
    private void OnNewNameChanged( DependencyPropertyChangedEventArgs e ) {

    }
    #endregion
    #region NewId

    /// <summary>
    /// Defaults to 0 until Core is set. AllocUniqueId starts its search from this value.
    /// </summary>
    public int NewId {
      get { return (int) GetValue( NewIdProperty ); }
      set { SetValue( NewIdProperty, value ); }
    }
    public static readonly DependencyProperty NewIdProperty =
      DependencyProperty.Register(
        "NewId",
        typeof( int ),
        typeof( UDVScreenSettingDialog ),
        new PropertyMetadata( 0, OnPropertyChanged_NewId )
      );
    private static void OnPropertyChanged_NewId( DependencyObject d, DependencyPropertyChangedEventArgs e ) {
      if ( d is UDVScreenSettingDialog ) ((UDVScreenSettingDialog) d).OnNewIdChanged( e );
    }
    private void OnNewIdChanged( DependencyPropertyChangedEventArgs e ) {

    }
    #endregion

    #region NewBackground

    public Brush NewBackground {
      get { return (Brush) GetValue( NewBackgroundProperty ); }
      set { SetValue( NewBackgroundProperty, value ); }
    }
    public static readonly DependencyProperty NewBackgroundProperty =
      DependencyProperty.Register(
        "NewBackground",
        typeof( Brush ),
        typeof( UDVScreenSettingDialog ),
        new PropertyMetadata( null, OnPropertyChanged_NewBackground )
      );
    private static void OnPropertyChanged_NewBackground( DependencyObject d, DependencyPropertyChangedEventArgs e ) {
      if ( d is UDVScreenSettingDialog ) ((UDVScreenSettingDialog) d).OnNewBackgroundChanged( e );
    }
    private void OnNewBackgroundChanged( DependencyPropertyChangedEventArgs e ) {

    }
    #endregion
    #region NewForeground

    public Brush NewForeground {
      get { return (Brush) GetValue( NewForegroundProperty ); }
      set { SetValue( NewForegroundProperty, value ); }
    }
    public static readonly DependencyProperty NewForegroundProperty =
      DependencyProperty.Register(
        "NewForeground",
        typeof( Brush ),
        typeof( UDVScreenSettingDialog ),
        new PropertyMetadata( null, OnPropertyChanged_NewForeground )
      );
    private static void OnPropertyChanged_NewForeground( DependencyObject d, DependencyPropertyChangedEventArgs e ) {
      if ( d is UDVScreenSettingDialog ) ((UDVScreenSettingDialog) d).OnNewForegroundChanged( e );
    }
    private void OnNewForegroundChanged( DependencyPropertyChangedEventArgs e ) {

    }
    #endregion

    #region NewWindowWidth

    public double NewWindowWidth {
      get { return (double) GetValue( NewWindowWidthProperty ); }
      set { SetValue( NewWindowWidthProperty, value ); }
    }
    /// <summary>
    /// The 32.0 default appears only before a window Core is read, because non-window cores never
    /// copy a size in or out.
    /// </summary>
    public static readonly DependencyProperty NewWindowWidthProperty =
      DependencyProperty.Register(
        "NewWindowWidth",
        typeof( double ),
        typeof( UDVScreenSettingDialog ),
        new PropertyMetadata( 32.0, OnPropertyChanged_NewWindowWidth )
      );
    private static void OnPropertyChanged_NewWindowWidth( DependencyObject d, DependencyPropertyChangedEventArgs e ) {
      if ( d is UDVScreenSettingDialog ) ((UDVScreenSettingDialog) d).OnNewWindowWidthChanged( e );
    }
    /// <summary>
    /// An empty virtual hook. A derived dialog can override it to react when the width changes.
    /// </summary>
    protected virtual void OnNewWindowWidthChanged( DependencyPropertyChangedEventArgs e ) {

    }
    #endregion
    #region NewWindowHeight

    public double NewWindowHeight {
      get { return (double) GetValue( NewWindowHeightProperty ); }
      set { SetValue( NewWindowHeightProperty, value ); }
    }
    public static readonly DependencyProperty NewWindowHeightProperty =
      DependencyProperty.Register(
        "NewWindowHeight",
        typeof( double ),
        typeof( UDVScreenSettingDialog ),
        new PropertyMetadata( 32.0, OnPropertyChanged_NewWindowHeight )
      );
    private static void OnPropertyChanged_NewWindowHeight( DependencyObject d, DependencyPropertyChangedEventArgs e ) {
      if ( d is UDVScreenSettingDialog ) ((UDVScreenSettingDialog) d).OnNewWindowHeightChanged( e );
    }
    protected virtual void OnNewWindowHeightChanged( DependencyPropertyChangedEventArgs e ) {

    }
    #endregion


    /// <summary>
    /// IDが重複しない値を割り振る
    /// </summary>
    public void AllocUniqueId( int id_start ) {
      // With no project open, nothing is checked or changed, so Apply writes NewId unchanged.
      IUDVProject udv = App.MC.UDV;
      if ( udv == null ) return;

      //ウィンドウの場合
      if ( Core is IUDVWindow ) {
        IUDVWindow window = Core as IUDVWindow;

        //IDが重複しないようにする
        int id = NewId;
        // The object being edited is skipped by reference, so keeping its own ID does not count as
        // a clash.
        if ( udv.Windows.FirstOrDefault( _window => _window != window && _window.ID == id ) != null ) {
          // The search restarts at id_start, not just past the clash. With windows 1, 2 and 3,
          // NewId 2 and id_start 2, IDs 2 and 3 are taken, so the result is NewId 4 and NewName
          // "Window 4".
          id = id_start;
          while ( udv.Windows.FirstOrDefault( _window => _window != window && _window.ID == id ) != null ) id++;
          NewId = id;
          // Replaces any name the user typed whenever the ID moves. Apply then checks this
          // generated name again in AllocUniqueName.
          NewName = string.Format( "Window {0}", id );
        }
      }

      //スクリーンの場合
      else {
        IUDVScreen screen = Core;

        //IDが重複しないようにする
        int id = NewId;
        // Same rule as the window branch, checked against the screen list and producing "Screen n"
        // names.
        if ( udv.Screens.FirstOrDefault( _screen => _screen != screen && _screen.ID == id ) != null ) {
          id = id_start;
          while ( udv.Screens.FirstOrDefault( _screen => _screen != screen && _screen.ID == id ) != null ) id++;
          NewId = id;
          NewName = string.Format( "Screen {0}", id );
        }
      }
    }

    /// <summary>
    /// 名前が重複しない値を割り振る
    /// </summary>
    public void AllocUniqueName() {
      IUDVProject udv = App.MC.UDV;
      if ( udv == null ) return;

      //ウィンドウの場合
      if ( Core is IUDVWindow ) {
        IUDVWindow window = Core as IUDVWindow;

        //ユニークとなるようにする
        string name = NewName;
        // An empty name falls back to "Window n", built from NewId. Because Apply runs
        // AllocUniqueId first, n is the ID after any reassignment.
        if ( string.IsNullOrEmpty( name ) ) name = string.Format( "Window {0}", NewId );
        if ( udv.Windows.FirstOrDefault( _window => _window != window && _window.Name.Equals( name ) ) != null ) {
          // Suffixes always go onto the base name, never onto each other. If "Main" and "Main_1"
          // are both taken, the result is "Main_2", not "Main_1_1".
          string name_ = name;
          int num = 1;
          while ( true ) {
            name = string.Format( "{0}_{1}", name_, num );
            // Name.Equals is a case-sensitive ordinal comparison, so "main" does not clash with
            // "Main".
            if ( udv.Windows.FirstOrDefault( _window => _window != window && _window.Name.Equals( name ) ) == null ) break;
            num++;
          }
        }

        // Runs even when there is no clash, so an empty name still becomes the generated default.
        NewName = name;
      }

      //スクリーンの場合
      else {
        IUDVScreen screen = Core;

        //ユニークとなるようにする
        string name = NewName;
        if ( string.IsNullOrEmpty( name ) ) name = string.Format( "Screen {0}", NewId );
        if ( udv.Screens.FirstOrDefault( _screen => _screen != screen && _screen.Name.Equals( name ) ) != null ) {
          string name_ = name;
          int num = 1;
          while ( true ) {
            name = string.Format( "{0}_{1}", name_, num );
            if ( udv.Screens.FirstOrDefault( _screen => _screen != screen && _screen.Name.Equals( name ) ) == null ) break;
            num++;
          }
        }

        NewName = name;
      }
    }

    /// <summary>
    /// 反映する
    /// </summary>
    public void Apply() {

      //コアを取得
      IUDVScreen core = Core;
      // With no Core there is nothing to write to, so the dialog's values are dropped.
      if ( core == null ) return;

      //ユニークになるように割り振り直し
      IUDVProject udv = App.MC.UDV;
      // The ID comes first because reassigning it can rewrite NewName. Reversing the two calls
      // could leave a generated name unchecked.
      this.AllocUniqueId( NewId );
      this.AllocUniqueName();

      //共通項目を入力
      core.Name = NewName;
      // Core's fields change here whether or not the object is new, so an existing screen is
      // modified in place.
      core.ID = NewId;
      core.Background = NewBackground;
      core.Foreground = NewForeground;
      if ( core is IUDVWindow ) {
        IUDVWindow window = core as IUDVWindow;
        // The size is written only to windows, which match the rows OnCoreChanged made visible.
        window.Width = NewWindowWidth;
        window.Height = NewWindowHeight;
      }
      
      //新規作成であった場合
      if ( IsNew && udv != null ) {
        // Adding needs both IsNew and an open project. With no project, the object is filled in
        // but not added anywhere.
        if ( core is IUDVWindow ) udv.Windows.Add( core as IUDVWindow );
        else {
          // No dialog or command marks a start screen, so the first screen of a project is its
          // start screen: a run opens it first, and the main tab opens it when it is added.
          if ( !udv.Screens.Any( _screen => _screen.IsStartPoint ) ) core.IsStartPoint = true;
          // The start-point check above runs before this Add, so Core itself is not yet in the
          // list it searches.
          udv.Screens.Add( core );
        }
      }
      
    }

    #region Yes/No

    /// <summary>
    /// 「はい」が押された瞬間に発生する
    /// </summary>
    public event RoutedEventHandler Yes;

    /// <summary>
    /// 「いいえ」が押された瞬間に発生する
    /// </summary>
    public event RoutedEventHandler No;

    /// <summary>
    /// Passes this dialog as the sender along with the button's event arguments. Nothing here
    /// applies or closes the dialog.
    /// </summary>
    private void BN_Yes_Click( object sender, RoutedEventArgs e ) {
      if ( Yes != null ) Yes( this, e );
    }

    /// <summary>
    /// Like Yes, this only raises the event and leaves Core and the edited values as they are.
    /// </summary>
    private void BN_No_Click( object sender, RoutedEventArgs e ) {
      if ( No != null ) No( this, e );
    }

    #endregion
  }
}
