using System.ComponentModel;
using System.Drawing;

using SyleTec.Runtime.Components;
using SyleTec.Runtime.Classes;
using SyleTec.Design;

namespace SyleTec
{
	/// <summary>
	/// Defines a connection to the remote WebService (Server).
	/// </summary>
	[ToolboxItem(true)]
	[Description( "Component to connect a client to a WebService. Used by the ClientProvider." )]
	[Designer( typeof(RemoteConnectionDesigner) )]
	[ToolboxBitmap( typeof( SyleTec.RemoteConnection ), "RemoteConnectionIcon.png" )]
	public class RemoteConnection : Component, IRemoteConnection, IRemoteConnectionInternal
	{
		#region Fields

		private string url			= "";
		/// <summary>
		/// The default timeout is 8000 milliseconds.
		/// </summary>
		private int timeOut 		= 8000;
		
		private bool dirty			= false;
		private IDataProviderWSProxy proxy;
		
		#endregion

		#region Properties

		/// <summary>
		/// The URL the client connects to to connect to the Server.
		/// </summary>
		public string Url
		{
			get { return url; }
			set
			{
				// The flag is raised only when the value actually differs from the current one.
				dirty	= dirty || url != value;
				url		= value;
			}
		}

		/// <summary>
		/// The number of milliseconds to wait for a response to a request before the Client
		/// timeouts.
		/// </summary>
		public int TimeOut
		{
			get { return timeOut; }
			set
			{
				dirty		= dirty || timeOut != value;
				timeOut		= value;
			}
		}

		IDataProviderWSProxy IRemoteConnectionInternal.Proxy
		{
			get
			{
				// The proxy is created on first access and marked dirty, so the URL and timeout
				// are applied to it straight away.
				if( proxy == null )
				{
					proxy	= DesignerWSProxyHelper.CreateDataProviderWSProxy( this );				
					dirty	= true;
				}
				
				// With a blank URL the settings are not applied, and the proxy keeps the URL it
				// was created with.
				if( dirty && url.Trim() != "" )
				{
					proxy.Url		= url;
					proxy.Timeout	= timeOut;
				}
				return proxy;
			}
		}

		#endregion
		
		#region Methods

		/// <summary>
		/// Tests the connection to the remote server. Returns true if a connection to the remote
		/// server could be established - otherwise false. A SoapException is thrown
		/// should there be a fault in the soap-serialization. (Typically because the server version
		/// is not the same as the client version; the object representation on the client is different
		/// from that of the server - or because the proxy query on the client using an outdated proxy-dll
		/// or by using an outdated server url.)
		/// </summary>
		public bool TestConnection( ref string aErrorMessage )
		{
			// Goes through Proxy, so this call creates and configures the proxy if needed.
			return ((IRemoteConnectionInternal)this).Proxy.TestConnection( ref aErrorMessage );
		}

		#endregion
	}
}
