/*
 * Sends JPEG image buffers to a server over separate channels, one per camera. There are four
 * lanes, each with cameras A, B and C and five D cameras (aD to eD), so 32 channels in all. Each
 * public SendFileToServer method starts a background DistributedThread unless that channel's
 * previous thread is still alive. The thread connects a clsClienteNMetrologicol to ipServerF on
 * the channel's fixed port and sends the bytes under a fixed file name when the client's status
 * reads "Sucesso". When the client raises FileSendCompleted, the channel's handler closes the
 * connection and aborts the channel's thread, which frees the channel for its next image. Failures
 * on the send path are caught inside the class, so the caller of a SendFileToServer method never
 * learns whether an image arrived.
 */
using ClienteNMetrologicol;
using DistributedTh;
using System;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Threading;

namespace ModuloRadar
{
    /// <summary>
    /// Holds one client field and one thread field per channel. The thread field is both the handle
    /// the completion handler aborts and the busy flag tested before each send. Across instances
    /// only the static port numbers are shared; clients, threads and ipServerF belong to each
    /// instance.
    /// </summary>
    public class ClienteNMetrologico
    {
        /// <summary>
        /// First D camera (aD) client of lanes 1 to 4, on ports 8010, 8020, 8030 and 8040. The lane
        /// 1 field is built once and reused; the others are replaced on every send. Each field is
        /// read by its channel's worker, its completion handler and fecharndoConexao.
        /// </summary>
        private  clsClienteNMetrologicol ClientF1aD;
        private  clsClienteNMetrologicol ClientF2aD;
        private  clsClienteNMetrologicol ClientF3aD;
        private  clsClienteNMetrologicol ClientF4aD;

        /// <summary>
        /// Second D camera (bD) clients, ports 8014, 8024, 8034 and 8044; lane 1 is built once,
        /// lanes 2 to 4 on every send.
        /// </summary>
        private clsClienteNMetrologicol ClientF1bD;
        private clsClienteNMetrologicol ClientF2bD;
        private clsClienteNMetrologicol ClientF3bD;
        private clsClienteNMetrologicol ClientF4bD;

        /// <summary>
        /// Third D camera (cD) clients, ports 8015, 8025, 8035 and 8045; same lifetime rule as the
        /// other D fields.
        /// </summary>
        private clsClienteNMetrologicol ClientF1cD;
        private clsClienteNMetrologicol ClientF2cD;
        private clsClienteNMetrologicol ClientF3cD;
        private clsClienteNMetrologicol ClientF4cD;

        /// <summary>
        /// Fourth D camera (dD) clients, ports 8016, 8026, 8036 and 8046.
        /// </summary>
        private clsClienteNMetrologicol ClientF1dD;
        private clsClienteNMetrologicol ClientF2dD;
        private clsClienteNMetrologicol ClientF3dD;
        private clsClienteNMetrologicol ClientF4dD;

        /// <summary>
        /// Fifth D camera (eD) clients, ports 8017, 8027, 8037 and 8047.
        /// </summary>
        private clsClienteNMetrologicol ClientF1eD;
        private clsClienteNMetrologicol ClientF2eD;
        private clsClienteNMetrologicol ClientF3eD;
        private clsClienteNMetrologicol ClientF4eD;

       
        /// <summary>
        /// Camera A clients of lanes 1 to 4, ports 8011, 8021, 8031 and 8041. Only ClientF1A
        /// survives between sends; the others are rebuilt each time.
        /// </summary>
        private clsClienteNMetrologicol ClientF1A;
        private clsClienteNMetrologicol ClientF2A;
        private clsClienteNMetrologicol ClientF3A;
        private clsClienteNMetrologicol ClientF4A;

        /// <summary>
        /// Camera B clients, ports 8012, 8022, 8032 and 8042.
        /// </summary>
        private clsClienteNMetrologicol ClientF1B;
        private clsClienteNMetrologicol ClientF2B;
        private clsClienteNMetrologicol ClientF3B;
        private clsClienteNMetrologicol ClientF4B;

        /// <summary>
        /// Camera C clients, ports 8013, 8023, 8033 and 8043.
        /// </summary>
        private clsClienteNMetrologicol ClientF1C;
        private clsClienteNMetrologicol ClientF2C;
        private clsClienteNMetrologicol ClientF3C;
        private clsClienteNMetrologicol ClientF4C;


        /// <summary>
        /// Threads of the aD channels. Each is null until the first send, then holds the last
        /// thread started for that channel. Its IsAlive decides whether the next image is accepted,
        /// and the matching completion handler aborts it.
        /// </summary>
        private DistributedThread startFileTransferThreadDFx1a;
        private DistributedThread startFileTransferThreadDFx2a;
        private DistributedThread startFileTransferThreadDFx3a;
        private DistributedThread startFileTransferThreadDFx4a;

        /// <summary>
        /// Threads of the bD channels; same gate-and-abort role as the aD threads above.
        /// </summary>
        private DistributedThread startFileTransferThreadDFx1b;
        private DistributedThread startFileTransferThreadDFx2b;
        private DistributedThread startFileTransferThreadDFx3b;
        private DistributedThread startFileTransferThreadDFx4b;

        /// <summary>
        /// Threads of the cD channels.
        /// </summary>
        private DistributedThread startFileTransferThreadDFx1c;
        private DistributedThread startFileTransferThreadDFx2c;
        private DistributedThread startFileTransferThreadDFx3c;
        private DistributedThread startFileTransferThreadDFx4c;

        /// <summary>
        /// Threads of the dD channels.
        /// </summary>
        private DistributedThread startFileTransferThreadDFx1d;
        private DistributedThread startFileTransferThreadDFx2d;
        private DistributedThread startFileTransferThreadDFx3d;
        private DistributedThread startFileTransferThreadDFx4d;

        /// <summary>
        /// Threads of the eD channels.
        /// </summary>
        private DistributedThread startFileTransferThreadDFx1e;
        private DistributedThread startFileTransferThreadDFx2e;
        private DistributedThread startFileTransferThreadDFx3e;
        private DistributedThread startFileTransferThreadDFx4e;

        /// <summary>
        /// Threads of the camera A channels. While one is alive, further images for that channel
        /// are dropped.
        /// </summary>
        private DistributedThread startFileTransferThread1A;
        private DistributedThread startFileTransferThread2A;
        private DistributedThread startFileTransferThread3A;
        private DistributedThread startFileTransferThread4A;

        /// <summary>
        /// Threads of the camera B channels.
        /// </summary>
        private DistributedThread startFileTransferThread1B;
        private DistributedThread startFileTransferThread2B;
        private DistributedThread startFileTransferThread3B;
        private DistributedThread startFileTransferThread4B;

        /// <summary>
        /// Threads of the camera C channels.
        /// </summary>
        private DistributedThread startFileTransferThread1C;
        private DistributedThread startFileTransferThread2C;
        private DistributedThread startFileTransferThread3C;
        private DistributedThread startFileTransferThread4C;

        /// <summary>
        /// Nothing is prepared here: clients are created on each channel's first send. ipServerF
        /// keeps its loopback default unless a caller assigns it before the sends that should use
        /// it.
        /// </summary>
        public ClienteNMetrologico()
        {
        }

        /// <summary>
        /// Returns Environment.MachineName. Every connection id built in this class ends with this
        /// value.
        /// </summary>
        public string getNameClient()
        {
            return Environment.MachineName;
        }

        /// <summary>
        /// Prepares ClientF1A and opens its connection. Only the 1A worker calls it, so it always
        /// runs on the background thread, not on the caller of SendFileToServer1A.
        /// </summary>
        private void conectNetImagem1A()
        {
            try
            {
                // Rebuilt on each call. With short date d and machine name M it reads
                // ST000000000_PRO1A_d_M, where d follows the current culture's short date format.
                String idClient = "ST000000000_PRO1A_" + DateTime.Now.ToShortDateString() + "_" + getNameClient();

                // The client is created once per instance and reused afterwards. So the event
                // wiring, address and port below apply only on the first send, and a later change
                // to ipServerF does not reach this client.
                if (ClientF1A == null)
                {
                    ClientF1A = new clsClienteNMetrologicol("1A", ipServerF, "D:\\");
                    // Because the subscription sits inside the null check, the handler is attached
                    // once; attaching on every call would invoke it once per subscription at each
                    // completion.
                    ClientF1A.FileSendCompleted += new clsClienteNMetrologicol.FileSendCompletedDelegate(objClient_FileSendCompleted1A);
                    ClientF1A.SetIpAddress(ipServerF);
                    // Port 8011, from the lane 1 block at the end of the class.
                    ClientF1A.SetSendPort(portSendF1A);

                    // sclientInfo keeps the id from creation time. After the short date changes,
                    // it differs from the id passed to ConnectToServer below.
                    ClientF1A.sclientInfo = idClient;

                }

                // Connects on every send with the freshly built id. If anything above throws, the
                // catch returns control to the worker. If the constructor was what failed,
                // ClientF1A is still null and the worker's status read throws into the worker's
                // own catch.
                ClientF1A.ConnectToServer(idClient);
            }
            catch { }
        }

        /// <summary>
        /// Handler for ClientF1A.FileSendCompleted. It closes the connection, then aborts the 1A
        /// thread so that SendFileToServer1A sees it as no longer alive and accepts the next image.
        /// Both steps share one try, so a throw while closing skips the abort.
        /// </summary>
        private void objClient_FileSendCompleted1A()
        {
            try
            {
                ClientF1A.fecharconexao();
                startFileTransferThread1A.thread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Entry point for camera 1A images. It hands the buffer to a new background thread and
        /// returns at once. If the previous 1A thread is still alive, the buffer is dropped, not
        /// queued. The array is taken by ref but only read; the reference current at the call is
        /// what the thread receives.
        /// </summary>
        public void SendFileToServer1A(ref byte[] sDados)
        {
            // Null means no 1A send has started yet or the last start failed. A thread that is not
            // alive has finished or been aborted; either case lets a new send start.
            if ((startFileTransferThread1A == null) || (!startFileTransferThread1A.thread.IsAlive))
            {
                try
                {
                    startFileTransferThread1A = new DistributedThread(new ParameterizedThreadStart(SendFileToServerByThread1A));
                    // The affinity is set to 0 before Start. Camera A, B and C threads run at
                    // BelowNormal priority, while every D channel uses Normal.
                    startFileTransferThread1A.ProcessorAffinity = 0;
                    startFileTransferThread1A.thread.Priority = ThreadPriority.BelowNormal;
                    // The buffer becomes the object argument of SendFileToServerByThread1A.
                    startFileTransferThread1A.Start(sDados);
                }
                catch
                {
                    // Resetting to null makes the next call pass the null test and try again.
                    startFileTransferThread1A = null;
                }
            }
        }
        /// <summary>
        /// Thread body for 1A. It connects, then sends only when the client's status equals
        /// "Sucesso"; otherwise the image is discarded. Any exception, including one from a null
        /// ClientF1A, ends the thread without a report.
        /// </summary>
        private void SendFileToServerByThread1A(object imageDataObj)
        {
            try
            {
                conectNetImagem1A();
                // String == here is an exact, case-sensitive comparison, so any other status text
                // skips the send.
                if (ClientF1A.status == "Sucesso")
                {
                    string NameImage = "Imagem1A.jpg";
                    // The name is stored on the client and also passed with the bytes.
                    ClientF1A.SetFileName(NameImage);
                    ClientF1A.SendFileToServer((byte[])imageDataObj, NameImage);
                }
                // This clears only the local parameter; the caller's variable is not affected.
                imageDataObj = null;
            }
            catch
            {
            }
        }

        ////Camera 1B/////

        private void conectNetImagem1B()
        {
            try
            {
                // Same lazy pattern as 1A, on port 8012. The client is built on the first call
                // only, while ConnectToServer runs on every call with an id ending in _PRO1B_
                // followed by date and machine name.
                String idClient = "ST000000000_PRO1B_" + DateTime.Now.ToShortDateString() + "_" + getNameClient();

                if (ClientF1B == null)
                {
                    ClientF1B = new clsClienteNMetrologicol("1B", ipServerF, "D:\\");
                    ClientF1B.FileSendCompleted += new clsClienteNMetrologicol.FileSendCompletedDelegate(objClient_FileSendCompleted1B);
                    ClientF1B.SetIpAddress(ipServerF);
                    ClientF1B.SetSendPort(portSendF1B);

                    // Set once at creation, so it keeps the first day's id while later connects
                    // use the current one.
                    ClientF1B.sclientInfo = idClient;

                }

                // A failure here is swallowed by this method's catch, and the worker then decides
                // by status alone.
                ClientF1B.ConnectToServer(idClient);
            }
            catch { }
        }

        /// <summary>
        /// Handler for ClientF1B completions. Unlike the 1A handler, fecharconexao sits outside the
        /// try. If closing throws, the exception goes back to whatever raised FileSendCompleted and
        /// the 1B thread is not aborted.
        /// </summary>
        private void objClient_FileSendCompleted1B()
        {
            ClientF1B.fecharconexao();

            try
            {
                // Only the abort is guarded; a thread that cannot be aborted leaves 1B busy until
                // the thread ends on its own.
                startFileTransferThread1B.thread.Abort();
            }
            catch { }

        }

        /// <summary>
        /// Starts a 1B send unless the previous 1B thread is alive; otherwise it returns without
        /// sending.
        /// </summary>
        public void SendFileToServer1B(ref byte[] sDados)
        {
            if ((startFileTransferThread1B == null) || (!startFileTransferThread1B.thread.IsAlive))
            {
                try
                {
                    startFileTransferThread1B = new DistributedThread(new ParameterizedThreadStart(SendFileToServerByThread1B));
                    // As with 1A, affinity 0 and BelowNormal priority are set before Start.
                    startFileTransferThread1B.ProcessorAffinity = 0;
                    startFileTransferThread1B.thread.Priority = ThreadPriority.BelowNormal;
                    startFileTransferThread1B.Start(sDados);
                }
                catch
                {
                    // Resetting to null after a failed start lets the next 1B call retry.
                    startFileTransferThread1B = null;
                }
            }
        }
        /// <summary>
        /// Thread body for 1B: it sends as Imagem1B.jpg after connecting. conectNetImagem1B catches
        /// its own exceptions, so only a null client or a failing send reaches this catch.
        /// </summary>
        private void SendFileToServerByThread1B(object imageDataObj)
        {
            try
            {
                conectNetImagem1B();
                // A status other than exactly "Sucesso" leaves the image unsent, and nothing is
                // retried.
                if (ClientF1B.status == "Sucesso")
                {
                    string NameImage = "Imagem1B.jpg";
                    ClientF1B.SetFileName(NameImage);
                    ClientF1B.SendFileToServer((byte[])imageDataObj, NameImage);
                }
                imageDataObj = null;
            }
            catch
            {
            }
        }

        //// camera 1C////
        private void conectNetImagem1C()
        {
            // Lazily builds ClientF1C for port 8013 like 1A, but without a try of its own. A
            // failure while constructing or connecting therefore propagates to
            // SendFileToServerByThread1C, whose catch skips the send.
            String idClient = "ST000000000_PRO1C_" + DateTime.Now.ToShortDateString() + "_" + getNameClient();

            if (ClientF1C == null)
            {
                // Built only when the field is null, so the constructor runs once per instance for
                // this channel.
                ClientF1C = new clsClienteNMetrologicol("1C", ipServerF, "D:\\");
                ClientF1C.FileSendCompleted += new clsClienteNMetrologicol.FileSendCompletedDelegate(objClient_FileSendCompleted1C);
                ClientF1C.SetIpAddress(ipServerF);
                ClientF1C.SetSendPort(portSendF1C);

                // Holds the creation-time id; the id passed to ConnectToServer below is rebuilt on
                // every send.
                ClientF1C.sclientInfo = idClient;

            }

            // An exception from this connect leaves ClientF1C assigned, so the next send reuses
            // the same object and connects again.
            ClientF1C.ConnectToServer(idClient);
        }

        /// <summary>
        /// Handler for ClientF1C completions. Closing and aborting share one try; the close runs
        /// first, so it is attempted even when the abort would fail.
        /// </summary>
        private void objClient_FileSendCompleted1C()
        {
            try
            {
                ClientF1C.fecharconexao();
                // Once this thread stops, SendFileToServer1C accepts a new image.
                startFileTransferThread1C.thread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Entry point for camera 1C: one background send at a time, and images that arrive while a
        /// send runs are discarded.
        /// </summary>
        public void SendFileToServer1C(ref byte[] sDados)
        {
            // The gate that makes concurrent 1C sends drop rather than queue.
            if ((startFileTransferThread1C == null) || (!startFileTransferThread1C.thread.IsAlive))
            {
                try
                {
                    startFileTransferThread1C = new DistributedThread(new ParameterizedThreadStart(SendFileToServerByThread1C));
                    startFileTransferThread1C.ProcessorAffinity = 0;
                    startFileTransferThread1C.thread.Priority = ThreadPriority.BelowNormal;
                    startFileTransferThread1C.Start(sDados);
                }
                catch
                {
                    // A failed construction or start resets the field so the next call passes the
                    // null test.
                    startFileTransferThread1C = null;
                }
            }
        }
        /// <summary>
        /// Thread body for 1C. Because conectNetImagem1C has no catch, any connect failure lands in
        /// this catch and the image is lost.
        /// </summary>
        private void SendFileToServerByThread1C(object imageDataObj)
        {
            try
            {
                conectNetImagem1C();
                // Sending waits on the status left by ConnectToServer; there is no retry.
                if (ClientF1C.status == "Sucesso")
                {
                    string NameImage = "Imagem1C.jpg";
                    ClientF1C.SetFileName(NameImage);
                    ClientF1C.SendFileToServer((byte[])imageDataObj, NameImage);
                }
                imageDataObj = null;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Lazily builds ClientF1aD for port 8010 and connects. Like 1A, everything is wrapped in a
        /// try, so connect failures never reach the worker.
        /// </summary>
        private void conectNetImagem1aD()
        {
            try
            {
                // With short date d and machine name M this reads ST000000000aD_PRO1aD_d_M.
                String idClient = "ST000000000aD_PRO1aD_" + DateTime.Now.ToShortDateString() + "_" + getNameClient();

                // Created once per instance; later sends reuse it, and the address and port are
                // fixed from then on.
                if (ClientF1aD == null)
                {
                    ClientF1aD = new clsClienteNMetrologicol("1aD", ipServerF, "D:\\");
                    ClientF1aD.FileSendCompleted += new clsClienteNMetrologicol.FileSendCompletedDelegate(objClient_FileSendCompleted1aD);
                    ClientF1aD.SetIpAddress(ipServerF);
                    // Port 8010, the lowest in the lane 1 block.
                    ClientF1aD.SetSendPort(portSendF1aD);

                    ClientF1aD.sclientInfo = idClient;

                }

                // Runs on every send, always with the current day's id.
                ClientF1aD.ConnectToServer(idClient);
            }
            catch { }
        }

        /// <summary>
        /// Handler for ClientF1aD completions. It closes the connection and aborts the DFx1a thread
        /// inside one try, which frees the 1aD channel for the next image.
        /// </summary>
        private void objClient_FileSendCompleted1aD()
        {
            try
            {
                ClientF1aD.fecharconexao();
                // Targets startFileTransferThreadDFx1a, the D-channel thread field, not an A/B/C
                // one.
                startFileTransferThreadDFx1a.thread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Entry point for the first D camera of lane 1. It takes the array by value, unlike the
        /// camera A, B and C senders, and runs the thread at Normal priority. A call made while the
        /// previous DFx1a thread is alive is ignored.
        /// </summary>
        public void SendFileToServer1aD(byte[] sDados)
        {
            if ((startFileTransferThreadDFx1a == null) || (!startFileTransferThreadDFx1a.thread.IsAlive))
            {
                try
                {
                    startFileTransferThreadDFx1a = new DistributedThread(new ParameterizedThreadStart(SendFileToServerByThread1aD));
                    startFileTransferThreadDFx1a.ProcessorAffinity = 0;
                    // Normal here against BelowNormal for cameras A, B and C gives the D channels
                    // more CPU weight under load.
                    startFileTransferThreadDFx1a.thread.Priority = ThreadPriority.Normal;
                    startFileTransferThreadDFx1a.Start(sDados);
                }
                catch
                {
                    // On a failed start the field goes back to null so the next call retries.
                    startFileTransferThreadDFx1a = null;
                }
            }
        }

        /// <summary>
        /// Thread body for 1aD: it connects, and when the status is exactly "Sucesso" it sends the
        /// bytes under the name Imagem1D.jpg. Exceptions end the thread silently.
        /// </summary>
        private  void SendFileToServerByThread1aD(object imageDataObj)
        {
            try
            {
                conectNetImagem1aD();
                if (ClientF1aD.status == "Sucesso")
                {
                    string NameImage = "Imagem1D.jpg";
                    ClientF1aD.SetFileName(NameImage);
                    ClientF1aD.SendFileToServer((byte[])imageDataObj, NameImage);
                }
                // This only clears the local reference.
                imageDataObj = null;
            }
            catch
            {
            }
        }

        private void conectNetImagem1bD()
        {
            try
            {


                // Built per call. With short date d and machine name M it reads
                // ST000000000bD_PRO1bD_d_M.
                String idClient = "ST000000000bD_PRO1bD_" + DateTime.Now.ToShortDateString() + "_" + getNameClient();

                // Lazy creation as in 1aD, on port 8014.
                if (ClientF1bD == null)
                {
                    ClientF1bD = new clsClienteNMetrologicol("1bD", ipServerF, "D:\\");
                    ClientF1bD.FileSendCompleted += new clsClienteNMetrologicol.FileSendCompletedDelegate(objClient_FileSendCompleted1bD);
                    ClientF1bD.SetIpAddress(ipServerF);
                    ClientF1bD.SetSendPort(portSendF1bD);

                    ClientF1bD.sclientInfo = idClient;

                }

                // The surrounding try swallows connect failures, so the worker sees only the
                // status.
                ClientF1bD.ConnectToServer(idClient);
            }
            catch { }
        }

        /// <summary>
        /// Handler for ClientF1bD completions. It closes the connection and aborts DFx1b, after
        /// which SendFileToServer1bD accepts new data.
        /// </summary>
        private void objClient_FileSendCompleted1bD()
        {
            try
            {
                ClientF1bD.fecharconexao();
                startFileTransferThreadDFx1b.thread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Entry point for the second D camera of lane 1; it drops input while DFx1b is alive and
        /// takes the array by value.
        /// </summary>
        public void SendFileToServer1bD(byte[] sDados)
        {
            if ((startFileTransferThreadDFx1b == null) || (!startFileTransferThreadDFx1b.thread.IsAlive))
            {
                try
                {
                    startFileTransferThreadDFx1b = new DistributedThread(new ParameterizedThreadStart(SendFileToServerByThread1bD));
                    startFileTransferThreadDFx1b.ProcessorAffinity = 0;
                    // Normal priority, as for every D channel.
                    startFileTransferThreadDFx1b.thread.Priority = ThreadPriority.Normal;
                    startFileTransferThreadDFx1b.Start(sDados);
                }
                catch
                {
                    // Resets the field so a failed start is retried on the next call.
                    startFileTransferThreadDFx1b = null;
                }
            }
        }
        /// <summary>
        /// Thread body for 1bD. It sends under the name Imagem1D.jpg when the connection reports
        /// "Sucesso".
        /// </summary>
        private void SendFileToServerByThread1bD(object imageDataObj)
        {
            try
            {
                conectNetImagem1bD();
                if (ClientF1bD.status == "Sucesso")
                {
                    string NameImage = "Imagem1D.jpg";
                    ClientF1bD.SetFileName(NameImage);
                    ClientF1bD.SendFileToServer((byte[])imageDataObj, NameImage);
                }
                // Clears the local reference only.
                imageDataObj = null;
            }
            catch
            {
            }
        }

        private void conectNetImagem1cD()
        {

            // Lazily builds ClientF1cD on port 8015 with no try of its own. A constructor or
            // connect failure reaches the worker's catch, and that image is not sent.
            String idClient = "ST000000000cD_PRO1cD_" + DateTime.Now.ToShortDateString() + "_" + getNameClient();

            // The client is created once and reused on later sends.
            if (ClientF1cD == null)
            {
                ClientF1cD = new clsClienteNMetrologicol("1cD", ipServerF, "D:\\");
                ClientF1cD.FileSendCompleted += new clsClienteNMetrologicol.FileSendCompletedDelegate(objClient_FileSendCompleted1cD);
                ClientF1cD.SetIpAddress(ipServerF);
                ClientF1cD.SetSendPort(portSendF1cD);

                ClientF1cD.sclientInfo = idClient;

            }

            // Connects again on every send using the same client object.
            ClientF1cD.ConnectToServer(idClient);
        }

        /// <summary>
        /// Handler for ClientF1cD completions. It closes the connection, then aborts DFx1c so the
        /// channel becomes free; both steps are guarded together.
        /// </summary>
        private void objClient_FileSendCompleted1cD()
        {
            try
            {
                ClientF1cD.fecharconexao();
                startFileTransferThreadDFx1c.thread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Entry point for the third D camera of lane 1, with the same single-thread gate as the
        /// other channels.
        /// </summary>
        public void SendFileToServer1cD(byte[] sDados)
        {
            if ((startFileTransferThreadDFx1c == null) || (!startFileTransferThreadDFx1c.thread.IsAlive))
            {
                try
                {
                    startFileTransferThreadDFx1c = new DistributedThread(new ParameterizedThreadStart(SendFileToServerByThread1cD));
                    startFileTransferThreadDFx1c.ProcessorAffinity = 0;
                    // Normal priority for this D channel.
                    startFileTransferThreadDFx1c.thread.Priority = ThreadPriority.Normal;
                    startFileTransferThreadDFx1c.Start(sDados);
                }
                catch
                {
                    // Null after a failed start means the next call retries.
                    startFileTransferThreadDFx1c = null;
                }
            }
        }
        /// <summary>
        /// Thread body for 1cD. It sends under the name Imagem1D.jpg once the status equals
        /// "Sucesso"; an exception from the connect ends the thread here without sending.
        /// </summary>
        private void SendFileToServerByThread1cD(object imageDataObj)
        {
            try
            {
                conectNetImagem1cD();
                if (ClientF1cD.status == "Sucesso")
                {
                    string NameImage = "Imagem1D.jpg";
                    ClientF1cD.SetFileName(NameImage);
                    ClientF1cD.SendFileToServer((byte[])imageDataObj, NameImage);
                }
                // Clears only this parameter.
                imageDataObj = null;
            }
            catch
            {
            }
        }

        private void conectNetImagem1dD()
        {

            // Lazily builds ClientF1dD on port 8016 without a local try, so failures surface in
            // the worker's catch. Example id: ST000000000dD_PRO1dD_d_M for short date d and
            // machine name M.
            String idClient = "ST000000000dD_PRO1dD_" + DateTime.Now.ToShortDateString() + "_" + getNameClient();

            // One client per instance for this channel; the handler is attached only at creation.
            if (ClientF1dD == null)
            {
                ClientF1dD = new clsClienteNMetrologicol("1dD", ipServerF, "D:\\");
                ClientF1dD.FileSendCompleted += new clsClienteNMetrologicol.FileSendCompletedDelegate(objClient_FileSendCompleted1dD);
                ClientF1dD.SetIpAddress(ipServerF);
                ClientF1dD.SetSendPort(portSendF1dD);

                ClientF1dD.sclientInfo = idClient;

            }

            // Runs on every send; the creation-time id stays in sclientInfo.
            ClientF1dD.ConnectToServer(idClient);
        }

        /// <summary>
        /// Handler for ClientF1dD completions. It closes the connection and aborts DFx1d inside one
        /// try.
        /// </summary>
        private void objClient_FileSendCompleted1dD()
        {
            try
            {
                ClientF1dD.fecharconexao();
                startFileTransferThreadDFx1d.thread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Entry point for the fourth D camera of lane 1. Images arriving while DFx1d is alive are
        /// discarded.
        /// </summary>
        public void SendFileToServer1dD(byte[] sDados)
        {
            if ((startFileTransferThreadDFx1d == null) || (!startFileTransferThreadDFx1d.thread.IsAlive))
            {
                try
                {
                    startFileTransferThreadDFx1d = new DistributedThread(new ParameterizedThreadStart(SendFileToServerByThread1dD));
                    startFileTransferThreadDFx1d.ProcessorAffinity = 0;
                    // Normal priority, matching the other D channels.
                    startFileTransferThreadDFx1d.thread.Priority = ThreadPriority.Normal;
                    startFileTransferThreadDFx1d.Start(sDados);
                }
                catch
                {
                    // Lets the next call start afresh after a failed start.
                    startFileTransferThreadDFx1d = null;
                }
            }
        }
        /// <summary>
        /// Thread body for 1dD. It sends as Imagem1dD.jpg when the status is exactly "Sucesso".
        /// </summary>
        private void SendFileToServerByThread1dD(object imageDataObj)
        {
            try
            {
                conectNetImagem1dD();
                if (ClientF1dD.status == "Sucesso")
                {
                    string NameImage = "Imagem1dD.jpg";
                    ClientF1dD.SetFileName(NameImage);
                    ClientF1dD.SendFileToServer((byte[])imageDataObj, NameImage);
                }
                // Clears the local reference only.
                imageDataObj = null;
            }
            catch
            {
            }
        }

        private void conectNetImagem1eD()
        {

            // Lazily builds ClientF1eD on port 8017, the highest lane 1 port, with no local try.
            // Example id: ST000000000eD_PRO1eD_d_M for short date d and machine name M.
            String idClient = "ST000000000eD_PRO1eD_" + DateTime.Now.ToShortDateString() + "_" + getNameClient();

            // Created on the first send only; afterwards the same object is reconnected.
            if (ClientF1eD == null)
            {
                ClientF1eD = new clsClienteNMetrologicol("1eD", ipServerF, "D:\\");
                ClientF1eD.FileSendCompleted += new clsClienteNMetrologicol.FileSendCompletedDelegate(objClient_FileSendCompleted1eD);
                ClientF1eD.SetIpAddress(ipServerF);
                ClientF1eD.SetSendPort(portSendF1eD);

                ClientF1eD.sclientInfo = idClient;

            }

            // Any exception here propagates to SendFileToServerByThread1eD.
            ClientF1eD.ConnectToServer(idClient);
        }

        /// <summary>
        /// Handler for ClientF1eD completions. It closes the connection, then aborts DFx1e so the
        /// next eD image for lane 1 can be sent.
        /// </summary>
        private void objClient_FileSendCompleted1eD()
        {
            try
            {
                ClientF1eD.fecharconexao();
                startFileTransferThreadDFx1e.thread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Entry point for the fifth D camera of lane 1, with the single-thread gate on DFx1e.
        /// </summary>
        public void SendFileToServer1eD(byte[] sDados)
        {
            if ((startFileTransferThreadDFx1e == null) || (!startFileTransferThreadDFx1e.thread.IsAlive))
            {
                try
                {
                    startFileTransferThreadDFx1e = new DistributedThread(new ParameterizedThreadStart(SendFileToServerByThread1eD));
                    startFileTransferThreadDFx1e.ProcessorAffinity = 0;
                    // Normal priority, as for every D channel.
                    startFileTransferThreadDFx1e.thread.Priority = ThreadPriority.Normal;
                    startFileTransferThreadDFx1e.Start(sDados);
                }
                catch
                {
                    // Resetting the field makes the next call retry.
                    startFileTransferThreadDFx1e = null;
                }
            }
        }
        /// <summary>
        /// Thread body for 1eD. It sends as Imagem1eD.jpg after a "Sucesso" status.
        /// </summary>
        private void SendFileToServerByThread1eD(object imageDataObj)
        {
            try
            {
                conectNetImagem1eD();
                if (ClientF1eD.status == "Sucesso")
                {
                    string NameImage = "Imagem1eD.jpg";
                    ClientF1eD.SetFileName(NameImage);
                    ClientF1eD.SendFileToServer((byte[])imageDataObj, NameImage);
                }
                // Clears only this parameter.
                imageDataObj = null;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Faixa 2
        /// </summary>
        private void conectNetImagem2A()
        {

            // From lane 2 onward the client is rebuilt on every call instead of reused. Every send
            // therefore constructs, wires and connects a fresh object with the current ipServerF
            // and an id like ST000000000_PRO2A_d_M.
            String idClient = "ST000000000_PRO2A_" + DateTime.Now.ToShortDateString() + "_" + getNameClient();

            // Assigning the new client replaces the field's previous value without closing the old
            // client here. From then on, fecharndoConexao and the handler below reach only the
            // newest instance.
            ClientF2A = new clsClienteNMetrologicol("2A", ipServerF, "D:\\");
            // Each new client gets its own subscription, so the handler runs for completions of
            // every client built here.
            ClientF2A.FileSendCompleted += new clsClienteNMetrologicol.FileSendCompletedDelegate(objClient_FileSendCompleted2A);
            ClientF2A.SetIpAddress(ipServerF);
            // Port 8021, from the lane 2 block.
            ClientF2A.SetSendPort(portSendF2A);

            // Set at every creation, so for lanes 2 to 4 sclientInfo always matches the id passed
            // to ConnectToServer.
            ClientF2A.sclientInfo = idClient;

            // There is no try in this method; a failure here goes to the worker's catch.
            ClientF2A.ConnectToServer(idClient);
        }

        /// <summary>
        /// Handler for camera 2A completions. It reads ClientF2A when it runs, so it closes the
        /// client the field holds at that moment. Closing is outside the try, so a throw there
        /// skips the abort.
        /// </summary>
        private void objClient_FileSendCompleted2A()
        {
            ClientF2A.fecharconexao();

            try
            {
                // Stopping the 2A thread frees the channel for SendFileToServer2A.
                startFileTransferThread2A.thread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Entry point for camera 2A. It accepts a buffer only when no 2A thread is alive and
        /// returns immediately.
        /// </summary>
        public void SendFileToServer2A(ref byte[] sDados)
        {
            if ((startFileTransferThread2A == null) || (!startFileTransferThread2A.thread.IsAlive))
            {
                try
                {
                    startFileTransferThread2A = new DistributedThread(new ParameterizedThreadStart(SendFileToServerByThread2A));
                    startFileTransferThread2A.ProcessorAffinity = 0;
                    // BelowNormal priority, as for every camera A, B and C.
                    startFileTransferThread2A.thread.Priority = ThreadPriority.BelowNormal;
                    startFileTransferThread2A.Start(sDados);
                }
                catch
                {
                    // A failed start clears the field so the next call passes the null test.
                    startFileTransferThread2A = null;
                }
            }
        }
        /// <summary>
        /// Thread body for 2A. It builds and connects a new client, then sends as Imagem2A.jpg when
        /// the status is exactly "Sucesso". Any failure is swallowed.
        /// </summary>
        private void SendFileToServerByThread2A(object imageDataObj)
        {
            try
            {
                conectNetImagem2A();
                if (ClientF2A.status == "Sucesso")
                {
                    string NameImage = "Imagem2A.jpg";
                    ClientF2A.SetFileName(NameImage);
                    ClientF2A.SendFileToServer((byte[])imageDataObj, NameImage);
                }
                // Clears only the local parameter.
                imageDataObj = null;
            }
            catch
            {
            }
        }


        private void conectNetImagem2B()
        {

            // Fresh client for camera 2B on every send, port 8022. Example id:
            // ST000000000_PRO2B_d_M.
            String idClient = "ST000000000_PRO2B_" + DateTime.Now.ToShortDateString() + "_" + getNameClient();

            // Overwrites ClientF2B; the previous object is no longer reachable through this field.
            ClientF2B = new clsClienteNMetrologicol("2B", ipServerF, "D:\\");
            ClientF2B.FileSendCompleted += new clsClienteNMetrologicol.FileSendCompletedDelegate(objClient_FileSendCompleted2B);
            ClientF2B.SetIpAddress(ipServerF);
            ClientF2B.SetSendPort(portSendF2B);

            ClientF2B.sclientInfo = idClient;

            // Connect failures propagate to SendFileToServerByThread2B.
            ClientF2B.ConnectToServer(idClient);
        }

        /// <summary>
        /// Handler for 2B completions. It closes whichever client ClientF2B holds when it runs;
        /// only the abort is guarded.
        /// </summary>
        private void objClient_FileSendCompleted2B()
        {
            ClientF2B.fecharconexao();

            try
            {
                startFileTransferThread2B.thread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Entry point for camera 2B, with one active send at most.
        /// </summary>
        public void SendFileToServer2B(ref byte[] sDados)
        {
            if ((startFileTransferThread2B == null) || (!startFileTransferThread2B.thread.IsAlive))
            {
                try
                {
                    startFileTransferThread2B = new DistributedThread(new ParameterizedThreadStart(SendFileToServerByThread2B));
                    startFileTransferThread2B.ProcessorAffinity = 0;
                    // BelowNormal priority for camera B.
                    startFileTransferThread2B.thread.Priority = ThreadPriority.BelowNormal;
                    startFileTransferThread2B.Start(sDados);
                }
                catch
                {
                    // Clears the field on a failed start so that a retry is possible.
                    startFileTransferThread2B = null;
                }
            }
        }
        /// <summary>
        /// Thread body for 2B. It sends as Imagem2B.jpg once the status is "Sucesso".
        /// </summary>
        private void SendFileToServerByThread2B(object imageDataObj)
        {
            try
            {
                conectNetImagem2B();
                if (ClientF2B.status == "Sucesso")
                {
                    string NameImage = "Imagem2B.jpg";
                    ClientF2B.SetFileName(NameImage);
                    ClientF2B.SendFileToServer((byte[])imageDataObj, NameImage);
                }
                // Local reference cleared; nothing outside changes.
                imageDataObj = null;
            }
            catch
            {
            }
        }


        private void conectNetImagem2C()
        {

            // Fresh client for camera 2C on every send, port 8023, id ST000000000_PRO2C_d_M.
            String idClient = "ST000000000_PRO2C_" + DateTime.Now.ToShortDateString() + "_" + getNameClient();

            // Replaces any earlier ClientF2C, so only the latest is closed later.
            ClientF2C = new clsClienteNMetrologicol("2C", ipServerF, "D:\\");
            ClientF2C.FileSendCompleted += new clsClienteNMetrologicol.FileSendCompletedDelegate(objClient_FileSendCompleted2C);
            ClientF2C.SetIpAddress(ipServerF);
            ClientF2C.SetSendPort(portSendF2C);

            ClientF2C.sclientInfo = idClient;

            // A failure here ends the send through the worker's catch.
            ClientF2C.ConnectToServer(idClient);
        }

        /// <summary>
        /// Handler for 2C completions. The close is unguarded and the abort is guarded.
        /// </summary>
        private void objClient_FileSendCompleted2C()
        {
            ClientF2C.fecharconexao();

            try
            {
                startFileTransferThread2C.thread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Entry point for camera 2C; a call made while a 2C send is running is ignored.
        /// </summary>
        public void SendFileToServer2C(ref byte[] sDados)
        {
            if ((startFileTransferThread2C == null) || (!startFileTransferThread2C.thread.IsAlive))
            {
                try
                {
                    startFileTransferThread2C = new DistributedThread(new ParameterizedThreadStart(SendFileToServerByThread2C));
                    startFileTransferThread2C.ProcessorAffinity = 0;
                    // BelowNormal priority for camera C.
                    startFileTransferThread2C.thread.Priority = ThreadPriority.BelowNormal;
                    startFileTransferThread2C.Start(sDados);
                }
                catch
                {
                    // Reset so the next call can start a thread.
                    startFileTransferThread2C = null;
                }
            }
        }
        /// <summary>
        /// Thread body for 2C. It sends as Imagem2C.jpg after a "Sucesso" status.
        /// </summary>
        private void SendFileToServerByThread2C(object imageDataObj)
        {
            try
            {
                conectNetImagem2C();
                if (ClientF2C.status == "Sucesso")
                {
                    string NameImage = "Imagem2C.jpg";
                    ClientF2C.SetFileName(NameImage);
                    ClientF2C.SendFileToServer((byte[])imageDataObj, NameImage);
                }
                // Only clears the parameter.
                imageDataObj = null;
            }
            catch
            {
            }
        }

        private void conectNetImagem2aD()
        {

            // Fresh client for the first D camera of lane 2 on every send, port 8020. Example id:
            // ST000000000_PRO2aD_d_M.
            String idClient = "ST000000000_PRO2aD_" + DateTime.Now.ToShortDateString() + "_" + getNameClient();

            // Overwriting the field means only the newest 2aD client is reachable for closing.
            ClientF2aD = new clsClienteNMetrologicol("2aD", ipServerF, "D:\\");
            ClientF2aD.FileSendCompleted += new clsClienteNMetrologicol.FileSendCompletedDelegate(objClient_FileSendCompleted2aD);
            ClientF2aD.SetIpAddress(ipServerF);
            ClientF2aD.SetSendPort(portSendF2aD);

            ClientF2aD.sclientInfo = idClient;

            // An exception here propagates to the 2aD worker.
            ClientF2aD.ConnectToServer(idClient);
        }

        /// <summary>
        /// Handler for 2aD completions. It closes ClientF2aD as it stands when the handler runs,
        /// then aborts DFx2a.
        /// </summary>
        private void objClient_FileSendCompleted2aD()
        {
            ClientF2aD.fecharconexao();

            try
            {
                startFileTransferThreadDFx2a.thread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Entry point for the first D camera of lane 2. It takes the array by value and drops it
        /// while DFx2a is alive.
        /// </summary>
        public void SendFileToServer2aD(byte[] sDados)
        {
            if ((startFileTransferThreadDFx2a == null) || (!startFileTransferThreadDFx2a.thread.IsAlive))
            {
                try
                {
                    startFileTransferThreadDFx2a = new DistributedThread(new ParameterizedThreadStart(SendFileToServerByThread2aD));
                    startFileTransferThreadDFx2a.ProcessorAffinity = 0;
                    // Normal priority, as for every D channel.
                    startFileTransferThreadDFx2a.thread.Priority = ThreadPriority.Normal;
                    startFileTransferThreadDFx2a.Start(sDados);
                }
                catch
                {
                    // Null after a failed start lets the next call try again.
                    startFileTransferThreadDFx2a = null;
                }
            }
        }
        /// <summary>
        /// Thread body for 2aD. It sends as Imagem2aD.jpg on "Sucesso".
        /// </summary>
        private void SendFileToServerByThread2aD(object imageDataObj)
        {
            try
            {
                conectNetImagem2aD();
                if (ClientF2aD.status == "Sucesso")
                {
                    string NameImage = "Imagem2aD.jpg";
                    ClientF2aD.SetFileName(NameImage);
                    ClientF2aD.SendFileToServer((byte[])imageDataObj, NameImage);
                }
                // Clears the local reference.
                imageDataObj = null;
            }
            catch
            {
            }
        }

        private void conectNetImagem2bD()
        {

            // Fresh client for camera 2bD on each send, port 8024, id ST000000000_PRO2bD_d_M.
            String idClient = "ST000000000_PRO2bD_" + DateTime.Now.ToShortDateString() + "_" + getNameClient();

            // The field always points at the client built by the latest send.
            ClientF2bD = new clsClienteNMetrologicol("2bD", ipServerF, "D:\\");
            ClientF2bD.FileSendCompleted += new clsClienteNMetrologicol.FileSendCompletedDelegate(objClient_FileSendCompleted2bD);
            ClientF2bD.SetIpAddress(ipServerF);
            ClientF2bD.SetSendPort(portSendF2bD);

            ClientF2bD.sclientInfo = idClient;

            // Failures here skip the send through the worker's catch.
            ClientF2bD.ConnectToServer(idClient);
        }

        /// <summary>
        /// Handler for 2bD completions. The close is unguarded, then DFx2b is aborted inside the
        /// try.
        /// </summary>
        private void objClient_FileSendCompleted2bD()
        {
            ClientF2bD.fecharconexao();

            try
            {
                startFileTransferThreadDFx2b.thread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Entry point for camera 2bD, gated on DFx2b.
        /// </summary>
        public void SendFileToServer2bD(byte[] sDados)
        {
            if ((startFileTransferThreadDFx2b == null) || (!startFileTransferThreadDFx2b.thread.IsAlive))
            {
                try
                {
                    startFileTransferThreadDFx2b = new DistributedThread(new ParameterizedThreadStart(SendFileToServerByThread2bD));
                    startFileTransferThreadDFx2b.ProcessorAffinity = 0;
                    // Normal priority.
                    startFileTransferThreadDFx2b.thread.Priority = ThreadPriority.Normal;
                    startFileTransferThreadDFx2b.Start(sDados);
                }
                catch
                {
                    // Retry is possible after a failed start.
                    startFileTransferThreadDFx2b = null;
                }
            }
        }
        /// <summary>
        /// Thread body for 2bD. It sends as Imagem2bD.jpg when the connection reports "Sucesso".
        /// </summary>
        private void SendFileToServerByThread2bD(object imageDataObj)
        {
            try
            {
                conectNetImagem2bD();
                if (ClientF2bD.status == "Sucesso")
                {
                    string NameImage = "Imagem2bD.jpg";
                    ClientF2bD.SetFileName(NameImage);
                    ClientF2bD.SendFileToServer((byte[])imageDataObj, NameImage);
                }
                // Local only.
                imageDataObj = null;
            }
            catch
            {
            }
        }

        private void conectNetImagem2cD()
        {

            // Fresh client for camera 2cD on each send, port 8025, id ST000000000_PRO2cD_d_M.
            String idClient = "ST000000000_PRO2cD_" + DateTime.Now.ToShortDateString() + "_" + getNameClient();

            // Replaces the previous 2cD client reference.
            ClientF2cD = new clsClienteNMetrologicol("2cD", ipServerF, "D:\\");
            ClientF2cD.FileSendCompleted += new clsClienteNMetrologicol.FileSendCompletedDelegate(objClient_FileSendCompleted2cD);
            ClientF2cD.SetIpAddress(ipServerF);
            ClientF2cD.SetSendPort(portSendF2cD);

            ClientF2cD.sclientInfo = idClient;

            // Propagates connect failures to the worker.
            ClientF2cD.ConnectToServer(idClient);
        }

        /// <summary>
        /// Handler for 2cD completions. It closes the current client and aborts DFx2c.
        /// </summary>
        private void objClient_FileSendCompleted2cD()
        {
            ClientF2cD.fecharconexao();

            try
            {
                startFileTransferThreadDFx2c.thread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Entry point for camera 2cD; it drops data while a send is in progress.
        /// </summary>
        public void SendFileToServer2cD(byte[] sDados)
        {
            if ((startFileTransferThreadDFx2c == null) || (!startFileTransferThreadDFx2c.thread.IsAlive))
            {
                try
                {
                    startFileTransferThreadDFx2c = new DistributedThread(new ParameterizedThreadStart(SendFileToServerByThread2cD));
                    startFileTransferThreadDFx2c.ProcessorAffinity = 0;
                    // Normal priority for this D channel.
                    startFileTransferThreadDFx2c.thread.Priority = ThreadPriority.Normal;
                    startFileTransferThreadDFx2c.Start(sDados);
                }
                catch
                {
                    // Clears the field after a failed start.
                    startFileTransferThreadDFx2c = null;
                }
            }
        }
        /// <summary>
        /// Thread body for 2cD. It sends under the name Imagem2D.jpg after a "Sucesso" status.
        /// </summary>
        private void SendFileToServerByThread2cD(object imageDataObj)
        {
            try
            {
                conectNetImagem2cD();
                if (ClientF2cD.status == "Sucesso")
                {
                    string NameImage = "Imagem2D.jpg";
                    ClientF2cD.SetFileName(NameImage);
                    ClientF2cD.SendFileToServer((byte[])imageDataObj, NameImage);
                }
                // Clears only the parameter.
                imageDataObj = null;
            }
            catch
            {
            }
        }

        private void conectNetImagem2dD()
        {

            // Fresh client for camera 2dD on each send, port 8026, id ST000000000_PRO2dD_d_M.
            String idClient = "ST000000000_PRO2dD_" + DateTime.Now.ToShortDateString() + "_" + getNameClient();

            // Only the newest instance stays in ClientF2dD.
            ClientF2dD = new clsClienteNMetrologicol("2dD", ipServerF, "D:\\");
            ClientF2dD.FileSendCompleted += new clsClienteNMetrologicol.FileSendCompletedDelegate(objClient_FileSendCompleted2dD);
            ClientF2dD.SetIpAddress(ipServerF);
            ClientF2dD.SetSendPort(portSendF2dD);

            ClientF2dD.sclientInfo = idClient;

            // A failure here ends this send in the worker's catch.
            ClientF2dD.ConnectToServer(idClient);
        }

        /// <summary>
        /// Handler for 2dD completions. It closes the client the field holds now, then aborts
        /// DFx2d.
        /// </summary>
        private void objClient_FileSendCompleted2dD()
        {
            ClientF2dD.fecharconexao();

            try
            {
                startFileTransferThreadDFx2d.thread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Entry point for camera 2dD, with a single active thread.
        /// </summary>
        public void SendFileToServer2dD(byte[] sDados)
        {
            if ((startFileTransferThreadDFx2d == null) || (!startFileTransferThreadDFx2d.thread.IsAlive))
            {
                try
                {
                    startFileTransferThreadDFx2d = new DistributedThread(new ParameterizedThreadStart(SendFileToServerByThread2dD));
                    startFileTransferThreadDFx2d.ProcessorAffinity = 0;
                    // Normal priority.
                    startFileTransferThreadDFx2d.thread.Priority = ThreadPriority.Normal;
                    startFileTransferThreadDFx2d.Start(sDados);
                }
                catch
                {
                    // Allows a retry after a failed start.
                    startFileTransferThreadDFx2d = null;
                }
            }
        }
        /// <summary>
        /// Thread body for 2dD. It sends as Imagem2dD.jpg on "Sucesso".
        /// </summary>
        private void SendFileToServerByThread2dD(object imageDataObj)
        {
            try
            {
                conectNetImagem2dD();
                if (ClientF2dD.status == "Sucesso")
                {
                    string NameImage = "Imagem2dD.jpg";
                    ClientF2dD.SetFileName(NameImage);
                    ClientF2dD.SendFileToServer((byte[])imageDataObj, NameImage);
                }
                // Local reference cleared.
                imageDataObj = null;
            }
            catch
            {
            }
        }

        private void conectNetImagem2eD()
        {

            // Fresh client for camera 2eD on each send, port 8027, id ST000000000_PRO2eD_d_M.
            String idClient = "ST000000000_PRO2eD_" + DateTime.Now.ToShortDateString() + "_" + getNameClient();

            // Overwrites the prior 2eD client reference.
            ClientF2eD = new clsClienteNMetrologicol("2eD", ipServerF, "D:\\");
            ClientF2eD.FileSendCompleted += new clsClienteNMetrologicol.FileSendCompletedDelegate(objClient_FileSendCompleted2eD);
            ClientF2eD.SetIpAddress(ipServerF);
            ClientF2eD.SetSendPort(portSendF2eD);

            ClientF2eD.sclientInfo = idClient;

            // Connect failures surface in the 2eD worker.
            ClientF2eD.ConnectToServer(idClient);
        }

        /// <summary>
        /// Handler for 2eD completions. It closes the current client and aborts DFx2e, which frees
        /// the channel.
        /// </summary>
        private void objClient_FileSendCompleted2eD()
        {
            ClientF2eD.fecharconexao();

            try
            {
                startFileTransferThreadDFx2e.thread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Entry point for camera 2eD; calls made while DFx2e is alive are ignored.
        /// </summary>
        public void SendFileToServer2eD(byte[] sDados)
        {
            if ((startFileTransferThreadDFx2e == null) || (!startFileTransferThreadDFx2e.thread.IsAlive))
            {
                try
                {
                    startFileTransferThreadDFx2e = new DistributedThread(new ParameterizedThreadStart(SendFileToServerByThread2eD));
                    startFileTransferThreadDFx2e.ProcessorAffinity = 0;
                    // Normal priority.
                    startFileTransferThreadDFx2e.thread.Priority = ThreadPriority.Normal;
                    startFileTransferThreadDFx2e.Start(sDados);
                }
                catch
                {
                    // Reset for retry.
                    startFileTransferThreadDFx2e = null;
                }
            }
        }
        /// <summary>
        /// Thread body for 2eD. It sends as Imagem2eD.jpg after a "Sucesso" status.
        /// </summary>
        private void SendFileToServerByThread2eD(object imageDataObj)
        {
            try
            {
                conectNetImagem2eD();
                if (ClientF2eD.status == "Sucesso")
                {
                    string NameImage = "Imagem2eD.jpg";
                    ClientF2eD.SetFileName(NameImage);
                    ClientF2eD.SendFileToServer((byte[])imageDataObj, NameImage);
                }
                // Clears only the parameter.
                imageDataObj = null;
            }
            catch
            {
            }
        }

        ///*********Faixa 3***********//////
        private void conectNetImagem3A()
        {

            // Lane 3 follows lane 2: a fresh client per send. For camera 3A that means port 8031
            // and an id like ST000000000_PRO3A_d_M.
            String idClient = "ST000000000_PRO3A_" + DateTime.Now.ToShortDateString() + "_" + getNameClient();

            // The field keeps only the client of the latest send.
            ClientF3A = new clsClienteNMetrologicol("3A", ipServerF, "D:\\");
            ClientF3A.FileSendCompleted += new clsClienteNMetrologicol.FileSendCompletedDelegate(objClient_FileSendCompleted3A);
            ClientF3A.SetIpAddress(ipServerF);
            ClientF3A.SetSendPort(portSendF3A);

            ClientF3A.sclientInfo = idClient;

            // No local try, so failures go to the 3A worker.
            ClientF3A.ConnectToServer(idClient);
        }

        /// <summary>
        /// Handler for 3A completions. It closes ClientF3A as it stands now; only the abort of the
        /// 3A thread is guarded.
        /// </summary>
        private void objClient_FileSendCompleted3A()
        {
            ClientF3A.fecharconexao();

            try
            {
                startFileTransferThread3A.thread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Entry point for camera 3A. It accepts a buffer only when no 3A thread is alive.
        /// </summary>
        public void SendFileToServer3A(ref byte[] sDados)
        {
            if ((startFileTransferThread3A == null) || (!startFileTransferThread3A.thread.IsAlive))
            {
                try
                {
                    startFileTransferThread3A = new DistributedThread(new ParameterizedThreadStart(SendFileToServerByThread3A));
                    startFileTransferThread3A.ProcessorAffinity = 0;
                    // BelowNormal priority for camera A.
                    startFileTransferThread3A.thread.Priority = ThreadPriority.BelowNormal;
                    startFileTransferThread3A.Start(sDados);
                }
                catch
                {
                    // Clears the field so the next call retries.
                    startFileTransferThread3A = null;
                }
            }
        }
        /// <summary>
        /// Thread body for 3A. It sends as Imagem3A.jpg once the status equals "Sucesso".
        /// </summary>
        private void SendFileToServerByThread3A(object imageDataObj)
        {
            try
            {
                conectNetImagem3A();
                if (ClientF3A.status == "Sucesso")
                {
                    string NameImage = "Imagem3A.jpg";
                    ClientF3A.SetFileName(NameImage);
                    ClientF3A.SendFileToServer((byte[])imageDataObj, NameImage);
                }
                // Clears the local reference.
                imageDataObj = null;
            }
            catch
            {
            }
        }

        private void conectNetImagem3B()
        {

            // Fresh client for camera 3B on every send, port 8032, id ST000000000_PRO3B_d_M.
            String idClient = "ST000000000_PRO3B_" + DateTime.Now.ToShortDateString() + "_" + getNameClient();

            // Overwrites ClientF3B with the new instance.
            ClientF3B = new clsClienteNMetrologicol("3B", ipServerF, "D:\\");
            ClientF3B.FileSendCompleted += new clsClienteNMetrologicol.FileSendCompletedDelegate(objClient_FileSendCompleted3B);
            ClientF3B.SetIpAddress(ipServerF);
            ClientF3B.SetSendPort(portSendF3B);

            ClientF3B.sclientInfo = idClient;

            // An exception here is caught by the 3B worker.
            ClientF3B.ConnectToServer(idClient);
        }

        /// <summary>
        /// Handler for 3B completions. The close is unguarded, then the 3B thread is aborted.
        /// </summary>
        private void objClient_FileSendCompleted3B()
        {
            ClientF3B.fecharconexao();

            try
            {
                startFileTransferThread3B.thread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Entry point for camera 3B: one send at a time, extra images dropped.
        /// </summary>
        public void SendFileToServer3B(ref byte[] sDados)
        {
            if ((startFileTransferThread3B == null) || (!startFileTransferThread3B.thread.IsAlive))
            {
                try
                {
                    startFileTransferThread3B = new DistributedThread(new ParameterizedThreadStart(SendFileToServerByThread3B));
                    startFileTransferThread3B.ProcessorAffinity = 0;
                    // BelowNormal priority.
                    startFileTransferThread3B.thread.Priority = ThreadPriority.BelowNormal;
                    startFileTransferThread3B.Start(sDados);
                }
                catch
                {
                    // Retry after a failed start.
                    startFileTransferThread3B = null;
                }
            }
        }
        /// <summary>
        /// Thread body for 3B. It sends as Imagem3B.jpg on "Sucesso".
        /// </summary>
        private void SendFileToServerByThread3B(object imageDataObj)
        {
            try
            {
                conectNetImagem3B();
                if (ClientF3B.status == "Sucesso")
                {
                    string NameImage = "Imagem3B.jpg";
                    ClientF3B.SetFileName(NameImage);
                    ClientF3B.SendFileToServer((byte[])imageDataObj, NameImage);
                }
                // Local only.
                imageDataObj = null;
            }
            catch
            {
            }
        }


        private void conectNetImagem3C()
        {

            // Fresh client for camera 3C on every send, port 8033, id ST000000000_PRO3C_d_M.
            String idClient = "ST000000000_PRO3C_" + DateTime.Now.ToShortDateString() + "_" + getNameClient();

            // Only the newest 3C client stays reachable.
            ClientF3C = new clsClienteNMetrologicol("3C", ipServerF, "D:\\");
            ClientF3C.FileSendCompleted += new clsClienteNMetrologicol.FileSendCompletedDelegate(objClient_FileSendCompleted3C);
            ClientF3C.SetIpAddress(ipServerF);
            ClientF3C.SetSendPort(portSendF3C);

            ClientF3C.sclientInfo = idClient;

            // Failures propagate to the worker.
            ClientF3C.ConnectToServer(idClient);
        }

        /// <summary>
        /// Handler for 3C completions. It closes the current client and aborts the 3C thread.
        /// </summary>
        private void objClient_FileSendCompleted3C()
        {
            ClientF3C.fecharconexao();

            try
            {
                startFileTransferThread3C.thread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Entry point for camera 3C, gated on the 3C thread.
        /// </summary>
        public void SendFileToServer3C(ref byte[] sDados)
        {
            if ((startFileTransferThread3C == null) || (!startFileTransferThread3C.thread.IsAlive))
            {
                try
                {
                    startFileTransferThread3C = new DistributedThread(new ParameterizedThreadStart(SendFileToServerByThread3C));
                    startFileTransferThread3C.ProcessorAffinity = 0;
                    // BelowNormal priority.
                    startFileTransferThread3C.thread.Priority = ThreadPriority.BelowNormal;
                    startFileTransferThread3C.Start(sDados);
                }
                catch
                {
                    // Reset on a failed start.
                    startFileTransferThread3C = null;
                }
            }
        }
        /// <summary>
        /// Thread body for 3C. It sends as Imagem3C.jpg after a "Sucesso" status.
        /// </summary>
        private void SendFileToServerByThread3C(object imageDataObj)
        {
            try
            {
                conectNetImagem3C();
                if (ClientF3C.status == "Sucesso")
                {
                    string NameImage = "Imagem3C.jpg";
                    ClientF3C.SetFileName(NameImage);
                    ClientF3C.SendFileToServer((byte[])imageDataObj, NameImage);
                }
                // Clears the parameter only.
                imageDataObj = null;
            }
            catch
            {
            }
        }


        private void conectNetImagem3aD()
        {

            // Fresh client for camera 3aD on every send, port 8030, id ST000000000_PRO3aD_d_M.
            String idClient = "ST000000000_PRO3aD_" + DateTime.Now.ToShortDateString() + "_" + getNameClient();

            // Replaces the previous 3aD client reference.
            ClientF3aD = new clsClienteNMetrologicol("3aD", ipServerF, "D:\\");
            ClientF3aD.FileSendCompleted += new clsClienteNMetrologicol.FileSendCompletedDelegate(objClient_FileSendCompleted3aD);
            ClientF3aD.SetIpAddress(ipServerF);
            ClientF3aD.SetSendPort(portSendF3aD);

            ClientF3aD.sclientInfo = idClient;

            // Failures end this send in the worker's catch.
            ClientF3aD.ConnectToServer(idClient);
        }

        /// <summary>
        /// Handler for 3aD completions. It closes the client the field holds, then aborts DFx3a.
        /// </summary>
        private void objClient_FileSendCompleted3aD()
        {
            ClientF3aD.fecharconexao();

            try
            {
                startFileTransferThreadDFx3a.thread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Entry point for camera 3aD. It takes the array by value and drops it while DFx3a is
        /// alive.
        /// </summary>
        public void SendFileToServer3aD(byte[] sDados)
        {
            if ((startFileTransferThreadDFx3a == null) || (!startFileTransferThreadDFx3a.thread.IsAlive))
            {
                try
                {
                    startFileTransferThreadDFx3a = new DistributedThread(new ParameterizedThreadStart(SendFileToServerByThread3aD));
                    startFileTransferThreadDFx3a.ProcessorAffinity = 0;
                    // Normal priority.
                    startFileTransferThreadDFx3a.thread.Priority = ThreadPriority.Normal;
                    startFileTransferThreadDFx3a.Start(sDados);
                }
                catch
                {
                    // Allows a retry.
                    startFileTransferThreadDFx3a = null;
                }
            }
        }
        /// <summary>
        /// Thread body for 3aD. It sends as Imagem3aD.jpg on "Sucesso".
        /// </summary>
        private void SendFileToServerByThread3aD(object imageDataObj)
        {
            try
            {
                conectNetImagem3aD();
                if (ClientF3aD.status == "Sucesso")
                {
                    string NameImage = "Imagem3aD.jpg";
                    ClientF3aD.SetFileName(NameImage);
                    ClientF3aD.SendFileToServer((byte[])imageDataObj, NameImage);
                }
                // Local reference cleared.
                imageDataObj = null;
            }
            catch
            {
            }
        }

        private void conectNetImagem3bD()
        {
            // Fresh client for camera 3bD per send, port 8034, id ST000000000_PRO3bD_d_M.
            String idClient = "ST000000000_PRO3bD_" + DateTime.Now.ToShortDateString() + "_" + getNameClient();

            // The field holds only the latest instance.
            ClientF3bD = new clsClienteNMetrologicol("3bD", ipServerF, "D:\\");
            ClientF3bD.FileSendCompleted += new clsClienteNMetrologicol.FileSendCompletedDelegate(objClient_FileSendCompleted3bD);
            ClientF3bD.SetIpAddress(ipServerF);
            ClientF3bD.SetSendPort(portSendF3bD);

            ClientF3bD.sclientInfo = idClient;

            // Exceptions here go to the 3bD worker.
            ClientF3bD.ConnectToServer(idClient);
        }

        /// <summary>
        /// Handler for 3bD completions. It closes the current client, then aborts DFx3b.
        /// </summary>
        private void objClient_FileSendCompleted3bD()
        {
            ClientF3bD.fecharconexao();

            try
            {
                startFileTransferThreadDFx3b.thread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Entry point for camera 3bD, with a single active thread.
        /// </summary>
        public void SendFileToServer3bD(byte[] sDados)
        {
            if ((startFileTransferThreadDFx3b == null) || (!startFileTransferThreadDFx3b.thread.IsAlive))
            {
                try
                {
                    startFileTransferThreadDFx3b = new DistributedThread(new ParameterizedThreadStart(SendFileToServerByThread3bD));
                    startFileTransferThreadDFx3b.ProcessorAffinity = 0;
                    // Normal priority.
                    startFileTransferThreadDFx3b.thread.Priority = ThreadPriority.Normal;
                    startFileTransferThreadDFx3b.Start(sDados);
                }
                catch
                {
                    // Reset so the next call can start.
                    startFileTransferThreadDFx3b = null;
                }
            }
        }
        /// <summary>
        /// Thread body for 3bD. It sends as Imagem3bD.jpg once the status is "Sucesso".
        /// </summary>
        private void SendFileToServerByThread3bD(object imageDataObj)
        {
            try
            {
                conectNetImagem3bD();
                if (ClientF3bD.status == "Sucesso")
                {
                    string NameImage = "Imagem3bD.jpg";
                    ClientF3bD.SetFileName(NameImage);
                    ClientF3bD.SendFileToServer((byte[])imageDataObj, NameImage);
                }
                // Clears only the parameter.
                imageDataObj = null;
            }
            catch
            {
            }
        }


        private void conectNetImagem3cD()
        {

            // Fresh client for camera 3cD per send, port 8035, id ST000000000_PRO3cD_d_M.
            String idClient = "ST000000000_PRO3cD_" + DateTime.Now.ToShortDateString() + "_" + getNameClient();

            // Overwrites the prior 3cD client reference.
            ClientF3cD = new clsClienteNMetrologicol("3cD", ipServerF, "D:\\");
            ClientF3cD.FileSendCompleted += new clsClienteNMetrologicol.FileSendCompletedDelegate(objClient_FileSendCompleted3cD);
            ClientF3cD.SetIpAddress(ipServerF);
            ClientF3cD.SetSendPort(portSendF3cD);

            ClientF3cD.sclientInfo = idClient;

            // Failures propagate to the worker.
            ClientF3cD.ConnectToServer(idClient);
        }

        /// <summary>
        /// Handler for 3cD completions. It closes the current client and aborts DFx3c.
        /// </summary>
        private void objClient_FileSendCompleted3cD()
        {
            ClientF3cD.fecharconexao();

            try
            {
                startFileTransferThreadDFx3c.thread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Entry point for camera 3cD; data arriving during a send is ignored.
        /// </summary>
        public void SendFileToServer3cD(byte[] sDados)
        {
            if ((startFileTransferThreadDFx3c == null) || (!startFileTransferThreadDFx3c.thread.IsAlive))
            {
                try
                {
                    startFileTransferThreadDFx3c = new DistributedThread(new ParameterizedThreadStart(SendFileToServerByThread3cD));
                    startFileTransferThreadDFx3c.ProcessorAffinity = 0;
                    // Normal priority.
                    startFileTransferThreadDFx3c.thread.Priority = ThreadPriority.Normal;
                    startFileTransferThreadDFx3c.Start(sDados);
                }
                catch
                {
                    // Retry after a failed start.
                    startFileTransferThreadDFx3c = null;
                }
            }
        }
        /// <summary>
        /// Thread body for 3cD. It sends as Imagem3cD.jpg on "Sucesso".
        /// </summary>
        private void SendFileToServerByThread3cD(object imageDataObj)
        {
            try
            {
                conectNetImagem3cD();
                if (ClientF3cD.status == "Sucesso")
                {
                    string NameImage = "Imagem3cD.jpg";
                    ClientF3cD.SetFileName(NameImage);
                    ClientF3cD.SendFileToServer((byte[])imageDataObj, NameImage);
                }
                // Local only.
                imageDataObj = null;
            }
            catch
            {
            }
        }

        private void conectNetImagem3dD()
        {
            // Fresh client for camera 3dD per send, port 8036, id ST000000000_PRO3dD_d_M.
            String idClient = "ST000000000_PRO3dD_" + DateTime.Now.ToShortDateString() + "_" + getNameClient();

            // Only the newest 3dD instance is kept.
            ClientF3dD = new clsClienteNMetrologicol("3dD", ipServerF, "D:\\");
            ClientF3dD.FileSendCompleted += new clsClienteNMetrologicol.FileSendCompletedDelegate(objClient_FileSendCompleted3dD);
            ClientF3dD.SetIpAddress(ipServerF);
            ClientF3dD.SetSendPort(portSendF3dD);

            ClientF3dD.sclientInfo = idClient;

            // An exception here skips the send.
            ClientF3dD.ConnectToServer(idClient);
        }

        /// <summary>
        /// Handler for 3dD completions. It closes the current client, then aborts DFx3d.
        /// </summary>
        private void objClient_FileSendCompleted3dD()
        {
            ClientF3dD.fecharconexao();

            try
            {
                startFileTransferThreadDFx3d.thread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Entry point for camera 3dD, gated on DFx3d.
        /// </summary>
        public void SendFileToServer3dD(byte[] sDados)
        {
            if ((startFileTransferThreadDFx3d == null) || (!startFileTransferThreadDFx3d.thread.IsAlive))
            {
                try
                {
                    startFileTransferThreadDFx3d = new DistributedThread(new ParameterizedThreadStart(SendFileToServerByThread3dD));
                    startFileTransferThreadDFx3d.ProcessorAffinity = 0;
                    // Normal priority.
                    startFileTransferThreadDFx3d.thread.Priority = ThreadPriority.Normal;
                    startFileTransferThreadDFx3d.Start(sDados);
                }
                catch
                {
                    // Reset for retry.
                    startFileTransferThreadDFx3d = null;
                }
            }
        }
        /// <summary>
        /// Thread body for 3dD. It sends as Imagem3dD.jpg after a "Sucesso" status.
        /// </summary>
        private void SendFileToServerByThread3dD(object imageDataObj)
        {
            try
            {
                conectNetImagem3dD();
                if (ClientF3dD.status == "Sucesso")
                {
                    string NameImage = "Imagem3dD.jpg";
                    ClientF3dD.SetFileName(NameImage);
                    ClientF3dD.SendFileToServer((byte[])imageDataObj, NameImage);
                }
                // Clears the parameter only.
                imageDataObj = null;
            }
            catch
            {
            }
        }

        private void conectNetImagem3eD()
        {
            // Fresh client for camera 3eD per send, port 8037, id ST000000000_PRO3eD_d_M.
            String idClient = "ST000000000_PRO3eD_" + DateTime.Now.ToShortDateString() + "_" + getNameClient();

            // Replaces the previous 3eD client reference.
            ClientF3eD = new clsClienteNMetrologicol("3eD", ipServerF, "D:\\");
            ClientF3eD.FileSendCompleted += new clsClienteNMetrologicol.FileSendCompletedDelegate(objClient_FileSendCompleted3eD);
            ClientF3eD.SetIpAddress(ipServerF);
            ClientF3eD.SetSendPort(portSendF3eD);

            ClientF3eD.sclientInfo = idClient;

            // Failures go to the 3eD worker's catch.
            ClientF3eD.ConnectToServer(idClient);
        }

        /// <summary>
        /// Handler for 3eD completions. It closes the current client and aborts DFx3e.
        /// </summary>
        private void objClient_FileSendCompleted3eD()
        {
            ClientF3eD.fecharconexao();

            try
            {
                startFileTransferThreadDFx3e.thread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Entry point for camera 3eD; it drops input while a send runs.
        /// </summary>
        public void SendFileToServer3eD(byte[] sDados)
        {
            if ((startFileTransferThreadDFx3e == null) || (!startFileTransferThreadDFx3e.thread.IsAlive))
            {
                try
                {
                    startFileTransferThreadDFx3e = new DistributedThread(new ParameterizedThreadStart(SendFileToServerByThread3eD));
                    startFileTransferThreadDFx3e.ProcessorAffinity = 0;
                    // Normal priority.
                    startFileTransferThreadDFx3e.thread.Priority = ThreadPriority.Normal;
                    startFileTransferThreadDFx3e.Start(sDados);
                }
                catch
                {
                    // Allows the next call to retry.
                    startFileTransferThreadDFx3e = null;
                }
            }
        }
        /// <summary>
        /// Thread body for 3eD. It sends as Imagem3eD.jpg on "Sucesso".
        /// </summary>
        private void SendFileToServerByThread3eD(object imageDataObj)
        {
            try
            {
                conectNetImagem3eD();
                if (ClientF3eD.status == "Sucesso")
                {
                    string NameImage = "Imagem3eD.jpg";
                    ClientF3eD.SetFileName(NameImage);
                    ClientF3eD.SendFileToServer((byte[])imageDataObj, NameImage);
                }
                // Local reference cleared.
                imageDataObj = null;
            }
            catch
            {
            }
        }

        ///*********Faixa 4***********//////

        private void conectNetImagem4A()
        {

            // Lane 4 also builds a fresh client per send. Camera 4A uses port 8041 and an id like
            // ST000000000_PRO4A_d_M.
            String idClient = "ST000000000_PRO4A_" + DateTime.Now.ToShortDateString() + "_" + getNameClient();

            // Only the client of the latest 4A send stays in the field.
            ClientF4A = new clsClienteNMetrologicol("4A", ipServerF, "D:\\");
            ClientF4A.FileSendCompleted += new clsClienteNMetrologicol.FileSendCompletedDelegate(objClient_FileSendCompleted4A);
            ClientF4A.SetIpAddress(ipServerF);
            ClientF4A.SetSendPort(portSendF4A);

            ClientF4A.sclientInfo = idClient;

            // No local try; failures reach the 4A worker.
            ClientF4A.ConnectToServer(idClient);
        }

        /// <summary>
        /// Handler for 4A completions. It closes ClientF4A as it stands when the handler runs; only
        /// the abort is guarded.
        /// </summary>
        private void objClient_FileSendCompleted4A()
        {
            ClientF4A.fecharconexao();

            try
            {
                startFileTransferThread4A.thread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Entry point for camera 4A. It accepts a buffer only when no 4A thread is alive.
        /// </summary>
        public void SendFileToServer4A(ref byte[] sDados)
        {
            if ((startFileTransferThread4A == null) || (!startFileTransferThread4A.thread.IsAlive))
            {
                try
                {
                    startFileTransferThread4A = new DistributedThread(new ParameterizedThreadStart(SendFileToServerByThread4A));
                    startFileTransferThread4A.ProcessorAffinity = 0;
                    // BelowNormal priority.
                    startFileTransferThread4A.thread.Priority = ThreadPriority.BelowNormal;
                    startFileTransferThread4A.Start(sDados);
                }
                catch
                {
                    // Clears the field so a retry is possible.
                    startFileTransferThread4A = null;
                }
            }
        }
        /// <summary>
        /// Thread body for 4A. It sends as Imagem4A.jpg after a "Sucesso" status.
        /// </summary>
        private void SendFileToServerByThread4A(object imageDataObj)
        {
            try
            {
                conectNetImagem4A();
                if (ClientF4A.status == "Sucesso")
                {
                    string NameImage = "Imagem4A.jpg";
                    ClientF4A.SetFileName(NameImage);
                    ClientF4A.SendFileToServer((byte[])imageDataObj, NameImage);
                }
                // Clears the local reference.
                imageDataObj = null;
            }
            catch
            {
            }
        }

        private void conectNetImagem4B()
        {

            // Fresh client for camera 4B per send, port 8042, id ST000000000_PRO4B_d_M.
            String idClient = "ST000000000_PRO4B_" + DateTime.Now.ToShortDateString() + "_" + getNameClient();

            // Overwrites ClientF4B with the new instance.
            ClientF4B = new clsClienteNMetrologicol("4B", ipServerF, "D:\\");
            ClientF4B.FileSendCompleted += new clsClienteNMetrologicol.FileSendCompletedDelegate(objClient_FileSendCompleted4B);
            ClientF4B.SetIpAddress(ipServerF);
            ClientF4B.SetSendPort(portSendF4B);

            ClientF4B.sclientInfo = idClient;

            // Exceptions here skip the send.
            ClientF4B.ConnectToServer(idClient);
        }

        /// <summary>
        /// Handler for 4B completions. It closes the current client, then aborts the 4B thread.
        /// </summary>
        private void objClient_FileSendCompleted4B()
        {
            ClientF4B.fecharconexao();

            try
            {
                startFileTransferThread4B.thread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Entry point for camera 4B, with one active send at most.
        /// </summary>
        public void SendFileToServer4B(ref byte[] sDados)
        {
            if ((startFileTransferThread4B == null) || (!startFileTransferThread4B.thread.IsAlive))
            {
                try
                {
                    startFileTransferThread4B = new DistributedThread(new ParameterizedThreadStart(SendFileToServerByThread4B));
                    startFileTransferThread4B.ProcessorAffinity = 0;
                    // BelowNormal priority.
                    startFileTransferThread4B.thread.Priority = ThreadPriority.BelowNormal;
                    startFileTransferThread4B.Start(sDados);
                }
                catch
                {
                    // Reset on a failed start.
                    startFileTransferThread4B = null;
                }
            }
        }
        /// <summary>
        /// Thread body for 4B. It sends as Imagem4B.jpg on "Sucesso".
        /// </summary>
        private void SendFileToServerByThread4B(object imageDataObj)
        {
            try
            {
                conectNetImagem4B();
                if (ClientF4B.status == "Sucesso")
                {
                    string NameImage = "Imagem4B.jpg";
                    ClientF4B.SetFileName(NameImage);
                    ClientF4B.SendFileToServer((byte[])imageDataObj, NameImage);
                }
                // Local only.
                imageDataObj = null;
            }
            catch
            {
            }
        }

        private void conectNetImagem4C()
        {

            // Fresh client for camera 4C per send, port 8043. With short date d and machine name M
            // the id reads ST000000000_PROC4C_d_M.
            String idClient = "ST000000000_PROC4C_" + DateTime.Now.ToShortDateString() + "_" + getNameClient();

            // Only the newest 4C client is reachable afterwards.
            ClientF4C = new clsClienteNMetrologicol("4C", ipServerF, "D:\\");
            ClientF4C.FileSendCompleted += new clsClienteNMetrologicol.FileSendCompletedDelegate(objClient_FileSendCompleted4C);
            ClientF4C.SetIpAddress(ipServerF);
            ClientF4C.SetSendPort(portSendF4C);

            ClientF4C.sclientInfo = idClient;

            // Failures propagate to the 4C worker.
            ClientF4C.ConnectToServer(idClient);
        }

        /// <summary>
        /// Handler for 4C completions. It closes the current client and aborts the 4C thread.
        /// </summary>
        private void objClient_FileSendCompleted4C()
        {
            ClientF4C.fecharconexao();

            try
            {
                startFileTransferThread4C.thread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Entry point for camera 4C, gated on the 4C thread.
        /// </summary>
        public void SendFileToServer4C(ref byte[] sDados)
        {
            if ((startFileTransferThread4C == null) || (!startFileTransferThread4C.thread.IsAlive))
            {
                try
                {
                    startFileTransferThread4C = new DistributedThread(new ParameterizedThreadStart(SendFileToServerByThread4C));
                    startFileTransferThread4C.ProcessorAffinity = 0;
                    // BelowNormal priority.
                    startFileTransferThread4C.thread.Priority = ThreadPriority.BelowNormal;
                    startFileTransferThread4C.Start(sDados);
                }
                catch
                {
                    // Allows a retry.
                    startFileTransferThread4C = null;
                }
            }
        }
        /// <summary>
        /// Thread body for 4C. It sends as Imagem4C.jpg after a "Sucesso" status.
        /// </summary>
        private void SendFileToServerByThread4C(object imageDataObj)
        {
            try
            {
                conectNetImagem4C();
                if (ClientF4C.status == "Sucesso")
                {
                    string NameImage = "Imagem4C.jpg";
                    ClientF4C.SetFileName(NameImage);
                    ClientF4C.SendFileToServer((byte[])imageDataObj, NameImage);
                }
                // Clears only the parameter.
                imageDataObj = null;
            }
            catch
            {
            }
        }

        private void conectNetImagem4aD()
        {

            // Fresh client for camera 4aD per send, port 8040, id ST000000000_PRO4aD_d_M.
            String idClient = "ST000000000_PRO4aD_" + DateTime.Now.ToShortDateString() + "_" + getNameClient();

            // Replaces the earlier 4aD client reference.
            ClientF4aD = new clsClienteNMetrologicol("4aD", ipServerF, "D:\\");
            ClientF4aD.FileSendCompleted += new clsClienteNMetrologicol.FileSendCompletedDelegate(objClient_FileSendCompleted4aD);
            ClientF4aD.SetIpAddress(ipServerF);
            ClientF4aD.SetSendPort(portSendF4aD);

            ClientF4aD.sclientInfo = idClient;

            // An exception here ends the send in the worker.
            ClientF4aD.ConnectToServer(idClient);
        }

        /// <summary>
        /// Handler for 4aD completions. It closes the current client, then aborts DFx4a.
        /// </summary>
        private void objClient_FileSendCompleted4aD()
        {
            ClientF4aD.fecharconexao();

            try
            {
                startFileTransferThreadDFx4a.thread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Entry point for camera 4aD. It takes the array by value and ignores it while DFx4a is
        /// alive.
        /// </summary>
        public void SendFileToServer4aD(byte[] sDados)
        {
            if ((startFileTransferThreadDFx4a == null) || (!startFileTransferThreadDFx4a.thread.IsAlive))
            {
                try
                {
                    startFileTransferThreadDFx4a = new DistributedThread(new ParameterizedThreadStart(SendFileToServerByThread4aD));
                    startFileTransferThreadDFx4a.ProcessorAffinity = 0;
                    // Normal priority.
                    startFileTransferThreadDFx4a.thread.Priority = ThreadPriority.Normal;
                    startFileTransferThreadDFx4a.Start(sDados);
                }
                catch
                {
                    // Reset for retry.
                    startFileTransferThreadDFx4a = null;
                }
            }
        }
        /// <summary>
        /// Thread body for 4aD. It sends as Imagem4aD.jpg on "Sucesso".
        /// </summary>
        private void SendFileToServerByThread4aD(object imageDataObj)
        {
            try
            {
                conectNetImagem4aD();
                if (ClientF4aD.status == "Sucesso")
                {
                    string NameImage = "Imagem4aD.jpg";
                    ClientF4aD.SetFileName(NameImage);
                    ClientF4aD.SendFileToServer((byte[])imageDataObj, NameImage);
                }
                // Local reference cleared.
                imageDataObj = null;
            }
            catch
            {
            }
        }

        private void conectNetImagem4bD()
        {
            // Fresh client for camera 4bD per send, port 8044, id ST000000000_PRO4bD_d_M.
            String idClient = "ST000000000_PRO4bD_" + DateTime.Now.ToShortDateString() + "_" + getNameClient();

            // Only the latest 4bD instance stays in the field.
            ClientF4bD = new clsClienteNMetrologicol("4bD", ipServerF, "D:\\");
            ClientF4bD.FileSendCompleted += new clsClienteNMetrologicol.FileSendCompletedDelegate(objClient_FileSendCompleted4bD);
            ClientF4bD.SetIpAddress(ipServerF);
            ClientF4bD.SetSendPort(portSendF4bD);

            ClientF4bD.sclientInfo = idClient;

            // Failures reach the 4bD worker's catch.
            ClientF4bD.ConnectToServer(idClient);
        }

        /// <summary>
        /// Handler for 4bD completions. It closes the current client and aborts DFx4b.
        /// </summary>
        private void objClient_FileSendCompleted4bD()
        {
            ClientF4bD.fecharconexao();

            try
            {
                startFileTransferThreadDFx4b.thread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Entry point for camera 4bD, with a single active thread.
        /// </summary>
        public void SendFileToServer4bD(byte[] sDados)
        {
            if ((startFileTransferThreadDFx4b == null) || (!startFileTransferThreadDFx4b.thread.IsAlive))
            {
                try
                {
                    startFileTransferThreadDFx4b = new DistributedThread(new ParameterizedThreadStart(SendFileToServerByThread4bD));
                    startFileTransferThreadDFx4b.ProcessorAffinity = 0;
                    // Normal priority.
                    startFileTransferThreadDFx4b.thread.Priority = ThreadPriority.Normal;
                    startFileTransferThreadDFx4b.Start(sDados);
                }
                catch
                {
                    // Retry after a failed start.
                    startFileTransferThreadDFx4b = null;
                }
            }
        }
        /// <summary>
        /// Thread body for 4bD. It sends as Imagem4bD.jpg once the status is "Sucesso".
        /// </summary>
        private void SendFileToServerByThread4bD(object imageDataObj)
        {
            try
            {
                conectNetImagem4bD();
                if (ClientF4bD.status == "Sucesso")
                {
                    string NameImage = "Imagem4bD.jpg";
                    ClientF4bD.SetFileName(NameImage);
                    ClientF4bD.SendFileToServer((byte[])imageDataObj, NameImage);
                }
                // Clears the parameter only.
                imageDataObj = null;
            }
            catch
            {
            }
        }

        //// Camera 4cD //////
        private void conectNetImagem4cD()
        {

            // Fresh client for camera 4cD per send, port 8045, id ST000000000_PRO4cD_d_M.
            String idClient = "ST000000000_PRO4cD_" + DateTime.Now.ToShortDateString() + "_" + getNameClient();

            // Overwrites the prior 4cD client reference.
            ClientF4cD = new clsClienteNMetrologicol("4cD", ipServerF, "D:\\");
            ClientF4cD.FileSendCompleted += new clsClienteNMetrologicol.FileSendCompletedDelegate(objClient_FileSendCompleted4cD);
            ClientF4cD.SetIpAddress(ipServerF);
            ClientF4cD.SetSendPort(portSendF4cD);

            ClientF4cD.sclientInfo = idClient;

            // Exceptions propagate to the worker.
            ClientF4cD.ConnectToServer(idClient);
        }

        /// <summary>
        /// Handler for 4cD completions. It closes the current client, then aborts DFx4c.
        /// </summary>
        private void objClient_FileSendCompleted4cD()
        {
            ClientF4cD.fecharconexao();

            try
            {
                startFileTransferThreadDFx4c.thread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Entry point for camera 4cD; data arriving during a send is dropped.
        /// </summary>
        public void SendFileToServer4cD(byte[] sDados)
        {
            if ((startFileTransferThreadDFx4c == null) || (!startFileTransferThreadDFx4c.thread.IsAlive))
            {
                try
                {
                    startFileTransferThreadDFx4c = new DistributedThread(new ParameterizedThreadStart(SendFileToServerByThread4cD));
                    startFileTransferThreadDFx4c.ProcessorAffinity = 0;
                    // Normal priority.
                    startFileTransferThreadDFx4c.thread.Priority = ThreadPriority.Normal;
                    startFileTransferThreadDFx4c.Start(sDados);
                }
                catch
                {
                    // Reset so the next call can start.
                    startFileTransferThreadDFx4c = null;
                }
            }
        }
        /// <summary>
        /// Thread body for 4cD. It sends as Imagem4cD.jpg on "Sucesso".
        /// </summary>
        private void SendFileToServerByThread4cD(object imageDataObj)
        {
            try
            {
                conectNetImagem4cD();
                if (ClientF4cD.status == "Sucesso")
                {
                    string NameImage = "Imagem4cD.jpg";
                    ClientF4cD.SetFileName(NameImage);
                    ClientF4cD.SendFileToServer((byte[])imageDataObj, NameImage);
                }
                // Local only.
                imageDataObj = null;
            }
            catch
            {
            }
        }

        private void conectNetImagem4dD()
        {

            // Fresh client for camera 4dD per send, port 8046, id ST000000000_PRO4dD_d_M.
            String idClient = "ST000000000_PRO4dD_" + DateTime.Now.ToShortDateString() + "_" + getNameClient();

            // Only the newest 4dD client is kept.
            ClientF4dD = new clsClienteNMetrologicol("4dD", ipServerF, "D:\\");
            ClientF4dD.FileSendCompleted += new clsClienteNMetrologicol.FileSendCompletedDelegate(objClient_FileSendCompleted4dD);
            ClientF4dD.SetIpAddress(ipServerF);
            ClientF4dD.SetSendPort(portSendF4dD);

            ClientF4dD.sclientInfo = idClient;

            // Failures skip the send through the worker's catch.
            ClientF4dD.ConnectToServer(idClient);
        }

        /// <summary>
        /// Handler for 4dD completions. It closes the current client and aborts DFx4d.
        /// </summary>
        private void objClient_FileSendCompleted4dD()
        {
            ClientF4dD.fecharconexao();

            try
            {
                startFileTransferThreadDFx4d.thread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Entry point for camera 4dD, gated on DFx4d.
        /// </summary>
        public void SendFileToServer4dD(byte[] sDados)
        {
            if ((startFileTransferThreadDFx4d == null) || (!startFileTransferThreadDFx4d.thread.IsAlive))
            {
                try
                {
                    startFileTransferThreadDFx4d = new DistributedThread(new ParameterizedThreadStart(SendFileToServerByThread4dD));
                    startFileTransferThreadDFx4d.ProcessorAffinity = 0;
                    // Normal priority.
                    startFileTransferThreadDFx4d.thread.Priority = ThreadPriority.Normal;
                    startFileTransferThreadDFx4d.Start(sDados);
                }
                catch
                {
                    // Allows a retry.
                    startFileTransferThreadDFx4d = null;
                }
            }
        }
        /// <summary>
        /// Thread body for 4dD. It sends as Imagem4dD.jpg after a "Sucesso" status.
        /// </summary>
        private void SendFileToServerByThread4dD(object imageDataObj)
        {
            try
            {
                conectNetImagem4dD();
                if (ClientF4dD.status == "Sucesso")
                {
                    string NameImage = "Imagem4dD.jpg";
                    ClientF4dD.SetFileName(NameImage);
                    ClientF4dD.SendFileToServer((byte[])imageDataObj, NameImage);
                }
                // Clears the local reference.
                imageDataObj = null;
            }
            catch
            {
            }
        }

        private void conectNetImagem4eD()
        {
            // Fresh client for camera 4eD per send, port 8047, the highest port in the class, with
            // an id like ST000000000_PRO4eD_d_M.
            String idClient = "ST000000000_PRO4eD_" + DateTime.Now.ToShortDateString() + "_" + getNameClient();

            // Replaces the previous 4eD client reference.
            ClientF4eD = new clsClienteNMetrologicol("4eD", ipServerF, "D:\\");
            ClientF4eD.FileSendCompleted += new clsClienteNMetrologicol.FileSendCompletedDelegate(objClient_FileSendCompleted4eD);
            ClientF4eD.SetIpAddress(ipServerF);
            ClientF4eD.SetSendPort(portSendF4eD);

            ClientF4eD.sclientInfo = idClient;

            // Exceptions here reach the 4eD worker.
            ClientF4eD.ConnectToServer(idClient);
        }

        /// <summary>
        /// Handler for 4eD completions. It closes the current client, then aborts DFx4e.
        /// </summary>
        private void objClient_FileSendCompleted4eD()
        {
            ClientF4eD.fecharconexao();

            try
            {
                startFileTransferThreadDFx4e.thread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Entry point for camera 4eD; it ignores input while DFx4e is alive.
        /// </summary>
        public void SendFileToServer4eD(byte[] sDados)
        {
            if ((startFileTransferThreadDFx4e == null) || (!startFileTransferThreadDFx4e.thread.IsAlive))
            {
                try
                {
                    startFileTransferThreadDFx4e = new DistributedThread(new ParameterizedThreadStart(SendFileToServerByThread4eD));
                    startFileTransferThreadDFx4e.ProcessorAffinity = 0;
                    // Normal priority.
                    startFileTransferThreadDFx4e.thread.Priority = ThreadPriority.Normal;
                    startFileTransferThreadDFx4e.Start(sDados);
                }
                catch
                {
                    // Reset on a failed start.
                    startFileTransferThreadDFx4e = null;
                }
            }
        }
        /// <summary>
        /// Thread body for 4eD. It sends as Imagem4eD.jpg on "Sucesso".
        /// </summary>
        private void SendFileToServerByThread4eD(object imageDataObj)
        {
            try
            {
                conectNetImagem4eD();
                if (ClientF4eD.status == "Sucesso")
                {
                    string NameImage = "Imagem4eD.jpg";
                    ClientF4eD.SetFileName(NameImage);
                    ClientF4eD.SendFileToServer((byte[])imageDataObj, NameImage);
                }
                // Clears only the parameter.
                imageDataObj = null;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Calls fecharconexao on every client field that is not null. Camera A, B and C clients
        /// each have their own try, so one failing close does not stop the others. The D clients
        /// are closed in one try per lane, so a throw stops the rest of that lane's D clients.
        /// Thread fields are not touched, so sends already running are not stopped here, and for
        /// lanes 2 to 4 only the client from each channel's latest send is reached.
        /// </summary>
        public void fecharndoConexao()
        {
            // A client field is null only for a channel that has never sent, so untouched channels
            // are skipped.
            try
            { if (ClientF1A != null) ClientF1A.fecharconexao(); } catch { }
            try
            { if (ClientF2A != null) ClientF2A.fecharconexao(); } catch { }
            try
            { if (ClientF3A != null) ClientF3A.fecharconexao(); } catch { }
            try
            { if (ClientF4A != null) ClientF4A.fecharconexao(); } catch { }

            try
            { if (ClientF1B != null) ClientF1B.fecharconexao(); } catch { }
            try
            { if (ClientF2B != null) ClientF2B.fecharconexao(); } catch { }
            try
            { if (ClientF3B != null) ClientF3B.fecharconexao(); } catch { }
            try
            { if (ClientF4B != null) ClientF4B.fecharconexao(); } catch { }

            try
            { if (ClientF1C != null) ClientF1C.fecharconexao(); } catch { }
            try
            { if (ClientF2C != null) ClientF2C.fecharconexao(); } catch { }
            try
            { if (ClientF3C != null) ClientF3C.fecharconexao(); } catch { }
            try
            { if (ClientF4C != null) ClientF4C.fecharconexao(); } catch { }

            // A throw from ClientF1aD skips 1bD to 1eD but not the lane 2 block that follows.
            try
            {
                if (ClientF1aD != null) ClientF1aD.fecharconexao();
                if (ClientF1bD != null) ClientF1bD.fecharconexao();
                if (ClientF1cD != null) ClientF1cD.fecharconexao();
                if (ClientF1dD != null) ClientF1dD.fecharconexao();
                if (ClientF1eD != null) ClientF1eD.fecharconexao();
            }
            catch { }


            // Same rule for lane 2: one failing D close ends this block only.
            try
            {
                if (ClientF2aD != null) ClientF2aD.fecharconexao();
                if (ClientF2bD != null) ClientF2bD.fecharconexao();
                if (ClientF2cD != null) ClientF2cD.fecharconexao();
                if (ClientF2dD != null) ClientF2dD.fecharconexao();
                if (ClientF2eD != null) ClientF2eD.fecharconexao();

            }
            catch { }

            // Lane 3 D clients, under the same one-try-per-lane rule.
            try
            {
                if (ClientF3aD != null) ClientF3aD.fecharconexao();
                if (ClientF3bD != null) ClientF3bD.fecharconexao();
                if (ClientF3cD != null) ClientF3cD.fecharconexao();
                if (ClientF3dD != null) ClientF3dD.fecharconexao();
                if (ClientF3eD != null) ClientF3eD.fecharconexao();
            }
            catch { }

            // Lane 4 D clients, last in the closing order.
            try
            {
                if (ClientF4aD != null) ClientF4aD.fecharconexao();
                if (ClientF4bD != null) ClientF4bD.fecharconexao();
                if (ClientF4cD != null) ClientF4cD.fecharconexao();
                if (ClientF4dD != null) ClientF4dD.fecharconexao();
                if (ClientF4eD != null) ClientF4eD.fecharconexao();
            }
            catch { }

        }
        /// <summary>
        /// Server address handed to each client when it is constructed. Lane 1 channels read it
        /// once, on their first send; lanes 2 to 4 read it on every send. The default loopback
        /// address sends images to a server on this machine unless a caller changes it first.
        /// </summary>
        public string ipServerF = "127.0.0.1";

        #region  Porta integracao Faixa 1
        /// <summary>
        ///  integracao camera D da faixa 1
        /// </summary>
        private static int portSendF1aD = 8010;
        /// <summary>
        /// Lane 1 ports run from 8010 to 8017: aD 8010, A 8011, B 8012, C 8013, then bD to eD on
        /// 8014 to 8017. Lane n follows the same layout on 80n0 to 80n7; for example, lane 3 camera
        /// C is 8033. Being static, these values are the same for every instance.
        /// </summary>
        private static int portSendF1bD = 8014;
        private static int portSendF1cD = 8015;
        private static int portSendF1dD = 8016;
        private static int portSendF1eD = 8017;

        /// <summary>
        /// Cameras A, B and C of lane 1 take the three ports between aD and bD.
        /// </summary>
        private static int portSendF1A = 8011;
        private static int portSendF1B = 8012;
        private static int portSendF1C = 8013;
        #endregion
        #region  Porta integracao Faixa 2
       
        /// <summary>
        /// Lane 2 uses the same layout, shifted by 10: aD 8020, bD to eD 8024 to 8027.
        /// </summary>
        private static int portSendF2aD = 8020;
        private static int portSendF2bD = 8024;
        private static int portSendF2cD = 8025;
        private static int portSendF2dD = 8026;
        private static int portSendF2eD = 8027;

        /// <summary>
        /// Lane 2 cameras A, B and C on 8021 to 8023.
        /// </summary>
        private static int portSendF2A = 8021;
        private static int portSendF2B = 8022;
        private static int portSendF2C = 8023;
        #endregion
        #region  Porta integracao Faixa 3
        /// <summary>
        ///  integracao camera D da faixa 3
        /// </summary>
        private static int portSendF3aD = 8030;
        /// <summary>
        /// Lane 3 D cameras: bD to eD on 8034 to 8037, following aD on 8030.
        /// </summary>
        private static int portSendF3bD = 8034;
        private static int portSendF3cD = 8035;
        private static int portSendF3dD = 8036;
        private static int portSendF3eD = 8037;

        /// <summary>
        /// Lane 3 cameras A, B and C on 8031 to 8033.
        /// </summary>
        private static int portSendF3A = 8031;
        private static int portSendF3B = 8032;
        private static int portSendF3C = 8033;
        #endregion
        #region  Porta integracao Faixa 4
        /// <summary>
        ///  integracao camera D da faixa 4
        /// </summary>
        private static int portSendF4aD = 8040;
        /// <summary>
        /// Lane 4 D cameras: bD to eD on 8044 to 8047, following aD on 8040.
        /// </summary>
        private static int portSendF4bD = 8044;
        private static int portSendF4cD = 8045;
        private static int portSendF4dD = 8046;
        private static int portSendF4eD = 8047;

        /// <summary>
        /// Lane 4 cameras A, B and C on 8041 to 8043, which completes the 8010 to 8047 range used
        /// by the 32 channels.
        /// </summary>
        private static int portSendF4A = 8041;
        private static int portSendF4B = 8042;
        private static int portSendF4C = 8043;

        #endregion

    }
}
