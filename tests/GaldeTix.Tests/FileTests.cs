/*
 * Exercises BTUtil's folder and file helpers on a small tree that MakeTree builds inside a new
 * folder for each test. The assertions pin what each helper keeps, drops or leaves behind,
 * including whether the empty folder survives a copy, how each DeleteOptions value clears, and how
 * filters, read-only files and system paths are handled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using calravia.common.utils;
using Xunit;

namespace GaldeTix.Tests
{
    public class FileTests
    {
        /// <summary>
        /// a.txt, b.log, keep/c.txt, skip/d.txt and an empty folder under a new folder.
        /// </summary>
        private static string MakeTree(string folder)
        {
            // The empty folder lets the tests tell helpers that copy folders apart from those that
            // carry only files.
            string root = Path.Combine(folder, "tree");
            Directory.CreateDirectory(Path.Combine(root, "keep"));
            Directory.CreateDirectory(Path.Combine(root, "skip"));
            Directory.CreateDirectory(Path.Combine(root, "empty"));
            File.WriteAllText(Path.Combine(root, "a.txt"), "a");
            File.WriteAllText(Path.Combine(root, "b.log"), "b");
            File.WriteAllText(Path.Combine(root, "keep", "c.txt"), "c");
            File.WriteAllText(Path.Combine(root, "skip", "d.txt"), "d");
            return root;
        }

        [Fact]
        public void CopyFolderAndMoveFolderCarryTheTree()
        {
            string folder = TestFolder.Create();
            string tree = MakeTree(folder);

            string copy = Path.Combine(folder, "copy");
            // CopyFolder leaves the source in place and does not recreate the empty folder.
            BTUtil.CopyFolder(tree, copy);
            Assert.Equal("c", File.ReadAllText(Path.Combine(copy, "keep", "c.txt")));
            Assert.False(Directory.Exists(Path.Combine(copy, "empty")));
            Assert.True(File.Exists(Path.Combine(tree, "a.txt")));

            string moved = Path.Combine(folder, "moved");
            // MoveFolder removes the source. Moving onto an existing target is accepted as well:
            // the copy disappears and its files are found in the target.
            BTUtil.MoveFolder(tree, moved);
            Assert.Equal("d", File.ReadAllText(Path.Combine(moved, "skip", "d.txt")));
            Assert.False(Directory.Exists(tree));

            BTUtil.MoveFolder(copy, moved);
            Assert.False(Directory.Exists(copy));
            Assert.Equal("a", File.ReadAllText(Path.Combine(moved, "a.txt")));
        }

        [Fact]
        public void ClearFolderFollowsItsOption()
        {
            string folder = TestFolder.Create();
            string tree = MakeTree(folder);

            // filesOnly removes the root's a.txt and b.log but keeps the three sub-folders and
            // their contents.
            BTUtil.ClearFolder(tree, BTUtil.DeleteOptions.filesOnly);
            Assert.Equal(3, Directory.GetDirectories(tree).Length);
            Assert.Empty(Directory.GetFiles(tree));
            Assert.True(File.Exists(Path.Combine(tree, "keep", "c.txt")));

            // filesAndSubdirectories empties the root but keeps it. directoryAndFiles removes the
            // root itself, and calling it again on the missing folder does not throw.
            BTUtil.ClearFolder(tree, BTUtil.DeleteOptions.filesAndSubdirectories);
            Assert.Empty(Directory.GetFileSystemEntries(tree));

            BTUtil.ClearFolder(tree, BTUtil.DeleteOptions.directoryAndFiles);
            Assert.False(Directory.Exists(tree));
            BTUtil.ClearFolder(tree, BTUtil.DeleteOptions.directoryAndFiles);
        }

        [Fact]
        public void CopyDirectoryLeavesOutFilteredFoldersAndExtensions()
        {
            string folder = TestFolder.Create();
            string tree = MakeTree(folder);
            string copy = Path.Combine(folder, "copy");

            // The filters match a folder name (skip) and an extension without its dot (log).
            // Unlike CopyFolder, copyDirectory recreates the empty folder, and without filters it
            // copies every file.
            BTUtil.copyDirectory(tree, copy, new List<string> { "skip" }, new List<string> { "log" });
            Assert.True(File.Exists(Path.Combine(copy, "a.txt")));
            Assert.True(File.Exists(Path.Combine(copy, "keep", "c.txt")));
            Assert.True(Directory.Exists(Path.Combine(copy, "empty")));
            Assert.False(File.Exists(Path.Combine(copy, "b.log")));
            Assert.False(Directory.Exists(Path.Combine(copy, "skip")));

            string all = Path.Combine(folder, "all");
            BTUtil.copyDirectory(tree, all);
            Assert.True(File.Exists(Path.Combine(all, "skip", "d.txt")));
            Assert.True(File.Exists(Path.Combine(all, "b.log")));
        }

        [Fact]
        public void SafeDeleteRefusesSystemFoldersAndDeletesReadOnlyFiles()
        {
            // The drive root and the lower-case c:\windows are refused with ArgumentException, and
            // an empty path with ArgumentNullException.
            Assert.Throws<ArgumentException>(() => BTUtil.SafeDeleteDirectory(@"C:\"));
            Assert.Throws<ArgumentException>(() => BTUtil.SafeDeleteDirectory(@"c:\windows"));
            Assert.Throws<ArgumentNullException>(() => BTUtil.SafeDeleteDirectory(""));

            string folder = TestFolder.Create();
            string tree = MakeTree(folder);
            string readOnly = Path.Combine(tree, "keep", "c.txt");
            // The read-only file inside the tree does not stop SafeDeleteDirectory, and a second
            // call on the deleted folder does not throw.
            File.SetAttributes(readOnly, FileAttributes.ReadOnly);
            BTUtil.SafeDeleteFile(Path.Combine(tree, "a.txt"));
            Assert.False(File.Exists(Path.Combine(tree, "a.txt")));
            BTUtil.SafeDeleteDirectory(tree);
            Assert.False(Directory.Exists(tree));
            BTUtil.SafeDeleteDirectory(tree);
        }

        [Fact]
        public void SmallFileHelpers()
        {
            string folder = TestFolder.Create();
            string target = Path.Combine(folder, "new", "deeper");
            // CreateFolder makes the missing parents and accepts a folder that already exists.
            BTUtil.CreateFolder(target);
            BTUtil.CreateFolder(target);
            Assert.True(Directory.Exists(target));

            string copied = Path.Combine(target, "copied.txt");
            // Copy writes a stream's bytes to a new file.
            BTUtil.Copy(new MemoryStream(Encoding.ASCII.GetBytes("stream")), copied);
            Assert.Equal("stream", File.ReadAllText(copied));

            File.SetAttributes(copied, FileAttributes.ReadOnly);
            // Only the ReadOnly bit is checked afterwards, so other attributes may remain.
            BTUtil.RemoveReadOnlyAttribute(copied);
            Assert.Equal((FileAttributes)0, File.GetAttributes(copied) & FileAttributes.ReadOnly);

            string tree = MakeTree(folder);
            // Files matching *.txt move out of the root, and b.log is left behind.
            BTUtil.MoveFiles(tree, target, "*.txt");
            Assert.True(File.Exists(Path.Combine(target, "a.txt")));
            Assert.True(File.Exists(Path.Combine(tree, "b.log")));
            Assert.False(File.Exists(Path.Combine(tree, "a.txt")));
        }
    }
}
