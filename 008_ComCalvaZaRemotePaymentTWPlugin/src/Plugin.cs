/*
 * Writes commission rows as fixed-width code page 950 lines to a text file, and reads a result
 * file back to update each row's pay state. The host supplies the data through IPluginHost. Export
 * and Import each show a modal form, do their work in that form's Closing handler, and then push
 * changes with TransmitUpdates. Export marks written rows as state 2 and stores the high digits of
 * the last written id in ExtraDigits. Import needs that setting to turn each 7-digit code back
 * into a full id. All configuration lives in user-scoped settings, which Configure edits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using Com.CalvaZa.RemotePayment.PluginInterface;

namespace Com.CalvaZa.RemotePayment.TWPlugin
{
    public class Plugin:IPlugin
    {
        ArrayList commands;
        IPluginHost host;
        IconHolder iconHolder;
		ExportForm expForm;
        ImportForm impForm;
        /// <summary>
        /// Used both to write the export file and to count bytes in PadActual, so field widths are
        /// measured in the same bytes that reach the file.
        /// </summary>
        Encoding enc = Encoding.GetEncoding(950);

        public Plugin()
        {
            commands = new ArrayList();
            Command command = new Command("Export", new EventHandler(Export), true, true, false, 0);
            commands.Add(command);
            command = new Command("Import", new EventHandler(Import), true, true, false, 1);
            commands.Add(command);
            command = new Command("Configure", new EventHandler(Configure), true, false, false, 2);
            commands.Add(command);
            command = new Command("About", new EventHandler(About), true, false, false, 3);
            commands.Add(command);
            
            iconHolder = new IconHolder();

			//Settings Upgrade from last version
            string currentVersion = Assembly.GetEntryAssembly().GetName().Version.ToString();
            // The version comes from the entry assembly, which is the host program and not this
            // plugin, so settings are upgraded whenever the host's version changes. Upgrade copies
            // values saved under the previous version, and storing the new version makes the check
            // pass on later starts.
            if (Properties.Settings.Default.ApplicationVersion != currentVersion)

            {
                Properties.Settings.Default.Upgrade();
                Properties.Settings.Default.ApplicationVersion = currentVersion;
                Properties.Settings.Default.Save();
            }
        }

        #region IPLugin interface
        public string Name
        {
            get
            {
                return "TW Plugin";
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
                if (iconHolder != null)
                    return iconHolder.imageList;
                return null;
            }
        }
        #endregion

        #region Export
        public void Export(Object sender,EventArgs e)
        {
            // Reopens the configure dialog for as long as any of the five debit and payee settings
            // that the export line reads is null or empty.
            while (Properties.Settings.Default.DebitBankAccountNumber == null || Properties.Settings.Default.DebitBankAccountNumber.Length ==0 ||
                Properties.Settings.Default.DebitBankAccountName == null || Properties.Settings.Default.DebitBankAccountName.Length == 0 ||
                Properties.Settings.Default.DebitBankCode == null || Properties.Settings.Default.DebitBankCode.Length == 0 ||
                Properties.Settings.Default.DebitBranchCode == null || Properties.Settings.Default.DebitBranchCode.Length == 0||
                Properties.Settings.Default.PayeeId == null || Properties.Settings.Default.PayeeId.Length == 0)
            {
                Configure(this,EventArgs.Empty);
            }

            expForm = new ExportForm();
            expForm.FileFilter = "Text Files (*.txt)|*.txt";
            // The work happens in expForm_Closing, which can cancel the close, so the dialog stays
            // up until a file is chosen or the user cancels.
            expForm.Closing += new System.ComponentModel.CancelEventHandler(expForm_Closing);
            expForm.ShowDialog();
            expForm.Closing -= new System.ComponentModel.CancelEventHandler(expForm_Closing);
            expForm.Dispose();
        }
        #endregion

        #region Import
        public void Import(object sender, EventArgs e)
        {
            impForm = new ImportForm();
            impForm.Closing += new System.ComponentModel.CancelEventHandler(impForm_Closing);
            impForm.ShowDialog();
            impForm.Closing -= new System.ComponentModel.CancelEventHandler(impForm_Closing);
            impForm.Dispose();
        }

        private void impForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs as the import dialog closes; any result other than OK closes it without reading
            // a file.
            if (impForm.DialogResult == DialogResult.OK)
            {
                if (impForm.FileName != null && impForm.FileName.Length > 0)
                {

                    FileStream fs;
                    fs = new FileStream(impForm.FileName, FileMode.Open, FileAccess.Read);
                    StreamReader sr = new StreamReader(fs);
                    String line;
                    Hashtable tbl = new Hashtable();
                    List<int> ids = new List<int>();
                    try
                    {
                        while ((line = sr.ReadLine()) != null)
                        {
                            if (line.Length > 0)
                            {
                                // The first seven characters are taken as the code Export wrote,
                                // and prefixing ExtraDigits restores the full id. Example: id
                                // 123456789 was exported as 3456789 with ExtraDigits 12, and "12"
                                // + "3456789" parses back to 123456789. With ExtraDigits 0, the
                                // prefix "0" leaves the value unchanged.
                                int id = int.Parse(Properties.Settings.Default.ExtraDigits + line.Substring(0, 7));
                                // The return code is the two characters starting 20 from the
                                // line's end. A line shorter than 20 characters throws here, and
                                // non-digit codes throw in int.Parse.
                                String retCode = line.Substring(line.Length - 20, 2);
                                // Hashtable.Add throws on a repeated id, so each id may appear
                                // only once in the file. Exceptions leave the handler after the
                                // finally block closes the file.
                                tbl.Add(id, retCode);
                                ids.Add(id);
                            }
                        }
                    }
                    finally
                    {
                        sr.Close();
                        fs.Close();
                    }

                    impForm.Hide();
                    // The host gets the whole id list before any row lookup; ids it cannot resolve
                    // come back null and are skipped.
                    host.GetChecks(ids);
                    for (int i = 0; i < ids.Count; i++)
                    {
                        DataRow row = host.GetOriginalRowById(ids[i]);
                        if (row != null)
                        {
                            // Code 08 sets state 6 and code 09 sets state 3; any other code leaves
                            // the row's state unchanged.
                            if (tbl[ids[i]].ToString() == "08")
                            {
                                row["commissionPayStateID"] = 6;
                            }
                            else if (tbl[ids[i]].ToString() == "09")
                            {
                                row["commissionPayStateID"] = 3;
                            }
                        }
                    }

                    // Sends the changed states to the host in one call after all rows are updated.
                    host.TransmitUpdates(true);
                }
            }
        }
        #endregion

        #region Configure
        public void Configure(object sender,EventArgs e)
        {
            ConfigureForm confForm = new ConfigureForm();
            confForm.ShowDialog();
            confForm.Dispose();
        }
        #endregion

        #region About
        public void About(object sender,EventArgs e)
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            AssemblyName asm_name = asm.GetName();

            // Reports this plugin's own assembly version, unlike the settings check, which uses
            // the entry assembly.
            host.ShowInfoMessage("TW Plugin for Remote Payment."+"Version:"+asm_name.Version.ToString()+"\r\nCopyright (c) CalvaZa 2007", "About TW Plugin");
        }
        #endregion

        #region export
        private void expForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs as the export dialog closes; a Cancel result skips everything.
            if (expForm.DialogResult == DialogResult.OK)
            {
                if (expForm.FileName != null && expForm.FileName.Length > 0)
                {
                    // Hides the dialog while the host loads data and messages are shown; the form
                    // stays open until this handler returns.
                    expForm.Hide();
                    DataSet ds;
                    if (expForm.ExportAll)
                        ds = host.GetAllChecks();
                    else
                        ds = host.GetSelectedChecks();
                    // An empty or missing result shows a warning and lets the dialog close without
                    // creating a file.
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
						//only export the unexported comissions
                        ds.Tables[0].DefaultView.RowFilter = "commissionPayStateID=1";

                        // FileMode.Create truncates an existing file, so the file is rewritten
                        // even when no row passes the checks.
                        FileStream fsout = new FileStream(expForm.FileName, FileMode.Create, FileAccess.Write);
                        StreamWriter reportWriter = new StreamWriter(fsout,enc);

                        // Every line carries the same check date from the host, written as eight
                        // digits.
                        String date = host.GetCheckDate().ToString("yyyyMMdd");
                        int count = 0;

                        // Enumerating DefaultView applies the row filter, so only state-1 rows are
                        // visited.
                        foreach(DataRowView row in ds.Tables[0].DefaultView)
                        {
                            // State changes go to the row the host returns for this id, not to the
                            // exported DataSet row.
                            DataRow originalRow = host.GetOriginalRowById((int)row["comstatusID"]);

							//if bank1 or bank2 is not a number, skip
							//these fields comes from last year information
							if (row["bank1"]!=DBNull.Value && row["bank2"] != DBNull.Value &&
								row["bank3"] != DBNull.Value && row["bank4"] != DBNull.Value &&
								row["bank5"] != DBNull.Value)
							{
                                int num;
                                if (int.TryParse(row["bank1"].ToString(), out num) && int.TryParse(row["bank2"].ToString(),out num))
                                {
                                    StringBuilder sb = new StringBuilder();
                                    int checkId = (int)row["comstatusId"];
                                    // Keeps the digits above the last seven for Import. Example:
                                    // checkId 123456789 gives ExtraDigits 12 and codeNo "3456789";
                                    // an id of 12345 gives 0 and, after padding, "0012345". Only
                                    // the value from the last written row is kept.
                                    Properties.Settings.Default.ExtraDigits = checkId / 10000000;
                                    string codeNo = checkId.ToString();
                                    if (codeNo.Length > 7)
                                        codeNo = codeNo.Substring(codeNo.Length - 7, 7);
                                    string taxType;
                                    // TaxType must be a byte column and LocalType an int column,
                                    // or the casts throw. TaxType 0 with LocalType 0 gives 174,
                                    // TaxType 0 with any other LocalType gives 53, and any other
                                    // TaxType gives 58.
                                    if ((Byte)row["TaxType"] == 0)
                                    {
                                        if ((int)row["LocalType"] == 0)
                                            taxType = "174";
                                        else
                                            taxType = "53";
                                    }
                                    else
                                        taxType = "58";

                                    // The fields add up to 594 bytes per line. PadActual cuts an
                                    // overlong value to its field's width, so later fields keep
                                    // their place.
                                    sb.Append(codeNo.PadLeft(7, '0'));
                                    sb.Append(date);
                                    // The amount is written in hundredths as 18 zero-padded
                                    // digits, so 1234.5 becomes 123450 and is written as
                                    // 000000000000123450.
                                    sb.Append(String.Format("{0:000000000000000000}", (decimal)row["AmtNative"] * 100));
                                    sb.Append(PadActual(Properties.Settings.Default.DebitBankAccountNumber, 17, ' ', enc, true));
                                    sb.Append(PadActual(Properties.Settings.Default.DebitBankAccountName, 60, ' ', enc, true));
                                    sb.Append(PadActual(row["bank3"].ToString(), 17, ' ', enc, true));
                                    // Type 58 rows put the company name in this 60-byte field; the
                                    // others use bank4.
                                    if (taxType == "58")
                                        sb.Append(PadActual(row["company"].ToString(), 60, ' ', enc, true));
                                    else
                                        sb.Append(PadActual(row["bank4"].ToString(), 60, ' ', enc, true));
                                    sb.Append(Properties.Settings.Default.DebitBankCode.PadLeft(3, '0'));
                                    sb.Append(Properties.Settings.Default.DebitBranchCode.PadLeft(4, '0'));
                                    // Bank codes are left-padded with zeros, so 7 becomes 007 and
                                    // 12 becomes 0012.
                                    sb.Append(row["bank1"].ToString().PadLeft(3, '0'));
                                    sb.Append(row["bank2"].ToString().PadLeft(4, '0'));
                                    sb.Append(PadActual(row["agentId"].ToString() + "-" + checkId.ToString(), 100, ' ', enc, true));
                                    sb.Append(PadActual(row["bank5"].ToString(), 17, ' ', enc, true));

                                    sb.Append(PadActual(taxType, 3, ' ', enc, true));   //type

                                    sb.Append(PadActual(Properties.Settings.Default.PayeeId, 17, ' ', enc, true));   //distributor id
                                    // Both numeric settings are written as decimal text,
                                    // left-aligned and space-padded to 3 bytes; the defaults 58
                                    // and 13 give "58 " and "13 ".
                                    sb.Append(PadActual(Properties.Settings.Default.PayeeTypeId.ToString(), 3, ' ', enc, true));               //distributor type
                                    sb.Append(PadActual(Properties.Settings.Default.HandlingFeeType.ToString(), 3, ' ', enc, true));               //agent type

                                    sb.Append(PadActual(checkId.ToString(), 30, ' ', enc, true));   //agency note1
                                    sb.Append(PadActual(Properties.Settings.Default.ContactName, 35, ' ', enc, true));   //agency note2
                                    sb.Append(PadActual(Properties.Settings.Default.ContactPhone, 25, ' ', enc, true));   //agency note3
                                    sb.Append(PadActual(Properties.Settings.Default.ContactFax, 25, ' ', enc, true));    //aganecy note4

                                    sb.Append(PadActual(row["agentname"].ToString(), 35, ' ', enc, true));
                                    sb.Append(PadActual(row["phone"].ToString(), 25, ' ', enc, true));
                                    sb.Append(PadActual(row["fax"].ToString(), 25, ' ', enc, true));
                                    sb.Append(PadActual(row["email"].ToString(), 50, ' ', enc, true));
                                    reportWriter.WriteLine(sb.ToString());

                                    if (originalRow != null)
                                    {
                                        // State 2 no longer matches the row filter, so a later
                                        // export leaves exported rows out.
                                        originalRow["commissionPayStateID"] = 2;
                                    }
                                    // Only rows actually written are counted, so rows skipped for
                                    // missing or non-numeric bank fields do not raise the total.
                                    count++;
                                }
							}
                        }

                        
                        // Persists the ExtraDigits value from the last written row; if no row was
                        // written, the stored value stays as it was.
                        Properties.Settings.Default.Save();

                        // The writer is closed before the messages are shown, so the file is
                        // complete by the time the user sees the result.
                        reportWriter.Close();
                        fsout.Close();

                        if (count > 0)
                            host.ShowInfoMessage("Successfully exported " + count.ToString() + " commissions", "Export completed");
                        else
                            host.ShowWarningMessage("No commissions were exported!", "Export completed");

                        // Sends the state-2 marks to the host; this runs even when count is 0.
                        host.TransmitUpdates(true);
                    }
                    else
                        host.ShowWarningMessage("There is no data to export.Please get the data first", "No data");
                }
                else
                {
                    // Setting Cancel keeps the export dialog open after an OK click with no file
                    // chosen.
                    host.ShowWarningMessage("Invalid file name. Please select a file name first.", "Invalid file name");
                    e.Cancel = true;
                }
            }
        }

        #endregion

        /// <summary>
        /// Pads val to length bytes under encoding, not to length characters. In code page 950, two
        /// Chinese characters take 4 bytes, so with length 17 the string is padded to 15
        /// characters, which is 17 bytes. Null counts as empty. If the value is longer than length,
        /// it is cut to the whole characters that fit, so the field keeps its width. The padding
        /// character is counted as one byte.
        /// </summary>
        string PadActual(string val, int length, char padding, Encoding encoding, bool padright)
        {
            string sVal;
            if (val == null)
                sVal = "";
            else
                sVal = val;
            // Drops one character at a time from the end until the byte count fits. Example with
            // length 17: nine two-byte characters (18 bytes) lose one, leaving 8 characters and 16
            // bytes.
            while (encoding.GetByteCount(sVal) > length)
                sVal = sVal.Substring(0, sVal.Length - 1);

            byte[] b = encoding.GetBytes(sVal);
            int actLength = sVal.Length;

            // The target character count is length minus bytes plus characters. For those 8
            // characters, 17 - 16 + 8 = 9, so one space is added and the result is 17 bytes.
            if (padright)
                return sVal.PadRight(length - b.Length + actLength, padding);
            else
                return sVal.PadLeft(length - b.Length + actLength, padding);
        }
    }
}
