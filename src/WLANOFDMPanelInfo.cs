/*
 * Builds three soft-key menus, one each for the 802.11ac, 802.11af and 802.11ah radio standards,
 * where each key stands for one channel bandwidth and branches to the same OFDM setup panel type.
 * Each panel's constructor first creates and configures its keys in InitializePanel, then calls
 * BindData to group those keys into a one-of-N list bound to the "WLANRadioStd" enum parameter
 * taken from the data dictionary. The call order matters because BindData reads the key fields
 * that InitializePanel fills. All three panels bind to that same parameter name, and each key's
 * ButtonData is the WLANRadioStandard value it represents.
 */
namespace Agilent.SA.WLAN
{
    using System.Runtime.CompilerServices;
    using Agilent.SA.Application;
    using Agilent.SA.AppCommon;
    using Agilent.SA.InstInterfaces;
    using Agilent.SA.Measurements.WLANMeasApp;
    using Agilent.SA.Measurements.WLANMeasUtil;
    using Agilent.SA.Types;
    using Agilent.SA.Utils;
    using Keysight.SA.Data;
    using Keysight.SA.InstConfInterfaces;
    using Agilent.SA.LogicalLicenseInterfaces;

    /// <summary>
    /// Menu of five 802.11ac bandwidth keys (20, 40, 80, 80+80 and 160 MHz), shown as two-label
    /// keys under the title "802.11ac".
    /// </summary>
    internal class RadioStd11acPanelInfo : SoftPanelInfo
    {
        /// <summary>
        /// The five key fields stay null until InitializePanel assigns them and are then shared
        /// with BindData; field order here does not affect menu order, which comes from the Add
        /// calls and the list in BindData.
        /// </summary>
        private IOneOfNSelectionBranchSoftKeyInfo m_80211ac160MButton;
        private IOneOfNSelectionBranchSoftKeyInfo m_80211ac20MButton;
        private IOneOfNSelectionBranchSoftKeyInfo m_80211ac40MButton;
        private IOneOfNSelectionBranchSoftKeyInfo m_80211ac80MButton;
        private IOneOfNSelectionBranchSoftKeyInfo m_80211acTwo80MButton;

        /// <summary>
        /// InitializePanel has to run before BindData; reversing them would put five null entries
        /// into the one-of-N list.
        /// </summary>
        public RadioStd11acPanelInfo(IDataDictionary dic)
            : base(dic, null)
        {
            this.InitializePanel();
            this.BindData();
        }

        private void BindData()
        {
            // The list holds the keys in the same order as the Add calls (20, 40, 80, 80+80, 160),
            // so only one of them can be the active selection at a time.
            OneOfNInfoList list = new OneOfNInfoList(new IOneOfNSelectionInfo[] { this.m_80211ac20MButton, this.m_80211ac40MButton, this.m_80211ac80MButton, this.m_80211acTwo80MButton, this.m_80211ac160MButton });
            // Binding to "WLANRadioStd" ties the selection to the enum parameter, and each key's
            // ButtonData is the value it is matched against.
            list.BindParameter = base._dataDictionary.SafeGet<IEnumParameter>("WLANRadioStd");
            base.OneOfNInfoListCollection.Add(list);
        }

        private void InitializePanel()
        {
            // The field is still null when passed in; the factory's return value replaces it, and
            // every property below is set on that new instance.
            this.m_80211ac20MButton = SoftKeyInfoFactory.CreateInstance(this.m_80211ac20MButton);
            this.m_80211ac20MButton.HelpContext = 0xb1da;
            this.m_80211ac20MButton.KeyState = SoftKeyStates.Normal;
            this.m_80211ac20MButton.LabelText1 = "802.11ac";
            this.m_80211ac20MButton.LabelText2 = "20 MHz";
            this.m_80211ac20MButton.Name = "m_80211ac20MButton";
            this.m_80211ac20MButton.ButtonData = WLANRadioStandard.WLAN80211ac20M;
            this.m_80211ac20MButton.ButtonStyle = BranchStyle.TwoLabel;
            // The branch target gets three arguments: an array of five consecutive help contexts
            // that starts with this key's own HelpContext (0xb1da through 0xb1de), the same
            // standard as ButtonData, and false. Each key in the file follows this pattern, with
            // the next key's block starting right after, here at 0xb1df.
            this.m_80211ac20MButton.BranchContext = new SoftPanelActivationInfo(typeof(WLANOFDMSetupPannelInfo), new object[] { new int[] { 0xb1da, 0xb1db, 0xb1dc, 0xb1dd, 0xb1de }, WLANRadioStandard.WLAN80211ac20M, false });
            this.m_80211ac40MButton = SoftKeyInfoFactory.CreateInstance(this.m_80211ac40MButton);
            this.m_80211ac40MButton.HelpContext = 0xb1df;
            this.m_80211ac40MButton.KeyState = SoftKeyStates.Normal;
            this.m_80211ac40MButton.LabelText1 = "802.11ac";
            this.m_80211ac40MButton.LabelText2 = "40 MHz";
            this.m_80211ac40MButton.Name = "m_80211ac40MButton";
            this.m_80211ac40MButton.ButtonData = WLANRadioStandard.WLAN80211ac40M;
            this.m_80211ac40MButton.ButtonStyle = BranchStyle.TwoLabel;
            this.m_80211ac40MButton.BranchContext = new SoftPanelActivationInfo(typeof(WLANOFDMSetupPannelInfo), new object[] { new int[] { 0xb1df, 0xb1e0, 0xb1e1, 0xb1e2, 0xb1e3 }, WLANRadioStandard.WLAN80211ac40M, false });
            this.m_80211ac80MButton = SoftKeyInfoFactory.CreateInstance(this.m_80211ac80MButton);
            this.m_80211ac80MButton.HelpContext = 0xb1e4;
            this.m_80211ac80MButton.KeyState = SoftKeyStates.Normal;
            this.m_80211ac80MButton.LabelText1 = "802.11ac";
            this.m_80211ac80MButton.LabelText2 = "80 MHz";
            this.m_80211ac80MButton.Name = "m_80211ac80MButton";
            this.m_80211ac80MButton.ButtonData = WLANRadioStandard.WLAN80211ac80M;
            this.m_80211ac80MButton.ButtonStyle = BranchStyle.TwoLabel;
            this.m_80211ac80MButton.BranchContext = new SoftPanelActivationInfo(typeof(WLANOFDMSetupPannelInfo), new object[] { new int[] { 0xb1e4, 0xb1e5, 0xb1e6, 0xb1e7, 0xb1e8 }, WLANRadioStandard.WLAN80211ac80M, false });
            this.m_80211acTwo80MButton = SoftKeyInfoFactory.CreateInstance(this.m_80211acTwo80MButton);
            this.m_80211acTwo80MButton.HelpContext = 0xb1e9;
            this.m_80211acTwo80MButton.KeyState = SoftKeyStates.Normal;
            this.m_80211acTwo80MButton.LabelText1 = "802.11ac";
            this.m_80211acTwo80MButton.LabelText2 = "80+80 MHz";
            this.m_80211acTwo80MButton.Name = "m_80211acTwo80MButton";
            this.m_80211acTwo80MButton.ButtonData = WLANRadioStandard.WLAN80211acTwo80M;
            this.m_80211acTwo80MButton.ButtonStyle = BranchStyle.TwoLabel;
            this.m_80211acTwo80MButton.BranchContext = new SoftPanelActivationInfo(typeof(WLANOFDMSetupPannelInfo), new object[] { new int[] { 0xb1e9, 0xb1ea, 0xb1eb, 0xb1ec, 0xb1ed }, WLANRadioStandard.WLAN80211acTwo80M, false });
            // The 80+80 MHz key is hidden only on the Theta4 product family and only when both
            // wideband license checks fail; on any other family it stays visible whatever the
            // licenses say.
            if (LicenseUtil.InstrumentProductFamily == ProductFamilyEnum.Theta4
                && !WLANMeasUtilities.CheckWLANLicense(WLANType.Wlan11ac80MWideband)
                && !WLANMeasUtilities.CheckWLANLicense(WLANType.OFDMWidebandMinator))
            {
                // Hiding leaves the key in the panel and in the one-of-N list below, so only its
                // visibility changes.
                this.m_80211acTwo80MButton.Visible = false;
            }
            this.m_80211ac160MButton = SoftKeyInfoFactory.CreateInstance(this.m_80211ac160MButton);
            this.m_80211ac160MButton.HelpContext = 0xb1ee;
            this.m_80211ac160MButton.KeyState = SoftKeyStates.Normal;
            this.m_80211ac160MButton.LabelText1 = "802.11ac";
            this.m_80211ac160MButton.LabelText2 = "160 MHz";
            this.m_80211ac160MButton.Name = "m_80211ac160MButton";
            this.m_80211ac160MButton.ButtonData = WLANRadioStandard.WLAN80211ac160M;
            this.m_80211ac160MButton.ButtonStyle = BranchStyle.TwoLabel;
            this.m_80211ac160MButton.BranchContext = new SoftPanelActivationInfo(typeof(WLANOFDMSetupPannelInfo), new object[] { new int[] { 0xb1ee, 0xb1ef, 0xb1f0, 0xb1f1, 0xb1f2 }, WLANRadioStandard.WLAN80211ac160M, false });
            // The Add order sets the on-screen key order and matches the array order in BindData;
            // a key that is not added never appears, even though it is still configured.
            base.Add(this.m_80211ac20MButton);
            base.Add(this.m_80211ac40MButton);
            base.Add(this.m_80211ac80MButton);
            base.Add(this.m_80211acTwo80MButton);
            base.Add(this.m_80211ac160MButton);
            // The panel's own help context is one below the first key's block (0xb1d9 against
            // 0xb1da).
            base.HelpContext = 0xb1d9;
            base.Title = "802.11ac";
            // Name copies Title, so Title must be assigned first; setting Name earlier would copy
            // whatever Title held before.
            base.Name = this.Title;
        }
    }

    /// <summary>
    /// Menu of three 802.11af bandwidth keys (6, 7 and 8 MHz) under the title "802.11af", built and
    /// bound the same way as the 802.11ac panel.
    /// </summary>
    internal class RadioStd11afPanelInfo : SoftPanelInfo
    {
        private IOneOfNSelectionBranchSoftKeyInfo m_80211af6MButton;
        private IOneOfNSelectionBranchSoftKeyInfo m_80211af7MButton;
        private IOneOfNSelectionBranchSoftKeyInfo m_80211af8MButton;

        /// <summary>
        /// As in the other panels, key creation must come before binding, because BindData reads
        /// the key fields.
        /// </summary>
        public RadioStd11afPanelInfo(IDataDictionary dic)
            : base(dic, null)
        {
            this.InitializePanel();
            this.BindData();
        }

        private void BindData()
        {
            // There are three entries here, matching the three Add calls, all bound to the same
            // "WLANRadioStd" parameter as the 802.11ac and 802.11ah panels.
            OneOfNInfoList list = new OneOfNInfoList(new IOneOfNSelectionInfo[] { this.m_80211af6MButton, this.m_80211af7MButton, this.m_80211af8MButton });
            list.BindParameter = base._dataDictionary.SafeGet<IEnumParameter>("WLANRadioStd");
            base.OneOfNInfoListCollection.Add(list);
        }

        private void InitializePanel()
        {
            this.m_80211af6MButton = SoftKeyInfoFactory.CreateInstance(this.m_80211af6MButton);
            this.m_80211af6MButton.HelpContext = 0xb22e;
            this.m_80211af6MButton.KeyState = SoftKeyStates.Normal;
            this.m_80211af6MButton.LabelText1 = "802.11af";
            // Unlike the TwoLabel keys in the other panels, these keys show the bandwidth as
            // parenthesized SupplementalText under the Supplemental style and set no LabelText2.
            this.m_80211af6MButton.SupplementalText = "(6 MHz)";
            this.m_80211af6MButton.Name = "m_80211af6MButton";
            this.m_80211af6MButton.ButtonData = WLANRadioStandard.WLAN80211af6M;
            this.m_80211af6MButton.ButtonStyle = BranchStyle.Supplemental;
            // The help-context array runs 0xb22e through 0xb232, starting at this key's
            // HelpContext; the 7 MHz key continues at 0xb233 and the 8 MHz key at 0xb238.
            this.m_80211af6MButton.BranchContext = new SoftPanelActivationInfo(typeof(WLANOFDMSetupPannelInfo), new object[] { new int[] { 0xb22e, 0xb22f, 0xb230, 0xb231, 0xb232 }, WLANRadioStandard.WLAN80211af6M, false });
            this.m_80211af7MButton = SoftKeyInfoFactory.CreateInstance(this.m_80211af7MButton);
            this.m_80211af7MButton.HelpContext = 0xb233;
            this.m_80211af7MButton.KeyState = SoftKeyStates.Normal;
            this.m_80211af7MButton.LabelText1 = "802.11af";
            this.m_80211af7MButton.SupplementalText = "(7 MHz)";
            this.m_80211af7MButton.Name = "m_80211af7MButton";
            this.m_80211af7MButton.ButtonData = WLANRadioStandard.WLAN80211af7M;
            this.m_80211af7MButton.ButtonStyle = BranchStyle.Supplemental;
            this.m_80211af7MButton.BranchContext = new SoftPanelActivationInfo(typeof(WLANOFDMSetupPannelInfo), new object[] { new int[] { 0xb233, 0xb234, 0xb235, 0xb236, 0xb237 }, WLANRadioStandard.WLAN80211af7M, false });
            this.m_80211af8MButton = SoftKeyInfoFactory.CreateInstance(this.m_80211af8MButton);
            this.m_80211af8MButton.HelpContext = 0xb238;
            this.m_80211af8MButton.KeyState = SoftKeyStates.Normal;
            this.m_80211af8MButton.LabelText1 = "802.11af";
            this.m_80211af8MButton.SupplementalText = "(8 MHz)";
            this.m_80211af8MButton.Name = "m_80211af8MButton";
            this.m_80211af8MButton.ButtonData = WLANRadioStandard.WLAN80211af8M;
            this.m_80211af8MButton.ButtonStyle = BranchStyle.Supplemental;
            this.m_80211af8MButton.BranchContext = new SoftPanelActivationInfo(typeof(WLANOFDMSetupPannelInfo), new object[] { new int[] { 0xb238, 0xb239, 0xb23a, 0xb23b, 0xb23c }, WLANRadioStandard.WLAN80211af8M, false });
            // The menu order is 6, 7, 8 MHz, the same as the BindData array; no key in this panel
            // has a visibility condition.
            base.Add(this.m_80211af6MButton);
            base.Add(this.m_80211af7MButton);
            base.Add(this.m_80211af8MButton);
            // Panel help context 0xb22d sits just below the 6 MHz key's block; Name is again taken
            // from Title after Title is set.
            base.HelpContext = 0xb22d;
            base.Title = "802.11af";
            base.Name = this.Title;
        }
    }

    /// <summary>
    /// Menu of five 802.11ah bandwidth keys (1, 2, 4, 8 and 16 MHz) under the title "802.11ah",
    /// using two-label keys like the 802.11ac panel.
    /// </summary>
    internal class RadioStd11ahPanelInfo : SoftPanelInfo
    {
        /// <summary>
        /// The 16 MHz field is declared first, but both the Add calls and the BindData list put it
        /// last, so declaration order has no effect.
        /// </summary>
        private IOneOfNSelectionBranchSoftKeyInfo m_80211ah16MButton;
        private IOneOfNSelectionBranchSoftKeyInfo m_80211ah1MButton;
        private IOneOfNSelectionBranchSoftKeyInfo m_80211ah2MButton;
        private IOneOfNSelectionBranchSoftKeyInfo m_80211ah4MButton;
        private IOneOfNSelectionBranchSoftKeyInfo m_80211ah8MButton;

        public RadioStd11ahPanelInfo(IDataDictionary dic)
            : base(dic, null)
        {
            this.InitializePanel();
            this.BindData();
        }

        private void BindData()
        {
            // The list is ordered 1, 2, 4, 8, 16 MHz, matching the Add calls; keeping the two
            // orders the same keeps the list aligned with the keys on screen.
            OneOfNInfoList list = new OneOfNInfoList(new IOneOfNSelectionInfo[] { this.m_80211ah1MButton, this.m_80211ah2MButton, this.m_80211ah4MButton, this.m_80211ah8MButton, this.m_80211ah16MButton });
            list.BindParameter = base._dataDictionary.SafeGet<IEnumParameter>("WLANRadioStd");
            base.OneOfNInfoListCollection.Add(list);
        }

        private void InitializePanel()
        {
            this.m_80211ah1MButton = SoftKeyInfoFactory.CreateInstance(this.m_80211ah1MButton);
            this.m_80211ah1MButton.HelpContext = 0xb214;
            this.m_80211ah1MButton.KeyState = SoftKeyStates.Normal;
            this.m_80211ah1MButton.LabelText1 = "802.11ah";
            this.m_80211ah1MButton.LabelText2 = "1 MHz";
            this.m_80211ah1MButton.Name = "m_80211ah1MButton";
            this.m_80211ah1MButton.ButtonData = WLANRadioStandard.WLAN80211ah1M;
            this.m_80211ah1MButton.ButtonStyle = BranchStyle.TwoLabel;
            // The five consecutive help contexts 0xb214 to 0xb218 begin with this key's
            // HelpContext; each following key's block begins five higher (0xb219, 0xb21e, 0xb223,
            // 0xb228).
            this.m_80211ah1MButton.BranchContext = new SoftPanelActivationInfo(typeof(WLANOFDMSetupPannelInfo), new object[] { new int[] { 0xb214, 0xb215, 0xb216, 0xb217, 0xb218 }, WLANRadioStandard.WLAN80211ah1M, false });
            this.m_80211ah2MButton = SoftKeyInfoFactory.CreateInstance(this.m_80211ah2MButton);
            this.m_80211ah2MButton.HelpContext = 0xb219;
            this.m_80211ah2MButton.KeyState = SoftKeyStates.Normal;
            this.m_80211ah2MButton.LabelText1 = "802.11ah";
            this.m_80211ah2MButton.LabelText2 = "2 MHz";
            this.m_80211ah2MButton.Name = "m_80211ah2MButton";
            this.m_80211ah2MButton.ButtonData = WLANRadioStandard.WLAN80211ah2M;
            this.m_80211ah2MButton.ButtonStyle = BranchStyle.TwoLabel;
            this.m_80211ah2MButton.BranchContext = new SoftPanelActivationInfo(typeof(WLANOFDMSetupPannelInfo), new object[] { new int[] { 0xb219, 0xb21a, 0xb21b, 0xb21c, 0xb21d }, WLANRadioStandard.WLAN80211ah2M, false });
            this.m_80211ah4MButton = SoftKeyInfoFactory.CreateInstance(this.m_80211ah4MButton);
            this.m_80211ah4MButton.HelpContext = 0xb21e;
            this.m_80211ah4MButton.KeyState = SoftKeyStates.Normal;
            this.m_80211ah4MButton.LabelText1 = "802.11ah";
            this.m_80211ah4MButton.LabelText2 = "4 MHz";
            this.m_80211ah4MButton.Name = "m_80211ah4MButton";
            this.m_80211ah4MButton.ButtonData = WLANRadioStandard.WLAN80211ah4M;
            this.m_80211ah4MButton.ButtonStyle = BranchStyle.TwoLabel;
            this.m_80211ah4MButton.BranchContext = new SoftPanelActivationInfo(typeof(WLANOFDMSetupPannelInfo), new object[] { new int[] { 0xb21e, 0xb21f, 0xb220, 0xb221, 0xb222 }, WLANRadioStandard.WLAN80211ah4M, false });
            this.m_80211ah8MButton = SoftKeyInfoFactory.CreateInstance(this.m_80211ah8MButton);
            this.m_80211ah8MButton.HelpContext = 0xb223;
            this.m_80211ah8MButton.KeyState = SoftKeyStates.Normal;
            this.m_80211ah8MButton.LabelText1 = "802.11ah";
            this.m_80211ah8MButton.LabelText2 = "8 MHz";
            this.m_80211ah8MButton.Name = "m_80211ah8MButton";
            this.m_80211ah8MButton.ButtonData = WLANRadioStandard.WLAN80211ah8M;
            this.m_80211ah8MButton.ButtonStyle = BranchStyle.TwoLabel;
            this.m_80211ah8MButton.BranchContext = new SoftPanelActivationInfo(typeof(WLANOFDMSetupPannelInfo), new object[] { new int[] { 0xb223, 0xb224, 0xb225, 0xb226, 0xb227 }, WLANRadioStandard.WLAN80211ah8M, false });
            this.m_80211ah16MButton = SoftKeyInfoFactory.CreateInstance(this.m_80211ah16MButton);
            this.m_80211ah16MButton.HelpContext = 0xb228;
            this.m_80211ah16MButton.KeyState = SoftKeyStates.Normal;
            this.m_80211ah16MButton.LabelText1 = "802.11ah";
            this.m_80211ah16MButton.LabelText2 = "16 MHz";
            this.m_80211ah16MButton.Name = "m_80211ah16MButton";
            this.m_80211ah16MButton.ButtonData = WLANRadioStandard.WLAN80211ah16M;
            this.m_80211ah16MButton.ButtonStyle = BranchStyle.TwoLabel;
            this.m_80211ah16MButton.BranchContext = new SoftPanelActivationInfo(typeof(WLANOFDMSetupPannelInfo), new object[] { new int[] { 0xb228, 0xb229, 0xb22a, 0xb22b, 0xb22c }, WLANRadioStandard.WLAN80211ah16M, false });
            // All five keys are added with no license or product-family check, so every 802.11ah
            // bandwidth is always offered.
            base.Add(this.m_80211ah1MButton);
            base.Add(this.m_80211ah2MButton);
            base.Add(this.m_80211ah4MButton);
            base.Add(this.m_80211ah8MButton);
            base.Add(this.m_80211ah16MButton);
            // Panel help context 0xb213 is one below the 1 MHz key's block.
            base.HelpContext = 0xb213;
            base.Title = "802.11ah";
            // Name must be assigned after Title so that it receives "802.11ah".
            base.Name = this.Title;
        }
    }
}
