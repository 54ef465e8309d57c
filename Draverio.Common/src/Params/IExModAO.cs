/*
 * Declares the contract for one output entry of an extension module unit. It links back to its
 * IExModUnit through a settable Parent and raises property change notifications.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.Params
{
    public interface IExModAO : IDisposable, INotifyPropertyChanged
    {
        IExModUnit Parent { get; set; }

        int ID { get; set; }

        string Name { get; }

        bool IsUsed { get; set; }

        IList<string> ModeList { get; }

        /// <summary>
        /// Pairs with ModeList above, as a position into that list.
        /// </summary>
        int ModeIndex { get; set; }

        int Digit0 { get; set; }
        int Digit1 { get; set; }
        bool IsFixed { get; set; }

        int SampleValue { get; set; }

        bool IsModeReg { get; set; }

        int ModeReg { get; set; }

        void Lock();
        void Unlock();
    }
}
