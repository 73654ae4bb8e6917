/*
 * Checks that the program's thread-exception handler, taken by reflection from the private static
 * Application_ThreadException of WeiXin3D.Program, turns an exception thrown in a form's Load into
 * an error message box and keeps the message loop running. The handler is detached in finally so
 * that later tests do not inherit it.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace WeiXin3D.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void AnErrorInAHandlerShowsAnErrorMessageAndTheProgramGoesOn()
        {
            // Attached as Program.Main attaches it.
            ThreadExceptionEventHandler handler = (ThreadExceptionEventHandler)Delegate.CreateDelegate(typeof(ThreadExceptionEventHandler),
                typeof(frmMain).Assembly.GetType("WeiXin3D.Program").GetMethod("Application_ThreadException", BindingFlags.NonPublic | BindingFlags.Static));
            Application.ThreadException += handler;
            try
            {
                using (Form f = new Form())
                {
                    f.Load += delegate { throw new InvalidOperationException("boom"); };
                    bool goesOn = false;
                    // UI.Run returns the message boxes shown while it ran, each as "icon: text".
                    Assert.Equal(new[] { "Error: boom" }, UI.Run(() =>
                    {
                        f.Show();
                        // This callback runs only if the loop still pumps after the Load
                        // exception; Pump waits until it has set goesOn.
                        f.BeginInvoke((MethodInvoker)(() => goesOn = true));
                        UI.Pump(() => goesOn);
                    }));
                    Assert.True(goesOn && f.Visible);
                }
            }
            finally
            {
                Application.ThreadException -= handler;
            }
        }
    }
}
