/*
 * Opens an SR3 project package in two phases that share state on the instance. SecurityPreload has
 * the project loader unpack the package, which records the unpack folder and fills the attachment
 * list, then pre-reads any UDV attachment. Load relies on that folder: it copies the unpacked
 * files into a hidden build folder, runs the loader's first stage, handles each attachment by kind
 * and ends with the second stage. SecurityPreload must therefore run before Load on the same
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

using Draverio.Core;
using Draverio.Core.Compile;
using Draverio.Common.Files.SR3;
using System.IO;
using Draverio.Common;
using Draverio.Common.Files;

namespace Draverio.Files.SR3
{
    public class SR3Loader : ISR3Loader
    {
        public SR3Loader()
        {
            projectloader = new SR3ProjectLoader();
            unzipdir = null;
            attacheds = new List<FileAttached>();
        }

        private SR3ProjectLoader projectloader;
        /// <summary>
        /// Unpack folder returned by the loader's SecurityPreload; it is null until then, and Load
        /// enumerates it.
        /// </summary>
        private string unzipdir;
        /// <summary>
        /// Set while pre-reading the UDV attachment and passed on when LoadUDVProject creates the
        /// UDV project.
        /// </summary>
        private bool isudvindepentent;
        private List<Common.Files.FileAttached> attacheds;

        public IList<FileAttached> Attacheds => attacheds;


        public bool Assert(string filename)
        {
            return projectloader.Assert(filename);
        }

        /// <summary>
        /// 调用前请保证系统状态可被覆盖 比如调用前把project退出掉
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public void SecurityPreload(string filename)
        {
            IProjectWritableProgress progress = Draverio.Common.App.MC.Pro.Progress as IProjectWritableProgress;
            // The loader fills attacheds with the package's attachments; only UDV projects get a
            // pre-read step here.
            unzipdir = projectloader.SecurityPreload(filename, progress, attacheds);
            foreach (FileAttached fileAttached in attacheds)
            {
                switch (fileAttached.E)
                {
                    case Enum_FileAttached.UDVProject:
                        SecurityPreloadUDVProject(fileAttached.Filename);
                        break;
                }
            }
        }

        public void Load(string filename)
        {
            IProjectWritableProgress progress = Draverio.Common.App.MC.Pro.Progress as IProjectWritableProgress;
            // LoadUDVProject later reads udv_project.udv and icons from this same sr3_lastopened
            // folder.
            string dir = Path.Combine(CompileSystem.Dir_Build_Hidden, "sr3_lastopened");
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
            foreach (string f in Directory.GetFiles(unzipdir))
            {
                string t = Path.Combine(dir, Path.GetFileName(f));
                FileExtension.CopyAndLog(f, t);
            }

            // Attachments are handled between the two loader stages, so they see the result of
            // Load1, and Load2 runs after them.
            projectloader.Load1(unzipdir, progress);
            foreach (FileAttached fileAttached in attacheds)
            {
                switch (fileAttached.E)
                {
                    case Enum_FileAttached.SR3GenRunBinary:
                        LoadExecutedBinary(fileAttached.Filename);
                        break;
                    case Enum_FileAttached.UDVProject:
                        LoadUDVProject(fileAttached.Filename);
                        break;
                }
            }
            projectloader.Load2(unzipdir);
        }

        protected void LoadExecutedBinary(string exebinfile)
        {
            // This start address is used whenever the CPU properties give no StartAddress.
            uint startaddress = 0x08060000u;
            if (!Draverio.Common.App.MC.Pro.Device.Cpu.Properties.TryGet<uint>("StartAddress", out startaddress))
            {
                startaddress = 0x08060000u;
            }
            string aminfile = Path.Combine(unzipdir, "disasm_aux.bin");
            string amapfile = Path.Combine(unzipdir, "map_aux.bin");
            // Without the disassembly aux file, the executed binary is skipped and the
            // disassembler is left as it was.
            if (!File.Exists(aminfile)) return;

            // Under the Cpl lock, a mapper is opened for the IAP version and the device code
            // mapper is tried, falling back to the application-version mapper. The disassembler is
            // initialized and the mapper closed before the lock is released.
            lock(App.MC.Cpl)
            {
                App.MC.Cpl.OpenMapper(Draverio.Common.App.Version_Iap);
                if(!App.MC.Cpl.OpenDevCodeMapper(Draverio.Common.App.MC.UpRunner.GetPlcDevVersion()))
                {
                    App.MC.Cpl.OpenMapper(Draverio.Common.App.MC.UpRunner.GetPlcAppVersion());
                }
                Draverio.Common.App.DAS.Initialize();
                Draverio.Common.App.MC.Cpl.CloseMapper();
            }
            
            Draverio.Common.App.DAS.LoadDisasmAuxFile(aminfile);
            Draverio.Common.App.DAS.LoadMapAuxFile(amapfile);
            // The start address must be set before LoadBin, and FromItrProgramShell reads the
            // binary stream before CloseBin.
            Draverio.Common.App.DADS.StartAddress = startaddress;
            Draverio.Common.App.DADS.LoadBin(exebinfile);
            Draverio.Common.App.DAS.BuildFromThumbs();
            Draverio.Common.App.DAS.FromItrProgramShell(Draverio.Common.App.DADS.BinaryStream);
            Draverio.Common.App.DADS.CloseBin();

            // Units are rebuilt from the package, then every ladder's modified flag is cleared.
            Draverio.Common.App.MC.Pro.UpdateUnitsFromSR3();
            Draverio.Common.App.MC.Pro.SetAllLaddersModifyFalse();
        }

        /// <summary>
        /// 首先恢复到udvproject文件目录下
        /// </summary>
        /// <param name="udvprofile"></param>
        protected void SecurityPreloadUDVProject(string udvprofile)
        {
            // The UDV file is copied into the application folder and read for its independence
            // flag. The version is applied only when that flag is true. If the Datas/UDVProject
            // element is missing, the method returns before resetting the flag, so the flag keeps
            // its earlier value.
            Project proj = Draverio.Common.App.MC.Pro as Project;
            string path = Path.Combine(Draverio.Common.App.Path, "udv_project.udv");
            FileExtension.CopyAndLog(udvprofile, path);
            XElement xroot = XDocument.Load(udvprofile).Root?.Element("Datas")?.Element("UDVProject");
            if (xroot == null) return;
            XElement xindependent = xroot.Element("Independent");
            isudvindepentent = false;
            if (xindependent != null)
            {
                bool.TryParse(xindependent.Value, out isudvindepentent);
            }
            if(isudvindepentent)
            {
                XElement xversion = xroot.Element("Version");
                if (xversion != null)
                {
                    proj.Version = Common.Version.Parse(xversion.Value);
                }
            }
        }

        protected void LoadUDVProject(string udvprofile)
        {
            // Runs on the UI dispatcher. It creates the UDV project from the copy in
            // sr3_lastopened and, if a UDV project then exists, loads icons from that folder.
            Common.App.MW.DispatcherInvoke(new Action(() =>
            {
                string dir = Path.Combine(CompileSystem.Dir_Build_Hidden, "sr3_lastopened");
                string path = Path.Combine(dir, "udv_project.udv");
                Draverio.Common.App.MC.UDVProjectCreateWithPlcProjectKept(path, isudvindepentent);
                Draverio.Common.App.MC.UDV?.LoadIconFromUrl(dir);
            }));
        }
    }
}
