/*
 * Holds two ladder units as one value for use as a hash key. Equals checks slot 0 against slot 0
 * and slot 1 against slot 1 by reference, since the fields are interface types. The hash is the
 * XOR of the non-null units' hash codes, so swapping the units leaves it unchanged, a pair holding
 * one object twice hashes to 0, and two nulls hash to 0 as well.
 */
using Draverio.Common.Programs.Ladders;

namespace Draverio.Core.Compares.Ladders
{
    //ラダーユニットの対
    public struct LadUnitPair
    {
        //要素
        //　ラダーユニット
        //　　0
        private ILadUnit unit0;
        //　　1
        private ILadUnit unit1;

        //要素設定付きコンストラクタ
        public LadUnitPair(ILadUnit _unit0, ILadUnit _unit1)
        {
            //要素設定
            //　ラダーユニット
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

            //ラダーユニット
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
            if ((obj is LadUnitPair) == false) return false;

            //要素設定
            var unitpair = (LadUnitPair)obj;

            //ラダーユニット
            //　0
            if (unit0 != unitpair.unit0) return false;
            //　1
            if (unit1 != unitpair.unit1) return false;

            //整合
            return true;
        }

        //要素 : ラダーユニットペア
        //　0
        public ILadUnit Unit0
        {
            get
            {
                return unit0;
            }
        }
        //　1
        public ILadUnit Unit1
        {
            get
            {
                return unit1;
            }
        }
    }
}
