/*
 * An ordered map from keys to values. It is built as a binary tree over a uint that conv derives
 * from each key, and the bits from ubit_max down to 1 pick left or right at each level. Every
 * stored value therefore sits at a leaf of the same depth. Because each SegNode caches its count,
 * first, last and context, the tree answers positional lookups, nearest-key searches and range
 * combinations without visiting every element. Public operations pass their tree work as a
 * delegate to the static futex, and change events are raised after that call returns, unless
 * IsEventFrozen is set.
 */
using Draverio.Common.Converters.Objects;
using Draverio.Common.Threads;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;



namespace Draverio.Common.Collection
{
    public sealed partial class SegTree<TKey, TValue> :
        IDictionary<TKey, TValue>,
        System.Collections.Specialized.INotifyCollectionChanged,
        IQObserveList<TValue>
    {
        /// <summary>
        /// The converter is chosen by the closed TKey type: the four integer types get dedicated
        /// converters, and any other type falls back to QConverter_HashCode_U&lt;TKey&gt;.
        /// </summary>
        public static IQConverter<TKey, uint> GetDefaultConverter()
        {
            if (typeof(TKey) == typeof(uint))
            {
                return new QConverter_Self<uint>() as IQConverter<TKey, uint>;
            }
            else if (typeof(TKey) == typeof(int))
            {
                return new QConverter_I32_U32() as IQConverter<TKey, uint>;
            }
            else if (typeof(TKey) == typeof(ushort))
            {
                return new QConverter_U16_U32() as IQConverter<TKey, uint>;
            }
            else if (typeof(TKey) == typeof(short))
            {
                return new QConverter_I16_U32() as IQConverter<TKey, uint>;
            }
            else
            {
                return new QConverter_HashCode_U<TKey>();
            }
        }



        IQConverter<TKey, uint> conv;
        SegNode<TValue> root;
        /// <summary>
        /// This is the highest bit tested on the way down. Positions below ubit_max * 2 fit, which
        /// is 512 at the start, and _SetNode doubles the value as larger keys arrive.
        /// </summary>
        uint ubit_max = 256;
        bool iseventfrozen;

        public SegTree() : this(SegTree<TKey, TValue>.GetDefaultConverter())
        {
        }
        public SegTree(IQConverter<TKey, uint> _conv)
        {
            this.conv = _conv;
            this.root = new SegNode<TValue>(null);
            root.Capacity = ubit_max * 2;
        }


        /// <summary>
        /// While frozen, every change notification is dropped; unfreezing raises a single Reset in
        /// their place.
        /// </summary>
        public bool IsEventFrozen
        {
            get
            {
                return this.iseventfrozen;
            }
            set
            {
                if (this.iseventfrozen == value)
                {
                    return;
                }
                this.iseventfrozen = value;
                if (!iseventfrozen)
                {
                    IvColleReset();
                }
            }
        }



        /// <summary>
        /// Follows the position's bits without creating nodes. With ubit_max 256, position 5 goes
        /// left for bits 256 to 8, then right, left and right for bits 4, 2 and 1. Returns null
        /// when the position is out of range or a node on the path is missing. A node found this
        /// way may still hold a null value.
        /// </summary>
        SegNode<TValue> _GetNode(TKey key)
        {
            uint ukey = conv.ToTarget(key);
            if (ukey >= ubit_max * 2)
            {
                return null;
            }
            uint bit = ubit_max;
            SegNode<TValue> now = root;
            while (bit != 0 && now != null)
            {
                now = (ukey & bit) == 0 ? now.Left : now.Right;
                bit >>= 1;
            }
            return now;
        }
        SegNode<TValue> _SetNode(TKey key)
        {
            uint ukey = conv.ToTarget(key);
            // Rejecting positions from 0x8000_0000 up caps ubit_max at 0x4000_0000, so ubit_max *
            // 2 never overflows.
            if (ukey >= 0x8000_0000u)
            {
                return null;
            }
            // Each growth step puts a new root above the old one, with the old root as its left
            // child. Every existing position has the new top bit clear, so its path stays valid.
            // Example: position 600 with ubit_max 256 raises ubit_max to 512 and the range to
            // 1024.
            while (ukey >= ubit_max * 2)
            {
                var node = new SegNode<TValue>(null);
                ubit_max *= 2;
                node.Capacity = ubit_max * 2;
                node.Left = root;
                root = node;
                root.Update();
            }
            uint bit = ubit_max;
            SegNode<TValue> now = root;
            while (bit != 0 && now != null)
            {
                if ((ukey & bit) == 0)
                {
                    if (now.Left == null)
                    {
                        now.Left = new SegNode<TValue>(now);
                    }
                    now = now.Left;
                }
                else
                {
                    if (now.Right == null)
                    {
                        now.Right = new SegNode<TValue>(now);
                    }
                    now = now.Right;
                }
                bit >>= 1;
            }
            now.Key = ukey;
            return now;
        }


        /// <summary>
        /// The field is static, so every SegTree with the same TKey and TValue shares one instance.
        /// </summary>
        static Futex futex = new Futex();
        public SegNode<TValue> GetNode(TKey key)
        {
            return futex.Invoke(() =>
            {
                return _GetNode(key);
            });
        }
        /// <summary>
        /// Creates the path without assigning a value. ContainsKey then sees the leaf, but it does
        /// not count until it holds a non-null value.
        /// </summary>
        public SegNode<TValue> SetNode(TKey key)
        {
            return futex.Invoke(() =>
            {
                return _SetNode(key);
            });
        }
        /// <summary>
        /// A position past the limit of _SetNode is ignored and raises no event. A leaf that
        /// already existed, even one made by SetNode, raises Replace with its previous value; a new
        /// leaf raises Add. The index is the element's position after the change. Assigning null
        /// keeps the leaf but drops it from Count.
        /// </summary>
        public void SetValue(TKey key, TValue value)
        {
            SegNode<TValue> oldnode = null;
            SegNode<TValue> newnode = null;
            TValue oldvalue = default(TValue);
            TValue newvalue = default(TValue);
            int index = -1;
            futex.Invoke(() =>
            {
                oldnode = _GetNode(key);
                oldvalue = oldnode == null ? default(TValue) : oldnode.Value;
                newnode = oldnode ?? _SetNode(key);
                if (newnode == null)
                {
                    return;
                }
                newvalue = (newnode.Value = value);
                newnode.Update();
                index = _IndexOf(newnode);
            });
            if (newnode == null)
            {
                return;
            }
            if (oldnode == null)
            {
                IvColleAdd(newvalue, index);
                return;
            }
            IvColleReplace(newvalue, oldvalue, index);
        }


        public TValue this[TKey key]
        {
            get
            {
                return futex.Invoke(() =>
                {
                    var node = _GetNode(key);
                    return node == null ? default(TValue) : node.Value;
                });
            }
            set
            {
                SetValue(key, value);
            }
        }
        /// <summary>
        /// Descends by subtree counts to the element at position id in key order: with a left count
        /// of 3, id 4 goes right as id 1. An out-of-range id or an empty tree gives
        /// default(TValue).
        /// </summary>
        TValue IQList<TValue>.this[int id]
        {
            get
            {
                return futex.Invoke(() =>
                {
                    if (Count == 0)
                    {
                        return default(TValue);
                    }
                    SegNode<TValue> now = root;
                    while (now != null)
                    {
                        if (id < 0 || id >= now.Count) return default(TValue);
                        if (now.Left != null && id < now.Left.Count)
                        {
                            now = now.Left;
                            continue;
                        }
                        if (now.Right != null)
                        {
                            if (now.Left != null)
                                id -= (int)now.Left.Count;
                            now = now.Right;
                            continue;
                        }
                        return now.Value;
                    }
                    return default(TValue);
                });
            }
        }
        public bool ContainsKey(TKey key)
        {
            return futex.Invoke(() =>
            {
                return _GetNode(key) != null;
            });
        }
        /// <summary>
        /// An existing key is overwritten, raising Replace, rather than rejected.
        /// </summary>
        public void Add(TKey key, TValue val)
        {
            this[key] = val;
        }
        /// <summary>
        /// Detaches the leaf and then each ancestor left without children, stopping at an ancestor
        /// that keeps another child or at the root, which stays in place. The reported index is the
        /// position before removal.
        /// </summary>
        public bool Remove(TKey key)
        {
            TValue oldvalue = default(TValue);
            int index = -1;
            bool result = futex.Invoke(() =>
            {
                SegNode<TValue> node = _GetNode(key);
                if (node == null)
                {
                    return false;
                }
                oldvalue = node.Value;
                index = _IndexOf(node);
                while (node != null)
                {
                    SegNode<TValue> parent = node.Parent;
                    if (parent == null)
                    {
                        break;
                    }
                    // Nulling the link through the parent's setter also clears this node's parent
                    // link, so the Dispose below no longer reaches the ancestors.
                    if (parent.Left == node)
                    {
                        node.Parent.Left = null;
                    }
                    if (parent.Right == node)
                    {
                        node.Parent.Right = null;
                    }
                    node.Dispose();
                    node = parent;
                    if (node == null || node.Left != null || node.Right != null)
                    {
                        break;
                    }
                }
                while (node != null && node != root)
                {
                    node.Update();
                    node = node.Parent;
                }
                root.Update();
                return true;
            });
            if (result)
            {
                IvColleRemove(oldvalue, index);
            }
            return result;
        }
        /// <summary>
        /// A leaf holding null still counts as found.
        /// </summary>
        public bool TryGetValue(TKey key, out TValue val)
        {
            TValue _val = default(TValue);
            var result = futex.Invoke(() =>
            {
                var node = _GetNode(key);
                if (node == null)
                {
                    return false;
                }
                _val = node.Value;
                return true;
            });
            val = _val;
            return result;
        }
        /// <summary>
        /// Built from one enumeration into a list, so the list is in ascending position order and
        /// later changes do not show in it.
        /// </summary>
        public ICollection<TKey> Keys
        {
            get
            {
                return this.Select(kvp => kvp.Key).ToList();
            }
        }
        public ICollection<TValue> Values
        {
            get
            {
                return this.Select(kvp => kvp.Value).ToList();
            }
        }
        public void Add(KeyValuePair<TKey, TValue> kvp)
        {
            this[kvp.Key] = kvp.Value;
        }
        /// <summary>
        /// Walks breadth first, using vals as the queue, and disposes every node. The root object
        /// is kept and reset by Update, while ubit_max keeps any earlier growth.
        /// </summary>
        public void Clear()
        {
            futex.Invoke(() =>
            {
                vals.Clear();
                vals.Add(root);
                for (int i = 0; i < vals.Count; i++)
                {
                    SegNode<TValue> node = vals[i];
                    if (node.Left != null)
                    {
                        vals.Add(node.Left);
                    }
                    if (node.Right != null)
                    {
                        vals.Add(node.Right);
                    }
                    node.Dispose();
                }
                root.Update();
            });
            IvColleReset();
        }
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int index)
        {
            foreach (KeyValuePair<TKey, TValue> kvp in this)
            {
                if (index >= array.Length)
                {
                    return;
                }
                array[index++] = kvp;
            }
        }
        /// <summary>
        /// Only the key is matched; the pair's value is not compared.
        /// </summary>
        public bool Contains(KeyValuePair<TKey, TValue> kvp)
        {
            return ContainsKey(kvp.Key);
        }
        public bool Remove(KeyValuePair<TKey, TValue> kvp)
        {
            return Remove(kvp.Key);
        }
        public int Count
        {
            get
            {
                return futex.Invoke(() =>
                {
                    return (int)root.Count;
                });
            }
        }
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        List<SegNode<TValue>> vals = new List<SegNode<TValue>>();
        List<uint> keys = new List<uint>();
        /// <summary>
        /// Rebuilds each node's position from its path: the root is 0, a left child doubles its
        /// parent's number, and a right child doubles it and adds one. All value leaves share one
        /// depth and are visited left to right, so pairs come out in ascending position order. They
        /// are collected first, so the caller enumerates a snapshot.
        /// </summary>
        IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator()
        {
            return futex.Invoke(() =>
            {
                var result = new List<KeyValuePair<TKey, TValue>>();
                keys.Clear();
                vals.Clear();
                keys.Add(0);
                vals.Add(root);
                for (int i = 0; i < vals.Count; i++)
                {
                    uint ukey = keys[i];
                    SegNode<TValue> node = vals[i];
                    if (node.Value != null)
                    {
                        result.Add(new KeyValuePair<TKey, TValue>(
                            conv.ToSource(ukey), node.Value));
                    }
                    if (node.Left != null)
                    {
                        keys.Add(ukey << 1);
                        vals.Add(node.Left);
                    }
                    if (node.Right != null)
                    {
                        keys.Add((ukey << 1) + 1);
                        vals.Add(node.Right);
                    }
                }
                return result.GetEnumerator();
            });
        }
        /// <summary>
        /// Cast returns the tree as its generic interface, so this uses the snapshot enumerator
        /// above.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return this.Cast<KeyValuePair<TKey, TValue>>().GetEnumerator();
        }



        /// <summary>
        /// Finds the smallest position not below the key's. The walk takes the left subtree
        /// whenever its last key reaches the target and adds skipped left counts to index. Example:
        /// positions 3, 7 and 10 with key 5 give the value at 7 and index 1. With no such position,
        /// index is -1.
        /// </summary>
        public TValue GetMore(TKey key, out int index)
        {
            int _index = 0;
            TValue val = futex.Invoke(() =>
            {
                var ukey = conv.ToTarget(key);
                var node = root;
                _index = 0;
                while (node != null)
                {
                    if (node.Value != null)
                    {
                        return node.Value;
                    }
                    if (node.Left?.Last != null && node.Left.Last.Key >= ukey)
                    {
                        node = node.Left;
                    }
                    else if (node.Right?.Last != null && node.Right.Last.Key >= ukey)
                    {
                        if (node.Left != null)
                        {
                            _index += (int)node.Left.Count;
                        }
                        node = node.Right;
                    }
                    else
                    {
                        _index = -1;
                        return default(TValue);
                    }
                }
                _index = -1;
                return default(TValue);
            });
            index = _index;
            return val;
        }
        /// <summary>
        /// Mirrors GetMore: it finds the largest position not above the key's, preferring the right
        /// subtree whenever its first key is small enough.
        /// </summary>
        public TValue GetLess(TKey key, out int index)
        {
            int _index = 0;
            TValue val = futex.Invoke(() =>
            {
                var ukey = conv.ToTarget(key);
                var node = root;
                _index = 0;
                while (node != null)
                {
                    if (node.Value != null)
                    {
                        return node.Value;
                    }
                    if (node.Right?.First != null && node.Right.First.Key <= ukey)
                    {
                        if (node.Left != null)
                        {
                            _index += (int)node.Left.Count;
                        }
                        node = node.Right;
                    }
                    else if (node.Left?.First != null && node.Left.First.Key <= ukey)
                    {
                        node = node.Left;
                    }
                    else
                    {
                        _index = -1;
                        return default(TValue);
                    }
                }
                _index = -1;
                return default(TValue);
            });
            index = _index;
            return val;
        }



        public int IndexOf(SegNode<TValue> node)
        {
            return futex.Invoke(() =>
            {
                return _IndexOf(node);
            });
        }
        /// <summary>
        /// Adds the left sibling's count at every step that comes up from a right child. If the
        /// path turns right twice, under left siblings holding 4 and 1 elements, the result is 5.
        /// </summary>
        private int _IndexOf(SegNode<TValue> node)
        {
            uint index = 0;
            for (; node.Parent != null; node = node.Parent)
            {
                if (node.Parent.Right == node && node.Parent.Left != null)
                {
                    index += node.Parent.Left.Count;
                }
            }
            return (int)index;
        }



        /// <summary>
        /// Combines the contexts of all values whose positions lie in the inclusive range from
        /// key0's to key1's. A reversed or empty range gives null.
        /// </summary>
        public IContextValue GetRangeContext(TKey key0, TKey key1)
        {
            return futex.Invoke(() =>
            {
                var ukey0 = conv.ToTarget(key0);
                var ukey1 = conv.ToTarget(key1);
                return _GetRangeContext(root, ukey0, ukey1);
            });
        }
        public IContextValue GetRootContext()
        {
            return futex.Invoke(() =>
            {
                return root?.Context;
            });
        }
        /// <summary>
        /// Returns a subtree's cached context as soon as the whole subtree lies inside the range.
        /// It descends while the range fits within one child and splits into two recursive calls
        /// only where the range spans both; results are combined left before right.
        /// </summary>
        private IContextValue _GetRangeContext(SegNode<TValue> node, uint ukey0, uint ukey1)
        {
            if (ukey0 > ukey1)
            {
                return null;
            }
            for (; node != null; )
            {

                if (node.First == null || node.Last == null ||
                    node.First.Key > ukey1 || node.Last.Key < ukey0)
                {
                    break;
                }
                if (ukey0 <= node.First.Key && node.Last.Key <= ukey1)
                {
                    return node.Context;
                }
                // Every key on the right exceeds the left subtree's last key, so a range ending at
                // or before that key needs only the left side.
                if (node.Left?.Last != null && ukey1 <= node.Left.Last.Key)
                {
                    node = node.Left;
                    continue;
                }
                if (node.Right?.First != null && ukey0 >= node.Right.First.Key)
                {
                    node = node.Right;
                    continue;
                }
                if (node.Left != null && node.Right == null)
                {
                    node = node.Left;
                    continue;
                }
                if (node.Left == null && node.Right != null)
                {
                    node = node.Right;
                    continue;
                }
                IContextValue result = null;
                if (node.Left != null)
                {
                    var left = _GetRangeContext(node.Left, ukey0, ukey1);
                    if (left != null)
                    {
                        if (result == null)
                        {
                            result = left;
                        }
                        else
                        {
                            result = result.Combine(left);
                        }
                    }
                }
                if (node.Right != null)
                {
                    var right = _GetRangeContext(node.Right, ukey0, ukey1);
                    if (right != null)
                    {
                        if (result == null)
                        {
                            result = right;
                        }
                        else
                        {
                            result = result.Combine(right);
                        }
                    }
                }
                return result;
            }
            return null;
        }



        /// <summary>
        /// Re-derives the contexts from the key's leaf to the root, then raises ContextValueChanged
        /// even if the key has no node.
        /// </summary>
        public void RaiseContext(TKey key)
        {
            futex.Invoke(() =>
            {
                var now = _GetNode(key);
                now?.UpdateContext();
            });
            IvContextValueChanged();
        }
        /// <summary>
        /// Lets select steer a walk down from the root using the current, left and right contexts,
        /// and runs the matching callback with those three contexts before each step. Returns the
        /// value where select gives 0, which is default(TValue) at an inner node. The result is
        /// also default when select is null, the tree is empty or the walk leaves the tree.
        /// </summary>
        public TValue GetValueWithContextMethods(
            Func<IContextValue, IContextValue, IContextValue, int> select,
            Action<IContextValue, IContextValue, IContextValue> after_selected_left,
            Action<IContextValue, IContextValue, IContextValue> after_selected_right)
        {
            return futex.Invoke(() =>
            {
                //0=中 -1=左 1=右
                if (select == null)
                {
                    return default(TValue);
                }
                if (Count == 0)
                {
                    return default(TValue);
                }
                var now = root;
                while (now != null)
                {
                    int sel = select(now.Context, now.Left?.Context, now.Right?.Context);
                    if (sel == 0)
                    {
                        return now.Value;
                    }
                    if (sel < 0)
                    {
                        after_selected_left?.Invoke(now.Context, now.Left?.Context, now.Right?.Context);
                        now = now.Left;
                    }
                    else
                    {
                        after_selected_right?.Invoke(now.Context, now.Left?.Context, now.Right?.Context);
                        now = now.Right;
                    }
                }
                return default(TValue);
            });
        }



        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event EventHandler ContextValueChanged;
        void IvColleAdd(TValue value, int index)
        {
            if (iseventfrozen)
            {
                return;
            }
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Add, value, index));
        }
        void IvColleRemove(TValue value, int index)
        {
            if (iseventfrozen)
            {
                return;
            }
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Remove, value, index));
        }
        void IvColleReplace(TValue newvalue, TValue oldvalue, int index)
        {
            if (iseventfrozen)
            {
                return;
            }
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Replace, newvalue, oldvalue, index));
        }
        void IvColleReset()
        {
            if (iseventfrozen)
            {
                return;
            }
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Reset));
        }
        void IvContextValueChanged()
        {
            if (iseventfrozen)
            {
                return;
            }
            ContextValueChanged?.Invoke(this, new EventArgs());
        }
    }
}
