/*
 * Reaches the stand-alone simulated devices through ApplicationContext and runs each one through
 * the full cycle. It connects, lists the object info reflections, reads and resets them, saves all
 * views, then disconnects. Two further tests build the version 2.0 and 1.0 ioctl factories
 * directly on an adapter. They check the session handshake, and which requests each version
 * offers.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ThunderboltStubs;
using ThunderboltVisualScrutinizer;
using Xunit;

/// <summary>
/// The stand-alone devices speak debug interfaces 1.0, 2.0 and 3.x; one does not answer the
/// version query. Each is reached as the Device menu's stand-alone list reaches it.
/// </summary>
public class StandAloneScrutinizerTests
{
    [Theory]
    [InlineData("Stand-alone 1", new[] { "SimulatedBusDriver", "SimulatedFunctionDriver" })]
    [InlineData("Stand-alone 2", new[] { "SimulatedUsbDriver", "SimulatedUsbFilterDriver" })]
    [InlineData("Stand-alone 3", new[] { "SimulatedDisplayDriver" })]
    [InlineData("Stand-alone 4", new[] { "SimulatedLegacyDriver" })]
    public void EachVersionListsReadsResetsAndSavesTheInfosOfEveryDriver(string location, string[] drivers)
    {
        var context = new ThunderboltVisualScrutinizer.ApplicationContext();
        // Single throws unless exactly one stand-alone adapter has this location.
        var adapter = context.GetStandAloneDevices().Single(a => a.GetDeviceLocation() == location);
        var device = VisualScrutinizerTests.Connect(context, adapter);
        // Stand-alone devices offer only object info reflections, no objects tree.
        Assert.Equal(new[] { IScrutinizableTypes.ObjectInfoReflections }, device.GetCapabilities().ToArray());

        var reflections = device.GetObjectInfoReflections();
        // Distinct keeps first-appearance order, so each InlineData list must follow the order the
        // device reports its drivers in.
        Assert.Equal(drivers, reflections.Select(r => r.m_driverName).Distinct());
        // Each driver contributes exactly one info ending in statistics, named after that driver.
        Assert.Equal(drivers.Select(d => d + " statistics"), reflections.Where(r => r.ToString().EndsWith("statistics")).Select(r => r.ToString()));

        foreach (var reflection in reflections.Where(r => r.ToString() == "Port B link"))
        {
            string first = reflection.RetrieveInfo();
            ulong events = VisualScrutinizerTests.Count(first, "Events");
            // Each read of Port B link raises Events by 3, for example 10 then 13. The base comes
            // from a first read, so counts left by earlier tests do not matter.
            Assert.Equal(events + 3, VisualScrutinizerTests.Count(reflection.RetrieveInfo(), "Events"));
            reflection.Reset(true);
            // After Reset(true) the counter starts from zero, and one read makes it 3. A read with
            // true contains no lane text.
            Assert.Equal(3ul, VisualScrutinizerTests.Count(reflection.RetrieveInfo(true), "Events"));
            Assert.DoesNotContain("lane", reflection.RetrieveInfo(true));
        }

        // Each location gets its own subfolder, so the theory cases do not see each other's files.
        var folder = Path.Combine(VisualScrutinizerTests.SaveFolder, location);
        Directory.CreateDirectory(folder);
        // Saved file names begin with the driver name followed by a space, which the next
        // assertion splits on.
        device.SaveAllViews(folder);
        // One file per driver, named after it, even within the same second.
        Assert.Equal(drivers.OrderBy(d => d), Directory.GetFiles(folder).Select(f => Path.GetFileName(f).Split(' ')[0]).OrderBy(n => n));
        // Every reference taken on the adapter while reading and saving must already be released,
        // before Disconnect.
        Assert.Equal(0, adapter.GetRefCount());
        Assert.True(context.Disconnect());
    }

    [Fact]
    public void RequestsCarryTheEnableTokenAndFailOnceDisabled()
    {
        var adapter = new ThunderboltVisualScrutinizer.ApplicationContext().GetStandAloneDevices().Single(a => a.GetDeviceLocation() == "Stand-alone 2");
        var driver = (SimulatedScrutinizableDriver)SimulatedDevices.FindByPath(@"\\?\SimulatedScrutinizer#StandAlone#2#{dbc2dd04-77d0-457b-ad6d-78956bc6b5c7}");
        int sessions = driver.Sessions.Count;
        // Built directly rather than through Connect, so Init and Uninit can each be checked
        // against the driver's session count.
        var factory = new DebugIoctlsFactory_2_0(adapter, new drivers_debug_api.SCRUTINIZER_VERSION { major = 2, minor = 0 });
        Assert.True(factory.Init());
        // The driver answered its session token times the application's 100.
        Assert.Equal(sessions + 1, driver.Sessions.Count);
        var route = new List<ulong> { 1, 3, 30 };
        // With a session open, argument 1 along route 1, 3, 30 returns data, while argument 2 on
        // the same route returns nothing.
        Assert.NotEmpty(factory.CreateGetObjectInfoIoctl(1).Get(route));
        Assert.Empty(factory.CreateGetObjectInfoIoctl(2).Get(route));
        // After Uninit the session is gone and requests return empty results instead of throwing.
        factory.Uninit();
        Assert.Equal(sessions, driver.Sessions.Count);
        Assert.Empty(factory.CreateGetObjectInfoIoctl(1).Get(route));
        Assert.Empty(factory.CreateGetObjectsInfoDescriptionIoctl(0).Get());
    }

    [Fact]
    public void Version1FactoryCountsTheDriversOnTheStack()
    {
        var adapter = new ThunderboltVisualScrutinizer.ApplicationContext().GetStandAloneDevices().Single(a => a.GetDeviceLocation() == "Stand-alone 1");
        // The 1.0 factory counts the two drivers of stand-alone 1 without any Init call. It offers
        // an events request, but returns null for the objects tree description request.
        var factory = new DebugIoctlsFactory_1_0(adapter);
        Assert.Equal(2u, factory.CreateGetNumDriversOnStackIoctl().Get());
        Assert.NotNull(factory.CreateGetEventsIoctl());
        Assert.Null(factory.CreateGetObjectsTreeDescriptionsIoctl());
    }
}
