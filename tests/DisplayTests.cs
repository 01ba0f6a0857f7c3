/*
 * Checks what the mode puts on the host's display and menus. It covers one view per measurement
 * with the active view following :CONF, the export and import panels registered with save and
 * recall, and the ACLR view that depends on the 802.11af licence. It also covers the Input/Output
 * data source key, the remote configuration view swapping in and out, and the OBW Input/Output and
 * trigger menus that follow StandInInstrument's corrections and LO sweep settings.
 */
using System.Linq;
using Agilent.SA.Application;
using Agilent.SA.Application.Controls;
using Agilent.SA.LogicalLicenseInterfaces;
using Agilent.SA.Utils;
using Agilent.SA.WLAN;
using Keysight.SA.InstConfInterfaces;
using WlanHost;
using Xunit;

namespace WLAN.Tests
{
    public class DisplayTests
    {
        [Fact]
        public void EachMeasurementHasAViewAndTheSaveRecallPanelsAreRegistered()
        {
            InstrumentHost host = HostRun.Load("EVM");
            Assert.Equal(host.Application.Measurements.Count, host.Display.Views.Count);
            Assert.Equal("EVM", host.Display.ActiveMeasurementView.Measurement.Name);
            Assert.IsType<WlanExportPanel>(host.SaveRecall.GetPanel(SaveRecallPanelType.Export, "WLAN"));
            Assert.IsType<WlanImportPanel>(host.SaveRecall.GetPanel(SaveRecallPanelType.Import, "WLAN"));
            // The host's RecallPanel sets "(From File)" on the state key and leaves Trace Update
            // visible, so these asserts check that loading changed both.
            RecallPanel recall = (RecallPanel)PanelBase.AppPanelProvider[typeof(RecallPanel)];
            Assert.False(recall.TraceUpdateButton.Visible);
            Assert.Equal("", recall.StateButton.SupplementalText);
            host.Run(":CONF:SEM");
            Assert.Equal("SEM", host.Display.ActiveMeasurementView.Measurement.Name);
        }

        [Theory]
        [InlineData(true, 10)]
        [InlineData(false, 9)]
        public void TheAclrViewNeedsThe80211afLicence(bool af, int views)
        {
            InstrumentHost host = HostRun.Load(licences: af ? new[] { WLANType.E80211abg, WLANType.D80211af } : new[] { WLANType.E80211abg },
                instrument: () =>
                {
                    // With the CXA family set, the count is 9 views without the 802.11af licence
                    // and 10 with it, and the one extra view is ACLR.
                    StandInInstrument.ProductFamily = ProductFamilyEnum.CXA_Signal_Analyzer;
                });
            Assert.Equal(views, host.Display.Views.Count);
            Assert.Equal(af, host.Display.Views.Any(v => v.Measurement.Name == "ACLR"));
        }

        [Fact]
        public void TheDataSourceKeyReadsTheSourceAndOpensTheDataSourcePanel()
        {
            InstrumentHost host = HostRun.Load("EVM");
            host.Run("hardkey Input/Output");
            Assert.Equal("Inputs", Menus.Key("Data Source").SupplementalText);
            // Selecting Capture Buffer alone only sets the source to CAPT; the supplemental text
            // reads "Capture Buffer" only once a store has filled the buffer.
            host.Run("key Data Source", "key Capture Buffer");
            Assert.Equal("WlanDataSourcePanel", Menus.Current.MenuName);
            Assert.Equal("CAPT", host.Run(":FEED:DATA?").Trim());
            host.Run("key Current Meas To Capture Buffer");
            Assert.NotNull(host.Application.CaptureBuffer);
            host.Run("hardkey Input/Output");
            Assert.Equal("Capture Buffer", Menus.Key("Data Source").SupplementalText);

            // CHP is expected to refuse the capture buffer as its source: choosing it prints error
            // -221 and leaves Inputs selected.
            host.Run(":CONF:CHP", "hardkey Input/Output", "key Data Source");
            Assert.Contains("-221", host.Run("key Capture Buffer"));
            Assert.True(Menus.Key("Inputs").Selected);
        }

        [Fact]
        public void TheRemoteConfigurationViewSwapsInAndOut()
        {
            InstrumentHost host = HostRun.Load("CHP");
            MeasurementViewContainer view = (MeasurementViewContainer)host.Display.ActiveMeasurementView;
            IResultsView results = view.CurrentView;
            host.Run("hardkey System", "key Remote Config");
            Assert.IsType<RemoteConfigView>(view.CurrentView);
            host.Run("key Add Remote");
            Assert.IsType<RemoteConfigView>(view.CurrentView);
            // Mode Setup is expected to restore the very results view object that was on show
            // before Remote Config.
            host.Run("hardkey Mode Setup");
            Assert.Same(results, view.CurrentView);
            Assert.Equal("Mode Setup", Menus.Current.Title);

            // Changing measurement while the remote view is on show leaves the old container back
            // on its results, and the new container does not show the remote view.
            host.Run("hardkey System", "key Remote Config", ":CONF:OBW");
            Assert.Same(results, view.CurrentView);
            Assert.IsNotType<RemoteConfigView>(((MeasurementViewContainer)host.Display.ActiveMeasurementView).CurrentView);
        }

        [Theory]
        [InlineData(true, "Corrections,Freq Ref In,Correction Tables,Output Config,External Gain", "Freq Ref In,Output Config")]
        [InlineData(false, "Corrections,Correction Tables,Output Config,External Gain", "Corrections,Correction Tables,Output Config")]
        public void TheObwInputOutputKeysFollowTheCorrectionsSupport(bool ampcor, string shown, string disabled)
        {
            InstrumentHost host = HostRun.Load("OBW", instrument: () => StandInInstrument.AmpcorSupported = ampcor);
            host.Run("hardkey Input/Output");
            // Only the first six keys are checked, because IOPanelInfo builds six labelled keys
            // before the hidden Data Source key. For example, with ampcor false, Input Port and
            // Freq Ref In are hidden, and Corrections and Correction Tables are disabled along
            // with Output Config.
            var keys = Menus.Current.SoftKeys.Take(6).ToList();
            Assert.Equal(shown, string.Join(",", keys.Where(k => k.Visible).Select(k => k.LabelText1)));
            Assert.Equal(disabled, string.Join(",", keys.Where(k => k.KeyState == Agilent.SA.AppCommon.SoftKeyStates.Disabled).Select(k => k.LabelText1)));
        }

        [Theory]
        [InlineData(true, "TriggerPanelInfo")]
        [InlineData(false, "TriggerPanelInfoEx")]
        public void TheObwTriggerKeyOpensTheExtendedMenuWhenTheLoCannotSweep(bool sweep, string menu)
        {
            InstrumentHost host = HostRun.Load("OBW", instrument: () => StandInInstrument.LOCanSweep = sweep);
            host.Run("hardkey Trigger");
            // TriggerPanelInfoEx sets Video's visibility from its third argument, so Video is
            // expected to show only in the ordinary menu, when the LO can sweep.
            Assert.Equal(menu, Menus.Current.MenuName);
            Assert.Equal(sweep, Menus.Labels().Contains("Video"));
        }
    }
}
