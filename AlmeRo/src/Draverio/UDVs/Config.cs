/*
 * Resolves dotted names to values on the open project's CNC configuration by reflection. Get
 * splits the name on dots and accepts only paths whose first segment is CNC. GetCNC either treats
 * the next segment as an indexed Joints or Axis entry, fetched through the configuration's
 * GetJoint or GetAxis, or reads that segment as a property of the configuration itself.
 * GetProperty then walks the remaining segments one property at a time. An unknown root, a missing
 * project or CNC, unparsable index text, an unknown array or property name, a null along the path
 * or a final value of the wrong type all yield default(T).
 */
using Draverio.Common;
using Draverio.Common.MotionControls.CNCs;
using Draverio.Core.CodeSys;
using Draverio.Core.Programs;
using Draverio.Extensions.Interfaces;
using Draverio.UDVs.Interfaces;
using System;
using System.Linq;
using MComponentModel = System.ComponentModel;
using MTimers = System.Timers;
using Draverio.Common.CAD;
using Draverio.Core.Programs.Ladders;
using Draverio.Common.Comm;
using Draverio.Common.MessageBoxs;
using Draverio.Common.MotionControls;
using Draverio.Common.Compares;
using Draverio.Common.Simulate;
using Draverio.Common.Programs;
using Draverio.Core.MotionControls;
using Draverio.Wizard;
using System.Windows;
using System.Windows.Media.Media3D;
using Draverio.Core;
using Draverio.Common.Collection;

namespace Draverio.UDVs
{
    /// <summary>
    /// Config - 配置
    /// </summary>
    public class Config : IConfig
    {
        #region 接口方法

        /// <summary>
        /// 获取
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="name"></param>
        /// <returns></returns>
        public T Get<T>(string name)
        {
            // Null or empty names stop here, before Split is called.
            if (string.IsNullOrEmpty(name))
            {
                return default(T);
            }

            string[] kitems = name.Split('.');
            if (kitems.Length == 0)
            {
                return default(T);
            }

            // Only the CNC root is recognised and the match is case-sensitive, so "cnc.X" returns
            // default.
            if (kitems[0] == "CNC")
            {
                // Start 1 skips the "CNC" segment, so for "CNC.Axis[2].Name" GetCNC looks at
                // "Axis[2]" first.
                return GetCNC<T>(kitems, 1);
            }
            return default(T);
        }

        #endregion

        #region 方法

        /// <summary>
        /// 获取数组名和索引
        /// </summary>
        /// <param name="name"></param>
        /// <param name="arraybase"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        protected bool GetArrayNameAndIndex(string name, out string arraybase, out int index)
        {
            // Both outs are set before any return, so on a missing bracket the caller sees an
            // empty name and -1.
            arraybase = string.Empty;
            index = -1;

            // The first '[' and the last ']' are used; for "Axis[12]" the text between positions 4
            // and 7, "12", is parsed.
            var kopen = name.IndexOf('[');
            var kclose = name.LastIndexOf(']');

            // A segment without both brackets is not an array; GetCNC then reads it as a plain
            // property.
            if (kopen < 0 || kclose < 0)
            {
                return false;
            }

            // Text that is not an integer, as in "Axis[x]", fails here; int.TryParse has already
            // set index to 0, not -1.
            if (!int.TryParse(name.SafeSubE(kopen + 1, kclose - 1), out index))
            {
                return false;
            }

            // Everything before '[' is the array name, "Axis" in the example.
            arraybase = name.SafeSub(0, kopen);
            return true;
        }
        /// <summary>
        /// 递归函数, 获取属性
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="items"></param>
        /// <param name="start"></param>
        /// <returns></returns>
        protected T GetProperty<T>(object obj, string[] items, int start)
        {
            // Reached with null when GetJoint or GetAxis returns nothing, as well as when a
            // property on the path holds null.
            if (obj == null)
            {
                return default(T);
            }

            // A path that ends at an array segment, such as "CNC.Axis[2]", arrives here with start
            // past the end, so it yields default rather than the axis object.
            if (start >= items.Count())
            {
                return default(T);
            }

            // Type.GetProperty searches the value's runtime type for a public property by exact,
            // case-sensitive name.
            var kproperty = obj.GetType().GetProperty(items[start]);
            if (kproperty == null)
            {
                return default(T);
            }

            // A null value ends the walk; nothing past it can be read.
            object kvalue = kproperty.GetValue(obj);
            if (kvalue == null)
            {
                return default(T);
            }

            // More segments remain, so the walk continues on the value just read.
            if (start + 1 < items.Length)
            {
                return GetProperty<T>(kvalue, items, start + 1);
            }

            // No conversion is made: a property of type int read as double yields default, while a
            // value whose runtime type is T or derives from it is cast.
            if (typeof(T).IsAssignableFrom(kvalue.GetType()))
            {
                return (T)kvalue;
            }

            return default(T);
        }
        /// <summary>
        /// 获取CNC
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items"></param>
        /// <param name="start"></param>
        /// <returns></returns>
        protected T GetCNC<T>(string[] items, int start)
        {
            // The CNC comes from the current project's motion control; with no project or no CNC
            // the lookup yields default below.
            var kcnc = Draverio.Common.App.MC.Pro?.MC?.CNC;
            string karraybase = string.Empty;
            int kindex = 0;

            if (kcnc == null)
            {
                return default(T);
            }

            // "CNC" alone leaves no segment to read and returns default.
            if (start >= items.Length)
            {
                return default(T);
            }

            if (GetArrayNameAndIndex(items[start], out karraybase, out kindex))
            {
                switch (karraybase)
                {
                    // The index selects a joint, and the path continues on it from the next
                    // segment.
                    case "Joints":
                        {
                            return GetProperty<T>(kcnc.Config.GetJoint(kindex), items, start + 1);
                        }
                    case "Axis":
                        {
                            return GetProperty<T>(kcnc.Config.GetAxis(kindex), items, start + 1);
                        }
                    // Other array names, such as "Tools[0]", fall through to the final default.
                    default:
                        {
                            break;
                        }
                }
            }
            else
            {
                // Start is not advanced here, because this segment itself names a property of the
                // configuration: "CNC.Name" reads Config.Name.
                return GetProperty<T>(kcnc.Config, items, start);
            }

            return default(T);
        }

        #endregion
    }
}
