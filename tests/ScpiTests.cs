/*
 * Drives the trigger, RU list and mass-memory SCPI commands through Run and compares the returned
 * text with the parameters behind them. Trigger settings sent without a source go to every trigger
 * source, while queries answer for the source the measurement currently uses. RU lists are written
 * as whole comma-separated lists. The AX config and mask commands work on files, so they depend on
 * the disk-access setting and on files the tests create.
 */
using System.IO;
using Agilent.SA.Instrument.Shared;
using Agilent.SA.Types;
using Agilent.SA.Utils;
using Keysight.SA.Data;
using WlanHost;
using Xunit;

namespace WLAN.Tests
{
    public class ScpiTests
    {
        [Fact]
        public void TriggerSlopeDelayAndStateGoToEverySourceAndAnswerForTheCurrentOne()
        {
            InstrumentHost host = HostRun.Load("CHP");
            // The unscoped slope, delay and delay state reach the video, external array and
            // periodic timer settings alike.
            host.Run(":TRIG:SLOP NEG", ":TRIG:DEL 2 us", ":TRIG:DEL:STAT ON");
            Assert.Equal("NEG", host.Run(":TRIG:VID:SLOP?").Trim());
            Assert.Equal(Slope.Negative, host.Get<IEnumParameterArray>("External Array Trigger Slope")[3].Value);
            Assert.Equal(2e-6, host.Get<ITimeParameter>("Periodic Timer Trigger Delay").Value, 12);
            Assert.True(host.Get<IBooleanParameterArray>("External Array Trigger Delay State")[0].Value);

            // Free run has no slope or delay: the queries give the defaults.
            Assert.Equal("POS", host.Run(":TRIG:SLOP?").Trim());
            Assert.Equal("0", host.Run(":TRIG:DEL?").Trim());
            // After CHP is switched to EXT2, external entries 1 and 2 are given different slopes.
            // The query answers POS from entry 1, and the delay sent earlier answers 2E-06.
            host.Run(":TRIG:CHP:SOUR EXT2");
            host.Get<IEnumParameterArray>("External Array Trigger Slope")[1].Value = Slope.Positive;
            host.Get<IEnumParameterArray>("External Array Trigger Slope")[2].Value = Slope.Negative;
            Assert.Equal("POS", host.Run(":TRIG:SLOP?").Trim());
            Assert.Equal("2E-06", host.Run(":TRIG:DEL?").Trim());
            host.Run(":TRIG:CHP:SOUR FRAM");
            // Two queries on one line answer on separate lines, which the check joins with a comma
            // after dropping carriage returns.
            Assert.Equal("1,2E-06", host.Run(":TRIG:DEL:STAT?;:TRIG:DEL?").Trim().Replace("\n", ",").Replace("\r", ""));
            // A one-second delay is refused with -222.
            Assert.Contains("-222", host.Run(":TRIG:DEL 1 s"));
        }

        [Fact]
        public void RuListsAreReplacedWholeAndAnswerMinMaxAndEmptyLists()
        {
            InstrumentHost host = HostRun.Load("EVM");
            // An empty list answers -999 for sizes and 0 for states.
            Assert.Equal("-999", host.Run(":DEM:RU:LIST:SIZE?").Trim());
            Assert.Equal("0", host.Run(":DEM:RU:LIST:STAT?").Trim());
            host.Run(":DEM:RU:LIST:SIZE 26,52", ":DEM:RU:LIST:STAT ON,OFF", ":DEM:RU:LIST:MCS 3,11");
            // Each MIN or MAX argument answers the limit for its own position, and later positions
            // answer the stored value. So STAT? MAX gives 1,0, and MCS? MIN turns the stored 3,11
            // into 0,11.
            Assert.Equal("1992,26", host.Run(":DEM:RU:LIST:SIZE? MAX,MIN").Trim());
            Assert.Equal("26,52", host.Run(":DEM:RU:LIST:SIZE?").Trim());
            Assert.Equal("1,0", host.Run(":DEM:RU:LIST:STAT? MAX").Trim());
            Assert.Equal("0,11", host.Run(":DEM:RU:LIST:MCS? MIN").Trim());
            Assert.Equal(WlanRuSize.RU52, host.Get<IListParameter>("Vector-RU Size").Value[1]);

            // Three arguments for a two-entry list give -115, and the stored 11 is not answered.
            string output = host.Run(":DEM:RU:LIST:MCS? MIN,MAX,DEF");
            Assert.Contains("-115", output);
            Assert.DoesNotContain("11", output.Replace("-115", ""));
            // MCS 12 is refused with -222. The command with no values then empties the list, so
            // the query answers -999 again.
            Assert.Contains("-222", host.Run(":DEM:RU:LIST:MCS 12"));
            host.Run(":DEM:RU:LIST:MCS");
            Assert.Equal("-999", host.Run(":DEM:RU:LIST:MCS?").Trim());
        }

        [Fact]
        public void AxConfigIsStoredAndLoadedBackOnlyWhereDiskAccessIsAllowed()
        {
            string file = Path.Combine(Path.GetTempPath(), "wlan-axconfig-test.txt");
            InstrumentHost host = HostRun.Load("EVM");
            // After storing, the lists are changed to 26 and 0, so the load can be seen to restore
            // 106,242 and 7,9.
            host.Run(":DEM:RU:LIST:SIZE 106,242", ":DEM:RU:LIST:STAT ON,ON", ":DEM:RU:LIST:MCS 7,9",
                ":MMEM:STOR:AXC \"" + file + "\"", ":DEM:RU:LIST:SIZE 26", ":DEM:RU:LIST:MCS 0");
            host.Run(":MMEM:LOAD:AXC \"" + file + "\"");
            Assert.Equal("106,242", host.Run(":DEM:RU:LIST:SIZE?").Trim());
            Assert.Equal("7,9", host.Run(":DEM:RU:LIST:MCS?").Trim());
            // Loading a file that does not exist gives -256.
            Assert.Contains("-256", host.Run(":MMEM:LOAD:AXC \"no-such-axconfig.txt\""));

            // With disk access disallowed, both storing an AX config and loading a mask give -113.
            host = HostRun.Load("EVM", instrument: () => StandInInstrument.DiskAccessAllowed = false);
            Assert.Contains("-113", host.Run(":MMEM:STOR:AXC \"" + file + "\""));
            Assert.Contains("-113", host.Run(":MMEM:LOAD:MASK \"a.mask\""));
        }

        [Fact]
        public void MaskFilesAreRecalledFromTheMasksFolder()
        {
            // A mask name is looked up under WLAN/data/masks in the personal folder, so the test
            // creates that folder and file first. The recalled lines come back in file order.
            string folder = Path.Combine(SaveRecallHelper.GetPersonalFolder(), "WLAN", "data", "masks");
            Directory.CreateDirectory(folder);
            File.WriteAllLines(Path.Combine(folder, "ac80.mask"), new[] { "-40,0", "-20,11" });
            InstrumentHost host = HostRun.Load("SEM");
            Assert.Equal("", host.Run(":MMEM:LOAD:MASK \"ac80.mask\""));
            Assert.Equal(new[] { "-40,0", "-20,11" }, host.SaveRecall.RecalledMask);
            Assert.Contains("-256", host.Run(":MMEM:LOAD:MASK \"missing.mask\""));
        }
    }
}
