/*
 * Red-black tree node that also keeps its subtree's size and a combined IContextValue of the
 * subtree's values in key order. The owning tree finds the position itself, then calls Insert on
 * the new leaf's parent or Remove on a leaf's parent. Both refresh the totals up to the root and
 * run the color repairs, which restructure through RotateTo. A rotation at the top stores the new
 * top node in ChangedRoot, which the caller reads right after the call.
 */
using System;
using Draverio.Extensions.Interfaces;

namespace Draverio.Common.Collection {
    public sealed class RBNode<TKey,TValue> where TKey:IComparable<TKey> {
        /// <summary>
        /// Static, so one slot is shared by every tree with the same TKey and TValue. Insert and
        /// Remove clear it first, and it stays null unless the top node changed.
        /// </summary>
        internal static RBNode<TKey, TValue> ChangedRoot;
        private RBNode<TKey, TValue> parent, left, right;
        private bool isred;
        private TKey key;
        private TValue value;
        private IContextValue context;
        private int count;
        /// <summary>
        /// Empty child slots count as black, so missing uncles and nephews can be tested directly.
        /// </summary>
        public bool IsBlack(RBNode<TKey, TValue> node) {
            if (node == null) return true;
            return !node.IsRed;
        }
        /// <summary>
        /// New nodes start red with a count of one, so attaching one never changes any path's black
        /// count.
        /// </summary>
        public RBNode(TKey _key,TValue _value) {
            key = _key;
            value = _value;
            parent = null;
            left = null;
            right = null;
            parent = null;
            isred = true;
            count = 1;
            context = (value is IContextValue)?(IContextValue)value:null;
        }
        public RBNode<TKey,TValue> Parent {
            get {
                return parent;
            }
        }
        public RBNode<TKey,TValue> Left {
            get {
                return left;
            }
        }
        public RBNode<TKey,TValue> Right {
            get {
                return right;
            }
        }
        public bool IsRed {
            get {
                return isred;
            }
        }
        public TKey Key {
            get {
                return key;
            }
            internal set {
                key = value;
            }
        }
        public TValue Value {
            get {
                return value;
            }
            internal set {
                this.value = value;
            }
        }
        public IContextValue Context {
            get {
                return context;
            }
        }
        public int Count {
            get {
                return count;
            }
        }
        /// <summary>
        /// Given null, it returns whichever child is still attached, as Remove needs after clearing
        /// a slot: if left is null it matches and right comes back, otherwise left does.
        /// </summary>
        internal RBNode<TKey,TValue> GetAnothorChild(RBNode<TKey, TValue> child) {
            if (child != left) return left;
            else return right;
        }
        /// <summary>
        /// Rebuilds from the children only, so they must already be current. Count is 1 plus both
        /// child counts, and context combines left, own value, then right, keeping key order for a
        /// Combine that need not commute.
        /// </summary>
        internal void Update() {
            count = 1;
            context = null;
            if(left!=null) {
                count += left.Count;
                if(left.Context!=null) {
                    if (context == null) context = left.Context;
                    else context = context.Combine(left.Context);
                }
            }
            if(value is IContextValue) {
                if (context == null) context = (IContextValue)value;
                else context = context.Combine((IContextValue)value);
            }
            if (right != null) {
                count += right.Count;
                if (right.Context != null) {
                    if (context == null) context = right.Context;
                    else context = context.Combine(right.Context);
                }
            }
        }
        /// <summary>
        /// Called on the leaf found by the tree's search, and an equal key attaches nothing. Totals
        /// are refreshed before the repair because each rotation rebuilds its nodes from their
        /// children's counts.
        /// </summary>
        internal void Insert(RBNode<TKey,TValue>child) {
            int r = child.Key.CompareTo(Key);
            ChangedRoot = null;
            if (r == 0) return;
            child.parent = this;
            if (r < 0) left = child;
            else right = child;
            _UpdateLoop();
            _FixRedPairLoop();
            _UpdateLoop();
        }
        /// <summary>
        /// Only a leaf is detached. A red leaf carries no black, so only removing a black leaf
        /// leaves this side one black short; the null passed on marks the emptied slot.
        /// </summary>
        internal void Remove(RBNode<TKey,TValue> child) {
            if (child == null) return;
            if (child.Count != 1) return;
            ChangedRoot = null;
            child.parent = null;
            if (left == child) left = null;
            if (right == child) right = null;
            _UpdateLoop();
            if (child.isred) return;
            _FixBlackLessLoop(null);
            _UpdateLoop();
        }
        internal void SetLeftChild(RBNode<TKey,TValue> child) {
            child.parent = this;
            left = child;
        }
        internal void SetRightChild(RBNode<TKey, TValue> child) {
            child.parent = this;
            right = child;
        }
        internal void SetBlack() {
            isred = false;
        }
        /// <summary>
        /// Moves this node down to the side that to is on. When to is the left child the right
        /// child rises, when it is the right child the left one rises, and any other to changes
        /// nothing. The risen child's inner subtree moves across to this node, and this node is
        /// updated before its new parent, whose totals include it.
        /// </summary>
        internal void RotateTo(RBNode<TKey, TValue> to) {
            if (left == null && right == null) return;
            if (left == to && right != null) {                
                if (parent == null) ChangedRoot = right;
                RBNode<TKey, TValue> n = right.left;
                if (n != null) n.parent = this;
                if (parent != null) {
                    if (parent.left == this) parent.left = right;
                    if (parent.right == this) parent.right = right;
                }
                right.parent = parent;
                right.left = this;
                parent = right;
                right = n;
                Update();
                parent.Update();
            } else if (right == to && left!=null) {                
                if (parent == null) ChangedRoot = left;
                RBNode<TKey, TValue> n = left.right;
                if (n != null) n.parent = this;
                if (parent != null) {
                    if (parent.left == this) parent.left = left;
                    if (parent.right == this) parent.right = left;
                }
                left.parent = parent;
                left.right = this;
                parent = left;
                left = n;
                Update();
                parent.Update();
            }

        }
        /// <summary>
        /// After each fix it jumps two levels up, since a color flip reddens node's parent, which
        /// can then clash with the node above it.
        /// </summary>
        private void _FixRedPairLoop() {
            RBNode<TKey, TValue> node = this;
            while(!IsBlack(node)&&(!IsBlack(node.Left)||!IsBlack(node.Right))) {
                RBNode<TKey, TValue> next = node.parent?.parent;
                node._FixRedPairOnce();
                node = next;
            }
        }
        /// <summary>
        /// this is the red upper node of a red pair. With a black uncle, the node that will rise
        /// gets black children and the parent rotates down toward the uncle, so that node tops the
        /// subtree while every path keeps its black count.
        /// </summary>
        private void _FixRedPairOnce() {
            RBNode<TKey, TValue> parent = Parent;
            RBNode<TKey, TValue> uncle = parent?.GetAnothorChild(this);
            if (parent == null) { isred = false;  return; }//已经到达顶端了
            if (!IsBlack(uncle)) { parent._FlipColor(); return; }//父节点颜色不全，需要继续上升修改
            RBNode<TKey, TValue> next = this;
            //需要反向旋转一次
            if ((!IsBlack(left) && this == parent.Right) || (!IsBlack(right) && this == parent.Left)) {
                // Rotating toward the child that is not red lifts the red inner child above this
                // node, and next then points at it.
                RBNode<TKey, TValue> nextrot = left;
                if (!IsBlack(left)) nextrot = right;
                RotateTo(nextrot);
                next = this.parent;
            }
            //修改颜色
            if (next.Left != null) next.Left.isred = false;
            if (next.Right != null) next.Right.isred = false;
            //进行旋转
            parent.RotateTo(uncle);
        }
        /// <summary>
        /// The child side of this node is one black short of the sibling ano's side, and the cases
        /// run in order. With a red parent and black sibling, the sibling is rotated up. With
        /// everything black, the sibling turns red and the shortage moves to the parent, ending at
        /// the root. With one red nephew, that nephew or the sibling is lifted and blackened. A red
        /// sibling is handled by the last branch.
        /// </summary>
        private void _FixBlackLessLoop(RBNode<TKey, TValue> child) {
            RBNode<TKey, TValue> ano = GetAnothorChild(child);
            if(!IsBlack(this)&& IsBlack(ano)) {
                RotateTo(child);
                _FixRedPairLoop();
                return;
            }
            if (IsBlack(this) && IsBlack(ano)) {
                if(IsBlack(ano.left) && IsBlack(ano.right)) {
                    ano.isred = true;
                    parent?._FixBlackLessLoop(this);
                    return;
                }
                // After the flip the sibling is red, so execution falls through to the red-sibling
                // branch below.
                if(!IsBlack(ano.left) && !IsBlack(ano.right)) ano._FlipColor();
                else { 
                    if((!IsBlack(ano.left) && ano == left)
                        || (!IsBlack(ano.right) && ano == right)) {
                        if (ano.left != null) ano.left.isred = false;
                        if (ano.right != null) ano.right.isred = false;
                        RotateTo(child);
                        return;
                    }else {
                        // Rotating the sibling toward its black child lifts the red inner nephew,
                        // and the next rotation lifts it into this node's place, where it is
                        // blackened.
                        ano.RotateTo(IsBlack(ano.left) ? ano.left : ano.right);
                        RotateTo(child);
                        parent.isred = false;
                        return;
                    }
                }
            }
            // Each RotateTo call again rotates this node, which sits one level lower after the
            // first; _FixRedPairLoop then clears any red pair left.
            if(IsBlack(this)&&!IsBlack(ano)) {
                isred = true;
                ano.isred = false;
                RotateTo(child);
                RotateTo(child);
                _FixRedPairLoop();
            }
        }
        /// <summary>
        /// The root stays black because its parent is null; any other node turns red as its
        /// children turn black.
        /// </summary>
        private void _FlipColor() {
            if (left != null) left.isred = false;
            if (right != null) right.isred = false;
            isred = parent != null;
        }
        /// <summary>
        /// Walks from this node to the root, so every Update sees children that are already
        /// current.
        /// </summary>
        internal void _UpdateLoop() {
            RBNode<TKey, TValue> node = this;
            while (node != null) {
                node.Update();
                node = node.parent;
            }
        }
    }
}
