/*
 * Wraps one completion candidate for the function block editor: the candidate object, plus where
 * the typed text matched inside its display name. Icon, Header and Description check the wrapped
 * object's interface type on each read. From that type they pick a shared frozen icon, a display
 * name and an optional description. One item type can therefore hold arguments, functions,
 * keywords, defines, input keys, ladder items, Modbus entries or image blocks. The static
 * constructor loads the icons once, before any item is used.
 */
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.PlsBlocks;
using Draverio.Common.Programs.Values;
using System;

namespace Draverio.View.Programs.FuncBlocks.Completes
{
    /// <summary>
    /// Event data carrying a single object payload, returned unchanged through Data.
    /// </summary>
    public class CodeCompleteEventArgs : EventArgs
    {
        public CodeCompleteEventArgs(object _data)
        {
            this.data = _data;
        }

        private object data;

        public object Data { get { return this.data; } }
    }

    /// <summary>
    /// 補完アイテム。
    /// </summary>
    public class CodeCompleteItem
    {
        public static System.Windows.Media.ImageSource Icon_Default;
        public static System.Windows.Media.ImageSource Icon_Keyword;
        public static System.Windows.Media.ImageSource Icon_Variable;
        /// <summary>
        /// Modbus entries and image blocks have no image of their own; both aliases return
        /// Icon_Variable, so replacing that icon changes them too.
        /// </summary>
        public static System.Windows.Media.ImageSource Icon_Modbus { get { return Icon_Variable; } }
        public static System.Windows.Media.ImageSource Icon_Define;
        public static System.Windows.Media.ImageSource Icon_Function;
        public static System.Windows.Media.ImageSource Icon_DxfImage { get { return Icon_Variable; } }

        static CodeCompleteItem()
        {
            // These pack URIs must exist in the Draverio.View assembly. If one fails to load, the
            // static constructor throws and the whole class becomes unusable.
            Icon_Default = new System.Windows.Media.Imaging.BitmapImage(new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/FuncBlock/Default.png")));
            Icon_Keyword = new System.Windows.Media.Imaging.BitmapImage(new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/FuncBlock/Keyword.png")));
            Icon_Variable = new System.Windows.Media.Imaging.BitmapImage(new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/FuncBlock/Variable.png")));
            Icon_Define = new System.Windows.Media.Imaging.BitmapImage(new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/FuncBlock/Define.png")));
            Icon_Function = new System.Windows.Media.Imaging.BitmapImage(new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/FuncBlock/Function.png")));

            // Freezing makes each bitmap immutable, so one static instance can be shared by every
            // item and across threads.
            Icon_Default.Freeze();
            Icon_Keyword.Freeze();
            Icon_Variable.Freeze();
            Icon_Define.Freeze();
            Icon_Function.Freeze();
        }

        /// <summary>
        /// 補完アイテムを作成する。
        /// </summary>
        public CodeCompleteItem(object _data, int _hitstart, int _hitlength)
        {
            this.data = _data;
            // hitstart and hitlength locate the matched text inside Header, in characters; the
            // view uses them to split the header into plain and heavy parts.
            this.hitstart = _hitstart;
            this.hitlength = _hitlength;
        }

        /// <summary>
        /// データ。
        /// </summary>
        private object data;
        /// <summary>
        /// ヒット開始位置。
        /// </summary>
        private int hitstart;
        /// <summary>
        /// ヒット文字列長。
        /// </summary>
        private int hitlength;

        public object Data { get { return this.data; } }
        public int HitStart { get { return this.hitstart; } }
        public int HitLength { get { return this.hitlength; } }

        public System.Windows.Media.ImageSource Icon
        {
            get
            {
                // Checks run top to bottom and the first matching interface wins, so an object
                // implementing several of these gets the icon of the earliest one; an unrecognized
                // type yields null and shows no icon.
                if (this.data is IFuncArg)
                    return Icon_Variable;

                if (this.data is IFuncStructMember)
                    return Icon_Variable;

                if (this.data is IFunc)
                    return Icon_Function;

                if (this.data is IFuncKeyword)
                    return Icon_Keyword;

                if (this.data is IFuncDefault)
                    return Icon_Default;

                if (this.data is IFuncDefine)
                    return Icon_Define;

                if (this.data is IValInputKey)
                    return Icon_Variable;

                if (this.data is ILadUnitType)
                    return Icon_Function;

                if (this.data is ILad)
                    return Icon_Function;

                if (this.data is IModbus)
                    return Icon_Modbus;
                
                if (this.data is ISDOModbus)
                    return Icon_Modbus;

                if (this.data is IPlsBlockImage)
                    return Icon_DxfImage;

                return null;
            }
        }

        public string Header
        {
            get
            {
                // Same order as Icon; arguments and struct members show CName while the other
                // kinds show Name, and unknown types give an empty string.
                if (this.data is IFuncArg)
                    return ((IFuncArg)this.data).CName;

                if (this.data is IFuncStructMember)
                    return ((IFuncStructMember)this.data).CName;

                if (this.data is IFunc)
                    return ((IFunc)this.data).Name;

                if (this.data is IFuncKeyword)
                    return ((IFuncKeyword)this.data).Name;

                if (this.data is IFuncDefault)
                    return ((IFuncDefault)this.data).Name;

                if (this.data is IFuncDefine)
                    return ((IFuncDefine)this.data).Name;

                if (this.data is IValInputKey)
                {
                    var ik = ((IValInputKey)this.data);
                    // An input key without Info has nothing to show, so the header is empty
                    // instead of reading through a null Info.
                    if (ik.Info == null)
                        return string.Empty;

                    return ik.Info.Label;
                }

                if (this.data is ILadUnitType)
                    return ((ILadUnitType)this.data).Name;

                if (this.data is ILad)
                    return ((ILad)this.data).Name;

                if (this.data is IModbus)
                    return ((IModbus)this.data).Name;

                if (this.data is ISDOModbus)
                    return ((ISDOModbus)this.data).Name;

                if (this.data is IPlsBlockImage)
                    return ((IPlsBlockImage)this.data).Name;

                return string.Empty;
            }
        }

        public string Description
        {
            get
            {
                // Only input keys and ladder unit types carry a description; every other kind
                // returns an empty string.
                if (this.data is IValInputKey)
                {
                    var ik = ((IValInputKey)this.data);
                    if (ik.Info == null)
                        return string.Empty;
                    // Data type and comment are joined by one space; for example type INT with
                    // comment speed gives "INT speed", and an empty comment leaves a trailing
                    // space.
                    return string.Format("{0} {1}", ik.Info.DataTypeFromUser, ik.Info.Comment);
                }

                if (this.data is ILadUnitType)
                    return ((ILadUnitType)this.data).Description;

                return string.Empty;
            }
        }
    }
}
