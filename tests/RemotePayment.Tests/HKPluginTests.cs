using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Com.CalvaZa.RemotePayment.HKPlugin;
using NPOI.SS.UserModel;
using Xunit;

namespace Com.CalvaZa.RemotePayment.Tests
{
    public class HKPluginTests
    {
        /// <summary>
        /// Sets the autopay file prefix and the account number that the autopay header repeats.
        /// </summary>
        private static void Configure(HostSession session, bool checkPayMethodConstraints)
        {
            session.Run("Configure", delegate(Form form)
            {
                HostSession.SetText(form, "autopayFilePrefixTextBox", "AP");
                HostSession.SetText(form, "accountNumberTextBox", "123456789012");
                HostSession.Get<CheckBox>(form, "checkPayMethodConstraintsCheckBox").Checked = checkPayMethodConstraints;
                HostSession.ClickOK(form);
            });
        }

        /// <summary>
        /// Chooses between all loaded rows and the selected rows only, then saves to the given
        /// file.
        /// </summary>
        private static Action<Form> Export(string file, bool all)
        {
            return delegate(Form form)
            {
                HostSession.Get<RadioButton>(form, all ? "radioButtonAll" : "radioButtonSelOnly").Checked = true;
                HostSession.SetText(form, "fileNameTextBox", file);
                HostSession.ClickOK(form);
            };
        }

        /// <summary>
        /// Autopay records are fixed at 80 characters with no line breaks, so the expected text is
        /// a concatenation of padded records.
        /// </summary>
        private static string Record(string text)
        {
            return text.PadRight(80);
        }

        [Fact]
        public void ConfigureThenCreateAutopayWritesTheBankFileAndMarksTheRowsPaid()
        {
            using (HostSession session = new HostSession(typeof(ExportPlugin)))
            {
                string file = session.FilePath("hk.apc");
                Configure(session, true);
                session.GetData(216, "HK");
                // The check date is written in the header as ddMMyy: 11 Apr 2008 becomes 110408.
                HostSession.Get<DateTimePicker>(session.Host, "checkDatePicker").Value = new DateTime(2008, 4, 11);
                session.Run("Create Autopay", delegate(Form form)
                {
                    // The default file name is the prefix followed by the week: AP + 216.
                    Assert.Equal("AP216", HostSession.Get<string>(form, "fileName"));
                    Export(file, true)(form);
                });

                // At header offset 40 there are 5 digits of count and 10 digits of total in cents:
                // 00001 and 0000123450, that is 1234.50. The transaction id is the agent id padded
                // to 7 digits followed by the week.
                Assert.Equal(Record("F123456789012Week216     110408K********000010000123450                     1")
                    + Record(" 0000201216  CHAN TAI MAN        0041234567890010000123450"), File.ReadAllText(file));
                DataRow paid = session.Server().Tables["Checks"].Rows.Find(2001);
                Assert.Equal(6, session.State(2001));
                Assert.Equal((short)2, paid["stateChangeReasonID"]);
                Assert.Equal("0000201216", paid["transactionID"]);
                // 2002 is not sent. 2003 lacks bank data and is switched to payment method 2, the
                // cheque mentioned in the message.
                Assert.Equal(1, session.State(2002));
                Assert.Equal("Export completed: 1 commissions exported.\r\nHowever there were 1 commissions missing bank information and were reverted to Cheque payment",
                    session.Messages[0]);
                Assert.Equal((byte)2, session.Host.GetOriginalRowById(2003)["CommissionPaymentMethodID"]);
            }
        }

        [Fact]
        public void ImportAutopayHoldsTheMatchedRowsAndWritesTheUnmatchedLinesToTheErrorFile()
        {
            using (HostSession session = new HostSession(typeof(ExportPlugin)))
            {
                string file = session.FilePath("return.txt");
                string errors = session.FilePath("errors.txt");
                // The bank's lines hold code, agent and week in their first 20 characters.
                File.WriteAllLines(file, new string[] { "AB0000201216".PadRight(20), "AB0000299216".PadRight(20), "AC0000202216".PadRight(20) });
                session.Run("Import Autopay", delegate(Form form)
                {
                    HostSession.SetText(form, "fileNameTextBox", file);
                    HostSession.SetText(form, "errorFileNameTextBox", errors);
                    HostSession.ClickOK(form);
                });

                DataTable checks = session.Server().Tables["Checks"];
                Assert.Equal(3, session.State(2001));
                Assert.Equal((short)2001, checks.Rows.Find(2001)["stateChangeReasonID"]);
                Assert.Equal(3, session.State(2002));
                Assert.Equal((short)2002, checks.Rows.Find(2002)["stateChangeReasonID"]);
                // 2003 has no line in the return file and keeps Created.
                Assert.Equal(1, session.State(2003));
                Assert.Equal("AB0000299216".PadRight(20) + Environment.NewLine, File.ReadAllText(errors));
                Assert.Equal("Some records are not imported: The system was unable to import several records which will be written to:" + errors,
                    session.Messages[0]);
            }
        }

        [Fact]
        public void CreateChecksWritesTheChequeFileAndMarksTheRowsPrinted()
        {
            using (HostSession session = new HostSession(typeof(ExportPlugin)))
            {
                string file = session.FilePath("checks.txt");
                Configure(session, true);
                session.GetData(216, "HK");
                session.Run("Create Checks", Export(file, true));

                string[] lines = File.ReadAllLines(file);
                Assert.Equal(12, lines.Length);
                // Field 3 of the first line repeats the file's line count, 12.
                Assert.Equal("12", lines[0].Split(',')[3]);
                Assert.Equal("BH,I,2,Week216,,HK,HBAP,000000000001,HKD", lines[1]);
                // The reference is agent_week_sequence, so the second cheque ends with _2.
                Assert.Equal("ID,I,CC,HKD,C,N,Y,HK,HBAP,000000000001,HKD,,500.00,,HK,202_216_1", lines[2]);
                Assert.Equal("B1,I,Lee Siu Ming,ID #202,8 Queen's Road,Central,,,,HK,,W,,,,,,,,,P,HK,KOWLOON,HBAP,NSC", lines[3]);
                Assert.Equal("PF,I,N,For week ending: 06/04/2008 (216)", lines[5]);
                Assert.Equal("PT,I,T01_GHK000000000,1,Retail commission,500.00", lines[6]);
                Assert.StartsWith("ID,I,CC,HKD,C,N,Y,HK,HBAP,000000000001,HKD,,300.00,,HK,204_216_2", lines[7]);
                Assert.Equal("BT,I,Week216,2", lines[11]);
                // Only cheque rows are printed (state 2). 2001 is not a cheque row and stays
                // Created.
                Assert.Equal(2, session.State(2002));
                Assert.Equal(2, session.State(2004));
                Assert.Equal(1, session.State(2001));
            }
        }

        [Fact]
        public void HoldPutsACreatedCommissionOnHoldAndRefusesOtherStates()
        {
            using (HostSession session = new HostSession(typeof(ExportPlugin)))
            {
                session.GetData(216, "HK");
                session.Select(2004);
                session.Run("Hold");
                session.Select(2002);
                session.Run("Hold");

                // Only the refusal for 2004 (Completed) is reported. The Created 2002 is put on
                // hold (3).
                Assert.Equal(new[] { "Hold is not allowed: Only commissions with \"Created\" state are allowed to be put on hold" }, session.Messages);
                Assert.Equal(6, session.State(2004));
                Assert.Equal(3, session.State(2002));
                Assert.Equal((short)3, session.Server().Tables["Checks"].Rows.Find(2002)["stateChangeReasonID"]);
            }
        }

        [Fact]
        public void ExportCommissionsWritesEveryRowUnderItsHeading()
        {
            using (HostSession session = new HostSession(typeof(ExportPlugin)))
            {
                string file = session.FilePath("hk.rpt");
                session.GetData(216, "HK");
                session.Run("Export Commissions", Export(file, true));

                // The file is UTF-16 and tab separated. Columns are looked up by their heading, so
                // their order does not matter.
                string[] lines = File.ReadAllLines(file, Encoding.Unicode);
                string[] heading = lines[0].Split('\t');
                string[] first = lines[1].Split('\t');
                Assert.Equal(5, lines.Length);
                Assert.Equal(heading.Length, first.Length);
                Assert.Equal("Kowloon", first[Array.IndexOf(heading, "city")]);
                Assert.Equal("1234.50", first[Array.IndexOf(heading, "amount")]);
                Assert.Equal("Leadership bonus", first[Array.IndexOf(heading, "line2Desc")]);
                Assert.Equal("234.50", first[Array.IndexOf(heading, "line2AmtNative")]);
                Assert.Equal("CHAN, TAI MAN", first[Array.IndexOf(heading, "bank5")]);
                Assert.Equal("Export completed: Successfully exported 4 commissions.", session.Messages[0]);
            }
        }

        [Fact]
        public void ExportMailingListListsTheChequeRows()
        {
            using (HostSession session = new HostSession(typeof(ExportPlugin)))
            {
                string file = session.FilePath("mail.xls");
                session.GetData(216, "HK");
                session.Run("Export Mailing List", Export(file, true));

                ISheet sheet = HostSession.ReadXls(file).GetSheetAt(0);
                Assert.Equal("agentID", sheet.GetRow(0).GetCell(1).StringCellValue);
                Assert.Equal(1, sheet.GetRow(1).GetCell(0).NumericCellValue);
                Assert.Equal(202, sheet.GetRow(1).GetCell(1).NumericCellValue);
                Assert.Equal("8 Queen's Road", sheet.GetRow(1).GetCell(3).StringCellValue);
                Assert.Equal(2, sheet.GetRow(2).GetCell(0).NumericCellValue);
                Assert.Equal("100457", sheet.GetRow(2).GetCell(4).StringCellValue);
                Assert.Equal(300.0, sheet.GetRow(2).GetCell(5).NumericCellValue);
                Assert.Null(sheet.GetRow(3));
                Assert.Equal("Export completed: Successfully created a mailing list with 2 records.", session.Messages[0]);

                // The missing folder makes the save fail with the shared message.
                session.Run("Export Mailing List", Export(session.FilePath("missing/mail.xls"), true));
                Assert.Equal(HostSession.SaveFailed, session.Messages[1]);
            }
        }

        [Fact]
        public void AboutShowsTheVersion()
        {
            using (HostSession session = new HostSession(typeof(ExportPlugin)))
            {
                session.Run("About");
                Assert.Equal("About HK Plugin: HK Plugin for Remote Payment.Version:1.0.0.0\r\nCopyright © CalvaZa 2008", session.Messages[0]);
            }
        }

        [Fact]
        public void PadActualPadsToTheEncodedByteWidth()
        {
            MethodInfo pad = typeof(ExportPlugin).GetMethod("PadActual", BindingFlags.Instance | BindingFlags.NonPublic);
            ExportPlugin plugin = new ExportPlugin();
            // The width counts encoded bytes, not characters. With true the padding goes on the
            // right.
            Assert.Equal("ab   ", pad.Invoke(plugin, new object[] { "ab", 5, ' ', Encoding.ASCII, true }));
            // The character takes 3 UTF-8 bytes, so 2 spaces reach 5.
            Assert.Equal("\u4e2d  ", pad.Invoke(plugin, new object[] { "\u4e2d", 5, ' ', Encoding.UTF8, true }));
            // The character takes 2 UTF-8 bytes. With false, 2 zeros are added on the left to
            // reach 4.
            Assert.Equal("00\u00e9", pad.Invoke(plugin, new object[] { "\u00e9", 4, '0', Encoding.UTF8, false }));
            // Null is treated as empty.
            Assert.Equal("", pad.Invoke(plugin, new object[] { null, 0, ' ', Encoding.ASCII, true }));
            // Text longer than the width is not cut.
            Assert.Equal("abcdef", pad.Invoke(plugin, new object[] { "abcdef", 3, ' ', Encoding.ASCII, true }));
        }

        [Fact]
        public void CreateAutopayWithoutPayMethodConstraintsSendsEverySelectedRowWithBankData()
        {
            using (HostSession session = new HostSession(typeof(ExportPlugin)))
            {
                string file = session.FilePath("all.apc");
                Configure(session, false);
                session.GetData(216, "HK");
                // Without the constraints, every selected row with bank data is sent: 2001 and
                // 2002, which gives a header and 2 records, 240 characters.
                session.Select(2001, 2002, 2003);
                session.Run("Create Autopay", Export(file, false));

                string text = File.ReadAllText(file);
                Assert.Equal(240, text.Length);
                // Count 2 and total 1234.50 + 500.00 = 1734.50, written in cents as 0000173450.
                Assert.Equal("000020000173450", text.Substring(40, 15));
                Assert.StartsWith(" 0000202216  LEE SIU MING        024987654321   0000050000", text.Substring(160));
                Assert.Equal(6, session.State(2002));
                // 2003 still lacks bank data and stays Created.
                Assert.Equal(1, session.State(2003));
            }
        }

        [Fact]
        public void ImportChecksKeepsItsDialogOpenWithoutAWeek()
        {
            using (HostSession session = new HostSession(typeof(ExportPlugin)))
            {
                session.GetData(216, "HK");
                session.Run("Import Checks", delegate(Form form)
                {
                    // The week comes prefilled from the loaded data. Clearing it keeps the dialog
                    // open after OK.
                    Assert.Equal(216, ((ImportChecksForm)form).SelectedWeek);
                    HostSession.SetText(form, "fileNameTextBox", session.FilePath("return.csv"));
                    HostSession.SetText(form, "weekTextBox", "");
                    HostSession.ClickOK(form);
                    Assert.True(form.Visible);
                    form.DialogResult = DialogResult.Cancel;
                });

                Assert.Equal(new[] { "Invalid week: Please select a week for which the data is going to be imported" }, session.Messages);
            }
        }
    }
}
