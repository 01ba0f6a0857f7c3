/*
 * Sets up and runs the WLAN measurement application. Construction builds the mode-wide parameters,
 * factories and SCPI bindings. Initialize then copies the platform database, writes the WLAN
 * license flags into that copy, and creates, wires and registers a product-dependent set of
 * measurements. The license flags in m_platformDBItems decide which radio standards can be chosen
 * and which one is the default, at Initialize and again after each preset or license change. While
 * the mode runs, radio-standard and measurement changes drive the data-source lock, conflict
 * messages and a saved center frequency for the 80+80 standards.
 */
namespace Agilent.SA.WLAN
{
    using Agilent.SA.Application;
    using Agilent.SA.Application.ResourceCatalog.files.Common;
    using Agilent.SA.Application.ResourceCatalog.files.WLANError;
    using Agilent.SA.InstInterfaces;
    using Agilent.SA.Instrument.Shared;
    using Agilent.SA.LicenseHandlerInterfaces;
    using Agilent.SA.LogicalLicenseInterfaces;
    using Agilent.SA.Measurements;
    using Agilent.SA.Measurements.Ccdf;
    using Agilent.SA.Measurements.ChannelPower;
    using Agilent.SA.Measurements.MonitorSpectrum;
    using Agilent.SA.Measurements.ModFormat;
    using Agilent.SA.Measurements.MsoOptions;
    using Agilent.SA.Measurements.OccupiedBW;
    using Agilent.SA.Measurements.Sem;
    using Agilent.SA.Measurements.ScpiSettings;
    using Agilent.SA.Measurements.SpectralFlatness;
    using Agilent.SA.Measurements.SpuriousEmission;
    using Agilent.SA.Measurements.Waveform;
    using Agilent.SA.Measurements.WlanEvm;
    using Agilent.SA.Measurements.WlanEvmMimo;
    using Agilent.SA.Measurements.WLANFlexibleCaptureMeasurement;
    using Agilent.SA.Measurements.WlanIbspMeasurement;
    using Agilent.SA.Measurements.WLANMeasUtil;
    using Agilent.SA.Measurements.WlanPvT;
    using Agilent.SA.Measurements.WLANTimeCapture;
    using Agilent.SA.Serialize;
    using Agilent.SA.Types;
    using Agilent.SA.Utils;
    using Common.DR;
    using Keysight.Ccl.Api;
    using Keysight.Ccl.Api.UI;
    using Keysight.Ccl.Api.UI.Scpi;
    using Keysight.Ccl.Api.UI.UIAdapters;
    using Keysight.NativeMemory.Arrays;
    using Keysight.SA.Data;
    using Keysight.SA.InstConfInterfaces;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using Xsa.Measurement.Core;

    public partial class WLANApplication : ApplicationBase, IIQCaptureApplication
    {
        /// <summary>
        /// Relative folder that PresetMaskDirectory places under the personal folder. On Windows,
        /// Path.Combine turns the two constants below into WLAN\data\masks. Static initializers in
        /// one file run in text order, so this value is ready before PresetMaskDirectory is built
        /// from it. The constants it reads are compile-time values, so their later position does
        /// not matter.
        /// </summary>
        private static string FOLDER_NAME_FOR_MASK = Path.Combine(WlanPresetMaskDefaultFilePath, WlanPresetMaskDefaultFolderName);
        /// <summary>
        /// Private clone of the platform database, made in GetPlatformInformation and published
        /// back under "PlatformDatabase". It holds the seven license flags that CheckLicenses
        /// writes and that Initialize, SetRadioStdState and the license-change handler read. Those
        /// reads unbox straight to bool, so each key read that way has to be present with a bool
        /// value.
        /// </summary>
        private Hashtable m_platformDBItems;
        private IDataDictionary m_data;
        /// <summary>
        /// Passed as minimum and maximum to the trigger delay TimeDataElements built for the
        /// TRIGger:SEQuence nodes. TriggerDelayDef is both their default and the step of the
        /// LinearSequenceProvider in AddBWCTriggerScpiNode.
        /// </summary>
        private const double TriggerDelayMin = -0.15;
        private const double TriggerDelayMax = 0.5;
        private const double TriggerDelayDef = 1E-06;
        private TimeDataElement m_triggerDelayDataElement;
        /// <summary>
        /// One field per measurement. Initialize fills only those its product branch creates, so
        /// the fields for ccdf, monitor spectrum, spurious, flexible capture, IBSP and EVM MIMO can
        /// stay null. Code that touches them checks for null first.
        /// </summary>
        private WlanChpMeasurement m_chpMeasurement;
        private ObwMeasurement m_obwMeasurement;
        private WlanCcdf m_ccdfMeasurement;
        private WlanPvTMeasurement m_pvtMeasurement;
        private WlanSemMeasurement m_semMeasurement;
        private SpuriousEmissionMeasurement m_spuriousEmissionMeasurement;
        private WlanSpectralFlatnessMeasurement m_spectralFlatnessMeasurement;
        private WlanEvmMeasurement m_wlanEvmMeasurement;
        private WlanMonitorSpectrumMeasurement m_monitorSpecMeasurement;
        private WlanWaveformMeas m_waveformMeasurement;
        private WlanEvmMimo m_evmMimoMeasurement;
        private FlexibleCaptureMeasurement m_wlanFlexCapMeasurement;
        private IbspMeasurement m_wlanIbspMeasurement;
        /// <summary>
        /// Both helpers are built in InitializeDataObjects and add their own nodes in AddScpi.
        /// Initialize also registers m_calcClimitsFail with DataCollector.
        /// </summary>
        private CalcDataCompPeak m_calcDataCompPeak;
        private CalcClimitsFail m_calcClimitsFail;
        private IEnumParameter m_optAttenMinClip;
        private ImmediateAction m_preselectorCenter;
        private CommonPreselectorCenter m_commonPreselCenter;
        private IRelativeAmplitudeParameter m_peakToMeanRatio;
        /// <summary>
        /// Looked up under "Calculate Climits Fail" in Initialize, before MeasurementSwitched first
        /// runs. It is then set to true on every measurement switch.
        /// </summary>
        private IBooleanParameter m_calcClimitsFailResult;
        /// <summary>
        /// These external-gain parameters are fetched from m_data in DoStart and may be null when a
        /// key is absent. Each one is used only after a null check.
        /// </summary>
        private IRelativeAmplitudeParameter m_extGainPreamp;
        private IRelativeAmplitudeParameter m_extGainMS;
        private IRelativeAmplitudeParameter m_extGainBTS;
        private IRelativeAmplitudeParameter m_extGainLossMS;
        private IRelativeAmplitudeParameter m_extGainLossBTS;
        private IEnumParameter m_extGainEnum;
        private IEnumParameter m_extGainValueSelect;
        private IOnOffParameter m_noiseFloorExtension;
        private NoiseReducParamEvents m_noiseReducParamEvents;
        /// <summary>
        /// Created in InitializeDataObjects during construction, so it already exists when
        /// Initialize sets the radio-standard default. Its RadioStandard enum is the parameter that
        /// all license, bandwidth and 80+80 logic reads and changes.
        /// </summary>
        public StateFactoryWlanModeSetup WlanModeSetupStateFactory { get; set; }
        /// <summary>
        /// Bound to [:SENSe]:FEED:DATA. It is enabled only while the current measurement is an
        /// IIQCaptureMeasurement and, after a radio-standard change, only when the standard is not
        /// one of the two 80+80 values. Each time it is locked, it is first set back to Inputs.
        /// </summary>
        private IEnumParameter m_dataSource;
        /// <summary>
        /// Runs DoCurrentMeasToCaptureBuffer. m_isCaptureBufferValid then records whether
        /// CaptureBuffer now holds any samples. The flag is not saved or recalled.
        /// </summary>
        private ImmediateAction m_currentMeasToCaptureBuffer;
        private IBooleanParameter m_isCaptureBufferValid;
        /// <summary>
        /// RU vectors cached from the data dictionary at construction. The RU SCPI handlers read
        /// them and replace each one with a whole new ListValue. Their lengths are not fixed; a
        /// command of any length sets the new length.
        /// </summary>
        private IListParameter _ruSizeList;
        private IListParameter _ruStateList;
        private IListParameter _ruMcsList;
        private const string WlanPresetMaskDefaultFilePath = "WLAN\\data";
        private const string WlanPresetMaskDefaultFolderName = "masks";
        /// <summary>
        /// Saved center frequency for 80+80 measurements. SaveShadowCF stores it and sets
        /// m_shadowState; RecallShadowCF restores it and clears the flag. m_presetState is true
        /// from Presetting to Presetted. During that time a recall drops the saved value instead of
        /// writing it back.
        /// </summary>
        private double m_shadowCF;
        private bool m_shadowState;
        private bool m_presetState;
        private IRemoteConnectionInfoManager _remoteManager;
        private IMessageService _messageService;
        /// <summary>
        /// Resolved from InstrumentServiceProvider on the first get and cached after that. The
        /// setter throws once any value exists, including one the getter has already resolved. An
        /// injected service therefore has to be set before the first read, for example before an RU
        /// list query posts an error.
        /// </summary>
        public IMessageService MessageService
        {
            get
            {
                return _messageService ?? (_messageService = InstrumentServiceProvider.GetService<IMessageService>());
            }
            set
            {
                if (_messageService != null)
                {
                    throw new InvalidOperationException("MessageService is already constructed or injected.");
                }

                _messageService = value;
            }
        }
        /// <summary>
        /// Owned by this class. ReleaseCaptureBuffer disposes it and sets it to null, and
        /// UpdateStatusForCaptureBuffer derives m_isCaptureBufferValid from it.
        /// </summary>
        public SingleArray CaptureBuffer { get; set; }
        public Hashtable IQDataTable { get; set; }

        /// <summary>
        /// Runs before Initialize. It builds the data objects and WlanModeSetupStateFactory, which
        /// Initialize and the later handlers depend on.
        /// </summary>
        public WLANApplication()
        {

            // Resolved once here and used only by ExitRemoteApplication to release all remote
            // connections.
            this._remoteManager = InstrumentServiceProvider.GetService<IRemoteConnectionInfoManager>();

            base.ApplicationName = "WLAN";
            base.HelpContext = 0xacba;
            // The using block disposes the manager right after InitializeDataObjects returns.
            // Every factory must therefore be added to it inside that call.
            using (StateFactoryManager manager = new StateFactoryManager(base.DataDictionary, base._scpiExtender))
            {
                this.InitializeDataObjects(manager);
            }
        }

        /// <summary>
        /// Runs after the constructor. It gets the platform copy and licenses, picks the
        /// radio-standard default, and builds measurements for the product family. Each measurement
        /// is created, then linked through ConstructRelationWithMac, then added, and then the
        /// default measurement is chosen. Only after that are sharing, event handlers and parameter
        /// defaults set up. MeasurementSwitched is called at the end of that sequence and needs
        /// both the current measurement and m_calcClimitsFailResult.
        /// </summary>
        public override void Initialize(IApplicationInfo appInfo, string measName)
        {
            base.Initialize(appInfo, measName);
            // Of these settings, only ApplicationVersion is used below; it becomes the suffix of
            // the factory file name.
            AssemblySettings settings = new AssemblySettings();
            string macFactoryPort = settings["macFactoryPort"];
            string macFactoryHost = settings["macFactoryHost"];
            string macFactoryMode = settings["macFactoryMode"];
            string applicationVersion = settings["ApplicationVersion"];

            // Loaded once and passed to the flexible capture and IBSP measurements, whose
            // ConstructRelationWithMac overloads take an assembly.
            System.Reflection.Assembly measCoreAssembly = System.Reflection.Assembly.Load("MeasScience");
            // This has to come before the license reads below, because it fills m_platformDBItems.
            this.GetPlatformInformation();
            // The first license found sets the default, in the order a/b/g, ah, af, ax. For
            // example, with only ah and ax licensed the default becomes WLAN80211ah1M. With none
            // of the four, the default is left as the factory set it.
            if ((bool)this.m_platformDBItems["WLAN11abgLicense"])
            {
                this.WlanModeSetupStateFactory.RadioStandard.DefaultValue = WLANRadioStandard.MODE_80211ag;
            }
            else if ((bool)this.m_platformDBItems["WLAN11ahLicense"])
            {
                this.WlanModeSetupStateFactory.RadioStandard.DefaultValue = WLANRadioStandard.WLAN80211ah1M;
            }
            else if ((bool)this.m_platformDBItems["WLAN11afLicense"])
            {
                this.WlanModeSetupStateFactory.RadioStandard.DefaultValue = WLANRadioStandard.WLAN80211af6M;
            }
            else if ((bool)this.m_platformDBItems["WLAN11axLicense"])
            {
                this.WlanModeSetupStateFactory.RadioStandard.DefaultValue = WLANRadioStandard.Std80211ax20M;
            }

            // Product families without the CG attribute get the full measurement set, with monitor
            // spectrum as the default. The else branch builds a reduced set, with channel power as
            // the default.
            if (!ProductNames.ProductFamilyHasAttribute(LicenseUtil.InstrumentProductFamily, XFamilyMarket.CG))
            {
                #region WLAN-Meas
                this.m_chpMeasurement = new WlanChpMeasurement(this, this.CreateMeasConfig());
                this.m_obwMeasurement = new WlanObwMeasurement(this, this.CreateMeasConfig());
                this.m_ccdfMeasurement = new WlanCcdf(this, this.CreateIqMeasConfig());
                this.m_semMeasurement = new WlanSemMeasurement(this, this.CreateMeasConfig());
                this.m_spuriousEmissionMeasurement = new SpuriousEmissionMeasurement(this, this.CreateMeasConfig(), MeasMode.WlanSpuriousEmission);
                this.m_pvtMeasurement = new WlanPvTMeasurement(this, this.CreateIqMeasConfig());
                this.m_spectralFlatnessMeasurement = new WlanSpectralFlatnessMeasurement("FLAT", this, this.CreateIqMeasConfig());
                this.m_wlanEvmMeasurement = new WlanEvmMeasurement("EVM", "EVM", this, this.CreateIqMeasConfig());

                // Flexible capture needs three things: a non-tablet presentation, a WLSLicense
                // flag that is present and true, and ListSequenceSupported true. Otherwise the
                // field stays null and is skipped when linked and registered.
                if (UiType.Tablet != InstrumentServiceProvider.SafeGetService<IPresentation>().CurrentPresentation &&
                    this.m_platformDBItems.Contains("WLSLicense") && (bool)this.m_platformDBItems["WLSLicense"]
                     && (bool)this.m_platformDBItems["ListSequenceSupported"])
                {
                    this.m_wlanFlexCapMeasurement = new FlexibleCaptureMeasurement("WLS", this, new MeasConfig());
                }

                this.m_monitorSpecMeasurement = new WlanMonitorSpectrumMeasurement(this, this.CreateMeasConfig());
                this.m_waveformMeasurement = new WlanWaveformMeas(this, this.CreateWlanWaveformMeasConfig());

                // For example, an ApplicationVersion of "1.2" gives "WLAN.1.2". Every measurement
                // links to the same file name.
                string measFactoryFile = "WLAN." + applicationVersion;

                // Each measurement is linked before it is registered. Only channel power, OBW, SEM
                // and spurious emission also receive SetupHandler with the same arguments.
                this.m_chpMeasurement.ConstructRelationWithMac(measFactoryFile);
                this.m_chpMeasurement.SetupHandler(false, true, 0.0, false, OnOffAuto.Off);
                this.m_obwMeasurement.ConstructRelationWithMac(measFactoryFile);
                this.m_obwMeasurement.SetupHandler(false, true, 0.0, false, OnOffAuto.Off);
                this.m_ccdfMeasurement.ConstructRelationWithMac(measFactoryFile);
                this.m_semMeasurement.ConstructRelationWithMac(measFactoryFile);
                this.m_semMeasurement.SetupHandler(false, true, 0.0, false, OnOffAuto.Off);
                this.m_spuriousEmissionMeasurement.ConstructRelationWithMac(measFactoryFile);
                this.m_spuriousEmissionMeasurement.SetupHandler(false, true, 0.0, false, OnOffAuto.Off);
                this.m_pvtMeasurement.ConstructRelationWithMac(measFactoryFile);
                this.m_spectralFlatnessMeasurement.ConstructRelationWithMac(measFactoryFile);
                this.m_wlanEvmMeasurement.ConstructRelationWithMac(measFactoryFile);

                if (this.m_wlanFlexCapMeasurement != null)
                {
                    this.m_wlanFlexCapMeasurement.ConstructRelationWithMac(measFactoryFile, measCoreAssembly);
                    this.m_wlanFlexCapMeasurement.InitialRadioStandardInterface();
                }
                this.m_monitorSpecMeasurement.ConstructRelationWithMac(measFactoryFile);
                this.m_waveformMeasurement.ConstructRelationWithMac(measFactoryFile);

                // Measurements are registered in this order. The waveform measurement is added
                // last.
                this.AddMeasurement(this.m_chpMeasurement);
                this.AddMeasurement(this.m_obwMeasurement);
                this.AddMeasurement(this.m_ccdfMeasurement);
                this.AddMeasurement(this.m_semMeasurement);
                this.AddMeasurement(this.m_spuriousEmissionMeasurement);
                this.AddMeasurement(this.m_pvtMeasurement);
                this.AddMeasurement(this.m_spectralFlatnessMeasurement);
                this.AddMeasurement(this.m_wlanEvmMeasurement);

                if (this.m_wlanFlexCapMeasurement != null)
                {
                    this.AddMeasurement(this.m_wlanFlexCapMeasurement);
                }
                
                this.AddMeasurement(this.m_monitorSpecMeasurement);
                AddMeasurement(this.m_waveformMeasurement);

                // measName chooses the starting measurement when it matches one that was
                // registered. Otherwise monitor spectrum is used.
                base.SetDefaultOrSelectedMeasurement(m_monitorSpecMeasurement, measName);
                #endregion
            }
            else
            {
                // The reduced set has no spurious emission measurement. CCDF and monitor spectrum
                // are built only for the single product family tested here, so their fields can be
                // null later.
                this.m_chpMeasurement = new WlanChpMeasurement(this, this.CreateMeasConfig());
                this.m_obwMeasurement = new WlanObwMeasurement(this, this.CreateMeasConfig());
                if (LicenseUtil.InstrumentProductFamily == ProductFamilyEnum.CXA_Signal_Analyzer)
                {
                    this.m_ccdfMeasurement = new WlanCcdf(this, this.CreateIqMeasConfig());
                }
                this.m_semMeasurement = new WlanSemMeasurement(this, this.CreateMeasConfig());
                this.m_pvtMeasurement = new WlanPvTMeasurement(this, this.CreateIqMeasConfig());
                this.m_spectralFlatnessMeasurement = new WlanSpectralFlatnessMeasurement("FLAT", this, this.CreateIqMeasConfig());
                this.m_wlanEvmMeasurement = new WlanEvmMeasurement("EVM", "EVM", this, this.CreateIqMeasConfig());
                // IBSP is created only with the af license. The same test guards its linking and
                // registration below, so a null IBSP is never used.
                if (this.m_platformDBItems.Contains("WLAN11afLicense") && (bool)this.m_platformDBItems["WLAN11afLicense"])
                {
                    this.m_wlanIbspMeasurement = new IbspMeasurement("ACLR", this, this.CreateMeasConfig());
                }

                IxSAConfiguration configService = InstrumentServiceProvider.GetService<IxSAConfiguration>();
                // SafeGet returns the default int when the entry is missing, so a missing entry
                // counts as fewer than two outputs.
                int MimoDUTValue = m_platformDBItems.SafeGet<int>("True Mimo DUT Outputs");
                // This static flag is set on every path through this branch, before any EVM MIMO
                // instance exists.
                WlanEvmMimo.SisoTwo80Capability = true;
                // EVM MIMO is built only when not standalone, and then only if the platform
                // reports at least two true MIMO DUT outputs or the sequence-analyzer switch
                // feature is licensed.
                if (!XsaConfigUtil.IsStandalone)
                {
                    if ((MimoDUTValue >= 2) || LicenseUtil.IsFeatureLicensed("LicenseSeqAnSwitchMimoMeas"))
                    {
                        this.m_evmMimoMeasurement = new WlanEvmMimo("EVMM", "EVMMimo", this, this.CreateIqMeasConfig());
                    }
                }
                string measFactoryFile = "WLAN." + applicationVersion;

                this.m_chpMeasurement.ConstructRelationWithMac(measFactoryFile);
                this.m_obwMeasurement.ConstructRelationWithMac(measFactoryFile);
                if (this.m_ccdfMeasurement != null)
                {
                    this.m_ccdfMeasurement.ConstructRelationWithMac(measFactoryFile);
                }
                this.m_semMeasurement.ConstructRelationWithMac(measFactoryFile);
                this.m_pvtMeasurement.ConstructRelationWithMac(measFactoryFile);
                this.m_spectralFlatnessMeasurement.ConstructRelationWithMac(measFactoryFile);
                this.m_wlanEvmMeasurement.ConstructRelationWithMac(measFactoryFile);
                if (this.m_platformDBItems.Contains("WLAN11afLicense") && (bool)this.m_platformDBItems["WLAN11afLicense"])
                {
                    this.m_wlanIbspMeasurement.ConstructRelationWithMac(measFactoryFile, measCoreAssembly);
                }
                if (this.m_evmMimoMeasurement != null)
                {
                    this.m_evmMimoMeasurement.ConstructRelationWithMac(measFactoryFile);
                }

                this.AddMeasurement(this.m_chpMeasurement);
                this.AddMeasurement(this.m_obwMeasurement);
                if (this.m_ccdfMeasurement != null)
                {
                    this.AddMeasurement(this.m_ccdfMeasurement);
                }
                this.AddMeasurement(this.m_semMeasurement);
                this.AddMeasurement(this.m_pvtMeasurement);
                this.AddMeasurement(this.m_spectralFlatnessMeasurement);
                this.AddMeasurement(this.m_wlanEvmMeasurement);
                if (this.m_platformDBItems.Contains("WLAN11afLicense") && (bool)this.m_platformDBItems["WLAN11afLicense"])
                {
                    this.AddMeasurement(this.m_wlanIbspMeasurement);
                }

                if (this.m_evmMimoMeasurement != null)
                {
                    this.AddMeasurement(this.m_evmMimoMeasurement);
                }
                // Monitor spectrum is created, linked and registered here in one step, under the
                // same product-family test as CCDF.
                if (LicenseUtil.InstrumentProductFamily == ProductFamilyEnum.CXA_Signal_Analyzer)
                {
                    this.m_monitorSpecMeasurement = new WlanMonitorSpectrumMeasurement(this, this.CreateMeasConfig());
                    this.m_monitorSpecMeasurement.ConstructRelationWithMac(measFactoryFile);
                    this.AddMeasurement(this.m_monitorSpecMeasurement);
                }

                this.m_waveformMeasurement = new WlanWaveformMeas(this, this.CreateWlanWaveformMeasConfig());
                this.m_waveformMeasurement.ConstructRelationWithMac(measFactoryFile);
                this.AddMeasurement(this.m_waveformMeasurement);

                // The starting measurement is channel power unless measName picks another
                // registered measurement.
                base.SetDefaultOrSelectedMeasurement(this.m_chpMeasurement, measName);
            }

            // m_data is the same dictionary as DataDictionary and is cached for later lookups. It
            // is assigned here, so it is not available in earlier steps.
            this.m_data = ((IDataContainer)this).DataDictionary;
            ///Add DataCollector for Calc Climits Fail
            DataCollector.Collect(this.m_calcClimitsFail, this, false, _scpiExtender);

            // The sharing table is filled and handed to StateSharing before the mode-specific data
            // objects are initialized.
            this.ConfParameterSharing();
            this.InitializeDataObjectByMode();

            // This must be assigned before MeasurementSwitched is called below, because that
            // handler writes it.
            this.m_calcClimitsFailResult = this.m_data["Calculate Climits Fail"] as IBooleanParameter;

            // After subscribing, the handler is called once, so the data-source lock and the
            // auto-detect warning match the initial measurement.
            this.MeasurementSwappedEvent += new EventHandler(this.MeasurementSwitched);
            this.MeasurementSwitched(this, EventArgs.Empty);
            // Presetting and Presetted bracket a preset, and RecallShadowCF reads that state
            // through m_presetState.
            this.Presetted += new EventHandler(this.WLANApplicationPresetted);
            this.Presetting += new EventHandler(this.WLANApplicationPresetting);
            // These writes change only the DefaultValue of each parameter, not its current value.
            this.m_data.SafeGet<IBooleanParameter>("Electrical Atten State").DefaultValue = false;
            this.m_data.SafeGet<IEnumParameter>("Pre-Adjust Atten").DefaultValue = PreAdjustAttenMethod.Auto;
            this.m_data.SafeGet<IBooleanParameter>("RF Input Range").DefaultValue = false;
            // When the path is enabled, the default path is ByPassThirdConverter and the
            // preselector-bypass default is false. Otherwise the defaults are PreselectedPeak and
            // true.
            bool pathControlSupported = MicrowavePathStateUtility.GetMpbPathEnabled(m_data);
            this.m_data.SafeGet<IEnumParameter>("Microwave Path Control").DefaultValue = pathControlSupported ?
                                                                              MicrowavePathEnum.ByPassThirdConverter :
                                                                              MicrowavePathEnum.PreselectedPeak;

            this.m_data.SafeGet<IBooleanParameter>("Microwave Preselector Bypass BWC").DefaultValue = !pathControlSupported;

            // Dependency infos are added last, after every measurement and data object exists.
            this.AddAmpCorrDepInfos();
        }

        /// <summary>
        /// Copies the two amplitude-correction permission flags from the data dictionary into a new
        /// MeasConfig. Both keys must hold bools, because they are unboxed directly.
        /// </summary>
        private MeasConfig CreateMeasConfig()
        {
            MeasConfig mConfig = new MeasConfig();
            if ((bool)this.DataDictionary["AmpcorLLAllowed"])
            {
                mConfig.SupportAmpcor = true;
            }
            else
            {
                mConfig.SupportAmpcor = false;
            }

            if ((bool)this.DataDictionary["MPAdapterAmpcorLLAllowed"])
            {
                mConfig.SupportMPAdapterAmpcor = true;
            }
            else
            {
                mConfig.SupportMPAdapterAmpcor = false;
            }

            return mConfig;
        }

        /// <summary>
        /// Starts from CreateMeasConfig and turns on baseband IQ, aux wideband and the RF2 mmWave
        /// input. It also sets UseExtGainBtsMs to false. The IQ-based measurements built in
        /// Initialize use it.
        /// </summary>
        private MeasConfig CreateIqMeasConfig()
        {
            MeasConfig mConfig = this.CreateMeasConfig();
            mConfig.SupportBBIQ = true;
            mConfig.UseExtGainBtsMs = false;
            mConfig.SupportAuxWB = true;
            mConfig.Support_RF2_Input_mmWave = true;
            return mConfig;
        }

        /// <summary>
        /// Mirrors the amplitude-correction flags and input options of CreateIqMeasConfig, but in a
        /// WaveformMeasConfig. SupportBBIQ is not set here.
        /// </summary>
        private WaveformMeasConfig CreateWlanWaveformMeasConfig()
        {
            WaveformMeasConfig mConfig = new WaveformMeasConfig();
            if ((bool)this.DataDictionary["AmpcorLLAllowed"])
            {
                mConfig.SupportAmpcor = true;
            }
            else
            {
                mConfig.SupportAmpcor = false;
            }

            if ((bool)this.DataDictionary["MPAdapterAmpcorLLAllowed"])
            {
                mConfig.SupportMPAdapterAmpcor = true;
            }
            else
            {
                mConfig.SupportMPAdapterAmpcor = false;
            }

            mConfig.UseExtGainBtsMs = false;
            mConfig.SupportAuxWB = true;
            mConfig.Support_RF2_Input_mmWave = true;
            return mConfig;
        }

        /// <summary>
        /// Adds a superior and a correction-state dependency for each correction path that is
        /// allowed.
        /// </summary>
        private void AddAmpCorrDepInfos()
        {
            if ((bool)this.DataDictionary["AmpcorLLAllowed"])
            {
                PureSuperiorDepInfo pureSuperiorDepInfo = new PureSuperiorDepInfo(this.DataDictionary, "AmpcorTableEditorState");
                this.DependencyResolver.Add(pureSuperiorDepInfo);
                CorrectionStateDepInfo correctionStateDepInfo = new CorrectionStateDepInfo(this.DataDictionary);
                this.DependencyResolver.Add(correctionStateDepInfo);
            }

            if ((bool)this.DataDictionary["MPAdapterAmpcorLLAllowed"])
            {
                PureSuperiorDepInfo pureSuperiorDepInfo = new PureSuperiorDepInfo(this.DataDictionary, "MPAdapterAmpcorTableEditorState");
                this.DependencyResolver.Add(pureSuperiorDepInfo);
                MPAdapterCorrectionStateDepInfo correctionStateDepInfo = new MPAdapterCorrectionStateDepInfo(this.DataDictionary);
                this.DependencyResolver.Add(correctionStateDepInfo);
            }

            // Init runs only when at least one dependency was added. With both flags false, the
            // resolver is left untouched.
            if ((bool)this.DataDictionary["AmpcorLLAllowed"] ||
                 (bool)this.DataDictionary["MPAdapterAmpcorLLAllowed"])
            {
                this.DependencyResolver.Init();
            }

        }

        /// <summary>
        /// Runs after every measurement swap, and once from Initialize.
        /// </summary>
        private void MeasurementSwitched(object sender, EventArgs e)
        {
            // The limit-fail result starts as true for the new measurement.
            this.m_calcClimitsFailResult.Value = true;
            // Only IQ capture measurements can read from the capture buffer. Any other measurement
            // forces the source back to Inputs and locks the control.
            IIQCaptureMeasurement iqCaptureMeasurement = this.CurrentMeasurement as IIQCaptureMeasurement;
            if (iqCaptureMeasurement != null)
            {
                m_dataSource.Enabled = true;
            }
            else
            {
                m_dataSource.Value = DataSourceSoapp.Inputs;
                m_dataSource.Enabled = false;
            }
            // Radio-standard auto detection works only with EVM, EVMM and FLAT. With auto on and
            // any other measurement, a settings-conflict message is posted, but the auto state
            // itself is not changed.
            if (this.CurrentMeasurement.Name != "EVM" && this.CurrentMeasurement.Name != "EVMM" && this.CurrentMeasurement.Name != "FLAT")
            {
                var radioStdAutoState = this.DataDictionary.SafeGet<IBooleanParameter>("WLANRadioStd Auto");
                if (radioStdAutoState.Value)
                {
                    var messageService = InstrumentServiceProvider.GetService<IMessageService>();
                    messageService.PostErrorMsg(
                        ScpiStatusNumber.SettingsConflict,
                        "Radio std auto detection is not available for current measurement");
                }
            }
        }

        /// <summary>
        /// Called from the constructor while factoryManager is still open. It builds mode-wide
        /// parameters, binds their SCPI, and adds the trigger and mode-setup factories.
        /// WlanModeSetupStateFactory and the RU list lookups rely on this having run.
        /// </summary>
        private void InitializeDataObjects(StateFactoryManager factoryManager)
        {
            // Continuous mode is always saved and recalled with the mode state.
            this.ContinuousMode.SaveRecallType = SaveRecallTypes.SaveRecallAlways;

            this.m_peakToMeanRatio = AttenParamFactory.CreatePeakToAverageRatio(_scpiExtender, 10, false);

            // The optimize-range enum wraps around and is not saved or recalled. Its current value
            // is set to MinNoise from the start.
            this.m_optAttenMinClip = new EnumParameter<PowRfRangeOptCommandType>(true, null);
            this.m_optAttenMinClip.DefaultValue = PowRfRangeOptCommandType.MinNoise;
            ((ScpiFactoryObject)this.m_optAttenMinClip).DisabledErrorMessage = "";
            ((EnumParameter<PowRfRangeOptCommandType>)this.m_optAttenMinClip).FormatProvider = null;
            this.m_optAttenMinClip.Key = "Optimize Mechanical Atten Range";
            this.m_optAttenMinClip.Value = this.m_optAttenMinClip.DefaultValue;
            this.m_optAttenMinClip.WrapAround = true;
            this.m_optAttenMinClip.SaveRecallType = SaveRecallTypes.NoSaveRecall;

            // Data source starts at Inputs and is always saved and recalled.
            this.m_dataSource = new EnumParameter<DataSourceSoapp>(true, null);
            this.m_dataSource.Key = "DataSource";
            this.m_dataSource.DefaultValue = DataSourceSoapp.Inputs;
            this.m_dataSource.Value = this.m_dataSource.DefaultValue;
            this.m_dataSource.SaveRecallType = SaveRecallTypes.SaveRecallAlways;

            // FEED:DATA is the main command and query, and FEED:SOURce is registered as an alias.
            this._scpiExtender.SetScpiCommand(this.m_dataSource, "[:SENSe]:FEED:DATA");
            this._scpiExtender.SetScpiQuery(this.m_dataSource, "[:SENSe]:FEED:DATA");
            this._scpiExtender.SetScpiAlias(this.m_dataSource, "[:SENSe]:FEED:SOURce", true, true);

            // Starts false because no buffer exists yet. It is not saved, since it reflects
            // runtime state only.
            this.m_isCaptureBufferValid = new BooleanParameter();
            this.m_isCaptureBufferValid.Key = "IsCaptureBufferValid";
            this.m_isCaptureBufferValid.DefaultValue = false;
            this.m_isCaptureBufferValid.Value = this.m_isCaptureBufferValid.DefaultValue;
            this.m_isCaptureBufferValid.SaveRecallType = SaveRecallTypes.NoSaveRecall;

            // The same action is reachable through the DATA:STORe and SOURce:STORe forms.
            this.m_currentMeasToCaptureBuffer = new ImmediateAction(new DoCurrentMeasToCaptureBufferDelegate(this.DoCurrentMeasToCaptureBuffer));
            this.DataDictionary.Add("Current Meas To Capture Buffer", m_currentMeasToCaptureBuffer);
            this._scpiExtender.SetImmediateActionCommand(m_currentMeasToCaptureBuffer, "[:SENSe]:FEED:DATA:STORe");
            this._scpiExtender.SetImmediateActionCommand(m_currentMeasToCaptureBuffer, "[:SENSe]:FEED:SOURce:STORe");

            // InitializeDataObject runs right after construction. Initialize later fetches
            // "Calculate Climits Fail" from the dictionary.
            this.m_calcClimitsFail = new CalcClimitsFail(this);
            this.m_calcClimitsFail.InitializeDataObject();

            this.m_calcDataCompPeak = new CalcDataCompPeak(50, true, this);

            // The action is always added to the dictionary, but its SCPI command exists only when
            // the preselector SCPI is available.
            this.m_preselectorCenter = new ImmediateAction();
            this.DataDictionary.Add("Preselector Center", m_preselectorCenter);
            if (IoUtils.PreselScpiAvailable)
            {
                this._scpiExtender.SetImmediateActionCommand(m_preselectorCenter, ScpiStrings.SensPowRfPcen);
            }

            // Factories added to the manager here are processed before the manager is disposed in
            // the constructor.
            factoryManager.Add(new ModeTriggerParamFactory(this.DataDictionary, this._scpiExtender), true);

            // Defaults to Preamp. DoStart sets it back to Preamp each time.
            m_extGainValueSelect = new EnumParameter<ExtGain>(false, null);
            this.m_extGainValueSelect.Key = "ExternalGainValueSelection";
            this.m_extGainValueSelect.DefaultValue = ExtGain.Preamp;
            this.m_extGainValueSelect.Value = this.m_extGainValueSelect.DefaultValue;
            this.m_extGainValueSelect.SaveRecallType = SaveRecallTypes.SaveRecallAlways;
            // The noise floor extension state gets its SCPI and an events helper tied to this
            // application's EventsManager.
            this.m_noiseFloorExtension = NoiseReducStateFactory.CreateNfeState();
            NoiseReducStateFactory.AddNfeScpi(base._scpiExtender, m_noiseFloorExtension, null);
            this.m_noiseReducParamEvents = new NoiseReducParamEvents(this.m_noiseFloorExtension, this.EventsManager);

            // Created before the RU lookups below, and kept in the property for Initialize and the
            // radio-standard handlers.
            WlanModeSetupStateFactory = new StateFactoryWlanModeSetup(this.DataDictionary, this);
            factoryManager.Add(this.WlanModeSetupStateFactory, true);

            // The three RU vectors are fetched with SafeGet once, after the factories are added,
            // and stay cached for the RU SCPI handlers.
            this._ruSizeList = this.DataDictionary.SafeGet<IListParameter>("Vector-RU Size");
            this._ruStateList = this.DataDictionary.SafeGet<IListParameter>("Vector-RU State");
            this._ruMcsList = this.DataDictionary.SafeGet<IListParameter>("Vector-MCS Per each user in each RU");
        }

        /// <summary>
        /// Clones the shared platform database and overrides CFDefault in the copy. When the WLAN
        /// license is active it adds the license flags, subscribes to license changes and publishes
        /// the copy back under "PlatformDatabase". Later readers of that key, such as
        /// ShowWBRequiredError, see this copy.
        /// </summary>
        private void GetPlatformInformation()
        {
            ISystemDataService service = InstrumentServiceProvider.GetService<ISystemDataService>();
            Hashtable platformDBItems = service.DataDictionary.SafeGet<Hashtable>("PlatformDatabase");
            // Hashtable.Clone is shallow. The copy can take new keys without touching the
            // service's table, but reference values are shared.
            this.m_platformDBItems = (Hashtable)platformDBItems.Clone();
            // 2.412e9 is written only to this application's copy.
            this.m_platformDBItems["CFDefault"] = 2.412e9;

            ILicenseHandler licenseHandler = LicenseHandlerHelper.GetLicenseHandler();
            if (licenseHandler != null)
            {
                // CheckLicenses runs only when license info exists and its State is true.
                // Otherwise the flags keep whatever the platform database held.
                ILogicalLicenseInfo info = licenseHandler.GetLicenseInfo("WLAN");
                if ((info != null) && info.State)
                {
                    this.CheckLicenses(info);
                }
            }
            // Later license changes reach OnWLANApplicationLicenseStateChanged, which rewrites the
            // same flags in this copy.
            licenseHandler.Subscribe("WLAN", new EventHandler(this.OnWLANApplicationLicenseStateChanged));

            // Publishing the copy after the license step puts the flags in the application's
            // dictionary.
            this.DataDictionary["PlatformDatabase"] = this.m_platformDBItems;
        }

        /// <summary>
        /// Writes seven flags, one per license type (E80211abg, n, ac, ax, WLS, ah, D80211af). Each
        /// is set to true or false, so after this call all seven keys exist with bool values.
        /// </summary>
        private void CheckLicenses(ILogicalLicenseInfo info)
        {
            ILicenseState<WLANType> property = (ILicenseState<WLANType>)info.Property;
            if (property.IsLicensed(WLANType.E80211abg))
            {
                this.m_platformDBItems["WLAN11abgLicense"] = true;
            }
            else
            {
                this.m_platformDBItems["WLAN11abgLicense"] = false;
            }
            if (property.IsLicensed(WLANType.E80211n))
            {
                this.m_platformDBItems["WLAN11nLicense"] = true;
            }
            else
            {
                this.m_platformDBItems["WLAN11nLicense"] = false;
            }
            if (property.IsLicensed(WLANType.E80211ac))
            {
                this.m_platformDBItems["WLAN11acLicense"] = true;
            }
            else
            {
                this.m_platformDBItems["WLAN11acLicense"] = false;
            }
            if (property.IsLicensed(WLANType.E80211ax))
            {
                this.m_platformDBItems["WLAN11axLicense"] = true;
            }
            else
            {
                this.m_platformDBItems["WLAN11axLicense"] = false;
            }
            if (property.IsLicensed(WLANType.WLS))
            {
                this.m_platformDBItems["WLSLicense"] = true;
            }
            else
            {
                this.m_platformDBItems["WLSLicense"] = false;
            }
            if (property.IsLicensed(WLANType.E80211ah))
            {
                this.m_platformDBItems["WLAN11ahLicense"] = true;
            }
            else
            {
                this.m_platformDBItems["WLAN11ahLicense"] = false;
            }
            if (property.IsLicensed(WLANType.D80211af))
            {
                this.m_platformDBItems["WLAN11afLicense"] = true;
            }
            else
            {
                this.m_platformDBItems["WLAN11afLicense"] = false;
            }
        }

        /// <summary>
        /// Runs when the mode starts. It fixes external gain to the preamp entry, subscribes to
        /// radio-standard changes and applies that handler once. Amplitude corrections are turned
        /// on before the base start and parameter coupling after it. MP-adapter corrections are
        /// enabled when allowed. DoStop undoes these steps.
        /// </summary>
        protected override void DoStart()
        {
            // Only the preamp gain stays editable. The MS and BTS gain and loss entries are
            // disabled. Any entry missing from m_data is skipped.
            this.m_extGainPreamp = this.m_data["ExtGainPreampDb"] as IRelativeAmplitudeParameter;
            if (this.m_extGainPreamp != null)
            {
                this.m_extGainPreamp.Enabled = true;
            }

            this.m_extGainMS = this.m_data["ExtGainMsDb"] as IRelativeAmplitudeParameter;
            if (this.m_extGainMS != null)
            {
                this.m_extGainMS.Enabled = false;
            }

            this.m_extGainBTS = this.m_data["ExtGainBtsDb"] as IRelativeAmplitudeParameter;
            if (this.m_extGainBTS != null)
            {
                this.m_extGainBTS.Enabled = false;
            }

            this.m_extGainLossMS = this.m_data["ExtGainMsLossDb"] as IRelativeAmplitudeParameter;
            if (this.m_extGainLossMS != null)
            {
                this.m_extGainLossMS.Enabled = false;
            }

            this.m_extGainLossBTS = this.m_data["ExtGainBtsLossDb"] as IRelativeAmplitudeParameter;
            if (this.m_extGainLossBTS != null)
            {
                this.m_extGainLossBTS.Enabled = false;
            }

            // Both selectors are set to Preamp to match the single enabled gain entry.
            this.m_extGainEnum = this.m_data["ExtGainEnum"] as IEnumParameter;
            if (this.m_extGainEnum != null)
            {
                this.m_extGainEnum.Value = ExtGain.Preamp;
            }

            this.m_extGainValueSelect.Value = ExtGain.Preamp;

            // The handler is called with a null sender, which applies the bandwidth checks and
            // data-source lock without changing the center frequency.
            if (this.WlanModeSetupStateFactory != null && this.WlanModeSetupStateFactory.RadioStandard != null)
            {
                this.WlanModeSetupStateFactory.RadioStandard.ValueChanged += this.RadioStandardValueChanged;
                this.RadioStandardValueChanged(null, null);
            }

            // Corrections are switched on before base.DoStart, and CoupleParameters runs after it.
            SetAmplitudeCorrectionStates(true);
            base.DoStart();
            this.CoupleParameters();

            // When MP-adapter correction is allowed, the apply switch and every element of the
            // state array are enabled. DoStop disables the same set.
            bool isAppliedMPAdapterAmpCorr = (bool)this.DataDictionary["MPAdapterAmpcorLLAllowed"];
            if (isAppliedMPAdapterAmpCorr)
            {
                IBooleanParameter MPAdapterAmpcorApplyCorrOnOff = DataDictionary.SafeGet<IBooleanParameter>("MPAdapterAmpcorApplyCorrections");
                MPAdapterAmpcorApplyCorrOnOff.Enabled = true;
                IBooleanParameterArray MPAdapterAmpcorStateOnOff = DataDictionary.SafeGet<IBooleanParameterArray>("MPAdapterAmpcorState");
                for (int i = 0; i < MPAdapterAmpcorStateOnOff.Size; i++)
                {
                    MPAdapterAmpcorStateOnOff[i].Enabled = true;
                }
            }
        }

        /// <summary>
        /// Runs after a preset. It ends the preset state and drops any saved center frequency, then
        /// reapplies the enum restrictions and the license-based radio-standard state that the
        /// preset may have reset.
        /// </summary>
        private void WLANApplicationPresetted(object sender, EventArgs e)
        {
            this.m_presetState = false;
            this.m_shadowState = false;
            this.SetModFormatState();
            this.SetGuardIntervalState();
            this.SetRadioStdState();
        }

        /// <summary>
        /// Disables modulation-format members that these standards do not offer, and gives each one
        /// a message text. The a/g, GDO, jp10 and p5 formats lose QAM256, QAM1024 and FromSignal.
        /// The n formats lose QAM256 and QAM1024, and the ah and af formats lose QAM1024. This
        /// method never re-enables a member, so repeated presets give the same result.
        /// </summary>
        private void SetModFormatState()
        {
            string QAM256 = "QAM256 is not a valid value";
            string QAM1024 = "QAM1024 is not a valid value";
            string FromSig = "FromSig is not a valid value";

            IEnumParameter ModFormatAGEnum = m_data.SafeGet<IEnumParameter>("ModFormatAG");
            IEnumParameter ModFormatGDOEnum = m_data.SafeGet<IEnumParameter>("ModFormatGDO");
            IEnumParameter ModFormatJP10Enum = m_data.SafeGet<IEnumParameter>("ModFormatJP10");
            IEnumParameter ModFormatP5Enum = m_data.SafeGet<IEnumParameter>("ModFormatP5");
            IEnumParameter ModFormatN20Enum = m_data.SafeGet<IEnumParameter>("ModFormatN20");
            IEnumParameter ModFormatN40Enum = m_data.SafeGet<IEnumParameter>("ModFormatN40");
            IEnumParameter ModFormatAH1Enum = m_data.SafeGet<IEnumParameter>("ModFormatAH1");
            IEnumParameter ModFormatAH2Enum = m_data.SafeGet<IEnumParameter>("ModFormatAH2");
            IEnumParameter ModFormatAH4Enum = m_data.SafeGet<IEnumParameter>("ModFormatAH4");
            IEnumParameter ModFormatAH8Enum = m_data.SafeGet<IEnumParameter>("ModFormatAH8");
            IEnumParameter ModFormatAH16Enum = m_data.SafeGet<IEnumParameter>("ModFormatAH16");
            IEnumParameter ModFormatAF6Enum = m_data.SafeGet<IEnumParameter>("ModFormatAF6");
            IEnumParameter ModFormatAF7Enum = m_data.SafeGet<IEnumParameter>("ModFormatAF7");
            IEnumParameter ModFormatAF8Enum = m_data.SafeGet<IEnumParameter>("ModFormatAF8");

            ModFormatAGEnum.GetEnumMemberInfo(WLAN11agnModFormat.QAM256).Enabled = false;
            ModFormatAGEnum.GetEnumMemberInfo(WLAN11agnModFormat.QAM256).DisabledErrorMessage = QAM256;
            ModFormatAGEnum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).Enabled = false;
            ModFormatAGEnum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).DisabledErrorMessage = QAM1024;
            ModFormatAGEnum.GetEnumMemberInfo(WLAN11agnModFormat.FromSignal).Enabled = false;
            ModFormatAGEnum.GetEnumMemberInfo(WLAN11agnModFormat.FromSignal).DisabledErrorMessage = FromSig;

            ModFormatGDOEnum.GetEnumMemberInfo(WLAN11agnModFormat.QAM256).Enabled = false;
            ModFormatGDOEnum.GetEnumMemberInfo(WLAN11agnModFormat.QAM256).DisabledErrorMessage = QAM256;
            ModFormatGDOEnum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).Enabled = false;
            ModFormatGDOEnum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).DisabledErrorMessage = QAM1024;
            ModFormatGDOEnum.GetEnumMemberInfo(WLAN11agnModFormat.FromSignal).Enabled = false;
            ModFormatGDOEnum.GetEnumMemberInfo(WLAN11agnModFormat.FromSignal).DisabledErrorMessage = FromSig;

            ModFormatJP10Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM256).Enabled = false;
            ModFormatJP10Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM256).DisabledErrorMessage = QAM256;
            ModFormatJP10Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).Enabled = false;
            ModFormatJP10Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).DisabledErrorMessage = QAM1024;
            ModFormatJP10Enum.GetEnumMemberInfo(WLAN11agnModFormat.FromSignal).Enabled = false;
            ModFormatJP10Enum.GetEnumMemberInfo(WLAN11agnModFormat.FromSignal).DisabledErrorMessage = FromSig;

            ModFormatP5Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM256).Enabled = false;
            ModFormatP5Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM256).DisabledErrorMessage = QAM256;
            ModFormatP5Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).Enabled = false;
            ModFormatP5Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).DisabledErrorMessage = QAM1024;
            ModFormatP5Enum.GetEnumMemberInfo(WLAN11agnModFormat.FromSignal).Enabled = false;
            ModFormatP5Enum.GetEnumMemberInfo(WLAN11agnModFormat.FromSignal).DisabledErrorMessage = FromSig;

            // The n20 and n40 formats keep FromSignal. Only the two QAM sizes are disabled.
            ModFormatN20Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM256).Enabled = false;
            ModFormatN20Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM256).DisabledErrorMessage = QAM256;
            ModFormatN20Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).Enabled = false;
            ModFormatN20Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).DisabledErrorMessage = QAM1024;

            ModFormatN40Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM256).Enabled = false;
            ModFormatN40Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM256).DisabledErrorMessage = QAM256;
            ModFormatN40Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).Enabled = false;
            ModFormatN40Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).DisabledErrorMessage = QAM1024;

            // The ah and af bandwidths lose only QAM1024.
            ModFormatAH1Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).Enabled = false;
            ModFormatAH1Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).DisabledErrorMessage = QAM1024;
            ModFormatAH2Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).Enabled = false;
            ModFormatAH2Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).DisabledErrorMessage = QAM1024;
            ModFormatAH4Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).Enabled = false;
            ModFormatAH4Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).DisabledErrorMessage = QAM1024;
            ModFormatAH8Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).Enabled = false;
            ModFormatAH8Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).DisabledErrorMessage = QAM1024;
            ModFormatAH16Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).Enabled = false;
            ModFormatAH16Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).DisabledErrorMessage = QAM1024;
            ModFormatAF6Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).Enabled = false;
            ModFormatAF6Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).DisabledErrorMessage = QAM1024;
            ModFormatAF7Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).Enabled = false;
            ModFormatAF7Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).DisabledErrorMessage = QAM1024;
            ModFormatAF8Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).Enabled = false;
            ModFormatAF8Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).DisabledErrorMessage = QAM1024;

            // The ac formats lose QAM1024 only for these two product families, and only when
            // neither the DuplicateBurst nor the TwoClientsUplink license is present.
            if (LicenseUtil.InstrumentProductFamily == ProductFamilyEnum.PathWave_X_Series_WLAN || 
                LicenseUtil.InstrumentProductFamily == ProductFamilyEnum.PathWave_X_Series_WLAN_Analyzer)
            {
                if (!WLANMeasUtilities.CheckWLANLicense(WLANType.DuplicateBurst) &&
                    !WLANMeasUtilities.CheckWLANLicense(WLANType.TwoClientsUplink))
                {
                    IEnumParameter ModFormatAC20Enum = m_data.SafeGet<IEnumParameter>("ModFormatAC20");
                    IEnumParameter ModFormatAC40Enum = m_data.SafeGet<IEnumParameter>("ModFormatAC40");
                    IEnumParameter ModFormatAC80Enum = m_data.SafeGet<IEnumParameter>("ModFormatAC80");
                    IEnumParameter ModFormatAC160Enum = m_data.SafeGet<IEnumParameter>("ModFormatAC160");
                    IEnumParameter ModFormatACT80Enum = m_data.SafeGet<IEnumParameter>("ModFormatACT80");

                    ModFormatAC20Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).Enabled = false;
                    ModFormatAC20Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).DisabledErrorMessage = QAM1024;
                    ModFormatAC40Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).Enabled = false;
                    ModFormatAC40Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).DisabledErrorMessage = QAM1024;
                    ModFormatAC80Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).Enabled = false;
                    ModFormatAC80Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).DisabledErrorMessage = QAM1024;
                    ModFormatAC160Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).Enabled = false;
                    ModFormatAC160Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).DisabledErrorMessage = QAM1024;
                    ModFormatACT80Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).Enabled = false;
                    ModFormatACT80Enum.GetEnumMemberInfo(WLAN11agnModFormat.QAM1024).DisabledErrorMessage = QAM1024;
                }
            }
        }

        /// <summary>
        /// Disables guard-interval members that these standards do not offer. The a/g, GDO, jp10
        /// and p5 lose both FromSignal and Auto; every other standard listed loses only Auto.
        /// Members are only disabled, never re-enabled.
        /// </summary>
        private void SetGuardIntervalState()
        {
            string FromSig = "FromSig is not a valid value";
            string Auto = "Auto is not a valid value";

            IEnumParameter GuardIntervalAGEnum = m_data.SafeGet<IEnumParameter>("GuardIntervalAG");
            GuardIntervalAGEnum.GetEnumMemberInfo(WLANGuardInterval.FromSignal).Enabled = false;
            GuardIntervalAGEnum.GetEnumMemberInfo(WLANGuardInterval.FromSignal).DisabledErrorMessage = FromSig;
            GuardIntervalAGEnum.GetEnumMemberInfo(WLANGuardInterval.Auto).Enabled = false;
            GuardIntervalAGEnum.GetEnumMemberInfo(WLANGuardInterval.Auto).DisabledErrorMessage = Auto;

            IEnumParameter GuardIntervalGDOEnum = m_data.SafeGet<IEnumParameter>("GuardIntervalGDO");
            GuardIntervalGDOEnum.GetEnumMemberInfo(WLANGuardInterval.FromSignal).Enabled = false;
            GuardIntervalGDOEnum.GetEnumMemberInfo(WLANGuardInterval.FromSignal).DisabledErrorMessage = FromSig;
            GuardIntervalGDOEnum.GetEnumMemberInfo(WLANGuardInterval.Auto).Enabled = false;
            GuardIntervalGDOEnum.GetEnumMemberInfo(WLANGuardInterval.Auto).DisabledErrorMessage = Auto;

            IEnumParameter GuardIntervalJP10Enum = m_data.SafeGet<IEnumParameter>("GuardIntervalJP10");
            GuardIntervalJP10Enum.GetEnumMemberInfo(WLANGuardInterval.FromSignal).Enabled = false;
            GuardIntervalJP10Enum.GetEnumMemberInfo(WLANGuardInterval.FromSignal).DisabledErrorMessage = FromSig;
            GuardIntervalJP10Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).Enabled = false;
            GuardIntervalJP10Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).DisabledErrorMessage = Auto;

            IEnumParameter GuardIntervalP5Enum = m_data.SafeGet<IEnumParameter>("GuardIntervalP5");
            GuardIntervalP5Enum.GetEnumMemberInfo(WLANGuardInterval.FromSignal).Enabled = false;
            GuardIntervalP5Enum.GetEnumMemberInfo(WLANGuardInterval.FromSignal).DisabledErrorMessage = FromSig;
            GuardIntervalP5Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).Enabled = false;
            GuardIntervalP5Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).DisabledErrorMessage = Auto;

            // From here on, FromSignal stays available and only Auto is disabled.
            IEnumParameter GuardIntervalN20Enum = m_data.SafeGet<IEnumParameter>("GuardIntervalN20");
            GuardIntervalN20Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).Enabled = false;
            GuardIntervalN20Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).DisabledErrorMessage = Auto;

            IEnumParameter GuardIntervalN40Enum = m_data.SafeGet<IEnumParameter>("GuardIntervalN40");
            GuardIntervalN40Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).Enabled = false;
            GuardIntervalN40Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).DisabledErrorMessage = Auto;

            IEnumParameter GuardIntervalAC20Enum = m_data.SafeGet<IEnumParameter>("GuardIntervalAC20");
            GuardIntervalAC20Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).Enabled = false;
            GuardIntervalAC20Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).DisabledErrorMessage = Auto;

            IEnumParameter GuardIntervalAC40Enum = m_data.SafeGet<IEnumParameter>("GuardIntervalAC40");
            GuardIntervalAC40Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).Enabled = false;
            GuardIntervalAC40Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).DisabledErrorMessage = Auto;

            IEnumParameter GuardIntervalAC80Enum = m_data.SafeGet<IEnumParameter>("GuardIntervalAC80");
            GuardIntervalAC80Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).Enabled = false;
            GuardIntervalAC80Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).DisabledErrorMessage = Auto;

            IEnumParameter GuardIntervalACT80Enum = m_data.SafeGet<IEnumParameter>("GuardIntervalACT80");
            GuardIntervalACT80Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).Enabled = false;
            GuardIntervalACT80Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).DisabledErrorMessage = Auto;

            IEnumParameter GuardIntervalAC160Enum = m_data.SafeGet<IEnumParameter>("GuardIntervalAC160");
            GuardIntervalAC160Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).Enabled = false;
            GuardIntervalAC160Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).DisabledErrorMessage = Auto;

            IEnumParameter GuardIntervalAH1Enum = m_data.SafeGet<IEnumParameter>("GuardIntervalAH1");
            GuardIntervalAH1Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).Enabled = false;
            GuardIntervalAH1Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).DisabledErrorMessage = Auto;

            IEnumParameter GuardIntervalAH2Enum = m_data.SafeGet<IEnumParameter>("GuardIntervalAH2");
            GuardIntervalAH2Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).Enabled = false;
            GuardIntervalAH2Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).DisabledErrorMessage = Auto;

            IEnumParameter GuardIntervalAH4Enum = m_data.SafeGet<IEnumParameter>("GuardIntervalAH4");
            GuardIntervalAH4Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).Enabled = false;
            GuardIntervalAH4Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).DisabledErrorMessage = Auto;

            IEnumParameter GuardIntervalAH8Enum = m_data.SafeGet<IEnumParameter>("GuardIntervalAH8");
            GuardIntervalAH8Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).Enabled = false;
            GuardIntervalAH8Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).DisabledErrorMessage = Auto;

            IEnumParameter GuardIntervalAH16Enum = m_data.SafeGet<IEnumParameter>("GuardIntervalAH16");
            GuardIntervalAH16Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).Enabled = false;
            GuardIntervalAH16Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).DisabledErrorMessage = Auto;

            IEnumParameter GuardIntervalAF6Enum = m_data.SafeGet<IEnumParameter>("GuardIntervalAF6");
            GuardIntervalAF6Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).Enabled = false;
            GuardIntervalAF6Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).DisabledErrorMessage = Auto;

            IEnumParameter GuardIntervalAF7Enum = m_data.SafeGet<IEnumParameter>("GuardIntervalAF7");
            GuardIntervalAF7Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).Enabled = false;
            GuardIntervalAF7Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).DisabledErrorMessage = Auto;

            IEnumParameter GuardIntervalAF8Enum = m_data.SafeGet<IEnumParameter>("GuardIntervalAF8");
            GuardIntervalAF8Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).Enabled = false;
            GuardIntervalAF8Enum.GetEnumMemberInfo(WLANGuardInterval.Auto).DisabledErrorMessage = Auto;
        }

        /// <summary>
        /// Marks the preset as in progress. A radio-standard change during the preset then drops
        /// the saved center frequency instead of restoring it.
        /// </summary>
        private void WLANApplicationPresetting(object sender, EventArgs e)
        {
            this.m_presetState = true;
        }

        /// <summary>
        /// Runs on each radio-standard change and once from DoStart. It posts bandwidth and 80+80
        /// conflicts, sets the data-source lock, and adds or removes the EVM raw-capture
        /// serializer. The center frequency is reset only for real events: a null sender skips that
        /// step.
        /// </summary>
        private void RadioStandardValueChanged(object sender, EventArgs e)
        {
            // Both checks only post messages. They do not change the standard.
            this.ShowWBRequiredError();
            this.ShowTwo80MError();
            if (sender != null)
            {
                this.ResetCenterFreq();
            }
            // The data source stays free only for IQ capture measurements with a standard other
            // than the two 80+80 ones.
            IIQCaptureMeasurement iqCaptureMeasurement = this.CurrentMeasurement as IIQCaptureMeasurement;
            if (iqCaptureMeasurement != null && (WLANRadioStandard)this.WlanModeSetupStateFactory.RadioStandard.Value != WLANRadioStandard.WLAN80211acTwo80M && (WLANRadioStandard)this.WlanModeSetupStateFactory.RadioStandard.Value != WLANRadioStandard.Std80211axTwo80M)
            {
                m_dataSource.Enabled = true;
            }
            else
            {
                // The value is forced back to Inputs before the control is disabled, so an earlier
                // selection cannot stay in effect while it is locked.
                m_dataSource.Value = DataSourceSoapp.Inputs;
                m_dataSource.Enabled = false;
            }
            // With an 80+80 standard, the EVM raw-capture serializer is removed. With any other
            // standard, it is rebuilt if it is missing. Switching back and forth adds or removes
            // it at most once each way.
            if ((WLANRadioStandard)this.WlanModeSetupStateFactory.RadioStandard.Value == WLANRadioStandard.WLAN80211acTwo80M || (WLANRadioStandard)this.WlanModeSetupStateFactory.RadioStandard.Value == WLANRadioStandard.Std80211axTwo80M)
            {
                if (this.m_wlanEvmMeasurement.DataSerializers.Contains(DataContainerType.WlanMeasRawCapture))
                {
                    this.m_wlanEvmMeasurement.DataSerializers.Remove(DataContainerType.WlanMeasRawCapture);
                }
            }
            else if (!this.m_wlanEvmMeasurement.DataSerializers.Contains(DataContainerType.WlanMeasRawCapture))
            {
                this.m_wlanEvmMeasurement.InitializeCaptureBufferSerializer();
            }
        }

        /// <summary>
        /// Enables or disables each radio-standard member from the license flags and gives disabled
        /// members the FeatureNotLicensed message. It also re-chooses the default when the a/b/g
        /// license is missing. For example, with only the ax license: the default becomes
        /// Std80211ax20M, the a/b/g members are disabled, and the n, ac, ah and af members are
        /// disabled with the message.
        /// </summary>
        private void SetRadioStdState()
        {
            if ((bool)this.m_platformDBItems["WLAN11abgLicense"])
            {
                // With an a/b/g license 802.11a/g OFDM 20 MHz is always the default,
                // whatever default was set before.
                if ((WLANRadioStandard)this.WlanModeSetupStateFactory.RadioStandard.DefaultValue != WLANRadioStandard.MODE_80211ag)
                {
                    this.WlanModeSetupStateFactory.RadioStandard.DefaultValue = WLANRadioStandard.MODE_80211ag;
                }

                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.MODE_80211ag).Enabled = true;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.MODE_80211p5).Enabled = true;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.MODE_80211bg).Enabled = true;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.MODE_DSSS_OFDM).Enabled = true;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.MODE_80211jp10).Enabled = true;
            }
            else
            {
                // Without a/b/g, the first of ah, af or ax that is licensed sets the default and
                // enables that member. With ah and af both licensed, WLAN80211ah1M wins, and the
                // af block further down does not change it.
                if ((bool)this.m_platformDBItems["WLAN11ahLicense"])
                {
                    this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211ah1M).Enabled = true;
                    this.WlanModeSetupStateFactory.RadioStandard.DefaultValue = WLANRadioStandard.WLAN80211ah1M;
                }
                else if ((bool)this.m_platformDBItems["WLAN11afLicense"])
                {
                    this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211af6M).Enabled = true;
                    this.WlanModeSetupStateFactory.RadioStandard.DefaultValue = WLANRadioStandard.WLAN80211af6M;
                }
                else if ((bool)this.m_platformDBItems["WLAN11axLicense"])
                {
                    this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211ax20M).Enabled = true;
                    this.WlanModeSetupStateFactory.RadioStandard.DefaultValue = WLANRadioStandard.Std80211ax20M;
                }

                // Every member of the a/b/g family is disabled when that license is missing, even
                // if another family became the default.
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.MODE_80211ag).Enabled = false;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.MODE_80211p5).Enabled = false;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.MODE_80211bg).Enabled = false;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.MODE_DSSS_OFDM).Enabled = false;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.MODE_80211jp10).Enabled = false;

                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.MODE_80211ag).DisabledErrorMessage = ApplicationResourceHelper.GetMessage(CommonResources.FeatureNotLicensed);
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.MODE_80211p5).DisabledErrorMessage = ApplicationResourceHelper.GetMessage(CommonResources.FeatureNotLicensed);
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.MODE_80211bg).DisabledErrorMessage = ApplicationResourceHelper.GetMessage(CommonResources.FeatureNotLicensed);
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.MODE_DSSS_OFDM).DisabledErrorMessage = ApplicationResourceHelper.GetMessage(CommonResources.FeatureNotLicensed);
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.MODE_80211jp10).DisabledErrorMessage = ApplicationResourceHelper.GetMessage(CommonResources.FeatureNotLicensed);
            }

            // The n license controls only the two duplicate members.
            if ((bool)this.m_platformDBItems["WLAN11nLicense"])
            {
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211nDup20).Enabled = true;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211nDup40).Enabled = true;
            }
            else
            {
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211nDup20).Enabled = false;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211nDup40).Enabled = false;

                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211nDup20).DisabledErrorMessage = ApplicationResourceHelper.GetMessage(CommonResources.FeatureNotLicensed);
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211nDup40).DisabledErrorMessage = ApplicationResourceHelper.GetMessage(CommonResources.FeatureNotLicensed);
            }

            if ((bool)this.m_platformDBItems["WLAN11acLicense"])
            {
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211ac20M).Enabled = true;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211ac40M).Enabled = true;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211ac80M).Enabled = true;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211acTwo80M).Enabled = true;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211ac160M).Enabled = true;
            }
            else
            {
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211ac20M).Enabled = false;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211ac40M).Enabled = false;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211ac80M).Enabled = false;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211acTwo80M).Enabled = false;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211ac160M).Enabled = false;

                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211ac20M).DisabledErrorMessage = ApplicationResourceHelper.GetMessage(CommonResources.FeatureNotLicensed);
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211ac40M).DisabledErrorMessage = ApplicationResourceHelper.GetMessage(CommonResources.FeatureNotLicensed);
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211ac80M).DisabledErrorMessage = ApplicationResourceHelper.GetMessage(CommonResources.FeatureNotLicensed);
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211acTwo80M).DisabledErrorMessage = ApplicationResourceHelper.GetMessage(CommonResources.FeatureNotLicensed);
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211ac160M).DisabledErrorMessage = ApplicationResourceHelper.GetMessage(CommonResources.FeatureNotLicensed);
            }

            if ((bool)this.m_platformDBItems["WLAN11axLicense"])
            {
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211ax20M).Enabled = true;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211ax40M).Enabled = true;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211ax80M).Enabled = true;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211axTwo80M).Enabled = true;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211ax160M).Enabled = true;
            }
            else
            {
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211ax20M).Enabled = false;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211ax40M).Enabled = false;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211ax80M).Enabled = false;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211axTwo80M).Enabled = false;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211ax160M).Enabled = false;

                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211ax20M).DisabledErrorMessage = ApplicationResourceHelper.GetMessage(CommonResources.FeatureNotLicensed);
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211ax40M).DisabledErrorMessage = ApplicationResourceHelper.GetMessage(CommonResources.FeatureNotLicensed);
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211ax80M).DisabledErrorMessage = ApplicationResourceHelper.GetMessage(CommonResources.FeatureNotLicensed);
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211axTwo80M).DisabledErrorMessage = ApplicationResourceHelper.GetMessage(CommonResources.FeatureNotLicensed);
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211ax160M).DisabledErrorMessage = ApplicationResourceHelper.GetMessage(CommonResources.FeatureNotLicensed);
            }

            // With ah licensed, all five ah bandwidths are enabled.
            if ((bool)this.m_platformDBItems["WLAN11ahLicense"])
            {
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211ah1M).Enabled = true;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211ah2M).Enabled = true;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211ah4M).Enabled = true;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211ah8M).Enabled = true;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211ah16M).Enabled = true;
            }
            else
            {
                // Without ah, an af license makes 6 MHz af the default again. The result is the
                // same as the choice made above.
                if ((bool)this.m_platformDBItems["WLAN11afLicense"])
                {
                    this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211af6M).Enabled = true;
                    this.WlanModeSetupStateFactory.RadioStandard.DefaultValue = WLANRadioStandard.WLAN80211af6M;
                }

                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211ah1M).Enabled = false;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211ah2M).Enabled = false;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211ah4M).Enabled = false;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211ah8M).Enabled = false;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211ah16M).Enabled = false;

                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211ah1M).DisabledErrorMessage = ApplicationResourceHelper.GetMessage(CommonResources.FeatureNotLicensed);
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211ah2M).DisabledErrorMessage = ApplicationResourceHelper.GetMessage(CommonResources.FeatureNotLicensed);
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211ah4M).DisabledErrorMessage = ApplicationResourceHelper.GetMessage(CommonResources.FeatureNotLicensed);
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211ah8M).DisabledErrorMessage = ApplicationResourceHelper.GetMessage(CommonResources.FeatureNotLicensed);
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211ah16M).DisabledErrorMessage = ApplicationResourceHelper.GetMessage(CommonResources.FeatureNotLicensed);
            }

            // The af license controls the 6, 7 and 8 MHz members.
            if ((bool)this.m_platformDBItems["WLAN11afLicense"])
            {
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211af6M).Enabled = true;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211af7M).Enabled = true;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211af8M).Enabled = true;
            }
            else
            {
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211af6M).Enabled = false;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211af7M).Enabled = false;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211af8M).Enabled = false;

                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211af6M).DisabledErrorMessage = ApplicationResourceHelper.GetMessage(CommonResources.FeatureNotLicensed);
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211af7M).DisabledErrorMessage = ApplicationResourceHelper.GetMessage(CommonResources.FeatureNotLicensed);
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.WLAN80211af8M).DisabledErrorMessage = ApplicationResourceHelper.GetMessage(CommonResources.FeatureNotLicensed);
            }

            if ((bool)this.m_platformDBItems["WLAN11axLicense"])
            {
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211ax20M).Enabled = true;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211ax40M).Enabled = true;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211ax80M).Enabled = true;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211axTwo80M).Enabled = true;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211ax160M).Enabled = true;
            }
            else
            {
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211ax20M).Enabled = false;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211ax40M).Enabled = false;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211ax80M).Enabled = false;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211axTwo80M).Enabled = false;
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211ax160M).Enabled = false;

                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211ax20M).DisabledErrorMessage = ApplicationResourceHelper.GetMessage(CommonResources.FeatureNotLicensed);
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211ax40M).DisabledErrorMessage = ApplicationResourceHelper.GetMessage(CommonResources.FeatureNotLicensed);
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211ax80M).DisabledErrorMessage = ApplicationResourceHelper.GetMessage(CommonResources.FeatureNotLicensed);
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211axTwo80M).DisabledErrorMessage = ApplicationResourceHelper.GetMessage(CommonResources.FeatureNotLicensed);
                this.WlanModeSetupStateFactory.RadioStandard.GetEnumMemberInfo(WLANRadioStandard.Std80211ax160M).DisabledErrorMessage = ApplicationResourceHelper.GetMessage(CommonResources.FeatureNotLicensed);
            }
        }

        /// <summary>
        /// Reverses DoStart. It unsubscribes from radio-standard changes, then stops the base, then
        /// turns amplitude corrections off. This is the opposite order from DoStart, where
        /// corrections come on before the base start.
        /// </summary>
        protected override void DoStop()
        {
            if (this.WlanModeSetupStateFactory != null && this.WlanModeSetupStateFactory.RadioStandard != null)
            {
                this.WlanModeSetupStateFactory.RadioStandard.ValueChanged -= this.RadioStandardValueChanged;
            }
            base.DoStop();
            SetAmplitudeCorrectionStates(false);

            // The same MP-adapter parameters that DoStart enabled are disabled here.
            bool isAppliedMPAdapterAmpCorr = (bool)this.DataDictionary["MPAdapterAmpcorLLAllowed"];
            if (isAppliedMPAdapterAmpCorr)
            {
                IBooleanParameter MPAdapterAmpcorApplyCorrOnOff = DataDictionary.SafeGet<IBooleanParameter>("MPAdapterAmpcorApplyCorrections");
                MPAdapterAmpcorApplyCorrOnOff.Enabled = false;
                IBooleanParameterArray MPAdapterAmpcorStateOnOff = DataDictionary.SafeGet<IBooleanParameterArray>("MPAdapterAmpcorState");
                for (int i = 0; i < MPAdapterAmpcorStateOnOff.Size; i++)
                {
                    MPAdapterAmpcorStateOnOff[i].Enabled = false;
                }
            }
        }

        /// <summary>
        /// Posts a settings conflict when an 80+80 standard meets a measurement that cannot handle
        /// it. For SEM it also posts one when the two segment carriers are spaced outside the range
        /// set by FREQ_80MHz and FREQ_565MHz. It reports only and changes no setting.
        /// </summary>
        private void ShowTwo80MError()
        {
            // Names are compared against the trimmed SCPI names, with exact case.
            string MeasName = this.CurrentMeasurement.ScpiName.Trim();

            IMessageService messageService = InstrumentServiceProvider.GetService<IMessageService>();
            if (MeasName == "PSTatistic" || MeasName == "PVTime" || MeasName == "FLATness" || MeasName == "WAVeform" ||
            MeasName == "OBWidth" || MeasName == "SPURious" || MeasName == "MONitor" || MeasName == "WLSequence")
            {
                if ((WLANRadioStandard)this.WlanModeSetupStateFactory.RadioStandard.Value == WLANRadioStandard.WLAN80211acTwo80M)
                {
                    messageService.PostErrorMsg(ScpiStatusNumber.SettingsConflict, "Meas invalid with 802.11ac 80+80M radio std");
                }
                else if ((WLANRadioStandard)this.WlanModeSetupStateFactory.RadioStandard.Value == WLANRadioStandard.Std80211axTwo80M)
                {
                    messageService.PostErrorMsg(ScpiStatusNumber.SettingsConflict, "Meas invalid with 802.11ax 80+80M radio std");
                }
            }

            // SEM is matched by Name, not SCPI name. It is checked separately because SEM allows
            // 80+80 but limits the segment spacing.
            if (this.CurrentMeasurement.Name == "SEM")
            {
                if ((WLANRadioStandard)this.WlanModeSetupStateFactory.RadioStandard.Value == WLANRadioStandard.WLAN80211acTwo80M ||
                     (WLANRadioStandard)this.WlanModeSetupStateFactory.RadioStandard.Value == WLANRadioStandard.Std80211axTwo80M)
                {
                    IFrequencyParameter CF1 = this.DataDictionary.SafeGet("CarrierFreqSegment1") as IFrequencyParameter;
                    IFrequencyParameter CF2 = this.DataDictionary.SafeGet("CarrierFreqSegment2") as IFrequencyParameter;
                    // The spacing is the absolute difference, so segment order does not matter. A
                    // spacing exactly equal to either constant passes.
                    if (Math.Abs(CF1.Value - CF2.Value) < WLANConstants.FREQ_80MHz ||
                         Math.Abs(CF1.Value - CF2.Value) > WLANConstants.FREQ_565MHz)
                    {
                        messageService.PostErrorMsg(ScpiStatusNumber.SettingsConflict, "Carrier Spacing should be between 80MHz and 565MHz");
                    }
                }
            }
        }

        /// <summary>
        /// For the IQ-based measurements, it posts a no-result error when the platform's maximum
        /// information bandwidth is smaller than the standard requires. It also posts one for an
        /// 80+80 standard with a single input port. ACLR needs at least FREQ_40MHz. Both conditions
        /// can post, so the error may be posted twice.
        /// </summary>
        private void ShowWBRequiredError()
        {
            string MeasName = this.CurrentMeasurement.ScpiName.Trim();

            if (MeasName == "PSTatistic" || MeasName == "PVTime" || MeasName == "FLATness" || MeasName == "WAVeform" ||
            MeasName == "EVM")
            {
                // The bandwidth comes from the platform table published under "PlatformDatabase"
                // in GetPlatformInformation.
                Hashtable PlatformDatabase = this.m_data.SafeGet<Hashtable>("PlatformDatabase");
                double MaxInfoBw = InfoBwUtils.GetMaxInfoBW(PlatformDatabase);
                WLANRadioStandard radioStandard = (WLANRadioStandard)this.WlanModeSetupStateFactory.RadioStandard.Value;

                // The comparison is strict. For example, with a maximum of 2.5e7 and MODE_80211ag,
                // the requirement is also 2.5e7, so no error is posted.
                if (MaxInfoBw < GetRequiredInfoBw(radioStandard))
                {
                    this.PostNoResultError();
                }

                // 80+80 needs more than a single signal input, whatever the bandwidth.
                if (radioStandard == WLANRadioStandard.WLAN80211acTwo80M || radioStandard == WLANRadioStandard.Std80211axTwo80M)
                {
                    if (IoUtils.InputPortValue == SignalInput.Single)
                    {
                        this.PostNoResultError();
                    }
                }
            }

            if (MeasName == "ACLR")
            {
                Hashtable PlatformDatabase = this.m_data.SafeGet<Hashtable>("PlatformDatabase");
                double MaxInfoBw = InfoBwUtils.GetMaxInfoBW(PlatformDatabase);
                if (MaxInfoBw < WLANConstants.FREQ_40MHz)
                {
                    this.PostNoResultError();
                }
            }
        }

        /// <summary>
        /// Maps a radio standard to the information bandwidth it needs: FREQ_40MHz for the 40M
        /// variants, and FREQ_80MHz for 80M and both 80+80 variants. The 160M variants need
        /// FREQ_160MHz. Every other standard falls to the default.
        /// </summary>
        private double GetRequiredInfoBw(WLANRadioStandard radioStd)
        {
            double requiredInfoBw = 0;
            switch (radioStd)
            {
                case WLANRadioStandard.Std80211nDup40:
                case WLANRadioStandard.WLAN80211ac40M:
                case WLANRadioStandard.Std80211ax40M:
                    requiredInfoBw = WLANConstants.FREQ_40MHz;
                    break;
                case WLANRadioStandard.WLAN80211ac80M:
                case WLANRadioStandard.WLAN80211acTwo80M:
                case WLANRadioStandard.Std80211ax80M:
                case WLANRadioStandard.Std80211axTwo80M:
                    requiredInfoBw = WLANConstants.FREQ_80MHz;
                    break;
                case WLANRadioStandard.WLAN80211ac160M:
                case WLANRadioStandard.Std80211ax160M:
                    requiredInfoBw = WLANConstants.FREQ_160MHz;
                    break;
                default:
                    // This value covers every standard not listed, such as MODE_80211ag or the ah
                    // and af bandwidths.
                    requiredInfoBw = 2.5e7;
                    break;
            }

            return requiredInfoBw;
        }

        /// <summary>
        /// With an 80+80 standard and EVM, SEMask or CHPower, it saves the user's center frequency
        /// once and moves the center to the segment carriers. In every other case it restores the
        /// saved value.
        /// </summary>
        private void ResetCenterFreq()
        {
            IEnumParameter radioStd = this.WlanModeSetupStateFactory.RadioStandard;
            string MeasName = this.CurrentMeasurement.ScpiName.Trim();
            if ((WLANRadioStandard)radioStd.Value == WLANRadioStandard.WLAN80211acTwo80M || (WLANRadioStandard)radioStd.Value == WLANRadioStandard.Std80211axTwo80M)
            {
                // Other measurements with an 80+80 standard fall through to a restore, so the
                // moved center does not carry over to them.
                if (MeasName == "EVM" || MeasName == "SEMask" || MeasName == "CHPower")
                {
                    // The save runs before the center is overwritten. Because SaveShadowCF saves
                    // only when nothing is saved yet, repeated calls keep the user's original
                    // value.
                    this.SaveShadowCF();
                    IFrequencyParameter CF1 = this.DataDictionary.SafeGet("CarrierFreqSegment1") as IFrequencyParameter;
                    IFrequencyParameter CF2 = this.DataDictionary.SafeGet("CarrierFreqSegment2") as IFrequencyParameter;
                    IFrequencyParameter managedCenterFrequencyDataObject = this.m_data.SafeGet<IFrequencyParameter>("Center Frequency");

                    // SEMask and CHPower center between the carriers, and EVM uses the higher one.
                    // For example, with 5.21e9 and 5.61e9, SEMask gets 5.41e9 and EVM gets 5.61e9.
                    if (MeasName == "SEMask" || MeasName == "CHPower")
                    {
                        managedCenterFrequencyDataObject.Value = (CF1.Value + CF2.Value) / 2;
                    }
                    else
                    {
                        managedCenterFrequencyDataObject.Value = Math.Max(CF1.Value, CF2.Value);
                    }
                }
                else
                {
                    this.RecallShadowCF();
                }
            }
            else
            {
                this.RecallShadowCF();
            }
        }

        /// <summary>
        /// Outside a preset, a saved value is written back to the center frequency once, and then
        /// the flag is cleared. During a preset the flag is cleared and nothing is written, so the
        /// preset frequency stays. With nothing saved, the call does nothing.
        /// </summary>
        private void RecallShadowCF()
        {
            if (this.m_presetState == false)
            {
                if (this.m_shadowState == true)
                {
                    IFrequencyParameter managedCenterFrequencyDataObject = this.m_data.SafeGet<IFrequencyParameter>("Center Frequency");
                    managedCenterFrequencyDataObject.Value = this.m_shadowCF;
                    this.m_shadowState = false;
                }
            }
            else
            {
                this.m_shadowState = false;
            }
        }

        /// <summary>
        /// Saves only when no value is pending, so the first pre-80+80 frequency survives until
        /// RecallShadowCF clears the flag.
        /// </summary>
        private void SaveShadowCF()
        {
            if (this.m_shadowState == false)
            {
                IFrequencyParameter managedCenterFrequencyDataObject = this.m_data.SafeGet<IFrequencyParameter>("Center Frequency");
                this.m_shadowCF = managedCenterFrequencyDataObject.Value;
                this.m_shadowState = true;
            }
        }

        /// <summary>
        /// Posts the WLAN settings-conflict error with an empty message. The bandwidth checks use
        /// it for every no-result case.
        /// </summary>
        private void PostNoResultError()
        {
            IMessageService ms = InstrumentServiceProvider.GetService<IMessageService>();

            ms.PostErrorMsg(WLANError.SettingsConflict, "");
        }

        /// <summary>
        /// Clears the instrument message line.
        /// </summary>
        private void ClearNoResultError()
        {
            IMessageService ms = InstrumentServiceProvider.GetService<IMessageService>();

            ms.ClearMsgLine();
        }

        /// <summary>
        /// After the base preparation, it runs the same bandwidth and 80+80 checks as a
        /// radio-standard change. Unlike that handler, it always calls ResetCenterFreq, so the
        /// center matches the current standard and measurement before each run.
        /// </summary>
        public override void PrepareMeasurement()
        {
            base.PrepareMeasurement();

            this.ShowWBRequiredError();
            this.ShowTwo80MError();
            this.ResetCenterFreq();
        }

        /// <summary>
        /// Builds the mode's SCPI tree: base and init/pause/resume commands, bandwidth nodes on
        /// flatness and PvT, and the helper and trigger nodes. It also adds the RU list nodes, the
        /// disk-access MMEMory nodes and the MMEMory captured node. Flatness, PvT and EVM are used
        /// directly, and both branches of Initialize create them.
        /// </summary>
        protected override void AddScpi(ScpiTree theTree)
        {
            base.AddScpi(theTree);
            base.AddInitPauResCommands(theTree);
            this.m_spectralFlatnessMeasurement.CreateBWCCScpi(theTree);
            this.m_pvtMeasurement.CreateBWCCScpi(theTree);

            this.m_calcClimitsFail.AddScpi(theTree);

            this.m_calcDataCompPeak.AddScpi(theTree);

            // The tree is stored before the trigger nodes are added, because those methods find
            // their parents through _scpiTree.
            this._scpiTree = theTree;

            this.AddBWCTriggerScpiNode();

            this.AddRuAllocationScpiNode(theTree);

            // The mask and AX configuration file nodes are added only when disk access is allowed.
            if (LicenseUtil.IsDiskAccessAllowed)
            {
                this.AddMmemLoadMASKNode();
                this.AddMmem11axConfigNode();
            }
            
            MmemCapturedScpiNode.AddScpiMmemCapturedNode(theTree);
        }

        /// <summary>
        /// Adds MMEMory:LOAD:AXConfig and MMEMory:STORe:AXConfig. Each takes one required string
        /// and passes it to the EVM measurement's import or export. Both MMEMory parent nodes must
        /// already exist in ApplicationTree.
        /// </summary>
        private void AddMmem11axConfigNode()
        {
            // The load and store commands share one string element and parameter. Each command
            // reads it when it runs.
            StringDataElement stringDE = new StringDataElement(string.Empty);
            StringParameter stringPara = new StringParameter(stringDE);
            stringPara.IsOptional = false;
            CommandUIAction commandAction = new CommandUIAction(
                new Action<string>(this.m_wlanEvmMeasurement.DoImportFile),
                null,
                stringDE);
            ScpiCommand loadCommand = new ScpiCommand(new ScpiParameter[] { stringPara }, commandAction);
            ScpiNode mmemLoad = this.ApplicationTree.FindNode("MMEMory:LOAD");
            ScpiNode AXConfigNode = new ScpiNode("AXConfig", loadCommand);
            mmemLoad.AddChild(AXConfigNode);

            commandAction = new CommandUIAction(
            new Action<string>(this.m_wlanEvmMeasurement.DoExportFile),
                 null,
            stringDE);
            ScpiCommand storeCommand = new ScpiCommand(new ScpiParameter[] { stringPara }, commandAction);
            ScpiNode mmemStore = this.ApplicationTree.FindNode("MMEMory:STORe");
            AXConfigNode = new ScpiNode("AXConfig", storeCommand);
            mmemStore.AddChild(AXConfigNode);
        }

        /// <summary>
        /// Built once from the personal folder and FOLDER_NAME_FOR_MASK. DoLoadPresetMask places
        /// mask file names under it.
        /// </summary>
        private static string PresetMaskDirectory = Path.Combine(SaveRecallHelper.GetPersonalFolder(), FOLDER_NAME_FOR_MASK);

        /// <summary>
        /// Joins the file name to the preset mask folder and recalls it through the save/recall
        /// service. It does nothing when that service is not available. Path.Combine returns an
        /// absolute fileName unchanged, so a full path bypasses the folder.
        /// </summary>
        private void DoLoadPresetMask(string fileName)
        {
            ISaveRecallService srService = InstrumentServiceProvider.GetService<ISaveRecallService>();
            if (srService != null)
            {
                fileName = Path.Combine(PresetMaskDirectory, fileName);
                srService.DoRecallPresetMaskFile(fileName);
            }
        }

        /// <summary>
        /// Builds the stored delay element with a linear step equal to TriggerDelayDef, then adds
        /// SLOPe, DELay and DELay:STATe under TRIGger:SEQuence. DELay has to be added before STATe,
        /// because STATe is attached to the DELay node found by path.
        /// </summary>
        private void AddBWCTriggerScpiNode()
        {
            ScpiNode nodeTrigSeq = _scpiTree.FindNode("TRIGger:SEQuence");

            m_triggerDelayDataElement =
                new TimeDataElement(TriggerDelayDef, AccuracyFactory.Relative(10), TriggerDelayMin, TriggerDelayMax);

            m_triggerDelayDataElement.StepProvider = new LinearSequenceProvider(TriggerDelayDef);

            this.AddBWCTriggerSlopeScpiNode();
            this.AddBWCTriggerDelayScpiNode();
            this.AddBWCTriggerDelayStateScpiNode();
        }

        /// <summary>
        /// The SLOPe command sets every trigger source's slope through SetTriggerSlopes. The query
        /// returns only the active source's slope through GetTriggerSlope. Both share one enum
        /// element that starts at Positive.
        /// </summary>
        private void AddBWCTriggerSlopeScpiNode()
        {
            ScpiNode nodeSlope = _scpiTree.FindNode("TRIGger:SEQuence");

            EnumDataElement enumSlope = new EnumDataElement(Slope.Positive);

            CommandUIAction cmdActionSlope =
                new CommandUIAction(new CommandTriggerSlopeDelegate(SetTriggerSlopes), null, enumSlope);
            QueryUIAction queryActionSlope = new QueryUIAction(new QueryTriggerSlopeDelegate(GetTriggerSlope), null, enumSlope);
            EnumParameter paraSlope = new EnumParameter(enumSlope);
            ScpiCommand scpiCommandSlope = new ScpiCommand(new ScpiParameter[] { paraSlope }, cmdActionSlope);
            ScpiQuery scpiQuerySlope = new ScpiQuery(null, queryActionSlope, new ScpiParameter[] { paraSlope });

            nodeSlope.AddChild(new ScpiNode("SLOPe", scpiCommandSlope, scpiQuerySlope));
        }

        /// <summary>
        /// DELay gets its own time element, with the shared limits and default, and a step provider
        /// that reads DataDictionary. Commands set every source's delay, and queries read only the
        /// active source.
        /// </summary>
        private void AddBWCTriggerDelayScpiNode()
        {
            ScpiNode nodeDelay = _scpiTree.FindNode("TRIGger:SEQuence");

            TimeDataElement timeDE = new TimeDataElement(TriggerDelayDef,
                AccuracyFactory.Relative(10), TriggerDelayMin, TriggerDelayMax);

            timeDE.StepProvider = new TriggerParamFactory.DelayTimeStepProvider(DataDictionary);

            CommandUIAction cmdActionTimeDE =
                new CommandUIAction(new CommandTriggerDelayDelegate(SetTriggerDelays), null, timeDE);
            QueryUIAction queryActionTimeDE = new QueryUIAction(new QueryTriggerDelayDelegate(GetTriggerDelay), null, timeDE);
            ScpiNumericParameter param = new ScpiNumericParameter(timeDE);
            // DefaultEnabled lets the parameter accept the DEFault keyword.
            param.DefaultEnabled = true;
            ScpiCommand scpiCommandTimeDE = new ScpiCommand(new ScpiParameter[] { param }, cmdActionTimeDE);
            ScpiQuery scpiQueryTimeDE = new ScpiQuery(null, queryActionTimeDE, new ScpiParameter[] { param });

            nodeDelay.AddChild(new ScpiNode("DELay", scpiCommandTimeDE, scpiQueryTimeDE));
        }

        /// <summary>
        /// STATe is attached under the DELay node created just before. Commands set the delay state
        /// of every source, and queries read the active one. The state element starts false.
        /// </summary>
        private void AddBWCTriggerDelayStateScpiNode()
        {
            ScpiNode nodeDelayState = _scpiTree.FindNode("TRIGger:SEQuence:DELay");

            BooleanDataElement boolDE = new BooleanDataElement(false);

            CommandUIAction cmdActionBoolDE =
                new CommandUIAction(new CommandTriggerDelayStateDelegate(SetTriggerDelayStates), null, boolDE);
            QueryUIAction queryActionBoolDE = new QueryUIAction(new QueryTriggerDelayStateDelegate(GetTriggerDelayState), null, boolDE);
            BoolParameter param = new BoolParameter(boolDE);
            ScpiCommand scpiCommandBoolDE = new ScpiCommand(new ScpiParameter[] { param }, cmdActionBoolDE);
            ScpiQuery scpiQueryBoolDE = new ScpiQuery(null, queryActionBoolDE, new ScpiParameter[] { param });

            nodeDelayState.AddChild(new ScpiNode("STATe", scpiCommandBoolDE, scpiQueryBoolDE));
        }

        /// <summary>
        /// Adds SIZE, STATe and MCS under [:SENSe]:DEMod[:WLAN]:RU:LIST. Each node takes lists of
        /// any length and routes to the matching command and query handler here.
        /// </summary>
        private void AddRuAllocationScpiNode(ScpiTree tree)
        {
            ScpiNode vectorLengthNode = ParameterSetScpiBase.GetScpiNode(tree.Root, "[:SENSe]:DEMod[:WLAN]:RU:LIST");

            // If 26 and 1992 change here, change them in the Min and Max cases of RuSizeListQuery
            // too, so the node and the query agree. The MCS node's 0 and 11 pair the same way with
            // RuMcsListQuery.
            ScpiNode ruSize = ScpiNodeUtility.CreateFlexLengthArrayScpiNode("SIZE",
                26, 26, 1992, null, RuSizeListCommand, RuSizeListQuery, null);
            vectorLengthNode.AddChild(ruSize);

            ScpiNode ruState = ScpiNodeUtility.CreateFlexLengthArrayScpiNode("STATe",
                false, RuStateListCommand, RuStateListQuery, null);
            vectorLengthNode.AddChild(ruState);

            ScpiNode ruMcs = ScpiNodeUtility.CreateFlexLengthArrayScpiNode("MCS",
                0, 0, 11, null, RuMcsListCommand, RuMcsListQuery, null);
            vectorLengthNode.AddChild(ruMcs);
        }

        /// <summary>
        /// Converts each incoming value to int and then to WlanRuSize, and stores a new typed list
        /// in place of the old one. The stored length always equals the number of values sent,
        /// including zero.
        /// </summary>
        private void RuSizeListCommand(ListValue values)
        {
            Array v = Array.CreateInstance(typeof(WlanRuSize), values.Length);

            for (int i = 0; i < values.Length; i++)
            {
                v.SetValue((WlanRuSize)(int)values[i], i);
            }

            this._ruSizeList.Value = new ListValue(v);
        }

        /// <summary>
        /// Returns the stored RU sizes. A position given MIN returns 26 and a position given MAX
        /// returns 1992; other positions return the stored value. For example, with [26, 52, 106]
        /// and one MAX, the result is [1992, 52, 106]. Giving more qualifiers than there are
        /// elements posts UnexpectedNumberOfParameters and returns null.
        /// </summary>
        private ListValue RuSizeListQuery(ListValue minMaxDefaults)
        {
            if (minMaxDefaults.Length > this._ruSizeList.Value.Length)
            {
                if (this.MessageService != null)
                {
                    this.MessageService.PostErrorMsg(ScpiStatusNumber.UnexpectedNumberOfParameters);
                }

                return null;
            }

            int[] list = new int[this._ruSizeList.Value.Length];

            for (int index = 0; index < list.Length; index++)
            {
                int value;
                if (index < minMaxDefaults.Length)
                {
                    // Qualifiers apply by position, from the first element on. Any value other
                    // than Min or Max returns the stored element.
                    switch ((QueryParameterValue)minMaxDefaults[index])
                    {
                        case QueryParameterValue.Min:
                            value = 26;
                            break;

                        case QueryParameterValue.Max:
                            value = 1992;
                            break;

                        default:
                            value = (int)this._ruSizeList.Value[index];
                            break;
                    }
                }
                else
                {
                    value = (int)this._ruSizeList.Value[index];
                }

                list[index] = value;
            }

            // An empty list is answered with a single -999, so the query never returns an empty
            // list.
            if (list.Length == 0)
            {
                list = new int[] { -999 };
            }

            return new ListValue(list);
        }

        /// <summary>
        /// Stores the given booleans as a new list of the same length, replacing the previous RU
        /// states.
        /// </summary>
        private void RuStateListCommand(ListValue values)
        {
            Array v = Array.CreateInstance(typeof(bool), values.Length);

            for (int i = 0; i < values.Length; i++)
            {
                v.SetValue((bool)values[i], i);
            }

            this._ruStateList.Value = new ListValue(v);
        }

        /// <summary>
        /// Returns the stored states and ignores any MIN/MAX qualifiers. An empty list comes back
        /// as a single false.
        /// </summary>
        private ListValue RuStateListQuery(ListValue minMaxDefaults)
        {
            bool[] list = new bool[this._ruStateList.Value.Length];

            for (int index = 0; index < list.Length; index++)
            {
                list[index] = (bool)this._ruStateList.Value[index];
            }

            if (list.Length == 0)
            {
                list = new bool[] { false };
            }
            
            return new ListValue(list);
        }

        /// <summary>
        /// Converts each incoming value to int and then to Mcs, and stores the result as a new list
        /// of the same length.
        /// </summary>
        private void RuMcsListCommand(ListValue values)
        {
            Array v = Array.CreateInstance(typeof(Mcs), values.Length);

            for (int i = 0; i < values.Length; i++)
            {
                v.SetValue((Mcs)(int)values[i], i);
            }

            this._ruMcsList.Value = new ListValue(v);
        }

        /// <summary>
        /// Works like RuSizeListQuery, but MIN returns 0 and MAX returns 11. Too many qualifiers
        /// post an error and return null, and an empty list comes back as a single -999.
        /// </summary>
        private ListValue RuMcsListQuery(ListValue minMaxDefaults)
        {
            if (minMaxDefaults.Length > this._ruMcsList.Value.Length)
            {
                if (this.MessageService != null)
                {
                    this.MessageService.PostErrorMsg(ScpiStatusNumber.UnexpectedNumberOfParameters);
                }

                return null;
            }

            int[] list = new int[this._ruMcsList.Value.Length];

            for (int index = 0; index < list.Length; index++)
            {
                int value;
                if (index < minMaxDefaults.Length)
                {
                    switch ((QueryParameterValue)minMaxDefaults[index])
                    {
                        case QueryParameterValue.Min:
                            value = 0;
                            break;

                        case QueryParameterValue.Max:
                            value = 11;
                            break;

                        default:
                            value = (int)this._ruMcsList.Value[index];
                            break;
                    }
                }
                else
                {
                    value = (int)this._ruMcsList.Value[index];
                }

                list[index] = value;
            }

            if (list.Length == 0)
            {
                list = new int[] { -999 };
            }

            return new ListValue(list);
        }

        /// <summary>
        /// Writes one slope to video, line, RF burst and all four external trigger entries,
        /// skipping any key the dictionary lacks. The external array must then have at least four
        /// elements.
        /// </summary>
        private void SetTriggerSlopes(Slope val)
        {
            if (base.DataDictionary.Contains("Video Trigger Slope"))
            {
                base.DataDictionary.SafeGet<IEnumParameter>("Video Trigger Slope").Value = val;
            }
            if (base.DataDictionary.Contains("Line Trigger Slope"))
            {
                base.DataDictionary.SafeGet<IEnumParameter>("Line Trigger Slope").Value = val;
            }
            if (base.DataDictionary.Contains("External Array Trigger Slope"))
            {
                base.DataDictionary.SafeGet<IEnumParameterArray>("External Array Trigger Slope")[0].Value = val;
            }
            if (base.DataDictionary.Contains("External Array Trigger Slope"))
            {
                base.DataDictionary.SafeGet<IEnumParameterArray>("External Array Trigger Slope")[1].Value = val;
            }
            if (base.DataDictionary.Contains("External Array Trigger Slope"))
            {
                base.DataDictionary.SafeGet<IEnumParameterArray>("External Array Trigger Slope")[2].Value = val;
            }
            if (base.DataDictionary.Contains("External Array Trigger Slope"))
            {
                base.DataDictionary.SafeGet<IEnumParameterArray>("External Array Trigger Slope")[3].Value = val;
            }
            if (base.DataDictionary.Contains("RFBurst Trigger Slope"))
            {
                base.DataDictionary.SafeGet<IEnumParameter>("RFBurst Trigger Slope").Value = val;
            }
        }

        /// <summary>
        /// Reads the slope of the current measurement's TriggerSource. External1 to External4 map
        /// to array indices 0 to 3. Immediate, periodic timer, an unlisted source, or a source
        /// without its key all return Positive.
        /// </summary>
        private void GetTriggerSlope(out Slope val)
        {
            val = Slope.Positive;

            if (CurrentMeasurement.DataDictionary.SafeGet<IEnumParameter>("TriggerSource") != null)
            {
                switch ((TriggerSource)(CurrentMeasurement.DataDictionary.SafeGet<IEnumParameter>(
                    "TriggerSource").Value))
                {
                    case TriggerSource.Immediate:
                    case TriggerSource.PeriodicTimer: break;
                    case TriggerSource.Video:
                        if (base.DataDictionary.Contains("Video Trigger Slope"))
                        {
                            val = (Slope)base.DataDictionary.SafeGet<IEnumParameter>("Video Trigger Slope").Value;
                        }
                        break;
                    case TriggerSource.Line:
                        if (base.DataDictionary.Contains("Line Trigger Slope"))
                        {
                            val = (Slope)base.DataDictionary.SafeGet<IEnumParameter>("Line Trigger Slope").Value;
                        }
                        break;
                    case TriggerSource.External1:
                        if (base.DataDictionary.Contains("External Array Trigger Slope"))
                        {
                            val = (Slope)base.DataDictionary.SafeGet<IEnumParameterArray>(
                                "External Array Trigger Slope")[0].Value;
                        }
                        break;
                    case TriggerSource.External2:
                        if (base.DataDictionary.Contains("External Array Trigger Slope"))
                        {
                            val = (Slope)base.DataDictionary.SafeGet<IEnumParameterArray>(
                                "External Array Trigger Slope")[1].Value;
                        }
                        break;
                    case TriggerSource.External3:
                        if (base.DataDictionary.Contains("External Array Trigger Slope"))
                        {
                            val = (Slope)base.DataDictionary.SafeGet<IEnumParameterArray>(
                                "External Array Trigger Slope")[2].Value;
                        }
                        break;
                    case TriggerSource.External4:
                        if (base.DataDictionary.Contains("External Array Trigger Slope"))
                        {
                            val = (Slope)base.DataDictionary.SafeGet<IEnumParameterArray>(
                                "External Array Trigger Slope")[3].Value;
                        }
                        break;
                    case TriggerSource.RFBurst:
                        if (base.DataDictionary.Contains("RFBurst Trigger Slope"))
                        {
                            val = (Slope)base.DataDictionary.SafeGet<IEnumParameter>("RFBurst Trigger Slope").Value;
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Writes one delay to every source that has a delay key: video, line, RF burst, periodic
        /// timer and the four external elements. Unlike the slope setter, this includes the
        /// periodic timer.
        /// </summary>
        private void SetTriggerDelays(double val)
        {
            if (base.DataDictionary.Contains("Video Trigger Delay"))
            {
                base.DataDictionary.SafeGet<ITimeParameter>("Video Trigger Delay").Value = val;
            }
            if (base.DataDictionary.Contains("Line Trigger Delay"))
            {
                base.DataDictionary.SafeGet<ITimeParameter>("Line Trigger Delay").Value = val;
            }
            if (base.DataDictionary.Contains("External Array Trigger Delay"))
            {
                base.DataDictionary.SafeGet<ITimeParameterArray>("External Array Trigger Delay")[0].Value = val;
            }
            if (base.DataDictionary.Contains("External Array Trigger Delay"))
            {
                base.DataDictionary.SafeGet<ITimeParameterArray>("External Array Trigger Delay")[1].Value = val;
            }
            if (base.DataDictionary.Contains("External Array Trigger Delay"))
            {
                base.DataDictionary.SafeGet<ITimeParameterArray>("External Array Trigger Delay")[2].Value = val;
            }
            if (base.DataDictionary.Contains("External Array Trigger Delay"))
            {
                base.DataDictionary.SafeGet<ITimeParameterArray>("External Array Trigger Delay")[3].Value = val;
            }
            if (base.DataDictionary.Contains("RFBurst Trigger Delay"))
            {
                base.DataDictionary.SafeGet<ITimeParameter>("RFBurst Trigger Delay").Value = val;
            }
            if (base.DataDictionary.Contains("Periodic Timer Trigger Delay"))
            {
                base.DataDictionary.SafeGet<ITimeParameter>("Periodic Timer Trigger Delay").Value = val;
            }

        }

        /// <summary>
        /// Returns the delay of the current measurement's trigger source. Immediate, any unlisted
        /// source and a missing key all return 0.
        /// </summary>
        private void GetTriggerDelay(out double val)
        {
            val = 0;

            if (CurrentMeasurement.DataDictionary.SafeGet<IEnumParameter>("TriggerSource") != null)
            {
                switch ((TriggerSource)(CurrentMeasurement.DataDictionary.SafeGet<IEnumParameter>(
                    "TriggerSource").Value))
                {
                    case TriggerSource.Immediate: break;
                    case TriggerSource.Video:
                        if (base.DataDictionary.Contains("Video Trigger Delay"))
                        {
                            val =
                            base.DataDictionary.SafeGet<ITimeParameter>("Video Trigger Delay").Value;
                        }
                        break;
                    case TriggerSource.Line:
                        if (base.DataDictionary.Contains("Line Trigger Delay"))
                        {
                            val =
                            base.DataDictionary.SafeGet<ITimeParameter>("Line Trigger Delay").Value;
                        }
                        break;
                    case TriggerSource.External1:
                        if (base.DataDictionary.Contains("External Array Trigger Delay"))
                        {
                            val = base.DataDictionary.SafeGet<ITimeParameterArray>(
                                "External Array Trigger Delay")[0].Value;
                        }
                        break;
                    case TriggerSource.External2:
                        if (base.DataDictionary.Contains("External Array Trigger Delay"))
                        {
                            val = base.DataDictionary.SafeGet<ITimeParameterArray>(
                                "External Array Trigger Delay")[1].Value;
                        }
                        break;
                    case TriggerSource.External3:
                        if (base.DataDictionary.Contains("External Array Trigger Delay"))
                        {
                            val = base.DataDictionary.SafeGet<ITimeParameterArray>(
                                "External Array Trigger Delay")[2].Value;
                        }
                        break;
                    case TriggerSource.External4:
                        if (base.DataDictionary.Contains("External Array Trigger Delay"))
                        {
                            val = base.DataDictionary.SafeGet<ITimeParameterArray>(
                                "External Array Trigger Delay")[3].Value;
                        }
                        break;
                    case TriggerSource.RFBurst:
                        if (base.DataDictionary.Contains("RFBurst Trigger Delay"))
                        {
                            val = base.DataDictionary.SafeGet<ITimeParameter>("RFBurst Trigger Delay").Value;
                        }
                        break;
                    case TriggerSource.PeriodicTimer:
                        if (base.DataDictionary.Contains("Periodic Timer Trigger Delay"))
                        {
                            val = base.DataDictionary.SafeGet<ITimeParameter>("Periodic Timer Trigger Delay").Value;
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Writes one delay-state boolean to every trigger source that has the key, including all
        /// four external elements and the periodic timer.
        /// </summary>
        private void SetTriggerDelayStates(bool val)
        {
            if (base.DataDictionary.Contains("Video Trigger Delay State"))
            {
                base.DataDictionary.SafeGet<IBooleanParameter>("Video Trigger Delay State").Value = val;
            }
            if (base.DataDictionary.Contains("Line Trigger Delay State"))
            {
                base.DataDictionary.SafeGet<IBooleanParameter>("Line Trigger Delay State").Value = val;
            }
            if (base.DataDictionary.Contains("External Array Trigger Delay State"))
            {
                base.DataDictionary.SafeGet<IBooleanParameterArray>("External Array Trigger Delay State")[0].Value = val;
            }
            if (base.DataDictionary.Contains("External Array Trigger Delay State"))
            {
                base.DataDictionary.SafeGet<IBooleanParameterArray>("External Array Trigger Delay State")[1].Value = val;
            }
            if (base.DataDictionary.Contains("External Array Trigger Delay State"))
            {
                base.DataDictionary.SafeGet<IBooleanParameterArray>("External Array Trigger Delay State")[2].Value = val;
            }
            if (base.DataDictionary.Contains("External Array Trigger Delay State"))
            {
                base.DataDictionary.SafeGet<IBooleanParameterArray>("External Array Trigger Delay State")[3].Value = val;
            }
            if (base.DataDictionary.Contains("RFBurst Trigger Delay State"))
            {
                base.DataDictionary.SafeGet<IBooleanParameter>("RFBurst Trigger Delay State").Value = val;
            }
            if (base.DataDictionary.Contains("Periodic Timer Trigger Delay State"))
            {
                base.DataDictionary.SafeGet<IBooleanParameter>("Periodic Timer Trigger Delay State").Value = val;
            }
        }

        /// <summary>
        /// Returns the delay state of the active trigger source. Immediate, unlisted sources and
        /// missing keys all return false.
        /// </summary>
        private void GetTriggerDelayState(out bool val)
        {
            val = false;

            if (CurrentMeasurement.DataDictionary.SafeGet<IEnumParameter>("TriggerSource") != null)
            {
                switch ((TriggerSource)(CurrentMeasurement.DataDictionary.SafeGet<IEnumParameter>(
                    "TriggerSource").Value))
                {
                    case TriggerSource.Immediate: break;
                    case TriggerSource.Video:
                        if (base.DataDictionary.Contains("Video Trigger Delay State"))
                        {
                            val = base.DataDictionary.SafeGet<IBooleanParameter>("Video Trigger Delay State").Value;
                        }
                        break;
                    case TriggerSource.Line:
                        if (base.DataDictionary.Contains("Line Trigger Delay State"))
                        {
                            val = base.DataDictionary.SafeGet<IBooleanParameter>("Line Trigger Delay State").Value;
                        }
                        break;
                    case TriggerSource.External1:
                        if (base.DataDictionary.Contains("External Array Trigger Delay State"))
                        {
                            val = base.DataDictionary.SafeGet<IBooleanParameterArray>(
                                "External Array Trigger Delay State")[0].Value;
                        }
                        break;
                    case TriggerSource.External2:
                        if (base.DataDictionary.Contains("External Array Trigger Delay State"))
                        {
                            val = base.DataDictionary.SafeGet<IBooleanParameterArray>(
                                "External Array Trigger Delay State")[1].Value;
                        }
                        break;
                    case TriggerSource.External3:
                        if (base.DataDictionary.Contains("External Array Trigger Delay State"))
                        {
                            val = base.DataDictionary.SafeGet<IBooleanParameterArray>(
                                "External Array Trigger Delay State")[2].Value;
                        }
                        break;
                    case TriggerSource.External4:
                        if (base.DataDictionary.Contains("External Array Trigger Delay State"))
                        {
                            val = base.DataDictionary.SafeGet<IBooleanParameterArray>(
                                "External Array Trigger Delay State")[3].Value;
                        }
                        break;
                    case TriggerSource.RFBurst:
                        if (base.DataDictionary.Contains("RFBurst Trigger Delay State"))
                        {
                            val = base.DataDictionary.SafeGet<IBooleanParameter>("RFBurst Trigger Delay State").Value;
                        }
                        break;
                    case TriggerSource.PeriodicTimer:
                        if (base.DataDictionary.Contains("Periodic Timer Trigger Delay State"))
                        {
                            val = base.DataDictionary.SafeGet<IBooleanParameter>(
                                "Periodic Timer Trigger Delay State").Value;
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Maps parameter keys to the SCPI paths that state sharing uses. StateSharing.Configure
        /// receives the table only at the end, so every entry, including those the shared helpers
        /// add, has to be in the table before that call.
        /// </summary>
        private void ConfParameterSharing()
        {
            this._sharingTable.Add("Radio Device", new SharingInfo("[:SENSe]:RADio:STANdard:DEVice"));
            this._sharingTable.Add("Center Frequency", new SharingInfo("[:SENSe]:FREQuency:CENTer"));
            this._sharingTable.Add("Center Frequency Step", new SharingInfo("[:SENSe]:FREQuency:CENTer:STEP[:INCRement]"));
            this._sharingTable.Add("Center Frequency Step State", new SharingInfo("[:SENSe]:FREQuency:CENTer:STEP:AUTO"));

            this._sharingTable.Add("Video Trigger Level", new SharingInfo(":TRIGger[:SEQuence]:VIDeo:LEVel"));
            this._sharingTable.Add("Video Trigger Slope", new SharingInfo(":TRIGger[:SEQuence]:VIDeo:SLOPe"));
            this._sharingTable.Add("Video Trigger Delay", new SharingInfo(":TRIGger[:SEQuence]:VIDeo:DELay"));
            this._sharingTable.Add("Video Trigger Delay State", new SharingInfo(":TRIGger[:SEQuence]:VIDeo:DELay:STATe"));

            this._sharingTable.Add("Line Trigger Slope", new SharingInfo(":TRIGger[:SEQuence]:LINE:SLOPe"));
            this._sharingTable.Add("Line Trigger Delay", new SharingInfo(":TRIGger[:SEQuence]:LINE:DELay"));
            this._sharingTable.Add("Line Trigger Delay State",
                           new SharingInfo(":TRIGger[:SEQuence]:LINE:DELay:STATe"));

            // <1,4> covers the four external inputs. This matches indices 0 to 3 used by the
            // trigger setters and getters.
            this._sharingTable.Add("External Array Trigger Level",
                                   new SharingInfo(":TRIGger[:SEQuence]:EXTernal<1,4>:LEVel"));
            this._sharingTable.Add("External Array Trigger Slope",
                                   new SharingInfo(":TRIGger[:SEQuence]:EXTernal<1,4>:SLOPe"));
            this._sharingTable.Add("External Array Trigger Delay",
                                   new SharingInfo(":TRIGger[:SEQuence]:EXTernal<1,4>:DELay"));
            this._sharingTable.Add("External Array Trigger Delay State",
                                   new SharingInfo(":TRIGger[:SEQuence]:EXTernal<1,4>:DELay:STATe"));
            this._sharingTable.Add("External Array Trigger Zero Span Delay Comp",
                                   new SharingInfo(":TRIGger[:SEQuence]:EXTernal<1,4>:DELay:COMPensation"));

            this._sharingTable.Add("RFBurst Trigger Level Abs",
                                   new SharingInfo(":TRIGger[:SEQuence]:RFBurst:LEVel:ABSolute"));
            this._sharingTable.Add("RFBurst Trigger Level Type", new SharingInfo(
                                   ":TRIGger[:SEQuence]:RFBurst:LEVel:TYPE"));
            this._sharingTable.Add("RFBurst Trigger Level Rel",
                                   new SharingInfo(":TRIGger[:SEQuence]:RFBurst:LEVel:RELative"));
            this._sharingTable.Add("RFBurst Trigger Slope",
                                   new SharingInfo(":TRIGger[:SEQuence]:RFBurst:SLOPe"));
            this._sharingTable.Add("RFBurst Trigger Delay",
                                   new SharingInfo(":TRIGger[:SEQuence]:RFBurst:DELay"));
            this._sharingTable.Add("RFBurst Trigger Delay State",
                                   new SharingInfo(":TRIGger[:SEQuence]:RFBurst:DELay:STATe"));
            this._sharingTable.Add("RFBurst Trigger Zero Span Delay Comp",
                                   new SharingInfo(":TRIGger[:SEQuence]:RFBurst:DELay:COMPensation"));
            this._sharingTable.Add("RFBurst Trigger Freq Selectivity",
                                   new SharingInfo(":TRIGger[:SEQuence]:RFBurst:FSELectivity[:STATe]"));

            this._sharingTable.Add("Periodic Timer Period",
                                   new SharingInfo(":TRIGger[:SEQuence]:FRAMe:PERiod"));
            this._sharingTable.Add("Periodic Timer Offset RUI",
                                   new SharingInfo(":TRIGger[:SEQuence]:FRAMe:ADJust", false, true));
            this._sharingTable.Add("Periodic Timer Offset MUI",
                                   new SharingInfo(":TRIGger[:SEQuence]:FRAMe:OFFSet"));
            this._sharingTable.Add("Periodic Timer Reset Offset Display",
                                   new SharingInfo(":TRIGger[:SEQuence]:FRAMe:OFFSet:DISPlay:RESet"));
            this._sharingTable.Add("Periodic Timer Sync Source",
                                   new SharingInfo(":TRIGger[:SEQuence]:FRAMe:SYNC"));
            // Add GF timer SCPI sharing node for WLAN
            this._sharingTable.Add("GateFrameSyncHoldoff",
                                   new SharingInfo("TRIGger[:SEQuence]:FRAMe:SYNC:HOLDoff"));
            this._sharingTable.Add("GateFrameSyncHoldoffState",
                                   new SharingInfo("TRIGger[:SEQuence]:FRAMe:SYNC:HOLDoff:STATe"));

            this._sharingTable.Add("Periodic Timer Trigger Delay",
                                   new SharingInfo(":TRIGger[:SEQuence]:FRAMe:DELay"));
            this._sharingTable.Add("Periodic Timer Trigger Delay State",
                                   new SharingInfo(":TRIGger[:SEQuence]:FRAMe:DELay:STATe"));

            this._sharingTable.Add("Trigger Holdoff Type", new SharingInfo(ScpiStrings.TrigSeqHoldType));

            this._sharingTable.Add("Automatic Trigger Time", new SharingInfo("TRIGger[:SEQuence]:ATRigger[:TIME]"));
            this._sharingTable.Add("Automatic Trigger Time State", new SharingInfo(":TRIGger[:SEQuence]:ATRigger:STATe"));
            this._sharingTable.Add("Trigger Holdoff", new SharingInfo("TRIGger[:SEQuence]:HOLDoff"));
            this._sharingTable.Add("Trigger Holdoff State", new SharingInfo(":TRIGger[:SEQuence]:HOLDoff:STATe"));

            this._sharingTable.Add("RFBurst Trigger Bandwidth", new SharingInfo(":TRIGger[:SEQuence]:RFBurst:PATH"));
            this._sharingTable.Add("RFBurst Trigger Bandwidth Auto", new SharingInfo(":TRIGger[:SEQuence]:RFBurst:PATH:AUTO"));
            this._sharingTable.Add("Period Timer RfBurst Trigger Bandwidth", new SharingInfo(":TRIGger[:SEQuence]:FRAMe:PATH"));
            this._sharingTable.Add("Period Timer RfBurst Trigger Bandwidth Auto", new SharingInfo(":TRIGger[:SEQuence]:FRAMe:PATH:AUTO"));
            // The backplane, internal-trigger and stepped-bucket entries are added by their own
            // helpers into the same table.
            BackplaneTriggerParamSharing.AddSharingInfo(this._sharingTable);
            InternalTriggerParamSharing.AddSharingInfo(this._sharingTable);
            SteppedBucketsParamSharing.AddSharingInfo(this._sharingTable);


            // Input and Output marco
            this._sharingTable.Add("Mechanical Atten",
                                   new SharingInfo(IoUtils.AttenIsAvailable ? ScpiStrings.SensPowRfAtt : string.Empty));
            // When the instrument lacks the attenuator, preamp, preselector or ranging capability,
            // these entries get an empty SCPI path instead of being left out.
            this._sharingTable.Add("Mechanical Atten Auto",
                                   new SharingInfo(IoUtils.AttenIsAvailable ? ScpiStrings.SensPowRfAttAuto : string.Empty));
            this._sharingTable.Add("Electrical Atten",
                                   new SharingInfo(IoUtils.AttenIsAvailable ? ScpiStrings.SensPowRfEatt : string.Empty));
            this._sharingTable.Add("Electrical Atten State",
                                   new SharingInfo(IoUtils.AttenIsAvailable ? ScpiStrings.SensPowRfEattStat : string.Empty));
            this._sharingTable.Add("Pre-Adjust Atten", new SharingInfo(
                                   ScpiStrings.SensPowRfRangOptAtt));
            this._sharingTable.Add("RF Input Range", new SharingInfo(
                                     IoUtils.AttenIsAvailable ? ScpiStrings.SensPowRfRangAuto : string.Empty));
            this._sharingTable.Add("Mechanical Atten Step Size",
                                   new SharingInfo(IoUtils.AttenIsAvailable ? ScpiStrings.SensPowRfAttStep : string.Empty));
            this._sharingTable.Add("Max Mixer Level", new SharingInfo(
                                   ScpiStrings.SensPowRfMixRangUpp));
            this._sharingTable.Add("Internal Preamp",
                                   new SharingInfo(IoUtils.InternalPreampAvailable ? ScpiStrings.SensPowRfGainStat : string.Empty));
            this._sharingTable.Add("Internal Preamp Band",
                                   new SharingInfo(IoUtils.InternalPreampAvailable ? ScpiStrings.SensPowRfGainBand : string.Empty));
            this._sharingTable.Add("Preselector Adjust",
                                   new SharingInfo(IoUtils.PreselScpiAvailable ? ScpiStrings.SensPowRfPadj : string.Empty));
            this._sharingTable.Add("FrontEnd Gain",
                                   new SharingInfo(ScpiStrings.ServPowFeGain));
            this._sharingTable.Add("FrontEnd Gain Mode",
                                   new SharingInfo(ScpiStrings.ServPowFeGainMode));
            this._sharingTable.Add("RangeInDbm",
                                   new SharingInfo(IoUtils.RFInputPowerRangingAvailable ?
                                   ScpiStrings.SensPowRfRange : string.Empty));
            this._sharingTable.Add("Mixer Level Offset",
                                   new SharingInfo(IoUtils.RFInputPowerRangingAvailable ?
                                   ScpiStrings.SensPowRfRangeMixOffset : string.Empty));

            // Gate
            GateParamFactory.AddStateSharing(this._sharingTable);

            // BBIQ
            this._sharingTable.Add("BBIQ Range Auto", new SharingInfo("[:SENSe]:VOLTage:IQ:RANGe:AUTO"));
            // The baseband IQ range and trigger entries are added whatever input hardware is
            // present.
            this._sharingTable.Add("BBIQ Range QSameAsI", new SharingInfo("[:SENSe]:VOLTage:IQ:MIRRored"));
            this._sharingTable.Add("BBIQ I Range", new SharingInfo("[:SENSe]:VOLTage:IQ:I:RANGe:LEVel"));
            this._sharingTable.Add("BBIQ Q Range", new SharingInfo("[:SENSe]:VOLTage:IQ:Q:RANGe:LEVel"));
            this._sharingTable.Add("BBIQ Mag Trigger Level", new SharingInfo(":TRIGger[:SEQuence]:IQMag:LEVel"));
            this._sharingTable.Add("BBIQ Mag Trigger Slope", new SharingInfo(":TRIGger[:SEQuence]:IQMag:SLOPe"));
            this._sharingTable.Add("BBIQ Mag Trigger Delay", new SharingInfo(":TRIGger[:SEQuence]:IQMag:DELay"));
            this._sharingTable.Add("BBIQ Mag Trigger Delay State", new SharingInfo(":TRIGger[:SEQuence]:IQMag:DELay:STATe"));
            this._sharingTable.Add("BBIQ I Trigger Level", new SharingInfo(":TRIGger[:SEQuence]:IDEMod:LEVel"));
            this._sharingTable.Add("BBIQ I Trigger Slope", new SharingInfo(":TRIGger[:SEQuence]:IDEMod:SLOPe"));
            this._sharingTable.Add("BBIQ I Trigger Delay", new SharingInfo(":TRIGger[:SEQuence]:IDEMod:DELay"));
            this._sharingTable.Add("BBIQ I Trigger Delay State", new SharingInfo(":TRIGger[:SEQuence]:IDEMod:DELay:STATe"));
            this._sharingTable.Add("BBIQ Q Trigger Level", new SharingInfo(":TRIGger[:SEQuence]:QDEMod:LEVel"));
            this._sharingTable.Add("BBIQ Q Trigger Slope", new SharingInfo(":TRIGger[:SEQuence]:QDEMod:SLOPe"));
            this._sharingTable.Add("BBIQ Q Trigger Delay", new SharingInfo(":TRIGger[:SEQuence]:QDEMod:DELay"));
            this._sharingTable.Add("BBIQ Q Trigger Delay State", new SharingInfo(":TRIGger[:SEQuence]:QDEMod:DELay:STATe"));
            this._sharingTable.Add("BBIQ I Input Trigger Level", new SharingInfo(":TRIGger[:SEQuence]:IINPut:LEVel"));
            this._sharingTable.Add("BBIQ I Input Trigger Slope", new SharingInfo(":TRIGger[:SEQuence]:IINPut:SLOPe"));
            this._sharingTable.Add("BBIQ I Input Trigger Delay", new SharingInfo(":TRIGger[:SEQuence]:IINPut:DELay"));
            this._sharingTable.Add("BBIQ I Input Trigger Delay State", new SharingInfo(":TRIGger[:SEQuence]:IINPut:DELay:STATe"));
            this._sharingTable.Add("BBIQ Q Input Trigger Level", new SharingInfo(":TRIGger[:SEQuence]:QINPut:LEVel"));
            this._sharingTable.Add("BBIQ Q Input Trigger Slope", new SharingInfo(":TRIGger[:SEQuence]:QINPut:SLOPe"));
            this._sharingTable.Add("BBIQ Q Input Trigger Delay", new SharingInfo(":TRIGger[:SEQuence]:QINPut:DELay"));
            this._sharingTable.Add("BBIQ Q Input Trigger Delay State", new SharingInfo(":TRIGger[:SEQuence]:QINPut:DELay:STATe"));
            this._sharingTable.Add("BBIQ Aux Mag Trigger Level", new SharingInfo(":TRIGger[:SEQuence]:AIQMag:LEVel"));
            this._sharingTable.Add("BBIQ Aux Mag Trigger Slope", new SharingInfo(":TRIGger[:SEQuence]:AIQMag:SLOPe"));
            this._sharingTable.Add("BBIQ Aux Mag Trigger Delay", new SharingInfo(":TRIGger[:SEQuence]:AIQMag:DELay"));
            this._sharingTable.Add("BBIQ Aux Mag Trigger Delay State", new SharingInfo(":TRIGger[:SEQuence]:AIQMag:DELay:STATe"));

            this._sharingTable.Add("BBIQ Aux Mag Trigger CF", new SharingInfo(":TRIGger[:SEQuence]:AIQMag:CENTer"));
            this._sharingTable.Add("BBIQ Aux Mag Trigger BW", new SharingInfo(":TRIGger[:SEQuence]:AIQMag:BANDwidth"));

            this._sharingTable.Add("Microwave Path Control Auto", new SharingInfo(IoUtils.PreselScpiAvailable ? "[:SENSe]:POWer[:RF]:MW:PATH:AUTO" : string.Empty));
            this._sharingTable.Add("Microwave Path Control", new SharingInfo(IoUtils.PreselScpiAvailable ? "[:SENSe]:POWer[:RF]:MW:PATH" : string.Empty));
            this._sharingTable.Add("Microwave Preselector Bypass BWC", new SharingInfo(IoUtils.PreselScpiAvailable ?
                                     "[:SENSe]:POWer[:RF]:MW:PRESelector[:STATe]" : string.Empty));

            // The two segment carriers read by the 80+80 checks and by ResetCenterFreq are shared
            // under their own SEGMent paths.
            this._sharingTable.Add("CarrierFreqSegment1", new SharingInfo("[:SENSe]:FREQuency:CENTer:SEGMent1"));
            this._sharingTable.Add("CarrierFreqSegment2", new SharingInfo("[:SENSe]:FREQuency:CENTer:SEGMent2"));

            StateSharing.Configure(this, _sharingTable);

        }

        /// <summary>
        /// With an active license, the flags are rebuilt and the radio-standard members are updated
        /// at once. When the license goes inactive, all seven flags are set to false, but the enum
        /// members keep their state until SetRadioStdState runs again, for example after a preset.
        /// </summary>
        private void OnWLANApplicationLicenseStateChanged(object sender, EventArgs e)
        {
            LogicalLicenseChangedEventArgs args = e as LogicalLicenseChangedEventArgs;
            if (args != null)
            {
                ILogicalLicenseInfo info = args.Info;
                if ((info != null) && info.State)
                {
                    this.CheckLicenses(info);
                    this.SetRadioStdState();
                }
                else
                {
                    this.m_platformDBItems["WLAN11abgLicense"] = false;
                    this.m_platformDBItems["WLAN11nLicense"] = false;
                    this.m_platformDBItems["WLAN11acLicense"] = false;
                    this.m_platformDBItems["WLAN11axLicense"] = false;
                    this.m_platformDBItems["WLSLicense"] = false;
                    this.m_platformDBItems["WLAN11ahLicense"] = false;
                    this.m_platformDBItems["WLAN11afLicense"] = false;
                }
            }
        }

        /// <summary>
        /// Signature of the immediate action registered for the two STORe commands.
        /// </summary>
        public delegate void DoCurrentMeasToCaptureBufferDelegate();

        /// <summary>
        /// Only an IQ capture measurement can fill the buffer. For any other measurement the
        /// command does nothing, and the validity flag is not updated.
        /// </summary>
        public void DoCurrentMeasToCaptureBuffer()
        {
            IIQCaptureMeasurement iqCaptureMeasurement = this.CurrentMeasurement as IIQCaptureMeasurement;
            if (iqCaptureMeasurement != null)
            {
                iqCaptureMeasurement.StoreRawdataToCaptureBuffer();
                this.UpdateStatusForCaptureBuffer();
            }
        }

        /// <summary>
        /// The flag is true only when CaptureBuffer exists and holds at least one element. A null
        /// or empty buffer sets it to false.
        /// </summary>
        public void UpdateStatusForCaptureBuffer()
        {
            this.m_isCaptureBufferValid.Value = (this.CaptureBuffer != null)
                && this.CaptureBuffer.Length > 0;
        }

        /// <summary>
        /// Frees the capture buffer before the base releases its own resources.
        /// </summary>
        public override void ReleaseResources()
        {
            this.ReleaseCaptureBuffer();
            base.ReleaseResources();
        }

        /// <summary>
        /// Disposes the buffer and sets it to null, so a second call, such as from Dispose after
        /// ReleaseResources, does nothing.
        /// </summary>
        private void ReleaseCaptureBuffer()
        {
            if (this.CaptureBuffer != null)
            {
                this.CaptureBuffer.Dispose();
                this.CaptureBuffer = null;
            }
        }

        /// <summary>
        /// On explicit disposal it unsubscribes every handler this class attached. Removing a
        /// handler that is not attached does nothing in .NET, so unsubscribing after DoStop is
        /// harmless. The buffer is released on both paths.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.MeasurementSwappedEvent -= new EventHandler(this.MeasurementSwitched);
                this.Presetted -= new EventHandler(this.WLANApplicationPresetted);
                this.Presetting -= new EventHandler(this.WLANApplicationPresetting);

                if (this.WlanModeSetupStateFactory != null && this.WlanModeSetupStateFactory.RadioStandard != null)
                {
                    this.WlanModeSetupStateFactory.RadioStandard.ValueChanged -= this.RadioStandardValueChanged;
                }
            }

            // This runs whether or not disposing is true, so the native capture buffer is freed
            // either way.
            this.ReleaseCaptureBuffer();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Releases every remote connection after the base exit runs.
        /// </summary>
        protected override void ExitRemoteApplication()
        {
            base.ExitRemoteApplication();
            this._remoteManager.ReleaseAllRemote();
        }

        /// <summary>
        /// Delegate signatures for the trigger SCPI actions. Commands take the new value, and
        /// queries return it through an out parameter.
        /// </summary>
        private delegate void CommandTriggerDelayDelegate(double val);

        private delegate void CommandTriggerDelayStateDelegate(bool val);

        private delegate void CommandTriggerSlopeDelegate(Slope val);

        private delegate void QueryTriggerDelayDelegate(out double val);

        private delegate void QueryTriggerDelayStateDelegate(out bool val);

        private delegate void QueryTriggerSlopeDelegate(out Slope val);
    }
}
