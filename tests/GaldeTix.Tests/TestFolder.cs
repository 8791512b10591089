using System;
using System.IO;

namespace GaldeTix.Tests
{
    /// <summary>
    /// A new empty folder under the system temp folder for one test.
    /// </summary>
    public static class TestFolder
    {
        public static string Create()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "GaldeTix.Tests", Guid.NewGuid().ToString("N"))).FullName;
        }
    }
}
