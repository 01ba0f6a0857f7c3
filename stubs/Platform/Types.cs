// Stand-in for the host platform's shared type library (enums of the analyzer and its WLAN
// measurements). Written from the mode's callers; each enum holds one member per value.
using System;
using System.Reflection;

namespace Agilent.SA.Types
{
    /// <summary>SCPI mnemonic (capitals are the short form) and GUI text of an enum member.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class EnumNamesAttribute : Attribute
    {
        public EnumNamesAttribute(string scpi, string gui) { Scpi = scpi; Gui = gui; }
        public string Scpi { get; private set; }
        public string Gui { get; private set; }
    }

    /// <summary>The 25 radio standards of the mode; the SCPI name is the parameter key suffix.</summary>
    public enum WLANRadioStandard
    {
        [EnumNames("AG", "802.11a/g/j/p")] MODE_80211ag,
        [EnumNames("BG", "802.11b/g")] MODE_80211bg,
        [EnumNames("GDO", "802.11g DSSS-OFDM")] MODE_DSSS_OFDM,
        [EnumNames("JP10", "802.11j/p 10 MHz")] MODE_80211jp10,
        [EnumNames("P5", "802.11p 5 MHz")] MODE_80211p5,
        [EnumNames("N20", "802.11n 20 MHz")] Std80211nDup20,
        [EnumNames("N40", "802.11n 40 MHz")] Std80211nDup40,
        [EnumNames("AC20", "802.11ac 20 MHz")] WLAN80211ac20M,
        [EnumNames("AC40", "802.11ac 40 MHz")] WLAN80211ac40M,
        [EnumNames("AC80", "802.11ac 80 MHz")] WLAN80211ac80M,
        [EnumNames("ACT80", "802.11ac 80+80 MHz")] WLAN80211acTwo80M,
        [EnumNames("AC160", "802.11ac 160 MHz")] WLAN80211ac160M,
        [EnumNames("AX20", "802.11ax 20 MHz")] Std80211ax20M,
        [EnumNames("AX40", "802.11ax 40 MHz")] Std80211ax40M,
        [EnumNames("AX80", "802.11ax 80 MHz")] Std80211ax80M,
        [EnumNames("AXT80", "802.11ax 80+80 MHz")] Std80211axTwo80M,
        [EnumNames("AX160", "802.11ax 160 MHz")] Std80211ax160M,
        [EnumNames("AH1", "802.11ah 1 MHz")] WLAN80211ah1M,
        [EnumNames("AH2", "802.11ah 2 MHz")] WLAN80211ah2M,
        [EnumNames("AH4", "802.11ah 4 MHz")] WLAN80211ah4M,
        [EnumNames("AH8", "802.11ah 8 MHz")] WLAN80211ah8M,
        [EnumNames("AH16", "802.11ah 16 MHz")] WLAN80211ah16M,
        [EnumNames("AF6", "802.11af 6 MHz")] WLAN80211af6M,
        [EnumNames("AF7", "802.11af 7 MHz")] WLAN80211af7M,
        [EnumNames("AF8", "802.11af 8 MHz")] WLAN80211af8M,
    }

    public enum WLANGuardInterval
    {
        [EnumNames("AUTO", "Auto")] Auto,
        [EnumNames("R1B4", "1/4")] R1B4,
        [EnumNames("R1B8", "1/8")] R1B8,
        [EnumNames("R1B16", "1/16")] R1B16,
        [EnumNames("FSIGnal", "From SIG Syms")] FromSignal,
        [EnumNames("OTHer", "Other")] Other,
    }

    public enum WLAN11agnModFormat
    {
        [EnumNames("AUTO", "Auto Detect")] Auto,
        [EnumNames("BPSK", "BPSK")] BPSK,
        [EnumNames("QPSK", "QPSK")] QPSK,
        [EnumNames("QAM16", "16QAM")] QAM16,
        [EnumNames("QAM64", "64QAM")] QAM64,
        [EnumNames("QAM256", "256QAM")] QAM256,
        [EnumNames("QAM1024", "1024QAM")] QAM1024,
        [EnumNames("FSIGnal", "From SIG Syms")] FromSignal,
    }

    public enum WLAN11bgModFormat
    {
        [EnumNames("DETect", "Auto Detect")] Detect,
        [EnumNames("DSSS1M", "DSSS 1.0Mbps")] DSSS1M,
        [EnumNames("DSSS2M", "DSSS 2.0Mbps")] DSSS2M,
        [EnumNames("CCK5M", "CCK 5.5Mbps")] CCK5_5M,
        [EnumNames("CCK11M", "CCK 11.0Mbps")] CCK11M,
        [EnumNames("PBCC5M", "PBCC 5.5Mbps")] PBCC5_5M,
        [EnumNames("PBCC11M", "PBCC 11.0Mbps")] PBCC11M,
        [EnumNames("PBCC22M", "PBCC 22.0Mbps")] PBCC22M,
        [EnumNames("PBCC33M", "PBCC 33.0Mbps")] PBCC33M,
    }

    public enum WlanHeLtfSize
    {
        [EnumNames("AUTO", "Auto")] Auto,
        [EnumNames("X1", "1x")] Size1x,
        [EnumNames("X2", "2x")] Size2x,
        [EnumNames("X4", "4x")] Size4x,
        [EnumNames("FSIGnal", "From SIG Syms")] SizeFromSig,
    }

    /// <summary>Where an IQ measurement takes its data from: the live input or the capture buffer.</summary>
    public enum DataSourceSoapp
    {
        [EnumNames("INPut", "Inputs")] Inputs,
        [EnumNames("CAPTure", "Capture Buffer")] CaptureBuffer,
    }

    public enum Slope
    {
        [EnumNames("POSitive", "Pos")] Positive,
        [EnumNames("NEGative", "Neg")] Negative,
    }

    public enum TriggerSource
    {
        [EnumNames("IMMediate", "Free Run")] Immediate,
        [EnumNames("VIDeo", "Video")] Video,
        [EnumNames("LINE", "Line")] Line,
        [EnumNames("EXTernal1", "External 1")] External1,
        [EnumNames("EXTernal2", "External 2")] External2,
        [EnumNames("EXTernal3", "External 3")] External3,
        [EnumNames("EXTernal4", "External 4")] External4,
        [EnumNames("RFBurst", "RF Burst")] RFBurst,
        [EnumNames("FRAMe", "Periodic Timer")] PeriodicTimer,
    }

    public enum ExtGain
    {
        [EnumNames("PREamp", "Ext Preamp")] Preamp,
        [EnumNames("MS", "MS")] MS,
        [EnumNames("BTS", "BTS")] BTS,
    }

    public enum PowRfRangeOptCommandType
    {
        [EnumNames("NOISe", "Min Noise")] MinNoise,
        [EnumNames("CLIP", "Min Clip")] MinClip,
    }

    public enum PreAdjustAttenMethod
    {
        [EnumNames("OFF", "Off")] Off,
        [EnumNames("AUTO", "Auto")] Auto,
    }

    public enum MicrowavePathEnum
    {
        [EnumNames("STD", "Standard Path")] PreselectedPeak,
        [EnumNames("LNPath", "Low Noise Path")] LowNoisePath,
        [EnumNames("MPBypass", "MPB")] ByPassThirdConverter,
    }

    public enum OnOffAuto { Off, On, Auto }

    public enum MeasMode { Normal, WlanSpuriousEmission, PowerVsTimeBurst }

    /// <summary>Resource unit sizes in subcarriers.</summary>
    public enum WlanRuSize { RU26 = 26, RU52 = 52, RU106 = 106, RU242 = 242, RU484 = 484, RU996 = 996, RU2x996 = 1992 }

    public enum SignalInput { Single, Dual }

    /// <summary>Key states that the menus hand to the IO menu: null leaves a key out.</summary>
    public enum KeyState { Normal, Enabled, Disabled }

    /// <summary>Reads the names that <see cref="EnumNamesAttribute"/> gives an enum member.</summary>
    public static class EnumNames
    {
        public static EnumNamesAttribute Get(object value)
        {
            FieldInfo field = value == null ? null : value.GetType().GetField(value.ToString());
            return field == null ? null : (EnumNamesAttribute)Attribute.GetCustomAttribute(field, typeof(EnumNamesAttribute));
        }

        public static string Scpi(object value)
        {
            EnumNamesAttribute names = Get(value);
            return names != null ? names.Scpi : value.ToString().ToUpperInvariant();
        }

        public static string Gui(object value)
        {
            EnumNamesAttribute names = Get(value);
            return names != null ? names.Gui : value.ToString();
        }
    }
}

namespace Agilent.Sa.Utils
{
    using Agilent.SA.Types;

    public static class EnumUtils
    {
        public static string GetScpiName(Enum value) { return EnumNames.Scpi(value); }

        public static string GetGuiName(Enum value) { return EnumNames.Gui(value); }
    }
}

namespace Agilent.SA.Measurements.ModFormat
{
    /// <summary>Modulation and coding scheme index of a resource unit.</summary>
    public enum Mcs { Mcs0, Mcs1, Mcs2, Mcs3, Mcs4, Mcs5, Mcs6, Mcs7, Mcs8, Mcs9, Mcs10, Mcs11 }
}

namespace Agilent.SA.LogicalLicenseInterfaces
{
    /// <summary>The WLAN licence's features.</summary>
    public enum WLANType
    {
        E80211abg, E80211n, E80211ac, E80211ax, E80211ah, D80211af,
        WLS, DuplicateBurst, TwoClientsUplink, Wlan11ac80MWideband, OFDMWidebandMinator, Bandwidth80M, Bandwidth160M,
    }
}

namespace Keysight.SA.InstConfInterfaces
{
    using Agilent.SA.Utils;

    public enum ProductFamilyEnum
    {
        /// <summary>The stand-in's default: a family outside the CG market.</summary>
        GeneralPurpose,
        [ProductFamily(XFamilyMarket.CG)] CXA_Signal_Analyzer,
        [ProductFamily(XFamilyMarket.CG)] PathWave_X_Series_WLAN,
        [ProductFamily(XFamilyMarket.CG)] PathWave_X_Series_WLAN_Analyzer,
        [ProductFamily(XFamilyMarket.CG)] Theta4,
        [ProductFamily(XFamilyMarket.CG)] Factory,
    }
}
