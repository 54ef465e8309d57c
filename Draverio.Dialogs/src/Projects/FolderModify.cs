/*
 * Wraps one project-tree folder for editing. The constructor clones the folder under the same
 * parent, name, password flag and password hash edits all go to the clone, and the original stays
 * untouched for checking passwords and reading rename rights. IsAsserted starts true only for
 * folders without a password, and FolderDialog sets it after a matching password. Each edit setter
 * raises PropertyChanged for its own property and then sets IsModified, which raises a second
 * notification.
 */
using Microsoft.Win32;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Mains.ProjTrees;
using Draverio.Common.Programs.Values;
using System.ComponentModel;
namespace Draverio.Dialogs.Projects
{
    public class FolderModify : INotifyPropertyChanged
    {
        IProjTreeFolder oldfolder;
        IProjTreeFolder newfolder;
        bool isasserted;
        bool ismodified;
        MD5String md5newpasswordretry;

        public FolderModify(IProjTreeFolder _oldfolder)
        {
            this.oldfolder = _oldfolder;
            // Edits are made only on this clone, so the original keeps its name and password until
            // the caller decides what to do with both.
            this.newfolder = this.oldfolder.Clone(this.oldfolder.Parent);

            isasserted = false;
            if (!oldfolder.UsePassword) isasserted = true;
            // The retry value starts equal to the clone's hash, so the two match until the user
            // changes one of them.
            this.md5newpasswordretry = this.MD5NewPassword;
        }

        public override string ToString()
        {
            return this.oldfolder.ToString();
        }

        public IProjTreeFolder OldFolder
        {
            get { return this.oldfolder; }
        }
        /// <summary>
        /// Replacing the clone raises only NewFolder and does not set IsModified; NewName,
        /// UsePassword and MD5NewPassword then read the new object without raising their own
        /// notifications.
        /// </summary>
        public IProjTreeFolder NewFolder
        {
            get { return this.newfolder; }
            set { this._SetNewFolder(value); }
        }
        public bool IsAsserted
        {
            get { return this.isasserted; }
            set { this._SetIsAsserted(value); }
        }
        public bool IsModified
        {
            get { return this.ismodified; }
            set { this._SetIsModified(value); }
        }

        public string NewName
        {
            get { return this.newfolder.Name; }
            set { this._SetNewName(value); }
        }
        public bool UsePassword
        {
            get { return this.newfolder.UsePassword; }
            set { this._SetUsePassword(value); }
        }
        public MD5String MD5NewPassword
        {
            get { return this.newfolder.MD5Password; }
            set { this._SetMD5NewPassword(value); }
        }
        public MD5String MD5NewPasswordRetry
        {
            get { return this.md5newpasswordretry; }
            set { this._SetMD5NewPasswordRetry(value); }
        }

        /// <summary>
        /// Read from the original, so renaming the clone does not change whether renaming is
        /// allowed.
        /// </summary>
        public bool CanRename
        {
            get { return this.oldfolder.CanRename; }
        }


        protected void _SetNewFolder(IProjTreeFolder value)
        {
            this.newfolder = value;
            this.IvProp("NewFolder");
        }
        protected void _SetIsAsserted(bool value)
        {
            this.isasserted = value;
            this.IvProp("IsAsserted");
        }
        protected void _SetIsModified(bool value)
        {
            this.ismodified = value;
            this.IvProp("IsModified");
        }
        protected void _SetNewName(string value)
        {
            this.newfolder.Name = value;
            this.IvProp("NewName");
            // IsModified is set to true even when the value is unchanged, so any assignment counts
            // as a modification.
            this.IsModified = true;
        }
        protected void _SetUsePassword(bool value)
        {
            this.newfolder.UsePassword = value;
            this.IvProp("UsePassword");
            this.IsModified = true;
        }
        protected void _SetMD5NewPassword(MD5String value)
        {
            this.newfolder.MD5Password = value;
            this.IvProp("MD5NewPassword");
            this.IsModified = true;
        }
        protected void _SetMD5NewPasswordRetry(MD5String value)
        {
            this.md5newpasswordretry = value;
            this.IvProp("MD5NewPasswordRetry");
            // Changing only the retry value also marks the entry modified, even though it is never
            // written to the clone.
            this.IsModified = true;
        }


        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            var ev = PropertyChanged;
            // With no subscribers, the null-conditional call does nothing.
            ev?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
