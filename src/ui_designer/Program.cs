using System;
using System.Windows.Forms;
using ui_designer.ui;

namespace ui_designer
{
    static class Program
    {
        /// <summary>
        /// The first argument is the path of the engine library, which stays loaded while the
        /// window is open.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            CocosApi.open(args[0]);
            Application.EnableVisualStyles();
            Application.Run(new UiForm());
            CocosApi.close();
        }
    }
}
