// The host's part: builds the stand-in instrument and its services, loads the WLAN mode the way
// the analyzer's host platform does, and takes typed lines until its input ends.
using System;
using System.IO;
using System.Linq;
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Agilent.SA.LicenseHandlerInterfaces;
using Agilent.SA.LogicalLicenseInterfaces;
using Agilent.SA.UiCore;
using Agilent.SA.WLAN;
using Agilent.UX.Application.Interfaces;
using Agilent.UX.SoftKeyControl;
using Keysight.Ccl.Api.UI.Scpi;
using Xsa.Measurement.Core;

namespace WlanHost
{
    public class InstrumentHost
    {
        public InstrumentHost()
        {
            // PanelBase and the service provider are static, so both are reset first; a second
            // host in the same process then starts from its own services.
            InstrumentServiceProvider.Clear();
            PanelBase.Reset();
            Messages = new MessageService();
            Licenses = new LicenseHandler();
            SaveRecall = new SaveRecallService();
            Remote = new RemoteConnectionInfoManager();
            Container = new ApplicationContainer();
            // Services are registered by interface, the way the mode's code looks them up
            // (GetService<IMessageService>() in the capture buffer panels); all must be in place
            // before Load builds the mode.
            InstrumentServiceProvider.AddService<IMessageService>(Messages);
            InstrumentServiceProvider.AddService<ILicenseHandler>(Licenses);
            InstrumentServiceProvider.AddService<ISystemDataService>(new SystemDataService());
            InstrumentServiceProvider.AddService<ISaveRecallService>(SaveRecall);
            InstrumentServiceProvider.AddService<IRemoteConnectionInfoManager>(Remote);
            InstrumentServiceProvider.AddService<IPresentation>(new Presentation());
            InstrumentServiceProvider.AddService<IApplicationContainer>(Container);
            InstrumentServiceProvider.AddService<IxSAConfiguration>(new XsaConfiguration());
        }

        public MessageService Messages { get; private set; }
        public LicenseHandler Licenses { get; private set; }
        public SaveRecallService SaveRecall { get; private set; }
        public RemoteConnectionInfoManager Remote { get; private set; }
        public ApplicationContainer Container { get; private set; }
        /// <summary>
        /// Application, Display and Tree stay null until Load succeeds; Execute needs Display for
        /// hard keys and Tree for SCPI lines.
        /// </summary>
        public WLANApplication Application { get; private set; }
        public WLANAppDisplay Display { get; private set; }
        public ScpiTree Tree { get; private set; }

        /// <summary>Loads the mode, or refuses it when the WLAN licence is missing.</summary>
        public WLANApplication Load(string measName, TextWriter output)
        {
            // A missing licence and one whose State is false are refused alike: null is returned
            // and nothing is loaded or subscribed.
            ILogicalLicenseInfo license = Licenses.GetLicenseInfo("WLAN");
            if (license == null || !license.State)
            {
                output.WriteLine("The WLAN mode is not licensed.");
                return null;
            }
            // Subscribed before the mode is built, so messages posted during its initialization,
            // start and preset are already printed.
            Messages.Posted += entry => output.WriteLine("ERROR: " + entry);
            Application = new WLANApplication();
            Application.Initialize(new ApplicationInfo("WLAN"), measName);
            Container.CurrentApplication = Application;
            Tree = Application.BuildScpiTree(Messages);
            Application.Start();
            Application.Preset();
            Display = new WLANAppDisplay(new InstrumentStyle(), Application);
            // E.g. two measurements named CHP and OBW give "Measurements: CHP, OBW".
            output.WriteLine("Measurements: " + string.Join(", ", Application.Measurements.Select(m => m.Name).ToArray()));
            output.WriteLine("Current measurement: " + Application.CurrentMeasurement.Name);
            return Application;
        }

        /// <summary>Runs one typed line: a SCPI line, or a host line (hardkey, key, return, menu, file).</summary>
        public void Execute(string line, TextWriter output)
        {
            // The first space-separated word, in any case, picks the action, and rest is what
            // follows it, trimmed: "  KEY Capture Buffer " gives "key" and "Capture Buffer", and a
            // blank line gives an empty word. Only spaces split, so "key" followed by a tab goes
            // to the SCPI tree.
            string text = line.Trim();
            string word = text.Split(' ')[0].ToLowerInvariant();
            string rest = text.Substring(word.Length).Trim();
            switch (word)
            {
                case "":
                    break;
                case "hardkey":
                    PressHardKey(rest, output);
                    break;
                case "key":
                    if (!PanelBase.Press(rest))
                    {
                        output.WriteLine("No key \"" + rest + "\" on the menu on show.");
                    }
                    break;
                case "return":
                    PanelBase.Return();
                    break;
                case "menu":
                    output.Write(SoftKeyMenuText.Describe(PanelBase.CurrentMenu));
                    break;
                case "file":
                    // Only menus implementing ISaveRecallFilePanel, such as the capture buffer
                    // export and import panels, take a name; the name is only stored here and is
                    // used when that menu's Capture Buffer key is pressed.
                    ISaveRecallFilePanel panel = PanelBase.CurrentMenu as ISaveRecallFilePanel;
                    if (panel == null)
                    {
                        output.WriteLine("The menu on show takes no file name.");
                    }
                    else
                    {
                        panel.FileName = rest;
                    }
                    break;
                default:
                    // Any other line goes whole, in its typed case, to the SCPI tree, with
                    // output.WriteLine for its replies.
                    Tree.Execute(text, output.WriteLine);
                    break;
            }
        }

        private void PressHardKey(string name, TextWriter output)
        {
            // Spaces and slashes are dropped and case is ignored, so "input/output" is looked up
            // as InputOutput; as with any Enum.TryParse, a number also parses, whether or not it
            // is defined.
            string key = name.Replace(" ", "").Replace("/", "");
            HardKey hardKey;
            if (Enum.TryParse(key, true, out hardKey))
            {
                Display.PressHardKey(hardKey);
            }
            else
            {
                output.WriteLine("Hard keys: Mode Setup, Input/Output, Trigger, System, Save, Recall.");
            }
        }

        /// <summary>Ends the remote session, stops and disposes the mode.</summary>
        public void Close()
        {
            // There is nothing to do unless Load succeeded; the mode ends its remote session and
            // stops before the display and then the mode are disposed.
            if (Application != null)
            {
                Application.EndRemoteSession();
                Application.Stop();
                Display.Dispose();
                Application.Dispose();
            }
        }

        /// <summary>Loads the mode (with the measurement named first on the command line) and runs the lines of the input.</summary>
        public int Run(string[] args, TextReader input, TextWriter output)
        {
            // Exit code 1 means the mode was refused, and Close is skipped as nothing was loaded;
            // otherwise lines run until ReadLine returns null and the code is 0.
            if (Load(args.Length > 0 ? args[0] : null, output) == null)
            {
                return 1;
            }
            string line;
            while ((line = input.ReadLine()) != null)
            {
                Execute(line, output);
            }
            Close();
            return 0;
        }
    }

    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            return new InstrumentHost().Run(args, Console.In, Console.Out);
        }
    }
}
