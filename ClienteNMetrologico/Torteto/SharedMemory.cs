using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Torteto.MMS
{
    /// <summary>
    /// A named block of memory shared by the supervisor and the lane processes. Each block is kept
    /// in a file named after it in the temp folder: an 8-byte write stamp followed by the block's
    /// data. Write copies at the start of the data and leaves the rest as it was, like a plain
    /// memory copy; getMem and ReceiveHandler give the whole block. A background thread watches
    /// the stamp and raises ReceiveHandler when another instance, in this process or another,
    /// has written the block.
    /// </summary>
    public class SharedMemory
    {
        public delegate void ReceiveDelegate(byte[] item);
        public event ReceiveDelegate ReceiveHandler;

        private const int       iCabecalho  = 8;
        private const int       iIntervalo  = 20;
        private static long     lContador   = 0;
        private static long     lProcesso   = (long)Process.GetCurrentProcess().Id << 32;

        private FileStream      fsMem;
        private int             iTamanho;
        private long            lMarca;
        private object          lockMem     = new object();
        private Thread          thMonitor;

        public SharedMemory(string name, uint size)
        {
            iTamanho = (int)size;
            string sArquivo = Path.Combine(Path.GetTempPath(), name);
            // No buffering, so every read sees what the other processes have written.
            fsMem = new FileStream(sArquivo, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            if (fsMem.Length < iCabecalho + iTamanho) fsMem.SetLength(iCabecalho + iTamanho);
            lMarca = lerMarca();

            thMonitor = new Thread(monitora);
            thMonitor.IsBackground = true;
            thMonitor.Name = "SharedMemory " + name;
            thMonitor.Start();
        }

        /// <summary>
        /// Copies the bytes at the start of the block, as many as fit, and changes the stamp so the
        /// other instances raise ReceiveHandler; this instance does not.
        /// </summary>
        public void Write(byte[] dados)
        {
            lock (lockMem)
            {
                fsMem.Seek(iCabecalho, SeekOrigin.Begin);
                fsMem.Write(dados, 0, Math.Min(dados.Length, iTamanho));
                // The stamp joins the process id and a counter, so no two writes leave the same one.
                lMarca = lProcesso | (uint)Interlocked.Increment(ref lContador);
                fsMem.Seek(0, SeekOrigin.Begin);
                fsMem.Write(BitConverter.GetBytes(lMarca), 0, iCabecalho);
                fsMem.Flush();
            }
        }

        public byte[] getMem(ref string erro)
        {
            try
            {
                lock (lockMem)
                {
                    return lerDados();
                }
            }
            catch (Exception ex)
            {
                erro = ex.Message;
                return null;
            }
        }

        private long lerMarca()
        {
            byte[] bMarca = new byte[iCabecalho];
            fsMem.Seek(0, SeekOrigin.Begin);
            lerTudo(bMarca);
            return BitConverter.ToInt64(bMarca, 0);
        }

        private byte[] lerDados()
        {
            byte[] bDados = new byte[iTamanho];
            fsMem.Seek(iCabecalho, SeekOrigin.Begin);
            lerTudo(bDados);
            return bDados;
        }

        private void lerTudo(byte[] buffer)
        {
            int iLido = 0;
            while (iLido < buffer.Length)
            {
                int n = fsMem.Read(buffer, iLido, buffer.Length - iLido);
                if (n <= 0) break;
                iLido += n;
            }
        }

        private void monitora()
        {
            while (true)
            {
                try
                {
                    Thread.Sleep(iIntervalo);
                    byte[] item = null;
                    lock (lockMem)
                    {
                        long lAtual = lerMarca();
                        if (lAtual != lMarca)
                        {
                            lMarca = lAtual;
                            if (ReceiveHandler != null) item = lerDados();
                        }
                    }
                    if (item != null)
                    {
                        ReceiveDelegate handler = ReceiveHandler;
                        if (handler != null) handler(item);
                    }
                }
                catch
                {
                }
            }
        }
    }
}
