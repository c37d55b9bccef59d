using System;
using System.Configuration;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Com.CalvaZa.RemotePayment.TWPlugin;
using Xunit;

namespace Com.CalvaZa.RemotePayment.Tests
{
    public class TWPluginTests
    {
        private static readonly Encoding Big5 = Encoding.GetEncoding(950);

        /// <summary>Fills every box of the Configure dialog (settings persist between runs).</summary>
        private static void Fill(Form form, string payeeId)
        {
            HostSession.SetText(form, "debitBankAccountNumberTextBox", "0123456789");
            HostSession.SetText(form, "debitBankAccountNameTextBox", "台灣總公司");
            HostSession.SetText(form, "debitBankCodeTextBox", "8");
            HostSession.SetText(form, "debitBranchCodeTextBox", "12");
            HostSession.SetText(form, "payeeIdTextBox", payeeId);
            HostSession.Get<NumericUpDown>(form, "payeeTypeIdNumericUpDown").Value = 58;
            HostSession.Get<NumericUpDown>(form, "handlingFeeTypeNumericUpDown").Value = 13;
            HostSession.SetText(form, "contactNameTextBox", "Lee");
            HostSession.SetText(form, "contactPhoneTextBox", "02-1234");
            HostSession.SetText(form, "contactFaxTextBox", "02-5678");
            HostSession.ClickOK(form);
        }

        private static Action<Form> Export(string file)
        {
            return delegate(Form form)
            {
                HostSession.Get<RadioButton>(form, "radioButtonAll").Checked = true;
                HostSession.SetText(form, "fileNameTextBox", file);
                HostSession.ClickOK(form);
            };
        }

        /// <summary>Configures the plug-in, then exports the week's TW rows; the lines written.</summary>
        private static string[] ExportWeek(HostSession session, int week)
        {
            string file = session.FilePath("tw.txt");
            // Configure runs first, so the export reads the settings Fill has just saved.
            session.Run("Configure", delegate(Form form) { Fill(form, "12345675"); });
            session.GetData(week, "TW");
            session.Run("Export", Export(file));
            return File.ReadAllLines(file, Big5);
        }

        private static void Import(HostSession session, string file, params string[] lines)
        {
            File.WriteAllLines(file, lines, Big5);
            session.Run("Import", delegate(Form form)
            {
                HostSession.SetText(form, "fileNameTextBox", file);
                HostSession.ClickOK(form);
            });
        }

        /// <summary>The text of a line's field, by its place in code-page 950 bytes.</summary>
        private static string Field(string line, int offset, int length)
        {
            // Encodes the whole line first, so the slice is taken by byte position, not by
            // character.
            return Big5.GetString(Big5.GetBytes(line), offset, length);
        }

        [Fact]
        public void ExportWritesFixedWidthBig5LinesOfNumericBankCodesAndMarksThemSent()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                string[] lines = ExportWeek(session, 216);
                Assert.Equal(3, lines.Length);
                foreach (string line in lines)
                {
                    // Every line is exactly 594 bytes, whatever mix of single- and double-byte
                    // characters it holds.
                    Assert.Equal(594, Big5.GetByteCount(line));
                }
                // The date comes from the host's picker, so the expected text is built at run
                // time.
                string date = HostSession.Get<DateTimePicker>(session.Host, "checkDatePicker").Value.ToString("yyyyMMdd");
                Assert.Equal("0008001" + date + "000000000000123450" + "0123456789".PadRight(17), Field(lines[0], 0, 50));
                // Offsets and lengths count code-page 950 bytes, and each Chinese character takes
                // two. "台灣總公司".PadRight(55) is 5 + 50 characters, which is 10 + 50 = 60 bytes.
                Assert.Equal("台灣總公司".PadRight(55), Field(lines[0], 50, 60));
                // 3 + 54 characters are 6 + 54 = 60 bytes, the same field width.
                Assert.Equal("王小明".PadRight(57), Field(lines[0], 127, 60));
                Assert.Equal("0080012" + "0040012" + "801-8001", Field(lines[0], 187, 22));
                // The payee id starts at byte 321, three bytes after 318.
                Assert.Equal("174" + "12345675".PadRight(17) + "58 13 ", Field(lines[0], 318, 26));
                // 32 characters are 6 + 29 = 35 bytes.
                Assert.Equal("王小明".PadRight(32), Field(lines[0], 459, 35));
                Assert.Equal("53 ", Field(lines[1], 318, 3));
                Assert.Equal("台灣貿易有限公司".PadRight(52), Field(lines[2], 127, 60));
                Assert.Equal("58 ", Field(lines[2], 318, 3));
                Assert.Equal(2, session.State(8001));
                Assert.Equal(2, session.State(8003));
                Assert.Equal(1, session.State(8004));
                Assert.Equal(1, session.State(8005));
                Assert.Contains("Export completed: Successfully exported 3 commissions", session.Messages);

                // The rows already sent are in state 2, so a second export writes an empty file
                // and a "No commissions" message.
                session.Run("Export", Export(session.FilePath("again.txt")));
                Assert.Empty(File.ReadAllLines(session.FilePath("again.txt"), Big5));
                Assert.Contains("Export completed: No commissions were exported!", session.Messages);
            }
        }

        [Fact]
        public void ImportCompletesCode08AndRejectsCode09()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                string[] lines = ExportWeek(session, 216);
                string tail = new string(' ', 18);

                // A result line is the export line plus a two-character code and 18 spaces. 08
                // gives state 6, 09 gives state 3, and 99 leaves state 2.
                Import(session, session.FilePath("result.txt"), lines[0] + "08" + tail, lines[1] + "09" + tail, lines[2] + "99" + tail);
                Assert.Equal(6, session.State(8001));
                Assert.Equal(3, session.State(8002));
                Assert.Equal(2, session.State(8003));
            }
        }

        [Fact]
        public void ConfigureSavesTheSettingsAndExportReopensItUntilTheDebitOnesAreSet()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                string file = session.FilePath("tw.txt");
                session.Run("Configure", delegate(Form form) { Fill(form, ""); });
                session.GetData(216, "TW");
                // The handlers answer the forms in the order they open: two Configure dialogs,
                // then the export dialog. The last Configure sets the exported payee id.
                session.Run("Export", delegate(Form form)
                {
                    Assert.Equal("0123456789", HostSession.Get<TextBox>(form, "debitBankAccountNumberTextBox").Text);
                    Fill(form, "");
                }, delegate(Form form) { Fill(form, "99887766"); }, Export(file));

                Assert.Equal("99887766".PadRight(17), Field(File.ReadAllLines(file, Big5)[0], 321, 17));
            }
        }

        [Fact]
        public void AboutShowsTheVersion()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                session.Run("About");
                Assert.Contains("About TW Plugin: TW Plugin for Remote Payment.Version:1.0.0.0\r\nCopyright (c) CalvaZa 2007", session.Messages);
            }
        }

        [Fact]
        public void AnEightDigitIdComesBackThroughTheSavedExtraDigits()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                string line = ExportWeek(session, 215)[0];
                // The line starts with only the last seven digits of 12345678. The full id sits at
                // byte 344, padded to 30.
                Assert.Equal("2345678", line.Substring(0, 7));
                Assert.Equal("12345678".PadRight(30), Field(line, 344, 30));

                // As in a later session: the settings read back from the user config.
                ((ApplicationSettingsBase)typeof(Plugin).Assembly.GetType("Com.CalvaZa.RemotePayment.TWPlugin.Properties.Settings")
                    .GetProperty("Default").GetValue(null, null)).Reload();
                // After the settings are reloaded, the import still resolves row 12345678.
                Import(session, session.FilePath("result.txt"), line + "08" + new string(' ', 18));
                Assert.Equal(6, session.State(12345678));
            }
        }
    }
}
