// Stand-in for the Remote Payment program's plug-in interface assembly: the members the plug-ins use.
using System.Collections;
using System.Windows.Forms;

namespace Com.CalvaZa.RemotePayment.PluginInterface
{
    /// <summary>
    /// A plug-in: its name, the commands it adds to the host and the images those commands use.
    /// </summary>
    public interface IPlugin
    {
        string Name { get; }
        ArrayList Commands { get; }
        IPluginHost Host { get; set; }
        ImageList IconList { get; }
    }
}
