using System.Windows.Forms;
using Com.CalvaZa.RemotePayment.EUPlugin;
using NPOI.SS.UserModel;
using Xunit;

namespace Com.CalvaZa.RemotePayment.Tests
{
    public class EUPluginTests
    {
        [Fact]
        public void ExportWritesCreatedCommissionsAndMarksThemSent()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                string file = session.FilePath("eu.xls");
                session.GetData(215, "DE");
                session.Run("Export", delegate(Form form)
                {
                    // The save dialog only offers .xls files.
                    Assert.Equal("Excel (*.xls)|*.xls", HostSession.Get<SaveFileDialog>(form, "saveFileDialog").Filter);
                    HostSession.SetText(form, "fileNameTextBox", file);
                    HostSession.ClickOK(form);
                });

                ISheet sheet = HostSession.ReadXls(file).GetSheetAt(0);
                Assert.Equal("Commission", sheet.GetRow(0).GetCell(0).StringCellValue);
                Assert.Equal("Week", sheet.GetRow(0).GetCell(16).StringCellValue);
                Assert.Equal(1001, sheet.GetRow(1).GetCell(0).NumericCellValue);
                Assert.Equal("Anna Becker", sheet.GetRow(1).GetCell(3).StringCellValue);
                Assert.Equal(150.0, sheet.GetRow(1).GetCell(4).NumericCellValue);
                Assert.Equal(215, sheet.GetRow(1).GetCell(16).NumericCellValue);
                Assert.Equal(1004, sheet.GetRow(2).GetCell(0).NumericCellValue);
                // Only the Created rows 1001 and 1004 are written. 1003 is already Completed (6),
                // so it is left out and row 3 stays empty.
                Assert.Null(sheet.GetRow(3));
                Assert.Equal(2, session.State(1001));
                Assert.Equal(2, session.State(1004));
                Assert.Equal(6, session.State(1003));
                Assert.Contains("Export completed: Successfully exported 2 commissions", session.Messages);
            }
        }

        [Fact]
        public void ExportThatCannotBeSavedKeepsTheStatesAndSaysSo()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                session.GetData(215, "DE");
                session.Run("Export", delegate(Form form)
                {
                    // The folder does not exist, so saving must fail.
                    HostSession.SetText(form, "fileNameTextBox", session.FilePath("missing/eu.xls"));
                    HostSession.ClickOK(form);
                });

                // The failure is the only message. 1001 keeps state 1 (Created), so no state is
                // changed when the file cannot be written. The raw column is a byte.
                Assert.Equal(new[] { HostSession.SaveFailed }, session.Messages);
                Assert.Equal((byte)1, session.Host.GetOriginalRowById(1001)["commissionPayStateID"]);
            }
        }

        [Fact]
        public void AllExportAfterACreatedOnlyExportWritesEveryLoadedRow()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                string file = session.FilePath("all.xls");
                session.GetData(215, "DE");
                session.Run("Export", delegate(Form form)
                {
                    HostSession.SetText(form, "fileNameTextBox", session.FilePath("created.xls"));
                    HostSession.ClickOK(form);
                });
                session.Run("Export", delegate(Form form)
                {
                    // With the box cleared, state no longer filters rows. 1001 and 1004 were moved
                    // to 2 by the first export and are still written.
                    HostSession.Get<CheckBox>(form, "checkBox").Checked = false;
                    HostSession.SetText(form, "fileNameTextBox", file);
                    HostSession.ClickOK(form);
                });

                // The heading and the three DE rows of week 215 (1001, 1003, 1004).
                Assert.Equal(3, HostSession.ReadXls(file).GetSheetAt(0).LastRowNum);
            }
        }

        [Fact]
        public void MarkAsCompletedCompletesTheSelectedCommission()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                session.GetData(215, "DE");
                // Select sets the grid selection that the actions work on.
                session.Select(1001);
                session.Run("Mark as Completed");
                Assert.Equal(6, session.State(1001));
            }
        }

        [Fact]
        public void MarkAsRejectedRejectsTheSelectedCommission()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                session.GetData(215, "FR");
                // Commission 1002 is only loaded with FR, not DE.
                session.Select(1002);
                session.Run("Mark as Rejected");
                Assert.Equal(3, session.State(1002));
            }
        }

        [Fact]
        public void AboutShowsTheVersion()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                session.Run("About");
                Assert.Contains("About EU Plugin: EU Plugin for Remote Payment.Version:1.0.0.0\r\nCopyright © CalvaZa 2007", session.Messages);
            }
        }

        [Fact]
        public void StateChangesRefuseOtherStatesAndMissingSelection()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                session.GetData(215, "DE");
                session.Select(1003);
                session.Run("Mark as Completed");
                session.Run("Mark as Rejected");
                // Select with no ids clears the selection.
                session.Select();
                session.Run("Mark as Completed");
                Assert.Equal(new[]
                {
                    "Invalid commission state: Only commissions in \"Created\" or \"Request sent\" states can be marked as \"Completed\"",
                    "Invalid commission state: Only commissions in \"Created\" or \"Request sent\" states can be marked as \"Rejected\"",
                    "Commission required: Please select a commission first"
                }, session.Messages);
                // Both refused changes leave 1003 Completed.
                Assert.Equal(6, session.State(1003));
            }
        }

        [Fact]
        public void ExportKeepsTheDialogOpenWithoutAFileNameAndExportsSelectedRowsOfAnyState()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                string file = session.FilePath("selected.xls");
                session.GetData(215, "DE");
                session.Select(1001, 1003);
                session.Run("Export", delegate(Form form)
                {
                    // OK without a file name only shows a message; the dialog stays open for a
                    // second try.
                    HostSession.ClickOK(form);
                    Assert.True(form.Visible);
                    // Selected-only export with the state filter off writes 1003 even though it is
                    // Completed.
                    HostSession.Get<RadioButton>(form, "radioButtonSelOnly").Checked = true;
                    HostSession.Get<CheckBox>(form, "checkBox").Checked = false;
                    HostSession.SetText(form, "fileNameTextBox", file);
                    HostSession.ClickOK(form);
                });

                Assert.Equal("Invalid file name: Invalid file name. Please select a file name first.", session.Messages[0]);
                ISheet sheet = HostSession.ReadXls(file).GetSheetAt(0);
                Assert.Equal(1001, sheet.GetRow(1).GetCell(0).NumericCellValue);
                Assert.Equal(1003, sheet.GetRow(2).GetCell(0).NumericCellValue);
                Assert.Null(sheet.GetRow(3));
                // Only the Created row moves to Request sent. 1003 keeps 6, and the unselected
                // 1004 keeps 1.
                Assert.Equal(2, session.State(1001));
                Assert.Equal(6, session.State(1003));
                Assert.Equal(1, session.State(1004));
            }
        }
    }
}
