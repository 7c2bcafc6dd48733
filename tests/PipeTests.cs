using System;
using System.IO;
using System.Threading;
using Logging;
using LogicNP.CryptoLogger;
using Xunit;

namespace Tests
{
    public class PipeTests
    {
        [Fact]
        public unsafe void PipeTargetEntriesReachThePipeServer()
        {
            string name = "pipe-test-" + Guid.NewGuid().ToString("N");
            IntPtr server = NativePipeMethods.CreateNamedPipe(NativePipeMethods.PipeNamePrefix + name, NativePipeMethods.DuplexAccess | 0x40000000, 0, 1, 4096, 4096, 0, IntPtr.Zero);
            Assert.NotEqual(NativePipeMethods.InvalidHandleValue, server);
            var connected = new ManualResetEvent(false);
            var overlapped = new NativeOverlapped { EventHandle = connected.SafeWaitHandle.DangerousGetHandle() };
            NativePipeMethods.ConnectNamedPipe(server, &overlapped);

            var logger = new Logger();
            ((PipeLogTarget)logger.Targets[0]).PipeName = name;
            logger.MainSession.LogMessage("through the pipe");
            Assert.True(connected.WaitOne(5000));

            var buffer = new byte[4096];
            int read;
            fixed (byte* p = buffer)
                Assert.NotEqual(0, NativePipeMethods.ReadFile(server, p, buffer.Length, out read, null));
            var entry = new LogEntry();
            entry.ReadBinary(new BinaryReader(new MemoryStream(buffer, 0, read)));
            Assert.Equal("through the pipe", entry.Title);
            logger.Dispose();
            NativePipeMethods.CloseHandle(server);
        }

        [Fact]
        public void MissingPipeServerIsReportedAsError()
        {
            var logger = new Logger();
            ((PipeLogTarget)logger.Targets[0]).PipeName = "no-server-" + Guid.NewGuid().ToString("N");
            Exception error = null;
            logger.Error += ex => error = ex;
            logger.MainSession.LogMessage("nobody listens");
            var targetError = Assert.IsType<LogTargetException>(error);
            Assert.IsType<PipeLogTarget>(targetError.LogTarget);
            Assert.Equal(2, Assert.IsType<IOException>(targetError.InnerException).HResult);
        }
    }
}
