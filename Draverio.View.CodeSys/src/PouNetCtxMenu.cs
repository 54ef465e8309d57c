/*
 * Builds the right-click menus for selections in a CodeSys network editor. Each subclass appends
 * its own command items after whatever base.GetContextMenu puts into the shared ctxmenu field. A
 * menu is built once and then returned from the cache on later calls. The argument menu keeps one
 * field per item so that its Arg setter can later show or hide each item for the selected
 * argument. Arg has to be set after GetContextMenu has built the items; before that, the null
 * checks skip every visibility change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Xaml;
using System.Resources;
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.Programs.CodeSys;
namespace Draverio.View.CodeSys
{
    /// <summary>
    /// 包含丰富的选择参数
    /// </summary>
    public class PouNetCtxMenuWithSelectArg : PouNetCtxMenu
    {
        #region MenuItem 子元素
        /// <summary>
        /// Each item field holds its MenuItem so the Arg setter can reach it after GetContextMenu
        /// has created it; all of them stay null until that first call.
        /// </summary>
        private MenuItem mi_input;                       // Input
        private MenuItem mi_output;                      // Output
        private MenuItem mi_branch;                      // Branch
        private MenuItem mi_calcblock;                   // CalcBlock
        private MenuItem mi_emptyblock;                  // EmptyBlock
        private MenuItem mi_enblock;                     // EnBlock
        private MenuItem mi_exebox;                      // ExeBox
        private MenuItem mi_coil;                        // Coil
        private MenuItem mi_set;                         // Set
        private MenuItem mi_reset;                       // Reset
        private MenuItem mi_jump;                        // Jump
        private MenuItem mi_return;                      // Return
        /// <summary>
        /// The separator is also kept as a field so it can be hidden together with every item
        /// around it when no argument of a unit is selected.
        /// </summary>
        private Separator seperator;                     // ------------
        private MenuItem mi_reverse;                     // Reverse
        private MenuItem mi_setreset;                    // SetReset
        private MenuItem mi_edgedetect;                  // EdgeDetect
        #endregion
        #region 实现 IDropCtxMenu 接口
        /// <summary>
        /// Returns the cached menu if it exists; otherwise lets the base build ctxmenu, creates one
        /// item per command and appends them. The display order differs from the field order: block
        /// inserts first, then input, output, branch, coil, set, reset, jump and return, and after
        /// the separator reverse, set-reset and edge detect.
        /// </summary>
        public override ContextMenu GetContextMenu()
        {
            if (ctxmenu != null)
                return ctxmenu;
            // The base call must leave ctxmenu non-null, as the Add calls below use it directly;
            // the base items stay ahead of the ones added here.
            base.GetContextMenu();
            // Items carry only a Command looked up in App.MC by its enum key; no header is set on
            // them here.
            mi_input      = new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertInput)  };
            mi_output     = new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertOutput) };
            mi_branch     = new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertBranch) };
            mi_calcblock  = new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertCalculateBlock) };
            mi_emptyblock = new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertEmptyCalculateBlock) };
            mi_enblock    = new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertFunctionBlockWithEN) };
            mi_exebox     = new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertExecuteBox) };
            mi_coil       = new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertCoil) };
            mi_set        = new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertSet) };
            mi_reset      = new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertReset) };
            mi_jump       = new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertJump) };
            mi_return     = new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertReturn) };
            seperator     = new Separator();
            mi_reverse    = new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_Reverse) };
            mi_setreset   = new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_SetAndReset) };
            mi_edgedetect = new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_EdgeDetect) };
            ctxmenu.Items.Add(mi_calcblock);
            ctxmenu.Items.Add(mi_emptyblock);
            ctxmenu.Items.Add(mi_enblock);
            ctxmenu.Items.Add(mi_exebox);
            ctxmenu.Items.Add(mi_input);
            ctxmenu.Items.Add(mi_output);
            ctxmenu.Items.Add(mi_branch);
            ctxmenu.Items.Add(mi_coil);
            ctxmenu.Items.Add(mi_set);
            ctxmenu.Items.Add(mi_reset);
            ctxmenu.Items.Add(mi_jump);
            ctxmenu.Items.Add(mi_return);
            ctxmenu.Items.Add(seperator);
            ctxmenu.Items.Add(mi_reverse);
            ctxmenu.Items.Add(mi_setreset);
            ctxmenu.Items.Add(mi_edgedetect);
            return ctxmenu;
        }
        #endregion
        /// <summary>
        /// Backing field for Arg; it is stored even when the menu items have not been built yet.
        /// </summary>
        private IPouObj arg;
        /// <summary>
        /// Setting Arg only recomputes which existing items are visible for the new selection; it
        /// never adds or removes items.
        /// </summary>
        public IPouObj Arg
        {
            get { return arg; }
            set 
            {
                arg = value;
                // Anything other than an argument whose parent is a unit, including null,
                // collapses every item and the separator, so only the base items remain. The
                // Parent check runs only when Arg is an IPouArg, through short-circuit evaluation.
                if (!(this.Arg is IPouArg) || !(this.Arg.Parent is IPouUnit))
                {
                    if (mi_input != null)
                        mi_input.Visibility = Visibility.Collapsed;
                    if (mi_output != null)
                        mi_output.Visibility = Visibility.Collapsed;
                    if (mi_branch != null)
                        mi_branch.Visibility = Visibility.Collapsed;
                    if (mi_calcblock != null)
                        mi_calcblock.Visibility = Visibility.Collapsed;
                    if (mi_emptyblock != null)
                        mi_emptyblock.Visibility = Visibility.Collapsed;
                    if (mi_enblock != null)
                        mi_enblock.Visibility = Visibility.Collapsed;
                    if (mi_exebox != null)
                        mi_exebox.Visibility = Visibility.Collapsed;
                    if (mi_coil != null)
                        mi_coil.Visibility = Visibility.Collapsed;
                    if (mi_set != null)
                        mi_set.Visibility = Visibility.Collapsed;
                    if (mi_reset != null)
                        mi_reset.Visibility = Visibility.Collapsed;
                    if (mi_jump != null)
                        mi_jump.Visibility = Visibility.Collapsed;
                    if (mi_return != null)
                        mi_return.Visibility = Visibility.Collapsed;
                    if (seperator != null)
                        seperator.Visibility = Visibility.Collapsed;
                    if (mi_reverse != null)
                        mi_reverse.Visibility = Visibility.Collapsed;
                    if (mi_setreset != null)
                        mi_setreset.Visibility = Visibility.Collapsed;
                    if (mi_edgedetect != null)
                        mi_edgedetect.Visibility = Visibility.Collapsed;
                    return;
                }
                // Past the guard both casts hold, so i and u are non-null below.
                IPouArg i = (IPouArg)this.Arg;
                IPouUnit u = (IPouUnit)i.Parent;
                // Input extension shows only for an input argument whose unit's operator type
                // reports EnableInputExtend as true; a missing Operator or Type counts as false
                // through the null-conditional chain.
                if (mi_input != null)
                    mi_input.Visibility =
                        i.IsInput &&
                        u.Operator?.Type?.EnableInputExtend == true ? Visibility.Visible : Visibility.Collapsed;
                // Output insertion is always hidden when an argument is selected.
                if (mi_output != null)
                    mi_output.Visibility = Visibility.Collapsed;
                // Branch, and edge detection further down, are offered only on input arguments,
                // while the block inserts, the separator and reverse are shown for every argument.
                if (mi_branch != null)
                    mi_branch.Visibility = i.IsInput ? Visibility.Visible : Visibility.Collapsed;
                if (mi_calcblock != null)
                    mi_calcblock.Visibility = Visibility.Visible;
                if (mi_emptyblock != null)
                    mi_emptyblock.Visibility = Visibility.Visible;
                if (mi_enblock != null)
                    mi_enblock.Visibility = Visibility.Visible;
                if (mi_exebox != null)
                    mi_exebox.Visibility = Visibility.Visible;
                // Checking mi_coil alone is enough because GetContextMenu assigns coil, set and
                // reset together. The three show only for an output argument in an LD network: an
                // output in a network whose ProgStyle is not LD, or with no Network, hides all
                // three, while jump and return below still show.
                if (mi_coil != null)
                    mi_reset.Visibility = mi_set.Visibility = mi_coil.Visibility =
                        i.IsOutput &&
                        i.Network?.ProgStyle == Enum_PouProgStyle.LD ? Visibility.Visible : Visibility.Collapsed;
                // Jump and return are also created together, and both follow IsOutput alone,
                // whatever the program style.
                if (mi_jump != null)
                    mi_return.Visibility = mi_jump.Visibility = 
                        i.IsOutput ? Visibility.Visible : Visibility.Collapsed;
                if (seperator != null)
                    seperator.Visibility = Visibility.Visible;
                if (mi_reverse != null)
                    mi_reverse.Visibility = Visibility.Visible;
                // Set-reset follows IsOutput. For an input argument, the visible items are
                // therefore the four block inserts, input (when the operator allows extension),
                // branch, the separator, reverse and edge detect.
                if (mi_setreset != null)
                    mi_setreset.Visibility = i.IsOutput ? Visibility.Visible : Visibility.Collapsed;
                if (mi_edgedetect != null)
                    mi_edgedetect.Visibility = i.IsInput ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }

    /// <summary>
    /// 包含丰富的选择参数
    /// 包含左边输入参数
    /// </summary>
    public class PouNetCtxMenuWithSelectInputs : PouNetCtxMenu
    {
        #region 实现 IDropCtxMenu 接口
        /// <summary>
        /// Appends the insert-up, insert-down and insert-parallel commands after the base items on
        /// the first call; later calls return the cached menu unchanged.
        /// </summary>
        public override ContextMenu GetContextMenu()
        {
            if (ctxmenu != null)
                return ctxmenu;
            base.GetContextMenu();
            ctxmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.PouInsertUp)            });
            ctxmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.PouInsertDown)          });
            ctxmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.PouInsertParallel)      });
            return ctxmenu;
        }
        #endregion
    }

    /// <summary>
    /// 包含丰富的选择参数
    /// 包含右侧输出参数
    /// </summary>
    public class PouNetCtxMenuWithSelectOutputs : PouNetCtxMenu
    {

    }

    /// <summary>
    /// 包含丰富的选择参数
    /// 包含水平连接线
    /// </summary>
    public class PouNetCtxMenuWithSelectHLine : PouNetCtxMenu
    {
        #region 实现 IDropCtxMenu 接口
        /// <summary>
        /// Builds the horizontal-line menu once from anonymous items: block, coil, set, reset, jump
        /// and return inserts, then contact and reverse contact between two separators, then
        /// branch. With no item fields, nothing here can hide entries for a particular selection.
        /// </summary>
        public override ContextMenu GetContextMenu()
        {
            if (ctxmenu != null)
                return ctxmenu;
            base.GetContextMenu();
            ctxmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertCalculateBlock)  });
            ctxmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertEmptyCalculateBlock) });
            ctxmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertFunctionBlockWithEN)    });
            ctxmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertExecuteBox)     });
            ctxmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertCoil)       });
            ctxmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertSet)        });
            ctxmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertReset)      });
            ctxmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertJump)       });
            ctxmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertReturn)     });
            ctxmenu.Items.Add(new Separator());
            ctxmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertContact)     });
            ctxmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertReverseContact)  });
            ctxmenu.Items.Add(new Separator());
            ctxmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertBranch)      });
            return ctxmenu;
        }
        #endregion
    }
}
