/*
 * A value that Combine joins with another value, giving back an IContextValue.
 */
namespace Draverio.Common.Collection
{
    public interface IContextValue
    {
        IContextValue Combine(IContextValue that);
    }
}
