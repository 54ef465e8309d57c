/*
 * Shows ExtensionCreatorCreator applied to a parameterless static method whose return type is
 * IExtensionCreator.
 */
namespace Draverio.Extensions.Interfaces
{
    public class ExtensionCreatorCreatorrExample
    {
        [ExtensionCreatorCreator]
        public static IExtensionCreator Create()
        {
            return null;
        }
    }
}
