/*
 * Starts the Python Ccard server script found under stubs/ before the first test of the "Ccard"
 * collection and stops it after the last one. The constructor makes sure the base directory ends
 * with a separator, reads the port from the ServiceBase URL in Config.xml, and launches the script
 * on that port. It then polls the port until a TCP connection succeeds, so tests only begin once
 * the server accepts connections.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace SoftPosNoRel.Tests
{
    /// <summary>
    /// Starts the stand-in Ccard server from stubs/ on the port of Config.xml's ServiceBase and
    /// stops it after the tests.
    /// </summary>
    public class CcardServerFixture : IDisposable
    {
        internal static string BaseDir = AppDomain.CurrentDomain.BaseDirectory;
        private readonly Process server;

        public CcardServerFixture()
        {
            // Under Mono the runner's AppDomain gives its base directory without the trailing
            // separator that the program's paths expect, as .NET Framework gives it.
            if (!BaseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                // Sets the domain's own setup object, not a copy, so the program's later reads of
                // the base directory also see the separator, and updates BaseDir with it.
                var setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AppDomain.CurrentDomain);
                setup.ApplicationBase = BaseDir = BaseDir + Path.DirectorySeparatorChar;
            }
            int port = new Uri(XDocument.Load(Path.Combine(BaseDir, "Config.xml")).Descendants("ServiceBase").First().Value).Port;
            string dir = BaseDir;
            // Walks up one parent directory at a time from the base directory until one holds
            // stubs/ccard_server.py.
            while (!File.Exists(Path.Combine(dir, "stubs", "ccard_server.py")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            // The script path is quoted so a directory with spaces stays one argument; the port is
            // passed as the second argument.
            server = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(dir, "stubs", "ccard_server.py") + "\" " + port)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // Up to 100 tries 100 ms apart, about ten seconds, returning as soon as one connection
            // opens.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                        return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException("the stand-in Ccard server did not start");
        }

        public void Dispose()
        {
            // WaitForExit makes Dispose return only once the process has ended, whether it was
            // killed here or had already exited.
            if (!server.HasExited)
                server.Kill();
            server.WaitForExit();
        }
    }

    /// <summary>
    /// xUnit gives every class marked [Collection("Ccard")] one shared fixture and runs their tests
    /// one after another, which these tests need because they share static PublicVariable state.
    /// </summary>
    [CollectionDefinition("Ccard")]
    public class CcardCollection : ICollectionFixture<CcardServerFixture>
    {
    }
}
