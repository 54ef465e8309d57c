/*
 * Builds interface doubles on DispatchProxy. Of creates a proxy for the interface and fills its
 * per-proxy name table. Invoke strips "get_" so a property getter and a method are both looked up
 * by plain name. A Func stored in the table is called with the call's arguments. A parameterless
 * member of interface type with no entry gets a new nested double, stored in the same table so
 * later reads return that same object. FakeFuncBlock is a hand-written IFuncBlock whose members
 * hold plain values or return null or nothing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Draverio.Tests.CoreCompares
{
    /// <summary>
    /// Test double of a 039 interface: a member named in the table returns that value (a
    /// Func&lt;object[], object&gt; is called with the arguments); any other property of interface
    /// type returns a nested double, kept per name; everything else returns its default.
    /// </summary>
    public class Fake : DispatchProxy
    {
        /// <summary>
        /// Holds both the values given to Of and the nested doubles made on first read.
        /// </summary>
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static T Of<T>(params (string Name, object Value)[] values) where T : class
        {
            return (T)Of(typeof(T), values);
        }

        private static object Of(Type type, (string Name, object Value)[] values)
        {
            object proxy = Create(type, typeof(Fake));
            // A name given twice keeps its last value.
            foreach (var v in values) { ((Fake)proxy).values[v.Name] = v.Value; }
            return proxy;
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            // "get_Count" becomes "Count" and the indexer "get_Item" becomes "Item". Methods such
            // as "GetInt" keep their name, and setters keep "set_" and so find no entry.
            string name = method.Name.StartsWith("get_") ? method.Name.Substring(4) : method.Name;
            if (this.values.TryGetValue(name, out object value))
            { return value is Func<object[], object> f ? f(args) : value; }
            Type type = method.ReturnType;
            if (type == typeof(void)) { return null; }
            // Unlisted value-type members return the default, such as 0 or false.
            if (type.IsValueType) { return Activator.CreateInstance(type); }
            // Only argumentless members returning an interface get a nested double, and storing it
            // means the next call finds it in the table.
            if (type.IsInterface && args.Length == 0)
            { return this.values[name] = Of(type, new (string, object)[0]); }
            // Other reference types, such as strings, classes and arrays, return null.
            return null;
        }
    }
}

namespace Draverio.Tests.CoreCompares
{
    using System.Collections;
    using System.ComponentModel;
    using System.IO;
    using Draverio.Common;
    using Draverio.Common.Compares.FuncBlocks;
    using Draverio.Common.Programs.FuncBlocks;
    using Draverio.Common.Programs.FuncBlocks.Trees;

    /// <summary>
    /// Function block double written out by hand: IFuncBlock.View is a WPF input element, which a
    /// generated proxy would have to load.
    /// </summary>
    internal class FakeFuncBlock : IFuncBlock
    {
        public string Code { get; set; }
        /// <summary>
        /// Defaults to true, so a block is compared unless this is set to false, as in the
        /// hidden-block test.
        /// </summary>
        public bool IsVisibled { get; set; } = true;
        public IList<IFuncBlockDifference> DifferenceList { get; set; }
        public IProject Parent => null;
        public string Name { get; set; }
        public string RealName => Name;
        public string Path { get; set; }
        public bool IsLib { get; set; }
        public bool IsMacroList => false;
        public int CLineStart { get; set; }
        public int KeyID { get; set; }
        IFuncBlockView IFuncBlock.View { get => null; set { } }
        public ICodeTree Tree => null;
        public IFuncBlockDifference Difference { get; set; }
        public IList<IFuncArg> GetVars(IList<char> _text, int _index) => null;
        public IList<IFuncDefine> GetDefines(IList<char> _text, int _index) => null;
        public IList<IFuncDefault> GetDefaults() => null;
        public IList<IFuncKeyword> GetKeywords() => null;
        public IList<IFuncStruct> GetStructs() => null;
        public IList<IFuncTypedef> GetTypedefs() => null;
        public event FuncBlockChangedEventHandler CodeChanged;
        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;
        public void IvChange(int _index, int _length, int _delta, IList<char> _text) { }
        public IEnumerator<IFunc> GetEnumerator() { yield break; }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public void Dispose() { }
        public void Save(BinaryWriter bw) { }
        public void Load(BinaryReader br) { }
    }
}
