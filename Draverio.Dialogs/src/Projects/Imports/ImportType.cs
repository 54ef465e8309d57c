/*
 * Describes one import category and its items, and tells an import dialog which of three actions
 * the category allows: create a new target, add into an existing one, or keep the origin. It also
 * supplies the localized labels and the default name for those actions. Every answer comes only
 * from the Enum_ImportType value fixed at construction. Dispose disposes every item, empties the
 * list and then drops it.
 */
using Draverio.Common.Dialogs.Imports;
using Draverio.Common.Properties;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Dialogs.Projects.Imports
{
    /// <summary>
    /// 导入项目类型。
    /// 不是标准类，不支持绑定。
    /// </summary>
    public class ImportType : IImportType
    {
        private Enum_ImportType e;
        private List<ImportItem> items;

        public ImportType(Enum_ImportType _e)
        {
            e = _e;

            items = new List<ImportItem>();
        }

        public void Dispose()
        {
            if (items != null)
                foreach (var i in items)
                    i.Dispose();

            items?.Clear();
            items = null;
        }

        public override string ToString()
        {
            switch (e)
            {
                case Enum_ImportType.Project: return Resources.Import_Project;

                case Enum_ImportType.Program: return Resources.Import_Program;
                case Enum_ImportType.FuncBlock: return Resources.Import_FuncBlock;

                case Enum_ImportType.Chart: return Resources.Import_Chart;
                case Enum_ImportType.ElemList: return Resources.Import_ElemList;
                case Enum_ImportType.InitList: return Resources.Import_InitList;
                case Enum_ImportType.MoniList: return Resources.Import_MoniList;
            }

            // Values not covered by the switch fall back to object.ToString, which gives the
            // type's full name.
            return base.ToString();
        }

        /// <summary>
        /// 操作类型。
        /// </summary>
        public Enum_ImportType E { get => e; }

        /// <summary>
        /// 导入项列表。
        /// </summary>
        public IList<ImportItem> Items { get => items; }

        /// <summary>
        /// The lazy Cast wraps the live list, so it shows later additions; after Dispose the list
        /// is null and enumerating this view throws ArgumentNullException.
        /// </summary>
        IEnumerable<IImportItem> IImportType.Items => Items.Cast<IImportItem>();

        /// <summary>
        /// Charts and projects can't be imported as a new target, and charts, projects and
        /// function blocks not into an existing one. Keeping the origin is always allowed.
        /// </summary>
        public bool CanCreate
        {
            get
            {
                if (e == Enum_ImportType.Chart)
                    return false;
                if (e == Enum_ImportType.Project)
                    return false;

                return true;
            }
        }
        public bool CanAddInExist
        {
            get
            {
                if (e == Enum_ImportType.Chart)
                    return false;
                if (e == Enum_ImportType.FuncBlock)
                    return false;
                if (e == Enum_ImportType.Project)
                    return false;

                return true;
            }
        }
        public bool CanKeepOrigin
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Chart and Project have no create label and yield an empty string, matching CanCreate
        /// being false for them.
        /// </summary>
        public string Label_Create
        {
            get
            {
                switch (e)
                {
                    case Enum_ImportType.Program: return Resources.Import_CreateNewProgram;
                    case Enum_ImportType.FuncBlock: return Resources.Import_CreateNewFuncBlock;
                    case Enum_ImportType.ElemList: return Resources.Import_CreateNewValElemList;
                    case Enum_ImportType.InitList: return Resources.Import_CreateNewValInitList;
                    case Enum_ImportType.MoniList: return Resources.Import_CreateNewValMoniList;
                } return string.Empty;
            }
        }
        /// <summary>
        /// Chart and Project yield an empty string, but FuncBlock yields a label even though
        /// CanAddInExist is false for it, so a non-empty label alone does not show that the action
        /// is allowed.
        /// </summary>
        public string Label_AddInExist
        {
            get
            {
                switch (e)
                {
                    case Enum_ImportType.Program: return Resources.Import_SelectProgram;
                    case Enum_ImportType.FuncBlock: return Resources.Import_SelectFuncBlock;
                    case Enum_ImportType.ElemList: return Resources.Import_SelectValElemList;
                    case Enum_ImportType.InitList: return Resources.Import_SelectValInitList;
                    case Enum_ImportType.MoniList: return Resources.Import_SelectValMoniList;
                } return string.Empty;
            }
        }
        /// <summary>
        /// Program and FuncBlock have their own keep-origin labels; every other kind, including
        /// Chart and Project, shares the Import_KeepCsvOriginStructure label.
        /// </summary>
        public string Label_KeepOrigin
        {
            get
            {
                switch (e)
                {
                    case Enum_ImportType.Program: return Resources.Import_KeepCsvOriginProgram;
                    case Enum_ImportType.FuncBlock: return Resources.Import_KeepOriginFuncBlock;
                } return Resources.Import_KeepCsvOriginStructure;
            }
        }
        /// <summary>
        /// Programs and function blocks share the new-program name, and the three list kinds share
        /// the new-table name. Chart and Project get an empty string, which matches CanCreate being
        /// false for them.
        /// </summary>
        public string DefaultCreateName
        {
            get
            {
                switch (e)
                {
                    case Enum_ImportType.Program:
                    case Enum_ImportType.FuncBlock:
                        return Resources.NewProgram;

                    case Enum_ImportType.ElemList:
                    case Enum_ImportType.InitList:
                    case Enum_ImportType.MoniList:
                        return Resources.NewTable;
                }
                return string.Empty;
            }
        }
    }
}
