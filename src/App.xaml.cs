/*
 * Builds the main window at startup and shuts the application down if the window reports an error
 * during construction. A static entry point forwards (type, param) events to that window.
 */
using System;
using System.Windows;

namespace SL9821
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private static MainWindow mw;

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            mw = new MainWindow();
            if (mw.isError)
            {
                mw.Close();
                this.Shutdown(0);   // アプリケーションを終了
                return;
            }

            mw.Show();
        }

        public static bool WindowEvent(int type, int param)
        {
            try
            {
                // A null window means startup hasn't run yet. The throw is caught below, so the
                // caller gets false.
                if (mw == null) throw new NullReferenceException();
                return mw.WindowEvent(type, param);
            }
            catch
            {
            }

            return false;
        }
    }
}
