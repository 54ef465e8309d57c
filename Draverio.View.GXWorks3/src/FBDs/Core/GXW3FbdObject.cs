/*
 * Defines the abstract base for every diagram element. GXW3FbdCore.Add and Remove write an element
 * into the cells from GetOccupiedPoints, and GetObjectRouteContext looks for wires at
 * GetConnectablePoints. IsRoute decides whether Route's vertical steps may cross the element and
 * whether GetNonRoutesOfPoints reports it.
 */
namespace Draverio.View.GXWorks3.FBDs.Core
{
    using Draverio.View.GXWorks3.FBDs.Core.Objects;
    using Draverio.View.GXWorks3.FBDs.View;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// 図般クラス
    /// </summary>
    public abstract class GXW3FbdObject : INotifyPropertyChanged
    {
        #region Private Value

        private GXW3FbdCore parent;

        #endregion

        #region Various Property

        /// <summary>
        /// 親
        /// </summary>
        public GXW3FbdCore Parent
        {
            get => parent;
            set
            {
                // Raises a change notification on every assignment, even when the value is the
                // same.
                parent = value;
                IvProp("Parent");
            }
        }

        #endregion

        #region General Method

        /// <summary>
        /// Cells the element covers, each with a flag that picks the vertical or horizontal slot.
        /// </summary>
        public abstract IEnumerable<GXW3FbdPointEx> GetOccupiedPoints();

        public abstract IEnumerable<GXW3FbdPointEx> GetConnectablePoints();

        public abstract bool IsRoute();

        #endregion

        #region Prop

        /// <summary>
        /// 値が更新された時
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 値が更新された時
        /// </summary>
        /// <param name="name"></param>
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion
    }
}
