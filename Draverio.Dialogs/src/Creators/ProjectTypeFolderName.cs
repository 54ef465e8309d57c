/*
 * Pairs a display name with a folder for binding. Each setter raises PropertyChanged with its
 * property name, even when the value is unchanged.
 */
namespace Draverio.Dialogs.Creators
{
	using System.ComponentModel;
    
    using System.Windows;
    using System.Windows.Controls;
	
	using Draverio.Common;

    public class ProjectTypeFolderName : INotifyPropertyChanged
    {
        private string name;
        private ProjectTypeFolder folder;

        public string Name { get { return name; } set { name = value; IvProp("Name"); } }
        public ProjectTypeFolder Folder { get { return folder; } set { folder = value; IvProp("Folder"); } }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises nothing when no handler is attached.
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
