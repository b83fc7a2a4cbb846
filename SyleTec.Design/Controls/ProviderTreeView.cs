/*
 * Shows data providers as a three-level tree of assembly, class and provider nodes, in which only
 * provider leaves can be selected. DisplayProviders rebuilds the tree and stores each
 * ProviderDescription in its leaf's Tag. SelectedProvider reads that Tag back, and SelectProvider
 * finds a leaf by its three names.
 */
using System;
using SyleTec.Runtime.Classes;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace SyleTec.Design.Controls
{
    [ToolboxItem(false)]
    public class ProviderTreeView : TreeView
    {
        /// <summary>
        /// Holds the collection last passed to DisplayProviders.
        /// </summary>
        private DataProviderDescriptionCollection providers;

        /// <summary>
        /// The constructor.
        /// </summary>	
        public ProviderTreeView()
        {
            // Keeps the selected provider highlighted when the tree loses focus.
            HideSelection = false;
        }

        /// <summary>
        /// Select provider.
        /// </summary>	
        public void SelectProvider(ProviderDescription aProvider)
        {
            // Matches assembly, class and provider text level by level, ignoring case; the first
            // full match is selected and focused, and if none matches the selection stays as it
            // was.
            foreach (TreeNode lNodeAssembly in Nodes)
            {
                if (string.Compare(lNodeAssembly.Text, aProvider.AssemblyName, true) == 0)
                {
                    foreach (TreeNode lNodeClass in lNodeAssembly.Nodes)
                    {
                        if (string.Compare(lNodeClass.Text, aProvider.ClassName, true) == 0)
                        {
                            foreach (TreeNode lNodeProvider in lNodeClass.Nodes)
                            {
                                if (string.Compare(lNodeProvider.Text, aProvider.ProviderName, true) == 0)
                                {
                                    SelectedNode = lNodeProvider;
                                    this.Focus();
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Display.
        /// </summary>	
        /// <param name="aProviders">The providers.</param>
        public void DisplayProviders(DataProviderDescriptionCollection aProviders)
        {
            providers = aProviders;

            Nodes.Clear();
            foreach (string lAssemblyName in aProviders.Assemblies)
            {
                // Each node gets a fresh Guid key, so repeated names never collide as keys; image
                // index 1 marks assembly and class nodes and 0 marks providers.
                TreeNode lAssemblyNode = Nodes.Add(Guid.NewGuid().ToString(), lAssemblyName, 1);
                lAssemblyNode.ForeColor = Color.Blue;

                foreach (string lClassName in aProviders.GetClasses(lAssemblyName))
                {
                    TreeNode lClassNode = lAssemblyNode.Nodes.Add(Guid.NewGuid().ToString(), lClassName, 1);
                    lClassNode.ForeColor = Color.Teal;

                    foreach (string lProviderName in aProviders.GetProviders(lAssemblyName, lClassName))
                    {
                        TreeNode lProvider = lClassNode.Nodes.Add(Guid.NewGuid().ToString(), lProviderName, 0);
                        lProvider.Tag = aProviders.GetProviderDescription(lAssemblyName, lClassName, lProviderName);
                    }
                }

            }

            ExpandAll();
        }

        /// <summary>
        /// The selected provider.
        /// </summary>
        public ProviderDescription SelectedProvider
        {
            get
            {
                // Assembly and class nodes carry no Tag, so only a provider leaf yields a non-null
                // result.
                if (SelectedNode == null)
                    return null;
                return SelectedNode.Tag as ProviderDescription;
            }
        }

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            base.OnBeforeSelect(e);

            // BeginUpdate and EndUpdate, the latter in finally, keep the expand and reselect from
            // redrawing step by step.
            BeginUpdate();
            try
            {
                // Levels 0 and 1 are assembly and class nodes and are refused; the branch is
                // expanded and the selection moves to the next visible level-2 node, e.g. clicking
                // an assembly selects the first provider under it. That reselection passes through
                // this handler again and is allowed.
                e.Cancel = (e.Node.Level < 2);

                if (e.Cancel)
                {
                    e.Node.ExpandAll();

                    TreeNode lNode = e.Node.NextVisibleNode;
                    while (lNode.Level < 2)
                    {
                        lNode = lNode.NextVisibleNode;
                    }

                    SelectedNode = lNode;
                }
            }
            finally
            {
                EndUpdate();
            }

        }


    }
}
