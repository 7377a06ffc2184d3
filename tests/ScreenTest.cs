// Test helper: the main window opened as the shell opens it, on a fresh server stand-in, with
// the steps a user takes on it.
using System;
using System.Linq;
using System.Windows.Forms;
using ERP.Win.OperationWarning;
using Ixtarix.Common.Win.Controls;

namespace Tests
{
    public abstract class ScreenTest : IDisposable
    {
        protected readonly Server server = new Server();
        protected frmMain main;

        protected ScreenTest()
        {
            Ui.Reset();
        }

        public void Dispose()
        {
            if (main != null) main.Dispose();
            server.Dispose();
        }

        /// <summary>Opens the main window as the shell does.</summary>
        protected void Open(string user = Server.Admin, string rightModel = null, string url = null)
        {
            main = Shell.Program.OpenModule(rightModel == null ? new[] { url ?? server.Url, user } : new[] { url ?? server.Url, user, rightModel });
            main.Show();
            Ui.Pump();
        }

        protected TreeView Tree { get { return Ui.Get<TreeView>(main, "tvNoteNoticeService"); } }

        protected BrowGrid Grid { get { return Ui.Get<BrowGrid>(main, "browerGridMain"); } }

        /// <summary>Clicks a subsystem in the tree, then into the grid, on the row with that code.</summary>
        protected void Pick(string subSystem, params string[] codes)
        {
            Tree.SelectedNode = Tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == subSystem);
            Ui.Pump();
            Grid.DataGrid.Focus();
            Grid.DataGrid.ClearSelection();
            if (codes.Length > 0)
                Grid.advGridView.FocusedRowHandle = Codes().IndexOf(codes[0]);
            foreach (string code in codes)
                Grid.DataGrid.Rows[Codes().IndexOf(code)].Selected = true;
            Ui.Pump();
        }

        protected System.Collections.Generic.List<string> Codes()
        {
            return Enumerable.Range(0, Grid.RowCount()).Select(i => Grid.GetCellText(i, "服务代码").ToString()).ToList();
        }

        protected string Started(string code)
        {
            return Grid.GetCellText(Codes().IndexOf(code), "是否启用").ToString();
        }

        /// <summary>Double-clicks the grid, as a user opens a row to view it.</summary>
        protected void DoubleClickGrid()
        {
            Grid.DataGrid.Focus();
            typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(Grid.DataGrid, new object[] { EventArgs.Empty });
        }
    }
}
