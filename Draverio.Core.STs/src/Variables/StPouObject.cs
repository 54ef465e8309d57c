/*
 * Holds a Pou as a preview header plus an ordered list of child objects, and widens the StObject
 * traversal to reach those children.
 */
using Draverio.Common.Programs.STs;
using System;
using System.Collections.Generic;

namespace Draverio.Core.STs.Variables
{
    /// <summary>
    /// 表示一个Pou工程对象。
    /// </summary>
    public class StPouObject : StObject, IStPouObject
    {

        private IStPouPreviewHeader previewheader;
        /// <summary>
        /// The list is created at construction, so Objects is never null. It is exposed live, so
        /// callers fill it directly.
        /// </summary>
        private List<IStObject> objects = new List<IStObject>();

        /// <summary>
        /// 获取或设置Pou的预览头。
        /// </summary>
        public IStPouPreviewHeader PreviewHeader
        {
            get
            {
                return previewheader;
            }
            set
            {
                previewheader = value;
            }
        }

        /// <summary>
        /// 获取工程对象的列表。
        /// </summary>
        public List<IStObject> Objects
        {
            get
            {
                return objects;
            }
        }

        /// <summary>
        /// 获取工程对象的列表。
        /// </summary>
        IList<IStObject> IStPouObject.Objects
        {
            get
            {
                return Objects;
            }
        }

        /// <summary>
        /// 使用核心对象初始化对象。
        /// </summary>
        /// <param name="_core">核心对象。</param>
        public StPouObject(IStCore _core) : base(_core)
        {
        }

        /// <summary>
        /// 对此对象和此对象的所有下级对象执行指定的操作。
        /// </summary>
        /// <param name="action"></param>
        public override void ForEach(Action<IStObject> action)
        {
            // The base traversal runs first, then the action is applied once to each direct child
            // in list order. A child's own descendants are reached only if the action walks them,
            // and the preview header is not passed to the action here.
            base.ForEach(action);
            objects.ForEach(action);
        }
    }
}
