using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ServerSockets.Synchronous.UsingByteArray
{
    /// <summary>
    /// TCP server that takes files from several clients at once (clsClienteNMetrologicol).
    /// Protocol, all lengths are 4-byte little-endian integers:
    ///   on connect : length + client identifier (UTF-8)
    ///   each file  : length + file name (UTF-8), length + file bytes
    /// A connection may carry any number of files and ends when the client closes it.
    /// Each file's bytes are handed to onHandleConsumerReceiveEvent, on the client's thread.
    /// </summary>
    public class SyncSocketServerMulClient
    {
        public delegate void HandleConsumerReceiveEventDelegate(byte[] item);
        public event HandleConsumerReceiveEventDelegate onHandleConsumerReceiveEvent;

        public Thread threadReceiveServer;
        // Set by the callers; files are always handed over in memory through the event.
        public bool bModoMem = false;

        private int iReceivePort = 0;
        private int iMaxClientReceived = 100;
        private bool bRunning = false;
        private TcpListener listener = null;
        private List<Socket> lstClientes = new List<Socket>();

        public SyncSocketServerMulClient()
        {
        }

        /// <summary>
        /// sendPort and the folder are accepted for the callers; nothing is sent back and
        /// nothing is written to disk.
        /// </summary>
        public SyncSocketServerMulClient(int receivePort, int sendPort, int maxClientReceived, string folder)
        {
            iReceivePort = receivePort;
            iMaxClientReceived = maxClientReceived;
        }

        public bool isRunning()
        {
            return bRunning;
        }

        public void StartServer()
        {
            listener = new TcpListener(IPAddress.Any, iReceivePort);
            listener.Start(iMaxClientReceived);
            bRunning = true;
            threadReceiveServer = new Thread(new ThreadStart(AceitaClientes));
            threadReceiveServer.IsBackground = true;
            threadReceiveServer.Start();
        }

        public void StopServer()
        {
            bRunning = false;
            if (listener != null) listener.Stop();
            fechaconexao();
        }

        /// <summary>
        /// Closes every client connection that is still open.
        /// </summary>
        public void fechaconexao()
        {
            lock (lstClientes)
            {
                foreach (Socket cliente in lstClientes)
                {
                    try
                    {
                        cliente.Close();
                    }
                    catch { }
                }
                lstClientes.Clear();
            }
        }

        private void AceitaClientes()
        {
            try
            {
                while (bRunning)
                {
                    Socket cliente = listener.AcceptSocket();
                    lock (lstClientes) lstClientes.Add(cliente);
                    Thread threadCliente = new Thread(new ParameterizedThreadStart(RecebeCliente));
                    threadCliente.IsBackground = true;
                    threadCliente.Start(cliente);
                }
            }
            catch { }
        }

        private void RecebeCliente(object oCliente)
        {
            Socket cliente = (Socket)oCliente;
            try
            {
                // The client identifier comes first, then name and bytes of each file.
                if (LeBloco(cliente) != null)
                {
                    while (LeBloco(cliente) != null)
                    {
                        byte[] bArquivo = LeBloco(cliente);
                        if (bArquivo == null) break;
                        if (onHandleConsumerReceiveEvent != null) onHandleConsumerReceiveEvent(bArquivo);
                    }
                }
            }
            catch { }
            lock (lstClientes) lstClientes.Remove(cliente);
            try
            {
                cliente.Close();
            }
            catch { }
        }

        /// <summary>
        /// Reads one length-prefixed block; null when the connection ends first.
        /// </summary>
        private static byte[] LeBloco(Socket cliente)
        {
            byte[] bTam = new byte[4];
            if (!LeBytes(cliente, bTam)) return null;
            int iTam = bTam[0] | (bTam[1] << 8) | (bTam[2] << 16) | (bTam[3] << 24);
            byte[] bDados = new byte[iTam];
            if (!LeBytes(cliente, bDados)) return null;
            return bDados;
        }

        private static bool LeBytes(Socket cliente, byte[] bBuf)
        {
            int iLidos = 0;
            while (iLidos < bBuf.Length)
            {
                int n = cliente.Receive(bBuf, iLidos, bBuf.Length - iLidos, SocketFlags.None);
                if (n == 0) return false;
                iLidos += n;
            }
            return true;
        }
    }
}
