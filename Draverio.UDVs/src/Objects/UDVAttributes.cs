using System;

namespace Draverio.UDVs.Objects
{
    /// <summary>
    /// Marks an object-valued property: whether the object it holds is linked into the owner's
    /// tree (true) or held apart from it (false).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class UDVLinkAttribute : Attribute
    {
        public UDVLinkAttribute(bool _islinked)
        {
            IsLinked = _islinked;
        }

        public bool IsLinked { get; }
    }

    /// <summary>An example of the markup a class is written as, for readers of the file format.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class UsingDefExampleAttribute : Attribute
    {
        public string Example { get; set; }
    }
}
