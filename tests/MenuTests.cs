/*
 * Walks the Mode Setup menus with hardkey and key strings passed to Run, and checks the labels,
 * readbacks, titles and selections that Menus reports. Two things decide which keys appear. The
 * licences, given to HostRun.Load or changed later through host.Licenses, decide which
 * radio-standard families appear. The settings made in the instrument callback add extra keys such
 * as Global Settings. Pressing a standard key stores it in the WLANRadioStd parameter and opens
 * that standard's setup menu, whose keys write parameters specific to that standard.
 */
using Agilent.SA.LogicalLicenseInterfaces;
using Agilent.SA.Types;
using Agilent.SA.Utils;
using WlanHost;
using Xunit;

namespace WLAN.Tests
{
    public class MenuTests
    {
        [Fact]
        public void ModeSetupShowsTheStandardAndDetectionOnlyWithThe11axLicence()
        {
            InstrumentHost host = HostRun.Load("CHP");
            host.Run("hardkey Mode Setup");
            // The default load shows the detection key before Radio Std, has no Global Settings
            // key, and reads back 802.11a/g/j/p.
            Assert.Equal(new[] { "Radio Std Detection", "Radio Std" }, Menus.Labels());
            Assert.Equal("802.11a/g/j/p", Menus.Key("Radio Std").Readback);
            // In CHP the detection key returns a warning, yet the auto flag still reads true.
            Assert.Contains("Auto detection is not available for current measurement", host.Run("key Radio Std Detection"));
            Assert.True((bool)host.Value("WLANRadioStd Auto"));
            // With no current application, two presses of the detection key give no output, and
            // the flag reads true afterwards.
            host.Container.CurrentApplication = null;
            Assert.Equal("", host.Run("key Radio Std Detection", "key Radio Std Detection"));
            Assert.True((bool)host.Value("WLANRadioStd Auto"));

            // With only the 802.11abg licence, the detection key is gone; a non-standalone
            // instrument with PXIe sync adds Global Settings, which opens a menu of that title.
            host = HostRun.Load(licences: new[] { WLANType.E80211abg }, instrument: () =>
            {
                StandInInstrument.IsStandalone = false;
                StandInInstrument.SyncPXIeSupported = true;
            });
            host.Run("hardkey Mode Setup");
            Assert.Equal(new[] { "Radio Std", "Global Settings" }, Menus.Labels());
            host.Run("key Global Settings");
            Assert.Equal("Global Settings", Menus.Current.Title);
        }

        [Fact]
        public void TheRadioStandardMenuFollowsTheLicenceAndSelectsThroughTheFamilyMenus()
        {
            InstrumentHost host = HostRun.Load(licences: new[] { WLANType.E80211abg, WLANType.E80211ax });
            host.Run("hardkey Mode Setup", "key Radio Std");
            Assert.Equal(new[] { "802.11a/b/g/j/p", "802.11ax" }, Menus.Labels());
            // Installing the 802.11ah licence while the menu is open adds its family key at the
            // end, and the menu does not have to be reopened.
            host.Licenses.Install("WLAN", WLANType.E80211abg, WLANType.E80211ax, WLANType.E80211ah);
            Assert.Equal(new[] { "802.11a/b/g/j/p", "802.11ax", "802.11ah" }, Menus.Labels());

            host.Run("key 802.11ah");
            Assert.Equal("802.11ah", Menus.Current.Title);
            // The 4 MHz key both sets WLANRadioStd and opens its setup menu. Two returns are
            // therefore needed to get back to the family list, where 802.11ah is now the selected
            // key.
            host.Run("key 802.11ah 4 MHz");
            Assert.Equal(WLANRadioStandard.WLAN80211ah4M, host.Value("WLANRadioStd"));
            Assert.Equal("802.11ah 4 MHz Setup", Menus.Current.Title);
            host.Run("return", "return");
            Assert.True(Menus.Key("802.11ah").Selected);
            Assert.False(Menus.Key("802.11a/b/g/j/p").Selected);
            // Removing the WLAN licence leaves the list empty.
            host.Licenses.Remove("WLAN");
            Assert.Empty(Menus.Labels());
        }

        [Fact]
        public void The80211axSetupOffersTheHeKeysAnd80211agNone()
        {
            InstrumentHost host = HostRun.Load();
            host.Run("hardkey Mode Setup", "key Radio Std", "key 802.11ax", "key 802.11ax 40 MHz");
            // 802.11ax adds three HE keys after the two shared keys, and its Mod Format list
            // includes 1024QAM.
            Assert.Equal(new[] { "Mod Format", "SubCarrier Spacing", "HE SubCarrier Spacing", "HE Guard Interval", "HE-LTF Size" }, Menus.Labels());
            host.Run("key Mod Format");
            Assert.Contains("1024QAM", Menus.Labels());
            host.Run("return", "key HE Guard Interval");
            Assert.Equal(new[] { "Auto", "1/4", "1/8", "1/16", "From SIG Syms", "Other" }, Menus.Labels());
            // These choices land in the parameters of the 40 MHz variant, GuardIntervalAX40, and
            // in HeLtfSize.
            host.Run("key 1/16", "key HE-LTF Size", "key 4x");
            Assert.Equal(WLANGuardInterval.R1B16, host.Value("GuardIntervalAX40"));
            Assert.Equal(WlanHeLtfSize.Size4x, host.Value("HeLtfSize"));

            // The legacy setup has only three keys and a 312500 Hz spacing readback. Its formats
            // stop at 64QAM, and its guard intervals leave out Auto and From SIG Syms.
            host.Run("hardkey Mode Setup", "key Radio Std", "key 802.11a/b/g/j/p", "key 802.11a/g/j/p");
            Assert.Equal(new[] { "Mod Format", "SubCarrier Spacing", "Guard Interval" }, Menus.Labels());
            Assert.Equal("312500 Hz", Menus.Key("SubCarrier Spacing").Readback);
            host.Run("key Mod Format");
            Assert.Equal(new[] { "Auto Detect", "BPSK", "QPSK", "16QAM", "64QAM" }, Menus.Labels());
            host.Run("return", "key Guard Interval");
            Assert.Equal(new[] { "1/4", "1/8", "Other" }, Menus.Labels());
            host.Run("key Other");
            Assert.Equal(WLANGuardInterval.Other, host.Value("GuardIntervalAG"));
        }

        [Fact]
        public void The80211bgSetupSelectsItsModFormat()
        {
            InstrumentHost host = HostRun.Load();
            host.Run("hardkey Mode Setup", "key Radio Std", "key 802.11a/b/g/j/p", "key 802.11b/g");
            Assert.Equal("802.11b/g Setup", Menus.Current.Title);
            Assert.Equal("Auto Detect", Menus.Key("Mod Format").Readback);
            host.Run("key Mod Format");
            // The 802.11b/g setup starts at Auto Detect and offers nine formats. Picking one
            // returns to the setup menu and updates both ModFormatBG and the readback.
            Assert.Equal(9, Menus.Labels().Length);
            host.Run("key CCK 11.0Mbps");
            Assert.Equal(WLAN11bgModFormat.CCK11M, host.Value("ModFormatBG"));
            Assert.Equal("802.11b/g Setup", Menus.Current.Title);
            Assert.Equal("CCK 11.0Mbps", Menus.Key("Mod Format").Readback);
        }
    }
}
