/*
 * Base for the DXF records: each element keeps its raw statements, each a group code with text
 * data, and hands them out as typed values through callbacks. ForEachAttributes parses every
 * statement's text to the requested type, skips the ones that fail, and passes code and value to
 * the callback until it returns true. ForEachElements does nothing here, so an element that
 * doesn't override it reports no children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace Draverio.Core.CAD.IO.Dxfs
{
    /// <summary>
    /// Dxf元素类型
    /// </summary>
    public class DxfElement
    {
        /// <summary>
        /// Statements are kept in stored order and can be reached only inside this assembly,
        /// through Stmts.
        /// </summary>
        private List<DxfStmt> stmts = new List<DxfStmt>();

        internal IList<DxfStmt> Stmts { get { return stmts; } }

        public override string ToString()
        {
            return string.Format("Dxf Element[{0}]", stmts.Count());
        }

        public virtual void ForEachElements(Func<DxfElement,bool> _child_invoke)
        { }

        /// <summary>
        /// Only float, double, int, uint and string are handled; for any other T the callback is
        /// never called.
        /// </summary>
        public virtual void ForEachAttributes<T>(Func<int, T, bool> _attr_invoke)
        {
            //处理类型安全
            if (typeof(T) == typeof(float))
            {
                foreach (var stmt in stmts)
                {
                    float tvalue = 0;
                    // Parsing uses the invariant culture with thousands separators allowed, so
                    // "1,234.5" reads as 1234.5 on any machine; text that doesn't parse is
                    // skipped.
                    if (float.TryParse(stmt.Data, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out tvalue))
                    {
                        if (_attr_invoke.Invoke(stmt.Code, (T)(object)tvalue))
                        {
                            //调用者返回true就表示结束了
                            break;
                        }
                    }
                }
            }
            if(typeof(T) == typeof(double))
            {
                foreach(var stmt in stmts)
                {
                    double tvalue = 0;
                    if(double.TryParse(stmt.Data, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out tvalue))
                    {
                        if(_attr_invoke.Invoke(stmt.Code,(T)(object)tvalue))
                        {
                            break;
                        }
                    }
                }
            }
            if (typeof(T) == typeof(int))
            {
                foreach (var stmt in stmts)
                {
                    int tvalue = 0;
                    // This uses the default integer style, so "1,234" or "12.0" fail to parse and
                    // are skipped.
                    if (int.TryParse(stmt.Data, out tvalue))
                    {
                        if (_attr_invoke.Invoke(stmt.Code, (T)(object)tvalue))
                        {
                            break;
                        }
                    }
                }
            }
            if (typeof(T) == typeof(uint))
            {
                foreach (var stmt in stmts)
                {
                    uint tvalue = 0;
                    if (uint.TryParse(stmt.Data, out tvalue))
                    {
                        if (_attr_invoke.Invoke(stmt.Code, (T)(object)tvalue))
                        {
                            break;
                        }
                    }
                }
            }
            if(typeof(T) == typeof(string))
            {
                foreach(var stmt in stmts)
                {
                    // Strings aren't parsed: only statements typed as String data are passed on.
                    if(stmt.DataType == Enum_DxfDataType.String)
                    {
                        if(_attr_invoke.Invoke(stmt.Code,(T)(object)stmt.Data))
                        {
                            return;
                        }
                    }
                }
            }
        }
    }
}
