/*
 * Client proxy for data-provider calls. Every call travels as an opaque byte array through the
 * inherited RemoteAction. Each method builds a request with RemoteRequest, serializes it with
 * ObjectHelper.ObjectToByteArray and sends it. It then deserializes the reply and casts it to the
 * package type that method expects. The Url and Timeout members of IMasterWSProxy are implemented
 * explicitly and forward to the base class, so both views share one setting.
 */
using System;
using System.Web.Services;
using System.Windows.Forms.Design;
using System.Web.Services.Description;
using System.Diagnostics;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Drawing.Design;
using System.CodeDom;
using SyleTec.Runtime.Classes;
using SyleTec.Runtime.Utils;

namespace SyleTec.Runtime.Components
{
    [DebuggerStepThrough()]
    [WebServiceBinding(Name = "ServiceSoap", Namespace = "http://tempuri.org/")]
    [ToolboxItem(false)]
    public class DataProviderWSProxy : MasterWSProxy, IDataProviderWSProxy, IMasterWSProxy
    {
        /// <remarks/>
        public DataProviderWSProxy(IRemoteConnection aConnection)
            : base(aConnection)
        {
        }

        /// <remarks/>
        public RemoteMemberInfoPackage GetObject(ProviderDescription aProvider, object[] aParameters, Guid aScenarioId)
        {
            // Get requests carry the provider description, the scenario id and the positional
            // parameter values.
            byte[] inValue = ObjectHelper.ObjectToByteArray(RemoteRequest.CreateGetDataObjectRequest(aProvider, aScenarioId, aParameters));
            // If the reply deserializes to a different type, the cast throws InvalidCastException.
            return (RemoteMemberInfoPackage)ObjectHelper.ByteArrayToObject(RemoteAction(inValue));
        }

        /// <remarks/>
        public RemoteMemberInfoPackageCollection GetObjectCollection(ProviderDescription aProvider, object[] aParameters, Guid aScenarioId)
        {
            byte[] inValue = ObjectHelper.ObjectToByteArray(RemoteRequest.CreateGetDataObjectCollectionRequest(aProvider, aScenarioId, aParameters));
            return (RemoteMemberInfoPackageCollection)ObjectHelper.ByteArrayToObject(RemoteAction(inValue));
        }
        /// <remarks/>
        public RemoteMemberInfoPackage SetObject(ProviderDescription aProvider, RemoteMemberInfoPackage aObjectToUpdate)
        {
            // The caller receives whatever package the reply contains, not the aObjectToUpdate
            // instance it passed in.
            byte[] inValue = ObjectHelper.ObjectToByteArray(RemoteRequest.CreateSetDataObjectRequest(aProvider, aObjectToUpdate));
            return (RemoteMemberInfoPackage)ObjectHelper.ByteArrayToObject(RemoteAction(inValue));
        }

        /// <remarks/>
        public RemoteMemberInfoPackageCollection SetObjectCollection(ProviderDescription aProvider, RemoteMemberInfoPackageCollection aCollection)
        {
            byte[] inValue = ObjectHelper.ObjectToByteArray(RemoteRequest.CreateSetDataObjectCollectionRequest(aProvider, aCollection));
            return (RemoteMemberInfoPackageCollection) ObjectHelper.ByteArrayToObject(RemoteAction(inValue));
        }

        /// <summary>
        /// This explicit implementation is reachable only through an IMasterWSProxy reference. It
        /// reads and writes the same base.Url as direct use of the class.
        /// </summary>
        string IMasterWSProxy.Url
        {
            get
            {
                return base.Url;
            }
            set
            {
                base.Url = value;
            }
        }

        /// <summary>
        /// Forwards to base.Timeout in the same way, so the interface and the class never hold
        /// different values.
        /// </summary>
        int IMasterWSProxy.Timeout
        {
            get
            {
                return base.Timeout;
            }
            set
            {
                base.Timeout = value;
            }
        }
    }
}
