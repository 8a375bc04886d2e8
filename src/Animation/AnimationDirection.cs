/*
 * Direction values for animations, each set to a distinct power of two.
 */
namespace Renlerix.Enterprise.Infrastructure.Animation
{
  public enum AnimationDirection
  {
    Right = 1,
    Left = 2,
    Down = 4,
    Up = 8
  }
}
