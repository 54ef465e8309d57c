/*
 * Shows a horizontal menu bar that holds one pooled MenuBarGroup view for each Group child of a
 * MenuBarTree, and paints its own gradient background. Assigning Tree attaches the bar to that
 * tree: it sets the tree's View, subscribes to its Changed event, and rebuilds all group views.
 * After that, Insert, Remove and Reset events keep the ui_groups list and the panel's Children in
 * step. Views come from and go back to the heap_mbgroups pool on root, so root must be set before
 * any groups are created or freed. ApplyConfig swaps the shared static gradient brushes for
 * configured colours, and the Label's arrow keys are passed on to the tree.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.UI.Colors;
namespace Draverio.View.Mains.MenuBars
{
  public class MenuBar : StackPanel
  {
    /// <summary>
    /// Shared by every MenuBar instance. The static constructor sets it to a default gradient,
    /// ApplyConfig may replace it, and OnRender reads it on each paint.
    /// </summary>
    public static Brush BS_Back;
    public static Brush BS_Top;

    /// <summary>
    /// Each change to Tree goes through OnTreeChanged, which rebinds the tree's events and rebuilds
    /// all group views.
    /// </summary>
    public static readonly DependencyProperty TreeProperty = DependencyProperty.Register(
      "Tree", typeof( MenuBarTree ), typeof(MenuBar), new PropertyMetadata( null, OnPropertyChanged_Tree ) );


    /// <summary>
    /// Each change to Label moves the arrow-key PreviewKeyDown handler from the old label to the
    /// new one.
    /// </summary>
    public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(
      "Label", typeof( MenuBarTopLabel ), typeof(MenuBar), new PropertyMetadata( null, OnPropertyChanged_Label ) );



    /// <summary>
    /// Builds the default gradients used until ApplyConfig finds a complete set of configured
    /// colours. Their stop offsets match the ones ApplyConfig uses.
    /// </summary>
    static MenuBar()
    {
      {
        LinearGradientBrush linearGradient = new LinearGradientBrush(
          new GradientStopCollection()
          {
            new GradientStop(){ Color = Color.FromArgb(255,194,209,209), Offset = 0.0, },
            new GradientStop(){ Color = Color.FromArgb(255,204,219,219), Offset = 0.30 },
            new GradientStop(){ Color = Color.FromArgb(255,216,228,229), Offset = 0.50 },
            new GradientStop(){ Color = Color.FromArgb(255,225,233,235), Offset = 0.75 },
            new GradientStop(){ Color = Color.FromArgb(255,242,242,242), Offset = 1.0 },
          } );
        // StartPoint (0,0) and EndPoint (0,1) are in relative brush coordinates, so the gradient
        // runs top to bottom over whatever rectangle it fills.
        linearGradient.StartPoint=new Point(0, 0);
        linearGradient.EndPoint=new Point(0, 1);
        BS_Back = linearGradient;
      }
      {
        LinearGradientBrush linearGradient = new LinearGradientBrush(
          new GradientStopCollection()
          {
            new GradientStop(){ Color = Color.FromArgb(255,240,249,250), Offset = 0.0, },
            new GradientStop(){ Color = Color.FromArgb(255,225,240,240), Offset = 0.50 },
            new GradientStop(){ Color = Color.FromArgb(255,207,223,222), Offset = 1.0 },
          } );
        linearGradient.StartPoint = new Point( 0, 0 );
        linearGradient.EndPoint = new Point( 0, 1 );
        BS_Top = linearGradient;
      }
    }
    public MenuBar()
    {
      // ui_groups is kept index-for-index parallel to Children, which holds only these group
      // views.
      ui_groups = new List<MenuBarGroup>();

      Orientation = Orientation.Horizontal;
      MinHeight = 80;
    }

    public MenuBarTree Tree
    {
      get { return (MenuBarTree)GetValue(TreeProperty); }
      set { SetValue( TreeProperty, value ); }
    }
    private static void OnPropertyChanged_Tree( DependencyObject d, DependencyPropertyChangedEventArgs e )
    {
      if ( d is MenuBar )
        ((MenuBar)d).OnTreeChanged( e );
    }
    /// <summary>
    /// The old tree is detached before the new one is attached, so events from a replaced tree no
    /// longer reach this bar and its View no longer points here.
    /// </summary>
    protected virtual void OnTreeChanged( DependencyPropertyChangedEventArgs e )
    {
      if ( e.OldValue is MenuBarTree )
      {
        MenuBarTree tree = (MenuBarTree)e.OldValue;
        tree.View = null;
        tree.Changed -= OnTreeNodeChanged;
      }
      if ( e.NewValue is MenuBarTree )
      {
        MenuBarTree tree = (MenuBarTree)e.NewValue;
        tree.View = this;
        tree.Changed += OnTreeNodeChanged;
      }

      // Called even when both values are null, so all existing views go back to the pool.
      Reset();
    }
    /// <summary>
    /// Only direct Group children of the bar's own Tree have views here; events about any other
    /// node are ignored.
    /// </summary>
    private void OnTreeNodeChanged( object sender, MenuBarTreeChangedEventArgs e )
    {
      if ( e.Action == Enum_MenuBarTreeChangeAction.Insert )
      {
        if ( e.Tree.Parent != Tree )
          return;
        if ( e.Tree.E != Enum_MenuBarTreeStatus.Group )
          return;

        // The node is already in its parent's Children, so its view index is the number of Group
        // siblings before it.
        int ix = GroupIndexOf( e.Tree );
        // The view is taken from the shared pool on root instead of being constructed here.
        MenuBarGroup uiGroup = root.heap_mbgroups.Alloc();
        uiGroup.Tree = e.Tree;
        ui_groups.Insert( ix, uiGroup );
        Children.Insert( ix, uiGroup );
      }
      else if ( e.Action == Enum_MenuBarTreeChangeAction.Remove )
      {
        if ( e.Tree.Parent != Tree )
          return;
        if ( e.Tree.E != Enum_MenuBarTreeStatus.Group )
          return;

        // The view index is found from the node's position among its parent's children. That index
        // removes the same entry from both parallel lists before the view goes back to the pool.
        int ix = GroupIndexOf( e.Tree );
        MenuBarGroup uiGroup = ui_groups[ix];
        ui_groups.RemoveAt( ix );
        Children.RemoveAt( ix );

        root.heap_mbgroups.Free( uiGroup );
      }
      else if ( e.Action == Enum_MenuBarTreeChangeAction.Reset )
      {
        // A Reset is acted on only when it concerns the bar's root tree; the whole view list is
        // then rebuilt.
        if ( e.Tree != Tree )
          return;
        Reset();
      }
    }

    // Only Group children have views, so a node's view index counts the Group siblings before it.
    private int GroupIndexOf( MenuBarTree node )
    {
      // Example: with parent children [Group A, Item, Group B, Group C], Group C gives 2. A node
      // that is not found gives the count of all Group siblings.
      int ix = 0;
      foreach ( MenuBarTree sibling in node.Parent.Children )
      {
        if ( sibling == node )
          break;
        if ( sibling.E == Enum_MenuBarTreeStatus.Group )
          ix++;
      }
      return ix;
    }

    public MenuBarTopLabel Label
    {
      get { return (MenuBarTopLabel)GetValue(LabelProperty); }
      set { SetValue( LabelProperty, value ); }
    }
    private static void OnPropertyChanged_Label( DependencyObject d, DependencyPropertyChangedEventArgs e )
    {
      if ( d is MenuBar )
        ((MenuBar)d).OnLabelChanged( e );
    }
    /// <summary>
    /// The handler is removed from the old label before it is added to the new one, so a label is
    /// never subscribed twice.
    /// </summary>
    protected virtual void OnLabelChanged( DependencyPropertyChangedEventArgs e )
    {
      if ( e.OldValue is MenuBarTopLabel )
      {
        MenuBarTopLabel label = (MenuBarTopLabel)e.OldValue;
        label.PreviewKeyDown -= OnLabelPreviewKeyDown;
      }
      if ( e.NewValue is MenuBarTopLabel )
      {
        MenuBarTopLabel label = (MenuBarTopLabel)e.NewValue;
        label.PreviewKeyDown += OnLabelPreviewKeyDown;
      }
    }


    /// <summary>
    /// Owner of the heap_mbgroups view pool. Reset and OnTreeNodeChanged go through it whenever
    /// they create or free a view.
    /// </summary>
    internal MenuBarSuit root;



    private List<MenuBarGroup> ui_groups;
    /// <summary>
    /// Returns every current view to the pool, then creates one view per Group child of Tree, in
    /// child order.
    /// </summary>
    private void Reset()
    {
      // Children is cleared first so that no pooled view stays parented to this panel once it has
      // been freed.
      Children.Clear();
      foreach ( MenuBarGroup uiGroup in ui_groups )
      {
        // Unlinks the view from its node before it returns to the pool.
        uiGroup.Tree = null;
        root.heap_mbgroups.Free( uiGroup );
      }
      ui_groups = new List<MenuBarGroup>();

      if ( Tree == null )
        return;

      // Children that are not Groups get no view, which is why GroupIndexOf counts only Groups.
      foreach ( MenuBarTree tree in Tree.Children )
      {
        if ( tree.E != Enum_MenuBarTreeStatus.Group )
          continue;
        MenuBarGroup uiGroup = root.heap_mbgroups.Alloc();
        uiGroup.Tree = tree;
        ui_groups.Add( uiGroup );
        Children.Add( uiGroup );
      }
    }
    /// <summary>
    /// Reads eight MenuBar colours from the app's colour table. Five are for the background stops
    /// and three for the top band, at the same offsets as the defaults.
    /// </summary>
    public void ApplyConfig()
    {
      ColorUnit colorBackground0 = Draverio.Common.App.RS[Enum_ColorUsage.MenuBar, Enum_ColorStatus.Gradient0];
      ColorUnit colorBackground1 = Draverio.Common.App.RS[Enum_ColorUsage.MenuBar, Enum_ColorStatus.Gradient1];
      ColorUnit colorBackground2 = Draverio.Common.App.RS[Enum_ColorUsage.MenuBar, Enum_ColorStatus.Gradient2];
      ColorUnit colorBackground3 = Draverio.Common.App.RS[Enum_ColorUsage.MenuBar, Enum_ColorStatus.Gradient3];
      ColorUnit colorBackground4 = Draverio.Common.App.RS[Enum_ColorUsage.MenuBar, Enum_ColorStatus.Gradient4];
      ColorUnit colorTopline0 = Draverio.Common.App.RS[Enum_ColorUsage.MenuBar, Enum_ColorStatus.Gradient5];
      ColorUnit colorTopline1 = Draverio.Common.App.RS[Enum_ColorUsage.MenuBar, Enum_ColorStatus.Gradient6];
      ColorUnit colorTopline2 = Draverio.Common.App.RS[Enum_ColorUsage.MenuBar, Enum_ColorStatus.Gradient7];
      // A missing entry, or a brush that is not a SolidColorBrush, gives null here.
      SolidColorBrush SCB_Background0 = colorBackground0?.Brush as SolidColorBrush;
      SolidColorBrush SCB_Background1 = colorBackground1?.Brush as SolidColorBrush;
      SolidColorBrush SCB_Background2 = colorBackground2?.Brush as SolidColorBrush;
      SolidColorBrush SCB_Background3 = colorBackground3?.Brush as SolidColorBrush;
      SolidColorBrush SCB_Background4 = colorBackground4?.Brush as SolidColorBrush;
      SolidColorBrush SCB_Topline0 = colorTopline0?.Brush as SolidColorBrush;
      SolidColorBrush SCB_Topline1 = colorTopline1?.Brush as SolidColorBrush;
      SolidColorBrush SCB_Topline2 = colorTopline2?.Brush as SolidColorBrush;

      // A gradient is replaced only when all of its stops resolved. Otherwise the previous brush
      // stays.
      if ( SCB_Background0 != null && SCB_Background1 != null &&
        SCB_Background2 != null && SCB_Background3 != null && SCB_Background4 != null )
        BS_Back = new LinearGradientBrush(
          new GradientStopCollection()
          {
            new GradientStop(){ Color = SCB_Background0.Color, Offset = 0.0, },
            new GradientStop(){ Color = SCB_Background1.Color, Offset = 0.30 },
            new GradientStop(){ Color = SCB_Background2.Color, Offset = 0.50 },
            new GradientStop(){ Color = SCB_Background3.Color, Offset = 0.75 },
            new GradientStop(){ Color = SCB_Background4.Color, Offset = 1.0 },
          } )
        { StartPoint = new Point( 0, 0 ), EndPoint = new Point( 0, 1 ) };
      if ( SCB_Topline0 != null && SCB_Topline1 != null && SCB_Topline2 != null )
        BS_Top = new LinearGradientBrush(
          new GradientStopCollection()
          {
            new GradientStop(){ Color = SCB_Topline0.Color, Offset = 0.0, },
            new GradientStop(){ Color = SCB_Topline1.Color, Offset = 0.50 },
            new GradientStop(){ Color = SCB_Topline2.Color, Offset = 1.0 },
          } )
        { StartPoint = new Point( 0, 0 ), EndPoint = new Point( 0, 1 ) };
      InvalidateVisual();

      // Each group view applies its own configuration after the bar.
      foreach ( MenuBarGroup uiGroup in ui_groups )
        uiGroup.ApplyConfig();
    }

    /// <summary>
    /// Fills the bar with BS_Back, then overlays BS_Top on a 20-pixel band at the top. Both are
    /// clipped to the bar's bounds with corners rounded to radius 3.
    /// </summary>
    protected override void OnRender( DrawingContext ctx )
    {
      base.OnRender( ctx );

      double W = ActualWidth;
      double H = ActualHeight;

      Rect rectBar = new Rect( 0, 0, W, H );
      ctx.PushClip( new RectangleGeometry( rectBar, 3.0, 3.0 ) );
      ctx.DrawRectangle( BS_Back, null, rectBar );
      ctx.DrawRectangle( BS_Top, null, new Rect( 0, 0, W, 20 ) );
      // Pops the rounded clip so it does not affect anything drawn after this.
      ctx.Pop();
    }
    /// <summary>
    /// Forces a repaint so that both gradients and the clip are redrawn at the new size.
    /// </summary>
    protected override void OnRenderSizeChanged( SizeChangedInfo sizeInfo )
    {
      base.OnRenderSizeChanged( sizeInfo );

      InvalidateVisual();
    }
    /// <summary>
    /// Left and Right move the top label through the tree. Up and Down move keyboard focus with
    /// argument 0. Each of the four keys is marked handled even when Tree is null, so the label
    /// never handles them itself.
    /// </summary>
    private void OnLabelPreviewKeyDown( object sender, KeyEventArgs e )
    {
      switch ( e.Key )
      {
      case Key.Left:
        e.Handled = true;
        Tree?.TopLabelMoveLeft();
        break;
      case Key.Right:
        e.Handled = true;
        Tree?.TopLabelMoveRight();
        break;
      case Key.Up:
        e.Handled = true;
        Tree?.KeyboardFocusMoveUp( 0 );
        break;
      case Key.Down:
        e.Handled = true;
        Tree?.KeyboardFocusMoveDown( 0 );
        break;
      }
    }
  }
}
