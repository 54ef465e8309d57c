/*
 * Writes a project into one encrypted archive file in two passes that share a word dictionary and
 * a schema dictionary. SavePreview walks the project once. It registers each named schema table
 * the first time it is needed, which fixes that table's item list, and it gathers strings into the
 * word dictionary. Save then builds one SR3FileObject per project part by filling it from those
 * tables, and writes each part to its own .object file in a scratch folder, together with both
 * dictionaries and any extra files. It then archives and encrypts that folder into the target file
 * and deletes the scratch data. Build methods return without filling anything when their table is
 * missing, so SavePreview must run on the same project, with the same Flags, before Save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;

using Draverio.Common;
using static Draverio.Common.App;
using Path = System.IO.Path;
using Draverio.Common.Files;
using Draverio.Common.Mains.ProjTrees;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.PlsBlocks;
using Draverio.Common.UI.TreeViews;

using Draverio.Core;
using Draverio.Core.Params;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.STLs;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.SFCs;
using Draverio.Core.Programs.Planes;
using Draverio.Core.Programs.FuncBlocks;
using Draverio.Core.Programs.Modbuses;
using Draverio.Core.Programs.Values;
using Draverio.Core.Programs.Strings;
using Draverio.Core.MotionControls;
using System.Runtime.Serialization.Formatters.Binary;
using Draverio.Core.Programs.PlsBlocks;

namespace Draverio.Files.SR3
{
    /// <summary>
    /// Keeps the two dictionaries as instance state across both passes and never resets them. A
    /// second project saved with the same instance reuses the tables and words left by the first,
    /// including table shapes fixed under earlier flags.
    /// </summary>
    public class SR3ProjectSaver
    {
        /// <summary>
        /// Strings collected by GetOrCreateId during the preview pass. The same instance is handed
        /// to every object's Save and is written last as the string table file.
        /// </summary>
        private SR3WordDictionary worddict;
        /// <summary>
        /// Named tables looked up through EntryOfGuids, which maps a name to a list of entries.
        /// Every registration is guarded by ContainsKey, so the first shape registered under a name
        /// is the one all later Build calls fill from, and builders only ever use the first entry
        /// in the list.
        /// </summary>
        private SR3SchemaDictionary schedict;
        /// <summary>
        /// Read by both passes. A Remove bit that is set skips both the preview and the output file
        /// for that part. RemoveLadderContent and the two Modbus content bits instead change which
        /// items the tables carry.
        /// </summary>
        private Enum_SR3ProjectSaverFlags flags;

        /// <summary>
        /// 初期化
        /// </summary>
        public SR3ProjectSaver()
        {
            // Both dictionaries start empty for each saver, so nothing from earlier saves leaks
            // into a new instance.
            this.worddict = new SR3WordDictionary();
            this.schedict = new SR3SchemaDictionary();
            this.flags = Enum_SR3ProjectSaverFlags.None;

            // 必要なの情報追加
            if (!this.schedict.EntryOfGuids.ContainsKey("Null"))
            {
                // Registered in the constructor, so every saver has a "Null" table before any
                // preview runs, even for a project that registers nothing else.
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(0, "Null");
                this.schedict.Add(entry);
            }
        }

        /// <summary>
        /// 辞書
        /// </summary>
        public SR3WordDictionary WordDict { get { return this.worddict; } }

        /// <summary>
        /// 辞書
        /// </summary>
        public SR3SchemaDictionary ScheDict { get { return this.schedict; } }

        /// <summary>
        /// 保存のフラグ
        /// </summary>
        public Enum_SR3ProjectSaverFlags Flags
        {
            // Set this before SavePreview. Tables registered under one flag state are not rebuilt
            // if the flags change before Save, so a later change can leave a table shape that
            // disagrees with which files Save writes.
            get { return this.flags; }
            set { this.flags = value; }
        }

        /// <summary>
        /// プロジェクトを保存するには情報を読み込む
        /// </summary>
        /// <param name="_project">プロジェクト詳細</param>
        public void SavePreview(IProject _project)
        {
            // The cast requires the concrete Project type; any other IProject implementation makes
            // the cast throw InvalidCastException before anything is registered.
            Project project = (Project)_project;

            // Programs are previewed whatever the flags are, matching Save, which writes every
            // program in project.Lads.
            foreach (Lad lad in project.Lads)
                this.SavePreview(lad);
            // A part is previewed only when its Remove bit is clear. Save applies the same bit
            // tests, so keeping the flags unchanged between the two calls keeps every written file
            // backed by a registered table.
            if ((this.flags & Enum_SR3ProjectSaverFlags.RemoveFunctionBlock) == 0)
                foreach (FuncBlock fbk in project.Fbks)
                    this.SavePreview(fbk);
            if ((this.flags & Enum_SR3ProjectSaverFlags.RemovePlaneSystem) == 0)
                foreach (PlaneSystem ps in project.Planes)
                    this.SavePreview(ps);
            if ((this.flags & Enum_SR3ProjectSaverFlags.RemovePulseImage) == 0)
                foreach (IPlsBlockImage pbki in project.Pbks)
                {
                    // Each image must be a concrete PlsBlockImage; the cast throws on any other
                    // IPlsBlockImage, and Save makes the same cast.
                    PlsBlockImage pbimage = (PlsBlockImage)pbki;
                    this.SavePreview(pbimage);
                }
            // Both Modbus systems are previewed with no part flag because Save always writes
            // modbus_table.object and modbus_table_sdo.object. Their own content flags only trim
            // the inner tables.
            this.SavePreview(project.Modbus);
            this.SavePreview(project.SDOModbus);
            if ((this.flags & Enum_SR3ProjectSaverFlags.RemoveProjectParameters) == 0)
                this.SavePreview(project.Para);
            if ((this.flags & Enum_SR3ProjectSaverFlags.RemoveValueInfomation) == 0)
                this.SavePreview(project.VS);
            if ((this.flags & Enum_SR3ProjectSaverFlags.RemoveValueElementList) == 0)
                this.SavePreview(project.VES);
            if ((this.flags & Enum_SR3ProjectSaverFlags.RemoveValueInitializeList) == 0)
                this.SavePreview(project.VIS);
            if ((this.flags & Enum_SR3ProjectSaverFlags.RemoveValueMonitorList) == 0)
                this.SavePreview(project.VMS);
            if ((this.flags & Enum_SR3ProjectSaverFlags.RemoveValueStories) == 0)
                this.SavePreview(project.VPS);
            if ((this.flags & Enum_SR3ProjectSaverFlags.RemoveValueBoard) == 0)
                this.SavePreview(project.VBS);
            if ((this.flags & Enum_SR3ProjectSaverFlags.RemoveStringMonitorList) == 0)
                this.SavePreview(project.SS);

            // Fixed table for project.object. Build(SR3FileObject, Project) fills items by name,
            // so a name added here needs a matching case there, or the item is saved as Fill left
            // it.
            if (!this.schedict.EntryOfGuids.ContainsKey("Project"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(0, "Project");
                entry.Items.Add(new SR3SchemaItem("Name", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("Filename", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("Device", SR3ObjectFormat.Int));
                entry.Items.Add(new SR3SchemaItem("DeviceName", SR3ObjectFormat.String));
                // Version and MinorSupportVersion are nested archivable objects; Build fills them
                // through the "Version" table registered just below.
                entry.Items.Add(new SR3SchemaItem("Version", SR3ObjectFormat.Archivable));
                entry.Items.Add(new SR3SchemaItem("MinorSupportVersion", SR3ObjectFormat.Archivable));
                entry.Items.Add(new SR3SchemaItem("MinorSupportReason", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("IsPasswordEnable", SR3ObjectFormat.Bool));
                entry.Items.Add(new SR3SchemaItem("Password", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("CompanyStyle", SR3ObjectFormat.Int));
                // Filled by BuildBytes, which creates one child item per byte of
                // project.ProgramHashCode.
                entry.Items.Add(new SR3SchemaItem("ProgramHashCode", SR3ObjectFormat.ByteList));
                this.schedict.Add(entry);
            }
            if (!this.schedict.EntryOfGuids.ContainsKey("Version"))
            {
                // Three Short items; Build(SR3FileObject, FileVersion) fills them from the
                // dwVersionMain, dwVersionSub and dwVersionModify fields.
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(1, "Version");
                entry.Items.Add(new SR3SchemaItem("Main", SR3ObjectFormat.Short));
                entry.Items.Add(new SR3SchemaItem("Sub", SR3ObjectFormat.Short));
                entry.Items.Add(new SR3SchemaItem("Modify", SR3ObjectFormat.Short));
                this.schedict.Add(entry);
            }

            // FolderList and Folder are registered without a flag because Save always writes
            // folders.object; the builder returns early unless both exist.
            if (!this.schedict.EntryOfGuids.ContainsKey("FolderList"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(2, "FolderList");
                entry.Items.Add(new SR3SchemaItem("Folders", SR3ObjectFormat.ConstructedByTargetInstanceMask));
                this.schedict.Add(entry);
            }
            if (!this.schedict.EntryOfGuids.ContainsKey("Folder"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(3, "Folder");
                entry.Items.Add(new SR3SchemaItem("Name", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("Path", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("UsePassword", SR3ObjectFormat.Bool));
                entry.Items.Add(new SR3SchemaItem("Password", SR3ObjectFormat.String));
                this.schedict.Add(entry);
            }
            // The motion-control part: the bytes ProjectMC's own save writes into a project file.
            if (project.MC != null && !this.schedict.EntryOfGuids.ContainsKey("MotionControl"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(0, "MotionControl");
                entry.Items.Add(new SR3SchemaItem("Data", SR3ObjectFormat.ByteList));
                this.schedict.Add(entry);
            }
        }

        /// <summary>
        /// Collects argument and unit strings, previews every network and any SFC, then registers
        /// the program and argument tables.
        /// </summary>
        internal void SavePreview(Lad lad)
        {
            {
                foreach (LadArgVal arg in lad.Args)
                {
                    // The same three strings Build later writes for each argument's DataType, Name
                    // and Comment.
                    this.worddict.GetOrCreateId(arg.Dat.ToString());
                    this.worddict.GetOrCreateId(arg.Name);
                    this.worddict.GetOrCreateId(arg.Comment);
                }

                // Each network is dispatched on ProgType; only the Lad, Stl and Fbd cases are
                // previewed, and Build uses the same three tests.
                foreach (LadNet net in lad.Nets)
                {
                    if (net.ProgType == Enum_ProgramType.Lad) this.SavePreview(net);
                    if (net.ProgType == Enum_ProgramType.Stl) this.SavePreview(net.StlNet);
                    if (net.ProgType == Enum_ProgramType.Fbd) this.SavePreview(net.FbdNet);
                }
            }
            // Two program tables exist side by side. "ProgramSfc" carries an Archivable Sfc item
            // and "Program" a Null one. Build(SR3FileObject, Lad) chooses the name with the same
            // Sfc null test, so the two always agree.
            string tblname = "ProgramSfc";
            if (lad.Sfc == null)
                tblname = "Program";
            else
            {
                // The SFC's own tables are registered before the program table that refers to it.
                this.SavePreview(lad.Sfc);
            }
            if (!this.schedict.EntryOfGuids.ContainsKey(tblname))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(0, tblname);
                entry.Items.Add(new SR3SchemaItem("IsMain", SR3ObjectFormat.Bool));
                entry.Items.Add(new SR3SchemaItem("Name", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("Comment", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("PathInProjectManager", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("ProgramType", SR3ObjectFormat.Int));
                entry.Items.Add(new SR3SchemaItem("KeyId", SR3ObjectFormat.Int));
                entry.Items.Add(new SR3SchemaItem("Networks", SR3ObjectFormat.ConstructedByTargetInstanceMask));
                entry.Items.Add(new SR3SchemaItem("Arguments", SR3ObjectFormat.ConstructedByTargetInstanceMask));
                // Within one table name the Sfc format is constant, because the name itself
                // already encodes whether Sfc is null.
                entry.Items.Add(new SR3SchemaItem("Sfc", lad.Sfc == null ? SR3ObjectFormat.Null : SR3ObjectFormat.Archivable));
                this.schedict.Add(entry);
            }
            // Used by Build(SR3FileObject, IEnumerable<ILadArgVal>), one filled child per program
            // argument.
            if (!this.schedict.EntryOfGuids.ContainsKey("ProgramArgument"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(1, "ProgramArgument");
                entry.Items.Add(new SR3SchemaItem("DataType", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("IOAccess", SR3ObjectFormat.Byte));
                entry.Items.Add(new SR3SchemaItem("Name", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("Comment", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("ArgDataType", SR3ObjectFormat.Int));
                entry.Items.Add(new SR3SchemaItem("RealizeCount", SR3ObjectFormat.Int));
                this.schedict.Add(entry);
            }
        }

        /// <summary>
        /// Previews every unit of the network, then registers both the used and the unused network
        /// tables, whatever this network's IsUsed value is.
        /// </summary>
        internal void SavePreview(LadNet net)
        {
            {
                foreach (LadUnit unit in net.GetAll())
                {
                    this.SavePreview(unit);
                }
            }
            if (!this.schedict.EntryOfGuids.ContainsKey("ProgramNetwork_LAD"))
            {
                // Used networks share this table. If RemoveLadderContent was set at first
                // registration, the table carries only UnitUpdates; otherwise it carries the line
                // masks and the full Units list.
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(0, "ProgramNetwork_LAD");
                entry.Items.Add(new SR3SchemaItem("ProgramType", SR3ObjectFormat.Byte));
                entry.Items.Add(new SR3SchemaItem("IsUsed", SR3ObjectFormat.Bool));
                entry.Items.Add(new SR3SchemaItem("IsExpand", SR3ObjectFormat.Bool));
                entry.Items.Add(new SR3SchemaItem("Comment", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("Width", SR3ObjectFormat.Int));
                entry.Items.Add(new SR3SchemaItem("Height", SR3ObjectFormat.Int));
                // Because the table is built only once, the first preview decides between full
                // content and UnitUpdates for every network saved afterwards.
                if ((this.flags & Enum_SR3ProjectSaverFlags.RemoveLadderContent) == 0)
                {
                    entry.Items.Add(new SR3SchemaItem("HorizontalLineMasks", SR3ObjectFormat.IntList));
                    entry.Items.Add(new SR3SchemaItem("VerticalLineMasks", SR3ObjectFormat.IntList));
                    entry.Items.Add(new SR3SchemaItem("Units", SR3ObjectFormat.ConstructedByTargetInstanceMask));
                }
                else
                {
                    entry.Items.Add(new SR3SchemaItem("UnitUpdates", SR3ObjectFormat.ConstructedByTargetInstanceMask));
                }
                this.schedict.Add(entry);
            }
            if (!this.schedict.EntryOfGuids.ContainsKey("ProgramNetwork_LAD_Unused"))
            {
                // Unused networks always keep the full masks and units, whatever
                // RemoveLadderContent says; Build(SR3FileObject, LadNet) picks this table when
                // IsUsed is false.
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(0, "ProgramNetwork_LAD_Unused");
                entry.Items.Add(new SR3SchemaItem("ProgramType", SR3ObjectFormat.Byte));
                entry.Items.Add(new SR3SchemaItem("IsUsed", SR3ObjectFormat.Bool));
                entry.Items.Add(new SR3SchemaItem("IsExpand", SR3ObjectFormat.Bool));
                entry.Items.Add(new SR3SchemaItem("Comment", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("Width", SR3ObjectFormat.Int));
                entry.Items.Add(new SR3SchemaItem("Height", SR3ObjectFormat.Int));
                entry.Items.Add(new SR3SchemaItem("HorizontalLineMasks", SR3ObjectFormat.IntList));
                entry.Items.Add(new SR3SchemaItem("VerticalLineMasks", SR3ObjectFormat.IntList));
                entry.Items.Add(new SR3SchemaItem("Units", SR3ObjectFormat.ConstructedByTargetInstanceMask));
                this.schedict.Add(entry);
            }
        }

        /// <summary>
        /// Same scheme as the ladder network, without geometry or masks: each StlUnit is previewed,
        /// then both STL network tables are registered.
        /// </summary>
        internal void SavePreview(StlNet net)
        {
            {
                foreach (StlUnit unit in net.Children)
                {
                    this.SavePreview(unit);
                }
            }
            if (!this.schedict.EntryOfGuids.ContainsKey("ProgramNetwork_STL"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(1, "ProgramNetwork_STL");
                entry.Items.Add(new SR3SchemaItem("ProgramType", SR3ObjectFormat.Byte));
                entry.Items.Add(new SR3SchemaItem("IsUsed", SR3ObjectFormat.Bool));
                entry.Items.Add(new SR3SchemaItem("IsExpand", SR3ObjectFormat.Bool));
                entry.Items.Add(new SR3SchemaItem("Comment", SR3ObjectFormat.String));
                // RemoveLadderContent again switches between the full Units list and the filtered
                // UnitUpdates list, but only for the used-network table.
                if ((this.flags & Enum_SR3ProjectSaverFlags.RemoveLadderContent) == 0)
                {
                    entry.Items.Add(new SR3SchemaItem("Units", SR3ObjectFormat.ConstructedByTargetInstanceMask));
                }
                else
                {
                    entry.Items.Add(new SR3SchemaItem("UnitUpdates", SR3ObjectFormat.ConstructedByTargetInstanceMask));
                }
                this.schedict.Add(entry);
            }
            if (!this.schedict.EntryOfGuids.ContainsKey("ProgramNetwork_STL_Unused"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(1, "ProgramNetwork_STL_Unused");
                entry.Items.Add(new SR3SchemaItem("ProgramType", SR3ObjectFormat.Byte));
                entry.Items.Add(new SR3SchemaItem("IsUsed", SR3ObjectFormat.Bool));
                entry.Items.Add(new SR3SchemaItem("IsExpand", SR3ObjectFormat.Bool));
                entry.Items.Add(new SR3SchemaItem("Comment", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("Units", SR3ObjectFormat.ConstructedByTargetInstanceMask));
                this.schedict.Add(entry);
            }
        }

        /// <summary>
        /// FBD networks use Ushort Width and Height where ladder networks use Int, and otherwise
        /// repeat the mask and unit layout.
        /// </summary>
        internal void SavePreview(FbdNet net)
        {
            {
                foreach (FbdUnit unit in net.GetAll())
                {
                    this.SavePreview(unit);
                }
            }
            if (!this.schedict.EntryOfGuids.ContainsKey("ProgramNetwork_FBD"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(2, "ProgramNetwork_FBD");
                entry.Items.Add(new SR3SchemaItem("ProgramType", SR3ObjectFormat.Byte));
                entry.Items.Add(new SR3SchemaItem("IsUsed", SR3ObjectFormat.Bool));
                entry.Items.Add(new SR3SchemaItem("IsExpand", SR3ObjectFormat.Bool));
                entry.Items.Add(new SR3SchemaItem("Comment", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("Width", SR3ObjectFormat.Ushort));
                entry.Items.Add(new SR3SchemaItem("Height", SR3ObjectFormat.Ushort));
                if ((this.flags & Enum_SR3ProjectSaverFlags.RemoveLadderContent) == 0)
                {
                    entry.Items.Add(new SR3SchemaItem("HorizontalLineMasks", SR3ObjectFormat.IntList));
                    entry.Items.Add(new SR3SchemaItem("VerticalLineMasks", SR3ObjectFormat.IntList));
                    entry.Items.Add(new SR3SchemaItem("Units", SR3ObjectFormat.ConstructedByTargetInstanceMask));
                }
                else
                {
                    entry.Items.Add(new SR3SchemaItem("UnitUpdates", SR3ObjectFormat.ConstructedByTargetInstanceMask));
                }
                this.schedict.Add(entry);
            }
            if (!this.schedict.EntryOfGuids.ContainsKey("ProgramNetwork_FBD_Unused"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(2, "ProgramNetwork_FBD_Unused");
                entry.Items.Add(new SR3SchemaItem("ProgramType", SR3ObjectFormat.Byte));
                entry.Items.Add(new SR3SchemaItem("IsUsed", SR3ObjectFormat.Bool));
                entry.Items.Add(new SR3SchemaItem("IsExpand", SR3ObjectFormat.Bool));
                entry.Items.Add(new SR3SchemaItem("Comment", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("Width", SR3ObjectFormat.Ushort));
                entry.Items.Add(new SR3SchemaItem("Height", SR3ObjectFormat.Ushort));
                entry.Items.Add(new SR3SchemaItem("HorizontalLineMasks", SR3ObjectFormat.IntList));
                entry.Items.Add(new SR3SchemaItem("VerticalLineMasks", SR3ObjectFormat.IntList));
                entry.Items.Add(new SR3SchemaItem("Units", SR3ObjectFormat.ConstructedByTargetInstanceMask));
                this.schedict.Add(entry);
            }
        }

        /// <summary>
        /// Puts the unit type name and every argument text into the word dictionary, matching the
        /// Name and Arguments items that BuildUnits writes.
        /// </summary>
        internal void SavePreview(LadUnit unit)
        {
            this.worddict.GetOrCreateId(unit.Type.Name);
            for (int i = 0; i < unit.Count; i++)
            {
                ILadVal val = unit[i];
                this.worddict.GetOrCreateId(val.Text);
            }

            // Units with an Ex object use a table that has an extra Archivable Ex item. Both
            // tables can exist, and BuildUnits picks between them per unit with the same null
            // test.
            string tblname = "ProgramUnit_LAD_Ex";
            if (unit.Ex == null)
                tblname = "ProgramUnit_LAD";
            if (!this.schedict.EntryOfGuids.ContainsKey(tblname))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(0, tblname);
                entry.Items.Add(new SR3SchemaItem("X", SR3ObjectFormat.Byte));
                entry.Items.Add(new SR3SchemaItem("Y", SR3ObjectFormat.Ushort));
                entry.Items.Add(new SR3SchemaItem("Name", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("Arguments", SR3ObjectFormat.StringList));
                if (unit.Ex != null)
                {
                    entry.Items.Add(new SR3SchemaItem("Ex", SR3ObjectFormat.Archivable));
                }
                this.schedict.Add(entry);
            }
            // The Ex schema is registered even when the unit table already existed, so each unit's
            // Ex tree gets its path tables registered.
            if (unit.Ex != null)
            {
                this.SavePreview(unit.Ex);
            }
        }

        /// <summary>
        /// STL units read their Ex through LadUnit. The null-conditional access treats a missing
        /// LadUnit the same as a missing Ex.
        /// </summary>
        internal void SavePreview(StlUnit unit)
        {
            this.worddict.GetOrCreateId(unit.Type.Name);
            for (int i = 0; i < unit.Count; i++)
            {
                ILadVal val = unit[i];
                this.worddict.GetOrCreateId(val.Text);
            }

            string tblname = "ProgramUnit_STL_Ex";
            // As for ladder units, every unit's Ex is previewed, so later Ex shapes get their schema.
            if (unit.LadUnit?.Ex == null)
                tblname = "ProgramUnit_STL";
            if (!this.schedict.EntryOfGuids.ContainsKey(tblname))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(0, tblname);
                entry.Items.Add(new SR3SchemaItem("Name", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("Arguments", SR3ObjectFormat.StringList));
                if (unit.LadUnit?.Ex != null)
                {
                    entry.Items.Add(new SR3SchemaItem("Ex", SR3ObjectFormat.Archivable));
                }
                this.schedict.Add(entry);
            }
            if (unit.LadUnit?.Ex != null)
            {
                this.SavePreview(unit.LadUnit.Ex);
            }
        }

        /// <summary>
        /// FBD units carry position and size items, and their Arguments item is an ArchivableList
        /// filled from the ProgramArgument_FBD table.
        /// </summary>
        internal void SavePreview(FbdUnit unit)
        {
            this.worddict.GetOrCreateId(unit.Type.Name);
            for (int i = 0; i < unit.Count; i++)
            {
                IFbdVal val = unit[i];
                this.worddict.GetOrCreateId(val.Text);
            }

            string tblname = "ProgramUnit_FBD_Ex";
            if (unit.LadUnit?.Ex == null)
                tblname = "ProgramUnit_FBD";
            if (!this.schedict.EntryOfGuids.ContainsKey(tblname))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(0, tblname);
                entry.Items.Add(new SR3SchemaItem("X", SR3ObjectFormat.Ushort));
                entry.Items.Add(new SR3SchemaItem("Y", SR3ObjectFormat.Ushort));
                entry.Items.Add(new SR3SchemaItem("Width", SR3ObjectFormat.Byte));
                entry.Items.Add(new SR3SchemaItem("Height", SR3ObjectFormat.Byte));
                entry.Items.Add(new SR3SchemaItem("Name", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("Arguments", SR3ObjectFormat.ArchivableList));
                if (unit.LadUnit?.Ex != null)
                {
                    entry.Items.Add(new SR3SchemaItem("Ex", SR3ObjectFormat.Archivable));
                }
                this.schedict.Add(entry);
            }
            if (unit.LadUnit?.Ex != null)
            {
                this.SavePreview(unit.LadUnit.Ex);
            }

            // Registered on the first FBD unit preview. BuildArguments(SR3FileObject, FbdUnit)
            // returns without adding any argument items if this table is missing.
            if (!this.schedict.EntryOfGuids.ContainsKey("ProgramArgument_FBD"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(1, "ProgramArgument_FBD");
                entry.Items.Add(new SR3SchemaItem("X", SR3ObjectFormat.Byte));
                entry.Items.Add(new SR3SchemaItem("Y", SR3ObjectFormat.Byte));
                entry.Items.Add(new SR3SchemaItem("Text", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("Conversion", SR3ObjectFormat.Byte));
                this.schedict.Add(entry);
            }
        }

        /// <summary>
        /// The tree's root name becomes the path of its top-level table, and deeper tables append
        /// child names to it.
        /// </summary>
        internal void SavePreview(ILadEx ex)
        {
            ILadExTree tree = ex.GetTree();
            this.SavePreview(tree, tree.Name);
        }

        /// <summary>
        /// Registers one table per constant-length node, keyed by its dotted path. Example: a root
        /// "T" with a leaf child "A" and a child "B" that has two leaves gives table "T" with items
        /// A and B, then recursion registers "T.B" for B's two leaves.
        /// </summary>
        internal void SavePreview(ILadExTree tree, string path)
        {
            // A null tree or a leaf needs no table; leaves are written directly as values by
            // Build(SR3FileObject, ILadExTree, string).
            if (tree == null)
                return;
            if (tree.Count == 0)
                return;

            // Only constant-length nodes get a table, and the first tree seen at a path fixes its
            // item list. A later tree at the same path with more children is cut down to that
            // length when built.
            if (tree.IsConstLength && !this.schedict.EntryOfGuids.ContainsKey(path))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(0, path);
                for (int i = 0; i < tree.Count; i++)
                {
                    ILadExTree child = tree[i];
                    // Each child's item format comes from SR3FileObject.GetPreferredFormat, the
                    // same call Build uses for children of variable-length nodes.
                    SR3ObjectFormat format = SR3FileObject.GetPreferredFormat(child);
                    entry.Items.Add(new SR3SchemaItem(child.Name, format));
                }
                this.schedict.Add(entry);
            }
            // Recursion also runs under variable-length nodes, so constant-length descendants
            // inside lists still get tables at their dotted paths.
            for (int i = 0; i < tree.Count; i++)
            {
                ILadExTree child = tree[i];
                if (child.Count > 0)
                    this.SavePreview(child, $"{path}.{child.Name}");
            }
        }

        /// <summary>
        /// Previews each SfcUnit, then registers the Sfc table whose Units item Build fills through
        /// Build(SR3FileObject, IEnumerable&lt;ISfcUnit&gt;).
        /// </summary>
        internal void SavePreview(Sfc sfc)
        {
            {
                foreach (SfcUnit unit in sfc.GetAll())
                {
                    this.SavePreview(unit);
                }
            }

            if (!this.schedict.EntryOfGuids.ContainsKey("Sfc"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(0, "Sfc");
                entry.Items.Add(new SR3SchemaItem("Width", SR3ObjectFormat.Ushort));
                entry.Items.Add(new SR3SchemaItem("Height", SR3ObjectFormat.Ushort));
                entry.Items.Add(new SR3SchemaItem("Units", SR3ObjectFormat.ConstructedByTargetInstanceMask));
                this.schedict.Add(entry);
            }
        }

        internal void SavePreview(SfcUnit unit)
        {
            // One shared table for all SFC units; nothing about the unit itself is read, so this
            // is a one-time registration.
            if (!this.schedict.EntryOfGuids.ContainsKey("SfcUnit"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(0, "SfcUnit");
                entry.Items.Add(new SR3SchemaItem("Type", SR3ObjectFormat.Byte));
                entry.Items.Add(new SR3SchemaItem("ForceLink", SR3ObjectFormat.Byte));
                entry.Items.Add(new SR3SchemaItem("X", SR3ObjectFormat.Ushort));
                entry.Items.Add(new SR3SchemaItem("Y", SR3ObjectFormat.Ushort));
                entry.Items.Add(new SR3SchemaItem("Width", SR3ObjectFormat.Byte));
                entry.Items.Add(new SR3SchemaItem("Height", SR3ObjectFormat.Byte));
                entry.Items.Add(new SR3SchemaItem("Arg0", SR3ObjectFormat.Short));
                entry.Items.Add(new SR3SchemaItem("Arg1", SR3ObjectFormat.Short));
                entry.Items.Add(new SR3SchemaItem("NetStart", SR3ObjectFormat.Ushort));
                entry.Items.Add(new SR3SchemaItem("NetCount", SR3ObjectFormat.Ushort));
                this.schedict.Add(entry);
            }
        }

        /// <summary>
        /// One table for all function blocks. Library blocks are previewed too, although Save
        /// writes only blocks whose IsLib is false.
        /// </summary>
        internal void SavePreview(FuncBlock fbk)
        {
            if (!this.schedict.EntryOfGuids.ContainsKey("FunctionBlock"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(0, "FunctionBlock");
                entry.Items.Add(new SR3SchemaItem("Name", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("PathInProjectManager", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("IsLibrary", SR3ObjectFormat.Bool));
                entry.Items.Add(new SR3SchemaItem("IsVisible", SR3ObjectFormat.Bool));
                entry.Items.Add(new SR3SchemaItem("Code", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("KeyId", SR3ObjectFormat.Int));
                this.schedict.Add(entry);
            }
        }

        /// <summary>
        /// Registers three nested levels: the system, each Modbus, and each ModbusItem. The Build
        /// overloads for ModbusSystem, IEnumerable&lt;Modbus&gt; and IEnumerable&lt;ModbusItem&gt;
        /// walk them in that order.
        /// </summary>
        internal void SavePreview(ModbusSystem mbs)
        {
            if (!this.schedict.EntryOfGuids.ContainsKey("ModbusSystem"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(0, "ModbusSystem");
                entry.Items.Add(new SR3SchemaItem("Children", SR3ObjectFormat.ConstructedByTargetInstanceMask));
                this.schedict.Add(entry);
            }

            if (!this.schedict.EntryOfGuids.ContainsKey("Modbus"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(1, "Modbus");
                entry.Items.Add(new SR3SchemaItem("Name", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("Comment", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("KeyId", SR3ObjectFormat.Int));
                entry.Items.Add(new SR3SchemaItem("UsePassword", SR3ObjectFormat.Bool));
                entry.Items.Add(new SR3SchemaItem("Password", SR3ObjectFormat.String));
                // With RemoveModbusContent set, Modbus entries have no Children item, so Build
                // never reaches the ModbusItem level for them.
                if ((this.flags & Enum_SR3ProjectSaverFlags.RemoveModbusContent) == 0)
                {
                    entry.Items.Add(new SR3SchemaItem("Children", SR3ObjectFormat.ConstructedByTargetInstanceMask));
                }
                this.schedict.Add(entry);
            }

            // The item table is left out under the same flag, and its builder would return at once
            // even if it were reached.
            if ((this.flags & Enum_SR3ProjectSaverFlags.RemoveModbusContent) == 0 && !this.schedict.EntryOfGuids.ContainsKey("ModbusItem"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(2, "ModbusItem");
                entry.Items.Add(new SR3SchemaItem("HandleCode", SR3ObjectFormat.Byte));
                entry.Items.Add(new SR3SchemaItem("SlaveID", SR3ObjectFormat.Short));
                entry.Items.Add(new SR3SchemaItem("SlaveCount", SR3ObjectFormat.Int));
                entry.Items.Add(new SR3SchemaItem("SlaveAddress", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("MasteAddress", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("TriggerMode", SR3ObjectFormat.Byte));
                entry.Items.Add(new SR3SchemaItem("TriggerBit", SR3ObjectFormat.String));
                this.schedict.Add(entry);
            }
        }

        /// <summary>
        /// Mirrors the Modbus preview for the SDO system, with RemoveSDOModbusContent in place of
        /// RemoveModbusContent.
        /// </summary>
        internal void SavePreview(SDOModbusSystem mbs)
        {
            if (!this.schedict.EntryOfGuids.ContainsKey("SDOModbusSystem"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(0, "SDOModbusSystem");
                entry.Items.Add(new SR3SchemaItem("Children", SR3ObjectFormat.ConstructedByTargetInstanceMask));
                this.schedict.Add(entry);
            }

            if (!this.schedict.EntryOfGuids.ContainsKey("SDOModbus"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(1, "SDOModbus");
                entry.Items.Add(new SR3SchemaItem("Name", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("KeyId", SR3ObjectFormat.Int));
                entry.Items.Add(new SR3SchemaItem("UsePassword", SR3ObjectFormat.Bool));
                entry.Items.Add(new SR3SchemaItem("Password", SR3ObjectFormat.String));
                if ((this.flags & Enum_SR3ProjectSaverFlags.RemoveSDOModbusContent) == 0)
                {
                    entry.Items.Add(new SR3SchemaItem("Children", SR3ObjectFormat.ConstructedByTargetInstanceMask));
                }
                this.schedict.Add(entry);
            }

            // Item table only when SDO content is kept, as in the Modbus case.
            if ((this.flags & Enum_SR3ProjectSaverFlags.RemoveSDOModbusContent) == 0 
                && !this.schedict.EntryOfGuids.ContainsKey("SDOModbusItem"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(2, "SDOModbusItem");
                entry.Items.Add(new SR3SchemaItem("NodeId", SR3ObjectFormat.Short));
                entry.Items.Add(new SR3SchemaItem("RW", SR3ObjectFormat.Short));
                entry.Items.Add(new SR3SchemaItem("SlaveAddress", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("SlaveCount", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("MasteAddress", SR3ObjectFormat.String));
                this.schedict.Add(entry);
            }
        }

        internal void SavePreview(ProjectParams para)
        {
            
        }

        /// <summary>
        /// Words are gathered only for infos whose IsDefaultStatus is false, the same filter
        /// Build(SR3FileObject, ValSystem) uses when writing items.
        /// </summary>
        internal void SavePreview(ValSystem vs)
        {
            IValInfo[] infos = vs.GetInfos().ToArray();
            string[] addrs = infos.Select(_vi => _vi.Address).ToArray();
            foreach (IValInfo _info in infos)
            {
                // Each info must be a concrete ValInfo; the cast throws on any other IValInfo, and
                // Build makes the same cast.
                ValInfo info = (ValInfo)_info;
                if (!info.IsDefaultStatus)
                {
                    this.worddict.GetOrCreateId(info.Address);
                    this.worddict.GetOrCreateId(info.Label);
                    this.worddict.GetOrCreateId(info.Comment);
                }
            }

            // The system holds a single Items list; each non-default info becomes one
            // ValueSystemItem.
            if (!this.schedict.EntryOfGuids.ContainsKey("ValueSystem"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(0, "ValueSystem");
                entry.Items.Add(new SR3SchemaItem("Items", SR3ObjectFormat.ConstructedByTargetInstanceMask));
                this.schedict.Add(entry);
            }

            if (!this.schedict.EntryOfGuids.ContainsKey("ValueSystemItem"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(1, "ValueSystemItem");
                entry.Items.Add(new SR3SchemaItem("Name", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("Label", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("Comment", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("DataTypeFromUser", SR3ObjectFormat.Int));
                this.schedict.Add(entry);
            }
        }

        /// <summary>
        /// X-Axis and Y-Axis are archivable objects filled through the PlaneSystemAxis table, so
        /// both tables are registered together.
        /// </summary>
        internal void SavePreview(PlaneSystem ps)
        {
            if (!this.schedict.EntryOfGuids.ContainsKey("PlaneSystem"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(0, "PlaneSystem");
                entry.Items.Add(new SR3SchemaItem("ID", SR3ObjectFormat.Byte));
                entry.Items.Add(new SR3SchemaItem("IsEnabled", SR3ObjectFormat.Bool));
                entry.Items.Add(new SR3SchemaItem("ValueUnit", SR3ObjectFormat.Byte));
                entry.Items.Add(new SR3SchemaItem("Overflow", SR3ObjectFormat.Byte));
                entry.Items.Add(new SR3SchemaItem("IsHMIEnabled", SR3ObjectFormat.Bool));
                entry.Items.Add(new SR3SchemaItem("X-Axis", SR3ObjectFormat.Archivable));
                entry.Items.Add(new SR3SchemaItem("Y-Axis", SR3ObjectFormat.Archivable));
                this.schedict.Add(entry);
            }
            // Each axis item is a String filled from the Text of the matching axis member.
            if (!this.schedict.EntryOfGuids.ContainsKey("PlaneSystemAxis"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(1, "PlaneSystemAxis");
                entry.Items.Add(new SR3SchemaItem("Pulse", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("Direction", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("Weight", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("PositiveLimition", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("NegativeLimition", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("Interval", SR3ObjectFormat.String));
                this.schedict.Add(entry);
            }
        }

        /// <summary>
        /// One table for all pulse images; every field except PlatformId is stored as a String.
        /// </summary>
        internal void SavePreview(PlsBlockImage pbimage)
        {
            if (!this.schedict.EntryOfGuids.ContainsKey("PlsBlockImage"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(0, "PlsBlockImage");
                entry.Items.Add(new SR3SchemaItem("PlatformId", SR3ObjectFormat.Byte));
                entry.Items.Add(new SR3SchemaItem("Name", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("Filename", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("Velocity", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("AccelerateTime", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("DecelerateTime", SR3ObjectFormat.String));
                this.schedict.Add(entry);
            }
        }

        /// <summary>
        /// Gathers each item's name and data-type text across all lists, and registers three nested
        /// tables: system, table and item.
        /// </summary>
        internal void SavePreview(ValPathSystem vps)
        {
            foreach (ValPathList list in vps.Children)
            {
                foreach (ValPathItem item in list.Items)
                {
                    this.worddict.GetOrCreateId(item.Name);
                    this.worddict.GetOrCreateId(item.DataType.ToString());
                }
            }

            if (!this.schedict.EntryOfGuids.ContainsKey("ValueStorySystem"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(0, "ValueStorySystem");
                entry.Items.Add(new SR3SchemaItem("Tables", SR3ObjectFormat.ConstructedByTargetInstanceMask));
                this.schedict.Add(entry);
            }
            if (!this.schedict.EntryOfGuids.ContainsKey("ValueStoryTable"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(1, "ValueStoryTable");
                entry.Items.Add(new SR3SchemaItem("Name", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("Items", SR3ObjectFormat.ConstructedByTargetInstanceMask));
                this.schedict.Add(entry);
            }
            if (!this.schedict.EntryOfGuids.ContainsKey("ValueStoryItem"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(2, "ValueStoryItem");
                entry.Items.Add(new SR3SchemaItem("Name", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("DataType", SR3ObjectFormat.String));
                this.schedict.Add(entry);
            }
        }

        /// <summary>
        /// Registers a table with no items.
        /// </summary>
        internal void SavePreview(ValBoardSystem vbs)
        {
            if (!this.schedict.EntryOfGuids.ContainsKey("ValueBoardSystem"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(0, "ValueBoardSystem");
                this.schedict.Add(entry);
            }
        }

        internal void SavePreview(StringSystem ss)
        {
            if (!this.schedict.EntryOfGuids.ContainsKey("StringMonitorSystem"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(0, "StringMonitorSystem");
                this.schedict.Add(entry);
            }
        }

        /// <summary>
        /// Only the Users lists are walked; each item's Address is the single string that
        /// ValueElementItem stores.
        /// </summary>
        internal void SavePreview(ValElemSystem ves)
        {
            foreach (ValElemList_User list in ves.Users)
            {
                foreach (ValElemItem item in list.Items)
                {
                    this.worddict.GetOrCreateId(item.Address);
                }
            }

            // Three nested levels; the Build overloads for ValElemSystem,
            // IEnumerable<ValElemList_User> and IEnumerable<IValElemItem> fill them in order.
            if (!this.schedict.EntryOfGuids.ContainsKey("ValueElementSystem"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(0, "ValueElementSystem");
                entry.Items.Add(new SR3SchemaItem("Tables", SR3ObjectFormat.ConstructedByTargetInstanceMask));
                this.schedict.Add(entry);
            }
            if (!this.schedict.EntryOfGuids.ContainsKey("ValueElementTable"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(1, "ValueElementTable");
                entry.Items.Add(new SR3SchemaItem("Name", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("Items", SR3ObjectFormat.ConstructedByTargetInstanceMask));
                this.schedict.Add(entry);
            }
            if (!this.schedict.EntryOfGuids.ContainsKey("ValueElementItem"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(2, "ValueElementItem");
                entry.Items.Add(new SR3SchemaItem("Address", SR3ObjectFormat.String));
                this.schedict.Add(entry);
            }
        }

        /// <summary>
        /// A null DataType is recorded as "BOOL", the same fallback Build writes into the DataType
        /// item, so the word dictionary holds the string that is actually stored.
        /// </summary>
        internal void SavePreview(ValInitSystem vis)
        {
            foreach (ValInitList list in vis.Children)
            {
                foreach (ValInitItem item in list.Items)
                {
                    this.worddict.GetOrCreateId(item.Name);
                    this.worddict.GetOrCreateId(item.DataType?.ToString() ?? "BOOL");
                    this.worddict.GetOrCreateId(item.SetValue);
                }
            }

            if (!this.schedict.EntryOfGuids.ContainsKey("ValueInitializeSystem"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(0, "ValueInitializeSystem");
                entry.Items.Add(new SR3SchemaItem("Tables", SR3ObjectFormat.ConstructedByTargetInstanceMask));
                this.schedict.Add(entry);
            }
            if (!this.schedict.EntryOfGuids.ContainsKey("ValueInitializeTable"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(1, "ValueInitializeTable");
                entry.Items.Add(new SR3SchemaItem("Name", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("Items", SR3ObjectFormat.ConstructedByTargetInstanceMask));
                this.schedict.Add(entry);
            }
            if (!this.schedict.EntryOfGuids.ContainsKey("ValueInitializeItem"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(2, "ValueInitializeItem");
                entry.Items.Add(new SR3SchemaItem("Name", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("DataType", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("InitialValue", SR3ObjectFormat.String));
                this.schedict.Add(entry);
            }
        }

        /// <summary>
        /// Same shape as the initialize lists without a value column; DataType again falls back to
        /// "BOOL".
        /// </summary>
        internal void SavePreview(ValMoniSystem vms)
        {
            foreach (ValMoniList list in vms.Children)
            {
                foreach (ValMoniItem item in list.Items)
                {
                    this.worddict.GetOrCreateId(item.Name);
                    this.worddict.GetOrCreateId(item.DataType?.ToString() ?? "BOOL");
                }
            }

            if (!this.schedict.EntryOfGuids.ContainsKey("ValueMonitorSystem"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(0, "ValueMonitorSystem");
                entry.Items.Add(new SR3SchemaItem("Tables", SR3ObjectFormat.ConstructedByTargetInstanceMask));
                this.schedict.Add(entry);
            }
            if (!this.schedict.EntryOfGuids.ContainsKey("ValueMonitorTable"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(1, "ValueMonitorTable");
                entry.Items.Add(new SR3SchemaItem("Name", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("Items", SR3ObjectFormat.ConstructedByTargetInstanceMask));
                this.schedict.Add(entry);
            }
            if (!this.schedict.EntryOfGuids.ContainsKey("ValueMonitorItem"))
            {
                SR3SchemaTableEntry entry = new SR3SchemaTableEntry(2, "ValueMonitorItem");
                entry.Items.Add(new SR3SchemaItem("Name", SR3ObjectFormat.String));
                entry.Items.Add(new SR3SchemaItem("DataType", SR3ObjectFormat.String));
                this.schedict.Add(entry);
            }
        }

        /// <summary>
        /// Turns a byte array into a list of child items, one per byte, each holding the byte
        /// widened to int. Example: bytes 0x0A and 0xFF give two items with values 10 and 255, and
        /// an empty array adds nothing.
        /// </summary>
        internal void BuildBytes(SR3FileObject obj, byte[] bytes)
        {
            foreach (byte b in bytes)
                obj.CreateItem().Value = (int)b;
        }

        /// <summary>
        /// プロジェクトを保存する
        /// </summary>
        /// <param name="_project">プロジェクト詳細</param>
        /// <param name="filename">ファイル名</param>
        /// <param name="extrafiles">補助ファイル</param>
        public void Save(IProject _project, string filename, params string[] extrafiles)
        {
            // Save does not call SavePreview. Without a prior preview, every Build call finds no
            // table and leaves its object unfilled.
            Project project = (Project)_project;
            string folder = Path.GetDirectoryName(filename);
            // Scratch folder for the loose .object files, created beside the target file.
            string unarchpath = Path.Combine(folder, "__Unarchive");
            {
                int failnum;
                // Picks the first free name. Example: if "__Unarchive" and "__Unarchive(1)" both
                // exist, failnum 0 moves to "(1)", failnum 1 moves to "(2)", and "(2)" is created.
                for (failnum = 0; Directory.Exists(unarchpath); failnum++)
                    unarchpath = Path.Combine(folder, $"__Unarchive({failnum + 1})");
                Directory.CreateDirectory(unarchpath);
            }

            // 保存
            int prognum = 0, fbknum = 0, imgnum = 0;
            // With a null project, no object or dictionary files are written; only the extra files
            // reach the archive.
            if (project != null)
            {
                {
                    // Both dictionaries go into the scratch folder as auxiliary files, next to the
                    // object files that are written against them.
                    string worddictpath = Path.Combine(unarchpath, "__shared_data_storage_string_table__.auxiliary");
                    string schedictpath = Path.Combine(unarchpath, "__shared_data_storage_schema_table__.auxiliary");
                    string projectpath = Path.Combine(unarchpath, "project.object");

                    { // ファイルの初期化
                        // Every part follows the same sequence: create the object, create the
                        // file, Build from the schema, Save with both dictionaries, then close the
                        // writer.
                        SR3FileObject obj = new SR3FileObject();
                        BinaryWriter bw = new BinaryWriter(File.Create(projectpath));

                        this.Build(obj, project);
                        // The first argument to Save is passed as null here and in every other
                        // part.
                        obj.Save(bw, null, this.worddict, this.schedict);

                        bw.Close();

                        // One file per program, program_0.object upward, in project.Lads order.
                        foreach (Lad lad in project.Lads)
                        {
                            // The variable folder is reused to hold each part's file path from
                            // here on.
                            folder = Path.Combine(unarchpath, $"program_{prognum++}.object");
                            SR3FileObject ladObject = new SR3FileObject();
                            BinaryWriter ladWriter = new BinaryWriter(File.Create(folder));

                            this.Build(ladObject, lad);
                            ladObject.Save(ladWriter, null, this.worddict, this.schedict);

                            ladWriter.Close();
                        }

                        if ((this.flags & Enum_SR3ProjectSaverFlags.RemoveFunctionBlock) == 0)
                            foreach (FuncBlock fbk in project.Fbks)
                            {
                                // Library blocks get no file, and fbknum advances only for written
                                // blocks, so the fblock_N numbers stay contiguous.
                                if (!fbk.IsLib)
                                {
                                    folder = Path.Combine(unarchpath, $"fblock_{fbknum++}.object");
                                    SR3FileObject fbkObject = new SR3FileObject();
                                    BinaryWriter fbkWriter = new BinaryWriter(File.Create(folder));

                                    this.Build(fbkObject, fbk);
                                    fbkObject.Save(fbkWriter, null, this.worddict, this.schedict);

                                    fbkWriter.Close();
                                }
                            }
                        if ((this.flags & Enum_SR3ProjectSaverFlags.RemovePlaneSystem) == 0)
                            foreach (PlaneSystem ps in project.Planes)
                            {
                                // Named by ps.ID rather than by a counter. Two planes with the
                                // same ID map to the same path, and File.Create overwrites the
                                // earlier file.
                                BinaryWriter planeWriter = new BinaryWriter(File.Create(Path.Combine(unarchpath,
                                    $"plane_system_{ps.ID}.object")));
                                SR3FileObject planeObject = new SR3FileObject();

                                this.Build(planeObject, ps);
                                planeObject.Save(planeWriter, null, this.worddict, this.schedict);

                                planeWriter.Close();
                            }
                        if ((this.flags & Enum_SR3ProjectSaverFlags.RemovePulseImage) == 0)
                            foreach (IPlsBlockImage ipbki in project.Pbks)
                            {
                                PlsBlockImage pbimage = (PlsBlockImage)ipbki;
                                // Images are numbered in project.Pbks order, independently of the
                                // other counters.
                                folder = Path.Combine(unarchpath, $"image_{imgnum++}.object");
                                SR3FileObject imageObject = new SR3FileObject();
                                BinaryWriter imageWriter = new BinaryWriter(File.Create(folder));

                                this.Build(imageObject, pbimage);
                                imageObject.Save(imageWriter, null, this.worddict, this.schedict);

                                imageWriter.Close();
                            }

                        // Both Modbus files are written without a part flag, matching their
                        // unconditional preview.
                        folder = Path.Combine(unarchpath, "modbus_table.object");
                        SR3FileObject modbusObject = new SR3FileObject();
                        BinaryWriter modbusWriter = new BinaryWriter(File.Create(folder));

                        this.Build(modbusObject, project.Modbus);
                        modbusObject.Save(modbusWriter, null, this.worddict, this.schedict);

                        modbusWriter.Close();

                        folder = Path.Combine(unarchpath, "modbus_table_sdo.object");
                        SR3FileObject sdoModbusObject = new SR3FileObject();
                        BinaryWriter sdoModbusWriter = new BinaryWriter(File.Create(folder));

                        this.Build(sdoModbusObject, project.SDOModbus);
                        sdoModbusObject.Save(sdoModbusWriter, null, this.worddict, this.schedict);

                        sdoModbusWriter.Close();

                        // The remaining parts each follow the same Remove bit test that
                        // SavePreview used for them.
                        if ((this.flags & Enum_SR3ProjectSaverFlags.RemoveProjectParameters) == 0)
                        {
                            folder = Path.Combine(unarchpath, "parameters.object");
                            SR3FileObject paraObject = new SR3FileObject();
                            BinaryWriter paraWriter = new BinaryWriter(File.Create(folder));

                            this.Build(paraObject, project.Para);
                            paraObject.Save(paraWriter, null, this.worddict, this.schedict);

                            paraWriter.Close();
                        }

                        if ((this.flags & Enum_SR3ProjectSaverFlags.RemoveValueInfomation) == 0)
                        {
                            folder = Path.Combine(unarchpath, "value_system.object");
                            SR3FileObject vsObject = new SR3FileObject();
                            BinaryWriter vsWriter = new BinaryWriter(File.Create(folder));

                            this.Build(vsObject, project.VS);
                            vsObject.Save(vsWriter, null, this.worddict, this.schedict);

                            vsWriter.Close();
                        }

                        if ((this.flags & Enum_SR3ProjectSaverFlags.RemoveValueElementList) == 0)
                        {
                            folder = Path.Combine(unarchpath, "value_element_system.object");
                            SR3FileObject vesObject = new SR3FileObject();
                            BinaryWriter vesWriter = new BinaryWriter(File.Create(folder));

                            this.Build(vesObject, project.VES);
                            vesObject.Save(vesWriter, null, this.worddict, this.schedict);

                            vesWriter.Close();
                        }

                        if ((this.flags & Enum_SR3ProjectSaverFlags.RemoveValueInitializeList) == 0)
                        {
                            folder = Path.Combine(unarchpath, "value_initialize_system.object");
                            SR3FileObject visObject = new SR3FileObject();
                            BinaryWriter visWriter = new BinaryWriter(File.Create(folder));

                            this.Build(visObject, project.VIS);
                            visObject.Save(visWriter, null, this.worddict, this.schedict);

                            visWriter.Close();
                        }

                        if ((this.flags & Enum_SR3ProjectSaverFlags.RemoveValueMonitorList) == 0)
                        {
                            folder = Path.Combine(unarchpath, "value_monitor_system.object");
                            SR3FileObject vmsObject = new SR3FileObject();
                            BinaryWriter vmsWriter = new BinaryWriter(File.Create(folder));

                            this.Build(vmsObject, project.VMS);
                            vmsObject.Save(vmsWriter, null, this.worddict, this.schedict);

                            vmsWriter.Close();
                        }
                        if ((this.flags & Enum_SR3ProjectSaverFlags.RemoveValueStories) == 0)
                        {
                            folder = Path.Combine(unarchpath, "value_story_system.object");
                            SR3FileObject vpsObject = new SR3FileObject();
                            BinaryWriter vpsWriter = new BinaryWriter(File.Create(folder));

                            this.Build(vpsObject, project.VPS);
                            vpsObject.Save(vpsWriter, null, this.worddict, this.schedict);

                            vpsWriter.Close();
                        }

                        if ((this.flags & Enum_SR3ProjectSaverFlags.RemoveValueBoard) == 0)
                        {
                            folder = Path.Combine(unarchpath, "value_board_system.object");
                            SR3FileObject vbsObject = new SR3FileObject();
                            BinaryWriter vbsWriter = new BinaryWriter(File.Create(folder));

                            this.Build(vbsObject, project.VBS);
                            vbsObject.Save(vbsWriter, null, this.worddict, this.schedict);

                            vbsWriter.Close();
                        }

                        if ((this.flags & Enum_SR3ProjectSaverFlags.RemoveStringMonitorList) == 0)
                        {
                            folder = Path.Combine(unarchpath, "string_system.object");
                            SR3FileObject ssObject = new SR3FileObject();
                            BinaryWriter ssWriter = new BinaryWriter(File.Create(folder));

                            this.Build(ssObject, project.SS);
                            ssObject.Save(ssWriter, null, this.worddict, this.schedict);

                            ssWriter.Close();
                        }

                        // The pattern test fails for a null MC and for any value that is not a
                        // ProjectMC.
                        if (project.MC is ProjectMC mc)
                        {
                            folder = Path.Combine(unarchpath, "motion_control.object");
                            SR3FileObject mcObject = new SR3FileObject();
                            BinaryWriter mcWriter = new BinaryWriter(File.Create(folder));

                            this.Build(mcObject, mc);
                            mcObject.Save(mcWriter, null, this.worddict, this.schedict);

                            mcWriter.Close();
                        }

                        // The folder list comes from MW.GetProjTreeFolders(), not from the project
                        // argument.
                        folder = Path.Combine(unarchpath, "folders.object");
                        SR3FileObject foldersObject = new SR3FileObject();
                        BinaryWriter foldersWriter = new BinaryWriter(File.Create(folder));

                        this.Build(foldersObject, MW.GetProjTreeFolders());
                        foldersObject.Save(foldersWriter, null, this.worddict, this.schedict);

                        foldersWriter.Close();

                        // The dictionaries are written after every object file, so they reflect
                        // their state after all the object saves that were given them.
                        this.schedict.Save(schedictpath, this.worddict);
                        this.worddict.Save(worddictpath);
                    }
                }
            }

            // Extra files are copied flat by file name into the scratch folder, so two extras with
            // the same name map to one target path.
            foreach (string extrfpath in extrafiles)
            {
                string fname = Path.GetFileName(extrfpath);
                string tarpath = Path.Combine(unarchpath, fname);
                FileExtension.CopyAndLog(extrfpath, tarpath);
            }

            // Archives the scratch folder to a local file, whose path is returned; the scratch
            // folder is deleted next whether or not this succeeded.
            string localpath = Draverio.Common.Files.FileHelper.ArchiveLocal(unarchpath);
            // 無駄なデータを削除する
            try { Directory.Delete(unarchpath, true); }
            catch (Exception) { }
            // 書き出す
            if (!string.IsNullOrEmpty(localpath))
            {
                // Only a non-empty archive path is encrypted and copied to filename; otherwise no
                // output file is created.
                SR3ProjectEncryptor sr3pe = new SR3ProjectEncryptor();
                Stream mfstrm = sr3pe.EncryptFile(localpath);

                // The buffer is sized to the whole encrypted stream, which is read in one Read
                // call and then written to the target in one Write call.
                byte[] mfbytes = new byte[mfstrm.Length];
                FileStream fstrm = File.Create(filename);

                mfstrm.Read(mfbytes, 0, mfbytes.Length);
                fstrm.Write(mfbytes, 0, mfbytes.Length);

                fstrm.Close();
                mfstrm.Close();

                // 無駄なデータを削除する
                try { File.Delete(localpath); }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Marks an object as Null, used for the Sfc item of programs that have no SFC.
        /// </summary>
        internal void BuildNull(SR3FileObject obj)
        {
            obj.Format = SR3ObjectFormat.Null;
        }

        /// <summary>
        /// Every Build overload follows this pattern: find the table by name, take its first entry,
        /// Fill the object with that entry's items, then set each item by name. Items without a
        /// matching case keep whatever Fill gave them.
        /// </summary>
        internal void Build(SR3FileObject obj, Project project)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entry = null;
            if (!this.schedict.EntryOfGuids.TryGetValue("Project", out entries))
                return;
            if ((entry = entries.FirstOrDefault()) == null)
                return;
            obj.Fill(entry);

            foreach (SR3FileObject item in obj.Items)
            {
                switch (item.Name)
                {
                    case "Name":
                        item.Value = project.Name;
                        break;
                    case "Filename":
                        item.Value = project.Filename;
                        break;
                    case "Device":
                        // The device is stored by its IdentifyCode in the Int item, with its name
                        // in a separate String item.
                        item.Value = project.Device.IdentifyCode;
                        break;
                    case "DeviceName":
                        item.Value = project.Device.Name;
                        break;
                    case "Version":
                        // Version items are filled recursively through the "Version" table instead
                        // of holding a value directly.
                        this.Build(item, FileFormat.GenerateVersion);
                        break;
                    case "MinorSupportVersion":
                        this.Build(item, FileFormat.MinorSupportVersionSR3);
                        break;
                    case "MinorSupportReason":
                        item.Value = FileFormat.MinorSupportReasonSR3;
                        break;
                    case "IsPasswordEnable":
                        item.Value = project.IsPasswordEnable;
                        break;
                    case "Password":
                        // The password is stored as the text of MD5Password.ToString().
                        item.Value = project.MD5Password.ToString();
                        break;
                    case "CompanyStyle":
                        // CompanyStyle is read from MC.GS, not from the project argument, and
                        // stored as an int.
                        item.Value = (int)MC.GS.CompanyStyle;
                        break;
                    case "ProgramHashCode":
                        this.BuildBytes(item, project.ProgramHashCode);
                        break;
                }
            }
        }

        /// <summary>
        /// Copies the three version fields into the Short items of the "Version" table.
        /// </summary>
        internal void Build(SR3FileObject obj, FileVersion version)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entry = null;
            if (!this.schedict.EntryOfGuids.TryGetValue("Version", out entries))
                return;
            if ((entry = entries.FirstOrDefault()) == null)
                return;
            obj.Fill(entry);

            foreach (SR3FileObject item in obj.Items)
            {
                switch (item.Name)
                {
                    case "Main":
                        item.Value = version.dwVersionMain;
                        break;
                    case "Sub":
                        item.Value = version.dwVersionSub;
                        break;
                    case "Modify":
                        item.Value = version.dwVersionModify;
                        break;
                }
            }
        }

        /// <summary>
        /// Chooses "ProgramSfc" or "Program" with the same Sfc test as the preview, so the Sfc
        /// item's format matches what this method writes into it.
        /// </summary>
        internal void Build(SR3FileObject obj, Lad lad)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entry = null;
            string tblname = "ProgramSfc";
            if (lad.Sfc == null)
                tblname = "Program";
            if (!this.schedict.EntryOfGuids.TryGetValue(tblname, out entries))
                return;
            if ((entry = entries.FirstOrDefault()) == null)
                return;
            obj.Fill(entry);

            foreach (SR3FileObject item in obj.Items)
            {
                switch (item.Name)
                {
                    case "Name":
                        item.Value = lad.Name;
                        break;
                    case "Comment":
                        item.Value = lad.Comment;
                        break;
                    case "PathInProjectManager":
                        item.Value = lad.Path;
                        break;
                    case "IsMain":
                        item.Value = lad.IsMain;
                        break;
                    case "ProgramType":
                        item.Value = (int)lad.ProgType;
                        break;
                    case "Arguments":
                        // Arguments and Networks are lists; their builders add one archivable
                        // child per element.
                        this.Build(item, lad.Args);
                        break;
                    case "Networks":
                        this.Build(item, lad.Nets);
                        break;
                    case "Sfc":
                        // A missing SFC is written as a Null object, which matches the Null format
                        // of the "Program" table's Sfc item.
                        if (lad.Sfc != null)
                            this.Build(item, lad.Sfc);
                        else
                            this.BuildNull(item);
                        break;
                    case "KeyId":
                        item.Value = lad.KeyID;
                        break;
                }
            }
        }

        /// <summary>
        /// FormatOfChild is set before the table lookup, so the list is marked Archivable even when
        /// it then stays empty.
        /// </summary>
        internal void Build(SR3FileObject obj, IEnumerable<ILadArgVal> args)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entry = null;
            obj.FormatOfChild = SR3ObjectFormat.Archivable;
            if (!this.schedict.EntryOfGuids.TryGetValue("ProgramArgument", out entries))
                return;
            if ((entry = entries.FirstOrDefault()) == null)
                return;

            // Each argument gets a fresh child filled from the same ProgramArgument entry.
            foreach (LadArgVal arg in args)
            {
                SR3FileObject fobj = obj.CreateItem();
                fobj.Fill(entry);

                foreach (SR3FileObject item in fobj.Items)
                {
                    switch (item.Name)
                    {
                        case "Name":
                            item.Value = arg.Name;
                            break;
                        case "Comment":
                            item.Value = arg.Comment;
                            break;
                        case "DataType":
                            item.Value = arg.Dat.ToString();
                            break;
                        case "IOAccess":
                            // The access kind is narrowed to byte to fit the Byte item.
                            item.Value = (byte)arg.Acc.E;
                            break;
                        case "ArgDataType":
                            // Stores the position of ArgDat within ArgDatList rather than the data
                            // type itself.
                            item.Value = arg.ArgDatList.IndexOf(arg.ArgDat);
                            break;
                        case "RealizeCount":
                            item.Value = arg.RealizeCount;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds one child per network before checking its type, so a network with any other
        /// ProgType still takes a slot, as an unfilled child.
        /// </summary>
        internal void Build(SR3FileObject obj, IEnumerable<ILadNet> nets)
        {
            obj.FormatOfChild = SR3ObjectFormat.Archivable;
            foreach (LadNet net in nets)
            {
                SR3FileObject fobj = obj.CreateItem();
                if (net.ProgType == Enum_ProgramType.Lad)
                    this.Build(fobj, net);
                if (net.ProgType == Enum_ProgramType.Stl)
                    this.Build(fobj, net.StlNet);
                if (net.ProgType == Enum_ProgramType.Fbd)
                    this.Build(fobj, net.FbdNet);
            }
        }

        /// <summary>
        /// The table is chosen by IsUsed: unused networks always carry full content, while used
        /// ones follow the shape fixed at preview time.
        /// </summary>
        internal void Build(SR3FileObject obj, LadNet net)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entry = null;
            if (!net.IsUsed)
            {
                if (!this.schedict.EntryOfGuids.TryGetValue("ProgramNetwork_LAD_Unused", out entries))
                    return;
            }
            else if (!this.schedict.EntryOfGuids.TryGetValue("ProgramNetwork_LAD", out entries))
                return;
            if ((entry = entries.FirstOrDefault()) == null)
                return;
            obj.Fill(entry);

            foreach (SR3FileObject item in obj.Items)
            {
                switch (item.Name)
                {
                    // The program type is written as a constant here, since this overload only
                    // receives networks already dispatched as Lad.
                    case "ProgramType":
                        item.Value = (byte)Enum_ProgramType.Lad;
                        break;
                    case "IsUsed":
                        item.Value = net.IsUsed;
                        break;
                    case "IsExpand":
                        item.Value = net.IsExpand;
                        break;
                    case "Comment":
                        item.Value = net.Comment;
                        break;
                    case "Width":
                        item.Value = net.Width;
                        break;
                    case "Height":
                        item.Value = net.Height;
                        break;
                    case "HorizontalLineMasks":
                        this.BuildHorizontalLineMasks(item, net);
                        break;
                    case "VerticalLineMasks":
                        this.BuildVerticalLineMasks(item, net);
                        break;
                    case "Units":
                        this.BuildUnits(item, net);
                        break;
                    case "UnitUpdates":
                        this.BuildUnitUpdates(item, net);
                        break;
                }
            }
        }

        /// <summary>
        /// Packs horizontal line units into a bit grid, one bit per cell, 32 cells per int, with
        /// each row G_Save_LineWidth cells wide. BuildUnits leaves these units out, so each line is
        /// stored once.
        /// </summary>
        internal void BuildHorizontalLineMasks(SR3FileObject obj, LadNet net)
        {
            // net.Count is taken as the number of rows.
            int w = net.Count;
            int colwidth = LadNet.G_Save_LineWidth;
            // Rounds the cell count up to whole ints. Example: with 7 rows and a width of 10, 70
            // cells give ((69 >> 5) + 1) = 3 ints. With 0 rows, -1 >> 5 is -1, so no mask items
            // are written.
            int size = ((w * colwidth - 1) >> 5) + 1;
            List<ILadUnit> units = net.GetAll()
                .Where(_unit => _unit.IsHLine && _unit.X < colwidth).ToList();
            int[] masks = new int[size];
            Array.Clear(masks, 0, masks.Length);
            foreach (LadUnit unit in units)
            {
                // Cell index is row-major. Example: with a width of 10, a line at X=3, Y=4 gives
                // c=43, word 43 >> 5 = 1 and bit 43 & 31 = 11.
                int c = unit.Y * colwidth + unit.X;
                int c1 = c >> 5;
                int c2 = c & 0x1f;
                masks[c1] |= 1 << c2;
            }
            // Every mask word is written, zero words included, so the list length always equals
            // size.
            for (int i = 0; i < masks.Length;++i)
                obj.CreateItem().Value = masks[i];
        }

        /// <summary>
        /// Same layout and sizing as the horizontal masks, using IsVLine units.
        /// </summary>
        internal void BuildVerticalLineMasks(SR3FileObject obj, LadNet net)
        {
            int w = net.Count;
            int colwidth = LadNet.G_Save_LineWidth;
            int size = ((w * colwidth - 1) >> 5) + 1;
            List<ILadUnit> units = net.GetAll()
                .Where(_unit => _unit.IsVLine && _unit.X < colwidth).ToList();
            int[] masks = new int[size];
            Array.Clear(masks, 0, masks.Length);
            foreach (LadUnit unit in units)
            {
                int c = unit.Y * colwidth + unit.X;
                int c1 = c >> 5;
                int c2 = c & 0x1f;
                masks[c1] |= 1 << c2;
            }
            for (int i = 0; i < masks.Length; ++i)
                obj.CreateItem().Value = masks[i];
        }

        /// <summary>
        /// Both unit tables are looked up once; each unit then uses the Ex table or the plain one
        /// depending on whether it has an Ex.
        /// </summary>
        internal void BuildUnits(SR3FileObject obj, LadNet net)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entryUnit = null;
            SR3SchemaTableEntry entryUnitEx = null;
            SR3SchemaTableEntry tmpentry = null;
            obj.FormatOfChild = SR3ObjectFormat.Archivable;
            if (this.schedict.EntryOfGuids.TryGetValue("ProgramUnit_LAD", out entries))
                entryUnit = entries.FirstOrDefault();
            if (this.schedict.EntryOfGuids.TryGetValue("ProgramUnit_LAD_Ex", out entries))
                entryUnitEx = entries.FirstOrDefault();
            {
                // The complement of the mask filter: everything except horizontal and vertical
                // lines inside the save width, which the masks already hold.
                var units = net.GetAll()
                    .Where(_unit => _unit.X >= LadNet.G_Save_LineWidth || !(_unit.IsHLine || _unit.IsVLine)).ToList();
                foreach (LadUnit unit in units)
                {
                    SR3FileObject fobj = obj.CreateItem();
                    // If the chosen table was never registered, the child stays unfilled, the
                    // switch finds no items, and an empty child is still written.
                    tmpentry = unit.Ex != null ? entryUnitEx : entryUnit;
                    if (tmpentry != null)
                        fobj.Fill(tmpentry);

                    foreach (SR3FileObject item in fobj.Items)
                    {
                        switch (item.Name)
                        {
                            case "X":
                                item.Value = unit.X;
                                break;
                            case "Y":
                                item.Value = unit.Y;
                                break;
                            case "Name":
                                item.Value = unit.Type.Name;
                                break;
                            case "Arguments":
                                this.BuildArguments(item, unit);
                                break;
                            case "Ex":
                                this.Build(item, unit.Ex);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes only INFO, INFO_16, INFO_32 and UNITCOMMENT units. This is the content a used
        /// network keeps when its table was registered with RemoveLadderContent.
        /// </summary>
        internal void BuildUnitUpdates(SR3FileObject obj, LadNet net)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entryUnit = null;
            SR3SchemaTableEntry entryUnitEx = null;
            SR3SchemaTableEntry tmpentry = null;
            obj.FormatOfChild = SR3ObjectFormat.Archivable;
            if (this.schedict.EntryOfGuids.TryGetValue("ProgramUnit_LAD", out entries))
                entryUnit = entries.FirstOrDefault();
            if (this.schedict.EntryOfGuids.TryGetValue("ProgramUnit_LAD_Ex", out entries))
                entryUnitEx = entries.FirstOrDefault();
            {
                var units = net.GetAll()
                    .Where(_unit => 
                    {
                        Enum_ILadUnitType type = _unit.Type.E;
                        if (type == Enum_ILadUnitType.INFO ||
                            type == Enum_ILadUnitType.INFO_16 ||
                            type == Enum_ILadUnitType.INFO_32 ||
                            type == Enum_ILadUnitType.UNITCOMMENT)
                            return true;
                        return false;
                    })
                    .ToList();
                foreach (LadUnit unit in units)
                {
                    SR3FileObject fobj = obj.CreateItem();
                    tmpentry = unit.Ex != null ? entryUnitEx : entryUnit;
                    if (tmpentry != null)
                        fobj.Fill(tmpentry);

                    foreach (SR3FileObject item in fobj.Items)
                    {
                        switch (item.Name)
                        {
                            case "X":
                                item.Value = unit.X;
                                break;
                            case "Y":
                                item.Value = unit.Y;
                                break;
                            case "Name":
                                item.Value = unit.Type.Name;
                                break;
                            case "Arguments":
                                this.BuildArguments(item, unit);
                                break;
                            case "Ex":
                                this.Build(item, unit.Ex);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one string item per argument text, in index order; a null unit adds nothing.
        /// </summary>
        internal void BuildArguments(SR3FileObject obj, LadUnit unit)
        {
            if (unit == null)
                return;
            for (int i = 0; i < unit.Count; i++)
            {
                ILadVal arg = unit[i];
                obj.CreateItem().Value = arg.Text;
            }
        }

        /// <summary>
        /// Starts the tree build at the same root-name path that SavePreview(ILadEx) registered.
        /// </summary>
        internal void Build(SR3FileObject obj, ILadEx ex)
        {
            ILadExTree tree = ex.GetTree();
            this.Build(obj, tree, tree.Name);
        }

        /// <summary>
        /// Writes an Ex tree into obj by following the tables that SavePreview(ILadExTree, string)
        /// registered at the same dotted paths.
        /// </summary>
        internal void Build(SR3FileObject obj, ILadExTree tree, string path)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entry = null;
            // A leaf writes its data directly. ILadVal data is stored as its Text. String items
            // get ToString, or an empty string for null. Anything else is stored as-is.
            if (tree.Count == 0)
            {
                if (tree.Data is ILadVal)
                    obj.Value = ((ILadVal)tree.Data).Text;
                else if (obj.Format == SR3ObjectFormat.String)
                    obj.Value = tree.Data?.ToString() ?? string.Empty;
                else
                    obj.Value = tree.Data;
                return;
            }

            // Constant-length nodes are filled from their path's table. If that table is missing,
            // the object is left unfilled and its children are not visited.
            if (tree.IsConstLength)
            {
                if (!this.schedict.EntryOfGuids.TryGetValue(path, out entries))
                    return;
                if ((entry = entries.FirstOrDefault()) == null)
                    return;
                obj.Fill(entry);
                for (int i = 0; i < tree.Count; i++)
                {
                    // Stops once the table has no item left for the next child, so a tree longer
                    // than the registered shape is cut short rather than indexed out of range.
                    if (i >= obj.Items.Count()) break;
                    ILadExTree child = tree[i];
                    // Children are matched to items by position, not by name, so the child order
                    // must match the order in which SavePreview registered them.
                    SR3FileObject cobj = obj.Items[i];
                    this.Build(cobj, child, $"{path}.{child.Name}");
                }
            }
            else
                for (int i = 0; i < tree.Count; i++)
                {
                    ILadExTree child = tree[i];
                    SR3ObjectFormat format = SR3FileObject.GetPreferredFormat(child);
                    // For a mask-constructed list, the first child's preferred format becomes the
                    // format of the whole list.
                    if (i == 0 && obj.Format == SR3ObjectFormat.ConstructedByTargetInstanceMask)
                        obj.FormatOfChild = format;
                    SR3FileObject cobj = obj.CreateItem();
                    // Heterogeneous lists instead set the format on each child.
                    if (obj.Format == SR3ObjectFormat.HeterogenousListConstructedByTargetInstance)
                        cobj.Format = format;
                    this.Build(cobj, child, $"{path}.{child.Name}");
                }
        }

        /// <summary>
        /// STL networks keep their used, expand and comment state on LadNet, so both the table
        /// choice and those items read from there.
        /// </summary>
        internal void Build(SR3FileObject obj, StlNet net)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entry = null;
            if (!net.LadNet.IsUsed)
            {
                if (!this.schedict.EntryOfGuids.TryGetValue("ProgramNetwork_STL_Unused", out entries))
                    return;
            }
            else if (!this.schedict.EntryOfGuids.TryGetValue("ProgramNetwork_STL", out entries))
                return;
            if ((entry = entries.FirstOrDefault()) == null)
                return;
            obj.Fill(entry);

            foreach (SR3FileObject item in obj.Items)
            {
                switch (item.Name)
                {
                    case "ProgramType":
                        item.Value = (byte)Enum_ProgramType.Stl;
                        break;
                    case "IsUsed":
                        item.Value = net.LadNet.IsUsed;
                        break;
                    case "IsExpand":
                        item.Value = net.LadNet.IsExpand;
                        break;
                    case "Comment":
                        item.Value = net.LadNet.Comment;
                        break;
                    case "Units":
                        this.BuildUnits(item, net);
                        break;
                    case "UnitUpdates":
                        this.BuildUnitUpdates(item, net);
                        break;
                }
            }
        }

        /// <summary>
        /// Null children are skipped; each remaining unit picks the Ex or plain STL unit table
        /// through LadUnit.
        /// </summary>
        internal void BuildUnits(SR3FileObject obj, StlNet net)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entryUnit = null;
            SR3SchemaTableEntry entryUnitEx = null;
            SR3SchemaTableEntry tmpentry = null;
            obj.FormatOfChild = SR3ObjectFormat.Archivable;
            if (this.schedict.EntryOfGuids.TryGetValue("ProgramUnit_STL", out entries))
                entryUnit = entries.FirstOrDefault();
            if (this.schedict.EntryOfGuids.TryGetValue("ProgramUnit_STL_Ex", out entries))
                entryUnitEx = entries.FirstOrDefault();
            {
                var units = net.Children
                    .Where(_unit => _unit != null)
                    .ToList();
                foreach (StlUnit unit in units)
                {
                    SR3FileObject fobj = obj.CreateItem();
                    tmpentry = unit.LadUnit?.Ex != null ? entryUnitEx : entryUnit;
                    if (tmpentry != null)
                        fobj.Fill(tmpentry);

                    foreach (SR3FileObject item in fobj.Items)
                    {
                        switch (item.Name)
                        {
                            case "Name":
                                item.Value = unit.Type.Name;
                                break;
                            case "Arguments":
                                this.BuildArguments(item, unit.LadUnit);
                                break;
                            case "Ex":
                                // Reached only when the unit had a LadUnit Ex, because only the Ex
                                // table contains an Ex item.
                                this.Build(item, unit.LadUnit.Ex);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The unit type is read through LadUnit with null-conditional access; a unit whose chain
        /// yields no type is left out.
        /// </summary>
        internal void BuildUnitUpdates(SR3FileObject obj, StlNet net)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entryUnit = null;
            SR3SchemaTableEntry entryUnitEx = null;
            SR3SchemaTableEntry tmpentry = null;
            obj.FormatOfChild = SR3ObjectFormat.Archivable;
            if (this.schedict.EntryOfGuids.TryGetValue("ProgramUnit_STL", out entries))
                entryUnit = entries.FirstOrDefault();
            if (this.schedict.EntryOfGuids.TryGetValue("ProgramUnit_STL_Ex", out entries))
                entryUnitEx = entries.FirstOrDefault();
            {
                var units = net.Children
                    .Where(_unit =>
                    {
                        Enum_ILadUnitType? type = _unit?.LadUnit?.Type?.E;
                        if (type.HasValue)
                        {
                            Enum_ILadUnitType etype = type.GetValueOrDefault();
                            if (etype == Enum_ILadUnitType.INFO ||
                                etype == Enum_ILadUnitType.INFO_16 ||
                                etype == Enum_ILadUnitType.INFO_32 ||
                                etype == Enum_ILadUnitType.UNITCOMMENT)
                                return true;
                        }
                        return false;
                    })
                    .ToList();
                foreach (StlUnit unit in units)
                {
                    SR3FileObject fobj = obj.CreateItem();
                    tmpentry = unit.LadUnit?.Ex != null ? entryUnitEx : entryUnit;
                    if (tmpentry != null)
                        fobj.Fill(tmpentry);

                    foreach (SR3FileObject item in fobj.Items)
                    {
                        switch (item.Name)
                        {
                            case "Name":
                                item.Value = unit.Type.Name;
                                break;
                            case "Arguments":
                                this.BuildArguments(item, unit.LadUnit);
                                break;
                            case "Ex":
                                this.Build(item, unit.LadUnit.Ex);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same as the LAD network build, except the state comes from LadNet and the width and
        /// height from the FBD network.
        /// </summary>
        internal void Build(SR3FileObject obj, FbdNet net)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entry = null;
            if (!net.LadNet.IsUsed)
            {
                if (!this.schedict.EntryOfGuids.TryGetValue("ProgramNetwork_FBD_Unused", out entries))
                    return;
            }
            else if (!this.schedict.EntryOfGuids.TryGetValue("ProgramNetwork_FBD", out entries))
                return;
            if ((entry = entries.FirstOrDefault()) == null)
                return;
            obj.Fill(entry);

            foreach (SR3FileObject item in obj.Items)
            {
                switch (item.Name)
                {
                    case "ProgramType":
                        item.Value = (byte)Enum_ProgramType.Fbd;
                        break;
                    case "IsUsed":
                        item.Value = net.LadNet.IsUsed;
                        break;
                    case "IsExpand":
                        item.Value = net.LadNet.IsExpand;
                        break;
                    case "Comment":
                        item.Value = net.LadNet.Comment;
                        break;
                    case "Width":
                        item.Value = net.Width;
                        break;
                    case "Height":
                        item.Value = net.Height;
                        break;
                    case "HorizontalLineMasks":
                        this.BuildHorizontalLineMasks(item, net);
                        break;
                    case "VerticalLineMasks":
                        this.BuildVerticalLineMasks(item, net);
                        break;
                    case "Units":
                        this.BuildUnits(item, net);
                        break;
                    case "UnitUpdates":
                        this.BuildUnitUpdates(item, net);
                        break;
                }
            }
        }

        /// <summary>
        /// For FBD networks the row count is net.Height, not a unit count; otherwise the packing
        /// matches the LAD version.
        /// </summary>
        internal void BuildHorizontalLineMasks(SR3FileObject obj, FbdNet net)
        {
            int w = net.Height;
            int colwidth = LadNet.G_Save_LineWidth;
            int size = ((w * colwidth - 1) >> 5) + 1;
            List<IFbdUnit> units = net.GetAll()
                .Where(_unit => _unit.IsHLine && _unit.X < colwidth).ToList();
            int[] masks = new int[size];
            Array.Clear(masks, 0, masks.Length);
            foreach (FbdUnit unit in units)
            {
                int c = unit.Y * colwidth + unit.X;
                int c1 = c >> 5;
                int c2 = c & 0x1f;
                masks[c1] |= 1 << c2;
            }
            for (int i = 0; i < masks.Length; ++i)
                obj.CreateItem().Value = masks[i];
        }

        /// <summary>
        /// Vertical counterpart of the FBD horizontal masks, with the same sizing and bit
        /// placement.
        /// </summary>
        internal void BuildVerticalLineMasks(SR3FileObject obj, FbdNet net)
        {
            int w = net.Height;
            int colwidth = LadNet.G_Save_LineWidth;
            int size = ((w * colwidth - 1) >> 5) + 1;
            List<IFbdUnit> units = net.GetAll()
                .Where(_unit => _unit.IsVLine && _unit.X < colwidth).ToList();
            int[] masks = new int[size];
            Array.Clear(masks, 0, masks.Length);
            foreach (FbdUnit unit in units)
            {
                int c = unit.Y * colwidth + unit.X;
                int c1 = c >> 5;
                int c2 = c & 0x1f;
                masks[c1] |= 1 << c2;
            }
            for (int i = 0; i < masks.Length; ++i)
                obj.CreateItem().Value = masks[i];
        }

        /// <summary>
        /// Same line-exclusion filter as the LAD version; the Ex table is chosen through LadUnit,
        /// and Width and Height are written per unit.
        /// </summary>
        internal void BuildUnits(SR3FileObject obj, FbdNet net)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entryUnit = null;
            SR3SchemaTableEntry entryUnitEx = null;
            SR3SchemaTableEntry tmpentry = null;
            obj.FormatOfChild = SR3ObjectFormat.Archivable;
            if (this.schedict.EntryOfGuids.TryGetValue("ProgramUnit_FBD", out entries))
                entryUnit = entries.FirstOrDefault();
            if (this.schedict.EntryOfGuids.TryGetValue("ProgramUnit_FBD_Ex", out entries))
                entryUnitEx = entries.FirstOrDefault();
            {
                var units = net.GetAll()
                    .Where(_unit => _unit.X >= LadNet.G_Save_LineWidth || !(_unit.IsHLine || _unit.IsVLine)).ToList();
                foreach (FbdUnit unit in units)
                {
                    SR3FileObject fobj = obj.CreateItem();
                    tmpentry = unit.LadUnit?.Ex != null ? entryUnitEx : entryUnit;
                    if (tmpentry != null)
                        fobj.Fill(tmpentry);

                    foreach (SR3FileObject item in fobj.Items)
                    {
                        switch (item.Name)
                        {
                            case "X":
                                item.Value = unit.X;
                                break;
                            case "Y":
                                item.Value = unit.Y;
                                break;
                            case "Width":
                                item.Value = unit.Width;
                                break;
                            case "Height":
                                item.Value = unit.Height;
                                break;
                            case "Name":
                                item.Value = unit.Type.Name;
                                break;
                            case "Arguments":
                                this.BuildArguments(item, unit);
                                break;
                            case "Ex":
                                this.Build(item, unit.LadUnit.Ex);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps only info and comment units, reading the type through LadUnit as in the STL
        /// version.
        /// </summary>
        internal void BuildUnitUpdates(SR3FileObject obj, FbdNet net)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entryUnit = null;
            SR3SchemaTableEntry entryUnitEx = null;
            SR3SchemaTableEntry tmpentry = null;
            obj.FormatOfChild = SR3ObjectFormat.Archivable;
            if (this.schedict.EntryOfGuids.TryGetValue("ProgramUnit_FBD", out entries))
                entryUnit = entries.FirstOrDefault();
            if (this.schedict.EntryOfGuids.TryGetValue("ProgramUnit_FBD_Ex", out entries))
                entryUnitEx = entries.FirstOrDefault();
            {
                var units = net.GetAll()
                    .Where(_unit =>
                    {
                        Enum_ILadUnitType? type = _unit?.LadUnit?.Type?.E;
                        if (type.HasValue)
                        {
                            Enum_ILadUnitType etype = type.GetValueOrDefault();
                            if (etype == Enum_ILadUnitType.INFO ||
                                etype == Enum_ILadUnitType.INFO_16 ||
                                etype == Enum_ILadUnitType.INFO_32 ||
                                etype == Enum_ILadUnitType.UNITCOMMENT)
                                return true;
                        }
                        return false;
                    })
                    .ToList();
                foreach (FbdUnit unit in units)
                {
                    SR3FileObject fobj = obj.CreateItem();
                    tmpentry = unit.LadUnit?.Ex != null ? entryUnitEx : entryUnit;
                    if (tmpentry != null)
                        fobj.Fill(tmpentry);

                    foreach (SR3FileObject item in fobj.Items)
                    {
                        switch (item.Name)
                        {
                            case "X":
                                item.Value = unit.X;
                                break;
                            case "Y":
                                item.Value = unit.Y;
                                break;
                            case "Width":
                                item.Value = unit.Width;
                                break;
                            case "Height":
                                item.Value = unit.Height;
                                break;
                            case "Name":
                                item.Value = unit.Type.Name;
                                break;
                            case "Arguments":
                                this.BuildArguments(item, unit);
                                break;
                            case "Ex":
                                this.Build(item, unit.LadUnit.Ex);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One child per argument, filled from ProgramArgument_FBD with position, text and
        /// conversion. Without that table, no argument items are added at all.
        /// </summary>
        internal void BuildArguments(SR3FileObject obj, FbdUnit unit)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entry = null;
            if (!this.schedict.EntryOfGuids.TryGetValue("ProgramArgument_FBD", out entries))
                return;
            if ((entry = entries.FirstOrDefault()) == null)
                return;
            for (int i = 0; i < unit.Count; i++)
            {
                IFbdVal arg = unit[i];
                SR3FileObject fobj = obj.CreateItem();
                fobj.Fill(entry);

                foreach (SR3FileObject item in fobj.Items)
                {
                    switch (item.Name)
                    {
                        case "X":
                            item.Value = arg.X;
                            break;
                        case "Y":
                            item.Value = arg.Y;
                            break;
                        case "Text":
                            item.Value = arg.Text;
                            break;
                        case "Conversion":
                            item.Value = (byte)arg.Conv;
                            break;
                    }
                }

                // Besides its filled items, each argument object also carries the argument text as
                // its own Value.
                fobj.Value = arg.Text;
            }
        }

        /// <summary>
        /// Fills width, height and the unit list of an SFC through the "Sfc" and "SfcUnit" tables.
        /// </summary>
        internal void Build(SR3FileObject obj, Sfc sfc)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entry = null;
            if (!this.schedict.EntryOfGuids.TryGetValue("Sfc", out entries))
                return;
            if ((entry = entries.FirstOrDefault()) == null)
                return;
            obj.Fill(entry);

            foreach (SR3FileObject item in obj.Items)
            {
                switch (item.Name)
                {
                    case "Width":
                        item.Value = sfc.Width;
                        break;
                    case "Height":
                        item.Value = sfc.Height;
                        break;
                    case "Units":
                        this.Build(item, sfc.GetAll());
                        break;
                }
            }
        }

        /// <summary>
        /// Every SFC unit is filled from the one shared SfcUnit entry.
        /// </summary>
        internal void Build(SR3FileObject obj, IEnumerable<ISfcUnit> units)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entry = null;
            obj.FormatOfChild = SR3ObjectFormat.Archivable;
            if (!this.schedict.EntryOfGuids.TryGetValue("SfcUnit", out entries))
                return;
            if ((entry = entries.FirstOrDefault()) == null)
                return;

            foreach (ISfcUnit unit in units)
            {
                SR3FileObject fobj = obj.CreateItem();
                fobj.Fill(entry);

                foreach (SR3FileObject item in fobj.Items)
                {
                    switch (item.Name)
                    {
                        case "Type":
                            // Each value is narrowed to the width its item was declared with in
                            // the SfcUnit table.
                            item.Value = (byte)unit.Type.E;
                            break;
                        case "ForceLink":
                            item.Value = (byte)unit.ForceLink;
                            break;
                        case "X":
                            item.Value = (ushort)unit.X;
                            break;
                        case "Y":
                            item.Value = (ushort)unit.Y;
                            break;
                        case "Width":
                            item.Value = (byte)unit.W;
                            break;
                        case "Height":
                            item.Value = (byte)unit.H;
                            break;
                        case "Arg0":
                            item.Value = (short)unit.Arg0;
                            break;
                        case "Arg1":
                            item.Value = (short)unit.Arg1;
                            break;
                        case "NetStart":
                            item.Value = (ushort)unit.NetStart;
                            break;
                        case "NetCount":
                            item.Value = (ushort)unit.NetCount;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The Name item takes RealName, and IsVisible takes IsVisibled.
        /// </summary>
        internal void Build(SR3FileObject obj, FuncBlock fbk)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entry = null;
            if (!this.schedict.EntryOfGuids.TryGetValue("FunctionBlock", out entries))
                return;
            if ((entry = entries.FirstOrDefault()) == null)
                return;
            obj.Fill(entry);

            foreach (SR3FileObject item in obj.Items)
            {
                switch (item.Name)
                {
                    case "Name":
                        item.Value = fbk.RealName;
                        break;
                    case "PathInProjectManager":
                        item.Value = fbk.Path;
                        break;
                    case "Code":
                        item.Value = fbk.Code;
                        break;
                    case "IsLibrary":
                        item.Value = fbk.IsLib;
                        break;
                    case "IsVisible":
                        item.Value = fbk.IsVisibled;
                        break;
                    case "KeyId":
                        item.Value = fbk.KeyID;
                        break;
                }
            }
        }

        /// <summary>
        /// Scalar plane settings are written directly, and the two axes through the PlaneSystemAxis
        /// table.
        /// </summary>
        internal void Build(SR3FileObject obj, PlaneSystem ps)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entry = null;
            if (!this.schedict.EntryOfGuids.TryGetValue("PlaneSystem", out entries))
                return;
            if ((entry = entries.FirstOrDefault()) == null)
                return;
            obj.Fill(entry);

            foreach (SR3FileObject item in obj.Items)
            {
                switch (item.Name)
                {
                    case "ID":
                        item.Value = ps.ID;
                        break;
                    case "IsEnabled":
                        item.Value = ps.IsEnabled;
                        break;
                    case "ValueUnit":
                        item.Value = (int)ps.Unit.E;
                        break;
                    case "Overflow":
                        item.Value = (int)ps.Overflow.E;
                        break;
                    case "IsHMIEnabled":
                        item.Value = ps.IsHmi;
                        break;
                    case "X-Axis":
                        this.Build(item, ps.X);
                        break;
                    case "Y-Axis":
                        this.Build(item, ps.Y);
                        break;
                }
            }
        }

        /// <summary>
        /// Each axis setting is stored as the Text of its member, matching the String items of the
        /// table.
        /// </summary>
        internal void Build(SR3FileObject obj, PlaneAxis axis)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entry = null;
            if (!this.schedict.EntryOfGuids.TryGetValue("PlaneSystemAxis", out entries))
                return;
            if ((entry = entries.FirstOrDefault()) == null)
                return;
            obj.Fill(entry);

            foreach (SR3FileObject item in obj.Items)
            {
                switch (item.Name)
                {
                    case "Pulse":
                        item.Value = axis.Pls.Text;
                        break;
                    case "Direction":
                        item.Value = axis.Dir.Text;
                        break;
                    case "Weight":
                        item.Value = axis.Wei.Text;
                        break;
                    case "PositiveLimition":
                        item.Value = axis.Lim.Text;
                        break;
                    case "NegativeLimition":
                        item.Value = axis.Clm.Text;
                        break;
                    case "Interval":
                        item.Value = axis.Itv.Text;
                        break;
                }
            }
        }

        /// <summary>
        /// Fills one pulse image; Velocity and both times are stored as text, like the table's
        /// String items.
        /// </summary>
        internal void Build(SR3FileObject obj, PlsBlockImage image)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entry = null;
            if (!this.schedict.EntryOfGuids.TryGetValue("PlsBlockImage", out entries))
                return;
            if ((entry = entries.FirstOrDefault()) == null)
                return;
            obj.Fill(entry);

            foreach (SR3FileObject item in obj.Items)
            {
                switch (item.Name)
                {
                    case "PlatformId":
                        item.Value = image.Ps.ID;
                        break;
                    case "Name":
                        item.Value = image.Name;
                        break;
                    case "Filename":
                        item.Value = image.Filename;
                        break;
                    case "Velocity":
                        item.Value = image.V.Text;
                        break;
                    case "AccelerateTime":
                        item.Value = image.Ac.Text;
                        break;
                    case "DecelerateTime":
                        item.Value = image.Dc.Text;
                        break;
                }
            }
        }

        /// <summary>
        /// The system object only wraps the list of Modbus entries under its Children item.
        /// </summary>
        internal void Build(SR3FileObject obj, ModbusSystem modbus)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entry = null;
            if (!this.schedict.EntryOfGuids.TryGetValue("ModbusSystem", out entries))
                return;
            if ((entry = entries.FirstOrDefault()) == null)
                return;
            obj.Fill(entry);

            foreach (SR3FileObject item in obj.Items)
            {
                switch (item.Name)
                {
                    case "Children":
                        this.Build(item, modbus.Children);
                        break;
                }
            }
        }

        internal void Build(SR3FileObject obj, SDOModbusSystem modbus)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entry = null;
            if (!this.schedict.EntryOfGuids.TryGetValue("SDOModbusSystem", out entries))
                return;
            if ((entry = entries.FirstOrDefault()) == null)
                return;
            obj.Fill(entry);

            foreach (SR3FileObject item in obj.Items)
            {
                switch (item.Name)
                {
                    case "Children":
                        this.Build(item, modbus.Children);
                        break;
                }
            }
        }

        /// <summary>
        /// Returns before marking the list when the Modbus table is missing; otherwise one child
        /// per Modbus, each filled from the same entry.
        /// </summary>
        internal void Build(SR3FileObject obj, IEnumerable<Modbus> modbuses)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entry = null;
            if (!this.schedict.EntryOfGuids.TryGetValue("Modbus", out entries))
                return;
            if ((entry = entries.FirstOrDefault()) == null)
                return;
            obj.FormatOfChild = SR3ObjectFormat.Archivable;

            foreach (Modbus mbus in modbuses)
            {
                SR3FileObject fobj = obj.CreateItem();
                fobj.Fill(entry);

                foreach (SR3FileObject item in fobj.Items)
                {
                    switch (item.Name)
                    {
                        case "Name":
                            item.Value = mbus.Name;
                            break;
                        case "Comment":
                            item.Value = mbus.Comment;
                            break;
                        case "KeyId":
                            item.Value = mbus.KeyId;
                            break;
                        case "UsePassword":
                            item.Value = mbus.UsePassword;
                            break;
                        case "Password":
                            // The password is stored as the text of Password.ToString().
                            item.Value = mbus.Password.ToString();
                            break;
                        case "Children":
                            // Reached only when the table kept Children, that is, when
                            // RemoveModbusContent was clear at registration.
                            this.Build(item, mbus.Children);
                            break;
                    }
                }
            }
        }

        internal void Build(SR3FileObject obj, IEnumerable<SDOModbus> modbuses)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entry = null;
            if (!this.schedict.EntryOfGuids.TryGetValue("SDOModbus", out entries))
                return;
            if ((entry = entries.FirstOrDefault()) == null)
                return;
            obj.FormatOfChild = SR3ObjectFormat.Archivable;

            foreach (SDOModbus mbus in modbuses)
            {
                SR3FileObject fobj = obj.CreateItem();
                fobj.Fill(entry);

                foreach (SR3FileObject item in fobj.Items)
                {
                    switch (item.Name)
                    {
                        case "Name":
                            item.Value = mbus.Name;
                            break;
                        case "KeyId":
                            item.Value = mbus.KeyId;
                            break;
                        case "UsePassword":
                            item.Value = mbus.UsePassword;
                            break;
                        case "Password":
                            item.Value = mbus.Password.ToString();
                            break;
                        case "Children":
                            this.Build(item, mbus.Children);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// One child per item, built from the ModbusItem table; if that table was not registered,
        /// the list stays empty.
        /// </summary>
        internal void Build(SR3FileObject obj, IEnumerable<ModbusItem> items)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entry = null;
            if (!this.schedict.EntryOfGuids.TryGetValue("ModbusItem", out entries))
                return;
            if ((entry = entries.FirstOrDefault()) == null)
                return;
            obj.FormatOfChild = SR3ObjectFormat.Archivable;

            foreach (ModbusItem item in items)
            {
                SR3FileObject fobj = obj.CreateItem();
                fobj.Fill(entry);

                foreach (SR3FileObject value in fobj.Items)
                {
                    switch (value.Name)
                    {
                        case "HandleCode":
                            value.Value = item.HandleCode.HandleCode;
                            break;
                        case "SlaveID":
                            // Slave ID and count are stored as integers from GetInt, while both
                            // addresses and the trigger bit are stored as text.
                            value.Value = item.SlavePort.GetInt();
                            break;
                        case "SlaveCount":
                            value.Value = item.SlaveCount.GetInt();
                            break;
                        case "SlaveAddress":
                            value.Value = item.SlaveAddress.Text;
                            break;
                        case "MasteAddress":
                            value.Value = item.MasteAddress.Text;
                            break;
                        case "TriggerMode":
                            // A null TriggerMode is written as 0.
                            value.Value = (byte)(item.TriggerMode?.SavedIndex ?? 0);
                            break;
                        case "TriggerBit":
                            value.Value = item.TriggerBit.Text;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// SDO items mirror the Modbus items; RW is narrowed to short, and the other fields are
        /// stored as text.
        /// </summary>
        internal void Build(SR3FileObject obj, IEnumerable<SDOModbusItem> items)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entry = null;
            if (!this.schedict.EntryOfGuids.TryGetValue("SDOModbusItem", out entries))
                return;
            if ((entry = entries.FirstOrDefault()) == null)
                return;
            obj.FormatOfChild = SR3ObjectFormat.Archivable;

            foreach (SDOModbusItem item in items)
            {
                SR3FileObject fobj = obj.CreateItem();
                fobj.Fill(entry);

                foreach (SR3FileObject value in fobj.Items)
                {
                    switch (value.Name)
                    {
                        case "NodeId":
                            value.Value = item.NodeId.Text;
                            break;
                        case "RW":
                            value.Value = (short)item.RW.E;
                            break;
                        case "SlaveAddress":
                            value.Value = item.SlaveAddress.Text;
                            break;
                        case "SlaveCount":
                            value.Value = item.SlaveCount.Text;
                            break;
                        case "MasteAddress":
                            value.Value = item.MasteAddress.Text;
                            break;
                    }
                }
            }
        }

        internal void Build(SR3FileObject obj, ProjectParams para)
        {
            
        }

        /// <summary>
        /// Needs both the ValueSystem and ValueSystemItem tables, and writes nothing if either is
        /// missing.
        /// </summary>
        internal void Build(SR3FileObject obj, ValSystem vs)
        {
            IList<SR3SchemaTableEntry> entries = null;
            IList<SR3SchemaTableEntry> itmentries = null;
            SR3SchemaTableEntry entry = null;
            SR3SchemaTableEntry itmentry = null;
            if (!this.schedict.EntryOfGuids.TryGetValue("ValueSystem", out entries))
                return;
            if (!this.schedict.EntryOfGuids.TryGetValue("ValueSystemItem", out itmentries))
                return;
            if ((entry = entries.FirstOrDefault()) == null)
                return;
            if ((itmentry = itmentries.FirstOrDefault()) == null)
                return;
            obj.Fill(entry);

            foreach (SR3FileObject item in obj.Items)
            {
                if (item.Name.Equals("Items"))
                {
                    item.FormatOfChild = SR3ObjectFormat.Archivable;
                    foreach (IValInfo _info in vs.GetInfos())
                    {
                        ValInfo info = (ValInfo)_info;
                        // The same non-default filter as the preview, so every written item's
                        // strings are already in the word dictionary.
                        if (!info.IsDefaultStatus)
                        {
                            SR3FileObject fobj = item.CreateItem();
                            fobj.Fill(itmentry);

                            foreach (SR3FileObject itm in fobj.Items)
                            {
                                switch (itm.Name)
                                {
                                    case "Name":
                                        itm.Value = info.Address;
                                        break;
                                    case "Label":
                                        itm.Value = info.Label;
                                        break;
                                    case "Comment":
                                        itm.Value = info.Comment;
                                        break;
                                    case "DataTypeFromUser":
                                        // A missing user data type is written as BOOL.
                                        itm.Value = (int)(info.DataTypeFromUser?.E ?? Enum_IValDataType.BOOL);
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes only the Users lists, under the Tables item.
        /// </summary>
        internal void Build(SR3FileObject obj, ValElemSystem ves)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entry = null;
            if (!this.schedict.EntryOfGuids.TryGetValue("ValueElementSystem", out entries))
                return;
            if ((entry = entries.FirstOrDefault()) == null)
                return;
            obj.Fill(entry);

            foreach (SR3FileObject item in obj.Items)
            {
                if (item.Name == "Tables")
                    this.Build(item, ves.Users);
            }
        }

        /// <summary>
        /// One child per list, holding its name and its own item list.
        /// </summary>
        internal void Build(SR3FileObject obj, IEnumerable<ValElemList_User> lists)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entry = null;
            if (!this.schedict.EntryOfGuids.TryGetValue("ValueElementTable", out entries))
                return;
            if ((entry = entries.FirstOrDefault()) == null)
                return;
            obj.FormatOfChild = SR3ObjectFormat.Archivable;

            foreach (ValElemList_User list in lists)
            {
                SR3FileObject fobj = obj.CreateItem();
                fobj.Fill(entry);

                foreach (SR3FileObject item in fobj.Items)
                {
                    switch (item.Name)
                    {
                        case "Name":
                            item.Value = list.Name;
                            break;
                        case "Items":
                            this.Build(item, list.Items);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// One child per item, holding only the Address.
        /// </summary>
        internal void Build(SR3FileObject obj, IEnumerable<IValElemItem> items)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entry = null;
            if (!this.schedict.EntryOfGuids.TryGetValue("ValueElementItem", out entries))
                return;
            if ((entry = entries.FirstOrDefault()) == null)
                return;
            obj.FormatOfChild = SR3ObjectFormat.Archivable;

            foreach (IValElemItem item in items)
            {
                SR3FileObject fobj = obj.CreateItem();
                fobj.Fill(entry);

                foreach (SR3FileObject value in fobj.Items)
                {
                    if (value.Name == "Address")
                        value.Value = item.Address;
                }
            }
        }

        /// <summary>
        /// Writes the Children lists under Tables through the table and item builders below.
        /// </summary>
        internal void Build(SR3FileObject obj, ValInitSystem vis)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entry = null;
            if (!this.schedict.EntryOfGuids.TryGetValue("ValueInitializeSystem", out entries))
                return;
            if ((entry = entries.FirstOrDefault()) == null)
                return;
            obj.Fill(entry);

            foreach (SR3FileObject item in obj.Items)
            {
                if (item.Name == "Tables")
                    this.Build(item, vis.Children);
            }
        }

        internal void Build(SR3FileObject obj, IEnumerable<ValInitList> lists)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entry = null;
            if (!this.schedict.EntryOfGuids.TryGetValue("ValueInitializeTable", out entries))
                return;
            if ((entry = entries.FirstOrDefault()) == null)
                return;
            obj.FormatOfChild = SR3ObjectFormat.Archivable;

            foreach (ValInitList list in lists)
            {
                SR3FileObject fobj = obj.CreateItem();
                fobj.Fill(entry);

                foreach (SR3FileObject item in fobj.Items)
                {
                    switch (item.Name)
                    {
                        case "Name":
                            item.Value = list.Name;
                            break;
                        case "Items":
                            this.Build(item, list.Items);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// DataType falls back to "BOOL" exactly as in the preview, and SetValue is stored as
        /// InitialValue.
        /// </summary>
        internal void Build(SR3FileObject obj, IEnumerable<ValInitItem> items)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entry = null;
            if (!this.schedict.EntryOfGuids.TryGetValue("ValueInitializeItem", out entries))
                return;
            if ((entry = entries.FirstOrDefault()) == null)
                return;
            obj.FormatOfChild = SR3ObjectFormat.Archivable;

            foreach (ValInitItem item in items)
            {
                SR3FileObject fobj = obj.CreateItem();
                fobj.Fill(entry);

                foreach (SR3FileObject value in fobj.Items)
                {
                    switch (value.Name)
                    {
                        case "Name":
                            value.Value = item.Name;
                            break;
                        case "DataType":
                            value.Value = item.DataType?.ToString() ?? "BOOL";
                            break;
                        case "InitialValue":
                            value.Value = item.SetValue;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Same nesting as the initialize system, without the initial value.
        /// </summary>
        internal void Build(SR3FileObject obj, ValMoniSystem vms)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entry = null;
            if (!this.schedict.EntryOfGuids.TryGetValue("ValueMonitorSystem", out entries))
                return;
            if ((entry = entries.FirstOrDefault()) == null)
                return;
            obj.Fill(entry);

            foreach (SR3FileObject item in obj.Items)
            {
                if (item.Name == "Tables")
                    this.Build(item, vms.Children);
            }
        }

        internal void Build(SR3FileObject obj, IEnumerable<ValMoniList> lists)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entry = null;
            if (!this.schedict.EntryOfGuids.TryGetValue("ValueMonitorTable", out entries))
                return;
            if ((entry = entries.FirstOrDefault()) == null)
                return;
            obj.FormatOfChild = SR3ObjectFormat.Archivable;

            foreach (ValMoniList list in lists)
            {
                SR3FileObject fobj = obj.CreateItem();
                fobj.Fill(entry);

                foreach (SR3FileObject item in fobj.Items)
                {
                    switch (item.Name)
                    {
                        case "Name":
                            item.Value = list.Name;
                            break;
                        case "Items":
                            this.Build(item, list.Items);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Each monitored item keeps its name and data-type text, with the "BOOL" fallback.
        /// </summary>
        internal void Build(SR3FileObject obj, IEnumerable<ValMoniItem> items)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entry = null;
            if (!this.schedict.EntryOfGuids.TryGetValue("ValueMonitorItem", out entries))
                return;
            if ((entry = entries.FirstOrDefault()) == null)
                return;
            obj.FormatOfChild = SR3ObjectFormat.Archivable;

            foreach (ValMoniItem item in items)
            {
                SR3FileObject fobj = obj.CreateItem();
                fobj.Fill(entry);

                foreach (SR3FileObject value in fobj.Items)
                {
                    switch (value.Name)
                    {
                        case "Name":
                            value.Value = item.Name;
                            break;
                        case "DataType":
                            value.Value = item.DataType?.ToString() ?? "BOOL";
                            break;
                    }
                }
            }
        }

        internal void Build(SR3FileObject obj, ValPathSystem vps)
        {
            
        }

        internal void Build(SR3FileObject obj, ValBoardSystem vbs)
        {
            
        }

        internal void Build(SR3FileObject obj, StringSystem ss)
        {
            
        }

        /// <summary>
        /// Serializes a ProjectMC.SavedParts built from mc with BinaryFormatter into memory, then
        /// stores the bytes in the Data item, one child per byte.
        /// </summary>
        internal void Build(SR3FileObject obj, ProjectMC mc)
        {
            IList<SR3SchemaTableEntry> entries = null;
            SR3SchemaTableEntry entry = null;
            if (!this.schedict.EntryOfGuids.TryGetValue("MotionControl", out entries))
                return;
            if ((entry = entries.FirstOrDefault()) == null)
                return;
            obj.Fill(entry);

            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, new ProjectMC.SavedParts(mc));
                foreach (SR3FileObject item in obj.Items)
                    if (item.Name == "Data")
                        this.BuildBytes(item, stream.ToArray());
            }
        }

        /// <summary>
        /// Needs both folder tables; each folder becomes one child of the Folders list.
        /// </summary>
        internal void Build(SR3FileObject obj, IEnumerable<IProjTreeFolder> folders)
        {
            IList<SR3SchemaTableEntry> folderlistents = null;
            IList<SR3SchemaTableEntry> folderents = null;
            SR3SchemaTableEntry folderlistent = null;
            SR3SchemaTableEntry folderent = null;
            if (!this.schedict.EntryOfGuids.TryGetValue("FolderList", out folderlistents))
                return;
            if (!this.schedict.EntryOfGuids.TryGetValue("Folder", out folderents))
                return;
            if ((folderlistent = folderlistents.FirstOrDefault()) == null)
                return;
            if ((folderent = folderents.FirstOrDefault()) == null)
                return;
            obj.Fill(folderlistent);

            foreach (SR3FileObject item in obj.Items)
            {
                if (item.Name == "Folders")
                {
                    item.FormatOfChild = SR3ObjectFormat.Archivable;
                    foreach (IProjTreeFolder folder in folders)
                    {
                        SR3FileObject fobj = item.CreateItem();
                        fobj.Fill(folderent);

                        foreach (SR3FileObject itm in fobj.Items)
                        {
                            switch (itm.Name)
                            {
                                case "Name":
                                    itm.Value = folder.Name;
                                    break;
                                case "Path":
                                    // The stored Path is the parent's view path, not the folder's
                                    // own path.
                                    itm.Value = (folder.Parent).View.Path;
                                    break;
                                case "UsePassword":
                                    itm.Value = folder.UsePassword;
                                    break;
                                case "Password":
                                    itm.Value = folder.MD5Password.ToString();
                                    break;
                            }
                        }
                    }
                }
            }
        }
    }
}
