/*
 * Holds a folder name and raises PropertyChanged after each assignment to it, even when the name
 * is unchanged.
 */
using Draverio.Common;
using Draverio.Common.Programs.CodeSys.Directories;
using System.ComponentModel;

namespace Draverio.Core.CodeSys.Directories
{
    public class CsFolder : ICsFolder
    {
        private string name;

        public string Name
        {
            get { return name; }
            set { _SetName(value); }
        }

        protected void _SetName(string value)
        {
            name = value;
            IvProp("Name");
        }

        public void Rename(string newname)
        {

        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
