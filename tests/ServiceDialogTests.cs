/*
 * Drives the service dialog through the Ui helper and then checks what the server stored. Each
 * test calls Open and Pick, registers a handler for the dialog with Ui.Expect, and then performs
 * the main-screen action after which that handler runs: a toolbar click or DoubleClickGrid. The
 * handler fills fields, switches tabs and clicks the dialog's toolbar. Afterwards the test checks
 * the texts collected in Ui.Messages, the list from Codes, and the rows that Stored reads back
 * through the service's Guid. Column sorts what it returns, so the assertions do not depend on the
 * order in which rows were stored.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ERP.Win.OperationWarning;
using ERP.Win.OtherReportAnalyse;
using Ixtarix.Common.Win.Controls;
using Xunit;

namespace Tests
{
    public class ServiceDialogTests : ScreenTest
    {
        /// <summary>
        /// Subsystem keys for Stored: Stock goes with services made under Pick("库存管理"), and Sales
        /// with those made under Pick("销售管理").
        /// </summary>
        private const string Stock = "5a000001-0000-0000-0000-000000000003";
        private const string Sales = "5a000001-0000-0000-0000-000000000002";

        private static RmText Field(frmNewService dialog, string name)
        {
            return Ui.Get<RmText>(dialog, name);
        }

        /// <summary>查找, then picks the report with that code in the report picker.</summary>
        private static void Find(frmNewService dialog, string code)
        {
            // The picker handler is registered before btnFind is clicked. First throws when no
            // row's 报表代码 equals the code, which fails the calling test.
            Ui.Expect<frmReportAnalyse>(picker =>
            {
                BrowGrid reports = Ui.Get<BrowGrid>(picker, "browerGridReport");
                reports.advGridView.FocusedRowHandle = Enumerable.Range(0, reports.RowCount()).First(i => reports.GetCellText(i, "报表代码").ToString() == code);
                Ui.Click(picker, "btnOK");
            });
            Ui.Click(dialog, "btnFind");
        }

        private static DataGridView Conditions(frmNewService dialog)
        {
            return Ui.Get<DataGridView>(dialog, "dgvCondition");
        }

        /// <summary>Types values into the condition grid, one per parameter row.</summary>
        private static void Values(frmNewService dialog, params string[] values)
        {
            // Each value goes straight into the cell's Value, not through an editing control. With
            // fewer values than rows, the later rows keep their contents. With more values than
            // rows, Rows[i] throws.
            for (int i = 0; i < values.Length; i++)
                Conditions(dialog).Rows[i].Cells["ParamValue"].Value = values[i];
        }

        private static void Tab(frmNewService dialog, int index)
        {
            // Index 0 holds the condition grid and index 2 the user lists, as the tests use them.
            // Pump runs right after the switch so that later steps act on the selected page.
            Ui.Get<TabControl>(dialog, "tabControl1").SelectedIndex = index;
            Ui.Pump();
        }

        /// <summary>Selects the named rows of the user list (or all with none named) and clicks the button.</summary>
        private static void Receivers(frmNewService dialog, string button, params string[] names)
        {
            // ClearAll comes first so that selections from an earlier call do not carry over.
            // Every row is then set either selected or unselected. With no names given, no row is
            // selected, which is how btnAddAll and similar buttons are called.
            Tab(dialog, 2);
            BrowGrid users = Ui.Get<BrowGrid>(dialog, "browerGridUser");
            users.ClearAll();
            for (int i = 0; i < users.RowCount(); i++)
                users.DataGrid.Rows[i].Selected = names.Contains(users.GetCellText(i, "NAME").ToString());
            Ui.Click(dialog, button);
        }

        /// <summary>The stored rows of the service with that code in the subsystem.</summary>
        private DataSet Stored(string subSystem, string code)
        {
            // Single throws if the subsystem has no service with that code or has more than one.
            // The Guid from that row is the only key used to fetch the data set.
            DataRow row = server.Call<DataTable>("DsGetService", subSystem).Rows.Cast<DataRow>().Single(r => r["服务代码"].ToString() == code);
            return server.Call<DataSet>("DsGetDataBaseFromGuid", new Hashtable { { "SERIVCEGUID", row["Guid"].ToString() } });
        }

        private static string[] Column(DataSet ds, string table, string column)
        {
            // Values are read as strings and sorted. For example, conditions entered as "三号库" then
            // "20" come back as "20", "三号库". A table with no rows gives an empty array.
            return ds.Tables[table].Rows.Cast<DataRow>().Select(r => r[column].ToString()).OrderBy(s => s).ToArray();
        }

        [Fact]
        public void NewServiceIsStoredWithConditionsTextAndReceivers()
        {
            // A full new-service pass: fields, a report chosen with Find, condition values, chosen
            // result fields and receivers, then one save.
            Open();
            Pick("库存管理");
            Ui.Expect<frmNewService>(dialog =>
            {
                Field(dialog, "rmtxtServiceCode").Text = "KC001";
                Field(dialog, "rmtxtServiceName").Text = "缺货提醒";
                Find(dialog, "KC01");
                Assert.Equal("库存预警表", Field(dialog, "rmtxtComponentName").Text);
                Values(dialog, "三号库", "20");
                Tab(dialog, 1);
                ListView fields = Ui.Get<ListView>(dialog, "lstvOptionalField");
                // Report KC01 offers these three fields in this order. Choosing items 0 and 2 is
                // what produces the ResultFormat checked below: the two field texts joined by a
                // space.
                Assert.Equal(new[] { "[药品名称]", "[库存数量]", "[仓库]" }, fields.Items.Cast<ListViewItem>().Select(i => i.Text));
                fields.Items[0].Selected = true;
                fields.Items[2].Selected = true;
                Ui.Click(dialog, "btnChoose");
                Receivers(dialog, "btnAdd", "张三", "王五");
                Ui.Click(dialog, "toolSave");
                Ui.Click(dialog, "toolExit");
            });
            Ui.Click(main, "toolNew");
            // AllSeen must be true and Messages empty, so a passing run has shown no message text
            // at all.
            Assert.True(Ui.AllSeen);
            Assert.Empty(Ui.Messages);
            Assert.Equal(new[] { "KC001" }, Codes());
            DataSet stored = Stored(Stock, "KC001");
            DataRow service = stored.Tables["SMSServices"].Rows[0];
            Assert.Equal("[药品名称] [仓库]", service["ResultFormat"]);
            // The first service stored under the subsystem gets SortCode 1.
            Assert.Equal(1, service["SortCode"]);
            Assert.Equal(new[] { "20", "三号库" }, Column(stored, "SMSAlarmCondition", "ParamValue"));
            Assert.Equal(new[] { "张三", "王五" }, Column(stored, "SMSAccepter", "Name"));
        }

        [Fact]
        public void EachSaveCheckStopsTheSave()
        {
            Open();
            Pick("销售管理");
            Ui.Expect<frmNewService>(dialog =>
            {
                // Each save fails on exactly one check, in this order: empty code, the existing
                // code XS001, empty name, and no component because Find was never used. The four
                // messages must appear in that order.
                Ui.Click(dialog, "toolSave");
                Field(dialog, "rmtxtServiceCode").Text = "XS001";
                Ui.Click(dialog, "toolSave");
                Field(dialog, "rmtxtServiceCode").Text = "XS004";
                Ui.Click(dialog, "toolSave");
                Field(dialog, "rmtxtServiceName").Text = "新服务";
                Ui.Click(dialog, "toolSave");
                Ui.Click(dialog, "toolExit");
            });
            Ui.Click(main, "toolNew");
            Assert.Equal(new[] { "服务代码不能为空，请输入服务代码", "服务代码重复，请重新输入", "服务名称不能为空，请输入服务名称", "组件名类名不能为空，请点击查找选择组件名类名" }, Ui.Messages);
            // XS004 is missing from the codes, which shows that none of the failed saves stored
            // anything.
            Assert.Equal(new[] { "XS001", "XS002", "XS003" }, Codes());
        }

        [Fact]
        public void ModifyShowsTheStoredServiceAndStoresTheChange()
        {
            Open();
            // Pick with a code, followed by toolModify on the main screen, opens the dialog on
            // that stored service.
            Pick("销售管理", "XS002");
            Ui.Expect<frmNewService>(dialog =>
            {
                Assert.Equal("低库存提醒", Field(dialog, "rmtxtServiceName").Text);
                Assert.Equal("库存预警表", Field(dialog, "rmtxtComponentName").Text);
                Assert.Equal("[药品名称]", Ui.Get<TextBox>(dialog, "txtInfo").Text);
                // The stored service has two condition rows, shown in row order and not sorted.
                Assert.Equal(new[] { "二号库", "5" }, Conditions(dialog).Rows.Cast<DataGridViewRow>().Select(r => r.Cells["ParamValue"].Value.ToString()));
                Assert.Equal(1, Ui.Get<BrowGrid>(dialog, "browerGridSelectUser").RowCount());
                Field(dialog, "rmtxtServiceName").Text = "低库存提醒2";
                // Only the second condition changes, from 5 to 8. The dialog is reopened
                // afterwards to confirm that value was stored.
                Values(dialog, "二号库", "8");
                Ui.Click(dialog, "toolSave");
                Ui.Click(dialog, "toolExit");
            });
            Ui.Click(main, "toolModify");
            Pick("销售管理", "XS002");
            Ui.Expect<frmNewService>(dialog =>
            {
                Assert.Equal("低库存提醒2", Field(dialog, "rmtxtServiceName").Text);
                Assert.Equal("8", Conditions(dialog).Rows[1].Cells["ParamValue"].Value);
                Ui.Click(dialog, "toolExit");
            });
            Ui.Click(main, "toolModify");
            Assert.True(Ui.AllSeen);
            Assert.Empty(Ui.Messages);
        }

        [Fact]
        public void FindOfAnotherReportInModifyReplacesTheConditions()
        {
            Open();
            Pick("销售管理", "XS002");
            Ui.Expect<frmNewService>(dialog =>
            {
                // Finding report XS01 replaces XS002's two conditions with the report's single 日期
                // condition. The save, modify and second save that follow must leave only the last
                // value stored.
                Find(dialog, "XS01");
                Values(dialog, "昨天");
                Ui.Click(dialog, "toolSave");
                Ui.Click(dialog, "toolModify");
                Values(dialog, "前天");
                Ui.Click(dialog, "toolSave");
                Ui.Click(dialog, "toolExit");
            });
            Ui.Click(main, "toolModify");
            Assert.Empty(Ui.Messages);
            DataSet stored = Stored(Sales, "XS002");
            Assert.Equal("销售日报表", stored.Tables["SMSServices"].Rows[0]["ComponentName"]);
            Assert.Equal(new[] { "日期" }, Column(stored, "SMSAlarmCondition", "ParamName"));
            Assert.Equal(new[] { "前天" }, Column(stored, "SMSAlarmCondition", "ParamValue"));
        }

        [Fact]
        public void ViewIsReadOnlyAndItsModifyThenSaveStores()
        {
            Open();
            Pick("销售管理", "XS002");
            Ui.Expect<frmNewService>(dialog =>
            {
                // Opened by DoubleClickGrid, the dialog starts read-only: the name box is disabled
                // and Save is off until toolModify is clicked.
                Assert.False(Field(dialog, "rmtxtServiceName").TextBoxEnabled);
                Assert.False(Ui.Get<ToolStripButton>(dialog, "toolSave").Enabled);
                Ui.Click(dialog, "toolModify");
                Field(dialog, "rmtxtServiceName").Text = "看过改过";
                Ui.Click(dialog, "toolSave");
                Ui.Click(dialog, "toolExit");
            });
            DoubleClickGrid();
            Assert.Empty(Ui.Messages);
            Assert.Equal("看过改过", Stored(Sales, "XS002").Tables["SMSServices"].Rows[0]["Name"]);
        }

        [Fact]
        public void CopyInViewStoresASecondServiceOfItsOwn()
        {
            Open();
            Pick("销售管理", "XS002");
            Ui.Expect<frmNewService>(dialog =>
            {
                // Copy clears the code, so the save below stores a new service, XS009, and leaves
                // XS002 as it was.
                Ui.Click(dialog, "toolCopy");
                Assert.Equal("", Field(dialog, "rmtxtServiceCode").Text);
                Field(dialog, "rmtxtServiceCode").Text = "XS009";
                Field(dialog, "rmtxtServiceName").Text = "低库存提醒副本";
                Ui.Get<CheckBox>(dialog, "chkStart").Checked = true;
                Ui.Click(dialog, "toolSave");
                Ui.Click(dialog, "toolModify");
                // Cancel after a save asks for confirmation; this is the only message in the test.
                // The checkbox still shows the value that was saved.
                Ui.Click(dialog, "toolCancle");
                Assert.True(Ui.Get<CheckBox>(dialog, "chkStart").Checked);
                Ui.Click(dialog, "toolModify");
                // The second save changes only the copy, as the condition values checked later
                // show.
                Values(dialog, "二号库", "99");
                Ui.Click(dialog, "toolSave");
                Ui.Click(dialog, "toolExit");
            });
            DoubleClickGrid();
            Assert.Equal(new[] { "确认要放弃?" }, Ui.Messages);
            Assert.Equal(new[] { "XS001", "XS002", "XS003", "XS009" }, Codes());
            DataSet first = Stored(Sales, "XS002"), copy = Stored(Sales, "XS009");
            Assert.Equal(new[] { "5", "二号库" }, Column(first, "SMSAlarmCondition", "ParamValue"));
            Assert.Equal(new[] { "99", "二号库" }, Column(copy, "SMSAlarmCondition", "ParamValue"));
            Assert.Equal(Column(first, "SMSAccepter", "Name"), Column(copy, "SMSAccepter", "Name"));
            Assert.Equal(2, Column(first, "SMSAlarmCondition", "Guid").Length);
            // The copy shares no condition or receiver Guid with the original, so it has rows of
            // its own. The two Guid arrays are still sorted strings, so Intersect compares text.
            Assert.Empty(Column(first, "SMSAlarmCondition", "Guid").Intersect(Column(copy, "SMSAlarmCondition", "Guid")));
            Assert.Empty(Column(first, "SMSAccepter", "Guid").Intersect(Column(copy, "SMSAccepter", "Guid")));
            Assert.Equal(new[] { "低库存提醒" }, Column(first, "SMSServices", "Name"));
            Assert.Equal(new[] { "1" }, Column(copy, "SMSServices", "IsStart"));
        }

        [Fact]
        public void CopyStoresItsOwnReceiversAndAValueStillBeingTyped()
        {
            Open();
            Pick("销售管理", "XS002");
            Ui.Expect<frmNewService>(dialog =>
            {
                Ui.Click(dialog, "toolCopy");
                Field(dialog, "rmtxtServiceCode").Text = "XS011";
                Field(dialog, "rmtxtServiceName").Text = "低库存组提醒";
                // Index 1 of cboUserType lists groups, which is why the stored receiver has
                // IsGroup 1.
                Ui.Get<ComboBox>(dialog, "cboUserType").SelectedIndex = 1;
                Receivers(dialog, "btnAdd", "采购组");
                BrowGrid chosen = Ui.Get<BrowGrid>(dialog, "browerGridSelectUser");
                chosen.ClearAll();
                // Row 0 of the chosen list is removed. Afterwards the copy stores only the group
                // added here, while XS002 keeps its one original receiver.
                chosen.DataGrid.Rows[0].Selected = true;
                Ui.Click(dialog, "btnRemove");
                Tab(dialog, 0);
                DataGridView grid = Conditions(dialog);
                // The new value is typed into the editing control and the edit is never ended
                // before Save. The stored "7" shows the save picks up a value that is still being
                // typed.
                grid.CurrentCell = grid.Rows[1].Cells["ParamValue"];
                grid.BeginEdit(true);
                grid.EditingControl.Text = "7";
                Ui.Click(dialog, "toolSave");
                Ui.Click(dialog, "toolExit");
            });
            DoubleClickGrid();
            Assert.Empty(Ui.Messages);
            DataSet copy = Stored(Sales, "XS011");
            Assert.Equal(new[] { "采购组" }, Column(copy, "SMSAccepter", "Name"));
            Assert.Equal(new[] { "1" }, Column(copy, "SMSAccepter", "IsGroup"));
            Assert.Equal(new[] { "7", "二号库" }, Column(copy, "SMSAlarmCondition", "ParamValue"));
            Assert.Equal(new[] { "李四" }, Column(Stored(Sales, "XS002"), "SMSAccepter", "Name"));
        }

        [Fact]
        public void CancelGoesBackToTheViewedServiceAndNewStartsABlankOne()
        {
            Open();
            Pick("销售管理", "XS002");
            Ui.Expect<frmNewService>(dialog =>
            {
                Ui.Click(dialog, "toolModify");
                Field(dialog, "rmtxtServiceName").Text = "不要了";
                Find(dialog, "XS01");
                // Cancel drops both the name change and the report chosen by Find, and the viewed
                // service's name comes back.
                Ui.Click(dialog, "toolCancle");
                Assert.Equal("低库存提醒", Field(dialog, "rmtxtServiceName").Text);
                Ui.Click(dialog, "toolModify");
                Ui.Click(dialog, "toolSave");
                // New empties the fields and the condition grid. The first save then meets the
                // duplicate code XS001, and only the save under XS010 stores anything.
                Ui.Click(dialog, "toolNew");
                Assert.Equal("", Field(dialog, "rmtxtServiceName").Text);
                Assert.Equal(0, Conditions(dialog).Rows.Count);
                Field(dialog, "rmtxtServiceCode").Text = "XS001";
                Field(dialog, "rmtxtServiceName").Text = "日报提醒";
                Find(dialog, "XS01");
                Values(dialog, "今天");
                Ui.Click(dialog, "toolSave");
                Field(dialog, "rmtxtServiceCode").Text = "XS010";
                Ui.Click(dialog, "toolSave");
                Ui.Click(dialog, "toolExit");
            });
            DoubleClickGrid();
            // Messages holds the cancel confirmation and then the duplicate-code text, in the
            // order the clicks caused them.
            Assert.Equal(new[] { "确认要放弃?", "服务代码重复，请重新输入" }, Ui.Messages);
            Assert.Equal("低库存提醒", Stored(Sales, "XS002").Tables["SMSServices"].Rows[0]["Name"]);
            Assert.Equal(new[] { "5", "二号库" }, Column(Stored(Sales, "XS002"), "SMSAlarmCondition", "ParamValue"));
            Assert.Equal(new[] { "今天" }, Column(Stored(Sales, "XS010"), "SMSAlarmCondition", "ParamValue"));
        }

        [Fact]
        public void ReceiversAreAddedAndRemovedAndStored()
        {
            Open();
            Pick("销售管理", "XS002");
            Ui.Expect<frmNewService>(dialog =>
            {
                Tab(dialog, 2);
                Ui.Get<ComboBox>(dialog, "cboUserType").SelectedIndex = 1;
                Receivers(dialog, "btnAdd", "采购组");
                // With the group type chosen, one group is added and then btnAddAll is clicked
                // with nothing selected. The chosen list then holds three rows.
                Receivers(dialog, "btnAddAll");
                BrowGrid chosen = Ui.Get<BrowGrid>(dialog, "browerGridSelectUser");
                Assert.Equal(3, chosen.RowCount());
                chosen.ClearAll();
                chosen.DataGrid.Rows[0].Selected = true;
                // After row 0 is removed, the stored receivers are exactly two groups. So row 0
                // was the one chosen receiver that was not a group.
                Ui.Click(dialog, "btnRemove");
                Ui.Click(dialog, "toolSave");
                Ui.Click(dialog, "toolExit");
            });
            Ui.Click(main, "toolModify");
            DataSet stored = Stored(Sales, "XS002");
            Assert.Equal(new[] { "采购组", "销售组" }, Column(stored, "SMSAccepter", "Name"));
            Assert.Equal(new[] { "1", "1" }, Column(stored, "SMSAccepter", "IsGroup"));
            Pick("销售管理", "XS002");
            Ui.Expect<frmNewService>(dialog =>
            {
                Tab(dialog, 2);
                // Removing every receiver and saving leaves XS002 with no SMSAccepter rows.
                Ui.Click(dialog, "btnRemoveAll");
                Ui.Click(dialog, "toolSave");
                Ui.Click(dialog, "toolExit");
            });
            Ui.Click(main, "toolModify");
            Assert.Empty(Ui.Messages);
            Assert.Empty(Column(Stored(Sales, "XS002"), "SMSAccepter", "Name"));
        }
    }
}
