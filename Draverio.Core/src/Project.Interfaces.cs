using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using Draverio.Common;

namespace Draverio.Core
{
    public partial class Project : IProject, ISerializable, INotifyPropertyChanging, INotifyPropertyChanged, IDisposable
    {
    }
}
