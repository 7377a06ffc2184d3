/*
 * Lists the reports of one report type, fetched from the server's SysSet_OtherReportAnalyse
 * facade, and in select mode hands back the first cell of the focused row as the chosen report.
 * Load runs all the fetching: it creates the accesser, hides OK unless IsSelect is set, reads
 * ReportTypeGuid out of FormParas and binds the returned table to the grid. Both OK and a
 * double-click on the grid set SelectReportGuid and close the dialog with OK. DoAccesser turns a
 * server error into an exception, and Load shows its message instead of a list.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Ixtarix.Common;
using Ixtarix.Common.Win;
using Ixtarix.Common.Win.Controls;
using Ixtarix.RCP.NET;

namespace ERP.Win.OtherReportAnalyse
{
    /// <summary>
    /// 分析报表选择: lists the reports of the report type named in FormParas; in select mode the
    /// chosen report's guid is handed back in SelectReportGuid.
    /// </summary>
    public class frmReportAnalyse : FormBase
    {
        private BrowGrid browerGridReport = new BrowGrid();
        private Button btnOK = new Button();
        private Button btnCancel = new Button();
        /// <summary>
        /// Null until Load runs, so DoAccesser may only be called from Load or later.
        /// </summary>
        private NetAccesser accesser = null;

        /// <summary>
        /// Named values in the form "[ReportTypeGuid,9500]".
        /// </summary>
        public string FormParas { get; set; }

        public bool IsSelect { get; set; }

        public string SelectReportGuid { get; set; }

        public frmReportAnalyse()
        {
            FlowLayoutPanel panel = new FlowLayoutPanel();
            panel.Dock = DockStyle.Bottom;
            panel.FlowDirection = FlowDirection.RightToLeft;
            panel.Height = 32;
            btnCancel.Text = "取消";
            btnOK.Text = "确定";
            // With right-to-left flow the first control added sits at the right edge, so Cancel is
            // rightmost and OK is to its left.
            panel.Controls.Add(btnCancel);
            panel.Controls.Add(btnOK);
            browerGridReport.Dock = DockStyle.Fill;
            Controls.Add(browerGridReport);
            // The fill grid is added before the bottom panel so that the panel docks first and the
            // grid fills only the space left above it.
            Controls.Add(panel);
            Text = "分析报表";
            ClientSize = new System.Drawing.Size(480, 320);
            StartPosition = FormStartPosition.CenterParent;
            CancelButton = btnCancel;

            this.Load += new EventHandler(frmReportAnalyse_Load);
            btnOK.Click += new EventHandler(btnOK_Click);
            btnCancel.Click += new EventHandler(btnCancel_Click);
            // Double-clicking reuses the OK handler, so it has the same select-mode and non-empty
            // checks.
            browerGridReport.DataGrid.DoubleClick += new EventHandler(btnOK_Click);
        }

        void frmReportAnalyse_Load(object sender, EventArgs e)
        {
            accesser = new NetAccesser(FacadeURL, this.LinkType);
            try
            {
                // In browse mode OK is hidden, and btnOK_Click would refuse anyway because
                // IsSelect is false.
                btnOK.Visible = IsSelect;
                // With FormParas "[ReportTypeGuid,9500]" this sends "9500". A missing or
                // differently named parameter sends an empty string. A result that is not a
                // DataTable throws here and is shown by the catch below.
                DataTable dtReport = (DataTable)DoAccesser("DsGetReport", GetFormPara("ReportTypeGuid"));
                if (dtReport != null)
                {
                    browerGridReport.BoundToDataTable(dtReport);
                    browerGridReport.advGridView.BestFitColumns();
                }
            }
            catch (Exception exp)
            {
                ShowMessage(exp.Message);
            }
        }

        void btnOK_Click(object sender, EventArgs e)
        {
            // Only select mode hands a report back, and only from a listed row.
            if (IsSelect && browerGridReport.RowCount() > 0)
            {
                // Column 0 of the focused row is read. Setting DialogResult on a form shown
                // modally closes it and returns OK to the caller.
                SelectReportGuid = browerGridReport.GetCellText(0).ToString();
                this.DialogResult = DialogResult.OK;
            }
        }

        void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private string GetFormPara(string name)
        {
            // Only the outer brackets are trimmed. "[ReportTypeGuid,9500]" becomes
            // {"ReportTypeGuid","9500"}, which gives "9500". "[A,1,B,2]" splits into four parts,
            // and a null FormParas gives one empty part; both give an empty string.
            string[] parts = (FormParas ?? string.Empty).Trim('[', ']').Split(',');
            return (parts.Length == 2 && parts[0] == name) ? parts[1] : string.Empty;
        }

        private object DoAccesser(string methodName, string param)
        {
            // The single string parameter is passed as the method's argument, together with the
            // current user's guid.
            object obj = accesser.DoPostBack("SysSet_OtherReportAnalyse", PublicString.UserGuid, methodName, param);
            if (accesser.HasError)
            {
                // The error is rethrown so that Load's catch shows its message and no result is
                // bound.
                throw accesser.Error;
            }
            return obj;
        }
    }
}
