/*
 * A component designer that adds a "Test connection" verb to the inherited verbs. The verb asks
 * the designed component, cast to IRemoteConnection, to test its connection and then shows a
 * success or error dialog.
 */
using System;
using System.ComponentModel.Design;
using SyleTec.Runtime.Classes;

namespace SyleTec.Design {
    public class RemoteConnectionDesigner : MasterDesigner {
        protected override void InitializeVerbs() {
            base.InitializeVerbs();
            Verbs.Add(new DesignerVerb("Test connection", new EventHandler(OnTestConnectionHandler)));
        }
        private void OnTestConnectionHandler(object sender, EventArgs e){
            string lMsg = "";
            // lMsg is passed by ref so that TestConnection can supply the failure text shown in
            // the error dialog.
            if ((Component as IRemoteConnection).TestConnection(ref lMsg))
                MessageDialog.ShowOkInfoMessage("The Webservice say's hai", "Connection");
            else
                MessageDialog.ShowOkErrorMessage(string.Format("Connection could not be made: \n\n{0}", lMsg));
        }
    }
}
