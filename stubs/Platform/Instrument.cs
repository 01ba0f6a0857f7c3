// Stand-in for the analyzer hardware and its configuration: one plain source of settings with
// defaults that a test may change, and the platform utilities that read it.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Agilent.SA.Types;
using Agilent.SA.InstInterfaces;
using Keysight.SA.InstConfInterfaces;
using Agilent.SA.LicenseHandlerInterfaces;
using Agilent.SA.LogicalLicenseInterfaces;

namespace Agilent.SA.Utils
{
    /// <summary>
    /// Holds the analyzer's settings as static properties of StandInInstrument, which its static
    /// constructor and Reset set to defaults, so a change made by one test stays until Reset is
    /// called. The utility classes read those properties on each call, so a change shows at once,
    /// while PlatformDatabase copies four values into a new Hashtable that later changes do not
    /// reach and that GetMaxInfoBW reads back under its key. The two licence checks ask the licence
    /// handler and answer false when the handler or the licence info is null, or the info's State
    /// is false. ProductFamilyHasAttribute looks up the enum field named by the family and compares
    /// the market of its ProductFamilyAttribute.
    /// </summary>
    public enum XFamilyMarket { CG }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ProductFamilyAttribute : Attribute
    {
        public ProductFamilyAttribute(XFamilyMarket market) { Market = market; }
        public XFamilyMarket Market { get; private set; }
    }

    /// <summary>The stand-in instrument's settings.</summary>
    public static class StandInInstrument
    {
        static StandInInstrument() { Reset(); }

        public static ProductFamilyEnum ProductFamily { get; set; }
        public static bool IsStandalone { get; set; }
        public static bool SyncPXIeSupported { get; set; }
        public static bool PreselScpiAvailable { get; set; }
        public static bool AttenIsAvailable { get; set; }
        public static bool InternalPreampAvailable { get; set; }
        public static bool RFInputPowerRangingAvailable { get; set; }
        public static bool MicrowavePathControlSupported { get; set; }
        public static SignalInput InputPort { get; set; }
        public static double MaxInfoBW { get; set; }
        public static bool LOCanSweep { get; set; }
        public static bool ListSequenceSupported { get; set; }
        public static int TrueMimoDutOutputs { get; set; }
        public static bool AmpcorSupported { get; set; }
        public static bool MPAdapterAmpcorSupported { get; set; }
        public static bool DiskAccessAllowed { get; set; }
        public static UiType Presentation { get; set; }
        public static string PersonalFolder { get; set; }

        public static void Reset()
        {
            ProductFamily = ProductFamilyEnum.GeneralPurpose;
            IsStandalone = true;
            SyncPXIeSupported = false;
            PreselScpiAvailable = true;
            AttenIsAvailable = true;
            InternalPreampAvailable = true;
            RFInputPowerRangingAvailable = false;
            MicrowavePathControlSupported = false;
            InputPort = SignalInput.Single;
            MaxInfoBW = 160e6;
            LOCanSweep = true;
            ListSequenceSupported = true;
            TrueMimoDutOutputs = 0;
            AmpcorSupported = true;
            MPAdapterAmpcorSupported = false;
            DiskAccessAllowed = true;
            Presentation = UiType.Desktop;
            PersonalFolder = Path.Combine(Path.GetTempPath(), "sa-personal");
        }

        public static Hashtable PlatformDatabase()
        {
            Hashtable db = new Hashtable();
            db["MaxInfoBW"] = MaxInfoBW;
            db["LOCanSweep"] = LOCanSweep;
            db["ListSequenceSupported"] = ListSequenceSupported;
            db["True Mimo DUT Outputs"] = TrueMimoDutOutputs;
            return db;
        }
    }

    public static class LicenseUtil
    {
        public static ProductFamilyEnum InstrumentProductFamily { get { return StandInInstrument.ProductFamily; } }

        public static bool IsDiskAccessAllowed { get { return StandInInstrument.DiskAccessAllowed; } }

        /// <summary>Whether the licence store holds a valid licence of that name.</summary>
        public static bool IsFeatureLicensed(string feature)
        {
            ILicenseHandler handler = LicenseHandlerHelper.GetLicenseHandler();
            ILogicalLicenseInfo info = handler == null ? null : handler.GetLicenseInfo(feature);
            return info != null && info.State;
        }
    }

    public static class ProductNames
    {
        public static bool ProductFamilyHasAttribute(ProductFamilyEnum family, XFamilyMarket market)
        {
            FieldInfo field = typeof(ProductFamilyEnum).GetField(family.ToString());
            ProductFamilyAttribute attribute = (ProductFamilyAttribute)Attribute.GetCustomAttribute(field, typeof(ProductFamilyAttribute));
            return attribute != null && attribute.Market == market;
        }
    }

    public static class XsaConfigUtil
    {
        public static bool IsStandalone { get { return StandInInstrument.IsStandalone; } }
    }

    public static class IoUtils
    {
        public static bool SyncPXIeSupported { get { return StandInInstrument.SyncPXIeSupported; } }
        public static bool PreselScpiAvailable { get { return StandInInstrument.PreselScpiAvailable; } }
        public static bool AttenIsAvailable { get { return StandInInstrument.AttenIsAvailable; } }
        public static bool InternalPreampAvailable { get { return StandInInstrument.InternalPreampAvailable; } }
        public static bool RFInputPowerRangingAvailable { get { return StandInInstrument.RFInputPowerRangingAvailable; } }
        public static SignalInput InputPortValue { get { return StandInInstrument.InputPort; } }
    }

    public static class InfoBwUtils
    {
        public static double GetMaxInfoBW(Hashtable platformDatabase)
        {
            return platformDatabase.SafeGet<double>("MaxInfoBW");
        }
    }

    /// <summary>SCPI paths of the host's shared input, attenuator and trigger settings.</summary>
    public static class ScpiStrings
    {
        public const string SensPowRfPcen = "[:SENSe]:POWer[:RF]:PCENter";
        public const string TrigSeqHoldType = ":TRIGger[:SEQuence]:HOLDoff:TYPE";
        public const string SensPowRfAtt = "[:SENSe]:POWer[:RF]:ATTenuation";
        public const string SensPowRfAttAuto = "[:SENSe]:POWer[:RF]:ATTenuation:AUTO";
        public const string SensPowRfEatt = "[:SENSe]:POWer[:RF]:EATTenuation";
        public const string SensPowRfEattStat = "[:SENSe]:POWer[:RF]:EATTenuation:STATe";
        public const string SensPowRfRangOptAtt = "[:SENSe]:POWer[:RF]:RANGe:OPTimize:ATTenuation";
        public const string SensPowRfRangAuto = "[:SENSe]:POWer[:RF]:RANGe:AUTO";
        public const string SensPowRfAttStep = "[:SENSe]:POWer[:RF]:ATTenuation:STEP[:INCRement]";
        public const string SensPowRfMixRangUpp = "[:SENSe]:POWer[:RF]:MIXer:RANGe[:UPPer]";
        public const string SensPowRfGainStat = "[:SENSe]:POWer[:RF]:GAIN[:STATe]";
        public const string SensPowRfGainBand = "[:SENSe]:POWer[:RF]:GAIN:BAND";
        public const string SensPowRfPadj = "[:SENSe]:POWer[:RF]:PADJust";
        public const string ServPowFeGain = ":SERVice:POWer:FEGain";
        public const string ServPowFeGainMode = ":SERVice:POWer:FEGain:MODE";
        public const string SensPowRfRange = "[:SENSe]:POWer[:RF]:RANGe";
        public const string SensPowRfRangeMixOffset = "[:SENSe]:POWer[:RF]:RANGe:MIXer:OFFSet";
    }
}

namespace Agilent.SA.Measurements.WLANMeasUtil
{
    using Agilent.SA.LicenseHandlerInterfaces;
    using Agilent.SA.LogicalLicenseInterfaces;

    public static class WLANConstants
    {
        public const double FREQ_40MHz = 40e6;
        public const double FREQ_80MHz = 80e6;
        public const double FREQ_160MHz = 160e6;
        public const double FREQ_565MHz = 565e6;
    }

    public static class WLANMeasUtilities
    {
        /// <summary>Whether the installed WLAN licence holds the feature.</summary>
        public static bool CheckWLANLicense(WLANType feature)
        {
            ILicenseHandler handler = LicenseHandlerHelper.GetLicenseHandler();
            ILogicalLicenseInfo info = handler == null ? null : handler.GetLicenseInfo("WLAN");
            ILicenseState<WLANType> state = info == null || !info.State ? null : info.Property as ILicenseState<WLANType>;
            return state != null && state.IsLicensed(feature);
        }
    }
}
