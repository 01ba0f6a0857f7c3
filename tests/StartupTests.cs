using System.IO;
using Agilent.SA.LogicalLicenseInterfaces;
using Agilent.SA.Types;
using Agilent.SA.Utils;
using Keysight.SA.InstConfInterfaces;
using WlanHost;
using Xunit;

namespace WLAN.Tests
{
    public class StartupTests
    {
        [Fact]
        public void FullFamilyHasEveryMeasurementWithMonitorAsDefault()
        {
            InstrumentHost host = HostRun.Load(licences: new[] { WLANType.E80211abg, WLANType.WLS });
            Assert.Equal(new[] { "CHP", "OBW", "PST", "SEM", "SPUR", "PVT", "FLAT", "EVM", "WLS", "MON", "WAV" }, host.Measurements());
            Assert.Equal("MON", host.Application.CurrentMeasurement.Name);
            Assert.Equal(WLANRadioStandard.MODE_80211ag, host.Application.WlanModeSetupStateFactory.RadioStandard.Value);
        }

        [Fact]
        public void CgFamilyHasTheSmallerSetWithChannelPowerAsDefault()
        {
            InstrumentHost host = HostRun.Load(licences: new[] { WLANType.E80211ax, WLANType.D80211af },
                instrument: () => StandInInstrument.ProductFamily = ProductFamilyEnum.PathWave_X_Series_WLAN);
            Assert.Equal(new[] { "CHP", "OBW", "SEM", "PVT", "FLAT", "EVM", "ACLR", "WAV" }, host.Measurements());
            Assert.Equal("CHP", host.Application.CurrentMeasurement.Name);
        }

        [Theory]
        [InlineData(WLANRadioStandard.WLAN80211ah1M, new[] { WLANType.E80211ax, WLANType.D80211af, WLANType.E80211ah })]
        [InlineData(WLANRadioStandard.WLAN80211af6M, new[] { WLANType.E80211ax, WLANType.D80211af })]
        [InlineData(WLANRadioStandard.Std80211ax20M, new[] { WLANType.E80211ax, WLANType.E80211n })]
        public void DefaultRadioStandardFollowsTheLicenceOrder(WLANRadioStandard expected, WLANType[] licences)
        {
            InstrumentHost host = HostRun.Load(licences: licences);
            Assert.Equal(expected, host.Application.WlanModeSetupStateFactory.RadioStandard.Value);
        }

        [Fact]
        public void WithoutTheWlanLicenceTheHostRefusesTheMode()
        {
            StringWriter output = new StringWriter();
            Assert.Equal(1, new InstrumentHost().Run(new string[0], new StringReader(""), output));
            Assert.Contains("not licensed", output.ToString());
        }
    }
}
