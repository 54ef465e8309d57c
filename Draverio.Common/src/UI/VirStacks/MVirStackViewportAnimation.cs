/*
 * Mutable description of a viewport animation: a kind E, double offsets DX and DY, and the flags
 * IsXActual and IsYActual, one per axis. There is no constructor logic, so a new instance has the
 * enum's zero value, offsets of 0.0 and both flags false.
 */
namespace Draverio.Common.UI.VirStacks
{
    public class MVirStackViewportAnimation
    {
        private Enum_MVirStackViewportAnimation e;
        private double dx;
        private double dy;
        private bool isxactual;
        private bool isyactual;
        public Enum_MVirStackViewportAnimation E {
            get {
                return this.e;
            }
            set {
                this.e = value;
            }
        }

        public double DX {
            get {
                return this.dx;
            }
            set {
                this.dx = value;
            }
        }

        public double DY {
            get {
                return this.dy;
            }
            set {
                this.dy = value;
            }
        }

        public bool IsXActual
        {
            get {
                return this.isxactual;
            }
            set {
                this.isxactual = value;
            }
        }
        public bool IsYActual {
            get {
                return this.isyactual;
            }
            set {
                this.isyactual = value;
            }
        }
    }
}
