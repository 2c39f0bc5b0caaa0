/*
 * Starts the Cocoa app by initialising AppKit, then running its event loop.
 */
using AppKit;

namespace MacMBoxExport
{
    static class MainClass
    {
        static void Main(string[] args)
        {
            NSApplication.Init();
            NSApplication.Main(args);
        }
    }
}
