/*
 * Starts the desktop app: frmStart is shown as a modal dialog, and the main form, built from its
 * Config, runs only if the dialog closes with OK.
 */
using System;
using System.Windows.Forms;

namespace WeiXin3D
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Exceptions thrown on the UI thread are shown in an error box instead of ending the
            // app.
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
            frmStart f = new frmStart();
            // Any result other than OK ends the program without opening the main form.
            if (f.ShowDialog() == DialogResult.OK)
            {
                Application.Run(frmMain.GetInstance(f.Config));
            }
        }

        /// <summary>
        /// 处理全局异常
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            Msg.ShowError(e.Exception.Message);
        }
    }
}
