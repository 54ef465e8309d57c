// Stand-in for AvalonEdit's WeakEventManagerBase (ICSharpCode.AvalonEdit.Utils), which no package
// registry here serves for WPF: a typed base for WPF weak event managers, one manager per type.
// Own code, written from what the editor parts call.
using System.Windows;

namespace ICSharpCode.AvalonEdit.Utils
{
    public abstract class WeakEventManagerBase<TManager, TEventSource> : WeakEventManager
        where TManager : WeakEventManagerBase<TManager, TEventSource>, new()
        where TEventSource : class
    {
        public static void AddListener(TEventSource source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(source, listener);
        }

        public static void RemoveListener(TEventSource source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(source, listener);
        }

        private static TManager CurrentManager
        {
            get
            {
                var manager = (TManager)GetCurrentManager(typeof(TManager));
                if (manager == null)
                {
                    manager = new TManager();
                    SetCurrentManager(typeof(TManager), manager);
                }
                return manager;
            }
        }

        protected sealed override void StartListening(object source)
        {
            this.StartListening((TEventSource)source);
        }

        protected sealed override void StopListening(object source)
        {
            this.StopListening((TEventSource)source);
        }

        protected abstract void StartListening(TEventSource source);

        protected abstract void StopListening(TEventSource source);
    }
}
