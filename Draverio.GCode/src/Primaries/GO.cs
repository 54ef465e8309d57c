/*
 * Represents a generic syntax node: a kind E plus optional Name and Operand child nodes. The kind
 * drives the structural queries: CanHead and CanTail say whether a node may open or close an
 * expression, and IsHeadOf and IsTailOf pair an opener with its closer by matching kind and equal
 * names. HasArgumentOperands and HasExpressionOperand tell what the Operand holds. Equals compares
 * kind, Name and Operand structurally, and Load takes them from another GO. The position queries
 * push pending offsets into Name and Operand, then descend into whichever covers the position,
 * Name first.
 */
using Draverio.Common.MotionControls.GCode;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.GCode.Primaries
{
    /// <summary>
    /// 構文上の言語要素Object。文字列との対応は標準ではありません。
    /// </summary>
    public class GO : GObject, IGO
    {
        private Enum_GO e;

        private IGObject name;

        private IGObject operand;

        /// <summary>
        /// GO単体としての意味を取得または設定します。
        /// </summary>
        public Enum_GO E
        {
            get
            {
                return this.e;
            }
            set
            {
                this.e = value;
            }
        }

        /// <summary>
        /// GOの名前を取得または設定します。
        /// </summary>
        public IGObject Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        /// <summary>
        /// GOに与えられた操作のうち引数Eに依存しないものを取得または設定します。
        /// </summary>
        public IGObject Operand
        {
            get
            {
                return this.operand;
            }
            set
            {
                this.operand = value;
            }
        }

        /// <summary>
        /// 文字列を取得します。
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format("GO({0},{1},{2})", this.e, this.name, this.operand);
        }

        /// <summary>
        /// 同一性を検証します。
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public override bool Equals(IGObject other)
        {
            // Equality is structural: the kinds must match, and Name and Operand must each be null
            // on both sides or equal through their own Equals. Two GO objects with the same kind,
            // equal names and null operands are therefore equal even at different text positions,
            // because positions are not compared here.
            if (other == null)
            {
                return false;
            }
            if (!(other is IGO))
            {
                return false;
            }
            IGO g = (IGO)other;
            if (this.E != g.E)
            {
                return false;
            }


            // These three checks form a null-safe comparison: mismatched nullness fails, and only
            // two non-null names are compared.
            if (this.Name != null && g.Name == null) { return false; }
            if (this.Name == null && g.Name != null) { return false; }
            if (this.Name != null && g.Name != null && !this.Name.Equals(g.Name)) { return false; }


            if (this.Operand != null && g.Operand == null) { return false; }
            if (this.Operand == null && g.Operand != null) { return false; }
            if (this.Operand != null && g.Operand != null && !this.Operand.Equals(g.Operand)) { return false; }



            return true;
        }

        /// <summary>
        /// 式の始まりを表すオブジェクトであるか検証します。
        /// </summary>
        /// <returns></returns>
        public virtual bool CanHead()
        {
            // Only the listed kinds can open an expression; every other kind returns false.
            switch (this.e)
            {
                case Enum_GO.FuncLeftChunkHead:
                case Enum_GO.FuncLeftBracketHead:
                case Enum_GO.FuncLeftAngleHead:
                case Enum_GO.StartAndEndHead:
                case Enum_GO.InvertHead:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 式の終わりを表すオブジェクトであるか検証します。
        /// </summary>
        /// <returns></returns>
        public virtual bool CanTail()
        {
            switch (this.e)
            {
                case Enum_GO.FuncRightChunkTail:
                case Enum_GO.FuncLeftAngleHead:
                case Enum_GO.FuncRightAngleTail:
                case Enum_GO.StartAndEndTail:
                case Enum_GO.InvertTail:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 指定したオブジェクトが、このオブジェクトに対応する式の終わりを表すものであるか検証します。
        /// </summary>
        /// <param name="tail"></param>
        /// <returns></returns>
        public virtual bool IsHeadOf(IGO tail)
        {
            if (tail == null)
            {
                return false;
            }
            // First the kinds must form a known opener and closer pair; for example, a
            // FuncLeftChunkHead matches only a FuncRightChunkTail. Any kind not handled here
            // cannot be a head and returns false.
            switch (this.e)
            {
                case Enum_GO.FuncLeftChunkHead:
                    if (tail.E != Enum_GO.FuncRightChunkTail)
                    {
                        return false;
                    }
                    break;
                case Enum_GO.InvertHead:
                    if (tail.E != Enum_GO.InvertTail)
                    {
                        return false;
                    }
                    break;
                case Enum_GO.FuncLeftAngleHead:
                    if (tail.E != Enum_GO.FuncRightAngleTail)
                    {
                        return false;
                    }
                    break;
                case Enum_GO.FuncLeftBracketHead:
                    if (tail.E != Enum_GO.FuncLeftAngleHead)
                    {
                        return false;
                    }
                    break;
                case Enum_GO.StartAndEndHead:
                    if (tail.E != Enum_GO.StartAndEndTail)
                    {
                        return false;
                    }
                    break;
                default:
                    return false;
            }
            // Next, both names must exist, must not be syntax error nodes, and must be equal. So a
            // closer whose name failed to parse never closes a block, even when the kinds pair up.
            if (this.name == null)
            {
                return false;
            }
            if (this.name is IGSyntaxError)
            {
                return false;
            }
            if (tail.Name == null)
            {
                return false;
            }
            if (tail.Name is IGSyntaxError)
            {
                return false;
            }
            return this.name.Equals(tail.Name);
        }

        /// <summary>
        /// 指定したオブジェクトが、このオブジェクトに対応する式の始まりを表すものであるか検証します。
        /// </summary>
        /// <param name="head"></param>
        /// <returns></returns>
        public virtual bool IsTailOf(IGO head)
        {
            if (head == null)
            {
                return false;
            }
            // This delegates to the head, so the pairing rules live only in IsHeadOf, and a
            // subclass overriding IsHeadOf changes both directions.
            return head.IsHeadOf(this);
        }

        /// <summary>
        /// 関数の実行を表し、Operandが関数の引数群である場合、真を返します。
        /// </summary>
        /// <returns></returns>
        public bool HasArgumentOperands()
        {
            // Only the ExecuteFunction kind treats Operand as its argument list; every other kind
            // returns false.
            if (this.e == Enum_GO.ExecuteFunction)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Operandが式を表す場合、真を返します。
        /// </summary>
        /// <returns></returns>
        public bool HasExpressionOperand()
        {
            switch (this.e)
            {
                case Enum_GO.FuncLeftAngleHead:
                case Enum_GO.StartAndEndHead:
                case Enum_GO.InvertHead:
                case Enum_GO.IfHead:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 他のオブジェクトの内容を、このオブジェクトにコピーします。
        /// </summary>
        /// <param name="that"></param>
        public override void Load(GObject that)
        {
            // The base part is copied first, and if the source is not a GO, only that part is
            // taken. Name and Operand are assigned directly from the source rather than rebuilt.
            base.Load(that);
            if (!(that is GO))
            {
                return;
            }
            GO t = (GO)that;
            this.E = t.E;
            this.Name = t.Name;
            this.Operand = t.Operand;
        }


        /// <summary>
        /// 配下の要素の相対位置を絶対位置に変換する処理を、このオブジェクトおよび子孫全てに下向きに適用します。
        /// </summary>
        public override void DownMove()
        {
            base.DownMove();
            // With no pending offset, the children already have absolute spans and are not
            // revisited.
            if (this.DownMoveLine == 0 && this.DownMoveTextOffset == 0)
            {
                return;
            }
            // Both children receive the same pending line and text offset, and the pending values
            // are then cleared so they apply only once.
            if(this.Name is GObject)
            {
                ((GObject)this.Name)._DownMove(this.DownMoveLine, this.DownMoveTextOffset);
            }
            if(this.Operand is GObject)
            {
                ((GObject)this.Operand)._DownMove(this.DownMoveLine, this.DownMoveTextOffset);
            }
            this.DownMoveLine = 0;
            this.DownMoveTextOffset = 0;
        }

        /// <summary>
        /// 指定した範囲にあるか、指定した範囲を内包するかのいずれか片方を満たす先頭の要素を返します。
        /// </summary>
        /// <param name="start">文字列の位置。文字を指しているなら、文字列の長さは1です。</param>
        /// <returns>指定した位置の先頭の要素。もし見つからなかった場合はnullを返す。</returns>
        public override IGObject GetObject(int start)
        {
            // Offsets are pushed down first so the Contains checks use absolute spans. Name is
            // tested before Operand, so if both cover start, the Name side wins.
            this.DownMove();
            if(this.Name != null && this.Name.Contains(start))
            {
                return this.Name.GetObject(start);
            }
            if(this.Operand != null && this.Operand.Contains(start))
            {
                return this.Operand.GetObject(start);
            }
            return base.GetObject(start);
        }

        /// <summary>
        /// 指定した範囲にあるか、指定した範囲を内包するかのいずれか片方を満たす、指定した型の要素を返します。
        /// </summary>
        /// <param name="start">文字列の位置。文字を指しているなら、文字列の長さは1です。</param>
        /// <returns>指定した位置の先頭の要素。もし見つからなかった場合はnullを返す。</returns>
        public override IGObject GetObject(int start, System.Type type)
        {
            this.DownMove();
            if (this.Name != null && this.Name.Contains(start))
            {
                return this.Name.GetObject(start, type);
            }
            if (this.Operand != null && this.Operand.Contains(start))
            {
                return this.Operand.GetObject(start, type);
            }
            return base.GetObject(start, type);
        }

        /// <summary>
        /// objに関連する任意のオブジェクトを取り出し、listに追加します。戻り値はありません。
        /// </summary>
        /// <param name="list">関連する変数を読み込むリスト。</param>
        /// <param name="obj">指定した位置の先頭の要素。もし見つからなかった場合はnullを返す。</param>
        /// <param name="start">文字列の位置。文字を指しているなら、文字列の長さは1です。</param>
        /// <param name="count">選択している文字列の長さ。文字を指しているなら、文字列の長さは1です。</param>
        public override void GetRelateds(IList<IGObject> list, IGObject obj, int start, int count)
        {
            this.DownMove();
            base.GetRelateds(list, obj, start, count);
            // Unlike GetObject, both children are visited whenever they intersect the range, since
            // related nodes may lie in either.
            if(this.Name != null && this.Name.Intersect(start, count))
            {
                this.Name.GetRelateds(list, obj, start, count);
            }
            if (this.Operand != null && this.Operand.Intersect(start, count))
            {
                this.Operand.GetRelateds(list, obj, start, count);
            }
        }

        /// <summary>
        /// procの解析時におけるエラーをlistに読み込みます。
        /// </summary>
        /// <param name="list">エラーを読み込むリスト。</param>
        /// <param name="start">想定される範囲の文字列の位置。文字を指しているなら、文字列の長さは1です。</param>
        /// <param name="count">想定される範囲の文字列の長さ。文字を指しているなら、文字列の長さは1です。</param>
        public override void GetErrors(IList<IGObject> list, int start, int count)
        {
            this.DownMove();
            base.GetErrors(list, start, count);
            if (this.Name != null && this.Name.Intersect(start, count))
            {
                this.Name.GetErrors(list, start, count);
            }
            if (this.Operand != null && this.Operand.Intersect(start, count))
            {
                this.Operand.GetErrors(list, start, count);
            }
        }
    }
}
