/*
 * Marks a member with an image name, handing the string to the ValueAttribute base constructor and
 * marking it as not for localization.
 */
namespace Renlerix.Enterprise.Infrastructure.Attributes
{
    using System.ComponentModel;

    public class ImageNameAttribute : ValueAttribute
    {
        public ImageNameAttribute([Localizable(false)] string imageName)
            : base(imageName)
        {
        }
    }
}
