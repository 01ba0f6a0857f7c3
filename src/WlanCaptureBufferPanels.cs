/*
 * Moves the WLAN mode's capture buffer to and from a text file. CaptureBufferFile holds the
 * format. WlanCaptureBufferPanel puts a Capture Buffer key on a save/recall menu; when the key is
 * pressed, it hands the FileName set beforehand (for example by the host's file line) to the
 * subclass's Run. The export panel writes the application's CaptureBuffer and IQDataTable. The
 * import panel reads them back into a new table, disposes the old buffer, installs the new one and
 * refreshes the capture buffer status.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Agilent.SA.Application;
using Agilent.SA.AppCommon;
using Agilent.SA.InstInterfaces;
using Keysight.Ccl.Api;
using Keysight.NativeMemory.Arrays;

namespace Agilent.SA.WLAN
{
    /// <summary>
    /// The capture buffer file: "key=value" lines of the IQ data table, then one sample a line.
    /// </summary>
    internal static class CaptureBufferFile
    {
        public static void Write(string fileName, SingleArray buffer, Hashtable table)
        {
            List<string> lines = new List<string>();
            if (table != null)
            {
                foreach (DictionaryEntry entry in table)
                {
                    // Invariant culture keeps the decimal point a dot whatever the system culture;
                    // Hashtable order is not fixed, so the key lines come out in any order.
                    lines.Add(entry.Key + "=" + Convert.ToString(entry.Value, CultureInfo.InvariantCulture));
                }
            }
            // The "R" round-trip format lets float.Parse in Read get back the same float value.
            lines.AddRange(buffer.ToArray().Select(v => v.ToString("R", CultureInfo.InvariantCulture)));
            File.WriteAllLines(fileName, lines.ToArray());
        }

        public static SingleArray Read(string fileName, Hashtable table)
        {
            List<float> samples = new List<float>();
            foreach (string line in File.ReadAllLines(fileName))
            {
                // A line with '=' after its first character is a table entry, split at the first
                // '='. Its value comes back as a string, so a SampleRate of 100e6, written as
                // "100000000", is read back as that text. A later duplicate key wins. Blank lines
                // are skipped, and any other line, one starting with '=' included, must parse as a
                // float or Read throws.
                int equals = line.IndexOf('=');
                if (equals > 0)
                {
                    table[line.Substring(0, equals)] = line.Substring(equals + 1);
                }
                else if (line.Trim().Length > 0)
                {
                    samples.Add(float.Parse(line, CultureInfo.InvariantCulture));
                }
            }
            return new SingleArray(samples.ToArray());
        }
    }

    /// <summary>
    /// A save/recall panel whose Capture Buffer key runs on the file that the user names.
    /// </summary>
    public abstract class WlanCaptureBufferPanel : SoftPanel, ISaveRecallFilePanel
    {
        private IImmediateActionSoftKeyInfo m_captureBufferButton;

        protected WlanCaptureBufferPanel(IDataDictionary dic, IApplication application, string name, string title)
            : base(dic)
        {
            // An application that is not a WLANApplication throws here.
            Application = (WLANApplication)application;
            m_captureBufferButton = SoftKeyInfoFactory.CreateInstance(m_captureBufferButton);
            m_captureBufferButton.LabelText1 = "Capture Buffer";
            m_captureBufferButton.Name = "Capture Buffer";
            // FileName is read when the key is clicked, not when the panel is built.
            m_captureBufferButton.Click += (sender, e) => Run(FileName);
            Add(m_captureBufferButton);
            Name = name;
            Title = title;
        }

        public string FileName { get; set; }

        protected WLANApplication Application { get; private set; }

        protected abstract void Run(string fileName);
    }

    /// <summary>Exports the mode's capture buffer to the file that the user names.</summary>
    public class WlanExportPanel : WlanCaptureBufferPanel
    {
        public WlanExportPanel(IDataDictionary dic, IApplication application)
            : base(dic, application, "WlanExportPanel", "Export Data")
        {
        }

        protected override void Run(string fileName)
        {
            // A missing buffer and a missing file name give the same SettingsConflict error, and
            // nothing is written.
            if (Application.CaptureBuffer == null || string.IsNullOrEmpty(fileName))
            {
                InstrumentServiceProvider.GetService<IMessageService>().PostErrorMsg(ScpiStatusNumber.SettingsConflict, "Capture buffer is empty");
                return;
            }
            CaptureBufferFile.Write(fileName, Application.CaptureBuffer, Application.IQDataTable);
        }
    }

    /// <summary>Imports a file that the export panel wrote back into the capture buffer.</summary>
    public class WlanImportPanel : WlanCaptureBufferPanel
    {
        public WlanImportPanel(IDataDictionary dic, IApplication application)
            : base(dic, application, "WlanImportPanel", "Import Data")
        {
        }

        protected override void Run(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
            {
                InstrumentServiceProvider.GetService<IMessageService>().PostErrorMsg(ScpiStatusNumber.FileNameNotFound, fileName);
                return;
            }
            Hashtable table = new Hashtable();
            // The file is read before the old buffer is disposed, so a file that fails to parse
            // leaves the current buffer and table in place.
            SingleArray buffer = CaptureBufferFile.Read(fileName, table);
            if (Application.CaptureBuffer != null)
            {
                Application.CaptureBuffer.Dispose();
            }
            Application.CaptureBuffer = buffer;
            Application.IQDataTable = table;
            Application.UpdateStatusForCaptureBuffer();
        }
    }
}
