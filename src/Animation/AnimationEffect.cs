/*
 * Animation effect kinds: Roll is zero and the others are each a single bit.
 */
namespace Renlerix.Enterprise.Infrastructure.Animation
{
  public enum AnimationEffect
  {
    Roll = 0,
    Center = 16, 
    Slide = 262144, 
    Blend = 524288 
  }
}
