/*
 * Creates instances of T through its public parameterless constructor and tracks the live ones in
 * a set. It raises AfterAlloc once an object is made and tracked, and BeforeFree before an object
 * leaves the set. Free releases one tracked object. Clear and Dispose raise BeforeFree for every
 * tracked object, then forget them all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Draverio.Common.Collection
{
    public class ObjectHeap<T>
        : IDisposable
    {
        Queue<T> frees = new Queue<T>();
        HashSet<T> useds = new HashSet<T>();
        ConstructorInfo defaultconstructor = null;

        public T Alloc()
        {
            // The constructor found by reflection is cached. For a type with no such constructor
            // the cache stays null, Alloc returns default(T), and the search runs again on every
            // call.
            if (defaultconstructor == null)
            {
                foreach (var con in typeof(T).GetConstructors())
                {
                    if (con.GetParameters().Count() == 0)
                    {
                        defaultconstructor = con;
                        break;
                    }
                }
            }

            if (defaultconstructor == null)
            {
                return default(T);
            }

            var ret = default(T);
            ret = (T)defaultconstructor.Invoke(new object[0]);

            // Tracking uses T's Equals and GetHashCode, so objects that compare equal share one
            // entry.
            if (!useds.Contains(ret))
            {
                useds.Add(ret);
            }

            AfterAlloc?.Invoke(this, new ObjectHeapEventArgs<T>(ret));

            return ret;
        }

        public void Free(T oldobj)
        {
            // Objects that are not tracked, including ones already freed, are ignored without
            // raising BeforeFree.
            if (!useds.Contains(oldobj))
            {
                return;
            }

            BeforeFree?.Invoke(this, new ObjectHeapEventArgs<T>(oldobj));

            useds.Remove(oldobj);
        }

        public void Clear()
        {
            // Handlers must not call Free here, because removing from the set during this foreach
            // makes the enumeration throw.
            foreach (var used in useds)
            {
                BeforeFree?.Invoke(this, new ObjectHeapEventArgs<T>(used));
            }

            useds.Clear();
        }

        public void Dispose()
        {
            foreach (var used in useds)
            {
                BeforeFree?.Invoke(this, new ObjectHeapEventArgs<T>(used));
            }

            useds.Clear();
            frees.Clear();
        }

        public event ObjectHeapEventHandler<T> AfterAlloc;
        public event ObjectHeapEventHandler<T> BeforeFree;
    }
    public class ObjectHeapEventArgs<T>
        : EventArgs
    {
        public ObjectHeapEventArgs(T _object)
        {
            this.Object = _object;
        }

        public T Object { get; private set; }
    }
}
