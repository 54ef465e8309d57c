/*
 * Holds four optional register values read from an ESC element. Load checks each child by name and
 * parses the four recognised ones with HexDecValue.Parse. Any missing register stays null and
 * other children are ignored. Clone copies the four values into a new node, and Dispose has
 * nothing to release. A node made with the parameterless constructor reports null for all four
 * registers, which is what Device_ESI exposes until its XML supplies an ESC element.
 */
using System;
using System.Xml.Linq;
using Draverio.Common.Collection;
using Draverio.Common.MotionControls.Parser.ESI;
using Draverio.Common.MotionControls.Parser.ESI.Base;

namespace Draverio.Core.MotionControls.Parser.ESI
{
    /// <summary>
    /// ESIファイルで定義されたESCノードを扱う
    /// </summary>
    public class ESCNode : IESCNode, IDisposable, ICloneable
    {
        /// <summary>
        /// レジスタ0x0108
        /// </summary>
        private HexDecValue? reg0108;
        /// <summary>
        /// レジスタ0x0400
        /// </summary>
        private HexDecValue? reg0400;
        /// <summary>
        /// レジスタ0x0410
        /// </summary>
        private HexDecValue? reg0410;
        /// <summary>
        /// レジスタ0x0420
        /// </summary>
        private HexDecValue? reg0420;

        /// <summary>
        /// インスタンスを初期化する
        /// </summary>
        public ESCNode() { }
        /// <summary>
        /// オブジェクトを破棄する
        /// </summary>
        public void Dispose() { }

        /// <summary>
        /// レジスタ0x0108
        /// </summary>
        public HexDecValue? Reg0108 { get { return this.reg0108; } }
        /// <summary>
        /// レジスタ0x0400
        /// </summary>
        public HexDecValue? Reg0400 { get { return this.reg0400; } }
        /// <summary>
        /// レジスタ0x0410
        /// </summary>
        public HexDecValue? Reg0410 { get { return this.reg0410; } }
        /// <summary>
        /// レジスタ0x0420
        /// </summary>
        public HexDecValue? Reg0420 { get { return this.reg0420; } }


        /// <summary>
        /// ESCノードを読み込む
        /// </summary>
        /// <param name="xe">XML要素</param>
        /// <returns>ESCノード</returns>
        public static ESCNode Load(XElement xe)
        {
            // インスタンスを初期化する
            var r = new ESCNode();
            // 全ての子要素を反復処理する
            foreach (var child in xe.Elements())
            {
                // 子要素の名前を取得する
                var name = child.Name.LocalName;
                // 名前分岐開始
                switch (name)
                {
                    // Each register field is set only when its element is present. A repeated
                    // element overwrites the earlier value, so the last occurrence in the XML
                    // wins. An element with any other name matches no case and is skipped.
                    case "Reg0108":
                        // 要素値を読み込む
                        r.reg0108 = HexDecValue.Parse(child.Value);
                        break;
                    case "Reg0400":
                        // 要素値を読み込む
                        r.reg0400 = HexDecValue.Parse(child.Value);
                        break;
                    case "Reg0410":
                        // 要素値を読み込む
                        r.reg0410 = HexDecValue.Parse(child.Value);
                        break;
                    case "Reg0420":
                        // 要素値を読み込む
                        r.reg0420 = HexDecValue.Parse(child.Value);
                        break;
                }
            }
            // ESCノードを返す
            return r;
        }
        /// <summary>
        /// 複製を作成する
        /// </summary>
        /// <returns>複製</returns>
        public ESCNode Clone()
        {
            // 複製を返す
            return new ESCNode
            {
                reg0108 = this.reg0108,
                reg0400 = this.reg0400,
                reg0410 = this.reg0410,
                reg0420 = this.reg0420
            };
        }
        /// <summary>
        /// 複製を作成する
        /// </summary>
        /// <returns>複製</returns>
        object ICloneable.Clone()
        {
            // 複製を返す
            return this.Clone();
        }
    }
}
