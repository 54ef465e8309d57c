/*
 * Event data giving, by index, which grid entry changed size and its new GridLength, which may be
 * null.
 */
using Draverio.UDVs.Interfaces;
using System;
using System.Windows;

namespace Draverio.Common.UDVs.Objects
{
    public class UDVGridSizeChangedEventArgs : EventArgs
    {
        public UDVGridSizeChangedEventArgs(int _index, GridLength? _newsize)
        {
            Index = _index;
            NewSize = _newsize;
        }
        public int Index { get; private set; }
        public GridLength? NewSize { get; private set; }
    }
}
