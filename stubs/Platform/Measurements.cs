// Stand-in for the host platform's measurement framework: the measurement base class with its
// own dictionary (it falls back to its mode's), its configuration, the limit and peak helpers,
// the noise floor extension state, the dependency infos, SCPI helpers, serializer keys and the
// native sample array.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Agilent.SA.InstInterfaces.ScpiCommands.DataAccess;
using Agilent.SA.Types;
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.SA.Data;

namespace Keysight.NativeMemory.Arrays
{
    /// <summary>An array of single-precision samples whose memory is released by Dispose.</summary>
    public class SingleArray : IDisposable
    {
        private float[] _values;

        public SingleArray(int length)
        {
            _values = new float[length];
        }

        public SingleArray(float[] values)
        {
            _values = (float[])values.Clone();
        }

        public int Length { get { return _values == null ? 0 : _values.Length; } }

        public bool IsDisposed { get { return _values == null; } }

        public float this[int index]
        {
            get { return _values[index]; }
            set { _values[index] = value; }
        }

        public float[] ToArray()
        {
            return (float[])_values.Clone();
        }

        public void Dispose()
        {
            _values = null;
        }
    }
}

namespace Agilent.SA.Serialize
{
    public enum DataContainerType { WlanMeasResult, WlanMeasRawCapture }

    /// <summary>The kinds of data that a measurement saves.</summary>
    public class DataSerializerCollection
    {
        private readonly List<DataContainerType> _types = new List<DataContainerType>();

        public bool Contains(DataContainerType type) { return _types.Contains(type); }
        public void Add(DataContainerType type) { _types.Add(type); }
        public void Remove(DataContainerType type) { _types.Remove(type); }
        public int Count { get { return _types.Count; } }
    }
}

namespace Agilent.SA.Measurements.WLANTimeCapture
{
    using Keysight.NativeMemory.Arrays;

    /// <summary>A mode that keeps a capture buffer of raw IQ samples.</summary>
    public interface IIQCaptureApplication
    {
        SingleArray CaptureBuffer { get; set; }
        Hashtable IQDataTable { get; set; }
        void UpdateStatusForCaptureBuffer();
    }

    /// <summary>A measurement that captures IQ and can store its raw data in the capture buffer.</summary>
    public interface IIQCaptureMeasurement
    {
        void StoreRawdataToCaptureBuffer();
    }
}

namespace Agilent.SA.Measurements
{
    public class MeasConfig
    {
        public bool SupportAmpcor { get; set; }
        public bool SupportMPAdapterAmpcor { get; set; }
        public bool SupportBBIQ { get; set; }
        public bool UseExtGainBtsMs { get; set; }
        public bool SupportAuxWB { get; set; }
        public bool Support_RF2_Input_mmWave { get; set; }
    }

    public interface IMeasurement
    {
        string Name { get; }
        string ScpiName { get; }
        IDataDictionary DataDictionary { get; }
    }

    /// <summary>A measurement of a mode; its dictionary falls back to the mode's for missing keys.</summary>
    public abstract class MeasurementBase : IMeasurement
    {
        protected MeasurementBase(string name, string scpiName, IApplication application, MeasConfig config, TriggerSource trigger)
        {
            Name = name;
            ScpiName = scpiName;
            Application = application;
            MeasConfig = config;
            DataDictionary = new DataDictionary(application.DataDictionary);
            ScpiExtender = new ScpiExtender();
            EnumParameter<TriggerSource> source = new EnumParameter<TriggerSource>(true, "TriggerSource") { DefaultValue = trigger, Value = trigger };
            DataDictionary.Add(source.Key, source);
            ScpiExtender.SetScpiCommand(source, Agilent.SA.Measurements.Scpi.MeasurementScpiPaths.TriggerSource(scpiName));
            ScpiExtender.SetScpiQuery(source, Agilent.SA.Measurements.Scpi.MeasurementScpiPaths.TriggerSource(scpiName));
        }

        public string Name { get; private set; }
        public string ScpiName { get; private set; }
        public IApplication Application { get; private set; }
        public MeasConfig MeasConfig { get; private set; }
        public IDataDictionary DataDictionary { get; private set; }
        public ScpiExtender ScpiExtender { get; private set; }
        public string MeasFactoryFile { get; private set; }
        public bool HandlerSetUp { get; private set; }

        /// <summary>The last trace that the measurement produced, in dBm per point.</summary>
        public double[] LastTrace { get; protected set; }

        public virtual void ConstructRelationWithMac(string measFactoryFile)
        {
            MeasFactoryFile = measFactoryFile;
        }

        public void SetupHandler(bool useMarker, bool useLimit, double offset, bool useAverage, OnOffAuto mode)
        {
            HandlerSetUp = true;
        }

        /// <summary>Acquires once. The stand-in traces a flat noise floor with a carrier at the centre.</summary>
        public virtual void Run()
        {
            double cf = DataDictionary.SafeGet<IFrequencyParameter>("Center Frequency").Value;
            LastTrace = Enumerable.Range(0, 101).Select(i => i == 50 ? -10.0 : -90.0 + (cf / 1e9 + i) % 3).ToArray();
        }
    }

    /// <summary>The pass/fail state of the composite limits, read by CALCulate:CLIMits:FAIL?.</summary>
    public class CalcClimitsFail
    {
        private readonly ApplicationBase _application;
        private BooleanParameter m_fail;

        public CalcClimitsFail(ApplicationBase application)
        {
            _application = application;
        }

        public void InitializeDataObject()
        {
            m_fail = new BooleanParameter("Calculate Climits Fail", false);
        }

        public void AddScpi(ScpiTree tree)
        {
            tree.GetOrCreateNode(":CALCulate:CLIMits:FAIL").Query = new ScpiQuery(t => ScpiFormat.Format(m_fail.Value));
        }
    }

    /// <summary>CALCulate:DATA:PEAK? answers the highest point of the current measurement's trace.</summary>
    public class CalcDataCompPeak
    {
        private readonly ApplicationBase _application;

        public CalcDataCompPeak(int points, bool enabled, ApplicationBase application)
        {
            _application = application;
        }

        public void AddScpi(ScpiTree tree)
        {
            tree.GetOrCreateNode(":CALCulate:DATA:PEAK").Query = new ScpiQuery(t =>
            {
                double[] trace = ((MeasurementBase)_application.CurrentMeasurement).LastTrace;
                return trace == null ? "-999" : ScpiFormat.Format(trace.Max());
            });
        }
    }

    public class CommonPreselectorCenter { }
}

namespace Agilent.SA.Measurements.MsoOptions
{
    public static class NoiseReducStateFactory
    {
        public static IOnOffParameter CreateNfeState()
        {
            return new BooleanParameter("Noise Floor Extension", false);
        }

        public static void AddNfeScpi(ScpiExtender scpi, IOnOffParameter state, string path)
        {
            scpi.SetScpiCommand(state, path ?? "[:SENSe]:CORRection:NOISe:FLOor");
            scpi.SetScpiQuery(state, path ?? "[:SENSe]:CORRection:NOISe:FLOor");
        }
    }

    /// <summary>Tells the events manager when the noise floor extension changes.</summary>
    public class NoiseReducParamEvents
    {
        public NoiseReducParamEvents(IOnOffParameter state, EventsManager events)
        {
            state.ValueChanged += (s, e) => events.Raise(state.Key);
        }
    }
}

namespace Agilent.SA.Measurements.ScpiSettings
{
    public static class ParameterSetScpiBase
    {
        public static ScpiNode GetScpiNode(ScpiNode root, string path)
        {
            return ScpiTree.GetOrCreateNode(root, path);
        }
    }

    /// <summary>Commands whose parameter is a list of any length.</summary>
    public static class ScpiNodeUtility
    {
        public static ScpiNode CreateFlexLengthArrayScpiNode(string name, int def, int min, int max, string unit,
            Action<ListValue> command, Func<ListValue, ListValue> query, string help)
        {
            return new ScpiNode(name,
                new ScpiCommand(tokens => command(new ListValue(tokens.Select(t => (int)ScpiFormat.ParseNumber(t, min, max, def, true)).ToArray()))),
                new ScpiQuery(tokens => FormatList(query(Keywords(tokens)))));
        }

        public static ScpiNode CreateFlexLengthArrayScpiNode(string name, bool def,
            Action<ListValue> command, Func<ListValue, ListValue> query, string help)
        {
            return new ScpiNode(name,
                new ScpiCommand(tokens => command(new ListValue(tokens.Select(ScpiFormat.ParseBool).ToArray()))),
                new ScpiQuery(tokens => FormatList(query(Keywords(tokens)))));
        }

        private static ListValue Keywords(IList<string> tokens)
        {
            return new ListValue(tokens.Select(t =>
            {
                QueryParameterValue keyword = ScpiFormat.Keyword(t);
                if (keyword == QueryParameterValue.None)
                {
                    throw new ScpiException(ScpiStatusNumber.IllegalParameterValue);
                }
                return keyword;
            }).ToArray());
        }

        private static string FormatList(ListValue list)
        {
            return list == null ? null : string.Join(",", Enumerable.Range(0, list.Length).Select(i => ScpiFormat.Format(list[i])).ToArray());
        }
    }

    /// <summary>MMEMory:STORe:CAPTured stores the capture buffer as a plain sample file.</summary>
    public static class MmemCapturedScpiNode
    {
        public static void AddScpiMmemCapturedNode(ScpiTree tree)
        {
            tree.GetOrCreateNode("MMEMory:STORe:CAPTured").Command = new ScpiCommand(tokens =>
            {
                Agilent.SA.Measurements.WLANTimeCapture.IIQCaptureApplication application =
                    InstrumentServiceProvider.GetService<IApplicationContainer>().CurrentApplication as Agilent.SA.Measurements.WLANTimeCapture.IIQCaptureApplication;
                if (tokens.Count != 1 || application == null || application.CaptureBuffer == null)
                {
                    throw new ScpiException(ScpiStatusNumber.SettingsConflict, "No captured data");
                }
                System.IO.File.WriteAllLines(ScpiFormat.ParseString(tokens[0]),
                    application.CaptureBuffer.ToArray().Select(v => v.ToString("R", System.Globalization.CultureInfo.InvariantCulture)));
            });
        }
    }
}

namespace Common.DR
{
    using Agilent.SA.Application;

    /// <summary>A parameter that others depend on and that depends on none.</summary>
    public class PureSuperiorDepInfo : IDependencyInfo
    {
        private readonly IParameter _superior;

        public PureSuperiorDepInfo(IDataDictionary data, string key)
        {
            _superior = data.SafeGet<IParameter>(key);
        }

        public IEnumerable<IParameter> Superiors { get { return new[] { _superior }; } }

        public void Resolve() { }
    }

    /// <summary>The correction tables are editable only while corrections are applied.</summary>
    public class CorrectionStateDepInfo : IDependencyInfo
    {
        private readonly IBooleanParameter _apply;
        private readonly IBooleanParameter _editor;

        public CorrectionStateDepInfo(IDataDictionary data) : this(data, "Ampcor") { }

        protected CorrectionStateDepInfo(IDataDictionary data, string prefix)
        {
            _apply = data.SafeGet<IBooleanParameter>(prefix + "ApplyCorrections");
            _editor = data.SafeGet<IBooleanParameter>(prefix + "TableEditorState");
        }

        public IEnumerable<IParameter> Superiors { get { return new IParameter[] { _apply }; } }

        public void Resolve()
        {
            _editor.Enabled = _apply.Value;
        }
    }

    public class MPAdapterCorrectionStateDepInfo : CorrectionStateDepInfo
    {
        public MPAdapterCorrectionStateDepInfo(IDataDictionary data) : base(data, "MPAdapterAmpcor") { }
    }
}

namespace Agilent.SA.Measurements.Scpi
{
    public static class MeasurementScpiPaths
    {
        /// <summary>The path of a measurement's trigger source, :TRIGger:&lt;meas&gt;[:SEQuence]:SOURce.</summary>
        public static string TriggerSource(string measScpiName)
        {
            return ":TRIGger:" + measScpiName + "[:SEQuence]:SOURce";
        }
    }
}
