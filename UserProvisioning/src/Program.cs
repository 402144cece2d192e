/*
 * Starts the application: builds the Configuration and runs the main window with it, or shows the
 * constructor's error and exits without a window.
 */
using System;
using System.Windows.Forms;
using UserProvisioning.Model;
using UserProvisioning.View;

namespace UserProvisioning
{
    static class Program
    {
        /// <summary>
        /// The configuration the main window runs with; the dialogs read it from here.
        /// </summary>
        public static Configuration config;

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            try
            {
                // Stored in the static field before the window runs, so the dialogs can read it.
                config = new Configuration();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "User Provisioning", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            Application.Run(new UserProvision_UI(config));
        }
    }
}
