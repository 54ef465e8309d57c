using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.CFCs;
using System.Windows;
using System.Windows.Media;

namespace Draverio.View.CodeSys.CFCs
{
    /// <summary> POU_CFC对象判定域 </summary>
    public class PouCfcJudgeZone : IPouCfcJudgeZone
    {
        /// <summary>
        /// Which kind of zone this is; the plain field and E property hold the same value.
        /// </summary>
        private Enum_PouCfcJudgeZone e;
        /// <summary> 构造函数 </summary>
        public PouCfcJudgeZone(PouCfcViewObject _parent) { parent = _parent; }

        #region 核心成员
        /// <summary> 获取或设置 判定域枚举 </summary>
        public Enum_PouCfcJudgeZone E { get { return e; } set { e = value; } }
        #endregion 核心成员

        #region 外观成员
        /// <summary> 获取 对象父视图 </summary>
        public PouCfcViewObject Parent { get { return parent; } }
        /// <summary>
        /// Explicit interface member exposes the concrete parent through the interface type.
        /// </summary>
        IPouCfcViewObject IPouCfcJudgeZone.Parent { get { return Parent; } }
        /// <summary> 对象父视图 </summary>
        protected PouCfcViewObject parent;
        /// <summary> 矩形域 </summary>
        private Rect rect;
        /// <summary> 矩形域 </summary>
        public Rect Rect { get { return rect; } set { rect = value; } }
        /// <summary> 渲染文本 </summary>
        private FormattedText text;
        /// <summary> 渲染文本 </summary>
        public FormattedText Text { get { return text; } set { text = value; } }
        #endregion 外观成员

        #region 数据成员
        /// <summary> 数据 </summary>
        private IPouCfcObject obj;
        /// <summary> 数据 </summary>
        public IPouCfcObject Obj { get { return obj; } set { obj = value; } }
        #endregion 数据成员
    }
}
