/*
 * Checks the capture buffer's life cycle through the host. Storing fills the buffer and makes it
 * the data source. Releasing the mode's resources or closing the host disposes it. Saving to a
 * file and recalling it gives back the same samples, and closing the host clears the remote
 * connections. Each test loads its own host through HostRun.Load and drives it with SCPI lines,
 * menu keys or direct calls on the application.
 */
using System.IO;
using Agilent.SA.WLAN;
using Keysight.NativeMemory.Arrays;
using Keysight.SA.Data;
using WlanHost;
using Xunit;

namespace WLAN.Tests
{
    public class CaptureBufferTests
    {
        [Fact]
        public void StoringInEvmFillsTheBufferWhichIsThenTheDataSource()
        {
            InstrumentHost host = HostRun.Load("EVM");
            // A freshly loaded host starts with no valid buffer.
            Assert.False(host.Get<IBooleanParameter>("IsCaptureBufferValid").Value);
            host.Run(":FEED:DATA:STOR");
            Assert.True(host.Application.CaptureBuffer.Length > 0);
            Assert.True(host.Get<IBooleanParameter>("IsCaptureBufferValid").Value);
            Assert.Equal("CAPT", host.Run(":FEED:DATA CAPT", ":FEED:DATA?").Trim());

            // After switching to MON, the source is expected to read back INP with the DataSource
            // parameter disabled, even though a store is sent.
            host.Run(":CONF:MON", ":FEED:SOUR:STOR");
            Assert.Equal("INP", host.Run(":FEED:DATA?").Trim());
            Assert.False(host.Get<IEnumParameter>("DataSource").Enabled);
        }

        [Fact]
        public void TheBufferIsReleasedWithTheModesResources()
        {
            InstrumentHost host = HostRun.Load("PVT");
            host.Run(":FEED:DATA:STOR");
            // The buffer is held in a local before the release, so its disposal can still be
            // checked after the application drops its reference.
            SingleArray buffer = host.Application.CaptureBuffer;
            host.Application.ReleaseResources();
            Assert.True(buffer.IsDisposed);
            Assert.Null(host.Application.CaptureBuffer);

            host.Run(":FEED:DATA:STOR");
            buffer = host.Application.CaptureBuffer;
            host.Close();
            Assert.True(buffer.IsDisposed);
        }

        [Fact]
        public void EndingTheRemoteSessionReleasesTheRemoteConnections()
        {
            InstrumentHost host = HostRun.Load();
            // Connect on the Add Remote menu adds exactly one connection, which closing the host
            // must remove.
            host.Run("hardkey System", "key Remote Config", "key Add Remote", "key Connect");
            Assert.Single(host.Remote.Connections);
            host.Close();
            Assert.Empty(host.Remote.Connections);
        }

        [Fact]
        public void ExportThenImportGivesBackTheSamplesAndAValidBuffer()
        {
            string file = Path.Combine(Path.GetTempPath(), "wlan-capture-test.txt");
            File.Delete(file);
            InstrumentHost host = HostRun.Load("FLAT");
            host.Run(":FREQ:CENT 5.18 GHz", ":INIT", ":FEED:DATA:STOR");
            float[] stored = host.Application.CaptureBuffer.ToArray();

            host.Run("hardkey Save", "key Data", "file " + file, "key Capture Buffer");
            // Releasing and then updating the status makes IsCaptureBufferValid false, so the
            // later true can only come from the recall.
            host.Application.ReleaseResources();
            host.Application.UpdateStatusForCaptureBuffer();
            Assert.False(host.Get<IBooleanParameter>("IsCaptureBufferValid").Value);

            host.Run("hardkey Recall", "key Data", "file " + file, "key Capture Buffer");
            Assert.Equal(stored, host.Application.CaptureBuffer.ToArray());
            Assert.True(host.Get<IBooleanParameter>("IsCaptureBufferValid").Value);
            // The 5.18 GHz set before storing is expected back in the table in hertz, 5180000000.
            Assert.Equal("5180000000", host.Application.IQDataTable["CenterFrequency"]);
            Assert.Contains("-256", host.Run("file missing-capture.txt", "key Capture Buffer"));
        }
    }
}
