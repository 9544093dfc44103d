using System;
using System.IO;
using System.Collections;
using System.Configuration.Install;
using System.Windows.Forms;
using Microsoft.Win32;

namespace SetupCustomAction
{
/*--------------------------------------------------------------
 *  Define Installer for use to ensure the old version has
 *  been removed by the pre-version checking
 * -------------------------------------------------------------*/
    [System.ComponentModel.RunInstaller(true)]
    public class TpInstaller : Installer
    {
        //-------------------------------------------------------------
        // Constants
        //-------------------------------------------------------------
        private const string   CanNotRemoveOldVersion = "\nSetup is unable to remove \"{0}\". Please go to the Control Panel to uninstall the application.";
        // Product code of version 3.0.0.0 
        private static string OldProductCode = "{7983C132-24AC-4DD5-B6E2-B9921E012E4B}";

        // For removing the custom RPX whiteboard scripts
        private const string RpxWhiteboardScriptDir1 = "Custom\\Rpx\\RPX with Whiteboard Camera (step 1 of 2)";
        private const string RpxWhiteboardScriptDir2 = "Custom\\Rpx\\RPX with Whiteboard Camera (step 2 of 2)";

        private System.ComponentModel.IContainer components;

        public TpInstaller()
        {
            // This call is required by the Designer.
            InitializeComponent();
        }


        /*--------------------------------------------------------------
         *  Find Product
         * -------------------------------------------------------------*/
        private string findProduct(string productCode)
        {
            // An empty string means "not found"; Install tests Length rather than null.
            string installedApp = "";
            string productKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall";

            // Open the Reg key with the registry hive
            using (RegistryKey rkSubProductKey = Registry.
                                                LocalMachine.OpenSubKey(productKey))
            {

                foreach (string subFeatureKey in rkSubProductKey.GetSubKeyNames())
                {
                    // Registry key names compare without regard to letter case, as Windows does
                    // (Mono's registry lists them in lower case).
                    if (string.Equals(subFeatureKey, productCode, StringComparison.OrdinalIgnoreCase))
                    {
                        try
                        {
                            RegistryKey rkApp = rkSubProductKey.OpenSubKey(subFeatureKey);
                            installedApp = rkApp.GetValue("DisplayName").ToString();
                            //
                            // There is only one row that meet the product code.
                            //
                            break;
                        }
                        catch (Exception)
                        {
                            // A matching entry without a readable DisplayName ends the search and
                            // leaves the result empty, which Install treats as not installed.
                            break;
                        }
                    }
                }
            }
            return installedApp;
        }

        /*--------------------------------------------------------------
        * check if the app is installed with the user key
        * -------------------------------------------------------------*/
        private bool isAppInstalledForUser(string userKey, string appName)
        {
            bool isAppInstalled = false;
            string productKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Installer\\UserData\\"
                                + userKey + "\\Products";
            try
            {
                using (RegistryKey rkSubProductKey = Registry.
                                                    LocalMachine.OpenSubKey(productKey))
                {

                    // Any failure opening or listing the Products key falls to the outer catch and
                    // gives false.
                    foreach (string subFeatureKey in rkSubProductKey.GetSubKeyNames())
                    {
                        // A failure on one product entry is skipped so the rest are still checked.
                        try
                        {
                            using (RegistryKey rkApp = rkSubProductKey.
                                        OpenSubKey(subFeatureKey + "\\InstallProperties"))
                            {
                                Object productName = rkApp.GetValue("DisplayName");
                                // Products are matched by DisplayName, not by subkey name, so the
                                // name must equal the one from the Uninstall entry exactly.
                                if ((productName != null) && productName.ToString().Equals(appName))
                                {
                                    isAppInstalled = true;
                                    break;
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // ignore any errors for not found app
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return isAppInstalled;
        }

        public override void Install(System.Collections.IDictionary savedState)
        {
            base.Install(savedState);

            // Look for the old product by its pre-defined product code.  If the older
            // version exists, it is a conflict and we must abort the installation and ask
            // user uninstall first.
            //
            string oldApp = findProduct(OldProductCode);
            // Block only when the old product appears in the Uninstall list but is not registered
            // under the LocalSystem SID's per-machine product data; found in both places, setup
            // goes on.
            if ((oldApp.Length > 0) && !isAppInstalledForUser("S-1-5-18", oldApp))
            {
                string message = string.Format(CanNotRemoveOldVersion, oldApp);
                // Throwing InstallException from Install fails this step so the installer rolls
                // back and reports the message; the leading newline in the format string sets it
                // apart from the installer's own text.
                throw new InstallException(message); 
            }

        }

        public override void Commit(System.Collections.IDictionary savedState)
        {
            base.Commit(savedState);

            try
            {
                //
                // Remove the custom RPX whiteboard script folders from the install directory.
                //
                string targetDir = Context.Parameters["instdir"];
                string rpxScriptDir1 = Path.Combine(targetDir, RpxWhiteboardScriptDir1);
                if (Directory.Exists(rpxScriptDir1))
                {
                    // Recursive delete; without it a folder that still holds scripts throws
                    // IOException.
                    Directory.Delete(rpxScriptDir1,true);
                }
                // If the first delete throws, this second folder is left in place.
                rpxScriptDir1 = Path.Combine(targetDir, RpxWhiteboardScriptDir2);
                if (Directory.Exists(rpxScriptDir1))
                {
                    Directory.Delete(rpxScriptDir1,true);
                }
            }
            catch (Exception e)
            {
                // The error is shown, not rethrown, so Commit still succeeds and setup is not
                // rolled back.
                MessageBox.Show(e.Message);
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }



        #endregion

    }
}
