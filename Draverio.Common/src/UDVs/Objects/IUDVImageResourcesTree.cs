/*
 * Describes one node of an image resource tree. Each node has a word, a parent and a root, and its
 * children are reached by word. A node may carry a file name and an ImageSource, reports property
 * changes and is disposable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace Draverio.Common.UDVs.Objects
{
    public interface IUDVImageResourcesTree : INotifyPropertyChanged, IDisposable
    {
        IUDVImageResources Root { get; }
        IUDVImageResourcesTree Parent { get; }
        string Word { get; }

        string Filename { get; set; }
        ImageSource Source { get; set; }

        IEnumerable<IUDVImageResourcesTree> Children { get; }
        IUDVImageResourcesTree this[string word] { get; }

        IUDVImageResourcesTree GetOrAddChild(string childword);
        IUDVImageResourcesTree AddChild(string childword);
        void RemoveChild(string childword);
        void ClearChild();

        string ToResourceKey();
    }
}
