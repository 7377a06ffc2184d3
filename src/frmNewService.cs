/*
 * Edits one alarm service, kept in a DataSet with SMSServices, SMSAlarmCondition and SMSAccepter
 * tables, and loads and saves it through DoAccesser calls to the "SysSet_OperationWarning" facade.
 * The string formStatus selects the behaviour throughout. The caller sets it and the service
 * values before the form loads. Load builds the accesser, and MethLoad then sets the toolbar and
 * fills dsDataBase and the user list. Find builds fresh conditions in a schema clone
 * (dsDataBaseClone), and Copy edits a full copy (dsDataBaseCopy). SaveDataBase merges whichever of
 * these is in use back into dsDataBase before MethSave sends it with "UpdateDataBase".
 */
namespace ERP.Win.OperationWarning
{
    using ERP.Win.OtherReportAnalyse;
    using Ixtarix.Common;
    using Ixtarix.Common.Win;
    using Ixtarix.Common.Win.Controls;
    using Ixtarix.RCP.NET;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Callers set SubSystemGuid, ServiceGuid, FormStatus, ReportTypeGuid and, for an existing
    /// service, the code, name, component name, info type and start flag before the form loads,
    /// because MethLoad reads them at that point.
    /// </summary>
    public class frmNewService : FormBase
    {
        /// <summary>
        /// Guid of the service being edited. MethNew and MethCopy replace it with a fresh Guid, and
        /// MethCancel puts back the value saved in serviceGuidCopy.
        /// </summary>
        private string serviceGuid;
        private string subSystemGuid;
        /// <summary>
        /// serviceCode, serviceName, componentName, infoType and isStart are the values MethLoad
        /// shows in the "修改" and "浏览" modes. MethSave overwrites them after a successful save, so a
        /// later cancel shows the saved values.
        /// </summary>
        private string serviceCode;
        private string serviceName;
        private bool isStart;
        private string componentName;
        private string infoType;
        /// <summary>
        /// Mode string compared throughout. The values used are "新增", "复制", "修改", "浏览", "浏览修改" and
        /// "保存". MethNew holds "新增" only while it loads and then leaves "浏览".
        /// </summary>
        private string formStatus;
        /// <summary>
        /// Passed with analyseReportCode to GetParamName and DsInfoContentHead, and on its own to
        /// the AnalyseReportCode lookup in MethLoad.
        /// </summary>
        private string reportTypeGuid;
        /// <summary>
        /// Set either by MethLoad, from the report type and component name, or by MethFind, from
        /// the chosen report. InitializeDsDataBase's non-new branch and LoadInfoContent read it.
        /// </summary>
        private string analyseReportCode;
        /// <summary>
        /// Snapshot of serviceGuid, taken at the end of MethLoad's status branches and after a
        /// successful save. MethCancel restores from it.
        /// </summary>
        private string serviceGuidCopy;
        /// <summary>
        /// Full copy of dsDataBase made by MethCopy. In "复制" mode the condition grid, the receiver
        /// grid, MethAdd, IsNewReceiver and MethRemoveAll all work on this copy. MethCancel sets it
        /// back to null.
        /// </summary>
        private DataSet dsDataBaseCopy;
        /// <summary>
        /// Schema-only clone made by MethFind to hold newly built condition rows. It is null when
        /// Find has not been used since the last load, save or cancel. SaveDataBase tests for null
        /// to decide which conditions to keep.
        /// </summary>
        private DataSet dsDataBaseClone;
        private ToolStrip toolStrip1;
        private ToolStripButton toolNew;
        private ToolStripButton toolSave;
        private ToolStripButton toolCopy;
        private ToolStripButton toolExit;
        private GroupBox groupBox1;
        private Label label2;
        private ComboBox cboInfoType;
        private CheckBox chkStart;
        private Button btnFind;
        private RmText rmtxtServiceCode;
        private RmText rmtxtServiceName;
        private ToolStripButton toolCancle;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton toolModify;
        private ToolStripSeparator toolStripSeparator5;
        private RmText rmtxtComponentName;
        private TabPage tabPage2;
        private ListView lstvOptionalField;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private TextBox txtInfo;
        private Label label6;
        private Button btnChoose;
        private Label label5;
        private TabPage tabPage1;
        private DataGridView dgvCondition;
        private TabControl tabControl1;
        private TextBox txtInfoContent;
        private TabPage tabPage5;
        private Button btnRemoveAll;
        private Button btnRemove;
        private Button btnAddAll;
        private Button btnAdd;
        private Label label14;
        private ComboBox cboUserType;
        private Label label13;
        private BrowGrid browerGridSelectUser;
        private BrowGrid browerGridUser;
        /// <summary>
        /// Created in frmNew_Load. Every DoAccesser call dereferences it, so no remote call can run
        /// before the form has loaded.
        /// </summary>
        private NetAccesser accesser = null;
        private object objRight = new object();
        /// <summary>
        /// Main dataset sent to "UpdateDataBase". InitializeDsDataBase replaces the whole object,
        /// so the grids are rebound each time it runs.
        /// </summary>
        private DataSet dsDataBase = new DataSet();
        /// <summary>
        /// Shared parameter table reused by InitializeDsDataBase, MethFind and MethLoad. Each of
        /// these clears it before adding keys, so its contents are valid only until the next such
        /// call.
        /// </summary>
        private Hashtable ht = new Hashtable();
        private IContainer components = null;

        /// <summary>
        /// Only the controls are built and the handlers wired here. The data load waits for the
        /// Load event, so properties set between construction and showing take effect.
        /// </summary>
        public frmNewService()
        {
            this.InitializeComponent();
            this.Load += new EventHandler(this.frmNew_Load);
            this.toolNew.Click += new EventHandler(this.toolNew_Click);
            this.toolSave.Click += new EventHandler(this.toolSave_Click);
            this.toolExit.Click += new EventHandler(this.toolExit_Click);
            this.cboUserType.SelectedIndexChanged += new EventHandler(this.cboUserType_SelectedIndexChanged);
            this.btnFind.Click += new EventHandler(this.btnFind_Click);
            this.btnChoose.Click += new EventHandler(this.btnChoose_Click);
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.btnAddAll.Click += new EventHandler(this.btnAddAll_Click);
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            this.btnRemoveAll.Click += new EventHandler(this.btnRemoveAll_Click);
            this.toolCancle.Click += new EventHandler(this.toolCancle_Click);
            this.toolCopy.Click += new EventHandler(this.toolCopy_Click);
            this.toolModify.Click += new EventHandler(this.toolModify_Click);
        }

        /// <summary>
        /// Enables the editable controls. StopControlBox turns the same set off again. Neither
        /// touches rmtxtComponentName, which is left disabled and filled only through Find or the
        /// ComponentName property.
        /// </summary>
        private void ActiveControlBox()
        {
            this.rmtxtServiceCode.TextBoxEnabled = true;
            this.rmtxtServiceName.TextBoxEnabled = true;
            this.cboInfoType.Enabled = true;
            this.chkStart.Enabled = true;
            this.btnFind.Enabled = true;
            this.dgvCondition.Enabled = true;
            this.txtInfo.Enabled = true;
            this.btnChoose.Enabled = true;
            this.cboUserType.Enabled = true;
            this.btnAdd.Enabled = true;
            this.btnAddAll.Enabled = true;
            this.btnRemove.Enabled = true;
            this.btnRemoveAll.Enabled = true;
        }

        /// <summary>
        /// Appends the blank SMSServices row of a new service under serviceGuid. SaveDataBase later
        /// writes the form's values into the last row of that table.
        /// </summary>
        private void AddNewServiceRow()
        {
            try
            {
                DataRow row = this.dsDataBase.Tables["SMSServices"].NewRow();
                row["Guid"] = this.serviceGuid;
                row["SubSystemGuid"] = this.subSystemGuid;
                // SortCode is one above the subsystem's "MaxCode": a result of 7 gives 8.
                // Convert.ToInt32 turns a null result into 0, so that case gives 1.
                row["SortCode"] = Convert.ToInt32(this.DoAccesser("MaxCode", this.subSystemGuid)) + 1;
                row["Name"] = string.Empty;
                row["ServiceCode"] = string.Empty;
                row["ServiceType"] = this.cboInfoType.Text;
                row["SubSystemGuid"] = this.subSystemGuid;
                row["ComponentName"] = string.Empty;
                row["TextExpression"] = string.Empty;
                row["ResultFormat"] = string.Empty;
                row["IsStart"] = 0;
                row["IsSendDraft"] = 0;
                this.dsDataBase.Tables["SMSServices"].Rows.Add(row);
            }
            catch (Exception exception)
            {
                base.ShowMessage(exception.Message);
            }
        }

        /// <summary>
        /// The four arrow buttons move users between the user grid on the left and the receiver
        /// grid on the right. Each handler calls a Meth method, which catches and shows its own
        /// errors.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            this.MethAdd();
        }

        private void btnAddAll_Click(object sender, EventArgs e)
        {
            this.MethAddAll();
        }

        private void btnChoose_Click(object sender, EventArgs e)
        {
            this.MethChoose();
        }

        private void btnFind_Click(object sender, EventArgs e)
        {
            this.MethFind();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            this.MethRemove();
        }

        private void btnRemoveAll_Click(object sender, EventArgs e)
        {
            this.MethRemoveAll();
        }

        /// <summary>
        /// Switching the user source between index 0 and index 1 reloads the left grid from
        /// DsGetUserList.
        /// </summary>
        private void cboUserType_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.MethUserTypeSelectedIndexChanged();
        }

        /// <summary>
        /// Only the code, the name and the field list are cleared. The component name, the
        /// conditions and the receivers are replaced when the caller reloads the data.
        /// </summary>
        private void ClearValue()
        {
            this.rmtxtServiceCode.Text = string.Empty;
            this.rmtxtServiceName.Text = string.Empty;
            this.lstvOptionalField.Items.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Posts methodName with the current user's guid to the facade. A recorded error is
        /// rethrown, so callers see a failure as an exception and not as a null result.
        /// </summary>
        private object DoAccesser(string methodName, string param)
        {
            object obj = this.accesser.DoPostBack("SysSet_OperationWarning", PublicString.UserGuid, methodName, param);
            if (this.accesser.HasError)
            {
                throw this.accesser.Error;
            }
            return obj;
        }

        /// <summary>
        /// The Hashtable overload behaves the same way. Its keys are built with ToUpper() at each
        /// call site, so "reportTypeGuid" is sent as "REPORTTYPEGUID".
        /// </summary>
        private object DoAccesser(string methodName, Hashtable param)
        {
            object obj = this.accesser.DoPostBack("SysSet_OperationWarning", PublicString.UserGuid, methodName, param);
            if (this.accesser.HasError)
            {
                throw this.accesser.Error;
            }
            return obj;
        }

        /// <summary>
        /// The accesser is built from the base's FacadeURL and LinkType before MethLoad, because
        /// MethLoad's first remote call needs it.
        /// </summary>
        private void frmNew_Load(object sender, EventArgs e)
        {
            this.accesser = new NetAccesser(base.FacadeURL, base.LinkType);
            this.MethLoad();
        }

        /// <summary>
        /// Returns true when no non-deleted receiver row has this UserGuid. In copy mode it checks
        /// dsDataBaseCopy, because that is what the receiver grid shows then.
        /// </summary>
        private bool IsNewReceiver(string guid)
        {
            try
            {
                bool isNew = true;
                if (this.formStatus == "复制")
                {
                    foreach (DataRow row in this.dsDataBaseCopy.Tables["SMSAccepter"].Rows)
                    {
                        // Deleted rows are skipped. Their users may be added again, and reading a
                        // field of a Deleted row's current version throws
                        // DeletedRowInaccessibleException.
                        if ((row.RowState != DataRowState.Deleted) && (row["UserGuid"].ToString() == guid))
                        {
                            isNew = false;
                        }
                    }
                    return isNew;
                }
                foreach (DataRow row in this.dsDataBase.Tables["SMSAccepter"].Rows)
                {
                    if ((row.RowState != DataRowState.Deleted) && (row["UserGuid"].ToString() == guid))
                    {
                        isNew = false;
                    }
                }
                return isNew;
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Designer layout with three tabs: the condition grid, the information content, and the
        /// receivers. The information tab holds the optional field list, the visible message text
        /// and the hidden txtInfoContent, which carries TextExpression. cboInfoType has one item,
        /// so the SelectedIndex = 0 calls elsewhere always pick it. cboUserType has two items,
        /// which give the IsGroup values 0 and 1.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(frmNewService));
            this.toolStrip1 = new ToolStrip();
            this.toolNew = new ToolStripButton();
            this.toolCopy = new ToolStripButton();
            this.toolModify = new ToolStripButton();
            this.toolStripSeparator5 = new ToolStripSeparator();
            this.toolSave = new ToolStripButton();
            this.toolCancle = new ToolStripButton();
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.toolExit = new ToolStripButton();
            this.groupBox1 = new GroupBox();
            this.rmtxtComponentName = new RmText();
            this.rmtxtServiceName = new RmText();
            this.rmtxtServiceCode = new RmText();
            this.cboInfoType = new ComboBox();
            this.chkStart = new CheckBox();
            this.btnFind = new Button();
            this.label2 = new Label();
            this.tabPage2 = new TabPage();
            this.txtInfoContent = new TextBox();
            this.lstvOptionalField = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.txtInfo = new TextBox();
            this.label6 = new Label();
            this.btnChoose = new Button();
            this.label5 = new Label();
            this.tabPage1 = new TabPage();
            this.dgvCondition = new DataGridView();
            this.tabControl1 = new TabControl();
            this.tabPage5 = new TabPage();
            this.browerGridSelectUser = new BrowGrid();
            this.browerGridUser = new BrowGrid();
            this.btnRemoveAll = new Button();
            this.btnRemove = new Button();
            this.btnAddAll = new Button();
            this.btnAdd = new Button();
            this.label14 = new Label();
            this.cboUserType = new ComboBox();
            this.label13 = new Label();
            this.toolStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((ISupportInitialize) this.dgvCondition).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPage5.SuspendLayout();
            base.SuspendLayout();
            this.toolStrip1.Items.AddRange(new ToolStripItem[] { this.toolNew, this.toolCopy, this.toolModify, this.toolStripSeparator5, this.toolSave, this.toolCancle, this.toolStripSeparator4, this.toolExit });
            this.toolStrip1.Location = new Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(794, 40);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            this.toolNew.Image = (Image) manager.GetObject("toolNew.Image");
            this.toolNew.ImageTransparentColor = Color.Magenta;
            this.toolNew.Name = "toolNew";
            this.toolNew.Size = new Size(36, 37);
            this.toolNew.Text = "新增";
            this.toolNew.TextImageRelation = TextImageRelation.ImageAboveText;
            this.toolCopy.Image = (Image) manager.GetObject("toolCopy.Image");
            this.toolCopy.ImageTransparentColor = Color.Magenta;
            this.toolCopy.Name = "toolCopy";
            this.toolCopy.Size = new Size(36, 37);
            this.toolCopy.Text = "复制";
            this.toolCopy.TextImageRelation = TextImageRelation.ImageAboveText;
            this.toolModify.Image = (Image) manager.GetObject("toolModify.Image");
            this.toolModify.ImageTransparentColor = Color.Magenta;
            this.toolModify.Name = "toolModify";
            this.toolModify.Size = new Size(36, 37);
            this.toolModify.Text = "修改";
            this.toolModify.TextImageRelation = TextImageRelation.ImageAboveText;
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new Size(6, 40);
            this.toolSave.Image = (Image) manager.GetObject("toolSave.Image");
            this.toolSave.ImageTransparentColor = Color.Magenta;
            this.toolSave.Name = "toolSave";
            this.toolSave.Size = new Size(36, 37);
            this.toolSave.Text = "保存";
            this.toolSave.TextImageRelation = TextImageRelation.ImageAboveText;
            this.toolCancle.Image = (Image) manager.GetObject("toolCancle.Image");
            this.toolCancle.ImageTransparentColor = Color.Magenta;
            this.toolCancle.Name = "toolCancle";
            this.toolCancle.Size = new Size(36, 37);
            this.toolCancle.Text = "放弃";
            this.toolCancle.TextImageRelation = TextImageRelation.ImageAboveText;
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new Size(6, 40);
            this.toolExit.Image = (Image) manager.GetObject("toolExit.Image");
            this.toolExit.ImageTransparentColor = Color.Magenta;
            this.toolExit.Name = "toolExit";
            this.toolExit.Size = new Size(36, 37);
            this.toolExit.Text = "退出";
            this.toolExit.TextImageRelation = TextImageRelation.ImageAboveText;
            this.groupBox1.Controls.Add(this.rmtxtComponentName);
            this.groupBox1.Controls.Add(this.rmtxtServiceName);
            this.groupBox1.Controls.Add(this.rmtxtServiceCode);
            this.groupBox1.Controls.Add(this.cboInfoType);
            this.groupBox1.Controls.Add(this.chkStart);
            this.groupBox1.Controls.Add(this.btnFind);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Location = new Point(0, 37);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(613, 81);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.rmtxtComponentName.AimField = "";
            this.rmtxtComponentName.AttachInfo = "";
            this.rmtxtComponentName.AttachWhere = "";
            this.rmtxtComponentName.AutoTab = true;
            this.rmtxtComponentName.Caption = "组件名类名：";
            this.rmtxtComponentName.CaptionWidth = 83;
            this.rmtxtComponentName.Code = "";
            this.rmtxtComponentName.CtrlObject = null;
            this.rmtxtComponentName.DataSelectType = "";
            this.rmtxtComponentName.DefaultValue = "";
            this.rmtxtComponentName.FacadeURL = null;
            this.rmtxtComponentName.FieldName = "";
            this.rmtxtComponentName.GUID = "";
            this.rmtxtComponentName.HelpCodeName = "";
            this.rmtxtComponentName.HideCols = "";
            this.rmtxtComponentName.IsMust = false;
            this.rmtxtComponentName.IsSpaceAllSelect = false;
            this.rmtxtComponentName.ItemName = "";
            this.rmtxtComponentName.LinkType = default(emLinkType);
            this.rmtxtComponentName.Location = new Point(239, 51);
            this.rmtxtComponentName.MaxLength = 32767;
            this.rmtxtComponentName.Multiline = false;
            this.rmtxtComponentName.MultiSelectStyle = 0;
            this.rmtxtComponentName.Name = "rmtxtComponentName";
            this.rmtxtComponentName.NetInfo = "";
            this.rmtxtComponentName.NextControl = "";
            this.rmtxtComponentName.OriGuid = "";
            this.rmtxtComponentName.OriValue = "";
            this.rmtxtComponentName.QuoteColumns = "";
            this.rmtxtComponentName.QuoteValues = "";
            this.rmtxtComponentName.RefreshType = default(emRefreshType);
            this.rmtxtComponentName.Relation = "";
            this.rmtxtComponentName.SelectCode = "";
            this.rmtxtComponentName.SelectGuid = "";
            this.rmtxtComponentName.SelectName = "";
            this.rmtxtComponentName.SelectOther = "";
            this.rmtxtComponentName.SelectSQL = "";
            this.rmtxtComponentName.SelectValueOther = "";
            this.rmtxtComponentName.Size = new Size(190, 21);
            this.rmtxtComponentName.SysDate = new DateTime(0L);
            this.rmtxtComponentName.TabIndex = 4;
            this.rmtxtComponentName.TextBoxEnabled = false;
            this.rmtxtComponentName.Type = default(emTextBoxType);
            this.rmtxtComponentName.UpdateReadOnly = "";
            this.rmtxtComponentName.Upperlower = "";
            this.rmtxtComponentName.Value = "";
            this.rmtxtServiceName.AimField = "";
            this.rmtxtServiceName.AttachInfo = "";
            this.rmtxtServiceName.AttachWhere = "";
            this.rmtxtServiceName.AutoTab = true;
            this.rmtxtServiceName.Caption = "服务名称：";
            this.rmtxtServiceName.CaptionWidth = 70;
            this.rmtxtServiceName.Code = "";
            this.rmtxtServiceName.CtrlObject = null;
            this.rmtxtServiceName.DataSelectType = "";
            this.rmtxtServiceName.DefaultValue = "";
            this.rmtxtServiceName.FacadeURL = null;
            this.rmtxtServiceName.FieldName = "";
            this.rmtxtServiceName.GUID = "";
            this.rmtxtServiceName.HelpCodeName = "";
            this.rmtxtServiceName.HideCols = "";
            this.rmtxtServiceName.IsMust = false;
            this.rmtxtServiceName.IsSpaceAllSelect = false;
            this.rmtxtServiceName.ItemName = "";
            this.rmtxtServiceName.LinkType = default(emLinkType);
            this.rmtxtServiceName.Location = new Point(252, 17);
            this.rmtxtServiceName.MaxLength = 32767;
            this.rmtxtServiceName.Multiline = false;
            this.rmtxtServiceName.MultiSelectStyle = 0;
            this.rmtxtServiceName.Name = "rmtxtServiceName";
            this.rmtxtServiceName.NetInfo = "";
            this.rmtxtServiceName.NextControl = "";
            this.rmtxtServiceName.OriGuid = "";
            this.rmtxtServiceName.OriValue = "";
            this.rmtxtServiceName.QuoteColumns = "";
            this.rmtxtServiceName.QuoteValues = "";
            this.rmtxtServiceName.RefreshType = default(emRefreshType);
            this.rmtxtServiceName.Relation = "";
            this.rmtxtServiceName.SelectCode = "";
            this.rmtxtServiceName.SelectGuid = "";
            this.rmtxtServiceName.SelectName = "";
            this.rmtxtServiceName.SelectOther = "";
            this.rmtxtServiceName.SelectSQL = "";
            this.rmtxtServiceName.SelectValueOther = "";
            this.rmtxtServiceName.Size = new Size(177, 21);
            this.rmtxtServiceName.SysDate = new DateTime(0L);
            this.rmtxtServiceName.TabIndex = 1;
            this.rmtxtServiceName.TextBoxEnabled = true;
            this.rmtxtServiceName.Type = default(emTextBoxType);
            this.rmtxtServiceName.UpdateReadOnly = "";
            this.rmtxtServiceName.Upperlower = "";
            this.rmtxtServiceName.Value = "";
            this.rmtxtServiceCode.AimField = "";
            this.rmtxtServiceCode.AttachInfo = "";
            this.rmtxtServiceCode.AttachWhere = "";
            this.rmtxtServiceCode.AutoTab = true;
            this.rmtxtServiceCode.Caption = "服务代码：";
            this.rmtxtServiceCode.CaptionWidth = 70;
            this.rmtxtServiceCode.Code = "";
            this.rmtxtServiceCode.CtrlObject = null;
            this.rmtxtServiceCode.DataSelectType = "";
            this.rmtxtServiceCode.DefaultValue = "";
            this.rmtxtServiceCode.FacadeURL = null;
            this.rmtxtServiceCode.FieldName = "";
            this.rmtxtServiceCode.GUID = "";
            this.rmtxtServiceCode.HelpCodeName = "";
            this.rmtxtServiceCode.HideCols = "";
            this.rmtxtServiceCode.IsMust = false;
            this.rmtxtServiceCode.IsSpaceAllSelect = false;
            this.rmtxtServiceCode.ItemName = "";
            this.rmtxtServiceCode.LinkType = default(emLinkType);
            this.rmtxtServiceCode.Location = new Point(35, 17);
            this.rmtxtServiceCode.MaxLength = 32767;
            this.rmtxtServiceCode.Multiline = false;
            this.rmtxtServiceCode.MultiSelectStyle = 0;
            this.rmtxtServiceCode.Name = "rmtxtServiceCode";
            this.rmtxtServiceCode.NetInfo = "";
            this.rmtxtServiceCode.NextControl = "";
            this.rmtxtServiceCode.OriGuid = "";
            this.rmtxtServiceCode.OriValue = "";
            this.rmtxtServiceCode.QuoteColumns = "";
            this.rmtxtServiceCode.QuoteValues = "";
            this.rmtxtServiceCode.RefreshType = default(emRefreshType);
            this.rmtxtServiceCode.Relation = "";
            this.rmtxtServiceCode.SelectCode = "";
            this.rmtxtServiceCode.SelectGuid = "";
            this.rmtxtServiceCode.SelectName = "";
            this.rmtxtServiceCode.SelectOther = "";
            this.rmtxtServiceCode.SelectSQL = "";
            this.rmtxtServiceCode.SelectValueOther = "";
            this.rmtxtServiceCode.Size = new Size(177, 21);
            this.rmtxtServiceCode.SysDate = new DateTime(0L);
            this.rmtxtServiceCode.TabIndex = 0;
            this.rmtxtServiceCode.TextBoxEnabled = true;
            this.rmtxtServiceCode.Type = default(emTextBoxType);
            this.rmtxtServiceCode.UpdateReadOnly = "";
            this.rmtxtServiceCode.Upperlower = "";
            this.rmtxtServiceCode.Value = "";
            this.cboInfoType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboInfoType.FormattingEnabled = true;
            this.cboInfoType.Items.AddRange(new object[] { "自定义SQL报表" });
            this.cboInfoType.Location = new Point(104, 52);
            this.cboInfoType.Name = "cboInfoType";
            this.cboInfoType.Size = new Size(108, 20);
            this.cboInfoType.TabIndex = 3;
            this.chkStart.AutoSize = true;
            this.chkStart.Location = new Point(447, 20);
            this.chkStart.Name = "chkStart";
            this.chkStart.Size = new Size(48, 16);
            this.chkStart.TabIndex = 2;
            this.chkStart.Text = "启用";
            this.chkStart.UseVisualStyleBackColor = true;
            this.btnFind.Location = new Point(447, 49);
            this.btnFind.Name = "btnFind";
            this.btnFind.Size = new Size(75, 23);
            this.btnFind.TabIndex = 5;
            this.btnFind.Text = "查找";
            this.btnFind.UseVisualStyleBackColor = true;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(33, 55);
            this.label2.Name = "label2";
            this.label2.Size = new Size(65, 12);
            this.label2.TabIndex = 6;
            this.label2.Text = "信息类型：";
            this.tabPage2.Controls.Add(this.txtInfoContent);
            this.tabPage2.Controls.Add(this.lstvOptionalField);
            this.tabPage2.Controls.Add(this.txtInfo);
            this.tabPage2.Controls.Add(this.label6);
            this.tabPage2.Controls.Add(this.btnChoose);
            this.tabPage2.Controls.Add(this.label5);
            this.tabPage2.Location = new Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new Padding(3);
            this.tabPage2.Size = new Size(790, 419);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "信息内容";
            this.tabPage2.UseVisualStyleBackColor = true;
            this.txtInfoContent.BackColor = SystemColors.ControlLightLight;
            this.txtInfoContent.BorderStyle = BorderStyle.None;
            this.txtInfoContent.Location = new Point(80, 7);
            this.txtInfoContent.Multiline = true;
            this.txtInfoContent.Name = "txtInfoContent";
            this.txtInfoContent.Size = new Size(173, 16);
            this.txtInfoContent.TabIndex = 0;
            this.txtInfoContent.Visible = false;
            this.lstvOptionalField.Columns.AddRange(new ColumnHeader[] { this.columnHeader1, this.columnHeader2 });
            this.lstvOptionalField.FullRowSelect = true;
            this.lstvOptionalField.Location = new Point(6, 25);
            this.lstvOptionalField.Name = "lstvOptionalField";
            this.lstvOptionalField.Size = new Size(351, 388);
            this.lstvOptionalField.TabIndex = 0;
            this.lstvOptionalField.UseCompatibleStateImageBehavior = false;
            this.lstvOptionalField.View = View.Details;
            this.columnHeader1.Text = "字段名";
            this.columnHeader1.Width = 150;
            this.columnHeader2.Text = "序号";
            this.txtInfo.BackColor = Color.White;
            this.txtInfo.Location = new Point(419, 25);
            this.txtInfo.Multiline = true;
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.Size = new Size(368, 388);
            this.txtInfo.TabIndex = 2;
            this.label6.AutoSize = true;
            this.label6.Location = new Point(417, 7);
            this.label6.Name = "label6";
            this.label6.Size = new Size(65, 12);
            this.label6.TabIndex = 4;
            this.label6.Text = "信息文本：";
            this.btnChoose.Location = new Point(363, 25);
            this.btnChoose.Name = "btnChoose";
            this.btnChoose.Size = new Size(50, 23);
            this.btnChoose.TabIndex = 1;
            this.btnChoose.Text = "选择";
            this.btnChoose.UseVisualStyleBackColor = true;
            this.label5.AutoSize = true;
            this.label5.Location = new Point(9, 7);
            this.label5.Name = "label5";
            this.label5.Size = new Size(65, 12);
            this.label5.TabIndex = 0;
            this.label5.Text = "可选字段：";
            this.tabPage1.Controls.Add(this.dgvCondition);
            this.tabPage1.Location = new Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(3);
            this.tabPage1.Size = new Size(790, 419);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "预警条件";
            this.tabPage1.UseVisualStyleBackColor = true;
            this.dgvCondition.AllowUserToAddRows = false;
            this.dgvCondition.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvCondition.Dock = DockStyle.Fill;
            this.dgvCondition.Location = new Point(3, 3);
            this.dgvCondition.Name = "dgvCondition";
            this.dgvCondition.RowTemplate.Height = 23;
            this.dgvCondition.Size = new Size(784, 413);
            this.dgvCondition.TabIndex = 0;
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Location = new Point(0, 124);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(798, 445);
            this.tabControl1.TabIndex = 2;
            this.tabPage5.Controls.Add(this.browerGridSelectUser);
            this.tabPage5.Controls.Add(this.browerGridUser);
            this.tabPage5.Controls.Add(this.btnRemoveAll);
            this.tabPage5.Controls.Add(this.btnRemove);
            this.tabPage5.Controls.Add(this.btnAddAll);
            this.tabPage5.Controls.Add(this.btnAdd);
            this.tabPage5.Controls.Add(this.label14);
            this.tabPage5.Controls.Add(this.cboUserType);
            this.tabPage5.Controls.Add(this.label13);
            this.tabPage5.Location = new Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Size = new Size(790, 419);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "接收对象";
            this.tabPage5.UseVisualStyleBackColor = true;
            this.browerGridSelectUser.CtrlObject = null;
            this.browerGridSelectUser.FacadeURL = "";
            this.browerGridSelectUser.IsAllowSelected = false;
            this.browerGridSelectUser.KeyField = "";
            this.browerGridSelectUser.LinkType = default(emLinkType);
            this.browerGridSelectUser.Location = new Point(420, 69);
            this.browerGridSelectUser.Name = "browerGridSelectUser";
            this.browerGridSelectUser.NetInfo = "";
            this.browerGridSelectUser.ShowCaption = false;
            this.browerGridSelectUser.Size = new Size(367, 345);
            this.browerGridSelectUser.SysDate = new DateTime(0L);
            this.browerGridSelectUser.TabIndex = 10;
            this.browerGridSelectUser.TipCaption = "";
            this.browerGridUser.CtrlObject = null;
            this.browerGridUser.FacadeURL = "";
            this.browerGridUser.IsAllowSelected = false;
            this.browerGridUser.KeyField = "";
            this.browerGridUser.LinkType = default(emLinkType);
            this.browerGridUser.Location = new Point(5, 69);
            this.browerGridUser.Name = "browerGridUser";
            this.browerGridUser.NetInfo = "";
            this.browerGridUser.ShowCaption = false;
            this.browerGridUser.Size = new Size(348, 345);
            this.browerGridUser.SysDate = new DateTime(0L);
            this.browerGridUser.TabIndex = 9;
            this.browerGridUser.TipCaption = "";
            this.btnRemoveAll.Location = new Point(359, 270);
            this.btnRemoveAll.Name = "btnRemoveAll";
            this.btnRemoveAll.Size = new Size(55, 23);
            this.btnRemoveAll.TabIndex = 5;
            this.btnRemoveAll.Text = "<<";
            this.btnRemoveAll.UseVisualStyleBackColor = true;
            this.btnRemove.Location = new Point(359, 229);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new Size(55, 23);
            this.btnRemove.TabIndex = 4;
            this.btnRemove.Text = "<";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnAddAll.Location = new Point(359, 188);
            this.btnAddAll.Name = "btnAddAll";
            this.btnAddAll.Size = new Size(55, 23);
            this.btnAddAll.TabIndex = 3;
            this.btnAddAll.Text = ">>";
            this.btnAddAll.UseVisualStyleBackColor = true;
            this.btnAdd.Location = new Point(359, 147);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(55, 23);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.Text = ">";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.label14.AutoSize = true;
            this.label14.Location = new Point(21, 54);
            this.label14.Name = "label14";
            this.label14.Size = new Size(101, 12);
            this.label14.TabIndex = 2;
            this.label14.Text = "已授权用户列表：";
            this.cboUserType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboUserType.FormattingEnabled = true;
            this.cboUserType.Items.AddRange(new object[] { "用户", "用户组" });
            this.cboUserType.Location = new Point(90, 11);
            this.cboUserType.Name = "cboUserType";
            this.cboUserType.Size = new Size(121, 20);
            this.cboUserType.TabIndex = 0;
            this.label13.AutoSize = true;
            this.label13.Location = new Point(19, 19);
            this.label13.Name = "label13";
            this.label13.Size = new Size(65, 12);
            this.label13.TabIndex = 0;
            this.label13.Text = "用户来源：";
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(794, 572);
            base.Controls.Add(this.tabControl1);
            base.Controls.Add(this.groupBox1);
            base.Controls.Add(this.toolStrip1);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.Name = "frmNewService";
            this.Text = "业务预警";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage1.ResumeLayout(false);
            ((ISupportInitialize) this.dgvCondition).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.tabPage5.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Loads the service and binds both grids to the new dsDataBase. In "新增" mode the data
        /// comes from "DsGetDataBaseFromGuid" and a blank service row is added. In every other mode
        /// the report's parameter names come first, and then "DsGetDataBase". Any failure is shown
        /// and leaves the earlier bindings in place.
        /// </summary>
        private void InitializeDsDataBase()
        {
            try
            {
                if (this.formStatus == "新增")
                {
                    Hashtable param = new Hashtable();
                    param.Add("serivceGuid".ToUpper(), this.serviceGuid);
                    this.dsDataBase = (DataSet) this.DoAccesser("DsGetDataBaseFromGuid", param);
                    this.AddNewServiceRow();
                }
                else
                {
                    this.ht.Clear();
                    this.ht.Add("reportTypeGuid".ToUpper(), this.reportTypeGuid);
                    this.ht.Add("analyseReportCode".ToUpper(), this.analyseReportCode);
                    // The parameter names depend on analyseReportCode, so MethLoad must have
                    // looked it up before calling this method. The "新增" branch does not need it.
                    List<string> list = (List<string>) this.DoAccesser("GetParamName", this.ht);
                    this.ht.Clear();
                    this.ht.Add("serivceGuid".ToUpper(), this.serviceGuid);
                    this.ht.Add("paramName".ToUpper(), list);
                    this.dsDataBase = (DataSet) this.DoAccesser("DsGetDataBase", this.ht);
                }
                // Guid, ServiceGuid and Code are hidden, and ParamName is read-only, so only
                // ParamValue can be edited. A column missing from the returned table makes the
                // indexer throw, and the catch below shows that error.
                this.dgvCondition.DataSource = this.dsDataBase.Tables["SMSAlarmCondition"];
                this.dgvCondition.Columns["ParamName"].HeaderText = "参数名";
                this.dgvCondition.Columns["ParamValue"].HeaderText = "参数值";
                this.dgvCondition.Columns["Guid"].Visible = false;
                this.dgvCondition.Columns["ServiceGuid"].Visible = false;
                this.dgvCondition.Columns["Code"].Visible = false;
                this.dgvCondition.Columns["ParamName"].ReadOnly = true;
                this.browerGridSelectUser.BoundToDataSet(this.dsDataBase, "SMSAccepter");
                this.browerGridSelectUser.advGridView.BestFitColumns();
                // The 120-pixel width goes to whichever spelling of the name column the receiver
                // grid has.
                if (this.browerGridSelectUser.advGridView.Columns["NAME"] != null)
                {
                    this.browerGridSelectUser.advGridView.Columns["NAME"].Width = 120;
                }
                else
                {
                    this.browerGridSelectUser.advGridView.Columns["Name"].Width = 120;
                }
            }
            catch (Exception exception)
            {
                base.ShowMessage(exception.Message);
            }
        }

        /// <summary>
        /// ResultFormat goes into the visible message text and TextExpression into the hidden
        /// txtInfoContent. With several service rows the last one wins. With none, both boxes keep
        /// their earlier text.
        /// </summary>
        private void InitializeSetControl()
        {
            try
            {
                foreach (DataRow row in this.dsDataBase.Tables["SMSServices"].Rows)
                {
                    this.txtInfo.Text = Convert.ToString(row["ResultFormat"]);
                    this.txtInfoContent.Text = Convert.ToString(row["TextExpression"]);
                }
            }
            catch (Exception exception)
            {
                base.ShowMessage(exception.Message);
            }
        }

        /// <summary>
        /// Fills the optional field list from the column captions of the table "DsInfoContentHead"
        /// returns. Captions Amount and Date become "[Amount]" numbered 1 and "[Date]" numbered 2.
        /// A result that is not a DataTable casts to null and leaves the list untouched.
        /// </summary>
        private void LoadInfoContent()
        {
            try
            {
                DataTable table = new DataTable();
                Hashtable param = new Hashtable();
                param.Add("reportTypeGuid".ToUpper(), this.reportTypeGuid);
                param.Add("analyseReportCode".ToUpper(), this.analyseReportCode);
                table = this.DoAccesser("DsInfoContentHead", param) as DataTable;
                if (table != null)
                {
                    int count = table.Columns.Count;
                    string caption = string.Empty;
                    string number = string.Empty;
                    string token = string.Empty;
                    this.lstvOptionalField.Items.Clear();
                    for (int i = 0; i < count; i++)
                    {
                        caption = table.Columns[i].Caption;
                        token = "[" + caption + "]";
                        ListViewItem item = new ListViewItem(token);
                        number = Convert.ToString(i + 1);
                        item.SubItems.Add(number);
                        this.lstvOptionalField.Items.Add(item);
                    }
                }
            }
            catch (Exception exception)
            {
                base.ShowMessage(exception.Message);
            }
        }

        /// <summary>
        /// Adds the rows selected in the user grid as receivers. In copy mode they go into
        /// dsDataBaseCopy, otherwise into dsDataBase. A user already present (ignoring Deleted
        /// rows) is skipped by IsNewReceiver.
        /// </summary>
        private void MethAdd()
        {
            try
            {
                int[] selectedRows;
                int i;
                DataRow row;
                if (this.formStatus == "复制")
                {
                    // These are row indexes in the user grid. The GUID and NAME cells are read
                    // from each selected row.
                    selectedRows = this.browerGridUser.SelectedRows();
                    for (i = 0; i < selectedRows.Length; i++)
                    {
                        row = this.dsDataBaseCopy.Tables["SMSAccepter"].NewRow();
                        // Each receiver row gets a Guid of its own, separate from the UserGuid of
                        // the user it points to.
                        row["Guid"] = Guid.NewGuid();
                        row["UserGuid"] = this.browerGridUser.advGridView.GetRowCellValue(selectedRows[i], "GUID").ToString();
                        // An empty table holds no duplicate, so the first selected user goes in
                        // unchecked. Later users from the same click are checked against it.
                        if (this.dsDataBaseCopy.Tables["SMSAccepter"].Rows.Count > 0)
                        {
                            if (this.IsNewReceiver(row["UserGuid"].ToString()))
                            {
                                row["Name"] = this.browerGridUser.advGridView.GetRowCellValue(selectedRows[i], "NAME").ToString();
                                if (this.formStatus == "新增")
                                {
                                    row["ServiceGuid"] = this.dsDataBaseCopy.Tables["SMSServices"].Rows[0]["Guid"].ToString();
                                }
                                else
                                {
                                    row["ServiceGuid"] = this.serviceGuid;
                                }
                                row["IsGroup"] = (this.cboUserType.SelectedIndex == 0) ? 0 : 1;
                                this.dsDataBaseCopy.Tables["SMSAccepter"].Rows.Add(row);
                            }
                            // A user who is already a receiver is dropped without a message.
                            continue;
                        }
                        row["Name"] = this.browerGridUser.advGridView.GetRowCellValue(selectedRows[i], "NAME").ToString();
                        if (this.formStatus == "新增")
                        {
                            row["ServiceGuid"] = this.dsDataBase.Tables["SMSServices"].Rows[0]["Guid"].ToString();
                        }
                        else
                        {
                            row["ServiceGuid"] = this.serviceGuid;
                        }
                        row["IsGroup"] = (this.cboUserType.SelectedIndex == 0) ? 0 : 1;
                        this.dsDataBaseCopy.Tables["SMSAccepter"].Rows.Add(row);
                    }
                }
                else
                {
                    selectedRows = this.browerGridUser.SelectedRows();
                    for (i = 0; i < selectedRows.Length; i++)
                    {
                        row = this.dsDataBase.Tables["SMSAccepter"].NewRow();
                        row["Guid"] = Guid.NewGuid();
                        row["UserGuid"] = this.browerGridUser.advGridView.GetRowCellValue(selectedRows[i], "GUID").ToString();
                        if (this.dsDataBase.Tables["SMSAccepter"].Rows.Count > 0)
                        {
                            if (this.IsNewReceiver(row["UserGuid"].ToString()))
                            {
                                row["Name"] = this.browerGridUser.advGridView.GetRowCellValue(selectedRows[i], "NAME").ToString();
                                if (this.formStatus == "新增")
                                {
                                    row["ServiceGuid"] = this.dsDataBase.Tables["SMSServices"].Rows[0]["Guid"].ToString();
                                }
                                else
                                {
                                    row["ServiceGuid"] = this.serviceGuid;
                                }
                                // IsGroup follows the user source combo: index 0 gives 0, and any
                                // other index gives 1.
                                if (this.cboUserType.SelectedIndex == 0)
                                {
                                    row["IsGroup"] = 0;
                                }
                                else
                                {
                                    row["IsGroup"] = 1;
                                }
                                this.dsDataBase.Tables["SMSAccepter"].Rows.Add(row);
                            }
                            continue;
                        }
                        row["Name"] = this.browerGridUser.advGridView.GetRowCellValue(selectedRows[i], "NAME").ToString();
                        if (this.formStatus == "新增")
                        {
                            row["ServiceGuid"] = this.dsDataBase.Tables["SMSServices"].Rows[0]["Guid"].ToString();
                        }
                        else
                        {
                            row["ServiceGuid"] = this.serviceGuid;
                        }
                        if (this.cboUserType.SelectedIndex == 0)
                        {
                            row["IsGroup"] = 0;
                        }
                        else
                        {
                            row["IsGroup"] = 1;
                        }
                        this.dsDataBase.Tables["SMSAccepter"].Rows.Add(row);
                    }
                }
            }
            catch (Exception exception)
            {
                base.ShowMessage(exception.Message);
            }
        }

        /// <summary>
        /// Selects every row of the user grid, reuses MethAdd, and then clears the selection so
        /// that a later single add does not pick up all users again.
        /// </summary>
        private void MethAddAll()
        {
            try
            {
                this.browerGridUser.SelectAll();
                this.MethAdd();
                this.browerGridUser.ClearAll();
            }
            catch (Exception exception)
            {
                base.ShowMessage(exception.Message);
            }
        }

        /// <summary>
        /// After confirmation, restores the guid saved by MethLoad, drops any copy data and any
        /// report picked with Find, and reloads. When the form status is "新增" or "浏览", it is
        /// kept as it is.
        /// </summary>
        private void MethCancel()
        {
            try
            {
                if (base.ShowMessage("确认要放弃?", emMessageButton.Ok, emMessageType.Question) == emMessageResult.Ok)
                {
                    this.toolNew.Enabled = true;
                    this.toolCopy.Enabled = true;
                    // Restoring the guid drops the fresh Guid that MethNew or MethCopy created.
                    this.serviceGuid = this.serviceGuidCopy;
                    // Conditions built by Find are dropped here. The reload below takes the
                    // condition grid from the service's own data again.
                    this.dsDataBaseClone = null;
                    if ((this.formStatus == "复制") || (this.formStatus == "修改"))
                    {
                        this.dsDataBaseCopy = null;
                        this.formStatus = "浏览";
                    }
                    this.ClearValue();
                    // MethLoad runs with the current status. For "浏览" it shows the cached values,
                    // turns editing off and re-enables New, Copy and Modify.
                    this.MethLoad();
                    this.rmtxtServiceCode.Focus();
                    this.rmtxtServiceCode.Select();
                }
            }
            catch (Exception exception)
            {
                base.ShowMessage(exception.Message);
            }
        }

        /// <summary>
        /// Joins the texts of the selected fields with commas, removes the last comma, and then
        /// turns every comma into a space. Selecting "[A]" and "[B]" gives "[A] [B]". A comma
        /// inside a caption also becomes a space. The result replaces the whole message text. With
        /// nothing selected, the text is left alone.
        /// </summary>
        private void MethChoose()
        {
            try
            {
                if (this.lstvOptionalField.SelectedIndices.Count != 0)
                {
                    StringBuilder builder = new StringBuilder();
                    foreach (ListViewItem item in this.lstvOptionalField.Items)
                    {
                        if (item.Selected)
                        {
                            builder.Append(item.Text);
                            builder.Append(",");
                        }
                    }
                    builder.Remove(builder.Length - 1, 1);
                    this.txtInfo.Text = builder.Replace(',', ' ').ToString();
                }
            }
            catch (Exception exception)
            {
                base.ShowMessage(exception.Message);
            }
        }

        /// <summary>
        /// Starts a copy under a new Guid. The source's conditions and receivers are kept in
        /// dsDataBaseCopy, and a new SMSServices row carrying the source's AnalyseReportGuid is
        /// appended to dsDataBase. The code and name are cleared, but the component name stays, so
        /// the same report is used unless Find is run.
        /// </summary>
        private void MethCopy()
        {
            this.toolNew.Enabled = false;
            this.toolCopy.Enabled = false;
            this.toolModify.Enabled = false;
            this.toolCancle.Enabled = true;
            this.toolSave.Enabled = true;
            this.btnFind.Enabled = true;
            this.ActiveControlBox();
            this.formStatus = "复制";
            this.serviceGuid = Guid.NewGuid().ToString();
            this.rmtxtServiceCode.Text = string.Empty;
            this.rmtxtServiceName.Text = string.Empty;
            try
            {
                // Copy() takes the data and the row states, so dsDataBaseCopy starts with the
                // source's condition and receiver rows.
                this.dsDataBaseCopy = this.dsDataBase.Copy();
                DataRow row = this.dsDataBase.Tables["SMSServices"].NewRow();
                row["Guid"] = this.serviceGuid;
                row["SubSystemGuid"] = this.subSystemGuid;
                // The report guid is taken from the last service row of the copy, the same row
                // SaveDataBase treats as the current service.
                row["AnalyseReportGuid"] = this.dsDataBaseCopy.Tables["SMSServices"].Rows[this.dsDataBaseCopy.Tables["SMSServices"].Rows.Count - 1]["AnalyseReportGuid"];
                // The (int) cast unboxes, so "MaxCode" must return a boxed int here.
                // AddNewServiceRow instead converts the result with Convert.ToInt32.
                row["SortCode"] = ((int) this.DoAccesser("MaxCode", this.subSystemGuid)) + 1;
                this.dsDataBase.Tables["SMSServices"].Rows.Add(row);
                // Receivers are re-keyed now. Condition rows are re-keyed only in SaveDataBase,
                // and only when Find was not used.
                foreach (DataRow accepterRow in this.dsDataBaseCopy.Tables["SMSAccepter"].Rows)
                {
                    accepterRow["Guid"] = Guid.NewGuid();
                    accepterRow["ServiceGuid"] = this.serviceGuid;
                }
                this.dgvCondition.DataSource = this.dsDataBaseCopy.Tables["SMSAlarmCondition"];
                this.browerGridSelectUser.BoundToDataSet(this.dsDataBaseCopy, "SMSAccepter");
                this.browerGridSelectUser.advGridView.BestFitColumns();
            }
            catch (Exception exception)
            {
                base.ShowMessage(exception.Message);
            }
        }

        private void MethExit()
        {
            try
            {
                base.Close();
            }
            catch (Exception exception)
            {
                base.ShowMessage(exception.Message);
            }
        }

        /// <summary>
        /// Lets the user pick an analysis report in frmReportAnalyse's select mode. After OK with a
        /// non-empty guid, it fills the component name and the report code, rebuilds the condition
        /// rows from the report's parameter names, reloads the field list, and stores the report
        /// guid on the current service row.
        /// </summary>
        private void MethFind()
        {
            try
            {
                frmReportAnalyse analyse = new frmReportAnalyse();
                analyse.FormParas = "[ReportTypeGuid,9500]";
                analyse.IsSelect = true;
                analyse.FacadeURL = base.FacadeURL;
                analyse.LinkType = base.LinkType;
                if (analyse.ShowDialog() == DialogResult.OK)
                {
                    string selectReportGuid = analyse.SelectReportGuid;
                    if ((selectReportGuid.Length != 0) && (selectReportGuid != null))
                    {
                        this.ht.Clear();
                        this.ht.Add("reportGuid".ToUpper(), selectReportGuid);
                        this.rmtxtComponentName.Text = this.DoAccesser("AnalyseReportName", selectReportGuid).ToString();
                        this.analyseReportCode = this.DoAccesser("AnalyseReportCode", this.ht).ToString();
                        // Clone() copies the schema only, so the grid shows just the new
                        // conditions. The old condition rows stay in dsDataBase until SaveDataBase
                        // replaces them (modify) or appends the new ones (new or copy).
                        this.dsDataBaseClone = this.dsDataBase.Clone();
                        this.ht.Clear();
                        this.ht.Add("reportTypeGuid".ToUpper(), this.reportTypeGuid);
                        this.ht.Add("analyseReportCode".ToUpper(), this.analyseReportCode);
                        List<string> list = (List<string>) this.DoAccesser("GetParamName", this.ht);
                        // Codes run from 1 in the order GetParamName returns the names: the names
                        // p1 and p2 get 1 and 2.
                        int code = 1;
                        foreach (string paramName in list)
                        {
                            DataRow row = this.dsDataBaseClone.Tables["SMSAlarmCondition"].NewRow();
                            row["Guid"] = Guid.NewGuid();
                            row["ServiceGuid"] = this.serviceGuid;
                            row["ParamName"] = paramName;
                            row["Code"] = code++;
                            this.dsDataBaseClone.Tables["SMSAlarmCondition"].Rows.Add(row);
                        }
                        this.dgvCondition.DataSource = this.dsDataBaseClone.Tables["SMSAlarmCondition"];
                        this.LoadInfoContent();
                        // This is the same last SMSServices row that SaveDataBase later fills with
                        // the form's values.
                        this.dsDataBase.Tables["SMSServices"].Rows[this.dsDataBase.Tables["SMSServices"].Rows.Count - 1]["AnalyseReportGuid"] = selectReportGuid;
                    }
                }
            }
            catch (Exception exception)
            {
                base.ShowMessage(exception.Message);
            }
        }

        /// <summary>
        /// Sets the toolbar and field values for the current status, then loads the data, the
        /// message texts and the user list that all statuses share. A status other than "新增", "修改",
        /// "浏览" and "浏览修改" skips the first part and gets only the shared load.
        /// </summary>
        private void MethLoad()
        {
            try
            {
                // In "新增" mode the property values are not shown, and the component name starts
                // empty until Find fills it.
                if (this.formStatus == "新增")
                {
                    this.toolNew.Enabled = false;
                    this.toolCopy.Enabled = false;
                    this.toolModify.Enabled = false;
                    this.toolCancle.Enabled = true;
                    this.rmtxtComponentName.Text = string.Empty;
                    if (this.cboInfoType.Items.Count > 0)
                    {
                        this.cboInfoType.SelectedIndex = 0;
                    }
                }
                else if (this.formStatus == "修改")
                {
                    this.toolModify.Enabled = false;
                    this.toolNew.Enabled = false;
                    this.toolCopy.Enabled = false;
                    this.toolSave.Enabled = true;
                    this.toolCancle.Enabled = true;
                    this.btnFind.Enabled = true;
                    this.rmtxtServiceCode.Text = this.serviceCode;
                    this.rmtxtServiceName.Text = this.serviceName;
                    this.rmtxtComponentName.Text = this.componentName;
                    this.cboInfoType.Text = this.infoType;
                    this.chkStart.Checked = this.isStart;
                    this.ht.Clear();
                    this.ht.Add("reportTypeGuid".ToUpper(), this.reportTypeGuid);
                    this.ht.Add("alayseReportName".ToUpper(), this.rmtxtComponentName.Text);
                    // The report code is looked up by the report type and the component name text
                    // under the key "ALAYSEREPORTNAME". The (string) cast needs the facade to
                    // return a string or null.
                    this.analyseReportCode = (string) this.DoAccesser("AnalyseReportCode", this.ht);
                    this.LoadInfoContent();
                }
                else if ((this.formStatus == "浏览") || (this.formStatus == "浏览修改"))
                {
                    this.toolCancle.Enabled = false;
                    this.toolSave.Enabled = false;
                    this.toolNew.Enabled = true;
                    this.toolCopy.Enabled = true;
                    this.toolModify.Enabled = true;
                    this.rmtxtServiceCode.Text = this.serviceCode;
                    this.rmtxtServiceName.Text = this.serviceName;
                    this.rmtxtComponentName.Text = this.componentName;
                    this.cboInfoType.Text = this.infoType;
                    this.chkStart.Checked = this.isStart;
                    this.StopControlBox();
                    this.ht.Clear();
                    this.ht.Add("reportTypeGuid".ToUpper(), this.reportTypeGuid);
                    this.ht.Add("alayseReportName".ToUpper(), this.rmtxtComponentName.Text);
                    this.analyseReportCode = (string) this.DoAccesser("AnalyseReportCode", this.ht);
                    this.LoadInfoContent();
                }
                // The snapshot is taken before the data load, so a later cancel returns to this
                // service.
                this.serviceGuidCopy = this.serviceGuid;
                this.InitializeDsDataBase();
                this.InitializeSetControl();
                DataSet dataSet = new DataSet();
                if (this.cboInfoType.Items.Count > 0)
                {
                    // Moving SelectedIndex from -1 to 0 raises SelectedIndexChanged, which already
                    // loads the user list once. The explicit call below loads it again.
                    this.cboUserType.SelectedIndex = 0;
                }
                this.ht.Clear();
                this.ht.Add("index".ToUpper(), this.cboUserType.SelectedIndex);
                dataSet = (DataSet) this.DoAccesser("DsGetUserList", this.ht);
                if (dataSet != null)
                {
                    this.browerGridUser.BoundToDataSet(dataSet, "User");
                    this.browerGridUser.advGridView.BestFitColumns();
                    this.browerGridUser.advGridView.Columns["NAME"].Width = 120;
                }
                // Focus moves to the code box in every status except "浏览".
                if (this.formStatus != "浏览")
                {
                    this.rmtxtServiceCode.Focus();
                    this.rmtxtServiceCode.Select();
                }
            }
            catch (Exception exception)
            {
                base.ShowMessage(exception.Message);
            }
        }

        /// <summary>
        /// Only toggles the toolbar and turns editing on. The bound data is left as it is. The
        /// "浏览修改" status makes validation use the duplicate check that includes the guid, and makes
        /// SaveDataBase replace the conditions only if Find was used.
        /// </summary>
        private void MethModify()
        {
            this.toolModify.Enabled = false;
            this.toolNew.Enabled = false;
            this.toolCopy.Enabled = false;
            this.toolSave.Enabled = true;
            this.toolCancle.Enabled = true;
            this.ActiveControlBox();
            this.formStatus = "浏览修改";
        }

        /// <summary>
        /// Prepares a new service under a fresh Guid. The status is "新增" only while
        /// InitializeDsDataBase fetches the structure and adds the blank row, and then it becomes
        /// "浏览". Errors are shown and stop the remaining steps.
        /// </summary>
        private void MethNew()
        {
            try
            {
                this.rmtxtServiceCode.Text = string.Empty;
                this.rmtxtServiceName.Text = string.Empty;
                this.rmtxtComponentName.Text = string.Empty;
                this.Text = "业务预警-新增";
                this.chkStart.Checked = false;
                this.toolNew.Enabled = false;
                this.toolCopy.Enabled = false;
                this.toolModify.Enabled = false;
                this.toolSave.Enabled = true;
                this.toolCancle.Enabled = true;
                this.btnFind.Enabled = true;
                // Editing is turned on only from "保存", "浏览" and "浏览修改". In other statuses the
                // controls keep their current state.
                if ((this.formStatus == "保存") || (this.formStatus == "浏览"))
                {
                    this.ActiveControlBox();
                }
                else if (this.formStatus == "浏览修改")
                {
                    this.ActiveControlBox();
                }
                this.serviceGuid = Guid.NewGuid().ToString();
                this.ClearValue();
                if (this.cboInfoType.Items.Count > 0)
                {
                    this.cboInfoType.SelectedIndex = 0;
                }
                this.formStatus = "新增";
                this.InitializeDsDataBase();
                this.InitializeSetControl();
                DataSet dataSet = new DataSet();
                if (this.cboUserType.Items.Count > 0)
                {
                    this.cboUserType.SelectedIndex = 0;
                }
                Hashtable param = new Hashtable();
                param.Add("index".ToUpper(), this.cboUserType.SelectedIndex);
                dataSet = (DataSet) this.DoAccesser("DsGetUserList", param);
                if (dataSet != null)
                {
                    // The user grid is bound by the first table's name here, while MethLoad and
                    // the combo handler bind by the name "User".
                    this.browerGridUser.BoundToDataSet(dataSet, dataSet.Tables[0].TableName);
                    this.browerGridUser.advGridView.BestFitColumns();
                }
                // From here on the new service reads as "浏览". MethCancel keeps that status, and
                // its reload takes MethLoad's browse branch.
                this.formStatus = "浏览";
            }
            catch (Exception exception)
            {
                base.ShowMessage(exception.Message);
            }
        }

        private void MethRemove()
        {
            try
            {
                this.RemoveSelectRow();
            }
            catch (Exception exception)
            {
                base.ShowMessage(exception.Message);
            }
        }

        /// <summary>
        /// The count check reads dsDataBaseCopy in copy mode, where the grid is bound to it.
        /// </summary>
        private void MethRemoveAll()
        {
            try
            {
                if (((this.formStatus == "复制") ? this.dsDataBaseCopy : this.dsDataBase).Tables["SMSAccepter"].Rows.Count > 0)
                {
                    this.RemoveAllSelectRow();
                }
            }
            catch (Exception exception)
            {
                base.ShowMessage(exception.Message);
            }
        }

        /// <summary>
        /// Saves in this order: validate, merge with SaveDataBase, commit the grid's current edit,
        /// remove the "Caption" extended properties from every column of dsDataBase, and send the
        /// dataset. On success it locks the form, reloads, and caches the saved values for
        /// MethCancel.
        /// </summary>
        private void MethSave()
        {
            if (this.MethValidateInput())
            {
                try
                {
                    // A parameter value still being edited in the grid is committed first, so that
                    // SaveDataBase copies it when the grid shows dsDataBaseClone or dsDataBaseCopy.
                    this.dgvCondition.EndEdit();
                    this.SaveDataBase();
                    // The CurrencyManager belongs to whichever table the condition grid shows at
                    // this point: dsDataBase, dsDataBaseClone or dsDataBaseCopy.
                    CurrencyManager manager = (CurrencyManager) base.BindingContext[this.dgvCondition.DataSource];
                    manager.EndCurrentEdit();
                    Hashtable param = new Hashtable();
                    param.Add("dsService".ToUpper(), this.dsDataBase);
                    // The properties are removed from dsDataBase itself, so they are gone from the
                    // form's dataset after the call too.
                    foreach (DataTable table in this.dsDataBase.Tables)
                    {
                        foreach (DataColumn column in table.Columns)
                        {
                            if (column.ExtendedProperties.ContainsKey("Caption"))
                            {
                                column.ExtendedProperties.Remove("Caption");
                            }
                        }
                    }
                    bool saved = Convert.ToBoolean(this.DoAccesser("UpdateDataBase", param));
                    // A false result leaves the toolbar, the status and the datasets as they were,
                    // so the user can save again. No message is shown in that case.
                    if (saved)
                    {
                        this.toolCancle.Enabled = false;
                        this.toolSave.Enabled = false;
                        this.toolNew.Enabled = true;
                        this.toolCopy.Enabled = true;
                        this.toolModify.Enabled = true;
                        this.dsDataBaseClone = null;
                        if (this.cboUserType.Items.Count > 0)
                        {
                            this.cboUserType.SelectedIndex = 0;
                        }
                        this.StopControlBox();
                        // "保存" sends InitializeDsDataBase down its non-new branch, which fetches
                        // the service by serviceGuid with "DsGetDataBase".
                        this.formStatus = "保存";
                        // The saved service is loaded again, so that the grids no longer edit
                        // dsDataBaseClone or dsDataBaseCopy, which a later save would not send.
                        this.InitializeDsDataBase();
                        // The saved values and guid are cached in fields so that MethCancel/MethLoad
                        // can show them again later.
                        this.serviceName = this.rmtxtServiceName.Text;
                        this.serviceCode = this.rmtxtServiceCode.Text;
                        this.componentName = this.rmtxtComponentName.Text;
                        this.infoType = this.cboInfoType.Text;
                        this.isStart = this.chkStart.Checked;
                        this.serviceGuidCopy = this.serviceGuid;
                    }
                }
                catch (Exception exception)
                {
                    base.ShowMessage(exception.Message);
                }
            }
        }

        /// <summary>
        /// Rebinds the left grid to the table "User" from DsGetUserList, passing the combo's index:
        /// 0 or 1.
        /// </summary>
        private void MethUserTypeSelectedIndexChanged()
        {
            try
            {
                DataSet dataSet = new DataSet();
                Hashtable param = new Hashtable();
                param.Add("index".ToUpper(), this.cboUserType.SelectedIndex);
                dataSet = (DataSet) this.DoAccesser("DsGetUserList", param);
                this.browerGridUser.BoundToDataSet(dataSet, "User");
                this.browerGridUser.advGridView.BestFitColumns();
            }
            catch (Exception exception)
            {
                base.ShowMessage(exception.Message);
            }
        }

        /// <summary>
        /// Checks in this order: empty code, duplicate code within the subsystem, empty name, and
        /// empty component name. Each failure shows a message, moves focus to the field and returns
        /// false. True is returned only after all four checks pass. An exception is shown and
        /// counts as invalid.
        /// </summary>
        private bool MethValidateInput()
        {
            try
            {
                bool hasSameCode = false;
                if (this.rmtxtServiceCode.Text == string.Empty)
                {
                    if (base.ShowMessage("服务代码不能为空，请输入服务代码", emMessageButton.Ok) == emMessageResult.Ok)
                    {
                        this.rmtxtServiceCode.Focus();
                        this.rmtxtServiceCode.Select();
                    }
                    return false;
                }
                // A service begun with this dialog's own 新增 reads as "浏览" (see MethNew), and is
                // checked as a new one.
                if (((this.formStatus == "新增") || (this.formStatus == "复制")) || (this.formStatus == "浏览"))
                {
                    Hashtable param = new Hashtable();
                    param.Add("subSystemGuid".ToUpper(), this.subSystemGuid);
                    param.Add("serviceCode".ToUpper(), this.rmtxtServiceCode.Text);
                    hasSameCode = Convert.ToBoolean(this.DoAccesser("HasSameServiceCode", param));
                    if (hasSameCode)
                    {
                        if (base.ShowMessage("服务代码重复，请重新输入", emMessageButton.Ok) == emMessageResult.Ok)
                        {
                            this.rmtxtServiceCode.Focus();
                            this.rmtxtServiceCode.Select();
                        }
                        return false;
                    }
                }
                // For an existing service the duplicate check also sends serviceGuid. The new
                // modes above send only the subsystem and the code.
                if ((this.FormStatus == "浏览修改") || (this.FormStatus == "修改"))
                {
                    Hashtable param = new Hashtable();
                    param.Add("subSystemGuid".ToUpper(), this.subSystemGuid);
                    param.Add("serviceCode".ToUpper(), this.rmtxtServiceCode.Text);
                    param.Add("serviceGuid".ToUpper(), this.serviceGuid);
                    hasSameCode = Convert.ToBoolean(this.DoAccesser("HasSameServiceCode", param));
                    if (hasSameCode)
                    {
                        base.ShowMessage("服务代码重复，请重新输入");
                        this.rmtxtServiceCode.Focus();
                        this.rmtxtServiceCode.Select();
                        return false;
                    }
                }
                if (this.rmtxtServiceName.Text == string.Empty)
                {
                    base.ShowMessage("服务名称不能为空，请输入服务名称");
                    this.rmtxtServiceName.Focus();
                    this.rmtxtServiceName.Select();
                    return false;
                }
                if (this.rmtxtComponentName.Text != string.Empty)
                {
                    return true;
                }
                base.ShowMessage("组件名类名不能为空，请点击查找选择组件名类名");
                this.rmtxtComponentName.Focus();
                this.rmtxtComponentName.Select();
                return false;
            }
            catch (Exception exception)
            {
                base.ShowMessage(exception.Message);
                return false;
            }
        }

        /// <summary>
        /// The whole receiver grid is selected and deleted through the grid. MethRemoveAll calls
        /// this only when the table it checks has rows.
        /// </summary>
        private void RemoveAllSelectRow()
        {
            try
            {
                this.browerGridSelectUser.advGridView.SelectAll();
                this.browerGridSelectUser.advGridView.DeleteSelectedRows();
            }
            catch (Exception exception)
            {
                base.ShowMessage(exception.Message);
            }
        }

        private void RemoveSelectRow()
        {
            try
            {
                this.browerGridSelectUser.advGridView.DeleteSelectedRows();
            }
            catch (Exception exception)
            {
                base.ShowMessage(exception.Message);
            }
        }

        /// <summary>
        /// An empty rightModelGuid grants every right. Otherwise the named right is checked, and a
        /// denial shows a message and returns false.
        /// </summary>
        private bool RightCheck(string rightText)
        {
            try
            {
                if (this.rightModelGuid.Length == 0)
                {
                    return true;
                }
                if (!base.GetRightValue(this.rightModelGuid, rightText))
                {
                    base.ShowMessage("对不起，你无此权限!");
                    return false;
                }
                return true;
            }
            catch (Exception exception)
            {
                base.ShowMessage(exception.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes the form's values into the last SMSServices row, then merges into dsDataBase the
        /// condition and receiver rows the current mode keeps elsewhere. MsgType is always 1, and
        /// IsStart is 1 when the box is checked and 0 otherwise.
        /// </summary>
        private void SaveDataBase()
        {
            try
            {
                int lastIndex = this.dsDataBase.Tables["SMSServices"].Rows.Count - 1;
                DataRow row = this.dsDataBase.Tables["SMSServices"].Rows[lastIndex];
                row["Name"] = this.rmtxtServiceName.Text;
                row["ServiceCode"] = this.rmtxtServiceCode.Text;
                row["ServiceType"] = this.cboInfoType.Text;
                row["SubSystemGuid"] = this.subSystemGuid;
                row["ComponentName"] = this.rmtxtComponentName.Text;
                row["MsgType"] = 1;
                row["TextExpression"] = this.txtInfoContent.Text;
                row["ResultFormat"] = this.txtInfo.Text;
                if (this.chkStart.Checked)
                {
                    row["IsStart"] = 1;
                }
                else if (!this.chkStart.Checked)
                {
                    row["IsStart"] = 0;
                }
                if (this.formStatus == "复制")
                {
                    if (this.dsDataBaseClone != null)
                    {
                        // Columns are matched by position. That holds because dsDataBaseClone and
                        // dsDataBaseCopy were both made from this same dsDataBase.
                        for (int j = 0; j < this.dsDataBaseClone.Tables["SMSAlarmCondition"].Rows.Count; j++)
                        {
                            DataRow newRow = this.dsDataBase.Tables["SMSAlarmCondition"].NewRow();
                            for (int k = 0; k < this.dsDataBaseClone.Tables["SMSAlarmCondition"].Columns.Count; k++)
                            {
                                newRow[k] = this.dsDataBaseClone.Tables["SMSAlarmCondition"].Rows[j][k];
                            }
                            this.dsDataBase.Tables["SMSAlarmCondition"].Rows.Add(newRow);
                        }
                    }
                    else
                    {
                        // Without Find, the source service's conditions are given new Guids and
                        // the new ServiceGuid inside the copy, and then appended as new rows.
                        foreach (DataRow conditionRow in this.dsDataBaseCopy.Tables["SMSAlarmCondition"].Rows)
                        {
                            conditionRow["Guid"] = Guid.NewGuid();
                            conditionRow["ServiceGuid"] = this.serviceGuid;
                        }
                        for (int j = 0; j < this.dsDataBaseCopy.Tables["SMSAlarmCondition"].Rows.Count; j++)
                        {
                            DataRow newRow = this.dsDataBase.Tables["SMSAlarmCondition"].NewRow();
                            for (int k = 0; k < this.dsDataBaseCopy.Tables["SMSAlarmCondition"].Columns.Count; k++)
                            {
                                newRow[k] = this.dsDataBaseCopy.Tables["SMSAlarmCondition"].Rows[j][k];
                            }
                            this.dsDataBase.Tables["SMSAlarmCondition"].Rows.Add(newRow);
                        }
                    }
                    // MethCopy already gave the receiver rows new Guids and the new ServiceGuid,
                    // so here they are only copied. A receiver removed during the copy is skipped.
                    for (int j = 0; j < this.dsDataBaseCopy.Tables["SMSAccepter"].Rows.Count; j++)
                    {
                        if (this.dsDataBaseCopy.Tables["SMSAccepter"].Rows[j].RowState == DataRowState.Deleted)
                        {
                            continue;
                        }
                        DataRow newRow = this.dsDataBase.Tables["SMSAccepter"].NewRow();
                        for (int k = 0; k < this.dsDataBaseCopy.Tables["SMSAccepter"].Columns.Count; k++)
                        {
                            newRow[k] = this.dsDataBaseCopy.Tables["SMSAccepter"].Rows[j][k];
                        }
                        this.dsDataBase.Tables["SMSAccepter"].Rows.Add(newRow);
                    }
                }
                // For a new service, conditions exist only if Find was used. If it was not, the
                // SMSAlarmCondition table stays as the service returned it. A service begun with
                // this dialog's own 新增 reads as "浏览" (see MethNew).
                if ((this.dsDataBaseClone != null) && ((this.formStatus == "新增") || (this.formStatus == "浏览")))
                {
                    for (int j = 0; j < this.dsDataBaseClone.Tables["SMSAlarmCondition"].Rows.Count; j++)
                    {
                        DataRow newRow = this.dsDataBase.Tables["SMSAlarmCondition"].NewRow();
                        for (int k = 0; k < this.dsDataBaseClone.Tables["SMSAlarmCondition"].Columns.Count; k++)
                        {
                            newRow[k] = this.dsDataBaseClone.Tables["SMSAlarmCondition"].Rows[j][k];
                        }
                        this.dsDataBase.Tables["SMSAlarmCondition"].Rows.Add(newRow);
                    }
                }
                if (((this.formStatus == "浏览修改") || (this.formStatus == "修改")) && (this.dsDataBaseClone != null))
                {
                    // The rows are enumerated through Select(), which leaves out rows already
                    // deleted, because Delete() removes a row that was added and not yet accepted
                    // from the collection itself.
                    foreach (DataRow conditionRow in this.dsDataBase.Tables["SMSAlarmCondition"].Select())
                    {
                        conditionRow.Delete();
                    }
                    // The clone's rows are then appended, so in modify mode the conditions become
                    // exactly those built by Find, with any values entered since.
                    for (int j = 0; j < this.dsDataBaseClone.Tables["SMSAlarmCondition"].Rows.Count; j++)
                    {
                        DataRow newRow = this.dsDataBase.Tables["SMSAlarmCondition"].NewRow();
                        for (int k = 0; k < this.dsDataBaseClone.Tables["SMSAlarmCondition"].Columns.Count; k++)
                        {
                            newRow[k] = this.dsDataBaseClone.Tables["SMSAlarmCondition"].Rows[j][k];
                        }
                        this.dsDataBase.Tables["SMSAlarmCondition"].Rows.Add(newRow);
                    }
                }
            }
            catch (Exception exception)
            {
                // Rethrown so that MethSave's handler shows it. "UpdateDataBase" is then not
                // called.
                throw exception;
            }
        }

        /// <summary>
        /// Turns off the same controls ActiveControlBox turns on. It is used for browsing and after
        /// a successful save.
        /// </summary>
        private void StopControlBox()
        {
            this.rmtxtServiceCode.TextBoxEnabled = false;
            this.rmtxtServiceName.TextBoxEnabled = false;
            this.cboInfoType.Enabled = false;
            this.chkStart.Enabled = false;
            this.btnFind.Enabled = false;
            this.dgvCondition.Enabled = false;
            this.txtInfo.Enabled = false;
            this.btnChoose.Enabled = false;
            this.cboUserType.Enabled = false;
            this.btnAdd.Enabled = false;
            this.btnAddAll.Enabled = false;
            this.btnRemove.Enabled = false;
            this.btnRemoveAll.Enabled = false;
        }

        private void toolCancle_Click(object sender, EventArgs e)
        {
            this.MethCancel();
        }

        private void toolCopy_Click(object sender, EventArgs e)
        {
            // Copying needs the "新增" right, like creating a new service.
            if (this.RightCheck("新增"))
            {
                this.MethCopy();
            }
        }

        private void toolExit_Click(object sender, EventArgs e)
        {
            this.MethExit();
        }

        private void toolModify_Click(object sender, EventArgs e)
        {
            if (this.RightCheck("修改"))
            {
                this.MethModify();
            }
        }

        private void toolNew_Click(object sender, EventArgs e)
        {
            if (this.RightCheck("新增"))
            {
                this.MethNew();
            }
        }

        private void toolSave_Click(object sender, EventArgs e)
        {
            this.MethSave();
        }

        public string ComponentName
        {
            get
            {
                return this.componentName;
            }
            set
            {
                this.componentName = value;
            }
        }

        /// <summary>
        /// MethValidateInput reads this property, and the caller sets it before load. Setting it
        /// later does not run MethLoad again.
        /// </summary>
        public string FormStatus
        {
            get
            {
                return this.formStatus;
            }
            set
            {
                this.formStatus = value;
            }
        }

        public string InfoType
        {
            get
            {
                return this.infoType;
            }
            set
            {
                this.infoType = value;
            }
        }

        public bool IsStart
        {
            get
            {
                return this.isStart;
            }
            set
            {
                this.isStart = value;
            }
        }

        public string ReportTypeGuid
        {
            get
            {
                return this.reportTypeGuid;
            }
            set
            {
                this.reportTypeGuid = value;
            }
        }

        public string ServiceCode
        {
            get
            {
                return this.serviceCode;
            }
            set
            {
                this.serviceCode = value;
            }
        }

        /// <summary>
        /// MethNew and MethCopy replace the value, so after a new or copied service is saved this
        /// property returns the new service's guid.
        /// </summary>
        public string ServiceGuid
        {
            get
            {
                return this.serviceGuid;
            }
            set
            {
                this.serviceGuid = value;
            }
        }

        public string ServiceName
        {
            get
            {
                return this.serviceName;
            }
            set
            {
                this.serviceName = value;
            }
        }

        /// <summary>
        /// Scopes the "MaxCode" lookup and the duplicate-code check, and is written into the
        /// service row on save.
        /// </summary>
        public string SubSystemGuid
        {
            get
            {
                return this.subSystemGuid;
            }
            set
            {
                this.subSystemGuid = value;
            }
        }
    }
}
