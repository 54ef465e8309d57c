/*
 * Holds the descriptive text, identifier strings and dependency list of one system event. Each
 * settable property hands its value to a protected setter, which stores it and then raises
 * PropertyChanged with that property's name, so bound listeners see every assignment. Derived
 * classes can call these setters directly and get the same notification.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Draverio.Common.Programs.CodeSys.Tasks;

namespace Draverio.Core.CodeSys.Tasks
{
    public class CsSystemEventInfo : ICsSystemEventInfo
    {
        private string name;
        private string description;
        private string context;
        private List<string> dependeds;
        private string memberid;
        private string eventid;
        private string paramsid;
        private string paramsversion;
        private string paramsstruct;

        /// <summary>
        /// Every string starts with a fixed non-null default and the list starts empty, so reads
        /// before any assignment never return null.
        /// </summary>
        public CsSystemEventInfo()
        {
            name = "Event";
            description = "The description of this event.";
            context = "IEC task";
            dependeds = new List<string>();
            memberid = "MemberId";
            eventid = "EventId";
            paramsid = "ParamsId";
            paramsversion = "ParamsVersion";
            paramsstruct = "ParamsStruct";
        }

        public string Name
        {
            get { return name; }
            set { _SetName(value); }
        }
        public string Description
        {
            get { return description; }
            set { _SetDescription(value); }
        }
        public string Context
        {
            get { return context; }
            set { _SetContext(value); }
        }
        /// <summary>
        /// Returns the backing list itself, with no copy and no setter. Callers add and remove
        /// entries in place, and those edits raise no PropertyChanged.
        /// </summary>
        public IList<string> Dependeds
        {
            get { return dependeds; }
        }
        public string MemberId
        {
            get { return memberid; }
            set { _SetMemberId(value); }
        }
        public string EventId
        {
            get { return eventid; }
            set { _SetEventId(value); }
        }
        public string ParamsId
        {
            get { return paramsid; }
            set { _SetParamsId(value); }
        }
        public string ParamsVersion
        {
            get { return paramsversion; }
            set { _SetParamsVersion(value); }
        }
        public string ParamsStruct
        {
            get { return paramsstruct; }
            set { _SetParamsStruct(value); }
        }

        /// <summary>
        /// The setters do no null or equality check, so assigning the same value again still raises
        /// the event.
        /// </summary>
        protected void _SetName(string value)
        {
            name = value;
            IvProp("Name");
        }
        protected void _SetDescription(string value)
        {
            description = value;
            IvProp("Description");
        }
        protected void _SetContext(string value)
        {
            context = value;
            IvProp("Context");
        }
        protected void _SetMemberId(string value)
        {
            memberid = value;
            IvProp("MemberId");
        }
        protected void _SetEventId(string value)
        {
            eventid = value;
            IvProp("EventId");
        }
        protected void _SetParamsId(string value)
        {
            paramsid = value;
            IvProp("ParamsId");
        }
        protected void _SetParamsVersion(string value)
        {
            paramsversion = value;
            IvProp("ParamsVersion");
        }
        protected void _SetParamsStruct(string value)
        {
            paramsstruct = value;
            IvProp("ParamsStruct");
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The parameter name hides the name field, so the string passed in is what listeners
        /// receive. The null-conditional call skips raising the event when no handler is attached.
        /// </summary>
        protected void IvProp(string name)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
