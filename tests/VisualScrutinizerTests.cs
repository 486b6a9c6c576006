/*
 * Drives the scrutinizer's device and view classes directly, with no main form. ApplicationContext
 * finds and connects simulated adapters, and ScrutinizableDevice hands out object info reflections
 * and capabilities. The list, info and tree user controls are driven by finding their named
 * controls and clicking tool strip items. The static constructor seeds the Settings entries the
 * controls read, and all tests share the static Colors, Fonts and SaveFolder. Tests that alter
 * simulated devices or settings put them back, because other tests expect the defaults. The
 * helpers are internal so the stand-alone tests can reuse them.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ThunderboltStubs;
using ThunderboltVisualScrutinizer;
using Xunit;
using Settings = ThunderboltVisualScrutinizer.Properties.Settings;

/// <summary>
/// The scrutinizer's access check refuses every password, so these tests start behind it, from
/// the classes MainForm creates once it has passed.
/// </summary>
public class VisualScrutinizerTests
{
    /// <summary>
    /// The GUID gives each run its own folder, so Single over saved files is not confused by files
    /// from earlier runs.
    /// </summary>
    internal static readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "scrutinizer-tests-" + Guid.NewGuid());

    internal static ColorSelector Colors = new ColorSelector(SystemColors.Window, SystemColors.MenuText);
    /// <summary>
    /// Shared by every test, so a font change stays visible to other tests until
    /// RestoreSettingsToDefault runs.
    /// </summary>
    internal static FontSelector Fonts = new FontSelector();

    /// <summary>
    /// A static constructor runs before any member of the class is used, so every control created
    /// by these tests finds these settings present. SaveFilePath points the save buttons at the
    /// per-run folder.
    /// </summary>
    static VisualScrutinizerTests()
    {
        // As MainForm.InitSettings does.
        Settings.Default["ObjectInfoFont"] = Control.DefaultFont;
        Settings.Default["MainViewFont"] = Control.DefaultFont;
        Settings.Default["SaveFilePath"] = SaveFolder;
    }

    /// <summary>
    /// Tool strip items are not Controls, so Controls.Find never returns them. When no child
    /// control of that name is a T, the items of every ToolStrip below the parent are searched. The
    /// result is null if neither search matches.
    /// </summary>
    internal static T Find<T>(Control parent, string name) where T : class =>
        parent.Controls.Find(name, true).FirstOrDefault() as T
        ?? Descendants(parent).OfType<ToolStrip>().SelectMany(strip => strip.Items.Find(name, true)).FirstOrDefault() as T;

    /// <summary>
    /// Yields the control itself, then all its descendants depth first.
    /// </summary>
    static System.Collections.Generic.IEnumerable<Control> Descendants(Control control) =>
        new[] { control }.Concat(control.Controls.OfType<Control>().SelectMany(Descendants));

    /// <summary>
    /// The counter after "key: " in an object info text.
    /// </summary>
    internal static ulong Count(string text, string key) =>
        ulong.Parse(System.Text.RegularExpressions.Regex.Match(text, key + ": (\\d+)").Groups[1].Value);

    /// <summary>
    /// If no item has that name, Find returns null and the call throws, so a renamed button fails
    /// the test at the click.
    /// </summary>
    internal static void Click(Control parent, string name) => Find<ToolStripItem>(parent, name).PerformClick();

    /// <summary>
    /// A refused connection fails the test here, not later through a null device.
    /// </summary>
    internal static ScrutinizableDevice Connect(ThunderboltVisualScrutinizer.ApplicationContext context, TbtDeviceAdapter.IDeviceAdapter adapter)
    {
        Assert.True(context.Connect(adapter));
        return context.GetScrutinizableDevice();
    }

    [Fact]
    public void PasswordFormAcceptsNoPassword()
    {
        Assert.False(new ScrutinizerPasswordForm().IsPasswordValid());
    }

    [Fact]
    public void OneCentralDeviceConnectsWithItsObjectTreeAndDisconnects()
    {
        var context = new ThunderboltVisualScrutinizer.ApplicationContext();
        var central = context.GetCentralScrutinizerDevices();
        // By default there is exactly one central device, named after its driver.
        Assert.Equal(new[] { "Scrutinizable Device (SimulatedThunderboltDriver)" }, central.Select(a => a.GetFullName()));
        Assert.Contains(context.GetStandAloneDevices(), a => a.GetFullName() == "Simulated Scrutinizer Control Device (Root)");

        var device = Connect(context, central[0]);
        // A second Connect while a device is connected returns false.
        Assert.False(context.Connect(central[0]));
        // Central devices report both capabilities, object info reflections first.
        Assert.Equal(new[] { IScrutinizableTypes.ObjectInfoReflections, IScrutinizableTypes.ObjectsTree }, device.GetCapabilities().ToArray());
        Assert.True(context.Disconnect());
        // Disconnect clears both the active adapter and the scrutinizable device.
        Assert.Null(context.GetActiveAdapter());
        Assert.Null(context.GetScrutinizableDevice());
    }

    [Fact]
    public void ObjectInfoListSortsFiltersAndShowsTheSelectedInfo()
    {
        var context = new ThunderboltVisualScrutinizer.ApplicationContext();
        var panel = new Panel();
        var list = new ObjectInfosListControl(Connect(context, context.GetCentralScrutinizerDevices()[0]), Colors, Fonts,
                                              new ObjectInfoPanelWrapper(Colors, Fonts, panel));
        var listBox = Find<ListBox>(list, "objectReflectionsListBox");
        string[] Names() => listBox.Items.Cast<ObjectInfoReflection>().Select(r => r.ToString()).ToArray();

        // The default order is importance order, which puts the statistics info between the two
        // ports.
        Assert.Equal(new[] { "Port A link", "SimulatedThunderboltDriver statistics", "Port B link" }, Names());
        Click(list, "sortByNameAscendingToolStripButton");
        Assert.Equal(new[] { "Port A link", "Port B link", "SimulatedThunderboltDriver statistics" }, Names());
        Click(list, "sortByNameDescendingToolStripButton");
        Assert.Equal(new[] { "SimulatedThunderboltDriver statistics", "Port B link", "Port A link" }, Names());
        // Lowercase port matches both Port entries, so the filter ignores case; the sort click
        // re-lists in importance order with the filter applied.
        Find<ToolStripTextBox>(list, "filterToolStripTextBox").Text = "port";
        Click(list, "sortByImportanceToolStripButton");
        Assert.Equal(new[] { "Port A link", "Port B link" }, Names());
        Click(list, "clearFilterToolStripButton");
        Assert.Equal(3, Names().Length);

        // After the filter is cleared, index 1 is the statistics info. Selecting it puts exactly
        // one info control into the panel and makes the panel visible.
        listBox.SelectedIndex = 1;
        var info = panel.Controls.OfType<ObjectInfoUserControl>().Single();
        Assert.True(panel.Visible);
        // The title is the info name followed by its driver name in brackets.
        Assert.Equal("SimulatedThunderboltDriver statistics [SimulatedThunderboltDriver]", info.Text);
        Assert.Equal(new[] { "SimulatedThunderboltDriver statistics", "Reads" }, Find<TextBox>(info, "objectInfoTextBox").Lines.Take(2).Select(line => line.Split(':')[0]));
        context.Disconnect();
    }

    [Fact]
    public void ObjectInfoRefreshesResetsAutoRefreshesSavesAndPopsOut()
    {
        var context = new ThunderboltVisualScrutinizer.ApplicationContext();
        var device = Connect(context, context.GetCentralScrutinizerDevices()[0]);
        var portA = device.GetObjectInfoReflections().Single(r => r.ToString() == "Port A link");
        var info = new ObjectInfoUserControl(portA, Colors, Fonts, true);
        var text = Find<TextBox>(info, "objectInfoTextBox");
        // Lane sub-infos are shown by default.
        Assert.Contains("Port A lane 1", text.Text);
        // The starting value is read from the text, so no fixed counter is assumed. Each refresh
        // adds one read, for example 4 becomes 5.
        ulong reads = Count(text.Text, "Reads");
        Click(info, "toolStripRefreshButton");
        Assert.Equal(new[] { "Port A link", "Reads: " + (reads + 1) }, text.Lines.Take(2));

        // Reset with sub-infos clears the counters of the info and its lanes.
        Click(info, "toolStripResetButton");
        // Each read adds 3 Events. Resetting the info and both lanes and then reading once leaves
        // all three Events lines at 3.
        Assert.Equal(3, text.Lines.Count(line => line == "Events: 3"));
        Find<CheckBox>(info, "resetSubInfosCheckBox").Checked = false;
        Click(info, "toolStripResetButton");
        // With sub-info reset off, only the info goes back to 0 and reads as 3; the lanes go on
        // from 3 to 6.
        Assert.Equal(new ulong[] { 3, 6, 6 }, text.Lines.Where(line => line.StartsWith("Events")).Select(line => Count(line, "Events")));
        // Unchecking the box re-reads the info without its lanes.
        Find<CheckBox>(info, "showSubInfosCheckBox").Checked = false;
        Assert.DoesNotContain("lane", text.Text);

        var autoRefresh = Find<ToolStripItem>(info, "toolStripAutoRefreshButton");
        // The button toggles its own text. Clicking twice leaves auto refresh stopped before the
        // test moves on.
        autoRefresh.PerformClick();
        Assert.Equal("Stop Auto Refresh", autoRefresh.Text);
        autoRefresh.PerformClick();
        Assert.Equal("Start Auto Refresh", autoRefresh.Text);

        Directory.CreateDirectory(SaveFolder);
        // Writes into Settings SaveFilePath, the per-run folder. Its only file at this point is
        // this one; subfolders are not counted by GetFiles.
        Click(info, "saveViewToolStripButton");
        var saved = Directory.GetFiles(SaveFolder).Single();
        // The file name repeats SimulatedThunderboltDriver twice before the info name, and more
        // text follows a space.
        Assert.StartsWith("SimulatedThunderboltDriver SimulatedThunderboltDriver Port A link ", Path.GetFileName(saved));
        Assert.Contains("Reads:", File.ReadAllText(saved));

        // Popping out opens an ObjectInfoContainerForm whose own pop-up button is hidden. Closing
        // it keeps OpenForms clear for later tests.
        Click(info, "popupToolStripButton");
        var popUp = Application.OpenForms.OfType<ObjectInfoContainerForm>().Single();
        Assert.False(Find<ToolStripItem>(popUp, "popupToolStripButton").Visible);
        popUp.Close();
        context.Disconnect();
    }

    [Fact]
    public void SaveAllViewsWritesOneFilePerDriverInImportanceOrder()
    {
        var context = new ThunderboltVisualScrutinizer.ApplicationContext();
        var device = Connect(context, context.GetCentralScrutinizerDevices()[0]);
        var folder = Path.Combine(SaveFolder, "all");
        Directory.CreateDirectory(folder);
        // All infos of the single central driver go into one file.
        device.SaveAllViews(folder);
        var text = File.ReadAllText(Directory.GetFiles(folder).Single());
        // Infos are written in importance order: Port A link, then statistics, then Port B link.
        Assert.True(text.IndexOf("Port A link\r\n") < text.IndexOf("SimulatedThunderboltDriver statistics\r\n") && text.IndexOf("SimulatedThunderboltDriver statistics\r\n") < text.IndexOf("Port B link\r\n"));
        context.Disconnect();
    }

    [Fact]
    public void ObjectTreeViewFiltersSortsExpandsAndShowsSelection()
    {
        var context = new ThunderboltVisualScrutinizer.ApplicationContext();
        var panel = new Panel();
        var tree = new ObjectsTreeUserControl(Connect(context, context.GetCentralScrutinizerDevices()[0]), Colors, Fonts,
                                              new ObjectInfoPanelWrapper(Colors, Fonts, panel));
        var treeView = Find<TreeView>(tree, "treeView");
        // Node texts carry a bracketed kind prefix such as Object, Info or SubInfo.
        string[] Top() => treeView.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();

        Assert.Equal("[Object] SimulatedThunderboltDriver controller", treeView.Nodes[0].Text);
        Assert.Equal("[Info] SimulatedThunderboltDriver statistics", Top()[0]);
        Click(tree, "sortByNameAscendingToolStripButton");
        Assert.Equal(new[] { "[Object] Port A", "[Object] Port B", "[Info] SimulatedThunderboltDriver statistics" }, Top());
        var view = Find<ToolStripComboBox>(tree, "ViewComboBox");
        // Index 1 shows objects only, so the statistics info leaves the list and Port A has no
        // children left.
        view.SelectedIndex = 1;
        Assert.Equal(new[] { "[Object] Port A", "[Object] Port B" }, Top());
        Assert.Empty(treeView.Nodes[0].Nodes[0].Nodes);
        // Index 2 shows everything, including the lane sub-infos under Port A's link info.
        view.SelectedIndex = 2;
        Assert.Equal(new[] { "[Object] Port A", "[Object] Port B", "[Info] SimulatedThunderboltDriver statistics" }, Top());
        Assert.Equal(new[] { "[SubInfo] Port A lane 0", "[SubInfo] Port A lane 1" },
                     treeView.Nodes[0].Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));

        // Expand all reaches the deepest level, and collapse all closes Port A again.
        Click(tree, "expandAllToolStripButton");
        Assert.True(treeView.Nodes[0].Nodes[0].Nodes[0].IsExpanded);
        Click(tree, "collapseAllToolStripButton");
        Assert.False(treeView.Nodes[0].Nodes[0].IsExpanded);

        ((ObjectTreeNodeTreeViewNodeContainer)treeView.Nodes[0].Nodes[0].Nodes[0].Nodes[1]).OnSelection();
        // Selecting a lane node fills the shared panel with that lane's info, whose first line is
        // its name.
        Assert.Equal("Port A lane 1", Find<TextBox>(panel, "objectInfoTextBox").Lines[0]);
        context.Disconnect();
    }

    [Fact]
    public void UnpluggingTheConnectedDeviceRaisesDeviceRemoved()
    {
        var context = new ThunderboltVisualScrutinizer.ApplicationContext();
        var adapter = context.GetCentralScrutinizerDevices()[0];
        Connect(context, adapter);
        bool removed = false;
        // Unplug raises DeviceRemoved before it returns, as the assertion right after it shows.
        adapter.DeviceRemoved += (sender, e) => removed = true;
        try
        {
            SimulatedDevices.Unplug(SimulatedDevices.Find<SimulatedHostController>());
            Assert.True(removed);
            // Disconnect still succeeds after the connected device is gone.
            Assert.True(context.Disconnect());
        }
        finally
        {
            // Restores the default simulated devices even when an assertion fails, since other
            // tests look up the host controller and central device.
            SimulatedDevices.PlugDefaultDevices();
        }
    }

    [Fact]
    public void FontsAndSaveFolderGoBackToTheirDefaults()
    {
        Font changed = null;
        Fonts.MainViewFontChanged += (sender, font) => changed = font;
        var big = new Font(FontFamily.GenericMonospace, 20);
        // SetMainViewFont raises MainViewFontChanged with the same Font object and stores it in
        // Settings.
        Fonts.SetMainViewFont(big);
        Assert.Same(big, changed);
        Assert.Same(big, Settings.Default["MainViewFont"]);
        // Both fonts return to Control.DefaultFont, and SaveFilePath goes back to its default too.
        // The next line therefore points it at the per-run folder again for later tests.
        Fonts.RestoreSettingsToDefault();
        Assert.Same(Control.DefaultFont, Fonts.GetMainViewFont());
        Assert.Same(Control.DefaultFont, Fonts.GetObjectInfoFont());
        Settings.Default["SaveFilePath"] = SaveFolder;
    }

    [Fact]
    public void DescriptionsNeedARouteOfTwoTextFormatsAndAnImportance()
    {
        // Route [1,5] yields unique id 5, and of the formats Binary and Text only Text is kept.
        var valid = new ObjectInfoDescription("[1,5] [Description: Counters] [Serialized As: Binary,Text] [Importance: 7]");
        Assert.True(valid.m_isValid);
        Assert.Equal(("Counters", 5ul, 7u), (valid.m_name, valid.m_uniqueId, valid.m_importance));
        Assert.Equal(new[] { drivers_debug_api.SerializationType.Text }, valid.m_supportedFormats.ToArray());
        // A line the description rejects, or fails to parse, makes no reflection.
        var factory = new ObjectInfoReflectionFactory(0, "driver", "location", new DebugIoctlsFactory_1_0(null));
        Assert.NotNull(factory.Create("[1,5] [Description: Counters] [Serialized As: Text] [Importance: 7]"));
        // A one-number route, a missing importance, a missing description or an empty line each
        // make Create return null.
        Assert.Null(factory.Create("[5] [Description: Counters] [Serialized As: Text] [Importance: 7]"));
        Assert.Null(factory.Create("[1,5] [Description: Counters] [Serialized As: Text]"));
        Assert.Null(factory.Create("[1,5] [Serialized As: Text] [Importance: 7]"));
        Assert.Null(factory.Create(""));
        // When nothing lies between the start marker and the closing bracket, the result is empty
        // text.
        Assert.Equal("", Utils.FindSubString("[Description: ]", "Description: ", "]"));
    }

    [Fact]
    public void MoreLinksThanTheFirstBufferHoldsAreAskedForAgain()
    {
        var central = SimulatedDevices.Find<SimulatedScrutinizerControlDevice>();
        var links = central.Links.ToList();
        // Six more links make seven in all, more than the first reply buffer holds, so the list
        // has to be requested again.
        for (int i = 0; i < 6; i++)
            central.Links.Add(new System.Collections.Generic.KeyValuePair<string, string>("SimulatedLink" + i, "Driver" + i));
        try
        {
            var devices = new ThunderboltVisualScrutinizer.ApplicationContext().GetCentralScrutinizerDevices();
            Assert.Equal(7, devices.Count);
            Assert.Equal("Scrutinizable Device (Driver5)", devices[6].GetFullName());
        }
        finally
        {
            central.Links.Clear();
            // Puts back the copy of the original links, which the other tests expect.
            central.Links.AddRange(links);
        }
    }

    [Fact]
    public void AnInfoLongerThanTheReplyBufferIsReadWhole()
    {
        var context = new ThunderboltVisualScrutinizer.ApplicationContext();
        var device = Connect(context, context.GetStandAloneDevices().Single(a => a.GetDeviceLocation() == "Stand-alone 3"));
        var driver = SimulatedDevices.FindByPath(@"\\?\SimulatedScrutinizer#StandAlone#3#{dbc2dd04-77d0-457b-ad6d-78956bc6b5c7}");
        var info = ((SimulatedScrutinizableDriver)driver).Drivers[0].Objects.Single(o => o.Name == "Port B link");
        var reflection = device.GetObjectInfoReflections().Single(r => r.ToString() == "Port B link");
        string name = info.Name;
        // A 20000-character name makes this info longer than one reply buffer, yet the reply must
        // still begin with the whole name.
        info.Name = new string('x', 20000);
        try
        {
            Assert.StartsWith(info.Name + "\r\nReads: ", reflection.RetrieveInfo());
        }
        finally
        {
            info.Name = name;
            context.Disconnect();
        }
    }
}
