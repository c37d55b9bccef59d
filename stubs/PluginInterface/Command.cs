// Stand-in for the Remote Payment program's plug-in interface assembly: the members the plug-ins use.
using System;

namespace Com.CalvaZa.RemotePayment.PluginInterface
{
    /// <summary>
    /// A command a plug-in adds to the host: where it is shown (main menu, tool bar, grid context
    /// menu), the image index in the plug-in's IconList, and the handler a click calls.
    /// </summary>
    public class Command
    {
        private string name;
        private EventHandler handler;
        private bool inMenu;
        private bool inToolbar;
        private bool inContextMenu;
        private int imageIndex;

        public Command(string name, EventHandler handler, bool inMenu, bool inToolbar, bool inContextMenu, int imageIndex)
        {
            this.name = name;
            this.handler = handler;
            this.inMenu = inMenu;
            this.inToolbar = inToolbar;
            this.inContextMenu = inContextMenu;
            this.imageIndex = imageIndex;
        }

        public string Name { get { return name; } }
        public EventHandler Handler { get { return handler; } }
        public bool InMenu { get { return inMenu; } }
        public bool InToolbar { get { return inToolbar; } }
        public bool InContextMenu { get { return inContextMenu; } }
        public int ImageIndex { get { return imageIndex; } }
    }
}
