/*
 * Applies variable names and comments taken from a model's markdown answer to the entries found
 * through App.VS. Exec first collects comments from IL instructions. It then collects names and
 * descriptions from tables whose captions match address, name and description. Both passes store
 * their results in dictionaries keyed by the variable's address, and because the table pass runs
 * second, a table description replaces an IL comment for the same address. Each variable found
 * gets its Label or Comment set and is added to NewTables. All of them are then listed by address
 * in a new user element list created from the AI_Generate resource string.
 */
using Draverio.Common;
using Draverio.Common.Programs.Values;
using Draverio.LLM.MarkDown;
using Draverio.MarkDown.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Draverio.LLM.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Ladders;
using System.Text;

namespace Draverio.LLM.Gens
{
    /// <summary>
    /// 让大模型生成声明变量的名称和注释。
    /// </summary>
    public class LLM_GenValueComments_Exec : LLM_AnswerTodo_Exec
    {
        /// <summary>
        /// Searches paragraphs recursively and reports whether any table has a column for each of
        /// the three captions, matching them the same way GatherComments_Table does.
        /// </summary>
        public static bool TableExists(MMDInline inline)
        {
            if(inline is MMDTable)
            {
                MMDTable tab = (MMDTable)inline;
                int index_address = -1, index_name = -1, index_desc = -1;
                for (int i = 0; i < tab.Columns.Count; i++)
                {
                    var caption = tab.Columns[i].Caption.ToString();
                    // A column takes the first kind whose pattern matches, in the order address,
                    // name, description, so a caption that matches two kinds counts only as the
                    // first. A later column of the same kind replaces the earlier index. The
                    // patterns are not anchored and ignore case, so any caption that contains one
                    // of the words also matches.
                    for (int j = 0; j < 3; j++)
                    {
                        Regex reg;
                        switch (j)
                        {
                            case 0: reg = Regex_Caps_Address; break;
                            case 1: reg = Regex_Caps_Name; break;
                            default: reg = Regex_Caps_Description; break;
                        }
                        if (reg.Match(caption).Success)
                        {
                            switch (j)
                            {
                                case 0: index_address = i; break;
                                case 1: index_name = i; break;
                                case 2: index_desc = i; break;
                            }
                            break;
                        }
                    }
                }
                if (index_address >= 0 && index_name >= 0 && index_desc >= 0)
                {
                    return true;
                }
                return false;
            }
            else if (inline is MMDParagraph)
            {
                MMDParagraph par = (MMDParagraph)inline;
                foreach ( var inl in par.Items )
                {
                    if (TableExists(inl)) { return true; }
                }
                return false;
            }
            return false;
        }
        /// <summary>
        /// 地址的可选列名。
        /// </summary>
        public static readonly string[] Captions_Address = new string[] { "地址", "address" };
        /// <summary>
        /// 名称的可选列名。
        /// </summary>
        public static readonly string[] Captions_Name = new string[] { "名称", "name" };
        /// <summary>
        /// 描述的可选列名。
        /// </summary>
        public static readonly string[] Captions_Description = new string[] { "描述", "description" };

        /// <summary>
        /// These fields must stay below the caption arrays. Static field initializers run in
        /// textual order, so if they were placed above the arrays they would pass null to
        /// GetCaptionsRegex.
        /// </summary>
        public static Regex Regex_Caps_Address = GetCaptionsRegex(Captions_Address);
        public static Regex Regex_Caps_Name = GetCaptionsRegex(Captions_Name);
        public static Regex Regex_Caps_Description = GetCaptionsRegex(Captions_Description);

        /// <summary>
        /// Joins the captions with | into one alternation without escaping them, so each caption is
        /// read as regex syntax.
        /// </summary>
        protected static Regex GetCaptionsRegex(string[] caps)
        {
            var ts = new StringBuilder();
            foreach (var t in caps)
            {
                if (ts.Length > 0)
                {
                    ts.Append("|");
                }
                ts.Append(t);
            }
            return new Regex(ts.ToString(), RegexOptions.IgnoreCase | RegexOptions.Compiled);
        }

        /// <summary>
        /// 识别到的变量名称。
        /// </summary>
        public readonly Dictionary<string, string> Names = new Dictionary<string, string>();
        /// <summary>
        /// 识别到的变量注释。
        /// </summary>
        public readonly Dictionary<string, string> Comments = new Dictionary<string, string>();

        /// <summary>
        /// 从表格中新提取的符号表项目。
        /// </summary>
        public readonly SortedSet<IValInfo> NewTables = new SortedSet<IValInfo>();

        public LLM_GenValueComments_Exec(LLM_AnswerTodo _todo, MMDParagraph _md_root) : base(_todo, _md_root)
        {

        }

        /// <summary>
        /// Set only when NewTables is not empty and the created element list is a ValElemList_User.
        /// </summary>
        public IValElemList NewElemList { get; private set; } = null;

        public override void Exec()
        {
            if (Todo == null) { return; }
            if (md_root == null) { return; }
            GatherComments_IL(md_root);
            GatherComments_Table(md_root);
            var vs = App.VS;
            foreach (var pair in Names)
            {
                // Addresses that App.VS does not resolve are skipped.
                var info = vs[pair.Key];
                if (info != null)
                {
                    info.Label = pair.Value;
                    // NewTables collects every variable changed by either loop, each one only
                    // once.
                    if (!NewTables.Contains(info))
                    {
                        NewTables.Add(info);
                    }
                }
            }
            foreach (var pair in Comments)
            {
                var info = vs[pair.Key];
                if (info != null)
                {
                    info.Comment = pair.Value;
                    if (!NewTables.Contains(info))
                    {
                        NewTables.Add(info);
                    }
                }
            }
            if (NewTables.Count > 0)
            {
                // The list is created only if something changed, so an answer with no usable names
                // or comments adds no list.
                var newElemList = App.MC.Pro.VES.Create(Common.Properties.Resources.AI_Generate) as Core.Programs.Values.ValElemList_User;
                if (newElemList != null)
                {
                    NewElemList = newElemList;
                    newElemList.IsFrozen = true;
                    // Items follow the SortedSet's ordering of IValInfo, not the order of the
                    // answer, and each item carries only the address.
                    foreach (var item in NewTables)
                    {
                        var elem_item = new Core.Programs.Values.ValElemItem(newElemList);
                        elem_item.IsNew = false;
                        elem_item.Address = item.Address;
                        newElemList.Items.Add(elem_item);
                    }
                    newElemList.IsFrozen = false;
                }
            }
        }

        /// <summary>
        /// Hook called for each name recorded from a table, with the same values that are stored in
        /// Names; it does nothing here.
        /// </summary>
        protected virtual void DoName(string varname, string newname)
        {

        }

        /// <summary>
        /// Hook called for each comment recorded from either IL or a table; it does nothing here.
        /// </summary>
        protected virtual void DoComment(string varname, string comment)
        {

        }

        protected void GatherComments_IL(MMDInline md_inl)
        {
            if (md_inl is LLM_MD_IL)
            {
                var il = (LLM_MD_IL)md_inl;
                var vs = App.VS;
                for (int i = 0; i < il.Insts.Count; i++)
                {
                    var il_inst = il.Insts[i];
                    // IL comments are always allowed to replace existing comments on this path.
                    GatherComments_IL(il_inst, true);
                }
            }
            else if (md_inl is MMDParagraph)
            {
                var md_p = (MMDParagraph)md_inl;
                for (int i = 0; i < md_p.Items.Count; i++)
                {
                    var sub_md_inl = md_p.Items[i];
                    GatherComments_IL(sub_md_inl);
                }
            }
        }

        /// <summary>
        /// A comment is attached only when exactly one argument is a non-constant variable. When
        /// overrides_exists is false, variables that already have a comment are not counted. For
        /// example, an instruction with one constant and one variable argument comments that
        /// variable, while one with two variable arguments records nothing.
        /// </summary>
        protected void GatherComments_IL(LLM_MD_IL_Inst il_inst, bool overrides_exists = true)
        {
            if (string.IsNullOrWhiteSpace(il_inst.Comment)) { return; }
            if (il_inst.TypeObject == null) { return; }
            // 排除注释下的操作符
            bool neglect = false;
            // 结尾语句块
            switch (il_inst.TypeObject.E)
            {
                // These instruction kinds are skipped even when they carry a comment.
                case Draverio.Common.Programs.STLs.Enum_IStlUnitType.STLE:
                case Draverio.Common.Programs.STLs.Enum_IStlUnitType.NEXT:
                case Draverio.Common.Programs.STLs.Enum_IStlUnitType.STL:
                    neglect = true;
                    break;
            }
            if (neglect) { return; }
            var vs = App.VS;
            var arguments = il_inst.Arguments;
            string addr = null;
            // 参数中可变量语句的个数
            int count = 0;
            foreach (var arg in arguments)
            {
                var info = vs[arg];
                if (info == null) { continue; }
                if(info.IsConst) { continue; }
                if (overrides_exists || string.IsNullOrWhiteSpace(info.Comment))
                {
                    // addr keeps the last counted variable, which is the only one whenever count
                    // is 1.
                    addr = info.Address;
                    count++;
                }
            }
            if(count == 1)
            {
                Comments[addr] = il_inst.Comment.Trim();
                DoComment(addr, il_inst.Comment.Trim());
            }
        }

        protected void GatherComments_Table(MMDInline md_inl)
        {
            if (md_inl is MMDTable)
            {
                var md_tab = (MMDTable)md_inl;
                var vs = App.VS;
                int index_address = -1, index_name = -1, index_desc = -1;
                for (int i = 0; i < md_tab.Columns.Count; i++)
                {
                    var caption = md_tab.Columns[i].Caption.ToString();
                    for (int j = 0; j < 3; j++)
                    {
                        Regex reg;
                        switch (j)
                        {
                            case 0: reg = Regex_Caps_Address; break;
                            case 1: reg = Regex_Caps_Name; break;
                            default: reg = Regex_Caps_Description; break;
                        }
                        if (reg.Match(caption).Success)
                        {
                            switch (j)
                            {
                                case 0: index_address = i; break;
                                case 1: index_name = i; break;
                                case 2: index_desc = i; break;
                            }
                            break;
                        }
                    }
                }
                if(index_address >= 0 && index_name >= 0 && index_desc >= 0)
                {
                    int column_count = md_tab.Columns.Count;
                    int items_count = md_tab.Texts.Count;
                    // Texts holds the cells row by row, so each row starts at a multiple of the
                    // column count and an incomplete last row is ignored. For example, 3 columns
                    // and 7 cells give rows starting at 0 and 3.
                    for (int i = 0; i + column_count <= items_count; i += column_count)
                    {
                        var text_address = md_tab.Texts[i + index_address].ToString();
                        var text_name = md_tab.Texts[i + index_name].ToString();
                        var text_desc = md_tab.Texts[i + index_desc].ToString();
                        if (!string.IsNullOrWhiteSpace(text_address))
                        {
                            text_address = text_address.Trim();
                            var info = vs[text_address];
                            // Rows whose address App.VS does not know are skipped. Known rows are
                            // keyed by the address App.VS reports, not by the typed text.
                            if (info == null) { continue; }
                            // An empty name or description cell leaves that dictionary unchanged
                            // for this address.
                            if (!string.IsNullOrWhiteSpace(text_name))
                            {
                                Names[info.Address] = text_name.Trim();
                                DoName(info.Address, text_name.Trim());
                            }
                            if (!string.IsNullOrWhiteSpace(text_desc))
                            {
                                Comments[info.Address] = text_desc.Trim();
                                DoComment(info.Address, text_desc.Trim());
                            }
                        }
                    }
                }

            }
            else if (md_inl is MMDParagraph)
            {
                var md_p = (MMDParagraph)md_inl;
                for (int i = 0; i < md_p.Items.Count; i++)
                {
                    var sub_md_inl = md_p.Items[i];
                    GatherComments_Table(sub_md_inl);
                }
            }
        }
    }
}
