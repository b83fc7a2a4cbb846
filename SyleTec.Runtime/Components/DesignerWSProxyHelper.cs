/*
 * Factory that creates a DataProviderWSProxy for a connection and returns it as
 * IDataProviderWSProxy. Callers depend only on the interface and never name the concrete proxy
 * class.
 */
using System.Web.Services;
using System.Web.Services.Description;

using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml.Serialization;
using System.Drawing.Design;
using System.CodeDom;
using SyleTec.Runtime.Classes;

namespace SyleTec.Runtime.Components
{
    public class DesignerWSProxyHelper
    {
        public static IDataProviderWSProxy CreateDataProviderWSProxy(IRemoteConnection aConnection)
        {
            return new DataProviderWSProxy(aConnection);
        }
    }

}
