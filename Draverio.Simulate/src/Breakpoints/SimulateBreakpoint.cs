/*
 * Wraps a ladder unit as a user breakpoint with bindable state: an active flag, a hit flag, a
 * trigger condition, LastEn, SkipCount and SkipValue. Every public setter goes through a protected
 * _Set method that stores the field and raises PropertyChanged, so bound views stay in step. The
 * condition list is static and shared by all instances.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using Draverio.Common.Simulate.Breakpoints;

namespace Draverio.Simulate.Breakpoints
{
    public class SimulateBreakpoint : ISimulateBreakpoint, INotifyPropertyChanged
    {
        /// <summary>
        /// Every instance's CondList returns this same list. The constructor takes its first entry,
        /// None, as the default, so reordering the list changes that default.
        /// </summary>
        public static readonly IList<IBreakpointCondition> G_CondList = new List<IBreakpointCondition>()
        {
            new BreakpointCondition(Enum_BreakpointCondition.None),
            new BreakpointCondition(Enum_BreakpointCondition.RisingEdge),
            new BreakpointCondition(Enum_BreakpointCondition.FallingEdge),
            new BreakpointCondition(Enum_BreakpointCondition.On),
            new BreakpointCondition(Enum_BreakpointCondition.Off)
        };

        /// <summary>
        /// New breakpoints start active and not hit, with condition None and both skip values at 0;
        /// LastEn stays false.
        /// </summary>
        public SimulateBreakpoint(Common.Programs.Ladders.ILadUnit _unit)
        {
            this.unit = _unit;
            this.isactive = true;
            this.cond = G_CondList.FirstOrDefault();
            this.skipcount = 0;
            this.skipvalue = 0;
        }

        public Common.Programs.Ladders.ILadUnit Unit { get { return this.unit; } }

        /// <summary>
        /// Read through from the unit on each access, not stored here.
        /// </summary>
        public int BPID { get { return this.unit.BPID; } }

        Common.Programs.Ladders.ILadUnit unit;

        public bool IsActive
        {
            get
            {
                return this.isactive;
            }

            set
            {
                this._SetIsActive(value);
            }
        }

        bool isactive;

        public bool IsHit
        {
            get
            {
                return this.ishit;
            }

            set
            {
                this._SetIsHit(value);
            }
        }

        bool ishit;

        public IBreakpointCondition Cond
        {
            get
            {
                return this.cond;
            }

            set
            {
                this._SetCond(value);
            }
        }

        IBreakpointCondition cond;

        public IList<IBreakpointCondition> CondList { get { return G_CondList; } }

        public bool LastEn
        {
            get
            {
                return this.lasten;
            }

            set
            {
                this._SetLastEn(value);
            }
        }

        bool lasten;

        public int SkipCount
        {
            get
            {
                return this.skipcount;
            }

            set
            {
                this._SetSkipCount(value);
            }
        }

        int skipcount;

        public int SkipValue
        {
            get
            {
                return this.skipvalue;
            }

            set
            {
                this._SetSkipValue(value);
            }
        }

        int skipvalue;

        /// <summary>
        /// Each setter stores the value and raises PropertyChanged with a literal name, which must
        /// match the public property name for bindings to refresh. There is no equality check, so
        /// setting an unchanged value still raises the event.
        /// </summary>
        protected void _SetIsActive(bool value)
        {
            this.isactive = value;
            this.IvProp("IsActive");
        }

        protected void _SetIsHit(bool value)
        {
            this.ishit = value;
            this.IvProp("IsHit");
        }

        protected void _SetCond(IBreakpointCondition value)
        {
            this.cond = value;
            this.IvProp("Cond");
        }

        protected void _SetLastEn(bool value)
        {
            this.lasten = value;
            this.IvProp("LastEn");
        }

        protected void _SetSkipCount(int value)
        {
            this.skipcount = value;
            this.IvProp("SkipCount");
        }

        protected void _SetSkipValue(int value)
        {
            this.skipvalue = value;
            this.IvProp("SkipValue");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event only when a handler is attached.
        /// </summary>
        protected void IvProp(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
