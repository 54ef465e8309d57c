/*
 * Holds the spirit elements of one layer in an observable collection, so additions and removals
 * raise change notifications to whoever subscribes.
 */
using System;
using System.Collections.ObjectModel;
using Draverio.GL.Spirits;

namespace Draverio.GL.Canvas
{
    public class GLLayer : IDisposable
    {
        /// <summary>
        /// 子级集合
        /// </summary>
        private ObservableCollection<GLSpirit> children;

        /// <summary>
        /// GL层对象默认构造函数
        /// </summary>
        public GLLayer()
        {
            children = new ObservableCollection<GLSpirit>(); // 记录所有的Spirit元素
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            children?.Clear();
            // After Dispose the Children property returns null, so code that reads it after
            // disposal gets null rather than an empty list.
            children = null;
        }

        /// <summary>
        /// 子级集合
        /// </summary>
        public ObservableCollection<GLSpirit> Children { get => children; }
    }
}
