/*
 * Choice between small and large icon sizes, with Small as zero.
 */
namespace Renlerix.Enterprise.Infrastructure.Windows
{
  public enum IconSize
  {
    Small,
    Large,
  }
}
