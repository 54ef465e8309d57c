/*
 * Keeps a list of matrices alongside the items of the inherited transform group, starting with one
 * identity matrix. Index-checked methods read, replace, append and remove the last matrix, and
 * each change made through them raises TransformsChanged with a collection-change record. Clearing
 * on Dispose and replacing the list from XML raise nothing. Clone and Load copy matrices by
 * appending them through AddTransform, and Save writes every matrix under an OtherTransforms
 * element that Load(XElement) reads back in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Specialized;

using Draverio.Common;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.Maths.Geometries;

using Draverio.Core.CAD.Shapes.Commands;

namespace Draverio.Core.CAD.Shapes
{
    /// <summary>複数の図形を、ある図形を原点に、複数の変換を加える図形</summary>
    public class CADTransformFromOne : CADTransformGroup, ICADTransformFromOne
    {
        #region 変数
        /// <summary>変換のリスト</summary>
        protected List<MatrixF> transforms = new List<MatrixF>{MatrixF.Identity};
        #endregion

        #region プロパティ

        /// <summary>変換</summary>
        public IEnumerable<MatrixF> Transforms
        {
            // Returns the stored list, not a copy, so callers see later changes, and enumerating
            // it while it is changed throws.
            get { return transforms; }
        }

        #endregion

        #region Constructors

        /// <summary>生成する</summary>
        public CADTransformFromOne()
            : base()
        {
        }

        /// <summary>生成する</summary>
        /// <param name="_items">図形</param>
        public CADTransformFromOne(IEnumerable<ICADObject> _items)
            : base(_items)
        {
        }

        #endregion

        #region ICADObject
        /// <summary>名前</summary>
        public override string Name
        {
            get { return Draverio.Common.Properties.Resources.MC_Array; }
        }

        /// <summary>XML用の名前</summary>
        public override string XName
        {
            get { return "TransfromFromOne"; }
        }

        #endregion

        /// <summary>使用しなくなったとき</summary>
        public override void Dispose()
        {
            base.Dispose();
            // The matrices are cleared without raising TransformsChanged.
            transforms.Clear();
        }

        /// <summary>変換の数</summary>
        public int GetTransCount()
        {
            return transforms.Count();
        }

        /// <summary>変換を取得する</summary>
        public MatrixF GetTransform(int index)
        {
            // Indices below zero or at or after the count return a newly constructed MatrixF
            // instead of throwing; with 3 transforms, index 3 gives such a value.
            if (index < 0) return new MatrixF();
            if (index >= transforms.Count()) return new MatrixF();
            return transforms[index];
        }

        /// <summary>変換を上書きする</summary>
        public void SetTransform(int i, MatrixF m)
        {
            // Out-of-range indices are ignored silently and raise no event.
            if (i < 0) return;
            if (i >= transforms.Count()) return;
            MatrixF old = transforms[i];
            transforms[i] = m;
            // The Replace notification carries the new matrix, the old one and the index.
            TransformsChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, m, old, i));
        }

        /// <summary>変換を追加する</summary>
        public void AddTransform(MatrixF m)
        {
            transforms.Add(m);
            // The new item's index is Count - 1 after adding, for example 1 when the list held
            // only the identity.
            TransformsChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, m, transforms.Count() - 1));
        }

        /// <summary>最後の変換を削除する</summary>
        public void RemoveLastTransform()
        {
            // The list can be emptied completely, including the initial identity; on an empty list
            // this does nothing.
            if (transforms.Count() == 0) return;
            MatrixF m = transforms.LastOrDefault();
            transforms.RemoveAt(transforms.Count() - 1);
            // After RemoveAt the count equals the removed item's former index, so with 3 matrices
            // the event reports index 2.
            TransformsChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, m, transforms.Count()));
        }

        #region 複製

        /// <summary>複製する</summary>
        /// <returns>複製した図形</returns>
        public override ICADObject Clone()
        {
            CADTransformFromOne that = new CADTransformFromOne();
            that.transforms.Clear();
            that.Load(this);
            return that;
        }

        /// <summary>読み込む</summary>
        /// <param name="that">読み込む対象の図形</param>
        public override void Load(ICADObject that)
        {
            base.Load(that);
            if (!(that is ICADTransformFromOne)) return;

            ICADTransformFromOne other = (ICADTransformFromOne)that;
            // The copied transforms are added after this shape's own list. Clone empties the
            // new shape's list first, so a clone holds the same entries as its source.
            LoadTransform(other, 0, other.GetTransCount());
        }

        /// <summary>読み込む</summary>
        /// <param name="that">対象の図形</param>
        /// <param name="start">読み込み始める位置</param>
        /// <param name="count">読み込む個数</param>
        public void LoadTransform(ICADTransformFromOne that, int start, int count)
        {
            // Each copied matrix goes through AddTransform, so one Add event is raised per entry;
            // indices outside the source list copy the newly constructed MatrixF from
            // GetTransform.
            for (int i = start; i < start + count; i++) AddTransform(that.GetTransform(i));
        }

        #endregion

        #region XML
        /// <summary>XMLに書き込む</summary>
        public override void Save(XElement xe)
        {
            base.Save(xe);

            XElement xtrans = new XElement("OtherTransforms");
            xe.Add(xtrans);
            foreach (MatrixF m in transforms)
            {
                // Every matrix is written in list order, including the first one.
                xtrans.Add(MatrixF.GetData(m, "Matrix"));
            }
        }

        /// <summary>XMLから読み込む</summary>
        public override void Load(XElement xe)
        {
            base.Load(xe);
            XElement xtrans = xe.Element("OtherTransforms");
            // A missing OtherTransforms element keeps the current list unchanged.
            if (xtrans == null) return;

            // The list is replaced wholesale, so an element with no children leaves it empty, and
            // no TransformsChanged events are raised here.
            transforms.Clear();
            foreach (XElement el in xtrans.Elements())
            {
                transforms.Add(MatrixF.LoadData(el));
            }
            return;
        }
        #endregion

        /// <summary>
        /// Raised only by SetTransform, AddTransform and RemoveLastTransform, and therefore also by
        /// LoadTransform, Load(ICADObject) and Clone.
        /// </summary>
        public event NotifyCollectionChangedEventHandler TransformsChanged;

    }

}
