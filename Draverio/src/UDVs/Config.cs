/*
 * Resolves dotted text paths such as "CNC.Axis[2].Name" to values from the current CNC system's
 * configuration, using reflection. Get splits the path on '.' and passes it to GetCNC only when
 * the first segment is "CNC". GetCNC treats the next segment either as an indexed element
 * ("Joints[n]" or "Axis[n]") or as a property of the configuration itself. GetProperty then reads
 * one property and returns it only if it already has type T. Any miss returns default(T).
 */
using System;
using System.Linq;

namespace Draverio.UDVs
{
    public class Config : Interfaces.IConfig
    {
        #region Construction

        #endregion Construction

        /// <summary>
        /// Example: "CNC.Axis[2].Name" splits into {"CNC","Axis[2]","Name"}, and GetCNC starts at
        /// index 1. The root segment is compared case-sensitively, so "cnc" yields default(T).
        /// </summary>
        public T Get<T>(string name)
        {
            if(string.IsNullOrEmpty(name))
            {
                return default(T);
            }

            /// 分解
            string[] items = name.Split(new char[] { '.' });
            if (items.Length == 0)
            {
                return default(T);
            }

            if(items[0] == "CNC")
            {
                return this.GetCNC<T>(items, 1);
            }

            return default(T);
        }

        /// <summary>
        /// 获取数组的属性叠词和索引
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        protected bool GetArrayNameAndIndex(string name, out string arraybase, out int index)
        {
            // Both outputs are set first, so callers get "" and -1 whenever the method returns
            // false.
            arraybase = string.Empty;
            index = -1;
            // The index text lies between the first '[' and the last ']'; a segment lacking either
            // bracket is not an array reference.
            int p0 = name.IndexOf('[');
            int p1 = name.LastIndexOf(']');
            if(p0 <0 || p1 < 0)
            {
                return false;
            }
            // The bracket text, as taken by SafeSubE, must parse as an int. Otherwise index is
            // left as TryParse's failure value of 0 and the method returns false.
            if(!int.TryParse(name.SafeSubE(p0 + 1, p1 - 1), out index))
            {
                return false;
            }
            // The base name is taken from the text before '[', e.g. "Axis" for "Axis[2]".
            arraybase = name.SafeSub(0, p0);
            return true;
        }

        /// <summary>
        /// 获取属性值？？？
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        protected T GetProperty<T>(object obj, string[] items, int start)
        {
            // Reads only the property named by items[start]; any later segments of the path are
            // not followed.
            if (obj == null)
            {
                return default(T);
            }
            // A path that ends before this point, such as "CNC.Axis[2]" with no property after it,
            // returns default(T).
            if(start >= items.Count())
            {
                return default(T);
            }

            /// 获取最后一个属性
            object val = obj.GetType().GetProperty(items[start]).GetValue(obj);

            /// 检查是否可以获取
            if (val == null)
            {
                return default(T);
            }
            // No conversion is done: an int property requested as long fails this check, because a
            // boxed int is not assignable to long, and returns 0.
            if (typeof(T).IsAssignableFrom(val.GetType()))
            {
                return (T)val;
            }
            return default(T);
        }

        /// <summary>
        /// 获取CNC数据？？？
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items"></param>
        /// <param name="start"></param>
        /// <returns></returns>
        protected T GetCNC<T>(string[] items, int start)
        {
            /// 获取CNC？？？
            Common.MotionControls.CNCs.ICNCSystem cncsystem = Common.App.MC.Pro?.MC?.CNC;
            // The null-conditional chain yields null when no project, motion controller or CNC
            // exists, and then the result is default(T).
            if(cncsystem == null)
            {
                return default(T);
            }
            if(start >= items.Length)
            {
                return default(T);
            }

            string name = string.Empty;
            int index = 0;
            if (this.GetArrayNameAndIndex(items[start], out name, out index))
            {
                // Only the base names "Joints" and "Axis" are recognised; any other indexed name
                // falls through to default(T).
                switch (name)
                {
                    // The element for the parsed index is fetched, and its property is read from
                    // the next path segment, start + 1.
                    case "Joints": return this.GetProperty<T>(cncsystem.Config.GetJoint(index), items, start + 1);
                    case "Axis": return this.GetProperty<T>(cncsystem.Config.GetAxis(index), items, start + 1);
                }
            }
            else
            {
                // A segment without brackets is read as a property of the configuration object
                // itself, using the same start position.
                return this.GetProperty<T>(cncsystem.Config, items, start);
            }

            return default(T);
        }
    }
}
