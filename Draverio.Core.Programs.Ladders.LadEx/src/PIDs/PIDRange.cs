/*
 * Wraps one Enum_PIDRange value in an immutable object that gives a localized display label and
 * sorts in the enum's own order. ToString reads a resource string whose key is "PID_" followed by
 * the enum member name. CompareTo compares the two underlying enum values.
 */
using System;
using System.Text;
using Draverio.Common;

namespace Draverio.Core.Programs.Ladders.LadExs.PIDs
{
    /// <summary>
    /// PID入力レンジを表すクラス
    /// </summary>
    public class PIDRange
    {
        private Enum_PIDRange e;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_e">入力レンジ</param>
        public PIDRange(Enum_PIDRange _e)
        {
            this.e = _e;
        }

        /// <summary>
        /// PID入力レンジ列挙子
        /// </summary>
        public Enum_PIDRange E
        {
            get { return e; }
        }

        /// <summary>
        /// 表示用文字列を返す
        /// </summary>
        /// <returns>表示用文字列</returns>
        public override string ToString()
        {
            // The resource key comes from the enum member's name, so renaming a member needs a
            // matching resource entry; ResourceManager.GetString returns null if none exists.
            return Draverio.Common.Properties.Resources.ResourceManager.GetString(string.Format("PID_{0}", e));
        }

        /// <summary>
        /// ソート用に比較する
        /// </summary>
        /// <param name="obj">比較先</param>
        /// <returns>比較結果(負:自身が前、正:比較先が前)</returns>
        public int CompareTo(object obj)
        {
            // Null or any non-PIDRange object returns -1, so this instance sorts first.
            if (!(obj is PIDRange)) 
                return -1;

            PIDRange pid1 = (PIDRange)obj;
            return e.CompareTo(pid1.E);
        }
    }
}
