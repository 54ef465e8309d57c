using System;

namespace Draverio.Common.Programs.Values
{
    public class ValSystemEventArgs : EventArgs
    {
        /// <summary>
        /// Used for every event kind except Property; passing Property here yields a property event
        /// without a name or values.
        /// </summary>
        public ValSystemEventArgs(IValInfo _valinfo, Enum_ValSystemEvent _e)
        {
            E = _e;
            ValInfo = _valinfo;
            PropertyName = String.Empty;
            // Non-property events carry no value pair, so OldValue and NewValue stay null and
            // PropertyName is the empty string rather than null.
            OldValue = null;
            NewValue = null;
        }
        /// <summary>
        /// This overload always sets E to Property, so it is the only way to build a
        /// property-change event with a name and old and new values.
        /// </summary>
        public ValSystemEventArgs(IValInfo _valinfo, string _propertyname, object _oldvalue, object _newvalue)
        {
            E = Enum_ValSystemEvent.Property;
            ValInfo = _valinfo;
            PropertyName = _propertyname;
            OldValue = _oldvalue;
            NewValue = _newvalue;
        }
        /// <summary>
        /// Event-Enum...
        /// </summary>
        public Enum_ValSystemEvent E { get; private set; }
        /// <summary>
        /// The IValInfo...
        /// </summary>
        public IValInfo ValInfo { get; private set; }
        /// <summary>
        /// If E == Enum_ValSystemEvent.Property, the propertyname...
        /// </summary>
        public string PropertyName { get; private set; }
        /// <summary>
        /// If E == Enum_ValSystemEvent.Property, the old Value of the Property...
        /// </summary>
        public object OldValue { get; private set; }
        /// <summary>
        /// If E == Enum_ValSystemEvent.Property, the new Value of the Property...
        /// </summary>
        public object NewValue { get; private set; }
    }
    /// <summary>
    /// Reset, Add and Remove concern the item itself, while the Store and Value kinds report a
    /// change inside a store or object.
    /// </summary>
    public enum Enum_ValSystemEvent
    {
        /// <summary>
        /// ValObject/ValStore/ValValue wurde zurückgesetzt...
        /// </summary>
        Reset,
        /// <summary>
        /// ValObject/ValStore/ValValue wurde hinzugefügt...
        /// </summary>
        Add,
        /// <summary>
        /// ValObject/ValStore/ValValue wurde entfernt...
        /// </summary>
        Remove,
        /// <summary>
        /// Eine Property wurde geändert!
        /// </summary>
        Property,
        /// <summary>
        /// Ein Value wurde dem ValStore hinzugefügt...
        /// </summary>
        StoreAdd,
        /// <summary>
        /// Ein Value wurde aus dem ValStore entfernt...
        /// </summary>
        StoreRemove,
        /// <summary>
        /// Ein SubValObject wurde dem ValObject hinzugefügt...
        /// </summary>
        ValueAdd,
        /// <summary>
        /// Ein SubValObject wurde aus dem ValObject entfernt...
        /// </summary>
        ValueRemove,
    }
    /// <summary>
    /// Standard sender-plus-args shape, so handlers can be attached the same way as EventHandler
    /// delegates.
    /// </summary>
    public delegate void ValSystemEventHandler(object sender, ValSystemEventArgs e);
}
