using System;
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Agilent.SA.InstInterfaces.ScpiCommands.DataAccess;
using Agilent.SA.Types;
using Agilent.Sa.Utils;
using Keysight.SA.Data;

namespace Agilent.SA.WLAN
{
    /// <summary>
    /// Creates the mode setup parameters of the WLAN mode: the radio standard, the OFDM settings
    /// of each standard under its key suffix, the 802.11b/g format, the HE-LTF size, the RU lists
    /// and the 80+80 segment centres.
    /// </summary>
    public class StateFactoryWlanModeSetup : StateFactoryBase
    {
        private const double SubCarrierSpacing20MHz = 312.5e3;
        private const double HESubCarrierSpacing = 78.125e3;
        private readonly WLANApplication m_application;

        public StateFactoryWlanModeSetup(IDataDictionary dic, WLANApplication application)
            : base(dic)
        {
            m_application = application;
        }

        /// <summary>
        /// The radio standard the mode analyzes; "WLANRadioStd" in the dictionary.
        /// </summary>
        public IEnumParameter RadioStandard { get; private set; }

        public override void CreateStates(ScpiExtender scpi)
        {
            RadioStandard = AddState(new EnumParameter<WLANRadioStandard>(true, "WLANRadioStd"));
            AddState(new BooleanParameter("WLANRadioStd Auto", false));

            foreach (WLANRadioStandard radio in Enum.GetValues(typeof(WLANRadioStandard)))
            {
                // 802.11b/g has its own mod format and no OFDM settings.
                if (radio == WLANRadioStandard.MODE_80211bg)
                {
                    continue;
                }
                string suffix = EnumUtils.GetScpiName(radio);
                AddState(new EnumParameter<WLAN11agnModFormat>(true, "ModFormat" + suffix));
                EnumParameter<WLANGuardInterval> guardInterval = AddState(new EnumParameter<WLANGuardInterval>(true, "GuardInterval" + suffix));
                // Only 802.11ax detects the guard interval; the others start at 1/4.
                guardInterval.DefaultValue = suffix.StartsWith("AX") ? WLANGuardInterval.Auto : WLANGuardInterval.R1B4;
                guardInterval.Value = guardInterval.DefaultValue;
                AddState(new DoubleParameter("OtherGuardInterval" + suffix, 0.25, 0, 1, ""));
                AddState(new DoubleParameter("SubCarrierSpacing" + suffix, GetSubCarrierSpacing(radio), 1e3, 10e6, "Hz"));
                if (suffix.StartsWith("AX"))
                {
                    AddState(new DoubleParameter("HESubCarrierSpacing" + suffix, HESubCarrierSpacing, 1e3, 10e6, "Hz"));
                }
            }

            AddState(new EnumParameter<WLAN11bgModFormat>(true, "ModFormatBG"));
            AddState(new EnumParameter<WlanHeLtfSize>(true, "HeLtfSize"));

            // The RU commands replace these lists whole; they start empty.
            AddState(new ListParameter("Vector-RU Size", new ListValue(new WlanRuSize[0])));
            AddState(new ListParameter("Vector-RU State", new ListValue(new bool[0])));
            AddState(new ListParameter("Vector-MCS Per each user in each RU", new ListValue(new int[0])));

            AddState(new DoubleParameter("CarrierFreqSegment1", 5.21e9, 0, 26.5e9, "Hz"));
            AddState(new DoubleParameter("CarrierFreqSegment2", 5.53e9, 0, 26.5e9, "Hz"));
        }

        /// <summary>
        /// 312.5 kHz for 20 MHz OFDM clocking, half that at 10 MHz and a quarter at 5 MHz; 802.11ah
        /// runs at a tenth; 802.11af scales the 40 MHz 802.11ac clocking down to its channel.
        /// </summary>
        private static double GetSubCarrierSpacing(WLANRadioStandard radio)
        {
            switch (radio)
            {
                case WLANRadioStandard.MODE_80211jp10:
                    return SubCarrierSpacing20MHz / 2;
                case WLANRadioStandard.MODE_80211p5:
                    return SubCarrierSpacing20MHz / 4;
                case WLANRadioStandard.WLAN80211ah1M:
                case WLANRadioStandard.WLAN80211ah2M:
                case WLANRadioStandard.WLAN80211ah4M:
                case WLANRadioStandard.WLAN80211ah8M:
                case WLANRadioStandard.WLAN80211ah16M:
                    return SubCarrierSpacing20MHz / 10;
                case WLANRadioStandard.WLAN80211af6M:
                    return 6e6 / 144;
                case WLANRadioStandard.WLAN80211af7M:
                    return 7e6 / 144;
                case WLANRadioStandard.WLAN80211af8M:
                    return 8e6 / 144;
                default:
                    return SubCarrierSpacing20MHz;
            }
        }
    }
}
