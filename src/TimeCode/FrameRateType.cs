/*
 * Frame rates, each tagged with its rate by a FrameRate attribute; the enum numbers are not in
 * rate order, so _23 is 9 while _24 is 1.
 */
namespace Renlerix.Enterprise.Infrastructure.TimeCode
{
  public enum FrameRateType
  {
    [FrameRate(29.97)] _29_97 = 4,
    [FrameRate(23)] _23  = 9,
    [FrameRate(24)] _24  = 1,
    [FrameRate(25)] _25  = 2,
    [FrameRate(30)] _30  = 3,
    [FrameRate(48)] _48  = 5,
    [FrameRate(50)] _50  = 6,
    [FrameRate(59.94)] _59_94 = 8,
    [FrameRate(60)] _60 = 7,
    [FrameRate(100)] _100 = 10
  }
}
