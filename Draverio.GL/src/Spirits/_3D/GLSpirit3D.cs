/*
 * Provides the base for a 3D drawable element that belongs to a canvas and holds a visibility
 * flag, a hit-test visibility flag and a transform matrix. Setters compare against the stored
 * value, update it, raise PropertyChanged and, where relevant, re-register the element for hit
 * testing and ask the parent to re-render. Update brackets the rebuild: it raises Updating and
 * drops hit-test registration, runs the subclass rebuild under the canvas context and then under
 * the hit-test context, and finally re-registers and requests a render. Every canvas call is
 * skipped once Dispose has cleared the parent.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

using Draverio.Common;

using Draverio.GL.Canvas._3D;
using Draverio.Common.Maths.Geometries;

namespace Draverio.GL.Spirits._3D
{
    /// <summary>
    /// GLの描画要素を示します。
    /// </summary>
    public abstract class GLSpirit3D : DependencyObject, IDisposable, INotifyPropertyChanged
    {
        #region メンバ変数

        /// <summary>
        /// Null after Dispose; every use in this class checks for null first.
        /// </summary>
        protected GLCanvas3D parent;          // 親キャンバス
        protected bool isvisible;             // 可視状態

        /// <summary>
        /// While true, the element is kept registered with the parent's hit testing, so every
        /// change below removes it before and adds it back after.
        /// </summary>
        protected bool ishittestvisible;      // ヒットテスト可視状態
        /// <summary>
        /// Starts as identity and is pushed to the shaders on each draw.
        /// </summary>
        protected Matrix3F transform;      // 空間座標変換行列

        #endregion

        #region 抽象メソッド

        // 描画内容を更新する。
        protected abstract void UpdatingOverride();

        #endregion

        #region コンストラクタ・デストラクタ

        /// <summary>
        /// 親キャンバスを指定してインスタンスを初期化します。
        /// </summary>
        /// <param name="_parent">親キャンバス</param>
        public GLSpirit3D(GLCanvas3D _parent)
        {
            this.parent = _parent;
            isvisible = true;
            ishittestvisible = true;
            transform = Matrix3F.Identity;
        }

        // 各メンバを初期状態に復帰させます。
        public virtual void Dispose()
        {
            // Only releases the canvas reference; later setters and Update then skip all canvas
            // calls.
            parent = null;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 親コンテキスト
        /// </summary>
        public GLCanvas3D Parent { get { return parent; } }

        /// <summary>
        /// 可視状態を取得または設定します。
        /// </summary>
        public bool IsVisible
        {
            get { return isvisible; }
            set { _SetIsVisible(value); }
        }

        /// <summary>
        /// ヒットテスト可視状態を取得または設定します。
        /// </summary>
        public bool IsHitTestVisible
        {
            get { return ishittestvisible; }
            set { _SetIsHitTestVisible(value); }
        }

        /// <summary>
        /// 空間座標変換行列を取得または設定します。
        /// </summary>
        public Matrix3F Transform
        {
            get { return transform; }
            set { _SetTransform(value); }
        }

        #endregion

        #region このクラスのメソッド

        #region 設定メソッド-プロパティに対応

        // IsVisibleを設定します。
        protected virtual void _SetIsVisible(bool value)
        {
            // The early return keeps an unchanged value from raising PropertyChanged or forcing a
            // render.
            if (isvisible == value) return;
            isvisible = value;
            IvProp("IsVisible");
            if(parent!=null)
                parent.RenderAsync();
        }

        // IsHitTestVisibleを設定します。
        protected virtual void _SetIsHitTestVisible(bool value)
        {
            if (ishittestvisible == value) return;
            // Removal tests the old value and adding tests the new one, so true to false only
            // removes, false to true only adds, and the hit-test set never sees a duplicate or a
            // missing entry.
            if (ishittestvisible)
                if (parent != null)
                    parent.HitTestRemove(this);
            ishittestvisible = value;
            if (ishittestvisible)
                if (parent != null)
                    parent.HitTestAdd(this);
            IvProp("IsHitTestVisible");
        }

        // Transformを設定する。
        protected virtual void _SetTransform(Matrix3F value)
        {
            // Hit-test registration is dropped while the matrix changes and restored afterward, so
            // the canvas never holds it registered across a transform change.
            if (transform == value) return;
            if (ishittestvisible)
                if (parent != null)
                    parent.HitTestRemove(this);
            transform = value;
            if (ishittestvisible)
                if (parent != null)
                    parent.HitTestAdd(this);
            IvProp("Transform");
            if (parent != null)
                parent.RenderAsync();
        }

        #endregion

        #region 既定の描画

        // 描画テーブルを更新します。
        public virtual void Update()
        {
            // IvUpdating and IvUpdated must wrap the rebuild in this order, because the element is
            // out of hit testing between them.
            IvUpdating();
            if (parent != null)
            {
                // The canvas context must be current before UpdatingOverride issues GL calls; the
                // hit-test level is activated separately before its own rebuild.
                parent.ActiveContext();
                UpdatingOverride();
                if (parent.HitTestLevel3D != null)
                {
                    parent.HitTestLevel3D.ActiveContext();
                    UpdatingHitTestOverride();
                }
            }
            IvUpdated();
        }

        // 視覚状態にある場合に描画します。
        public virtual void Draw()
        {
            if (!IsVisible) return;
            DrawingOverride();
        }

        // ヒットテスト視覚状態にある場合にヒットテストの描画をします。

        public virtual void DrawHitTestLevel()
        {
            if (!IsHitTestVisible) return;
            DrawingHitTestOverride();
        }

        #endregion

        #region 拡張ポイント

        // ヒットテスト描画を更新します。
        protected virtual void UpdatingHitTestOverride()
        {
        }

        // 通常の描画をします。
        protected virtual void DrawingOverride()
        {
            if(parent == null) return;
            
            // The same transform goes to three shaders so whichever one a subclass draws with sees
            // it; each Use switches the active program, leaving LineShader current on return.
            Shader shader = parent.DefaultShader;
            shader.Use();
            shader.SetMat4("transform", new Matrix3F[] { transform });

            Shader s2 = parent.UniformColor3DShader;
            s2.Use();
            s2.SetMat4("transform", new Matrix3F[] { transform });

            Shader s3 = parent.LineShader;
            s3.Use();
            s3.SetMat4("transform", new Matrix3F[] { transform });
        }

        // ヒットテスト用描画をします。
        protected virtual void DrawingHitTestOverride()
        {
            // The null-conditional lets this run after Dispose or without a hit-test level and
            // simply return.
            GLHitTestLevel3D hitTestLevel3D = parent?.HitTestLevel3D;
            if (hitTestLevel3D == null) return;
            Shader shader = hitTestLevel3D.IdenShader;
            shader.Use();
            shader.SetMat4("transform", new Matrix3F[] { transform });
        }

        // IGLContextを準備した後の処理をします。
        public virtual void InitializeAfterGLContextEnsured()
        {
        }

        // IGLContextの使用を終了するときに使います。
        public virtual void DisposeAboutGLContext()
        {
        }

        // HitTestLevelを用意したときの処理をします。
        public virtual void InitializeAfterHitTestLevelEnsured()
        {

        }

        //HitTestLevelを終了するときの処理をします。
        public virtual void DisposeAboutHitTestLevel()
        {

        }

        #endregion

        #endregion

        #region 操作メソッド・イベント要求メソッド

        #region イベント

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler Updating;
        public event EventHandler Updated;

        /// <summary>
        /// Property names are passed as plain strings matching the public properties.
        /// </summary>
        protected void IvProp(string propname)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propname));
        }

        protected void IvUpdating()
        {
            Updating?.Invoke(this, new EventArgs());
            // The removal mirrors the add in IvUpdated, so a hit-test-visible element is
            // registered again once the update finishes.
            if (IsHitTestVisible)
                if (parent != null)
                    parent.HitTestRemove(this);
        }

        protected void IvUpdated()
        {
            Updated?.Invoke(this, new EventArgs());
            if (IsHitTestVisible)
                if (parent != null)
                    parent.HitTestAdd(this);
            // Any update ends with a render request, even when only hit-test data changed.
            if (parent != null)
                parent.RenderAsync();
        }

        #endregion

        #endregion
    }
}
