using System.Threading;

namespace DistributedTh
{
    /// <summary>
    /// A thread with a processor affinity setting. ProcessorAffinity 0 means any processor; the
    /// value is kept but not applied here, so the system places the thread.
    /// </summary>
    public class DistributedThread
    {
        public Thread thread;

        public int ProcessorAffinity { get; set; }

        public DistributedThread(ParameterizedThreadStart threadStart)
        {
            thread = new Thread(threadStart);
        }

        public void Start(object parameter)
        {
            thread.Start(parameter);
        }
    }
}
