/*
 * Shows the analog inputs and outputs of the IAnalogParams held in Core, with CurAI and CurAO as
 * the currently selected input and output. When Core is replaced, or when the Parent of Core
 * reports a "NewDevice" property change, the view selects the first valid input and output again.
 * It then shows each of GB_AnaIns and GB_AnaOuts only while its list has entries. The Parent
 * subscription moves from the old Core to the new one, so the view listens to the Parent of the
 * current Core.
 */
using Draverio.Common.Params;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Projects.Params
{
  /// <summary>
  /// アナログ出入力要素のビューです。
  /// </summary>
  public partial class AnalogView : UserControl
  {
    /// <summary>
    /// 新しいインスタンスを生成します。
    /// </summary>
    public AnalogView()
    {
      InitializeComponent();
    }

    #region プロパティ

    #region Core

    /// <summary>
    /// 装置要素
    /// </summary>
    public IAnalogParams Core
    {
      get { return (IAnalogParams)GetValue(CoreProperty); }
      set { SetValue(CoreProperty, value); }
    }
    /// <summary>
    /// Registering with OnPropertyChanged_Core routes every change of Core, whether from binding or
    /// from code, to OnCoreChanged.
    /// </summary>
    public static readonly DependencyProperty CoreProperty =
      DependencyProperty.Register("Core", typeof(IAnalogParams), typeof(AnalogView),
      new PropertyMetadata(null, OnPropertyChanged_Core));
    private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is AnalogView) ((AnalogView)d).OnCoreChanged(e);
    }
    /// <summary>
    /// Core プロパティが変更されたときに実行されるメソッドです。
    /// </summary>
    protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
    {
      // Detaching from the old Parent before attaching to the new one stops a replaced Core's
      // Parent from still driving this view's selection.
      if (e.OldValue is IAnalogParams)
      {
        var projectParams = (IAnalogParams)e.OldValue;
        if (projectParams.Parent != null)
          (projectParams.Parent).PropertyChanged -= OnProjectParamsPropertyChanged;
      }
      if (e.NewValue is IAnalogParams)
      {
        var projectParams = (IAnalogParams)e.NewValue;
        if (projectParams.Parent != null)
          (projectParams.Parent).PropertyChanged += OnProjectParamsPropertyChanged;
      }

      // For example, with ValidAIs holding two inputs and ValidAOs empty, CurAI becomes the first
      // input and CurAO becomes null; with Core null, both become null.
      CurAI = Core?.ValidAIs?.FirstOrDefault();
      CurAO = Core?.ValidAOs?.FirstOrDefault();

      if (Core != null)
      {
        // Collapsed rather than Hidden, so an empty section takes no layout space.
        GB_AnaIns.Visibility = Core.ValidAIs.Count() > 0 ? Visibility.Visible : Visibility.Collapsed;
        GB_AnaOuts.Visibility = Core.ValidAOs.Count() > 0 ? Visibility.Visible : Visibility.Collapsed;
      }
    }

    private void OnProjectParamsPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only "NewDevice" triggers a refresh, which repeats the selection and visibility steps of
      // OnCoreChanged so the lists are read again while Core stays the same object.
      if (e.PropertyName == "NewDevice" && Core != null)
      {
        CurAI = Core.ValidAIs.FirstOrDefault();
        CurAO = Core.ValidAOs.FirstOrDefault();

        GB_AnaIns.Visibility = Core.ValidAIs.Count() > 0 ? Visibility.Visible : Visibility.Collapsed;
        GB_AnaOuts.Visibility = Core.ValidAOs.Count() > 0 ? Visibility.Visible : Visibility.Collapsed;
      }
    }

    #endregion

    #region CurAI

    /// <summary>
    /// 現在参照しているアナログ入力要素
    /// </summary>
    public IAnaIn CurAI
    {
      get { return (IAnaIn)GetValue(CurAIProperty); }
      set { SetValue(CurAIProperty, value); }
    }
    /// <summary>
    /// The CurAI and CurAO change hooks are empty here; derived views can override OnCurAIChanged
    /// and OnCurAOChanged.
    /// </summary>
    public static readonly DependencyProperty CurAIProperty =
      DependencyProperty.Register("CurAI", typeof(IAnaIn), typeof(AnalogView),
      new PropertyMetadata(null, OnPropertyChanged_CurAI));
    private static void OnPropertyChanged_CurAI(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is AnalogView) ((AnalogView)d).OnCurAIChanged(e);
    }
    /// <summary>
    /// CurAI プロパティが変更されたときの処理を行います。
    /// </summary>
    protected virtual void OnCurAIChanged(DependencyPropertyChangedEventArgs e)
    {
    }

    #endregion

    #region CurAO

    /// <summary>
    /// 現在参照しているアナログ出力要素
    /// </summary>
    public IAnaOut CurAO
    {
      get { return (IAnaOut)GetValue(CurAOProperty); }
      set { SetValue(CurAOProperty, value); }
    }
    public static readonly DependencyProperty CurAOProperty =
      DependencyProperty.Register("CurAO", typeof(IAnaOut), typeof(AnalogView),
      new PropertyMetadata(null, OnPropertyChanged_CurAO));
    private static void OnPropertyChanged_CurAO(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is AnalogView) ((AnalogView)d).OnCurAOChanged(e);
    }
    /// <summary>
    /// CurAO プロパティが変更されたときの処理を行います。
    /// </summary>
    protected virtual void OnCurAOChanged(DependencyPropertyChangedEventArgs e)
    {
    }

    #endregion

    #endregion
  }
}
