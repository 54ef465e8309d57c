/*
 * Decrypts an SR3 project file and loads its contents into the application's current project. The
 * decrypted bytes are written out as a 7z archive and unpacked into a folder. The string table and
 * the schema table in that folder are built first, because every object file is decoded through
 * them. Callers run SecurityPreload, which decrypts, unpacks, builds the tables, reads password
 * items and collects udv attachments, and returns the folder; then Load1, which reads every
 * .object file and sends it by schema entry name to the typed Load overloads; then Load2, which
 * deletes the folder. The worddict and schedict fields carry state between these calls, so Load1
 * must run on the same loader after SecurityPreload. Each typed Load walks the named Items of one
 * object, sets the matching properties and skips names it does not know.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;


namespace Draverio.Files.SR3
{
    using Common;
    using Common.Collection;
    using Common.IO;
    using Common.Programs.Ladders;
    using Common.Programs.SFCs;
    using Core;
    using Core.Programs.Devices;
    using Core.Programs.Ladders;
    using Core.Programs.Ladders.LadExs.TECAMs;
    using Core.Programs.Modbuses;
    using Common.Programs.FBDs;
    using Core.Programs.FBDs;
    using Core.Programs.FBDs.FbdUnits;
    using Core.Programs.FuncBlocks;
    using Core.Programs.Planes;
    using Core.Programs.STLs;
    using Core.Programs.SFCs;
    using Core.Programs.Values;
    using Files;
    using Common.Files;
    using Core.MotionControls;
    using System.Runtime.Serialization.Formatters.Binary;

    /// <summary>
    /// SR3 Project数据文件加载器。
    /// \~chinese SR3 Project数据文件加载器。
    /// </summary>    
    public class SR3ProjectLoader
    {
        /// <summary>
        /// Built by SecurityPreload from the unpacked string table. It is passed to every
        /// SR3FileObject.Load and to the schema table, so it stays null until SecurityPreload has
        /// run.
        /// </summary>
        private SR3WordDictionary worddict;
        /// <summary>
        /// \~chinese 获取文本表。
        /// </summary>
        public SR3WordDictionary WordDict { get { return worddict; } }

        /// <summary>
        /// Built by SecurityPreload. It maps each object's ArchivableKey to a schema entry, and
        /// that entry's Name picks the loader. Load1 and Load(obj, FuncBlock) read it, so both need
        /// SecurityPreload first.
        /// </summary>
        private SR3SchemaDictionary schedict;
        /// <summary>
        /// \~chinese 获取文档模式表。
        /// </summary>
        public SR3SchemaDictionary ScheDict { get { return schedict; } }

        /// <summary>
        /// When true, SecurityPreload skips the project and folder objects but still collects udv
        /// attachments, and Load1 returns without reading anything.
        /// </summary>
        private bool notloadproject;
        /// <summary>
        /// \~chinese 获取或设置是否加载项目档案。
        /// </summary>
        public bool NotLoadProject { get { return notloadproject; } set { notloadproject = value; } }

        /// <summary>
        /// \~chinese 判断文件是否能加载。
        /// </summary>
        /// <param name="filename">\~chinese 文件名。</param>
        /// <returns>\~chinese 是否可以加载。</returns>
        public bool Assert(string filename)
        {
            // A fresh decryptor answers alone, so this check reads no state of the loader and can
            // run before SecurityPreload.
            SR3ProjectDecryptor decryptor = new SR3ProjectDecryptor();
            return decryptor.Assert(filename);
        }

        /// <summary>
        /// \~chinese 预读密码项。
        /// </summary>
        /// <param name="filename">\~chinese 文件名。</param>
        /// <param name="prog">\~chinese 进度信息记录到的目标。</param>
        /// <param name="attacheds">\~chinese 附属文件清单记录到的目标。</param>
        /// <returns>\~chinese 解压文件夹。</returns>
        public string SecurityPreload(string filename, IProjectWritableProgress prog, IList<FileAttached> attacheds)
        {
            // The password and version items are written into the application's current project,
            // not into a new object.
            Project pro = App.MC.Pro as Project;
            string folderfile = Path.GetDirectoryName(filename);
            // Finds a free archive name beside the source file: "_Archive.7z", then
            // "_Archive(1).7z", "_Archive(2).7z" and so on, so no existing file is overwritten.
            string zippath = Path.Combine(folderfile, "_Archive.7z");
            int zipi = 0;
            while (File.Exists(zippath))
            {
                zippath = Path.Combine(folderfile, string.Format("_Archive({0}).7z", ++zipi));
            }
            SR3ProjectDecryptor decryptor = new SR3ProjectDecryptor();
            prog.SetValue(10.0);
            // Decryption is the first step that can fail; no archive file has been created at this
            // point.
            Stream fsraw = decryptor.DecryptFile(filename);
            // A null stream means the file could not be decrypted or the password was not given.
            if (fsraw == null)
            {
                throw new Exception("非法的文件。");
            }
            // The whole decrypted stream is buffered in memory and written out as an archive file,
            // because UnarchiveLocal takes a path rather than a stream.
            byte[] buf = new byte[fsraw.Length];
            fsraw.Read(buf, 0, buf.Length);
            fsraw.Close();
            prog.SetValue(15.0);
            FileStream fs = File.Create(zippath);
            fs.Write(buf, 0, buf.Length);
            fs.Close();
            prog.SetValue(20.0);
            // The unpacked folder must exist before the loader goes on; if it is missing, the load
            // stops with the same exception as an undecryptable file, and the archive file is left
            // behind.
            string unzipdir = FileHelper.UnarchiveLocal(zippath);
            if (!Directory.Exists(unzipdir))
            {
                throw new Exception("非法的文件。");
            }
            // Both auxiliary tables are expected in the top level of the unpacked folder. The
            // string table is built before the schema table because the schema table takes
            // worddict as input.
            string worddictfile = Path.Combine(unzipdir, "__shared_data_storage_string_table__.auxiliary");
            string scheduledictfile = Path.Combine(unzipdir, "__shared_data_storage_schema_table__.auxiliary");
            // Directory.GetFiles lists only the top level of the folder, so object files in
            // subfolders are never visited.
            string[] files = Directory.GetFiles(unzipdir).ToArray();
            // The string table fills the progress range 20 to 30 and the schema table fills 30 to
            // 40; a perc of 0.5 reports 25 here and 35 below.
            worddict = new SR3WordDictionary(worddictfile, (perc) =>
            {
                prog.SetValue(20.0 + perc * 10.0);
            });
            schedict = new SR3SchemaDictionary(scheduledictfile, worddict, (perc) =>
            {
                prog.SetValue(30.0 + perc * 10.0);
            });
            foreach (var file in files)
            {
                // Reset on each pass so the finally blocks below never close a stream left from an
                // earlier file.
                fs = null;
                // 对于Project对象
                // 读取密码项等。
                if (!this.notloadproject && file.EndsWith("project.object", StringComparison.CurrentCultureIgnoreCase))
                {
                    try
                    {
                        fs = File.OpenRead(file);
                        // Read with an empty context and a progress callback that does nothing, so
                        // progress stays at 40 while files are scanned.
                        var fileobj = SR3FileObject.Load(new BinaryReader(fs), null, null, string.Empty, worddict, schedict,
                            (_perc) => { });
                        // A continue here still runs the finally block, so the stream is closed
                        // before the next file.
                        if (null == fileobj) continue;
                        var schetableent = null as SR3SchemaTableEntry;
                        if (!schedict.Entries.TryGetValue(fileobj.ArchivableKey, out schetableent))
                        {
                            continue;
                        }
                        if (schetableent.Name == "Project")
                        {
                            this.SecurityPreload(fileobj, pro);
                        }                        
                    }
                    catch (Exception exce)
                    {
                        // The error is shown through the main window's dispatcher and the loop
                        // moves on, so one bad object does not stop the scan of the other files.
                        App.MW.DispatcherInvoke(() => App.MW.ShowUnder(exce.Message, Common.MessageBoxs.Enum_MessageBoxIcon.Error));
                    }
                    finally
                    {
                        if (null != fs) fs.Close();
                    }
                }
                // 对于文件夹信息
                // 读取密码项等。
                if (!this.notloadproject && file.EndsWith("folders.object", StringComparison.CurrentCultureIgnoreCase))
                {
                    try
                    {
                        fs = File.OpenRead(file);
                        SR3FileObject fileobj = SR3FileObject.Load(new BinaryReader(fs), null, null, string.Empty, worddict, schedict,
                            (_perc) => { });
                        if (null == fileobj) continue;
                        var schetableent = null as SR3SchemaTableEntry;
                        if (!schedict.Entries.TryGetValue(fileobj.ArchivableKey, out schetableent))
                        {
                            continue;
                        }
                        if (schetableent.Name == "FolderList")
                        {
                            this.SecurityPreloadFolder(fileobj, pro);
                        }                        
                    }
                    catch (Exception exce)
                    {
                        App.MW.DispatcherInvoke(() => App.MW.ShowUnder(exce.Message, Common.MessageBoxs.Enum_MessageBoxIcon.Error));
                    }
                    finally
                    {
                        if (null != fs) fs.Close();
                    }
                } // 对于udv文件。
                // Any file whose name ends in udv is recorded as an attachment, whether or not
                // notloadproject is set.
                if (file.EndsWith("udv", StringComparison.CurrentCultureIgnoreCase))
                {
                    FileAttached attached = new FileAttached(Enum_FileAttached.ValAutoCorrespondent, file);
                    attacheds.Add(attached);
                }
            }
            // Only the temporary archive is removed. The unpacked folder is returned and stays on
            // disk until Load2 deletes it.
            File.Delete(zippath);
            return unzipdir;
        }

        /// <summary>
        /// \~chinese 加载文本信息到当前项目。
        /// </summary>
        /// <param name="unzipdir">\~chinese 解压缩的目录。</param>
        /// <param name="prog">\~chinese 进度信息记录到的目标。</param>
        public void Load1(string unzipdir, IProjectWritableProgress prog)
        {
            // Nothing is read when project loading is off, but the caller still needs Load2 to
            // remove the unpacked folder.
            if (this.notloadproject) return;
            Project pro = App.MC.Pro as Project;
            // Only .object files are dispatched; the .auxiliary tables were already read in
            // SecurityPreload.
            string[] objfiles = Directory.GetFiles(unzipdir).Where(_file => _file.EndsWith(".object", StringComparison.CurrentCultureIgnoreCase)).ToArray();
            int objdone = 0;
            // The motion-control object is read last: the project object sets the device, whose
            // change rebuilds the hardware modules (Project's device setter).
            SR3FileObject mcobj = null;
            foreach (var file in objfiles)
            {
                FileStream fs = null;
                try
                {
                    fs = File.OpenRead(file);
                    SR3FileObject fileobj = SR3FileObject.Load(new BinaryReader(fs), null, null, string.Empty, worddict, schedict, (_perc) =>
                    {
                        // Progress from 40 to 80 is shared evenly across the object files. With 4
                        // files, the third file (objdone 2) at half way (perc 0.5) reports 40 +
                        // 2.5 / 4 × 40 = 65.
                        prog.SetValue(40.0 + (objdone + _perc * 1.0) / objfiles.Count() * 40.0);
                    });
                    if (null == fileobj) continue;
                    var schetableent = null as SR3SchemaTableEntry;
                    if (!schedict.Entries.TryGetValue(fileobj.ArchivableKey, out schetableent)) { continue; }
                    // The schema entry name, not the file name, decides which overload reads the
                    // object; names without a case are skipped.
                    switch (schetableent.Name)
                    {
                        case "Project":
                            Load(fileobj, pro);
                            break;
                        case "Program":
                        case "ProgramSfc":
                            // A temporary Lad reads only the header through PreviewLoad to learn
                            // IsMain. The main program is then loaded into the existing pro.Main
                            // and the temporary one is disposed. Any other program is loaded fully
                            // and then added through the dispatcher.
                            Lad lad = new Lad(pro, false);
                            PreviewLoad(fileobj, lad);
                            if (lad.IsMain)
                            {
                                lad.Dispose();
                                lad = pro.Main;
                                Load(fileobj, lad);
                            }
                            else
                            {
                                Load(fileobj, lad);
                                App.MW.DispatcherInvoke(() => pro.AddLad(lad));
                            }
                            break;
                        case "FunctionBlock":
                            // A new function block is filled first and added to the project
                            // through the dispatcher afterwards.
                            FuncBlock fbk = new FuncBlock(pro);
                            Load(fileobj, fbk);
                            App.MW.DispatcherInvoke(() => pro.AddFbk(fbk));
                            break;
                        case "ModbusSystem":
                            // The Modbus, SDO Modbus and value systems already exist on the
                            // project, so they are loaded in place rather than created.
                            Load(fileobj, pro.Modbus);
                            break;
                        case "SDOModbusSystem":
                            Load(fileobj, pro.SDOModbus);
                            break;
                        case "ValueSystem":
                            Load(fileobj, pro.VS);
                            break;
                        case "ValueElementSystem":
                            Load(fileobj, pro.VES);
                            break;
                        case "ValueInitializeSystem":
                            Load(fileobj, pro.VIS);
                            break;
                        case "ValueMonitorSystem":
                            Load(fileobj, pro.VMS);
                            break;
                        case "PlaneSystem":
                            // Created with ID -1. Load then sets the stored ID, and the sort in
                            // the finally block orders the planes by that ID.
                            PlaneSystem ps = new PlaneSystem(pro, -1);
                            Load(fileobj, ps);
                            pro.AddPlane(ps);
                            break;
                        case "FolderList":
                            LoadFolder(fileobj);
                            break;
                        case "MotionControl":
                            // Kept aside and loaded after the loop, once the project object has
                            // set the device.
                            mcobj = fileobj;
                            break;
                        default:
                            break;
                    }
                }
                catch (Exception exce)
                {
                    App.MW.DispatcherInvoke(() => App.MW.ShowUnder(exce.Message, Common.MessageBoxs.Enum_MessageBoxIcon.Error));
                }
                finally
                {
                    // Runs after every file, including files that fail or are skipped. objdone
                    // counts those files too, so progress still reaches 80.
                    pro.SortPlanesById();
                    if (null != fs) fs.Close();
                    objdone++;
                }
            }
            // The motion-control object is loaded only if one was found and the project's MC is a
            // ProjectMC. Errors are reported the same way as in the loop.
            try { if (mcobj != null && pro.MC is ProjectMC mc) Load(mcobj, mc); }
            catch (Exception exce) { App.MW.DispatcherInvoke(() => App.MW.ShowUnder(exce.Message, Common.MessageBoxs.Enum_MessageBoxIcon.Error)); }
        }
        /// <summary>
        /// \~chinese 删除临时文件。
        /// </summary>
        /// <param name="unzipdir">\~chinese 解压缩的目录。</param>
        public void Load2(string unzipdir)
        {
            // 将解压出来的文件删除。
            Directory.Delete(unzipdir, true);
        }

        /// <summary>
        /// Copies the name, the file name, both versions, the version barrier reason and the
        /// password and PC key items into the project. It does not set the device or the password
        /// parameter block, so the password can be checked before the full load. Items with other
        /// names are ignored.
        /// </summary>
        internal void SecurityPreload(SR3FileObject obj, Project pro)
        {
            foreach (SR3FileObject item in obj.Items)
            {
                switch (item.Name)
                {
                    case "Name":
                        pro.Name = item.GetString();
                        break;
                    case "Filename":
                        pro.Filename = item.GetString();
                        break;
                    case "Version":
                        pro.Version = LoadVersion(item);
                        break;
                    case "MinorSupportVersion":
                        pro.MinorVersion = LoadVersion(item);
                        break;
                    case "MinorSupportReason":
                        pro.VersionBarrierReason = item.GetString();
                        break;
                    // 安全项
                    case "IsPasswordEnable":
                        pro.IsPasswordEnable = item.GetBoolean();
                        break;
                    case "Password":
                        // The stored text is parsed into an MD5String and kept as a hash, not as
                        // the password text.
                        pro.MD5Password = MD5String.Parse(item.GetString());
                        break;
                    case "IsPCKeyCodeEnable":
                        pro.IsPCKeyCodeEnable = item.GetBoolean();
                        break;
                    case "PCKeyCode":
                        pro.PCKeyCode = item.GetString();
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the object in three passes. First it looks only for CompanyStyle, because the
        /// style change must happen before the other fields. Then it sets the named fields. Last,
        /// if no device matched by name, it looks the device up by identify code.
        /// </summary>
        internal void Load(SR3FileObject obj, Project pro)
        {
            // 寻找任何可能的公司风格设置
            foreach (var item in obj.Items)
            {
                if (item.Name == "CompanyStyle")
                {
                    // The stored int is cast to the style enum. If several CompanyStyle items
                    // exist, each is applied in turn and the last one stays.
                    App.MC.GS.CompanyStyle = (Enum_CompanyStyle)item.GetInt();
                    // 转换前需使用finalize回复原始图符。
                    App.MC.ProjectOtherCorpoFinalize();
                    // 转换风格
                    App.MC.ProjectOtherCorpoStylelizePreview();
                }
               
            }
            // Becomes true only when a device from Device.List was actually assigned; it decides
            // whether the identify-code fallback below runs.
            bool deviceloaded = false;
            foreach (var item in obj.Items)
            {
                switch (item.Name)
                {
                    case "Name":
                        pro.Name = item.GetString();
                        break;
                    case "Filename":
                        pro.Filename = item.GetString();
                        break;
                    case "Version":
                        pro.Version = LoadVersion(item);
                        break;
                    case "MinorSupportVersion":
                        pro.MinorVersion = LoadVersion(item);
                        break;
                    case "MinorSupportReason":
                        pro.VersionBarrierReason = item.GetString();
                        break;
                    // 安全项
                    case "IsPasswordEnable":
                        pro.IsPasswordEnable = item.GetBoolean();
                        // When the project has a password parameter block, it is kept in step with
                        // the project's own flag here and with its hash below.
                        if (null != pro.Para?.Password)
                        {
                            pro.Para.Password.HasProjectPassword = pro.IsPasswordEnable;
                        }
                        break;
                    case "Password":
                        pro.MD5Password = MD5String.Parse(item.GetString());
                        if (null != pro.Para?.Password)
                        {
                            pro.Para.Password.MD5Project = pro.MD5Password;
                        }
                        break;
                    // 设备项
                    case "DeviceName":
                        string devname = item.GetString();
                        // Matched by exact name against Device.List. If nothing matches,
                        // pro.Device is left as it was and the identify-code fallback runs.
                        Device dev = Device.List.FirstOrDefault(_dev => _dev.Name == devname);
                        if (null == dev) break;
                        pro.Device = dev;
                        deviceloaded = true;
                        break;
                    case "ProgramHashCode":
                        // Each child item holds one byte; the unchecked cast keeps the low 8 bits,
                        // so 300 becomes 44 and -1 becomes 255.
                        pro.ProgramHashCode = item.Items.Select(_item => unchecked((byte)(_item.GetInt()))).ToArray();
                        break;
                    case "IsPCKeyCodeEnable":
                        pro.IsPCKeyCodeEnable = item.GetBoolean();
                        break;
                    case "PCKeyCode":
                        pro.PCKeyCode = item.GetString();
                        break;
                    default:
                        break;
                }
            }
            // 未能按设备名称确定设备时，按设备识别码查找。
            if (!deviceloaded)
            {
                foreach (var item in obj.Items)
                {
                    if (item.Name == "Device")
                    {
                        int devcode = item.GetInt();
                        Device dev = Device.List.FirstOrDefault(_dev => _dev.IdentifyCode == devcode);
                        if (null != dev)
                        {
                            pro.Device = dev;
                            deviceloaded = true;
                        }
                    }
                }
            }
            // 解析分解项设置
            if (App.MC.GS.ShowAllInElemList) pro.VES.ShowAll();
        }
        /// <summary>
        /// Builds a Version from the Main, Sub and Modify children. Any missing part keeps the
        /// value a new Common.Version gives it.
        /// </summary>
        internal Common.Version LoadVersion(SR3FileObject obj)
        {
            Common.Version ver = new Common.Version();
            foreach (var item in obj.Items)
            {
                switch (item.Name)
                {
                    case "Main":
                        ver.Ver_Main = item.GetInt();
                        break;
                    case "Sub":
                        ver.Ver_Sub = item.GetInt();
                        break;
                    case "Modify":
                        ver.Ver_Modify = item.GetInt();
                        break;
                    default:
                        break;
                }
            }
            return ver;
        }
        /// <summary>
        /// Reads only the header fields of a program, so Load1 can tell a main program from an
        /// added one before any networks are built.
        /// </summary>
        internal void PreviewLoad(SR3FileObject obj, Lad lad)
        {
            foreach (var item in obj.Items)
            {
                switch (item.Name)
                {
                    case "Name":
                        // Name and path are set through the main window's dispatcher; the other
                        // header fields are set directly.
                        App.MW.DispatcherInvoke(() => lad.Name = item.GetString());
                        break;
                    case "Comment":
                        lad.Comment = item.GetString();
                        break;
                    case "PathInProjectManager":
                        App.MW.DispatcherInvoke(() => lad.Path = item.GetString());
                        break;
                    case "IsMain":
                        lad.IsMain = item.GetBoolean();
                        break;
                    case "ProgramType":
                        lad.ProgType = (Enum_ProgramType)item.GetInt();
                        break;
                    case "KeyId":
                        lad.KeyID = item.GetInt();
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Reads the same header fields as PreviewLoad, plus arguments, networks and an optional
        /// SFC. For the main program it fills pro.Main, so existing state is replaced where the
        /// code clears it.
        /// </summary>
        internal void Load(SR3FileObject obj, Lad lad)
        {
            foreach (var item in obj.Items)
            {
                switch (item.Name)
                {
                    case "Name":
                        App.MW.DispatcherInvoke(() => lad.Name = item.GetString());
                        break;
                    case "Comment":
                        lad.Comment = item.GetString();
                        break;
                    case "PathInProjectManager":
                        App.MW.DispatcherInvoke(() => lad.Path = item.GetString());
                        break;
                    case "IsMain":
                        lad.IsMain = item.GetBoolean();
                        break;
                    case "ProgramType":
                        lad.ProgType = (Enum_ProgramType)item.GetInt();
                        break;
                    case "KeyId":
                        lad.KeyID = item.GetInt();
                        break;
                    case "Arguments":
                        foreach (var subitem in item.Items)
                        {
                            LadArgVal arg = new LadArgVal(lad);
                            // An argument's ID is its position at load time: the first gets 0 and
                            // the next gets 1, since Count grows after each Add.
                            arg.ID = lad.Args.Count();
                            Load(subitem, arg);
                            lad.Args.Add(arg);
                        }
                        break;
                    case "Networks":
                        // Existing networks are cleared first, because pro.Main may already hold
                        // some. Each new network takes the current count as its ID before it is
                        // added.
                        lad.Nets.Clear();
                        foreach (var subitem in item.Items)
                        {
                            LadNet net = new LadNet(lad);
                            net.ID = lad.Count;
                            Load(subitem, net);
                            lad.Add(net);
                        }
                        break;
                    case "Sfc":
                        // The SFC is created only when the Sfc item holds a value; an item in Null
                        // format leaves the program without a newly created SFC.
                        if (item.Format != SR3ObjectFormat.Null)
                        {
                            lad.CreateSfc();
                            Load(item, lad.Sfc);
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        internal void Load(SR3FileObject obj, LadNet net)
        {
            // Cleared so the update list holds only units from this load.
            net.SR3UpdatedUnits.Clear();
            // 变更过节点类型应优先转移
            foreach (var item in obj.Items)
            {
                // First pass: ProgramType. An STL or FBD network is read entirely by its own
                // overload, and the LAD passes below never run for it.
                if (item.Name == "ProgramType")
                {
                    net.ProgType = (Enum_ProgramType)item.GetInt();
                    switch (net.ProgType)
                    {
                        case Enum_ProgramType.STL:
                            this.Load(obj, net.StlNet);
                            return;
                        case Enum_ProgramType.FBD:
                            this.Load(obj, net.FbdNet);
                            return;
                        default:
                            // execute in LAD
                            break;
                    }
                }
            }
            // Second pass: the size and flags are set before the third pass, because the line
            // masks are walked up to net.Height. The order of items in the file therefore does not
            // matter.
            foreach (var item in obj.Items)
            {
                switch (item.Name)
                {
                    case "IsUsed":
                        net.IsUsed = item.GetBoolean();
                        break;
                    case "IsExpand":
                        net.IsExpand = item.GetBoolean();
                        break;
                    case "Comment":
                        net.Comment = item.GetString();
                        break;
                    case "Width":
                        net.Width = item.GetInt();
                        break;
                    case "Height":
                        net.Height = item.GetInt();
                        break;
                    default:
                        break;
                }
            }
            foreach (var item in obj.Items)
            {
                switch (item.Name)
                {
                    // Cell (row j, column j2) is bit j × G_Load_LineWidth + j2 of a bit string
                    // packed into 32-bit ints: xi picks the int and xj the bit within it. If
                    // G_Load_LineWidth were 11, row 3 column 0 would be bit 33, which is int 1 bit
                    // 1. Ints beyond the stored count read as no line.
                    case "HorizontalLineMasks":
                        for (int j = 0; j < net.Height; ++j)
                        {
                            for (int j2 = 0; j2 < LadNet.G_Load_LineWidth; j2++)
                            {
                                int xx = j * LadNet.G_Load_LineWidth + j2;
                                int xi = xx >> 5;
                                int xj = xx & (32 - 1);
                                if (xi >= 0 && xi < item.Items.Count() && ((item.Items[xi].GetInt() >> xj) & 1) != 0)
                                {
                                    // Marks a horizontal line in row j covering only column j2.
                                    net.SetH(j, j2, j2);
                                }
                            }
                        }
                        break;
                    case "VerticalLineMasks":
                        for (int j = 0; j < net.Height; ++j)
                        {
                            for (int j2 = 0; j2 < LadNet.G_Load_LineWidth; j2++)
                            {
                                int xx = j * LadNet.G_Load_LineWidth + j2;
                                int xi = xx >> 5;
                                int xj = xx & (32 - 1);
                                if (xi >= 0 && xi < item.Items.Count() && ((item.Items[xi].GetInt() >> xj) & 1) != 0)
                                {
                                    // Marks a vertical line in column j2 from row j down to row j
                                    // + 1.
                                    net.SetV(j2, j, j + 1);
                                }
                            }
                        }
                        break;
                    case "Units":
                        // Units are placed into the network grid, while UnitUpdates entries go
                        // only into SR3UpdatedUnits.
                        foreach (var subitem in item.Items)
                        {
                            LadUnit unit = LoadUnit(subitem, net);
                            net.Set(unit);
                        }
                        break;
                    case "UnitUpdates":
                        foreach (var subitem in item.Items)
                        {
                            LadUnit unit = LoadUnit(subitem, net);
                            net.SR3UpdatedUnits.Add(unit);
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Reads the item twice. The first pass finds the Name, because the unit must be created
        /// with its parsed type before position, arguments and Ex can be set. When no Name item
        /// exists, null is returned.
        /// </summary>
        internal LadUnit LoadUnit(SR3FileObject obj, LadNet net)
        {
            LadUnitType type = null;
            foreach (var item in obj.Items)
            {
                if (item.Name == "Name") type = LadUnitType.Parse(item.GetString());
            }
            if (null == type) return null;
            LadUnit unit = LadUnit.Create(net, type);
            foreach (var item in obj.Items)
            {
                switch (item.Name)
                {
                    case "X":
                        unit.X = item.GetInt();
                        break;
                    case "Y":
                        unit.Y = item.GetInt();
                        break;
                    case "Arguments":
                        // Only the overlap of the unit's argument slots and the stored texts is
                        // set: 3 slots with 5 texts sets 3, and 3 slots with 2 texts leaves the
                        // third slot unchanged.
                        for (int j = 0; j < unit.Count && j < item.Items.Count(); ++j)
                        {
                            unit[j].Text = item.Items[j].GetString();
                        }
                        break;
                    case "Ex":
                        unit.Ex = LoadEx(unit.Type.E, unit.Ex, item);
                        break;
                    default:
                        break;
                }
            }
            return unit;
        }
        /// <summary>
        /// The Ex step of the unit loaders: a TECAM data set unit (whose Ex the select dialog swaps
        /// for a mode's data set) gets a new data set of the mode the tree names, while other types
        /// load the tree into the Ex they already have, or skip it if Ex is null. Returns the Ex the
        /// unit keeps.
        /// </summary>
        internal static ILadEx LoadEx(Enum_ILadUnitType? type, ILadEx ex, SR3FileObject item)
        {
            // The Ex tree is parsed from the item whatever the type is. For any type other than
            // TECAM_DATASET, including a null type, the result depends only on whether ex is null.
            SR3LadExTreeBack extree = SR3LadExTreeBack.Load(item);
            if (type == Enum_ILadUnitType.TECAM_DATASET) return TECAMDataSet.Create(extree);
            ex?.Load(extree);
            return ex;
        }
        /// <summary>
        /// Header fields go to the owning LadNet. The Units item replaces all current STL lines,
        /// and units that fail to parse are skipped in both lists.
        /// </summary>
        internal void Load(SR3FileObject obj, StlNet net)
        {
            net.SR3UpdatedUnits.Clear();
            foreach (var item in obj.Items)
            {
                switch (item.Name)
                {
                    case "ProgramType":
                        net.LadNet.ProgType = (Enum_ProgramType)item.GetInt();
                        break;
                    case "IsUsed":
                        net.LadNet.IsUsed = item.GetBoolean();
                        break;
                    case "IsExpand":
                        net.LadNet.IsExpand = item.GetBoolean();
                        break;
                    case "Comment":
                        net.LadNet.Comment = item.GetString();
                        break;
                    case "Units":
                        net.Clear();
                        foreach (var subitem in item.Items)
                        {
                            StlUnit unit = LoadUnit(subitem, net);
                            if (null != unit)
                            {
                                net.Add(unit);
                            }
                        }
                        break;
                    case "UnitUpdates":
                        foreach (var subitem in item.Items)
                        {
                            StlUnit unit = LoadUnit(subitem, net);
                            if (null != unit)
                            {
                                net.SR3UpdatedUnits.Add(unit);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Same two-pass pattern as the LAD unit loader, but without X and Y. The Ex is stored on
        /// the unit's LadUnit, and a null Type passes a null type to LoadEx.
        /// </summary>
        internal StlUnit LoadUnit(SR3FileObject obj, StlNet net)
        {
            StlUnitType type = null;
            foreach (var item in obj.Items)
            {
                if (item.Name == "Name") type = StlUnitType.Parse(item.GetString());
            }
            if (null == type) return null;
            StlUnit unit = StlUnit.Create(net, type);
            foreach (var item in obj.Items)
            {
                switch (item.Name)
                {
                    case "Arguments":
                        for (int j = 0; j < unit.Count && j < item.Items.Count(); ++j)
                        {
                            unit[j].Text = item.Items[j].GetString();
                        }
                        break;
                    case "Ex":
                        unit.LadUnit.Ex = LoadEx(unit.LadUnit.Type?.E, unit.LadUnit.Ex, item);
                        break;
                    default:
                        break;
                }
            }
            return unit;
        }
        /// <summary>
        /// Header fields go to the owning LadNet, while Width and Height belong to the FBD network.
        /// Size is set in the first pass because the mask loops below walk net.Height. This
        /// overload does not redirect by ProgramType.
        /// </summary>
        internal void Load(SR3FileObject obj, FbdNet net)
        {
            net.SR3UpdatedUnits.Clear();
            foreach (var item in obj.Items)
            {
                switch (item.Name)
                {
                    case "ProgramType":
                        net.LadNet.ProgType = (Enum_ProgramType)item.GetInt();
                        break;
                    case "IsUsed":
                        net.LadNet.IsUsed = item.GetBoolean();
                        break;
                    case "IsExpand":
                        net.LadNet.IsExpand = item.GetBoolean();
                        break;
                    case "Comment":
                        net.LadNet.Comment = item.GetString();
                        break;
                    case "Width":
                        net.Width = item.GetInt();
                        break;
                    case "Height":
                        net.Height = item.GetInt();
                        break;
                    default:
                        break;
                }
            }
            foreach (var item in obj.Items)
            {
                switch (item.Name)
                {
                    case "HorizontalLineMasks":
                        // Same bit layout as the LAD network masks: bit j × G_Load_LineWidth + j2,
                        // 32 bits per stored int.
                        for (int j = 0; j < net.Height; ++j)
                        {
                            for (int j2 = 0; j2 < LadNet.G_Load_LineWidth; j2++)
                            {
                                int xx = j * LadNet.G_Load_LineWidth + j2;
                                int xi = xx >> 5;
                                int xj = xx & (32 - 1);
                                if (xi >= 0 && xi < item.Items.Count() && ((item.Items[xi].GetInt() >> xj) & 1) != 0)
                                {
                                    net.SetH(j, j2, j2);
                                }
                            }
                        }
                        break;
                    case "VerticalLineMasks":
                        for (int j = 0; j < net.Height; ++j)
                        {
                            for (int j2 = 0; j2 < LadNet.G_Load_LineWidth; j2++)
                            {
                                int xx = j * LadNet.G_Load_LineWidth + j2;
                                int xi = xx >> 5;
                                int xj = xx & (32 - 1);
                                if (xi >= 0 && xi < item.Items.Count() && ((item.Items[xi].GetInt() >> xj) & 1) != 0)
                                {
                                    net.SetV(j2, j, j + 1);
                                }
                            }
                        }
                        break;
                    case "Units":
                        foreach (var subitem in item.Items)
                        {
                            FbdUnit unit = LoadUnit(subitem, net);
                            net.SetU(unit);
                        }
                        break;
                    case "UnitUpdates":
                        foreach (var subitem in item.Items)
                        {
                            FbdUnit unit = LoadUnit(subitem, net);
                            net.SR3UpdatedUnits.Add(unit);
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Besides an unparsed Name, null is also returned when FbdUnit.Create gives no unit for
        /// the type.
        /// </summary>
        internal FbdUnit LoadUnit(SR3FileObject obj, FbdNet net)
        {
            FbdUnitType type = null;
            foreach (var item in obj.Items)
            {
                if (item.Name == "Name") type = FbdUnitType.Parse(item.GetString());
            }
            if (null == type) return null;
            FbdUnit unit = FbdUnit.Create(net, type);
            if (null == unit) return null;
            foreach (var item in obj.Items)
            {
                switch (item.Name)
                {
                    case "X":
                        unit.X = item.GetInt();
                        break;
                    case "Y":
                        unit.Y = item.GetInt();
                        break;
                    case "Width":
                        unit.Width = item.GetInt();
                        break;
                    case "Height":
                        unit.Height = item.GetInt();
                        break;
                    case "Arguments":
                        // A block with a variable pin count grows to the stored count first.
                        while (unit is FbdB && unit.Count < item.Items.Count()) unit.InsertValueAt(unit.Count);
                        // Each stored pin is a sub-object holding X, Y, Text and Conversion. Pins
                        // the unit reports as null are skipped, and stored pins beyond unit.Count
                        // are ignored.
                        for (int j = 0; j < unit.Count && j < item.Items.Count(); ++j)
                        {
                            IFbdVal val = unit[j];
                            if (null == val) continue;
                            foreach (var subitem in item.Items[j].Items)
                            {
                                switch (subitem.Name)
                                {
                                    case "X":
                                        val.X = subitem.GetInt();
                                        break;
                                    case "Y":
                                        val.Y = subitem.GetInt();
                                        break;
                                    case "Text":
                                        val.Text = subitem.GetString();
                                        break;
                                    case "Conversion":
                                        val.Conv = (Enum_FbdValConv)subitem.GetInt();
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        break;
                    case "Ex":
                        // Only an FBD unit that wraps a LadUnit has an Ex to load into.
                        if (unit.LadUnit != null) unit.LadUnit.Ex = LoadEx(unit.LadUnit.Type?.E, unit.LadUnit.Ex, item);
                        break;
                    default:
                        break;
                }
            }
            return unit;
        }
        /// <summary>
        /// Reads the SFC size and its units. Each unit's fields are collected into locals first, so
        /// any missing field keeps its default.
        /// </summary>
        internal void Load(SR3FileObject obj, Sfc sfc)
        {
            foreach (var item in obj.Items)
            {
                switch (item.Name)
                {
                    case "Width":
                        sfc.Width = item.GetInt();
                        break;
                    case "Height":
                        sfc.Height = item.GetInt();
                        break;
                    case "Units":
                        foreach (var subitem in item.Items)
                        {
                            Enum_SfcType type = Enum_SfcType.NONE;
                            Enum_ISfcDirect forceLink = Enum_ISfcDirect.None;
                            // Defaults for missing fields: type NONE, no forced link, position
                            // 0,0, size 1 by 1, and zero for arguments and net range.
                            int x = 0, y = 0, width = 1, height = 1;
                            int arg0 = 0, arg1 = 0;
                            int netStart = 0, netCount = 0;
                            foreach (var subsubitem in subitem.Items)
                            {
                                switch (subsubitem.Name)
                                {
                                    case "Type":
                                        type = (Enum_SfcType)subsubitem.GetInt();
                                        break;
                                    case "ForceLink":
                                        forceLink = (Enum_ISfcDirect)subsubitem.GetInt();
                                        break;
                                    case "X":
                                        x = subsubitem.GetInt();
                                        break;
                                    case "Y":
                                        y = subsubitem.GetInt();
                                        break;
                                    case "Width":
                                        width = subsubitem.GetInt();
                                        break;
                                    case "Height":
                                        height = subsubitem.GetInt();
                                        break;
                                    case "Arg0":
                                        arg0 = subsubitem.GetInt();
                                        break;
                                    case "Arg1":
                                        arg1 = subsubitem.GetInt();
                                        break;
                                    case "NetStart":
                                        netStart = subsubitem.GetInt();
                                        break;
                                    case "NetCount":
                                        netCount = subsubitem.GetInt();
                                        break;
                                    default:
                                        break;
                                }
                            }

                            // The unit is built only after all its fields are read, because its
                            // SfcType comes from the stored Type.
                            SfcType sfcType = SfcType.Get(type);
                            SfcUnit unit = new SfcUnit(sfc, sfcType);
                            unit.ForceLink = forceLink;
                            unit.X = x; unit.Y = y; unit.W = width; unit.H = height;
                            unit.Arg0 = arg0; unit.Arg1 = arg1;
                            unit.NetStart = netStart; unit.NetCount = netCount;
                            // Units are added one at a time, each wrapped in a one-element array.
                            sfc.Add(new[] { unit });
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Fills one program argument. DataType is matched by the text form of each entry in
        /// DatList and IOAccess by enum int, and the first match is taken. ArgDataType is an index
        /// into ArgDatList.
        /// </summary>
        internal void Load(SR3FileObject obj, LadArgVal arg)
        {
            foreach (var item in obj.Items)
            {
                switch (item.Name)
                {
                    case "Name":
                        arg.Name = item.GetString();
                        break;
                    case "Comment":
                        arg.Comment = item.GetString();
                        break;
                    case "DataType":
                        arg.Dat = arg.DatList.FirstOrDefault(_dat => _dat.ToString().Equals(item.GetString()));
                        break;
                    case "IOAccess":
                        arg.Acc = arg.AccList.FirstOrDefault(_acc => (int)_acc.E == item.GetInt());
                        break;
                    case "ArgDataType":
                        int id = item.GetInt();
                        // An index outside the list leaves ArgDat as it was: with 4 entries, -1 or
                        // 4 change nothing, and 3 picks the last entry.
                        if (id < 0 || id >= arg.ArgDatList.Count) break;
                        arg.ArgDat = arg.ArgDatList[id];
                        break;
                    case "RealizeCount":
                        arg.RealizeCount = item.GetInt();
                        break;
                    default:
                        break;
                }
            }
        }
        internal void Load(SR3FileObject obj, FuncBlock fbk)
        {
            // If the schema table has no "FunctionBlock" entry, one is registered with key 0 and
            // five items before reading. KeyId is read below even though it is not among those
            // five.
            if (!schedict.EntryOfGuids.ContainsKey("FunctionBlock"))
            {
                SR3SchemaTableEntry fbkteinfo = new SR3SchemaTableEntry(0, "FunctionBlock");
                fbkteinfo.Items.Add(new SR3SchemaItem("Name", SR3ObjectFormat.String));
                fbkteinfo.Items.Add(new SR3SchemaItem("PathInProjectManager", SR3ObjectFormat.String));
                fbkteinfo.Items.Add(new SR3SchemaItem("IsLibrary", SR3ObjectFormat.Bool));
                fbkteinfo.Items.Add(new SR3SchemaItem("IsVisible", SR3ObjectFormat.Bool));
                fbkteinfo.Items.Add(new SR3SchemaItem("Code", SR3ObjectFormat.String));
                schedict.Add(fbkteinfo);
            }
            foreach (var item in obj.Items)
            {
                switch (item.Name)
                {
                    case "Name":
                        // As with programs, name and path are set through the main window's
                        // dispatcher.
                        App.MW.DispatcherInvoke(() => fbk.Name = item.GetString());
                        break;
                    case "PathInProjectManager":
                        App.MW.DispatcherInvoke(() => fbk.Path = item.GetString());
                        break;
                    case "IsLibrary":
                        fbk.IsLib = item.GetBoolean();
                        break;
                    case "IsVisible":
                        fbk.IsVisibled = item.GetBoolean();
                        break;
                    case "Code":
                        fbk.Code = item.GetString();
                        break;
                    case "KeyId":
                        fbk.KeyID = item.GetInt();
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// The motion-control part: ProjectMC reads back the bytes its save wrote.
        /// </summary>
        internal void Load(SR3FileObject obj, ProjectMC mc)
        {
            // Every Data item holds one byte per child (the low 8 bits of each int). The bytes are
            // deserialized with BinaryFormatter as ProjectMC.SavedParts, and its Info is passed to
            // mc.Load. Several Data items are loaded one after another.
            foreach (var item in obj.Items)
                if (item.Name == "Data")
                    using (var stream = new MemoryStream(item.Items.Select(_item => unchecked((byte)_item.GetInt())).ToArray()))
                        mc.Load(((ProjectMC.SavedParts)new BinaryFormatter().Deserialize(stream)).Info);
        }
        internal void Load(SR3FileObject obj, ModbusSystem ms)
        {
            // Existing children are cleared. Each Modbus entry is then created, loaded and added,
            // in file order.
            ms.Clear();
            foreach (var item in obj.Items)
            {
                switch (item.Name)
                {
                    case "Children":
                        foreach (var subitem in item.Items)
                        {
                            Modbus mbs = new Modbus(ms);
                            Load(subitem, mbs);
                            ms.Children.Add(mbs);
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        internal void Load(SR3FileObject obj, SDOModbusSystem ms)
        {
            // Same steps as the plain Modbus system, with SDOModbus entries.
            ms.Clear();
            foreach (var item in obj.Items)
            {
                switch (item.Name)
                {
                    case "Children":
                        foreach (var subitem in item.Items)
                        {
                            SDOModbus mbs = new SDOModbus(ms);
                            Load(subitem, mbs);
                            ms.Children.Add(mbs);
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Sets the fields of one Modbus entry; the password is kept as a parsed MD5String.
        /// </summary>
        internal void Load(SR3FileObject obj, Modbus mbs)
        {
            foreach (var item in obj.Items)
            {
                switch (item.Name)
                {
                    case "Name":
                        mbs.Name = item.GetString();
                        break;
                    case "Comment":
                        mbs.Comment = item.GetString();
                        break;
                    case "KeyId":
                        mbs.KeyId = item.GetInt();
                        break;
                    case "UsePassword":
                        mbs.UsePassword = item.GetBoolean();
                        break;
                    case "Password":
                        mbs.Password = MD5String.Parse(item.GetString());
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Same as the Modbus entry except that no Comment is read.
        /// </summary>
        internal void Load(SR3FileObject obj, SDOModbus mbs)
        {
            foreach (var item in obj.Items)
            {
                switch (item.Name)
                {
                    case "Name":
                        mbs.Name = item.GetString();
                        break;
                    case "KeyId":
                        mbs.KeyId = item.GetInt();
                        break;
                    case "UsePassword":
                        mbs.UsePassword = item.GetBoolean();
                        break;
                    case "Password":
                        mbs.Password = MD5String.Parse(item.GetString());
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Updates only entries the value system already has, found by name; stored names not found
        /// are skipped. Label and Comment are always overwritten, with null if absent.
        /// </summary>
        internal void Load(SR3FileObject obj, ValSystem vs)
        {
            foreach (var item in obj.Items)
            {
                switch (item.Name)
                {
                    case "Items":
                        foreach (var subitem in item.Items)
                        {
                            string name = null, label = null, comment = null;
                            int idat = 0;
                            foreach (var subsubitem in subitem.Items)
                            {
                                switch (subsubitem.Name)
                                {
                                    case "Name":
                                        name = subsubitem.GetString();
                                        break;
                                    case "Label":
                                        label = subsubitem.GetString();
                                        break;
                                    case "Comment":
                                        comment = subsubitem.GetString();
                                        break;
                                    case "DataTypeFromUser":
                                        idat = subsubitem.GetInt();
                                        break;
                                    default:
                                        break;
                                }
                            }
                            var vi = vs[name];
                            if (null != vi)
                            {
                                vi.Label = label;
                                vi.Comment = comment;
                                // A data type code of 0 or below leaves the user data type
                                // unchanged. A positive code with no match in DataTypeListFromUser
                                // falls back to DataTypeAsDefault.
                                if (idat > 0)
                                {
                                    vi.DataTypeFromUser = vi.DataTypeListFromUser.FirstOrDefault(
                                        _dat => (int)(_dat.E) == idat) ?? vi.DataTypeAsDefault;
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        internal void Load(SR3FileObject obj, ValElemSystem ves)
        {
            foreach (var item in obj.Items)
            {
                switch (item.Name)
                {
                    case "Tables":
                        // The user tables are replaced. Each list is added before its items are
                        // loaded and is tied to the project's value system.
                        ves.Users.Clear();
                        foreach (var subitem in item.Items)
                        {
                            ValElemList_User list = new ValElemList_User(ves, ves.Parent.VS);
                            ves.Users.Add(list);
                            Load(subitem, list);
                        }
                        break;
                    default:
                        break;
                }
            }
            // Runs after all tables, and also when no Tables item was found.
            ves.IvCollectionReset();
        }
        internal void Load(SR3FileObject obj, ValElemList_User list)
        {
            // The list is emptied first, so only stored items remain.
            list.Items.Clear();
            foreach (var item in obj.Items)
            {
                switch (item.Name)
                {
                    case "Name":
                        list.Name = item.GetString();
                        break;
                    case "Items":
                        foreach (var subitem in item.Items)
                        {
                            ValElemItem eitem = new ValElemItem(list);
                            // Items read from the file are marked as not new.
                            eitem.IsNew = false;
                            list.Items.Add(eitem);
                            foreach (var subsubitem in subitem.Items)
                            {
                                switch (subsubitem.Name)
                                {
                                    case "Address":
                                        eitem.Address = subsubitem.GetString();
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        internal void Load(SR3FileObject obj, ValInitSystem vis)
        {
            foreach (var item in obj.Items)
            {
                switch (item.Name)
                {
                    case "Tables":
                        // Same replace-then-load steps as the element tables, for initial value
                        // tables.
                        vis.Children.Clear();
                        foreach (var subitem in item.Items)
                        {
                            ValInitList list = new ValInitList(vis, vis.Parent.VS);
                            vis.Children.Add(list);
                            Load(subitem, list);
                        }
                        break;
                    default:
                        break;
                }
            }
            vis.IvCollectionReset();
        }
        internal void Load(SR3FileObject obj, ValInitList list)
        {
            list.Items.Clear();
            foreach (var item in obj.Items)
            {
                switch (item.Name)
                {
                    case "Name":
                        list.Name = item.GetString();
                        break;
                    case "Items":
                        foreach (var subitem in item.Items)
                        {
                            ValInitItem eitem = new ValInitItem(list);
                            list.Items.Add(eitem);
                            foreach (var subsubitem in subitem.Items)
                            {
                                switch (subsubitem.Name)
                                {
                                    case "Name":
                                        eitem.Name = subsubitem.GetString();
                                        break;
                                    case "DataType":
                                        // The data type is the first entry whose text form equals
                                        // the stored text.
                                        eitem.DataType = eitem.DataTypes.FirstOrDefault(
                                            _dat => _dat.ToString().Equals(subsubitem.GetString()));
                                        break;
                                    case "InitialValue":
                                        eitem.SetValue = subsubitem.GetString();
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        internal void Load(SR3FileObject obj, ValMoniSystem vms)
        {
            foreach (var item in obj.Items)
            {
                switch (item.Name)
                {
                    case "Tables":
                        // Same replace-then-load steps as the other tables, for monitor tables.
                        vms.Children.Clear();
                        foreach (var subitem in item.Items)
                        {
                            ValMoniList list = new ValMoniList(vms, vms.Parent.VS);
                            vms.Children.Add(list);
                            Load(subitem, list);
                        }
                        break;
                    default:
                        break;
                }
            }
            vms.IvCollectionReset();
        }
        internal void Load(SR3FileObject obj, ValMoniList list)
        {
            list.Items.Clear();
            foreach (var item in obj.Items)
            {
                switch (item.Name)
                {
                    case "Name":
                        list.Name = item.GetString();
                        break;
                    case "Items":
                        foreach (var subitem in item.Items)
                        {
                            ValMoniItem eitem = new ValMoniItem(list);
                            list.Items.Add(eitem);
                            foreach (var subsubitem in subitem.Items)
                            {
                                switch (subsubitem.Name)
                                {
                                    case "Name":
                                        eitem.Name = subsubitem.GetString();
                                        break;
                                    case "DataType":
                                        // If no data type matches the stored text, the first entry
                                        // in DataTypes is used.
                                        eitem.DataType = eitem.DataTypes.FirstOrDefault(
                                            _dat => _dat.ToString().Equals(subsubitem.GetString()))
                                            ?? eitem.DataTypes.FirstOrDefault();
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Unit and Overflow are matched by the stored enum int, taking the first match; the X and
        /// Y axes are read by the axis overload.
        /// </summary>
        internal void Load(SR3FileObject obj, PlaneSystem ps)
        {
            foreach (var item in obj.Items)
            {
                switch (item.Name)
                {
                    case "ID":
                        ps.ID = item.GetInt();
                        break;
                    case "IsEnabled":
                        ps.IsEnabled = item.GetBoolean();
                        break;
                    case "ValueUnit":
                        ps.Unit = ps.UnitList.FirstOrDefault(_unit => (int)_unit.E == item.GetInt());
                        break;
                    case "Overflow":
                        ps.Overflow = ps.OverflowList.FirstOrDefault(_overflow => (int)_overflow.E == item.GetInt());
                        break;
                    case "IsHMIEnabled":
                        ps.IsHmi = item.GetBoolean();
                        break;
                    case "X-Axis":
                        Load(item, ps.X);
                        break;
                    case "Y-Axis":
                        Load(item, ps.Y);
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Each axis setting is stored as the text of its field.
        /// </summary>
        internal void Load(SR3FileObject obj, PlaneAxis axis)
        {
            foreach (var item in obj.Items)
            {
                switch (item.Name)
                {
                    case "Pulse":
                        axis.Pls.Text = item.GetString();
                        break;
                    case "Direction":
                        axis.Dir.Text = item.GetString();
                        break;
                    case "Weight":
                        axis.Wei.Text = item.GetString();
                        break;
                    case "PositiveLimition":
                        axis.Lim.Text = item.GetString();
                        break;
                    case "NegativeLimition":
                        axis.Clm.Text = item.GetString();
                        break;
                    case "Interval":
                        axis.Itv.Text = item.GetString();
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// \~chinese 尝试在项目信息中预读取参数。
        /// </summary>
        /// <param name="obj">\~chinese 文件对象。</param>
        /// <param name="pro">\~chinese 项目。</param>
        internal void SecurityPreloadFolder(SR3FileObject obj, IProject pro)
        {
            // 提前初始化。
            pro.MainProgramFolderPassword = null;
            // Defaults are set before the scan: no password, not enabled, already accepted. A
            // project without a matching folder therefore opens the main program without a
            // password prompt.
            pro.IsMainProgramFolderPasswordEnabled = false;
            pro.IsMainProgramFolderPasswordAccepted = true;
            foreach (var item in obj.Items)
            {
                switch (item.Name)
                {
                    case "Folders":
                        foreach (var subitem in item.Items)
                        {
                            string vname = string.Empty, vpath = string.Empty;
                            bool vusepw = false;
                            MD5String vpw = new MD5String();
                            foreach (var subsubitem in subitem.Items)
                            {
                                switch (subsubitem.Name)
                                {
                                    case "Name":
                                        vname = subsubitem.GetString();
                                        break;
                                    case "Path":
                                        vpath = subsubitem.GetString();
                                        break;
                                    case "UsePassword":
                                        vusepw = subsubitem.GetBoolean();
                                        break;
                                    case "Password":
                                        vpw = MD5String.Parse(subsubitem.GetString());
                                        break;
                                    default:
                                        break;
                                }
                            }
                            // 特别针对 主程序文件夹 获取其口令值。
                            if (vpath.Count(c => c == '.') == 2)
                            {
                                // Only a path with exactly two dots that ends in one of the two
                                // main program spellings counts, such as "Project.Program.Main
                                // program". Accepted is the opposite of the enabled flag, so a
                                // protected folder must be unlocked later. If several folders
                                // match, the last one stays.
                                if (vpath.EndsWith("程序.主程序") || vpath.EndsWith("Program.Main program"))
                                {
                                    pro.MainProgramFolderPassword = vpw;
                                    pro.IsMainProgramFolderPasswordEnabled = vusepw;
                                    pro.IsMainProgramFolderPasswordAccepted = !vusepw;
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Passes each stored folder to the project tree with its name, path, password flag and
        /// hash. Missing fields arrive as empty strings, false and a new MD5String.
        /// </summary>
        internal void LoadFolder(SR3FileObject obj)
        {
            foreach (var item in obj.Items)
            {
                switch (item.Name)
                {
                    case "Folders":
                        foreach (var subitem in item.Items)
                        {
                            string vname = string.Empty, vpath = string.Empty;
                            bool vusepw = false;
                            MD5String vpw = new MD5String();
                            foreach (var subsubitem in subitem.Items)
                            {
                                switch (subsubitem.Name)
                                {
                                    case "Name":
                                        vname = subsubitem.GetString();
                                        break;
                                    case "Path":
                                        vpath = subsubitem.GetString();
                                        break;
                                    case "UsePassword":
                                        vusepw = subsubitem.GetBoolean();
                                        break;
                                    case "Password":
                                        vpw = MD5String.Parse(subsubitem.GetString());
                                        break;
                                    default:
                                        break;
                                }
                            }
                            // The folder is added through the main window for every entry,
                            // whatever its path is.
                            App.MW.AddProjTreeFolder(vname, vpath, vusepw, vpw);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

    }
}
