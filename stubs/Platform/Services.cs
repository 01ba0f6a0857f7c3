// Stand-in for the host platform's services: the service locator, the message service and its
// error queue, the licence handler (it holds no licence until a caller installs one), system data
// (the platform database, from the stand-in instrument's settings), save/recall, remote
// connections, presentation and the application container.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Agilent.SA.InstInterfaces;
using Agilent.SA.LogicalLicenseInterfaces;
using Agilent.SA.Utils;
using Keysight.Ccl.Api;

namespace Agilent.SA.Application
{
    public static class InstrumentServiceProvider
    {
        private static readonly Dictionary<Type, object> s_services = new Dictionary<Type, object>();

        public static void AddService<T>(T service)
        {
            s_services[typeof(T)] = service;
        }

        public static void Clear()
        {
            s_services.Clear();
        }

        public static T GetService<T>()
        {
            object service;
            if (!s_services.TryGetValue(typeof(T), out service))
            {
                throw new InvalidOperationException("No service " + typeof(T).Name + " is registered.");
            }
            return (T)service;
        }

        public static T SafeGetService<T>()
        {
            object service;
            return s_services.TryGetValue(typeof(T), out service) ? (T)service : default(T);
        }
    }

    public interface IMessageService
    {
        void PostErrorMsg(ScpiStatusNumber number, string message);
        void PostErrorMsg(ScpiStatusNumber number);
        void ClearMsgLine();
    }

    /// <summary>Posted errors queue up for :SYSTem:ERRor? and show on the message line.</summary>
    public class MessageService : IMessageService
    {
        private readonly Queue<string> _errors = new Queue<string>();

        /// <summary>Raised with each error as it is posted, in the SYSTem:ERRor? form.</summary>
        public event Action<string> Posted;

        public string MessageLine { get; private set; }

        public void PostErrorMsg(ScpiStatusNumber number)
        {
            PostErrorMsg(number, null);
        }

        public void PostErrorMsg(ScpiStatusNumber number, string message)
        {
            string text = ScpiStatusText.Of(number);
            if (!string.IsNullOrEmpty(message))
            {
                text += ";" + message;
            }
            string entry = string.Format("{0},\"{1}\"", (int)number, text);
            _errors.Enqueue(entry);
            MessageLine = text;
            Action<string> handler = Posted;
            if (handler != null)
            {
                handler(entry);
            }
        }

        public void ClearMsgLine()
        {
            MessageLine = null;
        }

        /// <summary>The oldest error, removed from the queue, or the no-error entry.</summary>
        public string NextError()
        {
            return _errors.Count > 0 ? _errors.Dequeue() : "0,\"No error\"";
        }

        public int Count { get { return _errors.Count; } }
    }

    public enum SaveRecallPanelType { Export, Import }

    public interface ISaveRecallService
    {
        void DoRecallPresetMaskFile(string fileName);
    }

    public interface ISaveRecallUI
    {
        void Register(SaveRecallPanelType type, string applicationName, SoftPanel panel);
    }

    /// <summary>Holds the export and import panels of each mode; recalls preset mask files.</summary>
    public class SaveRecallService : ISaveRecallService, ISaveRecallUI
    {
        private readonly Dictionary<string, SoftPanel> _panels = new Dictionary<string, SoftPanel>();

        public void Register(SaveRecallPanelType type, string applicationName, SoftPanel panel)
        {
            _panels[type + ":" + applicationName] = panel;
        }

        public SoftPanel GetPanel(SaveRecallPanelType type, string applicationName)
        {
            SoftPanel panel;
            return _panels.TryGetValue(type + ":" + applicationName, out panel) ? panel : null;
        }

        /// <summary>The path and lines of the last mask file recalled.</summary>
        public string RecalledMaskFile { get; private set; }
        public string[] RecalledMask { get; private set; }

        public void DoRecallPresetMaskFile(string fileName)
        {
            if (!File.Exists(fileName))
            {
                InstrumentServiceProvider.GetService<IMessageService>().PostErrorMsg(ScpiStatusNumber.FileNameNotFound, fileName);
                return;
            }
            RecalledMask = File.ReadAllLines(fileName);
            RecalledMaskFile = fileName;
        }
    }

    public interface IApplicationContainer
    {
        object CurrentApplication { get; }
    }

    public class ApplicationContainer : IApplicationContainer
    {
        public object CurrentApplication { get; set; }
    }
}

namespace Agilent.SA.InstInterfaces
{
    public interface ISystemDataService
    {
        IDataDictionary DataDictionary { get; }
    }

    /// <summary>System data; its platform database is read from the stand-in instrument each time.</summary>
    public class SystemDataService : ISystemDataService
    {
        public IDataDictionary DataDictionary
        {
            get
            {
                DataDictionary data = new DataDictionary();
                data["PlatformDatabase"] = StandInInstrument.PlatformDatabase();
                return data;
            }
        }
    }

    public enum UiType { Desktop, Tablet }

    public interface IPresentation
    {
        UiType CurrentPresentation { get; }
    }

    public class Presentation : IPresentation
    {
        public UiType CurrentPresentation { get { return StandInInstrument.Presentation; } }
    }

    public interface IRemoteConnectionInfoManager
    {
        void ReleaseAllRemote();
    }

    /// <summary>Remote analyzers that this one has connected to.</summary>
    public class RemoteConnectionInfoManager : IRemoteConnectionInfoManager
    {
        private readonly List<string> _connections = new List<string>();

        public IList<string> Connections { get { return _connections; } }

        public void ReleaseAllRemote()
        {
            _connections.Clear();
        }
    }
}

namespace Agilent.SA.LogicalLicenseInterfaces
{
    public interface ILicenseState<T>
    {
        bool IsLicensed(T feature);
    }

    public interface ILogicalLicenseInfo
    {
        bool State { get; }
        object Property { get; }
    }

    public class LicenseState<T> : ILicenseState<T>
    {
        private readonly HashSet<T> _features;

        public LicenseState(IEnumerable<T> features)
        {
            _features = new HashSet<T>(features);
        }

        public bool IsLicensed(T feature)
        {
            return _features.Contains(feature);
        }
    }

    public class LogicalLicenseInfo : ILogicalLicenseInfo
    {
        public LogicalLicenseInfo(bool state, object property)
        {
            State = state;
            Property = property;
        }

        public bool State { get; private set; }
        public object Property { get; private set; }
    }

    public class LogicalLicenseChangedEventArgs : EventArgs
    {
        public LogicalLicenseChangedEventArgs(ILogicalLicenseInfo info)
        {
            Info = info;
        }

        public ILogicalLicenseInfo Info { get; private set; }
    }
}

namespace Agilent.SA.LicenseHandlerInterfaces
{
    using Agilent.SA.Application;

    public interface ILicenseHandler
    {
        ILogicalLicenseInfo GetLicenseInfo(string name);
        void Subscribe(string name, EventHandler handler);
        void UnSubscribe(string name, EventHandler handler);
    }

    /// <summary>
    /// The licence store. It holds no licence of its own: a licence is there only once a caller
    /// installs it, and subscribers hear of every change.
    /// </summary>
    public class LicenseHandler : ILicenseHandler
    {
        private readonly Dictionary<string, ILogicalLicenseInfo> _licenses = new Dictionary<string, ILogicalLicenseInfo>();
        private readonly Dictionary<string, EventHandler> _subscribers = new Dictionary<string, EventHandler>();

        public ILogicalLicenseInfo GetLicenseInfo(string name)
        {
            ILogicalLicenseInfo info;
            return _licenses.TryGetValue(name, out info) ? info : null;
        }

        public void Subscribe(string name, EventHandler handler)
        {
            EventHandler current;
            _subscribers.TryGetValue(name, out current);
            _subscribers[name] = current + handler;
        }

        public void UnSubscribe(string name, EventHandler handler)
        {
            EventHandler current;
            if (_subscribers.TryGetValue(name, out current))
            {
                _subscribers[name] = current - handler;
            }
        }

        public void Install<T>(string name, params T[] features)
        {
            Change(name, new LogicalLicenseInfo(true, new LicenseState<T>(features)));
        }

        public void Remove(string name)
        {
            Change(name, null);
        }

        private void Change(string name, ILogicalLicenseInfo info)
        {
            if (info == null)
            {
                _licenses.Remove(name);
            }
            else
            {
                _licenses[name] = info;
            }
            EventHandler handler;
            if (_subscribers.TryGetValue(name, out handler) && handler != null)
            {
                handler(this, new LogicalLicenseChangedEventArgs(info));
            }
        }
    }

    public static class LicenseHandlerHelper
    {
        public static ILicenseHandler GetLicenseHandler()
        {
            return InstrumentServiceProvider.SafeGetService<ILicenseHandler>();
        }
    }
}

namespace Xsa.Measurement.Core
{
    public interface IxSAConfiguration
    {
        bool IsStandalone { get; }
    }

    public class XsaConfiguration : IxSAConfiguration
    {
        public bool IsStandalone { get { return Agilent.SA.Utils.StandInInstrument.IsStandalone; } }
    }
}

namespace Agilent.SA.Instrument.Shared
{
    public static class SaveRecallHelper
    {
        public static string GetPersonalFolder()
        {
            return StandInInstrument.PersonalFolder;
        }
    }

    public static class MicrowavePathStateUtility
    {
        public static bool GetMpbPathEnabled(IDataDictionary data)
        {
            return StandInInstrument.MicrowavePathControlSupported;
        }
    }
}

namespace Agilent.SA.Application
{
    /// <summary>An export or import panel: the save/recall UI gives it the file name that the user typed.</summary>
    public interface ISaveRecallFilePanel
    {
        string FileName { get; set; }
    }
}

namespace Agilent.SA.Utils
{
    using System.Linq;
    using System.Reflection;
    using System.Xml.Linq;

    /// <summary>The appSettings of the calling assembly's "&lt;assembly&gt;.config" file beside it.</summary>
    public class AssemblySettings
    {
        private readonly Dictionary<string, string> _settings = new Dictionary<string, string>();

        public AssemblySettings() : this(Assembly.GetCallingAssembly()) { }

        public AssemblySettings(Assembly assembly)
        {
            string path = assembly.Location + ".config";
            if (File.Exists(path))
            {
                foreach (XElement add in XDocument.Load(path).Descendants("appSettings").Elements("add"))
                {
                    _settings[(string)add.Attribute("key")] = (string)add.Attribute("value");
                }
            }
        }

        public string this[string key]
        {
            get
            {
                string value;
                return _settings.TryGetValue(key, out value) ? value : null;
            }
        }
    }
}
