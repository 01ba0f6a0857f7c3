/*
 * Exercises measurement switching, the checks run on each measurement, and which gain and
 * correction settings can be edited between Start and Stop. Each test builds its own
 * InstrumentHost with HostRun.Load. It then drives the host in two ways: with SCPI or key strings
 * passed to Run, whose returned text carries any error numbers, or by setting parameters fetched
 * with Get. State is read back through queries, Value and the Messages queue.
 */
using Agilent.SA.Types;
using Agilent.SA.Utils;
using Keysight.SA.Data;
using WlanHost;
using Xunit;

namespace WLAN.Tests
{
    public class MeasurementTests
    {
        [Fact]
        public void SwitchingSetsTheClimitsFlagAndForcesInputsOutsideIqMeasurements()
        {
            InstrumentHost host = HostRun.Load("EVM");
            host.Run(":FEED:DATA CAPT");
            // The flag is cleared first, so the later answer of 1 shows that the switch to CHP set
            // it.
            host.Get<IBooleanParameter>("Calculate Climits Fail").Value = false;
            host.Run(":CONF:CHP");
            Assert.Equal("1", host.Run(":CALC:CLIM:FAIL?").Trim());
            // After leaving EVM, the feed reads back INP, and asking for CAPT again is refused
            // with -221.
            Assert.Equal("INP", host.Run(":FEED:DATA?").Trim());
            Assert.Contains("-221", host.Run(":FEED:DATA CAPT"));
            // PVT accepts the capture source, unlike CHP above.
            host.Run(":CONF:PVT", ":FEED:SOUR CAPT");
            Assert.Equal("CAPT", host.Run(":FEED:SOUR?").Trim());
        }

        [Fact]
        public void AutoDetectionWarnsOnSwitchingToAMeasurementThatCannotDetect()
        {
            InstrumentHost host = HostRun.Load("EVM");
            // The auto flag is on before either switch: FLAT keeps it quietly, while SEM returns
            // the warning text.
            host.Get<IBooleanParameter>("WLANRadioStd Auto").Value = true;
            Assert.DoesNotContain("auto detection", host.Run(":CONF:FLAT"));
            Assert.Contains("Radio std auto detection is not available for current measurement", host.Run(":CONF:SEM"));
        }

        [Fact]
        public void EachMeasurementRunsTheChecksAgain()
        {
            // The instrument allows only 80 MHz of information bandwidth, so setting the 160 MHz
            // 802.11ax standard queues one message at once, and INIT reports -221 again.
            InstrumentHost host = HostRun.Load("PVT", instrument: () => StandInInstrument.MaxInfoBW = 80e6);
            host.Application.WlanModeSetupStateFactory.RadioStandard.Value = WLANRadioStandard.Std80211ax160M;
            Assert.Equal(1, host.Messages.Count);
            Assert.Contains("-221", host.Run(":INIT"));
            // The refused run still counts as one run, and the same standard then runs in CHP with
            // no output.
            Assert.Equal(1, host.Application.MeasurementsRun);
            Assert.Equal("", host.Run(":CONF:CHP", ":INIT"));
        }

        [Fact]
        public void StartKeepsOnlyThePreampGainAndCorrectionsEditableUntilStop()
        {
            InstrumentHost host = HostRun.Load(instrument: () => StandInInstrument.MPAdapterAmpcorSupported = true);
            // With the mode running, only the preamp gain is editable, and both gain selections
            // read Preamp.
            Assert.True(host.Get<IDoubleParameter>("ExtGainPreampDb").Enabled);
            Assert.False(host.Get<IDoubleParameter>("ExtGainMsDb").Enabled);
            Assert.False(host.Get<IDoubleParameter>("ExtGainBtsLossDb").Enabled);
            Assert.Equal(ExtGain.Preamp, host.Value("ExternalGainValueSelection"));
            Assert.Equal(ExtGain.Preamp, host.Value("ExtGainEnum"));
            Assert.True(host.Get<IBooleanParameter>("AmpcorApplyCorrections").Enabled);
            Assert.True(host.Get<IBooleanParameter>("MPAdapterAmpcorApplyCorrections").Enabled);
            Assert.True(host.Get<IBooleanParameterArray>("MPAdapterAmpcorState")[3].Enabled);

            // Stop disables the correction switches and the per-path states, and changing the
            // radio standard while stopped queues no message.
            host.Application.Stop();
            Assert.False(host.Get<IBooleanParameter>("AmpcorApplyCorrections").Enabled);
            Assert.False(host.Get<IBooleanParameter>("MPAdapterAmpcorApplyCorrections").Enabled);
            Assert.False(host.Get<IBooleanParameterArray>("MPAdapterAmpcorState")[0].Enabled);
            host.Application.WlanModeSetupStateFactory.RadioStandard.Value = WLANRadioStandard.WLAN80211acTwo80M;
            Assert.Equal(0, host.Messages.Count);

            // BTS chosen while stopped does not survive Start, which puts the selection back to
            // Preamp and enables the correction states again.
            host.Get<IEnumParameter>("ExtGainEnum").Value = ExtGain.BTS;
            host.Application.Start();
            Assert.Equal(ExtGain.Preamp, host.Value("ExtGainEnum"));
            Assert.True(host.Get<IBooleanParameterArray>("AmpcorState")[1].Enabled);
        }
    }
}
