using Agilent.SA.Application;
using Agilent.SA.AppCommon;
using Agilent.SA.FrameworkCore;
using Agilent.SA.Measurements.WLANMeasUtil;
using Agilent.SA.Types;
using Agilent.SA.Utils;
using Agilent.UX.Support.Interfaces;
using Agilent.SA.Controls.SoftKeyControl;
using Agilent.UX.SoftKeyControl;
using Agilent.SA.InstInterfaces;
using Agilent.SA.MeasPresentation;
using Agilent.SA.PanelFramework;
using Keysight.SA.Data;
using Agilent.Sa.Utils;
using Agilent.SA.LogicalLicenseInterfaces;

namespace Agilent.SA.WLAN
{
    /// <summary>
    /// OFDM setup panel shared by several radio standards. The standard passed in decides which
    /// keys appear and what options the subpanels offer.
    /// </summary>
    internal class WLANOFDMSetupPannelInfo : SoftPanelInfo
    {
        private IOneOfNBranchSoftKeyInfo m_ModFormatButton;
        private IActiveFunctionSoftKeyInfo m_SubCarrierSpacingButton;
        private IOneOfNBranchSoftKeyInfo m_GuardIntervalButton;
        private IActiveFunctionSoftKeyInfo m_HESubCarrierSpacingButton;
        private IOneOfNBranchSoftKeyInfo m_HeLtfSizeButton;
        /// <summary>
        /// Help ids by index: [0] panel, [1] mod format, [2] subcarrier spacing, [3] and [4] guard
        /// interval, [5] HE subcarrier spacing.
        /// </summary>
        private int[] m_helpId;
        private WLANRadioStandard m_radio;
        /// <summary>
        /// SCPI name of the radio standard, appended to every parameter name so that each standard
        /// reads its own parameters.
        /// </summary>
        private string m_suffix;
        /// <summary>
        /// Stays false unless a third constructor argument is given.
        /// </summary>
        private bool m_EnableHE = false;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dic">Measurements data dictionary</param>
        /// <param name="args">Constructor args
        ///  [0] int[] helpId
        ///  [1] WLANRadioStandard Radio standard
        ///  [2] bool Enable HE
        /// </param>      
        public WLANOFDMSetupPannelInfo(IDataDictionary dic, object[] args) :
            base(dic, args)
        {
            // Must run before InitializePanel, which reads m_radio, m_helpId, m_suffix and
            // m_EnableHE.
            ExtractArgs();

            //Helper function to create and initialize the softkeyinfo class   
            InitializePanel();

            //Bind the parameters to the button
            BindData();
        }

        /// <summary>
        /// Reads the args only when at least two are present. The HE flag is optional as the third
        /// arg.
        /// </summary>
        private void ExtractArgs()
        {
            if (ConstructorArgs != null && ConstructorArgs.Length >= 2)
            {
                // The casts throw InvalidCastException if an argument has a different type.
                m_helpId = (int[])ConstructorArgs[0];
                m_radio = (WLANRadioStandard)ConstructorArgs[1];
                if (ConstructorArgs.Length >= 3)
                {
                    m_EnableHE = (bool)ConstructorArgs[2];
                }
                m_suffix = 
                    EnumUtils.GetScpiName(m_radio);
            }
        }
  
        /// <summary>
        /// Derives the subpanel options from the radio standard, then builds the keys.
        /// InitializePanel indexes m_helpId up to [4], or up to [5] when HE is enabled, so callers
        /// pass at least that many ids.
        /// </summary>
        private void InitializePanel()
        {
            // The flags are passed to ModFormatPanelInfo and GuardIntervalPanelInfo as constructor
            // args. The 1/16 and Auto guard interval keys are turned on only for the HE-family
            // standards.
            bool modFormatHTSEnable = true;
            bool guardIntervalHTSEnable = false;
            bool guardInterval1_16Enable = false;
            bool guardIntervalAutoEnable = false;
            bool enableLtfSize = false;
            bool qam1024Enable = true;
            bool qam256Enable;
            
            // Legacy OFDM standards turn off the From SIG Syms keys and 256QAM.
            if (m_radio == WLANRadioStandard.MODE_80211ag ||
                m_radio == WLANRadioStandard.MODE_DSSS_OFDM ||
                m_radio == WLANRadioStandard.MODE_80211p5 ||
                m_radio == WLANRadioStandard.MODE_80211jp10)
            {
                // Chained assignment sets all three variables to the same value.
                modFormatHTSEnable = 
                    qam256Enable =
                    guardIntervalHTSEnable = false;
            }
            else if (m_radio == WLANRadioStandard.Std80211nDup20 ||
                        m_radio == WLANRadioStandard.Std80211nDup40 )
            {
                // 802.11n keeps the From SIG Syms keys but not 256QAM.
                qam256Enable = false;
                modFormatHTSEnable = guardIntervalHTSEnable = true;
            }
            else if (m_radio == WLANRadioStandard.Std80211ax20M ||
                      m_radio == WLANRadioStandard.Std80211ax40M ||
                      m_radio == WLANRadioStandard.Std80211ax80M ||
                      m_radio == WLANRadioStandard.Std80211axTwo80M ||
                      m_radio == WLANRadioStandard.Std80211ax160M)
            {
                // HE-family standards enable every option and also get the HE-LTF Size key.
                modFormatHTSEnable = 
                    qam256Enable =
                    guardIntervalHTSEnable =
                    guardInterval1_16Enable =
                    guardIntervalAutoEnable = true;
                enableLtfSize = true;
            }
            else if (m_radio == WLANRadioStandard.WLAN80211af6M ||
                      m_radio == WLANRadioStandard.WLAN80211af7M ||
                      m_radio == WLANRadioStandard.WLAN80211af8M)
            {
                modFormatHTSEnable = 
                    qam256Enable =
                    guardIntervalHTSEnable = true;
                // The 802.11af standards turn off 1024QAM in the mod format panel.
                qam1024Enable = false;
            }
            else
            {
                // Any other standard, 802.11ac or 802.11ah, uses the same flags as the 802.11af
                // standards but keeps 1024QAM.
                modFormatHTSEnable = 
                    qam256Enable =
                    guardIntervalHTSEnable = true;
            }
            // On Factory-family instruments, the 802.11ac, af and ah standards turn off 1024QAM when
            // neither the 80 MHz nor the 160 MHz bandwidth license is installed.
            if (m_suffix.StartsWith("AC") || m_suffix.StartsWith("AF")
                || m_suffix.StartsWith("AH"))
            {
                bool isFactory = LicenseUtil.InstrumentProductFamily == Keysight.SA.InstConfInterfaces.ProductFamilyEnum.Factory;
                if (isFactory && !WLANMeasUtilities.CheckWLANLicense(WLANType.Bandwidth80M)
                    && !WLANMeasUtilities.CheckWLANLicense(WLANType.Bandwidth160M))
                {
                    qam1024Enable = false; 
                }
            }
            //Create and Bind Mod Format Button
            m_ModFormatButton = SoftKeyInfoFactory.CreateInstance(m_ModFormatButton);
            m_ModFormatButton.ButtonStyle = OneOfNBranchStyle.Normal;
            m_ModFormatButton.HelpContext = m_helpId[1];
            m_ModFormatButton.LabelText1 = "Mod Format";
            m_ModFormatButton.Name = "Mod Format";
            m_ModFormatButton.Readback1 = " ";
            // Arg order must match what ModFormatPanelInfo expects: help id, From SIG Syms flag,
            // 256QAM flag, the enum parameter, then the 1024QAM flag.
            m_ModFormatButton.BranchContext = new SoftPanelActivationInfo(typeof(ModFormatPanelInfo), new object[] 
                { m_helpId[1],modFormatHTSEnable,qam256Enable,_dataDictionary.SafeGet<IEnumParameter>("ModFormat" + m_suffix),qam1024Enable});

            //Create and Bind SubCarrier Spacing Button
            m_SubCarrierSpacingButton = SoftKeyInfoFactory.CreateInstance(m_SubCarrierSpacingButton);
            m_SubCarrierSpacingButton.ButtonStyle = ActiveFunctionStyle.LabelAboveReadback;
            m_SubCarrierSpacingButton.HelpContext = m_helpId[2];
            m_SubCarrierSpacingButton.LabelText1 = "SubCarrier";
            m_SubCarrierSpacingButton.LabelText2 = "Spacing";
            m_SubCarrierSpacingButton.Name = "Subcarrier Spacing";

            // The HE subcarrier spacing key exists only when HE is enabled, and it is added and
            // bound under the same condition.
            if(m_EnableHE)
            {
                //Create and Bind SubCarrier Spacing Button(for HE)
                m_HESubCarrierSpacingButton = SoftKeyInfoFactory.CreateInstance(m_HESubCarrierSpacingButton);
                m_HESubCarrierSpacingButton.ButtonStyle = ActiveFunctionStyle.LabelAboveReadback;
                m_HESubCarrierSpacingButton.HelpContext = m_helpId[5];
                m_HESubCarrierSpacingButton.LabelText1 = "HE SubCarrier";
                m_HESubCarrierSpacingButton.LabelText2 = "Spacing";
                m_HESubCarrierSpacingButton.Name = "HE Subcarrier Spacing";
            }

            //Create and Bind Guard Interval Button
            m_GuardIntervalButton = SoftKeyInfoFactory.CreateInstance(m_GuardIntervalButton);
            m_GuardIntervalButton.ButtonStyle = OneOfNBranchStyle.Normal;
            m_GuardIntervalButton.HelpContext = m_helpId[3];
            m_GuardIntervalButton.LabelText1 = "Guard Interval";
            m_GuardIntervalButton.Name = "Guard Interval";
            m_GuardIntervalButton.Readback1 = " ";
            // Args: the help ids pair, the From SIG Syms flag, the guard interval enum, the "other"
            // guard interval value, the 1/16 flag, the Auto flag.
            m_GuardIntervalButton.BranchContext = new SoftPanelActivationInfo(typeof(GuardIntervalPanelInfo),
                new object[] { new int[] { m_helpId[3], m_helpId[4] }, guardIntervalHTSEnable, _dataDictionary.SafeGet<IEnumParameter>("GuardInterval" + m_suffix), 
                _dataDictionary.SafeGet<IDoubleParameter>("OtherGuardInterval" + m_suffix), guardInterval1_16Enable, guardIntervalAutoEnable });

            // With HE the guard interval key gets a two-line label.
            if(m_EnableHE)
            {
                m_GuardIntervalButton.ButtonStyle = OneOfNBranchStyle.LabelAboveReadback;
                m_GuardIntervalButton.LabelText1 = "HE Guard";
                m_GuardIntervalButton.LabelText2 = "Interval";
            }

            if(enableLtfSize)
            {
                //Create and Bind LTF Size Button
                m_HeLtfSizeButton = SoftKeyInfoFactory.CreateInstance(m_HeLtfSizeButton);
                m_HeLtfSizeButton.ButtonStyle = OneOfNBranchStyle.Normal;
                // A fixed help id, not taken from m_helpId.
                m_HeLtfSizeButton.HelpContext = 46461;
                m_HeLtfSizeButton.LabelText1 = "HE-LTF Size";
                m_HeLtfSizeButton.Name = "HE-LTF Size";
                m_HeLtfSizeButton.Readback1 = " ";
                // The LTF size parameter has no suffix, so every HE-family standard shares one
                // parameter.
                m_HeLtfSizeButton.SelectedEnumParameter = _dataDictionary.SafeGet<EnumParameter>("HeLtfSize");
                m_HeLtfSizeButton.BranchContext = new SoftPanelActivationInfo(typeof(HeLtfSizePanelInfo));
            }
            

            //Add the buttons into the panel
            Add(m_ModFormatButton);
            Add(m_SubCarrierSpacingButton);
            if(m_EnableHE)
            {
                Add(m_HESubCarrierSpacingButton);
            }
            Add(m_GuardIntervalButton);
            Add(m_HeLtfSizeButton);

            //get the title string for the panel
            Name = "WLANOFDMSetupPannelInfo";
            string title = EnumUtils.GetGuiName(m_radio);
            // For example, a GUI name of "802.11a" gives the title "802.11a Setup".
            Title = title + " Setup";
            Name = Title;

            HelpContext = m_helpId[0];
        }

        #region Bind Data
     
        /// <summary>
        /// Binds readbacks to the same suffixed parameters that the subpanels received, so both
        /// show the same values.
        /// </summary>
        private void BindData()
        {
            m_ModFormatButton.SelectedEnumParameter = _dataDictionary.SafeGet<EnumParameter>("ModFormat" + m_suffix);
            m_GuardIntervalButton.SelectedEnumParameter = _dataDictionary.SafeGet<EnumParameter>("GuardInterval" + m_suffix);
            m_SubCarrierSpacingButton.SelectedDataParameter = _dataDictionary.SafeGet<DoubleParameter>("SubCarrierSpacing" + m_suffix); 
            if(m_EnableHE)
            {
                m_HESubCarrierSpacingButton.SelectedDataParameter = 
                    _dataDictionary.SafeGet<DoubleParameter>("HESubCarrierSpacing" + m_suffix); 
            }
        }
        #endregion End Bind Data
    }
}
