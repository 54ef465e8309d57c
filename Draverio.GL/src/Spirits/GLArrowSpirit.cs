/*
 * Keeps a list of GLArrow items in two float arrays and uploads both into one vertex buffer, so
 * each arrow is drawn as a single point with the parent canvas's ArrowShader and a uniform colour.
 * data0 holds two floats per arrow and data1 holds four. Adding or removing arrows rebuilds both
 * arrays and renumbers each arrow's ID to its index, while a property change on one arrow rewrites
 * only that arrow's slots. While IsFrozen is true, nothing is written or uploaded, and setting it
 * back to false runs one full reset. GL objects exist only between InitializeAfterGLContextEnsured
 * and DisposeAboutGLContext.
 */
using Draverio.GL.Canvas;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Draverio.GL.Spirits
{
    public class GLArrowSpirit : GLSpirit
    {
        // 定数コンストラクタパラメータは下記のとおり。
        // ・親キャンバスを指定する。

        // プロパティは下記のとおり。
        // ・描画時に使用する色を指定する。<set>

        // その他の機能は下記のとおり。
        // ・ESに向けて描画データの反映を行う。――ESハンドルの初期化に合わせ自動的に行われる。

        #region ***** フィールド *****

        private uint[] vao;
        /// <summary>
        /// One vertex array name and one buffer name; both stay null until a GL context exists, and
        /// the upload and draw paths return early while either is null.
        /// </summary>
        private uint[] vbo;
        /// <summary>
        /// Two floats per arrow at offset ID * 2; starts at 0x400 floats, room for 512 arrows, and
        /// only ever grows.
        /// </summary>
        private float[] data0;
        /// <summary>
        /// Four floats per arrow at offset ID * 4, kept at twice the length of data0.
        /// </summary>
        private float[] data1;

        private ObservableCollection<GLArrow> arrows;

        private Color uniformcolor;
        /// <summary>
        /// When true, array writes and GPU uploads are skipped.
        /// </summary>
        private bool isfrozen;

        #endregion

        // <<<<<<<< コンストラクタ >>>>>>>>

        public GLArrowSpirit(GLCanvas _parent) : base(_parent)
        {
            Initialize();
        }

        // <<<<<<<< プロパティ >>>>>>>>

        public IList<GLArrow> Arrows
        {
            get { return arrows; }
        }

        public Color UniformColor
        {
            get { return uniformcolor; }
            set { _SetUniformColor(value); }
        }

        public bool IsFrozen
        {
            get { return isfrozen; }
            set { _SetIsFrozen(value); }
        }

        // <<<<<<<< プロパティのセッター >>>>>>>>

        protected void _SetUniformColor(Color value)
        {
            uniformcolor = value;
            IvProp("UniformColor");
        }

        /// <summary>
        /// Setting the same value returns early, with no notification and no reset; going from true
        /// to false rebuilds the arrays through DataReset.
        /// </summary>
        protected void _SetIsFrozen(Boolean value)
        {
            if (isfrozen == value)
            { return; }
            isfrozen = value;
            IvProp("IsFrozen");

            if (isfrozen == false)
            {
                DataReset();
            }
        }

        // <<<<<<<< 初期化 >>>>>>>>

        protected virtual void Initialize()
        {
            // Runs from the constructor, so the collection and arrays exist before any arrow can
            // be added.
            arrows = new ObservableCollection<GLArrow>();

            data0 = new float[0x400];
            data1 = new float[0x800];

            uniformcolor = Colors.White;

            arrows.CollectionChanged += OnArrowCollectionChanged;
        }

        /// <summary>
        /// Creates the vertex array and buffer only when missing, so repeated calls keep the
        /// existing names, then calls Update so the current arrays reach the buffer.
        /// </summary>
        internal override void InitializeAfterGLContextEnsured()
        {
            if (vao == null)
            {
                vao = new uint[1];
                GLFunc.GenVertexArrays(1, vao);
            }
            if (vbo == null)
            {
                int count;
                count = 1;
                vbo = new uint[count];
                GLFunc.GenBuffers(count, vbo);
            }

            Update();
        }

        public override void Dispose()
        {
            Dispatcher.Invoke(() =>
            {
                // The handler is detached before Clear, so clearing does not run a reset over the
                // collection being dropped.
                arrows.CollectionChanged -= OnArrowCollectionChanged;
                arrows.Clear();
                arrows = null;

            });
        }

        internal override void DisposeAboutGLContext()
        {
            Dispatcher.Invoke(() =>
            {
                if (vao != null)
                {
                    // Deleting and nulling each name lets a later InitializeAfterGLContextEnsured
                    // create fresh ones.
                    GLFunc.DeleteVertexArrays(vao.Length, vao);
                    vao = null;
                }
                if (vbo != null)
                {
                    GLFunc.DeleteBuffers(vbo.Length, vbo);
                    vbo = null;
                }
            });
        }

        // <<<<<<<< メソッド >>>>>>>>

        protected void ArrowAllocIndics()
        {
            // Sets each arrow's ID to its position, the same numbering DataReset applies.
            for (int i = 0; i < arrows.Count(); i++)
            {
                arrows[i].ID = i;
            }
        }

        /// <summary>
        /// Pops the tail from index onward, appends the inserts, then puts the tail back: for
        /// [A,B,C], index 1 and inserts [X], the popped [C,B] is reversed to [B,C] and the list
        /// becomes [A,X,B,C]. An index past the end just appends. The spirit is frozen meanwhile,
        /// so the per-item events only update subscriptions; restoring a previous false value then
        /// triggers a single reset.
        /// </summary>
        public void ArrowInsertRange(int index, IEnumerable<GLArrow> inserts)
        {
            Boolean s = IsFrozen;
            List<GLArrow> columns = new List<GLArrow>();
            IsFrozen = true;

            while (arrows.Count() > index)
            {
                columns.Add(arrows.LastOrDefault());
                arrows.RemoveAt(arrows.Count() - 1);
            }
            columns.Reverse();

            foreach (GLArrow item in inserts.Concat(columns))
            {
                arrows.Add(item);
            }
            IsFrozen = s;
        }

        /// <summary>
        /// Same pop-and-restore scheme: items after index + count are saved, the range itself is
        /// dropped, and the saved items are re-added in order, so [A,B,C,D,E] with index 1 and
        /// count 2 gives [A,D,E].
        /// </summary>
        public void ArrowRemoveRange(int index, int count)
        {
            Boolean s = IsFrozen;
            List<GLArrow> columns = new List<GLArrow>();
            IsFrozen = true;

            while (arrows.Count() > index + count)
            {
                columns.Add(arrows.LastOrDefault());
                arrows.RemoveAt(arrows.Count() - 1);
            }
            while (arrows.Count() > index)
            {
                arrows.RemoveAt(arrows.Count() - 1);
            }
            columns.Reverse();

            foreach (GLArrow item in columns)
            {
                arrows.Add(item);
            }
            IsFrozen = s;
        }

        /// <summary>
        /// Grows the arrays if needed, then renumbers every arrow and rewrites its slots before
        /// calling Update, so IDs match indices after every reset.
        /// </summary>
        protected void DataReset()
        {
            DataResize();

            for (int i = 0; i < arrows.Count(); i++)
            {
                GLArrow line = arrows[i];
                line.ID = i;
                line.WriteData0(data0, i * 2);
                line.WriteData1(data1, i * 4);
            }
            Update();
        }

        /// <summary>
        /// Doubles the data0 length until it holds two floats per arrow: with 1024 floats and 600
        /// arrows, 1200 are needed, so data0 becomes 2048 and data1 4096. Existing contents are
        /// copied, and when the size already fits nothing is allocated.
        /// </summary>
        protected void DataResize()
        {
            int len0 = data0.Length;
            int count0 = len0;
            for (; count0 < arrows.Count() * 2; count0 *= 2) ;
            if (count0 == len0)
            { return; }

            float[] nd0 = new float[count0];
            float[] nd1 = new float[count0 * 2];

            Array.Copy(data0, nd0, data0.Length);
            Array.Copy(data1, nd1, data1.Length);

            data0 = nd0;
            data1 = nd1;
        }

        protected override void UpdatingOverride()
        {
            if (vao == null ||
                vbo == null ||
                IsFrozen == true)
            { return; }

            Dispatcher.Invoke(() =>
            {
                GLFunc.BindVertexArray(vao[0]);

                GLFunc.BindBuffer(GLFunc.GL_ARRAY_BUFFER, vbo[0]);
                // The buffer is 24 bytes per arrow: all data0 pairs first, then all data1 quads,
                // so 3 arrows give 72 bytes, with positions at bytes 0 to 23 and the four-float
                // block from byte 24.
                GLFunc.BufferData(GLFunc.GL_ARRAY_BUFFER, arrows.Count() * 6 * 4, null, GLFunc.GL_DYNAMIC_DRAW);
                GLFunc.BufferSubData(GLFunc.GL_ARRAY_BUFFER, 0, arrows.Count() * 2 * 4, data0);
                GLFunc.BufferSubData(GLFunc.GL_ARRAY_BUFFER, arrows.Count() * 2 * 4, arrows.Count() * 4 * 4, data1);

                GLFunc.EnableVertexAttribArray(0);
                GLFunc.VertexAttribPointer(0, 2, GLFunc.GL_FLOAT, 0, 8, 0);
                GLFunc.EnableVertexAttribArray(1);
                // Attribute 0 reads two floats with an 8-byte stride from the start; attribute 1
                // reads four floats with a 16-byte stride from the end of the data0 section.
                GLFunc.VertexAttribPointer(1, 4, GLFunc.GL_FLOAT, 0, 16, arrows.Count() * 2 * 4);
            });
        }

        /// <summary>
        /// Needs the GL objects and the parent, whose ArrowShader is activated and given
        /// uniformcolor as "color" before one point per arrow is drawn.
        /// </summary>
        protected override void DrawingOverride()
        {
            if (vao == null ||
                vbo == null ||
                parent == null)
            { return; }

            base.DrawingOverride();

            Shader prg = parent.ArrowShader;
            prg.Use();
            prg.SetVec4("color", 1, uniformcolor.GetData());

            Dispatcher.Invoke(() =>
            {
                GLFunc.BindVertexArray(vao[0]);

                GLFunc.DrawArrays(GLFunc.GL_POINTS, 0, arrows.Count());

            });
        }

        // <<<<<<<< 割り込み >>>>>>>>

        private void OnArrowCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any add, remove or replace rebuilds every slot rather than patching the changed
            // items, since indices after the change point shift; the subscriptions below are
            // updated even while frozen.
            if (IsFrozen == false)
            {
                DataReset();
            }

            if (e.OldItems != null)
            {
                foreach (Object item in e.OldItems)
                {
                    GLArrow sp = (GLArrow)item;
                    sp.PropertyChanged -= OnArrowPropertyChanged;
                }
            }
            if (e.NewItems != null)
            {
                foreach (Object item in e.NewItems)
                {
                    GLArrow sp = (GLArrow)item;
                    sp.PropertyChanged += OnArrowPropertyChanged;
                }
            }
        }

        private void OnArrowPropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // ID changes are skipped because DataReset assigns IDs itself and writes the data
            // right after.
            if (e.PropertyName.Equals("ID"))
            { return; }

            if (!(sender is GLArrow))
            { return; }
            GLArrow arrow = (GLArrow)sender;

            // This depends on ID matching the arrow's current index. Edits made while frozen are
            // left to the reset that runs on unfreezing.
            if (IsFrozen == true)
            { return; }
            // Only this arrow's slots are rewritten: ID 5 writes from data0[10] and data1[20].
            arrow.WriteData0(data0, arrow.ID * 2);
            arrow.WriteData1(data1, arrow.ID * 4);
            Update();
        }
    }
}
