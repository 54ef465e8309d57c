/*
 * Empty marker attribute, applied in ExtensionCreatorCreatorrExample to a static IExtensionCreator
 * factory method.
 */
using System;

namespace Draverio.Extensions.Interfaces
{
    public class ExtensionCreatorCreatorAttribute:Attribute
    {
    }
}
