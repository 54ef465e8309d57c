/*
 * A sorted map from TKey to TValue built on RBNode that also serves as an observable list indexed
 * by key rank. Each public member that touches the tree does its work inside the static futex's
 * Invoke, and CollectionChanged events are raised after that call returns. Writes and removals
 * find the leaf position here and let RBNode rebalance. They then pick up a new root from
 * RBNode.ChangedRoot and reset the index cursor to the root. Besides lookups it offers nearest-key
 * queries and GetRangeContext, which folds the per-subtree aggregates that RBNode keeps.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Draverio.Common.Threads;
using Draverio.Extensions.Interfaces;

namespace Draverio.Common.Collection {
    public sealed class RBTree<TKey,TValue>:
        IDictionary<TKey,TValue>, IQObserveList<TValue>
        where TKey:IComparable<TKey>
    {
        private RBNode<TKey,TValue> root;
        /// <summary>
        /// In-order cursor: cachenode and its index cacheindex are the start point of by-index
        /// reads. Every structural change resets it to the root, whose index is its left subtree's
        /// size.
        /// </summary>
        private RBNode<TKey, TValue> cachenode;
        private int cacheindex;
        /// <summary>
        /// Static, so one instance is shared by every tree with the same TKey and TValue, including
        /// their use of the shared RBNode.ChangedRoot.
        /// </summary>
        private readonly static Futex futex=new Futex();
        public RBTree() {
            root = null;
            cachenode = null;
            cacheindex = -1;
        }
        /// <summary>
        /// A node key greater than key sends the search left; null means absent.
        /// </summary>
        private RBNode<TKey,TValue> _GetNode(TKey key) {
            RBNode<TKey, TValue> node = root;
            while(node!=null) {
                int r = node.Key.CompareTo(key);
                if (r == 0) return node;
                else if (r > 0) node = node.Left;
                else node = node.Right;
            }
            return null;
        }
        /// <summary>
        /// An existing key has its value overwritten in place, and the contexts are refreshed up to
        /// the root, since the new value can change every ancestor's aggregate. Otherwise the new
        /// node is attached under the last node visited.
        /// </summary>
        private RBNode<TKey, TValue> _SetNode(TKey key,TValue value) {
            if(root==null) {//空树的情况下的处理
                root = new RBNode<TKey, TValue>(key, value);
                root.Update();
                cachenode = root;
                cacheindex = (root.Left == null)?0: root.Left.Count;
                return root;
            }
            //搜索节点的过程中记录下最后一个新节点
            RBNode<TKey, TValue> node = root;
            RBNode<TKey, TValue> last = node;
            while(node!=null) {
                last = node;
                int r = node.Key.CompareTo(key);
                if(r==0) {//相等的情况下直接覆盖节点
                    node.Value = value;
                    node._UpdateLoop();
                    return node;
                }else if (r > 0) node = node.Left;
                else node = node.Right;
            }
            //插入节点的情况
            node = new RBNode<TKey, TValue>(key, value);
            last.Insert(node);
            //记录节点变更信息
            if (RBNode<TKey, TValue>.ChangedRoot != null) root = RBNode<TKey, TValue>.ChangedRoot;
            cachenode = root;
            cacheindex = (root.Left == null) ? 0 : root.Left.Count;
            return node;
        }
        /// <summary>
        /// Builds a balanced subtree from count pairs beginning at start, with the middle one,
        /// start + count / 2, on top. Nothing is compared, so the pairs must already be in
        /// ascending key order. For count 5 at start 0, the top is index 2 with two pairs on each
        /// side.
        /// </summary>
        private RBNode<TKey, TValue> _BuildNode(KeyValuePair<TKey,TValue>[] kvps,int start,int count) {
            if(count==0) {
                return null;
            }else if(count==1) {
                RBNode<TKey, TValue> r = new RBNode<TKey, TValue>(kvps[start].Key, kvps[start].Value);
                r.Update();
                return r;
            }else if(count==2) {
                RBNode<TKey, TValue> r = new RBNode<TKey, TValue>(kvps[start+1].Key, kvps[start+1].Value);
                RBNode<TKey, TValue> l = new RBNode<TKey, TValue>(kvps[start].Key, kvps[start].Value);
                l.Update();
                r.SetLeftChild(l);
                r.SetBlack();
                r.Update();
                return r;
            }else if(count==3) {
                RBNode<TKey, TValue> r = new RBNode<TKey, TValue>(kvps[start + 1].Key, kvps[start + 1].Value);
                RBNode<TKey, TValue> l = new RBNode<TKey, TValue>(kvps[start].Key, kvps[start].Value);
                RBNode<TKey, TValue> o = new RBNode<TKey, TValue>(kvps[start+2].Key, kvps[start+2].Value);
                l.Update();
                o.Update();
                r.SetLeftChild(l);
                r.SetRightChild(o);
                r.SetBlack();
                r.Update();
                return r;
            }
            int ind = start + count / 2;
            RBNode<TKey, TValue> rt = new RBNode<TKey, TValue>(kvps[ind].Key, kvps[ind].Value);
            RBNode<TKey, TValue> lt = _BuildNode(kvps, start, ind- start);
            RBNode<TKey, TValue> ot = _BuildNode(kvps, ind + 1, start + count - ind - 1);
            rt.SetLeftChild(lt);
            rt.SetRightChild(ot);
            rt.SetBlack();
            rt.Update();
            return rt;
        }
        /// <summary>
        /// Blackens every node in the top levels levels of the subtree.
        /// </summary>
        private static void _PaintBlack(RBNode<TKey, TValue> node, int levels) {
            if (node == null || levels <= 0) return;
            node.SetBlack();
            _PaintBlack(node.Left, levels - 1);
            _PaintBlack(node.Right, levels - 1);
        }
        /// <summary>
        /// Returns the live node, whose key and value later writes and removals can change.
        /// </summary>
        public RBNode<TKey,TValue> GetNode(TKey key) {
            return futex.Invoke(()=> {
                return _GetNode(key);
            });
        }
        /// <summary>
        /// Unlike SetValue, this raises no CollectionChanged.
        /// </summary>
        public RBNode<TKey,TValue> SetNode(TKey key,TValue value) {
            return futex.Invoke(()=> {
                return _SetNode(key,value);
            });
        }
        /// <summary>
        /// Looks up the old node before writing so it can tell an add from a replace. The index is
        /// taken in the same Invoke, and the event is raised after it returns.
        /// </summary>
        public void SetValue(TKey key,TValue value) {
            RBNode<TKey, TValue> node = null, newnode = null;
            TValue oldv = default(TValue), newv=default(TValue);
            int index = -1;
            futex.Invoke(()=> {
                node = _GetNode(key);
                oldv = node == null ? default(TValue) : node.Value;
                newnode = _SetNode(key, value);
                newv = newnode == null ? default(TValue) : newnode.Value;
                index = _IndexOf(newnode);
            });
            if(node==null)IvColleAdd(newv,index);
            else IvColleReplace(newv,oldv,index);
        }
        public TValue this[TKey key] {
            // A missing key yields default(TValue) instead of an exception.
            get {
                return futex.Invoke(()=> {
                    RBNode<TKey, TValue> rv = _GetNode(key);
                    if (rv == null) return default(TValue);
                    return rv.Value;
                });
            }
            set {
                SetValue(key,value);
            }
        }
        /// <summary>
        /// Walks the cursor one node at a time until its index equals id. A left step sets the
        /// index to the old one minus one minus the size of the left child's right subtree, for
        /// example 5 - 1 - 2 = 2, and right steps mirror this. Stepping up subtracts or adds one
        /// plus the size of the subtree being left. An id out of range climbs to the root, where no
        /// move applies, and default(TValue) is returned.
        /// </summary>
        TValue IQList<TValue>.this[int id] {
            get {
                return futex.Invoke(()=> {
                    if (Count == 0) return default(TValue);
                    while (cacheindex != id) {
                        if (cachenode.Left != null && id >= cacheindex - cachenode.Left.Count && id < cacheindex) {
                            cacheindex--;
                            cacheindex -= cachenode.Left?.Right?.Count ?? 0;
                            cachenode = cachenode.Left;
                        } else if (cachenode.Right != null && id > cacheindex && id <= cacheindex + cachenode.Right.Count) {
                            cacheindex++;
                            cacheindex += cachenode.Right?.Left?.Count ?? 0;
                            cachenode = cachenode.Right;
                        } else if (cachenode.Parent != null && cachenode.Parent.Right == cachenode) {
                            cacheindex--;
                            cacheindex -= cachenode.Left?.Count ?? 0;
                            cachenode = cachenode.Parent;
                        } else if (cachenode.Parent != null && cachenode.Parent.Left == cachenode) {
                            cacheindex++;
                            cacheindex += cachenode.Right?.Count ?? 0;
                            cachenode = cachenode.Parent;
                        } else break;
                    }
                    if (cacheindex == id) return cachenode.Value;
                    return default (TValue);
                });
            }
        }
        public bool ContainsKey(TKey key) {
            return futex.Invoke(()=> {
                return _GetNode(key) != null;
            });
        }
        public void Add(TKey key,TValue val) {
            this[key] = val;
        }
        /// <summary>
        /// While the node has children, it takes the key and value of its in-order predecessor, or
        /// of its successor when it has no left child, and the walk continues from that node, so
        /// only a leaf is detached. Node objects keep their places while keys shift between them,
        /// so a node handed out earlier may end up holding another key. The reported index is the
        /// removed key's position before the change.
        /// </summary>
        public bool Remove(TKey key) {
            TValue oldv=default(TValue);
            int index = -1;
            bool r = futex.Invoke(()=> {
                RBNode<TKey, TValue> node = _GetNode(key);
                if (node == null) return false;
                index = _IndexOf(node);
                oldv = node.Value;
                if (Count == 1) { root = null; return true; }
                while (node.Left != null || node.Right != null) {
                    RBNode<TKey, TValue> swap = node;
                    if (node.Left != null) {
                        node = node.Left;
                        while (node.Right != null) node = node.Right;
                    } else {
                        node = node.Right;
                        while (node.Left != null) node = node.Left;
                    }
                    swap.Key = node.Key;
                    swap.Value = node.Value;
                }
                // With Count above one the final leaf is never the root, so its Parent is set.
                node.Parent.Remove(node);
                if (RBNode<TKey, TValue>.ChangedRoot != null) root = RBNode<TKey, TValue>.ChangedRoot;
                cachenode = root;
                cacheindex = (root.Left == null) ? 0 : root.Left.Count;
                return true;
            });
            if (r) IvColleRemove(oldv, index);
            return r;
        }
        public bool TryGetValue(TKey key,out TValue val) {
            TValue _val = default(TValue);
            bool r = futex.Invoke(()=> {
                RBNode<TKey, TValue> node = _GetNode(key);
                if (node == null) return false;
                _val = node.Value;
                return true;
            });
            val = _val;
            return r;
        }
        /// <summary>
        /// These are lists built through the enumerator in key order; later changes do not show in
        /// them.
        /// </summary>
        public ICollection<TKey> Keys {
            get {
                return this.Select(kvp => kvp.Key).ToList();
            }
        }
        public ICollection<TValue> Values {
            get {
                return this.Select(kvp => kvp.Value).ToList();
            }
        }
        public void Add(KeyValuePair<TKey, TValue> kvp) {
            this[kvp.Key] = kvp.Value;
        }
        public void Clear() {
            futex.Invoke(()=> {
                root = null;
                cacheindex = -1;
                cachenode = null;
            });
            IvColleReset();
        }
        /// <summary>
        /// Pairs must be sorted by key and free of duplicates. One Reset event stands for the whole
        /// replacement.
        /// </summary>
        public void Reset(KeyValuePair<TKey,TValue>[] kvps) {
            futex.Invoke(()=> {
                root = _BuildNode(kvps, 0, kvps.Length);
                // Every level but the deepest is black, so all paths share one black height.
                int h = 0;
                // h is the bit length of the pair count: 6 gives c = 6, 3, 1 and h = 3, so depths
                // 0 and 1 are painted.
                for (int c = kvps.Length; c > 0; c >>= 1) h++;
                _PaintBlack(root, h - 1);
                // Covers a single pair, where h is 1 and _PaintBlack paints nothing. With no
                // pairs, root is null and the cursor index becomes -1.
                root?.SetBlack();
                cachenode = root;
                cacheindex = (root == null) ? -1 : ((root.Left == null) ? 0 : root.Left.Count);
            });
            IvColleReset();
        }
        /// <summary>
        /// Copies in key order and stops without error when the array is full.
        /// </summary>
        public void CopyTo(KeyValuePair<TKey, TValue>[] array,int index) {
            foreach(KeyValuePair<TKey,TValue> kvp in this) {
                if (index >= array.Length) return;
                array[index++] = kvp;
            }
        }
        /// <summary>
        /// Only the key is compared; the pair's value is ignored, here and in Remove below.
        /// </summary>
        public bool Contains(KeyValuePair<TKey, TValue> kvp) {
            return ContainsKey(kvp.Key);
        }
        public bool Remove(KeyValuePair<TKey, TValue> kvp) {
            return Remove(kvp.Key);
        }
        /// <summary>
        /// The root's subtree size, so no walk is needed.
        /// </summary>
        public int Count {
            get {
                return futex.Invoke(()=> {
                    if (root == null) return 0;
                    return root.Count;
                });
            }
        }
        public bool IsReadOnly {
            get {
                return false;
            }
        }
        /// <summary>
        /// Builds the whole in-order list inside the Invoke, using nodes as a stack of ancestors
        /// whose left side is still being walked. It returns an enumerator over that copy, so
        /// enumeration sees a snapshot.
        /// </summary>
        IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator() {
            return futex.Invoke(()=> {
                List<KeyValuePair<TKey, TValue>> rtl = new List<KeyValuePair<TKey, TValue>>();
                List<RBNode<TKey, TValue>> nodes = new List<RBNode<TKey, TValue>>();
                RBNode<TKey, TValue> node = root;
                while (node != null) {
                    if (node.Left != null) {
                        nodes.Add(node);
                        node = node.Left;
                        continue;
                    }
                    rtl.Add(new KeyValuePair<TKey, TValue>(node.Key, node.Value));
                    // After a node with no right subtree is emitted, ancestors are popped and
                    // emitted until one has a right subtree to descend into; an empty stack ends
                    // the walk.
                    while (node != null && node.Right == null) {
                        node = nodes.LastOrDefault();
                        if (node == null) break;
                        nodes.RemoveAt(nodes.Count() - 1);
                        rtl.Add(new KeyValuePair<TKey, TValue>(node.Key, node.Value));
                    }
                    if (node == null) break;
                    node = node.Right;
                }
                return rtl.GetEnumerator();
            });
        }
        /// <summary>
        /// Enumerable.Cast returns a source that already implements IEnumerable of the pair type as
        /// is, so this enumerates through the snapshot method above.
        /// </summary>
        public IEnumerator GetEnumerator() {
            return this.Cast<KeyValuePair<TKey, TValue>>().GetEnumerator();
        }
        public int IndexOf(TKey key) {
            return futex.Invoke(()=> {
                RBNode<TKey, TValue> node = _GetNode(key);
                if (node == null) return -1;
                return _IndexOf(node);
            });
        }
        public int IndexOf(RBNode<TKey,TValue> node) {
            return futex.Invoke(()=> {
                return _IndexOf(node);
            });
        }
        /// <summary>
        /// Gives the rank in key order: the left subtree's size, plus one plus the parent's left
        /// subtree size for every step up from a right child. For example, 1 left descendant under
        /// a right-child link to a parent with 3 on its left gives 1 + 1 + 3 = 5.
        /// </summary>
        private int _IndexOf(RBNode<TKey, TValue> node) {
            int id = 0;
            if (node.Left != null) id += node.Left.Count;
            while (node.Parent != null) {
                if (node.Parent.Right == node) {
                    id++;
                    if (node.Parent.Left != null) id += node.Parent.Left.Count;
                }
                node = node.Parent;
            }
            return id;
        }
        /// <summary>
        /// Floor search: the node with the greatest key not above key, with its depth (root 0) in
        /// depth; null and -1 when every key is larger.
        /// </summary>
        private RBNode<TKey,TValue> _GetLess(TKey key,out int depth) {
            depth = -1;
            RBNode<TKey, TValue> node = root;
            RBNode<TKey, TValue> rtl = null;
            int d = 0;
            while(node!=null) {
                if (node.Key.CompareTo(key)<=0) {
                    depth = d;
                    rtl = node;
                    node = node.Right;
                    d++;
                } else {
                    node = node.Left;
                    d++;
                }
            }
            return rtl;
        }
        /// <summary>
        /// Ceiling search mirroring _GetLess: the smallest key not below key, else null and -1.
        /// </summary>
        private RBNode<TKey, TValue> _GetMore(TKey key, out int depth) {
            depth = -1;
            RBNode<TKey, TValue> node = root;
            RBNode<TKey, TValue> rtl = null;
            int d = 0;
            while (node != null) {
                if (node.Key.CompareTo(key) >= 0) {
                    depth = d;
                    rtl = node;
                    node = node.Left;
                    d++;
                } else {
                    node = node.Right;
                    d++;
                }
            }
            return rtl;
        }
        /// <summary>
        /// False with a default key when no stored key is at or below key; GetMoreKey mirrors this
        /// upward.
        /// </summary>
        public bool GetLessKey(TKey key,out TKey outkey) {
            TKey _outkey = default(TKey);
            bool r = futex.Invoke(()=> {
                int len = -1;
                RBNode<TKey, TValue> node = _GetLess(key, out len);
                if (node == null) return false;
                _outkey = node.Key;
                return true;
            });
            outkey = _outkey;
            return r;
        }
        public bool GetMoreKey(TKey key, out TKey outkey) {
            TKey _outkey = default(TKey);
            bool r = futex.Invoke(()=> {
                int len = -1;
                RBNode<TKey, TValue> node = _GetMore(key, out len);
                if (node == null) return false;
                _outkey = node.Key;
                return true;
            });
            outkey = _outkey;
            return r;
        }
        public TValue GetLess(TKey key) {
            return futex.Invoke(()=> {
                int len = -1;
                RBNode<TKey, TValue> node = _GetLess(key, out len);
                if (node == null) return default(TValue);
                return node.Value;
            });
        }
        public TValue GetMore(TKey key) {
            return futex.Invoke(()=> {
                int len = -1;
                RBNode<TKey, TValue> node = _GetMore(key, out len);
                if (node == null) return default(TValue);
                return node.Value;
            });
        }
        /// <summary>
        /// Combines, in key order, the contexts of the values whose keys lie from key0 to key1
        /// inclusive. l starts at the first key in range and r at the last. The deeper of the two
        /// climbs, or both when depths match, until they meet at their common ancestor. On the
        /// left, l and its right subtree count only at the start or when reached from the left
        /// child, and they are appended to rv. The right side mirrors this, prepending to rt.
        /// </summary>
        public IContextValue GetRangeContext(TKey key0,TKey key1) {
            if (key0.CompareTo(key1) > 0) return null;
            return futex.Invoke(()=> {
                int indl = -1, indr = -1;
                RBNode<TKey, TValue> l = _GetMore(key0, out indl);
                RBNode<TKey, TValue> r = _GetLess(key1, out indr);
                RBNode<TKey, TValue> el = null, er = null;
                if (l == null || r == null || l.Key.CompareTo(r.Key) > 0) return null;
                IContextValue lv = null, rv = null, rt = null;
                // With keys 1 to 7 under root 4 and range 2 to 6, l is 2 and r is 6, both at depth
                // 1. rv becomes 2 then 3, rt becomes 5 then 6, and both climb to 4. The result
                // combines 2, 3, 4, 5, 6 in that order.
                while (l != null && r != null && l != r) {
                    bool upl = indl >= indr;
                    bool upr = indl <= indr;
                    if (upl) {
                        if (el == null || el == l.Left) {
                            if (l.Value is IContextValue) {
                                if (rv == null) rv = (IContextValue)l.Value;
                                else rv = rv.Combine((IContextValue)l.Value);
                            }
                            if (l.Right?.Context != null) {
                                if (rv == null) rv = l.Right.Context;
                                else rv = rv.Combine(l.Right.Context);
                            }
                        }
                        el = l;
                        l = l.Parent;
                        indl--;
                    }
                    if (upr) {
                        if (er == null || er == r.Right) {
                            if (r.Value is IContextValue) {
                                if (rt == null) rt = (IContextValue)r.Value;
                                else rt = ((IContextValue)r.Value).Combine(rt);
                            }
                            if (r.Left?.Context != null) {
                                if (rt == null) rt = r.Left.Context;
                                else rt = r.Left.Context.Combine(rt);
                            }
                        }
                        er = r;
                        r = r.Parent;
                        indr--;
                    }
                }
                if (rv != null) {
                    if (lv == null) lv = rv;
                    else lv = lv.Combine(rv);
                }
                // The meeting node is counted once, between the two sides. When l and r start
                // equal, the loop is skipped and it is the only value.
                if (l != null && r != null && l == r && l.Value is IContextValue) {
                    if (lv == null) lv = (IContextValue)l.Value;
                    else lv = lv.Combine((IContextValue)l.Value);
                }
                if (rt != null) {
                    if (lv == null) lv = rt;
                    else lv = lv.Combine(rt);
                }
                return lv;
            });
        }

        /// <summary>
        /// Raised with the values and in-order index involved, or with Reset for Clear and Reset.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        private void IvColleAdd(TValue value,int index) {
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add,value,index));
        }
        private void IvColleRemove(TValue value,int index) {
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, value, index));
        }
        private void IvColleReplace(TValue newvalue,TValue oldvalue, int index) {
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newvalue,oldvalue, index));
        }
        private void IvColleReset() {
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
