// Stand-in for the host platform's application framework: the mode base class with its data
// dictionary, measurements, start and stop, preset, SCPI tree building and parameter sharing,
// the state factories, the dependency resolver and the helpers that the host's modes share.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Agilent.SA.InstInterfaces;
using Agilent.SA.InstInterfaces.ScpiCommands.DataAccess;
using Agilent.SA.Measurements;
using Agilent.SA.Types;
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.Ccl.Api.UI.UIAdapters;
using Keysight.SA.Data;

namespace Agilent.SA.Application
{
    public interface IApplicationInfo
    {
        string Name { get; }
    }

    public class ApplicationInfo : IApplicationInfo
    {
        public ApplicationInfo(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public interface IApplication
    {
        string Name { get; }
        IDataDictionary DataDictionary { get; }
        IMeasurement CurrentMeasurement { get; }
        IList<IMeasurement> Measurements { get; }
        IMeasurement GetMeasurement(string name);
        event EventHandler MeasurementSwappedEvent;
    }

    public class SharingInfo
    {
        public SharingInfo(string scpi) : this(scpi, true, true) { }

        public SharingInfo(string scpi, bool query, bool command)
        {
            Scpi = scpi;
            HasQuery = query;
            HasCommand = command;
        }

        public string Scpi { get; private set; }
        public bool HasQuery { get; private set; }
        public bool HasCommand { get; private set; }
    }

    public class SharingTable : Dictionary<string, SharingInfo> { }

    /// <summary>Makes each shared key that the mode's dictionary holds answer to its SCPI.</summary>
    public static class StateSharing
    {
        public static void Configure(ApplicationBase application, SharingTable table)
        {
            foreach (KeyValuePair<string, SharingInfo> entry in table)
            {
                IParameter parameter = application.DataDictionary.SafeGet<IParameter>(entry.Key);
                if (parameter == null || string.IsNullOrEmpty(entry.Value.Scpi) || entry.Value.Scpi.Contains("<"))
                {
                    continue;
                }
                if (entry.Value.HasCommand)
                {
                    application.ScpiExtender.SetScpiCommand(parameter, entry.Value.Scpi);
                }
                if (entry.Value.HasQuery)
                {
                    application.ScpiExtender.SetScpiQuery(parameter, entry.Value.Scpi);
                }
            }
        }
    }

    /// <summary>A factory of parameters that a <see cref="StateFactoryManager"/> runs.</summary>
    public abstract class StateFactoryBase
    {
        protected StateFactoryBase(IDataDictionary data)
        {
            DataDictionary = data;
        }

        protected IDataDictionary DataDictionary { get; private set; }

        /// <summary>Creates the parameters in the dictionary; their SCPI goes to the extender when one is given.</summary>
        public abstract void CreateStates(ScpiExtender scpi);

        protected T AddState<T>(T parameter) where T : ScpiFactoryObject
        {
            DataDictionary.Add(parameter.Key, parameter);
            return parameter;
        }
    }

    public class StateFactoryManager : IDisposable
    {
        private readonly IDataDictionary _data;
        private readonly ScpiExtender _scpi;
        private readonly List<StateFactoryBase> _factories = new List<StateFactoryBase>();

        public StateFactoryManager(IDataDictionary data, ScpiExtender scpi)
        {
            _data = data;
            _scpi = scpi;
        }

        /// <summary>Runs the factory at once, so its parameters are in the dictionary when this returns.</summary>
        public void Add(StateFactoryBase factory, bool addScpi)
        {
            factory.CreateStates(addScpi ? _scpi : null);
            _factories.Add(factory);
        }

        public void Dispose()
        {
            _factories.Clear();
        }
    }

    /// <summary>The trigger settings that every source of a mode has.</summary>
    public class ModeTriggerParamFactory : StateFactoryBase
    {
        public ModeTriggerParamFactory(IDataDictionary data, ScpiExtender scpi) : base(data) { }

        public override void CreateStates(ScpiExtender scpi)
        {
            foreach (string source in new[] { "Video", "Line", "RFBurst", "Periodic Timer" })
            {
                if (source != "Periodic Timer")
                {
                    AddState(new EnumParameter<Slope>(true, source + " Trigger Slope"));
                }
                AddState(TriggerParamFactory.CreateDelay(source + " Trigger Delay"));
                AddState(new BooleanParameter(source + " Trigger Delay State", false));
            }
            AddState(new DoubleParameter("Video Trigger Level", -25, -200, 50, "dBm"));
            AddState(new DoubleParameter("RFBurst Trigger Level Abs", -20, -200, 50, "dBm"));
            AddState(new DoubleParameter("Periodic Timer Period", 0.02, 1e-7, 0.559, "s"));
            AddState(new ParameterArray<IParameter>("External Array Trigger Slope",
                Enumerable.Range(1, 4).Select(i => (IParameter)new EnumParameter<Slope>(true, null)).ToArray()));
            AddState(new ParameterArray<IParameter>("External Array Trigger Delay",
                Enumerable.Range(1, 4).Select(i => (IParameter)TriggerParamFactory.CreateDelay(null)).ToArray()));
            AddState(new ParameterArray<IParameter>("External Array Trigger Delay State",
                Enumerable.Range(1, 4).Select(i => (IParameter)new BooleanParameter(null, false)).ToArray()));
        }
    }

    public static class TriggerParamFactory
    {
        public static DoubleParameter CreateDelay(string key)
        {
            return new DoubleParameter(key, 1e-6, -0.15, 0.5, "s");
        }

        /// <summary>Steps a trigger delay by a tenth of a microsecond.</summary>
        public class DelayTimeStepProvider : IStepProvider
        {
            public DelayTimeStepProvider(IDataDictionary data) { }

            public double Step(double value) { return 1e-7; }
        }
    }

    public static class AttenParamFactory
    {
        public static IRelativeAmplitudeParameter CreatePeakToAverageRatio(ScpiExtender scpi, double defaultDb, bool addToDictionary)
        {
            DoubleParameter ratio = new DoubleParameter("Peak To Average Ratio", defaultDb, 0, 100, "dB");
            scpi.SetScpiCommand(ratio, "[:SENSe]:POWer[:RF]:RANGe:PARatio");
            scpi.SetScpiQuery(ratio, "[:SENSe]:POWer[:RF]:RANGe:PARatio");
            return ratio;
        }
    }

    /// <summary>The stand-in host has no gate, backplane or internal triggers and no stepped buckets: they share nothing.</summary>
    public static class GateParamFactory
    {
        public static void AddStateSharing(SharingTable table) { }
    }

    public static class BackplaneTriggerParamSharing
    {
        public static void AddSharingInfo(SharingTable table) { }
    }

    public static class InternalTriggerParamSharing
    {
        public static void AddSharingInfo(SharingTable table) { }
    }

    public static class SteppedBucketsParamSharing
    {
        public static void AddSharingInfo(SharingTable table) { }
    }

    /// <summary>Puts the keyed parameter fields of an object into a mode's dictionary.</summary>
    public static class DataCollector
    {
        public static void Collect(object source, ApplicationBase application, bool addScpi, ScpiExtender scpi)
        {
            for (Type type = source.GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ScpiFactoryObject item = field.GetValue(source) as ScpiFactoryObject;
                    if (item != null && !string.IsNullOrEmpty(item.Key) && !application.DataDictionary.Contains(item.Key))
                    {
                        application.DataDictionary.Add(item.Key, item);
                    }
                }
            }
        }
    }

    public class EventsManager
    {
        public event Action<string> Changed;

        public void Raise(string what)
        {
            Action<string> handler = Changed;
            if (handler != null)
            {
                handler(what);
            }
        }
    }

    public interface IDependencyInfo
    {
        IEnumerable<IParameter> Superiors { get; }
        void Resolve();
    }

    /// <summary>Resolves each dependency once at Init and again whenever one of its superiors changes.</summary>
    public class DependencyResolver
    {
        private readonly List<IDependencyInfo> _infos = new List<IDependencyInfo>();

        public IList<IDependencyInfo> Infos { get { return _infos; } }

        public void Add(IDependencyInfo info)
        {
            _infos.Add(info);
        }

        public void Init()
        {
            foreach (IDependencyInfo info in _infos)
            {
                IDependencyInfo current = info;
                foreach (IParameter superior in info.Superiors.Where(s => s != null))
                {
                    superior.ValueChanged += (s, e) => current.Resolve();
                }
                info.Resolve();
            }
        }
    }

    /// <summary>The base of every mode.</summary>
    public abstract class ApplicationBase : IApplication, IDataContainer, IDisposable
    {
        protected ScpiExtender _scpiExtender = new ScpiExtender();
        protected SharingTable _sharingTable = new SharingTable();
        protected ScpiTree _scpiTree;
        private ScpiTree _applicationTree;
        private readonly DataDictionary _data = new DataDictionary();
        private readonly List<IMeasurement> _measurements = new List<IMeasurement>();
        private IMeasurement _defaultMeasurement;

        protected ApplicationBase()
        {
            DependencyResolver = new DependencyResolver();
            EventsManager = new EventsManager();
            ContinuousMode = new BooleanParameter("Continuous Mode", true);
            CreateBaseStates();
        }

        public event EventHandler MeasurementSwappedEvent;
        public event EventHandler Presetting;
        public event EventHandler Presetted;

        public string ApplicationName { get; set; }
        public string Name { get { return ApplicationName; } }
        public int HelpContext { get; set; }
        public IApplicationInfo ApplicationInfo { get; private set; }
        public IDataDictionary DataDictionary { get { return _data; } }
        public BooleanParameter ContinuousMode { get; private set; }
        public DependencyResolver DependencyResolver { get; private set; }
        public EventsManager EventsManager { get; private set; }
        public ScpiTree ApplicationTree { get { return _applicationTree; } }
        public IMeasurement CurrentMeasurement { get; private set; }
        public IList<IMeasurement> Measurements { get { return _measurements; } }
        public bool IsStarted { get; private set; }
        public int MeasurementsRun { get; private set; }

        internal ScpiExtender ScpiExtender { get { return _scpiExtender; } }

        /// <summary>The host's Input/Output entries, which a mode preset leaves as they are.</summary>
        private static readonly string[] s_inputOutputKeys = { "ExtGainEnum", "ExtGainPreampDb", "ExtGainMsDb", "ExtGainBtsDb", "ExtGainMsLossDb", "ExtGainBtsLossDb" };

        private void CreateBaseStates()
        {
            _data["AmpcorLLAllowed"] = Agilent.SA.Utils.StandInInstrument.AmpcorSupported;
            _data["MPAdapterAmpcorLLAllowed"] = Agilent.SA.Utils.StandInInstrument.MPAdapterAmpcorSupported;
            foreach (string prefix in new[] { "Ampcor", "MPAdapterAmpcor" })
            {
                Add(new BooleanParameter(prefix + "ApplyCorrections", true) { Enabled = false });
                Add(new BooleanParameter(prefix + "TableEditorState", false));
                Add(new ParameterArray<IParameter>(prefix + "State",
                    Enumerable.Range(1, 4).Select(i => (IParameter)new BooleanParameter(null, false) { Enabled = false }).ToArray()));
            }
            Add(new DoubleParameter("Center Frequency", 1e9, 0, 26.5e9, "Hz"));
            Add(new DoubleParameter("Center Frequency Step", 1e6, 1, 26.5e9, "Hz"));
            Add(new BooleanParameter("Center Frequency Step State", true));
            Add(new DoubleParameter("Mechanical Atten", 10, 0, 70, "dB"));
            Add(new BooleanParameter("Mechanical Atten Auto", true));
            Add(new BooleanParameter("Electrical Atten State", true));
            Add(new EnumParameter<PreAdjustAttenMethod>(true, "Pre-Adjust Atten"));
            Add(new BooleanParameter("RF Input Range", true));
            Add(new EnumParameter<MicrowavePathEnum>(true, "Microwave Path Control"));
            Add(new BooleanParameter("Microwave Path Control Auto", true));
            Add(new BooleanParameter("Microwave Preselector Bypass BWC", false));
            foreach (string key in s_inputOutputKeys.Where(k => k.EndsWith("Db")))
            {
                Add(new DoubleParameter(key, 0, -100, 100, "dB"));
            }
            Add(new EnumParameter<ExtGain>(true, "ExtGainEnum") { DefaultValue = ExtGain.MS, Value = ExtGain.MS });
        }

        private void Add(ScpiFactoryObject item)
        {
            _data.Add(item.Key, item);
        }

        /// <summary>Collects the mode's keyed parameter fields into its dictionary.</summary>
        public virtual void Initialize(IApplicationInfo appInfo, string measName)
        {
            ApplicationInfo = appInfo;
            DataCollector.Collect(this, this, false, _scpiExtender);
        }

        protected void AddMeasurement(MeasurementBase measurement)
        {
            _measurements.Add(measurement);
        }

        public IMeasurement GetMeasurement(string name)
        {
            return _measurements.FirstOrDefault(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase)
                || ScpiFormat.MatchesMnemonic(m.ScpiName, name));
        }

        protected void SetDefaultOrSelectedMeasurement(IMeasurement defaultMeasurement, string measName)
        {
            _defaultMeasurement = defaultMeasurement;
            CurrentMeasurement = (string.IsNullOrEmpty(measName) ? null : GetMeasurement(measName)) ?? defaultMeasurement;
        }

        /// <summary>Switches to another measurement and tells the subscribers.</summary>
        public void SelectMeasurement(string name)
        {
            IMeasurement measurement = GetMeasurement(name);
            if (measurement == null)
            {
                throw new ScpiException(ScpiStatusNumber.UndefinedHeader);
            }
            if (measurement != CurrentMeasurement)
            {
                CurrentMeasurement = measurement;
                EventHandler handler = MeasurementSwappedEvent;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        public void Start()
        {
            DoStart();
        }

        public void Stop()
        {
            DoStop();
        }

        protected virtual void DoStart()
        {
            IsStarted = true;
        }

        protected virtual void DoStop()
        {
            IsStarted = false;
        }

        /// <summary>The stand-in host has no mode-dependent couplings or data objects of its own.</summary>
        protected void CoupleParameters() { }

        protected void InitializeDataObjectByMode() { }

        /// <summary>Amplitude corrections are editable only while the mode runs.</summary>
        protected void SetAmplitudeCorrectionStates(bool enabled)
        {
            if ((bool)_data["AmpcorLLAllowed"])
            {
                _data.SafeGet<IBooleanParameter>("AmpcorApplyCorrections").Enabled = enabled;
                IBooleanParameterArray states = _data.SafeGet<IBooleanParameterArray>("AmpcorState");
                for (int i = 0; i < states.Size; i++)
                {
                    states[i].Enabled = enabled;
                }
            }
        }

        /// <summary>Restores every default of the mode and its measurements but the host's Input/Output entries.</summary>
        public void Preset()
        {
            Raise(Presetting);
            Hashtable platform = _data.SafeGet<Hashtable>("PlatformDatabase");
            if (platform != null && platform["CFDefault"] is double)
            {
                _data.SafeGet<IFrequencyParameter>("Center Frequency").DefaultValue = (double)platform["CFDefault"];
            }
            IEnumerable<IDataDictionary> dictionaries = new IDataDictionary[] { _data }.Concat(_measurements.Select(m => m.DataDictionary));
            foreach (IDataDictionary data in dictionaries)
            {
                foreach (string key in data.Keys.ToList())
                {
                    object item = data[key];
                    IParameter parameter = item as IParameter;
                    if (parameter != null && !(data == _data && s_inputOutputKeys.Contains(key)))
                    {
                        parameter.Preset();
                    }
                    ParameterArray<IParameter> array = item as ParameterArray<IParameter>;
                    if (array != null)
                    {
                        foreach (IParameter element in array.Items)
                        {
                            element.Preset();
                        }
                    }
                }
            }
            Raise(Presetted);
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public virtual void PrepareMeasurement() { }

        /// <summary>Runs the current measurement once, as :INITiate does.</summary>
        public void RunMeasurement()
        {
            PrepareMeasurement();
            ((MeasurementBase)CurrentMeasurement).Run();
            MeasurementsRun++;
        }

        /// <summary>Builds the mode's SCPI tree with the host's own commands.</summary>
        public ScpiTree BuildScpiTree(MessageService messages)
        {
            ScpiTree tree = new ScpiTree();
            _applicationTree = tree;
            AddScpi(tree);
            tree.GetOrCreateNode("*RST").Command = new ScpiCommand(t => Preset());
            tree.GetOrCreateNode(":SYSTem:PRESet").Command = new ScpiCommand(t => Preset());
            tree.GetOrCreateNode(":SYSTem:ERRor[:NEXT]").Query = new ScpiQuery(t => messages.NextError());
            return tree;
        }

        protected virtual void AddScpi(ScpiTree theTree)
        {
            theTree.GetOrCreateNode("TRIGger[:SEQuence]");
            theTree.GetOrCreateNode("MMEMory:LOAD");
            theTree.GetOrCreateNode("MMEMory:STORe");
            foreach (IMeasurement measurement in _measurements)
            {
                string name = measurement.Name;
                theTree.GetOrCreateNode(":CONFigure:" + measurement.ScpiName).Command = new ScpiCommand(t => SelectMeasurement(name));
                ((MeasurementBase)measurement).ScpiExtender.Apply(theTree);
            }
            theTree.GetOrCreateNode(":CONFigure").Query = new ScpiQuery(t => ScpiFormat.ShortForm(CurrentMeasurement.ScpiName));
            _scpiExtender.Apply(theTree);
        }

        protected void AddInitPauResCommands(ScpiTree theTree)
        {
            theTree.GetOrCreateNode(":INITiate[:IMMediate]").Command = new ScpiCommand(t => RunMeasurement());
            _scpiExtender.SetScpiCommand(ContinuousMode, ":INITiate:CONTinuous");
            _scpiExtender.SetScpiQuery(ContinuousMode, ":INITiate:CONTinuous");
        }

        public virtual void ReleaseResources() { }

        /// <summary>What the host runs when its remote session ends.</summary>
        public void EndRemoteSession()
        {
            ExitRemoteApplication();
        }

        protected virtual void ExitRemoteApplication() { }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) { }
    }
}

namespace Agilent.SA.InstInterfaces.ScpiCommands.DataAccess
{
    using Agilent.SA.Application;

    /// <summary>SCPI that parameters and actions register before the tree is built.</summary>
    public class ScpiExtender
    {
        private readonly List<KeyValuePair<string, Action<ScpiNode>>> _entries = new List<KeyValuePair<string, Action<ScpiNode>>>();

        public void Register(string path, Action<ScpiNode> attach)
        {
            _entries.Add(new KeyValuePair<string, Action<ScpiNode>>(path, attach));
        }

        public void SetScpiCommand(IParameter parameter, string path)
        {
            Register(path, node => node.Command = new ScpiCommand(tokens => SetFromScpi(parameter, tokens)));
        }

        public void SetScpiQuery(IParameter parameter, string path)
        {
            Register(path, node => node.Query = new ScpiQuery(tokens => ScpiFormat.Format(parameter.ObjectValue)));
        }

        public void SetScpiAlias(IParameter parameter, string path, bool command, bool query)
        {
            if (command)
            {
                SetScpiCommand(parameter, path);
            }
            if (query)
            {
                SetScpiQuery(parameter, path);
            }
        }

        public void SetImmediateActionCommand(ImmediateAction action, string path)
        {
            Register(path, node => node.Command = new ScpiCommand(tokens => action.Execute()));
        }

        public void Apply(ScpiTree tree)
        {
            foreach (KeyValuePair<string, Action<ScpiNode>> entry in _entries)
            {
                entry.Value(tree.GetOrCreateNode(entry.Key));
            }
        }

        private static void SetFromScpi(IParameter parameter, IList<string> tokens)
        {
            if (tokens.Count != 1)
            {
                throw new ScpiException(tokens.Count == 0 ? ScpiStatusNumber.MissingParameter : ScpiStatusNumber.UnexpectedNumberOfParameters);
            }
            if (!parameter.Enabled)
            {
                ScpiFactoryObject item = parameter as ScpiFactoryObject;
                throw new ScpiException(ScpiStatusNumber.SettingsConflict, item == null ? null : item.DisabledErrorMessage);
            }
            IEnumParameter enumParameter = parameter as IEnumParameter;
            IDoubleParameter doubleParameter = parameter as IDoubleParameter;
            if (enumParameter != null)
            {
                enumParameter.Value = ScpiFormat.ParseEnum(enumParameter.EnumType, tokens[0]);
            }
            else if (doubleParameter != null)
            {
                doubleParameter.Value = ScpiFormat.ParseNumber(tokens[0], doubleParameter.Min, doubleParameter.Max, doubleParameter.DefaultValue, true);
            }
            else if (parameter is IBooleanParameter)
            {
                ((IBooleanParameter)parameter).Value = ScpiFormat.ParseBool(tokens[0]);
            }
            else
            {
                parameter.ObjectValue = ScpiFormat.ParseString(tokens[0]);
            }
        }
    }
}
