// Stand-in for the roadside devices that feed a lane (loops, speed radar, camera A) and for the
// traffic-light controller. It sends through the program's own transfer client and draws the plate
// pictures that the OCR stand-in (stubs/jidoshaNET) reads.
//   mono Pista.exe <lane> <plate> [speed]      one vehicle passing lane 1..4
//   mono Pista.exe semaforo <lane> VD1|VM1     traffic-light datagram to UDP 127.0.0.1:1210
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ClienteNMetrologicol;

namespace Pista
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 3 && args[0] == "semaforo")
            {
                string sPacote = "x#S" + args[1] + "#" + args[2] + "#";
                using (UdpClient udp = new UdpClient())
                    udp.Send(Encoding.ASCII.GetBytes(sPacote), sPacote.Length, "127.0.0.1", 1210);
                Console.WriteLine("UDP 127.0.0.1:1210 " + sPacote);
                return 0;
            }
            if (args.Length < 2 || !"1234".Contains(args[0]) || args[0].Length != 1)
            {
                Console.WriteLine("uso: mono Pista.exe <faixa 1-4> <placa> [velocidade]\n     mono Pista.exe semaforo <faixa 1-4> VD1|VM1");
                return 1;
            }
            int iFaixa = int.Parse(args[0]);
            string sIdx = new Random().Next(1000000).ToString("000000");
            foreach (string sLaco in new[] { "E1", "S1", "E2", "S2" })
            {
                Envia(iFaixa, 0, Encoding.ASCII.GetBytes("#F" + iFaixa + "#" + sLaco + "#" + sIdx + "#"));
                Thread.Sleep(200);
            }
            if (args.Length > 2)
                Envia(iFaixa, 7, Encoding.ASCII.GetBytes("#F" + iFaixa + "#" + args[2] + "#" + sIdx + "#0#"));
            byte[] bImagem = DesenhaPlaca(args[1]);
            byte[] bCaptura = new byte[6 + bImagem.Length];
            Encoding.ASCII.GetBytes(sIdx).CopyTo(bCaptura, 0);
            bImagem.CopyTo(bCaptura, 6);
            Envia(iFaixa, 1, bCaptura);
            return 0;
        }

        /// <summary>A 640x480 JPEG of the plate: 7 rows x 8 columns of cells, row r the ASCII code of
        /// character r, bit 7 at the left, a black cell for a 1 on white.</summary>
        public static byte[] DesenhaPlaca(string sPlaca)
        {
            using (Bitmap bmp = new Bitmap(640, 480))
            using (Graphics g = Graphics.FromImage(bmp))
            using (MemoryStream ms = new MemoryStream())
            {
                g.Clear(Color.White);
                for (int r = 0; r < 7 && r < sPlaca.Length; r++)
                    for (int c = 0; c < 8; c++)
                        if ((sPlaca[r] >> (7 - c) & 1) == 1)
                            g.FillRectangle(Brushes.Black, c * 640 / 8, r * 480 / 7, 640 / 8, 480 / 7 + 1);
                bmp.Save(ms, ImageFormat.Jpeg);
                return ms.ToArray();
            }
        }

        /// <summary>Sends one packet to port 80N0 + iPorta of the lane through the program's transfer client.</summary>
        private static void Envia(int iFaixa, int iPorta, byte[] bDados)
        {
            int iPort = 8000 + iFaixa * 10 + iPorta;
            clsClienteNMetrologicol cliente = new clsClienteNMetrologicol("Pista", "127.0.0.1", "");
            cliente.SetSendPort(iPort);
            cliente.ConnectToServer("Pista_F" + iFaixa);
            if (cliente.status == "Sucesso")
                cliente.SendFileToServer(bDados, "Pista");
            cliente.fecharconexao();
            Console.WriteLine(iPort + " " + (iPorta == 1 ? bDados.Length + " bytes (indice " + Encoding.ASCII.GetString(bDados, 0, 6) + " + JPEG)" : Encoding.ASCII.GetString(bDados)) + " " + cliente.status);
        }
    }
}
