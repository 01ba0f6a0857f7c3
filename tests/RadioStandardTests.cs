/*
 * Covers the 80+80 MHz standards: where they put the centre frequency, and how they change EVM's
 * serializers and data source. It also covers the segment-spacing check in SEM and the settings
 * conflicts raised by bandwidth and input limits. Select writes the radio-standard parameter
 * directly, which skips the menus. Results are read back with frequency queries, Run output after
 * INIT, and the message queue.
 */
using Agilent.SA.Measurements.WlanEvm;
using Agilent.SA.Serialize;
using Agilent.SA.Types;
using Agilent.SA.Utils;
using Keysight.SA.Data;
using WlanHost;
using Xunit;

namespace WLAN.Tests
{
    public class RadioStandardTests
    {
        private static void Select(InstrumentHost host, WLANRadioStandard standard)
        {
            host.Application.WlanModeSetupStateFactory.RadioStandard.Value = standard;
        }

        [Fact]
        public void EightyPlusEightyMovesTheCentreToTheMiddleInChpAndRestoresItAfterwards()
        {
            InstrumentHost host = HostRun.Load("CHP");
            host.Run(":FREQ:CENT 2.437 GHz");
            Select(host, WLANRadioStandard.WLAN80211acTwo80M);
            // With 2.437 GHz set, choosing 80+80 in CHP reads back 5.37 GHz. Going back to plain
            // 80 MHz restores 2.437 GHz, so the earlier centre is kept while 80+80 is active.
            Assert.Equal("5370000000", host.Run(":FREQ:CENT?").Trim());
            Select(host, WLANRadioStandard.WLAN80211ac80M);
            Assert.Equal("2437000000", host.Run(":FREQ:CENT?").Trim());
        }

        [Fact]
        public void EightyPlusEightyPutsEvmOnTheHigherSegmentAndDropsItsRawCaptureSerializer()
        {
            InstrumentHost host = HostRun.Load("EVM");
            WlanEvmMeasurement evm = (WlanEvmMeasurement)host.Application.GetMeasurement("EVM");
            host.Run(":FREQ:CENT:SEGM1 5.7 GHz", ":FREQ:CENT:SEGM2 5.2 GHz");
            Select(host, WLANRadioStandard.Std80211axTwo80M);
            // Segment 1 at 5.7 GHz and segment 2 at 5.2 GHz give a centre of 5.7 GHz. That is the
            // higher segment, not the midpoint of 5.45 GHz.
            Assert.Equal("5700000000", host.Run(":FREQ:CENT?").Trim());
            Assert.False(evm.DataSerializers.Contains(DataContainerType.WlanMeasRawCapture));
            Assert.False(host.Get<IEnumParameter>("DataSource").Enabled);

            // Passing through 80 MHz to 40 MHz brings back the raw capture serializer, making two
            // serializers in all, and enables DataSource again.
            Select(host, WLANRadioStandard.Std80211ax80M);
            Select(host, WLANRadioStandard.Std80211ax40M);
            Assert.True(evm.DataSerializers.Contains(DataContainerType.WlanMeasRawCapture));
            Assert.Equal(2, evm.DataSerializers.Count);
            Assert.True(host.Get<IEnumParameter>("DataSource").Enabled);
        }

        [Fact]
        public void SegmentsTooFarApartPostTheCarrierSpacingErrorInSem()
        {
            InstrumentHost host = HostRun.Load("SEM");
            // The segments are 600 MHz apart, past the 565 MHz limit in the error. Moving segment
            // 2 to 5.29 GHz makes the gap 90 MHz, inside the 80 to 565 MHz range, so INIT no
            // longer reports spacing.
            host.Run(":FREQ:CENT:SEGM1 5.2 GHz", ":FREQ:CENT:SEGM2 5.8 GHz");
            Select(host, WLANRadioStandard.WLAN80211acTwo80M);
            Assert.Contains("Carrier Spacing should be between 80MHz and 565MHz", host.Messages.NextError());
            host.Run(":FREQ:CENT:SEGM2 5.29 GHz");
            Assert.DoesNotContain("Carrier Spacing", host.Run(":INIT"));
        }

        [Theory]
        [InlineData("OBW", WLANRadioStandard.WLAN80211acTwo80M, "Meas invalid with 802.11ac 80+80M radio std")]
        [InlineData("WAV", WLANRadioStandard.Std80211axTwo80M, "Meas invalid with 802.11ax 80+80M radio std")]
        public void MeasurementsThatCannotRunWith80Plus80PostAnError(string meas, WLANRadioStandard standard, string error)
        {
            // OBW under 802.11ac and WAV under 802.11ax refuse to run on INIT, each naming its own
            // standard.
            InstrumentHost host = HostRun.Load(meas);
            Select(host, standard);
            Assert.Contains(error, host.Run(":INIT"));
        }

        [Fact]
        public void TooNarrowAnInformationBandwidthOrASingleInputWith80Plus80PostsAConflict()
        {
            // A 40 MHz information bandwidth accepts 802.11ac 40 MHz quietly but queues -221 for
            // 80 MHz.
            InstrumentHost host = HostRun.Load("EVM", instrument: () => StandInInstrument.MaxInfoBW = 40e6);
            Select(host, WLANRadioStandard.WLAN80211ac40M);
            Assert.Equal(0, host.Messages.Count);
            Select(host, WLANRadioStandard.WLAN80211ac80M);
            Assert.Equal("-221,\"Settings conflict\"", host.Messages.NextError());

            host = HostRun.Load("EVM");
            Select(host, WLANRadioStandard.WLAN80211acTwo80M);
            Assert.Equal("-221,\"Settings conflict\"", host.Messages.NextError());
            // With the default bandwidth, 80+80 still queues the conflict; after InputPort is set
            // to Dual, INIT runs with no output.
            StandInInstrument.InputPort = SignalInput.Dual;
            Assert.Equal("", host.Run(":INIT"));
        }
    }
}
