/*
 * Runs AlertNursesMainForm on this STA thread with visual styles until the form closes.
 */
using System;
using System.Windows.Forms;

namespace MainNamespace
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new AlertNursesMainForm());
        }
    }
}
