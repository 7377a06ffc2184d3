/*
 * Drives the alert-service main window against a running server through the ScreenTest helpers.
 * Each test opens the window, picks a subsystem and rows, and clicks toolbar items by field name.
 * It then checks the tree, the service grid, the message boxes recorded by Ui and, through
 * server.Call, what the server stores. Message boxes are answered Yes unless a test sets Ui.YesNo
 * first.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ERP.Win.OperationWarning;
using Ixtarix.Common.Win.Controls;
using Xunit;

namespace Tests
{
    public class MainWindowTests : ScreenTest
    {
        [Fact]
        public void OpensWithSubsystemsAndListsServicesOfTheChosenOne()
        {
            Open();
            Assert.Equal("预警服务", Tree.Nodes[0].Text);
            Assert.Equal(new[] { "采购管理", "销售管理", "库存管理" }, Tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
            DataTable head = (DataTable)Grid.DataGrid.DataSource;
            Assert.Equal(new[] { "Guid", "服务代码", "服务名称", "发布信息", "信息类型", "是否启用" }, head.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            // Before any subsystem is picked, the grid already has the head columns but no rows.
            Assert.Equal(0, Grid.RowCount());

            Pick("销售管理");
            Assert.Equal(new[] { "XS001", "XS002", "XS003" }, Codes());
            Assert.Equal("是", Started("XS001"));
            Pick("库存管理");
            Assert.Equal(0, Grid.RowCount());
            Assert.Empty(Ui.Messages);
        }

        [Fact]
        public void AFailingCallShowsItsMessageAndLeavesTheRootOnly()
        {
            // Nothing listens on a freshly freed port, so loading fails: exactly one message is
            // shown and the tree keeps only its root node.
            Open(url: "tcp://127.0.0.1:" + Server.FreePort() + "/RCPFacade");
            Assert.Single(Ui.Messages);
            Assert.Single(Tree.Nodes);
            Assert.Empty(Tree.Nodes[0].Nodes);
        }

        [Fact]
        public void DeleteRemovesTheDisabledRowsAndReportsTheEnabledOnes()
        {
            Open();
            // Rows[1] is XS002, the second of XS001, XS002 and XS003. Its guid is taken before the
            // delete so its child rows can be looked up afterward.
            string guid = server.Call<DataTable>("DsGetService", "5a000001-0000-0000-0000-000000000002").Rows[1]["Guid"].ToString();
            Pick("销售管理", "XS001", "XS002");
            Ui.Click(main, "toolDelete");
            // The first message is the confirmation, answered Yes. XS001 is started, so it is kept
            // and reported, while XS002 is deleted.
            Assert.Equal(new[] { "确定要删除选中的预警服务记录", "服务[XS001]已经启用,未删除.\r\n" }, Ui.Messages);
            Assert.Equal(new[] { "XS001", "XS003" }, Codes());
            // The key must match the name the facade reads exactly.
            Hashtable key = new Hashtable { { "SERIVCEGUID", guid } };
            DataSet stored = server.Call<DataSet>("DsGetDataBaseFromGuid", key);
            // A sum of zero shows that the deleted service's conditions and accepters were removed
            // with it.
            Assert.Equal(0, stored.Tables["SMSAlarmCondition"].Rows.Count + stored.Tables["SMSAccepter"].Rows.Count);
        }

        [Fact]
        public void DeleteAnsweredNoKeepsTheRows()
        {
            Open();
            Pick("销售管理", "XS002");
            // The confirmation is answered No, so all three rows stay.
            Ui.YesNo = DialogResult.No;
            Ui.Click(main, "toolDelete");
            Assert.Equal(new[] { "XS001", "XS002", "XS003" }, Codes());
        }

        [Fact]
        public void StartAndStopTheSingleServiceOfASubsystem()
        {
            Open();
            Pick("采购管理", "CG001");
            Ui.Click(main, "toolStart");
            Assert.Equal("是", Started("CG001"));
            // Starting an already started service again gives that one message and leaves its
            // state unchanged.
            Ui.Click(main, "toolStart");
            Assert.Equal(new[] { "当前服务已经启用,不能再次启用." }, Ui.Messages);
            Ui.Click(main, "toolStop");
            Assert.Equal("否", Started("CG001"));
        }

        [Fact]
        public void StartPutsTheFocusBackOnTheStartedRow()
        {
            Open();
            Pick("销售管理", "XS003");
            Ui.Click(main, "toolStart");
            Assert.Equal("是", Started("XS003"));
            // Row index 2 is XS003, the third row, so focus returns to the row that was started.
            Assert.Equal(2, Grid.advGridView.FocusedRowHandle);
            Ui.Click(main, "toolStop");
            Assert.Equal("否", Started("XS003"));
            Assert.Equal(2, Grid.advGridView.FocusedRowHandle);
        }

        [Fact]
        public void SelectAllThenClearAll()
        {
            Open();
            Pick("销售管理", "XS002");
            Ui.Click(main, "toolSelectAll");
            // SelectedRows returns sorted indexes, so selecting all three rows gives 0, 1 and 2.
            Assert.Equal(new[] { 0, 1, 2 }, Grid.SelectedRows());
            Ui.Click(main, "toolCleanAll");
            Assert.Empty(Grid.SelectedRows());
        }

        [Fact]
        public void RefreshShowsAChangeMadeOnTheServer()
        {
            Open();
            Pick("销售管理");
            // Row 1, column 0 holds XS002's guid. The server is changed directly, so the grid
            // still shows the old state until Refresh.
            server.Call<bool>("StartService", Grid.GetCellText(1, 0));
            Assert.Equal("否", Started("XS002"));
            Ui.Click(main, "toolRefresh");
            Assert.Equal("是", Started("XS002"));
        }

        [Fact]
        public void ExitClosesTheWindow()
        {
            Open();
            Ui.Click(main, "toolExit");
            // Either a disposed window or a hidden one counts as closed.
            Assert.True(main.IsDisposed || !main.Visible);
        }

        [Fact]
        public void ADeniedRightStopsItsActionWithTheMessage()
        {
            Open(Server.Limited, Server.RightModel);
            Pick("销售管理", "XS002");
            Ui.Click(main, "toolDelete");
            Assert.Equal(new[] { "对不起，你无此权限!" }, Ui.Messages);
            // The denied delete leaves all three rows, yet start is not blocked for this user, and
            // XS002 is started.
            Assert.Equal(3, Grid.RowCount());
            Ui.Click(main, "toolStart");
            Assert.Equal("是", Started("XS002"));
        }

        [Fact]
        public void TheViewDialogChecksRightsToo()
        {
            Open(Server.Limited, Server.RightModel);
            Pick("销售管理", "XS002");
            // The handler is queued before the double-click that opens the dialog. Modify is
            // denied, so Save stays disabled, and closing the dialog ends it.
            Ui.Expect<frmNewService>(dialog =>
            {
                Ui.Click(dialog, "toolModify");
                Assert.False(Ui.Get<ToolStripButton>(dialog, "toolSave").Enabled);
                dialog.Close();
            });
            DoubleClickGrid();
            // AllSeen proves the dialog actually opened and was handled.
            Assert.True(Ui.AllSeen);
            Assert.Equal(new[] { "对不起，你无此权限!" }, Ui.Messages);
        }
    }
}
