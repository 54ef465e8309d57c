/*
 * Holds the state of an object being dragged in the STL view: the unit and network it carries, its
 * X/Y position, and a dash tick counter with its limit. Every property setter raises
 * PropertyChanging before storing the new value and PropertyChanged after it, even when the value
 * is unchanged, so bound views can track each step of the drag. Dispose clears the unit and
 * network through those same setters, so subscribers also see the release.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Draverio.Common;
using Draverio.Common.Programs.STLs;

namespace Draverio.View.Programs.STLs {
    public class StlDraggingObject : IStlDraggingObject {
        private IStlUnit unit;
        private IStlNet net;

        private int x;
        private int y;

        private int dashtick;
        private int dashtickmax;

        /// <summary>
        /// The dash tick starts at 0 with a limit of 64; nothing in this class advances or wraps
        /// it, so any stepping is up to the caller.
        /// </summary>
        public StlDraggingObject () {
            this.dashtick = 0;
            this.dashtickmax = 64;
        }

        /// <summary>
        /// Going through the properties rather than the fields raises change events with null
        /// values; event handlers stay attached.
        /// </summary>
        public void Dispose () {
            this.Unit = null;
            this.Net = null;
        }

        public IStlUnit Unit { 
            get { return this.unit; }
            set { this._SetUnit(value); }
        }
            public IStlNet Net { 
            get { return this.net; }
            set { this._SetNet(value); }
        }
        public int X { 
            get { return this.x; }
            set { this._SetX(value); }
        }
        public int Y { 
            get { return this.y; }
            set { this._SetY(value); }
        }

        public int DashTick { 
            get { return this.dashtick; }
            set { this._SetDashTick(value); }
        }
        public int DashTickMax { 
            get { return this.dashtickmax; }
            set { this._SetDashTickMax(value); }
        }
    
        
    #region SetGet
      /// <summary>
      /// Each setter brackets the field write between the changing and changed notifications, so a
      /// handler on PropertyChanging still reads the old value.
      /// </summary>
      protected void _SetUnit (IStlUnit value) {
          this.IvProp0("Unit");
          this.unit = value;
          this.IvProp1("Unit");
      }
      protected void _SetNet (IStlNet value) {
          this.IvProp0("Net");
          this.net = value;
          this.IvProp1("Net");
      }
      protected void _SetX (int value) {
          this.IvProp0("X");
          this.x = value;
          this.IvProp1("X");
      }
      protected void _SetY (int value) {
          this.IvProp0("Y");
          this.y = value;
          this.IvProp1("Y");
      }
      protected void _SetDashTick (int value) {
          this.IvProp0("DashTick");
          this.dashtick = value;
          this.IvProp1("DashTick");
      }
      protected void _SetDashTickMax (int value) {
          this.IvProp0("DashTickMax");
          this.dashtickmax = value;
          this.IvProp1("DashTickMax");
      }
    #endregion
    #region PropertyChange
      public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
      public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
      /// <summary>
      /// The null-conditional Invoke makes both notifications a no-op when nothing is subscribed.
      /// </summary>
      protected void IvProp0 (string name) {
          this.PropertyChanging?.Invoke(this, new System.ComponentModel.PropertyChangingEventArgs(name));
      }
      protected void IvProp1 (string name) {
          this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
      }
    #endregion
    }
}
