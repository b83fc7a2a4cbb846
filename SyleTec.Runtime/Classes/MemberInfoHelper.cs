/*
 * Derives companion class names by appending a suffix to a class name; the private constructor
 * leaves only the static methods usable.
 */
using System.Data.SqlClient;

using SyleTec.Runtime.Database;
using SyleTec.Runtime.Utils;

namespace SyleTec.Runtime.Classes
{
    public sealed class MemberInfoHelper
    {
        private MemberInfoHelper()
        { }

        public static string CreateCollectionClassName(string aClassName)
        {
            // For example, "Order" becomes "OrderCollection" here and "OrderInfo" in
            // CreateInfoClassName.
            return string.Format("{0}Collection", aClassName);
        }

        public static string CreateInfoClassName(string aClassName)
        {
            return string.Format("{0}Info", aClassName);
        }
    }
}
