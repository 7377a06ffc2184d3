// Stand-in for the outside framework's Ixtarix.Common.Win.FormBase: the base of the module's
// forms, with the server address, message boxes and the rights lookup.
using System;
using System.Windows.Forms;
using Ixtarix.RCP.NET;

namespace Ixtarix.Common.Win
{
    public class FormBase : Form
    {
        protected string rightModelGuid = string.Empty;

        public string FacadeURL { get; set; }

        public emLinkType LinkType { get; set; }

        public string RightModelGuid
        {
            get { return rightModelGuid; }
            set { rightModelGuid = value; }
        }

        public emMessageResult ShowMessage(string text)
        {
            return ShowMessage(text, emMessageButton.Ok);
        }

        public emMessageResult ShowMessage(string text, emMessageButton button)
        {
            return Answer(MessageBox.Show(this, text, "系统提示", Buttons(button), MessageBoxIcon.Information));
        }

        public emMessageResult ShowMessage(string text, emMessageButton button, emMessageType type)
        {
            MessageBoxIcon icon = type == emMessageType.Warning ? MessageBoxIcon.Warning : MessageBoxIcon.Question;
            // A question with an OK button may also be declined.
            MessageBoxButtons buttons = type == emMessageType.Question && button == emMessageButton.Ok ? MessageBoxButtons.OKCancel : Buttons(button);
            return Answer(MessageBox.Show(this, text, "系统提示", buttons, icon));
        }

        /// <summary>
        /// Asks the server whether the signed-in user holds the right named rightText in the
        /// right model.
        /// </summary>
        public bool GetRightValue(string rightModelGuid, string rightText)
        {
            NetAccesser accesser = new NetAccesser(FacadeURL, LinkType);
            object result = accesser.DoPostBack("SysSet_Right", PublicString.UserGuid, "GetRightValue", PublicString.UserGuid, rightModelGuid, rightText);
            if (accesser.HasError)
                throw accesser.Error;
            return Convert.ToBoolean(result);
        }

        private static MessageBoxButtons Buttons(emMessageButton button)
        {
            return button == emMessageButton.YesNo ? MessageBoxButtons.YesNo : MessageBoxButtons.OK;
        }

        private static emMessageResult Answer(DialogResult result)
        {
            switch (result)
            {
                case DialogResult.OK: return emMessageResult.Ok;
                case DialogResult.Yes: return emMessageResult.Yes;
                case DialogResult.No: return emMessageResult.No;
                default: return emMessageResult.Cancel;
            }
        }
    }
}
