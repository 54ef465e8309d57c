using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common
{
    /// <summary>
    /// One text of Properties.Resources, by key, to bind to: Value is the text in the current
    /// culture, and IvLang (called when the language changes) tells every live instance to
    /// refresh it.
    /// </summary>
    public class ResourceExtension : INotifyPropertyChanged
    {
        private static List<WeakReference<ResourceExtension>> instances = new List<WeakReference<ResourceExtension>>();

        private string key;

        public ResourceExtension(string _key)
        {
            this.key = _key;
            lock (instances)
            {
                instances.RemoveAll(_ref => !_ref.TryGetTarget(out _));
                instances.Add(new WeakReference<ResourceExtension>(this));
            }
        }

        public string Key => this.key;

        public string Value => Properties.Resources.ResourceManager.GetString(this.key, Properties.Resources.Culture);

        public event PropertyChangedEventHandler PropertyChanged;

        public static void IvLang()
        {
            List<ResourceExtension> alive = new List<ResourceExtension>();
            lock (instances)
            {
                foreach (var _ref in instances)
                    if (_ref.TryGetTarget(out ResourceExtension re))
                        alive.Add(re);
            }
            foreach (ResourceExtension re in alive)
                re.PropertyChanged?.Invoke(re, new PropertyChangedEventArgs(nameof(Value)));
        }
    }
}
