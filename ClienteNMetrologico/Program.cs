using System;
using System.Windows.Forms;

namespace ClienteNMetrologico
{
    static class Program
    {
        /// <summary>
        /// Sem argumento abre o supervisor (FrmCliente); com o número da faixa abre o servidor da
        /// faixa (FormServer), como o supervisor o inicia: ClienteNMetrologicoC.exe N.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (args.Length == 0)
                Application.Run(new FrmCliente());
            else
                Application.Run(new FormServer(args));
        }
    }
}
