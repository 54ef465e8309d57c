/*
 * Holds an assignment made of a target object and a source object, prints them as "target =
 * source", and passes position, related-object and error queries down to whichever child covers
 * the position. Every query first calls DownMove, which pushes any pending line and text offset
 * into both children and then clears it, so children are searched with current positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draverio.Common.MotionControls.GCode;

namespace Draverio.GCode.Primaries
{
    /// <summary>
    /// GCode内の代入文を管理する
    /// </summary>
    public class GAssign : GObject, IGAssign
    {
        /// <summary>
        /// 代入先
        /// </summary>
        private IGObject variable;

        /// <summary>
        /// 代入先
        /// </summary>
        public IGObject Variable
        {
            get => this.variable;
            set => this.variable = value;
        }

        /// <summary>
        /// 代入元
        /// </summary>
        private IGObject value;

        /// <summary>
        /// 代入元
        /// </summary>
        public IGObject Value
        {
            get => this.value;
            set => this.value = value;
        }

        /// <summary>
        /// オブジェクトの実際の値を表現する文字列を作成する
        /// </summary>
        /// <returns>値を表現する文字列</returns>
        public override string ToString()
        {
            // A null child interpolates as an empty string, so a missing source prints as "x = ".
            return $"{this.variable} = {this.value}";
        }

        /// <summary>
        /// ダウンムーブを行う
        /// </summary>
        public override void DownMove()
        {
            base.DownMove();
            // When both pending offsets are zero there is nothing to push, so the children are
            // left untouched.
            if (this.DownMoveLine == 0 && this.DownMoveTextOffset == 0) return;
            // Only children that are GObject receive the shift; other IGObject implementations
            // keep their positions.
            if (this.variable is GObject) ((GObject)this.variable)._DownMove(this.DownMoveLine, this.DownMoveTextOffset);
        if (this.value is GObject) ((GObject)this.value)._DownMove(this.DownMoveLine, this.DownMoveTextOffset);
            // Clearing the pending offsets stops the next query from applying the same shift to
            // the children a second time.
            this.DownMoveLine = 0;
            this.DownMoveTextOffset = 0;
        }

        /// <summary>
        /// 指定位置のGCode構造を取得する
        /// </summary>
        /// <param name="start">探索位置</param>
        /// <returns>指定位置のGCode構造</returns>
        public override IGObject GetObject(int start)
        {
            this.DownMove();
            // The target is checked before the source, so if both contain the position the
            // target's result wins; null children are skipped.
            if (this.variable?.Contains(start) ?? false) return this.variable.GetObject(start);
            if (this.value?.Contains(start) ?? false) return this.value.GetObject(start);
            // No child covers the position, so the base lookup decides.
            return base.GetObject(start);
        }

        /// <summary>
        /// 指定位置のGCode構造を取得する
        /// </summary>
        /// <param name="start">探索位置</param>
        /// <param name="type">取得する構造の型制限</param>
        /// <returns>指定位置のGCode構造</returns>
        public override IGObject GetObject(int start, Type type)
        {
            this.DownMove();
            // Same order as the untyped lookup, with the type limit passed down to the child.
            if (this.variable?.Contains(start) ?? false) return this.variable.GetObject(start, type);
            if (this.value?.Contains(start) ?? false) return this.value.GetObject(start, type);
            return base.GetObject(start, type);
        }

        /// <summary>
        /// 指定位置付近にあるGCode構造を取得する
        /// </summary>
        /// <param name="list">リストの取得先</param>
        /// <param name="obj">オブジェクト</param>
        /// <param name="start">取得位置</param>
        /// <param name="count">取得範囲</param>
        public override void GetRelateds(IList<IGObject> list, IGObject obj, int start, int count)
        {
            this.DownMove();
            // The base results go into the list first, then the target's, then the source's.
            base.GetRelateds(list, obj, start, count);
            if (this.variable?.Intersect(start, count) ?? false) this.variable.GetRelateds(list, obj, start, count);
            if (this.value?.Intersect(start, count) ?? false) this.value.GetRelateds(list, obj, start, count);
        }

        /// <summary>
        /// エラーのリストを取得する
        /// </summary>
        /// <param name="list">リストの取得先</param>
        /// <param name="start">取得位置</param>
        /// <param name="count">取得範囲</param>
        public override void GetErrors(IList<IGObject> list, int start, int count)
        {
            this.DownMove();
            // Errors are gathered in the same order, and only from children whose range intersects
            // the one asked for.
            base.GetErrors(list, start, count);
            if (this.variable?.Intersect(start, count) ?? false) this.variable.GetErrors(list, start, count);
            if (this.value?.Intersect(start, count) ?? false) this.value.GetErrors(list, start, count);
        }
    }
}
