/*
 * Saves a project to disk and loads it back, and marks the project modified when parts of it
 * change. Save picks the target and backup paths from the save attributes. It then writes either
 * through SR3Saver, when App.MC.UDV is set, or as a formatted file built by Save(ProjectHeader),
 * and copies the result to the backup path. Loading tries a chain of readers in a fixed order, and
 * the first that returns true wins. For a formatted file, SecurityPreload(ProjectHeader) reads the
 * name, passwords, licence lines and main-folder password, and Load(ProjectHeader) then rebuilds
 * each part by walking headers stored back to back. SaveSync, LoadSync and SaveAuthorize queue
 * tasks on App.MC.Pss, and the save and load entry points share the progress object, the
 * issecuritypreloading flag, formattedfileheader and authorize.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

using Draverio.Common;
using Draverio.Common.Files;
using Draverio.Common.Collection;
using Draverio.Common.UDVs;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Syncs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.GXWorks3;
using Draverio.Common.Programs.Authorizes;
using Draverio.Common.Programs.Planes;
using Draverio.Common.Properties;

using Draverio.Core.Libraries;
using Draverio.Core.STs;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.STs;
using Draverio.Core.Programs.Planes;
using Draverio.Core.Programs.Devices;
using Draverio.Core.Programs.Syncs;
using Draverio.Core.Progresses;

namespace Draverio.Core
{
    /// <summary>
    /// 工程
    /// </summary>
    public partial class Project : IProject
    {
        /// <summary>
        /// 通知已修动态变量类型,自动检查并
        /// </summary>
        public void NoticeModifyDataTypeToST()
        {
            // Each ISTB found during the walk is grouped under the Lad that owns its net. IvStb is
            // called only after ForEachLadUnit has returned, once per collected block. For
            // example, two CAL blocks in the same Lad give two IvStb calls on that Lad.
            var lad2stbs = new Dictionary<Core.Programs.Ladders.Lad,
                List<Common.Programs.Ladders.ISTB>>();
            // The project is marked modified and the compiled face invalidated before any block is
            // handed back.
            IsModified = true;
            InvalidateCompileFace();
            ForEachLadUnit(unit =>
            {
                // A null unit, or one whose parent is not a LadNet, is skipped, as is a net whose
                // IsUsed is false or which has no parent Lad.
                if (!(unit?.Parent is LadNet ladnet))
                    return;
                if (!ladnet.IsUsed)
                    return;
                var lad = ladnet.Parent;
                if (lad == null)
                    return;
                // Only CAL units whose Ex is an ISTB are collected. A unit with a null Type fails
                // this comparison and is skipped.
                if (unit.Type?.E != Common.Programs.Ladders.Enum_ILadUnitType.CAL)
                    return;
                if (!(unit.Ex is Common.Programs.Ladders.ISTB stb))
                    return;
                List<Common.Programs.Ladders.ISTB> stbs = null;
                // The list for a Lad is created on its first ISTB, so later blocks of the same Lad
                // join that list.
                if (!lad2stbs.TryGetValue(lad, out stbs))
                {
                    stbs = new List<Common.Programs.Ladders.ISTB>();
                    lad2stbs.Add(lad, stbs);
                }
                stbs.Add(stb);
            }, null);
            foreach (var pair in lad2stbs)
            {
                foreach (var stb in pair.Value)
                    pair.Key.IvStb(stb);
            }
        }

        /// <summary>
        /// 通知已修改ModBus
        /// </summary>
        public void NoticeModifyModbus()
        {
            // Marks the project modified, invalidates the compiled face and shows the Modbus
            // message. NoticeModifyPlane and NoticeModifyParams do not invalidate the compiled
            // face.
            IsModified = true;
            InvalidateCompileFace();
            App.MW.UnderlineMessage = Resources.Message_ModifiedModbus;
        }

        /// <summary>
        /// 通知已修改SDO
        /// </summary>
        public void NoticeModifySDOModbus()
        {
            // Takes the same three steps as NoticeModifyModbus, including its message.
            IsModified = true;
            InvalidateCompileFace();
            App.MW.UnderlineMessage = Resources.Message_ModifiedModbus;
        }

        /// <summary>
        /// 初始化,生成默认的5个面板
        /// </summary>
        public void InitializePlane()
        {
            // The existing planes are discarded and five PlaneSystem objects are built, passing
            // the numbers 1 to 5 in order. Load(ProjectHeader) numbers loaded planes the same way.
            planes.Clear();
            for (int i = 0; i < 5; i++)
            {
                var ps = new PlaneSystem(this, i + 1);
                planes.Add(ps);
            }
        }

        /// <summary>
        /// 通知已修改面板
        /// </summary>
        public void NoticeModifyPlane()
        {
            // Marks the project modified and shows the plane message. The compiled face is left as
            // it is.
            IsModified = true;
            App.MW.UnderlineMessage = Resources.Message_ModifiedPlaneSystem;
        }

        /// <summary>
        /// 添加一个面板系统
        /// </summary>
        /// <param name="ps"></param>
        public void AddPlane(IPlaneSystem ps)
        {
            // A null system is ignored.
            if (ps == null)
                return;
            planes.Add(ps as PlaneSystem);
        }

        /// <summary>
        /// 按ID排序所有面板
        /// </summary>
        public void SortPlanesById()
        {
            // The planes are copied, sorted by ascending ID and put back into the same collection
            // in that order. List.Sort is not stable, so planes with equal IDs may swap places.
            var cs = planes.ToList();
            cs.Sort((p0, p1) => p0.ID.CompareTo(p1.ID));
            planes.Clear();
            foreach (var plane in cs)
                planes.Add(plane);
        }

        /// <summary>
        /// 通知已修改PLC参数
        /// </summary>
        public void NoticeModifyParams()
        {
            // Marks the project modified and shows the parameter message. The compiled face is not
            // invalidated.
            IsModified = true;
            App.MW.UnderlineMessage = Resources.Message_ModifiedPlcParams;
        }

        /// <summary>
        /// 得到引用库的数目
        /// </summary>
        public int LibCount => libs.Count();

        /// <summary>
        /// 得到按指定编号引用的库
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ILibrary GetLib(int id)
        {
            // The id is an index into libs. With three libraries, ids 0 to 2 return a library, and
            // -1 or 3 return null.
            if (id < 0 || id >= libs.Count())
                return null;
            return libs[id];
        }

        /// <summary>
        /// 得到指定名字的梯程序库
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public Common.Libraries.Ladders.ILibLad GetLibLad(string name)
        {
            Common.Libraries.Ladders.ILibLad result = null;
            // A null or empty name returns null without a lookup, and a name missing from
            // libladdict also returns null.
            if (string.IsNullOrEmpty(name))
                return null;
            if (!libladdict.TryGetValue(name, out result))
                return null;
            return result;
        }

        /// <summary>
        /// 添加一个引用库
        /// </summary>
        /// <param name="lib"></param>
        public void AddLib(ILibrary lib)
        {
            libs.Add(lib);
        }

        /// <summary>
        /// 删除引用库
        /// </summary>
        /// <param name="lib"></param>
        public void RemoveLib(ILibrary lib)
        {
            libs.Remove(lib);
        }

        /// <summary>
        /// 保存,与当前调用线程共存亡
        /// </summary>
        public void SaveSync()
        {
            // Uses the project's current SaveAttribute.
            SaveSync(SaveAttribute);
        }

        /// <summary>
        /// 以特定属性保存,与当前调用线程共存亡
        /// </summary>
        /// <param name="attribute"></param>
        public void SaveSync(Enum_ProjectSaveAttribute attribute)
        {
            // Without LengthOnly, only one progress may run: if one already exists, the call
            // returns and nothing is queued. With LengthOnly, no progress is created and the task
            // is queued even while another progress runs.
            if ((attribute & Enum_ProjectSaveAttribute.LengthOnly) == 0)
            {
                if (progress != null)
                    return;
                // The pending end actions move from the project into the new progress and are
                // reset on the project, so they belong to this save alone.
                var _progress = new FormattedFileSaveProgress();
                _progress.EndToDo = this.ProgEndToDo;
                _progress.EndNext = this.ProgEndNext;
                this.ProgEndToDo = Enum_ProjectProgressEndToDo.None;
                this.ProgEndNext = null;
                progress = _progress;
            }
            // The save itself runs in a ProgramSaveSyncTask added to App.MC.Pss, carrying the
            // chosen attribute.
            var ts = new ProgramSaveSyncTask(this);
            ts.Attribute = attribute;
            App.MC.Pss.Add(ts);
        }

        /// <summary>
        /// 以读取文件形式,与当前线程共存亡
        /// </summary>
        public  void  LoadSync()
        {
            // Without sr3loader, a running progress blocks the call, and otherwise a
            // FormattedFileLoadProgress is created. With sr3loader, no progress is made here and
            // the task is always queued.
            if (sr3loader == null && progress != null)
                return;
            if (sr3loader == null)
                progress = new FormattedFileLoadProgress();
            // The load runs as a ProgramSyncTask of type Load whose Lad is Main.
            App.MC.Pss.Add(new ProgramSyncTask(
                Enum_IProgramSyncTask.Load)
            { Lad = this.Main });
        }

        /// <summary>
        /// 返回是否以SR3的格式,进行保存和加载,还是按SAM7000格式进行保存和加载
        /// </summary>
        /// <returns></returns>
        public bool IsSaveAsSR3Format()
        {
            // Any set App.MC.UDV selects the SR3 form. Otherwise the file name decides, ignoring
            // case: "line.SR3" gives true, and so does "linesr3", because only the last three
            // letters are checked.
            if (App.MC.UDV != null)
                return true;
            if (!string.IsNullOrEmpty(Filename)
                && Filename.EndsWith("sr3", StringComparison.CurrentCultureIgnoreCase))
                return true;
            return false;
        }

        /// <summary>
        /// 返回当前是否应该进行sr3验证的文件下载操作
        /// </summary>
        /// <returns></returns>
        public bool IsDownloadSaveAsSR3Format()
        {
            // Only a CPU whose Tranditional is true gives false. A missing Device or Cpu gives
            // true.
            if (this.Device?.Cpu?.Tranditional == true)
                return false;
            return true;
        }

        /// <summary>
        /// 保存
        /// </summary>
        public void Save()
        {
            // Uses the project's current SaveAttribute.
            Save(SaveAttribute);
        }

        /// <summary>
        /// 以特定属性保存
        /// </summary>
        /// <param name="attribute"></param>
        public void Save(Enum_ProjectSaveAttribute attribute)
        {
            // Saving while security details are being preloaded would write a project that is only
            // partly loaded, so it is skipped; its save progress is ended.
            if (IsSecurityPreloading)
            {
                // The save is skipped while SecurityPreload(string) has set issecuritypreloading;
                // Load(string) clears that flag.
                EndUnwrittenSaveProgress(attribute);
                return;
            }
            // Before anything is written, each view in App.LV, App.GXW3LV, App.STBV and App.FV
            // gets its code-back call, dispatched through App.MW.
            App.MW.DispatcherInvoke(() =>
            {
                App.LV.ForEach(_lv => _lv.StbCodeBack());
                App.GXW3LV.ForEach(_gxw3lv => _gxw3lv.StbCodeBack());
                App.STBV.ForEach(_stbv => _stbv.CodeBack());
                App.FV.ForEach(_fv => _fv.CodeBack());
            });
            // With SaveToCalnoRioIIFile, the project is also written to ssiifilename as a
            // Compact|Other formatted file, after OutputUnitsAlignmentRight. A missing directory
            // is created, and a name with no directory part skips this write.
            if ((attribute & Enum_ProjectSaveAttribute.SaveToCalnoRioIIFile) != 0)
            {
                if (!string.IsNullOrEmpty(ssiifilename))
                {
                    var directory = Path.GetDirectoryName(ssiifilename);
                    if (!string.IsNullOrEmpty(directory))
                    {
                        if (!Directory.Exists(directory))
                            Directory.CreateDirectory(directory);
                        OutputUnitsAlignmentRight();
                        SaveAsFormattedFile(ssiifilename,
                            Common.Files.FileFormat.Flags.Compact
                            | Common.Files.FileFormat.Flags.Other);
                    }
                }
                // FinishGracefully makes the ssiifilename write the whole save: the progress is
                // ended and the main file is not written.
                if ((attribute & Enum_ProjectSaveAttribute.FinishGracefully)
                    != 0)
                {
                    if (Progress is FormattedFileSaveProgress)
                    {
                        App.MW.DispatcherInvoke(() =>
                        {
                            EndSaveProgress(attribute);
                        });
                    }
                    return;
                }
            }
            // This static on LadNet is set before every main save, so it holds for each LadNet
            // written afterwards.
            Core.Programs.Ladders.LadNet.G_Save_LineWidth = 16;
            var _filename = filename;
            var _backupfilename = string.Empty;
            // SaveToBackup without SaveToMain keeps the main file as the target and copies it to
            // the backup path afterwards. SaveToBackup with SaveToMain writes straight to the
            // backup path and makes no copy. Without SaveToBackup, only the main file is written.
            if ((attribute
                & Enum_ProjectSaveAttribute.SaveToBackup) != 0
                && (attribute
                & Enum_ProjectSaveAttribute.SaveToMain) == 0)
            {
                _backupfilename = this.backupfilename;
            }
            else if ((attribute & Enum_ProjectSaveAttribute.SaveToBackup) != 0)
            {
                _filename = this.backupfilename;
            }
            // A running SaveAuthorizeProgress replaces the target with its AuthorizeFileName.
            if (Progress is SaveAuthorizeProgress)
                _filename = (Progress as SaveAuthorizeProgress).AuthorizeFileName;
            // With no main file name, the backup path becomes the target. With neither, nothing is
            // saved; the save progress is still ended.
            if (string.IsNullOrEmpty(_filename))
            {
                if (!string.IsNullOrEmpty(_backupfilename))
                    _filename = _backupfilename;
                else
                {
                    EndUnwrittenSaveProgress(attribute);
                    return;
                }
            }
            // A bare file name with no directory part ends the save and its progress.
            var _directory = Path.GetDirectoryName(_filename);
            if (string.IsNullOrEmpty(_directory))
            {
                EndUnwrittenSaveProgress(attribute);
                return;
            }
            // A missing target directory is created before writing.
            if (!Directory.Exists(_directory))
                Directory.CreateDirectory(_directory);
            App.Log.WriteDate("Save {0} to \"{1}\" and \"{2}\"",
                this.Name, _filename, _backupfilename);
            // IsModified is cleared only when SaveToBackup is absent.
            if (App.MC.UDV != null)
            {
                var udvpro = App.MC.UDV;
                if ((attribute & Enum_ProjectSaveAttribute.SaveToBackup) == 0)
                    IsModified = false;
                SaveWithUDV(udvpro);
            }
            else
            {
                if ((attribute & Enum_ProjectSaveAttribute.SaveToBackup) == 0)
                    IsModified = false;
                // The authorization file name is used again here, matching the target already
                // chosen above.
                if (Progress is SaveAuthorizeProgress)
                    SaveAsFormattedFile((Progress as SaveAuthorizeProgress).AuthorizeFileName);
                else
                    SaveAsFormattedFile(_filename);
            }
            // The backup copy is made only after the main write. If the backup name has no
            // directory part, the progress is ended and the method returns. Unlike
            // EndUnwrittenSaveProgress, this path keeps EndNext and EndToDo.
            if (!string.IsNullOrEmpty(_backupfilename))
            {
                var _backupdirectory = Path.GetDirectoryName(_backupfilename);
                if (string.IsNullOrEmpty(_backupdirectory))
                {
                    if (Progress is FormattedFileSaveProgress)
                        App.MW.DispatcherInvoke(() => { EndSaveProgress(attribute); });
                    return;
                }
                if (!Directory.Exists(_backupdirectory))
                    Directory.CreateDirectory(_backupdirectory);
                // The file just written is copied to the backup path with
                // FileExtension.CopyAndLog.
                FileExtension.CopyAndLog(_filename, _backupfilename);
            }
            // Only a FormattedFileSaveProgress is ended here. A SaveAuthorizeProgress is left
            // running.
            if (Progress is FormattedFileSaveProgress)
            {
                App.MW.DispatcherInvoke(() =>
                {
                    EndSaveProgress(attribute);
                });
            }
        }

        /// <summary>
        /// The code and authorisations of the authorisation file the project was opened from.
        /// </summary>
        private SaveAuthorizeProgress authorize;

        /// <summary>
        /// 自动保存授权文件
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="pccode"></param>
        /// <param name="authorizes"></param>
        public void SaveAuthorize(string filename, string pccode, IEnumerable<RemoteAuthorize> authorizes)
        {
            // Refuses while any progress exists. The new progress keeps only the given code and
            // authorizations, because its list is cleared before AddRange.
            if (progress != null)
                return;
            var _progress = new SaveAuthorizeProgress();
            _progress.AuthorizeFileName = filename;
            _progress.AuthorizeCode = pccode;
            _progress.Authorizes.Clear();
            _progress.Authorizes.AddRange(authorizes);
            // Save and Save(ProjectHeader) look for a SaveAuthorizeProgress in Progress to choose
            // the target file and to write the code and authorizations.
            progress = _progress;
            App.MC.Pss.Add(new ProgramSyncTask(Enum_IProgramSyncTask.SaveAuthorize)
            { Lad = this.Main });
        }

        /// <summary>
        /// 载入文件
        /// </summary>
        /// <param name="filename"></param>
        public void Load(string filename)
        {
            // With sr3loader set, loading goes through it alone. On failure, the backup state is
            // cleared and the exception rethrown. In every case the progress is ended through the
            // dispatcher and issecuritypreloading is cleared.
            if (sr3loader != null)
            {
                try { sr3loader.Load(filename); }
                catch (Exception exce)
                {
                    App.MC.IsBackupLoaded = false;
                    App.MC.BackupFile = null;
                    throw exce;
                }
                finally
                {
                    App.MW.DispatcherInvoke(() => EndProgress());
                    this.issecuritypreloading = false;
                }
                return;
            }
            // For the length of the load, IsEventFrozen on vs is set and NoticeModified2Hmi is
            // off. Both are restored in the finally block.
            vs.IsEventFrozen = true;
            NoticeModified2Hmi = false;
            try
            {
                // Readers are tried in order and the first that returns true ends the chain. If
                // all return false, Load returns without error, and the finally block still runs.
                if (LoadAsNew(filename))
                    return;
                if (LoadAsFormattedFile(filename))
                    return;
                if (LoadAsDataStream(filename))
                    return;
                if (LoadAsXml(filename))
                    return;
            }
            catch (Exception exce)
            {
                // Any failure clears the backup-load state before the exception is rethrown.
                App.MC.IsBackupLoaded = false;
                App.MC.BackupFile = null;
                throw exce;
            }
            finally
            {
                // Runs even after a failure. The name comes from the file name, so
                // "C:\p\Line1.sr3" gives "Line1".
                if (App.MitarixDrawStartInfo != null
                    && !string.IsNullOrEmpty(App.MitarixDrawStartInfo.HMIDeviceName))
                    App.MC.ChangeHMIModule(App.MitarixDrawStartInfo.HMIDeviceName);
                if (!string.IsNullOrEmpty(filename))
                    Name = Path.GetFileNameWithoutExtension(filename);
                vs.IsEventFrozen = false;
                this.NoticeModified2Hmi = true;
                this.issecuritypreloading = false;
            }
        }

        /// <summary>
        /// 以新工程载入
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public bool LoadAsNew(string filename)
        {
            // A file of at most 16 bytes that contains "New" counts as a new project and sets
            // Version to App.Version_App. A 3-byte file "New" matches, while a 17-byte file is
            // rejected without being read. Any exception, such as a missing file, gives false.
            StreamReader streamReader = null;
            try
            {
                streamReader = new StreamReader(filename);
                // The length is the byte length of the underlying stream, not a character count.
                if (streamReader.BaseStream.Length > 16)
                    return false;
                if (!streamReader.ReadToEnd().Contains("New"))
                    return false;
                Version = App.Version_App;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (streamReader != null)
                    streamReader.Close();
            }
        }

        /// <summary>
        /// 以格式化文件形式载入
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public bool LoadAsFormattedFile(string filename)
        {
            // A header left from an earlier file is dropped, so only this file's header is used.
            this.formattedfileheader = null;
            try
            {
                // With LoadFileWithoutEx set, the file is read without GB18030 text; otherwise
                // with it.
                Common.Files.FileFormat.LoadReset(
                    (loadattribute & Enum_ProjectLoadAttribute.LoadFileWithoutEx) != 0
                    ? Common.Files.FileFormat.Flags.NotGB18030
                    : Common.Files.FileFormat.Flags.GB18030);
                // LoadFile may change filename through ref. The project header is read only from a
                // file that LoadFile accepts and that IsCalnoRioIIFormattedFile recognizes.
                if (Common.Files.FileFormat.LoadFile(ref filename)
                    && Common.Files.FileFormat.IsCalnoRioIIFormattedFile)
                {
                    var fileheader = Common.Files.FileFormat.FileHeader;
                    this.formattedfileheader
                        = Common.Files.FileFormat.GetHeader(fileheader.lpProject,
                        Common.Files.FileHeaderTypes.PROJECT) as ProjectHeader;
                }
            }
            catch (Exception)
            {
                // Any exception while reading leaves no header, so the method returns false and
                // the next reader is tried.
                this.formattedfileheader = null;
            }
            if (this.formattedfileheader == null)
                return false;
            // Load(header) runs outside the try, so its exceptions reach Load(string) and are
            // rethrown there.
            Load(this.formattedfileheader);
            return true;
        }

        /// <summary>
        /// 以数据流方式载入
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public bool LoadAsDataStream(string filename)
        {
            // Always false, so Load(string) moves on to LoadAsXml.
            return false;
        }

        /// <summary>
        /// 以Xml方式载入
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public bool LoadAsXml(string filename)
        {
            // Always false, so Load(string) returns quietly when no earlier reader matched.
            return false;
        }

        /// <summary>
        /// 以格式化文本进行保存
        /// </summary>
        /// <param name="filename"></param>
        public bool SaveAsFormattedFile(string filename)
        {
            // Writes with Flags.Default.
            return SaveAsFormattedFile(filename, Common.Files.FileFormat.Flags.Default);
        }

        /// <summary>
        /// 以格式化文本进行保存
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="fileflags"></param>
        public bool SaveAsFormattedFile(string filename, Common.Files.FileFormat.Flags fileflags)
        {
            // SaveReset must come first, so the headers allocated below belong to this file only.
            Common.Files.FileFormat.SaveReset(fileflags);
            var fileheader = Common.Files.FileFormat.FileHeader;
            var locatedheaders = Common.Files.FileFormat
                .AllocHeader(Common.Files.FileHeaderTypes.PROJECT, -1);
            var project = locatedheaders.Header as ProjectHeader;
            // The file header records where the project header sits, and LoadAsFormattedFile finds
            // it again through lpProject.
            fileheader.lpProject = locatedheaders.LPHeader;
            // Exceptions from filling the header propagate. Only a failure in SaveFile is turned
            // into false.
            Save(project);
            try
            {
                Common.Files.FileFormat.SaveFile(filename);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 以UDV方式保存
        /// </summary>
        /// <param name="udvpro"></param>
        /// <returns></returns>
        protected bool SaveWithUDV(IUDVProject udvpro)
        {
            try
            {
                // The UDV file and its icon are first written into App.Path and then packed into
                // the file named by filename.
                string udvtempfile = Path.Combine(App.Path, "udv_project.udv");
                string udviconfile = Path.Combine(App.Path, "udv_icon.png");
                // A missing SR3Saver is raised as an exception, so it ends in the error message
                // below and false.
                if (this.SR3Saver == null)
                    throw new Exception("Undefined SR3Saver.");
                // If SaveIcon fails, udviconfile is set to null inside the dispatched call, and
                // the later choice of file list reads that value.
                App.MW.DispatcherInvoke(() =>
                {
                    if (!udvpro.SaveIcon(udviconfile))
                        udviconfile = null;
                    else
                        udvpro.IconUrl = "LOCAL_SR3::udv_icon.png";
                    udvpro.Save(udvtempfile);
                });
                // An Independent UDV is saved without the project. Otherwise SavePreview runs
                // first and the project is saved with the files.
                if (udvpro.Independent)
                {
                    if (udviconfile != null)
                    {
                        SR3Saver.SaveWithoutProject(filename,
                            new string[] { udvtempfile, udviconfile });
                    }
                    else
                    {
                        SR3Saver.SaveWithoutProject(filename,
                            new string[] { udvtempfile });
                    }
                }
                else
                {
                    SR3Saver.SavePreview();
                    if (udviconfile != null)
                    {
                        SR3Saver.Save(filename,
                            new string[] { udvtempfile, udviconfile });
                    }
                    else
                    {
                        SR3Saver.Save(filename,
                            new string[] { udvtempfile });
                    }
                }
                return true;
            }
            catch (Exception exce)
            {
                // A failure is shown to the user through App.MW.ShowUnder and reported as false
                // instead of being thrown.
                App.MW.DispatcherInvoke(() =>
                {
                    App.MW.ShowUnder(exce.Message,
                        Common.MessageBoxs.Enum_MessageBoxIcon.Error);
                });
                return false;
            }
            finally
            {
                // A FormattedFileSaveProgress is ended here whether the save succeeded or not.
                if (Progress is FormattedFileSaveProgress)
                {
                    App.MW.DispatcherInvoke(() =>
                    {
                        EndProgress();
                    });
                }
            }
        }

        /// <summary>
        /// Ends a save that wrote nothing. What waited for it (the close or open after "save
        /// first?", or the program's close) is dropped, not run, so no change is lost unsaved.
        /// </summary>
        void EndUnwrittenSaveProgress(Enum_ProjectSaveAttribute attribute)
        {
            // Only a FormattedFileSaveProgress is ended. Clearing EndNext and EndToDo first leaves
            // EndSaveProgress nothing to run afterwards.
            if (!(Progress is FormattedFileSaveProgress _progress)) return;
            _progress.EndNext = null;
            _progress.EndToDo = Enum_ProjectProgressEndToDo.None;
            App.MW.DispatcherInvoke(() => { EndSaveProgress(attribute); });
        }

        /// <summary>
        /// 获取密码信息
        /// </summary>
        /// <param name="filename"></param>
        public void SecurityPreload(string filename)
        {
            // issecuritypreloading stays set when this method returns. Load(string) clears it, and
            // until then Save(attribute) writes nothing.
            this.issecuritypreloading = true;
            this.NoticeModified2Hmi = false;
            try
            {
                if (this.sr3loader != null)
                {
                    // The sr3loader path shows an OtherWayLoadProgress and skips the other
                    // readers.
                    var _progress = new OtherWayLoadProgress();
                    App.MW.DispatcherInvoke(() =>
                    {
                        StartProgress(_progress);
                    });
                    sr3loader.SecurityPreload(filename);
                    return;
                }
                // Readers are tried in the same order as in Load(string). If none accepts the
                // file, an invalid-format exception is thrown.
                if (SecurityPreloadAsNew(filename))
                    return;
                if (SecurityPreloadAsFormattedFile(filename))
                    return;
                if (SecurityPreloadAsDataStream(filename))
                    return;
                if (SecurityPreloadAsXml(filename))
                    return;
                throw new Exception(Resources.Message_NotValidProjectFileFormat);
            }
            catch (Exception exce)
            {
                // Any exception is rethrown to the caller, and NoticeModified2Hmi is still
                // restored.
                throw exce;
            }
            finally
            {
                this.NoticeModified2Hmi = true;
            }
        }

        /// <summary>
        /// 以新工程方式获取密码信息
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public bool SecurityPreloadAsNew(string filename)
        {
            // Uses the same test as LoadAsNew, which also sets Version.
            return this.LoadAsNew(filename);
        }

        /// <summary>
        /// 以格式化文件形式获取密码信息
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public bool SecurityPreloadAsFormattedFile(string filename)
        {
            // A header left from an earlier file is dropped, so only this file's header is used.
            this.formattedfileheader = null;
            // A header left from an earlier file is dropped, so only this file's header is used.
            try
            {
                // Chooses the text encoding from LoadFileWithoutEx exactly as LoadAsFormattedFile
                // does.
                Common.Files.FileFormat.LoadReset(
                    (loadattribute & Enum_ProjectLoadAttribute.LoadFileWithoutEx) != 0
                    ? Common.Files.FileFormat.Flags.NotGB18030
                    : Common.Files.FileFormat.Flags.GB18030);
                // Reads the file the same way as LoadAsFormattedFile, but reads only the security
                // part of the header. formattedfileheader stays set afterwards.
                if (Common.Files.FileFormat.LoadFile(ref filename)
                    && Common.Files.FileFormat.IsCalnoRioIIFormattedFile)
                {
                    var fileheader = Common.Files.FileFormat.FileHeader;
                    formattedfileheader
                        = Common.Files.FileFormat.GetHeader(fileheader.lpProject,
                        Common.Files.FileHeaderTypes.PROJECT) as ProjectHeader;
                }
            }
            catch (Exception)
            {
                // Any exception leaves no header, so the method returns false.
                this.formattedfileheader = null;
            }
            if (this.formattedfileheader == null)
                return false;
            SecurityPreload(this.formattedfileheader);
            return true;
        }

        /// <summary>
        /// 以数据流方式获取密码信息
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public bool SecurityPreloadAsDataStream(string filename)
        {
            // Always false, so SecurityPreload(string) moves on to SecurityPreloadAsXml.
            return false;
        }

        /// <summary>
        /// 以Xml方式获取密码信息
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public bool SecurityPreloadAsXml(string filename)
        {
            // Always false, so SecurityPreload(string) throws when no earlier reader matched.
            return false;
        }

        /// <summary>
        /// 保存到Xml节点
        /// </summary>
        /// <param name="xe"></param>
        public void Save(XElement xe)
        {
        }

        /// <summary>
        /// 从Xml节点载入
        /// </summary>
        /// <param name="xe"></param>
        public void Load(XElement xe)
        {
        }

        /// <summary>
        /// 保存到文件
        /// </summary>
        /// <param name="bw"></param>
        public void Save(BinaryWriter bw)
        {
        }

        /// <summary>
        /// 从文件载入
        /// </summary>
        /// <param name="br"></param>
        public void Load(BinaryReader br)
        {
        }

        /// <summary>
        ///  获取密码信息
        /// </summary>
        /// <param name="xe"></param>
        public void SecurityPreload(XElement xe)
        {
        }

        /// <summary>
        ///  获取密码信息
        /// </summary>
        /// <param name="br"></param>
        public void SecurityPreload(BinaryReader br)
        {
        }

        /// <summary>
        /// 以特定头信息进行保存
        /// </summary>
        /// <param name="header"></param>
        public void Save(ProjectHeader header)
        {
            // The total counts programs, non-library function blocks and the Modbus and SDO
            // entries. For example, 3 programs, 2 blocks, 4 Modbus and 1 SDO entries give 10, and
            // the two loops below add one per program and block.
            var progress = Progress as FormattedFileSaveProgress;
            // The library block comes from the program's own library, not from the file.
            var savefbks = fbks.Where(_fbk => !_fbk.IsLib).ToList();
            if (progress != null)
            {
                progress.IsCalculating = true;
                progress.Total = lads.Count + savefbks.Count + modbus.Count + sdomodbus.Count;
                progress.IsCalculating = false;
            }
            // String slot 0 holds the project name, and bit 0 of the password flag holds
            // IsPasswordEnable.
            FileFormat.AllocHeaderString(header, 0, Name);
            // Only the MD5 form of the password is kept; the plain slot stays empty.
            header.dwPasswordFlag = IsPasswordEnable ? 1 << 0 : 0;
            FileFormat.AllocHeaderString(header, 1, string.Empty);
            // A project with no Device stores 0 as the device type.
            header.dwDeviceType = Device?.IdentifyCode ?? 0;
            // Each later block runs only when the header is of that version's type or one derived
            // from it, and fills that version's extra slots.
            if (header is ProjectHeader_Version_2_2_30 project2230)
                FileFormat.AllocHeaderString(project2230, 2, Filename);
            if (header is ProjectHeader_Version_2_2_46 project2246)
                project2246.stMinorAppVersion = FileFormat.GenerateVersion;
            if (header is ProjectHeader_Version_2_3_12 project2312)
                FileFormat.AllocHeaderString(project2312, 3, string.Empty);
            if (header is ProjectHeader_V3_0_3 project303)
                FileFormat.AllocHeaderString(project303, 4, MD5Password?.ToString() ?? string.Empty);
            if (header is ProjectHeader_V3_0_9 project309)
            {
                // The licence block holds the project's licence lines as it has them, encrypted
                // the way SecurityPreload decrypts them.
                project309.lpLicense = -1;
                // The licence lines are joined as "Key=Value" with newlines: {A:1, B:2} becomes
                // "A=1\nB=2" before UTF-8 encoding and Encrypt. lpLicense stays -1 when there are
                // no lines.
                if (LicenseAttributes.Count > 0)
                {
                    var bytes = Encrypt(Encoding.UTF8.GetBytes(string.Join("\n",
                        LicenseAttributes.Select(_pair => $"{_pair.Key}={_pair.Value}"))));
                    // The licence header is sized as MaxHeaderSize plus the encrypted byte count,
                    // so the data fits after the fixed part.
                    var located = FileFormat.AllocHeader(FileHeaderTypes.License,
                        new LicenceHeader_V3_0_8().MaxHeaderSize + bytes.Length);
                    ((LicenceHeader_V3_0_8)located.Header).dwData = bytes;
                    project309.lpLicense = located.LPHeader;
                }
            }
            if (header is ProjectHeader_V3_0_62 project306)
            {
                // Stores whether the PC key code is used and the code itself in slot 5, with an
                // empty string for a null code.
                project306.dwPCCodeUsed = IsPCKeyCodeEnable ? 1 : 0;
                FileFormat.AllocHeaderString(project306, 5, PCKeyCode ?? string.Empty);
            }
            // An authorisation file carries the code and authorisations of its save; a file
            // opened with them keeps them when saved again.
            (Progress as SaveAuthorizeProgress ?? authorize)?.Save(header);
            // Programs and function blocks are allocated back to back, so Load steps from the
            // first of each by HeaderSize.
            var ladheaders = lads.Select(_lad => FileFormat.AllocHeader(FileHeaderTypes.LadderDiagram)).ToArray();
            // An empty list stores count 0 and location -1.
            header.dwDiagramCount = ladheaders.Length;
            header.lpDiagram = ladheaders.FirstOrDefault()?.LPHeader ?? -1;
            for (int i = 0; i < ladheaders.Length; i++)
            {
                lads[i].Save((LadderDiagramHeader)ladheaders[i].Header);
                if (progress != null)
                    progress.Saved++;
            }
            // Only non-library function blocks are written, using the savefbks list built above.
            var fbkheaders = savefbks.Select(_fbk => FileFormat.AllocHeader(FileHeaderTypes.FuncBlock)).ToArray();
            header.dwFuncBlockCount = fbkheaders.Length;
            header.lpFuncBlock = fbkheaders.FirstOrDefault()?.LPHeader ?? -1;
            for (int i = 0; i < fbkheaders.Length; i++)
            {
                savefbks[i].Save((FuncBlockHeader)fbkheaders[i].Header);
                if (progress != null)
                    progress.Saved++;
            }
            // Each of these parts gets one header whose location is stored in the project header.
            // Load(ProjectHeader) reads each one only when its location is 0 or more.
            var located1 = FileFormat.AllocHeader(FileHeaderTypes.ValueManager);
            header.lpValueManager = located1.LPHeader;
            vs.Save((ValueManagerHeader)located1.Header);
            located1 = FileFormat.AllocHeader(FileHeaderTypes.ValElemSystem);
            header.lpValElemSystem = located1.LPHeader;
            ves.Save((ValElemSystemHeader)located1.Header);
            located1 = FileFormat.AllocHeader(FileHeaderTypes.ValInitSystem);
            header.lpValInitSystem = located1.LPHeader;
            vis.Save((ValInitSystemHeader)located1.Header);
            located1 = FileFormat.AllocHeader(FileHeaderTypes.Monitor);
            header.lpMonitor = located1.LPHeader;
            vms.Save((MonitorHeader)located1.Header);
            located1 = FileFormat.AllocHeader(FileHeaderTypes.ValueLine);
            header.lpValueLine = located1.LPHeader;
            vps.Save((ValueLineHeader)located1.Header);
            located1 = FileFormat.AllocHeader(FileHeaderTypes.ValueBoard);
            header.lpValueBoard = located1.LPHeader;
            vbs.Save((ValueBoardHeader)located1.Header);
            located1 = FileFormat.AllocHeader(FileHeaderTypes.StringMonitorCore);
            header.lpStringMonitor = located1.LPHeader;
            ss.Save((StringMonitorCoreHeader)located1.Header);
            located1 = FileFormat.AllocHeader(FileHeaderTypes.ProjectParams);
            header.lpParams = located1.LPHeader;
            para.Save((ProjectParamsHeader)located1.Header);
            // Planes and PLS blocks are written like programs: their count, the first location and
            // headers back to back.
            var planeheaders = planes.Select(_plane => FileFormat.AllocHeader(FileHeaderTypes.PolylineSystem)).ToArray();
            header.dwPolylineSystemCount = planeheaders.Length;
            header.lpPolylineSystem = planeheaders.FirstOrDefault()?.LPHeader ?? -1;
            for (int i = 0; i < planeheaders.Length; i++)
                planes[i].Save((PolylineSystemHeader)planeheaders[i].Header);
            var pbkheaders = pbks.Select(_pbk => FileFormat.AllocHeader(FileHeaderTypes.PLSBlock)).ToArray();
            header.dwPLSBlockCount = pbkheaders.Length;
            header.lpPLSBlock = pbkheaders.FirstOrDefault()?.LPHeader ?? -1;
            for (int i = 0; i < pbkheaders.Length; i++)
                pbks[i].Save((PLSBlockHeader)pbkheaders[i].Header);
            // The Modbus, SDO and mc parts write into the project header themselves.
            modbus.Save(header);
            sdomodbus.Save(header);
            mc?.Save(header);
            // The folders of the project tree and their passwords.
            App.MW.ProjTreeSaveFile(header);
        }

        /// <summary>
        /// 以特定头信息进行加载
        /// </summary>
        /// <param name="header"></param>
        public void Load(ProjectHeader header)
        {
            // Load progress is measured in bytes: ByteLength is the total header size, ByteLoaded
            // moves forward with the header locations, and ByteLoaded equals ByteLength at the
            // end.
            var progress = Progress as FormattedFileLoadProgress;
            if (progress != null)
                progress.ByteLength = FileFormat.FileHeader.dwHeadersSize;
            // The file name stays the one the project was opened from; the header's is where it
            // was saved last.
            var _filename = Filename;
            // SecurityPreload may replace Filename with the one stored in the header, so the
            // earlier name is put back whenever there was one.
            SecurityPreload(header);
            if (!string.IsNullOrEmpty(_filename))
                Filename = _filename;
            // A device code that Device.Get does not know falls back to the first device in the
            // list.
            Device = Programs.Devices.Device.Get(header.dwDeviceType) ?? Programs.Devices.Device.List.FirstOrDefault();
            if (header.lpParams >= 0)
                para.Load((ProjectParamsHeader)FileFormat.GetHeader(header.lpParams, FileHeaderTypes.ProjectParams));
            // Planes are replaced only when the file has at least one. Otherwise the existing
            // planes, such as the five from InitializePlane, are kept.
            if (header.dwPolylineSystemCount > 0)
            {
                planes.Clear();
                int lpplane = header.lpPolylineSystem;
                for (int i = 0; i < header.dwPolylineSystemCount; i++)
                {
                    var planeheader = (PolylineSystemHeader)FileFormat.GetHeader(lpplane, FileHeaderTypes.PolylineSystem);
                    var plane = new PlaneSystem(this, i + 1);
                    plane.Load(planeheader);
                    planes.Add(plane);
                    // The next plane header starts right after this one, because Save allocated
                    // them back to back.
                    lpplane += planeheader.HeaderSize;
                }
            }
            if (progress != null)
                progress.ByteLoaded = header.lpValueManager;
            if (header.lpValueManager >= 0)
                vs.Load((ValueManagerHeader)FileFormat.GetHeader(header.lpValueManager, FileHeaderTypes.ValueManager));
            // The programs loaded replace those the project was created with. The one marked as
            // main becomes Main.
            foreach (var _lad in lads.ToList())
            {
                // The loop runs over a copy of the list. Each old program is unregistered and
                // disposed before the list is cleared.
                ValInfoUnregist(_lad);
                _lad.Dispose();
            }
            lads.Clear();
            int lplad = header.lpDiagram;
            // Headers are stepped through by size: with lpDiagram 100 and a first HeaderSize of
            // 40, the second program is read at 140.
            for (int i = 0; i < header.dwDiagramCount; i++)
            {
                if (progress != null)
                    progress.ByteLoaded = lplad;
                var ladheader = (LadderDiagramHeader)FileFormat.GetHeader(lplad, FileHeaderTypes.LadderDiagram);
                var lad = new Core.Programs.Ladders.Lad(this, false);
                lad.Load(ladheader);
                lads.Add(lad);
                // If several programs are marked main, the last one read becomes Main.
                if (lad.IsMain)
                    Main = lad;
                lplad += ladheader.HeaderSize;
            }
            // When main is not among the loaded programs, for example with zero programs, a new
            // main Lad is created and put first.
            if (!lads.Contains(main))
            {
                main = new Core.Programs.Ladders.Lad(this, true);
                lads.Insert(0, main);
            }
            // Library function blocks are kept, matching Save, which leaves them out of the file.
            // All others are replaced by those in the file.
            foreach (var _fbk in fbks.Where(_fbk => !_fbk.IsLib).ToList())
                fbks.Remove(_fbk);
            int lpfbk = header.lpFuncBlock;
            for (int i = 0; i < header.dwFuncBlockCount; i++)
            {
                var fbkheader = (FuncBlockHeader)FileFormat.GetHeader(lpfbk, FileHeaderTypes.FuncBlock);
                var fbk = new Core.Programs.FuncBlocks.FuncBlock(this);
                fbk.Load(fbkheader);
                fbks.Add(fbk);
                lpfbk += fbkheader.HeaderSize;
            }
            // Each of these parts is read only when its header location is 0 or more, and
            // otherwise keeps its current contents.
            if (header.lpValElemSystem >= 0)
                ves.Load((ValElemSystemHeader)FileFormat.GetHeader(header.lpValElemSystem, FileHeaderTypes.ValElemSystem));
            if (header.lpValInitSystem >= 0)
                vis.Load((ValInitSystemHeader)FileFormat.GetHeader(header.lpValInitSystem, FileHeaderTypes.ValInitSystem));
            if (header.lpMonitor >= 0)
                vms.Load((MonitorHeader)FileFormat.GetHeader(header.lpMonitor, FileHeaderTypes.Monitor));
            if (header.lpValueLine >= 0)
                vps.Load((ValueLineHeader)FileFormat.GetHeader(header.lpValueLine, FileHeaderTypes.ValueLine));
            if (header.lpValueBoard >= 0)
                vbs.Load((ValueBoardHeader)FileFormat.GetHeader(header.lpValueBoard, FileHeaderTypes.ValueBoard));
            if (header.lpStringMonitor >= 0)
                ss.Load((StringMonitorCoreHeader)FileFormat.GetHeader(header.lpStringMonitor, FileHeaderTypes.StringMonitorCore));
            // PLS blocks are always cleared, even when the file has none, unlike planes.
            pbks.Clear();
            int lppbk = header.lpPLSBlock;
            for (int i = 0; i < header.dwPLSBlockCount; i++)
            {
                var pbkheader = (PLSBlockHeader)FileFormat.GetHeader(lppbk, FileHeaderTypes.PLSBlock);
                var pbk = new Core.Programs.PlsBlocks.PlsBlockImage(this, string.Empty);
                pbk.Load(pbkheader);
                pbks.Add(pbk);
                lppbk += pbkheader.HeaderSize;
            }
            modbus.Load(header);
            sdomodbus.Load(header);
            mc?.Load(header);
            // authorize is kept only when the header carries authorization data. The next Save
            // writes it back when no SaveAuthorizeProgress is running.
            authorize = new SaveAuthorizeProgress();
            if (!authorize.Load(header))
                authorize = null;
            // Registration runs once, after every part of the project has been loaded.
            ValInfoRegist();
            if (progress != null)
                progress.ByteLoaded = progress.ByteLength;
        }

        /// <summary>
        /// 以特定头信息进行密码加载
        /// </summary>
        /// <param name="header"></param>
        public void SecurityPreload(ProjectHeader header)
        {
            // Headers of version 2.3.12 or later supply versionbarrierreason.
            if (header is ProjectHeader_Version_2_3_12 project2312)
            {
                this.versionbarrierreason
                    = Common.Files.FileFormat.GetString(project2312.spWhyVer);
            }
            // Version comes from the file header's file version, and MinorVersion comes from the
            // project header when it has one.
            Version = Common.Files.FileFormat.FileHeader.stFileVersion.ToAppVersion();
            if (header is ProjectHeader_Version_2_2_46 project2246)
                MinorVersion = project2246.stMinorAppVersion.ToAppVersion();
            if (header is ProjectHeader_Version_2_2_30 project2230)
            {
                // Load(ProjectHeader) puts back the previous Filename after this call whenever
                // there was one.
                Filename = Common.Files.FileFormat
                    .GetString(project2230.spFilename);
            }
            Name = Common.Files.FileFormat.GetString(header.spName);
            // Only bit 0 of the flag is read, matching Save(ProjectHeader).
            IsPasswordEnable = (header.dwPasswordFlag
                & (1 << 0)) != 0;
            // From 3.0.3 on, the stored MD5 text is parsed. Older headers have their password
            // string wrapped in a new MD5String.
            if (header is ProjectHeader_V3_0_3 project303)
            {
                MD5Password = MD5String.Parse(Common.Files.FileFormat
                    .GetString(project303.spMd5Password));
            }
            else
            {
                MD5Password = new MD5String(Common.Files.FileFormat
                    .GetString(header.spPassword));
            }
            if (header is ProjectHeader_V3_0_9 project309)
            {
                var licence = Common.Files.FileFormat.GetHeader(project309.lpLicense,
                    FileHeaderTypes.LICENCE) as Draverio.Common.Files.LicenceHeader_V3_0_8;
                // LicenseAttributes is cleared only when the file has a licence header; otherwise
                // its current entries stay.
                if (licence != null)
                {
                    var bytes = Decrypt(licence.dwData);
                    // Empty lines are dropped. Each line is split at its first '=' and both sides
                    // are trimmed, so " A = x=y " gives key "A" and value "x=y". A line without
                    // '=' is skipped.
                    var licencearray
                        = Encoding.UTF8.GetString(bytes).Split(
                             new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    this.LicenseAttributes.Clear();
                    foreach (var licencestr in licencearray)
                    {
                        var index = licencestr.IndexOf('=');
                        if (index >= 0)
                        {
                            var key = licencestr.Substring(0, index).Trim();
                            var value = licencestr.Substring(index + 1).Trim();
                            this.LicenseAttributes.Add(key, value);
                        }
                    }
                }
            }
            if (header is ProjectHeader_V3_0_62 project306)
            {
                // Any value above 0 turns the PC key code on.
                IsPCKeyCodeEnable = project306.dwPCCodeUsed > 0;
                PCKeyCode = Common.Files.FileFormat.GetString(project306.spPCCode);
            }
            if (header is ProjectHeader_Version_2_2_46 project2246folder)
            {
                // The main-folder password state is reset before the search, so a file without a
                // matching folder leaves no password and the folder accepted.
                int lpfolder = project2246folder.lpFolder;
                MainProgramFolderPassword = null;
                IsMainProgramFolderPasswordEnabled = false;
                IsMainProgramFolderPasswordAccepted = true;
                for (int i = 0; i < project2246folder.dwFolderCount; i++)
                {
                    var folderheader = (FolderHeader_Version_2_2_46)Common.Files.FileFormat
                        .GetHeader(lpfolder, FileHeaderTypes.FOLDER);
                    // Save allocates the folder headers back to back (ProjTree.Save).
                    lpfolder += folderheader.HeaderSize;
                    var path = Common.Files.FileFormat.GetString(folderheader.spPath);
                    // A match needs exactly two dots in the path and one of the two main-program
                    // suffixes, as in "Proj.Program.Main program".
                    if (path.Count(c => c == '.') == 2)
                    {
                        if (path.EndsWith("程序.主程序") || path.EndsWith("Program.Main program"))
                        {
                            var password = new MD5String();
                            var enable = folderheader.dwPasswordEnable > 0;
                            if (folderheader is FolderHeader_V3_0_3)
                            {
                                password = MD5String.Parse(Common.Files.FileFormat.GetString(
                                    ((FolderHeader_V3_0_3)folderheader).spMd5Password));
                            }
                            else
                            {
                                password = new MD5String(Common.Files.FileFormat.GetString(
                                    folderheader.spPassword));
                            }
                            MainProgramFolderPassword = password;
                            IsMainProgramFolderPasswordEnabled = enable;
                            // A main folder protected by a password starts not accepted. If
                            // several folders match, the last one decides.
                            IsMainProgramFolderPasswordAccepted = !enable;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 加载Ssii之后的Sbr功能块
        /// </summary>
        public void LoadSbr()
        {
            // Units are gathered per net by program type. Stl and Fbd nets give the LadUnit of
            // each child that has one, and any other type gives an empty list.
            foreach (var lad in this.lads)
            {
                foreach (var ladnet in lad.Nets)
                {
                    IList<ILadUnit> units = new List<ILadUnit>();
                    switch (ladnet.ProgType)
                    {
                        case Enum_ProgramType.Lad:
                            units = ladnet.GetAll().ToList();
                            break;
                        case Enum_ProgramType.Stl:
                            units = ladnet.StlNet.Children
                                .Where(unit => unit?.LadUnit != null)
                                .Select(unit => unit.LadUnit).Cast<ILadUnit>().ToList();
                            break;
                        case Enum_ProgramType.Fbd:
                            units = ladnet.FbdNet.GetAll()
                                .Where(unit => unit?.LadUnit != null)
                                .Select(unit => unit.LadUnit).ToList();
                            break;
                    }
                    // After UpdateEx, each HSCS extension in the net gets IvAfterLadAll. Once all
                    // nets of a program are done, LoadAfterAllLad runs for that program.
                    Core.Programs.Ladders.LadUnit.UpdateEx(units);
                    foreach (var unit in units)
                    {
                        if (unit?.Ex is Core.Programs.Ladders.LadExs.HSCSs.HSCS hscs)
                            hscs.IvAfterLadAll();
                    }
                }
                lad.LoadAfterAllLad();
            }
        }

        /// <summary>
        /// Shows a TranslatorProgress through the dispatcher and queues a Load task carrying that
        /// progress and main. Unlike LoadSync, it does not check for a running progress.
        /// </summary>
        public void LoadOtherCorpo(Common.Translators.IOtherCorpoTranslator translator)
        {
            var _progress = new Progresses.TranslatorProgress(translator);
            App.MW.DispatcherInvoke(() =>
            {
                StartProgress(_progress);
            });
            var ts = new ProgramSyncTask(Enum_IProgramSyncTask.Load);
            ts.Lad = this.main;
            ts.Progress = _progress;
            App.MC.Pss.Add(ts);
        }
    }
}
