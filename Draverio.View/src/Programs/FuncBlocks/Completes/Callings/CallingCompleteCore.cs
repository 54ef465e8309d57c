/*
 * Holds a call hint as bindable state: two single items and one fixed collection of input items,
 * where each item raises PropertyChanged whenever any of its three strings is set. Replacing
 * AssignedObject or NameObject raises PropertyChanging before the swap and PropertyChanged after
 * it. Inputs are added to and removed from the one InputObjects collection, so a view binds to
 * that collection once.
 */
namespace Draverio.View.Programs.FuncBlocks.Completes.Callings
{
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using Draverio.Common.Programs.Ladders;

    /// <summary>
    /// The call hint of the ST editor: the instruction called (NameObject), what its result is
    /// assigned to (AssignedObject) and its inputs, as CallingCompleteView shows them.
    /// </summary>
    public class CallingCompleteCore : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private CallingCompleteItem assignedobject;
        private CallingCompleteItem nameobject;
        /// <summary>
        /// Created once and never replaced; callers change its contents, and the collection's own
        /// change events keep a bound list in step.
        /// </summary>
        private readonly ObservableCollection<CallingCompleteItem> inputobjects = new ObservableCollection<CallingCompleteItem>();

        public CallingCompleteItem AssignedObject
        {
            get { return this.assignedobject; }
            set { this.SetItem(ref this.assignedobject, value, nameof(this.AssignedObject)); }
        }

        public CallingCompleteItem NameObject
        {
            get { return this.nameobject; }
            set { this.SetItem(ref this.nameobject, value, nameof(this.NameObject)); }
        }

        public ObservableCollection<CallingCompleteItem> InputObjects
        {
            get { return this.inputobjects; }
        }

        /// <summary>
        /// The ladder instruction called.
        /// </summary>
        public ILadUnitType LadInst { get; set; }

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Shared setter of the two item properties. It compares references and returns without
        /// events when the same item, or null over null, is set again. Otherwise it raises
        /// PropertyChanging while the field still holds the old item, stores the new one, then
        /// raises PropertyChanged.
        /// </summary>
        private void SetItem(ref CallingCompleteItem field, CallingCompleteItem value, string name)
        {
            if (field == value) return;
            this.PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));
            field = value;
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// One name of a call hint: its type, name and description.
    /// </summary>
    public class CallingCompleteItem : INotifyPropertyChanged
    {
        private string name;
        private string type;
        private string description;

        public string Name
        {
            get { return this.name; }
            // Each setter raises PropertyChanged even when the new string equals the old one,
            // since no comparison is made.
            set { this.name = value; this.IvProp(nameof(this.Name)); }
        }

        public string Type
        {
            get { return this.type; }
            set { this.type = value; this.IvProp(nameof(this.Type)); }
        }

        public string Description
        {
            get { return this.description; }
            set { this.description = value; this.IvProp(nameof(this.Description)); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void IvProp(string name)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
