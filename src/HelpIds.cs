/*
 * Numeric help context ids for the 802.11n, 802.11ax and 802.11b/g menus, one enum per menu. Each
 * enum sets only its first member, and the rest count up by one. Each enum starts right after the
 * last id of the one before, so the ids run from 45630 to 45673 with no gap or overlap. Code reads
 * an id by casting a member to int, as the Radio Std menu does for Help_802_11n and Help_802_11ax.
 */
namespace Agilent.SA.WLAN
{
    // Help ids of the 802.11n, 802.11ax and 802.11b/g menus, in the free range from 45630 above
    // the numeric ids that the other menus use (45501 to 45628).

    internal enum HelpId802_11n
    {
        Help_802_11n = 45630,
    }

    internal enum HelpId802_11n20M
    {
        Help_802_11n_20_MHz = 45631,
        /// <summary>
        /// These take 45632 to 45635, so the 40 MHz block opens at 45636.
        /// </summary>
        Help_802_11n_20_MHz_Overview,
        Help_802_11n_20_MHz_Input,
        Help_802_11n_20_MHz_Amplitude,
        Help_802_11n_20_MHz_Format,
    }

    internal enum HelpId802_11n40M
    {
        Help_802_11n_40_MHz = 45636,
        Help_802_11n_40_MHz_Overview,
        Help_802_11n_40_MHz_Input,
        Help_802_11n_40_MHz_Amplitude,
        Help_802_11n_40_MHz_Format,
    }

    internal enum HelpId802_11ax
    {
        Help_802_11ax = 45641,
    }

    internal enum HelpId802_11ax20M2
    {
        Help_802_11ax_20_MHz = 45642,
        Help_802_11ax_20_MHz_Overview,
        Help_802_11ax_20_MHz_Input,
        Help_802_11ax_20_MHz_Amplitude,
        Help_802_11ax_20_MHz_Format,
        /// <summary>
        /// The 802.11ax blocks have a sixth id, Measure, so each spans six ids: here 45642 to
        /// 45647.
        /// </summary>
        Help_802_11ax_20_MHz_Measure,
    }

    internal enum HelpId802_11ax40M2
    {
        Help_802_11ax_40_MHz = 45648,
        Help_802_11ax_40_MHz_Overview,
        Help_802_11ax_40_MHz_Input,
        Help_802_11ax_40_MHz_Amplitude,
        Help_802_11ax_40_MHz_Format,
        Help_802_11ax_40_MHz_Measure,
    }

    internal enum HelpId802_11ax80M2
    {
        Help_802_11ax_80_MHz = 45654,
        Help_802_11ax_80_MHz_Overview,
        Help_802_11ax_80_MHz_Input,
        Help_802_11ax_80_MHz_Amplitude,
        Help_802_11ax_80_MHz_Format,
        Help_802_11ax_80_MHz_Measure,
    }

    internal enum HelpId802_11axTwo80M2
    {
        Help_802_11ax_80Two_MHz = 45660,
        Help_802_11ax_80Two_MHz_Overview,
        Help_802_11ax_80Two_MHz_Input,
        Help_802_11ax_80Two_MHz_Amplitude,
        Help_802_11ax_80Two_MHz_Format,
        Help_802_11ax_80Two_MHz_Measure,
    }

    internal enum HelpId802_11ax160M2
    {
        Help_802_11ax_160_MHz = 45666,
        Help_802_11ax_160_MHz_Overview,
        Help_802_11ax_160_MHz_Input,
        Help_802_11ax_160_MHz_Amplitude,
        Help_802_11ax_160_MHz_Format,
        Help_802_11ax_160_MHz_Measure,
    }

    internal static class HelpStrings
    {
        internal enum Definitions_802_11BG
        {
            WLAN11bgModFormatSetupButton = 45672,
            WLAN11bgSetupPanelInfo,
        }
    }
}
