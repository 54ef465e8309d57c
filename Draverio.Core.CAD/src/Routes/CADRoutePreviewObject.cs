/*
 * Wraps a single CAD object for previewing route order and exposes its start, end and tangent
 * directions as seen when it is traversed forwards or, with Invert set, backwards. Unlike
 * CADRoutedObject it has no parent route or neighbours, and its LockDirection can be set.
 */
using Draverio.Common.CAD;
using Draverio.Common.CAD.Routes;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.Maths.Geometries;
using System;
using System.ComponentModel;

namespace Draverio.Core.CAD.Routes
{
    /// <summary>
    /// 路径中的一个操作实体的描述。
    /// </summary>
    public class CADRoutePreviewObject : ICADRoutePreviewObject
    {
        public CADRoutePreviewObject(ICADObject _obj)
        {
            this.obj = _obj;
        }

        private ICADObject obj;
        private bool invert;
        private bool lockdirection;

        public ICADObject Object => this.obj;
        /// <summary>
        /// Inverting swaps the end points and swaps and negates the directions, because the object
        /// is walked from its end. Example: a line from (0,0) to (1,0) inverted starts at (1,0)
        /// with direction (-1,0) for a unit tangent.
        /// </summary>
        public PointF StartPoint => this.invert ? this.obj.EndPoint : this.obj.StartPoint;
        public PointF EndPoint => this.invert ? this.obj.StartPoint : this.obj.EndPoint;
        public VectorF StartDirection => this.invert ? -this.obj.EndDirection : this.obj.StartDirection;
        public VectorF EndDirection => this.invert ? -this.obj.StartDirection : this.obj.EndDirection;
        public bool Invert
        {
            get => this.invert;
            // The event fires on every set, even when the value is unchanged.
            set
            {
                this.invert = value;
                this.IvProp(nameof(Invert));
            }
        }
        public bool LockDirection
        {
            get => this.lockdirection;
            set
            {
                this.lockdirection = value;
                this.IvProp(nameof(LockDirection));
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name) => this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        #endregion
    }
}
