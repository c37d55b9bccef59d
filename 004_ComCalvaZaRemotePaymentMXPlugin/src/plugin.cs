/*
 * Turns commission rows that the host hands over as a DataSet into payment and accounting output.
 * Export and Verify Taxes each open a modal dialog and do their work in its Closing handler, which
 * reads the dialog through the expForm or taxForm field. Both build a thirteen-column spreadsheet
 * of amounts, tax lines and totals per row; Export also writes two fixed-width transfer files and
 * marks the exported rows PAID before pushing the changes with TransmitUpdates. Verify Invoice
 * moves one selected CREATED row to INVOICED once the user confirms its total. The host must be
 * set through Host before any command runs, since every command calls it.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using Com.CalvaZa.RemotePayment.PluginInterface;
using Syncfusion.XlsIO;
using System.IO;
using System.Text;
using System.Reflection;
using TaxesForm = Com.CalvaZa.RemotePayment.TWPlugin.ExportForm;

namespace Com.CalvaZa.RemotePayment.MXPlugin {
    /// <summary>
    /// Implements IPlugin with four commands whose handlers are the public methods below; the tax
    /// helpers are private and shared by Export, Verify Taxes and Verify Invoice.
    /// </summary>
    public class Plugin : IPlugin {
        /// <summary>
        /// Built once in the constructor and handed out as is by Commands, so the host sees the
        /// same list instance on every read.
        /// </summary>
        private ArrayList commands;
        private IPluginHost host;
        private IconHolder iconHolder;
        /// <summary>
        /// Holds the open export dialog so expForm_Closing can read its file names and options; it
        /// is replaced on each Export call.
        /// </summary>
        private ExportForm expForm;
        /// <summary>
        /// Same role as expForm, for the Verify Taxes dialog read by taxForm_Closing.
        /// </summary>
        private TaxesForm taxForm;

        #region IPlugin implementation
        /// <summary>
        /// Registers the four commands in a fixed order with indexes 0 to 3, each bound to one
        /// handler method of this class, and creates the icon holder that IconList reads.
        /// </summary>
        public Plugin() {
            commands = new ArrayList();
            Command c = new Command("Export", new EventHandler(Export), true, true, false, 0);
            commands.Add(c);
            c = new Command("Verify Invoice", new EventHandler(VerifyInvoice), false, false, true, 1);
            commands.Add(c);
            c = new Command("Verify Taxes", new EventHandler(VerifyTaxes), true, true, false, 2);
            commands.Add(c);
            c = new Command("About", new EventHandler(About), true, false, false, 3);
            commands.Add(c);
            iconHolder = new IconHolder();
        }

        public string Name {
            get {
                return "MX Plugin";
            }
        }

        /// <summary>
        /// Returns the live list, so changes made through it by a caller affect this plugin's
        /// commands.
        /// </summary>
        public ArrayList Commands {
            get {
                return commands;
            }
        }

        /// <summary>
        /// Every handler calls through this value, so it has to be assigned before any command is
        /// invoked.
        /// </summary>
        public IPluginHost Host {
            get {
                return host;
            }

            set {
                host = value;
            }
        }

        /// <summary>
        /// The constructor always creates iconHolder, so the null branch only matters if the field
        /// is cleared later.
        /// </summary>
        public ImageList IconList {
            get {
                if (iconHolder != null)
                    return iconHolder.imageList;
                return null;
            }
        }
        #endregion


        /// <summary>
        /// Opens the tax dialog modally; the spreadsheet is built in taxForm_Closing while
        /// ShowDialog is still blocking, not after it returns.
        /// </summary>
        public void VerifyTaxes(object sender, EventArgs e) {
            taxForm = new TaxesForm();
            taxForm.FileFilter = "Excel (*.xls)|*.xls";
            // Suggests a default name built from the host's selected week, e.g. week 37 gives
            // "Accounting37".
            taxForm.FileName = "Accounting" + Host.GetSelectedWeek().ToString();
            taxForm.Closing += new System.ComponentModel.CancelEventHandler(taxForm_Closing);
            taxForm.ShowDialog();
            // The handler is removed before the form is disposed, so the form releases its
            // reference to this plugin.
            taxForm.Closing -= new System.ComponentModel.CancelEventHandler(taxForm_Closing);
            taxForm.Dispose();
        }

        /// <summary>
        /// Runs on every close of the tax dialog, but does work only when the dialog result is OK;
        /// a cancelled dialog simply closes.
        /// </summary>
        private void taxForm_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            if (taxForm.DialogResult == DialogResult.OK) {
                // An empty or null file name shows a warning and sets e.Cancel, which keeps the
                // dialog open for another try.
                if (taxForm.FileName != null && taxForm.FileName.Length > 0) {
                    // Hides the dialog while the workbook is built so it does not stay on screen
                    // during the export.
                    taxForm.Hide();
                    DataSet ds;
                    if (taxForm.ExportAll)
                        ds = host.GetAllChecks();
                    else
                        ds = host.GetSelectedChecks();
                    // Needs at least one row in the first table; otherwise nothing is written and
                    // a warning is shown instead.
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                        ExcelEngine excelEngine = new ExcelEngine();
                        IApplication application = excelEngine.Excel;
                        IWorkbook workbook = application.Workbooks.Create(1);
                        IWorksheet sheet = workbook.Worksheets[0];
                        // The header row and the per-row layout here match the Export spreadsheet
                        // column for column.
                        sheet.Name = "galnelix mx generadas";                        
                        sheet.Range[1, 1].Text = "Agent Id";
                        sheet.Range[1, 2].Text = "Agent Name";
                        sheet.Range[1, 3].Text = "Generation week";                      
                        sheet.Range[1, 4].Text = "Banco";  
                        sheet.Range[1, 5].Text = "Titular de la Cuenta";
                        sheet.Range[1, 6].Text = "Cuenta";
                        sheet.Range[1, 7].Text = "CLABE";
                        sheet.Range[1, 8].Text = "Regímen Fiscal";
                        sheet.Range[1, 9].Text = "AmtNative";
                        sheet.Range[1, 10].Text = "iva";
                        sheet.Range[1, 11].Text = "isr a retener";
                        sheet.Range[1, 12].Text = "iva a retener";
                        sheet.Range[1, 13].Text = "total a pagar";

                        decimal amount;
                        int taxtype;
                        int count = 0;
                        int week = host.GetSelectedWeek();
                        // Walks the table's DefaultView, so rows follow that view's sort and
                        // filter. Unlike Export, every row is written whatever its payment state,
                        // and no row is marked PAID.
                        foreach (DataRowView row in ds.Tables[0].DefaultView) {
                            // Maps the stored TaxType to regime 1, 2 or 3 through
                            // GetProperTaxType; any value outside 2 to 4 becomes regime 1.
                            taxtype = GetProperTaxType(Convert.ToInt32(row["TaxType"]));
                            amount = Convert.ToDecimal(row["AmtNative"]);                            
                            // Row 1 holds the headers and XlsIO indexes from 1, so the nth data
                            // row (count starting at 0) lands on sheet row count + 2.
                            sheet.Range[count + 2, 1].Text = row["agentId"].ToString();
                           
                            sheet.Range[count + 2, 2].Text = row["agentname"].ToString();
                            sheet.Range[count + 2, 3].Text = week.ToString();                            
                            sheet.Range[count + 2, 4].Text = row["bank1"].ToString();
                            sheet.Range[count + 2, 5].Text = row["bank2"].ToString();
                            sheet.Range[count + 2, 6].Text = row["bank3"].ToString();
                            sheet.Range[count + 2, 7].Text = row["bank4"].ToString();

                            // Reset for each row so that a regime which sets none of these amounts
                            // leaves them at zero rather than carrying the previous row's values.
                            decimal iva = 0m, isrtoret = 0m, ivatoret = 0m, total = 0m;

                            // Regime 1 gets a withholding from CalculatePersonalTax. Regime 2 gets
                            // iva at 15% and iva withheld at 10%. Regime 3 gets only iva withheld
                            // at 15%. Withheld amounts are stored as negatives.
                            switch (taxtype) {
                                case 1:
                                    sheet.Range[count + 2, 8].Text = "AS";
                                    isrtoret = -CalculatePersonalTax(amount);
                                    break;
                                case 2:
                                    sheet.Range[count + 2, 8].Text = "PF";
                                    // For amount 1000, regime 2 gives iva 150.00 and ivatoret
                                    // -100.00, so the total is 1050.00; regime 3 gives ivatoret
                                    // -150.00 and a total of 850.00.
                                    iva = Math.Round(amount * Convert.ToDecimal(0.15), 2);
                                    ivatoret = -Math.Round(amount * Convert.ToDecimal(0.1), 2);
                                    break;
                                case 3:
                                    sheet.Range[count + 2, 8].Text = "PM";
                                    ivatoret = -Math.Round(amount * Convert.ToDecimal(0.15), 2);
                                    break;
                            }
                            sheet.Range[count + 2, 9].Value2 = amount;
                            // Zero amounts are not written, so columns 10 to 12 stay blank for the
                            // parts a regime does not use.
                            if (iva != 0m) {
                                sheet.Range[count + 2, 10].Value2 = iva;
                            }
                            if (isrtoret != 0m) {
                                sheet.Range[count + 2, 11].Value2 = isrtoret;
                            }
                            if (ivatoret != 0m) {
                                sheet.Range[count + 2, 12].Value2 = ivatoret;
                            }
                            // The components are already rounded to two places; rounding the sum
                            // keeps the total at two places too.
                            total = Math.Round(amount + iva + isrtoret + ivatoret, 2);

                            sheet.Range[count + 2, 13].Value2 = total;
                            count++;
                        }
                        // Sizes each of the thirteen columns to its content once all rows are in.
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
                        // A failed save shows why.
                        try {
                            workbook.SaveAs(taxForm.FileName);
                        }
                        catch (Exception ex) {
                            host.ShowStopMessage("There was an error saving the file. Please check that it is not open in another program.", "Error writing file");
                            host.LogError("Error saving export file-" + taxForm.FileName, ex);
                            return;
                        }
                        finally {
                            // Closes the workbook and disposes the engine on both success and
                            // failure; ThrowNotSavedOnDestroy is cleared first so disposing after
                            // a failed save does not raise a further error.
                            workbook.Close();
                            excelEngine.ThrowNotSavedOnDestroy = false;
                            excelEngine.Dispose();
                        }
                        // count equals the number of data rows written, here every row in the
                        // view.
                        host.ShowInfoMessage("Successfully exported " + count + " commissions");
                    }
                    else {
                        // The two literals are joined with no space between the sentences.
                        host.ShowWarningMessage("There is no data to export." +
                            "Please get the data first", "No data");
                    }
                }
                else {
                    host.ShowWarningMessage("Invalid file name. Please select a file name first.",
                        "Invalid file name");
                    // Keeps the dialog open so the user can choose a file name.
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Sets one selected commission to INVOICED after the user confirms the expected invoice
        /// total, using the same regime 2 and 3 formulas as the exports.
        /// </summary>
        public void VerifyInvoice(object sender, EventArgs e) {
            DataSet ds = host.GetSelectedChecks();
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                // Only the first selected row is checked; any further selected rows are ignored.
                DataRow row = ds.Tables[0].Rows[0];
                // The column is unboxed as byte, so the DataSet has to store this state as a byte
                // for the cast to succeed.
                if ((byte)row["commissionPayStateID"] == (byte)PaymentState.CREATED) {
                    // The change is made on the host's own row, looked up by comstatusID, rather
                    // than on the copy returned by GetSelectedChecks.
                    DataRow orgRow = host.GetOriginalRowById(
                        (int)row["comstatusID"]);
                    // If the host has no row for this id, the method ends without a message.
                    if (orgRow != null) {
                        bool valid = true;
                        int taxtype = GetProperTaxType(Convert.ToInt32(orgRow["TaxType"]));
                        decimal amount = Convert.ToDecimal(orgRow["AmtNative"]);
                        // Only regimes 2 and 3 carry iva, so only they are asked to confirm an
                        // invoice total; regime 1 is refused below.
                        if ((taxtype == 2) || (taxtype == 3)) {
                            decimal iva = 0m, isrtoret = 0m,
                                ivatoret = 0m;
                            switch (taxtype) {
                                case 2:
                                    iva = Math.Round(amount * Convert.ToDecimal(0.15), 2);
                                    ivatoret = -Math.Round(amount * Convert.ToDecimal(0.1), 2);
                                    break;
                                case 3:
                                    ivatoret = -Math.Round(amount * Convert.ToDecimal(0.15), 2);
                                    break;
                            }
                            // isrtoret stays zero here, so the total is amount plus iva plus
                            // ivatoret; for amount 1000 in regime 2 that is 1050.00.
                            decimal total = Math.Round(amount + iva + isrtoret + ivatoret, 2);
                            // Answering No leaves valid false, so the row keeps its CREATED state.
                            valid = host.ShowYesNoMessage("Does the total invoice amount equal " + total.ToString() + "?");
                        }
                        else {
                            // Regime 1 rows end here and their state is not changed.
                            host.ShowWarningMessage("This distributor is not supposed to have an invoice");
                            valid = false;
                        }
                        if (valid) {
                            // The changes are made to the host's original row and then pushed with
                            // TransmitUpdates, so the invoiced state is saved at once.
                            orgRow["commissionPayStateID"] = (int)PaymentState.INVOICED;
                            orgRow["stateChangeReasonID"] = (int)ReasonType.INVOICED_DM;
                            host.TransmitUpdates(true);
                        }
                    }
                }
                else {
                    host.ShowWarningMessage("Only commissions with \"Created\" state are allowed be verified " +
                        "for invoice", "Invoice verification is not allowed");
                }
            }
        }

        /// <summary>
        /// Opens the export dialog modally; the accounting workbook, the two transfer files and the
        /// PAID marks are all produced in expForm_Closing.
        /// </summary>
        public void Export(object sender, EventArgs e) {
            expForm = new ExportForm();
            expForm.Text = "Export Verify";
            // Only the dialog's label is set here; the state filter in expForm_Closing runs
            // whatever this option is.
            expForm.ExportCheckText = "Export Commissions in \"Created\" state only";
            expForm.Closing += new System.ComponentModel.CancelEventHandler(expForm_Closing);
            expForm.ShowDialog();
            expForm.Closing -= new System.ComponentModel.CancelEventHandler(expForm_Closing);
            expForm.Dispose();
        }

        /// <summary>
        /// Checks the accounting file name, then the first bank file name, then the other bank file
        /// name. The first one missing shows its warning and sets e.Cancel, so the dialog stays
        /// open and nothing is written.
        /// </summary>
        private void expForm_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            if (expForm.DialogResult == DialogResult.OK) {
                if (expForm.FileName != null && expForm.FileName.Length > 0) {
                    if (expForm.BankFileName != null && expForm.BankFileName.Length > 0) {
                        if (expForm.OtherBankFileName != null && expForm.OtherBankFileName.Length > 0) {
                            expForm.Hide();
                            DataSet ds;
                            if (expForm.ExportAll)
                                ds = host.GetAllChecks();
                            else
                                ds = host.GetSelectedChecks();
                            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                                // FileMode.Create overwrites an existing file, so an earlier
                                // transfer file of the same name is replaced.
                                FileStream fs = new FileStream(expForm.BankFileName, FileMode.Create, FileAccess.Write);
                                // Encoding.ASCII writes any non-ASCII character as '?', which is
                                // why agent names have their accents replaced before they are
                                // written.
                                StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.ASCII);
                                FileStream ofs = new FileStream(expForm.OtherBankFileName, FileMode.Create, FileAccess.Write);
                                StreamWriter osw = new StreamWriter(ofs, System.Text.Encoding.ASCII);
                                ExcelEngine excelEngine = new ExcelEngine();
                                IApplication application = excelEngine.Excel;
                                IWorkbook workbook = application.Workbooks.Create(1);
                                IWorksheet sheet = workbook.Worksheets[0];
                                sheet.Name = "galnelix mx generadas";
                                sheet.Range[1, 1].Text = "Agent Id";
                                sheet.Range[1, 2].Text = "Agent Name";
                                sheet.Range[1, 3].Text = "Generation week";
                                sheet.Range[1, 4].Text = "Banco";
                                sheet.Range[1, 5].Text = "Titular de la Cuenta";
                                sheet.Range[1, 6].Text = "Cuenta";
                                sheet.Range[1, 7].Text = "CLABE";
                                sheet.Range[1, 8].Text = "Regímen Fiscal";
                                sheet.Range[1, 9].Text = "AmtNative";
                                sheet.Range[1, 10].Text = "iva";
                                sheet.Range[1, 11].Text = "isr a retener";
                                sheet.Range[1, 12].Text = "iva a retener";
                                sheet.Range[1, 13].Text = "total a pagar";

                                decimal amount;
                                int taxtype;
                                int count = 0;
                                int week = host.GetSelectedWeek();
                                // Rows are taken in the DefaultView's order, and that order
                                // becomes the order of records in both the spreadsheet and the
                                // transfer files.
                                foreach (DataRowView row in ds.Tables[0].DefaultView) {
                                    taxtype = GetProperTaxType(Convert.ToInt32(row["TaxType"]));
                                    amount = Convert.ToDecimal(row["AmtNative"]);

                                    // The column has to hold a byte, as the unboxing cast demands.
                                    byte state = (byte)row["commissionPayStateID"];
                                    // Only two combinations are exported: regime 1 in CREATED
                                    // state, or regimes 2 and 3 in INVOICED state. Invoiced
                                    // regimes therefore have to go through Verify Invoice before
                                    // they can be paid. A row whose bank4 is too short to hold a
                                    // bank code has no account to pay to and is left out.
                                    if (((state == (byte)PaymentState.CREATED &&
                                        taxtype == 1) ||
                                        (state == (byte)PaymentState.INVOICED &&
                                        ((taxtype == 2) || (taxtype == 3)))) &&
                                        row["bank4"].ToString().Length >= 3) {
                                        // Only rows that pass the filter take a spreadsheet row,
                                        // so count + 2 leaves no gaps for skipped rows.
                                        sheet.Range[count + 2, 1].Text = row["agentId"].ToString();
                                        sheet.Range[count + 2, 2].Text = row["agentname"].ToString();
                                        sheet.Range[count + 2, 3].Text = week.ToString();
                                        sheet.Range[count + 2, 4].Text = row["bank1"].ToString();
                                        sheet.Range[count + 2, 5].Text = row["bank2"].ToString();
                                        sheet.Range[count + 2, 6].Text = row["bank3"].ToString();
                                        sheet.Range[count + 2, 7].Text = row["bank4"].ToString();

                                        decimal iva = 0m, isrtoret = 0m,
                                            ivatoret = 0m, total = 0m;

                                        // The same regime formulas as Verify Taxes and Verify
                                        // Invoice, so the three commands give one total for the
                                        // same row.
                                        switch (taxtype) {
                                            case 1:
                                                sheet.Range[count + 2, 8].Text = "AS";
                                                isrtoret = -CalculatePersonalTax(amount);
                                                break;
                                            case 2:
                                                sheet.Range[count + 2, 8].Text = "PF";
                                                iva = Math.Round(amount * Convert.ToDecimal(0.15), 2);
                                                ivatoret = -Math.Round(amount * Convert.ToDecimal(0.1), 2);
                                                break;
                                            case 3:
                                                sheet.Range[count + 2, 8].Text = "PM";
                                                ivatoret = -Math.Round(amount * Convert.ToDecimal(0.15), 2);
                                                break;
                                        }
                                        sheet.Range[count + 2, 9].Value2 = amount;
                                        if (iva != 0m) {
                                            sheet.Range[count + 2, 10].Value2 = iva;
                                        }
                                        if (isrtoret != 0m) {
                                            sheet.Range[count + 2, 11].Value2 = isrtoret;
                                        }
                                        if (ivatoret != 0m) {
                                            sheet.Range[count + 2, 12].Value2 = ivatoret;
                                        }
                                        total = Math.Round(amount + iva + isrtoret + ivatoret, 2);

                                        sheet.Range[count + 2, 13].Value2 = total;

                                        // The first three characters of bank4 pick the transfer
                                        // file.
                                        string bankcode = row["bank4"].ToString().Substring(0, 3);
                                        // Each passing row becomes one line in exactly one of the
                                        // two transfer files: bank code "012" goes to the bank
                                        // file, any other code to the other bank file.
                                        StringBuilder sb = new StringBuilder();
                                        if (bankcode == "012") {
                                            // Substring(7, 10) needs bank4 to be at least 17
                                            // characters long, otherwise it throws. The 13
                                            // characters made here are padded with leading zeros
                                            // to 18.
                                            sb.Append(("910" + row["bank4"].ToString().Substring(7, 10)).PadLeft(18, '0'));
                                            sb.Append("0000000000000".PadLeft(18, '0'));
                                            sb.Append("MXP");
                                            // total is turned into text with the current culture
                                            // and left-padded to 16; for example 1050.00 becomes
                                            // "0000000001050.00". PadLeft never truncates, so a
                                            // longer value widens the record.
                                            sb.Append(total.ToString().PadLeft(16, '0'));
                                            // With every field at its padded width, a record in
                                            // this file is 18+18+3+16+30 = 85 characters long.
                                            sb.Append(row["comstatusId"].ToString().PadRight(30, ' '));

                                            if (sb.Length > 0)
                                                sw.WriteLine(sb.ToString());
                                        }
                                        else {
                                            // Here the whole bank4 value is used, left-padded with
                                            // zeros to 18 characters.
                                            sb.Append(row["bank4"].ToString().PadLeft(18, '0'));
                                            sb.Append("0000000000000".PadLeft(18, '0'));
                                            // Accented vowels, ü and ñ in both cases are mapped to
                                            // plain letters so the ASCII writer keeps them; the
                                            // name is then right-padded to 45.
                                            sb.Append(row["agentname"].ToString().
                                                Replace("á", "a").Replace("é", "e").Replace("í", "i").
                                                Replace("ó", "o").Replace("ú", "u").Replace("ñ", "n").
                                                Replace("ü", "u").Replace("Á", "A").Replace("É", "E").
                                                Replace("Í", "I").Replace("Ó", "O").Replace("Ú", "U").
                                                Replace("Ñ", "N").PadRight(45, ' '));
                                            sb.Append("MXP");
                                            sb.Append(total.ToString().PadLeft(16, '0'));
                                            // Fixed text written before the three-character bank
                                            // code; at full widths a record here is
                                            // 18+18+45+3+16+2+3+30 = 135 characters long.
                                            sb.Append("40");
                                            sb.Append(bankcode);
                                            sb.Append(row["comstatusId"].ToString().PadRight(30, ' '));

                                            if (sb.Length > 0)
                                                osw.WriteLine(sb.ToString());
                                        }

                                        // count numbers the sheet rows and is reported as the
                                        // number of exported commissions.
                                        count++;
                                        // Each exported row is marked PAID in the host's original
                                        // data as it is written; TransmitUpdates sends the changes
                                        // once the files are written.
                                        DataRow paidrow = host.GetOriginalRowById(
                                            (int)row["ComstatusId"]);
                                        // A row whose id is missing from the host data is still
                                        // written to the files and sheet, but it is not marked
                                        // PAID.
                                        if (paidrow != null) {
                                            paidrow["commissionPayStateID"] =
                                            (int)PaymentState.PAID;
                                        }
                                    }
                                }
                                // The transfer files are closed before the workbook is saved, so
                                // they remain on disk whatever SaveAs does.
                                sw.Close();
                                fs.Close();
                                osw.Close();
                                ofs.Close();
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
                                // A failed save takes back the PAID marks and shows why.
                                try {
                                    workbook.SaveAs(expForm.FileName);
                                }
                                catch (Exception ex) {
                                    // Rolls back the pending changes on the DataSet returned by
                                    // GetAllChecks, including the PAID marks set above, and
                                    // returns before TransmitUpdates, so the marks are never sent.
                                    host.GetAllChecks().RejectChanges();
                                    host.ShowStopMessage("There was an error saving the file. Please check that it is not open in another program.", "Error writing file");
                                    host.LogError("Error saving export file-" + expForm.FileName, ex);
                                    return;
                                }
                                finally {
                                    workbook.Close();
                                    excelEngine.ThrowNotSavedOnDestroy = false;
                                    excelEngine.Dispose();
                                }
                                // Reached only after a successful save; it sends the PAID marks
                                // that were set on the host's original rows.
                                host.TransmitUpdates(true);
                                host.ShowInfoMessage("Successfully exported " + count + " commissions");
                            }
                            else {
                                host.ShowWarningMessage("There is no data to export." +
                                    "Please get the data first", "No data");
                            }
                        }
                        else {
                            // Covers a missing other bank file name; the message is the same as
                            // for the first bank file.
                            host.ShowWarningMessage("Invalid bank file name. Please select a file name first.",
                              "Invalid bank file name");
                            e.Cancel = true;
                        }
                    }
                    else {
                        // Covers a missing bank file name; e.Cancel keeps the dialog open.
                        host.ShowWarningMessage("Invalid bank file name. Please select a file name first.",
                            "Invalid bank file name");
                        e.Cancel = true;
                    }
                }
                else {
                    // The accounting file name is checked first, so this warning appears before
                    // either bank file check.
                    host.ShowWarningMessage("Invalid accounting file name. Please select a file name first.",
                        "Invalid accounting file name");
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Shifts 2, 3 and 4 down by one, to 1, 2 and 3; every other value, including 1, 0 and 5,
        /// becomes 1. Stored types 1 and 2 therefore both map to regime 1.
        /// </summary>
        private int GetProperTaxType(int taxType) {
            int ret = taxType;
            if (taxType >= 2 && taxType <= 4) {
                ret--;
            }
            else
                ret = 1;
            return ret;
        }

        /// <summary>
        /// Rate of the first bracket table; both bounds of each band are inclusive. Amounts above
        /// 1980.58, and any amount that fails every range check, get the last rate of 0.28.
        /// </summary>
        private decimal GetTaxRate1(decimal amount) {
            if (amount >= 0.01m && amount <= 114.24m) {
                return 0.03m;
            }
            else if (amount >= 114.25m && amount <= 969.50m) {
                return 0.1m;
            }
            else if (amount >= 969.51m && amount <= 1703.80m) {
                return 0.17m;
            }
            else if (amount >= 1703.81m && amount <= 1980.58m) {
                return 0.25m;
            }
            else {
                return 0.28m;
            }
        }

        /// <summary>
        /// Fixed amount for the same bands as GetTaxRate1, so a value always comes from the same
        /// band as the rate.
        /// </summary>
        private decimal GetTaxFixedAmount1(decimal amount) {
            if (amount >= 0.01m && amount <= 114.24m) {
                return 0.00m;
            }
            else if (amount >= 114.25m && amount <= 969.50m) {
                return 3.43m;
            }
            else if (amount >= 969.51m && amount <= 1703.80m) {
                return 88.97m;
            }
            else if (amount >= 1703.81m && amount <= 1980.58m) {
                return 213.78m;
            }
            else {
                return 283.01m;
            }
        }

        /// <summary>
        /// Lower bound of the band matched in GetTaxRate1; CalculatePersonalTax subtracts it from
        /// the amount before applying the rate.
        /// </summary>
        private decimal GetTaxLowerBoundary1(decimal amount) {
            if (amount >= 0.01m && amount <= 114.24m) {
                return 0.01m;
            }
            else if (amount >= 114.25m && amount <= 969.50m) {
                return 114.25m;
            }
            else if (amount >= 969.51m && amount <= 1703.80m) {
                return 969.51m;
            }
            else if (amount >= 1703.81m && amount <= 1980.58m) {
                return 1703.81m;
            }
            else {
                return 1980.59m;
            }
        }

        /// <summary>
        /// Factor for the second table, with three more bands than the first; amounts above 7538.09
        /// get 0.0.
        /// </summary>
        private decimal GetTaxRate2(decimal amount) {
            if (amount >= 0.01m && amount <= 114.24m) {
                return 0.5m;
            }
            else if (amount >= 114.25m && amount <= 969.50m) {
                return 0.5m;
            }
            else if (amount >= 969.51m && amount <= 1703.80m) {
                return 0.5m;
            }
            else if (amount >= 1703.81m && amount <= 1980.58m) {
                return 0.5m;
            }
            else if (amount >= 1980.59m && amount <= 2371.32m) {
                return 0.5m;
            }
            else if (amount >= 2371.33m && amount <= 4782.61m) {
                return 0.4m;
            }
            else if (amount >= 4782.62m && amount <= 7538.09m) {
                return 0.3m;
            }
            else {
                return 0.0m;
            }
        }

        /// <summary>
        /// Fixed amount for the bands of GetTaxRate2; the last band gives 697.69.
        /// </summary>
        private decimal GetTaxFixedAmount2(decimal amount) {
            if (amount >= 0.01m && amount <= 114.24m) {
                return 0.00m;
            }
            else if (amount >= 114.25m && amount <= 969.50m) {
                return 1.68m;
            }
            else if (amount >= 969.51m && amount <= 1703.80m) {
                return 44.45m;
            }
            else if (amount >= 1703.81m && amount <= 1980.58m) {
                return 106.89m;
            }
            else if (amount >= 1980.59m && amount <= 2371.32m) {
                return 141.47m;
            }
            else if (amount >= 2371.33m && amount <= 4782.61m) {
                return 196.21m;
            }
            else if (amount >= 4782.62m && amount <= 7538.09m) {
                return 466.27m;
            }
            else {
                return 697.69m;
            }
        }

        /// <summary>
        /// Lower bound of the band matched in GetTaxRate2; its bands line up with those of table 1
        /// up to 1980.59.
        /// </summary>
        private decimal GetTaxLowerBoundary2(decimal amount) {
            if (amount >= 0.01m && amount <= 114.24m) {
                return 0.01m;
            }
            else if (amount >= 114.25m && amount <= 969.50m) {
                return 114.25m;
            }
            else if (amount >= 969.51m && amount <= 1703.80m) {
                return 969.51m;
            }
            else if (amount >= 1703.81m && amount <= 1980.58m) {
                return 1703.81m;
            }
            else if (amount >= 1980.59m && amount <= 2371.32m) {
                return 1980.59m;
            }
            else if (amount >= 2371.33m && amount <= 4782.61m) {
                return 2371.33m;
            }
            else if (amount >= 4782.62m && amount <= 7538.09m) {
                return 4782.62m;
            }
            else {
                return 7538.10m;
            }
        }

        /// <summary>
        /// Works out each table's result as (amount minus band bound) times its rate plus its fixed
        /// amount, and returns the first minus the second. For 500: x = round(385.75 * 0.1) + 3.43
        /// = 38.58 + 3.43 = 42.01, y = round(38.58 * 0.5) + 1.68 = 19.29 + 1.68 = 20.97, and the
        /// result is 21.04.
        /// </summary>
        private decimal CalculatePersonalTax(decimal amount) {
            decimal x = amount - GetTaxLowerBoundary1(amount);
            x = Math.Round(x * GetTaxRate1(amount), 2);
            x += GetTaxFixedAmount1(amount);
            decimal y = amount - GetTaxLowerBoundary2(amount);
            // Math.Round on decimal rounds halves to even, so 38.575 becomes 38.58 here.
            y = Math.Round(y * GetTaxRate1(amount), 2);
            y = Math.Round(y * GetTaxRate2(amount), 2);
            y += GetTaxFixedAmount2(amount);
            // The callers negate this value to store it as a withheld amount, so 21.04 becomes
            // -21.04 and a 500 payment totals 478.96.
            return x - y;
        }

        /// <summary>
        /// Shows the version taken from the executing assembly's name in the host's info message
        /// box.
        /// </summary>
        public void About(object sender, EventArgs e) {
            Assembly assembly = Assembly.GetExecutingAssembly();
            AssemblyName name = assembly.GetName();
            host.ShowInfoMessage("MX Plugin for Remote Payment." +
                "Version:" + name.Version.ToString() +
                "\r\nCopyright (c) CalvaZa 2007", "About MX Plugin");
        }
    }

    /// <summary>
    /// Three values, numbered 0 to 2 in the order they are declared.
    /// </summary>
    public enum Mode : int {
        Verify,
        Remit,
        Accounting
    }
}
