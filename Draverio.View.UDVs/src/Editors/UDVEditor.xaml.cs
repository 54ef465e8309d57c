/*
 * Edits one UDV screen interactively: the model in Core is rendered through wpfroot into BD_Host,
 * and mouse and keyboard input becomes edit commands sent back to Core. A gesture usually runs in
 * three steps: a press records a pending action in the prepare fields or starts a placement or box
 * selection; pointer movement updates MovingPos, which reshapes a half-transparent preview built
 * by movroot on CV_Cover, snaps it to nearby edges and picks a drop target with a placement
 * context; the release commits through Core and merges the commands into one undo step.
 * MouseActionCancel resets the gesture. The dependency properties are the shared state, and their
 * change callbacks call each other in a fixed order. The selection is kept twice: in the
 * observable SelectedObjects and in the private object and control sets that mirror it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Draverio.Common;
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.Commands;
using Draverio.Common.UDVs.Editors;
using Draverio.Common.UDVs.Objects;
using Draverio.Common.UI;
using Draverio.UDVs;
using Draverio.UDVs.Commands;
using Draverio.UDVs.Objects;
using Draverio.View.UDVs.Editors.Dialogs;
using Draverio.View.UDVs.Visuals;

namespace Draverio.View.UDVs.Editors;
using Dock = System.Windows.Controls.Dock;

/// <summary>
/// UDVEditor.xaml 的交互逻辑
/// </summary>
public partial class UDVEditor : UserControl, IUDVEditor, IMCommander
{
	#region 变量

	/// <summary>
	/// Snapping tolerance in cover-canvas pixels, read by GetNearlyFixH and GetNearlyFixV. It is
	/// static and writable, so a change applies to every editor instance at once.
	/// </summary>
	public static double NearlyFixDistance = 3;

	/// <summary>
	/// Step that each arrow key press adds to or subtracts from the selected objects' model Rect.
	/// The edge check in OnPreviewKeyDown compares the same amount against on-screen positions.
	/// </summary>
	public static double KeyDownMoveDistance = 1;

	/// <summary>
	/// The screen being edited. Setting it runs OnCoreChanged, which throws away the rendered tree
	/// and rebuilds it for the new screen's panel.
	/// </summary>
	public static readonly DependencyProperty CoreProperty =
		DependencyProperty.Register("Core", typeof(IUDVScreen), typeof(UDVEditor),
			new PropertyMetadata(null, OnPropertyChanged_Core));

	/// <summary>
	/// The object under the pointer. Press handling reads it to decide between selecting and box
	/// selecting, and every change re-runs UpdateMovingPlaced so the drop target follows the
	/// pointer.
	/// </summary>
	public static readonly DependencyProperty MouseHitObjectProperty =
		DependencyProperty.Register("MouseHitObject", typeof(IUDVObject), typeof(UDVEditor),
			new PropertyMetadata(null, OnPropertyChanged_MouseHitObject));

	/// <summary>
	/// The current gesture. It is compared as a single value in most places, but the resize code
	/// tests the SizeLeft, SizeRight, SizeTop and SizeBottom bits with &amp;, so it also works as a
	/// flag set.
	/// </summary>
	public static readonly DependencyProperty MouseActionProperty =
		DependencyProperty.Register("MouseAction", typeof(Enum_UDVWpfControlMouseAction), typeof(UDVEditor),
			new PropertyMetadata(Enum_UDVWpfControlMouseAction.None, OnPropertyChanged_MouseAction));

	/// <summary>
	/// A non-null value means a placement, move, resize or control-point drag is running. While it
	/// is set, PlaceNew and the shape tools refuse to start another one.
	/// </summary>
	public static readonly DependencyProperty MovingObjectProperty =
		DependencyProperty.Register("MovingObject", typeof(IUDVObject), typeof(UDVEditor),
			new PropertyMetadata(null, OnPropertyChanged_MovingObject));

	/// <summary>
	/// The container that MovingObject would be dropped into, chosen by UpdateMovingPlaced. When it
	/// is null, MouseActionDone commits nothing.
	/// </summary>
	public static readonly DependencyProperty MovingPlacedProperty =
		DependencyProperty.Register("MovingPlaced", typeof(IUDVObject), typeof(UDVEditor),
			new PropertyMetadata(null, OnPropertyChanged_MovingPlaced));

	/// <summary>
	/// Describes where and how the drop lands inside MovingPlaced. Every assignment in this class
	/// is a new context or Default, and UpdateMovingPlacedCursor reads it without a null check, so
	/// it has to stay non-null.
	/// </summary>
	public static readonly DependencyProperty MovingPlacedCtxProperty =
		DependencyProperty.Register("MovingPlacedCtx", typeof(UDVMovingPlacedContext), typeof(UDVEditor),
			new PropertyMetadata(UDVMovingPlacedContext.Default, OnPropertyChanged_MovingPlacedCtx));

	/// <summary>
	/// Gesture start point in CV_Cover coordinates. Resizing, rectangle creation and box selection
	/// measure the drag from here.
	/// </summary>
	public static readonly DependencyProperty MovingStartProperty =
		DependencyProperty.Register("MovingStart", typeof(Point), typeof(UDVEditor),
			new PropertyMetadata(default(Point), OnPropertyChanged_MovingStart));

	/// <summary>
	/// Current pointer point in CV_Cover coordinates. Each change runs OnMovingPosChanged, which
	/// redraws the preview or the selection box.
	/// </summary>
	public static readonly DependencyProperty MovingPosProperty =
		DependencyProperty.Register("MovingPos", typeof(Point), typeof(UDVEditor),
			new PropertyMetadata(default(Point), OnPropertyChanged_MovingPos));

	/// <summary>
	/// The handle of a line, arc or point shape being dragged while MouseAction is ControlPoint.
	/// </summary>
	public static readonly DependencyProperty ControlPointProperty =
		DependencyProperty.Register("ControlPoint", typeof(IUDVShapeControlPoint), typeof(UDVEditor),
			new PropertyMetadata(null, OnPropertyChanged_ControlPoint));

	/// <summary>
	/// The nearest horizontal and vertical edges found for snapping. A null value hides all four
	/// guide lines.
	/// </summary>
	public static readonly DependencyProperty NearlyFixCtxProperty =
		DependencyProperty.Register("NearlyFixCtx", typeof(UDVNearlyFixContext), typeof(UDVEditor),
			new PropertyMetadata(null, OnPropertyChanged_NearlyFixCtx));

	/// <summary>
	/// End points of the dashed curve helper line. A null value hides the line.
	/// </summary>
	public static readonly DependencyProperty CurveCtxProperty =
		DependencyProperty.Register("CurveCtx", typeof(UDVCurveContext), typeof(UDVEditor),
			new PropertyMetadata(null, OnPropertyChanged_CurveCtx));

	/// <summary>
	/// The metadata default is a plain List, which raises no change notifications. The constructor
	/// replaces it with an ObservableCollection so OnSelectedObjectsChanged can subscribe to its
	/// changes.
	/// </summary>
	public static readonly DependencyProperty SelectedObjectsProperty =
		DependencyProperty.Register("SelectedObjects", typeof(IList<IUDVObject>), typeof(UDVEditor),
			new PropertyMetadata(new List<IUDVObject>(), OnPropertyChanged_SelectedObjects));

	/// <summary>
	/// One member of the selection that is drawn as focused through its control's IsEditingFocused
	/// flag.
	/// </summary>
	public static readonly DependencyProperty SelectedAndFocusedObjectProperty =
		DependencyProperty.Register("SelectedAndFocusedObject", typeof(IUDVObject), typeof(UDVEditor),
			new PropertyMetadata(null, OnPropertyChanged_SelectedAndFocusedObject));


	/// <summary>
	/// Maps each model object to its rendered control. GetOrCreate on this root is how nearly every
	/// method finds an object's on-screen position and size.
	/// </summary>
	private readonly UDVWpfRoot wpfroot;

	/// <summary>
	/// Separate root that builds the preview copy of MovingObject. Keeping it apart from wpfroot
	/// lets it be cleared without touching the rendered screen.
	/// </summary>
	private readonly UDVWpfRoot movroot;

	/// <summary>
	/// Set copy of SelectedObjects used for fast Contains checks. SelectedControlAdd and
	/// SelectedControlRemove change it together with selectedcontrols.
	/// </summary>
	private readonly HashSet<IUDVObject> selectedobjects;

	/// <summary>
	/// Controls of the selected objects, each with IsEditing set. Keyboard nudging checks their
	/// on-screen bounds, and a multi-item drag clones them.
	/// </summary>
	private readonly HashSet<UDVWpfControl> selectedcontrols;

	/// <summary>
	/// Control built for Core.Panel and placed as the child of BD_Host.
	/// </summary>
	private UDVWpfControl wpfhosted;

	/// <summary>
	/// Object under a left press whose control reported an action. It is turned into a real gesture
	/// only after the pointer moves more than 2 pixels, and it is cleared on release.
	/// </summary>
	private IUDVObject prepareobject;

	/// <summary>
	/// Control point reported by the pressed control, copied into ControlPoint when the drag
	/// starts.
	/// </summary>
	private IUDVShapeControlPoint preparectrlpt;

	/// <summary>
	/// Action the pressed control reported, for example a move or an edge resize. It becomes
	/// MouseAction once the drag threshold is passed.
	/// </summary>
	private Enum_UDVWpfControlMouseAction prepareaction;

	/// <summary>
	/// Press point in CV_Cover coordinates, used to measure the drag threshold.
	/// </summary>
	private Point preparestart;

	/// <summary>
	/// Size at press: the control's rendered size when the object sizes to content, otherwise its
	/// model Rect size.
	/// </summary>
	private Size resizestart;

	/// <summary>
	/// Built once by InitializeContextMenu and assigned to this control's ContextMenu.
	/// </summary>
	private ContextMenu ctxmenu;

	#endregion

	#region 公开函数

	/// <summary>
	/// The roots and selection sets are created before anything else. SelectedObjects is assigned
	/// last because its change callback subscribes to the new collection and rebuilds the selection
	/// sets, which must already exist.
	/// </summary>
	public UDVEditor()
	{
		// Both roots render in editing mode. Only movroot is flagged as moving, which marks its
		// controls as previews.
		this.wpfroot = new UDVWpfRoot { IsEditing = true, IsMoving = false, IsEnabled = false };
		this.movroot = new UDVWpfRoot { IsEditing = true, IsMoving = true, IsEnabled = false };
		this.selectedobjects = new HashSet<IUDVObject>();
		this.selectedcontrols = new HashSet<UDVWpfControl>();
		InitializeComponent();
		InitializeCommands();
		InitializeContextMenu();
		SelectedObjects = new ObservableCollection<IUDVObject>();
	}

	/// <summary>
	/// 替换对象
	/// </summary>
	public void Replace(IUDVObject oldone, IUDVObject newone, bool canundo)
	{
		// Returns without doing anything when there is no screen, when the screen refuses edits,
		// when there is nothing to replace, when both objects are the same, or when the old object
		// is detached. Example: old object at index 3 of a grid, row 1, column 2. The result is
		// three commands: detach the old object, insert the new one at index 3, and set its grid
		// cell to row 1, column 2.
		if (Core == null)
		{
			return;
		}

		if (!Core.CanExecute())
		{
			return;
		}

		if (oldone == null)
		{
			return;
		}

		if (oldone == newone)
		{
			return;
		}

		var parent = oldone.Parent;

		if (parent == null)
		{
			return;
		}

		// Commands are built first and run together so the replacement undoes as one step; without
		// canundo they are applied directly and leave no history.
		var commands = new List<IUDVEditCommand>();

		if (parent is IUDVContentControl cc)
		{
			// The old object is detached only if it really is the content. The new one is attached
			// either way.
			if (cc.Content == oldone)
			{
				commands.Add(new UDVSetParentCommand(Core as UDVScreen, oldone, null));
			}

			if (newone != null)
			{
				commands.Add(new UDVSetParentCommand(Core as UDVScreen, newone, parent));
			}
		}

		if (parent is IUDVPanel panel)
		{
			var index = panel.IndexOf(oldone);

			// A negative index means the panel does not list the old object, so nothing is queued
			// and nothing changes.
			if (index >= 0)
			{
				commands.Add(new UDVSetParentCommand(Core as UDVScreen, oldone, null));

				if (newone != null)
				{
					commands.Add(new UDVSetParentCommand(Core as UDVScreen, newone, parent, index));

					// The new object inherits the old one's grid cell or dock side so the layout
					// does not shift.
					if (panel is IUDVGrid grid)
					{
						var row = grid.GetRow(oldone);
						var column = grid.GetColumn(oldone);
						commands.Add(new UDVLocaGridCommand(Core as UDVScreen, newone, grid, row, column));
					}

					if (panel is IUDVDockPanel dockpanel)
					{
						var dock = dockpanel.GetDock(oldone);
						commands.Add(new UDVLocaDockCommand(Core as UDVScreen, newone, dockpanel, dock));
					}
				}
			}
		}

		if (canundo)
		{
			foreach (var command in commands)
			{
				Core.Execute(command);
			}

			// A single command is already one undo step, so Combine is only needed for two or
			// more.
			if (commands.Count > 1)
			{
				Core.Combine(commands.Count);
			}
		}
		else
		{
			foreach (var command in commands)
			{
				command.Redo();
			}
		}
	}

	/// <summary>
	/// 应用对象的修改
	/// </summary>
	public void Apply(IUDVObject before, IUDVObject after, bool canundo)
	{
		if (Core == null)
		{
			return;
		}

		if (!Core.CanExecute())
		{
			return;
		}

		var commands = new List<IUDVEditCommand>();

		// When the same instance is passed twice, the common-property load is skipped. A panel
		// still gets the panel-replace command built from its own ReplaceCollection.
		if (before != after)
		{
			commands.Add(new UDVLoadCommonCommand(Core as UDVScreen, before, after));
		}

		// Panel pairs also carry over their child collection, not just common properties.
		if (before is IUDVPanel beforepanel && after is IUDVPanel afterpanel)
		{
			commands.Add(new UDVPanelReplaceCommand(Core as UDVScreen, beforepanel, afterpanel.ReplaceCollection));
		}

		if (canundo)
		{
			foreach (var command in commands)
			{
				Core.Execute(command);
			}

			if (commands.Count > 1)
			{
				Core.Combine(commands.Count);
			}
		}
		else
		{
			foreach (var command in commands)
			{
				command.Redo();
			}
		}
	}

	/// <summary>
	/// 应用界面对象（多重复制对话框）的结果
	/// </summary>
	public void Apply(object ui_object)
	{
		// Only the multi-copy dialog is handled. Any other object is ignored, and a null or empty
		// copy list changes nothing.
		if (ui_object is UDVMultiCopyDialog dialog)
		{
			if (dialog.Copieds == null)
			{
				return;
			}

			if (dialog.Copieds.Count() == 0)
			{
				return;
			}

			// The first original's parent decides the target panel for every copy. This holds even
			// when other originals have different parents.
			var parent = dialog.Copieds[0].Parent;
			IUDVPanel panel = null;
			var index = 0;
			var combined = 0;
			double marginx = dialog.MarginX;
			double marginy = dialog.MarginY;

			if (dialog.IsSpanned)
			{
				// In spanned mode the step also adds the union of the originals' sizes, so copies
				// sit beside the group rather than overlapping it.
				var span = Rect.Empty;

				foreach (var copied in dialog.Copieds)
				{
					// The rendered control gives each original's on-screen rectangle. Their union
					// is the group size added to the step.
					var control = this.wpfroot.GetOrCreate(copied);
					var loc = control.TranslatePoint(new Point(0, 0), CV_Cover);
					span.Union(new Rect(loc, control.RenderSize));
				}

				marginx += span.Width;
				marginy += span.Height;
			}

			if (parent is IUDVPanel parentpanel)
			{
				panel = parentpanel;
				// New copies are inserted after the highest index among originals in that panel,
				// keeping the panel's order.
				index = panel.IndexOf(dialog.Copieds[0]);

				// Originals whose parent is a different panel do not raise the insert index.
				for (var i = 1; i < dialog.Copieds.Count(); ++i)
				{
					var copied = dialog.Copieds[i];

					if (copied.Parent == panel)
					{
						index = Math.Max(index, panel.IndexOf(copied));
					}
				}
			}
			else if (parent is IUDVContentControl cc)
			{
				// A content control holds one child, so its content is first wrapped in a canvas
				// that can take the copies.
				panel = ReplaceContent2Canvas(cc, ref combined);
				// The new canvas holds only the old content at index 0, so the first clone goes to
				// index 1.
				index = 0;
			}

			// A parent that is neither a panel nor a content control leaves panel null, and no
			// copies are made.
			if (panel != null)
			{
				for (var x = 0; x < dialog.NumberX; ++x)
				{
					for (var y = 0; y < dialog.NumberY; ++y)
					{
						// Cell (0, 0) holds the originals.
						if (x == 0 && y == 0)
						{
							continue;
						}

						foreach (var copied in dialog.Copieds)
						{
							var clone = copied.Clone();
							// Copy (x, y) is offset by x and y steps of the margin; with a margin
							// of 10 and a span width of 50 the step is 60, so x = 2 shifts 120.
							clone.Rect = new Rect(copied.Rect.X + x * marginx, copied.Rect.Y + y * marginy,
								copied.Rect.Width, copied.Rect.Height);
							// Each clone goes right after the previous insert, so the panel order
							// follows the x-major loop. Originals at indexes 2 and 4 with a 2-by-1
							// grid give clones at indexes 5 and 6.
							Core.Execute(new UDVSetParentCommand(Core as UDVScreen, clone, panel, ++index));
							++combined;
						}
					}
				}

				// Combining all the inserts into one undo step lets a single undo remove every
				// copy.
				if (combined > 1)
				{
					// combined also counts the Place commands from ReplaceContent2Canvas, so the
					// canvas wrap and the copies undo together.
					Core.Combine(combined);
				}
			}
		}
	}

	/// <summary>
	/// 开始放置新对象
	/// </summary>
	public void PlaceNew(IUDVObject obj)
	{
		// Refuses while a press is still pending or another object is being moved. The new object
		// only becomes visible when OnMovingObjectChanged adds its preview.
		if (this.prepareobject != null)
		{
			return;
		}

		if (MovingObject != null)
		{
			return;
		}

		// MovingStart at (-1, -1) marks that no press has happened yet for this placement.
		MovingObject = obj;
		MouseAction = Enum_UDVWpfControlMouseAction.New;
		MovingStart = new Point(-1, -1);
	}

	/// <summary>
	/// 工具项是否可执行
	/// </summary>
	public bool CanExecute(IUDVToolItem item)
	{
		if (item == null)
		{
			return false;
		}

		// Only the nine shape tools are recognised. Any other tool, or any tool while a placement
		// is pending or the screen refuses edits, is disabled.
		switch (item.E)
		{
			case Enum_UDVToolItem.Line:
			case Enum_UDVToolItem.Polyline:
			case Enum_UDVToolItem.Curve:
			case Enum_UDVToolItem.Arc:
			case Enum_UDVToolItem.Fan:
			case Enum_UDVToolItem.Rectangle:
			case Enum_UDVToolItem.Ellipse:
			case Enum_UDVToolItem.Polygon:
			case Enum_UDVToolItem.FreePolygon:
				if (Core == null)
				{
					return false;
				}

				if (this.prepareobject != null)
				{
					return false;
				}

				if (MovingObject != null)
				{
					return false;
				}

				return Core.CanExecute();
		}

		return false;
	}

	/// <summary>
	/// 执行工具项
	/// </summary>
	public void Execute(IUDVToolItem item)
	{
		if (item == null)
		{
			return;
		}

		// Performs no check of its own; PlaceNew's guards still stop a second placement. Ellipse
		// creates a UDVCircle and Rectangle creates a UDVRect.
		switch (item.E)
		{
			case Enum_UDVToolItem.Line:
				PlaceNew(new UDVLine());
				break;

			case Enum_UDVToolItem.Polyline:
				PlaceNew(new UDVPolyline());
				break;

			case Enum_UDVToolItem.Curve:
				PlaceNew(new UDVCurve());
				break;

			case Enum_UDVToolItem.Arc:
				PlaceNew(new UDVArc());
				break;

			case Enum_UDVToolItem.Fan:
				PlaceNew(new UDVFan());
				break;

			case Enum_UDVToolItem.Rectangle:
				PlaceNew(new UDVRect());
				break;

			case Enum_UDVToolItem.Ellipse:
				PlaceNew(new UDVCircle());
				break;

			case Enum_UDVToolItem.Polygon:
				PlaceNew(new UDVPolygon());
				break;

			case Enum_UDVToolItem.FreePolygon:
				PlaceNew(new UDVFreePolygon());
				break;
		}
	}

	#endregion

	#region 属性

	/// <summary>
	/// 实体对象
	/// </summary>
	public IUDVScreen Core
	{
		get { return (IUDVScreen)GetValue(CoreProperty); }
		set { SetValue(CoreProperty, value); }
	}

	public IUDVObject MouseHitObject
	{
		get { return (IUDVObject)GetValue(MouseHitObjectProperty); }
		set { SetValue(MouseHitObjectProperty, value); }
	}

	public Enum_UDVWpfControlMouseAction MouseAction
	{
		get { return (Enum_UDVWpfControlMouseAction)GetValue(MouseActionProperty); }
		set { SetValue(MouseActionProperty, value); }
	}

	/// <summary>
	/// 将要放置/正在移动的对象
	/// </summary>
	public IUDVObject MovingObject
	{
		get { return (IUDVObject)GetValue(MovingObjectProperty); }
		set { SetValue(MovingObjectProperty, value); }
	}

	/// <summary>
	/// <see cref="MovingObject"/> 即将会被放置在的对象
	/// </summary>
	public IUDVObject MovingPlaced
	{
		get { return (IUDVObject)GetValue(MovingPlacedProperty); }
		set { SetValue(MovingPlacedProperty, value); }
	}

	public UDVMovingPlacedContext MovingPlacedCtx
	{
		get { return (UDVMovingPlacedContext)GetValue(MovingPlacedCtxProperty); }
		// Only the editor writes this context, mainly in UpdateMovingPlacedCtx.
		protected set { SetValue(MovingPlacedCtxProperty, value); }
	}

	/// <summary>
	/// 当前移动操作的起始位置
	/// </summary>
	public Point MovingStart
	{
		get { return (Point)GetValue(MovingStartProperty); }
		set { SetValue(MovingStartProperty, value); }
	}

	/// <summary>
	/// 当前移动操作的位置
	/// </summary>
	public Point MovingPos
	{
		get { return (Point)GetValue(MovingPosProperty); }
		set { SetValue(MovingPosProperty, value); }
	}

	public IUDVShapeControlPoint ControlPoint
	{
		get { return (IUDVShapeControlPoint)GetValue(ControlPointProperty); }
		set { SetValue(ControlPointProperty, value); }
	}

	public UDVNearlyFixContext NearlyFixCtx
	{
		get { return (UDVNearlyFixContext)GetValue(NearlyFixCtxProperty); }
		protected set { SetValue(NearlyFixCtxProperty, value); }
	}

	public UDVCurveContext CurveCtx
	{
		get { return (UDVCurveContext)GetValue(CurveCtxProperty); }
		protected set { SetValue(CurveCtxProperty, value); }
	}

	/// <summary>
	/// 被选中对象列表
	/// </summary>
	public IList<IUDVObject> SelectedObjects
	{
		get { return (IList<IUDVObject>)GetValue(SelectedObjectsProperty); }
		protected set { SetValue(SelectedObjectsProperty, value); }
	}

	/// <summary>
	/// 被选中且被聚焦的对象
	/// </summary>
	public IUDVObject SelectedAndFocusedObject
	{
		get { return (IUDVObject)GetValue(SelectedAndFocusedObjectProperty); }
		protected set { SetValue(SelectedAndFocusedObjectProperty, value); }
	}

	#endregion

	#region 事件

	private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		if (d is UDVEditor editor)
		{
			editor.OnCoreChanged(e);
		}
	}

	/// <summary>
	/// The screen's Parent is watched for ShowStatus changes. The handler moves from the old parent
	/// to the new one so an old project cannot keep calling this editor.
	/// </summary>
	protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
	{
		if (e.OldValue is IUDVScreen oldvalue)
		{
			if (oldvalue.Parent != null)
			{
				oldvalue.Parent.PropertyChanged -= OnUDVProjectPropertyChanged;
			}
		}

		if (e.NewValue is IUDVScreen newvalue)
		{
			if (newvalue.Parent != null)
			{
				newvalue.Parent.PropertyChanged += OnUDVProjectPropertyChanged;
			}
		}

		// The old rendering is torn down before the new one is built: the host is emptied, the hit
		// object is dropped and the root's object-to-control map is cleared.
		BD_Host.Child = null;
		MouseHitObject = null;
		this.wpfroot.Clear();
		this.wpfroot.IsEnabled = false;
		this.wpfhosted = null;
		StretchOrLeftTop();

		if (Core == null)
		{
			return;
		}

		// GetOrCreate builds the whole control tree for the screen's panel, and that tree becomes
		// the host's child.
		this.wpfhosted = this.wpfroot.GetOrCreate(Core.Panel);
		// Windows get a 20-pixel caption row above the host.
		RD_WindowCaption.Height = new GridLength((Core is IUDVWindow) ? 20 : 0, GridUnitType.Pixel);
		BD_Host.Child = this.wpfhosted;
	}

	private static void OnPropertyChanged_MouseHitObject(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		if (d is UDVEditor editor)
		{
			editor.OnMouseHitObjectChanged(e);
		}
	}

	/// <summary>
	/// Keeps the drop target in step with the object under the pointer during a move or placement.
	/// </summary>
	protected virtual void OnMouseHitObjectChanged(DependencyPropertyChangedEventArgs e)
	{
		UpdateMovingPlaced();
	}

	private static void OnPropertyChanged_MouseAction(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		if (d is UDVEditor editor)
		{
			editor.OnMouseActionChanged(e);
		}
	}

	/// <summary>
	/// Dependency-property callbacks fire only when the value changes. Calling
	/// UpdateMovingPlacedCtx here covers a changed action whose drop target stayed the same. The
	/// context is updated after the target because it depends on it.
	/// </summary>
	protected virtual void OnMouseActionChanged(DependencyPropertyChangedEventArgs e)
	{
		UpdateCursor();
		UpdateMovingPlaced();
		UpdateMovingPlacedCtx();

		RN_PanelBoundary.Visibility = MouseAction == Enum_UDVWpfControlMouseAction.PanelBoundary
			? Visibility.Visible : Visibility.Hidden;
		RN_Selecting.Visibility = MouseAction == Enum_UDVWpfControlMouseAction.Selecting
			? Visibility.Visible : Visibility.Hidden;
	}

	private static void OnPropertyChanged_MovingObject(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		if (d is UDVEditor editor)
		{
			editor.OnMovingObjectChanged(e);
		}
	}

	protected virtual void OnMovingObjectChanged(DependencyPropertyChangedEventArgs e)
	{
		// The preview control lives in the separate moving root and is removed and cleared when
		// the moving object changes, so stale previews and snap lines are not left behind.
		if (e.OldValue is IUDVObject oldvalue)
		{
			// GetOrCreate on the old value returns the existing preview control, which is removed
			// from the cover canvas before the moving root is cleared.
			var control = this.movroot.GetOrCreate(oldvalue);
			CV_Cover.Children.Remove(control);
			this.movroot.Clear();
			NearlyFixCtx = null;
		}

		if (e.NewValue is IUDVObject newvalue)
		{
			// The preview is shifted by the parent's position on the cover canvas so object
			// coordinates line up with the real layout; objects without a parent use the screen
			// panel.
			var parent = newvalue.Parent ?? Core.Panel;
			var parentpt = this.wpfroot.GetOrCreate(parent).TranslatePoint(new Point(0, 0), CV_Cover);
			// MovingTransform keeps the parent offset. The resize preview adds it again because
			// GetResizedRect works in parent coordinates.
			this.movroot.MovingTransform = (Vector)parentpt;
			var control = this.movroot.GetOrCreate(newvalue);
			// Half opacity lets the real object and its surroundings show through the preview.
			control.Opacity = 0.5;


			CV_Cover.Children.Add(control);
		}

		// The cursor, drop target and drop context all depend on MovingObject, so they are
		// refreshed after each change.
		UpdateCursor();
		UpdateMovingPlaced();
		UpdateMovingPlacedCtx();
	}

	private static void OnPropertyChanged_MovingPlaced(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		if (d is UDVEditor editor)
		{
			editor.OnMovingPlacedChanged(e);
		}
	}

	protected virtual void OnMovingPlacedChanged(DependencyPropertyChangedEventArgs e)
	{
		if (e.OldValue is IUDVObject oldvalue)
		{
			var control = this.wpfroot.GetOrCreate(oldvalue);
			RN_PlacedOutside_0.Visibility = Visibility.Collapsed;
			RN_PlacedOutside_1.Visibility = Visibility.Collapsed;
			RN_PlacedOutside_2.Visibility = Visibility.Collapsed;
			RN_PlacedOutside_3.Visibility = Visibility.Collapsed;
		}

		if (e.NewValue is IUDVObject newvalue)
		{
			var control = this.wpfroot.GetOrCreate(newvalue);
			var translated = control.TranslatePoint(new Point(0, 0), CV_Cover);

			// Four shaded rectangles darken everything above, below, left and right of the drop
			// target, leaving it uncovered.
			Canvas.SetLeft(RN_PlacedOutside_0, 0);
			Canvas.SetLeft(RN_PlacedOutside_1, 0);
			Canvas.SetLeft(RN_PlacedOutside_2, 0);
			Canvas.SetLeft(RN_PlacedOutside_3, translated.X + control.ActualWidth);
			Canvas.SetTop(RN_PlacedOutside_0, 0);
			Canvas.SetTop(RN_PlacedOutside_1, translated.Y + control.ActualHeight);
			Canvas.SetTop(RN_PlacedOutside_2, translated.Y);
			Canvas.SetTop(RN_PlacedOutside_3, translated.Y);

			RN_PlacedOutside_0.Width = CV_Cover.ActualWidth;
			RN_PlacedOutside_1.Width = CV_Cover.ActualWidth;
			RN_PlacedOutside_2.Width = Math.Max(0, translated.X);
			RN_PlacedOutside_3.Width = Math.Max(0, CV_Cover.ActualWidth - translated.X - control.ActualWidth);
			RN_PlacedOutside_0.Height = Math.Max(0, translated.Y);
			RN_PlacedOutside_1.Height = Math.Max(0, CV_Cover.ActualHeight - translated.Y - control.ActualHeight);
			RN_PlacedOutside_2.Height = control.ActualHeight;
			RN_PlacedOutside_3.Height = control.ActualHeight;
			RN_PlacedOutside_0.Visibility = Visibility.Visible;
			RN_PlacedOutside_1.Visibility = Visibility.Visible;
			RN_PlacedOutside_2.Visibility = Visibility.Visible;
			RN_PlacedOutside_3.Visibility = Visibility.Visible;
		}

		// The drop context depends on the new target, and the highlight depends on the context, so
		// both are refreshed in that order.
		UpdateMovingPlacedCtx();
		UpdateMovingPlacedCursor();
	}

	private static void OnPropertyChanged_MovingPlacedCtx(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		if (d is UDVEditor editor)
		{
			editor.OnMovingPlacedCtxChanged(e);
		}
	}

	protected virtual void OnMovingPlacedCtxChanged(DependencyPropertyChangedEventArgs e)
	{
		UpdateMovingPlacedCursor();
	}

	private static void OnPropertyChanged_MovingStart(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		if (d is UDVEditor editor)
		{
			editor.OnMovingStartChanged(e);
		}
	}

	protected virtual void OnMovingStartChanged(DependencyPropertyChangedEventArgs e)
	{
	}

	private static void OnPropertyChanged_MovingPos(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		if (d is UDVEditor editor)
		{
			editor.OnMovingPosChanged(e);
		}
	}

	protected virtual void OnMovingPosChanged(DependencyPropertyChangedEventArgs e)
	{
		// A box selection takes priority over any moving object.
		if (MouseAction == Enum_UDVWpfControlMouseAction.Selecting)
		{
			SelectingUpdate();
		}
		else if (MovingObject != null)
		{
			// Every branch below moves or reshapes this preview control, never the real control.
			var control = this.movroot.GetOrCreate(MovingObject);

			switch (MouseAction)
			{
				case Enum_UDVWpfControlMouseAction.New:
				case Enum_UDVWpfControlMouseAction.NextLine:
				{
					// The preview's own size goes into the snap rectangle, so its right and bottom
					// edges can snap as well as the pointer.
					var rect = new Rect(MovingPos, control.RenderSize);
					var x = MovingPos.X;
					var y = MovingPos.Y;
					UpdateNearlyFixCtx(rect);
					NearlyFixCtx?.Fix(rect, ref x, ref y);

					if (MovingObject is IUDVFreePolygon newfpoly)
					{
						// The last point of a polyline or free polygon is the rubber-band vertex;
						// replacing it instead of adding keeps the point count stable while the
						// mouse moves.
						newfpoly.Replace(newfpoly.Count - 1, new UDVPoint
						{
							X = new UDVValue<float> { Value = (float)x },
							Y = new UDVValue<float> { Value = (float)y }
						});
					}
					else if (MovingObject is IUDVPolyline newpoly)
					{
						newpoly.Replace(newpoly.Count - 1, new UDVPoint
						{
							X = new UDVValue<float> { Value = (float)x },
							Y = new UDVValue<float> { Value = (float)y }
						});
					}
					else if (MovingObject is IUDVCurve newcurve)
					{
						if (newcurve.Count > 0)
						{
							newcurve.Replace(newcurve.Count - 1, new UDVPoint
							{
								X = new UDVValue<float> { Value = (float)x },
								Y = new UDVValue<float> { Value = (float)y }
							});
						}

						// While the next segment is previewed, the two newest points both follow
						// the mouse so the segment ends in a straight stub until the next click.
						if (newcurve.Count > 1)
						{
							newcurve.Replace(newcurve.Count - 2, new UDVPoint
							{
								X = new UDVValue<float> { Value = (float)x },
								Y = new UDVValue<float> { Value = (float)y }
							});
						}

						CurveCtx = null;
					}
					else
					{
						Canvas.SetLeft(control, x);
						Canvas.SetTop(control, y);
						UpdateMovingPlacedCtx();
					}
					break;
				}

				case Enum_UDVWpfControlMouseAction.NextCurve:
				{
					if (MovingObject is IUDVCurve curveobj)
					{
						// With fewer than two points the anchor stays at (0,0). The mirrored
						// handle is then simply the negated pointer.
						var lastcurveptx = 0f;
						var lastcurvepty = 0f;
						var rectt = new Rect(MovingPos, control.RenderSize);
						var xt = MovingPos.X;
						var yt = MovingPos.Y;
						UpdateNearlyFixCtx(rectt);
						NearlyFixCtx?.Fix(rectt, ref xt, ref yt);

						if (curveobj.Count > 1)
						{
							var lastcurvept = curveobj[curveobj.Count - 2];

							if (lastcurvept.X != null)
							{
								lastcurveptx = lastcurvept.X.Value;
							}

							if (lastcurvept.Y != null)
							{
								lastcurvepty = lastcurvept.Y.Value;
							}
						}

						if (curveobj.Count > 0)
						{
							curveobj.Replace(curveobj.Count - 1, new UDVPoint
							{
								X = new UDVValue<float> { Value = (float)xt },
								Y = new UDVValue<float> { Value = (float)yt }
							});
						}

						if (curveobj.Count > 2)
						{
							// Mirrors the dragged control point through the previous anchor so the
							// incoming and outgoing handles stay collinear; with anchor (10,10)
							// and mouse (14,12) the opposite handle becomes (6,8).
							curveobj.Replace(curveobj.Count - 3, new UDVPoint
							{
								X = new UDVValue<float> { Value = (float)(lastcurveptx * 2 - xt) },
								Y = new UDVValue<float> { Value = (float)(lastcurvepty * 2 - yt) }
							});
						}

						// The dashed helper line runs between the mirrored handle and the mouse
						// handle, passing through the anchor.
						CurveCtx = new UDVCurveContext(new Point(lastcurveptx * 2 - xt, lastcurvepty * 2 - yt),
							new Point(xt, yt));
					}
					break;
				}

				case Enum_UDVWpfControlMouseAction.Move:
					if (MovingObject is IUDVPastedPanel pastedpanel)
					{
						var boundary = Rect.Empty;

						for (var i = 0; i < pastedpanel.Count; ++i)
						{
							var child = pastedpanel[i];
							var childcontrol = this.movroot.GetOrCreate(child);

							if (childcontrol != null)
							{
								var rect1 = child.Rect;

								boundary.Union(new Rect(rect1.TopLeft, childcontrol.RenderSize));
							}
						}

						// boundary holds child offsets from the grab point. Adding the pointer
						// gives the group's on-screen rectangle, which is snapped as one unit.
						var rect2 = new Rect(boundary.X + MovingPos.X, boundary.Y + MovingPos.Y, boundary.Width,
							boundary.Height);
						var x2 = rect2.X;
						var y2 = rect2.Y;
						UpdateNearlyFixCtx(rect2);
						NearlyFixCtx?.Fix(rect2, ref x2, ref y2);

						// Subtracting the boundary offset places the panel origin so the children
						// land at the snapped spot. Example: children from (-30,-20), pointer
						// (200,150), snapped x 172: the panel left becomes 202.
						Canvas.SetLeft(control, x2 - boundary.X);
						Canvas.SetTop(control, y2 - boundary.Y);
						UpdateMovingPlacedCtx();
					}
					else
					{
						// A single object is previewed at its real on-screen position plus the
						// drag delta. Example: control at (50,40), start (60,45), pointer (80,55)
						// gives (70,50).
						var mspoint = this.wpfroot.GetOrCreate(MovingObject);

						if (mspoint != null)
						{
							var translated = mspoint.TranslatePoint(new Point(0, 0), CV_Cover);
							var x = translated.X + (MovingPos.X - MovingStart.X);
							var y = translated.Y + (MovingPos.Y - MovingStart.Y);
							var rect = new Rect(new Point(x, y), control.RenderSize);
							UpdateNearlyFixCtx(rect);
							NearlyFixCtx?.Fix(rect, ref x, ref y);

							Canvas.SetLeft(control, x);
							Canvas.SetTop(control, y);
							UpdateMovingPlacedCtx();
						}
					}
					break;

				case Enum_UDVWpfControlMouseAction.PanelBoundary:
					var pboundary = GetCreatingPanelOrShapeBoundary();
					Canvas.SetLeft(RN_PanelBoundary, pboundary.X);
					Canvas.SetTop(RN_PanelBoundary, pboundary.Y);
					RN_PanelBoundary.Width = pboundary.Width;
					RN_PanelBoundary.Height = pboundary.Height;
					break;

				case Enum_UDVWpfControlMouseAction.ShapeBoundary:
					// A zero-size rectangle makes only the pointer itself snap. The start corner
					// was already snapped at the press.
					var sptemp = new Rect(MovingPos, new Size(0, 0));
					var sx = MovingPos.X;
					var sy = MovingPos.Y;
					UpdateNearlyFixCtx(sptemp);
					NearlyFixCtx?.Fix(sptemp, ref sx, ref sy);

					if (MovingObject is IUDVLine)
					{
						control.ShapeLine(MovingStart, new Point(sx, sy));
					}
					else if (MovingObject is IUDVArc)
					{
						// Example: start (100,100), pointer (60,70). The pointer is left of and
						// above the start, so the centre is (100,70), the radius 40 by 30, and the
						// angles 180 to 270.
						Point cpoint;
						Size rpoint;
						double startangle, endangle;

						// The drag start and current point pick one quadrant; the centre shares
						// the start's X and the current Y, and the angles cover that 90-degree
						// quarter. This must match the commit code in MouseActionDone.
						if (sx < MovingStart.X)
						{
							if (sy < MovingStart.Y)
							{
								cpoint = new Point(MovingStart.X, sy);
								rpoint = new Size(MovingStart.X - sx, MovingStart.Y - sy);
								startangle = 180;
								endangle = 270;
							}
							else
							{
								cpoint = new Point(MovingStart.X, sy);
								rpoint = new Size(MovingStart.X - sx, sy - MovingStart.Y);
								startangle = 90;
								endangle = 180;
							}
						}
						else
						{
							if (sy < MovingStart.Y)
							{
								cpoint = new Point(MovingStart.X, sy);
								rpoint = new Size(sx - MovingStart.X, MovingStart.Y - sy);
								startangle = 270;
								endangle = 360;
							}
							else
							{
								cpoint = new Point(MovingStart.X, sy);
								rpoint = new Size(sx - MovingStart.X, sy - MovingStart.Y);
								startangle = 0;
								endangle = 90;
							}
						}

						if (MovingObject is IUDVFan)
						{
							control.ShapeFan(cpoint, rpoint, startangle, endangle);
						}
						else
						{
							control.ShapeArc(cpoint, rpoint, startangle, endangle);
						}
					}
					else
					{
						var rect = GetCreatingPanelOrShapeBoundary();
						Canvas.SetLeft(control, rect.X);
						Canvas.SetTop(control, rect.Y);
						control.Width = rect.Width;
						control.Height = rect.Height;
					}
					break;

				case Enum_UDVWpfControlMouseAction.ControlPoint:
					if (ControlPoint != null)
					{
						var ctrlpt = ControlPoint;
						var mcontrol = this.movroot.GetOrCreate(MovingObject);
						// Model coordinates are converted to the cover canvas by subtracting the
						// shape's Rect origin and adding its control's on-screen position. X0 10,
						// Rect.X 5 and a control at 100 give 105.
						var loc = this.wpfroot.GetOrCreate(MovingObject).TranslatePoint(new Point(0, 0), CV_Cover);

						if (ctrlpt.Shape is IUDVLine lineobj)
						{
							var rect = lineobj.Rect;
							var x0 = lineobj.X0?.Value ?? 0f;
							var x1 = lineobj.X1?.Value ?? 0f;
							var y0 = lineobj.Y0?.Value ?? 0f;
							var y1 = lineobj.Y1?.Value ?? 0f;
							var p0 = new Point(x0 - rect.X + loc.X, y0 - rect.Y + loc.Y);
							var p1 = new Point(x1 - rect.X + loc.X, y1 - rect.Y + loc.Y);

							if (ctrlpt.E == Enum_UDVShapeControlPoint.Point)
							{
								switch (ctrlpt.ID)
								{
									// Dragging handle 0 moves the first end while the second stays
									// fixed; handle 1 does the opposite.
									case 0:
										mcontrol.ShapeLine(MovingPos, p1);
										break;

									case 1:
										mcontrol.ShapeLine(p0, MovingPos);
										break;
								}
							}
						}
						else if (ctrlpt.Shape is IUDVArc arcobj)
						{
							var rect = arcobj.Rect;
							var cx = arcobj.CX?.Value ?? 0f;
							var cy = arcobj.CY?.Value ?? 0f;
							var rx = arcobj.RX?.Value ?? 0f;
							var ry = arcobj.RY?.Value ?? 0f;
							double startangle = arcobj.StartAngle?.Value ?? 0f;
							double endangle = arcobj.EndAngle?.Value ?? 0f;
							var center = new Point(cx - rect.X + loc.X, cy - rect.Y + loc.Y);
							var radius = new Size(rx, ry);

							switch (ctrlpt.E)
							{
								case Enum_UDVShapeControlPoint.Point:
									switch (ctrlpt.ID)
									{
										case 0:
											// Screen Y grows downward, so Y is subtracted from the
											// centre to give counter-clockwise angles in degrees,
											// 0 pointing right.
											startangle = Math.Atan2(center.Y - MovingPos.Y, MovingPos.X - center.X) *
											             180 / Math.PI;
											break;

										case 1:
											endangle = Math.Atan2(center.Y - MovingPos.Y, MovingPos.X - center.X) * 180 /
											           Math.PI;
											break;
									}
									break;

								// The new radius is the old radius plus the pointer's distance
								// from the centre. Radius 20, centre X 100 and pointer X 110 give
								// a width of 30.
								case Enum_UDVShapeControlPoint.Radius:
									// The radius handle keeps each radius at least 4 so the arc
									// never collapses.
									radius = new Size(
										Math.Max(4, (radius.Width + MovingPos.X) - center.X),
										Math.Max(4, (radius.Height + MovingPos.Y) - center.Y));
									break;
							}

							if (arcobj is IUDVFan)
							{
								mcontrol.ShapeFan(center, radius, startangle, endangle);
							}
							else
							{
								mcontrol.ShapeArc(center, radius, startangle, endangle);
							}
						}
						else if (ctrlpt.Shape is IUDVFreePolygon fpolyobj)
						{
							// Point shapes hand the handle index and pointer to their control,
							// which reshapes its own preview.
							mcontrol.ShapeFreePolygonPoint(ctrlpt.ID, MovingPos);
						}
						else if (ctrlpt.Shape is IUDVPolyline polyobj)
						{
							mcontrol.ShapePolylinePoint(ctrlpt.ID, MovingPos);
						}
						else if (ctrlpt.Shape is IUDVCurve curveobj)
						{
							// The curve control returns the two ends of its handle line when it
							// has them. Anything shorter hides the helper line.
							var p = mcontrol.ShapeCurvePoint(ctrlpt.ID, MovingPos);

							if (p is { Length: >= 2 })
							{
								CurveCtx = new UDVCurveContext(p[0], p[1]);
							}
							else
							{
								CurveCtx = null;
							}
						}
					}
					break;

				default:
					if ((MouseAction & Enum_UDVWpfControlMouseAction.SizeLeft) != 0 ||
					    (MouseAction & Enum_UDVWpfControlMouseAction.SizeRight) != 0 ||
					    (MouseAction & Enum_UDVWpfControlMouseAction.SizeTop) != 0 ||
					    (MouseAction & Enum_UDVWpfControlMouseAction.SizeBottom) != 0)
					{
						// Resizing also takes the default branch because its values are tested as
						// flags rather than listed as cases.
						var rect = GetResizedRect();
						// GetResizedRect is in parent coordinates, so the preview adds the
						// parent's offset on the cover canvas.
						Canvas.SetLeft(control, rect.X + this.movroot.MovingTransform.X);
						Canvas.SetTop(control, rect.Y + this.movroot.MovingTransform.Y);
						control.Width = rect.Width;
						control.Height = rect.Height;
					}
					break;
			}
		}
	}

	private static void OnPropertyChanged_ControlPoint(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		if (d is UDVEditor editor)
		{
			editor.OnControlPointChanged(e);
		}
	}

	protected virtual void OnControlPointChanged(DependencyPropertyChangedEventArgs e)
	{
	}

	private static void OnPropertyChanged_NearlyFixCtx(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		if (d is UDVEditor editor)
		{
			editor.OnNearlyFixCtxChanged(e);
		}
	}

	protected virtual void OnNearlyFixCtxChanged(DependencyPropertyChangedEventArgs e)
	{
		// Vertical guides come from the left and right snaps, horizontal guides from the top and
		// bottom snaps. A missing snap hides its line.
		var ctx = NearlyFixCtx;
		var h0 = ctx?.H0;
		var h1 = ctx?.H1;
		var v0 = ctx?.V0;
		var v1 = ctx?.V1;

		LN_NearlyFixV0.Visibility = v0 != null ? Visibility.Visible : Visibility.Collapsed;
		LN_NearlyFixV1.Visibility = v1 != null ? Visibility.Visible : Visibility.Collapsed;
		LN_NearlyFixH0.Visibility = h0 != null ? Visibility.Visible : Visibility.Collapsed;
		LN_NearlyFixH1.Visibility = h1 != null ? Visibility.Visible : Visibility.Collapsed;
		// Snap guides span the whole cover canvas; only their fixed coordinate comes from the snap
		// context.
		LN_NearlyFixV0.Y1 = LN_NearlyFixV1.Y1 = LN_NearlyFixH0.X1 = LN_NearlyFixH1.X1 = 0;
		LN_NearlyFixV1.Y2 = LN_NearlyFixV0.Y2 = CV_Cover.ActualHeight;
		LN_NearlyFixH1.X2 = LN_NearlyFixH0.X2 = CV_Cover.ActualWidth;

		if (v0 != null)
		{
			LN_NearlyFixV0.X1 = LN_NearlyFixV0.X2 = v0.X;
		}

		if (v1 != null)
		{
			LN_NearlyFixV1.X1 = LN_NearlyFixV1.X2 = v1.X;
		}

		if (h0 != null)
		{
			LN_NearlyFixH0.Y1 = LN_NearlyFixH0.Y2 = h0.Y;
		}

		if (h1 != null)
		{
			LN_NearlyFixH1.Y1 = LN_NearlyFixH1.Y2 = h1.Y;
		}
	}

	private static void OnPropertyChanged_CurveCtx(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		if (d is UDVEditor editor)
		{
			editor.OnCurveCtxChanged(e);
		}
	}

	protected virtual void OnCurveCtxChanged(DependencyPropertyChangedEventArgs e)
	{
		LN_CurveAux.Visibility = CurveCtx != null ? Visibility.Visible : Visibility.Collapsed;

		if (CurveCtx != null)
		{
			LN_CurveAux.X1 = CurveCtx.P0.X;
			LN_CurveAux.Y1 = CurveCtx.P0.Y;
			LN_CurveAux.X2 = CurveCtx.P1.X;
			LN_CurveAux.Y2 = CurveCtx.P1.Y;
		}
	}

	private static void OnPropertyChanged_SelectedObjects(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		if (d is UDVEditor editor)
		{
			editor.OnSelectedObjectsChanged(e);
		}
	}

	protected virtual void OnSelectedObjectsChanged(DependencyPropertyChangedEventArgs e)
	{
		// The handler moves to the new collection so edits to a replaced collection no longer
		// reach the editor.
		if (e.OldValue is INotifyCollectionChanged oldvalue)
		{
			oldvalue.CollectionChanged -= OnSelectedObjectsCollectionChanged;
		}

		if (e.NewValue is INotifyCollectionChanged newvalue)
		{
			newvalue.CollectionChanged += OnSelectedObjectsCollectionChanged;
		}

		// Replacing the collection drops the focus and rebuilds both private sets from the new
		// contents.
		SelectedAndFocusedObject = null;
		SelectedControlsReset();
	}

	private static void OnPropertyChanged_SelectedAndFocusedObject(DependencyObject d,
		DependencyPropertyChangedEventArgs e)
	{
		if (d is UDVEditor editor)
		{
			editor.OnSelectedAndFocusedObjectChanged(e);
		}
	}

	protected virtual void OnSelectedAndFocusedObjectChanged(DependencyPropertyChangedEventArgs e)
	{
		// The old focused control is cleared before the new one is set, so at most one control
		// carries the focus flag.
		if (e.OldValue is IUDVObject oldvalue)
		{
			var control = this.wpfroot.GetOrCreate(oldvalue);
			control.IsEditingFocused = false;
		}

		if (e.NewValue is IUDVObject newvalue)
		{
			var control = this.wpfroot.GetOrCreate(newvalue);
			control.IsEditingFocused = true;
		}
	}

	private void OnSelectedObjectsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
	{
		// A Reset, such as from Clear, carries no OldItems, so the private sets are rebuilt from
		// scratch.
		if (e.Action == NotifyCollectionChangedAction.Reset)
		{
			SelectedAndFocusedObject = null;
			SelectedControlsReset();
			return;
		}

		// Removals are handled before additions, so a Replace event leaves the new item selected.
		if (e.OldItems != null)
		{
			foreach (IUDVObject child in e.OldItems)
			{
				SelectedControlRemove(child);
			}
		}

		if (e.NewItems != null)
		{
			foreach (IUDVObject child in e.NewItems)
			{
				SelectedControlAdd(child);
			}
		}

		// If the focused item left the selection, focus moves to the first item only when more
		// than one remain.
		if (SelectedAndFocusedObject != null && !this.selectedobjects.Contains(SelectedAndFocusedObject))
		{
			SelectedAndFocusedObject = SelectedObjects.Count() > 1 ? SelectedObjects[0] : null;
		}
	}

	private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		// Translates the routed command into the application's command descriptor. A null result
		// falls to the false default of CanExecute.
		e.CanExecute = CanExecute(MCommand.Get(e.Command));
	}

	/// <summary>
	/// The rules of the editor's own commands; MainCommander asks them for a menu click while a
	/// screen is edited, as a plain ICommand never reaches this control's CommandBindings.
	/// </summary>
	public bool CanExecute(IMCommand cmd)
	{
		// GI_Layout, UDVSize, UDVTooth and G_File head submenus in the context menu. Returning
		// true keeps those headers enabled.
		switch (cmd?.E)
		{
			// UDVReplace stays off: no code replaces an object, so its entry shows disabled.
			case Enum_MUICommand.G_File:
			case Enum_MUICommand.GI_UDV:
			case Enum_MUICommand.GI_Layout:
			case Enum_MUICommand.UDVSize:
			case Enum_MUICommand.UDVTooth:
				return true;

			case Enum_MUICommand.Undo:
				return Core?.CanUndo() ?? false;

			case Enum_MUICommand.Redo:
				return Core?.CanRedo() ?? false;

			case Enum_MUICommand.Cut:
			case Enum_MUICommand.Copy:
			case Enum_MUICommand.Remove:
			case Enum_MUICommand.UDV_MultiCopy:
				// Cut, copy, remove and multi-copy need an editable screen and at least one
				// selected object.
				return (Core?.CanExecute() ?? false) && SelectedObjects.Count() > 0;

			case Enum_MUICommand.Paste:
			case Enum_MUICommand.UDV_Properties:
				return Core?.CanExecute() ?? false;
		}
		return false;
	}

	private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		Execute(MCommand.Get(e.Command));
	}

	public void Execute(IMCommand cmd)
	{
		switch (cmd?.E)
		{
			case Enum_MUICommand.Undo:
				Core?.Undo();
				break;

			case Enum_MUICommand.Redo:
				Core?.Redo();
				break;

			case Enum_MUICommand.Remove:
				// A snapshot list is passed, so the call gets a fixed set even if the selection
				// changes meanwhile.
				Core?.Remove(SelectedObjects.ToList());
				break;

			case Enum_MUICommand.Copy:
				// Each object is sent with its top-left relative to BD_Host, not to the cover
				// canvas.
				Core?.Copy(GetSelectedObjectsAndTheirAbsLocs());
				break;

			case Enum_MUICommand.Cut:
				Core?.Cut(GetSelectedObjectsAndTheirAbsLocs());
				break;

			case Enum_MUICommand.Paste:
				// Pasting starts a placement only when no other mouse action is under way.
				if (Core != null && MouseAction == Enum_UDVWpfControlMouseAction.None)
				{
					// A non-null pasted object starts an ordinary placement, just like a shape
					// tool does.
					var pasted = Core.Paste();

					if (pasted != null)
					{
						PlaceNew(pasted);
					}
				}
				break;

			case Enum_MUICommand.UDV_MultiCopy:
				App.MC.UDVMultiCopy(SelectedObjects);
				break;

			case Enum_MUICommand.UDV_Properties:
				if (SelectedObjects.Count() > 0)
				{
					// Properties open for the first selected object, or for the screen when
					// nothing is selected.
					App.MC.UDVObjectSetting(SelectedObjects[0]);
				}
				else if (Core != null)
				{
					App.MC.UDVScreenSetting(Core);
				}
				break;
		}
	}

	private void BD_Host_MouseMove(object sender, MouseEventArgs e)
	{
		if (MovingObject != null || MouseAction == Enum_UDVWpfControlMouseAction.Selecting)
		{
			// Taking keyboard focus on each move lets the arrow keys and Escape reach
			// OnPreviewKeyDown during the gesture.
			var point = e.GetPosition(CV_Cover);
			MovingPos = point;
			Keyboard.Focus(this);
		}
		else if (this.prepareobject != null)
		{
			var point = e.GetPosition(CV_Cover);

			// A drag only begins once the pointer has moved more than 2 pixels from the press, so
			// a plain click selects without starting a move or resize.
			if ((point - this.preparestart).Length > 2)
			{
				var obj = this.prepareobject;

				// With several items selected, the drag moves a temporary pasted panel holding
				// clones, each placed relative to the mouse point so the group keeps its layout.
				if (SelectedObjects.Count() > 1)
				{
					// The drag moves the pasted panel instead of the pressed object. The pressed
					// object's own action still decides MouseAction.
					var pastedpanel = new UDVPastedPanel();
					obj = pastedpanel;

					foreach (var control in this.selectedcontrols)
					{
						if (control.DataContext is IUDVObject cobj)
						{
							var child = cobj.Clone();
							var translated = control.TranslatePoint(new Point(0, 0), CV_Cover);
							// Child offsets are negative or positive distances from the grab
							// point; the Move branch adds MovingPos back to place them.
							child.Rect = new Rect((Point)(translated - point), cobj.Rect.Size);
							pastedpanel.Add(child);
						}
					}
				}

				// The action and control point are set before MovingObject, so the MovingObject
				// callback updates the cursor and drop target for the right action. Start and
				// position are set after it, so the first preview update has a start point.
				MouseAction = this.prepareaction;
				ControlPoint = this.preparectrlpt;
				MovingObject = obj;
				MovingStart = point;
				MovingPos = point;
			}
		}
	}

	private void BD_Host_MouseDown(object sender, MouseButtonEventArgs e)
	{
		// A right click focuses the editor as a left click does, so the commands of its context
		// menu, run once the menu gives focus back, reach it (MainWindow.GetCommandView).
		if (e.ChangedButton == MouseButton.Right)
		{
			Keyboard.Focus(this);
		}
		if (e.ChangedButton == MouseButton.Left)
		{
			Keyboard.Focus(this);

			if (MovingObject != null)
			{
				// A zero-size rectangle snaps only the press point itself.
				var rect = new Rect(MovingPos, new Size(0, 0));
				var x = MovingPos.X;
				var y = MovingPos.Y;
				UpdateNearlyFixCtx(rect);
				NearlyFixCtx?.Fix(rect, ref x, ref y);
				var point = new Point(x, y);

				// With a pending object, the press starts a rectangle drag for panels and boxed
				// shapes, or adds the first curve point; polylines and plain objects are committed
				// on release.
				if (IsCreatingPanelWithBoundary())
				{
					MouseAction = Enum_UDVWpfControlMouseAction.PanelBoundary;
					MovingStart = point;
				}
				else if (IsCreatingShapeWithBoundary())
				{
					MouseAction = Enum_UDVWpfControlMouseAction.ShapeBoundary;
					MovingStart = point;
				}
				else if (MovingObject is IUDVCurve curveobj)
				{
					// The curve's first point takes the raw MovingPos, while MovingStart takes the
					// snapped point.
					curveobj.Add(new UDVPoint
					{
						X = new UDVValue<float> { Value = (float)MovingPos.X },
						Y = new UDVValue<float> { Value = (float)MovingPos.Y }
					});
					MouseAction = Enum_UDVWpfControlMouseAction.NextCurve;
					MovingStart = point;
				}
			}
			else
			{
				// Objects without a parent, such as the root panel, cannot be selected, so a press
				// on them or on empty space starts a box selection.
				if (MouseHitObject != null && MouseHitObject.Parent != null)
				{
					// Only exact modifier states are handled. Shift with Control, or Alt, matches
					// no case and leaves the selection unchanged.
					switch (Keyboard.PrimaryDevice.Modifiers)
					{
						case ModifierKeys.Shift:
							if (!this.selectedobjects.Contains(MouseHitObject))
							{
								SelectedObjects.Add(MouseHitObject);

								if (SelectedObjects.Count() > 1 && SelectedAndFocusedObject == null)
								{
									SelectedAndFocusedObject = SelectedObjects[0];
								}
							}
							else
							{
								SelectedAndFocusedObject = MouseHitObject;
							}
							break;

						case ModifierKeys.Control:
							if (!this.selectedobjects.Contains(MouseHitObject))
							{
								SelectedObjects.Add(MouseHitObject);
							}
							else
							{
								SelectedObjects.Remove(MouseHitObject);
							}
							break;

						// A plain click on an already selected object only moves the focus, so a
						// following drag moves the whole selection.
						case ModifierKeys.None:
							if (!this.selectedobjects.Contains(MouseHitObject))
							{
								SelectedObjects.Clear();
								SelectedObjects.Add(MouseHitObject);
							}
							else
							{
								SelectedAndFocusedObject = MouseHitObject;
							}
							break;
					}

					if (e.ClickCount == 2)
					{
						// Double-click opens the settings of the first selected object, which may
						// not be the one clicked.
						var singleobject = SelectedObjects.FirstOrDefault();

						if (singleobject != null)
						{
							App.MC.UDVObjectSetting(singleobject);
						}
					}
					else if (e.ClickCount == 1)
					{
						var control = this.wpfroot.GetOrCreate(MouseHitObject);
						// The control reports what a drag from the press point would do, such as
						// move, resize an edge or drag a control point. None means the press only
						// selects.
						this.prepareaction = control.MouseActionPrepare;

						if (this.prepareaction != Enum_UDVWpfControlMouseAction.None)
						{
							this.preparectrlpt = control.ControlPointPrepare;
							this.prepareobject = MouseHitObject;
							this.preparestart = e.GetPosition(CV_Cover);
							this.resizestart = MouseHitObject.SizeToContent
								? new Size(control.ActualWidth, control.ActualHeight)
								: MouseHitObject.Rect.Size;
						}
					}
				}
				else
				{
					// Box selection starts with a zero-size box, and SelectingUpdate clears any
					// selection outside it at once.
					var point = e.GetPosition(CV_Cover);
					MouseAction = Enum_UDVWpfControlMouseAction.Selecting;
					MovingStart = point;
					MovingPos = point;
					SelectingUpdate();
				}
			}
		}
	}

	/// <summary>
	/// Releasing the button always clears any pending drag that never crossed the 2-pixel
	/// threshold.
	/// </summary>
	private void BD_Host_MouseUp(object sender, MouseButtonEventArgs e)
	{
		if (e.ChangedButton == MouseButton.Left)
		{
			// Pending press data is cleared before MouseActionDone, so a release without the
			// 2-pixel drag only finishes or cancels the current gesture.
			this.preparectrlpt = null;
			this.prepareaction = Enum_UDVWpfControlMouseAction.None;
			this.prepareobject = null;
			this.preparestart = new Point();
			MouseActionDone();
		}
	}

	protected override void OnPreviewKeyDown(KeyEventArgs e)
	{
		base.OnPreviewKeyDown(e);

		switch (e.Key)
		{
			case Key.Left:
				var groupleft = true;
				// The key is marked handled even when the nudge is blocked or nothing is selected.
				e.Handled = true;

				foreach (var control in this.selectedcontrols)
				{
					var point = control.TranslatePoint(new Point(0, 0), BD_Host);

					// The nudge is applied only if every selected control stays inside the host
					// after it; one item at the edge blocks the whole group.
					if (point.X - KeyDownMoveDistance < 0)
					{
						groupleft = false;
					}

					if (!groupleft)
					{
						break;
					}
				}

				if (groupleft)
				{
					foreach (var obj in SelectedObjects)
					{
						// Each selected object's Rect moves by KeyDownMoveDistance; with the
						// default of 1, an object at X 20 goes to 19.
						obj.Rect = new Rect(obj.Rect.X - KeyDownMoveDistance, obj.Rect.Y, obj.Rect.Width,
							obj.Rect.Height);
					}
				}
				break;

			case Key.Right:
				var groupright = true;
				e.Handled = true;

				foreach (var control in this.selectedcontrols)
				{
					var point = control.TranslatePoint(new Point(0, 0), BD_Host);

					// Same rule as Left, tested against the host's right edge. A control at 395
					// that is 10 wide in a 405-wide host blocks the move, since 395+10+1 is more
					// than 405.
					if (point.X + control.ActualWidth + KeyDownMoveDistance > BD_Host.ActualWidth)
					{
						groupright = false;
					}

					if (!groupright)
					{
						break;
					}
				}

				if (groupright)
				{
					foreach (var obj in SelectedObjects)
					{
						obj.Rect = new Rect(obj.Rect.X + KeyDownMoveDistance, obj.Rect.Y, obj.Rect.Width,
							obj.Rect.Height);
					}
				}
				break;

			case Key.Up:
				var groupup = true;
				e.Handled = true;

				foreach (var control in this.selectedcontrols)
				{
					var point = control.TranslatePoint(new Point(0, 0), BD_Host);

					// Same rule as Left, tested against the host's top edge.
					if (point.Y - KeyDownMoveDistance < 0)
					{
						groupup = false;
					}

					if (!groupup)
					{
						break;
					}
				}

				if (groupup)
				{
					foreach (var obj in SelectedObjects)
					{
						obj.Rect = new Rect(obj.Rect.X, obj.Rect.Y - KeyDownMoveDistance, obj.Rect.Width,
							obj.Rect.Height);
					}
				}

				break;

			case Key.Down:
				var groupdown = true;
				e.Handled = true;

				foreach (var control in this.selectedcontrols)
				{
					var point = control.TranslatePoint(new Point(0, 0), BD_Host);

					// Same rule as Right, tested against the host's bottom edge.
					if (point.Y + control.ActualHeight + KeyDownMoveDistance > BD_Host.ActualHeight)
					{
						groupdown = false;
					}

					if (!groupdown)
					{
						break;
					}
				}

				if (groupdown)
				{
					foreach (var obj in SelectedObjects)
					{
						obj.Rect = new Rect(obj.Rect.X, obj.Rect.Y + KeyDownMoveDistance, obj.Rect.Width,
							obj.Rect.Height);
					}
				}

				break;

			case Key.Escape:
				// Escape drops the current gesture without committing anything.
				MouseActionCancel();
				break;
		}
	}

	private void OnUDVProjectPropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		if (e.PropertyName == "ShowStatus")
		{
			// A change in the project's display mode re-decides whether the screen stretches.
			StretchOrLeftTop();
		}
	}

	#endregion

	#region 保护&私有函数

	/// <summary>
	/// 初始化命令
	/// </summary>
	protected void InitializeCommands()
	{
		// The built-in WPF commands and the application's own commands all go to the same two
		// handlers, which translate them through MCommand.Get.
		this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Undo, CommandBinding_Executed,
			CommandBinding_CanExecute));
		this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Redo, CommandBinding_Executed,
			CommandBinding_CanExecute));
		this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Cut, CommandBinding_Executed,
			CommandBinding_CanExecute));
		this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy, CommandBinding_Executed,
			CommandBinding_CanExecute));
		this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, CommandBinding_Executed,
			CommandBinding_CanExecute));
		this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Delete, CommandBinding_Executed,
			CommandBinding_CanExecute));
		this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.Undo), CommandBinding_Executed,
			CommandBinding_CanExecute));
		this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.Redo), CommandBinding_Executed,
			CommandBinding_CanExecute));
		this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.Cut), CommandBinding_Executed,
			CommandBinding_CanExecute));
		this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.Copy), CommandBinding_Executed,
			CommandBinding_CanExecute));
		this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.Paste), CommandBinding_Executed,
			CommandBinding_CanExecute));
		this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.Remove), CommandBinding_Executed,
			CommandBinding_CanExecute));
		this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.UDVReplace),
			CommandBinding_Executed, CommandBinding_CanExecute));
		this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.GI_UDV), CommandBinding_Executed,
			CommandBinding_CanExecute));
		this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.GI_Layout),
			CommandBinding_Executed, CommandBinding_CanExecute));
		this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.UDVSize),
			CommandBinding_Executed, CommandBinding_CanExecute));
		this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.UDVTooth),
			CommandBinding_Executed, CommandBinding_CanExecute));
		this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.G_File),
			CommandBinding_Executed, CommandBinding_CanExecute));
		this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.UDV_Properties),
			CommandBinding_Executed, CommandBinding_CanExecute));
		this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.UDV_MultiCopy),
			CommandBinding_Executed, CommandBinding_CanExecute));
	}

	/// <summary>
	/// 初始化上下文菜单
	/// </summary>
	protected void InitializeContextMenu()
	{
		// The items carry only commands. Separators group the properties, replace, clipboard,
		// selection, layout, size, margin and file entries.
		ctxmenu = new ContextMenu();
		ctxmenu.Items.Add(new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.UDV_Properties) });
		ctxmenu.Items.Add(new Separator());
		ctxmenu.Items.Add(new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.UDVReplace) });
		ctxmenu.Items.Add(new Separator());
		ctxmenu.Items.Add(new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.GI_UDV) });
		ctxmenu.Items.Add(new Separator());
		ctxmenu.Items.Add(new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.Cut) });
		ctxmenu.Items.Add(new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.Copy) });
		ctxmenu.Items.Add(new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.UDV_MultiCopy) });
		ctxmenu.Items.Add(new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.Paste) });
		ctxmenu.Items.Add(new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.Remove) });
		ctxmenu.Items.Add(new Separator());
		ctxmenu.Items.Add(new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.SelectAll) });
		ctxmenu.Items.Add(new Separator());
		var align = new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.GI_Layout) };
		align.Items.Add(new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.UDV_AlignmentCenterH) });
		align.Items.Add(new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.UDV_AlignmentCenterV) });
		align.Items.Add(new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.UDV_AlignmentLeft) });
		align.Items.Add(new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.UDV_AlignmentRight) });
		align.Items.Add(new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.UDV_AlignmentTop) });
		align.Items.Add(new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.UDV_AlignmentBottom) });
		align.Items.Add(new Separator());
		align.Items.Add(new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.UDVAlignToPage) });
		align.Items.Add(new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.UDVAlignToArea) });
		align.Items.Add(new Separator());
		align.Items.Add(new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.UDVAllToCenterVertical) });
		align.Items.Add(new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.UDVAllToCenterHorizontal) });
		align.Items.Add(new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.UDVAllToCenter) });
		ctxmenu.Items.Add(align);
		var size = new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.UDVSize) };
		size.Items.Add(new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.UDVSizeFree) });
		size.Items.Add(new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.UDV_UniformWidth) });
		size.Items.Add(new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.UDV_UniformHeight) });
		size.Items.Add(new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.UDV_UniformWidthAndHeight) });
		ctxmenu.Items.Add(size);
		ctxmenu.Items.Add(new Separator());
		var tooth = new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.UDVTooth) };
		tooth.Items.Add(new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.UDV_UniformMarginH) });
		tooth.Items.Add(new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.UDV_UniformMarginV) });
		ctxmenu.Items.Add(tooth);
		ctxmenu.Items.Add(new Separator());
		var file = new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.G_File) };
		file.Items.Add(new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.Open) });
		file.Items.Add(new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.Save) });
		file.Items.Add(new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.New) });
		ctxmenu.Items.Add(file);
		ctxmenu.Items.Add(new Separator());
		ctxmenu.Items.Add(new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.File2) });
		ctxmenu.Items.Add(new Separator());
		ctxmenu.Items.Add(new MenuItem { Command = App.MC.GetCommand(Enum_MUICommand.File3) });
		this.ContextMenu = ctxmenu;
	}

	/// <summary>
	/// 更新光标
	/// </summary>
	protected void UpdateCursor()
	{
		switch (MouseAction)
		{
			case Enum_UDVWpfControlMouseAction.New:
			case Enum_UDVWpfControlMouseAction.PanelBoundary:
			case Enum_UDVWpfControlMouseAction.ShapeBoundary:
			case Enum_UDVWpfControlMouseAction.NextLine:
			case Enum_UDVWpfControlMouseAction.NextCurve:
				// The cross cursor appears only for shapes and for panels created by dragging a
				// rectangle. Other placements keep the default cursor.
				if (MovingObject is IUDVShape)
				{
					Cursor = Cursors.Cross;
				}
				else if (IsCreatingPanelWithBoundary())
				{
					Cursor = Cursors.Cross;
				}
				else
				{
					Cursor = null;
				}
				break;

			case Enum_UDVWpfControlMouseAction.Move:
				Cursor = Cursors.SizeAll;
				break;

			// The size cases match exact values. A combination not listed here falls to the
			// default cursor.
			case Enum_UDVWpfControlMouseAction.SizeLeft:
			case Enum_UDVWpfControlMouseAction.SizeRight:
				Cursor = Cursors.SizeWE;
				break;

			case Enum_UDVWpfControlMouseAction.SizeTop:
			case Enum_UDVWpfControlMouseAction.SizeBottom:
				Cursor = Cursors.SizeNS;
				break;

			case Enum_UDVWpfControlMouseAction.SizeTopLeft:
			case Enum_UDVWpfControlMouseAction.SizeBottomRight:
				Cursor = Cursors.SizeNWSE;
				break;

			case Enum_UDVWpfControlMouseAction.SizeTopRight:
			case Enum_UDVWpfControlMouseAction.SizeBottomLeft:
				Cursor = Cursors.SizeNESW;
				break;

			default:
				Cursor = null;
				break;
		}
	}

	/// <summary>
	/// 更新当前移动位置
	/// </summary>
	protected void UpdateMovingPlaced()
	{
		var ismoved = false;

		try
		{
			if (MovingObject == null)
			{
				return;
			}

			// Only gestures that can drop an object into a container look for a target. Resizing
			// and control-point drags get a null target.
			if (MouseAction != Enum_UDVWpfControlMouseAction.New &&
			    MouseAction != Enum_UDVWpfControlMouseAction.Move &&
			    MouseAction != Enum_UDVWpfControlMouseAction.NextLine &&
			    MouseAction != Enum_UDVWpfControlMouseAction.NextCurve &&
			    MouseAction != Enum_UDVWpfControlMouseAction.ShapeBoundary &&
			    MouseAction != Enum_UDVWpfControlMouseAction.PanelBoundary)
			{
				return;
			}

			// The climb starts at the object under the pointer. Reaching a null parent leaves no
			// target.
			var hit = MouseHitObject;

			// Climbs from the hit object to the nearest container that can take the moving object,
			// skipping the moving object itself and its descendants so an item is never dropped
			// into itself.
			while (hit != null)
			{
				if (hit == MovingObject)
				{
					hit = hit.Parent;
					continue;
				}

				if (hit.IsChildOf(MovingObject))
				{
					// For a descendant of the moving object, the search jumps to the moving
					// object's parent. That parent is then tested like any other candidate.
					hit = MovingObject.Parent;
					continue;
				}

				if (hit is IUDVPagesPanel pagespanel)
				{
					// A pages panel drops into its currently open page, not into the pages panel.
					hit = this.wpfroot.GetOrCreate(hit).GetOpeningPage();
					break;
				}

				// A combined panel or content control is treated as one unit and cannot receive
				// children, so the search keeps climbing past it.
				if (hit is IUDVPanel { Combined: false } || hit is IUDVContentControl { Combined: false })
				{
					break;
				}

				hit = hit.Parent;
			}

			MovingPlaced = hit;
			ismoved = true;
		}
		catch (Exception ex)
		{
			App.Log.WriteLine(ex.Message);
			App.Log.WriteLine(ex.StackTrace);
		}
		finally
		{
			// Any early return or exception leaves MovingPlaced null, so a stale drop target never
			// survives an invalid state.
			if (!ismoved)
			{
				MovingPlaced = null;
			}
		}
	}

	/// <summary>
	/// 更新移动结果上下文
	/// </summary>
	protected void UpdateMovingPlacedCtx()
	{
		var updated = false;

		try
		{
			if (MovingObject == null)
			{
				return;
			}

			var placed = MovingPlaced;

			if (placed == null)
			{
				return;
			}

			var hit = MouseHitObject;

			// A non-combined content control takes the drop directly. A combined one sets nothing
			// here and falls to the Default context.
			if (placed is IUDVContentControl cc)
			{
				if (!cc.Combined)
				{
					MovingPlacedCtx = new UDVMovingPlacedContext(Enum_UDVMovingPlacedMisleading.None);
					updated = true;
				}
			}
			else if (placed is IUDVStackPanel stackpanel)
			{
				// Climbs from the hit object to the stack panel's direct child, so hits on nested
				// items still give a row.
				while (hit != null)
				{
					if (hit.Parent == stackpanel)
					{
						break;
					}

					hit = hit.Parent;
				}

				// The pointer is not over any child. An empty panel just takes the drop; a
				// non-empty one leaves the first-or-last choice to the user when the drop happens.
				if (hit == null)
				{
					if (stackpanel.Count == 0)
					{
						MovingPlacedCtx = new UDVMovingPlacedContext(Enum_UDVMovingPlacedMisleading.None);
						updated = true;
					}
					else
					{
						MovingPlacedCtx =
							new UDVMovingPlacedContext(Enum_UDVMovingPlacedMisleading.StackFirst | Enum_UDVMovingPlacedMisleading.StackLast);
						updated = true;
					}
				}
				else
				{
					var control = this.wpfroot.GetOrCreate(hit);
					var hitpoint = control.TranslatePoint(
						new Point(control.ActualWidth / 2, control.ActualHeight / 2), CV_Cover);
					// Example: one child with its centre at y 100 and the pointer at y 110. The
					// index becomes 1, which equals Count, so the strip is drawn below the panel
					// and the object is appended.
					var hitindex = stackpanel.IndexOf(hit);

					// If the mouse is below the hit child's centre, the insert index moves one
					// further; an index past the end shows a 16-pixel strip below the panel, a
					// negative one a strip above it.
					if (MovingPos.Y > hitpoint.Y)
					{
						++hitindex;
					}

					if (hitindex >= 0 && hitindex < stackpanel.Count)
					{
						hit = stackpanel[hitindex];
						control = this.wpfroot.GetOrCreate(hit);
						var pö = control.TranslatePoint(new Point(0, 0), CV_Cover);
						MovingPlacedCtx = new UDVMovingPlacedContext(hitindex, new Rect(pö, control.RenderSize));
					}
					else if (hitindex < 0)
					{
						control = this.wpfroot.GetOrCreate(stackpanel);
						var pö = control.TranslatePoint(new Point(0, -16), CV_Cover);
						MovingPlacedCtx = new UDVMovingPlacedContext(hitindex,
							new Rect(pö, new Size(control.ActualWidth, 16)));
					}
					else
					{
						control = this.wpfroot.GetOrCreate(stackpanel);
						var pö = control.TranslatePoint(new Point(0, control.ActualHeight), CV_Cover);
						MovingPlacedCtx = new UDVMovingPlacedContext(hitindex,
							new Rect(pö, new Size(control.ActualWidth, 16)));
					}

					updated = true;
				}
			}
			else if (placed is IUDVDockPanel dockpanel)
			{
				var control = this.wpfroot.GetOrCreate(dockpanel);
				// The zones are measured from the dock panel's centre but sized by the whole cover
				// canvas. They are tested in the order left, right, top; anything else, including
				// the centre, counts as bottom.
				var hitpoint = control.TranslatePoint(
					new Point(control.ActualWidth / 2, control.ActualHeight / 2), CV_Cover);

				// Dock panels of 32 pixels or less in either direction are too small for side
				// zones, so the drop leaves the side to the user.
				if (control.ActualWidth <= 32 || control.ActualHeight <= 32)
				{
					// All four dock flags are set, so MovingObjectPlaced asks the user which side
					// to use.
					MovingPlacedCtx = new UDVMovingPlacedContext(Enum_UDVMovingPlacedMisleading.DockTop | Enum_UDVMovingPlacedMisleading.DockBottom | Enum_UDVMovingPlacedMisleading.DockLeft | Enum_UDVMovingPlacedMisleading.DockRight);
				}
				else if (MovingPos.X - hitpoint.X < -CV_Cover.ActualWidth / 4)
				{
					// Example: an 800 by 600 cover, centre (400,300), pointer x 150. 150 minus 400
					// is -250, below -200, so it is the left zone, highlighted from x 0, 200 wide
					// and full height.
					MovingPlacedCtx = new UDVMovingPlacedContext(0,
						new Rect(hitpoint.X - CV_Cover.ActualWidth / 2, hitpoint.Y - CV_Cover.ActualHeight / 2,
							CV_Cover.ActualWidth / 4, CV_Cover.ActualHeight));
				}
				else if (MovingPos.X - hitpoint.X > CV_Cover.ActualWidth / 4)
				{
					MovingPlacedCtx = new UDVMovingPlacedContext(1,
						new Rect(hitpoint.X + CV_Cover.ActualWidth / 4, hitpoint.Y - CV_Cover.ActualHeight / 2,
							CV_Cover.ActualWidth / 4, CV_Cover.ActualHeight));
				}
				else if (MovingPos.Y - hitpoint.Y < -CV_Cover.ActualHeight / 4)
				{
					MovingPlacedCtx = new UDVMovingPlacedContext(2,
						new Rect(hitpoint.X - CV_Cover.ActualWidth / 2, hitpoint.Y - CV_Cover.ActualHeight / 2,
							CV_Cover.ActualWidth, CV_Cover.ActualHeight / 4));
				}
				else
				{
					MovingPlacedCtx = new UDVMovingPlacedContext(3,
						new Rect(hitpoint.X - CV_Cover.ActualWidth / 2, hitpoint.Y + CV_Cover.ActualHeight / 4,
							CV_Cover.ActualWidth, CV_Cover.ActualHeight / 4));
				}

				updated = true;
			}
			else if (placed is IUDVGrid grid)
			{
				var control = this.wpfroot.GetOrCreate(grid);
				var rect = control.TranslatePoint(new Point(0, 0), CV_Cover);
				var mouseX = MovingPos.X;
				var mouseY = MovingPos.Y;
				var gridX = rect.X;
				var gridY = rect.Y;
				double colwidth = 0;
				double rowheight = 0;
				var row = 0;
				var col = 0;

				// Walks rows, accumulating their heights until the mouse Y falls inside one; if it
				// lies below all rows, row ends equal to RowCount and the default context is used.
				for (; row < grid.RowCount; ++row)
				{
					// Row heights are added until the pointer falls inside a row. Rows 40 and 60
					// tall starting at y 100 with the pointer at 150 give row 1, with the
					// highlight at y 140, 60 tall. A point exactly on a boundary stays in the
					// upper row.
					rowheight = control.GetGridRowActualHeight(row);

					if (mouseY > gridY + rowheight)
					{
						gridY += rowheight;

						continue;
					}

					break;
				}

				for (; col < grid.ColumnCount; ++col)
				{
					colwidth = control.GetGridColumnActualWidth(col);

					if (mouseX > gridX + colwidth)
					{
						gridX += colwidth;

						continue;
					}

					break;
				}

				if (row < grid.RowCount && col < grid.ColumnCount)
				{
					// Row and column are packed into one int, row in the high 16 bits; row 2,
					// column 3 gives 0x20003. MovingObjectPlaced unpacks it with >> 16 and &
					// 0xFFFF, so counts above 65535 do not fit.
					MovingPlacedCtx = new UDVMovingPlacedContext((row << 16) + col,
						new Rect(gridX, gridY, colwidth, rowheight));
				}
				else
				{
					MovingPlacedCtx = UDVMovingPlacedContext.Default;
				}

				updated = true;
			}
			else if (placed is IUDVPanel p)
			{
				// Plain panels keep free positions, so no insert area is shown.
				MovingPlacedCtx = UDVMovingPlacedContext.Default;
				updated = true;
			}
		}
		catch (Exception ex)
		{
			App.Log.WriteLine(ex.Message);
			App.Log.WriteLine(ex.StackTrace);
		}
		finally
		{
			// Any path that did not set a context resets it to Default, including when nothing is
			// being moved.
			if (!updated)
			{
				MovingPlacedCtx = UDVMovingPlacedContext.Default;
			}
		}
	}

	/// <summary>
	/// 更新当前移动位置的提示光标
	/// </summary>
	protected void UpdateMovingPlacedCursor()
	{
		var ctx = MovingPlacedCtx;

		// The highlight needs both a settled placement, meaning no user choice pending, and a
		// layout panel target.
		if (ctx.Misleading == Enum_UDVMovingPlacedMisleading.None)
		{
			// The insertion highlight is drawn only for layout panels whose context gives an
			// insert rectangle; other targets hide it.
			if (MovingPlaced is IUDVStackPanel || MovingPlaced is IUDVDockPanel || MovingPlaced is IUDVGrid)
			{
				RN_PlaceCtx.Visibility = Visibility.Visible;
				RN_PlaceCtx.Width = ctx.InsertRect.Width;
				RN_PlaceCtx.Height = ctx.InsertRect.Height;
				Canvas.SetLeft(RN_PlaceCtx, ctx.InsertRect.X);
				Canvas.SetTop(RN_PlaceCtx, ctx.InsertRect.Y);
				return;
			}
		}

		RN_PlaceCtx.Visibility = Visibility.Collapsed;
	}

	protected void UpdateNearlyFixCtx(Rect oldrect)
	{
		// Four independent searches from the screen's root panel: the top and bottom edges against
		// horizontal edges, the left and right edges against vertical ones. Each yields the
		// nearest edge within tolerance, or null. Callers pass the result to Fix, and its change
		// redraws the guides.
		NearlyFixCtx = new UDVNearlyFixContext(GetNearlyFixH(Core.Panel, oldrect.Top),
			GetNearlyFixH(Core.Panel, oldrect.Bottom),
			GetNearlyFixV(Core.Panel, oldrect.Left), GetNearlyFixV(Core.Panel, oldrect.Right));
	}

	/// <summary>
	/// 是否满足创建界面的条件
	/// </summary>
	protected bool IsCreatingPanelWithBoundary()
	{
		// A non-combined panel or content control without flags and not sized to content is
		// created by dragging out a rectangle instead of placing it at a click.
		if (MouseAction != Enum_UDVWpfControlMouseAction.New &&
		    MouseAction != Enum_UDVWpfControlMouseAction.PanelBoundary)
		{
			return false;
		}

		if (MovingObject == null)
		{
			return false;
		}

		// Objects with any flag set are placed by click, not dragged out.
		if (MovingObject.Flags != Enum_UDVFlag.None)
		{
			return false;
		}

		if (MovingObject?.SizeToContent ?? false)
		{
			return false;
		}

		// Tested before the panel checks, so a pasted group is always placed by click.
		if (MovingObject is IUDVPastedPanel)
		{
			return false;
		}

		if (MovingObject is IUDVPanel { Combined: false })
		{
			return true;
		}

		if (MovingObject is IUDVContentControl { Combined: false })
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// 是否满足创建图形的条件
	/// </summary>
	protected bool IsCreatingShapeWithBoundary()
	{
		if (MouseAction != Enum_UDVWpfControlMouseAction.New &&
		    MouseAction != Enum_UDVWpfControlMouseAction.ShapeBoundary)
		{
			return false;
		}

		if (MovingObject == null)
		{
			return false;
		}

		// Shapes built point by point are excluded. The remaining shapes, such as lines and arcs,
		// are dragged out from a start corner.
		if (MovingObject is IUDVFreePolygon)
		{
			return false;
		}

		if (MovingObject is IUDVPolyline)
		{
			return false;
		}

		if (MovingObject is IUDVCurve)
		{
			return false;
		}

		if (MovingObject is IUDVShape)
		{
			return true;
		}

		return false;
	}

	protected Rect GetCreatingPanelOrShapeBoundary()
	{
		// Only the current corner is snapped here; the start corner was snapped at the press.
		// Example: start (100,80), current (60,120) gives (60,80) with size 40 by 40.
		var rect = new Rect(MovingPos, new Size(0, 0));
		var x = MovingPos.X;
		var y = MovingPos.Y;
		UpdateNearlyFixCtx(rect);
		NearlyFixCtx?.Fix(rect, ref x, ref y);

		var minx = Math.Min(MovingStart.X, x);
		var maxx = Math.Max(MovingStart.X, x);
		var miny = Math.Min(MovingStart.Y, y);
		var maxy = Math.Max(MovingStart.Y, y);

		return new Rect(minx, miny, maxx - minx, maxy - miny);
	}

	/// <summary>
	/// 获取经过 resize 操作后的矩形区域
	/// </summary>
	protected Rect GetResizedRect()
	{
		if (MovingObject == null)
		{
			return default;
		}

		// During a resize, MovingObject is the pressed object itself, so this is its model Rect in
		// parent coordinates. A corner action sets two flags and moves two edges.
		var rect = MovingObject.Rect;
		var x0 = rect.Left;
		var x1 = rect.Right;
		var y0 = rect.Top;
		var y1 = rect.Bottom;
		var minsize = 12d;

		// Each dragged edge follows the mouse offset but keeps at least 12 units from the opposite
		// edge, so a width of 40 dragged 50 left from the right edge stays 12 wide.
		if ((MouseAction & Enum_UDVWpfControlMouseAction.SizeLeft) != 0)
		{
			x0 = Math.Min(x1 - minsize, x0 + MovingPos.X - MovingStart.X);
		}

		if ((MouseAction & Enum_UDVWpfControlMouseAction.SizeRight) != 0)
		{
			x1 = Math.Max(x0 + minsize, x1 + MovingPos.X - MovingStart.X);
		}

		if ((MouseAction & Enum_UDVWpfControlMouseAction.SizeTop) != 0)
		{
			y0 = Math.Min(y1 - minsize, y0 + MovingPos.Y - MovingStart.Y);
		}

		if ((MouseAction & Enum_UDVWpfControlMouseAction.SizeBottom) != 0)
		{
			y1 = Math.Max(y0 + minsize, y1 + MovingPos.Y - MovingStart.Y);
		}

		return new Rect(x0, y0, x1 - x0, y1 - y0);
	}

	/// <summary>
	/// 完成鼠标动作
	/// </summary>
	protected void MouseActionDone()
	{
		// A release with no moving object, or on a screen that refuses edits, only resets the
		// gesture.
		if (MovingObject == null)
		{
			MouseActionCancel();
			return;
		}

		if (Core == null || !Core.CanExecute())
		{
			MouseActionCancel();
			return;
		}

		switch (MouseAction)
		{
			case Enum_UDVWpfControlMouseAction.Move:
			case Enum_UDVWpfControlMouseAction.New:
			case Enum_UDVWpfControlMouseAction.PanelBoundary:
			case Enum_UDVWpfControlMouseAction.ShapeBoundary:
			case Enum_UDVWpfControlMouseAction.NextLine:
			case Enum_UDVWpfControlMouseAction.NextCurve:
				// Without a target nothing is committed, but the final MouseActionCancel still
				// clears the gesture.
				if (MovingPlaced != null)
				{
					// All commit coordinates are converted into the target container's coordinate
					// space.
					var placeControl = this.wpfroot.GetOrCreate(MovingPlaced);
					var shapePoints = new Point();
					var size = MovingObject.Rect.Size;
					var combined = 0;

					// A moved single object lands where its preview is relative to the target;
					// boxed panels use the dragged rectangle; anything else uses the snapped mouse
					// point.
					if (MouseAction == Enum_UDVWpfControlMouseAction.Move &&
					    !(MovingObject is IUDVPastedPanel))
					{
						var moveControl = this.movroot.GetOrCreate(MovingObject);
						// The moved object's final position is where its preview sits relative to
						// the target.
						shapePoints = moveControl.TranslatePoint(new Point(0, 0), placeControl);
					}
					else if (IsCreatingPanelWithBoundary())
					{
						var boundary = GetCreatingPanelOrShapeBoundary();
						shapePoints = CV_Cover.TranslatePoint(boundary.TopLeft, placeControl);
						size = boundary.Size;
					}
					else
					{
						var rect = new Rect(MovingPos, new Size(0, 0));
						var x = MovingPos.X;
						var y = MovingPos.Y;
						UpdateNearlyFixCtx(rect);
						NearlyFixCtx?.Fix(rect, ref x, ref y);
						shapePoints = CV_Cover.TranslatePoint(new Point(x, y), placeControl);
					}

					if (MouseAction == Enum_UDVWpfControlMouseAction.Move && MovingObject is IUDVFreePolygon fpoly)
					{
						// Point shapes are moved through MoveShape, which receives the new
						// top-left in the target's coordinates.
						Core.MoveShape(fpoly, (float)shapePoints.X, (float)shapePoints.Y);
						++combined;
					}
					else if (MouseAction == Enum_UDVWpfControlMouseAction.Move && MovingObject is IUDVPolyline poly)
					{
						Core.MoveShape(poly, (float)shapePoints.X, (float)shapePoints.Y);
						++combined;
					}
					else if (MouseAction == Enum_UDVWpfControlMouseAction.Move && MovingObject is IUDVCurve curve)
					{
						Core.MoveShape(curve, (float)shapePoints.X, (float)shapePoints.Y);
						++combined;
					}
					else if (MovingObject is IUDVFreePolygon newfpoly)
					{
						// A click while drawing adds a fixed point, and the method returns before
						// MouseActionCancel, so the drawing goes on. MouseActionFinal is the
						// method that commits such a shape.
						newfpoly.Add(new UDVPoint
						{
							X = new UDVValue<float> { Value = (float)MovingPos.X },
							Y = new UDVValue<float> { Value = (float)MovingPos.Y }
						});

						MouseAction = Enum_UDVWpfControlMouseAction.NextLine;

						return;
					}
					else if (MovingObject is IUDVPolyline newpoly)
					{
						newpoly.Add(new UDVPoint
						{
							X = new UDVValue<float> { Value = (float)MovingPos.X },
							Y = new UDVValue<float> { Value = (float)MovingPos.Y }
						});

						MouseAction = Enum_UDVWpfControlMouseAction.NextLine;

						return;
					}
					else if (MovingObject is IUDVCurve newcurve)
					{
						// Each click on a curve appends two points: one becomes the anchor and the
						// other its outgoing control point, which NextCurve later mirrors around
						// the anchor.
						newcurve.Add(new UDVPoint
						{
							X = new UDVValue<float> { Value = (float)MovingPos.X },
							Y = new UDVValue<float> { Value = (float)MovingPos.Y }
						});
						newcurve.Add(new UDVPoint
						{
							X = new UDVValue<float> { Value = (float)MovingPos.X },
							Y = new UDVValue<float> { Value = (float)MovingPos.Y }
						});

						MouseAction = Enum_UDVWpfControlMouseAction.NextLine;

						return;
					}
					else if (MouseAction == Enum_UDVWpfControlMouseAction.ShapeBoundary &&
					         MovingObject is IUDVLine line)
					{
						// The line runs from the snapped press point to the snapped release point,
						// both converted into the target's coordinates.
						var point = CV_Cover.TranslatePoint(MovingStart, placeControl);
						Core.SetProp(MovingObject, Enum_UDVObjectProperty.X0,
							new UDVValue<float> { Value = (float)point.X });
						++combined;
						Core.SetProp(MovingObject, Enum_UDVObjectProperty.Y0,
							new UDVValue<float> { Value = (float)point.Y });
						++combined;
						Core.SetProp(MovingObject, Enum_UDVObjectProperty.X1,
							new UDVValue<float> { Value = (float)shapePoints.X });
						++combined;
						Core.SetProp(MovingObject, Enum_UDVObjectProperty.Y1,
							new UDVValue<float> { Value = (float)shapePoints.Y });
						++combined;
					}
					else if (MouseAction == Enum_UDVWpfControlMouseAction.ShapeBoundary &&
					         MovingObject is IUDVArc arc)
					{
						var point = CV_Cover.TranslatePoint(MovingStart, placeControl);
						Point newcenter;
						Size newradius;
						double startangle = 0, endangle = 90;

						// Same quadrant rule as the live preview, here in the target container's
						// coordinates.
						if (shapePoints.X < point.X)
						{
							if (shapePoints.Y < point.Y)
							{
								newcenter = new Point(point.X, shapePoints.Y);
								newradius = new Size(point.X - shapePoints.X, point.Y - shapePoints.Y);
								startangle = 180;
								endangle = 270;
							}
							else
							{
								newcenter = new Point(point.X, shapePoints.Y);
								newradius = new Size(point.X - shapePoints.X, shapePoints.Y - point.Y);
								startangle = 90;
								endangle = 180;
							}
						}
						else
						{
							if (shapePoints.Y < point.Y)
							{
								newcenter = new Point(point.X, shapePoints.Y);
								newradius = new Size(shapePoints.X - point.X, point.Y - shapePoints.Y);
								startangle = 270;
								endangle = 360;
							}
							else
							{
								newcenter = new Point(point.X, shapePoints.Y);
								newradius = new Size(shapePoints.X - point.X, shapePoints.Y - point.Y);
								startangle = 0;
								endangle = 90;
							}
						}

						Core.SetProp(MovingObject, Enum_UDVObjectProperty.CX,
							new UDVValue<float> { Value = (float)newcenter.X });
						++combined;
						Core.SetProp(MovingObject, Enum_UDVObjectProperty.CY,
							new UDVValue<float> { Value = (float)newcenter.Y });
						++combined;
						Core.SetProp(MovingObject, Enum_UDVObjectProperty.RX,
							new UDVValue<float> { Value = (float)newradius.Width });
						++combined;
						Core.SetProp(MovingObject, Enum_UDVObjectProperty.RY,
							new UDVValue<float> { Value = (float)newradius.Height });
						++combined;
						Core.SetProp(MovingObject, Enum_UDVObjectProperty.StartAngle,
							new UDVValue<float> { Value = (float)startangle });
						++combined;
						Core.SetProp(MovingObject, Enum_UDVObjectProperty.EndAngle,
							new UDVValue<float> { Value = (float)endangle });
						++combined;
					}
					else if (MouseAction == Enum_UDVWpfControlMouseAction.ShapeBoundary &&
					         MovingObject is IUDVShape)
					{
						// Boxed shapes take the dragged rectangle as their Rect.
						var rect = GetCreatingPanelOrShapeBoundary();
						var point = CV_Cover.TranslatePoint(rect.TopLeft, placeControl);
						size = rect.Size;
						Core.SetProp(MovingObject, Enum_UDVObjectProperty.Rect,
							new Rect(point, size));
						++combined;
					}
					else if (MovingObject is IUDVLine oldline)
					{
						var x0 = oldline.X0?.Value ?? 0;
						var x1 = oldline.X1?.Value ?? 0;
						var y0 = oldline.Y0?.Value ?? 0;
						var y1 = oldline.Y1?.Value ?? 0;
						// Moving a line shifts both ends so their smaller coordinate sits at the
						// drop point, keeping the line's direction and length.
						var newx0 = x0 - Math.Min(x0, x1) + shapePoints.X;
						var newx1 = x1 - Math.Min(x0, x1) + shapePoints.X;
						var newy0 = y0 - Math.Min(y0, y1) + shapePoints.Y;
						var newy1 = y1 - Math.Min(y0, y1) + shapePoints.Y;

						Core.SetProp(MovingObject, Enum_UDVObjectProperty.X0,
							new UDVValue<float> { Value = (float)newx0 });
						++combined;
						Core.SetProp(MovingObject, Enum_UDVObjectProperty.Y0,
							new UDVValue<float> { Value = (float)newy0 });
						++combined;
						Core.SetProp(MovingObject, Enum_UDVObjectProperty.X1,
							new UDVValue<float> { Value = (float)newx1 });
						++combined;
						Core.SetProp(MovingObject, Enum_UDVObjectProperty.Y1,
							new UDVValue<float> { Value = (float)newy1 });
						++combined;
					}
					else if (MovingObject is IUDVArc oldarc)
					{
						var oldrect = oldarc.Rect;
						var cx = oldarc.CX?.Value ?? 0;
						var cy = oldarc.CY?.Value ?? 0;
						// An arc moves by the drop offset from its old bounding rect; radius and
						// angles are unchanged.
						Core.SetProp(MovingObject, Enum_UDVObjectProperty.CX,
							new UDVValue<float> { Value = (float)(cx - oldrect.X + shapePoints.X) });
						++combined;
						Core.SetProp(MovingObject, Enum_UDVObjectProperty.CY,
							new UDVValue<float> { Value = (float)(cy - oldrect.Y + shapePoints.Y) });
						++combined;
					}
					else
					{
						// Everything else takes the drop point as its top-left. A boxed panel uses
						// the dragged size instead of its own.
						Core.SetProp(MovingObject, Enum_UDVObjectProperty.Rect,
							new Rect(shapePoints, size));
						++combined;
					}

					// Every model change counts into combined so the whole drop becomes one undo
					// step.
					MovingObjectPlaced(ref combined);

					if (combined > 1)
					{
						Core.Combine(combined);
					}
				}
				break;

			case Enum_UDVWpfControlMouseAction.ControlPoint:

				// 控制点
				if (ControlPoint != null)
				{
					var ctrlpt = ControlPoint;

					if (ctrlpt.Shape is IUDVLine lineobj)
					{
						var parent = lineobj.Parent;

						if (parent != null)
						{
							var pctrl = this.wpfroot.GetOrCreate(parent);
							// Line and arc values are in parent coordinates, so the pointer is
							// converted into the parent's control.
							var p = CV_Cover.TranslatePoint(MovingPos, pctrl);
							var rect = lineobj.Rect;

							if (ctrlpt.E == Enum_UDVShapeControlPoint.Point)
							{
								switch (ctrlpt.ID)
								{
									case 0:
										Core.SetProp(lineobj, Enum_UDVObjectProperty.X0,
											new UDVValue<float> { Value = (float)p.X });
										Core.SetProp(lineobj, Enum_UDVObjectProperty.Y0,
											new UDVValue<float> { Value = (float)p.Y });
										// Both end coordinates are merged into one undo step; a
										// single angle change needs no Combine.
										Core.Combine(2);
										break;

									case 1:
										Core.SetProp(lineobj, Enum_UDVObjectProperty.X1,
											new UDVValue<float> { Value = (float)p.X });
										Core.SetProp(lineobj, Enum_UDVObjectProperty.Y1,
											new UDVValue<float> { Value = (float)p.Y });
										Core.Combine(2);
										break;
								}
							}
						}
					}
					else if (ctrlpt.Shape is IUDVArc arcobj)
					{
						var parent = arcobj.Parent;

						if (parent != null)
						{
							var pctrl = this.wpfroot.GetOrCreate(parent);
							var p = CV_Cover.TranslatePoint(MovingPos, pctrl);
							var cx = arcobj.CX?.Value ?? 0;
							var cy = arcobj.CY?.Value ?? 0;
							var rx = arcobj.RX?.Value ?? 0;
							var ry = arcobj.RY?.Value ?? 0;
							var center = new Point(cx, cy);

							switch (ctrlpt.E)
							{
								case Enum_UDVShapeControlPoint.Point:
									var angle = Math.Atan2(center.Y - p.Y, p.X - center.X) * 180 / Math.PI;

									switch (ctrlpt.ID)
									{
										case 0:
											Core.SetProp(arcobj, Enum_UDVObjectProperty.StartAngle,
												new UDVValue<float> { Value = (float)angle });
											break;

										case 1:
											Core.SetProp(arcobj, Enum_UDVObjectProperty.EndAngle,
												new UDVValue<float> { Value = (float)angle });
											break;
									}
									break;

								case Enum_UDVShapeControlPoint.Radius:
									// Same radius rule as the preview: the old radius plus the
									// pointer's offset from the centre, floored at 4.
									Core.SetProp(arcobj, Enum_UDVObjectProperty.RX,
										new UDVValue<float> { Value = (float)Math.Max(4, (rx + p.X) - center.X) });
									Core.SetProp(arcobj, Enum_UDVObjectProperty.RY,
										new UDVValue<float> { Value = (float)Math.Max(4, (ry + p.Y) - center.Y) });
									Core.Combine(2);
									break;
							}
						}
					}
					else if (ctrlpt.Shape is IUDVFreePolygon fpolyobj)
					{
						// Point shapes convert the pointer into the shape's own control
						// coordinates, unlike the line and arc, which use the parent's.
						var mcontrol = this.wpfroot.GetOrCreate(fpolyobj);
						var p = CV_Cover.TranslatePoint(MovingPos, mcontrol);
						Core.SetShapePoint(fpolyobj, ctrlpt.ID, (float)p.X, (float)p.Y);
					}
					else if (ctrlpt.Shape is IUDVPolyline polyobj)
					{
						var mcontrol = this.wpfroot.GetOrCreate(polyobj);
						var p = CV_Cover.TranslatePoint(MovingPos, mcontrol);
						Core.SetShapePoint(polyobj, ctrlpt.ID, (float)p.X, (float)p.Y);
					}
					else if (ctrlpt.Shape is IUDVCurve curveobj)
					{
						var mcontrol = this.wpfroot.GetOrCreate(curveobj);
						var p = CV_Cover.TranslatePoint(MovingPos, mcontrol);
						Core.SetShapePoint(curveobj, ctrlpt.ID, (float)p.X, (float)p.Y);
					}
				}

				break;

			default:

				// 移动或者resize
				if ((MouseAction & Enum_UDVWpfControlMouseAction.SizeLeft) != 0 ||
				    (MouseAction & Enum_UDVWpfControlMouseAction.SizeRight) != 0 ||
				    (MouseAction & Enum_UDVWpfControlMouseAction.SizeTop) != 0 ||
				    (MouseAction & Enum_UDVWpfControlMouseAction.SizeBottom) != 0)
				{
					// The resize rectangle is in parent coordinates, so it can be stored directly
					// as the model Rect.
					Core.SetProp(MovingObject, Enum_UDVObjectProperty.Rect, GetResizedRect());
					// A manual resize turns off sizing to content, or the content would override
					// the new size.
					Core.SetProp(MovingObject, Enum_UDVObjectProperty.SizeToContent, false);
					Core.Combine(2);
				}
				break;
		}

		// Every path that does not return earlier ends the gesture here.
		MouseActionCancel();
	}

	/// <summary>
	/// 在移动或者创建对象之后执行
	/// </summary>
	/// <param name="combined">组合计数</param>
	protected void MovingObjectPlaced(ref int combined)
	{
		if (MovingPlacedCtx.Misleading != Enum_UDVMovingPlacedMisleading.None)
		{
			var obj = MovingObject;
			var placed = MovingPlaced;
			// The context lists several possible placements, and the application turns them into
			// one chosen flag. Any answer not handled below places nothing.
			var determined = App.MC.UDVMisleadingDetermine(MovingPlacedCtx.Misleading);

			switch (determined)
			{
				case Enum_UDVMovingPlacedMisleading.DockLeft:
				case Enum_UDVMovingPlacedMisleading.DockRight:
				case Enum_UDVMovingPlacedMisleading.DockTop:
				case Enum_UDVMovingPlacedMisleading.DockBottom:
					if (placed is IUDVDockPanel dockpanel)
					{
						Dock? dock = null;

						switch (determined)
						{
							case Enum_UDVMovingPlacedMisleading.DockLeft:
								dock = Dock.Left;
								break;

							case Enum_UDVMovingPlacedMisleading.DockRight:
								dock = Dock.Right;
								break;

							case Enum_UDVMovingPlacedMisleading.DockTop:
								dock = Dock.Top;
								break;

							case Enum_UDVMovingPlacedMisleading.DockBottom:
								dock = Dock.Bottom;
								break;
						}

						// Detaching first and then inserting at index 0 moves the object to the
						// front of the dock panel, which matters because dock order decides
						// layout.
						Core.Place(obj, null);
						++combined;
						Core.Place(obj, dockpanel, 0);
						++combined;
						Core.SetDock(obj, dock);
						++combined;
					}
					break;

				case Enum_UDVMovingPlacedMisleading.StackFirst:
					if (placed is IUDVStackPanel stackpanel)
					{
						// Detaching first lets the object be inserted at the front even if it was
						// already in this panel.
						Core.Place(obj, null);
						++combined;
						Core.Place(obj, stackpanel, 0);
						++combined;
					}
					break;

				case Enum_UDVMovingPlacedMisleading.StackLast:
					if (placed is IUDVStackPanel appendpanel)
					{
						Core.Place(obj, null);
						++combined;
						Core.Place(obj, appendpanel);
						++combined;
					}
					break;
			}
		}
		else
		{
			if (MovingPlaced is IUDVContentControl cc)
			{
				var content = cc.Content;

				// Dropping an object on the content control that already holds it changes nothing.
				if (content != MovingObject)
				{
					if (content == null)
					{
						Core.Place(MovingObject, cc);
						++combined;
					}
					else if (content is IUDVPanel && !(content is IUDVStackPanel) &&
					         !(content is IUDVDockPanel) && !(content is IUDVGrid) && !(content is IUDVPagesPanel))
					{
						Core.Place(MovingObject, content);
						++combined;
					}
					else
					{
						// Content that is a layout panel or not a panel at all is wrapped in a new
						// canvas together with the dropped object, because a content control holds
						// only one child.
						var canvas = new UDVPanel();
						Core.Place(content, canvas);
						++combined;
						Core.Place(MovingObject, canvas);
						++combined;
						Core.Place(canvas, cc);
						++combined;
					}
				}
			}
			else if (MovingPlaced is IUDVStackPanel stacked)
			{
				Core.Place(MovingObject, null);
				++combined;
				// InsertFlags holds the row index chosen in UpdateMovingPlacedCtx.
				Core.Place(MovingObject, stacked, MovingPlacedCtx.InsertFlags);
				++combined;
			}
			else if (MovingPlaced is IUDVDockPanel docked)
			{
				Dock? dock = null;

				// Values 0 to 3 match the left, right, top and bottom zones in
				// UpdateMovingPlacedCtx. Any other value leaves the dock null.
				switch (MovingPlacedCtx.InsertFlags)
				{
					case 0:
						dock = Dock.Left;
						break;

					case 1:
						dock = Dock.Right;
						break;

					case 2:
						dock = Dock.Top;
						break;

					case 3:
						dock = Dock.Bottom;
						break;
				}

				Core.Place(MovingObject, null);
				++combined;
				Core.Place(MovingObject, docked, 0);
				++combined;
				Core.SetDock(MovingObject, dock);
				++combined;
			}
			else if (MovingPlaced is IUDVGrid griddered)
			{
				// Unpacks the row (high 16 bits) and column (low 16 bits) stored by
				// UpdateMovingPlacedCtx.
				var x = MovingPlacedCtx.InsertFlags >> 16;
				// SetGrid takes the row first and the column second, matching the packed order.
				var y = MovingPlacedCtx.InsertFlags & 0x0000FFFF;

				if (MovingObject.Parent != griddered)
				{
					Core.Place(MovingObject, griddered);
					++combined;
				}

				Core.SetGrid(MovingObject, x, y);
				++combined;
			}
			else if (MovingPlaced is IUDVPanel panel)
			{
				// On a plain panel the Rect already holds the position, so only a change of parent
				// needs a command.
				if (MovingObject.Parent != panel)
				{
					Core.Place(MovingObject, panel);
					++combined;
				}
			}
		}

		// 对于拖动选中项目的行为，将选中的其它项目 Place(null)
		if (MouseAction == Enum_UDVWpfControlMouseAction.Move && SelectedObjects.Count() > 1)
		{
			foreach (var sobj in SelectedObjects.ToList())
			{
				Core.Place(sobj, null);
				++combined;
			}

			if (MovingObject is IUDVPastedPanel pastedpanel)
			{
				// The selection switches to the clones inside the pasted panel, since the
				// originals were just detached.
				SelectedObjects.Clear();

				for (var i = 0; i < pastedpanel.Count; ++i)
				{
					SelectedObjects.Add(pastedpanel[i]);
				}
			}
		}
	}

	/// <summary>
	/// 操作完毕后的善后行为
	/// </summary>
	protected void MouseActionFinal()
	{
		// Finishes a point-by-point drawing. Any other object in these actions goes through
		// MouseActionDone.
		switch (MouseAction)
		{
			case Enum_UDVWpfControlMouseAction.New:
			case Enum_UDVWpfControlMouseAction.NextLine:
			case Enum_UDVWpfControlMouseAction.NextCurve:
				if (MovingPlaced == null)
				{
					// With no target the whole drawing is discarded.
					MouseActionCancel();
					break;
				}

				if (MovingObject is IUDVFreePolygon)
				{
					try
					{
						var control = this.movroot.GetOrCreate(MovingObject);
						// The points were entered in cover-canvas coordinates; offset is the shift
						// from the cover canvas to the target container, added to every point so
						// the stored shape lands where it was drawn.
						var placectl = this.wpfroot.GetOrCreate(MovingPlaced);
						var orgpos = control.TranslatePoint(new Point(0, 0), CV_Cover);
						var offset = control.TranslatePoint(new Point(0, 0), placectl) - orgpos;
						var obj = (IUDVFreePolygon)MovingObject;

						// A polyline in drawing always carries one trailing rubber-band point that
						// follows the mouse, so fewer than four entries means fewer than three
						// real points and the shape is not committed; the finally block still
						// cancels the drawing.
						if (obj.Count < 4)
						{
							break;
						}

						// Drops the trailing point that tracked the mouse; it was never clicked.
						obj.Remove(obj[obj.Count - 1]);

						for (var i = 0; i < obj.Count; ++i)
						{
							var newx = (float)(obj[i].X.Value + offset.X);
							var newy = (float)(obj[i].Y.Value + offset.Y);
							obj.Replace(i, new UDVPoint
							{
								X = new UDVValue<float> { Value = newx },
								Y = new UDVValue<float> { Value = newy }
							});
						}

						// Only the placement commands are counted. The point rewrites above change
						// the object directly before it is placed.
						var combined = 0;
						MovingObjectPlaced(ref combined);

						if (combined > 1)
						{
							Core.Combine(combined);
						}

						// Leaving the try with break still runs the finally block, so the drawing
						// always ends here.
						break;
					}
					catch (Exception ex)
					{
						App.Log.WriteLine(ex.Message);
						App.Log.WriteLine(ex.StackTrace);
					}
					finally
					{
						MouseActionCancel();
					}
				}
				else if (MovingObject is IUDVPolyline)
				{
					try
					{
						var control = this.movroot.GetOrCreate(MovingObject);
						var placectl = this.wpfroot.GetOrCreate(MovingPlaced);
						var orgpos = control.TranslatePoint(new Point(0, 0), CV_Cover);
						var offset = control.TranslatePoint(new Point(0, 0), placectl) - orgpos;
						var obj = (IUDVPolyline)MovingObject;

						if (obj.Count < 4)
						{
							break;
						}

						obj.Remove(obj[obj.Count - 1]);

						for (var i = 0; i < obj.Count; ++i)
						{
							var newx = (float)(obj[i].X.Value + offset.X);
							var newy = (float)(obj[i].Y.Value + offset.Y);
							obj.Replace(i, new UDVPoint
							{
								X = new UDVValue<float> { Value = newx },
								Y = new UDVValue<float> { Value = newy }
							});
						}

						var combined = 0;
						MovingObjectPlaced(ref combined);

						if (combined > 1)
						{
							Core.Combine(combined);
						}

						break;
					}
					catch (Exception ex)
					{
						App.Log.WriteLine(ex.Message);
						App.Log.WriteLine(ex.StackTrace);
					}
					finally
					{
						MouseActionCancel();
					}
				}
				else if (MovingObject is IUDVCurve)
				{
					try
					{
						var control = this.movroot.GetOrCreate(MovingObject);
						var placectl = this.wpfroot.GetOrCreate(MovingPlaced);
						var orgpos = control.TranslatePoint(new Point(0, 0), CV_Cover);
						var offset = control.TranslatePoint(new Point(0, 0), placectl) - orgpos;
						var obj = (IUDVCurve)MovingObject;

						// In NextCurve the last entry is the live end point being dragged;
						// otherwise the last three entries are the pending control, end and
						// control points added by the last click, so three are removed.
						if (MouseAction == Enum_UDVWpfControlMouseAction.NextCurve)
						{
							if (obj.Count < 3)
							{
								break;
							}

							obj.Remove(obj[obj.Count - 1]);
						}
						else
						{
							if (obj.Count < 6)
							{
								break;
							}

							obj.Remove(obj[obj.Count - 1]);
							obj.Remove(obj[obj.Count - 1]);
							obj.Remove(obj[obj.Count - 1]);
						}

						for (var i = 0; i < obj.Count; ++i)
						{
							var newx = (float)(obj[i].X.Value + offset.X);
							var newy = (float)(obj[i].Y.Value + offset.Y);
							obj.Replace(i, new UDVPoint
							{
								X = new UDVValue<float> { Value = newx },
								Y = new UDVValue<float> { Value = newy }
							});
						}

						var combined = 0;
						MovingObjectPlaced(ref combined);

						if (combined > 1)
						{
							Core.Combine(combined);
						}

						break;
					}
					catch (Exception ex)
					{
						App.Log.WriteLine(ex.Message);
						App.Log.WriteLine(ex.StackTrace);
					}
					finally
					{
						MouseActionCancel();
					}
				}
				else
				{
					// Objects that are not drawn point by point commit as a normal release would.
					MouseActionDone();
				}
				break;
		}
	}

	/// <summary>
	/// 取消鼠标动作
	/// </summary>
	protected void MouseActionCancel()
	{
		// MovingObject is cleared after the helper line and control point, and its callback
		// removes the preview and the snap guides and nulls the target. MouseAction goes last,
		// resetting the cursor and hiding the overlays.
		CurveCtx = null;
		ControlPoint = null;
		MovingObject = null;
		MouseAction = Enum_UDVWpfControlMouseAction.None;
	}

	protected UDVNearlyFixH GetNearlyFixH(IUDVObject obj, double y)
	{
		// result starts null and only the child searches below can fill it. A match on this
		// object's own edge returns at once, even if a child edge is closer.
		UDVNearlyFixH result = null;
		var control = this.wpfroot.GetOrCreate(obj);
		var translated = control.TranslatePoint(new Point(0, 0), CV_Cover);

		// Snaps to the object's top or bottom edge when within NearlyFixDistance, which is 3 by
		// default: an edge at 100 catches 97 to 103.
		if (Math.Abs(translated.Y - y) <= NearlyFixDistance)
		{
			return new UDVNearlyFixH(translated.Y, Math.Abs(translated.Y - y));
		}

		if (Math.Abs(translated.Y + control.ActualHeight - y) <= NearlyFixDistance)
		{
			return new UDVNearlyFixH(translated.Y + control.ActualHeight,
				Math.Abs(translated.Y + control.ActualHeight - y));
		}

		// Outside the object's vertical span its children cannot be nearer edges, so recursion
		// stops there.
		if (y < translated.Y)
		{
			return null;
		}

		if (y > translated.Y + control.ActualHeight)
		{
			return null;
		}

		// Children are searched and the closest edge found by distance wins; combined containers
		// are not entered.
		if (obj is IUDVPagesPanel pages)
		{
			var current = control.GetOpeningPage();

			if (current != null)
			{
				var get = GetNearlyFixH(current, y);

				if (get != null)
				{
					if (result == null || result.Dist > get.Dist)
					{
						result = get;
					}
				}
			}
		}
		else if (obj is IUDVPanel panel && !panel.Combined)
		{
			for (var i = 0; i < panel.Count; ++i)
			{
				var get = GetNearlyFixH(panel[i], y);

				if (get != null)
				{
					// The comparison is strict, so when distances tie the first child found wins.
					if (result == null || result.Dist > get.Dist)
					{
						result = get;
					}
				}
			}
		}
		else if (obj is IUDVContentControl cc && !cc.Combined)
		{
			if (cc.Content != null)
			{
				var get = GetNearlyFixH(cc.Content, y);

				if (get != null)
				{
					if (result == null || result.Dist > get.Dist)
					{
						result = get;
					}
				}
			}
		}

		return result;
	}

	protected UDVNearlyFixV GetNearlyFixV(IUDVObject obj, double x)
	{
		// Same search as GetNearlyFixH, using left and right edges against an X coordinate.
		UDVNearlyFixV result = null;
		var control = this.wpfroot.GetOrCreate(obj);
		var translated = control.TranslatePoint(new Point(0, 0), CV_Cover);

		if (Math.Abs(translated.X - x) <= NearlyFixDistance)
		{
			return new UDVNearlyFixV(translated.X, Math.Abs(translated.X - x));
		}

		if (Math.Abs(translated.X + control.ActualWidth - x) <= NearlyFixDistance)
		{
			return new UDVNearlyFixV(translated.X + control.ActualWidth,
				Math.Abs(translated.X + control.ActualWidth - x));
		}

		if (x < translated.X)
		{
			return null;
		}

		if (x > translated.X + control.ActualWidth)
		{
			return null;
		}

		if (obj is IUDVPagesPanel pages)
		{
			var current = control.GetOpeningPage();

			if (current != null)
			{
				var get = GetNearlyFixV(current, x);

				if (get != null)
				{
					if (result == null || result.Dist > get.Dist)
					{
						result = get;
					}
				}
			}
		}
		else if (obj is IUDVPanel panel && !panel.Combined)
		{
			for (var i = 0; i < panel.Count; ++i)
			{
				var get = GetNearlyFixV(panel[i], x);

				if (get != null)
				{
					if (result == null || result.Dist > get.Dist)
					{
						result = get;
					}
				}
			}
		}
		else if (obj is IUDVContentControl cc && !cc.Combined)
		{
			if (cc.Content != null)
			{
				var get = GetNearlyFixV(cc.Content, x);

				if (get != null)
				{
					if (result == null || result.Dist > get.Dist)
					{
						result = get;
					}
				}
			}
		}

		return result;
	}

	protected IUDVPanel ReplaceContent2Canvas(IUDVContentControl cc, ref int combined)
	{
		// The content is detached, the new canvas attached, and the content reattached inside it.
		// This adds 3 to combined, or 1 when the control was empty.
		var orgcontent = cc.Content;
		var newpanel = new UDVPanel();

		if (orgcontent != null)
		{
			Core.Place(orgcontent, null);
			++combined;
		}

		Core.Place(newpanel, cc);
		++combined;

		if (orgcontent != null)
		{
			Core.Place(orgcontent, newpanel);
			++combined;
		}

		return newpanel;
	}

	/// <summary>
	/// 重置被选择的控件
	/// </summary>
	protected void SelectedControlsReset()
	{
		// The controls lose their editing flag before both sets are rebuilt from SelectedObjects.
		foreach (var control in this.selectedcontrols)
		{
			control.IsEditing = false;
		}

		this.selectedcontrols.Clear();
		this.selectedobjects.Clear();

		foreach (var obj in SelectedObjects)
		{
			SelectedControlAdd(obj);
		}
	}

	/// <summary>
	/// 添加被选择的控件
	/// </summary>
	protected void SelectedControlAdd(IUDVObject obj)
	{
		if (obj == null)
		{
			return;
		}

		if (this.selectedobjects.Contains(obj))
		{
			return;
		}

		// Objects without a control are not added, so the two sets always hold matching entries.
		var control = this.wpfroot.GetOrCreate(obj);

		if (control == null)
		{
			return;
		}

		if (this.selectedcontrols.Contains(control))
		{
			return;
		}

		control.IsEditing = true;
		this.selectedobjects.Add(obj);
		this.selectedcontrols.Add(control);
	}

	/// <summary>
	/// 移除被选择的控件
	/// </summary>
	protected void SelectedControlRemove(IUDVObject obj)
	{
		if (obj == null)
		{
			return;
		}

		if (!this.selectedobjects.Contains(obj))
		{
			return;
		}

		// The object stays in the sets if its control cannot be found.
		var control = this.wpfroot.GetOrCreate(obj);

		if (control == null)
		{
			return;
		}

		if (!this.selectedcontrols.Contains(control))
		{
			return;
		}

		control.IsEditing = false;
		this.selectedobjects.Remove(obj);
		this.selectedcontrols.Remove(control);
	}

	/// <summary>
	/// 获取已被选择的对象和它们的绝对位置
	/// </summary>
	protected IEnumerable<IUDVObjectAndAbsLoc> GetSelectedObjectsAndTheirAbsLocs()
	{
		// Objects without a control are left out of the list.
		var objs = new List<IUDVObjectAndAbsLoc>();

		foreach (var obj in SelectedObjects)
		{
			var control = this.wpfroot.GetOrCreate(obj);

			if (control != null)
			{
				var loc = control.TranslatePoint(new Point(0, 0), BD_Host);
				objs.Add(new UDVObjectAndAbsLoc(obj, loc));
			}
		}

		return objs;
	}

	/// <summary>
	/// 选择阶段的更新
	/// </summary>
	protected void SelectingUpdate()
	{
		// The drag is normalized so a box drawn up or left still has a positive size.
		var rectstart = MovingStart;
		var rectend = MovingPos;
		var xmin = Math.Min(rectstart.X, rectend.X);
		var xmax = Math.Max(rectstart.X, rectend.X);
		var ymin = Math.Min(rectstart.Y, rectend.Y);
		var ymax = Math.Max(rectstart.Y, rectend.Y);
		var rect = new Rect(xmin, ymin, xmax - xmin, ymax - ymin);
		var hitset = new HashSet<IUDVObject>();
		SelectingHit(rect, hitset, Core.Panel);
		Canvas.SetLeft(RN_Selecting, xmin);
		Canvas.SetTop(RN_Selecting, ymin);
		RN_Selecting.Width = rect.Width;
		RN_Selecting.Height = rect.Height;

		// The selection is made to match exactly the items under the box on every move.
		foreach (var obj in SelectedObjects.ToArray())
		{
			if (!hitset.Contains(obj))
			{
				SelectedObjects.Remove(obj);
			}
		}

		foreach (var obj in hitset)
		{
			if (!this.selectedobjects.Contains(obj))
			{
				SelectedObjects.Add(obj);
			}
		}
	}

	/// <summary>
	/// 选择击中检测
	/// </summary>
	protected void SelectingHit(Rect rect, ISet<IUDVObject> hits, IUDVObject obj)
	{
		var ishit = false;

		if (obj == null)
		{
			return;
		}

		// Hits select the nearest movable ancestor, not the object itself.
		var ancestor = obj.FindMovableAncestor();

		if (ancestor == null)
		{
			return;
		}

		// Once an ancestor is selected its descendants are not tested again.
		if (hits.Contains(ancestor))
		{
			return;
		}

		// The control is fetched before the try so the finally block can use it to open the pages
		// panel.
		var control = this.wpfroot.GetOrCreate(obj);

		try
		{
			var loc = control.TranslatePoint(new Point(0, 0), CV_Cover);
			var area = new Rect(loc, control.RenderSize);

			// Returning here leaves ishit false, so the finally block still searches the children.
			if (!rect.IntersectsWith(area))
			{
				return;
			}

			// A box drawn wholly inside an object does not select it; the search goes into its
			// children instead, so dragging inside a container picks its contents.
			if (area.Contains(rect))
			{
				return;
			}

			hits.Add(ancestor);
			ishit = true;
		}
		catch (Exception ex)
		{
			App.Log.WriteLine(ex.Message);
			App.Log.WriteLine(ex.StackTrace);
		}
		finally
		{
			if (!ishit)
			{
				if (obj is IUDVPagesPanel pages)
				{
					var current = control.GetOpeningPage();

					if (current != null)
					{
						SelectingHit(rect, hits, current);
					}
				}
				else if (obj is IUDVPanel panel && !panel.Combined)
				{
					for (var i = 0; i < panel.Count; ++i)
					{
						SelectingHit(rect, hits, panel[i]);
					}
				}
				else if (obj is IUDVContentControl cc && !cc.Combined)
				{
					if (cc.Content != null)
					{
						SelectingHit(rect, hits, cc.Content);
					}
				}
			}
		}
	}

	/// <summary>
	/// 拉伸填满界面或者缩小显示
	/// </summary>
	protected void StretchOrLeftTop()
	{
		// Only non-window screens shown in FullScreen mode stretch to fill; others sit at the top left
		// at their own size.
		if (!(Core is IUDVWindow) && Core?.Parent?.ShowStatus == Enum_UDVShowStatus.FullScreen)
		{
			// Both the scroll viewer and the host grid change together, so the screen either fills
			// the view or keeps its own size at the top left.
			SV_Host.VerticalAlignment = GD_Host.VerticalAlignment = VerticalAlignment.Stretch;
			SV_Host.HorizontalAlignment = GD_Host.HorizontalAlignment = HorizontalAlignment.Stretch;
		}
		else
		{
			SV_Host.VerticalAlignment = GD_Host.VerticalAlignment = VerticalAlignment.Top;
			SV_Host.HorizontalAlignment = GD_Host.HorizontalAlignment = HorizontalAlignment.Left;
		}
	}

	#endregion
}
