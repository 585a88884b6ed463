using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using MELDERIX_RS232;
using Xunit;

namespace Tests
{
    /// <summary>
    /// RS232COMM talking to the HF25 stand-in (stubs/HF25/hf25sim.py) over a pseudo-terminal,
    /// the way WindowUtility's SendCommandToHF25 does.
    /// </summary>
    public class RS232Tests : IDisposable
    {
        private readonly Process _hf25;
        private readonly string _link = "/tmp/HF25-test-" + Guid.NewGuid().ToString("N");
        private readonly string _settings = Path.GetTempFileName();

        public RS232Tests()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the output folder until it reaches the folder that holds stubs/HF25.
            while (!File.Exists(Path.Combine(dir, "stubs", "HF25", "hf25sim.py")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            _hf25 = Process.Start(new ProcessStartInfo("python3", "-u \"" + Path.Combine(dir, "stubs", "HF25", "hf25sim.py") + "\" " + _link)
            { UseShellExecute = false, RedirectStandardOutput = true });
            // Blocks until that line arrives, so the link exists before any test opens it.
            _hf25.StandardOutput.ReadLine();    // the stand-in prints its port once the link is made
            WriteSettings(_link);
        }

        public void Dispose()
        {
            _hf25.Kill();
            _hf25.WaitForExit();
            File.Delete(_link);
            File.Delete(_settings);
        }

        private void WriteSettings(string portName)
        {
            // The port at 9600 baud, 8 data bits, no parity and one stop bit, under an HF25
            // element.
            File.WriteAllText(_settings, "<?xml version=\"1.0\" standalone=\"yes\"?>\n<DocumentElement>\n  <HF25>\n"
                + "    <PortName>" + portName + "</PortName>\n    <BaudRate>9600</BaudRate>\n    <Parity>None</Parity>\n"
                + "    <DataBits>8</DataBits>\n    <StopBits>One</StopBits>\n  </HF25>\n</DocumentElement>\n");
        }

        // As SendCommandToHF25: "#01 " prefix, "\r\n\n" unless the command holds "\r\n", poll, read, clear.
        private static string Command(RS232COMM comm, string command)
        {
            comm.Send("#01 " + (command.Contains("\r\n") ? command : command + "\r\n\n"));
            // Polls every 10 ms and fails the test once about 2 s have passed without IsBufferEnd.
            for (int wait = 0; !comm.IsBufferEnd; wait += 10)
            {
                Assert.True(wait < 2000, "no reply to " + command);
                Thread.Sleep(10);
            }
            string reply = comm.RespondStatus;
            comm.RespondStatus = string.Empty;
            return reply;
        }

        private static string ScheduleSet(int up1, int weld1)
        {
            // The text already holds "\r\n", so Command sends it without adding a terminator.
            // ScheduleSet(20, 30) sets UP1 20 and WELD1 30; every other field is fixed.
            return string.Format("SCHEDULE SET \nUP1 {0}\r\nDOWN1 5\r\nENG1 2\r\nWELD1 {1}\r\nFEEDBACK1 KA\r\nUP2 0\r\nDOWN2 0\r\nENG2 0\r\n"
                + "WELD2 0\r\nFEEDBACK2 KA\r\nCOOL 0\r\nHOLD 0\r\nSQUEEZE 0\r\n", up1, weld1);
        }

        [Fact]
        public void SyncIsAnsweredAndSchedulesAreKeptPerSlot()
        {
            // The settings are loaded through a static call before the port object is constructed.
            Assert.True(RS232COMM.InitializeRS232Comm(_settings));
            RS232COMM comm = new RS232COMM();
            Assert.True(comm.Open());
            Assert.True(comm.Online);
            try
            {
                Assert.Equal("#1 SYNC", Command(comm, "SYNC"));

                foreach (int slot in new[] { 1, 2 })
                {
                    Assert.Equal("#1 LOAD " + slot, Command(comm, "LOAD " + slot));
                    Assert.Contains("#1", Command(comm, "STATE RUN "));
                    // Slot 1 gets UP1 10 and WELD1 15; slot 2 gets 20 and 30.
                    Assert.Equal("#1 SCHEDULE SET", Command(comm, ScheduleSet(10 * slot, 15 * slot)));
                }

                Command(comm, "LOAD 1");
                // Loading slot 1 again returns slot 1's values, so the second slot's SCHEDULE SET
                // did not overwrite the first.
                Assert.Equal("#1 SCHEDULE UP1 10 DOWN1 5 ENG1 2 WELD1 15 FEEDBACK1 KA UP2 0 DOWN2 0 ENG2 0 WELD2 0 FEEDBACK2 KA COOL 0 HOLD 0 SQUEEZE 0",
                    Command(comm, "SCHEDULE GET"));
                Command(comm, "LOAD 2");
                Assert.StartsWith("#1 SCHEDULE UP1 20 DOWN1 5 ENG1 2 WELD1 30 ", Command(comm, "SCHEDULE GET"));
            }
            finally
            {
                comm.Close();
                // Close also clears Online.
                Assert.False(comm.Online);
                comm.Dispose();
            }
        }

        [Fact]
        public void BadSettingsOrMissingPortFail()
        {
            // A settings file with no PortName fails to load, and so does a path to a file that
            // doesn't exist.
            File.WriteAllText(_settings, "<DocumentElement><HF25><BaudRate>9600</BaudRate></HF25></DocumentElement>");
            Assert.False(RS232COMM.InitializeRS232Comm(_settings));
            Assert.False(RS232COMM.InitializeRS232Comm(_settings + ".missing"));

            WriteSettings(_link + "-none");
            // The settings file is well formed but names a port that doesn't exist, so loading
            // succeeds and only Open fails.
            Assert.True(RS232COMM.InitializeRS232Comm(_settings));
            RS232COMM comm = new RS232COMM();
            Assert.False(comm.Open());
            Assert.False(comm.Online);
        }
    }
}
