// Stand-in for the outside framework's Ixtarix.Common.Win.Controls.RmText: a caption label of
// CaptionWidth beside a text box.
using System;
using System.Windows.Forms;
using Ixtarix.RCP.NET;

namespace Ixtarix.Common.Win.Controls
{
    public class RmText : UserControl
    {
        private readonly Label label = new Label();
        private readonly TextBox box = new TextBox();

        public RmText()
        {
            label.Dock = DockStyle.Left;
            label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            box.Dock = DockStyle.Fill;
            Controls.Add(box);
            Controls.Add(label);
        }

        public string Caption { get { return label.Text; } set { label.Text = value; } }
        public int CaptionWidth { get { return label.Width; } set { label.Width = value; } }
        public override string Text { get { return box.Text; } set { box.Text = value; } }
        public bool TextBoxEnabled { get { return box.Enabled; } set { box.Enabled = value; } }
        public int MaxLength { get { return box.MaxLength; } set { box.MaxLength = value; } }
        public bool Multiline { get { return box.Multiline; } set { box.Multiline = value; } }

        public new bool Focus()
        {
            return box.Focus();
        }

        public new void Select()
        {
            box.Select();
        }

        public string AimField { get; set; }
        public string AttachInfo { get; set; }
        public string AttachWhere { get; set; }
        public bool AutoTab { get; set; }
        public string Code { get; set; }
        public object CtrlObject { get; set; }
        public string DataSelectType { get; set; }
        public string DefaultValue { get; set; }
        public string FacadeURL { get; set; }
        public string FieldName { get; set; }
        public string GUID { get; set; }
        public string HelpCodeName { get; set; }
        public string HideCols { get; set; }
        public bool IsMust { get; set; }
        public bool IsSpaceAllSelect { get; set; }
        public string ItemName { get; set; }
        public emLinkType LinkType { get; set; }
        public int MultiSelectStyle { get; set; }
        public string NetInfo { get; set; }
        public string NextControl { get; set; }
        public string OriGuid { get; set; }
        public string OriValue { get; set; }
        public string QuoteColumns { get; set; }
        public string QuoteValues { get; set; }
        public emRefreshType RefreshType { get; set; }
        public string Relation { get; set; }
        public string SelectCode { get; set; }
        public string SelectGuid { get; set; }
        public string SelectName { get; set; }
        public string SelectOther { get; set; }
        public string SelectSQL { get; set; }
        public string SelectValueOther { get; set; }
        public DateTime SysDate { get; set; }
        public emTextBoxType Type { get; set; }
        public string UpdateReadOnly { get; set; }
        public string Upperlower { get; set; }
        public string Value { get; set; }
    }
}
