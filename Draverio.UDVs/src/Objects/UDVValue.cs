/*
 * Reads and writes values tagged with a leading type name in parentheses, such as "(Int32)42".
 * Parsing finds the parenthesis that closes the first one, matches that head against known type
 * names without regard to case, and hands the rest to the matching UDVValue<X>.Parse. Writing
 * prefixes a value's text with the .NET name of its value type, which the parser accepts back.
 */
namespace Draverio.UDVs.Objects
{
    using Draverio.Common;
    using Draverio.Common.UDVs.Objects;
    using System;

    public abstract class UDVValue
    {
        public static IUDVValue? ParseWithTypeUnknown(string text)
        {
            if (text.StartsWith("("))
            {
                // deep counts open parentheses, starting at 1 for the leading one, and the loop
                // stops where it returns to 0. For "(Int32)42" that is index 6, the closing
                // parenthesis.
                var deep = 1;
                var index = 1;
                for (; index < text.Length; index++)
                {
                    switch (text[index])
                    {
                        case '(':
                            deep++;
                            break;
                        case ')':
                            deep--;
                            break;
                    }
                    if (deep == 0)
                        break;
                }
                // Without a balancing parenthesis, as in "(Int32", the loop runs off the end with
                // index equal to text.Length, and null is returned.
                if (index >= 0 && index < text.Length)
                {
                    var headstring = text.SafeSubE(0, index);
                    try
                    {
                        // The head is compared upper-cased, so "(Int32)", "(int32)" and "(INT)"
                        // all select int, and the text after the closing parenthesis, "42" in the
                        // example, is what Parse receives. A head not listed, such as "(Decimal)",
                        // gives null.
                        switch (headstring!.ToUpperInvariant())
                        {
                            case "(BOOL)":
                            case "(BOOLEAN)":
                                return UDVValue<bool>.Parse(text.SafeSub(index + 1)!);
                            case "(USHORT)":
                            case "(UINT16)":
                                return UDVValue<ushort>.Parse(text.SafeSub(index + 1)!);
                            case "(SHORT)":
                            case "(INT16)":
                                return UDVValue<short>.Parse(text.SafeSub(index + 1)!);
                            case "(UINT)":
                            case "(UINT32)":
                                return UDVValue<uint>.Parse(text.SafeSub(index + 1)!);
                            case "(INT)":
                            case "(INT32)":
                                return UDVValue<int>.Parse(text.SafeSub(index + 1)!);
                            case "(ULONG)":
                            case "(UINT64)":
                                return UDVValue<ulong>.Parse(text.SafeSub(index + 1)!);
                            case "(LONG)":
                            case "(INT64)":
                                return UDVValue<long>.Parse(text.SafeSub(index + 1)!);
                            case "(FLOAT)":
                            case "(SINGLE)":
                                return UDVValue<float>.Parse(text.SafeSub(index + 1)!);
                            case "(DOUBLE)":
                                return UDVValue<double>.Parse(text.SafeSub(index + 1)!);
                            case "(STRING)":
                                return UDVValue<string>.Parse(text.SafeSub(index + 1)!);
                            default:
                                return null;
                        }
                    }
                    catch(Exception ex)
                    {
                        // A Parse that throws is logged with its message and stack trace and
                        // becomes null, so callers see failure only as a null result.
                        App.Log.WriteLine(ex.Message);
                        App.Log.WriteLine(ex.StackTrace!);
                        return null;
                    }
                }
            }
            // Text not starting with '(' also yields null.
            return null;
        }

        public static string ToStringWithTypeUnknown(IUDVValue v)
        {
            // Each prefix, once upper-cased, matches a case label in ParseWithTypeUnknown, so text
            // written here reads back as the same value type.
            if (v is IUDVValue<bool>)
                return $"(Boolean){v}";
            else if (v is IUDVValue<ushort>)
                return $"(UInt16){v}";
            else if (v is IUDVValue<short>)
                return $"(Int16){v}";
            else if (v is IUDVValue<uint>)
                return $"(UInt32){v}";
            else if (v is IUDVValue<int>)
                return $"(Int32){v}";
            else if (v is IUDVValue<ulong>)
                return $"(UInt64){v}";
            else if (v is IUDVValue<long>)
                return $"(Int64){v}";
            else if (v is IUDVValue<float>)
                return $"(Single){v}";
            else if (v is IUDVValue<double>)
                return $"(Double){v}";
            else if (v is IUDVValue<string>)
                return $"(String){v}";
            // A value that is none of the listed types gets its plain text with no prefix, which
            // ParseWithTypeUnknown rejects unless that text itself opens with a known head.
            return v.ToString()!;
        }
    }
}
