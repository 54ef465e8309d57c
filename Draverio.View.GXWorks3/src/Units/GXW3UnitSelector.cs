/*
 * A WPF dialog control for choosing a GXWorks3 unit format from a flat list, a tree or a
 * multi-column grid filtered by category, stepping through the format's inputors and editing one
 * text per input place. Changes flow through dependency property callbacks: a new category or view
 * mode rebuilds List1 and List3; a new SelectedItem resets the inputor index and recomputes
 * SelectedInputor; that rebuilds InputList, which selects its first place, which in turn enables
 * the matching soft element boxes. Each time the control becomes visible, the boxes and lists are
 * rebuilt from the current project device and GXW3LadCore. The host reads the result through
 * GetTextList and the Yes, No and Simple events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using Draverio.Common;
using Draverio.Common.Mains;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.GXWorks3;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.UI;
using Draverio.Common.Dialogs;

namespace Draverio.View.GXWorks3.Units
{
  public partial class GXW3UnitSelector : UserControl,IDialog
  {
    /// <summary>
    /// Set while UpdateInputList copies old texts into the new places and wires up the new list, so
    /// OnInputPlacePropertyChanged ignores Text changes during that time. UpdateInputList restores
    /// the saved value rather than false, so a nested call does not clear an outer caller's
    /// setting.
    /// </summary>
    bool _ignore_inputplacetextchanged = false;

    #region Dependency Property

    //---- Keyword ----
    public string Keyword
    {
      get { return (string)GetValue(KeywordProperty); }
      set { SetValue(KeywordProperty, value); }
    }
    public static readonly DependencyProperty KeywordProperty =
        DependencyProperty.Register("Keyword", typeof(string), typeof(GXW3UnitSelector),
        new PropertyMetadata(string.Empty, OnPropertyChanged_Keyword));
    /// <summary>
    /// Every property below uses the same pattern: a static callback checks the sender type and
    /// forwards to a virtual instance method, so a subclass can override the reaction.
    /// </summary>
    private static void OnPropertyChanged_Keyword(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is GXW3UnitSelector) ((GXW3UnitSelector)d).OnKeywordChanged(e);
    }
    protected virtual void OnKeywordChanged(DependencyPropertyChangedEventArgs e)
    {
    }

    //---- RecentKeywordList ----
    public List<string> RecentKeywordList
    {
      get { return (List<string>)GetValue(RecentKeywordListProperty); }
      set { SetValue(RecentKeywordListProperty, value); }
    }
    public static readonly DependencyProperty RecentKeywordListProperty =
        DependencyProperty.Register("RecentKeywordList", typeof(List<string>), typeof(GXW3UnitSelector),
        new PropertyMetadata(new List<string>(), OnPropertyChanged_RecentKeywordList));
    private static void OnPropertyChanged_RecentKeywordList(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is GXW3UnitSelector) ((GXW3UnitSelector)d).OnRecentKeywordListChanged(e);
    }
    protected virtual void OnRecentKeywordListChanged(DependencyPropertyChangedEventArgs e)
    {
    }

    //---- ViewMode ----
    public ViewModes ViewMode
    {
      get { return (ViewModes)GetValue(ViewModeProperty); }
      set { SetValue(ViewModeProperty, value); }
    }
    public static readonly DependencyProperty ViewModeProperty =
        DependencyProperty.Register("ViewMode", typeof(ViewModes), typeof(GXW3UnitSelector),
        new PropertyMetadata(ViewModes.List1, OnPropertyChanged_ViewMode));
    private static void OnPropertyChanged_ViewMode(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is GXW3UnitSelector) ((GXW3UnitSelector)d).OnViewModeChanged(e);
    }
    /// <summary>
    /// Both lists are rebuilt because each updater fills only the list for its own mode.
    /// UpdateList1 empties List1 in List3 mode, and UpdateList3 leaves List3 empty in any other
    /// mode.
    /// </summary>
    protected virtual void OnViewModeChanged(DependencyPropertyChangedEventArgs e)
    {
      UpdateList1();
      UpdateList3();
    }

    //---- Categories ----
    public IList<GXW3UnitCategory> Categories
    {
      get { return (IList<GXW3UnitCategory>)GetValue(CategoriesProperty); }
      set { SetValue(CategoriesProperty, value); }
    }
    public static readonly DependencyProperty CategoriesProperty =
        DependencyProperty.Register("Categories", typeof(IList<GXW3UnitCategory>), typeof(GXW3UnitSelector),
        new PropertyMetadata(new List<GXW3UnitCategory>(), OnPropertyChanged_Categories));
    private static void OnPropertyChanged_Categories(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is GXW3UnitSelector) ((GXW3UnitSelector)d).OnCategoriesChanged(e);
    }
    protected virtual void OnCategoriesChanged(DependencyPropertyChangedEventArgs e)
    {
    }

    //---- List1 ----
    public IList List1
    {
      get { return (IList)GetValue(List1Property); }
      set { SetValue(List1Property, value); }
    }
    public static readonly DependencyProperty List1Property =
        DependencyProperty.Register("List1", typeof(IList), typeof(GXW3UnitSelector),
        new PropertyMetadata(new List<object>(), OnPropertyChanged_List1));
    private static void OnPropertyChanged_List1(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is GXW3UnitSelector) ((GXW3UnitSelector)d).OnList1Changed(e);
    }
    protected virtual void OnList1Changed(DependencyPropertyChangedEventArgs e)
    {
    }

    //---- List3 ----
    public IList<GXW3UnitList3Item> List3
    {
      get { return (IList<GXW3UnitList3Item>)GetValue(List3Property); }
      set { SetValue(List3Property, value); }
    }
    public static readonly DependencyProperty List3Property =
        DependencyProperty.Register("List3", typeof(IList<GXW3UnitList3Item>), typeof(GXW3UnitSelector),
        new PropertyMetadata(new List<GXW3UnitList3Item>(), OnPropertyChanged_List3));
    private static void OnPropertyChanged_List3(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is GXW3UnitSelector) ((GXW3UnitSelector)d).OnList3Changed(e);
    }
    protected virtual void OnList3Changed(DependencyPropertyChangedEventArgs e)
    {
    }

    //---- List3RowCapacity ----
    public int List3RowCapacity
    {
      get { return (int)GetValue(List3RowCapacityProperty); }
      set { SetValue(List3RowCapacityProperty, value); }
    }
    public static readonly DependencyProperty List3RowCapacityProperty =
        DependencyProperty.Register("List3RowCapacity", typeof(int), typeof(GXW3UnitSelector),
        new PropertyMetadata(3, OnPropertyChanged_List3RowCapacity));
    private static void OnPropertyChanged_List3RowCapacity(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is GXW3UnitSelector) ((GXW3UnitSelector)d).OnList3RowCapacityChanged(e);
    }
    protected virtual void OnList3RowCapacityChanged(DependencyPropertyChangedEventArgs e)
    {
      // The grid rows are regrouped by the new capacity, so resizing the list rebuilds List3.
      UpdateList3();
    }

    //---- SelectedCategory ----
    public GXW3UnitCategory SelectedCategory
    {
      get { return (GXW3UnitCategory)GetValue(SelectedCategoryProperty); }
      set { SetValue(SelectedCategoryProperty, value); }
    }
    public static readonly DependencyProperty SelectedCategoryProperty =
        DependencyProperty.Register("SelectedCategory", typeof(GXW3UnitCategory), typeof(GXW3UnitSelector),
        new PropertyMetadata(null, OnPropertyChanged_SelectedCategory));
    private static void OnPropertyChanged_SelectedCategory(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is GXW3UnitSelector) ((GXW3UnitSelector)d).OnSelectedCategoryChanged(e);
    }
    protected virtual void OnSelectedCategoryChanged(DependencyPropertyChangedEventArgs e)
    {
      UpdateList1();
      UpdateList3();
    }

    //---- SelectedItem ----
    public object SelectedItem
    {
      get { return GetValue(SelectedItemProperty); }
      set { SetValue(SelectedItemProperty, value); }
    }
    public static readonly DependencyProperty SelectedItemProperty =
        DependencyProperty.Register("SelectedItem", typeof(object), typeof(GXW3UnitSelector),
        new PropertyMetadata(null, OnPropertyChanged_SelectedItem));
    private static void OnPropertyChanged_SelectedItem(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is GXW3UnitSelector) ((GXW3UnitSelector)d).OnSelectedItemChanged(e);
    }
    protected virtual void OnSelectedItemChanged(DependencyPropertyChangedEventArgs e)
    {
      // The index is reset to 0 in both branches, so a newly chosen unit starts at its first
      // inputor. If the index was already 0, SetValue raises no change callback.
      // UpdateSelectedInputor is therefore called explicitly below.
      if (SelectedItem is GXW3UnitFormat)
      {
        GXW3UnitFormat f = (GXW3UnitFormat)SelectedItem;
        TL_UnitName.Text = f?.OriginType?.Description ?? string.Empty;
        SelectedInputorIndex = 0;
      }
      else
      {
        TL_UnitName.Text = string.Empty;
        SelectedInputorIndex = 0;
      }

      // The order matters: the inputor, and through it InputList, is settled first. The arrow
      // buttons come next, then the scroll, and the event is raised last so its handlers see the
      // updated state.
      UpdateSelectedInputor();
      UpdateSelectedInputorIndexArrowButtonEnabled();
      SelectedUnitIntoView();
      SelectedUnitChanged?.Invoke(this, e);
    }
    /// <summary>
    /// Raised at the end of OnSelectedItemChanged with the SelectedItem change arguments, after the
    /// inputor, arrows and scroll position are updated.
    /// </summary>
    public event DependencyPropertyChangedEventHandler SelectedUnitChanged;

    //---- SelectedInputorIndex ----
    public int SelectedInputorIndex
    {
      get { return (int)GetValue(SelectedInputorIndexProperty); }
      set { SetValue(SelectedInputorIndexProperty, value); }
    }
    public static readonly DependencyProperty SelectedInputorIndexProperty =
        DependencyProperty.Register("SelectedInputorIndex", typeof(int), typeof(GXW3UnitSelector),
        new PropertyMetadata(0, OnPropertyChanged_SelectedInputorIndex));
    private static void OnPropertyChanged_SelectedInputorIndex(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is GXW3UnitSelector) ((GXW3UnitSelector)d).OnSelectedInputorIndexChanged(e);
    }
    protected virtual void OnSelectedInputorIndexChanged(DependencyPropertyChangedEventArgs e)
    {
      UpdateSelectedInputor();
      UpdateSelectedInputorIndexArrowButtonEnabled();
    }

    //---- SelectedInputor ----
    public GXW3UnitInputor SelectedInputor
    {
      get { return (GXW3UnitInputor)GetValue(SelectedInputorProperty); }
      set { SetValue(SelectedInputorProperty, value); }
    }
    public static readonly DependencyProperty SelectedInputorProperty =
        DependencyProperty.Register("SelectedInputor", typeof(GXW3UnitInputor), typeof(GXW3UnitSelector),
        new PropertyMetadata(null, OnPropertyChanged_SelectedInputor));
    private static void OnPropertyChanged_SelectedInputor(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is GXW3UnitSelector) ((GXW3UnitSelector)d).OnSelectedInputorChanged(e);
    }
    protected virtual void OnSelectedInputorChanged(DependencyPropertyChangedEventArgs e)
    {
      // When SelectedInputor becomes null, UpdateInputList returns early, so the previous
      // InputList and its texts stay in place.
      TX_Description.Text = SelectedInputor?.Detail ?? string.Empty;
      UpdateInputList();
    }

    //---- InputList ----
    public IList<GXW3UnitInputPlace> InputList
    {
      get { return (IList<GXW3UnitInputPlace>)GetValue(InputListProperty); }
      set { SetValue(InputListProperty, value); }
    }
    public static readonly DependencyProperty InputListProperty =
        DependencyProperty.Register("InputList", typeof(IList<GXW3UnitInputPlace>), typeof(GXW3UnitSelector),
        new PropertyMetadata(new List<GXW3UnitInputPlace>(), OnPropertyChanged_InputList));
    private static void OnPropertyChanged_InputList(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is GXW3UnitSelector) ((GXW3UnitSelector)d).OnInputListChanged(e);
    }
    protected virtual void OnInputListChanged(DependencyPropertyChangedEventArgs e)
    {
      // Handlers are removed from the places of the replaced list so they no longer drive the
      // control. Subscription happens only when the whole list is replaced, not when items are
      // added to an existing list.
      if(e.OldValue is IList<GXW3UnitInputPlace>)
      {
        foreach (GXW3UnitInputPlace i in (IList<GXW3UnitInputPlace>)e.OldValue)
        {
          i.PropertyChanged -= OnInputPlacePropertyChanged;
        }
      }
      if (e.NewValue is IList<GXW3UnitInputPlace>)
      {
        foreach (GXW3UnitInputPlace i in (IList<GXW3UnitInputPlace>)e.NewValue)
        {
          i.PropertyChanged += OnInputPlacePropertyChanged;
        }
      }

      // FirstOrDefault gives null for an empty list. UpdateDetail then disables every soft element
      // box.
      SelectedInputItem = InputList.FirstOrDefault();
    }

    //---- SelectedInputItem ----
    public GXW3UnitInputPlace SelectedInputItem
    {
      get { return (GXW3UnitInputPlace)GetValue(SelectedInputItemProperty); }
      set { SetValue(SelectedInputItemProperty, value); }
    }
    public static readonly DependencyProperty SelectedInputItemProperty =
        DependencyProperty.Register("SelectedInputItem", typeof(GXW3UnitInputPlace), typeof(GXW3UnitSelector),
        new PropertyMetadata(null, OnPropertyChanged_SelectedInputItem));
    private static void OnPropertyChanged_SelectedInputItem(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is GXW3UnitSelector) ((GXW3UnitSelector)d).OnSelectedInputItemChanged(e);
    }
    protected virtual void OnSelectedInputItemChanged(DependencyPropertyChangedEventArgs e)
    {
      UpdateDetail();
    }

    //---- IsShowDetail ----
    public bool IsShowDetail
    {
      get { return (bool)GetValue(IsShowDetailProperty); }
      set { SetValue(IsShowDetailProperty, value); }
    }
    public static readonly DependencyProperty IsShowDetailProperty =
        DependencyProperty.Register("IsShowDetail", typeof(bool), typeof(GXW3UnitSelector),
        new PropertyMetadata(false, OnPropertyChanged_IsShowDetail));
    private static void OnPropertyChanged_IsShowDetail(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is GXW3UnitSelector) ((GXW3UnitSelector)d).OnIsShowDetailChanged(e);
    }
    protected virtual void OnIsShowDetailChanged(DependencyPropertyChangedEventArgs e)
    {
      // The detail row is 80 pixels high when shown and collapses to zero height, with the panel
      // collapsed, when hidden.
      RD_Detail.Height = new GridLength(IsShowDetail ? 80 : 0, GridUnitType.Pixel);
      CV_Detail.Visibility = IsShowDetail ? Visibility.Visible : Visibility.Collapsed;
    }

    //---- Callback ----
    public Func<IGXW3UnitInputor, IList<string>, IList<string>, bool> Callback
    {
      get { return (Func<IGXW3UnitInputor, IList<string>, IList<string>, bool>)GetValue(CallbackProperty); }
      set { SetValue(CallbackProperty, value); }
    }
    public static readonly DependencyProperty CallbackProperty =
        DependencyProperty.Register("Callback", typeof(Func<IGXW3UnitInputor, IList<string>, IList<string>, bool>), typeof(GXW3UnitSelector),
        new PropertyMetadata(null, OnPropertyChanged_Callback));
    private static void OnPropertyChanged_Callback(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is GXW3UnitSelector) ((GXW3UnitSelector)d).OnCallbackChanged(e);
    }
    protected virtual void OnCallbackChanged(DependencyPropertyChangedEventArgs e)
    {
      
    }

    #endregion

    #region 实现 IDialog

    public object Title
    {
      // The title is read from the application's localized string table by key.
      get { return App.LS["Dialog.GXWorks3.LadderInput"]; }
    }

    #endregion

    #region Ctor

    public GXW3UnitSelector()
    {
      InitializeComponent();

      // One category is created per enum value, in the order Enum.GetValues returns, which is the
      // order of the underlying values. Setting SelectedCategory right after this fires its
      // callback, so both lists are already built in the constructor.
      Categories = Enum.GetValues(typeof(Enum_GXW3UnitCategory)).Cast<Enum_GXW3UnitCategory>().Select(e => new GXW3UnitCategory(e)).ToList();
      SelectedCategory = Categories.FirstOrDefault();
    }

    #endregion

    #region 功能代码

    /// <summary>
    /// 初始化 Detail
    /// </summary>
    protected void InitializeDetail()
    {
      IDevice dev = App.MC.Pro?.Device;
      // Returning here leaves any boxes from an earlier call in place.
      if (dev == null) return;                  // 若没有选择工程文件，不往下执行，直接退出

      // The panels are cleared first, because this runs on every show and would otherwise add
      // duplicate boxes.
      SP_Bool.Children.Clear();
      SP_Word.Children.Clear();
      SP_Const.Children.Clear();

      // One box is created per value type of the device and placed in the bit, word or constant
      // panel by its kind. Kinds not named in the switch get no box.
      foreach (IValBaseType vt in dev.Vals)
      {
        switch (vt.E)
        {
          case Enum_IValBaseType.LB:
          case Enum_IValBaseType.X:
          case Enum_IValBaseType.Y:
          // The timer and counter contacts and coils are the T and C kinds, listed with the words.
          case Enum_IValBaseType.SM:
            SP_Bool.Children.Add(new SoftElementBox() { ValType = vt });
            break;
          case Enum_IValBaseType.D:
          case Enum_IValBaseType.W:
          case Enum_IValBaseType.R:
          case Enum_IValBaseType.M:
          case Enum_IValBaseType.T:
          case Enum_IValBaseType.C:
          case Enum_IValBaseType.TV:
          case Enum_IValBaseType.SW:
          case Enum_IValBaseType.CV:
            SP_Word.Children.Add(new SoftElementBox() { ValType = vt });
            break;
          case Enum_IValBaseType.H:
          case Enum_IValBaseType.K:
            SP_Const.Children.Add(new SoftElementBox() { ValType = vt });
            break;
        }
      }

      // The enabled state of the fresh boxes is reapplied for the current input place.
      UpdateDetail();
    }

    /// <summary>
    /// 根据 Category 更新 List
    /// </summary>
    internal void UpdateList1()
    {
      // In List1 mode, List1 holds only units whose origin type is marked used. It shows all of
      // them for a null or All category, otherwise only that category's units. In Tree mode, a new
      // root wraps either every category or the selected one. In List3 mode, List1 is emptied
      // because the grid shows the units instead.
      switch (ViewMode)
      {
        case ViewModes.List1:
          if (SelectedCategory == null || SelectedCategory.E == Enum_GXW3UnitCategory.All)
          {
            // List 不选择项目时，默认显示所有有效项目（部分数据不需要显示）
            List1 = GXW3LadCore.UnitList.Where(uf => uf.OriginType.IsUsed).ToList();
          }
          else
          {
            // The category is looked up in UnitTreeList by its enum value, and its units are
            // filtered the same way as the All case.
            List1 = GXW3LadCore.UnitTreeList.Items.FirstOrDefault(_category => _category.E == SelectedCategory.E).Items
              .Where(uf => uf.OriginType.IsUsed).ToList();
          }
          break;
        case ViewModes.List3:
          List1 = new List<object>();
          break;
        case ViewModes.Tree:
          if (SelectedCategory == null || SelectedCategory.E == Enum_GXW3UnitCategory.All)
          {
            // The categories are copied into a fresh root, giving the tree a single top-level
            // container.
            GXW3UnitTreeList root0 = new GXW3UnitTreeList();
            foreach (GXW3UnitCategory uc in GXW3LadCore.UnitTreeList.Items)
            {
              root0.Items.Add(uc);
            }
            List1 = root0;
          }
          else
          {
            GXW3UnitTreeList root1 = new GXW3UnitTreeList();
            root1.Items.Add(GXW3LadCore.UnitTreeList.Items.FirstOrDefault(_category => _category.E == SelectedCategory.E));
            List1 = root1;
          }
          break;
      }
    }

    /// <summary>
    /// 根据 Category 更新 List3
    /// </summary>
    protected void UpdateList3()
    {
      // The root is created with the current row capacity and gets units only in List3 mode.
      // Unlike List1, it takes every unit without filtering on IsUsed.
      GXW3UnitList3 root = new GXW3UnitList3(List3RowCapacity);
      if (ViewMode == ViewModes.List3)
      {
        if (SelectedCategory == null || SelectedCategory.E == Enum_GXW3UnitCategory.All)
        {
          // List 不选择项目时，默认显示所有项目
          root.Items.AddRange(GXW3LadCore.UnitList);
        }
        else
        {
          root.Items.AddRange(GXW3LadCore.UnitTreeList.Items.FirstOrDefault(_category => _category.E == SelectedCategory.E).Items);
        }
      }
      List3 = root;
    }

    /// <summary>
    /// 根据 SelectedItem & SelectedInputIndex 更新 SelectedInputor
    /// </summary>
    protected void UpdateSelectedInputor()
    {
      // Null is the result when no format is selected or the index is out of range. For example, a
      // format with two inputors and index 2 gives null.
      if (!(SelectedItem is GXW3UnitFormat))
      {
        SelectedInputor = null; return;
      }
      if (SelectedInputorIndex < 0 || SelectedInputorIndex >= ((GXW3UnitFormat)SelectedItem).Inputors.Count())
      {
        SelectedInputor = null; return;
      }
      SelectedInputor = ((GXW3UnitFormat)SelectedItem).Inputors[SelectedInputorIndex];
    }

    /// <summary>
    /// 根据 SelecedInputorIndex 更新 布尔值 InputIndex 箭头的 IsEnabled
    /// </summary>
    protected void UpdateSelectedInputorIndexArrowButtonEnabled()
    {
      if (!(SelectedItem is GXW3UnitFormat))
      {
        BN_InputorPrevious.IsEnabled = false;
        BN_InputorNext.IsEnabled = false;
        return;
      }
      // Previous is enabled from index 1 upward, and Next while a later inputor exists. With three
      // inputors and index 2, Previous is enabled and Next is disabled. With one inputor, both are
      // disabled.
      BN_InputorPrevious.IsEnabled = SelectedInputorIndex - 1 >= 0;
      BN_InputorNext.IsEnabled = SelectedInputorIndex + 1 < ((GXW3UnitFormat)SelectedItem).Inputors.Count();
    }

    /// <summary>
    /// 根据 SelectedInputor 更新 InputList
    /// </summary>
    protected void UpdateInputList()
    {
      if (SelectedInputor == null) return;
      // A fresh place is built around each item of the new inputor. The old places' Text and
      // Comment are copied by position, so typed operands survive a change of inputor. If the old
      // list held "X0" and "D10" and the new inputor has three items, the first two get those
      // texts and the third keeps its initial values.
      List<GXW3UnitInputPlace> inputList = SelectedInputor.Items.Select(item => new GXW3UnitInputPlace()
      {
        Core = item
      }).ToList();

      // The flag stays set through the assignment to InputList, so Text notifications raised while
      // the new places are subscribed and the first one selected are ignored.
      bool ignore = _ignore_inputplacetextchanged;
      _ignore_inputplacetextchanged = true;
      for (int i = 0; i < inputList.Count(); i++)
      {
        if (i >= InputList.Count) break;
        inputList[i].Text = InputList[i].Text;
        inputList[i].Comment = InputList[i].Comment;
      }
      InputList = inputList;
      _ignore_inputplacetextchanged = ignore;
    }

    /// <summary>
    /// 根据 SelectedInputItem 更新 Detail
    /// </summary>
    protected void UpdateDetail()
    {
      // All boxes are disabled first, then only the boxes whose value kind matches the store base
      // kind of a value allowed for the selected place are re-enabled. If that place's
      // OriginValType holds values stored in X and D, only the X and D boxes end up enabled. The
      // enumeration is lazy and is walked again for each lookup below.
      IEnumerable<SoftElementBox> e1 = SP_Bool.Children.Cast<SoftElementBox>();
      e1 = e1.Concat(SP_Word.Children.Cast<SoftElementBox>());
      e1 = e1.Concat(SP_Const.Children.Cast<SoftElementBox>());
      ILadValType levt;

      foreach (SoftElementBox box in e1)
      {
        box.IsEnabled = false;
      }

      if (SelectedInputItem == null) return;                              // 若没有选择任何Input，不往下执行，直接退出
      levt = SelectedInputItem.Core.OriginValType;
      if (levt == null) return;                                           // 若没有元件列表，不往下执行，直接退出

      for (int i = 0; i < levt.Count; i++)
      {
        ILadVal lv = levt[i];
        // Values without a store base kind cannot be matched to a box and are skipped.
        if (lv?.Store?.Bas == null) continue;                         // 若没有Store，跳过该元件
        SoftElementBox tbox = e1.FirstOrDefault(_box => _box.ValType.E == lv.Store.Bas.E);
        if (tbox != null)                                             // 仅当能够找到的情况下才往下执行
        {
          tbox.IsEnabled = true;
        }
      }
    }

    /// <summary>
    /// 将关键词和项目相匹配
    /// </summary>
    /// <param name="unit"></param>
    /// <returns></returns>
    protected bool HitKeyword(GXW3UnitFormat unit)
    {
      // string.Contains is an ordinal, case-sensitive substring test, so "mov" does not match
      // "MOV". BN_Keyword_Click never calls this with an empty keyword.
      if (unit.Name.Contains(Keyword)) return true;
      if (unit.OriginType.Description.Contains(Keyword)) return true;
      return false;
    }

    /// <summary>
    /// 把项目移动到窗口范围内
    /// </summary>
    public void SelectedUnitIntoView()
    {
      // In List3 mode, the row holding the selected unit is found, since each row holds several
      // units. Otherwise, its index in List1 is used.
      if (SelectedItem == null) return;
      if (ViewMode == ViewModes.List3)
      {
        int conI = -1;
        if (List3.Count == 0) return;
        for (int i = 0; i < List3.Count; i++)
        {
          GXW3UnitList3Item item = List3[i];
          for (int j = 0; j < item.Count; j++)
          {
            GXW3UnitFormat u = item[j];
            if (u != null && u == SelectedItem)
            {
              conI = i;
            }
            if (conI >= 0) break;
          }
          if (conI >= 0) break;
        }
        if (conI < 0) return;
        // The scroll runs on a worker thread after a 200 ms sleep and is marshalled back with
        // Dispatcher.Invoke, since ScrollIntoView must run on the UI thread. Scrolling first to
        // four rows before and then four rows after the match keeps it surrounded by context. For
        // example, with row 10 of 12, it scrolls to 6 and then 11.
        Task.Factory.StartNew(() =>
        {
          System.Threading.Thread.Sleep(200);
          this.Dispatcher.Invoke(() =>
          {
            LB_List3.ScrollIntoView(List3[Math.Max(conI - 4, 0)]);
            LB_List3.ScrollIntoView(List3[Math.Min(conI + 4, List3.Count - 1)]);
          });
        });
      }
      else
      {
        int conI = -1;
        if (List1.Count == 0) return;
        conI = List1.IndexOf(SelectedItem);
        if (conI < 0) return;
        Task.Factory.StartNew(() =>
        {
          System.Threading.Thread.Sleep(200);
          this.Dispatcher.Invoke(() =>
          {
            DG_List.ScrollIntoView(List1[Math.Max(conI - 4, 0)]);
            DG_List.ScrollIntoView(List1[Math.Min(conI + 4, List1.Count - 1)]);
          });
        });
      }
    }

    /// <summary>
    /// 获取 UnitFormat 的文本列表
    /// </summary>
    /// <returns></returns>
    public string[] GetTextList()
    {
      // The first entry is the unit name, with "P" appended when the unit is rising-edge, followed
      // by each place's text in order. For example, a rising-edge "LD" with one place holding "X0"
      // gives ["LDP", "X0"]. With no format selected, only the place texts are returned.
      List<string> l = new List<string>();
      if (SelectedItem is GXW3UnitFormat)
      {
        GXW3UnitFormat unit = (GXW3UnitFormat)SelectedItem;
        if (unit.IsRisingEdge)
        {
          l.Add(unit.Name + "P");
        }
        else
        {
          l.Add(unit.Name);
        }
      }
      l.AddRange(InputList.Select(_inputitem => _inputitem.Text));
      return l.ToArray();
    }

    #endregion

    #region 事件组

    public event RoutedEventHandler Yes;
    public event RoutedEventHandler No;
    public event RoutedEventHandler Simple;

    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
      base.OnPropertyChanged(e);
      // The rebuild happens only on the transition from hidden to visible, so the boxes and lists
      // reflect the device and unit data at the moment the control is shown.
      if (e.Property == IsVisibleProperty && !(bool)e.OldValue && (bool)e.NewValue)
      {
        InitializeDetail();
        UpdateList1();
        UpdateList3();
      }
    }
    private void OnInputPlacePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only Text edits on the place whose item index equals the origin type's KeyId are acted on.
      // GetReal resolves that text to a concrete unit type. A new format is built from it, its
      // inputors are initialized, and its first inputor becomes SelectedInputor. That rebuilds
      // InputList, carrying the texts across by position. SelectedItem, SelectedInputorIndex and
      // the arrow buttons are not changed by this.
      if (_ignore_inputplacetextchanged) return;
      if (!(sender is GXW3UnitInputPlace)) return;
      GXW3UnitInputPlace iplace = (GXW3UnitInputPlace)sender;
      if (!e.PropertyName.Equals("Text")) return;
      GXW3UnitInputItem core = iplace.Core;
      if (core == null) return;
      ILadUnitType lut = core.Parent?.OriginType;
      if (lut == null) return;
      if (lut.KeyId != core.IndexOfOutput) return;

      lut = lut.GetReal(iplace.Text);
      if (lut == null) return;
      GXW3UnitFormat format = new GXW3UnitFormat(lut);

      format.InitializeInputors();
      GXW3UnitInputor inputor = format.Inputors.FirstOrDefault();
      if (inputor == null) return;
      SelectedInputor = inputor;

    }

    //------------------ ---------- ---------- ---------- ----------

    private void BN_Keyword_Click(object sender, RoutedEventArgs e)
    {
      // The keyword moves to the front of the history, any earlier copy is dropped, and the
      // history is capped at 20 entries. For example, a history of [A, B, C] with keyword B
      // becomes [B, A, C]. The search then moves to the next match after the current selection,
      // wrapping around.
      if (string.IsNullOrEmpty(Keyword)) return;
      List<string> slist = new List<string>();
      slist.Add(Keyword);
      foreach (string klw in RecentKeywordList)
      {
        if (klw.Equals(Keyword)) continue;
        slist.Add(klw);
      }
      while (slist.Count() > 20) slist.RemoveAt(slist.Count() - 1);
      RecentKeywordList = slist;

      // The search locates the selected cell as a (row, column) pair. If nothing is selected, the
      // first cell is tested and selected on a match, and the scan otherwise starts from (0,0).
      // The scan steps through columns, moves to the next row past a row's end, wraps to (0,0)
      // past the last row, and stops on a match or when it returns to the start cell.
      if (ViewMode == ViewModes.List3)
      {
        int conI = -1;
        int conJ = -1;
        if (List3.Count == 0) return;
        for (int i = 0; i < List3.Count; i++)
        {
          GXW3UnitList3Item item = List3[i];
          for (int j = 0; j < item.Count; j++)
          {
            GXW3UnitFormat u = item[j];
            if (u != null && u == SelectedItem)
            {
              conI = i; conJ = j; break;
            }
          }
          if (conI >= 0 && conJ >= 0) break;
        }
        if (conI < 0 || conJ < 0)
        {
          GXW3UnitList3Item item = List3[0];
          GXW3UnitFormat u = item[0];
          if (u != null && HitKeyword(u))
          {
            SelectedItem = u; return;
          }
          conI = 0; conJ = 0;
        }
        int tmI = conI;
        int tmJ = conJ + 1;
        // The start cell itself is never retested. It is either the current selection or the first
        // cell, which was already checked. For example, in two rows of three with the selection at
        // (1,2), the order is (0,0), (0,1), (0,2), (1,0), (1,1), then the scan stops.
        while (!(tmI == conI && tmJ == conJ))
        {
          if (tmI >= List3.Count)
          {
            tmI = 0; tmJ = 0;
          }
          else
          {
            GXW3UnitList3Item item = List3[tmI];
            if (tmJ >= item.Count)
            {
              tmI++; tmJ = 0;
            }
            else
            {
              GXW3UnitFormat u = item[tmJ++];
              if (u != null && HitKeyword(u))
              {
                SelectedItem = u; break;
              }
            }
          }
        }
      }
      else
      {
        // The same cyclic scan is applied over List1. For example, with five entries and the
        // selection at 3, indices 4, 0, 1 and 2 are tested. Entries that are not unit formats are
        // skipped by the as cast.
        if (List1.Count == 0) return;
        int conI = -1;
        if (SelectedItem != null)
        {
          conI = List1.IndexOf(SelectedItem);
        }
        if (conI < 0)
        {
          GXW3UnitFormat u = List1[0] as GXW3UnitFormat;
          if (u != null && HitKeyword(u))
          {
            SelectedItem = u; return;
          }
          conI = 0;
        }
        int tmI = conI + 1;
        while (tmI != conI)
        {
          if (tmI >= List1.Count)
          {
            tmI = 0;
          }
          else
          {
            GXW3UnitFormat u = List1[tmI++] as GXW3UnitFormat;
            if (u != null && HitKeyword(u))
            {
              SelectedItem = u; break;
            }
          }
        }
      }

      // Keyboard focus goes to DG_List after the same 200 ms deferred dispatch. The early returns
      // above, taken when the first entry matches, skip this step.
      Task.Factory.StartNew(() =>
      {
        System.Threading.Thread.Sleep(200);
        this.Dispatcher.Invoke(() =>
        {
          Keyboard.Focus(DG_List);
        });
      });

    }
    private void BN_List1_Checked(object sender, RoutedEventArgs e)
    {
      ViewMode = ViewModes.List1;
    }

    private void BN_Tree_Checked(object sender, RoutedEventArgs e)
    {
      ViewMode = ViewModes.Tree;
    }

    private void BN_List3_Checked(object sender, RoutedEventArgs e)
    {
      ViewMode = ViewModes.List3;
    }

    private void BN_InputorPrevious_Click(object sender, RoutedEventArgs e)
    {
      // The index callback recomputes the inputor and arrow state. Disabled arrows at the ends
      // keep the index in range, and an out-of-range index yields a null inputor anyway.
      SelectedInputorIndex -= 1;
    }

    private void BN_InputorNext_Click(object sender, RoutedEventArgs e)
    {
      SelectedInputorIndex += 1;
    }

    private void BN_Book_Click(object sender, RoutedEventArgs e)
    {
    }

    private void BN_Simple_Click(object sender, RoutedEventArgs e)
    {
      Simple?.Invoke(this, e);
    }

    private void BN_Detail_Click(object sender, RoutedEventArgs e)
    {
      // Toggling this runs OnIsShowDetailChanged, which resizes the detail row.
      IsShowDetail = !IsShowDetail;
    }

    private void BN_Yes_Click(object sender, RoutedEventArgs e)
    {
      // The Yes, No and Simple clicks only raise events and leave closing the dialog and reading
      // GetTextList to the host.
      Yes?.Invoke(this, e);
    }

    private void BN_No_Click(object sender, RoutedEventArgs e)
    {
      No?.Invoke(this, e);
    }

    private void LB_List3_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      // The row capacity is the number of whole item widths that fit, with at least three. For
      // example, a 500-pixel width and a 120-pixel item width give 4. The change rebuilds List3
      // through its callback.
      List3RowCapacity = Math.Max(3, (int)(e.NewSize.Width / GXW3UnitList3ItemView.ItemWidth));
    }

    #endregion
  }
}
