/*
 * Web service whose single web method, RemoteAction, passes a request's bytes to the static
 * ServerProvider.HandleRequest and returns the bytes it gives back. The constructor runs
 * InitializeComponent, which creates the ServerProvider component with a fixed Id. Dispose
 * disposes the components container when disposing.
 */
using System.ComponentModel;
using System.Web.Services;

namespace Shop
{
    /// <summary>
    /// The shop's web service: its ServerProvider serves the shop's DataProviders to ClientProviders.
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ShopService : WebService
    {
        #region SyleTec auto generated code. Do not modify!

        [System.Web.Services.WebMethodAttribute]
        public byte[] RemoteAction(byte[] aRemoteRequest)
        {
            // The request and the reply are opaque bytes here. Decoding them is left to
            // HandleRequest.
            return SyleTec.ServerProvider.HandleRequest(aRemoteRequest);
        }

        #endregion

        private IContainer components;
        private SyleTec.ServerProvider serverProvider1;

        public ShopService()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.serverProvider1 = new SyleTec.ServerProvider();
            // 
            // serverProvider1
            // 
            this.serverProvider1.Id = new System.Guid("5f0c6c1e-4d8b-4a53-9a39-8f8f3b2d7c41");
        }

        #endregion
    }
}
