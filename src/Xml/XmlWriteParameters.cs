/*
 * Writing options with the bit values 1 and 2, so None (0) sets neither option.
 */
namespace Renlerix.Enterprise.Infrastructure.Xml
{
	public enum XmlWriteParameters
	{
		None = 0,
		WriteConstructorProperties = 1,
		WriteAsCharacterData = 2,
	}
}
