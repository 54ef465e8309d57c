/*
 * Tracks edits to one project tree folder for data binding. The original folder is left as is, and
 * a clone made with the same parent receives changes to name, password use and password hash.
 * IsAsserted starts true only for folders without a password. The name, password-use, password and
 * password-retry setters also set IsModified. Every setter raises PropertyChanged under its
 * property's name through IvProp.
 */
using System.ComponentModel;
using Draverio.Common.Collection;
using Draverio.Common.Mains.ProjTrees;

namespace Draverio.Dialogs.Projects
{
    public class FolderModify : INotifyPropertyChanged
    {
        private IProjTreeFolder oldfolder, newfolder;
        private bool isasserted, ismodified;
        /// <summary>
        /// Holds the repeated password hash, which, unlike the other edited values, lives here and
        /// not in the clone.
        /// </summary>
        private MD5String md5newpasswordretry;
        public FolderModify(IProjTreeFolder _oldfolder)
        {
            this.oldfolder = _oldfolder;
            this.newfolder = oldfolder.Clone(_oldfolder.Parent);
            this.isasserted = false;
            if (!this.oldfolder.UsePassword) this.isasserted = true;
            // This goes through the property, so _SetMD5NewPasswordRetry runs and IsModified is
            // already true when the constructor returns. The retry starts equal to the clone's
            // password hash.
            MD5NewPasswordRetry = MD5NewPassword;
        }

        public override string ToString()
        {
            return this.oldfolder.ToString();
        }

        public IProjTreeFolder OldFolder { get { return this.oldfolder; } }
        /// <summary>
        /// Replacing NewFolder changes what NewName, UsePassword and MD5NewPassword return, but
        /// only a NewFolder notification is raised.
        /// </summary>
        public IProjTreeFolder NewFolder { get { return this.newfolder; } set { _SetNewFolder(value); } }
        public bool IsAsserted { get { return this.isasserted; } set { _SetIsAsserted(value); } }
        public bool IsModified { get { return this.ismodified; } set { _SetIsModified(value); } }
        public string NewName { get { return this.newfolder.Name; } set { _SetNewName(value); } }
        public bool UsePassword { get { return this.newfolder.UsePassword; } set { _SetUsePassword(value); } }
        public MD5String MD5NewPassword { get { return this.newfolder.MD5Password; } set { _SetMD5NewPassword(value); } }
        public MD5String MD5NewPasswordRetry { get { return this.md5newpasswordretry; } set { _SetMD5NewPasswordRetry(value); } }
        public bool CanRename { get { return this.oldfolder.CanRename; } }
        protected void _SetNewFolder(IProjTreeFolder value)
        {
            this.newfolder = value;
            IvProp("NewFolder");
        }
        protected void _SetIsAsserted(bool value)
        {
            this.isasserted = value;
            IvProp("IsAsserted");
        }
        protected void _SetIsModified(bool value)
        {
            this.ismodified = value;
            IvProp("IsModified");
        }
        protected void _SetNewName(string value)
        {
            // Writes straight into the clone, notifies, then sets IsModified, which raises its own
            // notification. Notifications fire even when the value is unchanged.
            this.newfolder.Name = value;
            IvProp("NewName");
            this.IsModified = true;
        }
        protected void _SetUsePassword(bool value)
        {
            this.newfolder.UsePassword = value;
            IvProp("UsePassword");
            this.IsModified = true;
        }
        protected void _SetMD5NewPassword(MD5String value)
        {
            this.newfolder.MD5Password = value;
            IvProp("MD5NewPassword");
            this.IsModified = true;
        }
        protected void _SetMD5NewPasswordRetry(MD5String value)
        {
            this.md5newpasswordretry = value;
            IvProp("MD5NewPasswordRetry");
            this.IsModified = true;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
