using System;
using System.IO;

namespace SpriteVortexDemo
{
    public static class Program
    {
        /// <summary>
        /// Plays every animation of the animations file named on the command line, or of the one
        /// shipped in content/ next to the program. A missing file ends with a message and exit
        /// code 1 before any window opens.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            string fileName = args.Length > 0
                ? args[0]
                : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "content", "animations.xml");

            if (!File.Exists(fileName))
            {
                Console.Error.WriteLine("Animations file not found: {0}", Path.GetFullPath(fileName));
                return 1;
            }

            using (DemoGame game = new DemoGame(fileName))
            {
                game.Run();
            }
            return 0;
        }
    }
}
