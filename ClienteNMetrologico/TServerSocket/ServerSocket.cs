using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace TServerSocket
{
    /// <summary>
    /// A plain TCP server on every address of the given port. Active starts listening and raises
    /// OnListen; each client accepted raises OnConnect and then, for every block of text it
    /// sends, OnRead with that text in ReceivedText. Events come from background threads; reads
    /// from different clients are raised one at a time, so ReceivedText holds the text of the
    /// OnRead being raised.
    /// </summary>
    public class ServerSocket
    {
        public delegate void ConnectionDelegate(Socket soc);
        public delegate void ListenDelegate();

        public event ConnectionDelegate OnConnect;
        public event ConnectionDelegate OnRead;
        public event ListenDelegate OnListen;

        private int             iPort;
        private Socket          listener    = null;
        private List<Socket>    lClientes   = new List<Socket>();
        private object          lockRead    = new object();

        public string ReceivedText { get; private set; } = "";

        public ServerSocket(int port)
        {
            iPort = port;
        }

        public void Active()
        {
            listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            listener.Bind(new IPEndPoint(IPAddress.Any, iPort));
            listener.Listen(100);

            Thread thAceita = new Thread(aceita);
            thAceita.IsBackground = true;
            thAceita.Start(listener);
            if (OnListen != null) OnListen();
        }

        public void Deactive()
        {
            try
            {
                if (listener != null) listener.Close();
            }
            catch { }
            listener = null;
            lock (lClientes)
            {
                foreach (Socket soc in lClientes)
                {
                    try
                    {
                        soc.Close();
                    }
                    catch { }
                }
                lClientes.Clear();
            }
        }

        private void aceita(object oListener)
        {
            Socket lst = (Socket)oListener;
            while (true)
            {
                Socket soc;
                try
                {
                    soc = lst.Accept();
                }
                catch
                {
                    // Deactive closed the listener.
                    return;
                }
                lock (lClientes)
                {
                    lClientes.Add(soc);
                }
                if (OnConnect != null) OnConnect(soc);
                Thread thLe = new Thread(le);
                thLe.IsBackground = true;
                thLe.Start(soc);
            }
        }

        private void le(object oSoc)
        {
            Socket soc = (Socket)oSoc;
            byte[] bDados = new byte[8192];
            while (true)
            {
                int iLido = 0;
                try
                {
                    iLido = soc.Receive(bDados);
                }
                catch { }
                if (iLido <= 0) break;
                lock (lockRead)
                {
                    ReceivedText = Encoding.ASCII.GetString(bDados, 0, iLido);
                    if (OnRead != null) OnRead(soc);
                }
            }
            lock (lClientes)
            {
                lClientes.Remove(soc);
            }
            try
            {
                soc.Close();
            }
            catch { }
        }
    }
}
