/*
 * Adds an "EU Plugin" to the remote payment host: it registers four menu commands and works on the
 * commission rows that the host supplies. Export shows an export dialog whose Closing handler
 * writes the chosen rows to an Excel sheet. Rows whose state is 1 are moved to state 2 as they are
 * written, and those changes are sent with TransmitUpdates only after the file saves. The two Mark
 * commands move a single selected commission from state 1 or 2 to a final state. Every action
 * calls the host, so Host must be set before any command runs.
 */
using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using Syncfusion.XlsIO;

using Com.CalvaZa.RemotePayment.PluginInterface;
using ExportForm = Com.CalvaZa.RemotePayment.EFDPlugin.ExportForm;

namespace Com.CalvaZa.RemotePayment.EUPlugin
{
	public class Plugin:IPlugin
	{
		/// <summary>
		/// Holds the Command objects in the order of their last constructor argument, 0 to 3, and
		/// Commands hands out this same list.
		/// </summary>
		private ArrayList commands;
        private IPluginHost host;
        private IconHolder iconHolder;
        /// <summary>
        /// The dialog being shown; Export sets it and expForm_Closing reads it, so both must use
        /// the same instance during one export.
        /// </summary>
        private ExportForm expForm;

		public Plugin()
		{
            commands = new ArrayList();
            // The boolean flags are passed to Command as they stand and are read only by the host.
            Command c = new Command("Export", new EventHandler(Export), true, true, false,0);
            commands.Add(c);
            c = new Command("Mark as Completed", new EventHandler(MarkCompleted), false, false, true, 1);
            commands.Add(c);
            c = new Command("Mark as Rejected", new EventHandler(MarkRejected), false, false, true, 2);
            commands.Add(c);
            c = new Command("About", new EventHandler(About), true, false, false,3);
            commands.Add(c);

            iconHolder = new IconHolder();
		}

		#region Public Properties

        public string Name
        {
            get
            {
                return "EU Plugin";
            }
        }

        public ArrayList Commands
        {
            get
            {
                return commands;
            }
        }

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

        public ImageList IconList
        {
            get
            {
                // iconHolder is always set in the constructor, so the null branch only matters if
                // the field is cleared later.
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

		#endregion

		#region Menu Actions

        public void Export(object sender, EventArgs e)
        {
            // A new dialog is made on each call, and it is disposed after ShowDialog returns.
            expForm = new ExportForm();
            expForm.FileFilter = "Excel (*.xls)|*.xls";
            // The real export runs inside the Closing handler, so an invalid file name can cancel
            // the close and keep the dialog open.
            expForm.Closing += new CancelEventHandler(expForm_Closing);
            expForm.ShowDialog();
            // Removing the handler works because delegates to the same method on the same object
            // compare equal, so handlers do not pile up over repeated exports.
            expForm.Closing -= new CancelEventHandler(expForm_Closing);
            expForm.Dispose();
        }

        public void About(object sender, EventArgs e)
        {
            System.Reflection.Assembly a = System.Reflection.Assembly.GetExecutingAssembly();
            System.Reflection.AssemblyName an = a.GetName();
            // Shows the version of the assembly this plugin runs from, as read at run time.
            host.ShowInfoMessage("EU Plugin for Remote Payment." + "Version:" + an.Version.ToString() + "\r\nCopyright © CalvaZa 2007", "About EU Plugin");
        }

        public void MarkCompleted(object sender, EventArgs e)
        {
            // Only the first selected row is used, even if more are selected.
            DataSet ds = host.GetSelectedChecks();
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow row = ds.Tables[0].Rows[0];
                // The cast to byte needs the column to hold a byte; another boxed type would throw
                // here.
                byte state = (byte)(row["commissionPayStateID"]);
                if (state == 1 || state == 2)
                {
                    
                    // The edit goes to the host's original row looked up by comstatusId, not to
                    // the selected copy. For example, a row in state 2 becomes 6 and is then sent
                    // with TransmitUpdates.
                    DataRow dataRow = host.GetOriginalRowById((int)row["comstatusId"]);
                    dataRow["commissionPayStateID"] = 6;
                    host.TransmitUpdates(true);
                    return;

                }
                else {
                    host.ShowWarningMessage("Only commissions in \"Created\" or \"Request sent\" states can be marked as \"Completed\"", "Invalid commission state");
                    return;
                }
            }
            // Reached only when there is no selection at all, because both branches above return.
            host.ShowWarningMessage("Please select a commission first", "Commission required");
            
        }

        public void MarkRejected(object sender, EventArgs e)
        {
            DataSet ds = host.GetSelectedChecks();
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow row = ds.Tables[0].Rows[0];
                byte state =(byte) (row["commissionPayStateID"]);
                if (state == 1 || state == 2)
                {

                    DataRow dataRow = host.GetOriginalRowById((int)row["comstatusId"]);
                    // Mirrors MarkCompleted except that it writes state 3.
                    dataRow["commissionPayStateID"] = 3;
                    host.TransmitUpdates(true);
                    return;

                }
                else
                {
                    host.ShowWarningMessage("Only commissions in \"Created\" or \"Request sent\" states can be marked as \"Rejected\"", "Invalid commission state");
                    return;
                }
            }
            host.ShowWarningMessage("Please select a commission first", "Commission required");

        }


		#endregion

		#region ExpForm events

        private void expForm_Closing(object sender, CancelEventArgs e)
        {
            // When the result is not OK the handler does nothing and the dialog simply closes.
            if (expForm.DialogResult == DialogResult.OK)
            {
                if (expForm.FileName != null && expForm.FileName.Length > 0)
                {
                    // Hiding first takes the dialog off screen while the workbook is built and
                    // saved.
                    expForm.Hide();
                    DataSet ds;
                    if (expForm.ExportAll)
                    {
                        ds=host.GetAllChecks();
                    }
                    else
                    {
                        ds = host.GetSelectedChecks();
                    }

                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        if (expForm.ExportCheck)
                        {
                            // With ExportCheck set, only rows in state 1 pass the view filter. The
                            // header is still written even if no rows pass.
                            ds.Tables[0].DefaultView.RowFilter = "commissionPayStateID=1";
                        }

                        // Counts the data rows written. Sheet row 1 holds the headers, so data row
                        // n goes to sheet row n + 1.
                        int Row = 0;

                        ExcelEngine excelEngine = new ExcelEngine();
                        IApplication application = excelEngine.Excel;
                        IWorkbook workbook = application.Workbooks.Create(1);
                        IWorksheet worksheet = workbook.Worksheets[0];

                        worksheet.Range[1, 1].Text = "Commission";
                        worksheet.Range[1, 2].Text = "Status";
                        worksheet.Range[1, 3].Text = "agentID";
                        worksheet.Range[1, 4].Text = "agentname";
                        worksheet.Range[1, 5].Text = "amount";
                        worksheet.Range[1, 6].Text = "Initialized";
                        worksheet.Range[1, 7].Text = "Sent";
                        worksheet.Range[1, 8].Text = "Bank1";
                        worksheet.Range[1, 9].Text = "Bank2";
                        worksheet.Range[1, 10].Text = "Bank3";
                        worksheet.Range[1, 11].Text = "Bank4";
                        worksheet.Range[1, 12].Text = "Bank5";
                        worksheet.Range[1, 13].Text = "Bank6";
                        worksheet.Range[1, 14].Text = "Bank7";
                        worksheet.Range[1, 15].Text = "Bank8";
                        worksheet.Range[1, 16].Text = "Bank9";
                        worksheet.Range[1, 17].Text = "Week";


                        // Each value is written to a column that matches its header.
                        foreach(DataRowView drv in ds.Tables[0].DefaultView)
                        {
                            worksheet.Range[Row + 2, 1].Value2 = drv["comstatusId"];
                            worksheet.Range[Row + 2, 3].Value2 = drv["agentId"];
                            worksheet.Range[Row + 2, 4].Text = drv["agentname"].ToString();

                            worksheet.Range[Row + 2, 5].Value2 = drv["Amount"];
                            // Positive amounts show as $1,234.50, and negative ones show in red
                            // inside parentheses.
                            worksheet.Range[Row + 2, 5].NumberFormat = "$#,##0.00;[Red]($#,##0.00)";

                            worksheet.Range[Row + 2, 8].Text = drv["bank1"].ToString();
                            worksheet.Range[Row + 2, 9].Text = drv["bank2"].ToString();
                            worksheet.Range[Row + 2, 10].Text = drv["bank3"].ToString();
                            worksheet.Range[Row + 2, 11].Text = drv["bank4"].ToString();
                            worksheet.Range[Row + 2, 12].Text = drv["bank5"].ToString();
                            worksheet.Range[Row + 2, 13].Text = drv["bank6"].ToString();
                            worksheet.Range[Row + 2, 14].Text =drv["bank7"].ToString();
                            worksheet.Range[Row + 2, 15].Text = drv["bank8"].ToString();
                            worksheet.Range[Row + 2, 16].Text = drv["bank9"].ToString();
                            // The same week value from the host is written on every row.
                            worksheet.Range[Row + 2, 17].Value2 = host.GetSelectedWeek();
                            Row++;

                            DataRow row = host.GetOriginalRowById((int)drv["comstatusId"]);
                            // Only state 1 is moved on, so rows already in state 2 are left as
                            // they are. These edits stay local until TransmitUpdates runs after a
                            // successful save.
                            if(row!=null && ((byte)(row["commissionPayStateID"]))==1)
                            {
                                row["commissionPayStateID"] = 2;
                            }

                        }

                        // Autofits the 17 columns that were used, 1 through 17.
                        for (int i = 1; i < 18; i++)
                        {
                            worksheet.AutofitColumn(i);
                        }
                        // A failed save takes back the state changes above and shows why.
                        try
                        {
                            workbook.SaveAs(expForm.FileName);
                        }
                        catch (Exception ex)
                        {
                            // RejectChanges drops every pending change in the host's full DataSet,
                            // not only the state changes made here.
                            host.GetAllChecks().RejectChanges();
                            host.ShowStopMessage("There was an error saving the file. Please check that it is not open in another program.", "Error writing file");
                            host.LogError("Error saving export file-" + expForm.FileName, ex);
                            return;
                        }
                        finally
                        {
                            workbook.Close();
                            // Turning this flag off lets Dispose go ahead without an error when
                            // the workbook was not saved, as on the failure path.
                            excelEngine.ThrowNotSavedOnDestroy = false;
                            excelEngine.Dispose();
                        }

                        // For example, 3 exported rows give Row = 3, the message "Successfully
                        // exported 3 commissions", and one TransmitUpdates call. With zero rows,
                        // nothing is transmitted.
                        if (Row > 0)
                        {
                            host.ShowInfoMessage("Successfully exported " + Row.ToString() + " commissions", "Export completed");
                            host.TransmitUpdates(true);
                        }
                        else
                        {
                            host.ShowWarningMessage("No commissions were exported!", "Export completed");
                        }
                    }
                    else
                    {
                        host.ShowWarningMessage("There is no data to export.Please get the data first", "No data");
                    }

                }
                else
                {
                    host.ShowWarningMessage("Invalid file name. Please select a file name first.", "Invalid file name");
                    // Cancelling the close keeps the dialog open so the user can enter a file name
                    // and try again.
                    e.Cancel = true;
                }
            }
        }

		#endregion
	}
}
