// Plain stand-in for the Remote Payment program (not available here): the IPluginHost data calls,
// answered from DATA.xml, which stands in for the program's server.
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Com.CalvaZa.RemotePayment.Host
{
    public partial class MainForm
    {
        private string dataFile;
        /// <summary>Everything DATA.xml holds.</summary>
        private DataSet server;
        /// <summary>The checks loaded from the server (table 0) and their detail rows; the grid shows them.</summary>
        private DataSet working;

        private void OpenServer(string file)
        {
            dataFile = file;
            server = new DataSet();
            server.ReadXml(file, XmlReadMode.ReadSchema);
            server.AcceptChanges();
            working = new DataSet(server.DataSetName);
            working.Tables.Add(server.Tables["Checks"].Clone());
            working.Tables.Add(server.Tables["CheckDetail"].Clone());
            DataRelation relation = server.Relations["CheckDetail"];
            working.Relations.Add("CheckDetail", working.Tables[0].Columns[relation.ParentColumns[0].ColumnName],
                working.Tables[1].Columns[relation.ChildColumns[0].ColumnName]);
            // A view of its own, so a filter a plug-in sets on DefaultView does not hide grid rows.
            grid.DataSource = new DataView(working.Tables[0]);
        }

        /// <summary>
        /// Replaces the working set with the server's checks that match filter, with their detail rows.
        /// </summary>
        private void LoadChecks(string filter)
        {
            working.Clear();
            foreach (DataRow row in server.Tables["Checks"].Select(filter))
            {
                working.Tables[0].ImportRow(row);
                foreach (DataRow detail in row.GetChildRows("CheckDetail"))
                {
                    working.Tables[1].ImportRow(detail);
                }
            }
            working.AcceptChanges();
        }

        private static string Quote(string value)
        {
            return "'" + value.Replace("'", "''") + "'";
        }

        public void GetChecks(List<int> comstatusIds)
        {
            List<string> ids = comstatusIds.ConvertAll<string>(delegate(int id) { return id.ToString(); });
            LoadChecks(ids.Count > 0 ? "comstatusId IN (" + string.Join(",", ids.ToArray()) + ")" : "1 = 0");
        }

        public void GetChecks(int[] agentIds, int[] weeks)
        {
            List<string> pairs = new List<string>();
            for (int i = 0; i < agentIds.Length && i < weeks.Length; i++)
            {
                pairs.Add("(agentId = " + agentIds[i] + " AND week = " + weeks[i] + ")");
            }
            LoadChecks(pairs.Count > 0 ? string.Join(" OR ", pairs.ToArray()) : "1 = 0");
        }

        public void GetChecks(int week, string country)
        {
            string filter = "week = " + week;
            if (!string.IsNullOrEmpty(country))
            {
                filter += " AND country = " + Quote(country);
            }
            LoadChecks(filter);
        }

        public DataSet GetAllChecks()
        {
            // As the program does, each call starts on an unfiltered view: no filter left by an earlier command.
            working.Tables[0].DefaultView.RowFilter = "";
            return working;
        }

        /// <summary>
        /// Copies of the selected rows, in grid order, with their detail rows; no rows when nothing is selected.
        /// </summary>
        public DataSet GetSelectedChecks()
        {
            DataSet selected = working.Clone();
            List<DataGridViewRow> rows = new List<DataGridViewRow>();
            foreach (DataGridViewRow gridRow in grid.SelectedRows)
            {
                rows.Add(gridRow);
            }
            rows.Sort(delegate(DataGridViewRow a, DataGridViewRow b) { return a.Index.CompareTo(b.Index); });
            foreach (DataGridViewRow gridRow in rows)
            {
                DataRow row = ((DataRowView)gridRow.DataBoundItem).Row;
                selected.Tables[0].ImportRow(row);
                foreach (DataRow detail in row.GetChildRows("CheckDetail"))
                {
                    selected.Tables[1].ImportRow(detail);
                }
            }
            return selected;
        }

        public DataRow GetOriginalRowById(int comstatusId)
        {
            return working.Tables[0].Rows.Find(comstatusId);
        }

        public DataRow GetOriginalRowByAgentWeek(int agentId, int week)
        {
            DataRow[] rows = working.Tables[0].Select("agentId = " + agentId + " AND week = " + week);
            return rows.Length > 0 ? rows[0] : null;
        }

        /// <summary>
        /// Writes the working set's changed checks back to the server and DATA.xml, then accepts them.
        /// </summary>
        public void TransmitUpdates(bool refresh)
        {
            DataTable checks = server.Tables["Checks"];
            foreach (DataRow row in working.Tables[0].Rows)
            {
                if (row.RowState == DataRowState.Modified)
                {
                    checks.Rows.Find(row[checks.PrimaryKey[0].ColumnName]).ItemArray = row.ItemArray;
                }
            }
            SaveServer();
            working.AcceptChanges();
            if (refresh)
            {
                grid.Refresh();
            }
        }

        private void SaveServer()
        {
            server.AcceptChanges();
            server.WriteXml(dataFile, XmlWriteMode.WriteSchema);
        }

        /// <summary>
        /// The id of the state-change reason with this code, 0 when there is none.
        /// </summary>
        public short StateReasonLookup(string code)
        {
            DataRow[] rows = server.Tables["StateReasons"].Select("code = " + Quote(code));
            return rows.Length > 0 ? (short)rows[0]["stateChangeReasonID"] : (short)0;
        }
    }
}
