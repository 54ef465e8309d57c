/*
 * Edits the IPLCCommParams held in Core, with IsEtherNet as a flag the markup can use, and lets
 * the user restore the defaults. Both properties forward their changes through static callbacks to
 * virtual hooks that are empty here. The reset button asks for confirmation first and calls
 * Core.Reset only after that.
 */
using Draverio.Common;
using Draverio.Common.Params;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Projects.Params
{
  /// <summary>
  /// 各種通信パラメータのビューです。
  /// </summary>
  public partial class CommBaseView2 : UserControl
  {
    /// <summary>
    /// 新しいインスタンスを生成します。
    /// </summary>
    public CommBaseView2()
    {
      InitializeComponent();
      // These are set after InitializeComponent, so the local values replace any alignment the
      // markup gives the root and pin the view to the top-left of its container.
      VerticalAlignment = VerticalAlignment.Top;
      HorizontalAlignment = HorizontalAlignment.Left;
    }

    #region プロパティ

    #region Core

    /// <summary>
    /// 装置要素
    /// </summary>
    public IPLCCommParams Core
    {
      get { return (IPLCCommParams)GetValue(CoreProperty); }
      set { SetValue(CoreProperty, value); }
    }
    public static readonly DependencyProperty CoreProperty =
      DependencyProperty.Register("Core", typeof(IPLCCommParams), typeof(CommBaseView2),
        new PropertyMetadata(null, OnPropertyChanged_Core));
    private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is CommBaseView2) ((CommBaseView2)d).OnCoreChanged(e);
    }
    /// <summary>
    /// Core プロパティが変更されたときの処理を行います。
    /// </summary>
    protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
    {
    }

    #endregion

    #region IsEtherNet

    /// <summary>
    /// イーサネットのとき true、それ以外は false。
    /// </summary>

    public bool IsEtherNet
    {
      get { return (bool)GetValue(IsEtherNetProperty); }
      set { SetValue(IsEtherNetProperty, value); }
    }
    /// <summary>
    /// Defaults to false, so the view acts as non-Ethernet until IsEtherNet is set.
    /// </summary>
    public static readonly DependencyProperty IsEtherNetProperty =
      DependencyProperty.Register("IsEtherNet", typeof(bool), typeof(CommBaseView2),
        new PropertyMetadata(false, OnPropertyChanged_IsEtherNet));
    private static void OnPropertyChanged_IsEtherNet(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is CommBaseView2) ((CommBaseView2)d).OnIsEtherNetChanged(e);
    }
    /// <summary>
    /// IsEtherNet プロパティが変更されたときの処理を行います。
    /// </summary>
    protected virtual void OnIsEtherNetChanged(DependencyPropertyChangedEventArgs e)
    {
    }

    #endregion

    #endregion

    /// <summary>
    /// 既定値に復元ボタンのクリック時の処理を行います。
    /// </summary>
    /// <param name="sender">呼び出し元</param>
    /// <param name="e">引数</param>
    private void BN_Reset_Click(object sender, RoutedEventArgs e)
    {
      // Without a Core there is nothing to reset, so no question is asked.
      if (Core == null)
        return;

      // Any result other than Yes leaves the values unchanged.
      if (Common.App.MW.ShowYesNo(Common.Properties.Resources.Quest_ResetDefaultValue) !=
        Common.MessageBoxs.Enum_MessageBoxResult.Yes)
      {
        return;
      }

      // Reset runs only after both checks have passed.
      Core.Reset();
    }
  }
}
