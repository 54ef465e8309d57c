/*
 * Holds an IPlaneAxis in the Core dependency property for the view's markup to bind to, once
 * InitializeComponent has built that markup. A static callback forwards each change of Core to the
 * virtual OnCoreChanged, which is empty here and left for derived views to override.
 */
using Draverio.Common.Programs.Planes;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Projects.Planes
{
  /// <summary>
  /// 直線状に骨格を持つ装置要素のビューです。
  /// </summary>
  public partial class PolylineAxisView : UserControl
  {
    /// <summary>
    /// 新しいインスタンスを生成します。
    /// </summary>
    public PolylineAxisView()
    {
      InitializeComponent();
    }

    #region プロパティ

    #region Core

    /// <summary>
    /// 装置要素
    /// </summary>
    public IPlaneAxis Core
    {
      get { return (IPlaneAxis)GetValue(CoreProperty); }
      set { SetValue(CoreProperty, value); }
    }
    public static readonly DependencyProperty CoreProperty =
      DependencyProperty.Register("Core", typeof(IPlaneAxis), typeof(PolylineAxisView),
        new PropertyMetadata(null, OnPropertyChanged_Core));
    /// <summary>
    /// The type check limits the forward to OnCoreChanged to PolylineAxisView instances.
    /// </summary>
    private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is PolylineAxisView) ((PolylineAxisView)d).OnCoreChanged(e);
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
