/*
 * Tests the driver assistant's proxy, topology node wrapper, number parsing and MainForm against
 * the simulated host controller. Each test builds a new proxy over a new adapter and checks
 * results against what the controller computes from its own state. That state, meaning the
 * snapshot and power-cycle counts and the held RTD3 resources, lasts across tests. So the tests
 * compare against counts read first, or return whatever they hold before they end.
 */
using System.Linq;
using System.Windows.Forms;
using ThunderboltDriverAssistant;
using ThunderboltStubs;
using ThunderboltUwdProxy;
using Xunit;

public class DriverAssistantTests
{
    static SimulatedHostController Host => SimulatedDevices.Find<SimulatedHostController>();

    static ThunderboltDriverProxy Proxy() => new ThunderboltDriverProxy(DeviceLayerTests.HostAdapter());

    [Fact]
    public void DeviceInfoShowsTheDriversValues()
    {
        var info = Proxy().GetHostControllerInfo();
        Assert.Equal("Simulated Thunderbolt Host Controller", info.hostControllerName);
        Assert.Equal("1234", info.hostControllerDeviceId.Value.ToString("X"));
        // The simulated reply carries 1 for this field while no RTD3 resource is held and 0
        // otherwise; a held resource gives D0, as the button test checks.
        Assert.Equal(Rtd3State.RTD3, info.RTD3State.Value);
        Assert.Equal(SecurityLevel.UserAuthorization, info.securityLevel);
        Assert.True(info.autoConnectEnabled && info.kernelDmaProtectionEnabled && info.kernelDmaProtectionInfoValid);
        // The call itself holds the one open handle.
        Assert.Equal(1u, info.numOpenedDriverHandles);
    }

    [Fact]
    public void SnapshotAndPowerCycleReachTheDriver()
    {
        var proxy = Proxy();
        // The counts are read first because the shared controller keeps them from earlier tests.
        int snapshots = Host.SnapshotCount, cycles = Host.PowerCycleCount;
        Assert.True(proxy.Snapshot());
        ulong id = 0;
        Assert.True(proxy.GetRtd3PowerResource(ref id));
        Assert.True(proxy.RunPowerCycle());
        Assert.Equal((snapshots + 1, cycles + 1), (Host.SnapshotCount, Host.PowerCycleCount));
        // The power cycle let go of the resource.
        Assert.False(proxy.ReturnRtd3PowerResource(id));
    }

    [Fact]
    public void Rtd3ButtonHoldsAndReturnsTheResource()
    {
        using (var form = new MainForm())
        {
            form.Show();
            // Host Routers > Connect, as a user picks it.
            var devices = (ToolStripMenuItem)form.MainMenuStrip.Items.Find("devicesToolStripMenuItem", false).Single();
            devices.DropDownItems.Cast<ToolStripItem>().Single(item => item.Text.StartsWith("Connect ")).PerformClick();
            var button = (Button)form.Controls.Find("rtd3Button", true).Single();
            // Nothing is held after connecting, so the button offers Disable RTD3. A click gets a
            // resource and flips the label, and a second click returns the resource.
            Assert.Equal("Disable RTD3", button.Text);
            button.PerformClick();
            Assert.Equal("Enable RTD3", button.Text);
            Assert.Single(Host.HeldRtd3Resources);
            Assert.Equal(Rtd3State.D0, Proxy().GetHostControllerInfo().RTD3State.Value);
            button.PerformClick();
            Assert.Equal("Disable RTD3", button.Text);
            Assert.Empty(Host.HeldRtd3Resources);
            form.Disconnect();
        }
    }

    [Fact]
    public void AResourceThePowerCycleLetGoOfDoesNotStopTheNextConnection()
    {
        using (var form = new MainForm())
        {
            form.Show();
            var devices = (ToolStripMenuItem)form.MainMenuStrip.Items.Find("devicesToolStripMenuItem", false).Single();
            ToolStripItem Item(string text) => devices.DropDownItems.Cast<ToolStripItem>().Single(item => item.Text.StartsWith(text));
            Item("Connect ").PerformClick();
            var button = (Button)form.Controls.Find("rtd3Button", true).Single();
            button.PerformClick();
            // A separate proxy power-cycles the controller, which clears the resource the form
            // holds.
            Assert.True(Proxy().RunPowerCycle());
            // The return fails at Disconnect; the next connection starts with nothing held.
            Item("Disconnect").PerformClick();
            Item("Connect ").PerformClick();
            // The label reads Disable RTD3 again, so the form did not carry the lost resource over
            // Disconnect, and the new get and return both succeed.
            Assert.Equal("Disable RTD3", button.Text);
            button.PerformClick();
            Assert.Single(Host.HeldRtd3Resources);
            button.PerformClick();
            Assert.Empty(Host.HeldRtd3Resources);
            form.Disconnect();
        }
    }

    [Fact]
    public void Rtd3ResourceIsReturnedOnlyWithTheIdIssued()
    {
        var proxy = Proxy();
        ulong first = 0, second = 0;
        Assert.True(proxy.GetRtd3PowerResource(ref first));
        Assert.True(proxy.GetRtd3PowerResource(ref second));
        // Ids come from one counter that is incremented before each grant, so two grants never
        // share an id.
        Assert.NotEqual(first, second);
        Assert.False(proxy.ReturnRtd3PowerResource(second + 100));
        Assert.True(proxy.ReturnRtd3PowerResource(first));
        // Returning an id removes it from the held set, so returning it again fails, as the
        // never-issued second + 100 did.
        Assert.False(proxy.ReturnRtd3PowerResource(first));
        Assert.True(proxy.ReturnRtd3PowerResource(second));
    }

    [Fact]
    public void EndPointsListBothDevicesWithTheirOwnIdentities()
    {
        var proxy = Proxy();
        var nodes = proxy.GetTopology().endPoints.Select(node => new TopologyNodeReflection(node, proxy)).ToList();
        // Each node prints as its vendor and model followed by its route as dash-separated hex
        // bytes.
        Assert.Equal(new[] { "Simulated Vendor Dock [01-00-00-00-00-00-00-00]", "Simulated Vendor Storage [01-03-00-00-00-00-00-00]" },
                     nodes.Select(node => node.ToString()));
        var storage = nodes[1].ToEndPointInfo();
        // The storage end point has index 1, so the simulated topology gives it NVM version "20.2"
        // and its own model id 0x0b02.
        Assert.Equal(("Storage", (ushort)0x0b02, "20.2", EndPointState.Tunneled), (storage.modelName, storage.modelId, storage.nvmVersion, storage.state));
        // Byte i of a unique id is 0xA0 + route[i % 8] + i, and the two routes differ at byte 1 (0
        // against 3), so the ids differ.
        Assert.NotEqual(nodes[0].ToEndPointInfo().uniqueID.ToString(), storage.uniqueID.ToString());
        Assert.Equal(16, storage.uniqueID.Value.Length);
    }

    [Fact]
    public void NvmAndDromReadsReturnTheBytesAtTheOffsetOfTheRouterAsked()
    {
        var proxy = Proxy();
        var nodes = proxy.GetTopology().endPoints.Select(node => new TopologyNodeReflection(node, proxy)).ToList();
        // An NVM byte at address a is a*7 + route[0]*0x10 + route[1], cut to 8 bits. For route 1,3
        // at 0x10 that gives 0x70 + 0x13 = 0x83, and at 0x11 it gives 0x77 + 0x13 = 0x8A.
        Assert.Equal("83-8A-91-98", System.BitConverter.ToString(nodes[1].ReadNvm(0x10, 4)));
        // Route 1,0 gives 0x70 + 0x10 = 0x80, then 0x77 + 0x10 = 0x87.
        Assert.Equal("80-87", System.BitConverter.ToString(nodes[0].ReadNvm(0x10, 2)));
        // A DROM byte is 0xD0 ^ a ^ (route[1] << 4). With route[1] = 3 that base is 0xE0, and XOR
        // with 2 and 3 gives E2 and E3.
        Assert.Equal("E2-E3", System.BitConverter.ToString(nodes[1].ReadNvmDrom(2, 2)));
        // A large read grows the reply buffer; one past the end of the NVM is refused.
        Assert.Equal(5000, nodes[0].ReadNvm(0, 5000).Length);
        // Offset 0xFF plus 2 bytes ends at 0x101, past the 0x100-byte DROM, so the controller
        // refuses the request and the read gives null.
        Assert.Null(nodes[0].ReadNvmDrom(SimulatedHostController.DromSize - 1, 2));
        // No end point has route 9,9, so the controller refuses the request.
        Assert.Null(proxy.ReadNvm(new RouteString(new byte[] { 9, 9, 0, 0, 0, 0, 0, 0 }), 0, 4));
    }

    [Fact]
    public void OffsetsAndLengthsParseAsDecimalOrHex()
    {
        // Decimal text needs no prefix and hex needs 0x or 0X. Hex digits without the prefix, a
        // bare prefix and empty text all fail.
        Assert.True(Utils.ParseNumericTextDecimalHex("16", out long value) && value == 16);
        Assert.True(Utils.ParseNumericTextDecimalHex("0x1F", out value) && value == 31);
        Assert.True(Utils.ParseNumericTextDecimalHex("0X10", out value) && value == 16);
        Assert.False(Utils.ParseNumericTextDecimalHex("1F", out value));
        Assert.False(Utils.ParseNumericTextDecimalHex("0x", out value));
        Assert.False(Utils.ParseNumericTextDecimalHex("", out value));
        var keyPress = new KeyPressEventArgs('g');
        // Handled set to true drops the key: g is neither a decimal nor a hex character, while x
        // is let through because the 0x prefix needs it.
        Utils.NumericTextBox_KeyPressDecimalHex(null, keyPress);
        Assert.True(keyPress.Handled);
        keyPress = new KeyPressEventArgs('x');
        Utils.NumericTextBox_KeyPressDecimalHex(null, keyPress);
        Assert.False(keyPress.Handled);
    }

    [Fact]
    public void EveryCallFailsCleanlyOnceTheControllerIsGone()
    {
        // The proxy is made while the controller is present. After Unplug each call gives null or
        // false rather than throwing, and the adapter keeps no open reference.
        var proxy = Proxy();
        SimulatedDevices.Unplug(Host);
        try
        {
            ulong id = 0;
            Assert.Null(proxy.GetHostControllerInfo());
            Assert.Null(proxy.GetTopology());
            Assert.False(proxy.Snapshot());
            Assert.False(proxy.RunPowerCycle());
            Assert.False(proxy.GetRtd3PowerResource(ref id));
            Assert.Null(proxy.ReadNvm(new RouteString(new byte[8]), 0, 1));
            Assert.Equal(0, proxy.GetAdapter().GetRefCount());
        }
        finally
        {
            SimulatedDevices.PlugDefaultDevices();
        }
    }
}
