/*
 * Holds two FBD logic units side by side as one value that can key a hash set or dictionary.
 * Equals compares each slot with != on the interface type, which is reference inequality, so two
 * pairs match only when they hold the very same unit objects in the same slots. The hash XORs the
 * two units' hash codes and skips nulls, so a pair and its swapped twin hash alike and only Equals
 * tells them apart.
 */
using Draverio.Common.Programs.FBDs;

namespace Draverio.Core.Compares.Ladders
{
    //ロジックユニットの対
    public struct FbdUnitPair
    {
        //要素
        //　ロジックユニット
        //　　0
        private IFbdUnit unit0;
        //　　1
        private IFbdUnit unit1;

        //要素設定付きコンストラクタ
        public FbdUnitPair(IFbdUnit _unit0, IFbdUnit _unit1)
        {
            //要素設定
            //　ロジックユニット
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

            //ロジックユニット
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
            if ((obj is FbdUnitPair) == false) return false;

            //要素設定
            var unitpair = (FbdUnitPair)obj;

            //ロジックユニット
            //　0
            if (unit0 != unitpair.unit0) return false;
            //　1
            if (unit1 != unitpair.unit1) return false;

            //整合
            return true;
        }

        //要素 : ロジックユニットペア
        //　0
        public IFbdUnit Unit0
        {
            get
            {
                return unit0;
            }
        }
        //　1
        public IFbdUnit Unit1
        {
            get
            {
                return unit1;
            }
        }
    }
}
