// Stand-in for XNA's Microsoft.Xna.Framework.Storage (the console's storage device), which
// MonoGame does not have. A container is a folder of its name under the user's data folder.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        public bool IsConnected
        {
            get { return true; }
        }

        public StorageContainer OpenContainer(string name)
        {
            string path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), name);
            Directory.CreateDirectory(path);
            return new StorageContainer(path);
        }
    }

    public class StorageContainer : IDisposable
    {
        public StorageContainer(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        /// <summary>A folder has nothing to close.</summary>
        public void Dispose()
        {
        }
    }
}
