/*
 * Describes one import category. It gives the localized name, which import modes the category
 * offers (create new, add into existing, keep original), the label for each mode and the default
 * name for a newly created object. It owns its ImportItem list and disposes each item in Dispose.
 */
using Draverio.Common.Dialogs.Imports;
using Draverio.Common.Properties;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Dialogs.Projects.Imports
{
    public class ImportType : IImportType
    {
        Enum_ImportType e;

        List<ImportItem> items;

        public ImportType(Enum_ImportType _e)
        {
            e = _e;
            items = new List<ImportItem>();
        }

        public void Dispose()
        {
            if (items != null)
            {
                foreach (ImportItem d in items)
                {
                    d.Dispose();
                }
            }
            items?.Clear();
            items = null;
        }

        public override string ToString()
        {
            switch (e)
            {
                case Enum_ImportType.Project: return Resources.Import_Project;
                case Enum_ImportType.Program: return Resources.Import_Program;
                case Enum_ImportType.Program_AI_LAD: return Resources.Import_Program_AI_LAD;
                case Enum_ImportType.FuncBlock: return Resources.Import_FuncBlock;
                case Enum_ImportType.ValElemList: return Resources.Import_ElemList;
                case Enum_ImportType.ValInitList: return Resources.Import_InitList;
                case Enum_ImportType.ValMoniList: return Resources.Import_MoniList;
                case Enum_ImportType.Chart: return Resources.Import_Chart;
                default: return base.ToString();
            }
        }

        public Enum_ImportType E
        {
            get { return e; }
        }

        public IList<ImportItem> Items
        {
            get { return items; }
        }

        IEnumerable<IImportItem> IImportType.Items
        {
            // A lazy cast view over the same list, read again on each enumeration.
            get { return Items.Cast<IImportItem>(); }
        }

        /// <summary>
        /// Chart, Project and Program_AI_LAD cannot be imported as something new. CanAddInExist
        /// excludes the same three and FuncBlock.
        /// </summary>
        public bool CanCreate
        {
            get
            {
                if (e == Enum_ImportType.Chart) return false;
                if (e == Enum_ImportType.Project) return false;
                if (e == Enum_ImportType.Program_AI_LAD) return false;
                return true;
            }
        }

        public bool CanAddInExist
        {
            get
            {
                // FuncBlock differs from CanCreate here: a function block can be created as new
                // but not added into an existing one.
                if (e == Enum_ImportType.Chart) return false;
                if (e == Enum_ImportType.FuncBlock) return false;
                if (e == Enum_ImportType.Program_AI_LAD) return false;
                if (e == Enum_ImportType.Project) return false;
                return true;
            }
        }

        public bool CanKeepOrigin
        {
            // Keeping the original is offered for every import type.
            get { return true; }
        }

        public string Label_Create
        {
            get
            {
                // Every type for which CanCreate is false falls to default and gets an empty
                // label.
                switch (e)
                {
                    case Enum_ImportType.Program: return Resources.Import_CreateNewProgram;
                    case Enum_ImportType.FuncBlock: return Resources.Import_CreateNewFuncBlock;
                    case Enum_ImportType.ValElemList: return Resources.Import_CreateNewValElemList;
                    case Enum_ImportType.ValInitList: return Resources.Import_CreateNewValInitList;
                    case Enum_ImportType.ValMoniList: return Resources.Import_CreateNewValMoniList;
                    default: return string.Empty;
                }
            }
        }

        public string Label_AddInExist
        {
            get
            {
                // Only the five program, function block and table types get a selection label;
                // every other type gets an empty string.
                switch (e)
                {
                    case Enum_ImportType.Program: return Resources.Import_SelectProgram;
                    case Enum_ImportType.FuncBlock: return Resources.Import_SelectFuncBlock;
                    case Enum_ImportType.ValElemList: return Resources.Import_SelectValElemList;
                    case Enum_ImportType.ValInitList: return Resources.Import_SelectValInitList;
                    case Enum_ImportType.ValMoniList: return Resources.Import_SelectValMoniList;
                    default: return string.Empty;
                }
            }
        }

        public string Label_KeepOrigin
        {
            get
            {
                // Never empty: Project, Chart and the table types all share the CSV keep-structure
                // text.
                switch (e)
                {
                    case Enum_ImportType.Program: return Resources.Import_KeepCsvOriginProgram;
                    case Enum_ImportType.Program_AI_LAD: return Resources.Import_CurrentProgream;
                    case Enum_ImportType.FuncBlock: return Resources.Import_KeepOriginFuncBlock;
                    default: return Resources.Import_KeepCsvOriginStructure;
                }
            }
        }

        public string DefaultCreateName
        {
            get
            {
                // Program and FuncBlock share the new-program name, the three table types share
                // the new-table name, and every other type gets an empty string.
                switch (e)
                {
                    case Enum_ImportType.Program:
                    case Enum_ImportType.FuncBlock: return Resources.NewProgram;

                    case Enum_ImportType.ValElemList:
                    case Enum_ImportType.ValInitList:
                    case Enum_ImportType.ValMoniList: return Resources.NewTable;

                    default: return string.Empty;
                }
            }
        }
    }
}
