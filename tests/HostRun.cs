/*
 * Gives the tests one way to start the mode in an InstrumentHost and to drive and read it. Load
 * sets up the instrument, licences and measurement, Run feeds lines and collects what the host
 * prints, and Menus reads the menu on show through PanelBase's static CurrentMenu. Because that
 * menu and StandInInstrument's settings are static, the assembly turns off parallel runs so tests
 * cannot change each other's instrument or menu.
 */
using System;
using System.IO;
using System.Linq;
using Agilent.SA.LogicalLicenseInterfaces;
using Agilent.SA.Utils;
using WlanHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WLAN.Tests
{
    /// <summary>Loads the mode through the example host, with the licences a test installs.</summary>
    internal static class HostRun
    {
        public static readonly WLANType[] AllStandards =
        {
            WLANType.E80211abg, WLANType.E80211n, WLANType.E80211ac, WLANType.E80211ax, WLANType.E80211ah, WLANType.D80211af,
        };

        public static InstrumentHost Load(string measName = null, WLANType[] licences = null, Action instrument = null)
        {
            // Reset runs first so settings from an earlier test do not carry over, and the action
            // runs before the host is built.
            StandInInstrument.Reset();
            if (instrument != null)
            {
                instrument();
            }
            InstrumentHost host = new InstrumentHost();
            // Passing no licences installs every standard in AllStandards.
            host.Licenses.Install("WLAN", licences ?? AllStandards);
            // The load's own output is discarded; a null result fails the test here rather than
            // later.
            Assert.NotNull(host.Load(measName, TextWriter.Null));
            return host;
        }

        /// <summary>Runs the lines and gives back what the host printed, errors included.</summary>
        public static string Run(this InstrumentHost host, params string[] lines)
        {
            StringWriter output = new StringWriter();
            // Messages posted while the lines run go to the same writer as the lines' output, so
            // error numbers show in the returned text.
            host.Messages.Posted += output.WriteLine;
            try
            {
                foreach (string line in lines)
                {
                    host.Execute(line, output);
                }
            }
            finally
            {
                // Unsubscribing in finally keeps this writer out of later runs, even when a line
                // throws.
                host.Messages.Posted -= output.WriteLine;
            }
            return output.ToString();
        }

        public static string[] Measurements(this InstrumentHost host)
        {
            return host.Application.Measurements.Select(m => m.Name).ToArray();
        }
    }
}

namespace WLAN.Tests
{
    using System.Collections.Generic;
    using Agilent.SA.Application;
    using Agilent.UX.Application.Interfaces;
    using Agilent.UX.Support.Interfaces;
    using Keysight.SA.Data;

    internal static class Menus
    {
        public static ISoftMenu Current { get { return PanelBase.CurrentMenu; } }

        /// <summary>The labels of the visible keys of the menu on show.</summary>
        public static string[] Labels()
        {
            // A key with an empty or null LabelText2 gives just LabelText1, because the space
            // added between the two labels is trimmed.
            return Current.SoftKeys.Where(k => k.Visible).Select(k => (k.LabelText1 + " " + k.LabelText2).Trim()).ToArray();
        }

        public static ISoftKeyInfo Key(string label)
        {
            return PanelBase.FindKey(Current, label);
        }

        public static T Get<T>(this InstrumentHost host, string key)
        {
            return host.Application.DataDictionary.SafeGet<T>(key);
        }

        public static object Value(this InstrumentHost host, string key)
        {
            return host.Get<IParameter>(key).ObjectValue;
        }
    }
}
