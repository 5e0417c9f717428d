/*
 * Starts the Windows Forms application and runs an UnpackerDialog built from the command-line
 * arguments until it closes. It then returns the dialog's ExitCode as the process exit code.
 */
using System;
using System.Windows.Forms;

namespace UnpackerV3
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);

            UnpackerDialog f = new UnpackerDialog(args);
             
            System.Windows.Forms.Application.Run(f);
            System.Environment.ExitCode = f.ExitCode;
            return f.ExitCode;
        }
    }

}
