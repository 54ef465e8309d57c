/*
 * Supplies the right-click menus and the drop-target overlay for a graphical network editor. The
 * three populated menu classes extend PouNetCtxMenu and build their menus once. Each calls the
 * base GetContextMenu, which must create ctxmenu, then appends command-bound items taken from
 * App.MC. PouNetCtxMenuWithSelectArg keeps its items so that setting Arg can show or hide them by
 * argument direction and network style. PouNetDropView binds its Command to the enclosing
 * PouGraphicView's DropCommand, walks the object tree from the network's first element adding up
 * view offsets, places drop markers at judge zones, and passes drops back to that view.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using Draverio.Common;
using Draverio.Common.Programs;
using Draverio.Common.Programs.CodeSys;

namespace Draverio.View.CodeSys
{
    /// <summary>
    /// Context menu for a selected argument; unlike the sibling menus it keeps every item it adds
    /// so the Arg setter can change their visibility after the menu is built.
    /// </summary>
    public class PouNetCtxMenuWithSelectArg : PouNetCtxMenu
    {
        /// <summary>
        /// All item fields stay null until GetContextMenu first runs, which is why the Arg setter
        /// null-checks each one before touching it.
        /// </summary>
        System.Windows.Controls.MenuItem mi_input;
        System.Windows.Controls.MenuItem mi_output;
        System.Windows.Controls.MenuItem mi_branch;

        System.Windows.Controls.MenuItem mi_calcblock;
        System.Windows.Controls.MenuItem mi_emptyblock;
        System.Windows.Controls.MenuItem mi_enblock;
        System.Windows.Controls.MenuItem mi_exebox;

        System.Windows.Controls.MenuItem mi_coil;
        System.Windows.Controls.MenuItem mi_set;
        System.Windows.Controls.MenuItem mi_reset;
        System.Windows.Controls.MenuItem mi_jump;
        System.Windows.Controls.MenuItem mi_return;

        System.Windows.Controls.Separator seperator;
        System.Windows.Controls.MenuItem mi_reverse;
        System.Windows.Controls.MenuItem mi_setreset;
        System.Windows.Controls.MenuItem mi_edgedetect;

        /// <summary>
        /// Builds the menu on the first call and returns the same instance afterwards, so the items
        /// are never appended twice.
        /// </summary>
        public override System.Windows.Controls.ContextMenu GetContextMenu()
        {
            // A cached menu is returned as is; its item visibility is whatever the last Arg
            // assignment left.
            if (this.ctxmenu != null)
                return this.ctxmenu;
            // The base call must assign ctxmenu, since the code below adds to its Items without a
            // null check; items added here follow whatever the base put in.
            base.GetContextMenu();

            // Each item only gets a Command from the shared command registry; nothing else is set
            // on the item here.
            this.mi_input = new System.Windows.Controls.MenuItem
            {
                Command = Draverio.Common.App.MC.GetCommand(Draverio.Common.UI.Enum_MUICommand.InsertSelectArgInput),
            };
            this.mi_output = new System.Windows.Controls.MenuItem
            {
                Command = Draverio.Common.App.MC.GetCommand(Draverio.Common.UI.Enum_MUICommand.InsertSelectArgOutput),
            };
            this.mi_branch = new System.Windows.Controls.MenuItem
            {
                Command = Draverio.Common.App.MC.GetCommand(Draverio.Common.UI.Enum_MUICommand.InsertSelectArgBranch),
            };

            this.mi_calcblock = new System.Windows.Controls.MenuItem
            {
                Command = Draverio.Common.App.MC.GetCommand(Draverio.Common.UI.Enum_MUICommand.SelectUnitCalcBlock),
            };
            this.mi_emptyblock = new System.Windows.Controls.MenuItem
            {
                Command = Draverio.Common.App.MC.GetCommand(Draverio.Common.UI.Enum_MUICommand.SelectUnitEmptyBlock),
            };
            this.mi_enblock = new System.Windows.Controls.MenuItem
            {
                Command = Draverio.Common.App.MC.GetCommand(Draverio.Common.UI.Enum_MUICommand.SelectUnitEnBlock),
            };
            this.mi_exebox = new System.Windows.Controls.MenuItem
            {
                Command = Draverio.Common.App.MC.GetCommand(Draverio.Common.UI.Enum_MUICommand.SelectUnitExeBox),
            };

            this.mi_coil = new System.Windows.Controls.MenuItem
            {
                Command = Draverio.Common.App.MC.GetCommand(Draverio.Common.UI.Enum_MUICommand.SelectUnitCoil),
            };
            this.mi_set = new System.Windows.Controls.MenuItem
            {
                Command = Draverio.Common.App.MC.GetCommand(Draverio.Common.UI.Enum_MUICommand.SelectUnitSet),
            };
            this.mi_reset = new System.Windows.Controls.MenuItem
            {
                Command = Draverio.Common.App.MC.GetCommand(Draverio.Common.UI.Enum_MUICommand.SelectUnitReset),
            };
            this.mi_jump = new System.Windows.Controls.MenuItem
            {
                Command = Draverio.Common.App.MC.GetCommand(Draverio.Common.UI.Enum_MUICommand.SelectUnitJump),
            };
            this.mi_return = new System.Windows.Controls.MenuItem
            {
                Command = Draverio.Common.App.MC.GetCommand(Draverio.Common.UI.Enum_MUICommand.SelectUnitReturn),
            };

            this.seperator = new System.Windows.Controls.Separator();
            this.mi_reverse = new System.Windows.Controls.MenuItem
            {
                Command = Draverio.Common.App.MC.GetCommand(Draverio.Common.UI.Enum_MUICommand.SelectArgReverseInput),
            };
            this.mi_setreset = new System.Windows.Controls.MenuItem
            {
                Command = Draverio.Common.App.MC.GetCommand(Draverio.Common.UI.Enum_MUICommand.SelectUnitSetReset),
            };
            this.mi_edgedetect = new System.Windows.Controls.MenuItem
            {
                Command = Draverio.Common.App.MC.GetCommand(Draverio.Common.UI.Enum_MUICommand.SelectArgEdgeDetect),
            };

            // Insertion order differs from creation order: unit choices come first, then argument
            // insertions, then output-side units, a separator, and argument modifiers last.
            this.ctxmenu.Items.Add(this.mi_calcblock);
            this.ctxmenu.Items.Add(this.mi_emptyblock);
            this.ctxmenu.Items.Add(this.mi_enblock);
            this.ctxmenu.Items.Add(this.mi_exebox);
            this.ctxmenu.Items.Add(this.mi_input);
            this.ctxmenu.Items.Add(this.mi_output);
            this.ctxmenu.Items.Add(this.mi_branch);
            this.ctxmenu.Items.Add(this.mi_coil);
            this.ctxmenu.Items.Add(this.mi_set);
            this.ctxmenu.Items.Add(this.mi_reset);
            this.ctxmenu.Items.Add(this.mi_jump);
            this.ctxmenu.Items.Add(this.mi_return);
            this.ctxmenu.Items.Add(this.seperator);
            this.ctxmenu.Items.Add(this.mi_reverse);
            this.ctxmenu.Items.Add(this.mi_setreset);
            this.ctxmenu.Items.Add(this.mi_edgedetect);
            return this.ctxmenu;
        }

        /// <summary>
        /// Backing field for Arg; the setter reads the new value back through the property.
        /// </summary>
        IPouObj arg;
        /// <summary>
        /// Assigning Arg re-evaluates every item's visibility, so it should happen after
        /// GetContextMenu has built the items; an earlier assignment changes nothing, and the items
        /// later created keep WPF's default Visible.
        /// </summary>
        public IPouObj Arg
        {
            get { return this.arg; }
            set
            {
                this.arg = value;

                // Per-item rules apply only when the selection is an argument that sits directly
                // under a unit; any other object, including null, falls to the else branch and
                // hides everything.
                if (this.Arg is IPouArg && this.Arg.Parent is IPouUnit)
                {
                    IPouArg arg = (IPouArg)this.Arg;
                    IPouUnit unit = (IPouUnit)this.Arg.Parent;

                    // The insert-input item needs an input argument and an operator type that
                    // allows extending inputs; a null Operator or Type makes the ?. chain null,
                    // which "== true" turns into Collapsed.
                    if (this.mi_input != null)
                        this.mi_input.Visibility = arg.IsInput && unit.Operator?.Type?.EnableInputExtend == true ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                    // Inserting an output is hidden in both branches, so this item is currently
                    // never shown.
                    if (this.mi_output != null)
                        this.mi_output.Visibility = System.Windows.Visibility.Collapsed;
                    // Branch insertion is offered only on input arguments.
                    if (this.mi_branch != null)
                        this.mi_branch.Visibility = arg.IsInput ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

                    // The four unit-replacement choices appear for any argument, input or output.
                    if (this.mi_calcblock != null)
                        this.mi_calcblock.Visibility = System.Windows.Visibility.Visible;
                    if (this.mi_emptyblock != null)
                        this.mi_emptyblock.Visibility = System.Windows.Visibility.Visible;
                    if (this.mi_enblock != null)
                        this.mi_enblock.Visibility = System.Windows.Visibility.Visible;
                    if (this.mi_exebox != null)
                        this.mi_exebox.Visibility = System.Windows.Visibility.Visible;

                    // Coil, set and reset share one visibility and require an output argument in
                    // an STL-style network; a null Network compares unequal and hides them. Only
                    // mi_coil is null-checked, which holds because all three are created together
                    // in GetContextMenu.
                    if (this.mi_coil != null)
                        this.mi_coil.Visibility = this.mi_set.Visibility = this.mi_reset.Visibility = arg.IsOutput && this.Arg.Network?.ProgStyle == Enum_PouProgStyle.STL ?
                            System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                    // Jump and return share visibility and appear only for output arguments;
                    // mi_return is created together with mi_jump, so one check covers both.
                    if (this.mi_jump != null)
                        this.mi_jump.Visibility = this.mi_return.Visibility = arg.IsOutput ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

                    // Separator and invert-input item are always visible for arguments, so the
                    // modifier group is never empty.
                    if (this.seperator != null)
                        this.seperator.Visibility = System.Windows.Visibility.Visible;
                    if (this.mi_reverse != null)
                        this.mi_reverse.Visibility = System.Windows.Visibility.Visible;
                    // Set/reset is offered on outputs, edge detection on inputs; an argument that
                    // is both or neither would show both or neither.
                    if (this.mi_setreset != null)
                        this.mi_setreset.Visibility = arg.IsOutput ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                    if (this.mi_edgedetect != null)
                        this.mi_edgedetect.Visibility = arg.IsInput ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                }
                else
                {

                    // Every item and the separator are collapsed, leaving only whatever the base
                    // menu contributed.
                    if (this.mi_input != null)
                        this.mi_input.Visibility = System.Windows.Visibility.Collapsed;
                    if (this.mi_output != null)
                        this.mi_output.Visibility = System.Windows.Visibility.Collapsed;
                    if (this.mi_branch != null)
                        this.mi_branch.Visibility = System.Windows.Visibility.Collapsed;

                    if (this.mi_calcblock != null)
                        this.mi_calcblock.Visibility = System.Windows.Visibility.Collapsed;
                    if (this.mi_emptyblock != null)
                        this.mi_emptyblock.Visibility = System.Windows.Visibility.Collapsed;
                    if (this.mi_enblock != null)
                        this.mi_enblock.Visibility = System.Windows.Visibility.Collapsed;
                    if (this.mi_exebox != null)
                        this.mi_exebox.Visibility = System.Windows.Visibility.Collapsed;

                    if (this.mi_coil != null)
                        this.mi_coil.Visibility = this.mi_set.Visibility = this.mi_reset.Visibility = System.Windows.Visibility.Collapsed;
                    if (this.mi_jump != null)
                        this.mi_jump.Visibility = this.mi_return.Visibility = System.Windows.Visibility.Collapsed;

                    if (this.seperator != null)
                        this.seperator.Visibility = System.Windows.Visibility.Collapsed;
                    if (this.mi_reverse != null)
                        this.mi_reverse.Visibility = System.Windows.Visibility.Collapsed;
                    if (this.mi_setreset != null)
                        this.mi_setreset.Visibility = System.Windows.Visibility.Collapsed;
                    if (this.mi_edgedetect != null)
                        this.mi_edgedetect.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }
    }
    /// <summary>
    /// Menu for choosing an input kind; its three items are created inline and not stored, so their
    /// visibility never changes after the menu is built.
    /// </summary>
    public class PouNetCtxMenuWithSelectInputs : PouNetCtxMenu
    {

        public override System.Windows.Controls.ContextMenu GetContextMenu()
        {
            // Same build-once caching as the other menus; the base call must create ctxmenu first.
            if (this.ctxmenu != null)
                return this.ctxmenu;
            base.GetContextMenu();

            this.ctxmenu.Items.Add(new System.Windows.Controls.MenuItem
            {
                Command = Draverio.Common.App.MC.GetCommand(Draverio.Common.UI.Enum_MUICommand.SelectArgNoInput),
            });
            this.ctxmenu.Items.Add(new System.Windows.Controls.MenuItem
            {
                Command = Draverio.Common.App.MC.GetCommand(Draverio.Common.UI.Enum_MUICommand.SelectArgBoolInput),
            });
            this.ctxmenu.Items.Add(new System.Windows.Controls.MenuItem
            {
                Command = Draverio.Common.App.MC.GetCommand(Draverio.Common.UI.Enum_MUICommand.SelectArgValueInput),
            });
            return this.ctxmenu;
        }
    }
    /// <summary>
    /// Adds nothing to the base menu and keeps its behaviour unchanged.
    /// </summary>
    public class PouNetCtxMenuWithSelectOutputs : PouNetCtxMenu
    {
    }
    /// <summary>
    /// Menu for a selected horizontal line: unit choices, then STL step-before and step-after, then
    /// branch insertion, with a separator between each group. Items are not stored, so this menu
    /// has no per-selection visibility rules.
    /// </summary>
    public class PouNetCtxMenuWithSelectHLine : PouNetCtxMenu
    {
        /// <summary>
        /// Builds once and reuses the cached menu; the base must set ctxmenu before items are
        /// appended.
        /// </summary>
        public override System.Windows.Controls.ContextMenu GetContextMenu()
        {
            if (this.ctxmenu != null)
                return this.ctxmenu;
            base.GetContextMenu();

            this.ctxmenu.Items.Add(new System.Windows.Controls.MenuItem
            {
                Command = Draverio.Common.App.MC.GetCommand(Draverio.Common.UI.Enum_MUICommand.SelectUnitCalcBlock),
            });
            this.ctxmenu.Items.Add(new System.Windows.Controls.MenuItem
            {
                Command = Draverio.Common.App.MC.GetCommand(Draverio.Common.UI.Enum_MUICommand.SelectUnitEmptyBlock),
            });
            this.ctxmenu.Items.Add(new System.Windows.Controls.MenuItem
            {
                Command = Draverio.Common.App.MC.GetCommand(Draverio.Common.UI.Enum_MUICommand.SelectUnitEnBlock),
            });
            this.ctxmenu.Items.Add(new System.Windows.Controls.MenuItem
            {
                Command = Draverio.Common.App.MC.GetCommand(Draverio.Common.UI.Enum_MUICommand.SelectUnitExeBox),
            });
            this.ctxmenu.Items.Add(new System.Windows.Controls.MenuItem
            {
                Command = Draverio.Common.App.MC.GetCommand(Draverio.Common.UI.Enum_MUICommand.SelectUnitCoil),
            });
            this.ctxmenu.Items.Add(new System.Windows.Controls.MenuItem
            {
                Command = Draverio.Common.App.MC.GetCommand(Draverio.Common.UI.Enum_MUICommand.SelectUnitSet),
            });
            this.ctxmenu.Items.Add(new System.Windows.Controls.MenuItem
            {
                Command = Draverio.Common.App.MC.GetCommand(Draverio.Common.UI.Enum_MUICommand.SelectUnitReset),
            });
            this.ctxmenu.Items.Add(new System.Windows.Controls.MenuItem
            {
                Command = Draverio.Common.App.MC.GetCommand(Draverio.Common.UI.Enum_MUICommand.SelectUnitJump),
            });
            this.ctxmenu.Items.Add(new System.Windows.Controls.MenuItem
            {
                Command = Draverio.Common.App.MC.GetCommand(Draverio.Common.UI.Enum_MUICommand.SelectUnitReturn),
            });
            this.ctxmenu.Items.Add(new System.Windows.Controls.Separator());
            this.ctxmenu.Items.Add(new System.Windows.Controls.MenuItem
            {
                Command = Draverio.Common.App.MC.GetCommand(Draverio.Common.UI.Enum_MUICommand.StlStepBefore),
            });
            this.ctxmenu.Items.Add(new System.Windows.Controls.MenuItem
            {
                Command = Draverio.Common.App.MC.GetCommand(Draverio.Common.UI.Enum_MUICommand.StlStepAfter),
            });
            this.ctxmenu.Items.Add(new System.Windows.Controls.Separator());
            this.ctxmenu.Items.Add(new System.Windows.Controls.MenuItem
            {
                Command = Draverio.Common.App.MC.GetCommand(Draverio.Common.UI.Enum_MUICommand.InsertSelectArgBranch),
            });
            return this.ctxmenu;
        }
    }


    /// <summary>
    /// Overlay canvas that shows drop markers over a network's graphics while a drop command is
    /// active; it is collapsed whenever Command is null.
    /// </summary>
    public class PouNetDropView : System.Windows.Controls.Canvas
    {
        /// <summary>
        /// The three fixed markers are added once here and re-added on every rebuild; the view
        /// starts collapsed because Command begins null, and the load handlers manage the Command
        /// binding.
        /// </summary>
        public PouNetDropView()
        {
            this.netup = new Draverio.View.CodeSys.Drops.NetworkInsertUp();
            this.netdown = new Draverio.View.CodeSys.Drops.NetworkInsertDown();
            this.starthere = new Draverio.View.CodeSys.Drops.StartHere();
            this.drops = new System.Collections.Generic.List<Drops.DropBase>();

            this.Children.Add(this.netup);
            this.Children.Add(this.netdown);
            this.Children.Add(this.starthere);

            this.Visibility = System.Windows.Visibility.Collapsed;
            this.Loaded += OnLoaded;
            this.Unloaded += OnUnloaded;
        }

        /// <summary>
        /// Changing Core rebuilds the markers at once; the rebuild returns early until Command is
        /// also set.
        /// </summary>
        public static readonly System.Windows.DependencyProperty CoreProperty = System.Windows.DependencyProperty.Register("Core", typeof(IPouNet), typeof(PouNetDropView), new System.Windows.PropertyMetadata(null, OnPropertyChanged_Core));
        public IPouNet Core
        {
            get { return (IPouNet)base.GetValue(CoreProperty); }
            set { base.SetValue(CoreProperty, value); }
        }
        /// <summary>
        /// Forwards the change to the instance so subclasses can override OnCoreChanged.
        /// </summary>
        static void OnPropertyChanged_Core(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (d is PouNetDropView)
                ((PouNetDropView)d).OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(System.Windows.DependencyPropertyChangedEventArgs e)
        {
            Update();
        }

        /// <summary>
        /// Command drives both the view's visibility and which markers are drawn, since the markers
        /// depend on the command's E value.
        /// </summary>
        public static readonly System.Windows.DependencyProperty CommandProperty = System.Windows.DependencyProperty.Register("Command", typeof(System.Windows.Input.ICommand), typeof(PouNetDropView), new System.Windows.PropertyMetadata(null, OnPropertyChanged_Command));
        public System.Windows.Input.ICommand Command
        {
            get { return (System.Windows.Input.ICommand)base.GetValue(CommandProperty); }
            set { base.SetValue(CommandProperty, value); }
        }
        static void OnPropertyChanged_Command(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (d is PouNetDropView)
                ((PouNetDropView)d).OnCommandChanged(e);
        }
        protected virtual void OnCommandChanged(System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Visibility follows Command alone: non-null shows the overlay, null collapses it.
            this.Visibility = this.Command != null ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            Update();
        }

        /// <summary>
        /// Set when loaded and cleared when unloaded; while null, IvDrop drops nothing and does not
        /// forward.
        /// </summary>
        PouGraphicView parent;

        Drops.NetworkInsertUp netup;
        Drops.NetworkInsertDown netdown;
        Drops.StartHere starthere;
        /// <summary>
        /// Markers created per rebuild, kept so they can be disposed before the next rebuild.
        /// </summary>
        System.Collections.Generic.List<Drops.DropBase> drops;


        /// <summary>
        /// Rebuilds every marker from scratch; it does nothing unless Core, Command and a
        /// registered IMCommand for that Command are all present.
        /// </summary>
        public void Update()
        {
            if (this.Core == null)
                return;
            if (this.Command == null)
                return;
            Draverio.Common.UI.IMCommand cmd = Draverio.Common.UI.MCommand.Get(this.Command);
            if (cmd == null)
                return;

            // ActualHeight is 0 before the first layout pass, so the positions below are only
            // right after a render-size change triggers another rebuild.
            double w = this.ActualWidth;
            double h = this.ActualHeight;

            // The start-here hint appears only for an empty network and only when the command is
            // not DropItem.
            this.starthere.Visibility =
                this.Core.Count == 0 && cmd.E != Draverio.Common.UI.Enum_MUICommand.DropItem ?
                System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

            Canvas.SetTop(this.netup, 0);
            Canvas.SetLeft(this.netup, 0);
            // Pins the lower insert marker to the bottom edge; for a height of 120 and a marker 16
            // high its top is 104.
            Canvas.SetTop(this.netdown, h - this.netdown.ActualHeight);
            Canvas.SetLeft(this.netdown, 0);
            // Centres the hint vertically; for a height of 100 and a hint 20 high its top is 40.
            // It sits 8 units past the network's content origin horizontally.
            Canvas.SetTop(this.starthere, (h - this.starthere.ActualHeight) / 2);
            Canvas.SetLeft(this.starthere, PouNetView.LeftButtonWidth + PouNetView.ContentMargin.Left + 8);

            // Origin of the network content in this canvas's coordinates: past the left button
            // strip plus the content margin. Every view Rect in the tree is offset from here.
            System.Windows.Point start_p = new System.Windows.Point();
            start_p.X += PouNetView.LeftButtonWidth;
            start_p.X += PouNetView.ContentMargin.Left;
            start_p.Y += PouNetView.ContentMargin.Top;

            // Old markers are disposed and all children cleared, then the three fixed markers are
            // put back so only they survive the rebuild.
            foreach (Drops.DropBase drop in this.drops)
                drop.Dispose();
            this.drops.Clear();
            this.Children.Clear();
            this.Children.Add(this.netup);
            this.Children.Add(this.netdown);
            this.Children.Add(this.starthere);

            // The walk starts at the first element of the network; the recursive overload returns
            // at once if that element is null.
            Update(start_p, this.Core[0]);
        }
        /// <summary>
        /// Recursive walk in which p is the absolute position of obj's view origin on this canvas.
        /// It adds markers for obj's judge zones, then recurses into children with each child's
        /// Rect origin added to p.
        /// </summary>
        protected void Update(System.Windows.Point p, IPouObj obj)
        {
            if (obj == null)
                return;
            if (this.Command == null)
                return;
            Draverio.Common.UI.IMCommand cmd = Draverio.Common.UI.MCommand.Get(this.Command);
            if (cmd == null)
                return;

            // Only views of type PouViewObject supply judge zones; other views add no markers but
            // their children are still visited.
            if (obj.View is PouViewObject)
            {
                foreach (PouJudgeZone zone in ((PouViewObject)obj.View).JudgeZones)
                {
                    switch (zone.E)
                    {
                        case Enum_PouJudgeZone.InsertBefore:
                        case Enum_PouJudgeZone.InsertAfter:
                            {
                                // Insert lines are drawn only for zones owned by obj itself and
                                // never during DropItem. The marker is centred in the zone: with p
                                // at (40,10) and a zone at (5,2) sized 10 by 6, it goes to
                                // (50,15).
                                if (zone.Obj == obj && cmd.E != Draverio.Common.UI.Enum_MUICommand.DropItem)
                                {
                                    Drops.DropLine line = new Drops.DropLine
                                    {
                                        Core = obj,
                                    };
                                    // The zone kind decides whether the line inserts before or
                                    // after obj.
                                    if (zone.E == Enum_PouJudgeZone.InsertBefore)
                                        line.Location = Enum_PouCaret.BEFORE;
                                    if (zone.E == Enum_PouJudgeZone.InsertAfter)
                                        line.Location = Enum_PouCaret.AFTER;
                                    Canvas.SetLeft(line, p.X + zone.Rect.X + zone.Rect.Width / 2);
                                    Canvas.SetTop(line, p.Y + zone.Rect.Y + zone.Rect.Height / 2);

                                    this.Children.Add(line);
                                    this.drops.Add(line);
                                }
                                break;
                            }
                        // Input-adding markers are tied to the zone's own object, not obj, and are
                        // suppressed during DropItem; placement is the zone centre.
                        case Enum_PouJudgeZone.InputsAdd:
                            {
                                if (cmd.E != Draverio.Common.UI.Enum_MUICommand.DropItem)
                                {
                                    Drops.DropArgument arg = new Drops.DropArgument
                                    {
                                        Core = zone.Obj,
                                    };
                                    Canvas.SetLeft(arg, p.X + zone.Rect.X + zone.Rect.Width / 2);
                                    Canvas.SetTop(arg, p.Y + zone.Rect.Y + zone.Rect.Height / 2);

                                    this.Children.Add(arg);
                                    this.drops.Add(arg);
                                }
                                break;
                            }
                        // Replacement markers apply only to zones on units and never during
                        // DropItem. A unit whose logic is neither contact nor compare gets no
                        // marker unless the command selects a no-input or bool input.
                        case Enum_PouJudgeZone.Orignal:
                            {
                                if (cmd.E != Draverio.Common.UI.Enum_MUICommand.DropItem && zone.Obj is IPouUnit)
                                {
                                    IPouUnit unit = (IPouUnit)zone.Obj;
                                    // For the two input-kind commands the unit gets an up and a
                                    // down marker straddling the zone centre, one 8 above it and
                                    // one 1 below.
                                    if (cmd.E == Draverio.Common.UI.Enum_MUICommand.SelectArgNoInput || cmd.E == Draverio.Common.UI.Enum_MUICommand.SelectArgBoolInput)
                                    {
                                        Drops.DropUp drop_up = new Drops.DropUp
                                        {
                                            Core = unit,
                                        };
                                        Canvas.SetLeft(drop_up, p.X + zone.Rect.X + zone.Rect.Width / 2);
                                        Canvas.SetTop(drop_up, p.Y + zone.Rect.Y + zone.Rect.Height / 2 - 8);

                                        this.Children.Add(drop_up);
                                        this.drops.Add(drop_up);

                                        Drops.DropDown drop_down = new Drops.DropDown
                                        {
                                            Core = unit,
                                        };
                                        Canvas.SetLeft(drop_down, p.X + zone.Rect.X + zone.Rect.Width / 2);
                                        Canvas.SetTop(drop_down, p.Y + zone.Rect.Y + zone.Rect.Height / 2 + 1);

                                        this.Children.Add(drop_down);
                                        this.drops.Add(drop_down);
                                    }
                                    else if (unit.LDBaseLogic.E == Draverio.Common.Programs.CodeSys.LDs.Enum_LDBaseLogic.Contact)
                                    {
                                        // Contact units get a marker inset 1 unit from the zone's
                                        // top-left corner.
                                        Drops.DropContact drop = new Drops.DropContact
                                        {
                                            Core = unit,
                                        };
                                        Canvas.SetLeft(drop, p.X + zone.Rect.X + 1);
                                        Canvas.SetTop(drop, p.Y + zone.Rect.Y + 1);

                                        this.Children.Add(drop);
                                        this.drops.Add(drop);
                                    }
                                    else if (unit.LDBaseLogic.E == Draverio.Common.Programs.CodeSys.LDs.Enum_LDBaseLogic.Compare)
                                    {
                                        // Compare units get a marker centred for a 48 by 20 size;
                                        // a zone 100 wide and 40 high puts it 26 right and 10 down
                                        // from the zone origin.
                                        Drops.ReplaceUnit drop = new Drops.ReplaceUnit
                                        {
                                            Core = unit,
                                        };
                                        Canvas.SetLeft(drop, p.X + zone.Rect.X + (zone.Rect.Width - 48) / 2);
                                        Canvas.SetTop(drop, p.Y + zone.Rect.Y + (zone.Rect.Height - 20) / 2);

                                        this.Children.Add(drop);
                                        this.drops.Add(drop);
                                    }
                                }
                                break;
                            }
                    }
                }
            }
            // Sequence children are visited in index order; a null child or a child without a view
            // is skipped together with its whole subtree.
            if (obj is IPouSequ)
            {
                IPouSequ sequ = (IPouSequ)obj;
                for (int i = 0; i < sequ.Count; i++)
                {
                    IPouObj child = sequ[i];
                    if (child == null)
                        continue;
                    Draverio.Common.Programs.CodeSys.IPouViewObject view = child.View;
                    if (view == null)
                        continue;
                    Update(new System.Windows.Point(p.X + view.Rect.X, p.Y + view.Rect.Y), child);
                }
            }
            // Unit children are walked the same way, each Rect offset from the unit's origin.
            if (obj is IPouUnit)
            {
                IPouUnit unit = (IPouUnit)obj;
                for (int i = 0; i < unit.Count; i++)
                {
                    IPouObj child = unit[i];
                    if (child == null)
                        continue;
                    Draverio.Common.Programs.CodeSys.IPouViewObject view = child.View;
                    if (view == null)
                        continue;
                    Update(new System.Windows.Point(p.X + view.Rect.X, p.Y + view.Rect.Y), child);
                }
            }
            if (obj is IPouArg) // 인수의 경우에는 Ex 가 존재할 수 있음
            {
                IPouArg arg = (IPouArg)obj;
                // The extension's Rect is taken relative to the argument's origin, as with any
                // other child.
                if (arg.Ex?.View != null)
                    Update(new System.Windows.Point(p.X + arg.Ex.View.Rect.X, p.Y + arg.Ex.View.Rect.Y), arg.Ex);
            }
        }

        /// <summary>
        /// Binds Command one way to the nearest enclosing PouGraphicView's DropCommand, so that
        /// view's command changes drive visibility and rebuilds through OnCommandChanged; with no
        /// such ancestor, no binding is made.
        /// </summary>
        void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            this.parent = this.FindAncestor<PouGraphicView>();
            if (this.parent != null)
            {
                var bind = new System.Windows.Data.Binding("DropCommand")
                {
                    Source = this.parent,
                    Mode = System.Windows.Data.BindingMode.OneWay,
                };
                System.Windows.Data.BindingOperations.SetBinding(this, PouNetDropView.CommandProperty, bind);
            }
        }
        /// <summary>
        /// Clearing the binding removes the local value, so Command returns to its default null,
        /// which collapses the overlay.
        /// </summary>
        void OnUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            this.parent = null;
            System.Windows.Data.BindingOperations.ClearBinding(this, PouNetDropView.CommandProperty);
        }
        /// <summary>
        /// Marker positions depend on ActualHeight, so every size change triggers a full rebuild.
        /// </summary>
        protected override void OnRenderSizeChanged(System.Windows.SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            Update();
        }

        /// <summary>
        /// Entry point for the drop markers: passes the drop on to the enclosing graphic view
        /// together with this network. After unloading, parent is null and the drop is ignored.
        /// </summary>
        internal void IvDrop(Drops.DropBase drop, System.Windows.DragEventArgs e)
        {
            this.parent?.IvDrop(this.Core, drop, e);
        }
    }
}
