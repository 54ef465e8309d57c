/*
 * One entry of a candidate list: it wraps a data object together with a start and a length given
 * by the caller, and derives an icon and a header text from the object's type. The icons are
 * loaded once from application pack URIs in the static constructor and frozen, so every item
 * shares the same read-only images. ICsVar objects get the variable icon and their Name, and IPou
 * objects get the function icon and their Name. Any other object gets no icon and an empty header.
 * Icon_Default, Icon_Keyword and Icon_Define are loaded here but not chosen by Icon.
 */
using Draverio.Common;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Values;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Draverio.View.CodeSys.Values {
    public class PouValuePopupItem {
        public static ImageSource Icon_Default;
        public static ImageSource Icon_Keyword;
        public static ImageSource Icon_Variable;
        public static ImageSource Icon_Define;
        public static ImageSource Icon_Function;
        /// <summary>
        /// Freezing makes each image read-only, so one instance can be shared by all items and used
        /// from any thread.
        /// </summary>
        static PouValuePopupItem() {
            Icon_Default = new BitmapImage(new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/FuncBlock/Default.png")));
            Icon_Keyword = new BitmapImage(new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/FuncBlock/Keyword.png")));
            Icon_Variable = new BitmapImage(new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/FuncBlock/Variable.png")));
            Icon_Define = new BitmapImage(new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/FuncBlock/Define.png")));
            Icon_Function = new BitmapImage(new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/FuncBlock/Function.png")));
            Icon_Default.Freeze();
            Icon_Keyword.Freeze();
            Icon_Variable.Freeze();
            Icon_Define.Freeze();
            Icon_Function.Freeze();
        }

        private object data;
        private int hitstart;
        private int hitlength;
        /// <summary>
        /// The start and length are stored exactly as given, with no check against the header's
        /// length.
        /// </summary>
        public PouValuePopupItem(object _data, int _hitstart, int _hitlength) {
            this.data = _data;
            this.hitstart = _hitstart;
            this.hitlength = _hitlength;
        }
        public object Data {
            get {
                return this.data;
            }
        }
        public int HitStart {
            get {
                return this.hitstart;
            }
        }
        public int HitLength {
            get {
                return this.hitlength;
            }
        }
        /// <summary>
        /// ICsVar is tested first, so an object that also implements IPou is shown with the
        /// variable icon.
        /// </summary>
        public ImageSource Icon {
            get {
                if (this.data is ICsVar)
                    return Icon_Variable;
                if (this.data is IPou)
                    return Icon_Function;
                return null;
            }
        }
        /// <summary>
        /// Uses the same type order as Icon, so the header and the icon always describe the same
        /// interpretation of Data.
        /// </summary>
        public string Header {
            get {
                if (this.data is ICsVar)
                    return ((ICsVar)this.data).Name;
                if (this.data is IPou)
                    return ((IPou)this.data).Name;
                return string.Empty;
            }
        }

    }
}
