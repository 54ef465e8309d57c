/*
 * Holds a CNC configuration and two observable lists of G-code files, local and remote, for a
 * ProjectMC, and re-raises each list's change notifications as its own events. Initialize builds a
 * fresh config and empty lists and wires the forwarding handlers; both constructors call it. Only
 * the config is serialized, so after deserialization OnDeserialized must run to swap the
 * placeholder config for the stored one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Draverio.Common.Collection;
using Draverio.Common;
using Draverio.Common.MotionControls.CNCs;
using Draverio.Core.MotionControls.GCode;
using System.Security.Permissions;
using System.Runtime.Serialization;
using Draverio.Common.MotionControls.GCode;

namespace Draverio.Core.MotionControls.CNCs
{
    [Serializable]
    public class CNCSystem : ICNCSystem, IDisposable, ISerializable
    {
        /// <summary>
        /// Not serialized; stays null after the deserialization constructor until Parent is set.
        /// </summary>
        private ProjectMC parent;
        private CNCConfig config;
        private ObservableCollection<GFile> gfiles;
        private ObservableCollection<GRemoteFile> gremotefiles;

        public CNCSystem(ProjectMC _parent)
        {
            parent = _parent;
            Initialize();
        }

        public void Dispose()
        {
            // Handlers are detached first so the Clear calls below raise no events to outside
            // listeners.
            gfiles.CollectionChanged -= GFiles_CollectionChanged;
            gremotefiles.CollectionChanged -= GRemoteFiles_CollectionChanged;

            gfiles.Dispose();

            gfiles.Clear();
            gremotefiles.Clear();
            config?.Dispose();
            config = null;
        }


        public ProjectMC Parent
        {
            get => parent;
            set => parent = value;
        }

        IProjectMC ICNCSystem.Parent =>
            Parent;

        public CNCConfig Config =>
            config;

        ICNCConfig ICNCSystem.Config =>
            Config;

        public IList<GFile> GFiles =>
            gfiles;

        public IList<GRemoteFile> GRemoteFiles =>
            gremotefiles;

        public void Initialize()
        {
            // A repeated call replaces the config and lists without disposing the old ones.
            config = new CNCConfig(this);
            gfiles = new ObservableCollection<GFile>();
            gremotefiles = new ObservableCollection<GRemoteFile>();

            gfiles.CollectionChanged += GFiles_CollectionChanged;
            gremotefiles.CollectionChanged += GRemoteFiles_CollectionChanged;
        }

        public int GFileCount =>
            gfiles.Count();

        IEnumerable<IGFile> ICNCSystem.GFiles =>
            gfiles;

        /// <summary>
        /// Out-of-range ids give null instead of throwing, e.g. id 3 with three files.
        /// </summary>
        public IGFile GetGFile(int id) =>
            0 <= id && id < gfiles.Count() ? gfiles[id] : null;

        public int GRemoteFileCount =>
            gremotefiles.Count();

        IEnumerable<IGRemoteFile> ICNCSystem.GRemoteFiles =>
            gremotefiles;

        public IGRemoteFile GetGRemoteFile(int id) =>
            0 <= id && id < gremotefiles.Count() ? gremotefiles[id] : null;

        public void OnDeserialized()
        {
            // Only acts after the deserialization constructor; clearing _info below makes a second
            // call a no-op.
            if (_info == null) return;

            config = (CNCConfig)_info.GetValue("Config", typeof(CNCConfig));
            // The config's back-reference is restored before its own OnDeserialized runs.
            config.Parent = this;
            config.OnDeserialized();

            _info = null;
        }

        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        protected CNCSystem(SerializationInfo info, StreamingContext context)
        {
            _info = info;
            // The config created here is a placeholder that OnDeserialized replaces.
            Initialize();
        }

        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The parent and both file lists are not written and come back empty.
            info.AddValue("Config", config);
        }

        public event NotifyCollectionChangedEventHandler GFilesChanged;
        public event NotifyCollectionChangedEventHandler GRemoteFilesChanged;

        private SerializationInfo _info;

        private void GFiles_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Passes the original event args through with this system as sender.
            GFilesChanged?.Invoke(this, e);
        }

        private void GRemoteFiles_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            GRemoteFilesChanged?.Invoke(this, e);
        }
    }
}
