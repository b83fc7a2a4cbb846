/*
 * Root designer that owns one verb collection. The constructor creates it, lets subclasses add
 * their verbs through InitializeVerbs, and then appends "About SyleTec", so that verb always comes
 * last. Verbs returns this same collection.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using EnvDTE;
using EnvDTE80;
using VSLangProj;
using VSLangProj80;
using System.Collections;
using System.Collections.Generic;

using SyleTec.Design.Properties;
using SyleTec.Design.Forms;

namespace SyleTec.Design
{
    public class MasterDesigner : ComponentDesigner
    {
        private DesignerVerbCollection verbCollection;

        public MasterDesigner()
        {
            verbCollection = new DesignerVerbCollection();
            // A virtual call from the constructor runs a subclass override before that subclass's
            // own constructor body, so overrides must not rely on fields it sets.
            InitializeVerbs();
            verbCollection.Add(new DesignerVerb("About SyleTec", new EventHandler(OnAboutHandler)));
        }

        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            base.InitializeNewComponent(defaultValues);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        public override DesignerVerbCollection Verbs
        {
            get
            {
                return verbCollection;
            }
        }

        protected virtual void InitializeVerbs() { }

        protected DesignerVerbCollection VerbCollection
        {
            get { return verbCollection; }
        }

        private void OnAboutHandler(object aSender, EventArgs e)
        {
            AboutBox lForm = new AboutBox();
            lForm.ShowDialog();
        }

    }
}
