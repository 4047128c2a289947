using System;
using System.IO;
using Device;
using Xunit;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Server;

namespace ZalmeRex.Tests
{
    /// <summary>
    /// The server stand-in on a free loopback port and the app on the phone stand-in, pointed at it
    /// </summary>
    public sealed class AppSession : IDisposable
    {
        public RunningServer Server { get; private set; }
        public Phone Phone { get; }
        public string Screen { get; private set; }

        public AppSession()
        {
            // Port 0 asks for any free port; the address actually bound is read back from
            // Server.Address.
            Server = ServerHost.Start("http://127.0.0.1:0");
            // A fresh directory per session, so tokens, drafts and the database never carry over
            // from another test.
            string deviceData = Directory.CreateTempSubdirectory("zalmerex-phone").FullName;
            // These variables are process-wide and are read when the app starts, so they must be
            // set before Phone.Start. Tests run one at a time (the assembly's CollectionBehavior),
            // so sessions cannot overwrite each other's values.
            Environment.SetEnvironmentVariable("ZALMEREX_SERVER_URL", Server.Address);
            Environment.SetEnvironmentVariable("ZALMEREX_DEVICE_DATA", deviceData);
            Phone = new Phone(typeof(MainActivity).Assembly);
            Screen = Phone.Start();
        }

        /// <summary>Runs the phone's commands one by one; the screen after the last</summary>
        public string Do(params string[] commands)
        {
            foreach (string command in commands)
            {
                Screen = Phone.Do(command);
            }
            // Crashes are checked once, after the whole batch.
            Assert.Empty(Phone.Crashes);
            return Screen;
        }

        /// <summary>From the intro or the login screen to the screen the login lands on</summary>
        public string LogIn(string userName = "demo", string password = "Demo@123")
        {
            // Any screen without the login button is taken to be the intro, which is paged to its
            // last page and left with Next.
            if (!Screen.Contains("btn_login"))
            {
                Do("select viewpager 3", "tap nextBtn");
            }
            return Do("type et_username " + userName, "type et_password " + password, "tap btn_login");
        }

        /// <summary>Ends the app as if its process were killed and starts it again; the first screen</summary>
        public string Restart()
        {
            // The same Phone is started again and the device data directory stays set, so anything
            // the app stored survives the restart.
            Phone.Dispose();
            Screen = Phone.Start();
            Assert.Empty(Phone.Crashes);
            return Screen;
        }

        /// <summary>Stops the server and starts it again on its address: it forgets its sessions, as when a session expires</summary>
        public void RestartServer()
        {
            Server.Dispose();
            // Server.Address is read from the old server before the new one is assigned. Reusing
            // that now-fixed address keeps the URL the app was given valid.
            Server = ServerHost.Start(Server.Address);
        }

        /// <summary>A small JPEG file the phone can offer when the app asks for a picture</summary>
        public static string ImageFile(string name)
        {
            string path = Path.Combine(Directory.CreateTempSubdirectory("zalmerex-files").FullName, name);
            File.WriteAllBytes(path, new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 0, 0x10, (byte)'J', (byte)'F', (byte)'I', (byte)'F', 0, 1, 1, 0, 0, 1, 0, 1, 0, 0, 0xFF, 0xD9 });
            return path;
        }

        public void Dispose()
        {
            // The app goes first, so it is never left running against a stopped server.
            Phone.Dispose();
            Server.Dispose();
        }
    }
}
