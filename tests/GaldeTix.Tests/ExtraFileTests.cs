/*
 * Builds real .xtz packages from a small folder tree and reads them back through ExtraFileManager:
 * the descriptor fields, the extracted content, the naming rules and the error codes for broken
 * packages or missing paths. NewInfo, BuildPackage and Password are internal so BTFileInfoTests
 * can reuse them.
 */
using System.IO;
using System.Xml;
using calravia.common.Exceptions;
using calravia.common.utils;
using Xunit;

namespace GaldeTix.Tests
{
    public class ExtraFileTests
    {
        /// <summary>
        /// A different password ("wrong") fails extraction, as the broken-package test checks.
        /// </summary>
        internal const string Password = "secret";

        /// <summary>
        /// Fills every descriptor field except DimSum. Ver 2.1.7 feeds both the version parts and
        /// the udi217 file name.
        /// </summary>
        internal static ExtraXmlInfo NewInfo(string dir)
        {
            ExtraXmlInfo info = new ExtraXmlInfo();
            info.Id = "H4454";
            info.Dir = dir;
            info.Name = "name";
            info.Type = "udi";
            info.Ver = "2.1.7";
            info.SwName = "sw";
            info.SwVer = "1.0";
            return info;
        }

        /// <summary>
        /// Builds a package from a.bin (1000 bytes) and sub/b.bin (200 bytes), with a Thumbs.db and
        /// a vssver.scc that the size leaves out.
        /// </summary>
        internal static string BuildPackage(string folder, bool isNewMode)
        {
            // Thumbs.db and vssver.scc sit in the root so that the size can be shown to leave them
            // out.
            string input = Directory.CreateDirectory(Path.Combine(folder, "in")).FullName;
            Directory.CreateDirectory(Path.Combine(input, "sub"));
            File.WriteAllBytes(Path.Combine(input, "a.bin"), new byte[1000]);
            File.WriteAllBytes(Path.Combine(input, "sub", "b.bin"), new byte[200]);
            File.WriteAllBytes(Path.Combine(input, "Thumbs.db"), new byte[10]);
            File.WriteAllBytes(Path.Combine(input, "vssver.scc"), new byte[20]);
            string output = Directory.CreateDirectory(Path.Combine(folder, "out")).FullName;
            // isNewMode picks the file name: the Id in new mode, the type and version otherwise.
            return ExtraFileManager.BuildExtraFile(input, output, Path.Combine(folder, "wf"), Password, NewInfo("7"), isNewMode);
        }

        [Fact]
        public void BuiltPackageReadsBackItsInfoAndContent()
        {
            string folder = TestFolder.Create();
            string package = BuildPackage(folder, true);
            Assert.Equal("H4454.xtz", Path.GetFileName(package));

            ExtraXmlInfo info = ExtraFileManager.GetExtraXmlInfo(folder, Password, package);
            Assert.Equal("H4454", info.Id);
            Assert.Equal("7", info.Dir);
            // DimSum is filled in by the build; NewInfo leaves it unset, as
            // InfoReadsBackFromItsOwnXml shows.
            Assert.Equal("5296", info.DimSum);
            Assert.Equal("name", info.Name);
            Assert.Equal("udi", info.Type);
            Assert.Equal("2.1.7", info.Ver);
            // Ver is also split into its three parts.
            Assert.Equal(new[] { "2", "1", "7" }, new[] { info.Ver_V, info.Ver_R, info.Ver_B });
            Assert.Equal("sw", info.SwName);
            Assert.Equal("1.0", info.SwVer);

            BTFileInfo file = new BTFileInfo(package, Password);
            file.ExtraXmlInfo = info;
            string destination = Directory.CreateDirectory(Path.Combine(folder, "dest")).FullName;
            // Only the content is extracted: the sub-folder keeps its layout, and extra.xml is not
            // copied to the destination.
            Assert.True(ExtraFileManager.GetExtraContent(file, destination, Password));
            Assert.Equal(1000, new FileInfo(Path.Combine(destination, "a.bin")).Length);
            Assert.Equal(200, new FileInfo(Path.Combine(destination, "sub", "b.bin")).Length);
            Assert.False(File.Exists(Path.Combine(destination, "extra.xml")));
        }

        [Fact]
        public void FileNameFollowsTheMode()
        {
            // Without the flag the name joins Type and the digits of Ver (udi plus 217); with true
            // it is the Id.
            Assert.Equal("udi217.xtz", ExtraFileManager.GetFileName(NewInfo("7")));
            Assert.Equal("H4454.xtz", ExtraFileManager.GetFileName(NewInfo("7"), true));
        }

        [Fact]
        public void InfoReadsBackFromItsOwnXml()
        {
            XmlDocument document = new XmlDocument();
            // The XML from ToXml parses back through the XmlDocument overload. DimSum stays null
            // because NewInfo never set it.
            document.LoadXml(NewInfo("3").ToXml());

            ExtraXmlInfo info = ExtraFileManager.GetExtraXmlInfo(document);
            Assert.Equal("H4454", info.Id);
            Assert.Equal("3", info.Dir);
            Assert.Equal("1", info.Ver_R);
            Assert.Equal("sw", info.SwName);
            Assert.Null(info.DimSum);
        }

        /// <summary>
        /// Returns the code of the BTException the action must throw, and fails the test if it
        /// throws nothing or another type.
        /// </summary>
        private static int ErrorOf(System.Action action)
        {
            return Assert.Throws<BTException>(action).ErrorCode;
        }

        [Fact]
        public void BrokenPackagesAndMissingPathsGiveTheirCodes()
        {
            string folder = TestFolder.Create();
            string package = BuildPackage(folder, false);
            Assert.Equal("udi217.xtz", Path.GetFileName(package));
            // A wrong password surfaces as unableToExtractFile.
            Assert.Equal((int)ErrorCodes.unableToExtractFile, ErrorOf(() => ExtraFileManager.GetExtraXmlInfo(folder, "wrong", package)));

            string noDir = Directory.CreateDirectory(Path.Combine(folder, "noDir")).FullName;
            // This package holds only extra.xml at its root, with no folder at all.
            File.WriteAllText(Path.Combine(noDir, "extra.xml"), "<extra/>");
            BTUtil.Zip(Path.Combine(folder, "noDir.xtz"), Password, noDir, "*.*");
            Assert.Equal((int)ErrorCodes.extraStructNotValid_NoDir, ErrorOf(() => ExtraFileManager.GetExtraXmlInfo(folder, Password, Path.Combine(folder, "noDir.xtz"))));

            // Only extra.xml is extracted, and "07" is looked up as "7".
            string noXml = Directory.CreateDirectory(Path.Combine(folder, "noXml", "07")).FullName;
            File.WriteAllText(Path.Combine(noXml, "extra.xml"), "<extra/>");
            // Zipping the parent folder puts 07 at the package root, with extra.xml inside it.
            BTUtil.Zip(Path.Combine(folder, "noXml.xtz"), Password, Path.Combine(folder, "noXml"), "*.*");
            Assert.Equal((int)ErrorCodes.extraStructNotValid_NoDescriptor, ErrorOf(() => ExtraFileManager.GetExtraXmlInfo(folder, Password, Path.Combine(folder, "noXml.xtz"))));

            BTFileInfo file = new BTFileInfo(package, Password);
            file.ExtraXmlInfo = NewInfo("7");
            // A missing destination gives destinationDirNotFound while the package still exists.
            // Once FullPath points to a missing package and the destination exists, the result is
            // fileNotFound.
            Assert.Equal((int)ErrorCodes.destinationDirNotFound, ErrorOf(() => ExtraFileManager.GetExtraContent(file, Path.Combine(folder, "missing"), Password)));
            file.FullPath = Path.Combine(folder, "missing.xtz");
            Assert.Equal((int)ErrorCodes.fileNotFound, ErrorOf(() => ExtraFileManager.GetExtraContent(file, folder, Password)));
        }
    }
}
