/*
 * Wraps user32 SendMessage in a public static method that passes its four arguments unchanged and
 * returns the result; the private constructor blocks instantiation.
 */
using System.Runtime.InteropServices;

namespace SyleTec.Runtime.Utils
{
	public sealed class Win32Helper
	{
		[DllImport("user32", CharSet=CharSet.Auto)]
		private static extern int SendMessage(HandleRef aHandleRef, int aMessage, int aWParam, int aLParam);

		private Win32Helper()
		{
		}

		public static int SendWindowsMessage(HandleRef aHandleRef, int aMessage, int aWParam, int aLParam)
		{
			return SendMessage(aHandleRef, aMessage, aWParam, aLParam);
		}
	}
}
