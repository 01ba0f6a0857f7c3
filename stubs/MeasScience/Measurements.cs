// Stand-in for the analyzer's measurement engines and their views (assembly MeasScience): one
// small class per measurement that the WLAN mode creates, with the names that the mode compares,
// its own trigger source, and for the IQ measurements a synthetic capture in place of the
// hardware that they store in the mode's capture buffer. No signal processing is done.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Agilent.SA.Application;
using Agilent.SA.Instrument.Shared;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Measurements;
using Agilent.SA.Measurements.WLANTimeCapture;
using Agilent.SA.Types;
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.NativeMemory.Arrays;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.WLANMeasApp
{
    /// <summary>A WLAN measurement that sweeps (no IQ capture).</summary>
    public abstract class WlanMeasurement : MeasurementBase
    {
        protected WlanMeasurement(string name, string scpiName, IApplication application, MeasConfig config, TriggerSource trigger)
            : base(name, scpiName, application, config, trigger) { }

        /// <summary>The assembly of the measurement core, for the measurements that load from it.</summary>
        public Assembly MeasCoreAssembly { get; private set; }

        public void ConstructRelationWithMac(string measFactoryFile, Assembly measCoreAssembly)
        {
            ConstructRelationWithMac(measFactoryFile);
            MeasCoreAssembly = measCoreAssembly;
        }

        /// <summary>A burst-width state, SCPI [:SENSe]:&lt;meas&gt;:BWCC.</summary>
        public void CreateBWCCScpi(ScpiTree tree)
        {
            BooleanParameter state = new BooleanParameter("BWCC", false);
            DataDictionary.Add(state.Key, state);
            ScpiExtender.SetScpiCommand(state, "[:SENSe]:" + ScpiName + ":BWCC");
            ScpiExtender.SetScpiQuery(state, "[:SENSe]:" + ScpiName + ":BWCC");
            ScpiExtender.Apply(tree);
        }
    }

    /// <summary>A WLAN measurement that captures IQ: from the input, or from the capture buffer when that is the data source.</summary>
    public abstract class WlanIqMeasurement : WlanMeasurement, IIQCaptureMeasurement
    {
        public const double SampleRate = 100e6;
        private SingleArray m_raw;

        protected WlanIqMeasurement(string name, string scpiName, IApplication application, MeasConfig config, TriggerSource trigger)
            : base(name, scpiName, application, config, trigger) { }

        public SingleArray RawData { get { return m_raw; } }

        public override void Run()
        {
            base.Run();
            Acquire();
        }

        private void Acquire()
        {
            IIQCaptureApplication application = Application as IIQCaptureApplication;
            IEnumParameter source = DataDictionary.SafeGet<IEnumParameter>("DataSource");
            if (source != null && DataSourceSoapp.CaptureBuffer.Equals(source.Value) && application.CaptureBuffer != null)
            {
                m_raw = new SingleArray(application.CaptureBuffer.ToArray());
                return;
            }
            // The hardware stand-in: a tone whose offset follows the centre frequency, as I/Q pairs.
            double cf = DataDictionary.SafeGet<IFrequencyParameter>("Center Frequency").Value;
            double step = 2 * Math.PI * ((cf % 1e6) + 1e5) / SampleRate;
            m_raw = new SingleArray(Enumerable.Range(0, 512).Select(i => (float)(i % 2 == 0 ? Math.Cos(step * (i / 2)) : Math.Sin(step * (i / 2)))).ToArray());
        }

        public void StoreRawdataToCaptureBuffer()
        {
            if (m_raw == null)
            {
                Acquire();
            }
            IIQCaptureApplication application = (IIQCaptureApplication)Application;
            if (application.CaptureBuffer != null)
            {
                application.CaptureBuffer.Dispose();
            }
            application.CaptureBuffer = new SingleArray(m_raw.ToArray());
            Hashtable table = new Hashtable();
            table["Measurement"] = Name;
            table["CenterFrequency"] = DataDictionary.SafeGet<IFrequencyParameter>("Center Frequency").Value;
            table["SampleRate"] = SampleRate;
            table["Samples"] = m_raw.Length / 2;
            application.IQDataTable = table;
        }
    }

    /// <summary>A measurement's view container of the stand-in.</summary>
    public class WlanViewContainer : MeasurementViewContainer
    {
        public WlanViewContainer(IMeasurement theMeas, IApplicationView parentView) : base(theMeas, parentView) { }
    }
}

namespace Agilent.SA.Measurements.ChannelPower
{
    using Agilent.SA.Measurements.WLANMeasApp;

    public class WlanChpMeasurement : WlanMeasurement
    {
        public WlanChpMeasurement(IApplication application, MeasConfig config) : base("CHP", "CHPower", application, config, TriggerSource.Immediate) { }
    }

    public class WlanChpViewContainer : WlanViewContainer
    {
        public WlanChpViewContainer(IMeasurement m, IApplicationView v) : base(m, v) { }
    }
}

namespace Agilent.SA.Measurements.OccupiedBW
{
    using Agilent.SA.Measurements.WLANMeasApp;

    public class ObwMeasurement : WlanMeasurement
    {
        public ObwMeasurement(IApplication application, MeasConfig config) : base("OBW", "OBWidth", application, config, TriggerSource.Immediate) { }
    }

    public class WlanObwMeasurement : ObwMeasurement
    {
        public WlanObwMeasurement(IApplication application, MeasConfig config) : base(application, config) { }
    }

    public class ObwViewContainer : WlanViewContainer
    {
        public ObwViewContainer(IMeasurement m, IApplicationView v) : base(m, v) { }
    }
}

namespace Agilent.SA.Measurements.Ccdf
{
    using Agilent.SA.Measurements.WLANMeasApp;

    public class WlanCcdf : WlanIqMeasurement
    {
        public WlanCcdf(IApplication application, MeasConfig config) : base("PST", "PSTatistic", application, config, TriggerSource.Immediate) { }
    }

    public class CcdfViewContainer : WlanViewContainer
    {
        public CcdfViewContainer(IMeasurement m, IApplicationView v) : base(m, v) { }
    }
}

namespace Agilent.SA.Measurements.Sem
{
    using Agilent.SA.Measurements.WLANMeasApp;

    public class WlanSemMeasurement : WlanMeasurement
    {
        public WlanSemMeasurement(IApplication application, MeasConfig config) : base("SEM", "SEMask", application, config, TriggerSource.Immediate) { }
    }

    public class WlanSemMeasurementViewContainer : WlanViewContainer
    {
        public WlanSemMeasurementViewContainer(IMeasurement m, IApplicationView v) : base(m, v) { }
    }
}

namespace Agilent.SA.Measurements.SpuriousEmission
{
    using Agilent.SA.Measurements.WLANMeasApp;

    public class SpuriousEmissionMeasurement : WlanMeasurement
    {
        public SpuriousEmissionMeasurement(IApplication application, MeasConfig config, MeasMode mode)
            : base("SPUR", "SPURious", application, config, TriggerSource.Immediate)
        {
            Mode = mode;
        }

        public MeasMode Mode { get; private set; }
    }

    public class SpuriousEmissionViewContainer : WlanViewContainer
    {
        public SpuriousEmissionViewContainer(IMeasurement m, IApplicationView v) : base(m, v) { }
    }
}

namespace Agilent.SA.Measurements.WlanPvT
{
    using Agilent.SA.Measurements.WLANMeasApp;

    public class WlanPvTMeasurement : WlanIqMeasurement
    {
        public WlanPvTMeasurement(IApplication application, MeasConfig config) : base("PVT", "PVTime", application, config, TriggerSource.RFBurst) { }
    }

    public class PvTViewContainer : WlanViewContainer
    {
        public PvTViewContainer(IMeasurement m, IApplicationView v, MeasMode mode) : base(m, v)
        {
            Mode = mode;
        }

        public MeasMode Mode { get; private set; }
    }
}

namespace Agilent.SA.Measurements.SpectralFlatness
{
    using Agilent.SA.Measurements.WLANMeasApp;

    public class WlanSpectralFlatnessMeasurement : WlanIqMeasurement
    {
        public WlanSpectralFlatnessMeasurement(string name, IApplication application, MeasConfig config)
            : base(name, "FLATness", application, config, TriggerSource.RFBurst) { }
    }

    public class SpectralFlatViewContainer : WlanViewContainer
    {
        public SpectralFlatViewContainer(IMeasurement m, IApplicationView v) : base(m, v) { }
    }
}

namespace Agilent.SA.Measurements.WlanEvm
{
    using Agilent.SA.Measurements.WLANMeasApp;
    using System.Collections.Generic;
    using Agilent.SA.Measurements.ModFormat;
    using Agilent.SA.Serialize;

    public class WlanEvmMeasurement : WlanIqMeasurement
    {
        /// <summary>The RU lists of the 11ax configuration and their element types.</summary>
        private static readonly KeyValuePair<string, Type>[] s_lists =
        {
            new KeyValuePair<string, Type>("Vector-RU Size", typeof(WlanRuSize)),
            new KeyValuePair<string, Type>("Vector-RU State", typeof(bool)),
            new KeyValuePair<string, Type>("Vector-MCS Per each user in each RU", typeof(Mcs)),
        };

        public WlanEvmMeasurement(string name, string scpiName, IApplication application, MeasConfig config)
            : base(name, scpiName, application, config, TriggerSource.RFBurst)
        {
            DataSerializers = new DataSerializerCollection();
            DataSerializers.Add(DataContainerType.WlanMeasResult);
            InitializeCaptureBufferSerializer();
        }

        public DataSerializerCollection DataSerializers { get; private set; }

        public void InitializeCaptureBufferSerializer()
        {
            DataSerializers.Add(DataContainerType.WlanMeasRawCapture);
        }

        private static string Resolve(string fileName)
        {
            return Path.IsPathRooted(fileName) ? fileName : Path.Combine(SaveRecallHelper.GetPersonalFolder(), fileName);
        }

        /// <summary>Writes the 11ax configuration: a line per RU list, "key=v1,v2,...".</summary>
        public void DoExportFile(string fileName)
        {
            File.WriteAllLines(Resolve(fileName), s_lists.Select(entry =>
            {
                ListValue list = DataDictionary.SafeGet<IListParameter>(entry.Key).Value;
                return entry.Key + "=" + string.Join(",", Enumerable.Range(0, list.Length).Select(i =>
                    list[i] is bool ? ScpiFormat.Format(list[i]) : Convert.ToInt32(list[i], CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture)).ToArray());
            }).ToArray());
        }

        /// <summary>Reads a file that DoExportFile wrote back into the RU lists.</summary>
        public void DoImportFile(string fileName)
        {
            string path = Resolve(fileName);
            if (!File.Exists(path))
            {
                InstrumentServiceProvider.GetService<IMessageService>().PostErrorMsg(ScpiStatusNumber.FileNameNotFound, fileName);
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                int equals = line.IndexOf('=');
                foreach (KeyValuePair<string, Type> entry in s_lists.Where(e => equals > 0 && e.Key == line.Substring(0, equals)))
                {
                    string[] items = line.Substring(equals + 1).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    Array values = Array.CreateInstance(entry.Value, items.Length);
                    for (int i = 0; i < items.Length; i++)
                    {
                        values.SetValue(entry.Value == typeof(bool) ? (object)ScpiFormat.ParseBool(items[i])
                            : Enum.ToObject(entry.Value, int.Parse(items[i], CultureInfo.InvariantCulture)), i);
                    }
                    DataDictionary.SafeGet<IListParameter>(entry.Key).Value = new ListValue(values);
                }
            }
        }
    }

    public class WlanEvmViewContainer : WlanViewContainer
    {
        public WlanEvmViewContainer(IMeasurement m, IApplicationView v) : base(m, v) { }
    }
}

namespace Agilent.SA.Measurements.WlanEvmMimo
{
    using Agilent.SA.Measurements.WLANMeasApp;

    public class WlanEvmMimo : WlanIqMeasurement
    {
        public WlanEvmMimo(string name, string scpiName, IApplication application, MeasConfig config)
            : base(name, scpiName, application, config, TriggerSource.RFBurst) { }

        /// <summary>Whether single-input 80+80 analysis is offered.</summary>
        public static bool SisoTwo80Capability { get; set; }
    }

    public class WLANEvmMimoViewContainer : WlanViewContainer
    {
        public WLANEvmMimoViewContainer(IMeasurement m, IApplicationView v) : base(m, v) { }
    }
}

namespace Agilent.SA.Measurements.WLANFlexibleCaptureMeasurement
{
    using Agilent.SA.Measurements.WLANMeasApp;

    public class FlexibleCaptureMeasurement : WlanIqMeasurement
    {
        public FlexibleCaptureMeasurement(string name, IApplication application, MeasConfig config)
            : base(name, "WLSequence", application, config, TriggerSource.RFBurst) { }

        /// <summary>Follows the mode's radio standard, as the sequence analysis needs it.</summary>
        public void InitialRadioStandardInterface()
        {
            RadioStandard = DataDictionary.SafeGet<IEnumParameter>("WLANRadioStd");
        }

        public IEnumParameter RadioStandard { get; private set; }
    }

    public class FlexibleCaptureWlanMeasViewContainer : WlanViewContainer
    {
        public FlexibleCaptureWlanMeasViewContainer(IMeasurement m, IApplicationView v) : base(m, v) { }
    }
}

namespace Agilent.SA.Measurements.MonitorSpectrum
{
    using Agilent.SA.Measurements.WLANMeasApp;

    public class WlanMonitorSpectrumMeasurement : WlanMeasurement
    {
        public WlanMonitorSpectrumMeasurement(IApplication application, MeasConfig config) : base("MON", "MONitor", application, config, TriggerSource.Immediate) { }
    }

    public class WlanMonitorSpecViewContainer : WlanViewContainer
    {
        public WlanMonitorSpecViewContainer(IMeasurement m, IApplicationView v) : base(m, v) { }
    }
}

namespace Agilent.SA.Measurements.Waveform
{
    using Agilent.SA.Measurements.WLANMeasApp;

    public class WaveformMeasConfig : MeasConfig { }

    public class WlanWaveformMeas : WlanIqMeasurement
    {
        public WlanWaveformMeas(IApplication application, WaveformMeasConfig config) : base("WAV", "WAVeform", application, config, TriggerSource.Immediate) { }
    }

    public class WlanWaveformViewContainer : WlanViewContainer
    {
        public WlanWaveformViewContainer(IMeasurement m, IApplicationView v) : base(m, v) { }
    }
}

namespace Agilent.SA.Measurements.WlanIbspMeasurement
{
    using Agilent.SA.Measurements.WLANMeasApp;

    public class IbspMeasurement : WlanMeasurement
    {
        public IbspMeasurement(string name, IApplication application, MeasConfig config) : base(name, "ACLR", application, config, TriggerSource.Immediate) { }
    }

    public class IbspMeasViewContainer : WlanViewContainer
    {
        public IbspMeasViewContainer(IMeasurement m, IApplicationView v) : base(m, v) { }
    }
}
