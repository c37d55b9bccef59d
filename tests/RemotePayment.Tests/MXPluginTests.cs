using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Com.CalvaZa.RemotePayment.MXPlugin;
using NPOI.SS.UserModel;
using Xunit;

namespace Com.CalvaZa.RemotePayment.Tests
{
    public class MXPluginTests
    {
        private static void FillExport(Form form, string xls, string bank, string other)
        {
            HostSession.SetText(form, "fileNameTextBox", xls);
            HostSession.SetText(form, "bankFileNameTextBox", bank);
            HostSession.SetText(form, "otherBankFileNameTextBox", other);
            HostSession.ClickOK(form);
        }

        private static object Call(string method, object argument)
        {
            // Same reflection lookup as in the KR tests: a non-public instance method on a new
            // Plugin, resolved by name at run time.
            return typeof(Plugin).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new Plugin(), new object[] { argument });
        }

        [Fact]
        public void VerifyInvoiceThenExportWritesTheThreeFilesAndStoresTheStates()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                string xls = session.FilePath("mx.xls"), bank = session.FilePath("bank.txt"), other = session.FilePath("other.txt");
                session.GetData(216, "MX");
                session.Select(4002);
                session.Run("Verify Invoice");
                // The prompt shows the total with two decimals. With the default answer, 4002 is
                // stored with state 9 and reason 6.
                Assert.Equal("Remote Payment (host stand-in): Does the total invoice amount equal 1050.00?", session.Messages[0]);
                Assert.Equal(9, session.State(4002));
                Assert.Equal(6, (short)session.Server().Tables["Checks"].Rows.Find(4002)["stateChangeReasonID"]);

                session.Run("Export", delegate(Form form) { FillExport(form, xls, bank, other); });

                ISheet sheet = HostSession.ReadXls(xls).GetSheetAt(0);
                Assert.Equal("total a pagar", sheet.GetRow(0).GetCell(12).StringCellValue);
                Assert.Equal("401", sheet.GetRow(1).GetCell(0).StringCellValue);
                Assert.Equal("216", sheet.GetRow(1).GetCell(2).StringCellValue);
                Assert.Equal("AS", sheet.GetRow(1).GetCell(7).StringCellValue);
                // 478.96 = 500.00 − 21.04, and CalculatePersonalTax(500.00) is 21.04. The tax is
                // written as a negative amount in column 10.
                Assert.Equal(-21.04, sheet.GetRow(1).GetCell(10).NumericCellValue);
                Assert.Equal(478.96, sheet.GetRow(1).GetCell(12).NumericCellValue);
                Assert.Equal("PF", sheet.GetRow(2).GetCell(7).StringCellValue);
                Assert.Equal(150.0, sheet.GetRow(2).GetCell(9).NumericCellValue);
                Assert.Equal(-100.0, sheet.GetRow(2).GetCell(11).NumericCellValue);
                Assert.Equal(1050.0, sheet.GetRow(2).GetCell(12).NumericCellValue);
                Assert.Equal("PM", sheet.GetRow(3).GetCell(7).StringCellValue);
                // The PM row has no cell at all in column 9.
                Assert.Null(sheet.GetRow(3).GetCell(9));
                Assert.Equal(1700.0, sheet.GetRow(3).GetCell(12).NumericCellValue);
                Assert.Null(sheet.GetRow(4));
                // The amount follows "MXP", zero-padded to 16 characters with two decimals
                // (0000000000478.96). The commission id follows the amount, and the line is padded
                // with trailing spaces.
                Assert.Equal(new[]
                {
                    "000009100123456789000000000000000000MXP0000000000478.964001                          ",
                    "000009100765432109000000000000000000MXP0000000001700.004003                          "
                }, File.ReadAllLines(bank));
                // Other-bank lines also carry the payee name, padded, before the currency.
                Assert.Equal(new[]
                {
                    "002180000987654321000000000000000000Jose Pena                                    MXP0000000001050.00400024002                          "
                }, File.ReadAllLines(other));
                // The three exported rows move to state 6. 4004 keeps 9 and 4005 keeps 1, so they
                // are not exported.
                Assert.Equal(6, session.State(4001));
                Assert.Equal(6, session.State(4002));
                Assert.Equal(6, session.State(4003));
                Assert.Equal(9, session.State(4004));
                Assert.Equal(1, session.State(4005));
                Assert.Contains("Remote Payment (host stand-in): Successfully exported 3 commissions", session.Messages);
            }
        }

        [Fact]
        public void VerifyTaxesWritesEveryRowAndChangesNoState()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                string file = session.FilePath("taxes.xls");
                session.GetData(216, "MX");
                session.Run("Verify Taxes", delegate(Form form)
                {
                    // With "all" chosen, every row is written. The export changes no state, as
                    // 4001 staying at 1 shows.
                    HostSession.Get<RadioButton>(form, "radioButtonAll").Checked = true;
                    HostSession.SetText(form, "fileNameTextBox", file);
                    HostSession.ClickOK(form);
                });

                ISheet sheet = HostSession.ReadXls(file).GetSheetAt(0);
                Assert.Equal("galnelix mx generadas", sheet.SheetName);
                Assert.Equal("401", sheet.GetRow(1).GetCell(0).StringCellValue);
                Assert.Equal(478.96, sheet.GetRow(1).GetCell(12).NumericCellValue);
                Assert.Equal("AS", sheet.GetRow(4).GetCell(7).StringCellValue);
                Assert.Equal(763.96, sheet.GetRow(4).GetCell(12).NumericCellValue);
                Assert.Equal("405", sheet.GetRow(5).GetCell(0).StringCellValue);
                Assert.Equal(315.0, sheet.GetRow(5).GetCell(12).NumericCellValue);
                Assert.Null(sheet.GetRow(6));
                Assert.Equal(1, session.State(4001));
                Assert.Contains("Remote Payment (host stand-in): Successfully exported 5 commissions", session.Messages);

                session.Run("Verify Taxes", delegate(Form form)
                {
                    HostSession.Get<RadioButton>(form, "radioButtonAll").Checked = true;
                    HostSession.SetText(form, "fileNameTextBox", session.FilePath("missing/taxes.xls"));
                    HostSession.ClickOK(form);
                });
                Assert.Equal(HostSession.SaveFailed, session.Messages[session.Messages.Count - 1]);
            }
        }

        [Fact]
        public void AboutShowsTheVersion()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                session.Run("About");
                Assert.Contains("About MX Plugin: MX Plugin for Remote Payment.Version:1.0.0.0\r\nCopyright (c) CalvaZa 2007", session.Messages);
            }
        }

        [Fact]
        public void VerifyInvoiceRefusesRegimeOneAndOtherStatesAndKeepsTheStateOnNo()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                session.GetData(216, "MX");
                session.Select(4001);
                session.Run("Verify Invoice");
                session.Select(4003);
                session.Run("Verify Invoice");
                // Answering no to the third prompt leaves 4005 in state 1.
                session.AnswerYes = false;
                session.Select(4005);
                session.Run("Verify Invoice");
                Assert.Equal(new[]
                {
                    "Remote Payment (host stand-in): This distributor is not supposed to have an invoice",
                    "Invoice verification is not allowed: Only commissions with \"Created\" state are allowed be verified for invoice",
                    "Remote Payment (host stand-in): Does the total invoice amount equal 315.00?"
                }, session.Messages);
                Assert.Equal(1, session.State(4001));
                Assert.Equal(1, session.State(4005));
            }
        }

        [Fact]
        public void ExportKeepsTheDialogOpenWithoutEachFileNameAndFiltersTheSelectedRows()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                string xls = session.FilePath("mx.xls"), bank = session.FilePath("bank.txt"), other = session.FilePath("other.txt");
                session.GetData(216, "MX");
                // Of the three selected rows, only 4001 is exported. 4004 and 4005 keep their
                // states.
                session.Select(4001, 4004, 4005);
                session.Run("Export", delegate(Form form)
                {
                    HostSession.Get<RadioButton>(form, "radioButtonSelOnly").Checked = true;
                    // Each of the three file names is required. Every refusal keeps the dialog
                    // open and adds one message.
                    FillExport(form, "", bank, other);
                    FillExport(form, xls, "", other);
                    // An empty other-bank name also reports "Invalid bank file name".
                    FillExport(form, xls, bank, "");
                    Assert.True(form.Visible);
                    FillExport(form, xls, bank, other);
                });

                Assert.Equal(new[]
                {
                    "Invalid accounting file name: Invalid accounting file name. Please select a file name first.",
                    "Invalid bank file name: Invalid bank file name. Please select a file name first.",
                    "Invalid bank file name: Invalid bank file name. Please select a file name first.",
                    "Remote Payment (host stand-in): Successfully exported 1 commissions"
                }, session.Messages);
                ISheet sheet = HostSession.ReadXls(xls).GetSheetAt(0);
                Assert.Equal("401", sheet.GetRow(1).GetCell(0).StringCellValue);
                Assert.Null(sheet.GetRow(2));
                Assert.Single(File.ReadAllLines(bank));
                Assert.Empty(File.ReadAllLines(other));
                Assert.Equal(6, session.State(4001));
                Assert.Equal(9, session.State(4004));
                Assert.Equal(1, session.State(4005));
            }
        }

        [Fact]
        public void ExportLeavesOutARowWithoutABankCodeAndTakesBackThePaidMarksWhenTheSaveFails()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                string bank = session.FilePath("bank.txt"), other = session.FilePath("other.txt");
                session.GetData(216, "MX");
                // AcceptChanges makes the blank bank4 the row's original value instead of a
                // pending edit.
                session.Host.GetOriginalRowById(4001)["bank4"] = "";
                session.Host.GetOriginalRowById(4001).AcceptChanges();
                session.Run("Export", delegate(Form form) { FillExport(form, session.FilePath("missing/mx.xls"), bank, other); });

                Assert.Equal(new[] { HostSession.SaveFailed }, session.Messages);
                // After the failed save, 4003's host row still reads (byte)9, not the 6 a
                // successful export stores.
                Assert.Equal((byte)9, session.Host.GetOriginalRowById(4003)["commissionPayStateID"]);

                session.Run("Export", delegate(Form form) { FillExport(form, session.FilePath("mx.xls"), bank, other); });
                // 4001 has no bank code, so it stays in state 1 and only 4003 reaches the bank
                // file.
                Assert.Equal(1, session.State(4001));
                Assert.Equal(6, session.State(4003));
                Assert.Equal(new[] { "000009100765432109000000000000000000MXP0000000001700.004003                          " }, File.ReadAllLines(bank));
            }
        }

        [Fact]
        public void CalculatePersonalTaxAtABracketEdgeAndInsideABracket()
        {
            // One cent more, at 114.25, raises the tax by 0.04, so 114.25 sits at a bracket edge.
            Assert.Equal(1.71m, Call("CalculatePersonalTax", 114.24m));
            Assert.Equal(1.75m, Call("CalculatePersonalTax", 114.25m));
            Assert.Equal(21.04m, Call("CalculatePersonalTax", 500.00m));
        }

        [Fact]
        public void GetProperTaxTypeMapsTwoToFourDownAndEverythingElseToOne()
        {
            // 2 → 1, 3 → 2, 4 → 3. Every other value, including 0 and 5, maps to 1.
            Assert.Equal(new object[] { 1, 1, 1, 2, 3, 1 }, new[] { 0, 1, 2, 3, 4, 5 }.Select(t => Call("GetProperTaxType", t)).ToArray());
        }
    }
}
