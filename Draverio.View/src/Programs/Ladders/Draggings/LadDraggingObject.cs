/*
 * Stores a unit, a net, an X/Y position and a dash tick counter with its limit. Every assignment
 * through a public property goes through a protected setter that raises PropertyChanging before
 * the field is stored and PropertyChanged after it.
 */
using Draverio.Common.Programs.Ladders;
using System.ComponentModel;


namespace Draverio.View.Programs.Ladders.Draggings
{
    public class LadDraggingObject : ILadDraggingObject
    {
        private ILadUnit unit;
        private ILadNet net;
        private int x;
        private int y;

        private int dashtick;
        private int dashtickmax;

        public LadDraggingObject()
        {
            // The counter starts at 0 and the limit at 64; nothing here wraps or clamps DashTick
            // against DashTickMax.
            this.dashtick = 0;
            this.dashtickmax = 64;
        }

        public void Dispose()
        {
            // Clearing through the properties rather than the fields means listeners are notified
            // that Unit and Net became null.
            this.Unit = null;
            this.Net = null;
        }

        public ILadUnit Unit
        {
            get => this.unit;
            set => this._SetUnit(value);
        }

        public ILadNet Net
        {
            get => this.net;
            set => this._SetNet(value);
        }

        public int X
        {
            get => this.x;
            set => this._SetX(value);
        }

        public int Y
        {
            get => this.y;
            set => this._SetY(value);
        }

        public int DashTick
        {
            get => this.dashtick;
            set => this._SetDashTick(value);
        }

        public int DashTickMax
        {
            get => this.dashtickmax;
            set => this._SetDashTickMax(value);
        }

        /// <summary>
        /// Setters do not compare the old and new values, so assigning the same value still raises
        /// both events.
        /// </summary>
        protected void _SetUnit(ILadUnit value)
        {
            this.IvProp0(nameof(Unit));
            this.unit = value;
            this.IvProp1(nameof(Unit));
        }
        protected void _SetNet(ILadNet value)
        {
            this.IvProp0(nameof(Net));
            this.net = value;
            this.IvProp1(nameof(Net));
        }
        protected void _SetX(int value)
        {
            this.IvProp0(nameof(X));
            this.x = value;
            this.IvProp1(nameof(X));
        }
        protected void _SetY(int value)
        {
            this.IvProp0(nameof(Y));
            this.y = value;
            this.IvProp1(nameof(Y));
        }
        protected void _SetDashTick(int value)
        {
            this.IvProp0(nameof(DashTick));
            this.dashtick = value;
            this.IvProp1(nameof(DashTick));
        }
        protected void _SetDashTickMax(int value)
        {
            this.IvProp0(nameof(DashTickMax));
            this.dashtickmax = value;
            this.IvProp1(nameof(DashTickMax));
        }

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Both raisers use a null-conditional invoke, so they do nothing when no handler is
        /// attached. PropertyChanging fires while the old value is still in the field.
        /// </summary>
        protected void IvProp0(string name) => this.PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));
        protected void IvProp1(string name) => this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
