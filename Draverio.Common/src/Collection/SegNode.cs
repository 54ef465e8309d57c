/*
 * A node of the binary tree that SegTree builds. For its subtree it caches the number of
 * value-holding nodes, the leftmost and rightmost of them, and a combined IContextValue. A node
 * with a non-null value counts as one element by itself; any other node takes these aggregates
 * from its children. Assigning Value or calling Update recomputes this node and then each ancestor
 * in turn, so the caches stay current up to the root.
 */
using System;



namespace Draverio.Common.Collection
{
    public class SegNode<TValue> : IDisposable
    {
        public SegNode(SegNode<TValue> _parent)
        {
            parent = _parent;
            left = null;
            right = null;
            value = default(TValue);
            // A new node starts with the largest capacity; attaching it as a child replaces this
            // with half of the parent's capacity.
            capacity = 0x8000_0000u;
        }
        /// <summary>
        /// Clearing Value goes through the setter, so Update runs and, if a parent is still linked,
        /// the ancestors are recomputed before the link is dropped; clearing Left and Right
        /// detaches both children.
        /// </summary>
        public void Dispose()
        {
            Value = default(TValue);
            Left = null;
            Right = null;
            parent = null;
        }



        /// <summary>
        /// key is the position SegTree assigns to a leaf; first and last point to the leftmost and
        /// rightmost value-holding nodes below, and count says how many there are.
        /// </summary>
        uint key;
        TValue value;
        IContextValue context;
        SegNode<TValue> parent, left, right, first, last;
        uint capacity, count;
        public uint Key
        {
            get
            {
                return this.key;
            }
            internal set
            {
                this._SetKey(value);
            }
        }
        public TValue Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this._SetValue(value);
            }
        }
        public IContextValue Context
        {
            get
            {
                return this.context;
            }
        }
        public SegNode<TValue> Parent
        {
            get
            {
                return this.parent;
            }
            internal set
            {
                this.parent = value;
            }
        }
        public SegNode<TValue> Left
        {
            get
            {
                return this.left;
            }
            internal set
            {
                this._SetLeft(value);
            }
        }
        public SegNode<TValue> Right
        {
            get
            {
                return this.right;
            }
            internal set
            {
                this._SetRight(value);
            }
        }
        public SegNode<TValue> First
        {
            get
            {
                return this.first;
            }
        }
        public SegNode<TValue> Last
        {
            get
            {
                return this.last;
            }
        }
        public uint Capacity
        {
            get
            {
                return this.capacity;
            }
            internal set
            {
                this.capacity = value;
            }
        }
        public uint Count
        {
            get
            {
                return this.count;
            }
        }



        protected void _SetLeft(SegNode<TValue> _value)
        {
            // The outgoing child loses its parent link and its capacity. The incoming child points
            // back here and gets half this node's capacity, so 512 here gives it 256. No
            // aggregates are refreshed, so callers run Update afterwards.
            if (this.left != null)
            {
                this.left.parent = null;
                this.left.capacity = 0;
            }
            this.left = _value;
            if (this.left != null)
            {
                this.left.parent = this;
                this.left.capacity = this.capacity >> 1;
            }
            if (this == this.left)
            {
                throw new Exception("左节点连接到自己。");
            }
        }
        protected void _SetRight(SegNode<TValue> _value)
        {
            if (this.right != null)
            {
                this.right.parent = null;
                this.right.capacity = 0;
            }
            this.right = _value;
            if (this.right != null)
            {
                this.right.parent = this;
                this.right.capacity = this.capacity >> 1;
            }
            if (this == this.right)
            {
                throw new Exception("右节点连接到自己。");
            }
        }
        protected void _SetKey(uint _key)
        {
            this.key = _key;
        }
        protected void _SetValue(TValue _value)
        {
            this.value = _value;
            this.Update();
        }
        /// <summary>
        /// Each call recomputes one node and then recurses into the parent, so the cost grows with
        /// depth.
        /// </summary>
        public void Update()
        {
            // A value-holding node ignores its children: it is its own first and last element and
            // counts as one.
            if (this.value != null)
            {
                this.first = this.last = this;
                this.count = 1;
                this.context = this.value is IContextValue ? (this.value as IContextValue) : null;
            }
            else
            {
                // Example: left count 2 and right count 3 give 5. First comes from the left
                // subtree when there is one and last from the right, which keeps key order.
                this.count = (this.left == null ? 0 : this.left.count) + (this.right?.Count ?? 0);
                this.first = this.left?.First ?? this.right?.First;
                this.last = this.right?.Last ?? this.left?.Last;

                // The left context is combined with the right one as its argument, keeping
                // left-to-right order. A single context is passed on unchanged, and with none the
                // result is null.
                if (this.left?.Context != null && this.right?.Context != null)
                {
                    this.context = this.left.Context.Combine(this.right.Context);
                }
                else
                {
                    this.context = this.left?.Context ?? this.right?.Context;
                }
            }
            parent?.Update();
            return;
        }
        /// <summary>
        /// Recomputes only the contexts along the path to the root and leaves count, first and last
        /// as they are; SegTree.RaiseContext relies on this.
        /// </summary>
        public void UpdateContext()
        {
            if (this.value != null)
            {
                this.context = this.value is IContextValue ? (this.value as IContextValue) : null;
            }
            else
            {
                if (this.left?.Context != null && this.right?.Context != null)
                {
                    this.context = this.left.Context.Combine(this.right.Context);
                }
                else
                {
                    this.context = this.left?.Context ?? this.right?.Context;
                }
            }
            parent?.UpdateContext();
            return;
        }
    }
}
