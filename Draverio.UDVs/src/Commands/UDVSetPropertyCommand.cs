/*
 * An undoable edit that sets one property of a UDV object, chosen by Enum_UDVObjectProperty, to a
 * value of type T. The constructor reads the current value as OldValue and stores the requested
 * NewValue without applying it. Redo then writes NewValue and Undo writes OldValue, both through
 * SetCurrentValue. GetCurrentValue and SetCurrentValue map each property to the object itself or
 * to its IUDVLine or IUDVArc view. T must therefore match that property's type: Rect, bool or
 * IUDVValue<float>.
 */
using Draverio.Common.UDVs.Commands;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;
using System;
using System.Windows;

namespace Draverio.UDVs.Commands
{
    /// <summary>
    /// UDVオブジェクトのプロパティを設定するコマンド
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class UDVSetPropertyCommand<T> : UDVEditCommand , IUDVSetPropertyCommand<T>
        
    {

        #region フィールド
        /// <summary>
        /// UDVオブジェクト
        /// </summary>
        protected IUDVObject obj;

        /// <summary>
        /// プロパディ列挙
        /// </summary>
        protected Enum_UDVObjectProperty property;

        /// <summary>
        /// 古い値
        /// </summary>
        private T oldvalue;

        /// <summary>
        /// 新しい値
        /// </summary>
        private T newvalue;

        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_screen"></param>
        /// <param name="_obj"></param>
        /// <param name="_property"></param>
        /// <param name="_newvalue"></param>
        public UDVSetPropertyCommand(UDVScreen _screen, IUDVObject _obj, Enum_UDVObjectProperty _property , T _newvalue) : base(_screen)
        {
            // obj and property must be set before GetCurrentValue runs, because it reads them
            // through Object and Property.
            obj = _obj;
            property = _property;
            // The old value is captured when the command is built, so the command has to be
            // created before the object is changed.
            oldvalue = GetCurrentValue();
            newvalue = _newvalue;
        }
        #endregion

        #region プロパティ

        /// <summary>
        /// UDVオブジェクト
        /// </summary>
        public IUDVObject Object => obj;

        /// <summary>
        /// プロパティ列挙
        /// </summary>
        public Enum_UDVObjectProperty Property => property;

        /// <summary>
        /// 古い値
        /// </summary>
        public T OldValue 
        {
            get
            {
                return oldvalue;
            }
            set
            {
                oldvalue = value;
            }
        }

        /// <summary>
        /// 新しい値
        /// </summary>
        public T NewValue
        {
            get
            {
                return newvalue;
            }
            set
            {
                newvalue = value;
            }
        }
        /// <summary>
        /// Through the non-generic interface, a value that is not a T is stored as default(T)
        /// instead of throwing. For example, a boxed int given to a command with T float becomes 0.
        /// </summary>
        object IUDVSetPropertyCommand.OldValue 
        {
            get =>OldValue;
            set=> OldValue = value is T ? (T)value : default(T); 
        }

        object IUDVSetPropertyCommand.NewValue 
        {
            get => NewValue; 
            // Same conversion as OldValue: a wrong-typed or null value becomes default(T).
            set => NewValue = value is T ? (T)value : default(T);
        }

        #endregion

        #region メソッド
        /// <summary>
        /// 現在のプロパティを取得します。
        /// </summary>
        protected T GetCurrentValue()
        {
            // Line and arc properties are read with 'as', so an object lacking that interface
            // gives null, which a reference-type T receives as null. Properties with no case give
            // default(T).
            switch(Property)
            {
                case Enum_UDVObjectProperty.Rect:
                    // The double cast through object throws InvalidCastException when T is not the
                    // property's own type, here Rect.
                    return (T)(object)Object.Rect;
                case Enum_UDVObjectProperty.SizeToContent:
                    return (T)(object)Object.SizeToContent;
                case Enum_UDVObjectProperty.X0:
                    return (T)(object)(Object as IUDVLine)?.X0;
                case Enum_UDVObjectProperty.X1:
                    return (T)(object)(Object as IUDVLine)?.X1;
                case Enum_UDVObjectProperty.Y0:
                    return (T)(object)(Object as IUDVLine)?.Y0;
                case Enum_UDVObjectProperty.Y1:
                    return (T)(object)(Object as IUDVLine)?.Y1;
                case Enum_UDVObjectProperty.CX:
                    return (T)(object)(Object as IUDVArc)?.CX;
                case Enum_UDVObjectProperty.CY:
                    return (T)(object)(Object as IUDVArc)?.CY;
                case Enum_UDVObjectProperty.RX:
                    return (T)(object)(Object as IUDVArc)?.RX;
                case Enum_UDVObjectProperty.RY:
                    return (T)(object)(Object as IUDVArc)?.RY;
                case Enum_UDVObjectProperty.StartAngle:
                    return (T)(object)(Object as IUDVArc)?.StartAngle;
                case Enum_UDVObjectProperty.EndAngle:
                    return (T)(object)(Object as IUDVArc)?.EndAngle;
                default:
                    return default(T);
            }
        }

        /// <summary>
        /// 現在のプロパティへ設定を行います。
        /// </summary>
        protected void SetCurrentValue(T value)
        {
            // The setter uses direct casts, so a line property on a non-line object, or a value of
            // the wrong type, throws InvalidCastException. Properties with no case are silently
            // ignored.
            switch (Property)
            {
                case Enum_UDVObjectProperty.Rect:
                    Object.Rect = (Rect)(object)value;
                    break;
                case Enum_UDVObjectProperty.SizeToContent:
                    Object.SizeToContent = (bool)(object)value;
                    break;
                // X0, X1, Y0 and Y1 need the object to be an IUDVLine and the value to be an
                // IUDVValue<float>.
                case Enum_UDVObjectProperty.X0:
                    ((IUDVLine)(object)Object).X0 = (IUDVValue<float>)(object)value;
                    break;
                case Enum_UDVObjectProperty.X1:
                    ((IUDVLine)(object)Object).X1 = (IUDVValue<float>)(object)value;
                    break;
                case Enum_UDVObjectProperty.Y0:
                    ((IUDVLine)(object)Object).Y0 = (IUDVValue<float>)(object)value;
                    break;
                case Enum_UDVObjectProperty.Y1:
                    ((IUDVLine)(object)Object).Y1 = (IUDVValue<float>)(object)value;
                    break;
                // CX through EndAngle need an IUDVArc and an IUDVValue<float>.
                case Enum_UDVObjectProperty.CX:
                    ((IUDVArc)(object)Object).CX = (IUDVValue<float>)(object)value;
                    break;
                case Enum_UDVObjectProperty.CY:
                    ((IUDVArc)(object)Object).CY = (IUDVValue<float>)(object)value;
                    break;
                case Enum_UDVObjectProperty.RX:
                    ((IUDVArc)(object)Object).RX = (IUDVValue<float>)(object)value;
                    break;
                case Enum_UDVObjectProperty.RY:
                    ((IUDVArc)(object)Object).RY = (IUDVValue<float>)(object)value;
                    break;
                case Enum_UDVObjectProperty.StartAngle:
                    ((IUDVArc)(object)Object).StartAngle = (IUDVValue<float>)(object)value;
                    break;
                case Enum_UDVObjectProperty.EndAngle:
                    ((IUDVArc)(object)Object).EndAngle = (IUDVValue<float>)(object)value;
                    break;
            }
        }

        /// <summary>
        /// Undo
        /// </summary>
        public override void Undo()
        { 
            // Writes back the value captured in the constructor, or whatever was later assigned to
            // OldValue.
            SetCurrentValue(OldValue);
        }

        /// <summary>
        /// Redo
        /// </summary>
        public override void Redo()
        {
            SetCurrentValue(NewValue);
        }
        #endregion
    }
}
