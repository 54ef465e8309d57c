/*
 * Holds a per-item set of stack settings as dependency properties: an item provider, a layout
 * context and two lock flags. Assigning ItemProvider goes through a static change callback to the
 * virtual OnItemProviderChanged, which raises ItemProviderChanged with the old and new values.
 * Layout has a null metadata default, so the constructor gives each instance its own
 * MVirStackInnerLayoutContext. Both lock flags start false and have no change callback, so code
 * that uses them must read them itself.
 */
using System.Windows;

namespace Draverio.Common.UI.VirStacks
{
    public class MVirStackAttached : DependencyObject
    {
        /// <summary>
        /// Default is null. Every change, including a change to or from null, runs
        /// OnPropertyChanged_ItemProvider.
        /// </summary>
        public static readonly DependencyProperty ItemProviderProperty =
            DependencyProperty.Register("ItemProvider", typeof(IMVirStackItemProvider), typeof(MVirStackAttached), new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_ItemProvider)));

        public MVirStackInnerLayoutContext Layout
        {
            get { return (MVirStackInnerLayoutContext)GetValue(MVirStackAttached.LayoutProperty); }
            set { SetValue(MVirStackAttached.LayoutProperty, value); }
        }
        /// <summary>
        /// Its metadata default is null. A non-null value comes only from the constructor or a
        /// later assignment.
        /// </summary>
        public static readonly DependencyProperty LayoutProperty =
            DependencyProperty.Register("Layout", typeof(MVirStackInnerLayoutContext), typeof(MVirStackInnerLayoutContext), new PropertyMetadata(null));

        public bool LockHorizontal
        {
            get { return (bool)GetValue(MVirStackAttached.LockHorizontalProperty); }
            set { SetValue(MVirStackAttached.LockHorizontalProperty, value); }
        }
        public static readonly DependencyProperty LockHorizontalProperty =
            DependencyProperty.Register("LockHorizontal", typeof(bool), typeof(MVirStackInnerLayoutContext), new PropertyMetadata(false));

        public bool LockVertical
        {
            get { return (bool)GetValue(MVirStackAttached.LockVerticalProperty); }
            set { SetValue(MVirStackAttached.LockVerticalProperty, value); }
        }
        public static readonly DependencyProperty LockVerticalProperty =
            DependencyProperty.Register("LockVertical", typeof(bool), typeof(MVirStackInnerLayoutContext), new PropertyMetadata(false));

        public IMVirStackItemProvider ItemProvider
        {
            get { return (IMVirStackItemProvider)GetValue(MVirStackAttached.ItemProviderProperty); }
            set { SetValue(MVirStackAttached.ItemProviderProperty, value); }
        }
        /// <summary>
        /// Static entry point required by PropertyChangedCallback. It forwards to the instance
        /// method only when the changed object is an MVirStackAttached.
        /// </summary>
        private static void OnPropertyChanged_ItemProvider(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MVirStackAttached)
                ((MVirStackAttached)d).OnItemProviderChanged(e);
        }
        /// <summary>
        /// Override this to react to a new provider. Call base to keep the event. With no
        /// subscribers, nothing is raised. e.OldValue and e.NewValue carry the previous and new
        /// provider.
        /// </summary>
        protected virtual void OnItemProviderChanged(DependencyPropertyChangedEventArgs e)
        {
            if (this.ItemProviderChanged != null)
            {
                this.ItemProviderChanged(this, e);
            }
        }
        public event DependencyPropertyChangedEventHandler ItemProviderChanged;

        /// <summary>
        /// Gives each instance a new layout context, so instances do not share one, and Layout is
        /// not null after construction.
        /// </summary>
        public MVirStackAttached()
        {
            this.Layout = new MVirStackInnerLayoutContext();
        }
    }
}
