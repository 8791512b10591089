/*
 * Checks how BTFileInfo settles its type: from the file name alone at construction, and afterwards
 * from any ExtraXmlInfo attached to it. Packages come from ExtraFileTests.BuildPackage and its
 * Password.
 */
using System.IO;
using calravia.common.utils;
using Xunit;

namespace GaldeTix.Tests
{
    public class BTFileInfoTests
    {
        /// <summary>
        /// Matching is case-sensitive: only the lower-case conf.zip name and the .xtz extension are
        /// recognised, and everything else is Generic.
        /// </summary>
        [Theory]
        [InlineData("/data/conf.zip", BTFileInfo.BTFileType.Configuration)]
        [InlineData("/data/CONF.ZIP", BTFileInfo.BTFileType.Generic)]
        [InlineData("/data/a.xtz", BTFileInfo.BTFileType.Extra)]
        [InlineData("/data/a.XTZ", BTFileInfo.BTFileType.Generic)]
        [InlineData("/data/a.zip", BTFileInfo.BTFileType.Generic)]
        public void TypeComesFromTheName(string path, BTFileInfo.BTFileType expected)
        {
            Assert.Equal(expected, new BTFileInfo(path).FileType);
        }

        [Fact]
        public void CreateExtraXMLFileInfoReadsABuiltPackageAndSwallowsAWrongPassword()
        {
            string folder = TestFolder.Create();
            string package = ExtraFileTests.BuildPackage(folder, false);

            BTFileInfo file = new BTFileInfo(package, ExtraFileTests.Password);
            file.CreateExtraXMLFileInfo(folder);
            Assert.Equal("H4454", file.ExtraXmlInfo.Id);
            Assert.Equal("Extra;dir:7;path:" + package, file.ToString());

            // A wrong password leaves ExtraXmlInfo null instead of throwing, and ToString then
            // reports the dir as not computed.
            BTFileInfo wrong = new BTFileInfo(package, "wrong");
            wrong.CreateExtraXMLFileInfo(folder);
            Assert.Null(wrong.ExtraXmlInfo);
            Assert.Equal("Extra;dir: - not computed: launch CreateExtraXMLFileInfo on this file! -;path:" + package, wrong.ToString());
        }

        [Fact]
        public void ExtraXmlInfoDirSetsTheTypeAndFollowsLaterChanges()
        {
            BTFileInfo file = new BTFileInfo("/data/a.zip");
            ExtraXmlInfo info = ExtraFileTests.NewInfo("0");
            // Dir "0" makes the file a Configuration whose ToString has no dir part. The test
            // expects a later change to the same info object to show through, so Dir "5" turns the
            // file into Extra.
            file.ExtraXmlInfo = info;
            Assert.Equal(BTFileInfo.BTFileType.Configuration, file.FileType);
            Assert.Equal("Configuration;;path:/data/a.zip", file.ToString());

            info.Dir = "5";
            Assert.True(file.IsExtra);
            Assert.Equal("Extra;dir:5;path:/data/a.zip", file.ToString());
        }
    }
}
