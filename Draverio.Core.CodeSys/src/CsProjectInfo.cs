/*
 * Holds project metadata (title, version and company) plus a list of library category ids. These
 * start from placeholder values. PropertyChanged is raised each time one of the three text
 * properties is set.
 */
using Draverio.Common.Programs.CodeSys;
using System;
using System.Collections.Generic;

namespace Draverio.Core.CodeSys
{
    public class CsProjectInfo : ICsProjectInfo, System.ComponentModel.INotifyPropertyChanged
    {
        private string title;
        private string version;
        private string company;
        private List<string> librarycategoryids;

        public CsProjectInfo()
        {
            title = "Title";
            version = "0.0.0.0";
            company = "Company";
            librarycategoryids = new List<string>();
        }

        public string Title
        {
            get => title;
            set => _SetTitle(value);
        }

        public string Version
        {
            get => version;
            set => _SetVersion(value);
        }

        public string Company
        {
            get => company;
            set => _SetCompany(value);
        }

        /// <summary>
        /// Exposes the live list itself; adding or removing ids through it changes this object
        /// directly and raises no PropertyChanged.
        /// </summary>
        public IList<string> LibraryCategoryIds => librarycategoryids;

        /// <summary>
        /// Each setter stores the value first and then notifies, so handlers read the new value;
        /// notification happens even if the value is unchanged.
        /// </summary>
        protected void _SetTitle(string value)
        {
            title = value;
            IvProp(nameof(Title));
        }
        protected void _SetVersion(string value)
        {
            version = value;
            IvProp(nameof(Version));
        }
        protected void _SetCompany(string value)
        {
            company = value;
            IvProp(nameof(Company));
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The null-conditional call skips raising when no handler is attached.
        /// </summary>
        protected void IvProp(string name) => PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));

    }
}
