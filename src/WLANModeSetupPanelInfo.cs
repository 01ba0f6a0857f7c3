/*
 * Builds the WLAN mode setup soft panel: a Radio Std branch key bound to the WLANRadioStd enum, an
 * Auto/Man detection rotary bound to "WLANRadioStd Auto" that is added only with the 802.11ax
 * license, and a Global Settings branch added only when not standalone and PXIe sync is supported.
 * While events are connected, turning auto detection on with a current measurement other than EVM,
 * EVMM or FLAT posts a settings-conflict error. Application and CurrentMeasurement are looked up
 * through the instrument service provider on every read.
 */
using System;
using Agilent.SA.AppCommon;
using Agilent.SA.Application;
using Agilent.SA.Data.General;
using Agilent.SA.InstInterfaces;
using Agilent.SA.LogicalLicenseInterfaces;
using Agilent.SA.Measurements;
using Agilent.SA.Measurements.WLANMeasUtil;
using Agilent.SA.Utils;
using Keysight.SA.Data;

namespace Agilent.SA.WLAN
{
    #region WlanModeSetupPanelInfo
    internal class WLANModeSetupPanelInfo : ModeSetupPanelBaseInfo
    {       
        private IOneOfNBranchSoftKeyInfo m_RadioStdButton;
        private WLANAppDisplay _wlanAppDisp;
        private IBranchSoftKeyInfo m_globalSettings;
        private IRotarySoftKeyInfo m_RadioStandardsDetectAutoBtn;

        private IBooleanParameter m_radioStdAuto;

        public WLANModeSetupPanelInfo(IDataDictionary dic, object[] args) :
            base(dic, args)
        {
            // args[0] must be a WLANAppDisplay or the cast throws. The Global Settings branch
            // context is rebuilt here so it carries this display; the next line needs
            // m_globalSettings already created by InitializeComponent.
            _wlanAppDisp = (WLANAppDisplay)args[0];
            ((IBranchInfo)m_globalSettings).BranchContext = new SoftPanelActivationInfo(typeof(GlobalSettingsSoftPanelInfo), new object[] { true, _wlanAppDisp });

        }

        /// <summary>
        /// The order of the Add calls sets key order: with the 802.11ax license the detection
        /// rotary comes before the Radio Std branch.
        /// </summary>
        protected override void InitializeComponent()
        {
            base.InitializeComponent();

            m_radioStdAuto = _dataDictionary.SafeGet<IBooleanParameter>("WLANRadioStd Auto");  

            // ----- Mode setup soft keys
            m_RadioStdButton = SoftKeyInfoFactory.CreateInstance(m_RadioStdButton);
            m_RadioStdButton.HelpContext = 45502;
            m_RadioStdButton.ButtonStyle = OneOfNBranchStyle.Normal1;
            m_RadioStdButton.UserEnabled = true;
            m_RadioStdButton.LabelText1 = "Radio Std";
            m_RadioStdButton.Name = "Radio Std";
            m_RadioStdButton.BranchContext = new SoftPanelActivationInfo(typeof(RadioStdPanelInfo));
            m_RadioStdButton.SelectedEnumParameter = _dataDictionary.SafeGet<IEnumParameter>("WLANRadioStd");
            // Radio Standard detection with auto-detect option
            m_RadioStandardsDetectAutoBtn = SoftKeyInfoFactory.CreateInstance(m_RadioStandardsDetectAutoBtn);
            m_RadioStandardsDetectAutoBtn.ButtonStyle = RotaryStyle.Normal3;
            m_RadioStandardsDetectAutoBtn.Enabled = true;            
            m_RadioStandardsDetectAutoBtn.LabelText1 = "Radio Std";
            m_RadioStandardsDetectAutoBtn.LabelText2 = "Detection";
            m_RadioStandardsDetectAutoBtn.AddElement("Auto", true);
            m_RadioStandardsDetectAutoBtn.AddElement("Man", false);
            m_RadioStandardsDetectAutoBtn.Name = "m_RadioStandardsDetectAutoBtn";
            m_RadioStandardsDetectAutoBtn.SelectedBooleanParameter = _dataDictionary.SafeGet<IBooleanParameter>("WLANRadioStd Auto");    
            m_RadioStandardsDetectAutoBtn.UserEnabled = true;
            m_RadioStandardsDetectAutoBtn.HelpContext = 46369;

            m_globalSettings = SoftKeyInfoFactory.CreateInstance(m_globalSettings); 
            m_globalSettings.Position = 5;
            m_globalSettings.ButtonStyle = BranchStyle.Normal6;
            m_globalSettings.LabelText1 = "Global";
            m_globalSettings.LabelText2 = "Settings";
            m_globalSettings.SupplementalText = "(All Modes)";
            m_globalSettings.UserEnabled = false;
            m_globalSettings.BranchContext = new SoftPanelActivationInfo(typeof(GlobalSettingsSoftPanelInfo), new object[] { true, _wlanAppDisp });
            m_globalSettings.HelpContext = 3554;               

            if(WLANMeasUtilities.CheckWLANLicense(WLANType.E80211ax))
            {
                this.Add(m_RadioStandardsDetectAutoBtn); // Rotary Radio Standard Detection
                this.Add(m_RadioStdButton);
            }
            else
            {
                this.Add(m_RadioStdButton);
            }

            if (!XsaConfigUtil.IsStandalone && IoUtils.SyncPXIeSupported)
            { 
                this.Add(m_globalSettings);
            }
             
            this.HelpContext = 45501;
        }
        protected override void ConnectEvents()
        {
            base.ConnectEvents();
            if (m_radioStdAuto != null)
            {

                // Paired with the removal in DisconnectEvents so the handler is attached only
                // while the panel is connected.
                m_radioStdAuto.ValueChanged += OnRadioStdAutoValueChanged;
            }
        }
        protected override void DisconnectEvents()
        {
            base.DisconnectEvents();
            if (m_radioStdAuto != null)
            {
                m_radioStdAuto.ValueChanged -= OnRadioStdAutoValueChanged;
            }
        }

        protected void OnRadioStdAutoValueChanged(object sender, EventArgs e)
        {
            if (m_radioStdAuto.Value)
            {
                // Auto detection of radio standard is only available for the EVM, EVM MIMO and Spectral Flatness measurements.
                // Pop-up an error info.                
                // With no current measurement there is nothing to warn about yet.
                if (CurrentMeasurement != null && (CurrentMeasurement.Name != "EVM") && (CurrentMeasurement.Name != "EVMM") && (CurrentMeasurement.Name != "FLAT"))
                {
                    // Only a message is posted; the auto setting stays on.
                    IMessageService msgService = InstrumentServiceProvider.GetService<IMessageService>();
                        msgService.PostErrorMsg(Keysight.Ccl.Api.ScpiStatusNumber.SettingsConflict, "Auto detection is not available for current measurement");   
                }
            }
        }


     
        protected IApplication Application
        {
            get
            {

                IApplicationContainer appContainer = InstrumentServiceProvider.GetService<IApplicationContainer>();
                // Null when the current application is not an IApplication, which makes
                // CurrentMeasurement null too.
                return appContainer.CurrentApplication as IApplication;
            }
        }

        protected MeasurementBase CurrentMeasurement
        {
            get
            {
                if (this.Application != null)
                {
                    return this.Application.CurrentMeasurement as MeasurementBase;
                }
                return null;
            }
        }
    }
    #endregion //WlanModeSetupPanelInfo
}
