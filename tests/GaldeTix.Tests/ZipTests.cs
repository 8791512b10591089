/*
 * Zips test trees and file lists with a password through BTUtil and unpacks them to check layout,
 * lookups and errors. ZipTree builds a folder with a top file, a nested file and an empty folder,
 * and zips it with the "*.*" pattern. The tests extract that archive with and without folder
 * paths, query passwords and names, and count ZipEvent calls. MyZipEntry gives each file a folder
 * inside the archive. This lets a test store two files of the same name in different folders, or
 * give a folder of ".." that extraction must refuse.
 */
using System.Collections.Generic;
using System.IO;
using calravia.common.Exceptions;
using calravia.common.utils;
using Xunit;

namespace GaldeTix.Tests
{
    public class ZipTests
    {
        private const string Password = "pwd";

        /// <summary>
        /// Creates any missing parent folders before writing, so nested relative paths work.
        /// </summary>
        private static string WriteFile(string folder, string relativePath, string text)
        {
            string path = Path.Combine(folder, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// A tree with a file at the top, sub/inner.txt and an empty folder, zipped with "*.*".
        /// </summary>
        private static string ZipTree(string folder)
        {
            string source = Path.Combine(folder, "src");
            WriteFile(source, "top.txt", "top");
            WriteFile(source, Path.Combine("sub", "inner.txt"), "inner");
            Directory.CreateDirectory(Path.Combine(source, "empty"));
            string zip = Path.Combine(folder, "tree.zip");
            BTUtil.Zip(zip, Password, source, "*.*");
            return zip;
        }

        [Fact]
        public void FolderZipUnzipsWithAndWithoutFolderNames()
        {
            string folder = TestFolder.Create();
            string zip = ZipTree(folder);

            string withFolders = Path.Combine(folder, "with");
            BTUtil.UnzipAll(zip, Password, withFolders);
            Assert.Equal("top", File.ReadAllText(Path.Combine(withFolders, "top.txt")));
            Assert.Equal("inner", File.ReadAllText(Path.Combine(withFolders, "sub", "inner.txt")));
            // Keeping folder names also recreates the empty folder.
            Assert.True(Directory.Exists(Path.Combine(withFolders, "empty")));

            string flat = Path.Combine(folder, "flat");
            // With false, folder parts are dropped: only the two files land in flat, with no sub
            // or empty folder.
            BTUtil.UnzipAll(zip, Password, flat, false);
            Assert.Equal(new[] { "inner.txt", "top.txt" }, SortedNames(Directory.GetFileSystemEntries(flat)));
        }

        /// <summary>
        /// Returns bare file names, sorted, so comparisons do not depend on the order in which the
        /// file system lists entries.
        /// </summary>
        private static string[] SortedNames(string[] paths)
        {
            List<string> names = new List<string>();
            foreach (string path in paths)
            {
                names.Add(Path.GetFileName(path));
            }
            names.Sort();
            return names.ToArray();
        }

        [Fact]
        public void FileListZipSkipsMissingFiles()
        {
            string folder = TestFolder.Create();
            // The test never creates the out folder, so zipping must create the output folder.
            string zip = Path.Combine(folder, "out", "list.zip");
            // missing.txt is never written. It is expected to be left out of the archive, not to
            // make the call fail.
            BTUtil.Zip(zip, Password, new List<string> { WriteFile(folder, "a.txt", "a"), Path.Combine(folder, "missing.txt") });

            string destination = Path.Combine(folder, "dest");
            BTUtil.UnzipAll(zip, Password, destination);
            Assert.Equal(new[] { "a.txt" }, SortedNames(Directory.GetFileSystemEntries(destination)));
        }

        [Fact]
        public void SingleFileExtractionTakesTheFirstEntryWithThatName()
        {
            string folder = TestFolder.Create();
            string zip = Path.Combine(folder, "two.zip");
            // Two x.txt files go under archive folders a and b, and y.txt goes at the root with an
            // empty folder.
            BTUtil.Zip(zip, Password, new List<BTUtil.MyZipEntry> {
                new BTUtil.MyZipEntry(WriteFile(folder, Path.Combine("a", "x.txt"), "first"), "a"),
                new BTUtil.MyZipEntry(WriteFile(folder, Path.Combine("b", "x.txt"), "second"), "b"),
                new BTUtil.MyZipEntry(WriteFile(folder, "y.txt", "y"), "")
            });

            string single = Path.Combine(folder, "single");
            // Only the first x.txt, the one from folder a, is extracted, keeping its folder, and b
            // is never created.
            BTUtil.UnzipSingleFile(zip, Password, single, "x.txt");
            Assert.Equal("first", File.ReadAllText(Path.Combine(single, "a", "x.txt")));
            Assert.False(Directory.Exists(Path.Combine(single, "b")));

            string named = Path.Combine(folder, "named");
            BTUtil.Unzip(zip, Password, named, "y.txt", true);
            // Only y.txt lands in named.
            Assert.Equal(new[] { "y.txt" }, SortedNames(Directory.GetFileSystemEntries(named)));
        }

        [Fact]
        public void PasswordAndContentChecks()
        {
            string folder = TestFolder.Create();
            string zip = ZipTree(folder);

            Assert.True(BTUtil.IsZipPwdCorrect(zip, Password));
            Assert.False(BTUtil.IsZipPwdCorrect(zip, "wrong"));
            // inner.txt sits under sub, yet the name alone is enough for both the password check
            // and ZipContainsFile.
            Assert.True(BTUtil.IsZipPwdCorrect(zip, Password, "inner.txt"));
            Assert.True(BTUtil.ZipContainsFile(zip, Password, "inner.txt"));
            Assert.False(BTUtil.ZipContainsFile(zip, Password, "other.txt"));
            // A wrong password makes ZipContainsFile return false rather than throw.
            Assert.False(BTUtil.ZipContainsFile(zip, "wrong", "inner.txt"));
        }

        [Fact]
        public void ZipEventFiresForEachEntry()
        {
            string folder = TestFolder.Create();
            string zip = ZipTree(folder);
            List<string> names = new List<string>();
            ZipEventHandler handler = (sender, name) => names.Add(name);

            BTUtil.ZipEvent += handler;
            try
            {
                BTUtil.UnzipAll(zip, Password, Path.Combine(folder, "dest"));
            }
            finally
            {
                // ZipEvent is a static event on BTUtil, so the handler is removed in finally to
                // stop it collecting names in other tests.
                BTUtil.ZipEvent -= handler;
            }
            Assert.Contains("top.txt", names);
            Assert.Contains("inner.txt", names);
            // The tree gives four calls in all, of which only the two file names are checked.
            Assert.Equal(4, names.Count);
        }

        [Fact]
        public void EntryClimbingOutOfTheDestinationIsRefused()
        {
            string folder = TestFolder.Create();
            string zip = Path.Combine(folder, "climb.zip");
            // An entry folder of ".." points one level above the extraction target, so x.txt would
            // land in folder/dest.
            BTUtil.Zip(zip, Password, new List<BTUtil.MyZipEntry> { new BTUtil.MyZipEntry(WriteFile(folder, "x.txt", "x"), "..") });

            // Extraction must throw BTException with unableToExtractFile and leave no x.txt in
            // folder/dest.
            BTException error = Assert.Throws<BTException>(() => BTUtil.UnzipAll(zip, Password, Path.Combine(folder, "dest", "inner")));
            Assert.Equal((int)ErrorCodes.unableToExtractFile, error.ErrorCode);
            Assert.False(File.Exists(Path.Combine(folder, "dest", "x.txt")));
        }
    }
}
