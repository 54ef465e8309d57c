/*
 * Describes an array type as a list of index ranges plus the element type. Its type conversion
 * ignores the ranges and reports only the element's type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.Programs.CodeSys.Values;

namespace Draverio.Core.CodeSys.STs.Variables
{
    /// <summary>
    /// <<配列のデータ型指定>>
    /// </summary>
    public class StDataTypeArray: StDataType, IStDataTypeArray
    {
        private List<StDataTypeArrayRange> ranges;

        private StDataType aof;



        public StDataTypeArray()
        {
            this.ranges = new List<StDataTypeArrayRange>();
        }

        /// <summary>
        /// 任意の配列の範囲を設定可能なリスト
        /// </summary>
        public IList<StDataTypeArrayRange> Ranges => this.ranges;

        /// <summary>
        /// 配列要素一つ一つが持つデータ型
        /// </summary>
        public StDataType Of
        {
            get => this.aof;
            set => this.aof = value;
        }

        IStDataType IStDataTypeArray.Of => this.Of;

        /// <summary>
        /// 配列の範囲が定義された個数
        /// </summary>
        public int Count => this.ranges.Count();

        /// <summary>
        /// 範囲で定義した配列の指定部分の配列要素を取得する
        /// </summary>
        /// <param name="id">添え字</param>
        /// <returns>添え字が有効：IStDataTypeArrayRange 無効: null</returns>
        public IStDataTypeArrayRange this[int id] =>
            this.Test(id) ? this.ranges[id] : null;

        /// <summary>
        /// Accepts 0 to Count-1; any other id makes the indexer return null.
        /// </summary>
        private bool Test(int id)
        {
            return 0 <= id && id < this.Count;
        }

        /// <summary>
        /// Overrides the name lookup of StDataType: Text is not used, the result comes from Of, and
        /// an unset Of gives null rather than a __NULL type.
        /// </summary>
        public override ICsDataType ToCsDataType()
        {
            if (this.aof == null) return null;
            return this.aof.ToCsDataType();
        }
    }
}
