using System.ComponentModel;
using Draverio.Common.Programs.CodeSys.Tasks;

namespace Draverio.Core.CodeSys.Tasks
{
    /// <summary>
    /// A system event of the task configuration: which event it is, and the function called when
    /// it occurs. Every setter raises PropertyChanged.
    /// </summary>
    public class CsSystemEvent : ICsSystemEvent
    {
        private ICsSystemEventInfo info;
        private string calledfunction;

        public ICsSystemEventInfo Info
        {
            get { return info; }
            set { info = value; IvProp(nameof(Info)); }
        }

        public string CalledFunction
        {
            get { return calledfunction; }
            set { calledfunction = value; IvProp(nameof(CalledFunction)); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
