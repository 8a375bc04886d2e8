namespace Renlerix.Enterprise.Infrastructure.Windows
{
	/// <summary>
	/// Windows message constants used with User32.SendMessage.
	/// </summary>
	public static class Custom
	{
		public const int HWND_BROADCAST = 0xFFFF;
		public const int WM_FONTCHANGE = 0x001D;
	}
}
