using System.Windows.Forms;
using Com.CalvaZa.RemotePayment.QBPlugin;
using NPOI.SS.UserModel;
using Xunit;

namespace Com.CalvaZa.RemotePayment.Tests
{
    public class QBPluginTests
    {
        private static string Export(HostSession session, string name, bool all, bool firstCheckOnly)
        {
            string file = session.FilePath(name);
            session.Run("Export", delegate(Form form)
            {
                // Both options are set on every run, so no earlier choice carries over.
                HostSession.Get<RadioButton>(form, "radioButtonAll").Checked = all;
                HostSession.Get<CheckBox>(form, "checkBoxFirstCheckOnly").Checked = firstCheckOnly;
                HostSession.SetText(form, "fileNameTextBox", file);
                HostSession.ClickOK(form);
            });
            return file;
        }

        private static void Configure(HostSession session, string account)
        {
            session.Run("Configure", delegate(Form form)
            {
                HostSession.SetText(form, "accountTextBox", account);
                HostSession.ClickOK(form);
            });
        }

        private static string Text(ISheet sheet, int row, int column)
        {
            ICell cell = sheet.GetRow(row).GetCell(column);
            // A missing cell reads as "", so an absent cell and an empty one assert alike. Numeric
            // cells come back as their text form, such as "1503".
            return cell == null ? "" : cell.ToString();
        }

        [Fact]
        public void ConfigureThenExportWritesTheChecksToThreeSheetsWithTheAccount()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                session.GetData(216, "US");
                Configure(session, "Commissions payable");
                IWorkbook book = HostSession.ReadXls(Export(session, "qb.xls", true, false));

                ISheet com = book.GetSheet("Commissions");
                Assert.Equal(new[] { "Commissions", "Details", "Vendors" }, new[] { book.GetSheetName(0), book.GetSheetName(1), book.GetSheetName(2) });
                Assert.Equal("Accnt", Text(com, 0, 38));
                Assert.Equal(5001, com.GetRow(1).GetCell(0).NumericCellValue);
                Assert.Equal(501, com.GetRow(1).GetCell(3).NumericCellValue);
                Assert.Equal(-250.0, com.GetRow(1).GetCell(12).NumericCellValue);
                Assert.Equal("Commissions payable", Text(com, 1, 38));
                Assert.Equal(-250.0, com.GetRow(1).GetCell(40).NumericCellValue);
                Assert.Equal(5002, com.GetRow(2).GetCell(0).NumericCellValue);
                // Row 3 leaves column 0 empty but still carries the account in column 38.
                Assert.Equal("", Text(com, 3, 0));
                Assert.Equal("1503", Text(com, 3, 2));
                Assert.Equal("Commissions payable", Text(com, 3, 38));
                Assert.Null(com.GetRow(4));

                ISheet det = book.GetSheet("Details");
                Assert.Equal("Team bonus", Text(det, 2, 2));
                Assert.Equal(50.0, det.GetRow(2).GetCell(3).NumericCellValue);
                Assert.Equal(5002, det.GetRow(4).GetCell(0).NumericCellValue);
                Assert.Null(det.GetRow(5));

                ISheet ven = book.GetSheet("Vendors");
                Assert.Equal("Ethan Brooks", Text(ven, 1, 0));
                Assert.Equal(502, ven.GetRow(2).GetCell(1).NumericCellValue);
                Assert.Null(ven.GetRow(3));
                Assert.Contains("Export completed: Successfully created an Excel file with 3 records.", session.Messages);
                // The defined names cover the header plus data rows. A1:AP4 is four rows by 42
                // columns, and A1:D5 is five rows.
                Assert.Equal(new[] { "Commissions!$A$1:$AP$4", "Details!$A$1:$D$5" }, new[] { book.GetNameAt(0).RefersToFormula, book.GetNameAt(1).RefersToFormula });

                Export(session, "missing/qb.xls", true, false);
                Assert.Equal(HostSession.SaveFailed, session.Messages[session.Messages.Count - 1]);
            }
        }

        [Fact]
        public void ConfigureShowsAndSavesTheAccountOnOKOnly()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                // The GUID makes the account differ from any value saved by an earlier run, since
                // the settings persist.
                string account = "Checking " + System.Guid.NewGuid().ToString("N");
                Configure(session, account);
                session.Run("Configure", delegate(Form form)
                {
                    Assert.Equal(account, HostSession.Get<TextBox>(form, "accountTextBox").Text);
                    HostSession.SetText(form, "accountTextBox", "other");
                    // Cancel must leave the saved account unchanged, never "other".
                    HostSession.Get<Button>(form, "buttonCancel").PerformClick();
                });
                object settings = typeof(Plugin).Assembly.GetType("Com.CalvaZa.RemotePayment.QBPlugin.Properties.Settings").GetProperty("Default").GetValue(null, null);
                // Reload rereads the stored settings, so the check covers what was saved, not the
                // in-memory value.
                settings.GetType().GetMethod("Reload").Invoke(settings, null);
                Assert.Equal(account, settings.GetType().GetProperty("Account").GetValue(settings, null));
            }
        }

        [Fact]
        public void AboutShowsTheVersion()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                session.Run("About");
                Assert.Contains("About Quick Books Plugin: Quick Books Plugin for Remote Payment.Version:1.0.0.0\r\nCopyright (c) CalvaZa 2009", session.Messages);
            }
        }

        [Fact]
        public void FirstCheckOnlyLeavesVendorsOfOtherChecksOut()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                session.GetData(216, "US");
                IWorkbook book = HostSession.ReadXls(Export(session, "first.xls", true, true));
                ISheet ven = book.GetSheet("Vendors");
                // First-check-only keeps only the first check's vendor, yet Commissions still
                // holds every row.
                Assert.Equal(501, ven.GetRow(1).GetCell(1).NumericCellValue);
                Assert.Null(ven.GetRow(2));
                Assert.NotNull(book.GetSheet("Commissions").GetRow(3));
            }
        }

        [Fact]
        public void SelectedChecksShiftTheAddressWithoutAddress2AndLinkToTheirOwnDetails()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                session.GetData(216, "US");
                session.Select(5001, 5002);
                IWorkbook book = HostSession.ReadXls(Export(session, "sel.xls", false, false));

                ISheet com = book.GetSheet("Commissions");
                // Without Address2, the later address lines move one column left and the last
                // column is left empty. The Vendors sheet shows the same shift.
                Assert.Equal(new[] { "Suite 4", "Austin TX 73301", "US" }, new[] { Text(com, 1, 34), Text(com, 1, 35), Text(com, 1, 36) });
                Assert.Equal(new[] { "Denver CO 80202", "US", "" }, new[] { Text(com, 2, 34), Text(com, 2, 35), Text(com, 2, 36) });
                ISheet ven = book.GetSheet("Vendors");
                Assert.Equal(new[] { "Suite 4", "Austin TX 73301", "US" }, new[] { Text(ven, 1, 3), Text(ven, 1, 4), Text(ven, 1, 5) });
                Assert.Equal(new[] { "Denver CO 80202", "US", "" }, new[] { Text(ven, 2, 3), Text(ven, 2, 4), Text(ven, 2, 5) });

                // GetRow is 0-based and addresses are 1-based: GetRow(2) is sheet row 3, and its
                // details sit in rows 4 to 5. Details row 5 links back to Commissions row 3.
                Assert.Equal("Details!A4:D5", com.GetRow(2).GetCell(0).Hyperlink.Address);
                Assert.Equal("Commissions!A3:AF3", book.GetSheet("Details").GetRow(4).GetCell(0).Hyperlink.Address);
                Assert.Null(com.GetRow(3));
            }
        }
    }
}
