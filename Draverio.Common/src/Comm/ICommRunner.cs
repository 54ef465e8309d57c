/*
 * Moves controller values through its comm system. Values can be written whole, in part, as text,
 * or as raw bytes at an offset in a store. Extended ladder items can be read or written, and
 * immediate monitor segments written. Each extended or segment job has its own completed and
 * failed events. Progress can be polled as a message and a number. Unlock and UnlockAll act on
 * stores, one at a time or all together.
 */
using System;
using System.Collections.Generic;

namespace Draverio.Common.Comm
{
    using Draverio.Common.Programs.Values;
    using Draverio.Common.Programs.Ladders;
    using Draverio.Common.Mains.Monitor;

    public interface ICommRunner
    {
        Enum_ICommRunner E { get; set; }
        ICommSystem Com { get; }

        void Write(IValStore store, object value);
        void WritePart(IValStore store, object value, int start, int count);
        void WriteText(IValStore store, string text);
        void Write(IValStore store, int storeoffset, byte[] data, int datastart, int length);
        void Unlock(IValStore store);
        void UnlockAll();
        void Write(ILadExWritable _exw);
        void Read(ILadExReadable _exr);
        void Write(IEnumerable<IMonitorImmeDataSegment> _immesegs);
        string GetProgressMessage();
        double GetProgressValue();

        event EventHandler ExWriteCompleted;
        event EventHandler ExWriteFailed;
        event EventHandler ExReadCompleted;
        event EventHandler ExReadFailed;
        event EventHandler ImmeSegCompleted;
        event EventHandler ImmeSegFailed;
    }
}
