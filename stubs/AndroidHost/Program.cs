// Example host (stand-in for the phone's part, not part of the app): launches the app's MainLauncher
// activity on the Android stand-in and passes the user's typed commands, printing the screen after each.
using System;
using System.Threading;
using Android;

namespace AndroidHost
{
    public static class Program
    {
        const string Help = "commands: screen | tap ID [ROW] | type ID TEXT | select ID N | menu ID | refresh ID | dialog BUTTON-TEXT | back | quit";

        public static void Main()
        {
            var device = Device.Launch(typeof(TZAndroid.SplashActivity).Assembly);
            Console.WriteLine(Help);
            Console.Write(Settle(device));
            string line;
            while (!device.Closed && (line = Console.ReadLine()) != null)
            {
                var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                try
                {
                    switch (words[0])
                    {
                        case "screen": break;
                        case "tap":
                            if (!device.Tap(words[1], words.Length > 2 ? int.Parse(words[2]) : (int?)null)) Console.WriteLine("(the screen ignores touches while it works)");
                            break;
                        case "type": device.Type(words[1], words.Length > 2 ? words[2] : ""); break;
                        case "select": device.Select(words[1], int.Parse(words[2])); break;
                        case "menu": device.Menu(words[1]); break;
                        case "refresh": device.Refresh(words[1]); break;
                        case "dialog": device.Press(line.Trim().Substring(7)); break;
                        case "back": device.Back(); break;
                        case "quit": return;
                        default: Console.WriteLine(Help); continue;
                    }
                }
                catch (Exception e) when (!(e is OutOfMemoryException))
                {
                    Console.WriteLine("cannot do that here: " + e.Message);
                }
                Console.Write(Settle(device));
            }
        }

        /// <summary>
        /// Waits until the screen stops changing (the app's background work has shown its result).
        /// </summary>
        static string Settle(Device device)
        {
            var screen = "";
            var unchangedSince = DateTime.UtcNow;
            var end = DateTime.UtcNow.AddSeconds(20);
            while (DateTime.UtcNow < end && DateTime.UtcNow - unchangedSince < TimeSpan.FromMilliseconds(700))
            {
                Thread.Sleep(100);
                var now = device.Screen(false);
                if (now != screen)
                {
                    screen = now;
                    unchangedSince = DateTime.UtcNow;
                }
            }
            return device.Screen();
        }
    }
}
