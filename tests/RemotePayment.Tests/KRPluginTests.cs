using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using Com.CalvaZa.RemotePayment.KRPlugin;
using NPOI.SS.UserModel;
using Xunit;

namespace Com.CalvaZa.RemotePayment.Tests
{
    public class KRPluginTests
    {
        /// <summary>Runs the export command on week 216's KR checks and returns the sheet written.</summary>
        private static ISheet Export(HostSession session, string command)
        {
            // The order is required: GetData must load week 216's KR rows before the command runs.
            // Otherwise the export has nothing to write.
            string file = session.FilePath("kr.xls");
            session.GetData(216, "KR");
            ExportTo(session, command, file);
            return HostSession.ReadXls(file).GetSheetAt(0);
        }

        private static void ExportTo(HostSession session, string command, string file)
        {
            session.Run(command, delegate(Form form)
            {
                // Runs inside the dialog before OK, so the filter must offer only .xls.
                Assert.Equal("Excel (*.xls)|*.xls", HostSession.Get<SaveFileDialog>(form, "saveFileDialog").Filter);
                HostSession.SetText(form, "fileNameTextBox", file);
                HostSession.ClickOK(form);
            });
        }

        private static string Text(ISheet sheet, int row, int col)
        {
            return sheet.GetRow(row).GetCell(col).StringCellValue;
        }

        private static double Number(ISheet sheet, int row, int col)
        {
            return sheet.GetRow(row).GetCell(col).NumericCellValue;
        }

        private static object Call(string method, params object[] args)
        {
            // Reaches non-public instance methods through reflection on a new Plugin, so a rename
            // or signature change fails only at run time. An unknown name makes GetMethod return
            // null, which ends in a NullReferenceException.
            return typeof(Plugin).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new Plugin(), args);
        }

        private static int Reason(HostSession session, int comstatusId)
        {
            // The column holds a short, and a boxed short cannot be unboxed straight to int. It is
            // read from session.Server(), so it shows what was stored, not the host's row.
            return (short)session.Server().Tables["Checks"].Rows.Find(comstatusId)["stateChangeReasonID"];
        }

        [Fact]
        public void ExportVerifyWritesTenPerCreatedCommissionAndMarksThemProcessed()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                ISheet sheet = Export(session, "Export Verify");

                Assert.Equal("이체", sheet.SheetName);
                Assert.Equal("long name", Text(sheet, 0, 6));
                Assert.Equal("국민은행", Text(sheet, 1, 0));
                Assert.Equal("123-45-678901", Text(sheet, 1, 1));
                Assert.Equal(10.0, Number(sheet, 1, 3));
                Assert.Equal("김민준^3001", Text(sheet, 1, 4));
                Assert.Equal("김민준^3001", Text(sheet, 1, 5));
                Assert.Equal("김민준", Text(sheet, 1, 6));
                // "Alexander" exceeds five characters, so it becomes "Alexa~" followed by the id.
                Assert.Equal("Alexa~^3002", Text(sheet, 2, 4));
                // Only 3001 and 3002 are exported. 3003 ends in state 9 and is left out.
                Assert.Null(sheet.GetRow(3));
                Assert.Equal(2, session.State(3001));
                Assert.Equal(300, Reason(session, 3002));
                Assert.Equal(9, session.State(3003));
                Assert.Contains("Export completed: Successfully exported 2 commissions", session.Messages);
            }
        }

        [Fact]
        public void ExportRemitWritesSignedVerifiedCommissionsNetOfEstimatedTaxes()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                ISheet sheet = Export(session, "Export Remit");

                Assert.Equal("우리은행", Text(sheet, 1, 0));
                Assert.Equal(1193837.0, Number(sheet, 1, 3));
                Assert.Equal("이서연^3003", Text(sheet, 1, 5));
                Assert.Null(sheet.GetRow(2));
                Assert.Equal(2, session.State(3003));
                Assert.Equal(303, Reason(session, 3003));
                Assert.Equal(9, session.State(3004));
                Assert.Equal(9, session.State(3005));
                Assert.Equal(9, session.State(3008));

                // The directory does not exist, so the save fails, and only the last message is
                // checked.
                ExportTo(session, "Export Remit", session.FilePath("missing/kr.xls"));
                Assert.Equal(HostSession.SaveFailed, session.Messages[session.Messages.Count - 1]);
            }
        }

        [Fact]
        public void ExportVerifyThatCannotBeSavedKeepsTheStatesAndSaysSo()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                session.GetData(216, "KR");
                ExportTo(session, "Export Verify", session.FilePath("missing/kr.xls"));

                Assert.Equal(new[] { HostSession.SaveFailed }, session.Messages);
                // The host keeps the stored value as a byte, so the expected value must be
                // (byte)1. A boxed int would not be equal. A failed save leaves every row as it
                // was.
                Assert.Equal((byte)1, session.Host.GetOriginalRowById(3001)["commissionPayStateID"]);
                Assert.Equal(DataRowState.Unchanged, session.Host.GetOriginalRowById(3002).RowState);
            }
        }

        [Fact]
        public void ExportAccountingWritesTheTaxSheetOfCompletedCommissions()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                ISheet sheet = Export(session, "Export Accounting");

                Assert.Equal("세무년월", Text(sheet, 0, 0));
                Assert.Equal("2008-04", Text(sheet, 1, 0));
                Assert.Equal("2008-04-11", Text(sheet, 1, 1));
                Assert.Equal("정하늘", Text(sheet, 1, 3));
                Assert.Equal("800606-1234567", Text(sheet, 1, 4));
                Assert.Equal("서울특별시 강남구 테헤란로 1 101호", Text(sheet, 1, 5));
                Assert.Equal(1500000.0, Number(sheet, 1, 11));
                // In this data, 45000 is 3% of 1500000 and 4500 is a tenth of 45000.
                Assert.Equal(45000.0, Number(sheet, 1, 13));
                Assert.Equal(4500.0, Number(sheet, 1, 14));
                // The second accounting row leaves column 0 without a cell, unlike the first row,
                // which holds "2008-04".
                Assert.Null(sheet.GetRow(2).GetCell(0));
                Assert.Equal("1208812345", Text(sheet, 2, 4));
                Assert.Equal(1193837.0, Number(sheet, 2, 11));
                Assert.Equal(37030.0, Number(sheet, 2, 13));
                Assert.Null(sheet.GetRow(3));
                Assert.Equal(6, session.State(3006));

                ExportTo(session, "Export Accounting", session.FilePath("missing/kr.xls"));
                Assert.Equal(HostSession.SaveFailed, session.Messages[session.Messages.Count - 1]);
            }
        }

        [Fact]
        public void ExportAdjustmentsWritesOneRowPerNegativeAdjustmentLine()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                ISheet sheet = Export(session, "Export Adjustments");

                Assert.Equal("이체", sheet.SheetName);
                // Adjustment amounts stay negative, one row per negative adjustment line.
                Assert.Equal(-50000.0, Number(sheet, 1, 3));
                Assert.Equal("정하늘^3006", Text(sheet, 1, 4));
                Assert.Equal(-30000.0, Number(sheet, 2, 3));
                Assert.Equal("Daeha~^3007", Text(sheet, 2, 4));
                Assert.Null(sheet.GetRow(3));
                Assert.Contains("Export completed: Successfully exported 2 commissions", session.Messages);

                ExportTo(session, "Export Adjustments", session.FilePath("missing/kr.xls"));
                Assert.Equal(HostSession.SaveFailed, session.Messages[session.Messages.Count - 1]);
            }
        }

        [Fact]
        public void AboutShowsTheVersion()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                session.Run("About");
                Assert.Contains("About KR Plugin: KR Plugin for Remote Payment.Version:1.0.0.0\r\nCopyright (c) CalvaZa 2007", session.Messages);
            }
        }

        [Fact]
        public void ReferencesRoundTripThroughParseNameAndParseCommissionId()
        {
            // Names longer than five characters become their first five plus "~". Shorter names
            // are kept as they are. The result is name^id.
            Assert.Equal("Alexa~^1234", Call("CreateReference", "Alexander", "1234"));
            Assert.Equal("Kim^7", Call("CreateReference", "Kim", "7"));
            Assert.Equal("Alexa~", Call("ParseName", "Alexa~^1234"));
            Assert.Equal(1234, Call("ParseCommissionId", "Alexa~^1234"));
            // The id is the field after the first "^". Later fields are ignored.
            Assert.Equal(77, Call("ParseCommissionId", "A^77^x"));
            Assert.Null(Call("ParseName", "Kim"));
            Assert.Null(Call("ParseCommissionId", "Kim"));
            // A missing "^" or a non-numeric id gives null instead of throwing.
            Assert.Null(Call("ParseCommissionId", "Kim^x"));
        }

        [Fact]
        public void VerifyTableNeedsTheExpectedColumnsFirstAndInOrder()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("No");
            dt.Columns.Add("입금은행");
            dt.Columns.Add("extra");

            // The expected names must match the table's first columns in order. Extra trailing
            // columns are allowed.
            Assert.Equal(true, Call("VerifyTable", dt, new string[] { "No", "입금은행" }));
            // More names than columns, a mismatch, or a null table all give false.
            Assert.Equal(false, Call("VerifyTable", dt, new string[] { "No", "입금은행", "extra", "금액" }));
            Assert.Equal(false, Call("VerifyTable", dt, new string[] { "No", "금액" }));
            Assert.Equal(false, Call("VerifyTable", null, new string[] { "No" }));
        }

        [Fact]
        public void ProcessTableAcceptsOnlyResultZeroWithTheMatchingName()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("실입금주명");
            dt.Columns.Add("응답코드");
            dt.Columns.Add("비고");
            dt.Rows.Add("Kim", "0", "Kim^7");
            dt.Rows.Add("Lee", "1", "Lee^8");
            dt.Rows.Add("Choi", "0", "Park^9");
            dt.Rows.Add("Han", "", "Han^10");
            dt.Rows.Add("Kim", "0", "Kim");

            // An id is returned for every row whose reference parses (7, 8, 9, 10), whatever its
            // result. Only the "Kim" row, with code "0" and a matching name, is accepted. "Choi"
            // fails on the name and "Han" on the empty code.
            List<int> ids = (List<int>)Call("ProcessTable", dt, "응답코드", "비고");

            Assert.Equal(new[] { 7, 8, 9, 10 }, ids);
            // ProcessTable inserts Accept and Commission ahead of the existing columns.
            Assert.Equal("Accept", dt.Columns[0].ColumnName);
            Assert.Equal("Commission", dt.Columns[1].ColumnName);
            Assert.Equal(new object[] { true, false, false, false, false },
                new List<DataRow>(dt.Select()).ConvertAll<object>(delegate(DataRow row) { return row["Accept"]; }));
            Assert.Equal(7, dt.Rows[0]["Commission"]);
            // A reference without "^" gets DBNull and adds no id.
            Assert.Equal(System.DBNull.Value, dt.Rows[4]["Commission"]);
        }

        [Fact]
        public void GetBonusTaxValuesEstimatesTaxesUnlessBothTaxLinesExist()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                session.GetData(216, "KR");
                DataSet checks = session.Host.GetAllChecks();
                // 3003 has an income tax line only: both taxes are still estimated.
                checks.Tables[1].Rows.Add(3003, 1, "Income tax", -37, -37037, 25);
                foreach (object[] expected in new object[][]
                {
                    new object[] { 3006, 1500000M, 45000M, 4500M },
                    new object[] { 3003, 1193837M, 37030M, 3700M }
                })
                {
                    // Invoke writes out/ref results back into this array, so the three decimal
                    // slots start at 0M and are read back from args afterwards. The DataView picks
                    // the one current Checks row with that comstatusId.
                    object[] args = { new DataView(checks.Tables[0], "comstatusId = " + expected[0], "", DataViewRowState.CurrentRows)[0], 0M, 0M, 0M };
                    Call("GetBonusTaxValues", args);
                    // Expected values are decimals (the M suffix) because a boxed decimal never
                    // equals a boxed double.
                    Assert.Equal(new object[] { expected[1], expected[2], expected[3] }, new object[] { args[1], args[2], args[3] });
                }
            }
        }
    }
}
