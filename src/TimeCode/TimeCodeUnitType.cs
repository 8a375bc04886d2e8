/*
 * Timecode parts: hours, minutes, seconds and frames, plus None for no unit.
 */
namespace Renlerix.Enterprise.Infrastructure.TimeCode
{
  public enum TimeCodeUnitType
  {
    None,
    Hours,
    Minutes,
    Seconds,
    Frames
  }
}
