/*
 * Tests a link, either returning the result or passing it to a callback.
 */
using System;

namespace Draverio.Common.Comm
{
    public interface ICommTestor
    {
        string LastError { get; set; }

        bool Test();
        void Test(Action<bool> next);
    }
}
