/*
 * Holds two statement-list units as one value for hashing and equality. Equals matches slot 0 with
 * slot 0 and slot 1 with slot 1 by reference, because the fields are interface types. The hash
 * XORs the non-null units' hash codes, so a swapped pair hashes the same as the original and a
 * pair whose slots hold one object hashes to 0; Equals alone keeps such pairs apart.
 */
using Draverio.Common.Programs.STLs;

namespace Draverio.Core.Compares.Ladders
{
    //ステートメントユニットの対
    public struct StlUnitPair
    {
        //要素
        //　ステートメントユニット
        //　　0
        private IStlUnit unit0;
        //　　1
        private IStlUnit unit1;

        //要素設定付きコンストラクタ
        public StlUnitPair(IStlUnit _unit0, IStlUnit _unit1)
        {
            //要素設定
            //　ステートメントユニット
            //　　0
            unit0 = _unit0;
            //　　1
            unit1 = _unit1;
        }

        //ハッシュコード取得
        public override int GetHashCode()
        {
            //XOR結果
            int hash = 0;

            //ステートメントユニット
            //　0
            if (unit0 != null) hash = hash ^ unit0.GetHashCode();
            //　1
            if (unit1 != null) hash = hash ^ unit1.GetHashCode();

            //XOR結果を返す
            return hash;
        }

        //同値性判定
        public override bool Equals(object obj)
        {
            //不一致型なら 偽
            if ((obj is StlUnitPair) == false) return false;

            //要素設定
            var unitpair = (StlUnitPair)obj;

            //ステートメントユニット
            //　0
            if (unit0 != unitpair.unit0) return false;
            //　1
            if (unit1 != unitpair.unit1) return false;

            //整合
            return true;
        }

        //要素 : シーケンスステートメントユニットペア
        //　0
        public IStlUnit Unit0
        {
            get
            {
                return unit0;
            }
        }
        //　1
        public IStlUnit Unit1
        {
            get
            {
                return unit1;
            }
        }
    }
}
