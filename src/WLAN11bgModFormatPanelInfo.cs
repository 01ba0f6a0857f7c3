/*
 * Builds a soft panel of nine one-of-N keys: Auto Detect plus eight fixed 802.11b/g modulation
 * formats. All nine are tied as one group to the "ModFormatBG" enum parameter from the
 * measurement's data dictionary. The constructor first creates and configures every key, then
 * groups them in BindData. Each key's ButtonData is the WLAN11bgModFormat value it stands for.
 * WLAN11bgSetupPanelInfo opens this panel from its Mod Format branch key, which reads the same
 * "ModFormatBG" parameter, so both panels work on one shared value.
 */
using Agilent.SA.AppCommon;
using Agilent.SA.Application;
using Agilent.SA.Controls.SoftKeyControl;
using Agilent.UX.Application.Interfaces;
using Agilent.UX.SoftKeyControl;
using Agilent.SA.FrameworkCore;
using Agilent.SA.InstInterfaces;
using Agilent.SA.MeasCore;
using Agilent.SA.MeasPresentation;
using Agilent.SA.PanelFramework;
using Agilent.SA.Types;
using Keysight.SA.Data;

namespace Agilent.SA.WLAN
{
    internal class WLAN11bgModFormatPanelInfo : SoftPanelInfo
    {
        /// <summary>
        /// Holds the key whose ButtonData is Detect; the eight fields below each hold one fixed
        /// format key. All nine are assigned once in InitializeButton and are never replaced
        /// afterwards.
        /// </summary>
        private IOneOfNSelectionSoftKeyInfo m_AUTOButton;
        private IOneOfNSelectionSoftKeyInfo m_DSSS1MButton;
        private IOneOfNSelectionSoftKeyInfo m_DSSS2MButton;
        private IOneOfNSelectionSoftKeyInfo m_CCK5_5MButton;
        private IOneOfNSelectionSoftKeyInfo m_CCK11MButton;
        private IOneOfNSelectionSoftKeyInfo m_PBCC5_5MButton;
        private IOneOfNSelectionSoftKeyInfo m_PBCC11MButton;
        private IOneOfNSelectionSoftKeyInfo m_PBCC22MButton;
        private IOneOfNSelectionSoftKeyInfo m_PBCC33MButton;

        public WLAN11bgModFormatPanelInfo(IDataDictionary dic)
            : base(dic)
        {
            // Order matters: BindData builds its group from the key fields, and those fields stay
            // null until InitializeButton has assigned them.
            InitializeButton();
            BindData();
        }

        private void InitializeButton()
        {
            //initialize the buttons
            m_AUTOButton = SoftKeyInfoFactory.CreateInstance(m_AUTOButton);
            // Each field is still null when it is passed in, so the argument tells the factory
            // nothing but the field's declared type.
            m_DSSS1MButton = SoftKeyInfoFactory.CreateInstance(m_DSSS1MButton);
            m_DSSS2MButton = SoftKeyInfoFactory.CreateInstance(m_DSSS2MButton);
            m_CCK5_5MButton = SoftKeyInfoFactory.CreateInstance(m_CCK5_5MButton);
            m_CCK11MButton = SoftKeyInfoFactory.CreateInstance(m_CCK11MButton);
            m_PBCC5_5MButton = SoftKeyInfoFactory.CreateInstance(m_PBCC5_5MButton);
            m_PBCC11MButton = SoftKeyInfoFactory.CreateInstance(m_PBCC11MButton);
            m_PBCC22MButton = SoftKeyInfoFactory.CreateInstance(m_PBCC22MButton);
            m_PBCC33MButton = SoftKeyInfoFactory.CreateInstance(m_PBCC33MButton);

            //set the button properties
            m_AUTOButton.BranchContext = SoftPanelInfo.ReturnToPrevious;
            // ButtonData carries the WLAN11bgModFormat value this key stands for within the group
            // that BindData binds to "ModFormatBG".
            m_AUTOButton.ButtonData = WLAN11bgModFormat.Detect;
            m_AUTOButton.ButtonStyle = ImmediateActionStyle.Normal;
            // Every key and the panel itself use this same help id, so the help shown is the same
            // whichever format key has focus.
            m_AUTOButton.HelpContext = (int)HelpStrings.Definitions_802_11BG.WLAN11bgModFormatSetupButton;           
            m_AUTOButton.KeyState = SoftKeyStates.Enabled;
            m_AUTOButton.LabelText1 = "Auto Detect";
            m_AUTOButton.Name = "Auto Detect";

            // Each fixed-format key repeats the Auto Detect setup, changing only ButtonData,
            // LabelText1 and Name. Adding a format needs a new field, these seven assignments, an
            // Add call and an entry in the BindData list.
            m_DSSS1MButton.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_DSSS1MButton.ButtonData = WLAN11bgModFormat.DSSS1M;
            m_DSSS1MButton.ButtonStyle = ImmediateActionStyle.Normal;
            m_DSSS1MButton.HelpContext = (int)HelpStrings.Definitions_802_11BG.WLAN11bgModFormatSetupButton;
            m_DSSS1MButton.KeyState = SoftKeyStates.Enabled;
            m_DSSS1MButton.LabelText1 = "DSSS 1.0Mbps";
            m_DSSS1MButton.Name = "DSSS1M";

            m_DSSS2MButton.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_DSSS2MButton.ButtonData = WLAN11bgModFormat.DSSS2M;
            m_DSSS2MButton.ButtonStyle = ImmediateActionStyle.Normal;
            m_DSSS2MButton.HelpContext = (int)HelpStrings.Definitions_802_11BG.WLAN11bgModFormatSetupButton;
            m_DSSS2MButton.KeyState = SoftKeyStates.Enabled;
            m_DSSS2MButton.LabelText1 = "DSSS 2.0Mbps";
            m_DSSS2MButton.Name = "DSSS2M";

            m_CCK5_5MButton.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_CCK5_5MButton.ButtonData =WLAN11bgModFormat.CCK5_5M;
            m_CCK5_5MButton.ButtonStyle = ImmediateActionStyle.Normal;
            m_CCK5_5MButton.HelpContext = (int)HelpStrings.Definitions_802_11BG.WLAN11bgModFormatSetupButton;
            m_CCK5_5MButton.KeyState = SoftKeyStates.Enabled;
            m_CCK5_5MButton.LabelText1 = "CCK 5.5Mbps";
            m_CCK5_5MButton.Name = "CCK5_5M";

            m_CCK11MButton.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_CCK11MButton.ButtonData = WLAN11bgModFormat.CCK11M;
            m_CCK11MButton.ButtonStyle = ImmediateActionStyle.Normal;
            m_CCK11MButton.HelpContext = (int)HelpStrings.Definitions_802_11BG.WLAN11bgModFormatSetupButton;
            m_CCK11MButton.KeyState = SoftKeyStates.Enabled;
            m_CCK11MButton.LabelText1 = "CCK 11.0Mbps";
            m_CCK11MButton.Name = "CCK11M";

            m_PBCC5_5MButton.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_PBCC5_5MButton.ButtonData = WLAN11bgModFormat.PBCC5_5M;
            m_PBCC5_5MButton.ButtonStyle = ImmediateActionStyle.Normal;
            m_PBCC5_5MButton.HelpContext = (int)HelpStrings.Definitions_802_11BG.WLAN11bgModFormatSetupButton;
            m_PBCC5_5MButton.KeyState = SoftKeyStates.Enabled;
            m_PBCC5_5MButton.LabelText1 = "PBCC 5.5Mbps";
            m_PBCC5_5MButton.Name = "PBCC5_5M";

            m_PBCC11MButton.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_PBCC11MButton.ButtonData = WLAN11bgModFormat.PBCC11M;
            m_PBCC11MButton.ButtonStyle = ImmediateActionStyle.Normal;
            m_PBCC11MButton.HelpContext = (int)HelpStrings.Definitions_802_11BG.WLAN11bgModFormatSetupButton;
            m_PBCC11MButton.KeyState = SoftKeyStates.Enabled;
            m_PBCC11MButton.LabelText1 = "PBCC 11.0Mbps";
            m_PBCC11MButton.Name = "PBCC11M";

            m_PBCC22MButton.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_PBCC22MButton.ButtonData = WLAN11bgModFormat.PBCC22M;
            m_PBCC22MButton.ButtonStyle = ImmediateActionStyle.Normal;
            m_PBCC22MButton.HelpContext = (int)HelpStrings.Definitions_802_11BG.WLAN11bgModFormatSetupButton;
            m_PBCC22MButton.KeyState = SoftKeyStates.Enabled;
            m_PBCC22MButton.LabelText1 = "PBCC 22.0Mbps";
            m_PBCC22MButton.Name = "PBCC2M";

            m_PBCC33MButton.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_PBCC33MButton.ButtonData = WLAN11bgModFormat.PBCC33M;
            m_PBCC33MButton.ButtonStyle = ImmediateActionStyle.Normal;
            m_PBCC33MButton.HelpContext = (int)HelpStrings.Definitions_802_11BG.WLAN11bgModFormatSetupButton;
            m_PBCC33MButton.KeyState = SoftKeyStates.Enabled;
            m_PBCC33MButton.LabelText1 = "PBCC 33.0Mbps";
            m_PBCC33MButton.Name = "PBCC33M";

            //Add the buttons
            Add(m_AUTOButton);
            // Keys are added in the same order they are passed to OneOfNInfoList in BindData. A
            // key left out of this block is not on the panel, and a key left out of that list is
            // not part of the group.
            Add(m_DSSS1MButton);
            Add(m_DSSS2MButton);
            Add(m_CCK5_5MButton);
            Add(m_CCK11MButton);
            Add(m_PBCC5_5MButton);
            Add(m_PBCC11MButton);
            Add(m_PBCC22MButton);
            Add(m_PBCC33MButton);

            //set the panel's properties
            HelpContext = (int)HelpStrings.Definitions_802_11BG.WLAN11bgModFormatSetupButton;
            // The panel's help id is the one its keys share, and Title "Mod Format" matches the
            // label of the setup panel's branch key that opens it.
            Name = "WLAN11bgModFormatPanelInfo";
            Title = "Mod Format";
        }

        private void BindData()
        {
            // Putting all nine keys in one OneOfNInfoList makes them a single exclusive choice
            // rather than nine independent keys.
            OneOfNInfoList parameterData = new OneOfNInfoList(m_AUTOButton, m_DSSS1MButton, m_DSSS2MButton, m_CCK5_5MButton, m_CCK11MButton, 
                                                         m_PBCC5_5MButton, m_PBCC11MButton, m_PBCC22MButton, m_PBCC33MButton);
            // Binds the group to "ModFormatBG", the name WLAN11bgSetupPanelInfo also reads for its
            // Mod Format key, so both panels refer to one value.
            parameterData.BindParameter = _dataDictionary.SafeGet<IEnumParameter>("ModFormatBG");
            OneOfNInfoListCollection.Add(parameterData);
        }

        /// <summary>
        /// Read-only accessors for the keys.
        /// </summary>
        public IOneOfNSelectionSoftKeyInfo AUTOButton
        {
            get
            {
                return m_AUTOButton;
            }
        }

        /// <summary>
        /// Like every accessor here, returns the same instance the panel holds, so changes made
        /// through it affect the key on the panel.
        /// </summary>
        public IOneOfNSelectionSoftKeyInfo DSSS1MButton
        {
            get
            {
                return m_DSSS1MButton;
            }
        }

        public IOneOfNSelectionSoftKeyInfo DSSS2MButton
        {
            get
            {
                return m_DSSS2MButton;
            }
        }
        public IOneOfNSelectionSoftKeyInfo CCK5_5MButton
        {
            get
            {
                return m_CCK5_5MButton;
            }
        }
        public IOneOfNSelectionSoftKeyInfo CCK11MButton
        {
            get
            {
                return m_CCK11MButton;
            }
        }

        public IOneOfNSelectionSoftKeyInfo PBCC5_5MButton
        {
            get
            {
                return m_PBCC5_5MButton;
            }

        } 

        public IOneOfNSelectionSoftKeyInfo PBCC11MButton
        {
            get
            {
                return m_PBCC11MButton;
            }

        }

        public IOneOfNSelectionSoftKeyInfo PBCC22MButton
        {
            get
            {
                return m_PBCC22MButton;
            }
        }

        /// <summary>
        /// Exposes the key set up with label "PBCC 33.0Mbps" and ButtonData PBCC33M, the last key
        /// in the panel's order.
        /// </summary>
        public IOneOfNSelectionSoftKeyInfo PBCC33MButton
        {
            get
            {
                return m_PBCC33MButton;
            }
        }
 
    }

}
