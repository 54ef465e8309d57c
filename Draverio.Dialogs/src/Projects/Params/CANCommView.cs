/*
 * Holds an ICANCommParams in the Core dependency property so the view's markup, built by
 * InitializeComponent, can bind to it. A static callback forwards each change of Core to the
 * virtual OnCoreChanged, which does nothing here and is the override point for derived views.
 */
using Draverio.Common;
using Draverio.Common.Params;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Projects.Params
{
  /// <summary>
  /// CAN通信パラメータのビューです。
  /// </summary>
  public partial class CANCommView : UserControl
  {
    /// <summary>
    /// 新しいインスタンスを生成します。
    /// </summary>
    public CANCommView()
    {
      InitializeComponent();
    }

    #region プロパティ

    #region Core

    /// <summary>
    /// 装置要素
    /// </summary>
    public ICANCommParams Core
    {
      get { return (ICANCommParams)GetValue(CoreProperty); }
      set { SetValue(CoreProperty, value); }
    }
    /// <summary>
    /// The default is null, so the view starts with nothing bound.
    /// </summary>
    public static readonly DependencyProperty CoreProperty =
      DependencyProperty.Register("Core", typeof(ICANCommParams), typeof(CANCommView),
        new PropertyMetadata(null, OnPropertyChanged_Core));
    private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is CANCommView) ((CANCommView)d).OnCoreChanged(e);
    }
    /// <summary>
    /// Core プロパティが変更されたときの処理を行います。
    /// </summary>
    protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
    {
    }
    #endregion

    #endregion
  }
}
