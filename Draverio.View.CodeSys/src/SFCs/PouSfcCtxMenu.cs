/*
 * Builds a fixed context menu for SFC editing, with command-bound items in five groups split by
 * separators. Items appear in exactly the order the constructor adds them. Nothing is added or
 * removed later, so which entries can be used at a given moment depends only on the commands
 * themselves.
 */
using System.Windows.Controls;




namespace Draverio.View.CodeSys.SFCs
{
    /// <summary>
    /// Context menu for SFC editing. Each item sets only Command, taken from the shared command
    /// table. No Header is set here, and enabled state follows the command's CanExecute.
    /// </summary>
    public class PouSfcCtxMenu : ContextMenu
    {
        /// <summary>
        /// Every call builds a fresh set of MenuItem and Separator objects, so each menu instance
        /// owns its own items. The command lookups run here, once per instance, not each time the
        /// menu opens.
        /// </summary>
        public PouSfcCtxMenu()
        {
            // General editing commands come first, ahead of any separator.
            this.Items.Add(new MenuItem() { Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Remove) });                                                             // 構文要素削除
            this.Items.Add(new MenuItem() { Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Undo) });
            this.Items.Add(new MenuItem() { Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Redo) });
            this.Items.Add(new MenuItem() { Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Copy) });
            {
                // The bare brace blocks declare no locals and only mark groups. Each block begins
                // with its own Separator, so moving or dropping a block also moves or drops its
                // divider.
                this.Items.Add(new Separator());
                // Commands that attach auxiliary elements or an initial step to the current
                // selection.
                this.Items.Add(new MenuItem() { Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.SfcInsAuxiliaryActionTo) });
                this.Items.Add(new MenuItem() { Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.SfcInsAuxiliaryTimeTo) });
                this.Items.Add(new MenuItem() { Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.SfcInsAuxiliaryStepCondTo) });
                this.Items.Add(new MenuItem() { Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.SfcInsActionCondTo) });
                this.Items.Add(new MenuItem() { Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.CodeSysV3_SfcInitStep) });
            }
            {
                this.Items.Add(new Separator());
                // Step insertion and jump insertion, each offered in a before and an after
                // variant.
                this.Items.Add(new MenuItem() { Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Insert_SfcStep) });
                this.Items.Add(new MenuItem() { Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Insert_SfcStepAfter) });
                this.Items.Add(new MenuItem() { Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.SfcInsJumpBefore) });
                this.Items.Add(new MenuItem() { Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.SfcInsJumpAfter) });
            }
            {
                this.Items.Add(new Separator());
                // Transition insertion, also in before and after variants.
                this.Items.Add(new MenuItem() { Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.SfcInsTransitionBefore) });
                this.Items.Add(new MenuItem() { Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.SfcInsTransitionAfter) });
            }
            {
                this.Items.Add(new Separator());
                // Branch commands appear in the order added: separate start, parallel end,
                // parallel start, then separate end.
                this.Items.Add(new MenuItem() { Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.SfcInsSeparateStart) });
                this.Items.Add(new MenuItem() { Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.SfcInsParallelEnd) });
                this.Items.Add(new MenuItem() { Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.SfcInsParallelStart) });
                this.Items.Add(new MenuItem() { Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.SfcInsSeparateEnd) });
            }
        }
    }
}
