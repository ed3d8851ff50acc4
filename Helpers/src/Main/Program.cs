/*
 * Starts the message loop with a MainForm that receives the command-line arguments.
 */
using System;
using System.Windows.Forms;

namespace Main
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.Run(new MainForm { args = args });
        }
    }
}
