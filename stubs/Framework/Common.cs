// Stand-in for the outside framework's namespace Ixtarix.Common: the signed-in user and the
// enums that the module passes to the framework's controls and message boxes.
namespace Ixtarix.Common
{
    public static class PublicString
    {
        /// <summary>The signed-in user, set by the shell.</summary>
        public static string UserGuid = string.Empty;
    }

    public enum emMessageButton { Ok, YesNo }

    public enum emMessageType { Warning, Question }

    public enum emMessageResult { Ok, Yes, No, Cancel }

    public enum emRefreshType { }

    public enum emTextBoxType { }
}
