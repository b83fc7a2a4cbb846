// Plays Visual Studio's component tray (not part of the product): lists the components on the design surface; double-click runs
// the designer's default action, the context menu lists the designer's verbs, Delete removes the component.
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

namespace DesignHost
{
    /// <summary>
    /// Each item's Tag holds its component, and the selected item's Tag is what double-click, the
    /// context menu and the Delete key all act on.
    /// </summary>
    public class ComponentTray : Form
    {
        private readonly IDesignerHost host;
        private readonly ListView components;
        /// <summary>
        /// Emptied and refilled each time it opens, from the designer of whichever component is
        /// selected at that moment.
        /// </summary>
        private readonly ContextMenuStrip verbsMenu;

        public ComponentTray(IDesignerHost aHost)
        {
            host = aHost;
            Text = "Component tray";
            ClientSize = new Size(420, 160);
            verbsMenu = new ContextMenuStrip();
            verbsMenu.Opening += VerbsMenu_Opening;
            components = new ListView { Dock = DockStyle.Fill, View = View.List, MultiSelect = false, ContextMenuStrip = verbsMenu };
            components.MouseDoubleClick += (s, e) => DoDefaultAction();
            components.KeyDown += Components_KeyDown;
            Controls.Add(components);
            // The list is filled once here. After that it changes only when the Delete key is
            // handled or a caller runs ShowComponents again.
            ShowComponents();
        }

        public ListView Components
        {
            get { return components; }
        }

        public void ShowComponents()
        {
            components.Items.Clear();
            // The root component, the Form the design surface was created for, is left out. Each
            // remaining component shows as its site name and type, e.g. "sqlConnection1
            // (SqlConnection)".
            foreach (IComponent component in host.Container.Components)
                if (component != host.RootComponent)
                    components.Items.Add(new ListViewItem(string.Format("{0} ({1})", component.Site.Name, component.GetType().Name)) { Tag = component });
            // Selecting the first item lets the Delete key and the verbs menu work before any
            // click. An empty container leaves nothing selected.
            if (components.Items.Count > 0)
                components.Items[0].Selected = true;
        }

        private IComponent SelectedComponent
        {
            // MultiSelect is off, so at most one item is selected. The value is null when none is.
            get { return components.SelectedItems.Count == 0 ? null : (IComponent)components.SelectedItems[0].Tag; }
        }

        private void DoDefaultAction()
        {
            // Only a ComponentDesigner has DoDefaultAction. A component with no designer, or with
            // another IDesigner, does nothing on double-click.
            var designer = SelectedComponent == null ? null : host.GetDesigner(SelectedComponent) as ComponentDesigner;
            if (designer != null)
                designer.DoDefaultAction();
        }

        private void VerbsMenu_Opening(object sender, CancelEventArgs e)
        {
            verbsMenu.Items.Clear();
            IDesigner designer = SelectedComponent == null ? null : host.GetDesigner(SelectedComponent);
            if (designer != null && designer.Verbs != null)
                foreach (DesignerVerb verb in designer.Verbs)
                {
                    // Each menu handler keeps its own verb, so a click invokes the verb of that
                    // item.
                    DesignerVerb item = verb;
                    verbsMenu.Items.Add(verb.Text, null, (s, a) => item.Invoke());
                }
            // With no selection, or a designer without verbs, the menu is not shown at all.
            e.Cancel = verbsMenu.Items.Count == 0;
        }

        private void Components_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && SelectedComponent != null)
            {
                // The list is rebuilt after the component leaves the host's container, and the
                // first remaining item is selected again.
                host.DestroyComponent(SelectedComponent);
                ShowComponents();
            }
        }
    }
}
