/*
 * Builds the context menus for a POU network editor: a base menu and four variants that extend it.
 * Each menu is created on the first GetContextMenu call and cached in ctxmenu. The base supplies
 * undo, redo, paste and select-all plus a separator, and each variant calls it first and then
 * appends its own items. The Net and Rect setters show or hide some items to fit the network's
 * programming style or the selected object, and they only take effect once the menu has been
 * built.
 */
using static Draverio.Common.App;
using Draverio.Common.UI;
using Draverio.Common.Programs.CodeSys;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.CodeSys
{
    /// <summary>
    /// The same ContextMenu instance is returned on every call after the first, so items added
    /// later by subclasses stay in it.
    /// </summary>
    public class PouNetCtxMenu
    {

        public PouNetCtxMenu()
        {
        }

        /// <summary>
        /// Shared with subclasses, this is null until the first GetContextMenu call and then holds
        /// the one menu every later call returns.
        /// </summary>
        protected ContextMenu ctxmenu;

        public virtual ContextMenu GetContextMenu()
        {
            if(ctxmenu != null)
            {
                return ctxmenu;
            }

            // No Header is set on any item, so any visible text comes from the bound command. WPF
            // also drives each item's enabled state from its command.
            this.ctxmenu = new ContextMenu();

            // Undo, redo, paste and select-all come first, so every variant starts with these
            // four.
            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.Undo),
            });
            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.Redo),
            });
            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.Paste),
            });
            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.SelectAll),
            });

            // This trailing separator divides the common items from whatever a subclass appends.
            // The base menu alone ends with it.
            this.ctxmenu.Items.Add(new Separator());

            return ctxmenu;
        }

    }

    /// <summary>
    /// This variant keeps its contact, coil, set and reset items in fields so the Net setter can
    /// toggle them.
    /// </summary>
    public class PouNetCtxMenuWithSelectFree : PouNetCtxMenu
    {
        /// <summary>
        /// These fields are null until GetContextMenu builds the menu, which is why the Net setter
        /// checks each one for null.
        /// </summary>
        MenuItem mi_contact0;
        MenuItem mi_contact1;
        MenuItem mi_contact2;
        MenuItem mi_coil;
        MenuItem mi_set;
        MenuItem mi_reset;

        public override ContextMenu GetContextMenu()
        {

            // The cache check must come before the base call. Otherwise base.GetContextMenu would
            // return the cached menu and the items below would be appended a second time.
            if (ctxmenu != null)
            {
                return ctxmenu;
            }

            // The common items are built first so the ones below follow their separator. The
            // return value is ignored because the base stores the menu in ctxmenu.
            base.GetContextMenu();

            // These six items are created before being added so their fields are set. Coil, set
            // and reset are inserted among the insert commands below, and the three contacts go
            // after the last separator.
            this.mi_contact0 = new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertContact),
            };
            this.mi_contact1 = new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertReverseContact),
            };
            this.mi_contact2 = new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSys_Unit_InsertInRising),
            };
            this.mi_coil = new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertCoil),
            };
            this.mi_set = new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertSet),
            };
            this.mi_reset = new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertReset),
            };


            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSys_Unit_InsertElseLine),
            });
            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSys_Unit_InsertElseRow),
            });
            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSys_Unit_InsertRiseLine),
            });
            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSys_Unit_InsertRiseRow),
            });
            // Separators split the inserts into groups: line and row inserts, then element
            // inserts, then contacts and label.
            this.ctxmenu.Items.Add(new Separator());

            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSys_Unit_InsertLineNumber),
            });
            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSys_Unit_InsertOperator),
            });
            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSys_Unit_InsertFunction),
            });
            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertAssignment),
            });


            this.ctxmenu.Items.Add(this.mi_coil);
            this.ctxmenu.Items.Add(this.mi_set);
            this.ctxmenu.Items.Add(this.mi_reset);

            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSys_Unit_InsertCallBlockFb),
            });
            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSys_Unit_InsertCallBlockFc),
            });

            this.ctxmenu.Items.Add(new Separator());

            // When the three contacts are collapsed, only the label remains below the final
            // separator.
            this.ctxmenu.Items.Add(this.mi_contact0);
            this.ctxmenu.Items.Add(this.mi_contact1);
            this.ctxmenu.Items.Add(this.mi_contact2);
            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertLabel),
            });

            return ctxmenu;
        }

        /// <summary>
        /// Setting the network shows the six field items for an LD network and collapses them
        /// otherwise, including when the value is null. Before GetContextMenu has run, the fields
        /// are null and nothing changes. The menu must therefore be built before Net is assigned
        /// for the visibility to apply; building it afterwards leaves all six visible.
        /// </summary>
        public IPouNet Net
        {
            get
            {
                return net;
            }

            set
            {
                net = value;
                Visibility vis = (net?.ProgStyle == Enum_PouProgStyle.LD) ? Visibility.Visible : Visibility.Collapsed;
                if(mi_contact0 != null)
                {
                    mi_contact0.Visibility = vis;
                }
                if(mi_contact1 != null)
                {
                    mi_contact1.Visibility = vis;
                }
                if(mi_contact2!= null)
                {
                    mi_contact2.Visibility = vis;
                }
                if(mi_coil != null)
                {
                    mi_coil.Visibility = vis;
                }
                if(mi_set != null)
                {
                    mi_set.Visibility = vis;
                }
                if(mi_reset != null)
                {
                    mi_reset.Visibility = vis;
                }
            }
        }

        private IPouNet net;
    }

    /// <summary>
    /// This variant adds only fixed items and keeps no fields, so nothing is toggled after
    /// building.
    /// </summary>
    public class PouNetCtxMenuWithSelectContact : PouNetCtxMenu
    {
        public override ContextMenu GetContextMenu()
        {

            // This is the same early return as in the other variants, keeping a second call from
            // appending duplicates.
            if (ctxmenu != null)
            {
                return ctxmenu;
            }

            base.GetContextMenu();

            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSys_Unit_InsertLineNumber),
            });
            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSys_Unit_InsertOperator),
            });
            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSys_Unit_InsertFunction),
            });
            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertAssignment),
            });
            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertContact),
            });
            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertReverseContact),
            });
            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSys_Unit_InsertInRising),
            });
            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSys_Unit_InsertInFalling),
            });
            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertParallelContact),
            });
            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertReverseParallelContact),
            });

            // The edge-detection item is a submenu: its three children go into mi_edge.Items, not
            // into the menu. It stays a local, so its visibility is never changed after building.
            var mi_edge = new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSysV3_EdgeDetect),
            };
            mi_edge.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSys_Unit_InsertEdgeClockwise),
            });
            mi_edge.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSys_Unit_InsertEdgeAnCountClockwise),
            });
            mi_edge.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSys_Unit_InsertEdgeCross),
            });
            this.ctxmenu.Items.Add(mi_edge);

            this.ctxmenu.Items.Add(new Separator());

            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSys_Unit_InsertInputExtend),
            });
            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSys_Unit_InsertInputReduce),
            });

            this.ctxmenu.Items.Add(new Separator());

            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSys_Unit_Call_OperatorProperty),
            });

            return ctxmenu;
        }
    }

    public class PouNetCtxMenuWithSelectCoil : PouNetCtxMenu
    {
        /// <summary>
        /// This variant adds only fixed items and is built once like the others.
        /// </summary>
        public override ContextMenu GetContextMenu()
        {

            if (ctxmenu != null)
            {
                return ctxmenu;
            }

            base.GetContextMenu();

            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSys_Unit_InsertLineNumber),
            });
            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSys_Unit_InsertOperator),
            });
            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSys_Unit_InsertFunction),
            });
            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertAssignment),
            });
            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSys_Unit_InsertCoil),
            });

            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertCoil),
            });
            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertSet),
            });
            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertReset),
            });
            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSys_Unit_InsertCallBlockFb),
            });
            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSys_Unit_InsertCallBlockFc),
            });
            this.ctxmenu.Items.Add(new Separator());

            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSys_Unit_InsertInputExtend),
            });
            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSys_Unit_Call_CoilProperty),
            });

            return ctxmenu;
        }

    }

    /// <summary>
    /// This variant keeps the insert-input item and three contact items in fields so the Rect
    /// setter can toggle them for the selected object.
    /// </summary>
    public class PouNetCtxMenuWithSelectRect : PouNetCtxMenu
    {
        MenuItem mi_insertinput;
        MenuItem mi_contact0;
        MenuItem mi_contact1;
        MenuItem mi_contact2;

        public override ContextMenu GetContextMenu()
        {

            if (ctxmenu != null)
            {
                return ctxmenu;
            }

            base.GetContextMenu();

            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertOutput),
            });
            // The assignment inside Add stores the new item in its field and adds that same
            // instance, so later visibility changes affect the item actually displayed.
            this.ctxmenu.Items.Add(this.mi_insertinput = new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertInput),
            });
            this.ctxmenu.Items.Add(new Separator());

            this.ctxmenu.Items.Add(this.mi_contact0 = new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSys_Unit_InsertInRising),
            });
            this.ctxmenu.Items.Add(this.mi_contact1 = new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSys_Unit_InsertInFalling),
            });
            this.ctxmenu.Items.Add(this.mi_contact2 = new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertReverseParallelContact),
            });
            this.ctxmenu.Items.Add(new Separator());

            this.ctxmenu.Items.Add(new MenuItem()
            {
                Command = MC.GetCommand(Enum_MUICommand.CodeSys_Unit_Call_FunctionProperty),
            });

            return ctxmenu;
        }

        /// <summary>
        /// Despite its name, this property holds the selected program object, not a geometry
        /// rectangle.
        /// </summary>
        public IPouObj Rect
        {
            get
            {
                return rect;
            }

            set
            {
                // The field is set before the visibility checks. As with Net, those checks do
                // nothing until the menu has been built.
                rect = value;
                if(this.mi_insertinput != null)
                {
                    // Insert-input is visible only when the object is a unit whose operator type
                    // has EnableInputExtend equal to true. A non-unit, or a null operator or type,
                    // collapses it.
                    mi_insertinput.Visibility = 
                        (rect is IPouUnit && (rect as IPouUnit).Operator?.Type?.EnableInputExtend == true) ? 
                        Visibility.Visible : Visibility.Collapsed;
                }
                if(this.mi_contact0 != null)
                {
                    // Only mi_contact0 is checked for null because all three contact fields are
                    // assigned together in GetContextMenu. The chained assignment gives all three
                    // the same visibility: visible only when the object's network is LD, and
                    // collapsed when the object or its network is null.
                    this.mi_contact2.Visibility = 
                        this.mi_contact1.Visibility = this.mi_contact0.Visibility =
                        (Rect?.Network?.ProgStyle == Enum_PouProgStyle.LD) ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }

        private IPouObj rect;
    }
}
