/*
 * Parses the command-line switches, decides whether to contact the update server at all, asks the
 * Updater whether a newer version exists, and installs it, returning a ReturnCode as the process
 * exit code. The date of the last check is kept in the saved user settings and gates the checkdate
 * switch. A second setting remembers whether the user turned error dialogs off. Any exception
 * reaches one handler, which may show ErrorDialog and maps an UpdaterException to its own code.
 */
using System;
using System.Windows.Forms;
using System.Security.Principal;

namespace AddressTranslatorToolUpdater {
    static class Program {
        private const string SupportPOC = "support";
        private const string SupportAddress = "support@vendor.example";
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static int Main(string[] arguments)
        {
            bool checkForDate = false;
            bool noStatus = false;
            bool quiet = false;
            bool noInstall = false;

            foreach (string argument in arguments)
            {
                // Matching ignores case and skips unknown arguments; quikeval sets both checkdate
                // and nostatus.
                switch (argument.ToLower())
                {
                    case "quikeval":
                        checkForDate = true;
                        noStatus = true;
                        break;
                    case "checkdate":
                        checkForDate = true;
                        break;
                    case "nostatus":
                        noStatus = true;
                        break;
                    case "quiet":
                        quiet = true;
                        break;
                    case "noinstall":
                        noInstall = true;
                        break;
                }
            }

            try {

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // Example: if the last check was 10 days ago, plusThirty is still 20 days away, so
                // a checkdate run returns NoNewerVersion without contacting the server.
                DateTime plusThirty = Properties.Settings.Default.LastCheckedDate + new TimeSpan(30, 0, 0, 0);

                if (checkForDate && DateTime.Now < plusThirty)
                {
                    return (int)ReturnCode.NoNewerVersion;
                }

                Updater updater = new Updater();
                // noinstall returns before LastCheckedDate is saved, so it does not restart the
                // 30-day wait.
                if (noInstall)
                {
                    return (updater.CheckHasNewerVersion() ? (int)ReturnCode.NewerVersion : (int)ReturnCode.NoNewerVersion );
                }

                // The date is saved before the check itself, so a run that then fails still counts
                // as the last check for checkdate.
                Properties.Settings.Default.LastCheckedDate = DateTime.Now;
                Properties.Settings.Default.Save();

                if (updater.CheckHasNewerVersion())
                {
                    // quiet installs without asking, and answering No returns NoNewerVersion, the
                    // same code as being up to date.
                    if( !quiet &&
                        MessageBox.Show(string.Format("A newer version of this software is available\nthe current version is {0} new version is {1}.\nWould you like to install the new version?", updater.LocalVersion, updater.RemoteVersion), "Install Update?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
	                    return (int)ReturnCode.NoNewerVersion;
                    }
                    updater.InstallNewVersion();
                    return (int)ReturnCode.NewVersionInstalled;
                }
                else
                {
                    if (!quiet && !noStatus)
                    {
                        MessageBox.Show("You have the latest version of this software.");
                    }
                    return (int)ReturnCode.NoNewerVersion;
                }

            } catch (Exception e) {
	    
                // nostatus hides the dialog only once ShowErrorDialog is false, after the user has
                // ticked the checkbox; quiet never hides it.
                if (!noStatus || Properties.Settings.Default.ShowErrorDialog)
                {
                    ErrorDialog errorDialog = new ErrorDialog();
                    errorDialog.Message = "An error occurred while trying to update the software: " + e.Message + "\nPlease contact support at " + SupportAddress + " for assistance.";
                    // The checkbox starts ticked when dialogs are already off, so closing with OK
                    // leaves them off.
                    errorDialog.NoFutureMessages = !Properties.Settings.Default.ShowErrorDialog;
                    errorDialog.ShowDialog();
                    Properties.Settings.Default.ShowErrorDialog = !errorDialog.NoFutureMessages;
                    Properties.Settings.Default.Save();
                }

                // An UpdaterException carries its own ReturnCode; every other exception gives
                // UnknownError.
                if (e is UpdaterException) {
                    return (int)(e as UpdaterException).ReturnCode;
                }

                return (int)ReturnCode.UnknownError;
            }
        }
    }
}
