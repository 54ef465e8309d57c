/*
 * Exposes a reflected plugin property, held as an untyped object, through a typed IUDVValue<T>
 * view. Reads take the stored object and coerce it to T. They use it directly when its runtime
 * type fits, and otherwise go through a UDVConvert chosen by that runtime type. Writes run on the
 * member's Dispatcher and coerce T the other way, chosen by the PropertyInfo's declared type,
 * before storing into the untyped Value. Clone copies the plugin, object, property and current
 * value on the same dispatcher.
 */
namespace Draverio.UDVs.Objects
{
    using Draverio.Common.UDVs.Objects;
    using System.Reflection;
    using System.Windows.Threading;

    /// <summary>
    /// The typed members are explicit interface implementations, so inside this class a bare Value
    /// names the inherited untyped property; the T view is reached only through the interface.
    /// </summary>
    public class UDVPluginObjectMember<T> : UDVPluginObjectMember, IUDVPluginObjectMember<T>
    {
        T IUDVValue<T>.Value
        {
            get
            {
                var value = this.Value;
                // A null stored value maps to null for object and to an empty string for string,
                // so typed string readers get no null. Any other T gets its default, e.g. 0 for
                // int or false for bool.
                if (value == null)
                {
                    if (typeof(T) == typeof(object))
                        return (T)(object)null!;
                    else if (typeof(T) == typeof(string))
                        return (T)(object)string.Empty;
                    return default;
                }
                else if (typeof(T).IsAssignableFrom(value.GetType()))
                {
                    return (T)value;
                }
                else if (value is string)
                {
                    // Each branch below unboxes to the exact runtime type and hands it to
                    // UDVConvert with that type as source, so the conversion sees, say, a ushort
                    // rather than an object.
                    return new UDVConvert<string, T>
                    {
                        Source = new UDVValue<string> { Value = value.ToString()! }
                    }.Value;
                }
                else if (value is char c)
                {
                    return new UDVConvert<char, T>
                    {
                        Source = new UDVValue<char>() { Value = c },
                    }.Value;
                }
                else if (value is byte b)
                {
                    return new UDVConvert<byte, T>
                    {
                        Source = new UDVValue<byte>() { Value = b },
                    }.Value;
                }
                else if (value is sbyte sb)
                {
                    return new UDVConvert<sbyte, T>
                    {
                        Source = new UDVValue<sbyte>() { Value = sb },
                    }.Value;
                }
                else if (value is ushort us)
                {
                    return new UDVConvert<ushort, T>
                    {
                        Source = new UDVValue<ushort>() { Value = us },
                    }.Value;
                }
                else if (value is short s)
                {
                    return new UDVConvert<short, T>
                    {
                        Source = new UDVValue<short>() { Value = s },
                    }.Value;
                }
                else if (value is uint ui)
                {
                    return new UDVConvert<uint, T>
                    {
                        Source = new UDVValue<uint>() { Value = ui },
                    }.Value;
                }
                else if (value is int i)
                {
                    return new UDVConvert<int, T>
                    {
                        Source = new UDVValue<int>() { Value = i },
                    }.Value;
                }
                else if (value is ulong ul)
                {
                    return new UDVConvert<ulong, T>
                    {
                        Source = new UDVValue<ulong>() { Value = ul },
                    }.Value;
                }
                else if (value is long l)
                {
                    return new UDVConvert<long, T>
                    {
                        Source = new UDVValue<long>() { Value = l },
                    }.Value;
                }
                else if (value is float f)
                {
                    return new UDVConvert<float, T>
                    {
                        Source = new UDVValue<float>() { Value = f },
                    }.Value;
                }
                else if (value is double d)
                {
                    return new UDVConvert<double, T>
                    {
                        Source = new UDVValue<double>() { Value = d },
                    }.Value;
                }
                // bool and any runtime type not listed above reach here and are converted from
                // object.
                return new UDVConvert<object, T>
                {
                    Source = new UDVValue<object> { Value = value },
                }.Value;
            }
            set
            {
                // Dispatcher.Invoke blocks the caller until the lambda has run on the dispatcher
                // thread, so the store has happened, or been skipped, by the time the setter
                // returns.
                this.Dispatcher.Invoke(() =>
                {
                    // The branches key on the declared property type, not on T. A value assignable
                    // to that type is stored directly; otherwise it goes through UDVConvert<T, X>
                    // for string, char, the integer types, float, double or bool. Enums take a
                    // non-string through long and Enum.ToObject, so 3 gives the enum value 3 even
                    // if no member has that value. A declared type outside this list leaves the
                    // stored value unchanged.
                    var p = PropertyInfo;
                    // Without a PropertyInfo there is no declared type to convert to, so the write
                    // is dropped.
                    if (p == null)
                        return;
                    else if (value == null)
                    {
                        // Null is stored only for object or string properties and ignored for
                        // every other declared type. For a non-nullable value-type T this branch
                        // is never reached, since such a value never equals null.
                        if (p.PropertyType == typeof(object))
                            Value = value;
                        else if (p.PropertyType == typeof(string))
                            Value = value;
                    }
                    else if (p.PropertyType.IsAssignableFrom(value.GetType()))
                        Value = value;
                    else if (p.PropertyType == typeof(string))
                        Value = new UDVConvert<T, string>
                        {
                            Source = new UDVValue<T>() { Value = value },
                        }.Value;
                    else if (p.PropertyType == typeof(char))
                        Value = new UDVConvert<T, char>
                        {
                            Source = new UDVValue<T>() { Value = value },
                        }.Value;
                    else if (p.PropertyType == typeof(byte))
                        Value = new UDVConvert<T, byte>
                        {
                            Source = new UDVValue<T>() { Value = value },
                        }.Value;
                    else if (p.PropertyType == typeof(sbyte))
                        Value = new UDVConvert<T, sbyte>
                        {
                            Source = new UDVValue<T>() { Value = value },
                        }.Value;
                    else if (p.PropertyType == typeof(ushort))
                        Value = new UDVConvert<T, ushort>
                        {
                            Source = new UDVValue<T>() { Value = value },
                        }.Value;
                    else if (p.PropertyType == typeof(short))
                        Value = new UDVConvert<T, short>
                        {
                            Source = new UDVValue<T>() { Value = value },
                        }.Value;
                    else if (p.PropertyType == typeof(uint))
                        Value = new UDVConvert<T, uint>
                        {
                            Source = new UDVValue<T>() { Value = value },
                        }.Value;
                    else if (p.PropertyType == typeof(int))
                        Value = new UDVConvert<T, int>
                        {
                            Source = new UDVValue<T>() { Value = value },
                        }.Value;
                    else if (p.PropertyType == typeof(ulong))
                        Value = new UDVConvert<T, ulong>
                        {
                            Source = new UDVValue<T>() { Value = value },
                        }.Value;
                    else if (p.PropertyType == typeof(long))
                        Value = new UDVConvert<T, long>
                        {
                            Source = new UDVValue<T>() { Value = value },
                        }.Value;
                    else if (p.PropertyType == typeof(float))
                        Value = new UDVConvert<T, float>
                        {
                            Source = new UDVValue<T>() { Value = value },
                        }.Value;
                    else if (p.PropertyType == typeof(double))
                        Value = new UDVConvert<T, double>
                        {
                            Source = new UDVValue<T>() { Value = value },
                        }.Value;
                    else if (p.PropertyType == typeof(bool))
                        Value = new UDVConvert<T, bool>
                        {
                            Source = new UDVValue<T>() { Value = value },
                        }.Value;
                    else if (p.PropertyType.IsEnum)
                    {
                        // A name that names no member leaves the value unchanged.
                        if (!(value is string es))
                            Value = System.Enum.ToObject(p.PropertyType, new UDVConvert<T, long>
                            {
                                Source = new UDVValue<T>() { Value = value },
                            }.Value);
                        else if (System.Enum.TryParse(p.PropertyType, es, out object ev))
                            Value = ev;
                    }
                });
            }
        }

        /// <summary>
        /// The override builds a UDVPluginObjectMember&lt;T&gt;, which carries this interface, so
        /// the as-cast hands back that clone typed as IUDVValue&lt;T&gt;.
        /// </summary>
        IUDVValue<T> IUDVValue<T>.Clone() => Clone() as IUDVValue<T>;

        /// <summary>
        /// Built inside Dispatcher.Invoke so that Value is read on the dispatcher thread. The copy
        /// shares the same Plugin, PluginObject and PropertyInfo references and receives the value
        /// read through the original's Value.
        /// </summary>
        public override IUDVValue Clone() => Dispatcher.Invoke(() => new UDVPluginObjectMember<T>
        {
            Plugin = Plugin,
            PluginObject = PluginObject,
            PropertyInfo = PropertyInfo,
            Value = Value,
        });
    }
}
