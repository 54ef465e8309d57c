/*
 * A WPF user control whose toolbar is built the first time the control becomes visible, and
 * restyled whenever Update is called with a config. The toolbar tree holds four groups: file
 * commands, two named insert and remove entries that each carry child entries, WPF's built-in undo
 * and clipboard commands, and compile, download, run, monitor and simulation commands. Update and
 * the lazy build both act on UI_ToolBar but don't depend on each other.
 */
using Draverio.Common;
using Draverio.Common.Configs;
using Draverio.Common.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Draverio.Dialogs.Configs.Demos
{
    /// <summary>
    /// Interaction logic for DemoToolBarView.xaml
    /// </summary>
    public partial class DemoToolBarView : UserControl
    {
        public DemoToolBarView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Guards the lazy build so the toolbar tree is created at most once per control instance.
        /// </summary>
        bool istoolbarsetuped = false;
        void InitializeToolBar()
        {
            // Fetched once because each of these commands is used twice: as its parent entry's own
            // command and as that entry's first child.
            var UI_Edit2Add = App.MC.GetCommand(Enum_MUICommand.InsertNetwork);
            var UI_Edit2Remove = App.MC.GetCommand(Enum_MUICommand.RemoveNetwork);
            var tb = new Common.UI.ToolBars.MToolBarTree();
            var gfile = tb.AddG();
            gfile.AddO().Command = App.MC.GetCommand(Enum_MUICommand.New);
            gfile.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Open);
            gfile.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Save);
            gfile.AddO().Command = App.MC.GetCommand(Enum_MUICommand.SaveAs);

            var gedit2 = tb.AddG();
            var gedit2Add = gedit2.AddO();
            gedit2Add.Command = UI_Edit2Add;
            gedit2Add.IsShowName = true;
            // The entry shows this localized text because IsShowName is set to true.
            gedit2Add.Name = App.LS["Command.Edit.Insert"];
            // The child list starts with the parent's own command, so it appears both on the
            // parent entry and among its children.
            gedit2Add.AddO().Command = UI_Edit2Add;
            gedit2Add.AddO().Command = App.MC.GetCommand(Enum_MUICommand.InsertNetworkBefore);
            gedit2Add.AddO().Command = App.MC.GetCommand(Enum_MUICommand.InsertNetworkAfter);
            gedit2Add.AddO().Command = App.MC.GetCommand(Enum_MUICommand.InsertRow);
            gedit2Add.AddO().Command = App.MC.GetCommand(Enum_MUICommand.InsertColumn);
            gedit2Add.AddO().Command = App.MC.GetCommand(Enum_MUICommand.InsertBranch);
            gedit2Add.AddO().Command = App.MC.GetCommand(Enum_MUICommand.InsertVLine);
            var gedit2Remove = gedit2.AddO();
            gedit2Remove.Command = UI_Edit2Remove;
            gedit2Remove.IsShowName = true;
            gedit2Remove.Name = App.LS["Command.Edit.Remove"];
            gedit2Remove.AddO().Command = UI_Edit2Remove;
            gedit2Remove.AddO().Command = App.MC.GetCommand(Enum_MUICommand.RemoveUnit);
            gedit2Remove.AddO().Command = App.MC.GetCommand(Enum_MUICommand.RemoveRow);
            gedit2Remove.AddO().Command = App.MC.GetCommand(Enum_MUICommand.RemoveColumn);
            gedit2Remove.AddO().Command = App.MC.GetCommand(Enum_MUICommand.RemoveVLine);

            var gedit = tb.AddG();
            // These are WPF's standard ApplicationCommands rather than commands from App.MC.
            gedit.AddO().Command = ApplicationCommands.Undo;
            gedit.AddO().Command = ApplicationCommands.Redo;
            gedit.AddO().Command = ApplicationCommands.Cut;
            gedit.AddO().Command = ApplicationCommands.Copy;
            gedit.AddO().Command = ApplicationCommands.Paste;

            var ggenerate = tb.AddG();
            ggenerate.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Compile);
            ggenerate.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Download);
            ggenerate.AddO().Command = App.MC.GetCommand(Enum_MUICommand.PLCRun);
            ggenerate.AddO().Command = App.MC.GetCommand(Enum_MUICommand.PLCStop);
            ggenerate.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Monitor);
            ggenerate.AddO().Command = App.MC.GetCommand(Enum_MUICommand.SimulateStart);
            ggenerate.AddO().Command = App.MC.GetCommand(Enum_MUICommand.SimulatePause);
            ggenerate.AddO().Command = App.MC.GetCommand(Enum_MUICommand.SimulateStop);
            ggenerate.AddO().Command = App.MC.GetCommand(Enum_MUICommand.GotoCurrent);
            ggenerate.AddO().Command = App.MC.GetCommand(Enum_MUICommand.StepEnter);
            ggenerate.AddO().Command = App.MC.GetCommand(Enum_MUICommand.StepFace);

            // The tree is assigned only after every group is filled, so UI_ToolBar receives it
            // complete.
            UI_ToolBar.Tree = tb;
        }
        public void Update(IAppConfig cfg)
        {
            // Only the font and the Normal-status color for toolbar use are applied; other color
            // statuses are not read here.
            cfg.GetFont(Common.UI.Fonts.Enum_FontUsage.ToolBar).Apply(UI_ToolBar);

            var c = cfg.GetColor(Common.UI.Colors.Enum_ColorUsage.ToolBar, Common.UI.Colors.Enum_ColorStatus.Normal);
            UI_ToolBar.Background = c.Brush;
        }
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // OnPropertyChanged fires for every dependency property, so this filters for IsVisible
            // turning true; later hide-and-show cycles find the flag set and skip the build.
            if (e.Property == IsVisibleProperty && IsVisible)
                if (!istoolbarsetuped)
                {
                    // Set before building, so if InitializeToolBar throws, the build is not
                    // retried on a later visibility change.
                    istoolbarsetuped = true;
                    InitializeToolBar();
                }
        }
    }
}
