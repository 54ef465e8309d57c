/*
 * Holds the ESI files parsed from the configured ESI folder and reports loading state and list
 * changes to listeners. Load raises an IsLoading notification, awaits the parser, replaces the
 * list contents, then raises IsLoading again. Every collection change, including one made by
 * callers through Files, is forwarded as FilesChanged with the manager as sender.
 */
using Draverio.Common.Files;
using Draverio.Common.MotionControls;
using Draverio.Common.MotionControls.Parser.ESI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;

namespace Draverio.Core.MotionControls.Parser.ESI
{
    public class ESIResourcesManager :
        IESIResourcesManager,
        INotifyPropertyChanged
    {
        private bool isloading;
        private ObservableCollection<IESIFile> files;

        #region 初始化和字段

        public ESIResourcesManager()
        {
            this.isloading = false;
            this.files = new ObservableCollection<IESIFile>();

            // This single subscription is what lets FilesChanged mirror the collection, so
            // assigning a new collection to files would stop the forwarding.
            this.files.CollectionChanged += this.OnFilesCollectionChanged;
        }

        #endregion

        #region 属性

        public bool IsLoading { get { return this.isloading; } }

        public IList<IESIFile> Files { get { return this.files; } }
        #endregion

        public async Task Load()
        {
            this.isloading = true;
            // Invoke runs the handlers on the UI dispatcher and waits for them before parsing
            // starts.
            Application.Current.Dispatcher.Invoke(() =>
            {
                this.IvProp("IsLoading");
            });

            var files = await ESIParser.LoadPath(FileHelper.ESIFilePath);
            // Clear raises one reset event and each Add raises one add event, so three parsed
            // files give four FilesChanged calls.
            this.Files.Clear();
            foreach (var file in files)
            {
                this.Files.Add(file);
            }

            this.isloading = false;
            Application.Current.Dispatcher.Invoke(() =>
            {
                this.IvProp("IsLoading");
            });
        }

        #region 事件

        public event PropertyChangedEventHandler PropertyChanged;
        public event NotifyCollectionChangedEventHandler FilesChanged;

        protected void IvProp(string name)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        private void OnFilesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.FilesChanged?.Invoke(this, e);
        }
        #endregion
    }
}
