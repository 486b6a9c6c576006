/*
 * Tests the device layer against the simulated devices: adapter enumeration and lifetime, the
 * IOCTL wrapper's buffer growth, removal notification, and the driver API streams and IOCTL codes.
 * Adapter calls go through the stub NativeMethods into SimulatedDevices, so each expected value
 * follows from the simulated host controller's name, location, replies and open-handle count.
 * Tests that unplug the controller plug the defaults back in a finally block, because later tests
 * look it up again.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using tbt_drivers_api;
using TbtDeviceAdapter;
using ThunderboltDesktopDeviceAdapter;
using ThunderboltStubs;
using ThunderboltUwdProxy;
using Xunit;

// The simulated devices are shared, so tests touching them run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DeviceLayerTests
{
    /// <summary>
    /// Single makes the calling test fail unless exactly one device of the driver interface is
    /// present.
    /// </summary>
    internal static IDeviceAdapter HostAdapter() =>
        new DesktopDeviceAdaptersFactory(ThunderboltDriverProxy.ThunderboltDriverInterfaceGuid).GetDeviceAdapters("").Single();

    [Fact]
    public void FactoryEnumeratesPresentDevicesOfItsInterfaceOnly()
    {
        var adapter = HostAdapter();
        // The expected name is the stub's friendly name followed by its location in parentheses.
        Assert.Equal("Simulated Thunderbolt Host Controller (PCI bus 4, device 0, function 0)", adapter.GetFullName());
        var factory = new DesktopDeviceAdaptersFactory(ThunderboltDriverProxy.ThunderboltDriverInterfaceGuid);
        Assert.Single(factory.GetDeviceAdapters("HostController"));
        Assert.Empty(factory.GetDeviceAdapters("no such device"));
        Assert.Empty(new DesktopDeviceAdaptersFactory(Guid.NewGuid()).GetDeviceAdapters(""));
    }

    [Fact]
    public void OpenAndCloseAreCountedAndHoldOneHandle()
    {
        var host = SimulatedDevices.Find<SimulatedHostController>();
        var adapter = HostAdapter();
        Assert.Equal(IDeviceAdapter.ResultCodes.ResultCodesOk, adapter.Open());
        Assert.Equal(IDeviceAdapter.ResultCodes.ResultCodesOk, adapter.Open());
        // Two opens raise the count to 2 while the controller sees one handle, so the adapter
        // opens the device once and only counts the later opens.
        Assert.Equal(2, adapter.GetRefCount());
        Assert.Equal(1, SimulatedDevices.OpenHandleCount(host));
        adapter.Close();
        Assert.Equal(1, SimulatedDevices.OpenHandleCount(host));
        adapter.Close();
        // A close past zero leaves the count at 0, and the handle is released only when the count
        // reaches 0.
        adapter.Close();
        Assert.Equal(0, adapter.GetRefCount());
        Assert.Equal(0, SimulatedDevices.OpenHandleCount(host));

        var missing = new DesktopDeviceAdaptersFactory(Guid.Empty).CreateAdapter(@"\\.\NoSuchDevice", "none", "nowhere");
        Assert.Equal(IDeviceAdapter.ResultCodes.ResultCodesOpenFailed, missing.Open());
        // 2 is the Win32 ERROR_FILE_NOT_FOUND, which the stub CreateFile sets when no simulated
        // device answers the path.
        Assert.Equal(2, missing.GetLastError());
        Assert.Equal(0, missing.GetRefCount());
    }

    [Fact]
    public void DeserializableIoctlGrowsItsBufferOnlyWithinItsRetries()
    {
        var adapter = HostAdapter();
        adapter.Open();
        IDriverApiData info = new tbt_drivers_api_7_14.DeviceInfo();
        // A 16-byte buffer is much smaller than the device info reply, and two retries do not grow
        // it enough, so the insufficient-buffer error from the simulated Reply is what remains.
        Assert.False(new DeserializableIoctl(adapter, ThunderboltDriverProxy.IOCTL_GET_DEVICE_INFO, 16).Retrieve(ref info, 2));
        Assert.Equal((int)DeviceAdapter.Error.ERROR_INSUFFICIENT_BUFFER, adapter.GetLastError());
        Assert.True(new DeserializableIoctl(adapter, ThunderboltDriverProxy.IOCTL_GET_DEVICE_INFO, 16).Retrieve(ref info));
        Assert.Equal("Simulated Thunderbolt Host Controller", ((tbt_drivers_api_7_14.DeviceInfo)info).m_hostControllerName);
        adapter.Close();
    }

    [Fact]
    public void UnpluggingADeviceRaisesDeviceRemovedAndItsCallsFail()
    {
        var host = SimulatedDevices.Find<SimulatedHostController>();
        var adapter = HostAdapter();
        int removed = 0;
        adapter.DeviceRemoved += (sender, e) => removed++;
        try
        {
            SimulatedDevices.Unplug(host);
            // The count is checked right after Unplug, so the removal callback must run before
            // Unplug returns.
            Assert.Equal(1, removed);
            Assert.Equal(IDeviceAdapter.ResultCodes.ResultCodesOpenFailed, adapter.Open());
            Assert.Empty(new DesktopDeviceAdaptersFactory(ThunderboltDriverProxy.ThunderboltDriverInterfaceGuid).GetDeviceAdapters(""));
        }
        finally
        {
            adapter.Dispose();
            SimulatedDevices.PlugDefaultDevices();
        }
    }

    [Fact]
    public void StreamsWriteAndReadBackEveryFieldKind()
    {
        var buffer = new byte[200];
        var output = new DriverApiOutputStream(new MemoryStream(buffer));
        Assert.True(output.Write(true) & output.Write((byte)0xAB) & output.Write((ushort)0xBEEF) & output.Write(0xDEADBEEFu)
                    & output.Write(0x0102030405060708ul) & output.Write("Tbt ✓") & output.Write((string)null)
                    & output.WriteField(new byte[] { 1, 2, 3 }) & output.WriteField(new uint[] { 7, 0xFFFFFFFF }));
        // Little-endian, with 64-bit counts before strings and vectors.
        Assert.Equal(new byte[] { 1, 0xAB, 0xEF, 0xBE, 0xEF, 0xBE, 0xAD, 0xDE }, buffer.Take(8).ToArray());
        // The sizes are bool 1, byte 1, ushort 2, uint 4 and ulong 8. The five characters of "Tbt
        // ✓" take 8+10 at two bytes each. The null string takes 8 for its zero count, and the
        // vectors take 8+3 and 8+8, giving 69 in all.
        Assert.Equal(1 + 1 + 2 + 4 + 8 + (8 + 10) + 8 + (8 + 3) + (8 + 8), output.GetLength());

        var input = new DriverApiInputStream(new MemoryStream(buffer, 0, (int)output.GetLength()));
        bool flag = false; byte b = 0; ushort us = 0; uint ui = 0; ulong ul = 0;
        string text = null, empty = null; byte[] bytes = null; uint[] words = null;
        Assert.True(input.Read(ref flag) & input.Read(ref b) & input.Read(ref us) & input.Read(ref ui)
                    & input.Read(ref ul) & input.Read(ref text) & input.Read(ref empty) & input.ReadByteVector(ref bytes)
                    & input.ReadUintVector(ref words));
        Assert.True(flag);
        Assert.Equal((0xAB, (ushort)0xBEEF, 0xDEADBEEFu, 0x0102030405060708ul), (b, us, ui, ul));
        // The null string was written as a zero count and reads back as empty.
        Assert.Equal(("Tbt ✓", ""), (text, empty));
        Assert.Equal(new byte[] { 1, 2, 3 }, bytes);
        Assert.Equal(new uint[] { 7, 0xFFFFFFFF }, words);
        // Every written byte has been consumed, so one more read fails.
        Assert.False(input.Read(ref b));
    }

    [Fact]
    public void FullOutputAndShortInputRefuseWithoutMoving()
    {
        var output = new DriverApiOutputStream(new MemoryStream(new byte[10]));
        Assert.True(output.Write(1u));
        // After the uint only 6 of the 10 bytes are left. The ulong, the string with its 8-byte
        // count and the 11-byte vector are refused, and the ushort still fits. The total of 6
        // shows that the refused writes did not move the position.
        Assert.False(output.Write(2ul));
        Assert.False(output.Write("abc"));
        Assert.False(output.WriteField(new byte[3]));
        Assert.True(output.Write((ushort)3));
        Assert.Equal(6, output.GetLength());

        // A vector whose count runs past the data is refused, and so is a scalar past the end.
        var data = new byte[] { 5, 0, 0, 0, 0, 0, 0, 0, 1, 2 };
        byte[] vector = null;
        Assert.False(new DriverApiInputStream(new MemoryStream(data)).ReadByteVector(ref vector));
        // The count of 5 is followed by only 2 bytes. A refused read leaves its target as it was:
        // null here and "kept" below.
        Assert.Null(vector);
        string text = "kept";
        Assert.False(new DriverApiInputStream(new MemoryStream(data)).Read(ref text));
        Assert.Equal("kept", text);
        ulong value = 0;
        // Seven bytes cannot hold a ulong.
        Assert.False(new DriverApiInputStream(new MemoryStream(data, 0, 7)).Read(ref value));
    }

    [Fact]
    public void IoctlCodesAreComposedAsCtlCode()
    {
        // Device type 42, function 0x816 + index, buffered, with the access bits of each wrapper.
        Assert.Equal((42u << 16) | (1u << 14) | ((0x816u + 10) << 2), ThunderboltDriverProxy.IOCTL_GET_DEVICE_INFO.Code);
        Assert.Equal((42u << 16) | (2u << 14) | ((0x816u + 12) << 2), ThunderboltDriverProxy.IOCTL_SNAPSHOT.Code);
        Assert.Equal((42u << 16) | ((0x816u + 11) << 2), ThunderboltDriverProxy.IOCTL_GET_TOPOLOGY.Code);
    }
}
