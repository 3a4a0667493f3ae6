using System;
using System.Windows.Forms;

namespace SoftPosNoRel
{
    static class Program
    {
        /// <summary>
        /// Shows the login form; the main sales window runs only after a ticket was received.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            using (LoginForm login = new LoginForm())
            {
                if (login.ShowDialog() != DialogResult.OK)
                    return;
            }
            Application.Run(new SoftPosForm());
        }
    }
}
