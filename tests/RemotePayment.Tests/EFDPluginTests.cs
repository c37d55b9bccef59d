using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Com.CalvaZa.RemotePayment.EFDPlugin;
using Xunit;

namespace Com.CalvaZa.RemotePayment.Tests
{
    public class EFDPluginTests
    {
        /// <summary>
        /// Builds the dialog handler that types the file name and confirms, so a test can answer
        /// the export or import dialog without a user.
        /// </summary>
        private static Action<Form> Choose(string file)
        {
            return delegate(Form form)
            {
                HostSession.SetText(form, "fileNameTextBox", file);
                HostSession.ClickOK(form);
            };
        }

        [Fact]
        public void ExportWritesTheBulkCsvOfCreatedCommissionsWithCountAndTotal()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                string file = session.FilePath("efd.csv");
                string today = DateTime.Today.ToString("yyyyMMdd");
                session.GetData(216, "IE");
                // The comma in this name would split a CSV field; the expected line shows it
                // written as "Walsh  Sean".
                session.Host.GetOriginalRowById(6002)["agentname"] = "Walsh, Sean";
                CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                // German culture writes decimals with a comma. The expected "25.50" and the cents
                // total prove the amounts are formatted independently of the thread culture.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                try
                {
                    session.Run("Export", Choose(file));
                }
                finally
                {
                    // Restored in finally so that a failed export cannot leave later tests on the
                    // same thread running under de-DE.
                    Thread.CurrentThread.CurrentCulture = culture;
                }

                string[] lines = File.ReadAllLines(file);
                Assert.Equal(4, lines.Length);
                Assert.Equal("BULKCSV,Company Name 2,,ABCD," + today + "," + file + ",PROD", lines[0]);
                // Field 13 of a TRN line holds the commission id.
                Assert.Equal("6001", lines[1].Split(',')[13]);
                Assert.Equal("TRN,ACH,TCH,,,12345678,,EUR,PAY,D,C,,1,6002,,EXAMPLECO,,,,,,,,Walsh  Sean,602,1 Main Street,,Dublin,,D02 X285,IE,"
                    + today + ",EXAMPLECO COM,EUR,25.50,BEN,,IE64IRCE92050112345678,,,,IRCEIE2D,Bank of Ireland,IE", lines[2]);
                // Every amount counts in cents: 10000 + 2550.
                Assert.Equal("BULKCSVTRAILER,2,12550,", lines[3]);
                Assert.Equal(2, session.State(6001));
                Assert.Equal(2, session.State(6002));
                Assert.Contains("Export completed: Successfully exported 2 commissions", session.Messages);
            }
        }

        [Fact]
        public void ImportOfTheExportedFileCompletesItsCommissions()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                string file = session.FilePath("efd.csv");
                session.GetData(216, "IE");
                session.Run("Export", Choose(file));
                Assert.Equal(2, session.State(6001));

                session.Run("Import", Choose(file));
                // Only 6001 and 6002 were exported, so only they complete. 6003 is not in the file
                // and keeps state 2.
                Assert.Equal(6, session.State(6001));
                Assert.Equal(6, session.State(6002));
                Assert.Equal(2, session.State(6003));
            }
        }

        [Fact]
        public void AboutShowsTheVersion()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                session.Run("About");
                Assert.Contains("About EFD Plugin: EFD Plugin for Remote Payment.Version:1.0.0.0\r\nCopyright © Example Software 2007", session.Messages);
            }
        }
    }
}
