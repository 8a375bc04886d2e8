/*
 * Adds a display name, an image and an editor type to the settings contract for presentation.
 */
using System;
using System.ComponentModel;
using System.Drawing;
namespace Renlerix.Enterprise.Infrastructure.Settings
{
  public interface ISettingsBase : ISettings
  {
    string DisplayName { get; }
    Image Image { get; }
    System.Type EditorType { get; }
  }
}
