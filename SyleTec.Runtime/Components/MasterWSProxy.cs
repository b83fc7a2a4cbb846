/*
 * SOAP client proxy whose single web method, RemoteAction, exchanges binary-serialized request and
 * response objects as base64 byte arrays. Each call builds a RemoteRequest through its factory
 * methods and turns it into bytes with ObjectHelper. It then sends the bytes through RemoteAction
 * and casts the deserialized reply to the expected type. The derived designer proxy adds provider
 * queries on the same path.
 */
using System;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.ComponentModel;
using System.Windows.Forms;

using SyleTec.Runtime.Utils;
using SyleTec.Runtime.Classes;


namespace SyleTec.Runtime.Components
{

  [WebServiceBinding(Name = "ServiceSoap", Namespace = "http://tempuri.org/")]
  [ToolboxItem(false)]
  public class MasterWSProxy : SoapHttpClientProtocol, IMasterWSProxy
  {
    public MasterWSProxy()
    {
    }

    /// <summary>
    /// Url is copied only when non-blank, so a blank connection Url leaves the proxy's Url as it
    /// was. Timeout is copied in every case.
    /// </summary>
    public MasterWSProxy(IRemoteConnection aConnection)
    {
      if (aConnection.Url.Trim() != "") // an empty Url is reported by TestConnection
        this.Url = aConnection.Url;
      this.Timeout = aConnection.TimeOut;
    }
              

    /// <summary>
    /// Returns true only when the server answers the test request with true. Any failure is caught,
    /// its message stored in aErrorMessage, and false returned. This covers a blank Url, a
    /// transport error and a reply that is not a bool.
    /// </summary>
    public bool TestConnection(ref string aErrorMessage)
    {
      try
      {
        if( Url.Trim() == "" )
          throw new SyleTecException("Webservice URL is not set.");

        byte[] request = ObjectHelper.ObjectToByteArray(RemoteRequest.CreateTestConnectionRequest());
        return (bool)ObjectHelper.ByteArrayToObject(this.RemoteAction(request));
      }
      catch(Exception ex)
      {
        aErrorMessage = ex.Message;
        return false;
      }
    }

    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RemoteAction", RequestNamespace = "http://tempuri.org/" , ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")]
    public byte[] RemoteAction([System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] aRemoteRequest)
    {
      // Invoke sends the byte array under the RemoteAction SOAP operation and returns the reply
      // parts in order; the first part is the serialized response.
      object[] results = this.Invoke("RemoteAction", new object[] {
                                                                    aRemoteRequest});
      return ((byte[])(results[0]));
    }

    #region IMasterWSProxy Members
    /// <summary>
    /// Explicit interface members that forward to the base protocol's Url and Timeout, so callers
    /// holding only IMasterWSProxy can read and set them.
    /// </summary>
    string IMasterWSProxy.Url
    {
      get{return this.Url;}
      set{this.Url = value;}
    }

    int IMasterWSProxy.Timeout
    {
      get{return this.Timeout;}
      set{this.Timeout = value;}
    }
    #endregion
  }

  [WebServiceBinding(Name="ServiceSoap", Namespace="http://tempuri.org/")]
  [global::System.Diagnostics.DebuggerStepThroughAttribute()]

  public class DesignerWSProxy : MasterWSProxy
  {
    public DesignerWSProxy(){}
    public DesignerWSProxy(IRemoteConnection aConnection) : base(aConnection){}

    public DataProviderDescriptionCollection GetProviderDescriptions()
    {
      try
      {
        byte[] request = ObjectHelper.ObjectToByteArray(RemoteRequest.CreateProviderDescriptionsRequest());
        return (DataProviderDescriptionCollection)ObjectHelper.ByteArrayToObject(base.RemoteAction(request));
      }
      catch(Exception ex)
      {
        // Any failure, whether from transport, deserialization or the cast, is rethrown as a
        // SyleTecException carrying only the original message.
        throw new SyleTecException(ex.Message);
      }
    }

    public ProviderDetails GetProviderDetails(ProviderDescription aProvider)
    {
      try
      {
        LogHelper.WriteLog("ProviderDesc Class: " + aProvider.ClassName);
        LogHelper.WriteLog("ProviderDesc Assembly: " + aProvider.AssemblyName);
        LogHelper.WriteLog("ProviderDesc Assembly2: " + aProvider.AssemblyFullName);
        LogHelper.WriteLog("ProviderDesc Provider: " + aProvider.ProviderName);
        byte[] request = ObjectHelper.ObjectToByteArray(RemoteRequest.CreateProviderDetailsRequest(aProvider));
        return (ProviderDetails)ObjectHelper.ByteArrayToObject(base.RemoteAction(request));
      }
      catch(Exception ex)
      {
        // The message box blocks until it is dismissed, and only then is the SyleTecException
        // thrown.
        MessageBox.Show(ex.Message);
        throw new SyleTecException(ex.Message);
      }
    }
  }
}
