// Stand-in for the maker's own Tordadex libraries, which can't be had: only the members TweetLive calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;

namespace Tordadex
{
    public class TordadexArgumentException : ArgumentException
    {
        public TordadexArgumentException(string message) : base(message)
        {
        }
    }
}

namespace Tordadex.Collections
{
    public class NativeExtendableList<T> : List<T>
    {
    }
}

namespace Tordadex.AssemblyInformationUtility
{
    public static class EntryAssemblyInformation
    {
        public static string Dir => Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
    }
}

namespace Tordadex.StreamArchive
{
    public class ArchiveReader
    {
        private ZipArchive archive;

        public ArchiveReader(string path)
        {
            this.archive = new ZipArchive(File.OpenRead(path));
        }

        public string ReadAllText(string entryName)
        {
            using (var reader = new StreamReader(this.archive.GetEntry(entryName).Open()))
                return reader.ReadToEnd();
        }

        public void Close()
        {
            this.archive.Dispose();
        }
    }
}
