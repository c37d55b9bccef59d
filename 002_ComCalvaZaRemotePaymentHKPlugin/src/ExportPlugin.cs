/*
 * Adds payment commands to a remote payment host and carries them out through IPluginHost:
 * handlers fetch check rows from the host, change their pay state, reason and transaction fields,
 * and transmit the changes. The four export commands share one ExportForm field and one Closing
 * handler, expForm_Closing, which writes an autopay, bank check, tab-separated commissions or
 * Excel mailing list file while the modal dialog is still closing. The two import commands read a
 * returned file, match each record to a host row by agent and week, mark matches and report misses
 * before asking whether to transmit. Hold changes one selected row, and PadActual pads the
 * fixed-width autopay lines by encoded byte length.
 */
using System;
using System.Data;
using System.Data.OleDb;

using System.Collections;
using System.Windows.Forms;

using System.Globalization;
using System.Reflection;

using System.IO;
using System.Text;
using System.Collections.Generic;
using Syncfusion.XlsIO;
using Com.CalvaZa.RemotePayment.HKPlugin.Properties;
using Com.CalvaZa.RemotePayment.PluginInterface;


namespace Com.CalvaZa.RemotePayment.HKPlugin
{
    /// <summary>
    /// Implements IPlugin: the host reads Name, Commands and IconList, assigns Host, and invokes
    /// the EventHandler held by each Command. Handlers use host without a null check, so Host must
    /// be set before any command runs.
    /// </summary>
    public class ExportPlugin : IPlugin
    {
        /// <summary>
        /// Built once in the constructor and handed out as is by Commands; the add order matches
        /// the index passed as each Command's last argument, 0 to 8.
        /// </summary>
        ArrayList commands = null;
        /// <summary>
        /// Set through the Host property; every handler reads and changes checks only through this
        /// reference.
        /// </summary>
        IPluginHost host;
        /// <summary>
        /// Shared by the four export commands: each replaces it with a new form, and
        /// expForm_Closing reads this field instead of its sender, so it must point at the dialog
        /// that is currently closing.
        /// </summary>
        ExportForm expForm = null;
        /// <summary>
        /// Same pattern for the checks import: ImportChecks assigns it and checksImportForm_Closing
        /// reads the field for file name, week and dialog result.
        /// </summary>
        ImportChecksForm checksImportForm = null;
        /// <summary>
        /// Created in the constructor; supplies the ImageList returned by IconList.
        /// </summary>
        IconHolder iconHolder = null;
        /// <summary>
        /// Holds the last configuration dialog; it is disposed after each use, so between calls the
        /// field refers to a disposed form.
        /// </summary>
        ConfigureForm configForm = null;
        /// <summary>
        /// Registers the nine commands in display order, then carries user settings forward when
        /// the assembly version has changed.
        /// </summary>
        public ExportPlugin()
        {
        
            commands = new ArrayList();
       
            // The six export and import commands use the flags true, true, false; Configure and
            // About use true, false, false, and Hold alone uses false, false, true.
            Command command = new Command("Create Autopay",
                new EventHandler(CreateAutopay),
                true,
                true,
                false,
                0);
            commands.Add(command);

            command = new Command("Import Autopay",
                new EventHandler(ImportAutoPay),
                true,
                true,
                false,
                1);
            commands.Add(command);

            command = new Command("Create Checks",
                new EventHandler(CreateChecks),
                true,
                true,
                false,
                2);
            commands.Add(command);

            command = new Command("Import Checks",
                new EventHandler(ImportChecks),
                true,
                true,
                false,
                3);
            commands.Add(command);

            // Hold's handler works on the host's current selection rather than on an export
            // dialog, unlike its neighbours.
            command = new Command("Hold",
                new EventHandler(HoldCommission),
                false,
                false,
                true,
                4);
            commands.Add(command);

            command = new Command("Export Commissions",
                new EventHandler(ExportCommissions),
                true,
                true,
                false,
                5);
            commands.Add(command);

            command = new Command("Export Mailing List",
                new EventHandler(ExportMailingList),
                true,
                true,
                false,
                6);
            commands.Add(command);

            command = new Command("Configure",
                new EventHandler(Configure),
                true,
                false,
                false,
                7);
            
            commands.Add(command);

            command = new Command("About",
                new EventHandler(About),
                true,
                false,
                false,
                8);
            commands.Add(command);

            // Must exist before the host reads IconList, which would otherwise return null.
            iconHolder = new IconHolder();

            //---- Upgrading settings
            string currVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // The stored ApplicationVersion acts as a marker: when it differs from the running
            // assembly's version, Upgrade copies values saved by the previous version, and saving
            // the new version number makes this block run once per version.
            if (Settings.Default.ApplicationVersion != currVersion)
            {
                Settings.Default.Upgrade();
                Settings.Default.ApplicationVersion = currVersion;
                Settings.Default.Save();
            }
        }
        #region IPlugin Members
        /// <summary>
        /// Fixed name reported to the host.
        /// </summary>
        public string Name
        {
            get
            {                
                return "HK Plugin";
            }
        }

        /// <summary>
        /// Returns the list itself, not a copy, so the host sees the same ArrayList this class
        /// filled.
        /// </summary>
        public ArrayList Commands
        {
            get
            {
                return commands;
            }
        }

        /// <summary>
        /// The host assigns this after construction; the constructor does not touch it.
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
        /// iconHolder is assigned in the constructor and not cleared anywhere in this class, so the
        /// null branch only guards against a missing holder.
        /// </summary>
        public ImageList IconList
        {
            get
            {
                if (iconHolder!=null)
                    return iconHolder.imageList;
                else
                    return null;
            }
        }

        #endregion

        #region Commands

        #region HelpCommands

        public  void About(System.Object sender, System.EventArgs e)
        {
            // Reads the executing assembly, so the version shown is this plugin's own rather than
            // the host's.
            Assembly ass = Assembly.GetExecutingAssembly();
            AssemblyName name = ass.GetName();

            host.ShowInfoMessage("HK Plugin for Remote Payment." +
                "Version:"+ name.Version.ToString() + "\r\n" +
                "Copyright © CalvaZa 2008", "About HK Plugin");

        }

        /// <summary>
        /// Shows a form with configuration parameters.
        /// The parameters are persisted in the Settings .settings file.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Configure(System.Object sender, System.EventArgs e)
        {
            // A new form for each call; ShowDialog blocks until it closes and Dispose releases it
            // right after, while the field keeps the disposed instance.
            configForm = new ConfigureForm();
            configForm.ShowDialog();
            configForm.Dispose();
        }

        #endregion HelpCommands

        #region Export Submenu Commands
        /// <summary>
        /// Shows a modal form where the user can select a file name to save
        /// (the directory is selectable too). The autopay file is written when the form is closed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void CreateAutopay(System.Object sender, System.EventArgs e)
        {
            // Suggested name from the AutopayFilePrefix setting and the host's selected week, e.g.
            // prefix AP and week 15 give AP15; the filter offers only .apc files, and
            // ExportMode.Autopay picks the fixed-width branch of expForm_Closing.
            expForm = new ExportForm();
            expForm.FileFilter = "Text files (*.apc)|*.apc";
            expForm.FileName = Settings.Default.AutopayFilePrefix + Host.GetSelectedWeek().ToString();
            expForm.ExportMode = ExportMode.Autopay;
            // Attached before ShowDialog because Closing fires inside the modal loop, where the
            // file is written; detached before Dispose so the handler never outlives its form.
            expForm.Closing += new System.ComponentModel.CancelEventHandler(expForm_Closing);
            expForm.ShowDialog();
            expForm.Closing -= new System.ComponentModel.CancelEventHandler(expForm_Closing);
            expForm.Dispose();
        }

        /// <summary>
        /// Same flow as CreateAutopay with the ChecksFilePrefix setting, a .txt filter, its own
        /// caption and ExportMode.Checks, which selects the comma-separated bank check branch.
        /// </summary>
        public void CreateChecks(System.Object sender, System.EventArgs e)
        {
            expForm = new ExportForm();
            expForm.FileFilter = "Text files (*.txt)|*.txt";
            expForm.FileName = Settings.Default.ChecksFilePrefix + Host.GetSelectedWeek().ToString();
            expForm.Text = "Checks export options";
            expForm.ExportMode = ExportMode.Checks;
            // The file is written in expForm_Closing while this dialog is still shown, so
            // ShowDialog returns only after the export or a cancel.
            expForm.Closing += new System.ComponentModel.CancelEventHandler(expForm_Closing);
            expForm.ShowDialog();
            expForm.Closing-=new System.ComponentModel.CancelEventHandler(expForm_Closing);
            expForm.Dispose();
        }

        /// <summary>
        /// Commissions export: fixed text plus the selected week as suggested name, and the mode
        /// that selects the tab-separated branch.
        /// </summary>
        public void ExportCommissions(System.Object sender, System.EventArgs e)
        {
            expForm = new ExportForm();
            expForm.FileFilter = "Report files (*.rpt)|*.rpt";
            expForm.FileName = "Comexport HK " + Host.GetSelectedWeek().ToString();
            expForm.Text = "Commissions export options";
            expForm.ExportMode = ExportMode.Commissions;
            // Same subscribe, show, unsubscribe, dispose order as the other export commands.
            expForm.Closing += new System.ComponentModel.CancelEventHandler(expForm_Closing);
            expForm.ShowDialog();
            expForm.Closing -= new System.ComponentModel.CancelEventHandler(expForm_Closing);
            expForm.Dispose();            
        }

        public void ExportMailingList(System.Object sender, System.EventArgs e)
        {
            expForm = new ExportForm();
            expForm.FileFilter = "Excel (*.xls)|*.xls";
            // The week sits in the middle of the suggested name, e.g. week 15 gives Comexport 15HK
            // Cheque Mail; the .xls filter matches the workbook saved by the MailingList branch.
            expForm.FileName = "Comexport " + Host.GetSelectedWeek().ToString() + "HK Cheque Mail";
            expForm.Text = "Mailing list export options";
            expForm.ExportMode = ExportMode.MailingList;
            // Wired the same way as the other exports; the workbook is saved inside the Closing
            // handler.
            expForm.Closing += new System.ComponentModel.CancelEventHandler(expForm_Closing);
            expForm.ShowDialog();
            expForm.Closing -= new System.ComponentModel.CancelEventHandler(expForm_Closing);
            expForm.Dispose();                        
        }

        


        /// <summary>
        /// We read and act according to data in the file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ImportAutoPay(System.Object sender, System.EventArgs e)
        {
            // Unlike the export commands, this dialog only collects the input and error file
            // names; all work runs after ShowDialog returns OK. Processing has three passes: parse
            // the file, mark matching host rows, then copy unmatched lines to the error file
            // before asking whether to transmit.
            ImportAutoPayForm autopayForm = new ImportAutoPayForm();
            DialogResult result = autopayForm.ShowDialog();
            if (result == DialogResult.OK)
            {
                if (autopayForm.FileName != null && autopayForm.FileName.Length > 0)
                {
                    // Three parallel lists: entry i of codes, agents and weeks all come from line
                    // i of the file, which the index-based matching and the error copy below rely
                    // on.
                    ArrayList agents = new ArrayList();
                    ArrayList weeks = new ArrayList();
                    ArrayList codes = new ArrayList();
                    FileStream fs = null;
                    StreamReader sr = null;

                    try
                    {
                        fs = new FileStream(autopayForm.FileName, FileMode.Open, FileAccess.Read);
                        sr = new StreamReader(fs);
                        // Any failing line aborts the whole import, so when this loop ends every
                        // line has been parsed and list indexes equal line numbers.
                        while (sr.Peek() >= 0)
                        {
                            // Only the first 20 characters count, trimmed: a two-character code,
                            // the agent number, and a three-digit week at the end. For example
                            // AB0001234015 gives code AB, agent 1234 from Substring(2, 12 - 5) =
                            // 0001234, and week 15 from 015. A line shorter than 20 characters, or
                            // a non-numeric agent or week, throws and is reported below as a wrong
                            // format.
                            string tmp = sr.ReadLine().Substring(0, 20).Trim();
                            codes.Add(tmp.Substring(0, 2));
                            agents.Add(int.Parse(tmp.Substring(2, tmp.Length - 5)));
                            weeks.Add(int.Parse(tmp.Substring(tmp.Length - 3, 3)));
                        }
                    }
                    catch (Exception ex)
                    {
                        // The early return skips both later passes, so no host row changes on a
                        // format error; the form is disposed here because the Dispose at the end
                        // is not reached.
                        host.ShowStopMessage("There was an error reading file.Please verify the file format.",
                            "Wrong file format");
                        host.LogError("Error importing autopay file-" + autopayForm.FileName, ex);
                        autopayForm.Dispose();
                        return;
                    }
                    finally
                    {
                        // Runs after success and after the early return alike, closing the reader
                        // before its stream.
                        if (sr != null)
                            sr.Close();
                        if (fs != null)
                            fs.Close();
                    }

                    // ToArray(typeof(int)) succeeds because every element was added as a boxed
                    // int.
                    int[] agentsarr = (int[])agents.ToArray(typeof(int));
                    int[] weeksarr = (int[])weeks.ToArray(typeof(int));
                    // Asks the host for the listed agent and week pairs; GetAllChecks then returns
                    // what the host holds, and rows are only matched when it has at least one row.
                    host.GetChecks(agentsarr, weeksarr);
                    DataSet checksDataSet = host.GetAllChecks();
                    ArrayList readErrors = new ArrayList();
                    if (checksDataSet != null && checksDataSet.Tables.Count > 0 && checksDataSet.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < agentsarr.Length; i++)
                        {
                            // Looks up the host row for line i's agent and week; when none is
                            // found, index i is kept for the error file.
                            DataRow row =
                                host.GetOriginalRowByAgentWeek(agentsarr[i], weeksarr[i]);
                            if (row != null)
                            {
                                // Matched rows get pay state 3, the value HoldCommission labels on
                                // hold; the reason comes from the line's two-character code and is
                                // left unchanged when StateReasonLookup returns 0.
                                row["commissionPayStateID"] = 3;
                                short changeReasonId = host.StateReasonLookup(codes[i].ToString());
                                if (changeReasonId != 0)
                                    row["stateChangeReasonID"] = changeReasonId;
                            }
                            else
                            {
                                readErrors.Add(i);
                            }
                        }
                    }
                    //---------------- saving errors in a file and cleaning up
                    if (readErrors.Count > 0)
                    {
                        // The warning names the error file before it is written, so the user is
                        // told even if writing then fails. When the host returned no rows,
                        // readErrors stays empty and this block is skipped.
                        host.ShowWarningMessage("The system was unable to import several records which will be written to:"
                            + autopayForm.ErrorFileName, "Some records are not imported");
                        host.LogWarning("Some of the autopay import records were not found,file-" + autopayForm.FileName, null);
                        FileStream dataErrors = null;
                        StreamWriter sw = null;
                        try
                        {
                            // Reopens the input because the first reader was closed; lines are
                            // read again in the same order and picked by position using the
                            // indexes saved above.
                            fs = new FileStream(autopayForm.FileName, FileMode.Open, FileAccess.Read);
                            sr = new StreamReader(fs);
                            dataErrors = new FileStream(autopayForm.ErrorFileName, FileMode.Create, FileAccess.Write);
                            sw = new StreamWriter(dataErrors);
                            int counter = 0;
                            while (sr.Peek() >= 0)
                            {
                                string tmp = sr.ReadLine();
                                // ArrayList.Contains compares with Equals, so the int counter
                                // matches the boxed index; removing it after writing shortens
                                // later lookups. E.g. indexes 1 and 3 copy the second and fourth
                                // lines.
                                if (readErrors.Contains(counter))
                                {
                                    sw.WriteLine(tmp);
                                    readErrors.Remove(counter);
                                }
                                counter++;
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure here is reported and logged but does not stop the import:
                            // the marked rows stay changed and the transmit question below still
                            // follows.
                            host.ShowStopMessage("There was an error while writing the file with error records.The support team will be notified",
                                "Error writing file");
                            host.LogError("Error writing errors autopay file-" + autopayForm.FileName, ex);
                        }
                        finally
                        {
                            // The writer is closed first so buffered error lines are flushed
                            // before its stream closes; the input reader and stream reuse the
                            // variables of the first pass.
                            if (sw != null)
                                sw.Close();
                            if (dataErrors != null)
                                dataErrors.Close();
                            if (sr != null)
                                sr.Close();
                            if (fs != null)
                                fs.Close();
                        }
                    }
                    //--------- Saving the agents
                    if (checksDataSet != null && checksDataSet.Tables.Count > 0 && checksDataSet.Tables[0].Rows.Count > 0)
                    {
                        // Asked only when the host returned rows, even if some lines were
                        // unmatched; Yes passes false to TransmitUpdates, while the export and
                        // hold paths pass true.
                        if (host.ShowYesNoMessage("Transfer changes to the CalvaZa?",
                            "Apply  changes"))
                        {
                            host.TransmitUpdates(false);
                            host.LogInfo("Successfuly imported autopay" +autopayForm.FileName, null);
                        }
                    }

                }
            }
            // Reached after a cancel, an empty file name or a full import; the format-error path
            // disposes on its own before returning.
            autopayForm.Dispose();
        }


        /// <summary>
        /// We read and act according to data in the file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ImportChecks(System.Object sender, System.EventArgs e)
        {
            // The form receives the host, and the import itself runs in checksImportForm_Closing
            // while the dialog closes, so a validation failure there can cancel the close and keep
            // the dialog open.
            checksImportForm = new ImportChecksForm(host);
            checksImportForm.Closing += new System.ComponentModel.CancelEventHandler(checksImportForm_Closing);
            checksImportForm.ShowDialog();
            checksImportForm.Closing -= new System.ComponentModel.CancelEventHandler(checksImportForm_Closing);
            checksImportForm.Dispose();
        }

        /// <summary>
        /// Validates file name and week, reads the returned file through the Jet text driver, marks
        /// each matching host row with pay state 6 plus reason, transaction ID and pay date,
        /// reports unmatched rows by index and asks before transmitting. Cancel is set only for a
        /// missing file name or week; after a read error, an empty file or a finished import the
        /// dialog closes.
        /// </summary>
        private void checksImportForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (checksImportForm.DialogResult == DialogResult.OK)
            {
                if (checksImportForm.FileName != null && checksImportForm.FileName.Length > 0)
                {
                    // A week of 0 is treated as no selection: the else branch warns and keeps the
                    // dialog open.
                    int weekNumber = checksImportForm.SelectedWeek;
                    if (weekNumber != 0)
                    {
                        // Hidden before the long work, so only the host's splash and messages are
                        // visible while rows are processed.
                        checksImportForm.Visible = false;

                        //--- We copy the file in the same folder as the original file in order to avoid seurity problems ----
                        int lastIndex = checksImportForm.FileName.LastIndexOf("\\");
                        // dataDir keeps the trailing backslash, e.g. C:\data\ret.csv gives
                        // C:\data\, so the temporary name can be appended directly.
                        string dataDir = checksImportForm.FileName.Substring(0, lastIndex + 1);
                        // The Jet text driver treats a folder as the database and a file in it as
                        // a table, so the copy gets a GUID name with a .csv extension that the
                        // query below can name in brackets.
                        string tmpFile = Guid.NewGuid().ToString() + ".csv";
                        System.IO.File.Copy(checksImportForm.FileName, dataDir + tmpFile);
                        // Marked hidden and temporary while it exists; the finally block below
                        // deletes it.
                        System.IO.File.SetAttributes(dataDir + tmpFile, System.IO.FileAttributes.Hidden | System.IO.FileAttributes.Temporary);
                        // HDR=No makes the first line a data row, so columns are read by position
                        // (3, 6, 11 and 12 below) and data row 0 is the file's first line.
                        string connStr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dataDir +
                            ";Extended Properties=\"text;FMT=Delimited;HDR=No\";";
                        string cmdstr = "select * from [" + tmpFile + "]";
                        DataSet checksDataSet = null;
                        OleDbConnection conn = new OleDbConnection(connStr);
                        OleDbDataAdapter adapter = new OleDbDataAdapter(cmdstr, conn);

                        try
                        {
                            conn.Open();
                            checksDataSet = new DataSet();
                            // Fill creates the first table of the data set from the query result.
                            adapter.Fill(checksDataSet);

                        }
                        catch (Exception ex)
                        {
                            host.LogError("Error reading check import file", ex);
                            host.ShowStopMessage("There was an error reading the checks return file. The support team will be notified.",
                                "Error reading file");
                            // Returning without Cancel lets the dialog close after the error;
                            // finally still closes the connection and deletes the copy.
                            return;
                        }
                        finally
                        {
                            if (conn != null && conn.State != ConnectionState.Closed)
                                conn.Close();
                            // Runs after every read, successful or not, so the hidden copy does
                            // not stay in the user's folder.
                            System.IO.File.Delete(dataDir + tmpFile);
                        }

                        // An empty file leads to the No data warning, and the dialog closes
                        // because Cancel stays false.
                        if (checksDataSet != null && checksDataSet.Tables.Count > 0 && checksDataSet.Tables[0].Rows.Count > 0)
                        {
                            // Asks the host for the selected week's checks with the HK argument;
                            // if GetAllChecks then has no rows, the loop, warnings and transmit
                            // question are all skipped without a message.
                            host.GetChecks(weekNumber, "HK");
                            DataSet st = host.GetAllChecks();
                            if (st != null && st.Tables.Count > 0 && st.Tables[0].Rows.Count > 0)
                            {
                                ArrayList noUpdateRecords = new ArrayList();
                                // Created once outside the loop for the column 12 conversions.
                                CultureInfo hkCulture = new CultureInfo("zh-HK");
                                // The splash covers the row loop and is hidden right after it.
                                host.ShowSplash("Please wait while commissions are being updated...");
                                for (int i = 0; i < checksDataSet.Tables[0].Rows.Count; i++)
                                {
                                    DataRow row = checksDataSet.Tables[0].Rows[i];
                                    // Column 3 holds the reference, split on underscores; a null
                                    // or one-part reference is skipped without being reported. The
                                    // reference CreateChecks writes on each ID line,
                                    // agentID_week_sequence, has this shape, e.g. 1234_15_7 gives
                                    // agent 1234 and week 15.
                                    if (row[3] != DBNull.Value)
                                    {
                                        string[] values = row[3].ToString().Split(new char[] { '_' });
                                        if (values.Length > 1)
                                        {
                                            // Only references with the selected week are applied.
                                            // Others, and a non-numeric week, are skipped silently
                                            // and are not reported as errors. A non-numeric agent
                                            // is reported like an agent not found.
                                            int referenceWeek, weekAgentID;
                                            if (int.TryParse(values[1], out referenceWeek) && referenceWeek == weekNumber)
                                            {
                                                DataRow dr = int.TryParse(values[0], out weekAgentID) ?
                                                    host.GetOriginalRowByAgentWeek(weekAgentID, weekNumber) : null;
                                                if (dr != null)
                                                {
                                                    // Pay state 6 is the same value the autopay export
                                                    // sets on the rows it writes.
                                                    dr["commissionPayStateID"] = 6;
                                                    if (row[11] != DBNull.Value)
                                                    {
                                                        // Column 11 is looked up as a reason code; a lookup
                                                        // result of 0 leaves the row's reason unchanged.
                                                        short changeReasonId = host.StateReasonLookup(row[11].ToString());
                                                        if (changeReasonId != 0)
                                                            dr["stateChangeReasonID"] = changeReasonId;
                                                    }
                                                    if (row[6] != DBNull.Value)
                                                    {
                                                        // Column 6 is stored as the transaction ID in text
                                                        // form.
                                                        dr["transactionID"] = row[6].ToString();
                                                    }
                                                    if (row[12] != DBNull.Value)
                                                    {
                                                        // The driver may type column 12 as a date or as
                                                        // text; text is read as a Hong Kong date.
                                                        DateTime date = Convert.ToDateTime(row[12], hkCulture);
                                                        dr["payDate"] = date;
                                                    }
                                                }
                                                else
                                                {
                                                    // Keeps the zero-based data row index; with HDR=No
                                                    // this equals the file's line index, so 0 is the
                                                    // first line.
                                                    noUpdateRecords.Add(i);
                                                }
                                            }
                                        }
                                    }
                                }
                                // Hidden before the warning and the question are shown.
                                host.HideSplash();
                                if (noUpdateRecords.Count > 0)
                                {
                                    // Builds a comma list and cuts the trailing comma, e.g.
                                    // indexes 2 and 5 give 2, then 2,5, and finally 2,5; the list
                                    // is only built when at least one index exists, so there is
                                    // always a comma to remove.
                                    string list = "";
                                    for (int j = 0; j < noUpdateRecords.Count; j++)
                                        list += noUpdateRecords[j].ToString() + ",";
                                    list = list.Substring(0, list.Length - 1);
                                    host.ShowWarningMessage("Some records were not updated.\nPlease check the following rows:\n"
                                        + list, "Failed to update all commissions");
                                }
                                // Asked even when some rows failed; Yes transmits all changes made
                                // so far with false, as ImportAutoPay does.
                                if (host.ShowYesNoMessage("Transfer changes to the CalvaZa?",
                                    "Save changes"))
                                {
                                    host.TransmitUpdates(false);
                                    host.LogInfo("Successfuly imported checks" + checksImportForm.FileName, null);
                                }
                            }
                        }
                        else
                        {
                            // Cancel stays false, so the dialog closes after this warning.
                            host.ShowWarningMessage("The import file does not contain any data", "No data");
                            return;
                        }
                    }
                    else
                    {
                        // Cancel keeps the dialog open so a week can be chosen; no copy or read
                        // has happened yet.
                        host.ShowWarningMessage("Please select a week for which the data is going to be imported",
                            "Invalid week");
                        e.Cancel = true;
                        return;
                    }
                }
                else
                {
                    // Cancel keeps the dialog open for another file name.
                    host.ShowWarningMessage("Please select a file or type a valid fiale name","Invalid file name");
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Acts only on the first row of the host's selection and only when its state is 1; other
        /// selected rows are left as they are. A null or empty selection does nothing and shows no
        /// message.
        /// </summary>
        public void HoldCommission(System.Object sender, System.EventArgs e)
        {
            DataSet d = host.GetSelectedChecks();
            if (d != null && d.Tables.Count >0 && d.Tables[0].Rows.Count>0)
            {
                DataRow row = d.Tables[0].Rows[0];
                // The unboxing cast needs the column to hold a byte; a value of another type
                // throws InvalidCastException.
                if ((byte)row["commissionPayStateID"] == 1) //created
                {                   
                    // Changes go to the row the host returns for comstatusID rather than to the
                    // selected row; when none is returned nothing is changed or transmitted.
                    DataRow orgRow = host.GetOriginalRowById((int)row["comstatusID"]);
                    if (orgRow != null)
                    {
                        orgRow["commissionPayStateID"] = 3;//on hold
                        orgRow["stateChangeReasonID"] = 3; //other
                        // Transmits at once with true, without the confirmation the import
                        // commands ask for.
                        host.TransmitUpdates(true);

                    }
                }
                else
                {
                    host.ShowWarningMessage("Only commissions with \"Created\" state are allowed to be put on hold", 
                        "Hold is not allowed");
                }
            }
        }
        #endregion Export Submenu Commands
        #endregion Commands

        #region Private functions
        /// <summary>
        /// Runs while an export dialog is closing. With OK and a file name it takes all checks or
        /// only the selection, chosen by ExportAll, and when rows exist writes the file for the
        /// form's ExportMode. Cancel is set only for an empty file name; with no data a warning
        /// shows and the dialog still closes, and any other dialog result closes without work.
        /// </summary>
        private void expForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (expForm.DialogResult == DialogResult.OK)
            {
                if (expForm.FileName != null && expForm.FileName.Length > 0)
                {
                    DataSet checksDataSet;
                    if (expForm.ExportAll)
                    {
                        checksDataSet = host.GetAllChecks();
                    }
                    else
                    {
                        checksDataSet = host.GetSelectedChecks();
                    }
                    if (checksDataSet != null && checksDataSet.Tables.Count > 0 && checksDataSet.Tables[0].Rows.Count > 0)
                    {
                        // The host's selected week as text, placed in labels, headers and
                        // references below.
                        string weekNumber = host.GetSelectedWeek().ToString();
                        FileStream fs;
                        StreamWriter sw;
                        // Only the commissions branch changes this, to a tab; the checks branch
                        // writes literal commas.
                        string separator = ",";
                        switch (expForm.ExportMode)
                        {
                            case ExportMode.Autopay:
                                //----- Applying filters -----

                                if (Settings.Default.CheckPayMethodConstraints)
                                {
                                    // The filter on DefaultView keeps rows with both bank2 and
                                    // bank3 set, and with CheckPayMethodConstraints also only
                                    // payment method 3; the total, records and count below all
                                    // read this same view.
                                    checksDataSet.Tables[0].DefaultView.RowFilter = "(CommissionPaymentMethodID=3) and (bank2 is not null) " +
                                        "and (bank3 is not null)";
                                }
                                else
                                {
                                    checksDataSet.Tables[0].DefaultView.RowFilter = "(bank2 is not null) " +
                                        "and (bank3 is not null)";
                                }
                                // Sum of AmtNative over the filtered view for the header; the
                                // unboxing cast needs AmtNative to be decimal.
                                decimal totalDecimal = 0;
                                foreach (DataRowView row in checksDataSet.Tables[0].DefaultView)
                                    totalDecimal += (decimal)row["AmtNative"];

                                // ASCII is used for both the writer and PadActual, so each
                                // character is one byte and padding by bytes equals padding by
                                // characters.
                                Encoding enc = Encoding.ASCII;
                                fs = new FileStream(expForm.FileName, FileMode.Create, FileAccess.Write);
                                sw = new StreamWriter(fs, enc);

                                // One 80-character header. The view's row count goes in five
                                // digits and the total in cents in ten digits, e.g. 3 rows
                                // totalling 1234.50 give 00003 and 0000123450; the date is
                                // host.GetCheckDate as ddMMyy.
                                string br1 = PadActual("F" + Settings.Default.AccountNumber + "Week" + weekNumber + "     " +
                                                    host.GetCheckDate().ToString("ddMMyy") + "K********" +
                                                    string.Format("{0:00000}", checksDataSet.Tables[0].DefaultView.Count) +
                                                    string.Format("{0:0000000000}", totalDecimal * 100) + 
                                                    "                     1", 80, ' ', enc, true);
                                // Records are collected in memory and written with the header in
                                // one Write, with no line breaks between the 80-character records.
                                StringBuilder recordsBuilder = new StringBuilder();
                                foreach (DataRowView row in checksDataSet.Tables[0].DefaultView)
                                {
                                    // The agent ID in seven digits followed by the week text, e.g.
                                    // agent 1234 and week 15 give 000123415; it also becomes the
                                    // host row's transaction ID.
                                    string personLabel = string.Format("{0:0000000}", row["agentID"]) + weekNumber;
                                    // Record: a space, the label, two spaces, bank5 cut or padded
                                    // to exactly 20 with commas turned to spaces and double spaces
                                    // collapsed once, bank2 padded to at least 3, bank3 without
                                    // hyphens padded to at least 12, and the amount in cents in
                                    // ten digits, then padded to 80 bytes.
                                    if (row.Row.RowState != DataRowState.Deleted)
                                    {
                                        recordsBuilder.Append(PadActual(" " + personLabel + "  " + 
                                            row["bank5"].ToString().Replace(",", " ").Replace("  ", " ").PadRight(20, ' ').Substring(0,20) +
                                            row["bank2"].ToString().PadRight(3, ' ') +
                                            row["bank3"].ToString().Replace("-", "").PadRight(12, ' ') +
                                            string.Format("{0:0000000000}", (decimal)row["AmtNative"] * 100), 80, ' ', enc, true));
                                    }
                                    // Each row in the view is marked exported on the host's row
                                    // found by comstatusId: pay state 6, reason 2 and the label as
                                    // transaction ID.
                                    DataRow r = host.GetOriginalRowById((int)row["comstatusId"]);
                                    r["commissionPayStateID"] = 6;
                                    r["stateChangeReasonID"] = 2;
                                    r["transactionID"] = personLabel;
                                }                                
                                // The file is closed here, before the follow-up filter and the
                                // transmit.
                                sw.Write(br1 + recordsBuilder.ToString());
                                sw.Close();
                                fs.Close();

                                // The count must be read now because the next statement replaces
                                // the filter on this same view.
                                string msg = checksDataSet.Tables[0].DefaultView.Count.ToString() + " commissions exported.";
                                //------ Checking records with null bank values 
                                checksDataSet.Tables[0].DefaultView.RowFilter = "(CommissionPaymentMethodID=3) and ((bank2 is null) or (bank3 is null)) and commissionPayStateID=1";
                                // This second view holds rows with payment method 3 and state 1
                                // that lack bank2 or bank3, which the export filter left out; they
                                // are counted in the message and switched to payment method 2.
                                if (checksDataSet.Tables[0].DefaultView.Count > 0)
                                {
                                    msg += "\r\nHowever there were " + checksDataSet.Tables[0].DefaultView.Count.ToString() +
                                        " commissions missing bank information and were reverted to Cheque payment";
                                    foreach (DataRowView row in checksDataSet.Tables[0].DefaultView)
                                    {
                                        DataRow r = host.GetOriginalRowById((int)row["comstatusID"]);
                                        if (r != null)
                                        {
                                            r["CommissionPaymentMethodID"] = 2;
                                            // AcceptChanges marks the row Unchanged, so the method
                                            // change, and any other pending change on that row, is
                                            // no longer pending when TransmitUpdates runs.
                                            r.AcceptChanges();
                                        }
                                    }
                                    
                                }
                                host.ShowInfoMessage(msg, "Export completed");
                                // Transmitted without asking, right after the summary message.
                                host.TransmitUpdates(true);
                                host.LogInfo("Successfully created autopay export, file-" + expForm.FileName, null);

                                break;
                            case ExportMode.Checks:
                                // With the setting, rows with payment method 3 are left out and
                                // rows with no method are kept; without it this branch sets no
                                // filter of its own.
                                if (Settings.Default.CheckPayMethodConstraints)
                                {
                                    checksDataSet.Tables[0].DefaultView.RowFilter = "((CommissionPaymentMethodID<>3) or (CommissionPaymentMethodID is null))";
                                }
                                fs = new FileStream(expForm.FileName, FileMode.Create, FileAccess.Write);
                                // Encoding.UTF8 makes the StreamWriter begin the file with a byte
                                // order mark.
                                sw = new StreamWriter(fs, Encoding.UTF8);
                                //----------- Calculaing line count
                                int count = 3;  // one for the header and 2 for the trailer
                                // Each check writes four lines (ID, B1 and two PF) plus one PT per
                                // detail, so e.g. two checks with 3 and 0 details give 3 + 8 + 3 =
                                // 14, the number of lines written, FH, BH and BT included.
                                count += checksDataSet.Tables[0].DefaultView.Count*4;
                                foreach (DataRowView row in checksDataSet.Tables[0].DefaultView )
                                {
                                    // Details come through the CheckDetail relation, which the
                                    // host's data set must define; the same relation supplies the
                                    // PT lines below.
                                    DataRow[] drs = row.Row.GetChildRows("CheckDetail");
                                if ( drs!= null)
                                    count+= drs.Length;
                                }
                                // File header; its fourth field is the line count computed above,
                                // and both date fields use today's date as ddMMyyyy rather than
                                // the check date.
                                sw.WriteLine("FH" + "," +
                                             DateTime.Today.ToString("ddMMyyyy") + "," +
                                             "GIBU" + "," + 
                                             count.ToString() + "," +
                                             "P" + "," +
                                             "C" + "," +
                                             "HK" + "," +
                                             "HBAP" + "," +
                                             "GHK000000000" + "," +
                                            "" + "," + "" + "," +
                                            "" + "," +
                                            "" + "," +
                                            "" + "," +
                                            "" + "," +
                                            "" + "," +
                                            "" + "," +
                                            "Velvarex_COS_" +
                                            DateTime.Today.ToString("ddMMyyyy"));
                                // Batch header with the number of checks in the view and the week
                                // label.
                                sw.WriteLine("BH" + "," +
                                    "I" + "," +
                                    checksDataSet.Tables[0].DefaultView.Count  + "," +
                                    "Week" + weekNumber + "," +
                                    "" + "," +
                                    "HK" + "," +
                                    "HBAP" + "," +
                                    "000000000001" +  "," +
                                    "HKD");
                                int ix = 1;
                                foreach (DataRowView row in checksDataSet.Tables[0].DefaultView)
                                {
                                    // Each ID line ends with the reference agentID_week_sequence,
                                    // where ix counts from 1 in view order, e.g. agent 1234 in
                                    // week 15 as seventh check gives 1234_15_7; the amount is
                                    // written with two decimals.
                                    sw.WriteLine("ID" + "," +
                                    "I" + "," +
                                    "CC" + "," +
                                    "HKD" + "," +
                                    "C" + "," +
                                    "N" + "," +  //Cross currency
                                    "Y" + "," +
                                    "HK" + "," +
                                    "HBAP" + "," +
                                    "000000000001" + "," +
                                    "HKD" + "," +
                                    "" + "," + String.Format("{0:0.00}", row["AmtNative"])
                                     + "," + "" + "," + "HK" + "," + row["agentID"].ToString() + "_" + 
                                          weekNumber + "_" + ix.ToString() 
                                    );


                                    // Commas in name and addresses become spaces and double spaces
                                    // are collapsed once, so these values cannot add fields to the
                                    // comma-separated line.
                                    sw.WriteLine("B1" + "," + "I" + "," + row["agentname"].ToString().Replace(",", " ")
                                       .Replace("  ", " ")+ "," + 
                                       "ID #" + row["agentID"].ToString() + "," +
                                      row["address1"].ToString().Replace(",", " ").Replace("  ", " ") + "," + 
                                      row["address2"].ToString().Replace(",", " ").Replace("  ", " ") + 
                                      ",,,,HK,,W,,,,,,,,,P,HK,KOWLOON,HBAP,NSC"
                                       );

                                    // Two PF lines per check: the distributor ID, and the period
                                    // end as dd/MM/yyyy with the week in parentheses.
                                    sw.WriteLine("PF" + "," + "I" + "," + "N" + "," + "Distributor ID " + row["agentID"].ToString());
                                    sw.WriteLine("PF" + "," + "I" + "," + "N" + "," + "For week ending: " + 
                                        string.Format("{0:dd/MM/yyyy}", row["periodEnd"]) + " (" + weekNumber + ")");
                                    //write details
                                    DataRow[] drs = row.Row.GetChildRows("CheckDetail");
                                    if (drs != null && drs.Length >0)
                                    {
                                        for (int i = 0; i < drs.Length; i++)
                                        {
                                            // One PT line per detail, its description cleaned of
                                            // commas like the address fields and its native amount
                                            // in two decimals.
                                            sw.WriteLine("PT" + "," + "I" + "," + "T01_GHK000000000" + "," + drs[i]["lineQty"].ToString() + "," + drs[i]["lineDesc"].ToString().Replace(",", " ").Replace("  ", " ") + "," + string.Format("{0:0.00}", drs[i]["lineAmtNative"]));
                                        }
                                    }
                                    ix++;
                                    // After a check's lines are written, its host row is moved to
                                    // state 2 with reason 2.
                                    DataRow orgRow = host.GetOriginalRowById((int)row["comstatusId"]);
                                    orgRow["commissionPayStateID"] = 2;//printed
                                    orgRow["stateChangeReasonID"] = 2;
                                }
                                // Batch trailer repeating the week label and the check count.
                                sw.WriteLine("BT" + "," + "I" + "," + "Week" + 
                                    weekNumber + "," + checksDataSet.Tables[0].DefaultView.Count);								
                                sw.Close();
                                fs.Close();

                                host.ShowInfoMessage("Successfully created checks export file",
                                    "Export completed");
                                // The file is already closed; the transmit runs without asking, as
                                // in the autopay branch.
                                host.TransmitUpdates(true);
                                host.LogInfo("Successfully created checks export, file-" + expForm.FileName, null);

                                break;
                            // Commissions: every row of the table is written as one tab-separated
                            // line in UTF-16 via Encoding.Unicode; no row state changes and
                            // nothing is transmitted.
                            case ExportMode.Commissions:
                        //----- Writing the commissions
                                fs = new FileStream(expForm.FileName, FileMode.Create, FileAccess.Write);
                                sw = new StreamWriter(fs, Encoding.Unicode);
                                separator = "\t";
                                // Header order must match the append order below: check fields,
                                // ten Qty/Desc/Amt groups, the remaining check fields, ten native
                                // amounts, then bank4 to bank6.
                                sw.WriteLine("agentID" + separator +
                                        "agentname" + separator +
                                        "addr1" + separator +
                                        "addr2" + separator +
                                        "city" + separator +
                                        "region" + separator +
                                        "postalcode" + separator +
                                        "country" + separator +
                                        "checknum" + separator +
                                        "amount" + separator +
                                        "checkdate" + separator +
                                        "line1Qty" + separator +
                                        "line1Desc" + separator +
                                        "line1Amt" + separator +
                                        "line2Qty" + separator +
                                        "line2Desc" + separator +
                                        "line2Amt" + separator +
                                        "line3Qty" + separator +
                                        "line3Desc" + separator +
                                        "line3Amt" + separator +
                                        "line4Qty" + separator +
                                        "line4Desc" + separator +
                                        "line4Amt" + separator +
                                        "line5Qty" + separator +
                                        "line5Desc" + separator +
                                        "line5Amt" + separator +
                                        "line6Qty" + separator +
                                        "line6Desc" + separator +
                                        "line6Amt" + separator +
                                        "line7Qty" + separator +
                                        "line7Desc" + separator +
                                        "line7Amt" + separator +
                                        "line8Qty" + separator +
                                        "line8Desc" + separator +
                                        "line8Amt" + separator +
                                        "line9Qty" + separator +
                                        "line9Desc" + separator +
                                        "line9Amt" + separator +
                                        "line10Qty" + separator +
                                        "line10Desc" + separator +
                                        "line10Amt" + separator +
                                        "isFirstCheck" + separator +
                                        "isFirstCycle" + separator +
                                        "company" + separator +
                                        "companyTaxID" + separator +
                                        "Bank1" + separator +
                                        "Bank2" + separator +
                                        "bank3" + separator +
                                        "phone" + separator +
                                        "phone2" + separator +
                                        "fax" + separator +
                                        "mobile" + separator +
                                        "addr3" + separator +
                                        "addressModified" + separator +
                                        "AmountWords" + separator +
                                        "exhgRate" + separator +
                                        "AmtNative" + separator +
                                        "AmtWordsNative" + separator +
                                        "line1AmtNative" + separator +
                                        "line2AmtNative" + separator +
                                        "line3AmtNative" + separator +
                                        "line4AmtNative" + separator +
                                        "line5AmtNative" + separator +
                                        "line6AmtNative" + separator +
                                        "line7AmtNative" + separator +
                                        "line8AmtNative" + separator +
                                        "line9AmtNative" + separator +
                                        "line10AmtNative" + separator +
                                        "bank4" + separator +
                                        "bank5" + separator +
                                        "bank6"
                                        );
                                // Iterates Rows rather than DefaultView, so a RowFilter on the
                                // view does not limit this export.
                                for (int i = 0; i < checksDataSet.Tables[0].Rows.Count; i++)
                                {
                                    StringBuilder sb = new StringBuilder();
                                    DataRow checkRow = checksDataSet.Tables[0].Rows[i];
                                    //----Header row
                                    sb.Append(checkRow["agentID"].ToString()); sb.Append(separator);
                                    sb.Append(checkRow["agentname"].ToString()); sb.Append(separator);
                                    sb.Append(checkRow["address1"].ToString()); sb.Append(separator);
                                    sb.Append(checkRow["address2"].ToString()); sb.Append(separator);
                                    sb.Append(checkRow["city"].ToString()); sb.Append(separator);
                                    sb.Append(checkRow["region"].ToString()); sb.Append(separator);
                                    sb.Append(checkRow["postalcode"].ToString()); sb.Append(separator);
                                    sb.Append(checkRow["country"].ToString()); sb.Append(separator);
                                    sb.Append(checkRow["transactionID"].ToString()); sb.Append(separator);
                                    sb.Append(checkRow["amount"].ToString()); sb.Append(separator);
                                    sb.Append(checkRow["payDate"].ToString()); sb.Append(separator);
                                    

                                    //----Line details-----
                                    DataRow[] drs = checkRow.GetChildRows("CheckDetail");
                                    // Each slot starts as a bare separator so a missing detail
                                    // still yields an empty column and later columns keep their
                                    // place; suffix a holds the description, b the amount, c the
                                    // native amount.
                                    string lineRow1 = separator;
                                    string lineRow1a = separator;
                                    string lineRow1b = separator;
                                    string lineRow2 = separator;
                                    string lineRow2a = separator;
                                    string lineRow2b =separator;
                                    string lineRow3= separator;
                                    string lineRow3a =separator;
                                    string lineRow3b = separator;
                                    string lineRow4= separator;
                                    string lineRow4a= separator;
                                    string lineRow4b = separator;
                                    string lineRow5= separator;
                                    string lineRow5a = separator;
                                    string lineRow5b = separator;
                                    string lineRow6 = separator;
                                    string lineRow6a= separator;
                                    string lineRow6b= separator;
                                    string lineRow7= separator;
                                    string lineRow7a = separator;
                                    string lineRow7b= separator;
                                    string lineRow8= separator;
                                    string lineRow8a= separator;
                                    string lineRow8b= separator;
                                    string lineRow9 = separator;
                                    string lineRow9a = separator;
                                    string lineRow9b =separator;
                                    string lineRow10 = separator;
                                    string lineRow10a = separator;
                                    string lineRow10b = separator;
                                    string lineRow1c, lineRow2c, lineRow3c, lineRow4c, lineRow5c;
                                    string lineRow6c, lineRow7c, lineRow8c, lineRow9c, lineRow10c;
                                    lineRow1c = separator; lineRow2c = separator; lineRow3c = separator; 
                                    lineRow4c = separator; lineRow5c = separator;
                                    lineRow6c = separator; lineRow7c = separator; lineRow8c = separator; 
                                    lineRow9c = separator; lineRow10c = separator;
                                    // The nested tests fill slots in child-row order: with 4
                                    // details, slots 1 to 4 are filled and 5 to 10 stay empty.
                                    if (drs != null && drs.Length >= 1)
                                    {
                                        lineRow1 = drs[0]["lineQty"].ToString() + separator; 
                                        // Descriptions are trimmed and newlines removed so each
                                        // record stays on one line.
                                        lineRow1a = drs[0]["lineDesc"].ToString().Trim().Replace("\n","") + separator; 
                                        lineRow1b = drs[0]["lineAmount"].ToString() + separator;
                                        lineRow1c = drs[0]["lineAmtNative"].ToString() + separator;
                                        if (drs.Length >= 2)
                                        {
                                            lineRow2 = drs[1]["lineQty"].ToString() + separator; 
                                            lineRow2a = drs[1]["lineDesc"].ToString().Trim().Replace("\n", "") + separator; 
                                            lineRow2b = drs[1]["lineAmount"].ToString() + separator;
                                            lineRow2c = drs[1]["lineAmtNative"].ToString() + separator;
                                            if (drs.Length >= 3)
                                            {
                                                lineRow3 = drs[2]["lineQty"].ToString() + separator; 
                                                lineRow3a = drs[2]["lineDesc"].ToString().Trim().Replace("\n", "") + separator; 
                                                lineRow3b = drs[2]["lineAmount"].ToString() + separator;
                                                lineRow3c = drs[2]["lineAmtNative"].ToString() + separator;
                                                if (drs.Length >= 4)
                                                {
                                                    lineRow4 = drs[3]["lineQty"].ToString() + separator;
                                                    lineRow4a = drs[3]["lineDesc"].ToString().Trim().Replace("\n", "") + separator; 
                                                    lineRow4b = drs[3]["lineAmount"].ToString() + separator;
                                                    lineRow4c = drs[3]["lineAmtNative"].ToString() + separator;
                                                    if (drs.Length >= 5)
                                                    {
                                                        lineRow5 = drs[4]["lineQty"].ToString() + separator; 
                                                        lineRow5a = drs[4]["lineDesc"].ToString().Trim().Replace("\n", "") + separator; 
                                                        lineRow5b = drs[4]["lineAmount"].ToString() + separator;
                                                        lineRow5c = drs[4]["lineAmtNative"].ToString() + separator;
                                                        if (drs.Length >= 6)
                                                        {
                                                            lineRow6 = drs[5]["lineQty"].ToString() + separator; 
                                                            lineRow6a = drs[5]["lineDesc"].ToString().Trim().Replace("\n", "") + separator; 
                                                            lineRow6b = drs[5]["lineAmount"].ToString() + separator;
                                                            lineRow6c = drs[5]["lineAmtNative"].ToString() + separator;
                                                            if (drs.Length >= 7)
                                                            {
                                                                lineRow7 = drs[6]["lineQty"].ToString() + separator; 
                                                                lineRow7a = drs[6]["lineDesc"].ToString().Trim().Replace("\n", "") + separator; 
                                                                lineRow7b = drs[6]["lineAmount"].ToString() + separator;
                                                                lineRow7c = drs[6]["lineAmtNative"].ToString() + separator;
                                                                if (drs.Length >= 8)
                                                                {
                                                                    lineRow8 = drs[7]["lineQty"].ToString() + separator; 
                                                                    lineRow8a = drs[7]["lineDesc"].ToString().Trim().Replace("\n", "") + separator; 
                                                                    lineRow8b = drs[7]["lineAmount"].ToString() + separator;
                                                                    lineRow8c = drs[7]["lineAmtNative"].ToString() + separator;
                                                                    if (drs.Length >= 9)
                                                                    {
                                                                        lineRow9 = drs[8]["lineQty"].ToString() + separator; 
                                                                        lineRow9a = drs[8]["lineDesc"].ToString().Trim().Replace("\n", "") + separator; 
                                                                        lineRow9b = drs[8]["lineAmount"].ToString() + separator;
                                                                        lineRow9c = drs[8]["lineAmtNative"].ToString() + separator;
                                                                        if (drs.Length >= 10)
                                                                        {
                                                                            // Exactly 10 details fill slot 10 normally; more
                                                                            // than 10 put a placeholder there, e.g. with 12
                                                                            // details the first nine appear, then quantity 1, a
                                                                            // fixed note and zero amounts, and details 10 to 12
                                                                            // are not written.
                                                                            if (drs.Length == 10)
                                                                         {   
                                                                            lineRow10 = drs[9]["lineQty"].ToString() + separator; 
                                                                        lineRow10a = drs[9]["lineDesc"].ToString().Trim().Replace("\n", "") + separator;
                                                                        lineRow10b = drs[9]["lineAmount"].ToString() + separator;
                                                                        lineRow10c = drs[9]["lineAmtNative"].ToString() + separator;
                                                                         }
                                                                            else
                                                                            {
                                                                            lineRow10 = "1" + separator; 
                                                                        lineRow10a = "** Additional detail not shown **" + separator;
                                                                        lineRow10b = "0" + separator;
                                                                        lineRow10c = "0" + separator;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // Slots are appended in header order; each value already ends
                                    // with its separator.
                                    sb.Append(lineRow1);
                                    sb.Append(lineRow1a);
                                    sb.Append(lineRow1b);
                                    sb.Append(lineRow2);
                                    sb.Append(lineRow2a);
                                    sb.Append(lineRow2b);
                                    sb.Append(lineRow3);
                                    sb.Append(lineRow3a);
                                    sb.Append(lineRow3b);
                                    sb.Append(lineRow4);
                                    sb.Append(lineRow4a);
                                    sb.Append(lineRow4b);
                                    sb.Append(lineRow5);
                                    sb.Append(lineRow5a);
                                    sb.Append(lineRow5b);
                                    sb.Append(lineRow6);
                                    sb.Append(lineRow6a);
                                    sb.Append(lineRow6b);
                                    sb.Append(lineRow7);
                                    sb.Append(lineRow7a);
                                    sb.Append(lineRow7b);
                                    sb.Append(lineRow8);
                                    sb.Append(lineRow8a);
                                    sb.Append(lineRow8b);
                                    sb.Append(lineRow9);
                                    sb.Append(lineRow9a);
                                    sb.Append(lineRow9b);
                                    sb.Append(lineRow10);
                                    sb.Append(lineRow10a);
                                    sb.Append(lineRow10b);

                                    sb.Append(checkRow["isFirstCheck"].ToString()); sb.Append(separator);
                                    sb.Append(checkRow["isFirstCycle"].ToString()); sb.Append(separator);
                                    sb.Append(checkRow["company"].ToString()); sb.Append(separator);
                                    sb.Append(checkRow["companyTaxID"].ToString()); sb.Append(separator);
                                    sb.Append(checkRow["bank1"].ToString()); sb.Append(separator);
                                    sb.Append(checkRow["bank2"].ToString()); sb.Append(separator);
                                    sb.Append(checkRow["bank3"].ToString()); sb.Append(separator);
                                    // Double quotes are removed from phone, phone2, fax, mobile
                                    // and addr3 only.
                                    sb.Append(checkRow["phone"].ToString().Replace("\"", "")); sb.Append(separator);
                                    sb.Append(checkRow["phone2"].ToString().Replace("\"", "")); sb.Append(separator);
                                    sb.Append(checkRow["fax"].ToString().Replace("\"", "")); sb.Append(separator);
                                    sb.Append(checkRow["mobile"].ToString().Replace("\"", "")); sb.Append(separator);
                                    sb.Append(checkRow["addr3"].ToString().Replace("\"", "")); sb.Append(separator);
                                    sb.Append(checkRow["addressModified"].ToString()); sb.Append(separator);
                                    sb.Append(checkRow["AmountWords"].ToString()); sb.Append(separator);
                                    sb.Append(checkRow["exhgRate"].ToString()); sb.Append(separator);
                                    sb.Append(checkRow["AmtNative"].ToString()); sb.Append(separator);
                                    sb.Append(checkRow["AmtWordsNative"].ToString()); sb.Append(separator);
                                    // Native amounts of the ten slots follow AmtWordsNative,
                                    // matching line1AmtNative to line10AmtNative in the header.
                                    sb.Append(lineRow1c);
                                    sb.Append(lineRow2c);
                                    sb.Append(lineRow3c);
                                    sb.Append(lineRow4c);
                                    sb.Append(lineRow5c);
                                    sb.Append(lineRow6c);
                                    sb.Append(lineRow7c);
                                    sb.Append(lineRow8c);
                                    sb.Append(lineRow9c);
                                    sb.Append(lineRow10c);
                                    
                                    sb.Append(checkRow["bank4"].ToString()); sb.Append(separator);
                                    sb.Append(checkRow["bank5"].ToString()); sb.Append(separator);
                                    // The last field has no separator after it, ending the line.
                                    sb.Append(checkRow["bank6"].ToString()); 
                                    sw.WriteLine(sb.ToString());                                    
                                }

                                sw.Close();
                                fs.Close();
                                // Reports the table's row count; this branch does not call
                                // TransmitUpdates.
                                host.ShowInfoMessage("Successfully exported " +
                                    checksDataSet.Tables[0].Rows.Count.ToString() +
                                    " commissions.", "Export completed");
                                host.LogInfo("Successfully created commissions export, file-" + expForm.FileName, null);
                                break;
                            case ExportMode.MailingList:
                                //--- Applying filter ----
                                checksDataSet.Tables[0].DefaultView.RowFilter =
                                    "((CommissionPaymentMethodID<>3) or (CommissionPaymentMethodID is null))";

                                // Builds a one-sheet workbook with Syncfusion XlsIO; the filter
                                // above keeps rows without payment method 3 and is applied
                                // regardless of CheckPayMethodConstraints.
                                ExcelEngine excelEngine = new ExcelEngine();
                                IApplication xlsApp;
                                IWorkbook xlsWorkbook;
                                IWorksheet sheet;
                                xlsApp = excelEngine.Excel;
                                xlsWorkbook = xlsApp.Workbooks.Create(1);
                                sheet = xlsWorkbook.Worksheets[0];
                                // Header row 1 starts at column 2; column 1 of each data row holds
                                // a sequence number with no header above it.
                                sheet.Range[1, 2].Text = "agentID";
                                sheet.Range[1, 3].Text = "agentname";
                                sheet.Range[1, 4].Text = "addr1";
                                sheet.Range[1, 5].Text = "checknum";
                                sheet.Range[1, 6].Text = "AmtNative";
                                int seqNumber = 1;
                                int rowIndex=0;
                                foreach (DataRowView rv in checksDataSet.Tables[0].DefaultView)
                                {
                                    // Data starts at row 2. seqNumber runs 1 to 24 and wraps, e.g.
                                    // the 25th row gets 1 again, while rowIndex counts every row
                                    // for the final message.
                                    sheet.Range[rowIndex + 2, 1].Value2 = seqNumber;
                                    sheet.Range[rowIndex + 2, 2].Value2 = rv["agentID"];
                                    sheet.Range[rowIndex + 2, 3].Text= rv["agentname"].ToString();
                                    sheet.Range[rowIndex + 2, 4].Text = rv["address1"].ToString();
                                    // agentID, transactionID and AmtNative are written as values
                                    // and name and address as text; the amount column shows two
                                    // decimals with a thousands separator.
                                    sheet.Range[rowIndex + 2, 5].Value2 = rv["transactionID"];
                                    sheet.Range[rowIndex + 2, 6].Value2 = rv["AmtNative"];
                                    sheet.Range[rowIndex + 2, 6].NumberFormat = "#,##0.00";
                                    
                                    seqNumber++;
                                    if (seqNumber > 24) seqNumber = 1;
                                    rowIndex++;
                                }
                                // Columns 1 to 6 are sized to their contents once all rows are in.
                                sheet.AutofitColumn(1);
                                sheet.AutofitColumn(2);
                                sheet.AutofitColumn(3);
                                sheet.AutofitColumn(4);
                                sheet.AutofitColumn(5);
                                sheet.AutofitColumn(6);
                                // A failed save shows why.
                                try
                                {
                                    // The save is the only step of this branch inside a try; on
                                    // failure the message and log run, and finally still closes
                                    // and disposes before the return.
                                    xlsWorkbook.SaveAs(expForm.FileName);
                                }
                                catch (Exception ex)
                                {
                                    host.ShowStopMessage("There was an error saving the file. Please check that it is not open in another program.", "Error writing file");
                                    host.LogError("Error saving mailing list,file-" + expForm.FileName, ex);
                                    return;
                                }
                                finally
                                {
                                    xlsWorkbook.Close();
                                    // Set before Dispose because the workbook may be left unsaved
                                    // when SaveAs failed.
                                    excelEngine.ThrowNotSavedOnDestroy = false;
                                    excelEngine.Dispose();
                                }

                                // Reached only after a successful save; no host row changes in
                                // this branch.
                                host.ShowInfoMessage("Successfully created a mailing list with " +
                                    rowIndex.ToString() + " records.", "Export completed");

                                host.LogInfo("Successfully created mailing list,file-" + expForm.FileName, null);
                                break;
                        }
                    }
                    else
                    {
                        // Cancel is not set, so the dialog closes after this warning.
                        host.ShowWarningMessage("There is no data to export.Please get the data first",
                            "No data");
                    }
                }
                else
                {
                    host.ShowWarningMessage("Invalid file name. Please select a file name first.",
                        "Invalid file name");
                    // Cancel keeps the export dialog open for another file name.
                    e.Cancel = true;
                }
            }
        }

        #endregion Private functions
        /// <summary>
        /// This function is ueded to pad a value with specified character.
        /// The function should also be used when writing strings into files in order to make sure that the correct
        /// value is pasted regardless of the unicode characters (in which case the base method would
        /// not take the right number of characters and the string would be substituted with empty spaces).
        /// </summary>
        /// <param name="val"></param>
        /// <param name="length"></param>
        /// <param name="padding"></param>
        /// <param name="encoding"></param>
        /// <param name="padright"></param>
        /// <returns></returns>
        private string PadActual(string val, int length, char padding, Encoding encoding, bool padright )
		{
			// Pads to a width counted in encoded bytes: the character width given to PadRight or
			// PadLeft is length minus the extra bytes that multi-byte characters take. E.g. with
			// UTF-8, 9 characters with one two-byte character (10 bytes) and length 80 give width
			// 79, which encodes to 80 bytes; with ASCII the width is simply 80.
			string value;
			int actualLen;
			// A null value is treated as having no characters, so the result is padding only.
			if (val == null) 
			{
				value = "";
			}
			else 
			{
				value = val;
			}

			byte[] b = encoding.GetBytes(value);
			// Set against b.Length, this gives the number of extra bytes.
			actualLen = value.Length;
		
			if (padright) 
			{
				// PadRight does not shorten, so a value already wider than the width comes back
				// unchanged; a width below zero throws ArgumentOutOfRangeException.
				return value.PadRight(length - b.Length + actualLen, padding);
			}
			else 
			{
				// Uses the same width on the left; both calls in this class pass padright as true.
				return value.PadLeft(length - b.Length + actualLen, padding);
			}
		}
	}
}
