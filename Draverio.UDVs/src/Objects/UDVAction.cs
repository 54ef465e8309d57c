/*
 * Defines the abstract base for user-defined actions and a factory that rebuilds them from XML.
 * Each subclass supplies its element name, cloning, invocation, saving, loading and a second
 * resolution step. LoadXml scans the children of a given element and builds the concrete action
 * for the first child whose local name it knows, then passes that child to the new instance's
 * Load. For the two value-setting kinds, the child's DataType attribute picks the generic type
 * argument. LoadXml only calls Load, so any LoadInstance step is left to the caller afterwards.
 */
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using System;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    /// <summary>
    /// 用户定义的动作
    /// </summary>
    public abstract class UDVAction : IUDVAction
    {
        #region INTERFACE

        /// <summary>
        /// The subclasses shown return the same text that LoadXml switches on, such as
        /// "UDVActionSp" for UDVActionSp and "UDVSetValue" for UDVSetValue&lt;T&gt;.
        /// </summary>
        public abstract string XName { get; }

        #endregion INTERFACE

        #region FUNCTION

        /// <summary>
        /// 产生此动作的实例。
        /// </summary>
        /// <returns></returns>
        public abstract IUDVAction Clone();

        /// <summary>
        /// 激发当前动作
        /// </summary>
        public abstract void Invoke();

        /// <summary>
        /// 保存当前动作
        /// </summary>
        public abstract void Save(XElement xe);

        /// <summary>
        /// Fills this instance from a saved element; LoadXml calls it right after construction,
        /// passing the matching child rather than the outer element.
        /// </summary>
        public abstract void Load(XElement xe);
        /// <summary>
        /// Runs after Load. UDVActionSp uses it to replace a stored window or screen name with the
        /// project object, and UDVSetValue&lt;T&gt; does nothing here.
        /// </summary>
        public abstract void LoadInstance();

        #endregion FUNCTION

        #region STATIC

        /// <summary>
        /// Builds an action from the first child element whose name is recognized. Returns null
        /// when no child matches or the DataType is unknown.
        /// </summary>
        public static UDVAction LoadXml(XElement xe)
        {
            // Children are visited in document order and unrecognized names are skipped, so the
            // first recognized child decides the result and later children are never read.
            foreach (var xchild in xe.Elements())
            {
                var name = xchild.Name.LocalName;
                // The match uses LocalName, so any XML namespace is ignored, and it is
                // case-sensitive, unlike the DataType match below.
                switch (name)
                {
                    case "UDVActionSp":
                        {
                            var instance = new UDVActionSp();
                            // Load receives the child element, so the action's attributes and
                            // nested elements are read relative to that child.
                            instance.Load(xchild);
                            return instance;
                        }
                    case "UDVScriptAction":
                        {
                            var instance = new UDVScriptAction();
                            instance.Load(xchild);
                            return instance;
                        }
                    // Unlike the plain branches, this one can return null from inside the loop. An
                    // unrecognized DataType on this child ends the scan rather than moving on to
                    // later children.
                    case "UDVSetValue":
                        {
                            // The match ignores case and accepts both C# aliases and CLR names, so
                            // "Int32", "int" and "INT" all map to int. Save writes typeof(T).Name,
                            // which matches one of these cases.
                            switch (xchild.GetV("DataType").ToUpperInvariant())
                            {
                                // For example, DataType "Boolean" becomes "BOOLEAN" after
                                // upper-casing and selects UDVSetValue<bool>, and "bool" reaches
                                // the same case as "BOOL".
                                case "BOOL":
                                case "BOOLEAN":
                                    {
                                        var instance = new UDVSetValue<bool>();
                                        instance.Load(xchild);
                                        return instance;
                                    }
                                case "USHORT":
                                case "UINT16":
                                    {
                                        var instance = new UDVSetValue<ushort>();
                                        instance.Load(xchild);
                                        return instance;
                                    }
                                case "SHORT":
                                case "INT16":
                                    {
                                        var instance = new UDVSetValue<short>();
                                        instance.Load(xchild);
                                        return instance;
                                    }
                                case "UINT":
                                case "UINT32":
                                    {
                                        var instance = new UDVSetValue<uint>();
                                        instance.Load(xchild);
                                        return instance;
                                    }
                                case "INT":
                                case "INT32":
                                    {
                                        var instance = new UDVSetValue<int>();
                                        instance.Load(xchild);
                                        return instance;
                                    }
                                case "FLOAT":
                                case "SINGLE":
                                    {
                                        var instance = new UDVSetValue<float>();
                                        instance.Load(xchild);
                                        return instance;
                                    }
                                // Only one label is needed because the C# alias "double" and the
                                // CLR name "Double" are the same text once case is ignored.
                                case "DOUBLE":
                                    {
                                        var instance = new UDVSetValue<double>();
                                        instance.Load(xchild);
                                        return instance;
                                    }
                            }

                            // Any DataType not listed here, such as long or byte, cannot be loaded
                            // and yields null.
                            return null;
                        }
                    // Uses the same DataType table as UDVSetValue but builds UDVSetValueSp<T>. A
                    // type added to one switch has to be added to the other for both kinds to load
                    // it.
                    case "UDVSetValueSp":
                        {
                            switch (xchild.GetV("DataType").ToUpperInvariant())
                            {
                                case "BOOL":
                                case "BOOLEAN":
                                    {
                                        var instance = new UDVSetValueSp<bool>();
                                        instance.Load(xchild);
                                        return instance;
                                    }
                                case "USHORT":
                                case "UINT16":
                                    {
                                        var instance = new UDVSetValueSp<ushort>();
                                        instance.Load(xchild);
                                        return instance;
                                    }
                                case "SHORT":
                                case "INT16":
                                    {
                                        var instance = new UDVSetValueSp<short>();
                                        instance.Load(xchild);
                                        return instance;
                                    }
                                case "UINT":
                                case "UINT32":
                                    {
                                        var instance = new UDVSetValueSp<uint>();
                                        instance.Load(xchild);
                                        return instance;
                                    }
                                case "INT":
                                case "INT32":
                                    {
                                        var instance = new UDVSetValueSp<int>();
                                        instance.Load(xchild);
                                        return instance;
                                    }
                                case "FLOAT":
                                case "SINGLE":
                                    {
                                        var instance = new UDVSetValueSp<float>();
                                        instance.Load(xchild);
                                        return instance;
                                    }
                                case "DOUBLE":
                                    {
                                        var instance = new UDVSetValueSp<double>();
                                        instance.Load(xchild);
                                        return instance;
                                    }
                            }

                            // As in the UDVSetValue branch, an unknown DataType ends the whole
                            // search with null.
                            return null;
                        }
                    // This tag has no DataType dispatch; the element is handed directly to a new
                    // UDVPluginCommandInvoke.
                    case "UDVPluginCommandInvoke":
                        {
                            var instance = new UDVPluginCommandInvoke();
                            instance.Load(xchild);
                            return instance;
                        }
                }
            }
            // Reached when xe has no child elements or none of its children has one of the
            // recognized local names.
            return null;
        }

        #endregion STATIC
    }
}
