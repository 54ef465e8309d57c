/*
 * Wraps one Enum_UDVAlertDataType member as an IUDVAlertDataType whose display text comes from the
 * App.LS lookup. The static List holds one wrapper per enum member, in the order Enum.GetValues
 * returns them.
 */
using Draverio.Common;
using Draverio.Common.UDVs.Alerts;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.UDVs.Alerts
{
    /// <summary>
    /// アラート用データタイプ
    /// </summary>
    public class UDVAlertDataType : IUDVAlertDataType
    {

        #region フィールド
        /// <summary>
        /// データタイプ
        /// </summary>
        private Enum_UDVAlertDataType e;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_e"></param>
        public UDVAlertDataType(Enum_UDVAlertDataType _e)
        {
            e = _e;
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 列挙
        /// </summary>
        public Enum_UDVAlertDataType E => e;
        #endregion

        #region メソッド
        /// <summary>
        /// 文字列
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {

            // Builds the key from the member name, so Float looks up "UDV.DataType.Float"; if the
            // lookup yields null, the result is null, not an empty string.
            return App.LS["UDV.DataType." + e.ToString()]?.ToString();
        }
        #endregion

        #region 静的フィールド
        /// <summary>
        /// データ
        /// </summary>
        public static readonly List<IUDVAlertDataType> List = Enum.GetValues(typeof(Enum_UDVAlertDataType)).Cast<Enum_UDVAlertDataType>().Select((_e) => { return new UDVAlertDataType(_e); }).Cast<IUDVAlertDataType>().ToList();
        #endregion
    }

}
