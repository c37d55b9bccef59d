// Plain stand-in for the Remote Payment program (not available here): RemotePaymentHost.exe DATA.xml PLUGIN.dll...
using System;
using System.Windows.Forms;

namespace Com.CalvaZa.RemotePayment.Host
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: RemotePaymentHost.exe DATA.xml PLUGIN.dll...");
                return;
            }
            string[] plugins = new string[args.Length - 1];
            Array.Copy(args, 1, plugins, 0, plugins.Length);
            Application.EnableVisualStyles();
            Application.Run(new MainForm(args[0], plugins));
        }
    }
}
