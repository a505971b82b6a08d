namespace QualaRix
{
    using System;
    using System.Windows.Forms;

    public static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // The constructor runs the whole update check and asks when the server has a newer
            // version.
            new Update();
            Application.Run(new Login(false));
        }
    }
}
