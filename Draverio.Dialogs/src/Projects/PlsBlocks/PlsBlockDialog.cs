/*
 * Manages the image blocks of an IProject: it imports DXF files into the project, deletes selected
 * images, and closes through the IDialog Yes event either as a plain OK or as a request to edit
 * one image. EditingImage tells the two apart, because the OK button clears it and the edit button
 * sets it to the first selected image. IsPlsBlockChanged starts false whenever Project is replaced
 * and becomes true at the first change of an image value in the property grid.
 */
using Draverio.Common;
using Draverio.Common.Programs.PlsBlocks;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Projects.PlsBlocks
{
  /// <summary>
  /// 画像ブロックのダイアログです。
  /// </summary>
  public partial class PlsBlockDialog : UserControl, Common.Dialogs.IDialog
  {
    /// <summary>
    /// 新しいインスタンスを生成します。
    /// </summary>
    public PlsBlockDialog()
    {
      InitializeComponent();
    }

    #region プロパティ

    #region Project

    public static readonly DependencyProperty ProjectProperty =
      DependencyProperty.Register("Project", typeof(IProject), typeof(PlsBlockDialog),
      new PropertyMetadata(null, OnPropertyChanged_Project));

    /// <summary>
    /// プロジェクト
    /// </summary>
    public IProject Project
    {
      get { return (IProject)GetValue(ProjectProperty); }
      set { SetValue(ProjectProperty, value); }
    }

    private static void OnPropertyChanged_Project(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is PlsBlockDialog) ((PlsBlockDialog)d).OnProjectChanged(e);
    }

    /// <summary>
    /// Project プロパティが変更されたときに実行されるメソッドです。
    /// </summary>
    protected virtual void OnProjectChanged(DependencyPropertyChangedEventArgs e)
    {
      // A new project starts unmodified, so an edit flag left over from the previous project does
      // not carry over.
      IsPlsBlockChanged = false;
    }

    #endregion

    #region EditingImage

    /// <summary>
    /// Registered without a change callback, so setting EditingImage has no side effect in this
    /// view.
    /// </summary>
    public static readonly DependencyProperty EditingImageProperty =
      DependencyProperty.Register("EditingImage", typeof(IPlsBlockImage), typeof(PlsBlockDialog),
      new PropertyMetadata(null, null));

    /// <summary>
    /// 編集中
    /// </summary>
    public IPlsBlockImage EditingImage
    {
      get { return (IPlsBlockImage)GetValue(EditingImageProperty); }
      set { SetValue(EditingImageProperty, value); }
    }

    #endregion

    /// <summary>
    /// 変更されているとき true、それ以外のとき false を取得または設定します。
    /// </summary>
    public bool IsPlsBlockChanged
    {
      get { return (bool)GetValue(IsPlsBlockChangedProperty); }
      set { SetValue(IsPlsBlockChangedProperty, value); }
    }
    public static readonly DependencyProperty IsPlsBlockChangedProperty =
      DependencyProperty.Register("IsPlsBlockChanged", typeof(bool), typeof(PlsBlockDialog), new PropertyMetadata(false));

    #endregion

    #region IDialog メンバ

    /// <summary>
    /// Explicit implementation, so Title is reachable only through an IDialog reference.
    /// </summary>
    object Common.Dialogs.IDialog.Title { get { return Common.App.LS["Dialog.PlsBlock"]; } }

    /// <summary>
    /// OK ボタンがクリックされたとき発生します。
    /// </summary>
    public event RoutedEventHandler Yes;

    /// <summary>
    /// Cancel ボタンがクリックされたとき発生します。
    /// </summary>
    public event RoutedEventHandler No;

    #endregion

    #region ボタンイベント

    private void BN_Import_Click(object sender, RoutedEventArgs e)
    {
      // The filter pairs the localized description with the *.dxf pattern, and Multiselect set to
      // false limits each import to one file.
      var dialog = new Microsoft.Win32.OpenFileDialog
      {
        Filter = string.Format("{0}|*.{1}", Common.Properties.Resources.OpenDialog_DxfFile, "dxf"),
        Multiselect = false
      };
      // ShowDialog returns a nullable bool, so comparing with true skips both a cancel and a null
      // result.
      if (dialog.ShowDialog() == true)
      {
        try
        {
          Project.AddPbk(dialog.FileName);
        }
        catch(Exception ex)
        {
          // A failing import is reported to the user instead of propagating out of the click
          // handler.
          Common.App.MW.ShowUnder(ex.Message, Common.MessageBoxs.Enum_MessageBoxIcon.Error);
        }
      }
    }
    private void BN_Delete_Click(object sender, RoutedEventArgs e)
    {
      if (DG_Images.SelectedItems == null) return;

      if (Common.App.MW.ShowYesNo(Common.Properties.Resources.Message_ShallWeDeletePlsBlock) !=
        Common.MessageBoxs.Enum_MessageBoxResult.Yes) return;

      // ToList copies the filtered selection first, so the loop iterates a fixed list while
      // RemovePbk runs; rows that are not images are dropped by the type filter.
      foreach (var item in DG_Images.SelectedItems.Where(_item => _item is IPlsBlockImage).Cast<IPlsBlockImage>().ToList())
      {
        Project.RemovePbk(item);
      }
    }
    private void BN_Ensure_Click(object sender, RoutedEventArgs e)
    {
      EditingImage = null;
      Yes?.Invoke(this, e);
    }
    private void BN_Edit_Click(object sender, RoutedEventArgs e)
    {
      // With no image selected this yields null, the same state the OK button produces.
      EditingImage = DG_Images.SelectedItems?.Where(_item => _item is IPlsBlockImage).FirstOrDefault() as IPlsBlockImage;
      Yes?.Invoke(this, e);
    }
    /// <summary>
    /// ヘルプボタンがクリックされたときの処理を行います。
    /// </summary>
    private void BN_Help_Click(object sender, RoutedEventArgs e)
    {
    }

    #endregion

    /// <summary>
    /// 画像のプロパティグリッドの要素の値が変更されたときの処理を行います。
    /// </summary>
    private void MDataGridColumn_ValueChanged(object sender, Common.UI.DataGrids.MDataGridControlGroupEventArgs<DependencyPropertyChangedEventArgs> e)
    {
      // 初期化中の変化は無視
      if (e.InternalEvent.OldValue == null) return;
      // 一度変更したあとの変化は無視
      if (IsPlsBlockChanged) return;

      IsPlsBlockChanged = true;
    }
  }
}
