using System;
using System.Net.Sockets;
using System.Text;

namespace ClienteNMetrologicol
{
    /// <summary>
    /// TCP client that sends files to SyncSocketServerMulClient.
    /// Protocol, all lengths are 4-byte little-endian integers:
    ///   on connect : length + client identifier (UTF-8)
    ///   each file  : length + file name (UTF-8), length + file bytes
    /// status is "Sucesso" after a good connect or send, otherwise the error.
    /// </summary>
    public class clsClienteNMetrologicol
    {
        public delegate void FileSendCompletedDelegate();
        public event FileSendCompletedDelegate FileSendCompleted;

        public string sclientInfo = "";
        public string status = "";

        private string sIpAddress = "";
        private int iSendPort = 0;
        private string sFileName = "";
        private Socket clientSocket = null;

        /// <summary>
        /// The tag and the folder are accepted for the callers; the file comes as bytes.
        /// </summary>
        public clsClienteNMetrologicol(string sTag, string sIp, string sFolder)
        {
            sIpAddress = sIp;
        }

        public void SetIpAddress(string sIp)
        {
            sIpAddress = sIp;
        }

        public void SetSendPort(int iPort)
        {
            iSendPort = iPort;
        }

        public void SetFileName(string sNome)
        {
            sFileName = sNome;
        }

        /// <summary>
        /// Opens a new connection (closing the previous one) and sends the client identifier.
        /// </summary>
        public void ConnectToServer(string sIdCliente)
        {
            fecharconexao();
            status = "";
            try
            {
                clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                clientSocket.Connect(sIpAddress, iSendPort);
                EnviaBloco(Encoding.UTF8.GetBytes(sIdCliente));
                status = "Sucesso";
            }
            catch (Exception ex)
            {
                status = "Erro: " + ex.Message;
                fecharconexao();
            }
        }

        /// <summary>
        /// Sends one file on the open connection; FileSendCompleted is raised when it is sent.
        /// </summary>
        public void SendFileToServer(byte[] bArquivo, string sNome)
        {
            try
            {
                EnviaBloco(Encoding.UTF8.GetBytes(sNome));
                EnviaBloco(bArquivo);
                status = "Sucesso";
            }
            catch (Exception ex)
            {
                status = "Erro: " + ex.Message;
                fecharconexao();
                return;
            }
            if (FileSendCompleted != null) FileSendCompleted();
        }

        public void fecharconexao()
        {
            Socket s = clientSocket;
            clientSocket = null;
            if (s != null) s.Close();
        }

        private void EnviaBloco(byte[] bDados)
        {
            int iTam = bDados.Length;
            byte[] bTam = new byte[] { (byte)iTam, (byte)(iTam >> 8), (byte)(iTam >> 16), (byte)(iTam >> 24) };
            clientSocket.Send(bTam);
            clientSocket.Send(bDados);
        }
    }
}
