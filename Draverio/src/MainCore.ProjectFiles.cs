/*
 * Handles the project and CAD documents of the main core: opening an uploaded project, closing
 * with a save question, saving under a chosen name, keeping the recent and backup file lists, and
 * moving ladder blocks in and out of the CAD editor. Closing goes through the shared closetodo
 * action. CloseProject asks QuestSave, which may save through SaveAsIfNew and Pro.SaveSync, and
 * then CloseProjectSync queues a Close task on Pss. CloseProjectForce tears the state down and
 * runs the pending action. The question and save methods answer by calling a continuation rather
 * than by returning. Backups follow a path that CreateProjectBackupFilePath registers,
 * RemoveProjectBackupFilePath deletes and SaveBackup writes.
 */
using Microsoft.Win32;
using Draverio.Common;
using Draverio.Common.CAD;
using Draverio.Common.Dialogs;
using Draverio.Common.Files;
using Draverio.Common.IO;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Syncs;
using Draverio.Core;
using Draverio.Core.CAD.IO;
using Draverio.Core.Programs.Devices;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadExs.TECAMs.Frees;
using Draverio.Core.Programs.Syncs;
using Draverio.Core.Programs.Values;
using Draverio.Dialogs.Projects;
using Draverio.Dialogs.Projects.Ladders;
using Draverio.Files.SR3;
using Draverio.View.GXWorks3;
using Draverio.View.Smart7;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

namespace Draverio
{
    public partial class MainCore : IMainCore, IDisposable
    {
        #region 工程文件
        /// <summary>
        /// Builds a fresh Project marked as an upload and starts loading it. If the security
        /// preload throws, the message is shown, the project is force-closed and uprunner is
        /// closed. When OpeningNoticeCore reports a notice and no background work is running, the
        /// notice dialog takes over and LoadSync is not called here.
        /// </summary>
        public void OpenUpload(String filename, IList<FileAttached> attacheds)
        {
            SR3Loader sr3loader = new SR3Loader();
            foreach (FileAttached attached in attacheds) sr3loader.Attacheds.Add(attached);

            // Pro is replaced before any check runs, so the failure path below must force-close
            // this new instance.
            Pro = new Project();
            Pro.LoadAttribute = Enum_ProjectLoadAttribute.Upload;
            Pro.Filename = filename;
            Pro.InitializePlane();
            // The loader, holding the attached files, is kept only when Assert accepts the
            // filename; otherwise Pro.SR3Loader stays unset.
            if (sr3loader.Assert(filename)) Pro.SR3Loader = sr3loader;

            try { Pro.SecurityPreload(filename); }
            catch (Exception ex) { App.MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Error); CloseProjectForce(); uprunner.Close(); return; }
            OpeningNoticeCore core = new OpeningNoticeCore(Pro, filename);
            // The notice dialog is created once and reused with the new core. With backwork set,
            // the notice is skipped and loading goes straight on.
            if (core.E != Enum_OpeningNoticeDialog.None && !backwork)
            { if (openingnoticedialog == null) openingnoticedialog = new OpeningNoticeDialog(); openingnoticedialog.Core = core; App.MW.DialogEnter(openingnoticedialog); return; }
            Pro.LoadSync();
        }

        public void CreateHelperProject()
        {
            this.helppro = new Project();
        }

        /// <summary>
        /// Moves the project's file to the front of recents. A case-insensitive match drops any
        /// older entry for the same file, then the list is trimmed from the end. For example, with
        /// a capacity of 10 and 10 entries, a new file makes 11 and the last one is removed. When
        /// Application.Current is an AlmeRo.App, its files XML is loaded before the edit and saved
        /// after it.
        /// </summary>
        public void SetRecent()
        {
            // A project that has no filename yet never enters the recent list.
            if (String.IsNullOrEmpty(pro.Filename)) return;

            AlmeRo.App app = Application.Current as AlmeRo.App;
            if (app != null) app.LoadFilesXml();
            DatedFile recent = recents.FirstOrDefault(_recent => _recent.Filename.Equals(pro.Filename, StringComparison.CurrentCultureIgnoreCase));
            if (recent != null) recents.Remove(recent);
            recent = new DatedFile(pro.Filename, pro.Name);
            recents.Insert(0, recent);
            while (recents.Count() > gs.RecentFileCapacity) recents.RemoveAt(recents.Count() - 1);
            if (app != null) app.SaveFilesXml();
        }

        /// <summary>
        /// Stores the action to run once the project is closed; a later call replaces it.
        /// </summary>
        public void SetCloseToDo(Action action) { closetodo = action; }
        /// <summary>
        /// The pending action is held by the question and set back only when the close goes on,
        /// so a close cancelled at the question or at the save dialog drops it.
        /// </summary>
        public void CloseProject() { Action todo = closetodo; closetodo = null; QuestSave(() => { closetodo = todo; CloseProjectSync(); }); }
        /// <summary>
        /// With no project open, next runs at once; otherwise it becomes the pending action that
        /// the close carries through.
        /// </summary>
        public void CloseProject(Action next) { if (Pro == null) { if (next != null) next(); return; } closetodo = next; CloseProject(); }
        public void CloseProjectSync()
        {
            // With no project, no close task is queued to pick the action up, so the pending
            // action runs and is cleared right here.
            if (Pro == null) { if (closetodo != null) closetodo(); closetodo = null; return; }
            // Otherwise the close is left to a Close sync task on the main ladder, and closetodo
            // stays set for it.
            Pss.Add(new ProgramSyncTask(Enum_IProgramSyncTask.Close) { Lad = Pro.Main });
        }

        /// <summary>
        /// Clears the project state in order. The backup file is removed between loading and saving
        /// the files XML, the value type registries are reset, the link is aborted only when
        /// UpRunner.IsFree, the simulation is aborted and both task queues are cleared.
        /// </summary>
        public void CloseProjectForce()
        {
            AlmeRo.App app = Application.Current as AlmeRo.App;
            if (app != null) app.LoadFilesXml();

            RemoveProjectBackupFilePath();

            if (app != null) app.SaveFilesXml();
            ValDataType.Reset(); ValBaseType.Reset(); ValAccessType.Reset();
            UDVProjectCloseForce();
            if (UpRunner.IsFree) Com.AbortForReason("关闭工程。");
            Sim.Abort();
            Pss.Clear(); Cpl.Clear();
            // Pro is set to null before the old instance is disposed. During a compare upload or
            // compare prepare, the old instance is kept undisposed.
            IProject pro = Pro;
            Pro = null;
            if (!IsCompareUpload && !IsComparePrepare && pro != null) pro.Dispose();
            App.LV.ForEach(_lv => { _lv.LadFlowViewer.Clear(); _lv.FbdFlowViewer.Clear(); });
            // The pending action is taken and cleared before it is started, so it runs once and a
            // new close starts with none.
            Action next = closetodo; closetodo = null;
            // The action is dispatched from a separate task rather than called directly, so it
            // runs outside this call and sees Pro already null.
            if (next != null) Task.Factory.StartNew(() => App.MW.DispatcherInvoke(next));
        }
        #endregion
        #region 模块操作
        /// <summary>
        /// Searches the AIO devices and then the AIO_GT devices. The first device whose HMIModule
        /// equals the name exactly (ordinal, case-sensitive), or whose OtherHMIModules contains it,
        /// becomes pro.Device. With no match, the device is left unchanged.
        /// </summary>
        public void ChangeHMIModule(String modulename)
        {
            foreach (Device prodevice in DeviceSeries.AIO.Devices.Concat(DeviceSeries.AIO_GT.Devices))
            {
                if (!String.IsNullOrEmpty(prodevice.HMIModule) && prodevice.HMIModule.Equals(modulename))
                { pro.Device = prodevice; return; }
                if (prodevice.OtherHMIModules.Contains(modulename)) { pro.Device = prodevice; return; }
            }
        }
        #endregion
        #region CAD文件
        /// <summary>
        /// The new empty CAD keeps the Independent flag of the current one, or false when there is
        /// none.
        /// </summary>
        public void CreateCAD() { bool independent = CAD != null && CAD.Independent; CAD = new Core.CAD.CAD { Independent = independent }; }
        public void CreateIndependentCAD()
        {
            // The new CAD is made in the close's pending action, so nothing happens if the close
            // is cancelled. When no project remains, a fresh one with an initialized plane is
            // created so a Pro exists beside the independent CAD.
            SetCloseToDo(() => { if (Pro == null) { Pro = new Project(); Pro.InitializePlane(); } CAD = new Core.CAD.CAD { Independent = true }; }); CloseProject();
        }

        /// <summary>
        /// CAD is replaced before Load runs, carrying the Independent flag. If Load throws, the new
        /// empty CAD stays in place and Filename stays unset. The reader is disposed either way.
        /// </summary>
        public void OpenCAD(String filename)
        {//OpenCAD
            using (CADReader writer = CADReader.OpenRead(filename))
            {
                CAD = new Core.CAD.CAD { Independent = CAD != null && CAD.Independent };
                CAD.Load(writer);
                CAD.Filename = filename;
            }
        }
        /// <summary>
        /// With no CAD, nothing is written. Filename and IsModified are updated only after Save
        /// returns without throwing.
        /// </summary>
        public void SaveCAD(String filename)
        {
            if (CAD == null) return;
            using (CADWriter writer = CADWriter.OpenWrite(filename))
            {
                CAD.Save(writer);
                CAD.Filename = filename;
                CAD.IsModified = false;
            }
        }
        /// <summary>
        /// Acts only on MidParams blocks. Any open CAD tab is removed first, so one CAD tab is
        /// shown at a time. A block without a drawing gets a fresh CAD filled by SaveToCAD; a block
        /// with one reuses its CAD. EditingLadExAsCAD records the block, and all dialogs are closed
        /// so the editor is visible.
        /// </summary>
        public void EditAsCAD(ILadEx ladex)
        {
            if (ladex is MidParams)
            {//CAD
                MidParams block = (MidParams)ladex;
                if (CAD != null) App.MW.MainTab.Item_Remove(CAD);
                EditingLadExAsCAD = block;
                if (block.CAD == null) { CreateCAD(); block.CAD = CAD; block.SaveToCAD(); App.MW.MainTab.Item_Show(CAD); }
                else { CAD = block.CAD; App.MW.MainTab.Item_Show(CAD); }
                App.MW.DialogCloseAll();
            }
        }
        /// <summary>
        /// The PLS block dialog's Edit: the block's drawing opens in the CAD editor, and CAD_Save
        /// loads the route back into the block while EditingImage holds it. A plain confirm leaves
        /// EditingImage null and opens nothing.
        /// </summary>
        void PlsBlockDialog_Yes(object sender, RoutedEventArgs e)
        {
            var image = (sender as Dialogs.Projects.PlsBlocks.PlsBlockDialog)?.EditingImage;
            if (image == null) return;
            if (CAD != null) App.MW.MainTab.Item_Remove(CAD);
            EditingImage = image;
            // The fresh CAD takes the Independent flag of the one just removed from the tab, and
            // image.Save fills it before it is shown.
            CreateCAD(); image.Save(CAD); App.MW.MainTab.Item_Show(CAD);
        }
        /// <summary>
        /// For a MidParams block, the shared accuracy dialog is preset with the block's accuracy.
        /// Any result other than OK returns false and leaves the block untouched. OK stores the
        /// accuracy, attaches cad and rebuilds the block through LoadFromCAD. Other ladder types
        /// return true with nothing done.
        /// </summary>
        public Boolean SaveCADAs(ICAD cad, ILadEx ladex)
        {
            if (ladex is MidParams)
            {
                MidParams block = (MidParams)ladex;
                // The dialog instance is shared, so Accuracy must be set from the block each time
                // before it opens.
                TECAMLoadFromCADDialog dialog = tecamloadcaddialog; dialog.Accuracy = block.CADAccuracy;
                IDialogContext c = App.MW.DialogEnter(dialog); if (c == null || c.MessageBoxResult != Enum_MessageBoxResult.OK) return false;
                block.CADAccuracy = dialog.Accuracy;
                block.CAD = cad;
                block.LoadFromCAD();
                return true;
            }
            return true;
        }
        /// <summary>
        /// The CAD is replaced only when the question resolves true, meaning saved or not to be
        /// saved. Cancel, or a cancelled save dialog, keeps the current drawing.
        /// </summary>
        public void CloseCAD() { QuestSaveCAD(desided => { if (desided) CAD = new Core.CAD.CAD { Independent = CAD != null && CAD.Independent }; }); }
        /// <summary>
        /// next runs only when the CAD was actually replaced.
        /// </summary>
        public void CloseCAD(Action next) { QuestSaveCAD(desided => { if (desided) { CAD = new Core.CAD.CAD { Independent = CAD != null && CAD.Independent }; next?.Invoke(); } }); }
        /// <summary>
        /// External CADs are returned to the caller and never assigned to CAD.
        /// </summary>
        public ICAD CreateExternalCAD() { return new Core.CAD.CAD(); }
        public ICAD OpenExternalCAD(String filename)
        {
            using (CADReader writer = CADReader.OpenRead(filename))
            {
                Core.CAD.CAD result = new Core.CAD.CAD();
                result.Load(writer);
                return result;
            }
        }
        #endregion
        #region 询问互动
        /// <summary>
        /// next runs at once during background work, with no project, or with an unmodified
        /// project. Yes hands next to SaveAsIfNew, No runs it, and Cancel drops it, which is how a
        /// close is cancelled. A cancelled save dialog also drops it.
        /// </summary>
        public void QuestSave(Action next)
        {
            if (Backwork) { if (next != null) next(); return; }
            if (Pro == null) { if (next != null) next(); return; }
            if (!Pro.IsModified) { if (next != null) next(); return; }
            switch (App.MW.ShowYesNoCancel(String.Format(Common.Properties.Resources.Format_QuestSave_0Name, Pro.Name)))
            {
                case Enum_MessageBoxResult.Yes: SaveAsIfNew(next); next = null; break;
                case Enum_MessageBoxResult.No: if (next != null) next(); break;
            }
        }
        /// <summary>
        /// Works like the Action overload, but Cancel reports false. On Yes, true comes from
        /// SaveAsIfNew once the save ends; a cancelled save dialog calls nothing.
        /// </summary>
        public void QuestSave(Action<Boolean> next)
        {
            if (Backwork) { if (next != null) next(true); return; }
            if (Pro == null) { if (next != null) next(true); return; }
            if (!Pro.IsModified) { if (next != null) next(true); return; }
            switch (App.MW.ShowYesNoCancel(String.Format(Common.Properties.Resources.Format_QuestSave_0Name, Pro.Name)))
            {
                case Enum_MessageBoxResult.Yes: SaveAsIfNew(next); break;
                case Enum_MessageBoxResult.No:
                    if (next != null) next(true);
                    break;
                case Enum_MessageBoxResult.Cancel:
                    if (next != null) next(false);
                    break;
            }
        }
        /// <summary>
        /// Reports true when there is no CAD or it is unmodified. Yes saves through SaveAsCADIfNew,
        /// which reports true after saving or false if its dialog is cancelled; Cancel reports
        /// false.
        /// </summary>
        public void QuestSaveCAD(Action<Boolean> next)
        {
            if (CAD == null) { if (next != null) next(true); return; }
            if (!CAD.IsModified) { if (next != null) next(true); return; }
            switch (App.MW.ShowYesNoCancel(String.Format(Common.Properties.Resources.Message_QuestSave_CAD)))
            {
                case Enum_MessageBoxResult.Yes: SaveAsCADIfNew(next); break;
                case Enum_MessageBoxResult.No:
                    if (next != null) next(true);
                    break;
                case Enum_MessageBoxResult.Cancel:
                    if (next != null) next(false);
                    break;
            }
        }
        /// <summary>
        /// Yes reports true and No reports false; any other answer calls nothing.
        /// </summary>
        public void QuestDockClose(Action<Boolean> next, Type type, String messge)
        {
            switch (App.MW.ShowYesNoCancel(String.Format(messge)))
            {
                case Enum_MessageBoxResult.Yes: if (next != null) next(true); break;
                case Enum_MessageBoxResult.No: if (next != null) next(false); break;
            }
        }
        #endregion
        #region 文件对话框
        /// <summary>
        /// The filter is a run of description|pattern pairs, and the first pair covers ssr, ssp and
        /// sr3 together. On every opening, each extension preload info is preloaded and its
        /// assembly loaded, and each creator adds one pair per extension. result is true only when
        /// ShowDialog returns true, but FileName is returned in every case.
        /// </summary>
        public String ShowOpenProjectDialog(out Boolean result)
        {
            OpenFileDialog dialog = new OpenFileDialog(); StringBuilder filters = new StringBuilder();
            filters.Append(
                $"{Common.Properties.Resources.OpenDialog_ProjectFileVerAll}|*.ssr;*.ssp;*.sr3" +
                $"|{Common.Properties.Resources.OpenDialog_UDVFile}|*.udv" +
                $"|{Common.Properties.Resources.OpenDialog_SR3File}|*.sr3" +
                $"|{Common.Properties.Resources.OpenDialog_GXWFile}|*.gxw" +
                $"|{Common.Properties.Resources.OpenDialog_XDPFile}|*.xdp" +
                $"|{Common.Properties.Resources.OpenDialog_DeltaIspFile}|*.isp" +
                $"|{Common.Properties.Resources.OpenDialog_DeltaDvpFile}|*.dvp" +
                $"|{Common.Properties.Resources.OpenDialog_Step7SmartFile}|*.smart" +
                $"|{Common.Properties.Resources.OpenDialog_CoDeSysV2Project}|*.pro" +
                $"|{Common.Properties.Resources.OpenDialog_CoDeSysV3Project}|*.project" +
                $"|{Common.Properties.Resources.OpenDialog_DxfFile}|*.dxf" +
                $"|{Common.Properties.Resources.OpenDialog_SpdFile}|*.spd");
            foreach (Extensions.ExtensionPreloadInfo info in exts.PreloadInfos)
            {
                info.Preload(); info.LoadAssembly();
                foreach (Extensions.Interfaces.IExtensionCreator creator in info.Creators)
                    foreach (String ext in creator.GetProjectFileExtensions())
                        filters.Append($"|{creator.GetProjectFileDescription(ext, AlmeRo.Properties.Resources.Culture)}(*.{ext})|*.{ext}");
            }
            dialog.Filter = filters.ToString();
            { Boolean? b = dialog.ShowDialog(); result = b == true; }//Cannot be inchild,will lose tab order.//Multi Language
            return dialog.FileName;
        }

        public String ShowOpenCADDialog(out Boolean result)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = $"{Common.Properties.Resources.OpenDialog_DxfFile}|*.dxf|{Common.Properties.Resources.OpenDialog_SpdFile}|*.spd";
            Boolean? b = dialog.ShowDialog(); result = b == true;//Cannot be inchild,will lose tab order.
            return dialog.FileName;
        }
        /// <summary>
        /// pro.SR3Saver is set from IsSaveAsSR3Format before the dialog opens, so it changes even
        /// if the dialog is cancelled. The suggested name keeps an existing sr3 file. Another
        /// extension is swapped for sr3: C:\P\line.ssr suggests folder C:\P and name line.sr3. A
        /// project with no file suggests its Name.
        /// </summary>
        public String ShowSaveProjectDialog(out Boolean result)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            if (pro?.IsSaveAsSR3Format() ?? false) { pro.SR3Saver = new SR3Saver(false); dialog.Filter = $"{Common.Properties.Resources.OpenDialog_SR3File}|*.sr3"; }
            else { if (pro != null) pro.SR3Saver = null; dialog.Filter = $"{Common.Properties.Resources.OpenDialog_SR3File}|*.sr3"; }
            if (!String.IsNullOrEmpty(Pro.Filename))
            {
                if (Pro.Filename.EndsWith("sr3", StringComparison.CurrentCultureIgnoreCase))
                { dialog.InitialDirectory = Path.GetDirectoryName(Pro.Filename); dialog.FileName = Path.GetFileName(Pro.Filename); }
                else
                {
                    String directory = Path.GetDirectoryName(Pro.Filename), filen = Path.GetFileNameWithoutExtension(Pro.Filename),
                    fullfilen = $"{filen}.sr3";
                    dialog.InitialDirectory = directory; dialog.FileName = fullfilen;
                }
            }
            else if (!String.IsNullOrEmpty(Pro.Name)) dialog.FileName = Pro.Name;
            { Boolean? b = dialog.ShowDialog(); result = b == true; }//Cannot be inchild,will lose tab order.
            return dialog.FileName;
        }
        /// <summary>
        /// When the CAD already has a file, the dialog opens in its folder with its name preset.
        /// </summary>
        public String ShowSaveCADDialog(out Boolean result)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = $"DXF file|*.dxf|Norrotor CAD file|*.spd";
            if (!String.IsNullOrEmpty(CAD.Filename))
            { dialog.InitialDirectory = Path.GetDirectoryName(CAD.Filename); dialog.FileName = Path.GetFileName(CAD.Filename); }
            { Boolean? b = dialog.ShowDialog(); result = b == true; }//Cannot be inchild,will lose tab order.
            return dialog.FileName;
        }
        #endregion
        /// <summary>
        /// The key is split on dots and whole segments are compared. "Project.CAD" gives
        /// ["Project","CAD"] and the DXF/SPD filter, while "CADX" matches nothing and falls to sr3.
        /// "WithUDV" is checked before "CAD".
        /// </summary>
        public String ShowSaveDialog(String projecttypekey, out Boolean result)
        {
            String[] keys = projecttypekey.Split('.');
            SaveFileDialog dialog = new SaveFileDialog();
            if (keys.Contains("WithUDV")) dialog.Filter = $"{Common.Properties.Resources.OpenDialog_SR3File}|*.sr3";
            else if (keys.Contains("CAD")) dialog.Filter = $"DXF file|*.dxf|Norrotor CAD file|*.spd";
            else dialog.Filter = $"{Common.Properties.Resources.OpenDialog_SR3File}|*.sr3";
            { Boolean? b = dialog.ShowDialog(); result = b == true; }//Cannot be inchild,will lose tab order.
            return dialog.FileName;
        }
        /// <summary>
        /// Returns false for an empty name, or for one with no directory part; for example, "a.sr3"
        /// has an empty directory. A missing directory is created here as a side effect, and a
        /// failed creation returns false.
        /// </summary>
        public Boolean AssertFileNameStorable(String filename)
        {
            if (String.IsNullOrEmpty(filename)) return false;
            String directory = Path.GetDirectoryName(filename);
            if (String.IsNullOrEmpty(directory)) return false;
            if (!Directory.Exists(directory)) { try { Directory.CreateDirectory(directory); } catch (Exception) { return false; } }
            return true;
        }
        /// <summary>
        /// Once storable, an sr3 name is accepted. An ssr name is accepted only while udv is null.
        /// Both checks ignore case.
        /// </summary>
        public Boolean AssertProjectFileName(String filename)
        {
            if (!AssertFileNameStorable(filename)) return false;
            if (filename.EndsWith("sr3", StringComparison.CurrentCultureIgnoreCase)) return true;
            if (udv == null && filename.EndsWith("ssr", StringComparison.CurrentCultureIgnoreCase)) return true;
            return false;
        }
        #region SaveAs
        /// <summary>
        /// The bool is ignored; next runs only if the inner overload calls back, so a cancelled
        /// dialog drops it.
        /// </summary>
        protected void SaveAsIfNew(Action next) { SaveAsIfNew(accepted => { if (next != null) next(); }); }
        /// <summary>
        /// With a filename, the project is saved in place. The saver is chosen by format, and
        /// ProgEndNext carries the continuation so next(true) fires when the save progress ends.
        /// Without a filename the save dialog decides: a cancel calls nothing, and acceptance
        /// stores the new filename and saves the same way.
        /// </summary>
        protected void SaveAsIfNew(Action<Boolean> next)
        {
            if (Pro == null) return;
            if (!String.IsNullOrEmpty(Pro.Filename))
            {
                if (Pro.IsSaveAsSR3Format()) { Pro.SR3Saver = new SR3Saver(false); } else { Pro.SR3Saver = null; }
                Pro.ProgEndNext = () => { if (next != null) next(true); };
                Pro.SaveSync(); return;
            }
            Boolean desided; String filename = ShowSaveProjectDialog(out desided);
            if (desided)
            {
                if (!String.IsNullOrEmpty(pro.Filename))
                {
                    DatedFile recent = recents.FirstOrDefault(_recent => _recent.Filename.Equals(pro.Filename, StringComparison.CurrentCultureIgnoreCase));
                    if (recent != null) recents.Remove(recent);
                }
                pro.Filename = filename;
                if (Pro.IsSaveAsSR3Format()) { Pro.SR3Saver = new SR3Saver(false); } else { Pro.SR3Saver = null; }
                Pro.ProgEndNext = () => { if (next != null) next(true); };
                pro.SaveSync();
            }
        }
        /// <summary>
        /// Does nothing without a CAD. A known filename is saved in place and then reported true.
        /// Otherwise the dialog decides: true after saving, false on cancel.
        /// </summary>
        protected void SaveAsCADIfNew(Action<Boolean> next)
        {
            if (CAD == null) return;
            if (!String.IsNullOrEmpty(CAD.Filename)) { SaveCAD(CAD.Filename); if (next != null) next(true); return; }
            Boolean desided; String filename = ShowSaveCADDialog(out desided);
            if (desided) { SaveCAD(filename); if (next != null) next(true); }
            else { if (next != null) next(false); }
        }
        #endregion
        #region 工程备份系统
        public DatedFile BackupFile { get { return backupfile; } set { backupfile = value; } }
        public Boolean IsBackupLoaded { get { return isbackuploaded; } set { isbackuploaded = value; } }
        /// <summary>
        /// While this is true, SaveBackup writes nothing.
        /// </summary>
        public Boolean IsBackupSaved { get { return isbackupsaved; } set { isbackupsaved = value; } }
        /// <summary>
        /// Runs on the dispatcher. It is skipped with no project, while a LoadProgress is running,
        /// or once a backup has already been saved. The flag is set before saving, so a failed save
        /// is not retried. The path is rotated first: the previous backup file is deleted and a new
        /// one is registered. Exceptions are shown with the stack trace as text and the message as
        /// caption.
        /// </summary>
        public void SaveBackup()
        {
            App.MW.DispatcherInvoke(() =>
            {
                if (pro == null) return;
                if (pro.Progress is Core.Progresses.LoadProgress) return;
                if (isbackupsaved) return;
                isbackupsaved = true;
                ChangeProjectBackupFilePath();
                // The backup is written straight to the backup path; the project's own save
                // attributes are left as they are.
                try { pro.Save(pro.SaveAttribute | Enum_ProjectSaveAttribute.SaveToBackup | Enum_ProjectSaveAttribute.SaveToMain | Enum_ProjectSaveAttribute.NoBackup); }
                catch (Exception e) { MessageBox.Show(e.StackTrace, e.Message); }
            });
        }
        /// <summary>
        /// Like ChangeProjectBackupFilePath, but the previous backup file stays on disk. Only its
        /// entries are dropped from backups before a new path is made.
        /// </summary>
        internal void ChangeProjectBackupFilePath_KeepBackupFile()
        {
            if (pro == null) return;
            if (!String.IsNullOrEmpty(pro.BackupFilename))
            {
                // The list is walked backward so RemoveAt does not shift unvisited entries; every
                // case-insensitive match is removed.
                for (Int32 i = backups.Count - 1; i >= 0; i--)
                { DatedFile f = backups[i]; if (!String.IsNullOrEmpty(f.Filename) && f.Filename.Equals(pro.BackupFilename, StringComparison.CurrentCultureIgnoreCase)) backups.RemoveAt(i); }
                pro.BackupFilename = String.Empty;
            }
            CreateProjectBackupFilePath();
        }
        internal void ChangeProjectBackupFilePath()
        {
            // Deletes the current backup and its entries, then registers a new path.
            if (pro == null) return; RemoveProjectBackupFilePath(); CreateProjectBackupFilePath();
        }
        /// <summary>
        /// Deletes the file, drops every matching entry and clears BackupFilename, so a second call
        /// does nothing.
        /// </summary>
        internal void RemoveProjectBackupFilePath()
        {
            if (pro == null) return;
            if (!String.IsNullOrEmpty(pro.BackupFilename))
            {
                pro.BackupFilename.SafeDelete();
                for (Int32 i = backups.Count - 1; i >= 0; i--)
                { DatedFile f = backups[i]; if (!String.IsNullOrEmpty(f.Filename) && f.Filename.Equals(pro.BackupFilename, StringComparison.CurrentCultureIgnoreCase)) backups.RemoveAt(i); }
                pro.BackupFilename = String.Empty;
            }
        }
        /// <summary>
        /// The path lies under App.Path\Backups and is named Backup_ plus local time as four-digit
        /// year and two-digit month, day, hour, minute and second, with an ssr extension. Two calls
        /// in the same second give the same name. The entry records the project name, its own file
        /// as OldFileName, and the AppID.
        /// </summary>
        internal void CreateProjectBackupFilePath()
        {
            if (pro == null) return;
            String directory = Path.Combine(App.Path, "Backups"), filename = $"{directory}\\Backup_{DateTime.Now.Year:d4}{DateTime.Now.Month:d2}{DateTime.Now.Day:d2}{DateTime.Now.Hour:d2}{DateTime.Now.Minute:d2}{DateTime.Now.Second:d2}.ssr";
            DatedFile file = new DatedFile(filename, pro.Name);
            file.OldFileName = pro.Filename;
            file.AppId = App.IM.AppID;
            backups.Add(file); pro.BackupFilename = filename;
            if (Pro.IsSaveAsSR3Format()) { Pro.SR3Saver = new SR3Saver(false); } else { Pro.SR3Saver = null; }
        }
        #endregion
        #region 其他企业风格化
        /// <summary>
        /// Chooses a converter by gs.CompanyStyle: MITSUBISHI gives GXW3Projectilize and Siemens
        /// gives S7Projectilize. Any gxw3pro, including one left from an earlier call, turns on
        /// first-open compile and address display and copies the display mode to the project. The
        /// fields are cleared by ProjectOtherCorpoFinalize, not here.
        /// </summary>
        public void ProjectOtherCorpoStylelizePreview()
        {
            if (pro != null && gs.CompanyStyle == Enum_CompanyStyle.MITSUBISHI) gxw3pro = new GXW3Projectilize(pro);
            if (pro != null && gs.CompanyStyle == Enum_CompanyStyle.Siemens) s7pro = new S7Projectilize(pro);
            if (gxw3pro != null) gs.FirstOpenCompile = true;
            if (gxw3pro != null) { gs.ShowValueMode = Enum_ShowValueMode.Address; if (pro != null) pro.ShowValueMode = gs.ShowValueMode; }
        }
        /// <summary>
        /// Disposes both converters and nulls the fields, so a later preview starts without them.
        /// </summary>
        public void ProjectOtherCorpoFinalize()
        {
            if (gxw3pro != null) gxw3pro.Dispose();
            if (s7pro != null) s7pro.Dispose();
            gxw3pro = null; s7pro = null;
        }
        /// <summary>
        /// Resets the ladders through whichever converters exist, invalidates the compile and
        /// recompiles without auto-save, closes floating tabs, and re-adds the selected ladder tab.
        /// </summary>
        public void ProjectOtherCorpoStylelize()
        {
            if (pro != null && gxw3pro != null) gxw3pro.LadderReset();
            if (pro != null && s7pro != null) s7pro.LadderReset();
            if (pro != null) { pro.InvalidateCompile(); pro.CompileWithoutAutoSave(); }
            App.MW.MainTab.Floating_CloseAll();
            if (App.MW.MainTab.SelectedItem is ILad)
            { ILad lad = (ILad)App.MW.MainTab.SelectedItem; App.MW.MainTab.Item_Remove(lad); App.MW.MainTab.Item_Add(lad); }//Ladder must be reload,not only redraw,or else will exception.
        }
        #endregion
        #region 开始生成图元之前
        /// <summary>
        /// Pre-increments, so each call returns one more than the last, for example 5 then 6.
        /// </summary>
        public Int32 CreateTick() { return ++tick; }
        /// <summary>
        /// Units with an Ex go to ModifyEx. Otherwise the dialog edits a clone under the same
        /// parent, and the original is kept in ladunitparaorigin, so cancelling leaves the unit
        /// untouched.
        /// </summary>
        public void ModifyUnit(ILadUnit unit)
        {
            if (unit.Ex != null) { ModifyEx(unit); return; }
            ladunitparaorigin = unit;
            ladunitparadialog.Core = unit.Clone(unit.Parent); App.MW.DialogEnter(ladunitparadialog);
        }
        /// <summary>
        /// The unit whose clone the properties dialog edits; its Yes puts the clone in its place.
        /// </summary>
        private ILadUnit ladunitparaorigin;
        /// <summary>
        /// Opens the value dialog only when at least one value is non-null and not constant. A unit
        /// whose values are all constants or null opens nothing. Unlike ModifyUnit, the dialog gets
        /// the unit itself, not a clone.
        /// </summary>
        public void ModifyValue(ILadUnit unit)
        {
            if (unit.Ex != null) { ModifyEx(unit); return; }
            Boolean any = false;
            for (int i = 0; i < unit.Count; i++)
            {
                ILadVal val = unit[i];
                if (val != null && !val.IsConst) { any = true; break; }
            }
            if (!any) return;
            ladunitwvdialog.Core = unit; App.MW.DialogEnter(ladunitwvdialog);
        }
        public void ModifyEx(ILadUnit unit)
        {
            // UpdateEx runs first; a unit type without an ExView then stops here with no dialog.
            LadUnit.UpdateEx(unit); if (unit.Type.ExView == null) return;
            // Cleared first, so that the dialog makes its working copy on every opening, the same unit's too.
            ladexdialog.Core = null; ladexdialog.Core = unit; App.MW.DialogEnter(ladexdialog);
        }
        #endregion
    }
}
