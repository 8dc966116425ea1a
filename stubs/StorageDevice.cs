// Stand-in for XNA's Microsoft.Xna.Framework.Storage.StorageDevice (MonoGame does not have
// the Storage namespace). There is one device: a folder on disk, by default
// <LocalApplicationData>/Belsatia; the environment variable BELSATIA_STORAGE_DIR points it
// elsewhere (for tests). Selecting the device and opening a container complete at once.
using System;
using System.IO;
using XnaStubs;

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>The one storage device: a folder whose sub-folders are the containers.</summary>
    public sealed class StorageDevice
    {
        /// <summary>The environment variable that, when set, names the device's folder.</summary>
        internal const string StorageDirVariable = "BELSATIA_STORAGE_DIR";

        private static readonly object s_selectorOwner = new object();

        private StorageDevice(string rootPath)
        {
            RootPath = rootPath;
        }

        /// <summary>The folder that holds this device's containers.</summary>
        internal string RootPath { get; }

        /// <summary>Selects the storage device for a player (completes at once).</summary>
        public static IAsyncResult BeginShowSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            return BeginShowSelector(callback, state);
        }

        /// <summary>Selects the storage device (completes at once).</summary>
        public static IAsyncResult BeginShowSelector(AsyncCallback callback, object state)
        {
            return CompletedAsyncResult.Complete(s_selectorOwner, new StorageDevice(GetRootPath()), callback, state);
        }

        /// <summary>Gets the device chosen by BeginShowSelector.</summary>
        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return (StorageDevice)CompletedAsyncResult.End(s_selectorOwner, result);
        }

        /// <summary>Opens the container <paramref name="displayName"/>, a sub-folder of the device (completes at once).</summary>
        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            string path = Path.Combine(RootPath, displayName);
            Directory.CreateDirectory(path);
            return CompletedAsyncResult.Complete(this, new StorageContainer(path), callback, state);
        }

        /// <summary>Gets the container opened by BeginOpenContainer.</summary>
        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return (StorageContainer)CompletedAsyncResult.End(this, result);
        }

        private static string GetRootPath()
        {
            string dir = Environment.GetEnvironmentVariable(StorageDirVariable);
            if (string.IsNullOrEmpty(dir))
            {
                dir = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify),
                    "Belsatia");
            }
            return Path.GetFullPath(dir);
        }
    }
}
