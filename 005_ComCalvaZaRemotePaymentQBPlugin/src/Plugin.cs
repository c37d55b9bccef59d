/*
 * Adds a "Quick Books Plugin" to the remote payment host with three menu commands: Export,
 * Configure and About. Export saves the host's check data to an Excel workbook with Syncfusion
 * XlsIO. The host must assign itself through Host before any command runs, because every command
 * calls back into it. Export shows a modal ExportForm and keeps it in a field, so the form's
 * Closing handler can read the user's choices and do the export while the dialog closes. The
 * handler reads checks and their "CheckDetail" child rows into Commissions, Details and Vendors
 * sheets, which are cross-linked by in-workbook hyperlinks.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Data;
using Syncfusion.XlsIO;
using System.Windows.Forms;
using Com.CalvaZa.RemotePayment.PluginInterface;


namespace Com.CalvaZa.RemotePayment.QBPlugin
{
    /// <summary>
    /// Implements the host's plugin contract: a name, a command list, an icon list, and a Host slot
    /// that the host fills in.
    /// </summary>
    public class Plugin : Com.CalvaZa.RemotePayment.PluginInterface.IPlugin
    {
        /// <summary>
        /// Holds the Command objects built in the constructor, in the order Export, Configure,
        /// About.
        /// </summary>
        ArrayList commands;
        /// <summary>
        /// Set by the host through the Host property and used by Export, About and the export
        /// handler. It stays null until the host assigns it, and any command run before that fails
        /// on the first host call.
        /// </summary>
        IPluginHost host;
        IconHolder iconHolder;
        /// <summary>
        /// Shared between Export and expForm_Closing. The Closing handler reads FileName, ExportAll
        /// and FirstCheckOnly from this instance while the dialog is still open.
        /// </summary>
        ExportForm expForm;
        ConfigureForm configForm;

        /// <summary>
        /// Builds the command list and the icon holder, then migrates user settings when the
        /// running assembly version differs from the version last saved in settings.
        /// </summary>
        public Plugin()
        {
            commands = new ArrayList();

            Command cmd;
            // The last constructor argument runs 0, 1 and 2 across the three commands, matching
            // their order in the list. Only Export passes true as its second flag.
            cmd = new Command("Export", new EventHandler(Export), true, true, false, 0);
            commands.Add(cmd);
            cmd = new Command("Configure", new EventHandler(Configure), true, false, false, 1);
            commands.Add(cmd);
            cmd = new Command("About", new EventHandler(About), true, false, false, 2);
            commands.Add(cmd);

            iconHolder = new IconHolder();

            string version;
            // Reads the running assembly's full four-part version string to compare it with the
            // version stored in settings.
            version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // Runs only when the stored version differs from the running one. Upgrade copies
            // settings saved by an earlier version, the new version is recorded, and Save persists
            // both. Later starts of the same version skip this block.
            if (Com.CalvaZa.RemotePayment.QBPlugin.Properties.Settings.Default.ApplicationVersion != version)
            {
                Com.CalvaZa.RemotePayment.QBPlugin.Properties.Settings.Default.Upgrade();
                Com.CalvaZa.RemotePayment.QBPlugin.Properties.Settings.Default.ApplicationVersion = version;
                Com.CalvaZa.RemotePayment.QBPlugin.Properties.Settings.Default.Save();

            }
        }

        public string Name
        {
            get
            {
                return "Quick Books Plugin";
            }
        }

        /// <summary>
        /// Returns the same list the constructor filled, not a copy. Changes made through this
        /// property change the plugin's own command list.
        /// </summary>
        public ArrayList Commands
        {
            get
            {
                return commands;
            }
        }

        /// <summary>
        /// The host assigns itself here. No check is made, so null can be stored.
        /// </summary>
        public IPluginHost Host
        {
            get
            {
                return host;
            }
            set
            {
                host = value;
            }
        }
        /// <summary>
        /// Gets the image list.
        /// </summary>
        /// <value>The image list.</value>
        public ImageList IconList
        {
            // iconHolder is created in the constructor and is not reassigned anywhere in this
            // class, so the null branch only guards an unset holder.
            get
            {
                if (iconHolder != null)
                {
                    return iconHolder.imageList;
                }
                else
                {
                    return null;
                }
            }
        }


        /// <summary>
        /// Opens the export dialog modally. The export itself runs in expForm_Closing, which fires
        /// while ShowDialog is still blocking. The handler is attached just before the dialog opens
        /// and removed after it returns, and the form is disposed at the end.
        /// </summary>
        public void Export(object sender, EventArgs e)
        {
            expForm = new ExportForm();
            expForm.FileFilter = "Excel (*.xls)|*.xls";
            // The default file name ends with the host's selected week. Example: week 12 gives
            // "comexport us 12".
            expForm.FileName = "comexport us " + host.GetSelectedWeek().ToString();
            expForm.Closing += new System.ComponentModel.CancelEventHandler(expForm_Closing);
            expForm.ShowDialog();
            // Detaches the handler that was attached above. Removing a delegate that targets the
            // same method on this instance matches the one that was added.
            expForm.Closing -= new System.ComponentModel.CancelEventHandler(expForm_Closing);
            expForm.Dispose();
        }

        public void About(object sender, EventArgs e)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            AssemblyName name = assembly.GetName();

            host.ShowInfoMessage("Quick Books Plugin for Remote Payment." +
                "Version:" + name.Version.ToString() + "\r\n" +
                "Copyright (c) CalvaZa 2009",
                "About Quick Books Plugin");
        }

        /// <summary>
        /// Runs whenever the export dialog tries to close. Only an OK result does any work. On OK
        /// with a blank name, the close is cancelled so the user can pick a file. Otherwise the
        /// dialog is hidden and the checks are written to three sheets, then saved, and a result
        /// message is shown. Errors other than a failed save are not caught here.
        /// </summary>
        private void expForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancel or any other result lets the dialog close with nothing exported.
            if (expForm.DialogResult == DialogResult.OK)
            {
                // A null or empty name is rejected in the else branch below, which cancels the
                // close.
                if ((expForm.FileName != null) && (expForm.FileName.Length > 0))
                {
                    // Hides the dialog so it is not on screen during the export. The close still
                    // finishes after this handler returns.
                    expForm.Hide();
                    DataSet ds;
                    // ExportAll chooses every check the host holds; otherwise only the host's
                    // selected checks are used.
                    if (expForm.ExportAll)
                        ds = host.GetAllChecks();
                    else
                        ds = host.GetSelectedChecks();

                    // Requires at least one table, and at least one row in the first table.
                    // Otherwise a "no data" warning is shown and the dialog closes normally.
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        int week = host.GetSelectedWeek();

                        // The engine, workbook and sheets live only for this export. The finally
                        // block below closes the workbook and disposes the engine.
                        ExcelEngine oExcelEngine = new ExcelEngine();
                        IApplication m_ExcelApp = oExcelEngine.Excel;
                        // Create(1) makes a workbook with a single sheet. That sheet becomes
                        // Commissions, and Details and Vendors are added after it, giving three
                        // sheets in that order.
                        IWorkbook oWorkBook = m_ExcelApp.Workbooks.Create(1);
                        IWorksheet comSheet = oWorkBook.Worksheets[0];
                        IWorksheet detSheet = oWorkBook.Worksheets.Create("Details");
                        IWorksheet venSheet = oWorkBook.Worksheets.Create("Vendors");


                        // Row 1 of Commissions holds 42 headings in columns A to AP. Data rows
                        // start at row 2, so a check at zero-based index n goes to row n + 2.
                        comSheet.Range[1, 1].Text = "commission";
                        comSheet.Range[1, 2].Text = "checkdate";
                        comSheet.Range[1, 3].Text = "checknum";
                        comSheet.Range[1, 4].Text = "agentID";
                        comSheet.Range[1, 5].Text = "agentname";
                        comSheet.Range[1, 6].Text = "addr1";
                        comSheet.Range[1, 7].Text = "addr2";
                        comSheet.Range[1, 8].Text = "addr3";
                        comSheet.Range[1, 9].Text = "city";
                        comSheet.Range[1, 10].Text = "region";
                        comSheet.Range[1, 11].Text = "postalcode";
                        comSheet.Range[1, 12].Text = "country";
                        comSheet.Range[1, 13].Text = "amount";
                        comSheet.Range[1, 14].Text = "isFirstCheck";
                        comSheet.Range[1, 15].Text = "isFirstCycle";
                        comSheet.Range[1, 16].Text = "company";
                        comSheet.Range[1, 17].Text = "companyTaxID";
                        comSheet.Range[1, 18].Text = "Bank1";
                        comSheet.Range[1, 19].Text = "Bank2";
                        comSheet.Range[1, 20].Text = "Bank3";
                        comSheet.Range[1, 21].Text = "Bank4";
                        comSheet.Range[1, 22].Text = "Bank5";
                        comSheet.Range[1, 23].Text = "Bank6";
                        comSheet.Range[1, 24].Text = "phone";
                        comSheet.Range[1, 25].Text = "phone2";
                        comSheet.Range[1, 26].Text = "fax";
                        comSheet.Range[1, 27].Text = "mobile";
                        comSheet.Range[1, 28].Text = "addressModified";
                        comSheet.Range[1, 29].Text = "AmountWords";
                        comSheet.Range[1, 30].Text = "exhgRate";
                        comSheet.Range[1, 31].Text = "AmtNative";
                        comSheet.Range[1, 32].Text = "AmtWordsNative";
                        comSheet.Range[1, 33].Text = "taxID";
                        comSheet.Range[1, 34].Text = "AddrLine1";
                        comSheet.Range[1, 35].Text = "AddrLine2";
                        comSheet.Range[1, 36].Text = "AddrLine3";
                        comSheet.Range[1, 37].Text = "AddrLine4";
                        comSheet.Range[1, 38].Text = "AddrLine5";
                        comSheet.Range[1, 39].Text = "Accnt";
                        comSheet.Range[1, 40].Text = "TransType";
                        comSheet.Range[1, 41].Text = "QBamount";
                        comSheet.Range[1, 42].Text = "SplId";
                        
                        
                        // The rename has to come before any hyperlink is built, because the
                        // Details links point to "Commissions!".
                        comSheet.Name = "Commissions";
                        
                        // Details has four columns. Column A holds the status value and a link
                        // back to the parent check's row.
                        detSheet.Range[1, 1].Text = "Commission";
                        detSheet.Range[1, 2].Text = "Quantity";
                        detSheet.Range[1, 3].Text = "Description";
                        detSheet.Range[1, 4].Text = "Amount";

                        // Vendors has 20 headings. Each agent gets at most one row, starting at
                        // row 2.
                        venSheet.Range[1, 1].Text = "agentname";
                        venSheet.Range[1, 2].Text = "agentID";
                        venSheet.Range[1, 3].Text = "addr1";
                        venSheet.Range[1, 4].Text = "addr2";
                        venSheet.Range[1, 5].Text = "addr3";
                        venSheet.Range[1, 6].Text = "addr4";
                        venSheet.Range[1, 7].Text = "addr5";
                        venSheet.Range[1, 8].Text = "phone";
                        venSheet.Range[1, 9].Text = "mobile";
                        venSheet.Range[1, 10].Text = "fax";
                        venSheet.Range[1, 11].Text = "email";
                        venSheet.Range[1, 12].Text = "taxID";
                        venSheet.Range[1, 13].Text = "company";
                        venSheet.Range[1, 14].Text = "title";
                        venSheet.Range[1, 15].Text = "firstName";
                        venSheet.Range[1, 16].Text = "secondName";
                        venSheet.Range[1, 17].Text = "lastName";
                        venSheet.Range[1, 18].Text = "VTYPE";
                        venSheet.Range[1, 19].Text = "is1099";
                        venSheet.Range[1, 20].Text = "note";

                        // These are zero-based counters for the three sheets, so sheet row =
                        // counter + 2. When the loop ends, commRow equals the number of checks and
                        // detailRow the number of detail lines.
                        int commRow = 0;
                        int detailRow = 0;
                        int vendorRow = 0;
                        // Records which agentID values already have a Vendors row, so that each
                        // agent is written once.
                        Hashtable ht = new Hashtable();
                        // Iterates the first table's default view, so rows follow that view's sort
                        // and filter, not the raw table order.
                        foreach (DataRowView row in ds.Tables[0].DefaultView)
                        {
                            // Value2 keeps the cell's native type for dates, ids and flags, while
                            // columns written through Text are stored as strings.
                            comSheet.Range[commRow + 2, 2].Value2 = row["PayDate"];
                            comSheet.Range[commRow + 2, 3].Value2 = row["TransactionId"];
                            comSheet.Range[commRow + 2, 4].Value2 = row["agentID"];
                            comSheet.Range[commRow + 2, 5].Text = row["agentname"].ToString();
                            comSheet.Range[commRow + 2, 6].Text = row["address1"].ToString();
                            comSheet.Range[commRow + 2, 7].Text = row["address2"].ToString();
                            comSheet.Range[commRow + 2, 8].Text = row["addr3"].ToString();
                            comSheet.Range[commRow + 2, 9].Text = row["city"].ToString();
                            comSheet.Range[commRow + 2, 10].Text = row["region"].ToString();
                            comSheet.Range[commRow + 2, 11].Text = row["postalcode"].ToString();
                            comSheet.Range[commRow + 2, 12].Text = row["country"].ToString();

                            // The amount is negated before it is written, and the format shows
                            // negatives in red with parentheses. Example: Amount 150.00 is stored
                            // as -150.00 and shown as ($150.00). The cast requires the column to
                            // hold a decimal; a DBNull value throws.
                            comSheet.Range[commRow + 2, 13].Value2 = (decimal)row["Amount"] * (-1);
                            comSheet.Range[commRow + 2, 13].NumberFormat = "$#,##0.00;[Red]($#,##0.00)";

                            comSheet.Range[commRow + 2, 14].Value2 = row["isFirstCheck"];
                            comSheet.Range[commRow + 2, 15].Value2 = row["isFirstCycle"];
                            comSheet.Range[commRow + 2, 16].Text = row["company"].ToString();
                            comSheet.Range[commRow + 2, 17].Text = row["companyTaxID"].ToString();
                            comSheet.Range[commRow + 2, 18].Text = row["bank1"].ToString();
                            comSheet.Range[commRow + 2, 19].Text = row["bank2"].ToString();
                            comSheet.Range[commRow + 2, 20].Text = row["bank3"].ToString();
                            comSheet.Range[commRow + 2, 21].Text = row["bank4"].ToString();
                            comSheet.Range[commRow + 2, 22].Text = row["bank5"].ToString();
                            comSheet.Range[commRow + 2, 23].Text = row["bank6"].ToString();
                            comSheet.Range[commRow + 2, 24].Text = row["phone"].ToString();
                            comSheet.Range[commRow + 2, 25].Text = row["phone2"].ToString();
                            comSheet.Range[commRow + 2, 26].Text = row["fax"].ToString();
                            comSheet.Range[commRow + 2, 27].Text = row["mobile"].ToString();
                            comSheet.Range[commRow + 2, 28].Value2 = row["addressModified"];
                            comSheet.Range[commRow + 2, 29].Text = row["AmountWords"].ToString();
                            comSheet.Range[commRow + 2, 30].Value2 = row["exhgRate"];
                            comSheet.Range[commRow + 2, 31].Value2 = (decimal)row["AmtNative"] * (-1);
                            comSheet.Range[commRow + 2, 32].Text = row["AmtWordsNative"].ToString();
                            comSheet.Range[commRow + 2, 33].Text = row["taxID"].ToString();
                            comSheet.Range[commRow + 2, 34].Text = row["address1"].ToString();
                            // Builds the city line for the address block. Example: city "Austin",
                            // region "TX", postal code "78701" gives "Austin TX 78701". Empty
                            // parts leave extra spaces.
                            string addr = row["city"].ToString() + " " + row["region"].ToString() + " " + row["postalcode"].ToString();
                            // With a non-empty address2, the block is address1, address2, city
                            // line, country in AddrLine1 to AddrLine4. With address2 missing, it
                            // moves up one column and ends at AddrLine3 with the country.
                            if (row["address2"] != DBNull.Value && row["address2"].ToString().Length > 0)
                            {
                                comSheet.Range[commRow + 2, 35].Text = row["address2"].ToString();
                                comSheet.Range[commRow + 2, 36].Text = addr;
                                comSheet.Range[commRow + 2, 37].Text = row["country"].ToString();
                            }
                            else
                            {
                                comSheet.Range[commRow + 2, 35].Text = addr ;
                                comSheet.Range[commRow + 2, 36].Text = row["country"].ToString();
                            }
                            

                            // The account name comes from the plugin's Account setting, which is
                            // the same for every row of this export.
                            comSheet.Range[commRow + 2, 39].Text = Com.CalvaZa.RemotePayment.QBPlugin.Properties.Settings.Default.Account;
                            comSheet.Range[commRow + 2, 40].Text = "CHECK";
                            // QBamount repeats the negated native amount from column 31, not the
                            // Amount from column 13.
                            comSheet.Range[commRow + 2, 41].Value2 = (decimal)row["AmtNative"] * (-1);
                            comSheet.Range[commRow + 2, 42].Text = "1099 Commission";
                            

                            // When FirstCheckOnly is set, only checks whose isFirstCheck equals 1
                            // can add a vendor. When it is clear, every check can. The cast needs
                            // isFirstCheck to hold a boxed int.
                            if ((((int)row["isFirstCheck"] == 1) && expForm.FirstCheckOnly )|| (!expForm.FirstCheckOnly ))
                            {
                                // The first qualifying check for an agent writes the Vendors row;
                                // later checks for the same agentID are skipped, even if their
                                // address data differs.
                                if (!ht.Contains(row["agentID"]))
                                {


                                    venSheet.Range[vendorRow + 2, 1].Text = row["agentname"].ToString();
                                    venSheet.Range[vendorRow + 2, 2].Value2 = row["agentID"];
                                    venSheet.Range[vendorRow + 2, 3].Text = row["address1"].ToString();
                                    if (row["address2"] != DBNull.Value && row["address2"].ToString().Length > 0)
                                    {
                                        venSheet.Range[vendorRow + 2, 4].Text = row["address2"].ToString();
                                        venSheet.Range[vendorRow + 2, 5].Text = addr;
                                        venSheet.Range[vendorRow + 2, 6].Text = row["country"].ToString();
                                    }
                                    else
                                    {
                                        venSheet.Range[vendorRow + 2, 4].Text = addr;
                                        venSheet.Range[vendorRow + 2, 5].Text = row["country"].ToString();

                                    }

                                    venSheet.Range[vendorRow + 2, 8].Text = row["phone"].ToString();
                                    venSheet.Range[vendorRow + 2, 9].Text = row["mobile"].ToString();
                                    venSheet.Range[vendorRow + 2, 10].Text = row["fax"].ToString();
                                    venSheet.Range[vendorRow + 2, 11].Text = row["email"].ToString();
                                    venSheet.Range[vendorRow + 2, 12].Text = row["taxID"].ToString();
                                    venSheet.Range[vendorRow + 2, 13].Text = row["company"].ToString();
                                    venSheet.Range[vendorRow + 2, 14].Text = row["title"].ToString();
                                    venSheet.Range[vendorRow + 2, 15].Text = row["firstName"].ToString();
                                    venSheet.Range[vendorRow + 2, 16].Text = row["secondName"].ToString();
                                    venSheet.Range[vendorRow + 2, 17].Text = row["lastName"].ToString();
                                    // Every vendor row gets the same type text "Distributor" and
                                    // the flag "Y" under is1099.
                                    venSheet.Range[vendorRow + 2, 18].Text = "Distributor";
                                    venSheet.Range[vendorRow + 2, 19].Text = "Y";
                                    vendorRow++;
                                    // The agentID is stored as both key and value, which only
                                    // serves the Contains check above.
                                    ht.Add(row["agentID"], row["agentID"]);
                                }
                            }

                            // Reads child rows through a DataSet relation named "CheckDetail". The
                            // host's DataSet must define that relation, because GetChildRows
                            // throws when the name is unknown.
                            DataRow[] detailRows = row.Row.GetChildRows("CheckDetail");
                            if (detailRows != null && detailRows.Length > 0)
                            {
                                
                                for (int i = 0; i < detailRows.Length; i++)
                                {
                                    // Detail lines for all checks run on one after another in
                                    // Details. detailRow carries on across checks and is not reset
                                    // for each check.
                                    detSheet.Range[detailRow + 2, 2].Value2 = detailRows[i]["lineQty"];
                                    detSheet.Range[detailRow + 2, 3].Text = detailRows[i]["lineDesc"].ToString();
                                    detSheet.Range[detailRow + 2, 4].Value2 = detailRows[i]["lineAmount"];
                                    detSheet.Range[detailRow + 2, 4].NumberFormat = "$#,##0.00;[Red]($#,##0.00)";
                                    //Hyperlink
                                    IHyperLink hLink = detSheet.HyperLinks.Add(detSheet.Range["A" + (detailRow + 2).ToString()]);
                                    // Each detail row's cell A links to its parent check row in
                                    // Commissions. Example: the first check (commRow 0) gives
                                    // "Commissions!A2:AF2".
                                    hLink.Type =ExcelHyperLinkType.Workbook;
                                    hLink.Address ="Commissions!A" + (commRow + 2).ToString() + ":AF" + (commRow + 2).ToString();
                                    hLink.ScreenTip = "Click here to see commission";
                                    hLink.TextToDisplay = detailRows[i]["COMSTATUSID"].ToString();

                                    
                                    // The status value is written to the cell after the link has
                                    // been created, and the link's display text shows the same
                                    // value.
                                    detSheet.Range[detailRow + 2, 1].Value2 = detailRows[i]["COMSTATUSID"];
                                    

                                    detailRow++;
                                }

                                // detailRow has already moved past the last line, so detailRow + 1
                                // is the last row written for this check. A dashed sky-blue bottom
                                // edge marks the end of each check's group.
                                detSheet.Range["A" + (detailRow + 1).ToString() + ":D" + (detailRow + 1).ToString()].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].LineStyle = ExcelLineStyle.Medium_dashed;
                                detSheet.Range["A" + (detailRow + 1).ToString() + ":D" + (detailRow + 1).ToString()].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].Color = ExcelKnownColors.Sky_blue;
                                // Only checks that have detail lines get a value and a link in
                                // Commissions column A. Checks without details leave that column
                                // empty.
                                IHyperLink hLink1 = comSheet.HyperLinks.Add(comSheet.Range["A" + (commRow + 2).ToString()]);
                                hLink1.Type = ExcelHyperLinkType.Workbook;
                                // The link covers this check's group in Details. Example: the
                                // first check has 3 lines in rows 2 to 4; detailRow becomes 3, so
                                // the start is 3 + 2 - 3 = 2 and the end is 3 + 1 = 4, giving
                                // "Details!A2:D4".
                                hLink1.Address="Details!A" + (detailRow + 2 -detailRows.Length).ToString() + ":D" + (detailRow + 1).ToString();
                                hLink1.ScreenTip = "Click here to see commission details";
                                    hLink1.TextToDisplay = row["COMSTATUSID"].ToString();
                                comSheet.Range[commRow + 2, 1].Value2 = row["COMSTATUSID"];
                            }
                            // commRow advances for every check, with or without details, so each
                            // check keeps its own Commissions row.
                            commRow++;
                        }


                        // Fits each of the 42 Commissions columns to its content after all rows
                        // are written, so data widths are taken into account and not just the
                        // headings.
                        comSheet.AutofitColumn(1);
                        comSheet.AutofitColumn(2);
                        comSheet.AutofitColumn(3);
                        comSheet.AutofitColumn(4);
                        comSheet.AutofitColumn(5);
                        comSheet.AutofitColumn(6);
                        comSheet.AutofitColumn(7);
                        comSheet.AutofitColumn(8);
                        comSheet.AutofitColumn(9);
                        comSheet.AutofitColumn(10);
                        comSheet.AutofitColumn(11);
                        comSheet.AutofitColumn(12);
                        comSheet.AutofitColumn(13);
                        comSheet.AutofitColumn(14);
                        comSheet.AutofitColumn(15);
                        comSheet.AutofitColumn(16);
                        comSheet.AutofitColumn(17);
                        comSheet.AutofitColumn(18);
                        comSheet.AutofitColumn(19);
                        comSheet.AutofitColumn(20);
                        comSheet.AutofitColumn(21);
                        comSheet.AutofitColumn(22);
                        comSheet.AutofitColumn(23);
                        comSheet.AutofitColumn(24);
                        comSheet.AutofitColumn(25);
                        comSheet.AutofitColumn(26);
                        comSheet.AutofitColumn(27);
                        comSheet.AutofitColumn(28);
                        comSheet.AutofitColumn(29);
                        comSheet.AutofitColumn(30);
                        comSheet.AutofitColumn(31);
                        comSheet.AutofitColumn(32);
                        comSheet.AutofitColumn(33);
                        comSheet.AutofitColumn(34);
                        comSheet.AutofitColumn(35);
                        comSheet.AutofitColumn(36);
                        comSheet.AutofitColumn(37);
                        comSheet.AutofitColumn(38);
                        comSheet.AutofitColumn(39);
                        comSheet.AutofitColumn(40);
                        comSheet.AutofitColumn(41);
                        comSheet.AutofitColumn(42);

                        // Fits all four Details columns.
                        detSheet.AutofitColumn(1);
                        detSheet.AutofitColumn(2);
                        detSheet.AutofitColumn(3);
                        detSheet.AutofitColumn(4);

                        // Fits all 20 Vendors columns, including those that hold only a heading.
                        venSheet.AutofitColumn(1);
                        venSheet.AutofitColumn(2);
                        venSheet.AutofitColumn(3);
                        venSheet.AutofitColumn(4);
                        venSheet.AutofitColumn(5);
                        venSheet.AutofitColumn(6);
                        venSheet.AutofitColumn(7);
                        venSheet.AutofitColumn(8);
                        venSheet.AutofitColumn(9);
                        venSheet.AutofitColumn(10);
                        venSheet.AutofitColumn(11);
                        venSheet.AutofitColumn(12);
                        venSheet.AutofitColumn(13);
                        venSheet.AutofitColumn(14);
                        venSheet.AutofitColumn(15);
                        venSheet.AutofitColumn(16);
                        venSheet.AutofitColumn(17);
                        venSheet.AutofitColumn(18);
                        venSheet.AutofitColumn(19);
                        venSheet.AutofitColumn(20);

                        // The filter spans the header row plus one row per check, since commRow
                        // ends equal to the number of checks written, over the 42 heading columns.
                        // Example: 5 checks gives A1:AP6.
                        comSheet.AutoFilters.FilterRange = comSheet.Range["A1:AP" + (commRow + 1).ToString()];
                        // With no detail lines, detailRow is 0 and the filter covers only the
                        // heading row, A1:D1.
                        detSheet.AutoFilters.FilterRange = detSheet.Range["A1:D" + (detailRow + 1).ToString()];

                        // The file is written in the format implied by the workbook's default
                        // version and the chosen name. The dialog filter offers .xls.
                        // A failed save shows why.
                        try
                        {
                            oWorkBook.SaveAs(expForm.FileName);
                        }
                        catch (Exception ex)
                        {
                            // On a failed save, the user is told and the error is logged with the
                            // file name. The return skips the success message, and the finally
                            // block still runs first.
                            host.ShowStopMessage("There was an error saving the file. Please check that it is not open in another program.", "Error writing file");
                            host.LogError("Error saving export file-" + expForm.FileName, ex);
                            return;
                        }
                        finally
                        {
                            // Runs after both success and failure. Clearing ThrowNotSavedOnDestroy
                            // lets the engine be disposed without raising an error for a workbook
                            // that was not saved.
                            oWorkBook.Close();
                            oExcelEngine.ThrowNotSavedOnDestroy = false;
                            oExcelEngine.Dispose();
                        }

                        // The count reported is commRow, the number of checks exported. Detail
                        // lines and vendors are not counted.
                        host.ShowInfoMessage("Successfully created an Excel file with " + commRow.ToString() + " records.", "Export completed");
                        host.LogInfo("Successfully created Excel file - " + expForm.FileName, null);
                    }
                    else
                    {
                        // Reached when the DataSet is null, has no tables, or its first table has
                        // no rows. The close is not cancelled, so the dialog goes away.
                        host.ShowWarningMessage("There is no data to export.Please get the data first", "No data");
                    }
                }
                else
                {
                    // Setting Cancel keeps the dialog open so the user can choose a file name and
                    // press OK again.
                    host.ShowWarningMessage("Invalid file name. Please select a file name first.", "Invalid file name");
                    e.Cancel = true;
                }
            }

        }

        /// <summary>
        /// Shows the configuration dialog modally, then disposes it. Any settings it changes are
        /// handled inside ConfigureForm.
        /// </summary>
        public void Configure(object sender, EventArgs e)
        {
            configForm = new ConfigureForm();
            configForm.ShowDialog();
            configForm.Dispose();
        }
    }
}
