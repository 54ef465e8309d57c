/*
 * Holds the operands of one polyline run as a bindable set. Each property keeps its value in a
 * private field and raises PropertyChanged with its own name through IvProp on every set, whether
 * or not the value changed. Condition starts as a Jog start, and the other ten operands stay null
 * until they are assigned.
 */
using Draverio.Common.CAD.Shapes;
using Draverio.Common.Programs.Values;
using System.ComponentModel;

namespace Draverio.Core.CAD.Arguments
{
    /// <summary>
    /// The motion settings of one polyline run on the HMI: when it starts (Condition, with Value
    /// unless it is a pulse), the run and finish signals, the end transfer, the offsets and the
    /// speeds. Each operand is written by SsdWriter as one 6-byte store; an unset one as a null store.
    /// </summary>
    public class HMIPLINEArgument : ICADObjectArgument, INotifyPropertyChanged
    {
        /// <summary>
        /// A new argument starts on Jog; if Condition is set to null, it stays null.
        /// </summary>
        private StartupCondition condition = new StartupCondition(Enum_StartupCondition.Jog);
        public StartupCondition Condition
        {
            get { return this.condition; }
            // The name passed to IvProp must match the property name, or bindings to the property
            // miss the change; the same holds for each setter below.
            set { this.condition = value; this.IvProp("Condition"); }
        }


        /// <summary>
        /// Operands are replaced as whole stores; a change inside a store raises nothing here.
        /// </summary>
        private IValStore value;
        public IValStore Value
        {
            get { return this.value; }
            set { this.value = value; this.IvProp("Value"); }
        }

        private IValStore running;
        public IValStore Running
        {
            get { return this.running; }
            set { this.running = value; this.IvProp("Running"); }
        }

        private IValStore finallysignal;
        public IValStore FinallySignal
        {
            get { return this.finallysignal; }
            set { this.finallysignal = value; this.IvProp("FinallySignal"); }
        }

        private IValStore endsource;
        public IValStore EndSource
        {
            get { return this.endsource; }
            set { this.endsource = value; this.IvProp("EndSource"); }
        }

        private IValStore enddestination;
        public IValStore EndDestination
        {
            get { return this.enddestination; }
            set { this.enddestination = value; this.IvProp("EndDestination"); }
        }

        private IValStore xoffset;
        public IValStore XOffset
        {
            get { return this.xoffset; }
            set { this.xoffset = value; this.IvProp("XOffset"); }
        }

        private IValStore yoffset;
        public IValStore YOffset
        {
            get { return this.yoffset; }
            set { this.yoffset = value; this.IvProp("YOffset"); }
        }

        private IValStore velocity;
        public IValStore Velocity
        {
            get { return this.velocity; }
            set { this.velocity = value; this.IvProp("Velocity"); }
        }

        private IValStore accel;
        public IValStore Accel
        {
            get { return this.accel; }
            set { this.accel = value; this.IvProp("Accel"); }
        }

        private IValStore decel;
        public IValStore Decel
        {
            get { return this.decel; }
            set { this.decel = value; this.IvProp("Decel"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Protected, so derived arguments can raise changes for their own properties; when no
        /// handler is attached, nothing is raised.
        /// </summary>
        protected void IvProp(string name)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
