using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.UI.Themes;
using Draverio.Common.Dialogs.Exports;
using Draverio.Common.Dialogs.Imports;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;

namespace Draverio
{
    /// <summary>
    /// What the project and settings dialogs' Yes hands on (MainCommander opens them).
    /// </summary>
    public partial class MainCore : IMainCore
    {
        /// <summary>
        /// The chosen files go to a new target of the chosen name, into the chosen existing one,
        /// or, keeping their own names, to targets named after what they hold (charts, to the chart list).
        /// </summary>
        internal void ImportDialogYes()
        {
            var type = importdialog.SelectedType;
            if (Pro == null || type == null || string.IsNullOrEmpty(importdialog.FilePath))
                return;
            var filenames = importdialog.SplitFileNames(importdialog.FilePath);
            if (importdialog.IsCreate)
                Pro.ImportPrepare(type.E, importdialog.TargetName, filenames);
            else if (importdialog.IsAddInExist)
            {
                switch (importdialog.Target?.Data)
                {
                    case ILad lad: Pro.ImportPrepare(lad, filenames); break;
                    case IValElemList elemlist: Pro.ImportPrepare(elemlist, filenames); break;
                    case IValInitList initlist: Pro.ImportPrepare(initlist, filenames); break;
                    case IValMoniList monilist: Pro.ImportPrepare(monilist, filenames); break;
                }
            }
            else if (importdialog.IsKeepOrigin && type.E == Enum_ImportType.Chart)
                Pro.ImportPrepare(Pro.VPS[0], filenames);
            else if (importdialog.IsKeepOrigin)
                Pro.ImportPrepare(type.E, filenames);
        }

        /// <summary>
        /// The ticked items of the chosen type are exported to the chosen file (a folder for
        /// function blocks); the interaction list has no items and is exported whole.
        /// </summary>
        internal void ExportDialogYes()
        {
            var type = exportdialog.SelectedType;
            var filename = exportdialog.FilePath;
            if (Pro == null || type == null || string.IsNullOrEmpty(filename))
                return;
            var datas = type.Items.Where(_item => _item.IsExport).Select(_item => _item.Data).ToList();
            switch (type.E)
            {
                case Enum_ExportType.Program: Pro.ExportPrepare(datas.OfType<ILad>(), filename); break;
                case Enum_ExportType.FuncBlock: Pro.ExportPrepare(datas.OfType<IFuncBlock>(), filename); break;
                case Enum_ExportType.ElemList: Pro.ExportPrepare(datas.OfType<IValElemList>(), filename); break;
                case Enum_ExportType.InitList: Pro.ExportPrepare(datas.OfType<IValInitList>(), filename); break;
                case Enum_ExportType.MoniList: Pro.ExportPrepare(datas.OfType<IValMoniList>(), filename); break;
                case Enum_ExportType.Chart: Pro.ExportPrepare(datas.OfType<IValPathItem>(), filename); break;
                case Enum_ExportType.Interaction: Pro.IA.Export(filename); break;
            }
        }
    

        /// <summary>
        /// The ticked parts of the program's settings (fonts, hotkeys, menu bar, colours) are
        /// written into one file, each as its own Xmls file holds it.
        /// </summary>
        internal void ConfigExportDialogYes()
        {
            var type = configexportdialog.SelectedType;
            var filename = configexportdialog.FilePath;
            if (type == null || string.IsNullOrEmpty(filename))
                return;
            var app = (AlmeRo.App)Application.Current;
            var xe_root = new XElement("Root");
            foreach (var item in type.Items.Where(_item => _item.IsExport))
            {
                switch (item.E)
                {
                    case Enum_ExportItem.Color: App.RS.Save(xe_root.AddC("Colors")); break;
                    case Enum_ExportItem.Font: App.FS.Save(xe_root.AddC("Fonts")); break;
                    case Enum_ExportItem.Key: app.SaveKeys(xe_root.AddC("Keys")); break;
                    case Enum_ExportItem.MenuBar: app.SaveMenuBar(xe_root.AddC("MenuBars"), MainWindow.MenuBar_DefaultTree); break;
                }
            }
            new XDocument(xe_root).Save(filename);
        }

        /// <summary>
        /// The ticked parts of a file that ConfigExportDialogYes wrote are read into the program,
        /// which then saves its Xmls files and applies their fonts and colours.
        /// </summary>
        internal void ConfigImportDialogYes()
        {
            var type = configimportdialog.SelectedType;
            var filename = configimportdialog.FilePath;
            if (type == null || !File.Exists(filename))
                return;
            var app = (AlmeRo.App)Application.Current;
            var xe_root = XDocument.Load(filename).Root;
            foreach (var item in type.Items.Where(_item => _item.IsImport))
            {
                switch (item.E)
                {
                    case Enum_ImportItem.Color: App.RS.Load(xe_root.Element("Colors")); break;
                    case Enum_ImportItem.Font: App.FS.Load(xe_root.Element("Fonts")); break;
                    case Enum_ImportItem.Key: app.LoadKeys(xe_root.Element("Keys")); break;
                    case Enum_ImportItem.MenuBar:
                        var tree = new View.Mains.MenuBars.MenuBarTree();
                        app.LoadMenuBar(xe_root.Element("MenuBars"), tree);
                        MainWindow.MenuBar_DefaultTree = tree;
                        ((MainWindow)App.MW).widget.MenuBar_DefaultTree = tree;
                        break;
                }
            }
            app.SaveXmls();
        }
    

        /// <summary>
        /// The edited clone of the settings, with the addressing and styles chosen, becomes the
        /// program's; then the chosen theme, the fonts, colours and hotkeys changed and the menu bar
        /// are applied, the Xmls files are saved, and the chosen language is switched to.
        /// </summary>
        internal void AppConfigDialogYes()
        {
            var core = configdialog.Core;
            if (configdialog.IsLabel()) core.ShowValueMode = Enum_ShowValueMode.Label;
            if (configdialog.IsAddress()) core.ShowValueMode = Enum_ShowValueMode.Address;
            if (configdialog.IsLabelAndAddress()) core.ShowValueMode = Enum_ShowValueMode.AddrAndLabel;
            core.CompanyStyle = configdialog.GetNewCompanyStyle() ?? core.CompanyStyle;
            core.LayoutStyle = configdialog.GetNewLayoutStyle() ?? core.LayoutStyle;
            GS.Load(core);
            var theme = configdialog.GetNewTheme();
            if (theme != null && theme != MUITheme.Now)
                MUITheme.SetNow(theme);
            foreach (var modify in configdialog.GetFontModifies())
            {
                var usage = modify.Usage.Usage.E;
                var status = modify.Status.Status.E;
                (App.FS[usage, status] ?? App.FS.Create(usage, status)).Load(modify.Font);
            }
            foreach (var modify in configdialog.GetColorModifies())
            {
                var usage = modify.Usage.Usage.E;
                var status = modify.Status.Status.E;
                (App.RS[usage, status] ?? App.RS.Create(usage, status)).Load(modify.Color);
            }
            foreach (Dialogs.Configs.Keys.ConfigKeyItem modify in configdialog.GetKeyModifies())
            {
                modify.Command.InputGestures.Clear();
                if (!modify.IsRemoveKey)
                    modify.Command.InputGestures.Add(modify.NewKey);
            }
            var app = (AlmeRo.App)Application.Current;
            app.ApplyDemoMenuBarTree(configdialog.MenuBarTree);
            app.SaveXmls();
            // A language other than the current one is switched to by its command.
            if (configdialog.IsEnglish() && App.LS.Lang != 0) Execute(Enum_MUICommand.LangEng);
            if (configdialog.IsSimplifyChinese() && App.LS.Lang != 1) Execute(Enum_MUICommand.LangCns);
        }

        /// <summary>
        /// The search dialog's Yes on a table of count rows: the first row, after the selected
        /// one (range Current) or from the top (All), one of whose texts holds the text typed
        /// (case ignored); -1 when none does.
        /// </summary>
        internal int SearchDialogYes(int count, int selected, System.Func<int, string[]> texts)
        {
            for (var i = searchdialog.Range == Dialogs.Projects.Enum_SearchRange.Current ? System.Math.Max(selected + 1, 0) : 0; i < count; i++)
                if (texts(i).Any(_text => _text?.IndexOf(searchdialog.Text, System.StringComparison.OrdinalIgnoreCase) >= 0)) return i;
            return -1;
        }
    }
}
