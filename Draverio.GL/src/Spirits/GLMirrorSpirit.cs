/*
 * Draws another spirit in place of itself: on each draw Source is shown forced visible at this
 * spirit's Transform, then its own visibility and transform are put back through the setters named
 * WithoutNotice.
 */
using Draverio.GL.Canvas;
using System.Windows;

namespace Draverio.GL.Spirits
{
    /// <summary>
    /// 本クラスは、直に描いた姿を映し出すスピリットを表す。
    /// 本クラスは実装軽減のため存在した。
    /// </summary>
    public class GLMirrorSpirit : GLSpirit
    {
        // 定数コンストラクタパラメータは下記のとおり。
        // ・親キャンバスを指定する。

        // プロパティは下記のとおり。
        // ・映し出すべき本当のスピリットを指定する。<get><set>

        #region ***** フィールド *****

        private GLSpirit source;

        #endregion

        // <<<<<<<< コンストラクタ >>>>>>>>

        public GLMirrorSpirit(GLCanvas _parent) : base(_parent)
        {
        }

        // <<<<<<<< プロパティ >>>>>>>>

        public GLSpirit Source
        {
            get { return source; }
            set { _SetSource(value); }
        }

        // <<<<<<<< プロパティのセッター >>>>>>>>

        protected void _SetSource(GLSpirit value)
        {
            // Assigning the same spirit does nothing; a new one raises a notification and asks the
            // parent canvas, if any, to render again.
            if (source == value)
            { return; }
            source = value;
            IvProp("Source");
            parent?.RenderAsync();
        }

        // <<<<<<<< メソッド >>>>>>>>

        protected override void UpdatingOverride()
        {
        }

        protected override void DrawingOverride()
        {
            base.DrawingOverride();
            if (source == null)
            { return; }

            var visible = source.IsVisible;
            var trs = source.Transform;

            // Visibility and transform are swapped in only for this Draw call and restored right
            // after it.
            source.SetIsVisibleWithoutNotice(true);
            source.SetTransformWithoutNotice(Transform);

            source.Draw();

            source.SetIsVisibleWithoutNotice(visible);
            source.SetTransformWithoutNotice(trs);
        }
    }
}
