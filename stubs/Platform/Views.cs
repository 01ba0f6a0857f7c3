// Stand-in for the host platform's views (Windows Forms): the mode view holding one view
// container per measurement, the containers with their results views and hard keys, the host's
// own menus (mode setup base, IO, trigger, save, recall, global settings, system and remote
// configuration) and the remote configuration view.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Agilent.SA.AppCommon;
using Agilent.SA.Application.Controls;
using Agilent.SA.InstInterfaces;
using Agilent.SA.MeasCore;
using Agilent.SA.MeasPresentation;
using Agilent.SA.Measurements;
using Agilent.SA.Types;
using Agilent.SA.UiCore;
using Agilent.UX.Application.Interfaces;
using Keysight.SA.Data;

namespace Agilent.SA.UiCore
{
    /// <summary>The front-panel keys that reach a mode.</summary>
    public enum HardKey { ModeSetup, InputOutput, Trigger, System, Recall, Save }
}

namespace Agilent.SA.MeasPresentation
{
    using Agilent.SA.Application.Controls;

    /// <summary>A measurement's result display.</summary>
    public class ResultsView : UserControl, IResultsView
    {
        public string ViewName { get; set; }
    }
}

namespace Agilent.SA.Application.Controls
{
    using Agilent.SA.MeasPresentation;

    public interface IResultsView
    {
        string ViewName { get; set; }
    }

    /// <summary>Lists the remote analyzers that this one is connected to.</summary>
    public class RemoteConfigCtrl : UserControl
    {
        public readonly ListBox Connections = new ListBox();

        public RemoteConfigCtrl()
        {
            Controls.Add(Connections);
        }

        public void UpdateView(object sender, EventArgs e)
        {
            Connections.Items.Clear();
            RemoteConnectionInfoManager manager = InstrumentServiceProvider.SafeGetService<IRemoteConnectionInfoManager>() as RemoteConnectionInfoManager;
            if (manager != null)
            {
                Connections.Items.AddRange(manager.Connections.Cast<object>().ToArray());
            }
        }
    }

    public class RemoteConfigViewCtrl : UserControl
    {
        public RemoteConfigCtrl _remoteConfigCtrl = new RemoteConfigCtrl();

        public RemoteConfigViewCtrl()
        {
            Controls.Add(_remoteConfigCtrl);
        }
    }

    public class RemoteConfigView : ResultsView
    {
        public RemoteConfigViewCtrl _remoteCfgViewCtrl = new RemoteConfigViewCtrl();

        public RemoteConfigView()
        {
            Controls.Add(_remoteCfgViewCtrl);
        }
    }
}

namespace Agilent.SA.MeasCore
{
    using Agilent.SA.Application;

    public interface IMeasurementViewContainer
    {
        IMeasurement Measurement { get; }
        PanelBase PanelBase { get; }
        IResultsView CurrentView { get; }
        void ActiveView(IResultsView view);
    }
}

namespace Agilent.SA.Application
{
    public class InstrumentStyle { }

    public interface IApplicationView
    {
        IApplication Application { get; }
        IDataDictionary DataDictionary { get; }
    }

    /// <summary>A measurement's view: its results view, its menus and the hard keys it handles.</summary>
    public class MeasurementViewContainer : UserControl, IMeasurementViewContainer
    {
        protected IMeasurement m_theMeasurement;
        private IResultsView _currentView;

        public MeasurementViewContainer(IMeasurement theMeas, IApplicationView parentView)
        {
            m_theMeasurement = theMeas;
            ParentView = parentView;
            PanelBase = new PanelBase(theMeas.DataDictionary);
            ActiveView(new ResultsView { ViewName = theMeas.Name + " View" });
        }

        public IMeasurement Measurement { get { return m_theMeasurement; } }
        public IApplicationView ParentView { get; private set; }
        public PanelBase PanelBase { get; private set; }
        public IDataDictionary DataDictionary { get { return m_theMeasurement.DataDictionary; } }
        public IResultsView CurrentView { get { return _currentView; } }

        public void ActiveView(IResultsView view)
        {
            if (_currentView is Control)
            {
                Controls.Remove((Control)_currentView);
            }
            _currentView = view;
            if (view is Control)
            {
                Controls.Add((Control)view);
            }
        }

        public void PressHardKey(HardKey key)
        {
            if (key == HardKey.InputOutput)
            {
                ProcessInputOutputKey();
            }
            else if (key == HardKey.Trigger)
            {
                ProcessTriggerKey();
            }
        }

        protected virtual void ProcessInputOutputKey()
        {
            PanelBase.SetContext(new SoftPanelActivationInfo(typeof(IOPanelInfo), new object[] { this }));
        }

        protected virtual void ProcessTriggerKey()
        {
            PanelBase.SetContext(new SoftPanelActivationInfo(typeof(TriggerPanelInfo)));
        }
    }

    /// <summary>The view of a mode: one container per measurement, the active one on show.</summary>
    public class ApplicationView : UserControl, IApplicationView
    {
        protected IApplication _application;
        protected IMeasurementViewContainer _currentMeasView;
        private IMeasurementViewContainer _active;
        private readonly Dictionary<IMeasurement, IMeasurementViewContainer> _views = new Dictionary<IMeasurement, IMeasurementViewContainer>();

        public ApplicationView() { }

        public ApplicationView(InstrumentStyle theStyle, IApplication theApp)
        {
            _application = theApp;
            theApp.MeasurementSwappedEvent += OnMeasurementSwapped;
        }

        public IApplication Application { get { return _application; } }
        public IDataDictionary DataDictionary { get { return _application.DataDictionary; } }
        public IList<IMeasurementViewContainer> Views { get { return _views.Values.ToList(); } }

        public IMeasurementViewContainer ActiveMeasurementView
        {
            get { return _active; }
            set
            {
                foreach (Control view in _views.Values.OfType<Control>())
                {
                    view.Visible = view == value;
                }
                _active = value;
            }
        }

        public IMeasurementViewContainer GetView(IMeasurement measurement)
        {
            IMeasurementViewContainer view;
            return _views.TryGetValue(measurement, out view) ? view : null;
        }

        protected void AddView(IMeasurement measurement, Type containerType)
        {
            AddView(measurement, containerType, null);
        }

        protected void AddView(IMeasurement measurement, Type containerType, object[] args)
        {
            IMeasurementViewContainer view = (IMeasurementViewContainer)Activator.CreateInstance(containerType, args ?? new object[] { measurement, this });
            _views[measurement] = view;
            Controls.Add((Control)view);
            if (measurement == _application.CurrentMeasurement || _currentMeasView == null)
            {
                _currentMeasView = view;
            }
        }

        /// <summary>What the host runs when a front-panel key is pressed.</summary>
        public void PressHardKey(HardKey key)
        {
            switch (key)
            {
                case HardKey.ModeSetup:
                    ProcessModeSetup();
                    break;
                case HardKey.System:
                    _active.PanelBase.SetContext(new SoftPanelActivationInfo(typeof(SystemPanelInfo)));
                    break;
                case HardKey.Recall:
                    PanelBase.Open(new SoftPanelActivationInfo((ISoftMenu)PanelBase.AppPanelProvider[typeof(RecallPanel)]), DataDictionary);
                    break;
                case HardKey.Save:
                    PanelBase.Open(new SoftPanelActivationInfo((ISoftMenu)PanelBase.AppPanelProvider[typeof(SavePanel)]), DataDictionary);
                    break;
                default:
                    ((MeasurementViewContainer)_active).PressHardKey(key);
                    break;
            }
        }

        protected virtual void ProcessModeSetup()
        {
            _currentMeasView.PanelBase.SetContext(new SoftPanelActivationInfo(typeof(ModeSetupPanelBaseInfo), new object[0]));
        }

        /// <summary>Runs before the display of the new measurement takes over.</summary>
        protected virtual void SwappingMeasurementDisplays() { }

        private void OnMeasurementSwapped(object sender, EventArgs e)
        {
            SwappingMeasurementDisplays();
            IMeasurementViewContainer view = GetView(_application.CurrentMeasurement);
            if (view != null)
            {
                _currentMeasView = view;
                ActiveMeasurementView = view;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _application != null)
            {
                _application.MeasurementSwappedEvent -= OnMeasurementSwapped;
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>The host's mode setup menu; a mode adds its keys in InitializeComponent.</summary>
    public class ModeSetupPanelBaseInfo : SoftPanelInfo
    {
        public ModeSetupPanelBaseInfo(IDataDictionary dic, object[] args) : base(dic, args)
        {
            InitializeComponent();
        }

        protected virtual void InitializeComponent()
        {
            Title = "Mode Setup";
            Name = "ModeSetupPanelInfo";
        }
    }

    /// <summary>The Input/Output menu: six keys whose states the caller gives (null leaves a key out) and the data source branch.</summary>
    public class IOPanelInfo : SoftPanelInfo
    {
        private static readonly string[] s_labels = { "Corrections", "Input Port", "Freq Ref In", "Correction Tables", "Output Config", "External Gain" };

        public IOPanelInfo(IDataDictionary dic, object[] args) : base(dic, args)
        {
            Title = "Input/Output";
            Name = "IOPanelInfo";
            for (int i = 0; i < s_labels.Length; i++)
            {
                IBranchSoftKeyInfo key = SoftKeyInfoFactory.CreateInstance((IBranchSoftKeyInfo)null);
                key.LabelText1 = s_labels[i];
                key.Name = s_labels[i];
                object state = args != null && args.Length > i + 1 ? args[i + 1] : (object)KeyState.Normal;
                key.Visible = state != null;
                key.KeyState = state is KeyState && (KeyState)state == KeyState.Disabled ? SoftKeyStates.Disabled : SoftKeyStates.Normal;
                Add(key);
            }
            IBranchSoftKeyInfo dataSource = SoftKeyInfoFactory.CreateInstance((IBranchSoftKeyInfo)null);
            dataSource.LabelText1 = "Data Source";
            dataSource.Name = "_dataSourceBtn";
            dataSource.Visible = false;
            Add(dataSource);
        }
    }

    /// <summary>The trigger menu: one key per source, bound to the measurement's TriggerSource.</summary>
    public class TriggerPanelInfo : SoftPanelInfo
    {
        public TriggerPanelInfo(IDataDictionary dic) : this(dic, null) { }

        public TriggerPanelInfo(IDataDictionary dic, object[] args) : base(dic, args)
        {
            Title = "Trigger";
            Name = "TriggerPanelInfo";
            List<IOneOfNSelectionInfo> keys = new List<IOneOfNSelectionInfo>();
            foreach (TriggerSource source in Enum.GetValues(typeof(TriggerSource)))
            {
                IOneOfNSelectionSoftKeyInfo key = SoftKeyInfoFactory.CreateInstance((IOneOfNSelectionSoftKeyInfo)null);
                key.LabelText1 = EnumNames.Gui(source);
                key.Name = source.ToString();
                key.ButtonData = source;
                Add(key);
                keys.Add(key);
            }
            OneOfNInfoListCollection.Add(new OneOfNInfoList(keys.ToArray()) { BindParameter = dic.SafeGet<IEnumParameter>("TriggerSource") });
        }
    }

    /// <summary>The trigger menu for an LO that cannot sweep: args are the dictionary and whether the periodic timer, video and RF burst keys show.</summary>
    public class TriggerPanelInfoEx : TriggerPanelInfo
    {
        public TriggerPanelInfoEx(IDataDictionary dic, object[] args) : base(dic, args)
        {
            Name = "TriggerPanelInfoEx";
            GetSoftKeyInfo(TriggerSource.PeriodicTimer.ToString()).Visible = (bool)args[1];
            GetSoftKeyInfo(TriggerSource.Video.ToString()).Visible = (bool)args[2];
            GetSoftKeyInfo(TriggerSource.RFBurst.ToString()).Visible = (bool)args[3];
        }
    }

    /// <summary>The host's save and recall menus: the Data key opens the panel of their type that the current mode registered.</summary>
    public abstract class SaveRecallMenu : SoftPanel
    {
        private readonly SaveRecallPanelType _type;

        protected SaveRecallMenu(SaveRecallPanelType type) : base(null)
        {
            _type = type;
            DataButton = SoftKeyInfoFactory.CreateInstance((IBranchSoftKeyInfo)null);
            DataButton.LabelText1 = "Data";
            DataButton.SupplementalText = "(" + type + ")";
        }

        protected IBranchSoftKeyInfo DataButton { get; private set; }

        protected override void ConnectEvents()
        {
            IApplication application = InstrumentServiceProvider.SafeGetService<IApplicationContainer>().CurrentApplication as IApplication;
            SaveRecallService service = InstrumentServiceProvider.SafeGetService<ISaveRecallService>() as SaveRecallService;
            SoftPanel panel = application == null || service == null ? null : service.GetPanel(_type, application.Name);
            DataButton.BranchContext = panel == null ? null : new SoftPanelActivationInfo(panel);
        }
    }

    /// <summary>The host's recall menu.</summary>
    public class RecallPanel : SaveRecallMenu
    {
        public RecallPanel() : base(SaveRecallPanelType.Import)
        {
            Title = "Recall";
            Name = "RecallPanel";
            StateButton = SoftKeyInfoFactory.CreateInstance((IBranchSoftKeyInfo)null);
            StateButton.LabelText1 = "State";
            StateButton.SupplementalText = "(From File)";
            TraceUpdateButton = SoftKeyInfoFactory.CreateInstance((IBranchSoftKeyInfo)null);
            TraceUpdateButton.LabelText1 = "Trace Update";
            Add(StateButton);
            Add(TraceUpdateButton);
            Add(DataButton);
        }

        public IBranchSoftKeyInfo StateButton { get; private set; }
        public IBranchSoftKeyInfo TraceUpdateButton { get; private set; }
    }

    /// <summary>The host's save menu.</summary>
    public class SavePanel : SaveRecallMenu
    {
        public SavePanel() : base(SaveRecallPanelType.Export)
        {
            Title = "Save";
            Name = "SavePanel";
            Add(DataButton);
        }
    }

    /// <summary>The host's generic export panel.</summary>
    public class SoappExportPanel : SoftPanel
    {
        public SoappExportPanel(IDataDictionary dic, IApplication application) : base(dic)
        {
            Title = "Export Data";
        }
    }

    /// <summary>The host's System menu, the way to the remote configuration.</summary>
    public class SystemPanelInfo : SoftPanelInfo
    {
        public SystemPanelInfo(IDataDictionary dic) : base(dic)
        {
            Title = "System";
            Name = "SystemPanelInfo";
            IBranchSoftKeyInfo remote = SoftKeyInfoFactory.CreateInstance((IBranchSoftKeyInfo)null);
            remote.LabelText1 = "Remote Config";
            remote.BranchContext = new SoftPanelActivationInfo(typeof(RemoteConfigPanelInfo));
            Add(remote);
        }
    }

    public class RemoteConfigPanelInfo : SoftPanelInfo
    {
        public RemoteConfigPanelInfo(IDataDictionary dic) : base(dic)
        {
            Title = "Remote Config";
            Name = "RemoteConfigPanelInfo";
            IBranchSoftKeyInfo add = SoftKeyInfoFactory.CreateInstance((IBranchSoftKeyInfo)null);
            add.LabelText1 = "Add Remote";
            add.BranchContext = new SoftPanelActivationInfo(typeof(AddRemotePanelInfo));
            Add(add);
        }
    }

    /// <summary>Connects this analyzer to one more remote analyzer.</summary>
    public class AddRemotePanelInfo : SoftPanelInfo
    {
        public AddRemotePanelInfo(IDataDictionary dic) : base(dic)
        {
            Title = "Add Remote";
            Name = "AddRemotePanelInfo";
            IImmediateActionSoftKeyInfo connect = SoftKeyInfoFactory.CreateInstance((IImmediateActionSoftKeyInfo)null);
            connect.LabelText1 = "Connect";
            connect.Click += (s, e) =>
            {
                RemoteConnectionInfoManager manager = (RemoteConnectionInfoManager)InstrumentServiceProvider.GetService<IRemoteConnectionInfoManager>();
                manager.Connections.Add("localhost:" + (5025 + manager.Connections.Count));
            };
            Add(connect);
        }
    }
}

namespace Agilent.SA.Data.General
{
    using Agilent.SA.Application;

    /// <summary>The host's settings that all modes share.</summary>
    public class GlobalSettingsSoftPanelInfo : SoftPanelInfo
    {
        public GlobalSettingsSoftPanelInfo(IDataDictionary dic, object[] args) : base(dic, args)
        {
            Title = "Global Settings";
            Name = "GlobalSettingsSoftPanelInfo";
        }
    }
}
