using System;
using System.ComponentModel;
using System.Windows.Forms;
using Agilent.SA.Application;
using Agilent.SA.Application.Controls;
using Agilent.SA.AppCommon;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Measurements;
using Agilent.SA.Measurements.Ccdf;
using Agilent.SA.Measurements.ChannelPower;
using Agilent.SA.Measurements.MonitorSpectrum;
using Agilent.SA.Measurements.OccupiedBW;
using Agilent.SA.Measurements.Sem;
using Agilent.SA.Measurements.SpectralFlatness;
using Agilent.SA.Measurements.SpuriousEmission;
using Agilent.SA.Measurements.Waveform;
using Agilent.SA.Measurements.WlanEvm;
using Agilent.SA.Measurements.WlanEvmMimo;
using Agilent.SA.Measurements.WlanIbspMeasurement;
using Agilent.SA.Measurements.WlanPvT;
using Agilent.SA.Measurements.WLANFlexibleCaptureMeasurement;
using Agilent.SA.Measurements.WLANMeasUtil;
using System.Collections;
using Agilent.SA.Types;
using Keysight.SA.Data;

namespace Agilent.SA.WLAN
{
    /// <summary>
    /// Application view of the WLAN mode.
    /// </summary>
    public class WLANAppDisplay : ApplicationView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Container components = null;
        private WlanExportPanel m_wlanExportPanel = null;
        private WlanImportPanel m_wlanImportPanel = null;
        private WlanDataSourcePanel m_dataSourcePanel = null;

        private RemoteConfigView _remoteCfgView;
        private IResultsView _lastView;
        #region Constructors

        /// <summary>
        /// Default Ctor
        /// </summary>
        public WLANAppDisplay()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Standard Ctor
        /// </summary>
        /// <param name="theStyle"></param>
        /// <param name="theApp"></param>
        public WLANAppDisplay(InstrumentStyle theStyle, IApplication theApp) :
            base(theStyle, theApp)
        {
            // Order matters: save/recall panels and measurement views must exist before the recall
            // and data source panels are set up.
            InitializeComponent();

            AddSaveRecallStuff();
            CreateMeasurementDisplay();
            InitializeSaveRecallSoftPanel();
            InitializeDataSource(theApp);

            // special handling for panels using external control (up till now, only Data Source)
            //this -> Registers the Branch Softkey -> Launches the Soft Panel  
            PanelBase.PanelInfoCreated += OnPanelCreated;

            // Measure Setup Soft Panel return button(OK) return back from RemoteConfigView to MeasView
            PanelBase.PanelInfoCreated += PanelBase_PanelInfoCreated;

        }
        #endregion

        private void CreateExportPanel()
        {
            // Registers a second export panel for the same application name as AddSaveRecallStuff
            // does.
            ISaveRecallUI export = (ISaveRecallUI)InstrumentServiceProvider.GetService<ISaveRecallService>();//Singleton 서비스가 필요한 곳이라면 어떤 곳이라도 GetService해서 인스턴스 공유
            SoftPanel exportPanel = new SoappExportPanel(DataDictionary, Application);

            export.Register(SaveRecallPanelType.Export, _application.Name, exportPanel);  //Save/Recall 패널에 등록..
        }


        /// <summary>
        /// Custom initialization
        /// </summary>
        private void AddSaveRecallStuff()
        {
            ISaveRecallUI exportService = (ISaveRecallUI)InstrumentServiceProvider.GetService<ISaveRecallService>();//Singleton 서비스가 필요한 곳이라면 어떤 곳이라도 GetService해서 인스턴스 공유

            // Export and import panels are registered under the application name and also added to
            // Controls so they are disposed with this view.
            m_wlanExportPanel = new WlanExportPanel(DataDictionary, Application);
            exportService.Register(SaveRecallPanelType.Export, _application.Name, m_wlanExportPanel);  //Save/Recall 패널에 등록..

            
            m_wlanImportPanel = new WlanImportPanel(DataDictionary, Application);
            exportService.Register(SaveRecallPanelType.Import, _application.Name, m_wlanImportPanel);  //Save/Recall 패널에 등록

            Controls.Add(m_wlanExportPanel);
            Controls.Add(m_wlanImportPanel);

        }//End AddSaveRecallStuff


        private void InitializeDataSource(IApplication theApp)
        {
            m_dataSourcePanel = new WlanDataSourcePanel(theApp, DataDictionary);
            // this will get added to the base control list and automatically disposed when this class is disposed.
            Controls.Add(m_dataSourcePanel);

            // setting this up as an independent panel
            // add the softkeys as branches in the setup panel
            // and they will turn into branches to this panel
            m_dataSourcePanel.HelpContext = 3095;
            // These button help contexts follow the panel's own 3095 context.
            m_dataSourcePanel.InputsButton.HelpContext = 3096;
            m_dataSourcePanel.CaptureBufferButton.HelpContext = 3097;
            m_dataSourcePanel.CurrentMeasToCaptureBufferButton.HelpContext = 3099;
        }
        /// <summary>
        /// Adds the data source branch to every IO panel created anywhere, since the event is
        /// static on PanelBase.
        /// </summary>
        private void OnPanelCreated(object sender, PanelInfoCreatedEventArgs ea)
        {
            if (ea == null)
            {
                return;
            }

            // button type specific processing here
            IOPanelInfo ioInfo = ea.SoftPanelInfo as IOPanelInfo;

            if (ioInfo != null)
            {
                SetupIOPanelInfo(ioInfo);
            }

        }
        /// <summary>
        /// Only acts when the IO panel has a "_dataSourceBtn" branch key; other IO panels are left
        /// unchanged.
        /// </summary>
        private void SetupIOPanelInfo(IOPanelInfo info)
        {
            IBranchSoftKeyInfo dataSourceBtn = info.GetSoftKeyInfo("_dataSourceBtn") as IBranchSoftKeyInfo;
            if (dataSourceBtn != null)
            {
                // Any value other than Inputs is labelled as capture buffer, so a new data source
                // value would show that text.
                IEnumParameter dataSource = DataDictionary.SafeGet<IEnumParameter>("DataSource");
                // used to decide between panels for data source
                // monitor inputs/waveform capture buffer
                if ((DataSourceSoapp)dataSource.Value == DataSourceSoapp.Inputs)
                {
                    dataSourceBtn.SupplementalText = "Inputs";
                }
                else
                {
                    dataSourceBtn.SupplementalText = "Capture Buffer";
                }
                // Branching to the panel instance rather than a type keeps the same data source
                // panel and its state on every visit.
                dataSourceBtn.Visible = true;
                // setup the branch where we are transferring all control to the external panel
                dataSourceBtn.BranchContext = new SoftPanelActivationInfo(m_dataSourcePanel);
            }
        }
        #region CreateAppMeasurements
        /// <summary>
        /// Adds a result view for each measurement of the application.
        /// </summary>
        private void CreateMeasurementDisplay()
        {
            // Each view is added only if the application provides that measurement, so missing
            // measurements simply have no view.
            if (Application != null)
            {
                IMeasurement occupiedBWMeasurement = Application.GetMeasurement("OBW");
                if (occupiedBWMeasurement != null)
                { AddView(occupiedBWMeasurement, typeof(WlanObwViewContainer)); }//Implements IMeasurementViewContainer

                IMeasurement channelPowerMeasurement = Application.GetMeasurement("CHP");
                if (channelPowerMeasurement != null)
                { AddView(channelPowerMeasurement, typeof(WlanChpViewContainer)); }

                IMeasurement wavMeasurement = Application.GetMeasurement("WAV");
                if (wavMeasurement != null)
                { AddView(wavMeasurement, typeof(WlanWaveformViewContainer)); }

                IMeasurement spectrumMeasurement = Application.GetMeasurement("MON");
                if (spectrumMeasurement != null)
                { AddView(spectrumMeasurement, typeof(WlanMonitorSpecViewContainer)); }

                IMeasurement ccdfMeasurement = Application.GetMeasurement("PST");
                if (ccdfMeasurement != null)
                { AddView(ccdfMeasurement, typeof(CcdfViewContainer)); }

                IMeasurement semMeasurement = Application.GetMeasurement("SEM");
                // SEM and PVT containers take extra constructor arguments; PVT is fixed to burst
                // power-versus-time mode.
                if (semMeasurement != null)
                { AddView(semMeasurement, typeof(WlanSemMeasurementViewContainer), new object[] { semMeasurement, this }); }

                IMeasurement spectralFlatMeasurement = Application.GetMeasurement("FLAT");
                if (spectralFlatMeasurement != null)
                { AddView(spectralFlatMeasurement, typeof(SpectralFlatViewContainer)); }

                IMeasurement evmMeasurement = Application.GetMeasurement("EVM");
                if (evmMeasurement != null)
                { AddView(evmMeasurement, typeof(WlanEvmViewContainer)); }

                IMeasurement evmMimoMeasurement = Application.GetMeasurement("EVMM");
                if (evmMimoMeasurement != null)
                { AddView(evmMimoMeasurement, typeof(WLANEvmMimoViewContainer)); }

                IMeasurement pvtMeasurement = Application.GetMeasurement("PVT");
                if (pvtMeasurement != null)
                { AddView(pvtMeasurement, typeof(PvTViewContainer), new object[] { pvtMeasurement, this, MeasMode.PowerVsTimeBurst }); }

                IMeasurement spurMeasurement = Application.GetMeasurement("SPUR");
                if (spurMeasurement != null)
                { AddView(spurMeasurement, typeof(SpuriousEmissionViewContainer)); }

                IMeasurement wlsMeasurement = Application.GetMeasurement("WLS");
                if (wlsMeasurement != null)
                { AddView(wlsMeasurement, typeof(FlexibleCaptureWlanMeasViewContainer)); }

                // Throws if the platform database lacks the "WLAN11afLicense" entry, because
                // unboxing null to bool fails.
                Hashtable platformDatabase = this.DataDictionary.SafeGet<Hashtable>("PlatformDatabase");
                if ((bool)platformDatabase["WLAN11afLicense"])
                {
                    // The ACLR measurement is shown with the IBSP container, and only when the
                    // 11af license is present.
                    IMeasurement ibspMeasurement = Application.GetMeasurement("ACLR");
                    if (ibspMeasurement != null) { AddView(ibspMeasurement, typeof(IbspMeasViewContainer)); }
                }
                
                // _currentMeasView is set by the base class, presumably from the first AddView;
                // with no views nothing is activated.
                if (_currentMeasView != null)
                {
                    ActiveMeasurementView = _currentMeasView;
                }
            }
        }//End CreateAppMeasurements

        #endregion CreateAppMeasurements

        protected override void ProcessModeSetup()
        {
            // Passes this display so the mode setup panel can reach it for the global settings
            // branch.
            _currentMeasView.PanelBase.SetContext(new SoftPanelActivationInfo(typeof(WLANModeSetupPanelInfo), new object[] { this }));
        }


        private void InitializeSaveRecallSoftPanel()
        {
            // get a handle to the save recall soft key
            RecallPanel recall = PanelBase.AppPanelProvider[typeof(RecallPanel)] as RecallPanel;
            if (recall != null)
            {
                // Trace update is hidden in recall and the state key shows no supplemental text
                // for this mode.
                recall.TraceUpdateButton.Visible = false;
                recall.StateButton.SupplementalText = "";
            }

        }
        #region IDisposable Members
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PanelBase.PanelInfoCreated -= OnPanelCreated;
                PanelBase.PanelInfoCreated -= PanelBase_PanelInfoCreated;
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion Component Designer generated code




        /// <summary>
        /// Swaps the remote config view in and out of the active measurement container based on
        /// which soft panel opens.
        /// </summary>
        public void PanelBase_PanelInfoCreated(object sender, PanelInfoCreatedEventArgs e)
        {
            SoftPanelInfo info = e.SoftPanelInfo;
            if (info == null)
                return;

            if (string.Compare(info.Name, "RemoteConfigPanelInfo", true) == 0)
            {//Remote Configuration SoftKey
                // _lastView non-null means the remote view is already shown, so opening the panel
                // again does not create a second one.
                if (_lastView == null)
                {
                    _remoteCfgView = new RemoteConfigView();
                    _remoteCfgView.ViewName = "Remote Config View";
                    _remoteCfgView.Dock = DockStyle.Fill;
                    // Saved before ActiveView switches, since afterwards CurrentView would be the
                    // remote config view.
                    _lastView = ((MeasurementViewContainer)ActiveMeasurementView).CurrentView;

                    ActiveMeasurementView.ActiveView(_remoteCfgView);
                    // The view's default children are removed so only the remote config control
                    // fills it.
                    _remoteCfgView.Controls.Clear();
                    _remoteCfgView._remoteCfgViewCtrl.Dock = DockStyle.Fill;
                    _remoteCfgView.Controls.Add(_remoteCfgView._remoteCfgViewCtrl); //Insert RemoteConfigCtrl Panel
                    // Null sender and args are passed only to trigger the initial hardware list
                    // refresh.
                    _remoteCfgView._remoteCfgViewCtrl._remoteConfigCtrl.UpdateView(null, null); //showing list of SA HW
                }
            }
            else if ((string.Compare(info.Name, "AddRemotePanelInfo", true) != 0) && (string.Compare(info.Name, "_termPanel", true) != 0))
            {
                // Any other panel while the remote configuration view is shown returns to the measurement view
                if (_lastView != null)
                {
                    // Restores the saved view before disposing the remote view so the container
                    // never shows a disposed control.
                    ActiveMeasurementView.ActiveView(_lastView);
                    _remoteCfgView.Dispose();
                    _remoteCfgView = null;
                    // Clearing _lastView marks that the remote view is gone; it is the only flag
                    // the other branches check.
                    _lastView = null;
                }
            }
        }//End PanelBase_PanelInfoCreated


        /// <summary>
        /// Restoring the measurement view first keeps a disposed remote view from being carried
        /// into the swapped display.
        /// </summary>
        protected override void SwappingMeasurementDisplays()
        {
            base.SwappingMeasurementDisplays();

            // Return from the remote configuration view before the measurement is swapped

            if(_lastView != null)
            {
                ActiveMeasurementView.ActiveView(_lastView);
                _remoteCfgView.Dispose();
                _remoteCfgView = null;
                _lastView = null;
            }            
        }
    }
}
