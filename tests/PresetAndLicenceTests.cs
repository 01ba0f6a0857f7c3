/*
 * Checks how modulation formats and guard intervals are refused for each standard, and how licence
 * changes affect which radio standards are accepted. SelectStandard opens a standard's setup menu
 * through the same key path a user presses, so later Mod Format keys act on that standard's
 * parameter. A refused value leaves the previous value in place and shows up either in the Run
 * output or in host.Messages.
 */
using Agilent.SA.LogicalLicenseInterfaces;
using Agilent.SA.Types;
using Agilent.SA.Utils;
using Keysight.SA.InstConfInterfaces;
using WlanHost;
using Xunit;

namespace WLAN.Tests
{
    public class PresetAndLicenceTests
    {
        /// <summary>
        /// Returns the combined output of the four presses, which callers scan for ERROR.
        /// </summary>
        private static string SelectStandard(InstrumentHost host, string family, string standard)
        {
            return host.Run("hardkey Mode Setup", "key Radio Std", "key " + family, "key " + standard);
        }

        [Fact]
        public void Qam1024IsRefusedFor80211ahAndTakenFor80211ax()
        {
            InstrumentHost host = HostRun.Load();
            SelectStandard(host, "802.11ah", "802.11ah 1 MHz");
            // 16QAM is chosen first so the refusal can be seen: ModFormatAH1 keeps QAM16, and the
            // output names QAM1024 as not valid.
            string output = host.Run("key Mod Format", "key 16QAM", "key Mod Format", "key 1024QAM");
            Assert.Contains("QAM1024 is not a valid value", output);
            Assert.Equal(WLAN11agnModFormat.QAM16, host.Value("ModFormatAH1"));

            SelectStandard(host, "802.11ax", "802.11ax 20 MHz");
            Assert.DoesNotContain("ERROR", host.Run("key Mod Format", "key 1024QAM"));
            Assert.Equal(WLAN11agnModFormat.QAM1024, host.Value("ModFormatAX20"));
        }

        [Theory]
        [InlineData(false, WLAN11agnModFormat.Auto)]
        [InlineData(true, WLAN11agnModFormat.QAM1024)]
        public void WlanProductFamiliesRefuse80211acQam1024WithoutDuplicateBurst(bool duplicateBurst, WLAN11agnModFormat expected)
        {
            // On the WLAN analyzer family, 1024QAM at 802.11ac 160 MHz is kept only with the
            // DuplicateBurst licence; without it, the format stays at Auto.
            WLANType[] licences = duplicateBurst
                ? new[] { WLANType.E80211abg, WLANType.E80211ac, WLANType.DuplicateBurst }
                : new[] { WLANType.E80211abg, WLANType.E80211ac };
            InstrumentHost host = HostRun.Load(licences: licences,
                instrument: () => StandInInstrument.ProductFamily = ProductFamilyEnum.PathWave_X_Series_WLAN_Analyzer);
            SelectStandard(host, "802.11ac", "802.11ac 160 MHz");
            host.Run("key Mod Format", "key 1024QAM");
            Assert.Equal(expected, host.Value("ModFormatAC160"));
        }

        [Fact]
        public void LegacyGuardIntervalsRefuseAutoAndFromSignal()
        {
            InstrumentHost host = HostRun.Load();
            var guard = host.Get<Keysight.SA.Data.IEnumParameter>("GuardIntervalAG");
            // Both values are refused, so the parameter stays at R1B4 and two errors are queued,
            // one of which names Auto.
            guard.Value = WLANGuardInterval.FromSignal;
            guard.Value = WLANGuardInterval.Auto;
            Assert.Equal(WLANGuardInterval.R1B4, guard.Value);
            Assert.Equal(2, host.Messages.Count);
            Assert.Contains("Auto is not a valid value", host.Messages.NextError() + host.Messages.NextError());
        }

        [Fact]
        public void LicenceChangeWhileRunningRefusesTheStandardsNoLongerLicensed()
        {
            InstrumentHost host = HostRun.Load();
            // 802.11ac is accepted under the default licences. Switching back to 802.11a/g/j/p
            // leaves a standard current that stays licensed after the licences shrink.
            Assert.DoesNotContain("ERROR", SelectStandard(host, "802.11ac", "802.11ac 20 MHz"));
            SelectStandard(host, "802.11a/b/g/j/p", "802.11a/g/j/p");

            // Replacing the licence set while the mode runs updates the family menu at once.
            host.Licenses.Install("WLAN", WLANType.E80211abg, WLANType.E80211ax);
            host.Run("hardkey Mode Setup", "key Radio Std");
            Assert.Equal(new[] { "802.11a/b/g/j/p", "802.11ax" }, Menus.Labels());

            var radioStd = host.Application.WlanModeSetupStateFactory.RadioStandard;
            // Setting an 802.11ac standard that is no longer licensed is undone to MODE_80211ag,
            // and a not-licensed error is queued.
            radioStd.Value = WLANRadioStandard.WLAN80211ac40M;
            Assert.Equal(WLANRadioStandard.MODE_80211ag, radioStd.Value);
            Assert.Contains("feature not licensed", host.Messages.NextError().ToLowerInvariant());
        }

        [Fact]
        public void LosingTheLicenceKeepsTheEntriesUntilTheNextPreset()
        {
            InstrumentHost host = HostRun.Load();
            // Once the whole WLAN licence is removed, 802.11ac can still be set directly, even
            // though the platform database already records the 11ac licence as false.
            host.Licenses.Remove("WLAN");
            var radioStd = host.Application.WlanModeSetupStateFactory.RadioStandard;
            radioStd.Value = WLANRadioStandard.WLAN80211ac40M;
            Assert.Equal(WLANRadioStandard.WLAN80211ac40M, radioStd.Value);
            Assert.Equal(false, ((System.Collections.Hashtable)host.Application.DataDictionary["PlatformDatabase"])["WLAN11acLicense"]);
        }
    }
}
