/*
 * Manages business-warning services through a tree and a grid: the tree holds one root node and a
 * child for each subsystem, and the grid lists the services of the selected node. Every server
 * call goes through DoAccesser, which posts a method name and argument to the
 * SysSet_OperationWarning facade under the current user's guid and turns a reported error into an
 * exception. The NetAccesser is only created in the Load handler, so no server call can work
 * before the form has loaded. The data-changing toolbar actions first pass RightCheck, then act on
 * the selected tree node and on grid rows, open frmNewService as a modal dialog where needed, and
 * reload the grid afterwards. The action methods catch their own exceptions and show the message
 * instead of letting it escape the event handler.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using Ixtarix.Common.Win;
using Ixtarix.RCP.NET;
using Ixtarix.Common;

namespace ERP.Win.OperationWarning
{
    public partial class frmMain : FormBase
    {
        /// <summary>
        /// Report type handed as ReportTypeGuid to every frmNewService dialog opened here (new,
        /// modify and browse); it keeps the reportTypeGuid field's initial value unless a caller
        /// sets it before those dialogs open.
        /// </summary>
        public string ReportTypeGuid
        {
            get { return reportTypeGuid; }
            set { reportTypeGuid = value; }
        }

        /// <summary>
        /// Subsystem rows fetched once in MethLoad; each row's Name column becomes one child node,
        /// and later lookups go back to the server by that node text rather than to this table.
        /// </summary>
        DataTable dtSubSystem;
        /// <summary>
        /// Set by MethStart and MethStop to the focused row handle before the grid is reloaded; the
        /// foreach in MethDelete declares a local of the same name, which hides this field inside
        /// that loop.
        /// </summary>
        private int rowHandle = 0;
        /// <summary>
        /// Created in the Load handler; DoAccesser dereferences it, so any server call made before
        /// Load would throw.
        /// </summary>
        NetAccesser accesser = null;
        private string reportTypeGuid = "9500";

        public frmMain()
        {
            InitializeComponent();

            // The constructor only attaches handlers; building the accesser and loading data wait
            // for the Load event.
            this.Load += new EventHandler(frmMain_Load);
            tvNoteNoticeService.AfterSelect += new TreeViewEventHandler(tvNoteNoticeService_AfterSelect);
            toolNew.Click += new EventHandler(toolNew_Click);
            toolModify.Click += new EventHandler(toolModify_Click);
            toolDelete.Click += new EventHandler(toolDelete_Click);
            toolRefresh.Click += new EventHandler(toolRefresh_Click);
            toolStart.Click += new EventHandler(toolStart_Click);
            toolStop.Click += new EventHandler(toolStop_Click);
            toolSelectAll.Click += new EventHandler(toolSelectAll_Click);
            toolCleanAll.Click += new EventHandler(toolCleanAll_Click);
            toolExit.Click += new EventHandler(toolExit_Click);

            // Double-clicking the grid opens the service dialog in browse status; it is the only
            // action here that is not started from a toolbar button.
            this.browerGridMain.DataGrid.DoubleClick += new EventHandler(DataGrid_DoubleClick);
            // Only the root node swaps its selected icon: index 0 (key Open) after expanding and 1
            // (key Close) after collapsing, which are the same indexes the tree uses by default
            // for selected and unselected nodes.
            tvNoteNoticeService.AfterExpand += new TreeViewEventHandler(tvNoteNoticeService_AfterExpand);
            tvNoteNoticeService.AfterCollapse += new TreeViewEventHandler(tvNoteNoticeService_AfterCollapse);
        }

        void frmMain_Load(object sender, EventArgs e)
        {
            // FacadeURL and LinkType are the form's own settings, the same values later copied
            // into every frmNewService dialog; the accesser must exist before MethLoad makes its
            // first call.
            accesser = new NetAccesser(FacadeURL, this.LinkType);
            MethLoad();
        }

        void tvNoteNoticeService_AfterSelect(object sender, TreeViewEventArgs e)
        {
            MethAfterSelect(sender, e);
        }

        void toolNew_Click(object sender, EventArgs e)
        {
            // Each data-changing button acts only when RightCheck grants the named right, and the
            // right's name passed here matches the button's caption.
            if (RightCheck("新增"))
                MethNew();
        }

        void toolModify_Click(object sender, EventArgs e)
        {
            if (RightCheck("修改"))
                MethModify();
        }
        void toolDelete_Click(object sender, EventArgs e)
        {
            if (RightCheck("删除"))
                MethDelete();
        }
        void toolRefresh_Click(object sender, EventArgs e)
        {
            // Refresh, select-all, clear-all and exit are not gated by any right.
            MethRefresh();
        }

        void toolStart_Click(object sender, EventArgs e)
        {
            if (RightCheck("启用"))
                MethStart();
        }

        void toolStop_Click(object sender, EventArgs e)
        {
            if (RightCheck("停用"))
                MethStop();
        }

        void toolSelectAll_Click(object sender, EventArgs e)
        {
            MethSelectAll();
        }

        void toolCleanAll_Click(object sender, EventArgs e)
        {
            MethCleanAll();
        }

        void toolExit_Click(object sender, EventArgs e)
        {
            MethExit();
        }

        void DataGrid_DoubleClick(object sender, EventArgs e)
        {
            MethDataGrid_DoubleClick();
        }

        void tvNoteNoticeService_AfterExpand(object sender, TreeViewEventArgs e)
        {
            if (e.Node.Level == 0)
                e.Node.SelectedImageIndex = 0;
        }

        void tvNoteNoticeService_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            if (e.Node.Level == 0)
                e.Node.SelectedImageIndex = 1;
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void MethLoad()
        {
            try
            {
                // The root node is added before the server call, so it appears even when the
                // subsystem query fails or returns null; in that case the tree stays collapsed and
                // no list is loaded.
                tvNoteNoticeService.Nodes.Add("预警服务");
                dtSubSystem = (DataTable)DoAccesser("DsGetSubSystem", "");

                if (dtSubSystem != null)
                {
                    foreach (DataRow drname in dtSubSystem.Rows)
                    {
                        TreeNode subSystemNode = new TreeNode();
                        subSystemNode.Text = drname["Name"].ToString();
                        tvNoteNoticeService.Nodes[0].Nodes.Add(subSystemNode);
                    }

                    tvNoteNoticeService.ExpandAll();
                    tvNoteNoticeService.Focus();
                    tvNoteNoticeService.Select();

                    // Nodes[0] is the root just added, so the grid starts with the head list from
                    // DsGetServiceHead rather than with one subsystem's services.
                    if (tvNoteNoticeService.Nodes[0] != null)
                    {
                        LoadDsService(tvNoteNoticeService.Nodes[0]);
                    }
                }
            }
            catch (Exception exp)
            {
                ShowMessage(exp.Message);
            }
        }

        private void MethAfterSelect(object sender, TreeViewEventArgs e)
        {
            // Any selection switches the root's unselected icon to index 0 (Open).
            tvNoteNoticeService.Nodes[0].ImageIndex = 0;
            LoadDsService(e.Node);
            // Focus goes back to the tree, and MethModify and MethDelete do nothing while the tree
            // has focus, so the user must click into the grid before those buttons act.
            tvNoteNoticeService.Focus();
        }

        /// <summary>
        /// A child node is turned into its subsystem guid through GetSubSystemGuid and DsGetService
        /// lists that subsystem's services; the root instead lists DsGetServiceHead. When the guid
        /// is empty or the table is null, no rebinding happens and the grid keeps its previous
        /// rows.
        /// </summary>
        private void LoadDsService(TreeNode treeNode)
        {
            try
            {
                if (treeNode.Level != 0)
                {
                    // The cast expects the server to return a string; any other type raises
                    // InvalidCastException, which the catch below shows as a message.
                    string strSubSystem = (string)DoAccesser("GetSubSystemGuid", treeNode.Text);

                    if (strSubSystem != string.Empty)
                    {
                        DataTable dsMain = (DataTable)DoAccesser("DsGetService", strSubSystem);

                        if (dsMain != null)
                        {
                            this.browerGridMain.BoundToDataTable(dsMain);
                        }
                    }
                }
                else
                {
                    DataTable dsMain = (DataTable)DoAccesser("DsGetServiceHead", "");

                    if (dsMain != null)
                    {
                        this.browerGridMain.BoundToDataTable(dsMain);
                    }
                }
            }
            catch (Exception exp)
            {
                ShowMessage(exp.Message);
            }
        }

        /// <summary>
        /// 新增方法
        /// </summary>
        private void MethNew()
        {
            try
            {
                if (tvNoteNoticeService.SelectedNode != null)
                {
                    // Only a subsystem node can receive a new service; with the root or nothing
                    // selected the button does nothing.
                    if (tvNoteNoticeService.SelectedNode.Level != 0)
                    {
                        object objrs = DoAccesser("GetSubSystemGuid", tvNoteNoticeService.SelectedNode.Text);
                        frmNewService frmNew = new frmNewService();
                        frmNew.FacadeURL = this.FacadeURL;
                        frmNew.LinkType = this.LinkType;
                        frmNew.Text = "业务预警-新增";
                        // The new service's guid is created here on the client and handed to the
                        // dialog together with the subsystem guid looked up by node text.
                        frmNew.ServiceGuid = Guid.NewGuid().ToString();
                        frmNew.SubSystemGuid = objrs.ToString();
                        frmNew.ReportTypeGuid = ReportTypeGuid;
                        frmNew.FormStatus = "新增";
                        frmNew.RightModelGuid = this.rightModelGuid;
                        frmNew.ShowDialog();
                        // ShowDialog blocks until the dialog closes, and the list is reloaded
                        // whatever the dialog result was.
                        MethRefresh();
                    }
                }
            }
            catch (Exception exp)
            {
                ShowMessage(exp.Message);
            }
        }

        /// <summary>
        /// 修改方法
        /// </summary>
        private void MethModify()
        {
            try
            {
                if (tvNoteNoticeService.SelectedNode != null)
                {
                    if (tvNoteNoticeService.SelectedNode.Level != 0)
                    {
                        // While the tree has focus this returns silently; MethAfterSelect puts
                        // focus back on the tree after every selection.
                        if (!tvNoteNoticeService.Focused)
                        {
                            if (this.browerGridMain.RowCount() > 0)
                            {
                                frmNewService frmModify = new frmNewService();
                                frmModify.Text = "业务预警-修改";
                                frmModify.FormStatus = "修改";
                                frmModify.FacadeURL = this.FacadeURL;
                                frmModify.LinkType = this.LinkType;
                                // Column 0 of the grid holds the service guid; the other values
                                // are read by column name, so renaming those grid columns breaks
                                // this mapping.
                                frmModify.ServiceGuid = this.browerGridMain.GetCellText(0).ToString();
                                frmModify.ServiceCode = this.browerGridMain.GetCellText("服务代码").ToString();
                                frmModify.ServiceName = this.browerGridMain.GetCellText("服务名称").ToString();
                                frmModify.ComponentName = this.browerGridMain.GetCellText("发布信息").ToString();
                                frmModify.SubSystemGuid = (string)DoAccesser("GetSubSystemGuid", tvNoteNoticeService.SelectedNode.Text);
                                frmModify.InfoType = this.browerGridMain.GetCellText("信息类型").ToString();
                                frmModify.ReportTypeGuid = ReportTypeGuid;
                                frmModify.RightModelGuid = this.rightModelGuid;

                                // IsStart is set only for the exact values 是 and 否; any other text
                                // leaves the dialog's own default.
                                if ((this.browerGridMain.GetCellText("是否启用").ToString() == "是"))
                                {
                                    frmModify.IsStart = true;
                                }

                                if ((this.browerGridMain.GetCellText("是否启用").ToString() == "否"))
                                {
                                    frmModify.IsStart = false;
                                }

                                frmModify.ShowDialog();
                                MethRefresh();
                            }
                            else
                            {
                                MessageBox.Show("该子系统下没有可修改的服务信息", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                ShowMessage(exp.Message);
            }
        }

        /// <summary>
        /// 执行删除
        /// </summary>
        private void MethDelete()
        {
            try
            {
                if (tvNoteNoticeService.SelectedNode != null)
                {
                    // Deletion needs a subsystem node and at least one grid row, and like modify
                    // it is skipped while the tree has focus.
                    if ((tvNoteNoticeService.SelectedNode.Level != 0) && (this.browerGridMain.RowCount() > 0))
                    {
                        if (!tvNoteNoticeService.Focused)
                        {
                            string message = string.Empty;

                            message = "确定要删除选中的预警服务记录";

                            // Nothing is sent to the server unless the user answers Yes to the
                            // warning prompt.
                            if ((this.ShowMessage(message, emMessageButton.YesNo, emMessageType.Warning) == emMessageResult.Yes))
                            {
                                string strMessage = string.Empty;
                                int[] rowHandles = this.browerGridMain.SelectedRows();
                                List<string> allowed = new List<string>();
                                string strInfo = string.Empty;
                                List<string> notAllowed = new List<string>();
                                foreach (int rowHandle in rowHandles)
                                {
                                    // A DBNull enabled flag counts as 否, so such rows can be
                                    // deleted. Example: three selected rows flagged 否, 是 (code A)
                                    // and DBNull give allowed = the two column-0 guids and
                                    // notAllowed = [A].
                                    strInfo = (this.browerGridMain.GetCellText(rowHandle, "是否启用") == DBNull.Value) ? "否" : this.browerGridMain.GetCellText(rowHandle, "是否启用").ToString();

                                    if (strInfo == "是")
                                        notAllowed.Add(this.browerGridMain.GetCellText(rowHandle, "服务代码").ToString());
                                    else
                                        allowed.Add(this.browerGridMain.GetCellText(rowHandle, 0).ToString());
                                }

                                strMessage = string.Empty;
                                foreach (var item in notAllowed)
                                {
                                    // Each refused service gets one line naming its code; these
                                    // lines are shown only after DeleteServices returns, so a
                                    // server error replaces them with the error text and skips the
                                    // reload.
                                    strMessage = strMessage + "服务[" + item + "]已经启用,未删除." + "\r\n";
                                }

                                Hashtable param = new Hashtable();
                                // Keys are upper-cased, so the server receives "SERVICELIST" and
                                // "STATE". allowed may be empty when every selected row was
                                // enabled, and the call is still made.
                                param.Add("ServiceList".ToUpper(), allowed);
                                param.Add("state".ToUpper(), "预警服务");

                                DoAccesser("DeleteServices", param);

                                if (!string.IsNullOrEmpty(strMessage))
                                    ShowMessage(strMessage);

                                LoadDsService(tvNoteNoticeService.SelectedNode);
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                ShowMessage(exp.Message);
            }
        }

        /// <summary>
        /// 执行刷新
        /// </summary>
        private void MethRefresh()
        {
            try
            {
                // Refresh reloads only a subsystem node; with the root selected nothing is fetched
                // again.
                if (tvNoteNoticeService.SelectedNode != null)
                {
                    if (tvNoteNoticeService.SelectedNode.Level != 0)
                    {
                        LoadDsService(tvNoteNoticeService.SelectedNode);
                    }
                }
            }
            catch (Exception exp)
            {
                ShowMessage(exp.Message);
            }
        }

        /// <summary>
        /// 启用
        /// </summary>
        private void MethStart()
        {
            try
            {
                if (tvNoteNoticeService.SelectedNode != null)
                {
                    if (tvNoteNoticeService.SelectedNode.Level != 0)
                    {
                        string startedID = string.Empty;
                        if (this.browerGridMain.RowCount() > 0)
                        {
                            // Start works on a single row, not on the multi-selection, and needs
                            // its trimmed flag to be exactly 否; any other value, a blank included,
                            // throws the exception below, which the catch shows as a message.
                            if (this.browerGridMain.GetCellText("是否启用").ToString().Trim() == "否")
                            {
                                rowHandle = this.browerGridMain.advGridView.FocusedRowHandle;
                                startedID = this.browerGridMain.GetCellText(0).ToString();

                                // The guid is read before StartService and the reload because the
                                // reload moves focus, and ReturnRowStatus uses that guid to find
                                // the row again.
                                DoAccesser("StartService", startedID);
                                LoadDsService(tvNoteNoticeService.SelectedNode);
                                ReturnRowStatus(startedID);
                            }
                            else
                            {
                                throw new Exception("当前服务已经启用,不能再次启用.");
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                ShowMessage(exp.Message);
            }
        }

        /// <summary>
        /// 停用
        /// </summary>
        private void MethStop()
        {
            try
            {
                if (tvNoteNoticeService.SelectedNode != null)
                {
                    if (tvNoteNoticeService.SelectedNode.Level != 0)
                    {
                        string stopID = string.Empty;
                        if (this.browerGridMain.RowCount() > 0)
                        {
                            // Mirror of MethStart: only a row whose trimmed flag is exactly 是 can
                            // be stopped, and the same guid-then-reload order keeps focus on it.
                            if (this.browerGridMain.GetCellText("是否启用").ToString().Trim() == "是")
                            {
                                rowHandle = this.browerGridMain.advGridView.FocusedRowHandle;
                                stopID = this.browerGridMain.GetCellText(0).ToString();
                                DoAccesser("StopService", stopID);
                                LoadDsService(tvNoteNoticeService.SelectedNode);
                                ReturnRowStatus(stopID);
                            }
                            else
                            {
                                throw new Exception("当前服务未启用,不能停用.");
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                ShowMessage(exp.Message);
            }
        }

        /// <summary>
        /// Every row is scanned without breaking, so if several rows share the guid the last one
        /// gets focus, and if none matches the focus stays where the reload put it. The loop index
        /// i is used directly as the row handle.
        /// </summary>
        private void ReturnRowStatus(string rowGuid)
        {
            try
            {
                // The reloaded list has its focus on the first row; put it back on the row whose
                // first column is rowGuid.
                for (int i = 0; i < this.browerGridMain.RowCount(); i++)
                {
                    if (this.browerGridMain.GetCellText(i, 0).ToString() == rowGuid)
                    {
                        this.browerGridMain.advGridView.FocusedRowHandle = i;
                    }
                }
            }
            catch (Exception exp)
            {
                ShowMessage(exp.Message);
            }
        }

        /// <summary>
        /// 全选
        /// </summary>
        private void MethSelectAll()
        {
            try
            {
                // This selection is what MethDelete reads through SelectedRows; start, stop,
                // modify and browse read their single-row values without a row handle.
                this.browerGridMain.SelectAll();
            }
            catch (Exception exp)
            {
                ShowMessage(exp.Message);
            }
        }

        /// <summary>
        /// 全清
        /// </summary>
        private void MethCleanAll()
        {
            try
            {
                this.browerGridMain.ClearAll();
            }
            catch (Exception exp)
            {
                ShowMessage(exp.Message);
            }
        }

        /// <summary>
        /// 退出
        /// </summary>
        private void MethExit()
        {
            try
            {
                this.Close();
            }
            catch (Exception exp)
            {
                ShowMessage(exp.Message);
            }
        }

        /// <summary>
        /// 双击浏览方法
        /// </summary>
        private void MethDataGrid_DoubleClick()
        {
            try
            {
                // Unlike modify, this checks neither the tree node's level nor tree focus; it
                // needs only a selected grid row, and the subsystem guid is looked up from
                // whichever tree node is selected, the root included.
                if (this.browerGridMain.SelectedRows().Length > 0)
                {
                    frmNewService frmView = new frmNewService();
                    frmView.Text = "业务预警";
                    // The dialog gets the same fields as in MethModify but with FormStatus 浏览, and
                    // the list is reloaded after it closes.
                    frmView.FormStatus = "浏览";
                    frmView.FacadeURL = this.FacadeURL;
                    frmView.LinkType = this.LinkType;
                    frmView.ServiceGuid = this.browerGridMain.GetCellText(0).ToString();
                    frmView.ServiceCode = this.browerGridMain.GetCellText("服务代码").ToString();
                    frmView.ServiceName = this.browerGridMain.GetCellText("服务名称").ToString();
                    frmView.ComponentName = this.browerGridMain.GetCellText("发布信息").ToString();
                    frmView.SubSystemGuid = (string)DoAccesser("GetSubSystemGuid", tvNoteNoticeService.SelectedNode.Text);
                    frmView.InfoType = this.browerGridMain.GetCellText("信息类型").ToString();
                    frmView.ReportTypeGuid = ReportTypeGuid;
                    frmView.RightModelGuid = this.rightModelGuid;

                    if ((this.browerGridMain.GetCellText("是否启用").ToString() == "是"))
                    {
                        frmView.IsStart = true;
                    }

                    if ((this.browerGridMain.GetCellText("是否启用").ToString() == "否"))
                    {
                        frmView.IsStart = false;
                    }

                    frmView.ShowDialog();
                    MethRefresh();
                }
            }
            catch (Exception exp)
            {
                ShowMessage(exp.Message);
            }
        }

        private bool RightCheck(string rightText)
        {
            try
            {
                // An empty rightModelGuid grants every right without asking. Example: with a
                // non-empty guid, RightCheck("删除") returns GetRightValue's answer and shows the
                // no-permission message when that answer is false.
                if (this.rightModelGuid.Length == 0) return true;
                bool result = GetRightValue(this.rightModelGuid, rightText);
                if (!result)
                {
                    this.ShowMessage("对不起，你无此权限!");
                }
                return result;
            }
            catch (Exception exp)
            {
                // A failure while checking shows the error and denies the action, so an exception
                // never lets a button through.
                this.ShowMessage(exp.Message);
                return false;
            }
        }

        /// <summary>
        /// Both overloads send the same facade name, the current user's guid and the method name;
        /// they differ only in the argument type, a plain string here and a Hashtable in the other,
        /// which DeleteServices uses.
        /// </summary>
        private object DoAccesser(string methodName, string param)
        {
            object obj = accesser.DoPostBack("SysSet_OperationWarning", PublicString.UserGuid, methodName, param);
            // A reported error is rethrown as the accesser's own exception object, so the caller
            // gets no return value and its catch block shows the message.
            if (accesser.HasError)
            {
                throw accesser.Error;
            }
            return obj;
        }

        private object DoAccesser(string methodName, Hashtable param)
        {
            object obj = accesser.DoPostBack("SysSet_OperationWarning", PublicString.UserGuid, methodName, param);
            if (accesser.HasError)
            {
                throw accesser.Error;
            }
            return obj;
        }
    }
}
