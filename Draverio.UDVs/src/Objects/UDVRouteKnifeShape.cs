/*
 * Wraps a knife shape enum value that is fixed at construction and exposed read-only through E,
 * and produces its display text through a keyed lookup.
 */
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using Draverio.UDVs.Medias;


using System;
using Draverio.Common.Converters.Objects;
using System.Windows;
using Draverio.Common.UDVs;
using Path = System.IO.Path;
using StringComparer = System.StringComparer;
using Draverio.Common.MotionControls.GCode;


namespace Draverio.UDVs.Objects
{
    public class UDVRouteKnifeShape : IUDVRouteKnifeShape
    {
        
        #region インスタンス変数
        private Enum_UDVRouteKnifeShape e;
        #endregion
        
        #region 公開プロパティ
         
        public Enum_UDVRouteKnifeShape E { get { return this.e; } } 
        #endregion

        #region コンストラクタ
        public UDVRouteKnifeShape(Enum_UDVRouteKnifeShape _e) { e = _e; }
        #endregion

        /// <summary>
        /// The key is UDV.Knife. followed by the enum member's name, and a null lookup result makes
        /// this return null.
        /// </summary>
        public override string ToString() { return Draverio.Common.App.LS["UDV.Knife." + e.ToString()]?.ToString(); }
    }
}
