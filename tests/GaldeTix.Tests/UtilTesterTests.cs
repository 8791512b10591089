/*
 * Runs the built UtilTester.exe under mono and expects exit code 0 with nothing written to
 * standard output or standard error.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

namespace GaldeTix.Tests
{
    public class UtilTesterTests
    {
        [Fact]
        public void StartsBuildsTheStatusesAndExitsQuietly()
        {
            string exe = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "UtilTester.exe");
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            using (Process process = Process.Start(start))
            {
                // Both redirected streams are read to their end before WaitForExit.
                string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit();
                Assert.Equal("", output);
                Assert.Equal(0, process.ExitCode);
            }
        }
    }
}
