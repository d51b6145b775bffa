/*
 * Checks the line form of messages in both directions: source type, source id and action separated
 * by pipes, then comma-separated name<value> parameters.
 */
using DRAREREX.Misc;
using Xunit;

namespace AlertNurses.Tests
{
    public class MsgTests
    {
        [Fact]
        public void LineFormOfCoreMessages()
        {
            Msg setup = Msg.Parse("ALERT_NURSES|1|SETUP|name<Ward 1, east>,setting<PE1v>");
            Assert.Equal("ALERT_NURSES", setup.SourceType);
            Assert.Equal("1", setup.SourceId);
            Assert.Equal("SETUP", setup.Action);
            Assert.Equal("Ward 1, east", setup.GetParam("name"));
            Assert.Equal("PE1v", setup.GetParam("setting"));
            Assert.Null(setup.GetParam("missing"));

            Msg delete = Msg.Parse("ALERT_NURSES|1|DELETE|");
            Assert.Equal("DELETE", delete.Action);
            Assert.Equal("ALERT_NURSES|1|DELETE|", delete.ToString());
            // A line without pipe-separated fields does not parse, and Parse yields null.
            Assert.Null(Msg.Parse("no fields"));

            Msg error = new Msg("ALERT_NURSES", "2", "ERROR");
            error.SetParam("error", "Port <COM1> failed, retry");
            error.SetParam("param0", "old");
            // Setting a name that is already present replaces its value in place, so param0
            // appears once with the second value.
            error.SetParam("param0", "Port failed");
            Assert.Equal("ALERT_NURSES|2|ERROR|error<Port <COM1> failed, retry>,param0<Port failed>", error.ToString());
            // The error value holds angle brackets and a comma, and still reads back whole after
            // printing and parsing again.
            Assert.Equal("Port <COM1> failed, retry", Msg.Parse(error.ToString()).GetParam("error"));
        }
    }
}
