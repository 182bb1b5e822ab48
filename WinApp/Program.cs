/*
 * Starts the WinForms app. It enables visual styles and hooks a process-wide handler that shows
 * any unhandled exception in a dialog. It then shows InitForm modally and runs MainForm with that
 * form's FormPar only if the dialog returns OK.
 */
using System;
using System.Windows.Forms;



namespace WinApp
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
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            InitForm initForm = new InitForm();
            // Any result other than OK, such as closing the dialog, ends Main without starting a
            // message loop, so the app exits.
            if (initForm.ShowDialog() == DialogResult.OK)
            {
                Application.Run(new MainForm(initForm.FormPar));
            }

        }
        /// <summary>
        /// 显示未处理的异常
        /// </summary>
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (e.ExceptionObject != null)
            {
                Exception error = e.ExceptionObject as Exception;
                //显示异常 
                new ThreadExceptionDialog(error).ShowDialog();
            }
        }
    }
}
