/*
 * Builds the 802.11ax soft-key panel: five branch keys, one for each bandwidth option (20, 40, 80,
 * 80+80 and 160 MHz). Each key carries its own WLANRadioStandard value and a branch context that
 * points at WLANOFDMSetupPannelInfo. The constructor runs InitializePanel and then BindData.
 * InitializePanel creates, labels and adds the keys. BindData gathers the same five key objects
 * into one one-of-N group bound to the WLANRadioStd enum parameter from the data dictionary, so
 * the group only works if the keys already exist when it is built.
 */
using Agilent.SA.InstInterfaces;
using Agilent.SA.Application;
using Agilent.SA.AppCommon;
using Agilent.SA.UiCore;

namespace Agilent.SA.WLAN
{
    internal class RadioStd11axPanelInfo : SoftPanelInfo
    {
        /// <summary>
        /// Five branch keys, one per 802.11ax bandwidth. Each stays null until InitializePanel
        /// assigns it, and BindData lists them in the same order.
        /// </summary>
        private IOneOfNSelectionBranchSoftKeyInfo m_80211ax20MButton;        
        private IOneOfNSelectionBranchSoftKeyInfo m_80211ax40MButton;
        private IOneOfNSelectionBranchSoftKeyInfo m_80211ax80MButton;        
        private IOneOfNSelectionBranchSoftKeyInfo m_80211axTwo80MButton;
        private IOneOfNSelectionBranchSoftKeyInfo m_80211ax160MButton;
        
        public RadioStd11axPanelInfo(IDataDictionary dic)
            : base(dic)
        {
            // InitializePanel must run first. The fields are null until it assigns them, and
            // BindData copies them into the group, so swapping the two calls would put null
            // entries in the group.
            InitializePanel();
            BindData();
        }
        
        private void InitializePanel()
        {
            // The field is still null when it is passed here; the factory's result replaces it,
            // and every setter below works on that new instance.
            m_80211ax20MButton = SoftKeyInfoFactory.CreateInstance(m_80211ax20MButton);
            // The key's own help id is the same 20 MHz id that heads the id array given to the
            // branch context below.
            m_80211ax20MButton.HelpContext = (int)HelpId802_11ax20M2.Help_802_11ax_20_MHz;
            m_80211ax20MButton.KeyState = SoftKeyStates.Normal;
            m_80211ax20MButton.LabelText1 = "802.11ax";
            m_80211ax20MButton.LabelText2 = "20 MHz";
            m_80211ax20MButton.Name = "m_80211ax20MButton";
            // ButtonData holds Std80211ax20M, the same value passed inside the branch context, so
            // the key and its branch carry one standard.
            m_80211ax20MButton.ButtonData = Agilent.SA.Types.WLANRadioStandard.Std80211ax20M;
            m_80211ax20MButton.ButtonStyle = BranchStyle.BranchButton;
            // The branch context pairs the panel type WLANOFDMSetupPannelInfo with a three-item
            // array. The array holds six help ids ordered main, Overview, Input, Amplitude,
            // Format, Measure; then the radio standard; then the flag true. The 802.11n panel
            // branches to the same type with five ids and false.
            m_80211ax20MButton.BranchContext = new SoftPanelActivationInfo(typeof(WLANOFDMSetupPannelInfo),
                new object[]{
                        new int[]
                        {
                            (int)HelpId802_11ax20M2.Help_802_11ax_20_MHz,
                            (int)HelpId802_11ax20M2.Help_802_11ax_20_MHz_Overview,
                            (int)HelpId802_11ax20M2.Help_802_11ax_20_MHz_Input,
                            (int)HelpId802_11ax20M2.Help_802_11ax_20_MHz_Amplitude,
                            (int)HelpId802_11ax20M2.Help_802_11ax_20_MHz_Format,
                            (int)HelpId802_11ax20M2.Help_802_11ax_20_MHz_Measure                            
                        },
                        Agilent.SA.Types.WLANRadioStandard.Std80211ax20M,
                        true,
                    });

            // Same pattern as the 20 MHz key, with every help id, label and standard switched to
            // the 40 MHz members.
            m_80211ax40MButton = SoftKeyInfoFactory.CreateInstance(m_80211ax40MButton);
            m_80211ax40MButton.HelpContext = (int)HelpId802_11ax40M2.Help_802_11ax_40_MHz;
            m_80211ax40MButton.KeyState = SoftKeyStates.Normal;
            m_80211ax40MButton.LabelText1 = "802.11ax";
            m_80211ax40MButton.LabelText2 = "40 MHz";
            m_80211ax40MButton.Name = "m_80211ax40MButton";
            m_80211ax40MButton.ButtonData = Agilent.SA.Types.WLANRadioStandard.Std80211ax40M;
            m_80211ax40MButton.ButtonStyle = BranchStyle.BranchButton;
            m_80211ax40MButton.BranchContext = new SoftPanelActivationInfo(typeof(WLANOFDMSetupPannelInfo),
                new object[]{
                        new int[]
                        {
                            (int)HelpId802_11ax40M2.Help_802_11ax_40_MHz,
                            (int)HelpId802_11ax40M2.Help_802_11ax_40_MHz_Overview,
                            (int)HelpId802_11ax40M2.Help_802_11ax_40_MHz_Input,
                            (int)HelpId802_11ax40M2.Help_802_11ax_40_MHz_Amplitude,
                            (int)HelpId802_11ax40M2.Help_802_11ax_40_MHz_Format,
                            (int)HelpId802_11ax40M2.Help_802_11ax_40_MHz_Measure
                        },
                        Agilent.SA.Types.WLANRadioStandard.Std80211ax40M,
                        true,
                    });

            // 80 MHz key, built the same way from the 80 MHz help members and Std80211ax80M.
            m_80211ax80MButton = SoftKeyInfoFactory.CreateInstance(m_80211ax80MButton);
            m_80211ax80MButton.HelpContext = (int)HelpId802_11ax80M2.Help_802_11ax_80_MHz;
            m_80211ax80MButton.KeyState = SoftKeyStates.Normal;
            m_80211ax80MButton.LabelText1 = "802.11ax";
            m_80211ax80MButton.LabelText2 = "80 MHz";
            m_80211ax80MButton.Name = "m_80211ax80MButton";
            m_80211ax80MButton.ButtonData = Agilent.SA.Types.WLANRadioStandard.Std80211ax80M;
            m_80211ax80MButton.ButtonStyle = BranchStyle.BranchButton;
            m_80211ax80MButton.BranchContext = new SoftPanelActivationInfo(typeof(WLANOFDMSetupPannelInfo),
                new object[]{
                        new int[]
                        {
                            (int)HelpId802_11ax80M2.Help_802_11ax_80_MHz,
                            (int)HelpId802_11ax80M2.Help_802_11ax_80_MHz_Overview,
                            (int)HelpId802_11ax80M2.Help_802_11ax_80_MHz_Input,
                            (int)HelpId802_11ax80M2.Help_802_11ax_80_MHz_Amplitude,
                            (int)HelpId802_11ax80M2.Help_802_11ax_80_MHz_Format,
                            (int)HelpId802_11ax80M2.Help_802_11ax_80_MHz_Measure                            
                        },
                        Agilent.SA.Types.WLANRadioStandard.Std80211ax80M,
                        true,

                    });

            // 80+80 MHz key. Its help members use the 80Two spelling, while the field and the
            // standard use Two80.
            m_80211axTwo80MButton = SoftKeyInfoFactory.CreateInstance(m_80211axTwo80MButton);
            m_80211axTwo80MButton.HelpContext = (int)HelpId802_11axTwo80M2.Help_802_11ax_80Two_MHz;
            m_80211axTwo80MButton.KeyState = SoftKeyStates.Normal;
            m_80211axTwo80MButton.LabelText1 = "802.11ax";
            m_80211axTwo80MButton.LabelText2 = "80+80 MHz";
            m_80211axTwo80MButton.Name = "m_80211axTwo80MButton";
            m_80211axTwo80MButton.ButtonData = Agilent.SA.Types.WLANRadioStandard.Std80211axTwo80M;
            m_80211axTwo80MButton.ButtonStyle = BranchStyle.BranchButton;
            m_80211axTwo80MButton.BranchContext = new SoftPanelActivationInfo(typeof(WLANOFDMSetupPannelInfo),
                new object[]{
                        new int[]
                        {
                            (int)HelpId802_11axTwo80M2.Help_802_11ax_80Two_MHz,
                            (int)HelpId802_11axTwo80M2.Help_802_11ax_80Two_MHz_Overview,
                            (int)HelpId802_11axTwo80M2.Help_802_11ax_80Two_MHz_Input,
                            (int)HelpId802_11axTwo80M2.Help_802_11ax_80Two_MHz_Amplitude,
                            (int)HelpId802_11axTwo80M2.Help_802_11ax_80Two_MHz_Format,
                            (int)HelpId802_11axTwo80M2.Help_802_11ax_80Two_MHz_Measure                            
                        },
                        Agilent.SA.Types.WLANRadioStandard.Std80211axTwo80M,
                        true,
                    });

            // 160 MHz key, the last of the five in both the panel and the group.
            m_80211ax160MButton = SoftKeyInfoFactory.CreateInstance(m_80211ax160MButton);
            m_80211ax160MButton.HelpContext = (int)HelpId802_11ax160M2.Help_802_11ax_160_MHz;
            m_80211ax160MButton.KeyState = SoftKeyStates.Normal;
            m_80211ax160MButton.LabelText1 = "802.11ax";
            m_80211ax160MButton.LabelText2 = "160 MHz";
            m_80211ax160MButton.Name = "m_80211ax160MButton";
            m_80211ax160MButton.ButtonData = Agilent.SA.Types.WLANRadioStandard.Std80211ax160M;
            m_80211ax160MButton.ButtonStyle = BranchStyle.BranchButton;
            m_80211ax160MButton.BranchContext = new SoftPanelActivationInfo(typeof(WLANOFDMSetupPannelInfo),
                new object[]{
                        new int[]
                        {
                            (int)HelpId802_11ax160M2.Help_802_11ax_160_MHz,
                            (int)HelpId802_11ax160M2.Help_802_11ax_160_MHz_Overview,
                            (int)HelpId802_11ax160M2.Help_802_11ax_160_MHz_Input,
                            (int)HelpId802_11ax160M2.Help_802_11ax_160_MHz_Amplitude,
                            (int)HelpId802_11ax160M2.Help_802_11ax_160_MHz_Format,
                            (int)HelpId802_11ax160M2.Help_802_11ax_160_MHz_Measure                            
                        },
                        Agilent.SA.Types.WLANRadioStandard.Std80211ax160M,
                        true,

                    });

            // Keys are added in the same order they are listed in the group in BindData: 20, 40,
            // 80, 80+80, 160.
            Add(m_80211ax20MButton);
            Add(m_80211ax40MButton);
            Add(m_80211ax80MButton);
            Add(m_80211axTwo80MButton);
            Add(m_80211ax160MButton);
            // The panel's own help id is the general 802.11ax one, separate from the per-bandwidth
            // ids on the keys.
            HelpContext = (int)HelpId802_11ax.Help_802_11ax;
            Title = "802.11ax";
            // Name is copied from Title, so both read "802.11ax". Title must be set first, or Name
            // would take its earlier value.
            Name = Title;
        }

        private void BindData()
        {
            // A single group covers all five keys, so exactly one bandwidth choice among them
            // belongs to the group.
            OneOfNInfoList buttongroup = new OneOfNInfoList(
                new IOneOfNSelectionInfo[]
                {
                    m_80211ax20MButton,
                    m_80211ax40MButton,
                    m_80211ax80MButton,
                    m_80211axTwo80MButton,
                    m_80211ax160MButton                    
                });

            // SafeGet fetches the "WLANRadioStd" entry as an IEnumParameter. The 802.11n panel and
            // the top-level standard panel bind their groups to this same key.
            buttongroup.BindParameter = _dataDictionary.SafeGet<Keysight.SA.Data.IEnumParameter>("WLANRadioStd");
            this.OneOfNInfoListCollection.Add(buttongroup);

        }
    }
}
