/*
 * Checks a module's lifetime through ModuleUnderTest: its window and log on start, its behaviour
 * after the core link drops, and what it releases and reports on close.
 */
using Xunit;

namespace AlertNurses.Tests
{
    /// <summary>
    /// Each test starts and closes a module of its own.
    /// </summary>
    public class WindowLifetimeTests
    {
        [Fact]
        public void StartOpensWindowWithIconLogAndLink()
        {
            using (ModuleUnderTest module = new ModuleUnderTest())
            {
                Assert.Equal("Alert Nurses", module.Form.Text);
                Assert.NotNull(module.Form.Icon);
                Assert.True(ModuleUnderTest.LogHolds("Connected"));
            }
        }

        [Fact]
        public void LinkIsTriedAgainWhileCoreIsDown()
        {
            using (ModuleUnderTest module = new ModuleUnderTest())
            {
                // After the link drops, the module is expected to connect again, which the test
                // accepts before sending on the new link.
                module.Drop();

                Assert.True(ModuleUnderTest.LogHolds("Disconnected"));
                module.Accept(8000);
                module.Send("ALERT_NURSES|5|PING|");
                // PING is not a handled action, so the module only logs it as unknown.
                Assert.True(ModuleUnderTest.LogHolds("Unknown event: ALERT_NURSES|5|PING|"));
            }
        }

        [Fact]
        public void ClosingReleasesClientsAndLink()
        {
            using (ModuleUnderTest module = new ModuleUnderTest())
            {
                // The setting names a serial device path for client 9, and the test expects an
                // ERROR message back for it.
                module.Setup("9", ModuleUnderTest.Setting("/dev/ttyALERTNURSES_NONE"));
                Assert.NotNull(module.WaitMsg("9", "ERROR"));

                module.Close();

                Assert.Contains("stopped", module.WaitMsg("9", "INFO").GetParam("info"));
                // Exactly one INFO message is expected on close, so a second wait must time out
                // with null.
                Assert.Null(module.WaitMsg("9", "INFO", 3000));
                Assert.True(module.LinkClosed);
                Assert.False(module.Form.Clients.ContainsClient("9"));
            }
        }
    }
}
