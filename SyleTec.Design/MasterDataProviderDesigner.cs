/*
 * Base designer for data provider components. It adds a "Configure Provider" verb and sends both
 * that verb and the designer's default action to DisplayDesigner, which subclasses override. On
 * Initialize it hooks the component change service for delete handling. It also offers helpers to
 * re-set property values through TypeDescriptor and to add assembly references after a file
 * rewrite.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using EnvDTE;
using EnvDTE80;
using VSLangProj;
using VSLangProj80;
using Microsoft.CSharp;

using SyleTec.Runtime;
using SyleTec.Design.Forms;
using SyleTec.Runtime.Classes;
using SyleTec.Runtime.Utils;
using SyleTec.Runtime.Database;
using SyleTec.Design.Properties;

namespace SyleTec.Design
{   
    public class MasterDataProviderDesigner : MasterDesigner
    {
        protected virtual void DisplayDesigner() { }

        protected virtual void InitializeChangeService(IComponentChangeService aChangeService)
        {
            DesignerHelper.InitializeDesignerDeleteEvent(aChangeService);
        }

        /// <summary>
        /// Reads every public property by reflection and writes the same value back through its
        /// PropertyDescriptor, so the design surface sees each value as set through the designer
        /// rather than only on the object.
        /// </summary>
        protected virtual void ApplyChanges()
        {
            PropertyDescriptor lDescriptor;
            PropertyInfo[] lProperties = MasterProvider.GetType().GetProperties();
            foreach (PropertyInfo lDestProperty in lProperties)
            {
                lDescriptor = TypeDescriptor.GetProperties(MasterProvider)[lDestProperty.Name];
                lDescriptor.SetValue(MasterProvider, lDestProperty.GetValue(MasterProvider, null));
            }
        }

        protected virtual void SetProviderDefaults() { }

        protected virtual void SaveProviderDefaults() { }

        protected override void InitializeVerbs()
        {
            VerbCollection.Add(new DesignerVerb("Configure Provider", new EventHandler(OpenDesignerEventHandler)));
        }

        protected virtual void HandleReferences(RewriteInfo aInfo)
        {
            MasterFileRewriter lRewriter = DesignerHelper.GetFileRewriter(aInfo);         
            
            // When the rewriter cannot add references itself, the user is asked to add them by
            // hand instead.
            if (!lRewriter.CanAddReferences())
            {
                //Notify the user to add the references himself
                MessageDialog.ShowOkInfoMessage(
                    "SyleTec has detected the use of an assembly outsite this solution.\r\n" +
                    "Please add the references involving this assembly yourself.");
            }
            else
                lRewriter.HandleAssemblyReferences();
        }

        public override void DoDefaultAction()
        {
            DisplayDesigner();
        }

        /// <summary>
        /// base.Initialize must run first, because it sets Component and its Site, which the
        /// change-service lookup uses.
        /// </summary>
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            InitializeChangeService(Component.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService);
        }

        private void OpenDesignerEventHandler(object sender, EventArgs e)
        {
            DisplayDesigner();
        }

        /// <summary>
        /// Null when the designed component does not implement IMasterDataProvider.
        /// </summary>
        protected IMasterDataProvider MasterProvider
        {
            get { return Component as IMasterDataProvider; }
        }

        /// <summary>
        /// The property shares its type's name and returns DesignerHelper.Get() on every access.
        /// </summary>
        protected DesignerHelper DesignerHelper
        {
            get { return DesignerHelper.Get(); }
        }
    }
}
