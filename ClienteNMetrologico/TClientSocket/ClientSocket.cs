/*
 * The current socket and the connected flag are kept under lockSk, and the asynchronous callbacks
 * compare against them. A connect goes through conectou, then receber and recebeu keep one receive
 * pending until a read returns nothing or fails, which leads to caiu. Each callback carries its
 * own socket, and a callback whose socket is no longer current does nothing, so Disconnect or a
 * newer Connect silences the older attempt. Disconnect and caiu both clear the state under the
 * lock before closing, so OnDisconnect is raised at most once per connection.
 */
using System;
using System.Net.Sockets;
using System.Text;

namespace TClientSocket
{
    /// <summary>
    /// A plain TCP client. Connect does not block: OnConnect or OnError is raised from a
    /// background thread when the attempt ends. While connected, incoming data is read and
    /// dropped only to notice the server closing, which raises OnDisconnect, as Disconnect does
    /// for a connection that was open.
    /// </summary>
    public class ClientSocket
    {
        public delegate void ConnectionDelegate(Socket soc);
        public delegate void ErrorDelegate(string ErroMessage, Socket soc, int ErroCode);

        public event ConnectionDelegate OnConnect;
        public event ConnectionDelegate OnDisconnect;
        public event ErrorDelegate OnError;

        private string      sHost;
        private int         iPort;
        private Socket      socket      = null;
        private bool        bConectado  = false;
        /// <summary>
        /// Only the count of bytes read is used; the contents are never looked at.
        /// </summary>
        private byte[]      bRecebe     = new byte[1024];
        private object      lockSk      = new object();

        /// <summary>
        /// bConectar true starts connecting at once; false waits for Connect.
        /// </summary>
        public ClientSocket(string host, int port, bool bConectar)
        {
            sHost = host;
            iPort = port;
            // No handler can be attached yet, so an error thrown at once by BeginConnect reports
            // nothing, and the later outcome reaches only handlers attached by then.
            if (bConectar) Connect();
        }

        public bool Connected
        {
            get { return bConectado; }
        }

        public void Connect()
        {
            Socket soc = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // The new socket becomes current before the attempt starts, so conectou and erro
            // recognize it; callbacks of any earlier socket then find another socket current and
            // do nothing.
            lock (lockSk)
            {
                socket = soc;
            }
            try
            {
                soc.BeginConnect(sHost, iPort, new AsyncCallback(conectou), soc);
            }
            catch (Exception ex)
            {
                erro(ex, soc);
            }
        }

        private void conectou(IAsyncResult ar)
        {
            Socket soc = (Socket)ar.AsyncState;
            try
            {
                // EndConnect rethrows the failure of the attempt, and erro turns it into OnError
                // unless the socket was dropped meanwhile.
                soc.EndConnect(ar);
            }
            catch (Exception ex)
            {
                erro(ex, soc);
                return;
            }
            lock (lockSk)
            {
                // Disconnect was called while connecting.
                if (socket != soc) return;
                bConectado = true;
            }
            if (OnConnect != null) OnConnect(soc);
            receber(soc);
        }

        private void receber(Socket soc)
        {
            try
            {
                // A throw here, as on a socket Disconnect already closed, goes to caiu, which
                // ignores a socket that is no longer current.
                soc.BeginReceive(bRecebe, 0, bRecebe.Length, SocketFlags.None, new AsyncCallback(recebeu), soc);
            }
            catch
            {
                caiu(soc);
            }
        }

        private void recebeu(IAsyncResult ar)
        {
            Socket soc = (Socket)ar.AsyncState;
            int iLido = 0;
            try
            {
                // EndReceive gives 0 when the server closes its side; an exception leaves iLido at
                // 0, so a failure counts as a close as well.
                iLido = soc.EndReceive(ar);
            }
            catch
            {
            }
            if (iLido > 0) receber(soc);
            else caiu(soc);
        }

        /// <summary>
        /// The server closed the connection or it failed.
        /// </summary>
        private void caiu(Socket soc)
        {
            lock (lockSk)
            {
                // After Disconnect or a newer Connect this returns at once, so OnDisconnect is not
                // raised twice for one connection.
                if (socket != soc || !bConectado) return;
                bConectado = false;
                socket = null;
            }
            try
            {
                soc.Close();
            }
            catch { }
            if (OnDisconnect != null) OnDisconnect(soc);
        }

        public void Disconnect()
        {
            Socket soc;
            bool bEstava;
            lock (lockSk)
            {
                soc = socket;
                bEstava = bConectado;
                socket = null;
                bConectado = false;
            }
            if (soc == null) return;
            try
            {
                // A socket that is still connecting is only closed, which makes its EndConnect
                // throw; erro then ignores it because it is no longer current.
                if (bEstava) soc.Shutdown(SocketShutdown.Both);
            }
            catch { }
            try
            {
                soc.Close();
            }
            catch { }
            if (bEstava && OnDisconnect != null) OnDisconnect(soc);
        }

        public void SendText(string sTexto)
        {
            // Before any Connect, or after Disconnect, soc is null, so Send throws
            // NullReferenceException. erro finds the current socket null as well and raises
            // OnError with code 0.
            Socket soc = socket;
            try
            {
                // ASCII turns each character above 127 into '?'.
                byte[] bDados = Encoding.ASCII.GetBytes(sTexto);
                soc.Send(bDados, 0, bDados.Length, SocketFlags.None);
            }
            catch (Exception ex)
            {
                erro(ex, soc);
            }
        }

        private void erro(Exception ex, Socket soc)
        {
            lock (lockSk)
            {
                // A socket that Disconnect already let go reports nothing.
                if (socket != soc) return;
            }
            int iCodigo = 0;
            // Only a SocketException carries a code; any other exception is reported with 0.
            if (ex is SocketException) iCodigo = ((SocketException)ex).ErrorCode;
            if (OnError != null) OnError(ex.Message, soc, iCodigo);
        }
    }
}
