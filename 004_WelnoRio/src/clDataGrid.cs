/*
 * Wraps an ASP.NET DataGrid so that a SQL query fills it and the grid's paging, sorting, select,
 * edit, update and delete commands are handled here. Fill runs the query into a DataSet and parses
 * the SQL into a clDBTables object, which later builds the sort, UPDATE and DELETE statements. It
 * also checks that the key names in PrimaryKeys are present. BindGrid then sets up the pager and
 * may rewrite the visible rows through rules read from an XML file (ModifyData), lays out the
 * columns and binds. On a postback, Fill(grid, request) must run first: it re-attaches the grid,
 * collects the values posted by the text boxes and check boxes that Edit_Command created, and
 * reloads the last query, so that Update_Command can compare them with the stored row.
 */
namespace WelnoRio
{
    using System;
    using System.Web;
    using System.Data;
    using System.Web.UI;
    using System.Xml.Serialization;
    using System.Data.SqlClient;
    using System.Web.UI.WebControls;
    using System.Collections;


    /// <summary>
    /// Derives from DataGrid but does its work on a separate wrapped grid held in dgGrid. The
    /// inherited DataGrid members of this object are used in only a few places, such as Width in
    /// GenerateColumns and SelectedIndex in BindGrid.
    /// </summary>
    public sealed class clDataGrid : DataGrid
    {
        // --- member vars ---
        private clDataGridColumns       dcColumns;
        /// <summary>
        /// Result of the last query; only table 0 is used. When a rules file exists and bModify is
        /// set, BindGrid replaces it with the rewritten set from ModifyData, and ModifyData also
        /// removes unbound columns from it in place.
        /// </summary>
        private DataSet             dsGridData;
        private DataGrid       dgGrid;
        private string              sConnectionString;
        /// <summary>
        /// Current query text. Sort_Command rewrites its ORDER BY part in place and Fill() reruns
        /// it.
        /// </summary>
        private string              sSQL;
        /// <summary>
        /// The last query that Fill ran to the end; the "use old" sentinel in Fill stands for it.
        /// </summary>
        private string              sOldSQL;
        private string              sModifySourceXML;
        private bool                bAllowPaging;
        private bool                bAllowSorting;
        private bool                bAutoGenerateColumns;
        /// <summary>
        /// Rebuilt from each query by clGlobalFunctions.SplitSQL. The sort, update and delete
        /// handlers feed it field names, clauses and values and ask it to run the statement.
        /// </summary>
        private clDBTables          dbTables;
        /// <summary>
        /// Token pattern read by getFormatedDate; Fill replaces it whenever a non-empty date format
        /// is passed.
        /// </summary>
        private string              sDateFormat = "DD/MM/YYYY";
        /// <summary>
        /// Tells BindGrid to run ModifyData; BindGrid clears it after each bind. New queries,
        /// paging, sorting and deletes set it again, while Fill(grid, request) clears it so the
        /// postback reload binds the raw query rows.
        /// </summary>
        private bool                bModify = true;
        /// <summary>
        /// Key column names supplied by callers through PrimaryKeys. Every delete and update adds
        /// one where-clause entry per name, so an empty list makes Delete_Command skip the delete
        /// and Update_Command skip the update.
        /// </summary>
        private clPrimaryKeys       alPKs = new clPrimaryKeys();
        private SqlConnection       sqlconn;
        private SqlDataAdapter      sqladapter;
        private Style               stEditTextStyle;
        /// <summary>
        /// Values posted back for the row in edit mode, keyed by grid column index; AnalyseRequest
        /// fills it and Update_Command reads it.
        /// </summary>
        private clUpdatedGridValues ugvCollection;

        /// <summary>
        /// Rules loaded from sModifySourceXML the first time ModifyData needs them and kept
        /// afterwards, so pointing ModifyData_SourceXML at another file later does not reload them.
        /// </summary>
        private clModifyData modifydata = null;

        // --- instance constructor ---
        public clDataGrid(DataGrid dg, string connectionstring)
        {
            // InitAttributes must run before Grid is assigned, because the Grid setter copies the
            // paging, sorting and column flags it sets onto the wrapped grid. The string is also
            // written to the shared clGlobalFunctions.sConnectionString, so the instance
            // constructed last decides that value.
            sqlconn = new SqlConnection(connectionstring);
            sConnectionString = connectionstring;
            clGlobalFunctions.sConnectionString = connectionstring;
            InitAttributes();
            Grid = dg;
        }

        // --- instance constructor ---
        public clDataGrid(DataGrid dg, SqlConnection sqlconn)
        {
            // Same order as the other constructor. The given connection is used as it is, and its
            // string is kept so OpenConnection can write it back before opening.
            this.sqlconn = sqlconn;
            sConnectionString = this.sqlconn.ConnectionString;
            clGlobalFunctions.sConnectionString = this.sqlconn.ConnectionString;
            InitAttributes();
            Grid = dg;
        }

        #region properties

        // --- data which are shown in the grid as DataSet ---
        public DataSet GridData
        {
            get { return dsGridData; }
            set { dsGridData = value; }
        }

        /// <summary>
        /// Setting a path that does not exist clears the stored path before throwing, so ModifyData
        /// then finds no file and binds the data unchanged.
        /// </summary>
        public string ModifyData_SourceXML
        {
            get { return sModifySourceXML; }
            set
            {
                if (System.IO.File.Exists(value) == false)
                {
                    sModifySourceXML = "";
                    throw (new Exception("The file " + value + " doesn't exist!"));
                }
                else
                {
                    sModifySourceXML = value;
                }
            }
        }

        // --- Get the Tables for the UpdateStatement ---
        public string Tables
        {
            // Reads from the clDBTables object of the last parsed query; before the first Fill
            // this is the empty one made by InitAttributes.
            get  { return dbTables.Tables; }
        }

        // --- Get and set AutoGenerateColumns ---
        public bool AutoGenerateColumns
        {
            // These three flags keep a copy here and write through to the wrapped grid, so the
            // Grid setter can apply them again to a newly attached grid. They act on the wrapped
            // grid, not on the inherited DataGrid state of this object.
            get  { return bAutoGenerateColumns; }

            set
            {
                bAutoGenerateColumns = value;
                dgGrid.AutoGenerateColumns = value;
            }
        }
   
        // --- Get and set AllowPaging ---
        public bool AllowPaging
        {
            get { return bAllowPaging; }
            
            set
            {
                bAllowPaging = value;
                dgGrid.AllowPaging = value;
            }
        }

        // --- Get and set AllowSorting ---
        public bool AllowSorting
        {
            get { return bAllowSorting; }
            
            set
            {
                bAllowSorting = value;
                dgGrid.AllowSorting = value;
            }
        }

        //--- get the Rowcount ---
        public int RowCount
        {
            get
            {
                // Needs a Fill first, since the DataSet made by InitAttributes has no table 0.
                // After a rewrite by ModifyData it still counts every row, not just the current
                // page, because ModifyData copies all rows.
                return dsGridData.Tables[0].Rows.Count;
            }
        }

        // --- get the primary keys ---
        public clPrimaryKeys PrimaryKeys
        {
            get  { return alPKs; }
        }

        public Style EditTextStyle
        {
            get { return stEditTextStyle; }
            set { stEditTextStyle = value; }
        }

        public string ConnectionString
        {
            get { return sConnectionString; }
            set { sConnectionString = value; }
        }

        public SqlConnection Connection
        {
            // Replacing the connection does not change ConnectionString, and OpenConnection writes
            // ConnectionString into whatever connection is set here before opening it.
            get { return sqlconn; }
            set { sqlconn = value; }
        }

        public clDataGridColumns DataGridColumns
        {
            // Column layout used by GenerateColumns and the edit handlers. The handlers skip one
            // leading position per button kind that was added, and cast every later column to
            // clBoundColumn, so button columns are expected at the front.
            get { return dcColumns; }
            set { dcColumns = value; }
        }

        #endregion properties

        public DataGrid Grid
        {
            get { return dgGrid; }
            set
            {
                // Each assignment copies the stored flags and subscribes eight grid events to this
                // object's handlers; event subscriptions add up, so each assignment attaches one
                // more set of handlers to that grid.
                dgGrid = value;
                dgGrid.AllowPaging = bAllowPaging;
                dgGrid.AllowSorting = bAllowSorting;
                dgGrid.AutoGenerateColumns = bAutoGenerateColumns;
                dgGrid.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(Page_Index_Changed);
                dgGrid.SortCommand += new System.Web.UI.WebControls.DataGridSortCommandEventHandler(Sort_Command);
                dgGrid.SelectedIndexChanged += new EventHandler(Selected_Index_Changed);
                dgGrid.EditCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(Edit_Command);
                dgGrid.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(Delete_Command);
                dgGrid.CancelCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(Cancel_Command);
                dgGrid.UpdateCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(Update_Command);
                dgGrid.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(Item_Command);
            }
        }
    
        /// <summary>
        /// BindGrid sets the wrapped grid's SelectedIndex from this object's own inherited
        /// SelectedIndex, so the grid's new selection is saved before the rebind and restored after
        /// it. Nothing happens unless a select button column was added.
        /// </summary>
        private void Selected_Index_Changed(object sender, EventArgs e)
        {
            if (dcColumns.bIsButtonSelectInCollection)
            {
                int index = dgGrid.SelectedIndex;
                BindGrid();
                dgGrid.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Only the page index changes, and the stored data are rebound without a new query.
        /// bModify is set because ModifyData rewrites only the rows of the current page window.
        /// </summary>
        private void Page_Index_Changed(Object source, DataGridPageChangedEventArgs e)
        {
            if (this.AllowPaging)
            {
                dgGrid.CurrentPageIndex = e.NewPageIndex;
                bModify = true;
                BindGrid();
            }
        }

        private void Sort_Command(object source, DataGridSortCommandEventArgs e)
        {
            string sSortCommand = e.SortExpression;
            // bModify is set even when sorting is off, and then stays set until the next bind.
            bModify = true;
            if (AllowSorting)
            {
                // Only the first ORDER BY is found, ignoring case. i + 9 skips the eight
                // characters of ORDER BY and the space after them, and everything from there to
                // the end of the query is replaced by the new sort.
                int i = sSQL.ToUpper().IndexOf("ORDER BY");
                string s = "";
                if (i != -1)
                {
                    s = sSQL.Substring(i + 9);
                    // With sSQL ending in ORDER BY name ASC, s is "name ASC". Sorting on another
                    // field gives ORDER BY thatfield ASC. Sorting on name again falls to the else
                    // branch, where ASC becomes DESC and anything else becomes ASC, so repeated
                    // clicks toggle the direction. Fields are compared and written in the form
                    // GetFieldWithAlias returns.
                    if ((s.IndexOf(" ") != -1) && (s.Substring(0, s.IndexOf(" ")) != dbTables.GetFieldWithAlias(sSortCommand)))
                        sSQL = sSQL.Substring(0, i + 9) + dbTables.GetFieldWithAlias(sSortCommand) + " ASC";
                    else
                    {
                        if (s.Substring(s.IndexOf(" ") + 1) == "ASC")
                            sSQL = sSQL.Substring(0, i + 9) + dbTables.GetFieldWithAlias(sSortCommand) + " DESC";
                        else
                            sSQL = sSQL.Substring(0, i + 9) + dbTables.GetFieldWithAlias(sSortCommand) + " ASC";
                    }
                }
                else
                    sSQL = sSQL + " ORDER BY " + dbTables.GetFieldWithAlias(sSortCommand) + " ASC";

                // Returns to the first page because the new order changes which rows fall on each
                // page; Fill() reruns the edited query and rebinds.
                dgGrid.CurrentPageIndex = 0;
                Fill();
            }
        }

        /// <summary>
        /// Item_Command has already reset EditItemIndex for this non-Edit command, so rebinding the
        /// stored data shows the row read-only again, with no new query.
        /// </summary>
        private void Cancel_Command(object source, DataGridCommandEventArgs e)
        {
            if (dcColumns.bIsButtonEditInCollection)
                BindGrid();
        }

        private void Delete_Command(object source, DataGridCommandEventArgs e)
        {
            bModify = true;
            if (dcColumns.bIsButtonDeleteInCollection)
            {
                // DataSetIndex is the row's position in the whole data source, not on the page, so
                // it addresses dsGridData directly on any page.
                int rowindex = e.Item.DataSetIndex;
                bool bWhereClauseMade = false;
                // Each listed key adds its value from the row, as text, to the where clause,
                // whatever its column type. GetColumnByName matches the caption exactly, so a key
                // name whose case differs from the caption gives null there.
                for (int i = 0; i < alPKs.Count; i++)
                {
                    string typename = GetColumnByName(alPKs.Get(i)).DataType.FullName;
                    // A FullName such as System.Int32 is cut after the first dot to Int32, so the
                    // test sees Int16, Int32 and Int64 as int and Double as double.
                    typename = typename.Substring(typename.IndexOf(".") + 1);
                    if ((typename.Substring(0, 3).ToLower() == "int") || (typename.ToLower() == "double"))
                    {
                        dbTables.WhereClause(alPKs.Get(i), GetValueFromDS(alPKs.Get(i), rowindex));
                        bWhereClauseMade = true;
                    }
                    else
                    {
                        dbTables.WhereClause(alPKs.Get(i), GetValueFromDS(alPKs.Get(i), rowindex));
                        bWhereClauseMade = true;
                    }
                }
                // With no keys listed no delete is issued, but the data are still reloaded and
                // rebound.
                if (bWhereClauseMade)
                    dbTables.Delete();
                Fill();
            }
        }

        private void Edit_Command(object source, DataGridCommandEventArgs e)
        {
            if (dcColumns.bIsButtonEditInCollection)
            {
                // i counts the leading button columns: one for select if present, one for edit
                // (always present here) and one for delete. With all three, the first data column
                // is 3.
                int i = 0;
                if (dcColumns.bIsButtonSelectInCollection)
                    i++;

                // ItemIndex is the position on the current page; DataSetIndex is used only when
                // the item reports -1.
                int editIndex = e.Item.ItemIndex;
                if (editIndex == -1)
                    dgGrid.EditItemIndex = e.Item.DataSetIndex;
                else
                    dgGrid.EditItemIndex = editIndex;
                i++;
                if (dcColumns.bIsButtonDeleteInCollection)
                    i++;

                // Rebinding with EditItemIndex set renders the row in edit mode. It also runs
                // ChangeGridControls, whose read-only check boxes the loop below clears from this
                // row.
                BindGrid();

                // Cell text is read from e.Item, the item as it was before the rebind, and placed
                // into fresh controls in the new item at the same index.
                for (int j = i; j < dcColumns.Count; j++)
                {
                    dgGrid.Items[editIndex].Cells[j].Controls.Clear();
                    if ( ((dcColumns.Get(j) as clBoundColumn)).Editable )
                        if ( ((dcColumns.Get(j) as clBoundColumn)).DataType == (int)DataType.Bool )
                        {
                            CheckBox cb = new CheckBox();
                            // A value of 1 or true, in any letter case and with surrounding
                            // blanks, gives a ticked box; anything else gives an empty one.
                            string strChecked = e.Item.Cells[j].Text;
                            if ( (strChecked == "1") || (strChecked.Trim() == "1") || (strChecked.ToLower() == "true") || (strChecked.Trim().ToLower() == "true") )
                                cb.Checked = true;
                            else
                                cb.Checked = false;
                        
                            // The ID ends in the column index, which AnalyseRequest reads back
                            // from the posted field name. It also contains WelnoRio, which
                            // AnalyseRequest uses to pick these fields out of the request.
                            cb.ID = "WelnoRioCheckBox" + j.ToString();
                            cb.ControlStyle.CopyFrom(stEditTextStyle);

                            dgGrid.Items[editIndex].Cells[j].Controls.Add(cb);
                        }
                        else
                        {
                            TextBox tb = new TextBox();
                            // A DataGrid writes &nbsp; into an empty cell, so that entity is not
                            // carried into the text box.
                            if (e.Item.Cells[j].Text != "&nbsp;")
                                tb.Text = e.Item.Cells[j].Text;
                            tb.ID = "WelnoRioTextBox" + j.ToString();
                            tb.Style.Add("width","100%");
                            tb.ControlStyle.CopyFrom(stEditTextStyle);
                            dgGrid.Items[editIndex].Cells[j].Controls.Add(tb);
                        }
                    else
                    {
                        // Columns not marked Editable get a label, which shows the value but posts
                        // nothing back.
                        Label l = new Label();
                        if (e.Item.Cells[j].Text != "&nbsp;")
                            l.Text = e.Item.Cells[j].Text;
                        l.Style.Add("width","100%");
                        dgGrid.Items[editIndex].Cells[j].Controls.Add(l);
                    }
                }
            }
        }

        private void Update_Command(object source, DataGridCommandEventArgs e)
        {
            if (dcColumns.bIsButtonEditInCollection)
            {
                // Counts the leading button columns as in Edit_Command, so data columns start at
                // i.
                int i = 0;
                int rowindex = e.Item.DataSetIndex;
                string newvalue = "";
                bool bWhereClauseMade = false;
                bool bUpdateClauseMade = false;

                if (dcColumns.bIsButtonSelectInCollection)
                    i++;
                if (dcColumns.bIsButtonEditInCollection)
                    i++;
                if (dcColumns.bIsButtonDeleteInCollection)
                    i++;

                // Only Editable columns are checked. A column joins the update clause only when
                // its posted value differs from the stored text for that row, so a row with no
                // changes sends no UPDATE.
                for (int j = i; j < dcColumns.Count; j++)
                    if ( ((dcColumns.Get(j) as clBoundColumn)).Editable )
                    {
                        try
                        {
                            // Any exception in this block, such as a posted value that does not
                            // convert, leaves that column out of the update while the other
                            // columns go on.
                            newvalue = ugvCollection.GetByColumnIndex(j).Value;

                            // The comparison is plain text: a stored 12 and a posted 12 are equal,
                            // while a posted 012 counts as a change.
                            if ( GetValueFromDS(((dcColumns.Get(j) as clBoundColumn)).DataField, rowindex) != newvalue)
                            {
                                // Same type test as in Delete_Command. Int types go as numbers,
                                // Double goes as invariant round-trip text, and every other type
                                // goes as the posted text.
                                string typename = GetColumnByName(((dcColumns.Get(j) as clBoundColumn)).DataField).DataType.FullName;
                                typename = typename.Substring(typename.IndexOf(".") + 1);
                                // Int values are parsed in base 10, so a posted 42 is sent as the
                                // integer 42, while a posted 4x throws and the column is skipped.
                                if (typename.Substring(0, 3).ToLower() == "int")
                                {
                                    dbTables.UpdateClause(((dcColumns.Get(j) as clBoundColumn)).DataField, System.Convert.ToInt32(newvalue, 10));
                                    bUpdateClauseMade = true;
                                }
                                else if (typename.ToLower() == "double")
                                {
                                    // read as the grid shows it, sent in the invariant form that SQL Server reads
                                    dbTables.UpdateClause(((dcColumns.Get(j) as clBoundColumn)).DataField, System.Convert.ToDouble(newvalue).ToString("R", System.Globalization.CultureInfo.InvariantCulture));
                                    bUpdateClauseMade = true;
                                }
                                else
                                {
                                    dbTables.UpdateClause(((dcColumns.Get(j) as clBoundColumn)).DataField, newvalue); 
                                    bUpdateClauseMade = true;
                                }
                            }
                        }
                        catch (Exception  ex)
                        {
                            newvalue = GetValueFromDS(((dcColumns.Get(j) as clBoundColumn)).DataField, rowindex);
                        }
                    }

                // The where clause is built only when at least one column changed. It uses the
                // row's key values as stored, so an edited key column is matched by its old value.
                if (bUpdateClauseMade)
                {
                    for (int j = 0; j < alPKs.Count; j++)
                    {
                        string typename = GetColumnByName(alPKs.Get(j)).DataType.FullName;
                        typename = typename.Substring(typename.IndexOf(".") + 1);
                        if ((typename.Substring(0, 3).ToLower() == "int") || (typename.ToLower() == "double"))
                        {
                            dbTables.WhereClause(alPKs.Get(j), GetValueFromDS(alPKs.Get(j), rowindex));
                            bWhereClauseMade = true;
                        }
                        else
                        {
                            dbTables.WhereClause(alPKs.Get(j), GetValueFromDS(alPKs.Get(j), rowindex));
                            bWhereClauseMade = true;
                        }
                    }

                    if (bWhereClauseMade)
                        if (bUpdateClauseMade)
                            dbTables.Update();
                }
                // Fill() reruns the query in sSQL and rebinds even when nothing was written;
                // EditItemIndex has already been reset by Item_Command.
                Fill();
            }
       }

        /// <summary>
        /// Any command not named Edit, such as Update, Cancel, Delete or Select, leaves edit mode,
        /// so the rows show read-only after it.
        /// </summary>
        private void Item_Command(object source, DataGridCommandEventArgs e)
        {
            if (e.CommandName != "Edit")
                dgGrid.EditItemIndex = -1;
        }

        /// <summary>
        /// Reruns the current query with the stored date format and binds. Because the text is not
        /// the "use old" sentinel, bModify is set and the bind runs ModifyData.
        /// </summary>
        private DataGrid Fill()
        {
            return Fill(sSQL, true, sDateFormat);
        }

        /// <summary>
        /// Entry for a first load: runs the given query, keeps the date format if it is not empty,
        /// and binds.
        /// </summary>
        public DataGrid Fill(string sql, string dateformat)
        {
            return Fill(sql, true, dateformat);
        }

        /// <summary>
        /// Postback entry. Attaching the grid hooks the handlers, and AnalyseRequest gathers the
        /// edited values that Update_Command reads. bModify is cleared so the reload binds the raw
        /// query rows, which is what Update_Command compares the posted values with.
        /// </summary>
        public DataGrid Fill(DataGrid grid, HttpRequest request)
        {
            this.Grid = grid;
            if (dcColumns.bIsButtonEditInCollection)
                AnalyseRequest(request);
            bModify = false;
            return Fill("use old", true, "");
        }

        public DataGrid Fill(DataGrid grid, string sqlstatement, bool bindgrid, string dateformat)
        {
            this.Grid = grid;
            return Fill(sqlstatement, bindgrid, dateformat);
        }

        /// <summary>
        /// Empty text does nothing and returns the grid as it is. The sentinel "use old" reruns the
        /// last finished query and leaves bModify unchanged; any other text sets bModify so the
        /// next bind rewrites the rows.
        /// </summary>
        public DataGrid Fill(string sqlstatement, bool bindgrid, string dateformat)
        {
            if (sqlstatement != "")
            {
                if (sqlstatement == "use old")
                    sqlstatement = sOldSQL;
                else
                    bModify = true;

                OpenConnection();

                try
                {
                    sSQL = sqlstatement;
                    // sSQL and dbTables take the new statement before the query runs, so they hold
                    // it even if the query or the key check throws, while sOldSQL keeps the last
                    // query that finished.
                    dbTables = clGlobalFunctions.SplitSQL(sqlstatement);

                    sqladapter = new SqlDataAdapter(sqlstatement, sqlconn);

                    // The old DataSet is emptied and a new one created; the adapter then fills
                    // table 0 of the new set.
                    dsGridData.Clear();
                    dsGridData = new DataSet();

                    sqladapter.Fill(dsGridData);
                    sqladapter.Dispose();

                    if (dateformat != "")
                        sDateFormat = dateformat;
                    // Runs after the data load because the fallback in CheckPrimaryKeys reads the
                    // column captions of table 0. The finally block closes the connection either
                    // way, and on failure the grid is not rebound.
                    if (CheckPrimaryKeys() != true)
                    {
                        throw new Exception("You have to specify every primary key field " + "of each table named in the sql statement!");
                    }
                }
                finally
                {
                    sqlconn.Close();
                }
                sOldSQL = sSQL;
                if (bindgrid == true) BindGrid();
            }
            return dgGrid;
        }

        public void AddSelectButton(string text, ButtonColumnType buttontype)
        {
            // clDataGridColumns records the button kind; the handlers read its bIsButton flags to
            // decide whether to act and how many leading columns to skip.
            dcColumns.AddButtonColumn(text, buttontype, clConstants.BUTTONCOLUMN_TYPE_SELECT);
        }

        public void AddDeleteButton(string text, ButtonColumnType buttontype)
        {
            dcColumns.AddButtonColumn(text, buttontype, clConstants.BUTTONCOLUMN_TYPE_DELETE);
        }

        public void AddEditButton(string edittext, string canceltext, string updatetext, ButtonColumnType buttontype)
        {
            dcColumns.AddEditColumn(edittext, canceltext, updatetext, buttontype);
        }

        public static string getFormatedDate(DateTime dtVal, string Format)
        {
            // Splits Format at a dot if it has one, otherwise at a slash. DD or TT gives the day,
            // MM the month, and YYYY or JJJJ the year, each without zero padding; other tokens add
            // only a separator. The time follows, so day 5 and month 3 at 9:07 under DD.MM give
            // 5.3 09:07:00. An empty Format gives an empty string.
            string sDate = "";
            string tmpSeperator = "";
            if (Format != "")
            {
                ArrayList tmpList = new ArrayList();
                if (Format.IndexOf(".") != -1)
                    tmpSeperator = ".";
                else
                    tmpSeperator = "/";
                tmpList = String2ArrayList(Format, tmpSeperator);
                for (int i = 0; i < tmpList.Count; i++)
                {
                    if (sDate != "")
                        sDate = sDate + tmpSeperator;

                    if (tmpList[i].ToString() == "DD" || tmpList[i].ToString() == "TT")
                        sDate = sDate + dtVal.Day.ToString();
                    else
                    {
                        if (tmpList[i].ToString() == "MM")
                            sDate = sDate + dtVal.Month.ToString();
                        else
                        {
                            if (tmpList[i].ToString() == "YYYY" || tmpList[i].ToString() == "JJJJ")
                                sDate = sDate + dtVal.Year.ToString();
                        }
                    }
                }
                // Hour, minute and second are zero-padded to two digits on a 24-hour clock, so
                // hour 9 becomes 09.
                string strHour = dtVal.Hour.ToString();
                string strMinute = dtVal.Minute.ToString();
                string strSecond = dtVal.Second.ToString();
                if (dtVal.Hour < 10)
                    strHour = "0" + dtVal.Hour;
                if (dtVal.Minute < 10)
                    strMinute = "0" + dtVal.Minute;
                if (dtVal.Second < 10)
                    strSecond = "0" + dtVal.Second;
                sDate = sDate + " " + strHour + ":" + strMinute + ":" + strSecond;
            }
            return (sDate);
        }

        //-----------------------------------------------------
        //	method that converts an String to an ArrayList
        //-----------------------------------------------------
        public static ArrayList String2ArrayList(string sString, string sSeperator)
        {
            // Splits at each exact occurrence of the separator. Empty pieces between two
            // separators are kept, but an empty last piece is dropped; DD/MM/YYYY with / gives DD,
            // MM and YYYY.
            ArrayList ret = new ArrayList();
            string newToken = "";
            string tmpSeperator = "";
            for (int iString = 0; iString < sString.Length; iString++)
            {
                tmpSeperator = "";
                // A separator is recognised only when at least one character follows it, so one in
                // the last position stays on the last token: DD/ gives DD/.
                if (iString + sSeperator.Length < sString.Length)
                {
                    for (int iSeperator = 0; iSeperator < sSeperator.Length; iSeperator++)
                        tmpSeperator = tmpSeperator + sString[iString + iSeperator];
                }

                if (tmpSeperator == sSeperator)
                {
                    ret.Add(newToken);
                    newToken = "";
                }
                else
                    newToken = newToken + sString[iString];
            }
            if (newToken != "")
                ret.Add(newToken);
            return ret;
        }

        // ************************************
        // *** this are the private methods ***
        // ************************************

        //-----------------------------------------------------
        //	method to init the attributes
        //-----------------------------------------------------
        private void InitAttributes()
        {
            // Defaults are paging and sorting on and automatic columns off. The empty DataSet made
            // here has no tables, so RowCount and BindGrid need a Fill first.
            dcColumns = new clDataGridColumns();
            dsGridData = new DataSet();
            sSQL = "";
            sOldSQL = "";
            ugvCollection = new clUpdatedGridValues();
            dbTables = new clDBTables();
            bAllowPaging = true;
            bAllowSorting = true;
            bAutoGenerateColumns = false;
        }

        //-----------------------------------------------------
        //	method to Bind the DataGrid
        //-----------------------------------------------------
        public void BindGrid()
        {
            // The pager shows page numbers at top and bottom, with one button per page up to ten.
            // 45 rows at a PageSize of 10 give ceil(4.5) = 5 buttons; 250 rows give 25 pages and
            // 10 buttons. With no rows the pager is hidden.
            dgGrid.PagerStyle.Position = PagerPosition.TopAndBottom;
            dgGrid.PagerStyle.Mode = PagerMode.NumericPages;
            if (dsGridData.Tables[0].Rows.Count > 0)
            {
                dgGrid.PagerStyle.Visible = true;
                double pagecount = System.Math.Ceiling((double)dsGridData.Tables[0].Rows.Count / dgGrid.PageSize);
                if (pagecount > 10)
                    dgGrid.PagerStyle.PageButtonCount = 10;
                else
                {
                    if (pagecount == 0)
                        dgGrid.PagerStyle.Visible = false;
                    else
                        dgGrid.PagerStyle.PageButtonCount = Convert.ToInt32(pagecount);
                }
            }
            else
                dgGrid.PagerStyle.Visible = false;

            // ModifyData runs before the columns are generated and bound, so the grid shows the
            // rewritten values. It reads the current page index to decide which rows to rewrite.
            if (bModify)
                dsGridData = ModifyData();
            bModify = false;
 
            GenerateColumns();

            dgGrid.DataSource = new DataView(dsGridData.Tables[0]);
            dgGrid.DataBind();
            // SelectedIndex here is this object's inherited DataGrid property, not the wrapped
            // grid's, so each bind resets the wrapped grid's selection to it.
            dgGrid.SelectedIndex = SelectedIndex;

            // Runs after DataBind because it replaces controls inside the bound items.
            ChangeGridControls();
        }

        private void ChangeGridControls()
        {
            // Every bound column of type Bool, editable or not, is shown in every item as a
            // disabled check box ticked for 1 or true. Browsers do not post disabled inputs, and
            // these IDs lack the text AnalyseRequest looks for.
            int column = 0;
            if (dcColumns.bIsButtonSelectInCollection)
                column++;
            if (dcColumns.bIsButtonEditInCollection)
                column++;
            if (dcColumns.bIsButtonDeleteInCollection)
                column++;

            for (int j = column; j < dcColumns.Count; j++)
            {
                if ( ((dcColumns.Get(j) as clBoundColumn)).DataType == (int)DataType.Bool)
                {
                    for (int i = 0; i < dgGrid.Items.Count; i++)
                    {
                        dgGrid.Items[i].Cells[j].Controls.Clear();
                        CheckBox cb = new CheckBox();
                        string strChecked = dgGrid.Items[i].Cells[j].Text;
                        if ( (strChecked == "1") || (strChecked.Trim() == "1") || (strChecked.ToLower() == "true") || (strChecked.Trim().ToLower() == "true") )
                            cb.Checked = true;
                        else
                            cb.Checked = false;
                        cb.Enabled = false;
                        cb.ID = "SoldaNiaCheckBox" + j.ToString();
                        cb.ControlStyle.CopyFrom(stEditTextStyle);
                        dgGrid.Items[i].Cells[j].Controls.Add(cb);
                    }
                }
            }
        }
        
        //-----------------------------------------------------
        //	method to set the Columns of the DataGrid
        //-----------------------------------------------------
        private void GenerateColumns()
        {
            // Without a column layout, one is built from the DataSet on the first bind. Columns
            // are re-added on each bind and their item widths summed as plain numbers for this
            // object and the wrapped grid: widths 100, 150 and 80 give 330 pixels. A column with
            // no width adds 0.
            double width = 0;
            if (dcColumns.Count <= 0) dcColumns.InitialiseFromDataset(dsGridData);
            dgGrid.Columns.Clear();
            for (int i = 0; i < dcColumns.Count; i++)
            {
                width += dcColumns.Get(i).ItemStyle.Width.Value;
                dgGrid.Columns.Add(dcColumns.Get(i));
            }
            this.Width = new Unit(width);
            dgGrid.Width = new Unit(width);
        }

        //-----------------------------------------------------
        //	method to check if the primary keys are complete
        //-----------------------------------------------------
        private bool CheckPrimaryKeys()
        {
            // dbTables judges the key list first. If it rejects the list, the list still passes
            // when every name matches a column caption of table 0, ignoring case. With no names
            // listed the count is 0 = 0, so the check passes. The handlers later look keys up
            // case-sensitively.
            bool bCheck = false;
            int iPKs = 0;
            if (dbTables.CheckPrimaryKeys(alPKs))
                bCheck = true;
            if (bCheck == false)
            {
                for (int i = 0; i < dsGridData.Tables[0].Columns.Count; i++)
                {
                    for (int j = 0; j < alPKs.Count; j++)
                        if (dsGridData.Tables[0].Columns[i].Caption.ToLower() == alPKs.Get(j).ToLower())
                            iPKs++;
                }
                if (iPKs == alPKs.Count)
                    bCheck = true;
            }
            return bCheck;
        }

        //-----------------------------------------------------
        //	method to get the column from primary key
        //-----------------------------------------------------
        private DataColumn GetColumnByName(string name)
        {
            // Exact, case-sensitive caption match on table 0; returns null when no column matches.
            for (int i = 0; i < dsGridData.Tables[0].Columns.Count; i++)
                if (dsGridData.Tables[0].Columns[i].Caption == name)
                    return dsGridData.Tables[0].Columns[i];
            return null;
        }

        //-----------------------------------------------------
        //	method to get the column name from its index
        //-----------------------------------------------------
        private string GetColumnName(int index)
        {
            return dsGridData.Tables[0].Columns[index].Caption;
        }

        //-------------------------------------------------------------------
        //	method to get the value of the DataSet which has been shown
        //-------------------------------------------------------------------
        private string GetValueFromDS(string name, int row)
        {
            // row indexes all rows of table 0, as DataSetIndex gives it. A database NULL becomes
            // an empty string, and a name with no matching caption gives null.
            for (int i = 0; i < dsGridData.Tables[0].Columns.Count; i++)
                if (dsGridData.Tables[0].Columns[i].Caption == name)
                    return dsGridData.Tables[0].Rows[row].ItemArray.GetValue(i).ToString();
            return null;
        }

        //-----------------------------------------------------
        //	method to open the SqlConnection
        //-----------------------------------------------------
        private void OpenConnection()
        {
            // Only a closed or broken connection is opened, after ConnectionString is written back
            // into it; an open connection is used as it is.
            if ((sqlconn.State == ConnectionState.Broken) || (sqlconn.State == ConnectionState.Closed))
            {
                sqlconn.ConnectionString = this.ConnectionString;
                sqlconn.Open();
            }
        }

        //-------------------------------------------------------------------
        //	analyse the HttpRequest to get the changes which will be done
        //-------------------------------------------------------------------
        private void AnalyseRequest(HttpRequest request)
        {
            // Starts from an empty collection each time, then takes every request parameter whose
            // name contains welnorio in any letter case. A name ending in WelnoRioTextBox4 gives
            // column 4; any prefix the page puts before the ID does not matter, because the search
            // uses IndexOf.
            ugvCollection.Clear();
            for (int i = 0; i < request.Params.Keys.Count; i++)
            {
                int iColumn;
                string sKey = "";
                string sValue = "";
                if (request.Params.Keys.Get(i).ToLower().IndexOf("welnorio") != -1)
                {
                    sKey = request.Params.Keys.Get(i);
                    sValue = request.Params[sKey];
                    if (sKey.IndexOf("TextBox") != -1)
                        iColumn = Convert.ToInt32(sKey.Substring(sKey.IndexOf("TextBox") + 7), 10);
                    else
                    {
                        // Names without TextBox are read as check boxes. A browser posts a ticked
                        // box with the value on by default, which becomes True; any other posted
                        // value becomes False.
                        iColumn = Convert.ToInt32(sKey.Substring(sKey.IndexOf("CheckBox") + 8), 10); 
                        if (sValue == "on")
                            sValue = "True";
                        else
                            sValue = "False";
                    }
                    // The DataField comes from the bound column at that index, so the index must
                    // point at a bound column of dcColumns.
                    ugvCollection.Add(new clUpdatedGridValue(sValue, dcColumns.GetBoundColumn(iColumn).DataField, iColumn));
                }
            }
        }

        //-------------------------------------------------------------------
        //	modify the data(e.g. replace the id with the description) 
        //  for output
        //-------------------------------------------------------------------
        public DataSet ModifyData()
        {
            // With no rules file the stored data are returned unchanged, and BindGrid binds them
            // as they are.
            if (System.IO.File.Exists(sModifySourceXML) == false)
                return dsGridData;
            else
            {
                DataSet dsModified = new DataSet();
                if (modifydata == null)
                    modifydata = new clModifyData(sModifySourceXML);

                ArrayList alNameReversed = new ArrayList();
                ArrayList alName = new ArrayList();

                dsModified.Tables.Add();

                // delete not needed columns
                for (int iColumn = dsGridData.Tables[0].Columns.Count - 1; iColumn >= 0; iColumn--)
                {
                    // Columns are walked from last to first so that removing one does not shift
                    // those still to visit. The walk stops at the first column, from the end, with
                    // an empty caption, and columns before it are kept unchecked. Each kept column
                    // adds the DataField of every bound column naming it; columns no bound column
                    // names are removed from dsGridData itself.
                    if (dsGridData.Tables[0].Columns[iColumn].Caption == "")
                    {
                        break;
                    }
                    bool isColumn = false;

                    for (int j = 0; j < dcColumns.Count; j++)
                    {
                        System.Web.UI.WebControls.BoundColumn BColumn = dcColumns.GetBoundColumn(j);
                        if (BColumn != null)
                            if (dsGridData.Tables[0].Columns[iColumn].Caption == BColumn.DataField)
                            { 
                                alNameReversed.Add(BColumn.DataField);
                                isColumn = true;
                            }
                    }
                    if (!isColumn)
                        dsGridData.Tables[0].Columns.RemoveAt(iColumn);
                }                

                // Reversing puts alName in column order. It is read by column position below, so
                // it lines up with the columns only when each kept column was named by exactly one
                // bound column and the walk did not stop early.
                for (int i = alNameReversed.Count - 1; i >= 0; i--)
                    alName.Add(alNameReversed[i]);

                // creating New Columns
                for (int iColumn = 0; iColumn < dsGridData.Tables[0].Columns.Count; iColumn++)
                {
                    DataColumn column = new DataColumn();
                    column.Caption = dsGridData.Tables[0].Columns[iColumn].Caption;
                    column.ColumnName = dsGridData.Tables[0].Columns[iColumn].ColumnName;
                    column.AllowDBNull = dsGridData.Tables[0].Columns[iColumn].AllowDBNull;
                    // A column with rules in the file becomes a string of up to 50 characters,
                    // since its values may be replaced by text; other columns keep the source type
                    // and length.
                    if (modifydata.GetFieldByName(alName[iColumn].ToString()) != null)
                    {
                        column.DataType = System.Type.GetType("System.String");
                        column.MaxLength = 50;
                    }
                    else
                    {
                        column.DataType = dsGridData.Tables[0].Columns[iColumn].DataType;
                        column.MaxLength = dsGridData.Tables[0].Columns[iColumn].MaxLength;
                    }
                    dsModified.Tables[0].Columns.Add(column);
                }

                int iendRow;
                int istartRow = 0;
                // Only the current page is rewritten. With PageSize 10 on page index 2 the window
                // is rows 20 to 29; with 25 rows the end is cut to 25, giving rows 20 to 24. Rows
                // before and after the window are copied unchanged, so every row keeps its
                // position.
                iendRow = dgGrid.PageSize * dgGrid.CurrentPageIndex + dgGrid.PageSize;
                istartRow = dgGrid.PageSize * dgGrid.CurrentPageIndex;
                if (iendRow > dsGridData.Tables[0].Rows.Count)
                    iendRow = dsGridData.Tables[0].Rows.Count;

                // copying the normal rows
                for (int iData = 0; iData < istartRow; iData++)
                {
                    object[] items = new object[dsGridData.Tables[0].Columns.Count];
                    items.Initialize();
                    for (int iColumn = 0; iColumn < dsGridData.Tables[0].Columns.Count; iColumn++)
                        items.SetValue(dsGridData.Tables[0].Rows[iData].ItemArray.GetValue(iColumn), iColumn);
                    dsModified.Tables[0].Rows.Add(items);
                }
                // modifying the data which should be shown
                for (int iData = istartRow; iData < iendRow; iData++)
                {
                    object[] items = new object[dsGridData.Tables[0].Columns.Count];
                    items.Initialize();
                    {
                        bool bValueFound;
                        for (int iColumn = 0; iColumn < dsGridData.Tables[0].Columns.Count; iColumn++)
                        {
                            // The field's rules are looked up by the column's DataField name. A
                            // column without rules keeps its value through the copy at the end.
                            clMDTableField tableField = modifydata.GetFieldByName(alName[iColumn].ToString());
                            bValueFound = false;
                            if (tableField != null)
                            {
                                // Rules are tried in file order, and the first that applies ends
                                // the search with a break. A DatabaseValue of {Value} matches any
                                // cell; any other DatabaseValue must equal the cell text.
                                for (int iField = 0; iField < tableField.Values.Count; iField++)
                                {
                                    // A {Value} rule whose ModifiedValue is none of the three
                                    // tokens handled below sets nothing and does not break, so the
                                    // next rule is tried.
                                    if (tableField.Values.Get(iField).DatabaseValue == "{Value}")
                                    {
                                        // {FormatedDate} converts the cell to a DateTime and
                                        // formats it with sDateFormat. A value that does not
                                        // convert leaves bValueFound false, so the raw value is
                                        // copied below.
                                        if (tableField.Values.Get(iField).ModifiedValue == "{FormatedDate}")
                                        {
                                            try
                                            {
                                                System.DateTime a = System.Convert.ToDateTime(dsGridData.Tables[0].Rows[iData].ItemArray.GetValue(iColumn));
                                                items.SetValue(getFormatedDate(a, sDateFormat), iColumn);
                                                bValueFound = true;
                                            }
                                            catch (Exception  ex)
                                            {
                                            }
                                            break;
                                        }
                                        // {HexadecimalValue} reads the cell text as a base-16
                                        // number, so 1F becomes 31 and FF becomes 255.
                                        if (tableField.Values.Get(iField).ModifiedValue == "{HexadecimalValue}")
                                        {
                                            try
                                            {
                                                items.SetValue(System.Convert.ToInt32(dsGridData.Tables[0].Rows[iData].ItemArray.GetValue(iColumn).ToString(), 16), iColumn);
                                                bValueFound = true;
                                            }
                                            catch (Exception ex)
                                            {
                                            }
                                            break;
                                        }
                                        // {Depending} finds another column by DependingField.Name,
                                        // ignoring case, and uses the first entry in its value
                                        // list whose DatabaseValue equals that column's text. That
                                        // entry's ModifiedValue is applied in the same way as
                                        // above, except that {FormatedDate} formats only text
                                        // containing a dash; any other value is used as literal
                                        // replacement text.
                                        if (tableField.Values.Get(iField).ModifiedValue == "{Depending}")
                                        {
                                            for (int iValue = 0; iValue < alName.Count; iValue++)
                                            {
                                                if (tableField.Values.Get(iField).DependingField.Name.ToLower() == alName[iValue].ToString().ToLower())
                                                {
                                                    string value = dsGridData.Tables[0].Rows[iData].ItemArray.GetValue(iValue).ToString();
                                                    for (int i = 0; i < tableField.Values.Get(iField).DependingField.Values.Count; i++)
                                                    {
                                                        if (value == tableField.Values.Get(iField).DependingField.Values.Get(i).DatabaseValue)
                                                        {
                                                            if (tableField.Values.Get(iField).DependingField.Values.Get(i).ModifiedValue == "{FormatedDate}")
                                                            {
                                                                try
                                                                {
                                                                    string t = dsGridData.Tables[0].Rows[iData].ItemArray.GetValue(iColumn).ToString();
                                                                    if (t.IndexOf("-") != -1)
                                                                    {
                                                                        System.DateTime a = System.Convert.ToDateTime(dsGridData.Tables[0].Rows[iData].ItemArray.GetValue(iColumn));
                                                                        items.SetValue(getFormatedDate(a, sDateFormat), iColumn);
                                                                    }
                                                                    else
                                                                        items.SetValue(dsGridData.Tables[0].Rows[iData].ItemArray.GetValue(iColumn).ToString(), iColumn);
                                                                    bValueFound = true;
                                                                }
                                                                catch (Exception ex)
                                                                {
                                                                }
                                                                break;
                                                            }
                                                            if (tableField.Values.Get(iField).DependingField.Values.Get(i).ModifiedValue == "{HexadecimalValue}")
                                                            {
                                                                try
                                                                {
                                                                    items.SetValue(System.Convert.ToInt32(dsGridData.Tables[0].Rows[iData].ItemArray.GetValue(iColumn).ToString(), 16), iColumn);
                                                                    bValueFound = true;
                                                                }
                                                                catch (Exception ex)
                                                                {
                                                                }
                                                                break;
                                                            }
                                                            items.SetValue(tableField.Values.Get(iField).DependingField.Values.Get(i).ModifiedValue, iColumn);
                                                            bValueFound = true;
                                                            break;
                                                        }
                                                    }
                                                    break;
                                                }
                                            }
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        string val = dsGridData.Tables[0].Rows[iData].ItemArray.GetValue(iColumn).ToString();
                                        // An empty cell, which is how a database NULL reads as
                                        // text, counts as 0 for a rule whose DatabaseValue is a
                                        // base-10 integer. A NULL then matches a rule for 0 but
                                        // not a rule for 5.
                                        if (val == "")
                                        {
                                            try
                                            {
                                                System.Convert.ToInt32(tableField.Values.Get(iField).DatabaseValue, 10);
                                                val = "0";
                                            }
                                            catch (Exception ex)
                                            {
                                            }
                                        }
                                        // A matching rule replaces the value. The date and hex
                                        // tokens work as above, and {Depending} also uses the
                                        // rule's DefaultValue when no entry matches. Any other
                                        // ModifiedValue is taken as literal text, so a rule
                                        // mapping 1 to Active shows Active for 1.
                                        if (val == tableField.Values.Get(iField).DatabaseValue)
                                        {
                                            if (tableField.Values.Get(iField).ModifiedValue == "{FormatedDate}")
                                            {
                                                try
                                                {
                                                    string test = dsGridData.Tables[0].Rows[iData].ItemArray.GetValue(iColumn).ToString();
                                                    if (test.IndexOf("-") != -1)
                                                    {
                                                        System.DateTime a = System.Convert.ToDateTime(dsGridData.Tables[0].Rows[iData].ItemArray.GetValue(iColumn));
                                                        items.SetValue(getFormatedDate(a, sDateFormat), iColumn);
                                                    }
                                                    else
                                                        items.SetValue(dsGridData.Tables[0].Rows[iData].ItemArray.GetValue(iColumn).ToString(), iColumn);
                                                    bValueFound = true;
                                                }
                                                catch (Exception ex)
                                                {
                                                }
                                                break;
                                            }
                                            if (tableField.Values.Get(iField).ModifiedValue == "{HexadecimalValue}")
                                            {
                                                try
                                                {
                                                    items.SetValue(System.Convert.ToInt32(dsGridData.Tables[0].Rows[iData].ItemArray.GetValue(iColumn).ToString(), 16), iColumn);
                                                    bValueFound = true;
                                                }
                                                catch (Exception ex)
                                                {
                                                }
                                                break;
                                            }
                                            if (tableField.Values.Get(iField).ModifiedValue == "{Depending}")
                                            {
                                                for (int iValue = 0; iValue < alName.Count; iValue++)
                                                {
                                                    if (tableField.Values.Get(iField).DependingField.Name.ToLower() == alName[iValue].ToString().ToLower())
                                                    {
                                                        string value = dsGridData.Tables[0].Rows[iData].ItemArray.GetValue(iValue).ToString();
                                                        for (int i = 0; i < tableField.Values.Get(iField).DependingField.Values.Count; i++)
                                                        {
                                                            if (value == tableField.Values.Get(iField).DependingField.Values.Get(i).DatabaseValue)
                                                            {
                                                                if (tableField.Values.Get(iField).DependingField.Values.Get(i).ModifiedValue == "{FormatedDate}")
                                                                {
                                                                    try
                                                                    {
                                                                        string test = dsGridData.Tables[0].Rows[iData].ItemArray.GetValue(iColumn).ToString();
                                                                        if (test.IndexOf("-") != -1)
                                                                        {
                                                                            System.DateTime a = System.Convert.ToDateTime(dsGridData.Tables[0].Rows[iData].ItemArray.GetValue(iColumn));
                                                                            items.SetValue(getFormatedDate(a, sDateFormat), iColumn);
                                                                        }
                                                                        else
                                                                            items.SetValue(dsGridData.Tables[0].Rows[iData].ItemArray.GetValue(iColumn).ToString(), iColumn);
                                                                        bValueFound = true;
                                                                    }
                                                                    catch (Exception ex)
                                                                    {
                                                                    }
                                                                    break;
                                                                }
                                                                if (tableField.Values.Get(iField).DependingField.Values.Get(i).ModifiedValue == "{HexadecimalValue}")
                                                                {
                                                                    try
                                                                    {
                                                                        items.SetValue(System.Convert.ToInt32(dsGridData.Tables[0].Rows[iData].ItemArray.GetValue(iColumn).ToString(), 16), iColumn);
                                                                        bValueFound = true;
                                                                    }
                                                                    catch (Exception ex)
                                                                    {
                                                                    }
                                                                    break;
                                                                }
                                                                items.SetValue(tableField.Values.Get(iField).DependingField.Values.Get(i).ModifiedValue, iColumn);
                                                                bValueFound = true;
                                                                break;
                                                            }
                                                        }
                                                        // Only this path falls back to DefaultValue; an
                                                        // empty DefaultValue leaves the raw value to be
                                                        // copied below.
                                                        if (!bValueFound)
                                                            if (tableField.Values.Get(iField).DefaultValue != "")
                                                            {
                                                                items.SetValue(tableField.Values.Get(iField).DefaultValue, iColumn);
                                                                bValueFound = true;
                                                            }
                                                        break;
                                                    }
                                                }
                                                break;
                                            }
                                            items.SetValue(tableField.Values.Get(iField).ModifiedValue, iColumn);
                                            bValueFound = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            // When no rules exist, no rule matched or a conversion failed, the
                            // original cell value is copied unchanged.
                            if (!bValueFound)
                                items.SetValue(dsGridData.Tables[0].Rows[iData].ItemArray.GetValue(iColumn), iColumn);
                        }
                    }
                    dsModified.Tables[0].Rows.Add(items);
                }
                // copying the normal rows
                for (int iData = iendRow; iData < dsGridData.Tables[0].Rows.Count; iData++)
                {
                    object[] items = new object[dsGridData.Tables[0].Columns.Count];
                    items.Initialize();
                    for (int iColumn = 0; iColumn < dsGridData.Tables[0].Columns.Count; iColumn++)
                        items.SetValue(dsGridData.Tables[0].Rows[iData].ItemArray.GetValue(iColumn), iColumn);
                    dsModified.Tables[0].Rows.Add(items);
                }
                return dsModified;
            }
        }

        //-------------------------------------------------------------------
        //	modify the data(e.g. replace the id with the description) 
        //  for output
        //-------------------------------------------------------------------
        public static DataSet ModifyDataSet(DataSet dsOrigin, string modifysource, string sDateFormat)
        {
            // Static variant for any DataSet. The rules file is read on each call, every row of
            // table 0 is rewritten with no page window, no column is removed, and every result
            // column is a string. Fields are looked up by ColumnName, not by a bound column's
            // DataField.
            clModifyData modifydata = new clModifyData(modifysource);
            ArrayList alName = new ArrayList();
            DataSet dsModified = new DataSet();

            dsModified.Tables.Add();
            // creating New Columns
            for (int iColumn = 0; iColumn < dsOrigin.Tables[0].Columns.Count; iColumn++)
            {
                DataColumn column = 
                    new DataColumn(dsOrigin.Tables[0].Columns[iColumn].ColumnName, System.Type.GetType("System.String"));
                column.Caption = dsOrigin.Tables[0].Columns[iColumn].Caption;
                dsModified.Tables[0].Columns.Add(column);
                // alName lists column names in order; {Depending} uses it to find the position of
                // the other column.
                alName.Add(dsOrigin.Tables[0].Columns[iColumn].ColumnName);
            }

            // modifying the data which should be shown
            for (int iData = 0; iData < dsOrigin.Tables[0].Rows.Count; iData++)
            {
                object[] items = new object[dsOrigin.Tables[0].Columns.Count];
                items.Initialize();
                {
                    bool bValueFound;
                    for (int iColumn = 0; iColumn < dsOrigin.Tables[0].Columns.Count; iColumn++)
                    {
                        clMDTableField tableField = modifydata.GetFieldByName(dsOrigin.Tables[0].Columns[iColumn].ColumnName);
                        bValueFound = false;
                        if (tableField != null)
                        {
                            for (int iField = 0; iField < tableField.Values.Count; iField++)
                            {
                                if (tableField.Values.Get(iField).DatabaseValue == "{Value}")
                                {
                                    if (tableField.Values.Get(iField).ModifiedValue == "{FormatedDate}")
                                    {
                                        try
                                        {
                                            // Unlike ModifyData, an empty value under {Value} with
                                            // {FormatedDate} is left unset here and handled by the
                                            // fallback below.
                                            string val = dsOrigin.Tables[0].Rows[iData].ItemArray.GetValue(iColumn).ToString();
                                            if (val != "")
                                            {
                                                System.DateTime a = System.Convert.ToDateTime(dsOrigin.Tables[0].Rows[iData].ItemArray.GetValue(iColumn));
                                                items.SetValue(getFormatedDate(a, sDateFormat), iColumn);
                                                bValueFound = true;
                                            }
                                        }
                                        catch (Exception  ex)
                                        {
                                        }
                                        break;
                                    }
                                    if (tableField.Values.Get(iField).ModifiedValue == "{HexadecimalValue}")
                                    {
                                        try
                                        {
                                            items.SetValue(System.Convert.ToInt32(dsOrigin.Tables[0].Rows[iData].ItemArray.GetValue(iColumn).ToString(), 16), iColumn);
                                            bValueFound = true;
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                        break;
                                    }
                                    if (tableField.Values.Get(iField).ModifiedValue == "{Depending}")
                                    {
                                        for (int iValue = 0; iValue < alName.Count; iValue++)
                                        {
                                            if (tableField.Values.Get(iField).DependingField.Name.ToLower() == alName[iValue].ToString().ToLower())
                                            {
                                                string value = dsOrigin.Tables[0].Rows[iData].ItemArray.GetValue(iValue).ToString();
                                                for (int i = 0; i < tableField.Values.Get(iField).DependingField.Values.Count; i++)
                                                {
                                                    if (value == tableField.Values.Get(iField).DependingField.Values.Get(i).DatabaseValue)
                                                    {
                                                        if (tableField.Values.Get(iField).DependingField.Values.Get(i).ModifiedValue == "{FormatedDate}")
                                                        {
                                                            try
                                                            {
                                                                string t = dsOrigin.Tables[0].Rows[iData].ItemArray.GetValue(iColumn).ToString();
                                                                if (t.IndexOf("-") != -1)
                                                                {
                                                                    System.DateTime a = System.Convert.ToDateTime(dsOrigin.Tables[0].Rows[iData].ItemArray.GetValue(iColumn));
                                                                    items.SetValue(getFormatedDate(a, sDateFormat), iColumn);
                                                                }
                                                                else
                                                                    items.SetValue(dsOrigin.Tables[0].Rows[iData].ItemArray.GetValue(iColumn).ToString(), iColumn);
                                                                bValueFound = true;
                                                            }
                                                            catch (Exception ex)
                                                            {
                                                            }
                                                            break;
                                                        }
                                                        if (tableField.Values.Get(iField).DependingField.Values.Get(i).ModifiedValue == "{HexadecimalValue}")
                                                        {
                                                            try
                                                            {
                                                                items.SetValue(System.Convert.ToInt32(dsOrigin.Tables[0].Rows[iData].ItemArray.GetValue(iColumn).ToString(), 16), iColumn);
                                                                bValueFound = true;
                                                            }
                                                            catch (Exception ex)
                                                            {
                                                            }
                                                            break;
                                                        }
                                                        items.SetValue(tableField.Values.Get(iField).DependingField.Values.Get(i).ModifiedValue, iColumn);
                                                        bValueFound = true;
                                                        break;
                                                    }
                                                }
                                                break;
                                            }
                                        }
                                        break;
                                    }
                                }
                                else
                                {
                                    string val = dsOrigin.Tables[0].Rows[iData].ItemArray.GetValue(iColumn).ToString();
                                    if (val == "")
                                    {
                                        try
                                        {
                                            System.Convert.ToInt32(tableField.Values.Get(iField).DatabaseValue, 10);
                                            val = "0";
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }
                                    if (val == tableField.Values.Get(iField).DatabaseValue)
                                    {
                                        if (tableField.Values.Get(iField).ModifiedValue == "{FormatedDate}")
                                        {
                                            try
                                            {
                                                string test = dsOrigin.Tables[0].Rows[iData].ItemArray.GetValue(iColumn).ToString();
                                                if (test.IndexOf("-") != -1)
                                                {
                                                    System.DateTime a = System.Convert.ToDateTime(dsOrigin.Tables[0].Rows[iData].ItemArray.GetValue(iColumn));
                                                    items.SetValue(getFormatedDate(a, sDateFormat), iColumn);
                                                }
                                                else
                                                    items.SetValue(dsOrigin.Tables[0].Rows[iData].ItemArray.GetValue(iColumn).ToString(), iColumn);
                                                bValueFound = true;
                                            }
                                            catch (Exception ex)
                                            {
                                            }
                                            break;
                                        }
                                        if (tableField.Values.Get(iField).ModifiedValue == "{HexadecimalValue}")
                                        {
                                            try
                                            {
                                                items.SetValue(System.Convert.ToInt32(dsOrigin.Tables[0].Rows[iData].ItemArray.GetValue(iColumn).ToString(), 16), iColumn);
                                                bValueFound = true;
                                            }
                                            catch (Exception ex)
                                            {
                                            }
                                            break;
                                        }
                                        if (tableField.Values.Get(iField).ModifiedValue == "{Depending}")
                                        {
                                            for (int iValue = 0; iValue < alName.Count; iValue++)
                                            {
                                                if (tableField.Values.Get(iField).DependingField.Name.ToLower() == alName[iValue].ToString().ToLower())
                                                {
                                                    string value = dsOrigin.Tables[0].Rows[iData].ItemArray.GetValue(iValue).ToString();
                                                    for (int i = 0; i < tableField.Values.Get(iField).DependingField.Values.Count; i++)
                                                    {
                                                        if (value == tableField.Values.Get(iField).DependingField.Values.Get(i).DatabaseValue)
                                                        {
                                                            if (tableField.Values.Get(iField).DependingField.Values.Get(i).ModifiedValue == "{FormatedDate}")
                                                            {
                                                                try
                                                                {
                                                                    string test = dsOrigin.Tables[0].Rows[iData].ItemArray.GetValue(iColumn).ToString();
                                                                    if (test.IndexOf("-") != -1)
                                                                    {
                                                                        System.DateTime a = System.Convert.ToDateTime(dsOrigin.Tables[0].Rows[iData].ItemArray.GetValue(iColumn));
                                                                        items.SetValue(getFormatedDate(a, sDateFormat), iColumn);
                                                                    }
                                                                    else
                                                                        items.SetValue(dsOrigin.Tables[0].Rows[iData].ItemArray.GetValue(iColumn).ToString(), iColumn);
                                                                    bValueFound = true;
                                                                }
                                                                catch (Exception ex)
                                                                {
                                                                }
                                                                break;
                                                            }
                                                            if (tableField.Values.Get(iField).DependingField.Values.Get(i).ModifiedValue == "{HexadecimalValue}")
                                                            {
                                                                try
                                                                {
                                                                    items.SetValue(System.Convert.ToInt32(dsOrigin.Tables[0].Rows[iData].ItemArray.GetValue(iColumn).ToString(), 16), iColumn);
                                                                    bValueFound = true;
                                                                }
                                                                catch (Exception ex)
                                                                {

                                                                }
                                                                break;
                                                            }
                                                            items.SetValue(tableField.Values.Get(iField).DependingField.Values.Get(i).ModifiedValue, iColumn);
                                                            bValueFound = true;
                                                            break;
                                                        }
                                                    }
                                                    if (!bValueFound)
                                                        if (tableField.Values.Get(iField).DefaultValue != "")
                                                        {
                                                            items.SetValue(tableField.Values.Get(iField).DefaultValue, iColumn);
                                                            bValueFound = true;
                                                        }
                                                    break;
                                                }
                                            }
                                            break;
                                        }
                                        items.SetValue(tableField.Values.Get(iField).ModifiedValue, iColumn);
                                        bValueFound = true;
                                        break;
                                    }
                                }
                            }
                        }
                        // Fallback when nothing was set: a DateTime column becomes an empty
                        // string, so dates show only through a rule, and a null value also becomes
                        // an empty string. Anything else is copied into the string column as it
                        // is.
                        if (!bValueFound)
                            if (dsOrigin.Tables[0].Columns[iColumn].DataType == System.Type.GetType("System.DateTime"))
                                items.SetValue("", iColumn);
                            else
                                if (dsOrigin.Tables[0].Rows[iData].ItemArray.GetValue(iColumn) == null)
                                    items.SetValue("", iColumn);
                                else
                                    items.SetValue(dsOrigin.Tables[0].Rows[iData].ItemArray.GetValue(iColumn), iColumn);
                    }
                }
                dsModified.Tables[0].Rows.Add(items);
            }

            return dsModified;
        }
    }
}
