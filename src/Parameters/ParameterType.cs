/*
 * Kinds of parameter value: string, boolean, double, integer and date-time.
 */
namespace Renlerix.Enterprise.Infrastructure.Parameters
{
  public enum ParameterType
  {
    String,
    Bool,
    Double,
    Integer,
    DateTime,
  }
}
