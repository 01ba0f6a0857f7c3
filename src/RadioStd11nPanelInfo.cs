/*
 * Builds the 802.11n soft-key panel with two branch keys, labelled 20 MHz and 40 MHz and mapped to
 * Std80211nDup20 and Std80211nDup40. Both keys branch to WLANOFDMSetupPannelInfo. The constructor
 * calls InitializePanel to create and add the keys, then BindData to put them in one one-of-N
 * group bound to the WLANRadioStd parameter, so the fields must be set before the group is built.
 */
using Agilent.SA.InstInterfaces;
using Agilent.SA.Application;
using Agilent.SA.AppCommon;
using Agilent.SA.Measurements.Scpi;

namespace Agilent.SA.WLAN
{
    internal class RadioStd11nPanelInfo : SoftPanelInfo
    {
        /// <summary>
        /// Two branch keys, each null until InitializePanel assigns it.
        /// </summary>
        private IOneOfNSelectionBranchSoftKeyInfo m_80211n20MButton;        
        private IOneOfNSelectionBranchSoftKeyInfo m_80211n40MButton;

        public RadioStd11nPanelInfo(IDataDictionary dic)
            : base(dic)
        {
            InitializePanel();
            BindData();
        }

        private void InitializePanel()
        {
            m_80211n20MButton = SoftKeyInfoFactory.CreateInstance(m_80211n20MButton);
            m_80211n20MButton.ButtonStyle = Agilent.SA.AppCommon.BranchStyle.BranchButton;
            m_80211n20MButton.HelpContext = (int)HelpId802_11n20M.Help_802_11n_20_MHz;
            m_80211n20MButton.KeyState = SoftKeyStates.Normal;
            m_80211n20MButton.LabelText1 = "802.11n";
            m_80211n20MButton.LabelText2 = "20 MHz";
            m_80211n20MButton.Name = "m_80211n20MButton";
            // The "20 MHz" label maps to Std80211nDup20, so the stored standard is the Dup20
            // member.
            m_80211n20MButton.ButtonData = Agilent.SA.Types.WLANRadioStandard.Std80211nDup20;

            // The argument array holds five help ids (main, Overview, Input, Amplitude, Format,
            // with no Measure entry), then the standard value, then false where the 802.11ax panel
            // passes true.
            m_80211n20MButton.BranchContext = new SoftPanelActivationInfo(typeof(WLANOFDMSetupPannelInfo),
                new object[]{
                    new int[]{(int)HelpId802_11n20M.Help_802_11n_20_MHz,(int)HelpId802_11n20M.Help_802_11n_20_MHz_Overview,
                        (int)HelpId802_11n20M.Help_802_11n_20_MHz_Input,
                        (int)HelpId802_11n20M.Help_802_11n_20_MHz_Amplitude,
                        (int)HelpId802_11n20M.Help_802_11n_20_MHz_Format},
                        Agilent.SA.Types.WLANRadioStandard.Std80211nDup20 ,false});

            // 40 MHz key, same pattern with the 40 MHz help ids and Std80211nDup40.
            m_80211n40MButton = SoftKeyInfoFactory.CreateInstance(m_80211n40MButton);
            m_80211n40MButton.ButtonStyle = Agilent.SA.AppCommon.BranchStyle.BranchButton;
            m_80211n40MButton.HelpContext = (int)HelpId802_11n40M.Help_802_11n_40_MHz;
            m_80211n40MButton.KeyState = SoftKeyStates.Normal;
            m_80211n40MButton.LabelText1 = "802.11n";
            m_80211n40MButton.LabelText2 = "40 MHz";
            m_80211n40MButton.Name = "m_80211n40MButton";
            m_80211n40MButton.ButtonData = Agilent.SA.Types.WLANRadioStandard.Std80211nDup40;
            m_80211n40MButton.BranchContext = new SoftPanelActivationInfo(typeof(WLANOFDMSetupPannelInfo),
                new object[]{
                    new int[]{(int)HelpId802_11n40M.Help_802_11n_40_MHz,(int)HelpId802_11n40M.Help_802_11n_40_MHz_Overview,
                        (int)HelpId802_11n40M.Help_802_11n_40_MHz_Input,
                        (int)HelpId802_11n40M.Help_802_11n_40_MHz_Amplitude,
                        (int)HelpId802_11n40M.Help_802_11n_40_MHz_Format},
                        Agilent.SA.Types.WLANRadioStandard.Std80211nDup40,false});

            // Added in the same order as the group in BindData: 20 MHz, then 40 MHz.
            Add(m_80211n20MButton);
            Add(m_80211n40MButton);
            HelpContext = (int)HelpId802_11n.Help_802_11n;
            Title = "802.11n";
            // Name copies Title, so both are "802.11n".
            Name = Title;
        }

        private void BindData()
        {
            OneOfNInfoList buttongroup = new OneOfNInfoList(
                new IOneOfNSelectionInfo[]
                {
                    m_80211n20MButton,
                    m_80211n40MButton
                });

            // Same "WLANRadioStd" key as the other radio-standard panels, fetched with SafeGet as
            // an IEnumParameter.
            buttongroup.BindParameter = _dataDictionary.SafeGet<Keysight.SA.Data.IEnumParameter>("WLANRadioStd");
            this.OneOfNInfoListCollection.Add(buttongroup);

        }
    }
}
