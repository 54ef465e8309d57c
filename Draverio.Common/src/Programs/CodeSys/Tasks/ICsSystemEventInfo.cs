/*
 * A system event binding names the function to call and points to info describing the event: name,
 * description, context, dependencies and identifier strings for the member, event and parameters.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.Programs.CodeSys.Tasks
{
    public interface ICsSystemEvent : INotifyPropertyChanged
    {
        ICsSystemEventInfo Info { get; set; }

        string CalledFunction { get; set; }
    }

    public interface ICsSystemEventInfo
    {
        string Name { get; set; }

        string Description { get; set; }

        string Context { get; set; }

        IList<string> Dependeds { get; }

        string MemberId { get; set; }

        string EventId { get; set; }

        string ParamsId { get; set; }

        string ParamsVersion { get; set; }

        string ParamsStruct { get; set; }
    }

}
