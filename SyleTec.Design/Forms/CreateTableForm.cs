using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SqlClient;
using SyleTec.Runtime.Classes;
using SyleTec.Runtime.Utils;
using SyleTec.Runtime.Database;
using SyleTec.Runtime.Components;

namespace SyleTec.Design.Forms
{
    /// <summary>
    /// This is a windows form for creating new tables. It uses a database connection 
    /// to head into the database. It is being verified before creating the table, and
    /// will act accordingly
    /// </summary>
    public class CreateTableForm : MasterForm
    {
        private SqlTableColumnCollection columns;
        private SqlConnection connection;
        #region *** Controls ***

        private System.Windows.Forms.BindingSource ColumnDataSource;
        private Controls.TriangleGroupBox ColumnsGroupBox;
        private Controls.TriangleDataGridView ColumnGrid;
        private Controls.TrianglePanel TopPanel;
        private Controls.TriangleTextBox TableNameTextBox;
        private Controls.TriangleLabel triangleLabel1;
        private DataGridViewTextBoxColumn ColumnNameColumn;
        private DataGridViewComboBoxColumn DataTypeColumn;
        private DataGridViewTextBoxColumn LenghtColumn;
        private DataGridViewCheckBoxColumn PrimaryKeyColumn;
        private DataGridViewCheckBoxColumn AllowNullColumn;
        private ContextMenuStrip DataGridMenu;
        private ToolStripMenuItem DeleteRowButton;
        private Controls.TriangleButton ViewScriptButton;
        #endregion

        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// Construct the windows form with an sql connection set
        /// </summary>
        /// <param name="aConnection">The connection to use</param>
        public CreateTableForm(SqlConnection aConnection)
        {
            InitializeComponent();
            this.connection = aConnection;
        }

        /// <summary>
        /// Construct the form without an sql connection
        /// </summary>
        public CreateTableForm()
        {
            // Without a connection, CheckTableExists always returns false, because the exception
            // from Open is caught inside its try.
            InitializeComponent();
        }

        /// <summary>
        /// Save the changes made in the windows form. In this case the table being created
        /// </summary>
        protected override void Save()
        {
            // The steps run in this order: validate the input, refuse an existing table, run the
            // create script, then check again. The second check only picks which message is shown,
            // because base.Save runs in both cases.
            if (ValidateTable())
            {
                if (!(CheckTableExists()))
                {

                    DBHelper.ExecuteCmdNoResult(CreateSQL().Text, this.connection);
                    if (CheckTableExists())
                        MessageDialog.ShowOkInfoMessage(string.Format("Table '{0}' is succesfully created.", TableNameTextBox.Text));
                    else
                        MessageDialog.ShowOkErrorMessage("Unknown failure");
                    base.Save();
                }
                else
                    MessageDialog.ShowOkErrorMessage(string.Format("Table {0} already exists in database", TableNameTextBox.Text));
            }
        }

        /// <summary>
        /// Returns whether form actually needs to be saved and thus the save method needs
        /// to be fired
        /// </summary>
        /// <returns></returns>
        protected override bool FormNeedsSave()
        {
            return ColumnDataSource.Count > 0; // Table only needs to be saved when at least one column has been made
        }

        /// <summary>
        /// Initialize Form to be usable. binds certain collections and initializes other kind of
        /// values
        /// </summary>
        protected override void InitializeForm()
        {
            base.InitializeForm();

            // The combo column's items are TriangleDBType objects. Each row's DBTypeID is matched
            // against their ID and shown by their Description.
            this.InitializeDBTypeColumn();

            this.DataTypeColumn.DisplayMember = "Description";
            this.DataTypeColumn.ValueMember = "ID";

            this.columns = new SqlTableColumnCollection(true);

            ColumnDataSource.DataSource = this.columns;

            // This must be set before DataSource is assigned. Otherwise the grid would generate
            // its own columns next to the designer ones, which are bound by DataPropertyName.
            ColumnGrid.AutoGenerateColumns = false;
            this.ColumnDataSource.MoveLast();
            ColumnGrid.DataSource = ColumnDataSource;
        }

        /// <summary>
        /// Creates the sql ouput and returns it
        /// </summary>
        /// <returns>SQL Statement</returns>
        private StringCollection CreateSQL()
        {
            return SqlBuilder.CreateTableSql(TableNameTextBox.Text, ColumnDataSource.DataSource as SqlTableColumnCollection);
        }

        /// <summary>
        /// Validates wheter the table is safe to save. 
        /// </summary>
        /// <returns>True when the table can be save, otherwise false</returns>
        private bool ValidateTable()
        {
            // This commits a pending cell edit into the collection, so the column count and the
            // generated SQL include the row being typed in.
            ColumnDataSource.EndEdit();
            // The Trim comparison also rejects names made only of whitespace, for example "   ".
            if (string.IsNullOrEmpty(TableNameTextBox.Text) || String.Compare(TableNameTextBox.Text.Trim(), "") == 0)
            {
                MessageDialog.ShowOkErrorMessage("No TableName specified");
                return false;
            }
            if (TableNameTextBox.Text.IndexOf(' ', 0) > -1)
            {          // no spaces, so these will cause problems when saving 
                MessageDialog.ShowOkErrorMessage("Invalid character in TableName");
                return false;
            }

            // This counts the bound collection itself, so rows removed through the binding source
            // are already excluded.
            if (columns.Count == 0)
            {
                MessageDialog.ShowOkErrorMessage("Table should have at least one column");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates a list of database types and adds this to the listbox containing those.
        /// these types consist of a database type as string and a parse type used for creating
        /// properties with.
        /// </summary>
        private void InitializeDBTypeColumn()
        {
            foreach (TriangleDBType type in TriangleDBTypeCollection.Collection)
            {
                DataTypeColumn.Items.Add(type);
            }
        }

        /// <summary>
        /// Check whether the table already exists in the database
        /// </summary>
        /// <returns>True when the table exists otherwise false</returns>
        private bool CheckTableExists()
        {
            // Any exception counts as "does not exist", whether it comes from a failed Open or a
            // missing table. A table with no rows still counts as existing, because TOP 1 succeeds
            // without returning a row.
            try
            {
                this.connection.Open();
                try
                {
                    // Doubling "]" keeps the name inside the brackets. For example, a]b becomes
                    // [a]]b].
                    string quotedTableName = "[" + TableNameTextBox.Text.Replace("]", "]]") + "]";
                    DBHelper.ExecuteCmdReader(string.Format("SELECT TOP 1 * FROM {0}", quotedTableName), this.connection);
                    return true;
                }
                finally
                {
                    // The connection is closed even when the query throws, so it is always closed
                    // again when this method returns.
                    this.connection.Close();
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// This event fires whenever the user presses the viewScriptButton. It will open the
        /// form that displays the SQL Scipt that will be used when the table is going to be
        /// created
        /// </summary>
        private void ViewScriptButton_Click(object sender, EventArgs e)
        {
            // Validating first means the script is never built for an empty name or a table
            // without columns.
            if (this.ValidateTable())
            {
                StringCollection sqlTextCollection = this.CreateSQL();
                ViewSqlForm viewSqlForm = new ViewSqlForm(sqlTextCollection);
                viewSqlForm.ShowDialog();
            }
        }


        /// <summary>
        /// Excetuted when the delete button is pressed for the coresponding menu entry.
        /// This button will cause the current row to be deleted
        /// </summary>
        private void DeleteRowButton_Click(object sender, EventArgs e)
        {
            this.ColumnDataSource.RemoveCurrent();
        }


        /// <summary>
        /// An error occured inside a grid cell. This event will fire and show the exception.
        /// Since this is one of the only checks made to check user input, several check have 
        /// been made.
        /// </summary>
        private void ColumnGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            string colName = "Error";

            // ColumnIndex is -1 when the error is not tied to a column. Otherwise the column
            // header becomes the dialog caption.
            if (e.ColumnIndex != -1)
                colName = ColumnGrid.Columns[e.ColumnIndex].HeaderText;
            MessageBox.Show(e.Exception.Message, colName);
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ColumnDataSource = new System.Windows.Forms.BindingSource(this.components);
            this.ColumnsGroupBox = new SyleTec.Design.Controls.TriangleGroupBox();
            this.ColumnGrid = new SyleTec.Design.Controls.TriangleDataGridView();
            this.ColumnNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DataTypeColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.LenghtColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PrimaryKeyColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.AllowNullColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.DataGridMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.DeleteRowButton = new System.Windows.Forms.ToolStripMenuItem();
            this.TopPanel = new SyleTec.Design.Controls.TrianglePanel();
            this.ViewScriptButton = new SyleTec.Design.Controls.TriangleButton();
            this.TableNameTextBox = new SyleTec.Design.Controls.TriangleTextBox();
            this.triangleLabel1 = new SyleTec.Design.Controls.TriangleLabel();
            this.MainPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ColumnDataSource)).BeginInit();
            this.ColumnsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ColumnGrid)).BeginInit();
            this.DataGridMenu.SuspendLayout();
            this.TopPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainPanel
            // 
            this.MainPanel.Controls.Add(this.ColumnsGroupBox);
            this.MainPanel.Controls.Add(this.TopPanel);
            this.MainPanel.Size = new System.Drawing.Size(788, 483);
            // 
            // ColumnsGroupBox
            // 
            this.ColumnsGroupBox.Controls.Add(this.ColumnGrid);
            this.ColumnsGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ColumnsGroupBox.Location = new System.Drawing.Point(0, 38);
            this.ColumnsGroupBox.Name = "ColumnsGroupBox";
            this.ColumnsGroupBox.Padding = new System.Windows.Forms.Padding(10);
            this.ColumnsGroupBox.Size = new System.Drawing.Size(788, 445);
            this.ColumnsGroupBox.TabIndex = 2;
            this.ColumnsGroupBox.TabStop = false;
            this.ColumnsGroupBox.Text = "Columns";
            // 
            // ColumnGrid
            // 
            this.ColumnGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.ColumnGrid.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.ColumnGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.ColumnGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnNameColumn,
            this.DataTypeColumn,
            this.LenghtColumn,
            this.PrimaryKeyColumn,
            this.AllowNullColumn});
            this.ColumnGrid.ContextMenuStrip = this.DataGridMenu;
            this.ColumnGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ColumnGrid.Location = new System.Drawing.Point(10, 23);
            this.ColumnGrid.MultiSelect = false;
            this.ColumnGrid.Name = "ColumnGrid";
            this.ColumnGrid.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.ColumnGrid.Size = new System.Drawing.Size(768, 412);
            this.ColumnGrid.TabIndex = 5;
            this.ColumnGrid.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.ColumnGrid_DataError);
            // 
            // ColumnNameColumn
            // 
            this.ColumnNameColumn.DataPropertyName = "Name";
            this.ColumnNameColumn.HeaderText = "Column name";
            this.ColumnNameColumn.Name = "ColumnNameColumn";
            // 
            // DataTypeColumn
            // 
            this.DataTypeColumn.DataPropertyName = "DBTypeID";
            this.DataTypeColumn.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.DataTypeColumn.HeaderText = "Data Type";
            this.DataTypeColumn.Name = "DataTypeColumn";
            // 
            // LenghtColumn
            // 
            this.LenghtColumn.DataPropertyName = "Length";
            this.LenghtColumn.HeaderText = "Length";
            this.LenghtColumn.Name = "LenghtColumn";
            this.LenghtColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.LenghtColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // PrimaryKeyColumn
            // 
            this.PrimaryKeyColumn.DataPropertyName = "PrimaryKey";
            this.PrimaryKeyColumn.HeaderText = "PrimaryKey";
            this.PrimaryKeyColumn.Name = "PrimaryKeyColumn";
            // 
            // AllowNullColumn
            // 
            this.AllowNullColumn.DataPropertyName = "AllowNull";
            this.AllowNullColumn.HeaderText = "Allow Null";
            this.AllowNullColumn.Name = "AllowNullColumn";
            // 
            // DataGridMenu
            // 
            this.DataGridMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.DeleteRowButton});
            this.DataGridMenu.Name = "DataGridMenu";
            this.DataGridMenu.Size = new System.Drawing.Size(153, 48);
            // 
            // DeleteRowButton
            // 
            this.DeleteRowButton.Name = "DeleteRowButton";
            this.DeleteRowButton.Size = new System.Drawing.Size(152, 22);
            this.DeleteRowButton.Text = "Delete row";
            this.DeleteRowButton.Click += new System.EventHandler(this.DeleteRowButton_Click);
            // 
            // TopPanel
            // 
            this.TopPanel.Controls.Add(this.ViewScriptButton);
            this.TopPanel.Controls.Add(this.TableNameTextBox);
            this.TopPanel.Controls.Add(this.triangleLabel1);
            this.TopPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopPanel.Location = new System.Drawing.Point(0, 0);
            this.TopPanel.Name = "TopPanel";
            this.TopPanel.Size = new System.Drawing.Size(788, 38);
            this.TopPanel.TabIndex = 1;
            // 
            // ViewScriptButton
            // 
            this.ViewScriptButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ViewScriptButton.Location = new System.Drawing.Point(701, 7);
            this.ViewScriptButton.Name = "ViewScriptButton";
            this.ViewScriptButton.Size = new System.Drawing.Size(75, 23);
            this.ViewScriptButton.TabIndex = 3;
            this.ViewScriptButton.Text = "&View script";
            this.ViewScriptButton.UseVisualStyleBackColor = true;
            this.ViewScriptButton.Click += new System.EventHandler(this.ViewScriptButton_Click);
            // 
            // TableNameTextBox
            // 
            this.TableNameTextBox.Location = new System.Drawing.Point(85, 7);
            this.TableNameTextBox.Name = "TableNameTextBox";
            this.TableNameTextBox.Size = new System.Drawing.Size(228, 20);
            this.TableNameTextBox.TabIndex = 0;
            this.TableNameTextBox.Text = "Table1";
            // 
            // triangleLabel1
            // 
            this.triangleLabel1.AutoSize = true;
            this.triangleLabel1.Location = new System.Drawing.Point(7, 10);
            this.triangleLabel1.Name = "triangleLabel1";
            this.triangleLabel1.Size = new System.Drawing.Size(63, 13);
            this.triangleLabel1.TabIndex = 0;
            this.triangleLabel1.Text = "Table name";
            // 
            // CreateTableForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(788, 520);
            this.Name = "CreateTableForm";
            this.Text = "Create a table";
            this.Controls.SetChildIndex(this.MainPanel, 0);
            this.MainPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ColumnDataSource)).EndInit();
            this.ColumnsGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ColumnGrid)).EndInit();
            this.DataGridMenu.ResumeLayout(false);
            this.TopPanel.ResumeLayout(false);
            this.TopPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
