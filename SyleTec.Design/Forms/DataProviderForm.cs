/*
 * Provides a designer dialog for editing an IDataProvider. Its SQL tab holds one base query plus a
 * WHERE text per scenario; these run against the provider's connection and the first result table
 * is shown in a grid. Leaving tab id 0 runs every scenario quietly, updates the validity
 * indicator, and merges parameters parsed from the SQL and members built from the last result
 * columns into the provider. The Class tab then lists those parameters and members. Save validates
 * the form, prepares the target folder, handles a rename or move, writes the edits back into the
 * provider, generates a data, collection and info class, and adds the file to the chosen project.
 * InitializeForm must run before queries, because it creates sqlHelper.
 */
namespace SyleTec.Design.Forms
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    using SyleTec.Runtime.Classes;
    using SyleTec.Runtime.Database;
    using SyleTec.Runtime.Utils;
    using SyleTec.Design.Controls;

    /// <summary>
    /// Edits one provider and keeps the last query result in ResultDataSet, which member merging
    /// and class generation depend on.
    /// </summary>
    public class DataProviderForm : MasterForm
    {
        /// <summary>
        /// The object being edited; it supplies the connection, SQL, scenarios, parameters and
        /// members, and SaveProviderChanges writes the edits back into it.
        /// </summary>
        private IDataProvider provider;
        /// <summary>
        /// Stays false while InitializeForm fills the controls, so programmatic text changes do not
        /// mark the form dirty.
        /// </summary>
        private bool trackChanges;
        private bool needsSave;
        /// <summary>
        /// Created in InitializeForm; HandleMergeParameters uses it to parse parameters, so any
        /// query run before that call would fail.
        /// </summary>
        private SqlHelper sqlHelper;

        private System.Windows.Forms.BindingSource SQLDataSource;
        /// <summary>
        /// Replaced by every RunQuery call, including the silent runs made during validation, so it
        /// holds the result of whichever scenario ran last.
        /// </summary>
        private System.Data.DataSet ResultDataSet;
        private TriangleTabControl MainTabControl;
        private System.Windows.Forms.TabPage SQLTab;
        private System.Windows.Forms.Splitter splitter1;
        private TriangleGroupBox SQLGroupBox;
        private TriangleSqlTextBox SQLTextBox;
        private SyleTec.Design.Controls.ScenarioTabControl ScenarioTabControl;
        private System.Windows.Forms.Splitter Splitter;
        private TrianglePanel SQLResultPanel;
        private TriangleTextBox ErrorTextBox;
        private TriangleDataGridView ResultGrid;
        private TrianglePanel SQLToolPanel;
        private System.Windows.Forms.TabPage ClassTab;
        private TriangleGroupBox MembersGroupBox;
        private System.Windows.Forms.Splitter ParameterSplitter;
        private TrianglePanel ParameterMainPanel;
        private TriangleGroupBox ParameterGroupBox;
        private TrianglePanel trianglePanel1;
        private TriangleLabel triangleLabel3;
        private TriangleComboBox DirsCombo;
        private TriangleComboBox ProjectsCombo;
        private TriangleLabel triangleLabel2;
        private TriangleTextBox ClassNameTextBox;
        private TriangleLabel triangleLabel1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton RunQueryButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton AddScenarioButton;
        private System.Windows.Forms.ToolStripButton CreateTableButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private TrianglePanel SpacePanel;
        private System.Windows.Forms.ToolStripButton ValidateAllQueriesButton;
        private TrianglePanel ValidationPanel;
        private TrianglePanel trianglePanel2;
        private System.Windows.Forms.PictureBox SqlInvalidImage;
        private System.Windows.Forms.PictureBox SqlValidImage;
        private TriangleLabel SqlResultLabel;
        private TrianglePanel trianglePanel3;
        private System.Windows.Forms.Panel MembersControlPanel;
        private System.Windows.Forms.Panel ParametersControlPanel;
        private ClassMemberCaptionControl ClassMemberCaption;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Once-only dirty flag: it can go from false to true but never back, and that first switch
        /// appends " *" to the window title.
        /// </summary>
        private bool NeedsSave
        {
            set
            {
                // Ignores an assignment of false, and an assignment of true when the flag is
                // already set, so the " *" marker is never added twice.
                if ((needsSave) || (!value))
                    return;
                Text += " *";
                needsSave = value;
                LogHelper.WriteLog("Needs save activated");
            }
            get { return needsSave; }
        }
            
        /// <summary>
        /// Constructor
        /// </summary>
        public DataProviderForm(IDataProvider aProvider)
        {            
            InitializeComponent();

            provider = aProvider;
        }

        #region Events

        private void ResultGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Handling this event keeps the grid's default error dialog from appearing for values
            // it cannot show; Cancel is set on the failing grid operation.
            e.Cancel = true;
        }

        private void ValidateAllQueriesButton_Click(object sender, EventArgs e)
        {
            ValidateAllQueries();
        }

        /// <summary>
        /// Snapshot of the provider's class name, project and folder from InitializeForm;
        /// HandleClassNameChanges compares the current choices against it to detect a rename or
        /// move.
        /// </summary>
        private string oldClassName = "";
        private string oldProjectID = "";
        private string oldFolderName = "";

        /// <summary>
        /// Hanteling van een keydown event
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // The base handler runs first; then the F4 to F7 shortcuts call the same methods as
            // the toolbar buttons, and F5 shows the result in the grid.
            base.OnKeyDown(e);

            switch (e.KeyCode)
            {
                case Keys.F5:
                    RunQuery(ScenarioTabControl.ActiveScenario);
                    break;

                case Keys.F4:
                    AddNewTable();
                    break;

                case Keys.F6:
                    AddScenario();
                    break;

                case Keys.F7:
                    ValidateAllQueries();
                    break;
            }
        }

        private void RunQueryButton_Click(object sender, EventArgs e)
        {
            RunQuery(ScenarioTabControl.ActiveScenario);
        }

        private void AddScenarioButton_Click(object sender, EventArgs e)
        {
            AddScenario();
        }

        private void CreateTableButton_Click(object sender, EventArgs e)
        {
            AddNewTable();
        }

        /// <summary>
        /// Runs before the main tab switches and returns at once unless the current tab id is 0.
        /// Otherwise it runs all scenarios without message boxes, updates the validity indicator,
        /// and rebuilds the parameter and member panels from the merged data.
        /// </summary>
        private void MainTabControl_BeforeTabChange(object sender, BeforeTabChangeEventArgs e)
        {
            if (e.CurrentTabId != 0)
                return;

            StringCollection errors = new StringCollection();

            // Also leaves ResultDataSet holding the last scenario's result, and HandleMergeMembers
            // below builds the member list from it.
            RunAllQueries(errors, false);
            ShowQueryValidationResult(errors);

            // HandleMergeParameters always returns true, so both panels are rebuilt on every
            // switch away from tab 0.
            if (HandleMergeParameters())
                DisplaySqlParameters();

            if (HandleMergeMembers())
                DisplayClassMembers();

        }

        private void ClassNameTextBox_TextChanged(object sender, EventArgs e)
        {
            if (trackChanges)
                NeedsSave = true;
        }

        private void DirsCombo_TextChanged(object sender, EventArgs e)
        {
            if (trackChanges)
                NeedsSave = true;
        }

        private void SQLTextBox_TextChanged(object sender, EventArgs e)
        {
            if (trackChanges)
                NeedsSave = true;
        }

        /// <summary>
        /// Reloads the folder list for the newly selected project, and empties it when no project
        /// is selected or the project no longer exists.
        /// </summary>
        private void ProjectsCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            LogHelper.WriteLog("ProjectCombo Changed");

            if (trackChanges)
                NeedsSave = true;

            if ((ProjectsCombo.SelectedValue != null) &&
                (VisualStudio.ProjectExists(SelectedProject().Id)))                
            {
                LogHelper.WriteLog("Before set Folder Datasource");
                
                DirsCombo.DataSource = VisualStudio.GetProjectFolderCollection(SelectedProject().Id, false);
                DirsCombo.DisplayMember = "FolderName";
                DirsCombo.ValueMember = "FolderName";
                // Clears the folder text and selection so that a folder name from the previous
                // project is not carried over to the new one.
                DirsCombo.Text = "";
                DirsCombo.SelectedIndex = -1;

                LogHelper.WriteLog("DirsCombo.SelectedIndex: " + DirsCombo.SelectedIndex.ToString());

                LogHelper.WriteLog("After set Folder DataSource");
            } else
                DirsCombo.DataSource = null;
        }

        /// <summary>
        /// Shared by the scenario tab control and every parameter and member row; an edit may
        /// change a key flag or a property type, so the auto-sync-key column visibility is
        /// recomputed first.
        /// </summary>
        private void OnChangeHandler(object sender, System.EventArgs e)
        {
            SetAutoSyncKey();

            if (trackChanges)
                NeedsSave = true;
        }

        private void ScenarioTabControl_OnCreateTabCaption(object sender, CreateTabCaptionEventArgs e)
        {
            // Gives each scenario tab the same 1-based caption that error messages use, so the
            // names match.
            e.Caption = CreateScenarioName(e.Index);
        }
        #endregion

        /// <summary>
        /// Runs the save steps in order, and each check can stop the save before base.Save is
        /// reached. When nothing is dirty it goes straight to base.Save without generating code.
        /// </summary>
        protected override void Save()
        {
            if (!NeedsSave)
            {
                base.Save();
                return;
            }

            // Reruns every scenario with message boxes on, then checks the project, class name and
            // folder.
            if (!ValidateForm())
                return;

            LogHelper.WriteLog("Before Check folder");
            if (!CheckProjectFolder())
                return;

            LogHelper.WriteLog("AfterCheck Folder");
            LogHelper.WriteLog("Before handle classname changes");
            // A Cancel answer to the remove-old-class question stops the save here, before the
            // provider is changed.
            if (!HandleClassNameChanges())
                return;

            LogHelper.WriteLog("After handle classname changes");
            // Must come before GenerateClass, which reads provider.Members and the merged state
            // that this call stores.
            SaveProviderChanges();

            String fileName = "";
            // GenerateClass fills fileName from the generator, and AddClassToSolution then
            // registers that file in the selected project.
            GenerateClass(ref fileName);
            AddClassToSolution(fileName);

            base.Save();
        }

        /// <summary>
        /// Loads the provider into the controls with change tracking off, ensures at least one
        /// scenario exists, and runs the query once if there is SQL. Tracking is switched on only
        /// at the end.
        /// </summary>
        protected override void InitializeForm()
        {
            LogHelper.WriteLog("Before Initialize Provider Form");
            base.InitializeForm();

            oldClassName = provider.ClassName;
            oldProjectID = provider.ProjectId;
            oldFolderName = provider.SubFolderName;

            sqlHelper = new SqlHelper();
            trackChanges = false;
            // Overrides the designer setting (false) so that the grid builds its columns from
            // whatever table the query returns.
            ResultGrid.AutoGenerateColumns = true;

            // Requires provider to be an IComponent with a non-null Site; otherwise the cast or
            // Site.Name throws.
            Text = String.Format("DataProvider ({0})", ((IComponent)provider).Site.Name);

            LogHelper.WriteLog("Before Initialize Project Combo");
            ProjectsCombo.DataSource = VisualStudio.GetProjectCollection();
            InitializeProjectCombo(provider.ProjectId);
            LogHelper.WriteLog("After Initialize Project Combo");

            LogHelper.WriteLog("DirsCombo.Text before: " + DirsCombo.Text);
            // Set after the project combo, because selecting a project runs
            // ProjectsCombo_SelectedIndexChanged, which empties DirsCombo.Text.
            DirsCombo.Text = provider.SubFolderName;
            LogHelper.WriteLog("Provider.subfoldername: " + provider.SubFolderName);
            LogHelper.WriteLog("DirsCombo.Text after: " + DirsCombo.Text);

            ClassNameTextBox.Text = provider.ClassName;
            SQLTextBox.Text = provider.Sql;

            // Guarantees at least one scenario tab, so ActiveScenario has something to return for
            // F5 and the first query.
            if (provider.Scenarios.Count == 0)
                provider.Scenarios.Add(new Scenario());

            ScenarioTabControl.SetScenarios(provider.Scenarios);

            if (!String.IsNullOrEmpty(provider.Sql))
                RunQuery(ScenarioTabControl.ActiveScenario);

            trackChanges = true;
            // Because the setter ignores false, this assignment leaves needsSave as it already is.
            NeedsSave = false;
            LogHelper.WriteLog("After Initialize Provider Form");
        }

        /// <summary>
        /// Shows exactly one of the two images. With 2 errors, for example, the label reads "2
        /// scenarios contain invalid Sql"; with 0 it reads "The scenarios are valid.".
        /// </summary>
        private void ShowQueryValidationResult(StringCollection aErrors)
        {
            LogHelper.WriteLog("ErrorCount: " + aErrors.Count.ToString());

            SqlInvalidImage.Visible = aErrors.Count > 0;
            SqlValidImage.Visible = aErrors.Count == 0;

            if (aErrors.Count > 0)
            {
                LogHelper.WriteLog("IsInderdaad invalid: " + aErrors.Count.ToString());
                if (aErrors.Count == 1)
                    SqlResultLabel.Text = "1 scenario contains invalid Sql";
                else
                    SqlResultLabel.Text = String.Format("{0} scenarios contain invalid Sql", aErrors.Count.ToString());
            }
            else
            {
                LogHelper.WriteLog("Dit is valid" + aErrors.Count.ToString());
                SqlResultLabel.Text = "The scenarios are valid.";
            }
        }

        /// <summary>
        /// Used by the toolbar button and F7; unlike the tab-change path, it reports the result in
        /// a message box that names the failing scenarios.
        /// </summary>
        private bool ValidateAllQueries()
        {
            StringCollection errors = new StringCollection();

            RunAllQueries(errors, false);

            if (errors.Count > 0)
                MessageDialog.ShowOkErrorMessage(String.Format("The following scenario(s) contains one or more Sql errors: \r\n\r\n{0}\r\n", errors.Text));
            else
                MessageDialog.ShowOkInfoMessage("All scenarios are valid!");

            return errors.Count == 0;                
        }

        /// <summary>
        /// Runs every scenario without filling the grid and lists the failures as "- Scenario n ".
        /// A supplied aErrors is cleared first; a null one gets a local list. Example: with 3
        /// scenarios where the second fails, the list holds "- Scenario 2 " and the method returns
        /// false.
        /// </summary>
        private bool RunAllQueries(StringCollection aErrors, bool aShowMessage)
        {
            // Filled from the tab control on each call and cleared in finally, so no scenario list
            // is kept between calls.
            ScenarioCollection scenarios = new ScenarioCollection();

            ScenarioTabControl.GetScenarios(scenarios);

            try
            {
                StringCollection errors;

                if (aErrors == null)
                    errors = new StringCollection();
                else
                {
                    errors = aErrors;
                    errors.Clear();
                }

                for (int i = 0; i < scenarios.Count; i++)
                {
                    // Each call replaces ResultDataSet, so after the loop it holds the last
                    // scenario's result, or an earlier one if the last query threw before
                    // assignment.
                    if (!RunQuery(scenarios[i], false))
                        errors.Add(String.Format("- {0}", CreateScenarioName(i)));
                }

                if (errors.Count == 0)
                    return true;

                if (aShowMessage)
                    MessageDialog.ShowOkErrorMessage(String.Format("The SQL in the following scenario(s) contains one or more errors: \r\n\r\n{0}\r\n\r\nFix these errors before you proceed!", errors.Text));

                return false;
            }
            finally
            {
                scenarios.Clear();
            }
        }

        /// <summary>
        /// Valideer de verschillende velden
        /// </summary>
        private bool ValidateForm()
        {
            // The && chain stops at the first failing check, so the user sees only that one error
            // message and the later checks do not run.
            return RunAllQueries(null, true) && ValidateSelectedProject() && ValidateClassName() && ValidateDirectoryName();
        }

        private bool ValidateSelectedProject()
        {
            if (ProjectsCombo.SelectedItem == null)
            {
                MessageDialog.ShowOkErrorMessage("No target project was selected");

                return false;
            }

            return true;
        }

        private bool ValidateClassName()
        {
            if (!MasterClassGenerator.ValidateClassName(ClassNameTextBox.Text.Trim()))
            {
                MessageDialog.ShowOkErrorMessage(String.Format("'{0}' is not a valid Class Name.",
                                                               ClassNameTextBox.Text.Trim()));

                return false;
            }

            return true;
        }

        private bool ValidateDirectoryName()
        {
            // An empty folder is allowed and means the project root; any other text must pass
            // FileHelper.IsValidDirectoryName after trimming.
            if (!((DirsCombo.Text.Trim() == "") || FileHelper.IsValidDirectoryName(DirsCombo.Text.Trim())))
            {
                MessageDialog.ShowOkErrorMessage(String.Format("'{0}' is not a valid Directory Name.",
                                                               DirsCombo.Text.Trim()));

                return false;
            }

            return true;
        }

        /// <summary>
        /// Voeg nieuw scenario toe
        /// </summary>
        private void AddScenario()
        {
            ScenarioTabControl.AddScenario(new Scenario());
            // Selects the tab just added, which is the last page.
            ScenarioTabControl.SelectedIndex = ScenarioTabControl.TabPages.Count - 1;
        }

        /// <summary>
        /// Voeg een nieuwe tabel toe
        /// </summary>
        private void AddNewTable()
        {
            // Opens a modal dialog on the provider's connection; nothing from it flows back into
            // this form.
            var form = new CreateTableForm(GetSQLConnection());
            form.ShowDialog();
        }

        /// <summary>
        /// Voer de queries uit verbonden aan het scenario.
        /// </summary>
        private bool RunQuery(Scenario aScenario)
        {
            // Shows the result in the grid or the error text; this is the path used by F5, the Run
            // button and the first query in InitializeForm.
            return RunQuery(aScenario, true);
        }

        /// <summary>
        /// Voer de queries uit verbonden aan het scenario.
        /// </summary>
        private bool RunQuery(Scenario aScenario, bool aDisplayResult)
        {
            try
            {
                LogHelper.WriteLog("Before Handler Merge PArameters");
                if (HandleMergeParameters())
                {
                    LogHelper.WriteLog("After get active scenario");

                    // DBNull.Value makes any parameter without a value go to SQL Server as NULL,
                    // so the query can run without user-entered values.
                    SetParameterValues(provider.Parameters, aScenario.Parameters);


                    // Example: base "SELECT * FROM T" and WHERE text "WHERE Id = @Id" become
                    // "SELECT * FROM T WHERE Id = @Id".
                    String query = GetScenarioSQL(aScenario);

                    ResultDataSet = DBHelper.ExecuteCmdDataSet(query, GetSQLConnection(), SqlHelper.CombineParameters(provider.Parameters, aScenario.Parameters));
                    LogHelper.WriteLog("Execute DBCommand");

                    if (aDisplayResult)
                    {
                        SQLDataSource.DataSource = ResultDataSet;

                        // DataTable.ToString returns the table name, so the grid binds to the
                        // first table of the new data set.
                        ResultGrid.DataMember = ResultDataSet.Tables[0].ToString();
                        ResultGrid.DataSource = SQLDataSource;
                    }
                    LogHelper.WriteLog("Setting datamember");

                    LogHelper.WriteLog("Setting datasource");
                    ShowError(false);

                    // Skipped when the execution throws, so in that case the values stay
                    // DBNull.Value until the next run.
                    ClearParameterValues(provider.Parameters, aScenario.Parameters);


                    LogHelper.WriteLog("QueryResult: " + Convert.ToString(ResultDataSet.Tables[0].Columns.Count > 0));

                    // Tables[0] throws when the statement returned no result set; the catch below
                    // turns that into false.
                    return (ResultDataSet.Tables[0].Columns.Count > 0);
                }
                else
                    return false;
            }
            catch (Exception E)
            {
                if (aDisplayResult)
                    ShowError(E.Message);

                return false;
            }
        }

        /// <summary>
        /// Returns false only when the user cancels or closes the prompt. Each old value counts
        /// only when non-empty, so a new provider never triggers the prompt. If the old file
        /// exists, Yes removes it, No keeps it, and both allow the save. Example: renaming "Order"
        /// to "Sale" in the same folder checks for "Order.cs" in the old folder.
        /// </summary>
        private bool HandleClassNameChanges()
        {
            LogHelper.WriteLog("Oldclassname = " + oldClassName);
            LogHelper.WriteLog("OldProjectID = " + oldProjectID.ToString());
            LogHelper.WriteLog("OldFoldername = " + oldFolderName);

            LogHelper.WriteLog("Newclassname = " + ClassNameTextBox.Text.Trim());
            LogHelper.WriteLog("NewFolderName = " + SelectedFolderName());
            // SelectedProject() is non-null here because ValidateForm has already checked for a
            // project when Save reaches this call.
            LogHelper.WriteLog("NewProjectID = " + SelectedProject().Id.ToString());

            LogHelper.WriteLog("oldclassname null = " + Convert.ToString(oldClassName == null));
            LogHelper.WriteLog("OldFoldername null = " + Convert.ToString(oldFolderName == null));

          
            if (((!String.IsNullOrEmpty(oldClassName)) && (oldClassName != ClassNameTextBox.Text.Trim())) ||
                ((oldProjectID != "") && (oldProjectID != SelectedProject().Id)) ||
                ((!String.IsNullOrEmpty(oldFolderName)) && (oldFolderName != SelectedFolderName()))) 
            {
                LogHelper.WriteLog("Classname changes needs to be handled" + SelectedProject().Id.ToString());
                String                oldClassFileName = String.Format("{0}.cs", oldClassName);
            
                // bestand bestaat nog niet, dan hoeft er ook niets opgeruimd te worden
                if (VisualStudio.FileExistsInProject(oldProjectID, oldClassFileName, oldFolderName))
                    switch (MessageDialog.ShowYesNoCancelMessage("The classname or it's location has changed.\nWould you like to remove the old class?"))
                    {
                        case DialogResult.Yes:
                            // oude bestand verwijderen uit project
                            VisualStudio.RemoveFileFromProject(oldProjectID, oldClassFileName, oldFolderName);
                            return true;
                        case DialogResult.No:
                            return true;
                        case DialogResult.Cancel:
                            return false;
                        default:
                            return false;
                    }
                else
                    return true;
            }

            return (true);
        }

        /// <summary>
        /// Applied to both the main query's parameters and the scenario's own, since both sets are
        /// combined into one command.
        /// </summary>
        private static void SetParameterValues(SqlParamCollection aProviderParams, SqlParamCollection aScenarioParams)
        {
            //Zet parameters op niet ingevuld
            foreach (SqlParameter parameter in aProviderParams)
                parameter.Value = DBNull.Value;

            foreach (SqlParameter parameter in aScenarioParams)
                parameter.Value = DBNull.Value;
        }

        private static void ClearParameterValues(SqlParamCollection aProviderParams, SqlParamCollection aScenarioParams)
        {
            foreach (SqlParameter parameter in aProviderParams)
                parameter.Value = null;

            foreach (SqlParameter parameter in aScenarioParams)
                parameter.Value = null;
        }

        /// <summary>
        /// Brings provider.Parameters in line with the parameters parsed from the base SQL, then
        /// does the same for each scenario's WHERE text. A collection is changed only when
        /// ParametersNeedsMerge reports a difference. It always returns true.
        /// </summary>
        private bool HandleMergeParameters()
        {
            //Lees de parameters in en de scenarios
            SqlParamCollection parsedParameters = new SqlParamCollection();
            sqlHelper.GetParameters(parsedParameters, SQLTextBox.Text);      
            
            // Kijk of er wat te mergen valt bij de aProvider
            if (SqlHelper.ParametersNeedsMerge(parsedParameters, provider.Parameters))
               SqlHelper.MergeParameters(parsedParameters, provider.Parameters);            

            // Haal alle scenarios uit scenariotabcontrol, en merge deze
            // De reden dat hiervoor een nieuwe collectie wordt gemaakt is omdat we dan hetzelfde object van de scenarios kunnen gebruiken
            // Het is namelijk niet mogelijk om een collectie aan te maken met object pointers vanuit de Controlcollectie. 
            ScenarioCollection scenarios = new ScenarioCollection();
            ScenarioTabControl.GetScenarios(scenarios);   
         
            foreach (Scenario scenario in scenarios)
            {
                // The parsed list is reused, so it is cleared first; otherwise one scenario's
                // parameters would be merged into the next.
                parsedParameters.Clear();
                sqlHelper.GetParameters(parsedParameters, scenario.WhereStatement);

                if (SqlHelper.ParametersNeedsMerge(parsedParameters, scenario.Parameters))
                    SqlHelper.MergeParameters(parsedParameters, scenario.Parameters);
            }

            return true;
        }

        /// <summary>
        /// Detaches OnChangeHandler from each child that implements IChangeable before the children
        /// are removed.
        /// </summary>
        private void ClearContainer(Control aControl)
        {
            // We need to disconnect from the onchange events of all controls
            // before we can clear them.
            foreach (Control control in aControl.Controls)
            {
                IChangeable changeable = control as IChangeable;
                if (changeable != null)
                    changeable.OnChange -= OnChangeHandler;
            }

            aControl.Controls.Clear();
        }

        /// <summary>
        /// Shows the auto-sync-key column when at least one member is a key of type int; the first
        /// match ends the scan.
        /// </summary>
        private void SetAutoSyncKey()
        {
            foreach (ClassProperty property in provider.Members)
            {
                LogHelper.WriteLog(property.Name + " = " + property.AutoSyncKey.ToString());
                if (property.IsKey && (property.PropertyType == typeof(int)))
                {
                    ClassMemberCaption.ShowAutoSyncKey = true;
                    return;
                }                   
            }

            ClassMemberCaption.ShowAutoSyncKey = false;
        }

        /// <summary>
        /// Rebuilds the member panel with one row per provider member, added from last member to
        /// first, each wired to OnChangeHandler.
        /// </summary>
        private void DisplayClassMembers()
        {
            ClearContainer(MembersControlPanel);

            // Hoofdobjecten: de velden uit de primaire select query
            for (int i = provider.Members.Count - 1; i >= 0; i--)
            {
                var row = new ClassMemberControl(provider.Members[i] as ClassProperty);
                row.OnChange += OnChangeHandler;
                MembersControlPanel.Controls.Add(row);
            }

            SetAutoSyncKey();
        }

        private static string CreateScenarioName(int aIndex)
        {
            // Converts the 0-based index to a 1-based caption: index 0 gives "Scenario 1 ", with a
            // trailing space.
            return String.Format("Scenario {0} ", (aIndex + 1).ToString());
        }

        private string GetScenarioSQL(Scenario aScenario)
        {
            return String.Format("{0} {1}", SQLTextBox.Text, aScenario.WhereStatement);
        }

        /// <summary>
        /// Adds the rows in reverse collection order, each wired to OnChangeHandler like the member
        /// rows.
        /// </summary>
        private void CreateRows(SqlParamCollection aParameters)
        {
            for (int i = aParameters.Count - 1; i >= 0; i--)
            {
                var row = new ParameterRowControl(aParameters[i]);
                row.OnChange += OnChangeHandler;
                ParametersControlPanel.Controls.Add(row);
            }
        }

        private void CreateParameterControls(SqlParamCollection aParameters, String aCaption)
        {
            // Adds nothing, not even a caption, for an empty parameter set; otherwise the caption
            // is added after its rows.
            if (aParameters.Count > 0)
            {
                CreateRows(aParameters);
                ParametersControlPanel.Controls.Add(new ParameterCaptionControl(aCaption));
            }
        }

        /// <summary>
        /// Adds each scenario group from last to first and the "Main sql" group last. Scenario
        /// captions use the same 1-based names as the tabs.
        /// </summary>
        private void DisplaySqlParameters()
        {
            ClearContainer(ParametersControlPanel);

            ScenarioCollection scenarios = new ScenarioCollection();
            ScenarioTabControl.GetScenarios(scenarios);
            for (int i = scenarios.Count - 1; i >= 0; i--)
                CreateParameterControls(scenarios[i].Parameters, CreateScenarioName(i));

            CreateParameterControls(provider.Parameters, "Main sql");
        }

        /// <summary>
        /// Returns true when the folder text is empty, the folder already exists, or the user
        /// answers Yes to creating it; No and Cancel both stop the save. CreateProjectFolder is
        /// then called whenever the result is true.
        /// </summary>
        private bool CheckProjectFolder()
        {
            bool result = string.IsNullOrEmpty(DirsCombo.Text.Trim()) || (String.Compare(DirsCombo.Text.Trim(), "") == 0);

            if (!result)
                result = VisualStudio.FolderExistsInProject(SelectedProject().Id, SelectedFolder());

            if (!result)
                result = MessageDialog.ShowYesNoCancelMessage(
                    String.Format("Folder '{0}' does not exists in project {1}. \nCreate this folder now?", SelectedFolder(),
                                  SelectedProject().Name)) == DialogResult.Yes;

            if (result)
                VisualStudio.CreateProjectFolder(SelectedProject().Id, SelectedFolder());

            return result;
        }

        private void AddClassToSolution(String aFileName)
        {
            LogHelper.WriteLog("Before Add to Solution");
            VisualStudio.AddFileToProject(SelectedProject().Id, aFileName, SelectedFolderName());
            LogHelper.WriteLog("After Add to Solution");
        }
        /// <summary>
        /// Store the changes into the IProvider object.
        /// </summary>
        private void SaveProviderChanges()
        {
            LogHelper.WriteLog("Begin save provider changes");

            provider.Modified = true;
            // Make sure the members are up-to-date
            HandleMergeParameters();
            HandleMergeMembers();

            // Update the other stuff
            provider.ClassName = ClassNameTextBox.Text.Trim();
            provider.SubFolderName = DirsCombo.Text.Trim();
            provider.ParentAssembly = SelectedProject().AssemblyName;
            LogHelper.WriteLog("Parent assembly: " + provider.ParentAssembly);
            provider.ParentNamespace = GetNameSpace();
            provider.ProjectId = SelectedProject().Id;
            provider.Sql = SQLTextBox.Text;
            // Derived by sqlHelper from the saved SQL text.
            provider.TableToUpdateName = sqlHelper.GetTableToUpdate(provider.Sql);
            ScenarioTabControl.GetScenarios(provider.Scenarios);
            
            LogHelper.WriteLog("End save provider changes");
        }

        /// <summary>
        /// Merge the members with the datacolumns.
        /// </summary>
        private bool HandleMergeMembers()
        {
            var updatedMembers = new MasterClassPropertyCollection();
            CreateMemberCollection(updatedMembers);


            // Kijk of de members anders liggen dan de datacollumns
            if (ClassPropertyHelper.MembersNeedsMerge(updatedMembers, provider.Members))
                ClassPropertyHelper.MergeMembers(updatedMembers, provider.Members);
            
            return true;
        }

        /// <summary>
        /// Handmatig members aanmaken op basis van de resultdataset.
        /// We maken hier opzettelijk geen classdefinition aan, omdat deze transient is, en we niet willen dat deze ergens in 
        /// MasterClassGenerator terecht komt.
        /// </summary>
        private void CreateMemberCollection(MasterClassPropertyCollection aMembers)
        {
            aMembers.Clear();

            // A data set with no tables yields an empty list, and that empty list is what gets
            // compared with the provider's members.
            if (ResultDataSet.Tables.Count > 0)
                foreach (DataColumn column in ResultDataSet.Tables[0].Columns)
                    aMembers.Add(ClassPropertyHelper.CreateClassProperty(column));

        }

        /// <summary>
        /// Initialize SelectedIndex in de ProjectsCombo
        /// </summary>
        private void InitializeProjectCombo(String aProjectID)
        {
          
            ProjectsCombo.ValueMember = "Id";
            ProjectsCombo.DisplayMember = "Name";

            ProjectsCombo.SelectedValue = aProjectID;

            LogHelper.WriteLog("Project Selected Index: " + ProjectsCombo.SelectedIndex.ToString());
            LogHelper.WriteLog("Selected ProjectID: " + aProjectID);

            if ((ProjectsCombo.SelectedIndex == -1) && (!String.IsNullOrEmpty(aProjectID)))
                MessageDialog.ShowOkWarningMessage(String.Format("The bound project could not be found. (renamed/removed)\r\n Please check the 'class' tab of the DataProvider designer to fix this error\r\n\r\n(file: {0})", aProjectID));
        }

        private SqlConnection GetSQLConnection()         
        {
            return provider.Connection;                
        }

        /// <summary>
        /// Genereer dataobjecten.
        /// </summary>
        private void GenerateClass(ref String aOutputFileName)
        {
            LogHelper.WriteLog("Before generate class");

            var gen = new ClassGenerator(GetOutputDirectory(), GetNameSpace());

            CreateImportsList(gen.Imports);

            var mainClass = new ClassDefinition(ClassNameTextBox.Text);
            mainClass.ClassType = ClassType.DataClass;
            provider.Members.CopyInTo(mainClass.Properties);

            var infoClass = new ClassDefinition(MemberInfoHelper.CreateInfoClassName(ClassNameTextBox.Text));
            // Runs before the Info property is added on the next lines, so the info class copies
            // only the real members and not Info itself.
            CreateInfoProperties(mainClass.Properties).CopyInTo(infoClass.Properties);
            infoClass.BaseType = typeof (MasterInfoClass);
            infoClass.ClassType = ClassType.DataInfoClass;

            mainClass.Properties.Add(CreateInfoProperty());
            mainClass.BaseType = typeof(MasterDataObject);

            var collClass = new ClassDefinition(MemberInfoHelper.CreateCollectionClassName(ClassNameTextBox.Text));
            collClass.BaseType = typeof(MasterDataObjectCollection);
            collClass.ClassType = ClassType.DataCollectionClass;
            collClass.CollectionItemType = ClassNameTextBox.Text;
            collClass.Properties.Add(CreateCollectionIndexProperty(mainClass.ClassName));

            gen.Classes.Add(mainClass);
            gen.Classes.Add(collClass);
            gen.Classes.Add(infoClass);

            // Read from the generator before GenerateClass runs; Save passes it on to
            // AddClassToSolution.
            aOutputFileName = gen.ClassFileName;

            gen.GenerateClass();

            LogHelper.WriteLog("After generate class");
        }

        private static ClassProperty CreateCollectionIndexProperty(String aPropertyType)
        {
            // Models the collection's indexer as a property whose name is the indexer signature
            // and whose type is the item class name.
            return new ClassProperty()
               {
                   Name = "this[int aIndex]",
                   AutoCase = false,
                   ProperyTypeString = aPropertyType,
                   ReadOnly = false
               };
        }

        private ClassProperty CreateInfoProperty()
        {
            return new ClassProperty()
               {
                   Name = "Info",
                   ProperyTypeString = MemberInfoHelper.CreateInfoClassName(ClassNameTextBox.Text),
                   ReadOnly = true
               };
        }

        /// <summary>
        /// Makes each copy read-only and maps its type through GetMemberInfoType. TargetIsReadOnly
        /// keeps the original member's ReadOnly setting.
        /// </summary>
        private static MasterClassPropertyCollection CreateInfoProperties(MasterClassPropertyCollection aProperties)
        {
            var Result = new MasterClassPropertyCollection();

            foreach (ClassProperty original in aProperties)
            {
                var property = new ClassProperty()
                {
                    Name = original.Name,
                    PropertyType = TriangleDBTypeCollection.GetMemberInfoType(original.PropertyType),
                    IsKey = original.IsKey,
                    IgnoreUpdate = original.IgnoreUpdate,
                    ReadOnly = true,
                    TargetIsReadOnly = original.ReadOnly,
                    AutoSyncKey = original.AutoSyncKey
                };

                Result.Add(property);                
            }

            return Result;
        }

        /// <summary>
        /// Determine the folder that we should create the new class in.
        /// </summary>
        private string SelectedFolderName()
        {
            // Returns "" for an empty folder choice; SelectedFolder already trims the combo text.
            if (String.IsNullOrEmpty(SelectedFolder()))
                return "";
            return SelectedFolder();
        }

        /// <summary>
        /// Determine the directory that we are going to place the new class in.
        /// </summary>
        private string GetOutputDirectory()
        {
            // Example: project file "Shop\Shop.csproj" with folder "Data" gives "Shop\Data"; with
            // no folder it stays "Shop".
            String Result = Path.GetDirectoryName(SelectedProject().FileName);

            if (!String.IsNullOrEmpty(SelectedFolder()))
                Result = Path.Combine(Result, SelectedFolder());

            return Result;
        }

        /// <summary>
        /// Create the list of namespace to import.
        /// </summary>
        private static void CreateImportsList(StringCollection aImports)
        {
            aImports.Add("System");
            aImports.Add("System.Text");
        }

        private VSProject SelectedProject()
        {
            return ProjectsCombo.SelectedItem as VSProject;
        }

        private string SelectedFolder()
        {
            return DirsCombo.Text.Trim();
        }

        private string GetNameSpace()
        {
            // Example: project "Shop" with folder "Data" gives namespace "Shop.Data"; the folder
            // text is appended exactly as typed.
            String Result = SelectedProject().Name;

            if (!String.IsNullOrEmpty(SelectedFolder()))
                Result += String.Format(".{0}", SelectedFolder());
            return Result;
        }

        private void ShowError(String aText)
        {
            // Swaps the grid for the error box before setting the text, so the message fills the
            // result panel.
            ShowError(true);

            ErrorTextBox.Text = aText;
        } 

        private void ShowError(Boolean aShow)
        {
            // Exactly one of the grid and the error box is visible at any time.
            ResultGrid.Visible = !aShow;
            ErrorTextBox.Visible = aShow;

            if (aShow)
                ErrorTextBox.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer component container, which owns SQLDataSource, then lets the
            // base form dispose its controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the layout. The SQL tab is added to MainTabControl before the Class tab, and
        /// ResultGrid starts with AutoGenerateColumns off until InitializeForm turns it on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataProviderForm));
            this.ResultDataSet = new System.Data.DataSet();
            this.ClassTab = new System.Windows.Forms.TabPage();
            this.MembersGroupBox = new SyleTec.Design.Controls.TriangleGroupBox();
            this.MembersControlPanel = new System.Windows.Forms.Panel();
            this.ClassMemberCaption = new SyleTec.Design.Controls.ClassMemberCaptionControl();
            this.ParameterSplitter = new System.Windows.Forms.Splitter();
            this.ParameterMainPanel = new SyleTec.Design.Controls.TrianglePanel();
            this.ParameterGroupBox = new SyleTec.Design.Controls.TriangleGroupBox();
            this.ParametersControlPanel = new System.Windows.Forms.Panel();
            this.trianglePanel1 = new SyleTec.Design.Controls.TrianglePanel();
            this.ValidationPanel = new SyleTec.Design.Controls.TrianglePanel();
            this.trianglePanel2 = new SyleTec.Design.Controls.TrianglePanel();
            this.SqlResultLabel = new SyleTec.Design.Controls.TriangleLabel();
            this.trianglePanel3 = new SyleTec.Design.Controls.TrianglePanel();
            this.SqlInvalidImage = new System.Windows.Forms.PictureBox();
            this.SqlValidImage = new System.Windows.Forms.PictureBox();
            this.triangleLabel3 = new SyleTec.Design.Controls.TriangleLabel();
            this.DirsCombo = new SyleTec.Design.Controls.TriangleComboBox();
            this.ProjectsCombo = new SyleTec.Design.Controls.TriangleComboBox();
            this.triangleLabel2 = new SyleTec.Design.Controls.TriangleLabel();
            this.ClassNameTextBox = new SyleTec.Design.Controls.TriangleTextBox();
            this.triangleLabel1 = new SyleTec.Design.Controls.TriangleLabel();
            this.SQLTab = new System.Windows.Forms.TabPage();
            this.SQLGroupBox = new SyleTec.Design.Controls.TriangleGroupBox();
            this.SQLTextBox = new SyleTec.Design.Controls.TriangleSqlTextBox();
            this.SpacePanel = new SyleTec.Design.Controls.TrianglePanel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.ScenarioTabControl = new SyleTec.Design.Controls.ScenarioTabControl();
            this.Splitter = new System.Windows.Forms.Splitter();
            this.SQLResultPanel = new SyleTec.Design.Controls.TrianglePanel();
            this.ErrorTextBox = new SyleTec.Design.Controls.TriangleTextBox();
            this.ResultGrid = new SyleTec.Design.Controls.TriangleDataGridView();
            this.SQLDataSource = new System.Windows.Forms.BindingSource(this.components);
            this.SQLToolPanel = new SyleTec.Design.Controls.TrianglePanel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.RunQueryButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.AddScenarioButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.CreateTableButton = new System.Windows.Forms.ToolStripButton();
            this.ValidateAllQueriesButton = new System.Windows.Forms.ToolStripButton();
            this.MainTabControl = new SyleTec.Design.Controls.TriangleTabControl();
            this.MainPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ResultDataSet)).BeginInit();
            this.ClassTab.SuspendLayout();
            this.MembersGroupBox.SuspendLayout();
            this.ParameterMainPanel.SuspendLayout();
            this.ParameterGroupBox.SuspendLayout();
            this.trianglePanel1.SuspendLayout();
            this.ValidationPanel.SuspendLayout();
            this.trianglePanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SqlInvalidImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SqlValidImage)).BeginInit();
            this.SQLTab.SuspendLayout();
            this.SQLGroupBox.SuspendLayout();
            this.SQLResultPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ResultGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SQLDataSource)).BeginInit();
            this.SQLToolPanel.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.MainTabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainPanel
            // 
            this.MainPanel.Controls.Add(this.MainTabControl);
            this.MainPanel.Size = new System.Drawing.Size(940, 636);
            // 
            // ResultDataSet
            // 
            this.ResultDataSet.DataSetName = "NewDataSet";
            // 
            // ClassTab
            // 
            this.ClassTab.Controls.Add(this.MembersGroupBox);
            this.ClassTab.Controls.Add(this.ParameterSplitter);
            this.ClassTab.Controls.Add(this.ParameterMainPanel);
            this.ClassTab.Controls.Add(this.trianglePanel1);
            this.ClassTab.Location = new System.Drawing.Point(4, 22);
            this.ClassTab.Name = "ClassTab";
            this.ClassTab.Padding = new System.Windows.Forms.Padding(3);
            this.ClassTab.Size = new System.Drawing.Size(932, 610);
            this.ClassTab.TabIndex = 4;
            this.ClassTab.Text = "Class";
            this.ClassTab.UseVisualStyleBackColor = true;
            // 
            // MembersGroupBox
            // 
            this.MembersGroupBox.Controls.Add(this.MembersControlPanel);
            this.MembersGroupBox.Controls.Add(this.ClassMemberCaption);
            this.MembersGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MembersGroupBox.Location = new System.Drawing.Point(299, 68);
            this.MembersGroupBox.Name = "MembersGroupBox";
            this.MembersGroupBox.Padding = new System.Windows.Forms.Padding(7);
            this.MembersGroupBox.Size = new System.Drawing.Size(630, 539);
            this.MembersGroupBox.TabIndex = 3;
            this.MembersGroupBox.TabStop = false;
            this.MembersGroupBox.Text = "Class members";
            // 
            // MembersControlPanel
            // 
            this.MembersControlPanel.AutoScroll = true;
            this.MembersControlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MembersControlPanel.Location = new System.Drawing.Point(7, 50);
            this.MembersControlPanel.Name = "MembersControlPanel";
            this.MembersControlPanel.Size = new System.Drawing.Size(616, 482);
            this.MembersControlPanel.TabIndex = 0;
            // 
            // ClassMemberCaption
            // 
            this.ClassMemberCaption.BackColor = System.Drawing.Color.Transparent;
            this.ClassMemberCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.ClassMemberCaption.Location = new System.Drawing.Point(7, 20);
            this.ClassMemberCaption.Name = "ClassMemberCaption";
            this.ClassMemberCaption.ShowAutoSyncKey = false;
            this.ClassMemberCaption.Size = new System.Drawing.Size(616, 30);
            this.ClassMemberCaption.TabIndex = 1;
            // 
            // ParameterSplitter
            // 
            this.ParameterSplitter.BackColor = System.Drawing.SystemColors.Window;
            this.ParameterSplitter.Location = new System.Drawing.Point(296, 68);
            this.ParameterSplitter.Name = "ParameterSplitter";
            this.ParameterSplitter.Size = new System.Drawing.Size(3, 539);
            this.ParameterSplitter.TabIndex = 2;
            this.ParameterSplitter.TabStop = false;
            // 
            // ParameterMainPanel
            // 
            this.ParameterMainPanel.Controls.Add(this.ParameterGroupBox);
            this.ParameterMainPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.ParameterMainPanel.Location = new System.Drawing.Point(3, 68);
            this.ParameterMainPanel.Name = "ParameterMainPanel";
            this.ParameterMainPanel.Size = new System.Drawing.Size(293, 539);
            this.ParameterMainPanel.TabIndex = 0;
            // 
            // ParameterGroupBox
            // 
            this.ParameterGroupBox.Controls.Add(this.ParametersControlPanel);
            this.ParameterGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ParameterGroupBox.Location = new System.Drawing.Point(0, 0);
            this.ParameterGroupBox.Name = "ParameterGroupBox";
            this.ParameterGroupBox.Padding = new System.Windows.Forms.Padding(7);
            this.ParameterGroupBox.Size = new System.Drawing.Size(293, 539);
            this.ParameterGroupBox.TabIndex = 0;
            this.ParameterGroupBox.TabStop = false;
            this.ParameterGroupBox.Text = "Parameters";
            // 
            // ParametersControlPanel
            // 
            this.ParametersControlPanel.AutoScroll = true;
            this.ParametersControlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ParametersControlPanel.Location = new System.Drawing.Point(7, 20);
            this.ParametersControlPanel.Name = "ParametersControlPanel";
            this.ParametersControlPanel.Size = new System.Drawing.Size(279, 512);
            this.ParametersControlPanel.TabIndex = 0;
            // 
            // trianglePanel1
            // 
            this.trianglePanel1.Controls.Add(this.ValidationPanel);
            this.trianglePanel1.Controls.Add(this.triangleLabel3);
            this.trianglePanel1.Controls.Add(this.DirsCombo);
            this.trianglePanel1.Controls.Add(this.ProjectsCombo);
            this.trianglePanel1.Controls.Add(this.triangleLabel2);
            this.trianglePanel1.Controls.Add(this.ClassNameTextBox);
            this.trianglePanel1.Controls.Add(this.triangleLabel1);
            this.trianglePanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.trianglePanel1.Location = new System.Drawing.Point(3, 3);
            this.trianglePanel1.Name = "trianglePanel1";
            this.trianglePanel1.Size = new System.Drawing.Size(926, 65);
            this.trianglePanel1.TabIndex = 4;
            // 
            // ValidationPanel
            // 
            this.ValidationPanel.Controls.Add(this.trianglePanel2);
            this.ValidationPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.ValidationPanel.Location = new System.Drawing.Point(688, 0);
            this.ValidationPanel.Name = "ValidationPanel";
            this.ValidationPanel.Size = new System.Drawing.Size(238, 65);
            this.ValidationPanel.TabIndex = 12;
            // 
            // trianglePanel2
            // 
            this.trianglePanel2.Controls.Add(this.SqlResultLabel);
            this.trianglePanel2.Controls.Add(this.trianglePanel3);
            this.trianglePanel2.Controls.Add(this.SqlInvalidImage);
            this.trianglePanel2.Controls.Add(this.SqlValidImage);
            this.trianglePanel2.Location = new System.Drawing.Point(8, 19);
            this.trianglePanel2.Name = "trianglePanel2";
            this.trianglePanel2.Size = new System.Drawing.Size(222, 24);
            this.trianglePanel2.TabIndex = 2;
            // 
            // SqlResultLabel
            // 
            this.SqlResultLabel.AutoSize = true;
            this.SqlResultLabel.Dock = System.Windows.Forms.DockStyle.Right;
            this.SqlResultLabel.Location = new System.Drawing.Point(73, 0);
            this.SqlResultLabel.Name = "SqlResultLabel";
            this.SqlResultLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.SqlResultLabel.Size = new System.Drawing.Size(78, 18);
            this.SqlResultLabel.TabIndex = 8;
            this.SqlResultLabel.Text = "SqlResultLabel";
            // 
            // trianglePanel3
            // 
            this.trianglePanel3.Dock = System.Windows.Forms.DockStyle.Right;
            this.trianglePanel3.Location = new System.Drawing.Point(151, 0);
            this.trianglePanel3.Name = "trianglePanel3";
            this.trianglePanel3.Size = new System.Drawing.Size(14, 24);
            this.trianglePanel3.TabIndex = 7;
            // 
            // SqlInvalidImage
            // 
            this.SqlInvalidImage.Dock = System.Windows.Forms.DockStyle.Right;
            this.SqlInvalidImage.Image = SyleTec.Design.Properties.Resources.Error_24x24;
            this.SqlInvalidImage.Location = new System.Drawing.Point(165, 0);
            this.SqlInvalidImage.Name = "SqlInvalidImage";
            this.SqlInvalidImage.Size = new System.Drawing.Size(28, 24);
            this.SqlInvalidImage.TabIndex = 3;
            this.SqlInvalidImage.TabStop = false;
            // 
            // SqlValidImage
            // 
            this.SqlValidImage.Dock = System.Windows.Forms.DockStyle.Right;
            this.SqlValidImage.Image = SyleTec.Design.Properties.Resources.Valid_24x24;
            this.SqlValidImage.Location = new System.Drawing.Point(193, 0);
            this.SqlValidImage.Name = "SqlValidImage";
            this.SqlValidImage.Size = new System.Drawing.Size(29, 24);
            this.SqlValidImage.TabIndex = 2;
            this.SqlValidImage.TabStop = false;
            // 
            // triangleLabel3
            // 
            this.triangleLabel3.AutoSize = true;
            this.triangleLabel3.Location = new System.Drawing.Point(323, 9);
            this.triangleLabel3.Name = "triangleLabel3";
            this.triangleLabel3.Size = new System.Drawing.Size(29, 13);
            this.triangleLabel3.TabIndex = 11;
            this.triangleLabel3.Text = "in dir";
            // 
            // DirsCombo
            // 
            this.DirsCombo.DisplayMember = "FolderName";
            this.DirsCombo.FormattingEnabled = true;
            this.DirsCombo.Location = new System.Drawing.Point(368, 6);
            this.DirsCombo.Name = "DirsCombo";
            this.DirsCombo.Size = new System.Drawing.Size(146, 21);
            this.DirsCombo.TabIndex = 10;
            this.DirsCombo.ValueMember = "FolderName";
            this.DirsCombo.TextChanged += new System.EventHandler(this.DirsCombo_TextChanged);
            // 
            // ProjectsCombo
            // 
            this.ProjectsCombo.DisplayMember = "Name";
            this.ProjectsCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ProjectsCombo.FormattingEnabled = true;
            this.ProjectsCombo.Location = new System.Drawing.Point(106, 6);
            this.ProjectsCombo.Name = "ProjectsCombo";
            this.ProjectsCombo.Size = new System.Drawing.Size(202, 21);
            this.ProjectsCombo.TabIndex = 9;
            this.ProjectsCombo.ValueMember = "Id";
            this.ProjectsCombo.SelectedIndexChanged += new System.EventHandler(this.ProjectsCombo_SelectedIndexChanged);
            // 
            // triangleLabel2
            // 
            this.triangleLabel2.AutoSize = true;
            this.triangleLabel2.Location = new System.Drawing.Point(6, 9);
            this.triangleLabel2.Name = "triangleLabel2";
            this.triangleLabel2.Size = new System.Drawing.Size(84, 13);
            this.triangleLabel2.TabIndex = 8;
            this.triangleLabel2.Text = "Create in project";
            // 
            // ClassNameTextBox
            // 
            this.ClassNameTextBox.Location = new System.Drawing.Point(106, 33);
            this.ClassNameTextBox.Name = "ClassNameTextBox";
            this.ClassNameTextBox.Size = new System.Drawing.Size(202, 20);
            this.ClassNameTextBox.TabIndex = 7;
            this.ClassNameTextBox.TextChanged += new System.EventHandler(this.ClassNameTextBox_TextChanged);
            // 
            // triangleLabel1
            // 
            this.triangleLabel1.AutoSize = true;
            this.triangleLabel1.Location = new System.Drawing.Point(6, 36);
            this.triangleLabel1.Name = "triangleLabel1";
            this.triangleLabel1.Size = new System.Drawing.Size(61, 13);
            this.triangleLabel1.TabIndex = 6;
            this.triangleLabel1.Text = "Class name";
            // 
            // SQLTab
            // 
            this.SQLTab.Controls.Add(this.SQLGroupBox);
            this.SQLTab.Controls.Add(this.SpacePanel);
            this.SQLTab.Controls.Add(this.splitter1);
            this.SQLTab.Controls.Add(this.ScenarioTabControl);
            this.SQLTab.Controls.Add(this.Splitter);
            this.SQLTab.Controls.Add(this.SQLResultPanel);
            this.SQLTab.Controls.Add(this.SQLToolPanel);
            this.SQLTab.Location = new System.Drawing.Point(4, 22);
            this.SQLTab.Name = "SQLTab";
            this.SQLTab.Padding = new System.Windows.Forms.Padding(3);
            this.SQLTab.Size = new System.Drawing.Size(932, 610);
            this.SQLTab.TabIndex = 1;
            this.SQLTab.Text = "SQL";
            this.SQLTab.UseVisualStyleBackColor = true;
            // 
            // SQLGroupBox
            // 
            this.SQLGroupBox.Controls.Add(this.SQLTextBox);
            this.SQLGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SQLGroupBox.Location = new System.Drawing.Point(3, 58);
            this.SQLGroupBox.Name = "SQLGroupBox";
            this.SQLGroupBox.Padding = new System.Windows.Forms.Padding(10);
            this.SQLGroupBox.Size = new System.Drawing.Size(926, 246);
            this.SQLGroupBox.TabIndex = 10;
            this.SQLGroupBox.TabStop = false;
            this.SQLGroupBox.Text = "SQL";
            // 
            // SQLTextBox
            // 
            this.SQLTextBox.AcceptsTab = true;
            this.SQLTextBox.DetectUrls = false;
            this.SQLTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SQLTextBox.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.SQLTextBox.Location = new System.Drawing.Point(10, 23);
            this.SQLTextBox.Name = "SQLTextBox";
            this.SQLTextBox.Size = new System.Drawing.Size(906, 213);
            this.SQLTextBox.TabIndex = 0;
            this.SQLTextBox.Text = "";
            this.SQLTextBox.WordWrap = false;
            this.SQLTextBox.TextChanged += new System.EventHandler(this.SQLTextBox_TextChanged);
            // 
            // SpacePanel
            // 
            this.SpacePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.SpacePanel.Location = new System.Drawing.Point(3, 48);
            this.SpacePanel.Name = "SpacePanel";
            this.SpacePanel.Size = new System.Drawing.Size(926, 10);
            this.SpacePanel.TabIndex = 12;
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter1.Location = new System.Drawing.Point(3, 304);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(926, 3);
            this.splitter1.TabIndex = 11;
            this.splitter1.TabStop = false;
            // 
            // ScenarioTabControl
            // 
            this.ScenarioTabControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ScenarioTabControl.Location = new System.Drawing.Point(3, 307);
            this.ScenarioTabControl.Name = "ScenarioTabControl";
            this.ScenarioTabControl.SelectedIndex = 0;
            this.ScenarioTabControl.Size = new System.Drawing.Size(926, 163);
            this.ScenarioTabControl.TabIndex = 9;
            this.ScenarioTabControl.OnChange += new System.EventHandler<System.EventArgs>(this.OnChangeHandler);
            this.ScenarioTabControl.OnCreateTabCaption += new System.EventHandler<SyleTec.Runtime.Classes.CreateTabCaptionEventArgs>(this.ScenarioTabControl_OnCreateTabCaption);
            // 
            // Splitter
            // 
            this.Splitter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.Splitter.Location = new System.Drawing.Point(3, 470);
            this.Splitter.Name = "Splitter";
            this.Splitter.Size = new System.Drawing.Size(926, 3);
            this.Splitter.TabIndex = 5;
            this.Splitter.TabStop = false;
            // 
            // SQLResultPanel
            // 
            this.SQLResultPanel.Controls.Add(this.ErrorTextBox);
            this.SQLResultPanel.Controls.Add(this.ResultGrid);
            this.SQLResultPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.SQLResultPanel.Location = new System.Drawing.Point(3, 473);
            this.SQLResultPanel.Name = "SQLResultPanel";
            this.SQLResultPanel.Size = new System.Drawing.Size(926, 134);
            this.SQLResultPanel.TabIndex = 4;
            // 
            // ErrorTextBox
            // 
            this.ErrorTextBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.ErrorTextBox.ForeColor = System.Drawing.Color.Red;
            this.ErrorTextBox.Location = new System.Drawing.Point(0, 0);
            this.ErrorTextBox.Multiline = true;
            this.ErrorTextBox.Name = "ErrorTextBox";
            this.ErrorTextBox.ReadOnly = true;
            this.ErrorTextBox.Size = new System.Drawing.Size(926, 50);
            this.ErrorTextBox.TabIndex = 1;
            this.ErrorTextBox.Visible = false;
            // 
            // ResultGrid
            // 
            this.ResultGrid.AutoGenerateColumns = false;
            this.ResultGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.ResultGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.ResultGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.ResultGrid.DataSource = this.SQLDataSource;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.ResultGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.ResultGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ResultGrid.Location = new System.Drawing.Point(0, 0);
            this.ResultGrid.MultiSelect = false;
            this.ResultGrid.Name = "ResultGrid";
            this.ResultGrid.ReadOnly = true;
            this.ResultGrid.Size = new System.Drawing.Size(926, 134);
            this.ResultGrid.TabIndex = 0;
            this.ResultGrid.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.ResultGrid_DataError);
            // 
            // SQLToolPanel
            // 
            this.SQLToolPanel.BackColor = System.Drawing.Color.DarkGray;
            this.SQLToolPanel.Controls.Add(this.toolStrip1);
            this.SQLToolPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.SQLToolPanel.Location = new System.Drawing.Point(3, 3);
            this.SQLToolPanel.Name = "SQLToolPanel";
            this.SQLToolPanel.Padding = new System.Windows.Forms.Padding(1, 1, 0, 0);
            this.SQLToolPanel.Size = new System.Drawing.Size(926, 45);
            this.SQLToolPanel.TabIndex = 0;
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.RunQueryButton,
            this.toolStripSeparator1,
            this.AddScenarioButton,
            this.toolStripSeparator2,
            this.CreateTableButton,
            this.ValidateAllQueriesButton});
            this.toolStrip1.Location = new System.Drawing.Point(1, 1);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.toolStrip1.Size = new System.Drawing.Size(925, 44);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // RunQueryButton
            // 
            this.RunQueryButton.Image = SyleTec.Design.Properties.Resources.Run_24x24;
            this.RunQueryButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.RunQueryButton.Name = "RunQueryButton";
            this.RunQueryButton.Size = new System.Drawing.Size(63, 41);
            this.RunQueryButton.Text = "&Run Query";
            this.RunQueryButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.RunQueryButton.ToolTipText = "Run Query (F5)";
            this.RunQueryButton.Click += new System.EventHandler(this.RunQueryButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 44);
            // 
            // AddScenarioButton
            // 
            this.AddScenarioButton.Image = SyleTec.Design.Properties.Resources.AddScenario_24x24;
            this.AddScenarioButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.AddScenarioButton.Name = "AddScenarioButton";
            this.AddScenarioButton.Size = new System.Drawing.Size(73, 41);
            this.AddScenarioButton.Text = "Add scenario";
            this.AddScenarioButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.AddScenarioButton.ToolTipText = "Add scenario (F6)";
            this.AddScenarioButton.Click += new System.EventHandler(this.AddScenarioButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 44);
            // 
            // CreateTableButton
            // 
            this.CreateTableButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.CreateTableButton.Image = SyleTec.Design.Properties.Resources.Add_Table_24x24;
            this.CreateTableButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.CreateTableButton.Name = "CreateTableButton";
            this.CreateTableButton.Size = new System.Drawing.Size(73, 41);
            this.CreateTableButton.Text = "&Create Table";
            this.CreateTableButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.CreateTableButton.ToolTipText = "Create Table (F4)";
            this.CreateTableButton.Click += new System.EventHandler(this.CreateTableButton_Click);
            // 
            // ValidateAllQueriesButton
            // 
            this.ValidateAllQueriesButton.Image = SyleTec.Design.Properties.Resources.CheckAll_24x24;
            this.ValidateAllQueriesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ValidateAllQueriesButton.Name = "ValidateAllQueriesButton";
            this.ValidateAllQueriesButton.Size = new System.Drawing.Size(62, 41);
            this.ValidateAllQueriesButton.Text = "Validate all";
            this.ValidateAllQueriesButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ValidateAllQueriesButton.ToolTipText = "Validate all queries";
            this.ValidateAllQueriesButton.Click += new System.EventHandler(this.ValidateAllQueriesButton_Click);
            // 
            // MainTabControl
            // 
            this.MainTabControl.Controls.Add(this.SQLTab);
            this.MainTabControl.Controls.Add(this.ClassTab);
            this.MainTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainTabControl.Location = new System.Drawing.Point(0, 0);
            this.MainTabControl.Name = "MainTabControl";
            this.MainTabControl.SelectedIndex = 0;
            this.MainTabControl.Size = new System.Drawing.Size(940, 636);
            this.MainTabControl.TabIndex = 2;
            this.MainTabControl.BeforeTabChange += new System.EventHandler<SyleTec.Runtime.Classes.BeforeTabChangeEventArgs>(this.MainTabControl_BeforeTabChange);
            // 
            // DataProviderForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(940, 673);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DataProviderForm";
            this.Text = "DataProvider";
            this.MainPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ResultDataSet)).EndInit();
            this.ClassTab.ResumeLayout(false);
            this.MembersGroupBox.ResumeLayout(false);
            this.ParameterMainPanel.ResumeLayout(false);
            this.ParameterGroupBox.ResumeLayout(false);
            this.trianglePanel1.ResumeLayout(false);
            this.trianglePanel1.PerformLayout();
            this.ValidationPanel.ResumeLayout(false);
            this.trianglePanel2.ResumeLayout(false);
            this.trianglePanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SqlInvalidImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SqlValidImage)).EndInit();
            this.SQLTab.ResumeLayout(false);
            this.SQLGroupBox.ResumeLayout(false);
            this.SQLResultPanel.ResumeLayout(false);
            this.SQLResultPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ResultGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SQLDataSource)).EndInit();
            this.SQLToolPanel.ResumeLayout(false);
            this.SQLToolPanel.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.MainTabControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
