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
        private bool m_isDisposed;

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
            m_isDisposed = true;
        }

        private string GetFilePath(string file)
        {
            ObjectDisposedException.ThrowIf(m_isDisposed, this);
            return Path.Combine(m_path, CheckName(file, nameof(file)));
        }

        /// <summary>Accepts only a plain file name, so nothing reaches outside the folder.</summary>
        internal static string CheckName(string name, string paramName)
        {
            if (name == null)
            {
                throw new ArgumentNullException(paramName);
            }
            if (name.Length == 0 || name == "." || name == ".." || Path.GetFileName(name) != name
                || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                throw new ArgumentException("Not a plain file name: " + name, paramName);
            }
            return name;
        }
    }
}
