// Device, the stand-in for the phone: the console around Phone: prints the screen, reads one command per line until quit or the end of input.
using System;
using Android.StandIn;

namespace Device
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var showLog = Array.IndexOf(args, "--log") >= 0 || Environment.GetEnvironmentVariable("DEVICE_LOG") == "1";
            if (showLog) DeviceLog.Written += (tag, message) => Console.Error.WriteLine("log " + tag + ": " + message);

            Phone phone;
            try
            {
                phone = new Phone();
            }
            catch (InvalidOperationException e)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }

            Console.Write(phone.Start());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var command = line.Trim();
                if (command == "quit" || command == "exit") break;
                if (command.Length == 0 || command.StartsWith("#", StringComparison.Ordinal)) continue;
                Console.WriteLine();
                Console.WriteLine("$ " + command);
                Console.Write(phone.Do(command));
            }
            return 0;
        }
    }
}
