/*
 * Exercises BTUtil's XML writing and reading, and XmlPropertiesFileParser. WriteXMLToFile is
 * expected to name its encoding in the declaration and to indent child elements by two spaces by
 * default. It must keep non-ASCII text in ISO-8859-1 output and leave no .tmp file next to the
 * target. The parser tests pin down defaults for missing paths, which spellings count as true, and
 * attribute reads over child elements. The last test shows that GetAppParamsParserInstance keeps
 * one shared instance, ignoring later folders, until ReleaseAppParamsParserInstance is called.
 */
using System.IO;
using System.Xml;
using calravia.common.utils;
using Xunit;

namespace GaldeTix.Tests
{
    public class XmlTests
    {
        private static XmlDocument NewDocument()
        {
            XmlDocument document = new XmlDocument();
            // "caffè" holds a non-ASCII character, so the Latin-1 file can be checked by reading
            // it back with code page 28591.
            document.LoadXml("<root><item>caffè</item><list><entry name=\"a\"/><!-- note --><entry/></list></root>");
            return document;
        }

        [Fact]
        public void WriteXMLToFileNamesItsEncodingAndCanStripTheIndent()
        {
            string folder = TestFolder.Create();
            string utf8 = Path.Combine(folder, "utf8.xml");
            string latin1 = Path.Combine(folder, "latin1.xml");

            BTUtil.WriteXMLToFile(NewDocument(), utf8);
            // The false argument turns indenting off. The call above uses the defaults, UTF-8 and
            // indented.
            BTUtil.WriteXMLToFile(NewDocument(), latin1, BTUtil.XMLSupportedEncoding.ISO_8859_1_Latin1Encoding, false);

            string[] indented = File.ReadAllLines(utf8);
            Assert.Contains("encoding=\"utf-8\"", indented[0]);
            Assert.Contains(indented, line => line.StartsWith("  <item>"));
            string[] flat = File.ReadAllLines(latin1, System.Text.Encoding.GetEncoding(28591));
            Assert.Contains("encoding=\"iso-8859-1\"", flat[0]);
            Assert.Contains("<item>caffè</item>", flat);
            Assert.DoesNotContain(flat, line => line.StartsWith(" "));
            // No latin1.xml.tmp may remain once writing has finished.
            Assert.False(File.Exists(latin1 + ".tmp"));

            Assert.Equal("caffè", BTUtil.GetStringValueFromXML(latin1, "root/item", "none"));
            Assert.Equal("none", BTUtil.GetStringValueFromXML(latin1, "root/missing", "none"));
            // A missing node and a missing file both return the given default.
            Assert.Equal("none", BTUtil.GetStringValueFromXML(Path.Combine(folder, "missing.xml"), "root/item", "none"));
        }

        [Fact]
        public void PropertiesParserReadsTypedValuesAndAttributes()
        {
            string path = Path.Combine(TestFolder.Create(), "props.xml");
            File.WriteAllText(path, "<p><name>value</name><t1>TRUE</t1><t2>1</t2><t3>yes</t3><n>42</n><bad>4x</bad>"
                + "<list><e id=\"a\" on=\"true\"/><!-- skipped --><e/><e id=\"c\" on=\"1\"/></list></p>");
            XmlPropertiesFileParser parser = new XmlPropertiesFileParser(path);

            Assert.Equal("value", parser.GetProperty("p/name"));
            Assert.Equal("def", parser.GetProperty("p/missing", "def"));
            // Without a default, a missing path throws NullReferenceException instead of returning
            // null.
            Assert.Throws<System.NullReferenceException>(() => parser.GetProperty("p/missing"));
            // TRUE in capitals and 1 read as true. "yes" and a missing node read as false.
            Assert.True(parser.GetBoolProperty("p/t1"));
            Assert.True(parser.GetBoolProperty("p/t2"));
            Assert.False(parser.GetBoolProperty("p/t3"));
            Assert.False(parser.GetBoolProperty("p/missing"));
            Assert.Equal(42, parser.GetIntProperty("p/n"));
            // "4x" does not parse, so the supplied 7 comes back. A missing node with no default
            // gives -1.
            Assert.Equal(7, parser.GetIntProperty("p/bad", 7));
            Assert.Equal(-1, parser.GetIntProperty("p/missing"));

            // One value per child element, with the comment skipped. The middle e has no id, so it
            // yields the default, or null when none is given.
            Assert.Equal(new[] { "a", "none", "c" }, parser.GetNodeChildrenAttributeValueList("p/list", "id", "none"));
            Assert.Equal(new[] { "a", null, "c" }, parser.GetNodeChildrenAttributeValueList("p/list", "id"));
            Assert.Empty(parser.GetNodeChildrenAttributeValueList("p/missing", "id"));
            // The path selects the first e, whose id is "a". An absent attribute gives the
            // default.
            Assert.Equal("a", parser.GetNodeAttribute("p/list/e", "id", "none"));
            Assert.Equal("none", parser.GetNodeAttribute("p/list/e", "other", "none"));
            // The attribute reader takes "true" as true but gives false for "1" on the e with id
            // c, while GetBoolProperty accepted 1.
            Assert.True(parser.GetNodeAttribute("p/list/e", "on", false));
            Assert.False(parser.GetNodeAttribute("p/list/e[@id='c']", "on", false));
            Assert.Equal("none", parser.GetNodeAttribute("p/missing", "id", "none"));
            Assert.True(parser.GetNodeAttribute("p/missing", "on", true));
            Assert.True(parser.ExistNode("p/list"));
            Assert.False(parser.ExistNode("p/missing"));
            // A malformed XPath gives false rather than an exception.
            Assert.False(parser.ExistNode("p/[bad"));
        }

        [Fact]
        public void AppParamsParserIsOneInstanceUntilReleased()
        {
            string first = TestFolder.Create();
            string second = TestFolder.Create();
            File.WriteAllText(Path.Combine(first, "appParams.xml"), "<a><v>1</v></a>");
            File.WriteAllText(Path.Combine(second, "appParams.xml"), "<a><v>2</v></a>");

            // Releases first so that an instance left by another test does not decide which file
            // is read.
            XmlPropertiesFileParser.ReleaseAppParamsParserInstance();
            XmlPropertiesFileParser instance = XmlPropertiesFileParser.GetAppParamsParserInstance(first);
            // The second folder is ignored while an instance exists: the same object comes back
            // and v reads "1".
            Assert.Same(instance, XmlPropertiesFileParser.GetAppParamsParserInstance(second));
            Assert.Equal("1", instance.GetProperty("a/v"));

            XmlPropertiesFileParser.ReleaseAppParamsParserInstance();
            Assert.Equal("2", XmlPropertiesFileParser.GetAppParamsParserInstance(second).GetProperty("a/v"));
            XmlPropertiesFileParser.ReleaseAppParamsParserInstance();
        }
    }
}
