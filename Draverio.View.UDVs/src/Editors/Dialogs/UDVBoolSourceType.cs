/*
 * Wraps one boolean source-type enum value for display, with a localized ToString, and derives
 * CanPasswordReleasePrivilige from that value when it is constructed.
 */
using Draverio.Common.UDVs.Objects;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// bool类型源类型的类。
    /// </summary>
    public class UDVBoolSourceType
    {
        private Enum_UDVBoolSourceType e;
        /// <summary>
        /// The flag starts true only for Privilige; the setter can change it later, independently
        /// of E.
        /// </summary>
        public UDVBoolSourceType(Enum_UDVBoolSourceType _e)
        { e = _e; canpasswordreleaseprivilige = e == Enum_UDVBoolSourceType.Privilige; }
        public override string ToString() => Draverio.Common.App.LS["UDV.BoolSourceType." + (e.ToString())]?.ToString();
        /// <summary>
        /// 类型。
        /// </summary>
        public Enum_UDVBoolSourceType E
        { get { return e; } }
        private bool canpasswordreleaseprivilige;
        /// <summary>
        /// 是否可以由密码解放权限。
        /// </summary>
        public bool CanPasswordReleasePrivilige
        { get { return canpasswordreleaseprivilige; } set { canpasswordreleaseprivilige = value; } }
    }
}
