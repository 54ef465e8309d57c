/*
 * Represents a library project that is still being edited. It emits the C support sources that
 * expose the library to simulation and to the target download build, and it writes a compiled
 * binary description of the library. GenerateSimu and GenerateFinal first run the base project
 * generation and then add their own files to simufiles or downfiles. For the target build,
 * GenerateFinal also queues a gcc task. SaveCompiledLibrary writes a header, then three sections
 * of directories, top-level POUs and global lists. Its helpers write each POU and variable record
 * in a fixed field order that a reader has to follow exactly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Draverio.Common;
using Draverio.Common.Compile;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Directories;
using Draverio.Common.Programs.CodeSys.Globals;
using Draverio.Common.Programs.CodeSys.Libraries.Editable;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Properties;
using Draverio.Core.CodeSys.Directories;
using Draverio.Core.CodeSys.Libraries.Compiled;

namespace Draverio.Core.CodeSys.Libraries.Editable
{
    /// <summary>
    /// Each settable property stores its field through a protected setter that calls IvProp with
    /// the property name, so a derived class can set values and still raise the same notification.
    /// </summary>
    public class CsEditableLibrary : CodeSysProject, ICsEditableLibrary
    {
        private string name;
        private string _namespace;
        private string originname;
        private string infofile;
        private string simudllfile;
        private string downafile;
        private int globaloccupied;
        private int retainoccupied;
        private int persistantoccupied;

        public string Name
        {
            get { return name; }
            set { _SetName(value); }
        }
        public string Namespace
        {
            get { return _namespace; }
            set { _SetNamespace(value); }
        }
        public string OriginName
        {
            get { return originname; }
            set { _SetOriginName(value); }
        }
        public string InfoFile
        {
            get { return infofile; }
            set { _SetInfoFile(value); }
        }
        public string SimuDllFile
        {
            get { return simudllfile; }
            set { _SetSimuDllFile(value); }
        }
        public string DownAFile
        {
            get { return downafile; }
            set { _SetDownAFile(value); }
        }
        public int GlobalOccupied
        {
            get { return globaloccupied; }
            set { _SetGlobalOccupied(value); }
        }
        public int RetainOccupied
        {
            get { return retainoccupied; }
            set { _SetRetainOccupied(value); }
        }
        public int PersistantOccupied
        {
            get { return persistantoccupied; }
            set { _SetPersistantOccupied(value); }
        }

        protected void _SetName(string value) { name = value; IvProp("Name"); }
        protected void _SetNamespace(string value) { _namespace = value; IvProp("Namespace"); }
        protected void _SetOriginName(string value) { originname = value; IvProp("OriginName"); }
        protected void _SetInfoFile(string value) {  infofile = value; IvProp("InfoFile"); }
        protected void _SetDownAFile(string value) {  downafile = value; IvProp("DownAFile"); }
        protected void _SetSimuDllFile(string value) { simudllfile = value; IvProp("SimuDllFile"); }
        protected void _SetGlobalOccupied(int value) { globaloccupied = value; IvProp("GlobalOccupied"); }
        protected void _SetRetainOccupied(int value) { retainoccupied = value; IvProp("RetainOccupied"); }
        protected void _SetPersistantOccupied(int value) { persistantoccupied = value; IvProp("PersistantOccupied"); }


        /// <summary>
        /// The base generation runs first, and then the list of simulation files is replaced, so it
        /// holds only the three sources written here.
        /// </summary>
        public override void GenerateSimu()
        {
            base.GenerateSimu();

            simufiles = new List<string>();

            {
                // Namespace becomes a prefix of exported C identifiers, so it has to be valid
                // identifier text. Write calls that take format arguments double their braces,
                // while calls with no arguments, such as "}\n", write braces as they are.
                string simumemfile = string.Format(@"{0}\simumem.c", App.MC.Sim.BuildPath);
                var sw = new StreamWriter(simumemfile, false);
                sw.Write("#include <stdint.h>\r\n");
                sw.Write("#include \"simulibcs.h\"\n");
                sw.Write("void* {0}_Global;\n", Namespace);
                sw.Write("void* {0}_Retain;\n", Namespace);
                sw.Write("void* {0}_Persistent;\n", Namespace);
                // The simulator supplies the three memory blocks through this exported setter, and
                // other libraries read them back through the getters below.
                sw.Write("EXPORT void {0}_SetMemories(void* _global, void* _retain, void* _persistent)\n{{\n", Namespace);
                sw.Write("{0}_Global = _global;\n{0}_Retain = _retain;\n{0}_Persistent = _persistent;\n}}\n", Namespace);
                sw.Write("EXPORT void* {0}_GetGlobal()\n{{\n", Namespace);
                sw.Write("return {0}_Global;\n}}\n", Namespace);
                sw.Write("EXPORT void* {0}_GetRetain()\n{{\n", Namespace);
                sw.Write("return {0}_Retain;\n}}\n", Namespace);
                sw.Write("EXPORT void* {0}_GetPersistent()\n{{\n", Namespace);
                sw.Write("return {0}_Persistent;\n}}\n", Namespace);
                sw.Close();
                simufiles.Add(simumemfile);
            }

            {
                string simudependsfile = string.Format(@"{0}\simudepends.c", App.MC.Sim.BuildPath);
                var sw = new StreamWriter(simudependsfile, false);
                sw.Write("#include <stdint.h>\r\n");
                sw.Write("#include \"simulibcs.h\"\n");
                if (LibraryManager != null)
                {
                    // Declares one function-pointer variable for every getter of every compiled
                    // library, plus one for every POU in those libraries, named by the POU's C
                    // name.
                    foreach (CsCompiledLibrary comp in LibraryManager.Libraries)
                    {
                        sw.Write("Handler_GetAddr {0}_GetGlobal;\n", comp.NameInfo.Namespace);
                        sw.Write("Handler_GetAddr {0}_GetRetain;\n", comp.NameInfo.Namespace);
                        sw.Write("Handler_GetAddr {0}_GetPersistent;\n", comp.NameInfo.Namespace);
                        foreach (Pou pou in comp.Pous) { sw.Write("Handler_PouCall {0};\n", pou.CName); }
                    }
                }
                sw.Write("EXPORT void LoadDepends(void** ptrs)\n{\n");
                if (LibraryManager != null)
                {
                    // The index advances in the same order as the declaration loop above, and the
                    // caller's ptrs array must follow it. With library A having 2 POUs and B
                    // having 1, A's getters take slots 0 to 2, A's POUs 3 and 4, B's getters 5 to
                    // 7 and B's POU 8.
                    int i = 0;
                    foreach (CsCompiledLibrary comp in LibraryManager.Libraries)
                    {
                        sw.Write("{0}_GetGlobal = (Handler_GetAddr)(ptrs[{1}]);\n", comp.NameInfo.Namespace, i++);
                        sw.Write("{0}_GetRetain = (Handler_GetAddr)(ptrs[{1}]);\n", comp.NameInfo.Namespace, i++);
                        sw.Write("{0}_GetPersistent = (Handler_GetAddr)(ptrs[{1}]);\n", comp.NameInfo.Namespace, i++);
                        foreach (Pou pou in comp.Pous) { sw.Write("{0} = (Handler_PouCall)(ptrs[{1}]);\n", pou.CName, i++); }
                    }
                }
                sw.Write("}\n");
                sw.Close();
                simufiles.Add(simudependsfile);
            }

            {
                string simuinitfile = string.Format(@"{0}\simuinits.c", App.MC.Sim.BuildPath);
                var sw = new StreamWriter(simuinitfile, false);
                sw.Write("#include <stdint.h>\r\n");
                sw.Write("#include \"simulibcs.h\"\r\n");
                // Only POUs with a Parent get their init function declared and called inside
                // ClearEdge. RunLadder is written as an empty body.
                foreach (IPou vPOU in Pous) if (vPOU.Parent != null) sw.Write("extern void {0}();\r\n", vPOU.CInit);
                sw.Write("void ClearEdge(){\r\n");
                foreach (IPou vPOU in Pous) if (vPOU.Parent != null) sw.Write("{0}();\r\n", vPOU.CInit);
                sw.Write("}\r\n");
                sw.Write("void RunLadder() {}\r\n");
                sw.Close();
                simufiles.Add(simuinitfile);
            }
        }
        public override void GenerateFinal()
        {
            base.GenerateFinal();

            {
                // downfiles is given the object file rather than the source, because the gcc task
                // queued below produces it from downinits.c.
                downfiles = new List<string>();

                string downinitfile = string.Format(@"{0}\downinits.c", App.MC.Cpl.GetBuildingDirectory());
                string downinitobjf = string.Format(@"{0}\downinits.o", App.MC.Cpl.GetBuildingDirectory());

                var sw = new StreamWriter(downinitfile, false);
                sw.Write("#include <stdint.h>\r\n");
                sw.Write("#include \"downlibcs.h\"\r\n");
                foreach (IPou vPOU in Pous) if (vPOU.Parent != null) sw.Write("extern void {0}();\r\n", vPOU.CInit);
                // The generated {Namespace}_Init calls the init function of each POU that has a
                // Parent, the same set that ClearEdge calls in simulation.
                sw.Write("void {0}_Init(){{\r\n", Namespace);
                foreach (IPou vPOU in Pous) if (vPOU.Parent != null) sw.Write("{0}();\r\n", vPOU.CInit);
                sw.Write("}\r\n");
                sw.Close();

                downfiles.Add(downinitobjf);

                // The task compiles downinits.c to downinits.o for the project's device and is
                // added to the compiler's queue; it is not run here.
                IGccTask new_gt = App.MC.Cpl.CreateGccTask(App.MC.Pro.Device);
                new_gt.SourceFiles.Add(downinitfile);
                new_gt.TargetFiles.Add(downinitobjf);
                new_gt.AddArg(App.MC.Cpl.CreateGccArg(new_gt, @"-c", 0, -1));
                new_gt.AddArg(App.MC.Cpl.CreateGccArg(new_gt, @"-o", -1, 0));
                App.MC.Cpl.Add(new_gt);
            }
        }

        /// <summary>
        /// Each marker is written just before the element count of its section, so a reader can
        /// check which section comes next.
        /// </summary>
        public enum Enum_SavedFlags : int
        {
            GuidDirectories = 0x1145_1400,
            Pous = 0x1145_1401,
            GlobalLists = 0x1145_1402,
        }

        public void SaveCompiledLibrary(string filename)
        {
            FileStream fs = null;
            BinaryWriter bw = null;
            try
            {
                fs = File.Create(filename);
                bw = new BinaryWriter(fs);

                // These defaults are written when ProjInfo is null. Note that the header stores
                // the version before the company.
                string sf_Company = "Unknown";
                string sf_Version = "0.0.0.0";
                if (ProjInfo != null)
                {
                    sf_Company = ProjInfo.Company;
                    sf_Version = ProjInfo.Version;
                }

                // The header holds six sized strings: save time, Name, Namespace, OriginName,
                // version and company.
                bw.WriteSizedString(DateTime.Now.ToString());
                bw.WriteSizedString(Name);
                bw.WriteSizedString(Namespace);
                bw.WriteSizedString(OriginName);
                bw.WriteSizedString(sf_Version);
                bw.WriteSizedString(sf_Company);

                bw.Write((int)Enum_SavedFlags.GuidDirectories);
                bw.Write(Directories.Count());
                foreach (CsDirectoryHandle dir in Directories)
                    SaveGuidDirectory(bw, dir);

                // Only POUs without a Parent are written as entries, so nested POUs do not appear
                // as separate records in this section.
                List<Pou> pous = Pous.Where(_pou => _pou.Parent == null).ToList();
                bw.Write((int)Enum_SavedFlags.Pous);
                bw.Write(pous.Count());
                foreach (Pou pou in pous)
                    SaveCompiledPou(bw, pou);

                bw.Write((int)Enum_SavedFlags.GlobalLists);
                bw.Write(Globals.Count());
                foreach (var gl in Globals)
                    SaveCompiledPou(bw, gl);
            }
            catch (Exception exce)
            {
                App.MW.DispatcherInvoke(() =>
                {
                    App.MW.ShowUnder(exce.Message, Enum_MessageBoxIcon.Error);
                });
            }
            finally
            {
                // The writer is closed before the stream it wraps; both checks allow for a failure
                // during File.Create.
                if (bw != null) bw.Close();
                if (fs != null) fs.Close();
            }
        }

        /// <summary>
        /// Writes the tree depth-first: a 16-byte Guid, then the child count, then each child's
        /// subtree in the same form.
        /// </summary>
        protected void SaveGuidDirectory(BinaryWriter bw, CsDirectoryHandle dir)
        {
            bw.Write(dir.Guid.ToByteArray());
            bw.Write(dir.Items.Count());
            foreach (CsDirectoryHandle dir2 in dir.Items)
                SaveGuidDirectory(bw, dir2);
        }

        protected void SaveCompiledPou(BinaryWriter bw, Pou pou)
        {
            ICsDirectoryHandle dir = null;
            Guid guid = new Guid();
            // A POU without a directory entry still writes a 16-byte Guid field, so the record
            // length does not depend on the lookup.
            if (DataAndDirs.TryGetValue(pou, out dir))
                guid = dir.Guid;

            // Record order: kind, program style, directory Guid, Name, CName, CInit, three entry
            // offsets, four sizes, then the variable count and the variable records.
            bw.Write((int)pou.E);
            bw.Write((int)pou.ProgStyle);
            bw.Write(guid.ToByteArray());

            bw.WriteSizedString(pou.Name);
            bw.WriteSizedString(pou.CName);
            bw.WriteSizedString(pou.CInit);

            bw.Write(pou.MemoryEntry.Offset);
            bw.Write(pou.RetainEntry.Offset);
            bw.Write(pou.PersistantEntry.Offset);

            bw.Write(pou.MemoryOccupied);
            bw.Write(pou.RetainOccupied);
            bw.Write(pou.PersistantOccupied);
            bw.Write(pou.StackOccupied);

            bw.Write(pou.Variables.Count());
            foreach (ICsVar var in pou.Variables)
                SaveVariable(bw, var);
        }
        protected void SaveVariable(BinaryWriter bw, ICsVar var)
        {
            bw.Write((int)var.E);
            bw.WriteSizedString(var.Name);
            // A type without a block writes an empty name, so every record has the same fields.
            bw.Write((int)var.DataType.E);
            bw.WriteSizedString(var.DataType.Block?.Name ?? string.Empty);

            bw.Write(var.IsConstant);
            bw.Write(var.IsRetain);
            bw.Write(var.IsPersistant);
            bw.Write(var.MemoryOffset);

            // The converter count comes before the converter entries; an array writes tag 0
            // followed by Min and Max, and a pointer writes tag 1 alone, in the data type's
            // converter order.
            bw.Write(var.DataType.Converters.Count());
            foreach (var converter in var.DataType.Converters)
            {
                if (converter is ICsDataTypeArray)
                {
                    ICsDataTypeArray arr = (ICsDataTypeArray)converter;
                    bw.Write(0);
                    bw.Write(arr.Min);
                    bw.Write(arr.Max);
                }
                if (converter is ICsDataTypePointer)
                {
                    ICsDataTypePointer ptr = (ICsDataTypePointer)converter;
                    bw.Write(1);
                }
            }
        }
    }
}
