/*
 * Static logging entry points, one to clear and one to write a message. The private constructor
 * prevents instances.
 */
namespace SyleTec.Runtime.Utils
{
    public sealed class LogHelper
    {
        private LogHelper()
        {
        }
        public static void ClearLog()
        {

        }

        public static void WriteLog(string aMessage)
        {
        }

  
    }
	
}
