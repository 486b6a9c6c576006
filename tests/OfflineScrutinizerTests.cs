/*
 * Exercises the offline dump viewer from file to screen. DumpXmlFileParser reads an XML dump into
 * a WindbgItem root. WindbgItemsReflectionNodesFactory turns that root into a tree of
 * WindbgItemReflectionNode objects, and a node's GetControl builds the panel for a selected node.
 * The tests check tree labels, the selection text, the parser's error strings, and which node
 * builder the factory picks for each item type.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using OfflineScrutinizer;
using Xunit;

public class OfflineScrutinizerTests
{
    /// <summary>
    /// Resolved against the test assembly's base directory, not the working directory, so the
    /// sample must sit in a data folder beside the built tests.
    /// </summary>
    static string Sample => Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "data", "sample_dump.xml");

    /// <summary>
    /// Asserting the parse result first makes a missing or broken sample fail here, rather than as
    /// a null Root inside CreateNode.
    /// </summary>
    static WindbgItemReflectionNode OpenSample()
    {
        var parser = new DumpXmlFileParser();
        Assert.Equal("Success", parser.ParseXmlFile(Sample));
        return new WindbgItemsReflectionNodesFactory().CreateNode(parser.Root);
    }

    [Fact]
    public void OpeningTheSampleShowsTheTreeLabelledByNameMembers()
    {
        var root = OpenSample();
        // TreeObject labelled by m_name, ISerializable by m_description, plain items by "name = value".
        Assert.Equal("HostController", root.Text);
        // Children keep member order; the tests below reach m_ports and the statistics item by
        // positions 2 and 3.
        Assert.Equal(new[] { "m_name = HostController", "m_state = Running", "m_ports", "Interrupt statistics" },
            root.Nodes.Cast<TreeNode>().Select(n => n.Text));
        var ports = root.Nodes[2].Nodes.Cast<TreeNode>().Select(n => n.Text);
        // A TreeObject without an m_name member keeps its own text.
        Assert.Equal(new[] { "Lane Adapter 1", "Port1" }, ports);
    }

    [Fact]
    public void SelectingANodeShowsItsLabelAndDirectChildren()
    {
        var statistics = (WindbgItemReflectionNode)OpenSample().Nodes[3];
        var control = (WindbgItemUserControl)statistics.GetControl();
        var text = control.MainPanel.Controls.OfType<TextBox>().Single().Text;
        // Shows the node label, then one name = value line per direct child, joined with CRLF;
        // grandchildren are not listed.
        Assert.Equal("Interrupt statistics\r\nm_description = Interrupt statistics\r\nm_count = 42", text);
    }

    [Fact]
    public void ParserReportsMissingAndMalformedFiles()
    {
        var parser = new DumpXmlFileParser();
        Assert.Equal("Filename is NULL", parser.ParseXmlFile(""));
        // Failures come back as text naming the exception type, so callers compare strings instead
        // of catching.
        Assert.Contains("FileNotFoundException", parser.ParseXmlFile(Path.Combine(Path.GetTempPath(), "no-such-dump.xml")));
        string broken = Path.GetTempFileName();
        // The root element is never closed, so the XML is malformed.
        File.WriteAllText(broken, "<WindbgItem><m_name>x</m_name>");
        Assert.NotEqual("Success", parser.ParseXmlFile(broken));
        Assert.Null(parser.Root);
    }

    [Fact]
    public void FactoryDispatchesOnTypeAndBuiltInsComeFirst()
    {
        var item = new WindbgItem { m_name = "obj", m_type = "TreeObject", members = new System.Collections.Generic.List<WindbgItem>
            { new WindbgItem { m_name = "m_name", m_value = "Named", members = new System.Collections.Generic.List<WindbgItem>() } } };
        var factory = new WindbgItemsReflectionNodesFactory();
        // The added factory claims only the Custom type, so a TreeObject still goes to the
        // built-in handler, which labels it by its m_name member.
        factory.AddFactory(new OtherTreeObjectFactory());
        Assert.Equal("Named", factory.CreateNode(item).Text);
        item.m_type = "Custom";
        Assert.Equal("custom obj", factory.CreateNode(item).Text);
        // A null type matches no factory and falls back to a plain node labelled by the item's own
        // name.
        item.m_type = null;
        Assert.Equal("obj", factory.CreateNode(item).Text);
    }

    /// <summary>
    /// Builds the default node and prefixes its text, so the label shows which factory handled the
    /// item.
    /// </summary>
    class OtherTreeObjectFactory : OfflineScrutinizer.ReflectionNodes.IWindbgItemsReflectionNodeFactory
    {
        public string Type => "Custom";
        public WindbgItemReflectionNode CreateNode(WindbgItem item, WindbgItemsReflectionNodesFactory nodesFactory)
        {
            var node = new WindbgItemReflectionNode(item, nodesFactory);
            node.Text = "custom " + node.Text;
            return node;
        }
    }
}
