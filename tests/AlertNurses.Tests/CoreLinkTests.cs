/*
 * Checks the module end to end, with the test playing the core over the link ModuleUnderTest
 * accepts. It sends SETUP and DELETE lines, waits for the module's INFO, ERROR and DATA lines, and
 * reads the log file. Device traffic is fed directly into a client's data handler, split into
 * pieces where the test needs it. Each test uses its own client id, so lines left over from other
 * tests are skipped by WaitMsg.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using DRAREREX.Logger;
using DRAREREX.Misc;
using MainNamespace.DrarerexClient;
using Xunit;

namespace AlertNurses.Tests
{
    /// <summary>
    /// One module for the class; each test works with a client id of its own.
    /// </summary>
    public class CoreLinkTests : IClassFixture<ModuleUnderTest>
    {
        /// <summary>
        /// A device path the tests expect not to exist, so opening it gives a port fault while the
        /// client is still created.
        /// </summary>
        private const string MissingPort = "/dev/ttyALERTNURSES_NONE";
        private readonly ModuleUnderTest _module;

        public CoreLinkTests(ModuleUnderTest module)
        {
            _module = module;
        }

        [Fact]
        public void SetupStartsClientAndReportsPortStatusAndFault()
        {
            _module.Setup("1", ModuleUnderTest.Setting(MissingPort));

            // The INFO line names the configured port.
            Msg info = _module.WaitMsg("1", "INFO");
            Assert.NotNull(info);
            Assert.Equal(ModuleUnderTest.Type, info.SourceType);
            Assert.Contains(MissingPort, info.GetParam("info"));
            Msg error = _module.WaitMsg("1", "ERROR");
            Assert.NotNull(error);
            Assert.False(String.IsNullOrEmpty(error.GetParam("error")));
            // The error text is sent both as "error" and as "param0".
            Assert.Equal(error.GetParam("error"), error.GetParam("param0"));
        }

        [Fact]
        public void SetupWithSettingThatIsNotBase64XmlIsLoggedAndStartsNothing()
        {
            // One setting that is not Base64, and one that decodes to XML with another root.
            _module.Setup("2", "not base64 at all");
            _module.Setup("2", Convert.ToBase64String(Encoding.UTF8.GetBytes("<Other/>")));

            Assert.True(ModuleUnderTest.LogHolds("Error translate Setup message. [Exception:"));
            Assert.True(ModuleUnderTest.LogHolds("[<Other/>]"));
            // No client starts, so no INFO line comes within 1.5 s.
            Assert.Null(_module.WaitMsg("2", "INFO", 1500));
        }

        [Fact]
        public void UnknownActionIsLogged()
        {
            _module.Send("ALERT_NURSES|3|PING|");

            Assert.True(ModuleUnderTest.LogHolds("Unknown event: ALERT_NURSES|3|PING|"));
        }

        [Fact]
        public void DeleteStopsClientAndNextSetupCreatesNewOne()
        {
            _module.Setup("4", ModuleUnderTest.Setting(MissingPort));
            Assert.NotNull(_module.WaitMsg("4", "ERROR"));
            // Keeps the first instance to compare after the re-setup.
            object first = _module.Form.Clients.GetClient("4");

            _module.Send("ALERT_NURSES|4|DELETE|");
            // DELETE stops the client's connector, which reports "stopped".
            Assert.Contains("stopped", _module.WaitMsg("4", "INFO").GetParam("info"));

            _module.Setup("4", ModuleUnderTest.Setting(MissingPort));
            Assert.NotNull(_module.WaitMsg("4", "ERROR"));
            // SETUP after DELETE builds a new client instead of reusing the old one.
            Assert.NotSame(first, _module.Form.Clients.GetClient("4"));
        }

        [Fact]
        public void LoggerLinesReachLogFile()
        {
            // The Guid makes the line unique, so text left in the log by earlier runs cannot
            // match.
            string line = "Logger line " + Guid.NewGuid();

            Logger.Instance.WriteLine(line);

            Assert.True(ModuleUnderTest.LogHolds(line));
        }

        [Fact]
        public void AlarmFromDeviceGoesToCoreAsData()
        {
            AlertNursesDRAREREXClient client = SetUpClient("7");
            // The header is "1", with three records 1=550, 2=Room 12 and 3=2.
            byte[] block = Block("1", "1\x1F" + "550\x1E" + "2\x1FRoom 12\x1E" + "3\x1F" + "2");

            // The first nine bytes stop after the first record, with no ETX yet, so the client
            // must buffer them and finish on the second piece.
            Feed(client, block.Take(9).ToArray());
            Feed(client, block.Skip(9).ToArray());

            Msg data = _module.WaitMsg("7", "DATA");
            Assert.NotNull(data);
            // The test expects param0 to carry the value of record 2.
            Assert.Equal("Room 12", data.GetParam("param0"));
            XElement records = XElement.Parse(StringEncoder.DecodeBase64(data.GetParam("data")));
            Assert.Equal("RECORDS", records.Name.LocalName);
            Assert.Equal("1", (string)records.Attribute("Header"));
            Assert.Equal(new[] { "1=550", "2=Room 12", "3=2" },
                records.Elements("RECORD").Select(r => (string)r.Attribute("Identifier") + "=" + r.Value));
        }

        [Fact]
        public void BlockWithWrongBccGivesErrorAndNoData()
        {
            AlertNursesDRAREREXClient client = SetUpClient("8");
            byte[] block = Block("1", "1\x1F" + "550\x1E" + "2\x1FRoom 12");
            // Flipping bits in the last byte makes the BCC mismatch while the frame stays
            // complete.
            block[block.Length - 1] ^= 0x5A;

            Feed(client, block);

            Assert.Contains("BCC", _module.WaitMsg("8", "ERROR").GetParam("error"));
            // A rejected block gives no DATA within 1.5 s.
            Assert.Null(_module.WaitMsg("8", "DATA", 1500));
        }

        /// <summary>
        /// A client set up through the core with a missing port; its port fault already reported.
        /// </summary>
        private AlertNursesDRAREREXClient SetUpClient(string id)
        {
            _module.Setup(id, ModuleUnderTest.Setting(MissingPort));
            // Waiting for ERROR ensures the client is already registered before it is read back
            // and cast.
            Assert.NotNull(_module.WaitMsg(id, "ERROR"));
            return (AlertNursesDRAREREXClient)_module.Form.Clients.GetClient(id);
        }

        private static void Feed(AlertNursesDRAREREXClient client, byte[] bytes)
        {
            // Calls the client's handler directly, bypassing the serial port, with the connector
            // as sender.
            client.Connector_OnDataReceived(client.Connector, new ContainingEventArgs<object>(bytes));
        }

        /// <summary>
        /// SOH header STX records ETX BCC, BCC the XOR of the bytes after SOH up to ETX.
        /// </summary>
        private static byte[] Block(string header, string records)
        {
            List<byte> block = new List<byte> { 0x01 };
            block.AddRange(Encoding.ASCII.GetBytes(header + "\x02" + records + "\x03"));
            // Folds XOR over every byte after SOH, ETX included, which is the same span onBlock
            // checks.
            block.Add(block.Skip(1).Aggregate((byte)0, (bcc, b) => (byte)(bcc ^ b)));
            return block.ToArray();
        }
    }
}
