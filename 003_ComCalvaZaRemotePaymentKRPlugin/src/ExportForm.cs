namespace Com.CalvaZa.RemotePayment.KRPlugin
{
	/// <summary>
	/// 006's export dialog, saving .xls, with the export the caller runs when it closes with OK.
	/// After it closes with OK, the caller reads Mode, ExportAll, FileName and ExportCheck.
	/// </summary>
	public class ExportForm : Com.CalvaZa.RemotePayment.EFDPlugin.ExportForm
	{
		Mode mode;

		public ExportForm()
		{
			FileFilter = "Excel (*.xls)|*.xls";
		}

		/// <summary>
		/// The export the caller runs when the dialog closes with OK.
		/// </summary>
		public Mode Mode
		{
			get { return mode; }
			set { mode = value; }
		}
	}
}
