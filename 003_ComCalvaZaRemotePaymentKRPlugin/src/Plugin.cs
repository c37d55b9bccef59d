/*
 * Adds commission import and export commands to a remote-payment host: each command opens a modal
 * export or import dialog, and the real work runs in that dialog's Closing handler once the user
 * presses OK. Exports take the host's check DataSet and can filter it by pay state. They write an
 * Excel sheet through Syncfusion XlsIO and, for Verify and Remit, move exported rows to a new
 * state and transmit the changes. Imports turn a tab-separated response file into a quoted CSV
 * temp file, read it back through the Jet text driver, re-decode its text, check its header
 * layout, and mark each referenced commission accepted or rejected after a preview. The reference
 * text CreateReference writes on export is what ParseName and ParseCommissionId read back on
 * import, so both sides must keep the same format.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Syncfusion.XlsIO;
using System.Data.OleDb;

using Com.CalvaZa.RemotePayment.PluginInterface;

namespace Com.CalvaZa.RemotePayment.KRPlugin
{
	/// <summary>
	/// Holds the command list, the host reference and the dialog currently shown. The host must
	/// assign Host before any command fires, since About and both Closing handlers call through it.
	/// </summary>
	public class Plugin : IPlugin
	{
		/// <summary>
		/// Command objects in menu order, filled once by the constructor and handed out by
		/// Commands.
		/// </summary>
		private ArrayList commands;
		private IPluginHost host;
		private IconHolder iconHolder;
        /// <summary>
        /// The export dialog now open. expForm_Closing reads its mode, file name and options
        /// through this field rather than through sender, so each export handler assigns it before
        /// calling ShowDialog.
        /// </summary>
        private ExportForm expForm;
        /// <summary>
        /// The import dialog now open; impForm_Closing reads mode and file name through this field
        /// in the same way.
        /// </summary>
        private ImportForm impForm;

		/// <summary>
		/// Builds the seven commands once; the host reads them through Commands.
		/// </summary>
		public Plugin()
		{
			this.commands = new ArrayList();

            // The last argument counts from 0 to 6 in list order; the three flags are passed to
            // Command as they stand, and About differs from the others in the second one.
            Command cmd = new Command("Export Verify", new EventHandler(ExportVerify), true, true, false, 0);
            this.commands.Add(cmd);

            cmd = new Command("Import Verify", new EventHandler(ImportVerify), true, true, false, 1);
            this.commands.Add(cmd);

            cmd = new Command("Export Remit", new EventHandler(ExportRemit), true, true, false, 2);
            this.commands.Add(cmd);

            cmd = new Command("Import Remit", new EventHandler(ImportRemit), true, true, false, 3);
            this.commands.Add(cmd);

            cmd = new Command("Export Accounting", new EventHandler(ExportAccounting), true, true, false, 4);
            this.commands.Add(cmd);

            cmd = new Command("Export Adjustments", new EventHandler(ExportAdjustments), true, true, false, 5);
            this.commands.Add(cmd);

            cmd = new Command("About", new EventHandler(About), true, false, false, 6);
            this.commands.Add(cmd);

            this.iconHolder = new IconHolder();
		}

		#region IPlugin Members
		public string Name
		{
			get
			{
				return "KR Plugin";
			}
		}

		/// <summary>
		/// Returns the field itself rather than a copy, so a caller that edits the list edits the
		/// plugin's commands.
		/// </summary>
		public ArrayList Commands
		{
			get
			{
				return this.commands;
			}
		}

		public IPluginHost Host 
		{ 
			get
			{
				return this.host;
			}

			set
			{
				this.host = value;
			}
		}

		/// <summary>
		/// Hands the host the image list from IconHolder, or null when there is no IconHolder.
		/// </summary>
		public ImageList IconList 
		{
			get
			{
				ImageList retVal = null;
				if (this.iconHolder != null)
					retVal = this.iconHolder.imageList;

				return retVal;
			}
		}
		#endregion

		#region Events
		/// <summary>
		/// Opens the export dialog in Verify mode; the export runs in expForm_Closing, and the
		/// dialog's check box limits it to rows in pay state 1.
		/// </summary>
		public void ExportVerify(object sender, EventArgs e)
		{
			this.expForm = new ExportForm();
			this.expForm.Mode = Mode.Verify;
			this.expForm.Text = "Export Verify";
            this.expForm.ExportCheckText = "Export Commissions in \"Created\" state only";

			// The handler is attached only for the life of this modal dialog and detached before
			// the form is disposed.
			this.expForm.Closing += new CancelEventHandler(expForm_Closing);
			this.expForm.ShowDialog();
			this.expForm.Closing -= new CancelEventHandler(expForm_Closing);

			this.expForm.Dispose();
		}

        /// <summary>
        /// Opens the import dialog in Verify mode; impForm_Closing checks the file against the
        /// Verify layout and sets each matched commission to state 9 or 3.
        /// </summary>
        public void ImportVerify(object sender, EventArgs e)
        {
            this.impForm = new ImportForm();
            this.impForm.Text = "Import Verify";
            this.impForm.Mode = Mode.Verify;

            this.impForm.Closing += new CancelEventHandler(impForm_Closing);
            this.impForm.ShowDialog();
            this.impForm.Closing -= new CancelEventHandler(impForm_Closing);

            this.impForm.Dispose();
        }

        /// <summary>
        /// Opens the export dialog in Remit mode; with the check box set only rows in pay state 9,
        /// the state a successful Verify import sets, are exported.
        /// </summary>
        public void ExportRemit(object sender, EventArgs e)
        {
            this.expForm = new ExportForm();
            this.expForm.Mode = Mode.Remit;
            this.expForm.Text = "Export Remit";
            this.expForm.ExportCheckText = "Export Commissions in \"Verified\" state only";

            this.expForm.Closing += new CancelEventHandler(expForm_Closing);
            this.expForm.ShowDialog();
            this.expForm.Closing -= new CancelEventHandler(expForm_Closing);

            this.expForm.Dispose();
        }

        /// <summary>
        /// Opens the import dialog in Remit mode; matched commissions go to state 6 with a
        /// transaction id and pay date, or to state 3.
        /// </summary>
        public void ImportRemit(object sender, EventArgs e)
        {
            this.impForm = new ImportForm();
            this.impForm.Text = "Import Remit";
            this.impForm.Mode = Mode.Remit;

            this.impForm.Closing += new CancelEventHandler(impForm_Closing);
            this.impForm.ShowDialog();
            this.impForm.Closing -= new CancelEventHandler(impForm_Closing);

            this.impForm.Dispose();
        }

        /// <summary>
        /// Opens the export dialog in Accounting mode, filtered to state 6 when the box is checked;
        /// this export changes no states.
        /// </summary>
        public void ExportAccounting(object sender, EventArgs e)
        {
            this.expForm = new ExportForm();
            this.expForm.Mode = Mode.Accounting;
            this.expForm.Text = "Export Accounting";
            this.expForm.ExportCheckText = "Export Commissions in \"Completed\" state only";

            this.expForm.Closing += new CancelEventHandler(expForm_Closing);
            this.expForm.ShowDialog();
            this.expForm.Closing -= new CancelEventHandler(expForm_Closing);

            this.expForm.Dispose();
        }

        /// <summary>
        /// Opens the export dialog in Adjustments mode with the same state-6 filter; only negative
        /// detail lines of pay type 7 are written, and no states change.
        /// </summary>
        public void ExportAdjustments(object sender, EventArgs e)
        {
            this.expForm = new ExportForm();
            this.expForm.Mode = Mode.Adjustments;
            this.expForm.Text = "Export Adjustments";
            this.expForm.ExportCheckText = "Export Commissions in \"Completed\" state only";

            this.expForm.Closing += new CancelEventHandler(expForm_Closing);
            this.expForm.ShowDialog();
            this.expForm.Closing -= new CancelEventHandler(expForm_Closing);

            this.expForm.Dispose();
        }

		/// <summary>
		/// Builds the about text from the executing assembly's version, so the shown version
		/// follows the build.
		/// </summary>
		public void About(object sender, EventArgs e)
		{
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            System.Reflection.AssemblyName asn = assembly.GetName();

			host.ShowInfoMessage("KR Plugin for Remote Payment." +
                "Version:" + asn.Version.ToString() + "\r\n" +
				"Copyright (c) CalvaZa 2007",
				"About KR Plugin");
		}
		#endregion

        #region Private methods
        /// <summary>
        /// Runs the export when the dialog closes with OK; any other result lets it close with
        /// nothing done. The data comes from all checks or only the selected ones, as ExportAll
        /// decides. Every branch of the mode switch leaves rowCount set, because the summary
        /// message and the TransmitUpdates call after the switch depend on it. A save failure
        /// returns early from inside a branch, so neither the summary nor the transmit happens.
        /// </summary>
        private void expForm_Closing(object sender, CancelEventArgs e)
        {
            if (this.expForm.DialogResult == DialogResult.OK)
            {
                if (this.expForm.FileName != null && this.expForm.FileName.Length > 0)
                {
                    // Hidden before the work starts, so the dialog is out of view while the sheet
                    // is built and the host's message boxes appear.
                    this.expForm.Hide();
                    // retrieve the check data
                    DataSet dataSource = null;
                    if (this.expForm.ExportAll)
                    {
                        dataSource = this.host.GetAllChecks();
                    }
                    else
                    {
                        dataSource = this.host.GetSelectedChecks();
                    }

                    // Only the first table of the set is exported; a null set, no tables or no
                    // rows lead to the no-data warning instead.
                    if (dataSource != null &&
                        dataSource.Tables.Count > 0 &&
                        dataSource.Tables[0].Rows.Count > 0)
                    {
                        // Counts data rows written; row 1 holds the headers, so data row n (from
                        // 0) goes to sheet row n + 2, e.g. the first commission lands on row 2.
                        int rowCount = 0;
                        switch (this.expForm.Mode)
                        {
                            // Writes one line per commission in the view, with a fixed 10.00 in
                            // the amount column, and marks each written commission as state 2 with
                            // reason 300.
                            case Mode.Verify:
                                {
                                    // filter by state
                                    if (this.expForm.ExportCheck)
                                    {
                                        // The filter stays on the host's DefaultView after this
                                        // export; the host's next GetAllChecks starts unfiltered.
                                        dataSource.Tables[0].DefaultView.RowFilter = "CommissionPayStateID=1";
                                    }

                                    // Each branch builds its own engine and one-sheet workbook and
                                    // releases both in its own finally block.
                                    ExcelEngine excelEngine = new ExcelEngine();
                                    IApplication excel = excelEngine.Excel;
                                    IWorkbook workbook = excel.Workbooks.Create(1);
                                    IWorksheet sheet = workbook.Worksheets[0];
                                    sheet.Name = "이체";

                                    // create header cells
                                    sheet.Range[1, 1].Text = "Bank";
                                    sheet.Range[1, 2].Text = "BankAcct";
                                    sheet.Range[1, 3].Text = "KRW";
                                    sheet.Range[1, 4].Text = "remit amount";
                                    sheet.Range[1, 5].Text = "agentname";
                                    sheet.Range[1, 6].Text = "remarks";
                                    sheet.Range[1, 7].Text = "long name";

                                    // format header cells
                                    sheet.Range[1, 1, 1, 7].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                                    sheet.Range[1, 1, 1, 7].CellStyle.Color = System.Drawing.Color.LightGray;

                                    rowCount = 0;
                                    // go through commissions
                                    foreach (DataRowView drv in dataSource.Tables[0].DefaultView)
                                    {
                                        sheet.Range[rowCount + 2, 1].Text = drv["BankName1"].ToString();
                                        sheet.Range[rowCount + 2, 2].Text = drv["bank2"].ToString();
                                        sheet.Range[rowCount + 2, 3].Text = "KRW";
                                        sheet.Range[rowCount + 2, 4].Value2 = 10.00M;
                                        // Columns 5 and 6 both carry CreateReference's text, e.g.
                                        // agent "ABCDEFGH" with id 42 gives "ABCDE~^42"; the
                                        // import side reads the name and id back out of it.
                                        sheet.Range[rowCount + 2, 5].Text = this.CreateReference(drv["agentname"].ToString(), drv["comstatusID"].ToString());
                                        sheet.Range[rowCount + 2, 6].Text = this.CreateReference(drv["agentname"].ToString(), drv["comstatusID"].ToString());
                                        sheet.Range[rowCount + 2, 7].Text = drv["agentname"].ToString();

                                        // change state
                                        DataRow row = this.host.GetOriginalRowById((int)drv["comstatusID"]);
                                        if (row != null)
                                        {
                                            row["commissionPayStateID"] = 2;				// Processed
                                            row["stateChangeReasonID"] = 300;
                                        }

                                        rowCount++;
                                    }

                                    // autofit columns
                                    sheet.AutofitColumn(1);
                                    sheet.AutofitColumn(2);
                                    sheet.AutofitColumn(3);
                                    sheet.AutofitColumn(4);
                                    sheet.AutofitColumn(5);
                                    sheet.AutofitColumn(6);
                                    sheet.AutofitColumn(7);

                                    // save the excel file and exit; a failed save takes back the
                                    // state changes above and shows why
                                    try
                                    {
                                        // A return from the catch still runs the finally block, so
                                        // the workbook and engine are released before the handler
                                        // exits.
                                        workbook.SaveAs(this.expForm.FileName);
                                    }
                                    catch (Exception ex)
                                    {
                                        this.host.GetAllChecks().RejectChanges();
                                        this.host.ShowStopMessage("There was an error saving the file. Please check that it is not open in another program.", "Error writing file");
                                        this.host.LogError("Error saving export file-" + this.expForm.FileName, ex);
                                        return;
                                    }
                                    finally
                                    {
                                        workbook.Close();
                                        // Cleared before Dispose so the engine does not raise a
                                        // not-saved error when SaveAs failed.
                                        excelEngine.ThrowNotSavedOnDestroy = false;
                                        excelEngine.Dispose();
                                    }

                                    break;
                                }

                            // Writes only commissions with a signed application on file, using the
                            // net amount from GetBonusTaxValues, and marks each written one as
                            // state 2 with reason 303.
                            case Mode.Remit:
                                {
                                    // filter by state
                                    if (this.expForm.ExportCheck)
                                    {
                                        // State 9 is the state a successful Verify import sets.
                                        dataSource.Tables[0].DefaultView.RowFilter = "CommissionPayStateID=9";
                                    }

                                    ExcelEngine excelEngine = new ExcelEngine();
                                    IApplication excel = excelEngine.Excel;
                                    IWorkbook workbook = excel.Workbooks.Create(1);
                                    IWorksheet sheet = workbook.Worksheets[0];
                                    sheet.Name = "이체";

                                    // create header cells
                                    sheet.Range[1, 1].Text = "Bank";
                                    sheet.Range[1, 2].Text = "BankAcct";
                                    sheet.Range[1, 3].Text = "KRW";
                                    sheet.Range[1, 4].Text = "remit amount";
                                    sheet.Range[1, 5].Text = "agentname";
                                    sheet.Range[1, 6].Text = "remarks";

                                    // format header cells
                                    sheet.Range[1, 1, 1, 6].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                                    sheet.Range[1, 1, 1, 6].CellStyle.Color = System.Drawing.Color.LightGray;

                                    // go through commissions
                                    rowCount = 0;
                                    foreach (DataRowView drv in dataSource.Tables[0].DefaultView)
                                    {
                                        bool signed = false;
                                        // A null signedAppOnFile counts as not signed, so that
                                        // commission is left out of the file and keeps its state.
                                        if (drv["signedAppOnFile"] != System.DBNull.Value)
                                        {
                                            signed = (bool)drv["signedAppOnFile"];
                                        }

                                        if (signed)
                                        {
                                            sheet.Range[rowCount + 2, 1].Text = drv["BankName1"].ToString();
                                            sheet.Range[rowCount + 2, 2].Text = drv["bank2"].ToString();
                                            sheet.Range[rowCount + 2, 3].Text = "KRW";

                                            // Only the bonus goes to the sheet in this mode; tax
                                            // and inhTax are worked out but not written.
                                            decimal bonus = 0.00M;
                                            decimal tax = 0.00M;
                                            decimal inhTax = 0.00M;
                                            GetBonusTaxValues(drv, ref bonus, ref tax, ref inhTax);
                                            sheet.Range[rowCount + 2, 4].Value2 = bonus;

                                            sheet.Range[rowCount + 2, 5].Text = this.CreateReference(drv["agentname"].ToString(), drv["comstatusID"].ToString());
                                            sheet.Range[rowCount + 2, 6].Text = this.CreateReference(drv["agentname"].ToString(), drv["comstatusID"].ToString());

                                            // change state
                                            DataRow row = this.host.GetOriginalRowById((int)drv["comstatusID"]);
                                            if (row != null)
                                            {
                                                row["commissionPayStateID"] = 2;				// Processed
                                                row["stateChangeReasonID"] = 303;
                                            }

                                            rowCount++;
                                        }
                                    }

                                    // autofit columns
                                    sheet.AutofitColumn(1);
                                    sheet.AutofitColumn(2);
                                    sheet.AutofitColumn(3);
                                    sheet.AutofitColumn(4);
                                    sheet.AutofitColumn(5);
                                    sheet.AutofitColumn(6);

                                    // save the excel file and exit; a failed save takes back the
                                    // state changes above and shows why
                                    try
                                    {
                                        workbook.SaveAs(this.expForm.FileName);
                                    }
                                    catch (Exception ex)
                                    {
                                        this.host.GetAllChecks().RejectChanges();
                                        this.host.ShowStopMessage("There was an error saving the file. Please check that it is not open in another program.", "Error writing file");
                                        this.host.LogError("Error saving export file-" + this.expForm.FileName, ex);
                                        return;
                                    }
                                    finally
                                    {
                                        workbook.Close();
                                        excelEngine.ThrowNotSavedOnDestroy = false;
                                        excelEngine.Dispose();
                                    }

                                    break;
                                }

                            // Writes one line per commission in the view into a 16-column sheet on
                            // the default sheet name. Columns 7 to 11, 13 and 16 get headers but
                            // no data, and no states change.
                            case Mode.Accounting:
                                {
                                    // filter by state
                                    if (this.expForm.ExportCheck)
                                    {
                                        // State 6 is the state a successful Remit import sets.
                                        dataSource.Tables[0].DefaultView.RowFilter = "CommissionPayStateID=6";
                                    }

                                    ExcelEngine excelEngine = new ExcelEngine();
                                    IApplication excel = excelEngine.Excel;
                                    IWorkbook workbook = excel.Workbooks.Create(1);
                                    IWorksheet sheet = workbook.Worksheets[0];

                                    // create header cells
                                    sheet.Range[1, 1].Text = "세무년월";
                                    sheet.Range[1, 2].Text = "지급일";
                                    sheet.Range[1, 3].Text = "소득귀속";
                                    sheet.Range[1, 4].Text = "성명/인원수";
                                    sheet.Range[1, 5].Text = "주번/사업자번호";
                                    sheet.Range[1, 6].Text = "주소";
                                    sheet.Range[1, 7].Text = "거주구분";
                                    sheet.Range[1, 8].Text = "내외국인";
                                    sheet.Range[1, 9].Text = "거주지국";
                                    sheet.Range[1, 10].Text = "거주지국코드";
                                    sheet.Range[1, 11].Text = "업종구분";
                                    sheet.Range[1, 12].Text = "지급총액";
                                    sheet.Range[1, 13].Text = "세율";
                                    sheet.Range[1, 14].Text = "소득세";
                                    sheet.Range[1, 15].Text = "주민세";
                                    sheet.Range[1, 16].Text = "세무구청";

                                    // format header cells
                                    sheet.Range[1, 1, 1, 16].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                                    sheet.Range[1, 1, 1, 16].CellStyle.Color = System.Drawing.Color.LightGray;

                                    // go through commissions
                                    rowCount = 0;
                                    foreach (DataRowView drv in dataSource.Tables[0].DefaultView)
                                    {
                                        // Without a PayDate the three date columns stay empty, but
                                        // the line is still written and counted; otherwise they
                                        // read as yyyy-MM, yyyy-MM-dd and yyyy-MM.
                                        if (drv["PayDate"] != System.DBNull.Value)
                                        {
                                            sheet.Range[rowCount + 2, 1].Text = ((DateTime)drv["PayDate"]).ToString("yyyy-MM");
                                            sheet.Range[rowCount + 2, 2].Text = ((DateTime)drv["PayDate"]).ToString("yyyy-MM-dd");
                                            sheet.Range[rowCount + 2, 3].Text = ((DateTime)drv["PayDate"]).ToString("yyyy-MM");
                                        }

                                        sheet.Range[rowCount + 2, 4].Text = drv["agentname"].ToString();

                                        // ToString on a null taxID gives an empty string, which
                                        // leaves column 5 empty.
                                        string taxId = drv["taxID"].ToString();
                                        if (taxId != null && taxId.Length > 0)
                                        {
                                            // A 13-character id is split after its sixth
                                            // character, e.g. "1234567890123" becomes
                                            // "123456-7890123"; ids of any other length are
                                            // written as they are.
                                            if (taxId.Length == 13)
                                            {
                                                sheet.Range[rowCount + 2, 5].Text = taxId.Substring(0, 6) + "-" + taxId.Substring(6, 7);
                                            }
                                            else
                                            {
                                                sheet.Range[rowCount + 2, 5].Text = taxId;
                                            }
                                        }

                                        // Joins four address fields with single spaces; empty
                                        // fields leave their separating spaces in place.
                                        sheet.Range[rowCount + 2, 6].Text = drv["region"].ToString() + " " + drv["city"].ToString() + " " + drv["address1"].ToString() + " " + drv["address2"].ToString();

                                        decimal bonus = 0.00M;
                                        decimal tax = 0.00M;
                                        decimal inhTax = 0.00M;
                                        // Bonus comes back gross when both tax lines exist and net
                                        // of estimated taxes otherwise; the three values fill
                                        // columns 12, 14 and 15.
                                        GetBonusTaxValues(drv, ref bonus, ref tax, ref inhTax);
                                        sheet.Range[rowCount + 2, 12].Value2 = bonus;
                                        sheet.Range[rowCount + 2, 14].Value2 = tax;
                                        sheet.Range[rowCount + 2, 15].Value2 = inhTax;

                                        rowCount++;
                                    }

                                    // autofit columns
                                    sheet.AutofitColumn(1);
                                    sheet.AutofitColumn(2);
                                    sheet.AutofitColumn(3);
                                    sheet.AutofitColumn(4);
                                    sheet.AutofitColumn(5);
                                    sheet.AutofitColumn(6);
                                    sheet.AutofitColumn(7);
                                    sheet.AutofitColumn(8);
                                    sheet.AutofitColumn(9);
                                    sheet.AutofitColumn(10);
                                    sheet.AutofitColumn(11);
                                    sheet.AutofitColumn(12);
                                    sheet.AutofitColumn(13);
                                    sheet.AutofitColumn(14);
                                    sheet.AutofitColumn(15);
                                    sheet.AutofitColumn(16);

                                    // save the excel file and exit; a failed save shows why
                                    try
                                    {
                                        workbook.SaveAs(this.expForm.FileName);
                                    }
                                    catch (Exception ex)
                                    {
                                        this.host.ShowStopMessage("There was an error saving the file. Please check that it is not open in another program.", "Error writing file");
                                        this.host.LogError("Error saving export file-" + this.expForm.FileName, ex);
                                        return;
                                    }
                                    finally
                                    {
                                        workbook.Close();
                                        excelEngine.ThrowNotSavedOnDestroy = false;
                                        excelEngine.Dispose();
                                    }

                                    break;
                                }

                            // Writes one sheet line per detail line with PayTypeID 7 and a
                            // negative amount, so one commission can give several lines or none;
                            // no states change.
                            case Mode.Adjustments:
                                {
                                    // filter by state
                                    if (this.expForm.ExportCheck)
                                    {
                                        // Same state-6 filter as the Accounting export.
                                        dataSource.Tables[0].DefaultView.RowFilter = "CommissionPayStateID=6";
                                    }

                                    ExcelEngine excelEngine = new ExcelEngine();
                                    IApplication excel = excelEngine.Excel;
                                    IWorkbook workbook = excel.Workbooks.Create(1);
                                    IWorksheet sheet = workbook.Worksheets[0];
                                    sheet.Name = "이체";

                                    // create header cells
                                    sheet.Range[1, 1].Text = "Bank";
                                    sheet.Range[1, 2].Text = "BankAcct";
                                    sheet.Range[1, 3].Text = "KRW";
                                    sheet.Range[1, 4].Text = "remit amount";
                                    sheet.Range[1, 5].Text = "agentname";
                                    sheet.Range[1, 6].Text = "remarks";

                                    // format header cells
                                    sheet.Range[1, 1, 1, 6].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                                    sheet.Range[1, 1, 1, 6].CellStyle.Color = System.Drawing.Color.LightGray;

                                    rowCount = 0;
                                    // go through commissions
                                    foreach (DataRowView drv in dataSource.Tables[0].DefaultView)
                                    {
                                        // Child rows come through the "CheckDetail" relation of
                                        // the host's DataSet; GetChildRows throws if no relation
                                        // has that name.
                                        DataRow[] rows = drv.Row.GetChildRows("CheckDetail");
                                        if (rows != null && rows.Length > 0)
                                        {
                                            for (int x = 0; x < rows.Length; x++)
                                            {
                                                // PayTypeID is unboxed as byte and lineAmtNative as
                                                // decimal, so the columns must have exactly those
                                                // types, and lineAmtNative must not be null on a
                                                // line with pay type 7.
                                                if (rows[x]["PayTypeID"] != System.DBNull.Value &&
                                                    (byte)rows[x]["PayTypeID"] == 7 &&
                                                    (decimal)rows[x]["lineAmtNative"] < 0.00M)
                                                {
                                                    sheet.Range[rowCount + 2, 1].Text = drv["BankName1"].ToString();
                                                    sheet.Range[rowCount + 2, 2].Text = drv["bank2"].ToString();
                                                    sheet.Range[rowCount + 2, 3].Text = "KRW";
                                                    // The negative amount is written as it stands, e.g.
                                                    // -5000 stays -5000.
                                                    sheet.Range[rowCount + 2, 4].Value2 = rows[x]["lineAmtNative"];

                                                    sheet.Range[rowCount + 2, 5].Text = this.CreateReference(drv["agentname"].ToString(), drv["comstatusID"].ToString());
                                                    sheet.Range[rowCount + 2, 6].Text = this.CreateReference(drv["agentname"].ToString(), drv["comstatusID"].ToString());

                                                    // Counted per matching detail line, so a commission
                                                    // with two such lines adds 2 to the total in the
                                                    // summary.
                                                    rowCount++;
                                                }
                                            }
                                        }
                                    }

                                    // autofit columns
                                    sheet.AutofitColumn(1);
                                    sheet.AutofitColumn(2);
                                    sheet.AutofitColumn(3);
                                    sheet.AutofitColumn(4);
                                    sheet.AutofitColumn(5);
                                    sheet.AutofitColumn(6);

                                    // save the excel file and exit; a failed save shows why
                                    try
                                    {
                                        workbook.SaveAs(this.expForm.FileName);
                                    }
                                    catch (Exception ex)
                                    {
                                        this.host.ShowStopMessage("There was an error saving the file. Please check that it is not open in another program.", "Error writing file");
                                        this.host.LogError("Error saving export file-" + this.expForm.FileName, ex);
                                        return;
                                    }
                                    finally
                                    {
                                        workbook.Close();
                                        excelEngine.ThrowNotSavedOnDestroy = false;
                                        excelEngine.Dispose();
                                    }

                                    break;
                                }
                        }

                        // Zero is possible even with data, e.g. when the state filter or the
                        // signed test leaves nothing; then nothing is transmitted.
                        if (rowCount > 0)
                        {
                            this.host.ShowInfoMessage("Successfully exported " + rowCount.ToString() + " commissions", "Export completed");
                            
                            // Only Verify and Remit changed row states, so only they send updates
                            // to the host.
                            if (this.expForm.Mode == Mode.Verify ||
                                this.expForm.Mode == Mode.Remit)
                            {
                                this.host.TransmitUpdates(true);
                            }
                        }
                        else
                        {
                            this.host.ShowWarningMessage("No commissions were exported!", "Export completed");
                        }
                    }
                    else
                    {
                        this.host.ShowWarningMessage("There is no data to export.Please get the data first", "No data");
                    }
                }
                else
                {
                    // Cancelling the close keeps the dialog open so the user can pick a file.
                    this.host.ShowWarningMessage("Invalid file name. Please select a file name first.", "Invalid file name");
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Runs the import when the dialog closes with OK. The file is copied to a quoted CSV temp
        /// file, read into a DataTable, re-decoded, checked against the mode's header layout, and
        /// turned into accept flags and commission ids. After the host loads those commissions and
        /// the user confirms a preview, each matched commission gets its new state and the changes
        /// are transmitted once. A bad layout or empty file name cancels the close so the user can
        /// choose again.
        /// </summary>
        private void impForm_Closing(object sender, CancelEventArgs e)
        {
            if (this.impForm.DialogResult == DialogResult.OK)
            {
                if (this.impForm.FileName != null && this.impForm.FileName.Length > 0)
                {
                    FileInfo info = new FileInfo(this.impForm.FileName);
                    string workFile = "";

                    // gather data from file
                    workFile = info.Directory + "\\" + Guid.NewGuid().ToString() + ".tmp";
                    // Drops the first line of the source, so the file's second line becomes the
                    // header row for the Jet read. A read error is reported inside CreateTempFile
                    // and does not stop this method.
                    this.CreateTempFile(this.impForm.FileName, workFile, 1);
                    // Null when the read fails; DecodeTable and VerifyTable both accept null, and
                    // VerifyTable then reports the format as invalid.
                    DataTable dataTable = this.ReadDataFromFile(workFile);
                    File.Delete(workFile);

                    // Must come before VerifyTable, because the expected headers are compared with
                    // the column names this call rewrites, turning them from system default code
                    // page bytes back into code page 949 text.
                    DecodeTable(dataTable, Encoding.Default, Encoding.GetEncoding(949));

                    // verify the file structure and get the relevant data
                    List<int> commIds = null;
                    // Only Verify and Remit are handled; any other mode leaves commIds null and
                    // ends at the no-commissions warning.
                    switch (this.impForm.Mode)
                    {
                        case Mode.Verify:
                            {
                                // file should look like this
                                // No    입금은행    입금계좌    금액    실입금주명    입금계좌정보    응답코드    응답메시지    삭제여부
                                if (!this.VerifyTable(dataTable, new string[] { "No", "입금은행", "입금계좌", "금액", "실입금주명", "입금계좌정보", "응답코드", "응답메시지", "삭제여부" }))
                                {
                                    this.host.ShowWarningMessage("Invalid data format. Please select another file", "Invalid format");
                                    e.Cancel = true;
                                }
                                else
                                {
                                    // Reads the result code from 응답코드 and the exported reference
                                    // text from 입금계좌정보.
                                    commIds = this.ProcessTable(dataTable, "응답코드", "입금계좌정보");
                                }

                                break;
                            }

                        case Mode.Remit:
                            {
                                // file should look like this
                                // No    처리번호    처리상태    입금은행    입금계좌번호    실입금주명    입금계좌명    통화    이체금액    원거래번호    응답코드    응답명    비고    건별적요
                                if (!this.VerifyTable(dataTable, new string[] { "No", "처리번호", "처리상태", "입금은행", "입금계좌번호", "실입금주명", "입금계좌명", "통화", "이체금액", "원거래번호", "응답코드", "응답명", "비고", "건별적요" }))
                                {
                                    this.host.ShowWarningMessage("Invalid data format. Please select another file", "Invalid format");
                                    e.Cancel = true;
                                }
                                else
                                {
                                    // Remit response files carry the exported reference in 비고
                                    // instead.
                                    commIds = this.ProcessTable(dataTable, "응답코드", "비고");
                                }

                                break;
                            }
                    }

                    // Still false unless a layout check failed; on that path the dialog stays open
                    // and nothing else runs.
                    if (!e.Cancel)
                    {
                        this.impForm.Hide();

                        if (commIds != null && commIds.Count > 0)
                        {
                            // get the checks in the file
                            this.host.GetChecks(commIds);
                            DataSet ds = this.host.GetAllChecks();

                            // if there are commissions to process
                            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                            {
                                // show the data for confirmation
                                PreviewForm prevForm = new PreviewForm();
                                // The preview shows the parsed file table, including the Accept
                                // and Commission columns that ProcessTable placed first.
                                prevForm.SetData(dataTable);
                                DialogResult result = prevForm.ShowDialog();
                                // Any result other than OK leaves every commission unchanged and
                                // transmits nothing.
                                if (result == DialogResult.OK)
                                {
                                    // accepted
                                    for (int x = 0; x < dataTable.Rows.Count; x++)
                                    {
                                        // check if it exists in the system; a line without a
                                        // commission id (a summary or blank line) has none
                                        DataRow row = dataTable.Rows[x]["Commission"] == System.DBNull.Value ? null :
                                            this.host.GetOriginalRowById((int)dataTable.Rows[x]["Commission"]);
                                        // A file line whose id the host does not know is skipped.
                                        if (row != null)
                                        {
                                            switch (this.impForm.Mode)
                                            {
                                                case Mode.Verify:
                                                    {
                                                        // check if rejected or accepted
                                                        if ((bool)dataTable.Rows[x]["Accept"])
                                                        {
                                                            row["commissionPayStateID"] = 9;        // Verified
                                                            row["stateChangeReasonID"] = 301;
                                                        }
                                                        else
                                                        {
                                                            row["commissionPayStateID"] = 3;        // Rejected
                                                            row["stateChangeReasonID"] = 302;
                                                        }
                                                        
                                                        break;
                                                    }

                                                case Mode.Remit:
                                                    {
                                                        // check if rejected or accepted
                                                        if ((bool)dataTable.Rows[x]["Accept"])
                                                        {
                                                            row["commissionPayStateID"] = 6;        // Completed
                                                            row["stateChangeReasonID"] = 304;
                                                            
                                                            // transactionID takes the 처리번호 text even when it is
                                                            // empty.
                                                            string transId = dataTable.Rows[x]["처리번호"].ToString();
                                                            row["transactionID"] = transId;
                                                            if (transId != null && transId.Length > 0)
                                                            {
                                                                // The text before the first "-" is read as a
                                                                // yyyyMMdd date for payDate. Text with no "-" leaves
                                                                // payDate as it was, and a part that does not parse
                                                                // sets today's date.
                                                                int index = transId.IndexOf("-");
                                                                if (index != -1)
                                                                {
                                                                    transId = transId.Substring(0, index);

                                                                    try
                                                                    {
                                                                        row["payDate"] = DateTime.ParseExact(transId, "yyyyMMdd", null);
                                                                    }
                                                                    catch
                                                                    {
                                                                        row["payDate"] = DateTime.Today;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            row["commissionPayStateID"] = 3;        // Rejected
                                                            row["stateChangeReasonID"] = 305;
                                                        }

                                                        break;
                                                    }
                                            }
                                        }
                                    }

                                    // Sent once after all lines are applied, and only when the
                                    // preview was accepted.
                                    this.host.TransmitUpdates(true);
                                }

                                // Disposed whether or not the preview was accepted.
                                prevForm.Dispose();
                            }
                        }
                        else
                        {
                            // Also reached when no line's reference yielded an id.
                            this.host.ShowWarningMessage("There were no commissions found in the file", "No commission data");
                        }
                    }
                }
                else
                {
                    this.host.ShowWarningMessage("Invalid file name. Please select a file name first.", "Invalid file name");
                    e.Cancel = true;
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns true when the table's first columns.Length column names equal the expected
        /// names, position by position, with exact case-sensitive comparison. A null table or list,
        /// or fewer columns than expected, gives false; an empty expected list with a non-null
        /// table gives true.
        /// </summary>
        private bool VerifyTable(DataTable dt, string[] columns)
        {
            bool verified = true;
            if (dt != null &&
                columns != null &&
                dt.Columns.Count >= columns.Length)
            {
                for (int x = 0; x < columns.Length; x++)
                {
                    if (dt.Columns[x].ColumnName != columns[x])
                    {
                        verified = false;
                        break;
                    }
                }
            }
            else
            {
                verified = false;
            }

            return verified;
        }

        #region Validation methods
        /// <summary>
        /// Estimates tax as 3% of bonus, cut toward zero to a multiple of 10: bonus 1,234,567 gives
        /// 3,703.701, truncated to 3,703, times 10 = 37,030.
        /// </summary>
        private decimal GetTax(decimal bonus)
        {
            return System.Math.Truncate(bonus * 0.003M) * 10;
        }

        /// <summary>
        /// Takes 10% of tax, cut toward zero to a multiple of 10: tax 37,030 gives 370.3, truncated
        /// to 370, times 10 = 3,700.
        /// </summary>
        private decimal GetInhabitantTax(decimal tax)
        {
            return System.Math.Truncate(tax * 0.01M) * 10;
        }        

        /// <summary>
        /// Sets bonus to the check's AmtNative and takes tax and inhTax from CheckDetail lines with
        /// PayTypeID 25 and 26, using absolute values so negative deduction lines give positive
        /// taxes. When both kinds are present bonus stays gross and the last line of each type
        /// wins. When either is missing, both taxes are replaced by estimates and subtracted, e.g.
        /// 1,234,567 − 37,030 − 3,700 = 1,193,837. A null row leaves all three values as passed in.
        /// </summary>
        private void GetBonusTaxValues(DataRowView dr, ref decimal bonus, ref decimal tax, ref decimal inhTax)
        {
            if (dr != null)
            {
                bonus = (decimal)dr["AmtNative"];

                bool taxOk = false;
                bool inhTaxOk = false;
                DataRow[] rows = dr.Row.GetChildRows("CheckDetail");
                if (rows != null && rows.Length > 0)
                {
                    for (int x = 0; x < rows.Length; x++)
                    {
                        // Convert.ToInt32 accepts any numeric column type here, unlike the byte
                        // unboxing in the Adjustments export; a null PayTypeID makes it throw.
                        int payType = Convert.ToInt32(rows[x]["PayTypeID"]);
                        switch (payType)
                        {
                            case 25:
                                // lineAmtNative is unboxed as decimal, so the column must be
                                // decimal and not null on these lines.
                                tax = Math.Abs((decimal)rows[x]["lineAmtNative"]);
                                taxOk = true;
                                break;

                            case 26:
                                inhTax = Math.Abs((decimal)rows[x]["lineAmtNative"]);
                                inhTaxOk = true;
                                break;
                        }
                    }
                }

                // tax data is missing
                if (!taxOk || !inhTaxOk)
                {
                    // create the estimated values
                    tax = this.GetTax(bonus);
                    inhTax = GetInhabitantTax(tax);

                    // adjust bonus
                    bonus -= tax;
                    bonus -= inhTax;
                }
            }
        }
        #endregion

        /// <summary>
        /// Builds the reference text the response file carries back. Names longer than five
        /// characters are cut to five plus "~", then "^" and the id follow: "ABCDEFGH" and "42"
        /// give "ABCDE~^42", "Ann" and "7" give "Ann^7", and a null name gives "^7". The parsers
        /// split on the first "^", so a "^" inside the name stops the id from being read back.
        /// </summary>
        private string CreateReference(string agentName, string id)
        {
            string retVal = agentName;

            if (retVal != null && retVal.Length > 5)
            {
                retVal = retVal.Substring(0, 5) + "~";
            }

            return retVal + "^" + id;
        }

        /// <summary>
        /// Re-reads text that was decoded with the wrong code page. Each column name, and each
        /// value of each string column, is turned back into bytes with encFrom and decoded again
        /// with encTo. Null cells in string columns become empty strings. The closing AcceptChanges
        /// makes the rewritten values the table's original ones, so they do not show as pending
        /// edits. A null or column-less table is left alone.
        /// </summary>
        private void DecodeTable(DataTable dt, Encoding encFrom, Encoding encTo)
        {
            if (dt != null && dt.Columns.Count > 0)
            {
                for (int x = 0; x < dt.Columns.Count; x++)
                {
                    byte[] bytes = encFrom.GetBytes(dt.Columns[x].ColumnName);
                    dt.Columns[x].ColumnName = encTo.GetString(bytes);

                    if (dt.Columns[x].DataType == typeof(string))
                    {
                        for (int y = 0; y < dt.Rows.Count; y++)
                        {
                            bytes = encFrom.GetBytes(dt.Rows[y][dt.Columns[x]].ToString());
                            dt.Rows[y][dt.Columns[x]] = encTo.GetString(bytes);
                        }

                    }
                }

                dt.AcceptChanges();
            }
        }

        /// <summary>
        /// Adds a bool Accept column at position 0 and an int Commission column at position 1,
        /// which moves every file column two places right, so VerifyTable must already have run.
        /// Each line gets Accept true when its result code is 0 and ParseName of its reference
        /// equals the 실입금주명 cell exactly. The parsed id, when there is one, goes into Commission
        /// and into the returned list, which keeps file order and duplicates.
        /// </summary>
        private List<int> ProcessTable(DataTable dt, string resultColumnName, string commissionColumnName)
        {
            List<int> retVal = new List<int>();

            // create the result and comission columns
            DataColumn dc = new DataColumn("Accept", typeof(bool));
            dt.Columns.Add(dc);
            dt.Columns[dt.Columns.Count - 1].SetOrdinal(0);

            dc = new DataColumn("Commission", typeof(int));
            dt.Columns.Add(dc);
            dt.Columns[dt.Columns.Count - 1].SetOrdinal(1);

            dt.AcceptChanges();

            for (int x = 0; x < dt.Rows.Count; x++)
            {
                int result = -1;
                try
                {
                    // Empty or non-numeric codes, e.g. "" or "E01", fall back to -1, which rejects
                    // the line.
                    result = int.Parse(dt.Rows[x][resultColumnName].ToString());

                }
                catch
                {
                    result = -1;
                }

                // verify name
                string agentName = this.ParseName(dt.Rows[x][commissionColumnName].ToString());
                // ParseName returns null for a reference without "^", and null never equals the
                // cell's string, so such a line is rejected.
                if (result == 0 && agentName == dt.Rows[x]["실입금주명"].ToString())
                {
                    // ok
                    dt.Rows[x]["Accept"] = true;
                }
                else
                {
                    // fail
                    dt.Rows[x]["Accept"] = false;
                }

                // parse the id of the commission that it was exported from
                int? commId = this.ParseCommissionId(dt.Rows[x][commissionColumnName].ToString());
                // A line with no readable id keeps a null Commission, which the import loop skips.
                if (commId != null)
                {
                    dt.Rows[x]["Commission"] = commId.Value;
                    retVal.Add(commId.Value);
                }
            }

            // Marks the added values as original, so the table has no pending changes when it
            // reaches the preview.
            dt.AcceptChanges();

            return retVal;
        }

        /// <summary>
        /// Reads the integer between the first "^" and the next one, or the end: "ABCDE~^42" and
        /// "x^42^y" both give 42. A null or empty value, no "^", an empty part or a part that is
        /// not an integer gives null.
        /// </summary>
        private int? ParseCommissionId(string value)
        {
            int? retVal = null;

            if (value != null && value.Length > 0)
            {
                int index = value.IndexOf("^");
                if (index != -1)
                {
                    string idPart = value.Substring(index + 1);
                    
                    index = idPart.IndexOf("^");
                    if (index != -1)
                    {
                        idPart = idPart.Substring(0, index);
                    }

                    try
                    {
                        retVal = int.Parse(idPart);
                    }
                    catch
                    {
                        retVal = null;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns the text before the first "^", e.g. "ABCDE~^42" gives "ABCDE~"; null when the
        /// value is empty or has no "^".
        /// </summary>
        private string ParseName(string value)
        {
            string retVal = null;

            if (value != null && value.Length > 0)
            {
                int index = value.IndexOf("^");
                if (index != -1)
                {
                    retVal = value.Substring(0, index);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Copies source to dest line by line in code page 949. It drops the first skipLines lines
        /// and turns each remaining tab-separated line into a quoted, comma-separated one, e.g. a,
        /// tab, b becomes "a","b", so the Jet text driver reads it as delimited text. Errors are
        /// shown and logged here and not rethrown, so the caller goes on with a partial or missing
        /// dest file.
        /// </summary>
        private void CreateTempFile(string source, string dest, int skipLines)
        {
            FileStream fromStream = null;
            FileStream toStream = null;
            StreamReader sr = null;
            StreamWriter sw = null;
            Encoding enc = Encoding.GetEncoding(949);

            try
            {
                // open the source file
                fromStream = new FileStream(source, FileMode.Open, FileAccess.Read);
                toStream = new FileStream(dest, FileMode.Create, FileAccess.Write);

                sr = new StreamReader(fromStream, enc);
                sw = new StreamWriter(toStream, enc);

                int lineCount = 0;
                // Peek returns -1 at the end of the stream, which ends the loop.
                while (sr.Peek() >= 0)
                {
                    string line = null;
                    line = sr.ReadLine();
                    if (lineCount >= skipLines)
                    {
                        sw.WriteLine("\"" + line.Replace("\t", "\",\"") + "\"");        // quote every field
                    }

                    lineCount++;
                }
            }
            catch (FileLoadException)
            {
                this.host.ShowStopMessage("File is being used by another process or user.", "File is locked");
            }
            catch (Exception ex)
            {
                this.host.LogError("Error reading from file", ex);
                this.host.ShowStopMessage("The was an error reading data from file!\n" + ex.Message, "Error");
            }
            finally
            {
                // Each reader, writer and stream is closed only if it was created, so a failure
                // while opening the files still closes whatever did open.
                if (sr != null)
                    sr.Close();
                if (sw != null)
                    sw.Close();
                if (fromStream != null)
                    fromStream.Close();
                if (toStream != null)
                    toStream.Close();
            }
        }

        /// <summary>
        /// Reads a comma-delimited text file into a DataTable through the Jet 4.0 OLE DB text
        /// driver, which takes the folder as the data source and the file name as the table in the
        /// select. HDR=YES makes the file's first line the column names. Returns the first filled
        /// table, or null after an error has been reported.
        /// </summary>
        private DataTable ReadDataFromFile(string fileName)
        {
            DataTable retVal = null;

            string connString;
            string sql;
            string hdr;

            // split the path and filename
            int index = fileName.LastIndexOf("\\");
            string path = fileName.Substring(0, index + 1);
            string file = fileName.Substring(index + 1);

            // modify the string so that the file becomes a table
            hdr = "YES";
            sql = "select * from [";
            
            // construct the connection string
            connString = "Provider=Microsoft.Jet.OLEDB.4.0;" +
                "Data Source=" + path + ";" +
                "Extended Properties=\"text;" +
                "FMT=Delimited;" +
                "HDR=" + hdr + "\";";

            // construct the sql
            sql += file + "]";

            // The connection is closed in finally whenever it is not already closed, so a failed
            // Fill does not leave it open.
            OleDbConnection conn = new OleDbConnection(connString);
            try
            {
                DataSet ds = null;
                OleDbDataAdapter dad = new OleDbDataAdapter(sql, conn);

                conn.Open();
                ds = new DataSet();
                dad.Fill(ds);
                
                if (ds != null && ds.Tables.Count > 0)
                {
                    retVal = ds.Tables[0];
                }
            }
            catch (FileLoadException)
            {
                this.host.ShowStopMessage("File is being used by another process or user.", "File is locked");
            }
            catch (Exception ex)
            {
                this.host.LogError("Error reading from file", ex);
                this.host.ShowStopMessage("The was an error reading data from file!\n" + ex.Message, "Error");
            }
            finally
            {
                if (conn.State != ConnectionState.Closed)
                {
                    conn.Close();
                }
            }

            return retVal;
        }
	}
}
