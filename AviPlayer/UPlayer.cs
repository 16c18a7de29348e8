/*
 * Hosts a Windows Media Player control that fills this user control; callers play a video by path
 * or URL, then close it, which also deletes Temp.avi.
 */
using System.Windows.Forms;

namespace AviPlayer
{
    public partial class UPlayer : UserControl
    {
        public UPlayer()
        {
            InitializeComponent();
        }

        public void player(string sVideo)
        {
              AvuPalyer.URL = sVideo;
        }

        public void closevideo()
        {
            try
            {
                AvuPalyer.close();
                // Relative path, so it is resolved against the process's current working
                // directory.
                System.IO.File.Delete("Temp.avi");
            }
            catch
            {
            }
        }
    }
}
