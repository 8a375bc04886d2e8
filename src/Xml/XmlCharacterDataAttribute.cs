/*
 * An attribute with no members or arguments, so only its presence on a target can be detected.
 */
namespace Renlerix.Enterprise.Infrastructure.Xml
{
    using System;

    public class XmlCharacterDataAttribute : Attribute
    {
    }
}
