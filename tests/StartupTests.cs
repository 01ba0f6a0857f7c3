/*
 * Checks what the mode offers right after loading. This covers the measurement list and default
 * measurement for each product family and set of options, the preset values, the default radio
 * standard chosen from the licences, and the entry point that reads typed lines. The
 * StandInInstrument settings made in the instrument callback shape what the loaded mode offers.
 * Two tests build InstrumentHost directly and call the Run overload that takes arguments, a reader
 * and a writer and returns an exit code.
 */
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
            // With the WLS licence, the list holds eleven measurements, the mode starts in MON,
            // and the dependency resolver has two entries.
            Assert.Equal(new[] { "CHP", "OBW", "PST", "SEM", "SPUR", "PVT", "FLAT", "EVM", "WLS", "MON", "WAV" }, host.Measurements());
            Assert.Equal("MON", host.Application.CurrentMeasurement.Name);
            Assert.Equal(WLANRadioStandard.MODE_80211ag, host.Application.WlanModeSetupStateFactory.RadioStandard.Value);
            Assert.Equal(false, host.Value("Electrical Atten State"));
            Assert.Equal(PreAdjustAttenMethod.Auto, host.Value("Pre-Adjust Atten"));
            Assert.Equal(false, host.Value("RF Input Range"));
            Assert.Equal(MicrowavePathEnum.PreselectedPeak, host.Value("Microwave Path Control"));
            Assert.Equal(true, host.Value("Microwave Preselector Bypass BWC"));
            Assert.Equal(2412e6, host.Value("Center Frequency"));
            Assert.Equal(2, host.Application.DependencyResolver.Infos.Count);
        }

        [Fact]
        public void MicrowavePathControlAndBothCorrectionsChangeTheDefaults()
        {
            InstrumentHost host = HostRun.Load(instrument: () =>
            {
                StandInInstrument.MicrowavePathControlSupported = true;
                StandInInstrument.MPAdapterAmpcorSupported = true;
            });
            // Microwave path control moves the default path to bypassing the third converter and
            // turns bypass BWC off. With both options the resolver has four entries instead of
            // two, and WLS is not listed.
            Assert.Equal(MicrowavePathEnum.ByPassThirdConverter, host.Value("Microwave Path Control"));
            Assert.Equal(false, host.Value("Microwave Preselector Bypass BWC"));
            Assert.Equal(4, host.Application.DependencyResolver.Infos.Count);
            Assert.DoesNotContain("WLS", host.Measurements());
        }

        [Fact]
        public void CxaOutsideStandaloneWithMimoOutputsAddsCcdfMonitorAndMimoEvm()
        {
            InstrumentHost host = HostRun.Load(instrument: () =>
            {
                StandInInstrument.ProductFamily = ProductFamilyEnum.CXA_Signal_Analyzer;
                StandInInstrument.IsStandalone = false;
                StandInInstrument.TrueMimoDutOutputs = 2;
            });
            // A CXA that is not standalone and has two MIMO outputs adds ACLR and EVMM, while SPUR
            // and WLS are absent.
            Assert.Equal(new[] { "CHP", "OBW", "PST", "SEM", "PVT", "FLAT", "EVM", "ACLR", "EVMM", "MON", "WAV" }, host.Measurements());
        }

        [Fact]
        public void ThePublicEntryRunsTypedLinesAgainstTheMode()
        {
            // The reset comes first because this test builds the host itself.
            StandInInstrument.Reset();
            InstrumentHost host = new InstrumentHost();
            host.Licenses.Install("WLAN", HostRun.AllStandards);
            StringWriter output = new StringWriter();
            // The exit code is 0, and the output lines come in this order. First the measurement
            // list and current measurement, then EVM for CONFigure?. The undefined EVMM header is
            // reported as an ERROR line. The queue is then read twice, giving the stored -113 and
            // then no error.
            Assert.Equal(0, host.Run(new[] { "EVM" }, new StringReader(":CONFigure?\n:CONFigure:EVMM\n:SYSTem:ERRor?\n:SYST:ERR?\n"), output));
            Assert.Equal(new[] { "Measurements: CHP, OBW, PST, SEM, SPUR, PVT, FLAT, EVM, MON, WAV", "Current measurement: EVM", "EVM",
                "ERROR: -113,\"Undefined header\"", "-113,\"Undefined header\"", "0,\"No error\"" },
                output.ToString().TrimEnd().Split('\n'));
        }

        [Fact]
        public void CgFamilyHasTheSmallerSetWithChannelPowerAsDefault()
        {
            // The PathWave WLAN family offers eight measurements and defaults to CHP.
            InstrumentHost host = HostRun.Load(licences: new[] { WLANType.E80211ax, WLANType.D80211af },
                instrument: () => StandInInstrument.ProductFamily = ProductFamilyEnum.PathWave_X_Series_WLAN);
            Assert.Equal(new[] { "CHP", "OBW", "SEM", "PVT", "FLAT", "EVM", "ACLR", "WAV" }, host.Measurements());
            Assert.Equal("CHP", host.Application.CurrentMeasurement.Name);
        }

        /// <summary>
        /// When 802.11ah is licensed, its 1 MHz standard becomes the default. Otherwise 802.11af is
        /// chosen when present, and 802.11ax with 802.11n gives 802.11ax 20 MHz.
        /// </summary>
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
            // With no licences installed, Run returns 1 and writes a not-licensed message.
            Assert.Equal(1, new InstrumentHost().Run(new string[0], new StringReader(""), output));
            Assert.Contains("not licensed", output.ToString());
        }
    }
}
