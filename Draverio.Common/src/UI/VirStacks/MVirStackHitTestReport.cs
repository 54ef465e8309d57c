/*
 * Result of a hit test. It holds the element that was hit, its data item, integer coordinates X/Y
 * and double coordinates VX/VY. All are fixed by the constructor and returned unchanged. Tag is
 * the only mutable field. It starts at 0, so a caller can mark the report after it is created.
 */
using System;
using System.Windows;

namespace Draverio.Common.UI.VirStacks
{
    public class MVirStackHitTestReport
    {
        private UIElement hitui;
        private Object data;
        private int x;
        private int y;
        private double vx;
        private double vy;
        private int tag;
        public MVirStackHitTestReport(UIElement _hitui, Object _data, int _x, int _y, double _vx, double _vy)
        {
            this.hitui = _hitui;
            this.data = _data;
            this.x = _x;
            this.y = _y;
            this.vx = _vx;
            this.vy = _vy;
            // Tag is not a constructor argument. Every report starts untagged at 0.
            this.tag = 0;
        }

        public UIElement HitUI {
            get {
                return this.hitui;
            }
        }

        public object Data {
            get {
                return this.data;
            }
        }

        public int X {
            get {
                return this.x;
            }
        }

        public int Y {
            get { return this.y; }
        }

        public double VX
        {
            get
            {
                return this.vx;
            }
        }

        public double VY {
            get {
                return this.vy;
            }
        }

        public int Tag {
            get {
                return this.tag;
            }
            set {
                this.tag = value;
            }
        }
    }
}
