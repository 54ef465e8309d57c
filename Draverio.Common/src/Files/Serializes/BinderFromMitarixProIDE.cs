/*
 * Maps type names to types for serialization through two registries the caller fills: S2T for
 * reading and T2S for writing. On reading, a registered name wins, then a lookup in this binder's
 * own assembly; otherwise an exception is thrown. On writing, a registered type takes its name
 * from T2S and an assembly name chosen from AssemblyNameList by prefix match. An unregistered type
 * falls back to its short Name and its assembly's full name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Draverio.Common.Files.Serializes
{
    /// <summary>
    /// 类型绑定器
    /// </summary>
    public class BinderFromMitarixProIDE : System.Runtime.Serialization.SerializationBinder
    {
        /// <summary>
        /// 字符串类型转Type类型
        /// </summary>
        public Dictionary<string, Type> S2T { get; } = new Dictionary<string, Type>();

        /// <summary>
        /// Type类型转字符串类型
        /// </summary>
        public Dictionary<Type, string> T2S { get; } = new Dictionary<Type, string>();

        /// <summary>
        /// 程序集名字列表：未注册的类型使用
        /// </summary>
        public List<string> AssemblyNameList { get; } = new List<string>();

        /// <summary>
        /// 绑定类型
        /// </summary>
        /// <param name="assemblyName"></param>
        /// <param name="typeName"></param>
        /// <returns></returns>
        public override Type BindToType(string assemblyName, string typeName)
        {
            // assemblyName is used only in the error message; unregistered names are looked up
            // only in the assembly that contains this binder.
            var assembly = Assembly.GetExecutingAssembly();
            Type type = null;
            if (S2T.TryGetValue(typeName, out type)) return type;
            // Assembly.GetType needs the namespace-qualified name and returns null when no such
            // type exists.
            type = assembly.GetType(typeName);
            if (type != null) return type;
            throw new EntryPointNotFoundException(string.Format("找不到{0}（程序集：{1})", typeName, assemblyName));
        }

        /// <summary>
        /// 绑定类型名
        /// </summary>
        /// <param name="serializedType"></param>
        /// <param name="assemblyName"></param>
        /// <param name="typeName"></param>
        public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
        {
            if (T2S.TryGetValue(serializedType, out typeName))
            {
                // Defaults to mscorlib. Each AssemblyNameList entry that is a prefix of the type
                // name overrides it, so the last match in list order wins; e.g. with entries A and
                // A.B, type A.B.C gets A.B.
                assemblyName = "mscorlib";
                foreach (var it in AssemblyNameList)
                {
                    if (typeName.StartsWith(it))
                        assemblyName = it;
                }
            }
            else
            {
                var assembly = serializedType.Assembly;
                // Name is the short type name, without its namespace.
                typeName = serializedType.Name;
                assemblyName = assembly.FullName;
            }
        }
    }
}
