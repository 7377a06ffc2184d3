// Stand-in for the outside framework's Ixtarix.Common.Win.Controls.BrowGrid: a browse grid over
// a bound table, with row handles that are the grid's row indexes.
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using Ixtarix.RCP.NET;

namespace Ixtarix.Common.Win.Controls
{
    public class BrowGrid : UserControl
    {
        private readonly DataGridView grid = new DataGridView();

        public BrowGrid()
        {
            grid.Dock = DockStyle.Fill;
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.MultiSelect = true;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            Controls.Add(grid);
            advGridView = new GridView(grid);
        }

        public object CtrlObject { get; set; }
        public string FacadeURL { get; set; }
        public string KeyField { get; set; }
        public emLinkType LinkType { get; set; }
        public string NetInfo { get; set; }
        public DateTime SysDate { get; set; }
        public string TipCaption { get; set; }
        public bool IsAllowSelected { get; set; }
        public bool ShowCaption { get; set; }

        /// <summary>The inner grid control.</summary>
        public DataGridView DataGrid { get { return grid; } }

        public GridView advGridView { get; private set; }

        public void BoundToDataTable(DataTable table)
        {
            grid.DataSource = table;
        }

        public void BoundToDataSet(DataSet dataSet, string tableName)
        {
            grid.DataSource = dataSet.Tables[tableName];
        }

        public int RowCount()
        {
            return grid.Rows.Count;
        }

        public object GetCellText(int column)
        {
            return GetCellText(advGridView.FocusedRowHandle, column);
        }

        public object GetCellText(string column)
        {
            return GetCellText(advGridView.FocusedRowHandle, column);
        }

        public object GetCellText(int rowHandle, string column)
        {
            return advGridView.GetRowCellValue(rowHandle, column);
        }

        public object GetCellText(int rowHandle, int column)
        {
            return advGridView.Row(rowHandle)[column];
        }

        public int[] SelectedRows()
        {
            List<int> rows = new List<int>();
            foreach (DataGridViewRow row in grid.SelectedRows)
                rows.Add(row.Index);
            rows.Sort();
            return rows.ToArray();
        }

        public void SelectAll()
        {
            grid.SelectAll();
        }

        public void ClearAll()
        {
            grid.ClearSelection();
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>Stand-in for the DevExpress grid view: the view of a BrowGrid's inner grid.</summary>
    public class GridView
    {
        private readonly DataGridView grid;

        public GridView(DataGridView grid)
        {
            this.grid = grid;
        }

        public int FocusedRowHandle
        {
            // When no row is current, this stub gives -1, whereas DevExpress gives
            // GridControl.InvalidRowHandle (int.MinValue) when no row is focused.
            get { return grid.CurrentRow == null ? -1 : grid.CurrentRow.Index; }
            set { grid.CurrentCell = grid.Rows[value].Cells[grid.CurrentCell == null ? 0 : grid.CurrentCell.ColumnIndex]; }
        }

        /// <summary>
        /// This stub gives the WinForms DataGridViewColumnCollection, not the DevExpress
        /// GridColumnCollection of GridColumn objects.
        /// </summary>
        public DataGridViewColumnCollection Columns { get { return grid.Columns; } }

        public void SelectAll()
        {
            grid.SelectAll();
        }

        /// <summary>Deletes the selected rows from the bound table.</summary>
        public void DeleteSelectedRows()
        {
            List<DataRow> rows = new List<DataRow>();
            foreach (DataGridViewRow row in grid.SelectedRows)
                rows.Add(((DataRowView)row.DataBoundItem).Row);
            foreach (DataRow row in rows)
                row.Delete();
        }

        public void BestFitColumns()
        {
            grid.AutoResizeColumns();
        }

        public object GetRowCellValue(int rowHandle, string column)
        {
            // A handle outside the rows throws here from the row collection, whereas DevExpress
            // returns null for an invalid row handle.
            return Row(rowHandle)[column];
        }

        internal DataRow Row(int rowHandle)
        {
            return ((DataRowView)grid.Rows[rowHandle].DataBoundItem).Row;
        }
    }
}
