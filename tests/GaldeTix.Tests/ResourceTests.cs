/*
 * Covers string lookup across two TxtResourceManager dictionaries and assembly loading through
 * folders stored in the registry. The first test writes master and slave key=value files. It
 * expects the master to win, the slave to fill its gaps, and an unknown key to give text starting
 * with "nostring". The second test creates a uniquely named key under LocalMachine whose Path
 * value points to a folder holding a copy of UtilTester.exe. It then checks which requested names
 * ResolveAssembly loads, and deletes the key tree in finally even if an assert fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using calravia.common.Exceptions;
using calravia.common.ResManager;
using calravia.common.utils;
using Microsoft.Win32;
using Xunit;

namespace GaldeTix.Tests
{
    public class ResourceTests
    {
        [Fact]
        public void StringsComeFromTheMasterDictionaryThenTheSlave()
        {
            string folder = TestFolder.Create();
            string master = Path.Combine(folder, "master.txt");
            string slave = Path.Combine(folder, "slave.txt");
            // The ";" line, the blank line and the "#" line must not supply values; greet is
            // expected to come from the last line.
            File.WriteAllLines(master, new[] { "; master strings", "", "title=Master title", "# greet=hidden", "greet=Hello %1" });
            File.WriteAllLines(slave, new[] { "title=Slave title", "only=Slave only" });
            TxtResourceManager masterStrings = new TxtResourceManager(master);
            TxtResourceManager slaveStrings = new TxtResourceManager(slave);

            Assert.Equal("Master title", BTUtil.GetStringFromMultipleDictionary("title", masterStrings, slaveStrings));
            Assert.Equal("Slave only", BTUtil.GetStringFromMultipleDictionary("only", masterStrings, slaveStrings));
            Assert.StartsWith("nostring", BTUtil.GetStringFromMultipleDictionary("missing", masterStrings, slaveStrings));
            Assert.Equal("Hello %1", BTUtil.GetStringFromMultipleDictionary("greet", masterStrings, slaveStrings));
            // With arguments, %1 is replaced by the first element, so "Hello %1" becomes "Hello
            // Ada".
            Assert.Equal("Hello Ada", masterStrings.GetString("greet", new[] { "Ada" }));
        }

        [Fact]
        public void ResolveAssemblyLoadsFromTheRegistryPath()
        {
            // A new GUID per run keeps this key apart from any existing key. Creating it under
            // LocalMachine requires the right to write there.
            string key = @"SOFTWARE\GaldeTix.Tests." + Guid.NewGuid().ToString("N");
            string folder = TestFolder.Create();
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UtilTester.exe"), Path.Combine(folder, "UtilTester.exe"));
            // No key exists at the first location, so the lookup has to move on to the second one,
            // app.
            List<string> locations = new List<string> { key + @"\missing", key + @"\app" };
            try
            {
                using (RegistryKey app = Registry.LocalMachine.CreateSubKey(key + @"\app"))
                {
                    app.SetValue("Path", folder);
                }

                Assembly resolved = BTUtil.ResolveAssembly(null, new ResolveEventArgs("UtilTester, Version=1.0.0.0, Culture=neutral"), locations);
                Assert.Equal("UtilTester", resolved.GetName().Name);
                Assert.NotNull(BTUtil.ResolveAssembly(null, new ResolveEventArgs("UtilTester"), locations));
                Assert.Null(BTUtil.ResolveAssembly(null, new ResolveEventArgs("UtilTester, Version=1.1.0.0"), locations));
                Assert.Null(BTUtil.ResolveAssembly(null, new ResolveEventArgs("Missing, Version=1.0.0.0"), locations));
                Assert.Null(BTUtil.ResolveAssembly(null, new ResolveEventArgs("System.Missing"), locations));

                Registry.LocalMachine.CreateSubKey(key + @"\noPath").Close();
                // A location key that exists but has no Path value must throw BTException with
                // componentNotFound, not return null.
                BTException error = Assert.Throws<BTException>(() => BTUtil.ResolveAssembly(null, new ResolveEventArgs("UtilTester"), new List<string> { key + @"\noPath" }));
                Assert.Equal((int)ErrorCodes.componentNotFound, error.ErrorCode);
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(key);
            }
        }
    }
}
