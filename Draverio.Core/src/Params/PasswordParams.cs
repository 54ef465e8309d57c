/*
 * Holds a project's password settings: enable flags and MD5 hash strings for project, upload,
 * download and monitor access, plus a cannot-upload flag. Every property setter raises
 * PropertyChanged. The constructor seeds the project flag and hash from the parent of the owning
 * ProjectParams. Values come in from three sources: a BinaryReader, a PasswordHeader whose
 * concrete type decides which fields are read, or another IPasswordParams. Only the last goes
 * through the setters; the binary and header loads assign fields directly and raise no
 * PropertyChanged. Save(PasswordHeader) writes the upload, download and monitor flags and hashes
 * back to a header.
 */
using Draverio.Common.Collection;
using Draverio.Common.Converters.Objects;
using Draverio.Common.Files;
using Draverio.Common.Params;
using Draverio.Common.Programs.Values;
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Xml.Linq;

namespace Draverio.Core.Params
{
    public partial class PasswordParams : IPasswordParams, IDisposable, INotifyPropertyChanged
    {
        // Fields
        private ProjectParams parent; // Nullable = false; Default = null

        // Operation
        public PasswordParams(ProjectParams _parent)
        {
            Parent = _parent;
            // If _parent is null, or its Parent is null, the null-conditional chain falls back to
            // false here and to a new MD5String below, so construction never dereferences a
            // missing owner.
            HasProjectPassword = _parent?.Parent?.IsPasswordEnable ?? false;

            MD5Project = _parent?.Parent?.MD5Password ?? new MD5String();
            // The download, upload and monitor hashes start as new MD5String instances rather than
            // null, so Save(PasswordHeader) can call ToString on them before any load.
            MD5Download = new MD5String();
            MD5Upload = new MD5String();
            MD5Monitor = new MD5String();
        }
        public void Dispose()
        {
            // Clears the owner through the setter, so subscribers get one PropertyChanged for
            // Parent.
            Parent = null;
            return;
        }

        // Properties
        public ProjectParams Parent
        {
            get => parent;
            set => _SetParent(value);
        }
        IProjectParams IPasswordParams.Parent
        {
            get => Parent;
            // The cast throws InvalidCastException for an IProjectParams that is not a
            // ProjectParams; null passes through unchanged.
            set => Parent = (ProjectParams)value;
        }
    }
    public partial class PasswordParams : IPasswordParams, IDisposable, INotifyPropertyChanged
    {
        // Fields
        private bool hasprojectpassword; // Nullable = false; Default = false
        private bool hasdownload; // Nullable = false; Default = false
        private bool hasupload; // Nullable = false; Default = false
        private bool hasmonitor; // Nullable = false; Default = false
        private MD5String md5project; // Nullable = false; Default = null
        private MD5String md5download; // Nullable = false; Default = null
        private MD5String md5upload; // Nullable = false; Default = null
        private MD5String md5monitor; // Nullable = false; Default = null
        /// <summary>
        /// Read or written with a header only when that header is a PasswordHeader_Version_2_3_11;
        /// the binary load leaves it as it was.
        /// </summary>
        private bool cannotupload; // Nullable = false; Default = false

        // Properties
        public bool HasProjectPassword
        {
            get => hasprojectpassword;
            set => _SetHasProjectPassword(value);
        }
        public bool HasDownload
        {
            get => hasdownload;
            set => _SetHasDownload(value);
        }
        public bool HasUpload
        {
            get => hasupload;
            set => _SetHasUpload(value);
        }
        public bool HasMonitor
        {
            get => hasmonitor;
            set => _SetHasMonitor(value);
        }
        public MD5String MD5Project
        {
            get => md5project;
            set => _SetMD5Project(value);
        }
        public MD5String MD5Download
        {
            get => md5download;
            set => _SetMD5Download(value);
        }
        public MD5String MD5Upload
        {
            get => md5upload;
            set => _SetMD5Upload(value);
        }
        public MD5String MD5Monitor
        {
            get => md5monitor;
            set => _SetMD5Monitor(value);
        }
        public bool CannotUpload
        {
            get => cannotupload;
            set => _SetCannotUpload(value);
        }
    }
    public partial class PasswordParams : IPasswordParams, IDisposable, INotifyPropertyChanged
    {
        // Private
        protected void _SetParent(ProjectParams value)
        {
            // Each setter stores the value and raises PropertyChanged without checking equality,
            // so assigning the current value still notifies.
            parent = value;
            IvProp(nameof(Parent));
        }
        private void _SetHasProjectPassword(bool value)
        {
            hasprojectpassword = value;
            IvProp(nameof(HasProjectPassword));
        }
        protected void _SetHasDownload(bool value)
        {
            hasdownload = value;
            IvProp(nameof(HasDownload));
        }
        protected void _SetHasUpload(bool value)
        {
            hasupload = value;
            IvProp(nameof(HasUpload));
        }
        protected void _SetHasMonitor(bool value)
        {
            hasmonitor = value;
            IvProp(nameof(HasMonitor));
        }
        protected void _SetMD5Project(MD5String value)
        {
            md5project = value;
            IvProp(nameof(MD5Project));
        }
        protected void _SetMD5Download(MD5String value)
        {
            md5download = value;
            IvProp(nameof(MD5Download));
        }
        protected void _SetMD5Upload(MD5String value)
        {
            md5upload = value;
            IvProp(nameof(MD5Upload));
        }
        protected void _SetMD5Monitor(MD5String value)
        {
            md5monitor = value;
            IvProp(nameof(MD5Monitor));
        }
        protected void _SetCannotUpload(bool value)
        {
            cannotupload = value;
            IvProp(nameof(CannotUpload));
        }
    }
    public partial class PasswordParams
    {
        // I / O
        public void Save(XElement xe)
        {
        }
        public void Load(XElement xe)
        {
        }

        // Binary
        public void Save(BinaryWriter bw)
        {
        }
        public void Load(BinaryReader br)
        {
            // Reads upload, then download, then monitor, each as a flag followed by a sized
            // string, with Enter and Leave around the block. HasProjectPassword, MD5Project and
            // CannotUpload keep their values, and because fields are set directly no
            // PropertyChanged is raised.
            br.Enter();
            hasupload = br.ReadBoolean();
            md5upload = new MD5String(br.ReadSizedString());
            hasdownload = br.ReadBoolean();
            md5download = new MD5String(br.ReadSizedString());
            hasmonitor = br.ReadBoolean();
            md5monitor = new MD5String(br.ReadSizedString());
            br.Leave();
        }
        public void Save(PasswordHeader header)
        {
            // Flags are stored as bytes, 1 for enabled and 0 otherwise.
            header.bUploadEnable = (byte)(hasupload ? 1 : 0);
            header.bDownloadEnable = (byte)(hasdownload ? 1 : 0);
            header.bMonitorEnable = (byte)(hasmonitor ? 1 : 0);
            // Each hash is written in its string form through AllocHeaderString, with a different
            // index argument for each hash.
            FileFormat.AllocHeaderString(header, 3, md5upload.ToString());
            FileFormat.AllocHeaderString(header, 4, md5download.ToString());
            FileFormat.AllocHeaderString(header, 5, md5monitor.ToString());

            // Only this header type carries the cannot-upload value; other header types do not
            // receive it.
            if (header is PasswordHeader_Version_2_3_11 ph)
            {
                ph.dwCannotUpload = cannotupload ? 1 : 0;
            }
        }
        public void Load(PasswordHeader header)
        {
            // Any nonzero byte counts as enabled, so a stored 2 loads as true, the same as 1.
            hasupload = header.bUploadEnable > 0;
            hasdownload = header.bDownloadEnable > 0;
            hasmonitor = header.bMonitorEnable > 0;
            // The concrete header type decides where the hashes come from. PasswordHeader_V3_0_3
            // keeps them in the spMd5 fields and parses them with MD5String.Parse. Other headers
            // keep them in the sp fields and pass the string to the MD5String constructor.
            if (header is PasswordHeader_V3_0_3 ph_V_3_0_3)
            {
                md5upload = MD5String.Parse(FileFormat.GetString(ph_V_3_0_3.spMd5Upload));
                md5download = MD5String.Parse(FileFormat.GetString(ph_V_3_0_3.spMd5Download));
                md5monitor = MD5String.Parse(FileFormat.GetString(ph_V_3_0_3.spMd5Monitor));
            }
            else
            {
                md5upload = new MD5String(FileFormat.GetString(header.spUpload));
                md5download = new MD5String(FileFormat.GetString(header.spDownload));
                md5monitor = new MD5String(FileFormat.GetString(header.spMonitor));
            }

            // For any other header type, cannotupload keeps its current value.
            if (header is PasswordHeader_Version_2_3_11 ph)
            {
                cannotupload = ph.dwCannotUpload > 0;
            }
        }

        // Interface IPasswordParams
        public void Load(IPasswordParams that)
        {
            // Copies through the property setters, so each of the nine properties raises
            // PropertyChanged, unlike the binary and header loads.
            HasProjectPassword = that.HasProjectPassword;

            HasUpload = that.HasUpload;
            HasDownload = that.HasDownload;
            HasMonitor = that.HasMonitor;

            MD5Project = that.MD5Project;
            MD5Upload = that.MD5Upload;
            MD5Download = that.MD5Download;
            MD5Monitor = that.MD5Monitor;

            CannotUpload = that.CannotUpload;

            return;
        }

        // Event
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The handler is read once through the null-conditional call, so with no subscribers
        /// nothing happens.
        /// </summary>
        protected void IvProp(String name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
