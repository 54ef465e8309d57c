/*
 * Keeps one root panel of objects and the edits made on it. Every edit goes through Execute, which
 * runs the command's Redo, pushes it on the undo stack and empties the redo stack; Undo and Redo
 * move commands between the two stacks. Remove builds one group of commands for many objects;
 * Combine folds earlier commands into one group. Copy saves objects and their absolute places into
 * a static XML clipboard shared by every screen; Paste rebuilds fresh copies from it each time.
 * UDVWindow is a screen with a smaller default size and its own XName.
 */
using Draverio.Common.Converters.Objects;
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.Commands;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Commands;
using Draverio.UDVs.Files;
using Draverio.UDVs.Objects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;

namespace Draverio.UDVs
{
    /// <summary>
    /// 画面：一块根面板上的对象。编辑经由命令执行，可撤销、重做；复制的对象存于程序内的剪贴板，
    /// 粘贴为一块带有副本的面板。
    /// </summary>
    public class UDVScreen : IUDVScreen
    {
        /// <summary>What Copy and Cut put aside: the objects and their places, saved as a UDV file fragment.</summary>
        private static XElement clipboard;

        /// <summary>
        /// May be null; CanExecute then allows edits.
        /// </summary>
        private UDVProject parent;
        private int id;
        private string name = "画面";
        private bool isstartpoint;
        private Size size = new Size(800, 600);
        /// <summary>
        /// Kept apart from size; the Size setter never changes it.
        /// </summary>
        private Size rendersize = new Size(800, 600);
        private Brush background = Brushes.White;
        private Brush foreground = Brushes.Black;
        private UDVPanel panel;
        /// <summary>
        /// Top of undoes is the latest edit. Undo fills redoes; Execute, Remove and ClearRedoes
        /// empty it.
        /// </summary>
        private Stack<IUDVEditCommand> undoes = new Stack<IUDVEditCommand>();
        private Stack<IUDVEditCommand> redoes = new Stack<IUDVEditCommand>();

        public UDVScreen(UDVProject _parent)
        {
            parent = _parent;
            // The root panel starts at the origin with the screen's size.
            SetPanel(new UDVPanel() { Rect = new Rect(size) });
        }

        public override string ToString()
        {
            return Name;
        }

        public IUDVProject Parent { get { return parent; } }
        public int ID { get { return id; } set { id = value; IvProp(nameof(ID)); } }
        public string Name { get { return name; } set { name = value; IvProp(nameof(Name)); } }
        public bool IsStartPoint { get { return isstartpoint; } set { isstartpoint = value; IvProp(nameof(IsStartPoint)); } }
        public Size RenderSize { get { return rendersize; } set { rendersize = value; IvProp(nameof(RenderSize)); } }
        public Brush Background { get { return background; } set { background = value; IvProp(nameof(Background)); } }
        public Brush Foreground { get { return foreground; } set { foreground = value; IvProp(nameof(Foreground)); } }
        public IUDVPanel Panel { get { return panel; } }

        /// <summary>The screen's size; the root panel takes it.</summary>
        public Size Size
        {
            get { return size; }
            set
            {
                size = value;
                // Only the size changes; the panel keeps its location.
                if (panel != null) panel.Rect = new Rect(panel.Rect.Location, size);
                IvProp(nameof(Size));
            }
        }

        /// <summary>Places the given panel as the screen's root.</summary>
        protected void SetPanel(UDVPanel _panel)
        {
            // The old panel drops its back-reference so it no longer names this screen as owner.
            if (panel != null) panel.ownerscreen = null;
            panel = _panel;
            panel.ownerscreen = this;
            IvProp(nameof(Panel));
        }

        #region edit

        public bool CanRedo() { return redoes.Count > 0; }
        public bool CanUndo() { return undoes.Count > 0; }

        /// <summary>Edits are refused while the project runs.</summary>
        public bool CanExecute()
        {
            // Execute does not check this; callers must.
            return parent == null || parent.Status == Enum_UDVProjectStatus.Editing;
        }

        public void Undo()
        {
            if (undoes.Count == 0) return;
            IUDVEditCommand cmd = undoes.Pop();
            cmd.Undo();
            redoes.Push(cmd);
            // Only the CanUndo name is raised, here and in Redo, also for the redo state.
            IvProp(nameof(CanUndo));
        }

        public void Redo()
        {
            if (redoes.Count == 0) return;
            IUDVEditCommand cmd = redoes.Pop();
            cmd.Redo();
            undoes.Push(cmd);
            IvProp(nameof(CanUndo));
        }

        public void ClearRedoes()
        {
            redoes.Clear();
        }

        /// <summary>Makes the last count commands one, undone and redone together.</summary>
        public void Combine(int count)
        {
            // Fewer than 2, or more than are stacked: nothing changes. With undoes A,B,C (C on
            // top), Combine(2) pops C then B. Reversing gives B,C in the group, and the stack
            // becomes A, group.
            if (count < 2 || undoes.Count < count) return;
            UDVEditCommandGroup group = new UDVEditCommandGroup(this);
            List<IUDVEditCommand> last = new List<IUDVEditCommand>();
            for (int i = 0; i < count; i++) last.Add(undoes.Pop());
            last.Reverse();
            foreach (var cmd in last) group.Items.Add(cmd);
            undoes.Push(group);
        }

        /// <summary>Does the command and keeps it for Undo; a new command drops what could be redone.</summary>
        public void Execute(IUDVEditCommand cmd)
        {
            if (cmd == null) return;
            // Redo also does the command the first time.
            cmd.Redo();
            undoes.Push(cmd);
            redoes.Clear();
            IvProp(nameof(CanUndo));
        }

        public void Place(IUDVObject child, IUDVObject newparent)
        {
            Execute(new UDVSetParentCommand(this, child, newparent));
        }

        public void Place(IUDVObject child, IUDVObject newparent, int newindex)
        {
            Execute(new UDVSetParentCommand(this, child, newparent, newindex));
        }

        /// <summary>Moves a grid child to another cell, keeping its spans.</summary>
        public void SetGrid(IUDVObject child, int row, int column)
        {
            IUDVGrid grid = child?.Parent as IUDVGrid;
            if (grid == null) return;
            // A child with no recorded row or column gets span 1; Item2 of each tuple is the span.
            SetGrid(child, row, column, grid.GetRow(child)?.Item2 ?? 1, grid.GetColumn(child)?.Item2 ?? 1);
        }

        public void SetGrid(IUDVObject child, int row, int column, int rowspan, int columnspan)
        {
            IUDVGrid grid = child?.Parent as IUDVGrid;
            if (grid == null) return;
            // Nothing happens when the child's parent is not a grid.
            Execute(new UDVLocaGridCommand(this, child, grid, Tuple.Create(row, rowspan), Tuple.Create(column, columnspan)));
        }

        public void SetDock(IUDVObject child, Dock? newdock)
        {
            IUDVDockPanel dockpanel = child?.Parent as IUDVDockPanel;
            if (dockpanel == null) return;
            // A null dock is passed on as it is.
            Execute(new UDVLocaDockCommand(this, child, dockpanel, newdock));
        }

        public void SetProp<T>(IUDVObject obj, Enum_UDVObjectProperty enumprop, T newvalue)
        {
            Execute(new UDVSetPropertyCommand<T>(this, obj, enumprop, newvalue));
        }

        public void MoveShape(IUDVShape shape, float dx, float dy)
        {
            Execute(new UDVMoveShapeCommand(this, shape, dx, dy));
        }

        public void SetShapePoint(IUDVShape shape, int i, float x, float y)
        {
            Execute(new UDVSetShapePointCommand(this, shape, i, x, y));
        }

        /// <summary>Takes the objects out of their parents as one command; Undo puts each back in its place.</summary>
        public void Remove(IEnumerable<IUDVObject> objs)
        {
            UDVEditCommandGroup group = new UDVEditCommandGroup(this);
            // ToList snapshots the objects, since each Redo takes one out of its parent, which may
            // be the list being enumerated.
            foreach (IUDVObject obj in objs.ToList())
            {
                var cmd = new UDVSetParentCommand(this, obj, null);
                // Each command runs at once instead of through Execute, so the whole removal is
                // pushed once as one group.
                cmd.Redo();
                group.Items.Add(cmd);
            }
            // When nothing was given, nothing is pushed and the redo stack is kept.
            if (group.Items.Count == 0) return;
            undoes.Push(group);
            redoes.Clear();
            IvProp(nameof(CanUndo));
        }

        public void Cut(IEnumerable<IUDVObjectAndAbsLoc> objlocs)
        {
            var list = objlocs.ToList();
            // Copy runs first, while the objects are still in their parents; Remove skips null
            // objects.
            Copy(list);
            Remove(list.Select(_o => _o.Object).Where(_o => _o != null));
        }

        public void Copy(IEnumerable<IUDVObjectAndAbsLoc> objlocs)
        {
            // Other implementations are wrapped into UDVObjectAndAbsLoc so they can save
            // themselves.
            var list = objlocs.Select(_o => _o as UDVObjectAndAbsLoc ?? new UDVObjectAndAbsLoc(_o.Object, _o.Location)).ToList();
            // An empty selection keeps the previous clipboard.
            if (list.Count == 0) return;
            UDVFileStored fs = new UDVFileStored();
            foreach (var objloc in list) objloc.Counter(fs);
            XElement xroot = new XElement("UDVClipboard");
            fs.Save(xroot.AddC("DefaultProperties"));
            foreach (var objloc in list) objloc.Save(fs, xroot.AddC(objloc.XName));
            // Static, so a copy on one screen can be pasted on any other; each Copy replaces it.
            clipboard = xroot;
        }

        /// <summary>
        /// A panel holding copies of what was copied, placed as they stood relative to each other;
        /// null when nothing was copied.
        /// </summary>
        public IUDVPastedPanel Paste()
        {
            if (clipboard == null) return null;
            // Objects are rebuilt from XML on every call, so pasting twice gives independent
            // copies.
            UDVFileStored fs = new UDVFileStored(parent, clipboard.Element("DefaultProperties"));
            var objlocs = clipboard.Elements("UDVObjectAndAbsLoc").Select(_x => new UDVObjectAndAbsLoc(fs, _x)).Where(_o => _o.Object != null).ToList();
            if (objlocs.Count == 0) return null;
            // Objects at (100,50) sized 40x20 and at (130,80) sized 10x10 give left 100 and top
            // 50. Their rects become (0,0) and (30,30); right is 140 and bottom is 90, so the
            // panel is 40x40.
            double left = objlocs.Min(_o => _o.Location.X), top = objlocs.Min(_o => _o.Location.Y);
            UDVPastedPanel pasted = new UDVPastedPanel();
            // Starting at left and top keeps the panel's width and height from going negative.
            double right = left, bottom = top;
            foreach (var objloc in objlocs)
            {
                IUDVObject obj = objloc.Object;
                Rect r = obj.Rect;
                obj.Rect = new Rect(objloc.Location.X - left, objloc.Location.Y - top, r.Width, r.Height);
                right = Math.Max(right, objloc.Location.X + r.Width);
                bottom = Math.Max(bottom, objloc.Location.Y + r.Height);
                pasted.Add(obj);
            }
            pasted.Rect = new Rect(0, 0, right - left, bottom - top);
            pasted.RecordHistory();
            return pasted;
        }

        #endregion

        #region file

        public virtual string XName { get { return "UDVScreen"; } }

        public virtual void Counter(UDVFileStored fs)
        {
            panel.Counter(fs);
        }

        public virtual void Save(UDVFileStored fs, XElement xe)
        {
            QConverter_Brush conv = new QConverter_Brush();
            xe.SetI(nameof(ID), ID);
            xe.SetV(nameof(Name), Name);
            xe.SetB(nameof(IsStartPoint), IsStartPoint);
            xe.SetV(nameof(Size), Size.ToString(CultureInfo.InvariantCulture));
            // A null brush is not written; Load then keeps the current brush.
            if (Background != null) xe.SetV(nameof(Background), conv.ToTarget(Background));
            if (Foreground != null) xe.SetV(nameof(Foreground), conv.ToTarget(Foreground));
            panel.Save(fs, xe.AddC(panel.XName));
        }

        public virtual void Load(UDVFileStored fs, XElement xe)
        {
            QConverter_Brush conv = new QConverter_Brush();
            ID = xe.GetI(nameof(ID), 0);
            Name = xe.GetV(nameof(Name));
            IsStartPoint = xe.GetB(nameof(IsStartPoint), false);
            // Any parse failure, including a missing size, keeps the current size.
            try { Size = Size.Parse(xe.GetV(nameof(Size))); } catch (Exception) { }
            if (xe.Attribute(nameof(Background)) != null) Background = conv.ToSource(xe.GetV(nameof(Background)));
            if (xe.Attribute(nameof(Foreground)) != null) Foreground = conv.ToSource(xe.GetV(nameof(Foreground)));
            // The first child that loads as a UDVPanel becomes the root and the rest are ignored.
            // With none, the empty panel from the constructor stays.
            foreach (XElement xp in xe.Elements())
            {
                if (UDVObject.LoadXml(fs, xp) is UDVPanel p)
                {
                    SetPanel(p);
                    break;
                }
            }
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// 窗口：有自身宽高、可在画面之上弹出的画面。
    /// </summary>
    public class UDVWindow : UDVScreen, IUDVWindow
    {
        public UDVWindow(UDVProject _parent) : base(_parent)
        {
            // Set after the base constructor, so the Size setter also resizes the root panel to
            // 400x300.
            Name = "窗口";
            Size = new Size(400, 300);
        }

        /// <summary>
        /// Both setters go through Size, so the root panel follows, and raise Size as well as Width
        /// or Height.
        /// </summary>
        public double Width { get { return Size.Width; } set { Size = new Size(value, Size.Height); IvProp(nameof(Width)); } }
        public double Height { get { return Size.Height; } set { Size = new Size(Size.Width, value); IvProp(nameof(Height)); } }

        /// <summary>
        /// Names the element in Save; Load builds a window from any element under Windows, whatever
        /// its name.
        /// </summary>
        public override string XName { get { return "UDVWindow"; } }
    }
}
