// Stand-in for XNA's Microsoft.Xna.Framework.Storage.StorageContainer (MonoGame does not
// have the Storage namespace): the files of one container, kept in a folder on disk.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>A container: a folder of the storage device holding the game's files.</summary>
    public sealed class StorageContainer : IDisposable
    {
        private readonly string m_path;

        internal StorageContainer(string path)
        {
            m_path = path;
        }

        /// <summary>Whether the file <paramref name="file"/> is in the container.</summary>
        public bool FileExists(string file)
        {
            return File.Exists(GetFilePath(file));
        }

        /// <summary>Opens the file <paramref name="file"/> of the container.</summary>
        public Stream OpenFile(string file, FileMode mode, FileAccess access)
        {
            return File.Open(GetFilePath(file), mode, access);
        }

        /// <summary>Closes the container; its files stay on disk.</summary>
        public void Dispose()
        {
        }

        private string GetFilePath(string file)
        {
            return Path.Combine(m_path, file);
        }
    }
}
