using System.Drawing;
using System.Windows.Forms;

namespace Com.CalvaZa.RemotePayment.EWalletPlugin
{
    /// <summary>
    /// The command images, one per command in the order the commands are added. The images are
    /// blank 16x16 placeholders.
    /// </summary>
    public class IconHolder
    {
        public ImageList imageList;

        public IconHolder()
        {
            imageList = new ImageList();
            imageList.ImageSize = new Size(16, 16);
            for (int i = 0; i < 7; i++)
            {
                imageList.Images.Add(new Bitmap(16, 16));
            }
        }
    }
}
