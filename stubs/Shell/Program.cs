// Stand-in for the ERP shell: takes the FacadeURL, the user guid and, optionally, the right
// model guid from its command line, signs the user in and opens the alert-service screen.
// Usage: mono Shell.exe tcp://127.0.0.1:<port>/RCPFacade <userGuid> [rightModelGuid]
using System;
using System.Windows.Forms;
using ERP.Win.OperationWarning;
using Ixtarix.Common;
using Ixtarix.RCP.NET;

namespace Shell
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(OpenModule(args));
        }

        /// <summary>Signs the user in and creates the module's main window, as the shell does.</summary>
        public static frmMain OpenModule(string[] args)
        {
            PublicString.UserGuid = args[1];
            frmMain main = new frmMain();
            main.FacadeURL = args[0];
            main.LinkType = emLinkType.TCP;
            main.RightModelGuid = args.Length > 2 ? args[2] : string.Empty;
            return main;
        }
    }
}
