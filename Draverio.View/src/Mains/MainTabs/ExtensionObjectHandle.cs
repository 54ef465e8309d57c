/*
 * Wraps an extension object so its text form is the object's name in the current thread's UI
 * culture. When the wrapped object is null, the text is a fixed placeholder.
 */
using static Draverio.Common.App;
using Draverio.Extensions.Interfaces;
using System;

namespace Draverio.View.Mains.MainTabs
{
    /// <summary>
    /// 扩展对象句柄
    /// </summary>
    public struct ExtensionObjectHandle : IExtensionObjectHandle
    {
        private IExtensionObject extobj;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_extobj"></param>
        public ExtensionObjectHandle(IExtensionObject _extobj)
        {
            extobj = _extobj;
        }

        public override string ToString()
        {
            // A default-constructed struct also holds null here, so this branch covers it as well.
            if (extobj == null)
            {
                return "<Null Object>";
            }
            return extobj.GetName(System.Threading.Thread.CurrentThread.CurrentUICulture);
        }

        /// <summary>
        /// 扩展对象
        /// </summary>
        public IExtensionObject Object
        {
            get { return extobj; }
        }
    }
}
