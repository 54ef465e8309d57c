/*
 * Builds, once per process in the static constructor, a table of replacement assembly routines
 * read from embedded resources, keyed by the name of the routine each one replaces. Each entry
 * pairs the replacement name with the replaced name, keeps the resource text in SCode, and lists
 * further names it refers to in FuncName_Refs. Entries whose resource cannot be read are left out
 * of FuncRedirects without raising any error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Draverio.Core.Compile.HPM
{
    /// <summary>
    /// HPM 外置函数重定向
    /// </summary>
    public class HPM_SFuncRedirect
    {
        /// <summary>
        /// 外置函数的符号转换表
        /// </summary>
        public static readonly Dictionary<string, HPM_SFuncRedirect> FuncRedirects;

        /// <summary>
        /// 加载外置函数符号转换表
        /// </summary>
        static HPM_SFuncRedirect()
        {
            FuncRedirects = new Dictionary<string, HPM_SFuncRedirect>();

            // The __fixdfdi entry lists __fixunsdfdi as a referenced name; the next call loads a
            // separate entry keyed by __fixunsdfdi itself.
            LoadFuncRedirect("__redir_fixdfdi", "__fixdfdi",
                "__fixunsdfdi");

            LoadFuncRedirect("__redir_fixunsdfdi", "__fixunsdfdi");

            LoadFuncRedirect("__redir_floatundidf", "__floatundidf");
        }

        // 加载外置函数符号转换表
        private static void LoadFuncRedirect(string funcname, string originname, params string[] ref_funcs)
        {
            // 加载内嵌入的资源
            Assembly ass = Assembly.GetExecutingAssembly();
            Stream res = null;
            StreamReader read = null;
            try
            {
                // The resource name is built from the replacement name. For example,
                // __redir_fixunsdfdi gives Draverio.Core.Compile.HPM.ASM.__redir_fixunsdfdi.s.
                res = ass.GetManifestResourceStream(
                    string.Format("Draverio.Core.Compile.HPM.ASM.{0}.s", funcname));
                // When no resource has that name, GetManifestResourceStream returns null and this
                // constructor throws ArgumentNullException; the empty catch then drops the entry.
                read = new StreamReader(res);

                HPM_SFuncRedirect fr = new HPM_SFuncRedirect(funcname, originname);
                fr.SCode = read.ReadToEnd();
                fr.FuncName_Refs.AddRange(ref_funcs);
                // Keyed by the replaced name, so a later load with the same originname overwrites
                // the earlier entry.
                FuncRedirects[originname] = fr;
            }
            catch (Exception) {}
            finally
            {
                // 最后关闭资源
                if (res != null) res.Close();
                res = null;
            }
        }

        // 函数名
        private string funcname;

        // 原函数名
        private string funcname_origin;

        // 引用的函数名
        private List<string> funcname_refs = new List<string>();

        // 代码
        private string scode;

        /// <summary>
        /// SCode stays null and FuncName_Refs stays empty until LoadFuncRedirect fills them after
        /// construction.
        /// </summary>
        public HPM_SFuncRedirect(string _funcname, string _funcname_origin)
        {
            funcname = _funcname;
            funcname_origin = _funcname_origin;
        }

        /// <summary>
        /// 获取函数名
        /// </summary>
        public string FuncName
        {
            get { return funcname; }
        }

        /// <summary>
        /// 获取原函数名
        /// </summary>
        public string FuncName_Origin
        {
            get { return funcname_origin; }
        }

        /// <summary>
        /// 获取引用的函数名
        /// </summary>
        public List<string> FuncName_Refs
        {
            // Returns the live list, which LoadFuncRedirect appends to.
            get { return funcname_refs; }
        }

        /// <summary>
        /// 获取或设置代码
        /// </summary>
        public string SCode
        {
            get { return scode; }
            set { scode = value; }
        }
    }
}
