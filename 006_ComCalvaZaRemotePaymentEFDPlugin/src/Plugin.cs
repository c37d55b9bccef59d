/*
 * A plugin for the host that offers Export, Import and About commands. Export shows ExportForm
 * and, while that form closes with OK, writes the chosen rows as a BULKCSV file with a header
 * line, one TRN line per row and a trailer, sets each exported row's commissionPayStateID to 2 and
 * transmits the updates. Import reads such a file back, collects the comstatusID of each TRN line
 * and sets those rows' state to 6. Host must be set before any command runs, because every handler
 * calls through it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using Com.CalvaZa.RemotePayment.PluginInterface;
using ImportForm = Com.CalvaZa.RemotePayment.TWPlugin.ImportForm;

namespace Com.CalvaZa.RemotePayment.EFDPlugin
{
	public class Plugin : IPlugin
	{
		/// <summary>
		/// Holds the three Command objects in the order Export, Import, About; the host reads them
		/// through Commands.
		/// </summary>
		private ArrayList commands;
		private IPluginHost host;
		private IconHolder iconHolder;

		/// <summary>
		/// Set by Export and read by expForm_Closing, which fires while ShowDialog is still
		/// running.
		/// </summary>
		private ExportForm expForm;
		private ImportForm impForm;


		public Plugin()
		{
			//Setup the commands available

			commands = new ArrayList();
			Command newCommand;

			newCommand = new Command("Export",new EventHandler(Export),true,true,false,0);
			commands.Add(newCommand);

			newCommand = new Command("Import",new EventHandler(Import),true,true,false,1);
			commands.Add(newCommand);

			newCommand = new Command("About",new EventHandler(About),true,false,false,2);
			commands.Add(newCommand);

	
			iconHolder = new IconHolder();

			//need to upgrade the settings every time the dll is loaded.
			//because the temp setting is used for each session.
			String currentVersion = Assembly.GetEntryAssembly().GetName().Version.ToString();
			// Runs only when the entry assembly's version differs from the stored one: Upgrade
			// brings user-scoped settings forward from a previous version, and saving the new
			// version keeps this from running again until the version changes.
			if (Properties.Settings.Default.ApplicationVersion != currentVersion ) 
			{
				Properties.Settings.Default.Upgrade();
				Properties.Settings.Default.ApplicationVersion = currentVersion;
				Properties.Settings.Default.Save();
			}
		}

		
		#region IPlugin Members

		public string Name
		{
			get
			{
                return "EFD Plugin";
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
			set
			{
				host = value;
			}
			get
			{
				return host;
			}
		}

		public ImageList IconList
		{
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
		#endregion
		#region EVENT Handlers
	
		public void Export(object sender, System.EventArgs e)
		{
			expForm = new ExportForm();
			// Attached just for the ShowDialog call, since all the export work happens in this
			// handler as the form closes.
			expForm.Closing += new CancelEventHandler(expForm_Closing);
			expForm.ShowDialog();
			expForm.Closing -= new CancelEventHandler(expForm_Closing);
			expForm.Dispose();

		}

		public void Import(object sender, System.EventArgs e)
		{
			impForm = new ImportForm();
			impForm.Closing += new CancelEventHandler(impForm_Closing);
			impForm.ShowDialog();
			impForm.Closing -= new CancelEventHandler(impForm_Closing);
			impForm.Dispose();
		}

		#endregion

		private void impForm_Closing(object sender, CancelEventArgs e)
		{
			// Any other result, or an empty name, lets the form close without importing.
			if (impForm.DialogResult == DialogResult.OK && impForm.FileName != null && impForm.FileName.Length > 0)
			{
				// The bank's copy of the exported BULKCSV file: each TRN line holds the comstatusID
				// in its 14th field, where Export writes it. Header and trailer are skipped.
				StreamReader sr = new StreamReader(impForm.FileName);
				String line;
				List<int> ids = new List<int>();
				while ((line = sr.ReadLine()) != null)
				{
					if (line.StartsWith("TRN"))
					{
						// int.Parse throws if that field is not a whole number, and then no row is
						// changed.
						ids.Add(int.Parse(line.Split(',')[13]));
					}
				}
				sr.Close();

				impForm.Hide();
				// The ids go to GetChecks before any GetOriginalRowById lookup; ids with no
				// matching row are skipped.
				host.GetChecks(ids);
				for (int i = 0; i < ids.Count; i++)
				{
					DataRow row = host.GetOriginalRowById(ids[i]);
					if (row != null)
					{
						row["commissionPayStateID"] = 6;
					}
				}
				host.TransmitUpdates(true);
			}
		}



		public void About(object sender, System.EventArgs e)
		{
			Assembly thisExe;
			// Version of this plugin assembly, unlike the constructor, which reads the entry
			// assembly's version.
			thisExe = System.Reflection.Assembly.GetExecutingAssembly();
			AssemblyName name  = thisExe.GetName();

            host.ShowInfoMessage("EFD Plugin for Remote Payment.Version:" + name.Version.ToString() + "\r\nCopyright © Example Software 2007", "About EFD Plugin");

		}


		private void expForm_Closing(object sender, CancelEventArgs e)
		{
			// Cancel or closing the window skips the export entirely.
			if (expForm.DialogResult == DialogResult.OK)
			{
				if (expForm.FileName != null && expForm.FileName.Length > 0) 
				{
					expForm.Hide();

					DataSet dset;
					if (expForm.ExportAll)
					{
						dset = host.GetAllChecks();
					}
					else
					{
						dset = host.GetSelectedChecks();
					}
					
					if (dset != null && dset.Tables.Count > 0 && dset.Tables[0].Rows.Count > 0)
					{
						if (expForm.ExportCheck)
						{
							// The box is checked by default, so only rows whose
							// commissionPayStateID is 1 pass; with it cleared no filter is set
							// here.
							dset.Tables[0].DefaultView.RowFilter = "commissionPayStateID=1" ;
						}


						FileStream outFile = null;
						StreamWriter outs = null;
						// Total of all amounts in cents, e.g. amounts 12.50 and 3.25 give 1250 +
						// 325 = 1575.
						Int32 totAmount = 0;
						Int32 totRec = 0;

						try
						{
							outFile = new FileStream(expForm.FileName, FileMode.Create, FileAccess.Write);
							outs = new StreamWriter(outFile);

							string delimiter =",";
							StringBuilder sb = new StringBuilder();

							sb.Append("BULKCSV" + delimiter);
							sb.Append(Properties.Settings.Default.CompanyName + delimiter);
							sb.Append(Properties.Settings.Default.CompanyId + delimiter);
							sb.Append(Properties.Settings.Default.CompanyEFTKey + delimiter);
							sb.Append(DateTime.Today.ToString("yyyyMMdd") + delimiter);	
							// With "C:\out\pay.csv" p is 6 and the substring from 7 of length 7
							// gives "pay.csv"; with no backslash p is -1 and the whole name is
							// kept.
							int p = expForm.FileName.LastIndexOf("\\"); //Find position of the last "\" character
							sb.Append(expForm.FileName.Substring(p+1,expForm.FileName.Length-p-1) + delimiter);
							// This last header field has no trailing comma, unlike the trailer.
							if (Properties.Settings.Default.TestMode) 
							{
								sb.Append("TEST");
							}
							else
							{
								sb.Append("PROD");
							}
					
							outs.WriteLine (sb.ToString());

							decimal pamt;
							DataRow rec;


							// Iterates the DefaultView, so the row filter above applies and totRec
							// counts only rows that pass it.
							foreach (DataRowView dr in dset.Tables[0].DefaultView)

							{
								sb = new StringBuilder();
								pamt = (decimal)dr["AmtNative"];
								totAmount += Convert.ToInt32(pamt*100);
								totRec++;		

								sb.Append("TRN" + delimiter);
								sb.Append("ACH" + delimiter); 
								sb.Append("TCH" + delimiter);
								sb.Append(delimiter);
								sb.Append(delimiter);
								sb.Append(Properties.Settings.Default.OriginatorAccount + delimiter);
								sb.Append(delimiter);
								sb.Append(Properties.Settings.Default.OriginatorAccountCurrency + delimiter);
								sb.Append("PAY" + delimiter);
								sb.Append("D" + delimiter);
								sb.Append("C" + delimiter);
								sb.Append(delimiter);
								sb.Append("1" + delimiter);
								sb.Append(dr["comstatusID"].ToString() + delimiter);
								sb.Append(delimiter);
								sb.Append(Properties.Settings.Default.OrderingPartyName + delimiter);
								sb.Append(Properties.Settings.Default.OrderingPartyId + delimiter);
								sb.Append(Properties.Settings.Default.OrderingPartyAddress1 + delimiter);
								sb.Append(Properties.Settings.Default.OrderingPartyAddress2 + delimiter);
								sb.Append(Properties.Settings.Default.OrderingPartyCityName + delimiter);
								sb.Append(Properties.Settings.Default.OrderingPartyStateCode + delimiter);
								sb.Append(Properties.Settings.Default.OrderingPartyPostalCode + delimiter);
								sb.Append(Properties.Settings.Default.OrderingPartyCountryCode + delimiter);
								// A comma in a name or address would start a new field, so it becomes a space.
								sb.Append(dr["agentname"].ToString().Replace(",", " ") + delimiter);
								sb.Append(dr["agentID"].ToString() + delimiter);
								sb.Append(dr["address1"].ToString().Replace(",", " ") + delimiter);
								sb.Append(dr["address2"].ToString().Replace(",", " ") + delimiter);
								sb.Append(dr["city"].ToString().Replace(",", " ") + delimiter);
								sb.Append(delimiter);
								sb.Append(dr["postalcode"].ToString() + delimiter);
								sb.Append(dr["country"].ToString() + delimiter);
								sb.Append(DateTime.Today.ToString("yyyyMMdd") + delimiter);
								sb.Append("EXAMPLECO COM" + delimiter);
								sb.Append("EUR" + delimiter);
								// The amount always has two decimals and a point, whatever the culture,
								// so 12.5 is written as "12.50".
								sb.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.00}",dr["AmtNative"]) + delimiter);
								sb.Append(Properties.Settings.Default.ChargesIndicator + delimiter);
								sb.Append(delimiter);
								sb.Append(dr["bank1"].ToString() + delimiter);
								sb.Append(delimiter);
								sb.Append(delimiter);
								sb.Append(delimiter);
								sb.Append(dr["bank2"].ToString() + delimiter);
								sb.Append(dr["bank3"].ToString() + delimiter);
								sb.Append(dr["country"].ToString());
								outs.WriteLine (sb.ToString());

								// Looks up the host's original row by the same comstatusID written
								// into the line, so its state change reaches TransmitUpdates; rows
								// with no match are left alone.
								rec=host.GetOriginalRowById((int)dr["comstatusID"]);
								if (rec !=null)
								{
									rec["commissionPayStateID"] = 2;
								}
								}

							sb = new StringBuilder();
							// Record count and total cents, e.g. "BULKCSVTRAILER,2,1575,".
							sb.Append("BULKCSVTRAILER" + delimiter);
							sb.Append(totRec.ToString() + delimiter);
							sb.Append(totAmount.ToString() + delimiter);

							outs.WriteLine (sb.ToString());
						}
						catch
						{
							// Rethrows unchanged; the finally block still closes the writer and
							// stream, but the exception leaves the handler before TransmitUpdates,
							// so rows already set to 2 are not sent.
							throw ;
						}
						finally
						{
							if (outs != null) outs.Close();
							if (outFile != null) outFile.Close();
						}

						// Sends the 1-to-2 state changes above to the host.
						host.TransmitUpdates(true);
						

						// A filter that lets no row through still writes a header and a trailer
						// with count 0, and shows this warning instead.
						if (totRec > 0)
						{
                            host.ShowInfoMessage("Successfully exported " + totRec.ToString() + " commissions", "Export completed");
						}
						else
						{
                            host.ShowWarningMessage("No commissions were exported!", "Export completed");
						}
					}
					else
					{
                        // No table or no row means no file is created.
                        host.ShowWarningMessage("There is no data to export.Please get the data first", "No data");
					}



				}
				else
				{
                    host.ShowWarningMessage("Invalid file name. Please select a file name first.", "Invalid file name");
					// Cancelling the close keeps the dialog open so a file can still be chosen.
					e.Cancel = true;
				}
			}
		}

	}
}
