/*
 * Presents a list of IPlaneSystem items in Items and tracks one of them in Core, acting as a
 * dialog through IDialog with Yes, No and Help events. Assigning Items selects its first entry as
 * Core, or null when the list is empty or null. The Yes and No buttons only raise their events.
 * The Help button first asks whether to close the dialog, and the answer decides which close
 * event, if any, comes before Help.
 */
using Draverio.Common;
using Draverio.Common.Programs.Planes;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Projects.Planes
{
  /// <summary>
  /// 直線部システムを管理するダイアログです。
  /// </summary>
  public partial class PolylineSystemDialog : UserControl, Common.Dialogs.IDialog
  {
    /// <summary>
    /// 新しいインスタンスを生成します。
    /// </summary>
    public PolylineSystemDialog()
    {
      InitializeComponent();
    }

    #region プロパティ

    #region Items

    /// <summary>
    /// 管理するアイテム
    /// </summary>
    public IList<IPlaneSystem> Items
    {
      get { return (IList<IPlaneSystem>)GetValue(ItemsProperty); }
      set { SetValue(ItemsProperty, value); }
    }
    /// <summary>
    /// WPF raises the change callback only on an actual change, so the default list never reaches
    /// OnItemsChanged and Core stays null until Items is assigned.
    /// </summary>
    public static readonly DependencyProperty ItemsProperty =
      DependencyProperty.Register("Items", typeof(IList<IPlaneSystem>), typeof(PolylineSystemDialog),
      new PropertyMetadata(new List<IPlaneSystem>(), OnPropertyChanged_Items));
    private static void OnPropertyChanged_Items(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is PolylineSystemDialog) ((PolylineSystemDialog)d).OnItemsChanged(e);
    }
    /// <summary>
    /// Items プロパティが変更されたときに実行されるメソッドです。
    /// </summary>
    protected virtual void OnItemsChanged(DependencyPropertyChangedEventArgs e)
    {
      // For example, Items with three systems sets Core to the first one; an empty list or null
      // gives null.
      Core = Items?.FirstOrDefault();
    }

    #endregion

    #region Core

    /// <summary>
    /// 装置要素
    /// </summary>
    public IPlaneSystem Core
    {
      get { return (IPlaneSystem)GetValue(CoreProperty); }
      set { SetValue(CoreProperty, value); }
    }
    public static readonly DependencyProperty CoreProperty =
      DependencyProperty.Register("Core", typeof(IPlaneSystem), typeof(PolylineSystemDialog),
      new PropertyMetadata(null, OnPropertyChanged_Core));
    private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is PolylineSystemDialog) ((PolylineSystemDialog)d).OnCoreChanged(e);
    }
    /// <summary>
    /// Core プロパティが変更されたときの処理を行います。
    /// </summary>
    protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
    {
    }

    #endregion

    #endregion

    #region Common.Dialogs.IDialog メンバ

    /// <summary>
    /// ダイアログのタイトルを取得します。
    /// </summary>
    public object Title { get { return Common.App.LS["Dialog.PolylineSystem"]; } }

    /// <summary>
    /// Yes ボタンがクリックされたとき発生します。
    /// </summary>
    public event RoutedEventHandler Yes;

    /// <summary>
    /// No ボタンがクリックされたとき発生します。
    /// </summary>
    public event RoutedEventHandler No;

    /// <summary>
    /// ヘルプボタンがクリックされたとき発生します。
    /// </summary>
    public event RoutedEventHandler Help;

    #endregion

    private void BN_Yes_Click(object sender, RoutedEventArgs e)
    {
      // Raises Yes only if a handler is attached; the sender is this dialog, not the button.
      Yes?.Invoke(this, e);
    }
    private void BN_No_Click(object sender, RoutedEventArgs e)
    {
      No?.Invoke(this, e);
    }
    /// <summary>
    /// ヘルプボタンがクリックされたときの処理を行います。
    /// </summary>
    private void BN_Help_Click(object sender, RoutedEventArgs e)
    {
      // Yes raises Yes and then Help, and No raises No and then Help. Cancel returns without
      // raising any event, which leaves the dialog open.
      switch (Common.App.MW.ShowYesNoCancel(Common.Properties.Resources.Message_CloseDialogToShowHelp))
      {
      case Common.MessageBoxs.Enum_MessageBoxResult.Yes:
        Yes?.Invoke(this, e);
        break;
      case Common.MessageBoxs.Enum_MessageBoxResult.No:
        No?.Invoke(this, e);
        break;
      case Common.MessageBoxs.Enum_MessageBoxResult.Cancel: return;
      }
      Help?.Invoke(this, e);
    }
  }
}
