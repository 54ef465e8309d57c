/*
 * Produces an IMemoryAccessment, gives a bool? result from Check with an ErrorMessage, and raises
 * Notify through InvokeNotify.
 */
using System;

namespace Draverio.Common.Programs.Accessments
{
    public interface IMemoryAccessmentBuilder
    {
        string ErrorMessage { get; }

        IMemoryAccessment Get();
        bool? Check();
        void InvokeNotify();

        event EventHandler Notify;
    }
}
