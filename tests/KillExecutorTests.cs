/*
 * Runs the KillExecutor binary from the test output folder against an SSM_Executor process or a
 * plain listener on loopback port 7997. Each test sets up the target first, then waits for
 * KillExecutor to exit and checks its exit code, whether the target ended within a second, and
 * what reached the port.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace KillExecutor.Tests
{
    // One class, so that no two tests use port 7997 or SSM_Executor at the same time.
    public class KillExecutorTests
    {
        static int RunKillExecutor()
        {
            Process killExecutor = Process.Start(Path.Combine(AppContext.BaseDirectory, "KillExecutor"));
            killExecutor.WaitForExit();
            return killExecutor.ExitCode;
        }

        [Fact]
        public void ReleasesThenKillsTheExecutor()
        {
            ProcessStartInfo info = new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, "SSM_Executor"));
            info.RedirectStandardOutput = true;
            Process executor = Process.Start(info);
            // The stub prints this line only after its listener starts, so reading it ensures the
            // port is open before KillExecutor runs.
            executor.StandardOutput.ReadLine();

            Assert.Equal(0, RunKillExecutor());
            Assert.True(executor.WaitForExit(1000));
            Assert.Contains("/Release Executor", executor.StandardOutput.ReadToEnd());
        }

        [Fact]
        public void SendsNothingWhenNoExecutorRuns()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 7997);
            listener.Start();
            RunKillExecutor();
            // With no SSM_Executor process running, no connection may be queued; the exit code is
            // not checked here.
            Assert.False(listener.Pending());
            listener.Stop();
        }

        [Fact]
        public void KillsAnExecutorThatDoesNotListen()
        {
            string copy = Path.Combine(Directory.CreateTempSubdirectory().FullName, "SSM_Executor");
            // A sleep binary renamed SSM_Executor gives a matching process name that never opens
            // the port.
            File.Copy("/bin/sleep", copy);
            Process executor = Process.Start(copy, "60");

            Assert.Equal(0, RunKillExecutor());
            Assert.True(executor.WaitForExit(1000));
        }
    }
}
