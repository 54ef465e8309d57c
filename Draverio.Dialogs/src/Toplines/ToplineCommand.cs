using Draverio.Common.UI;
using System.ComponentModel;

namespace Draverio.Dialogs.Toplines
{
    /// <summary>
    /// Wraps one IMCommand for display in the topline lists. Name prefers the command's FullName
    /// text and falls back to its LangText. A null command yields an empty string, and a null
    /// LangText yields null.
    /// </summary>
    public class ToplineCommand : INotifyPropertyChanged
    {
        public ToplineCommand(IMCommand _command)
        {
            command = _command;
        }

        private IMCommand command;
        public IMCommand Command { get { return command; } }

        public string Name { get { return _GetName(); } }
        protected string _GetName()
        {
            if (command == null) { return string.Empty; }
            if (!string.IsNullOrEmpty(command.FullName?.ToString())) { return command.FullName.ToString(); }
            else { return command.LangText?.ToString(); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs(name)); }
        }
    }
}
