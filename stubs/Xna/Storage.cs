// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Storage, which MonoGame does not have. It does
// the real work on this machine's disk: a container is a folder of that name under the user's
// local data folder, and the title location is the game's own folder.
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

        public StorageContainer OpenContainer(string titleName)
        {
            string folder = System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
                titleName);
            Directory.CreateDirectory(folder);
            return new StorageContainer(folder + System.IO.Path.DirectorySeparatorChar);
        }
    }

    public class StorageContainer : IDisposable
    {
        internal StorageContainer(string path)
        {
            Path = path;
        }

        /// <summary>
        /// The container's folder, ending in a separator.
        /// </summary>
        public string Path { get; private set; }

        /// <summary>
        /// The folder the game runs from.
        /// </summary>
        public static string TitleLocation
        {
            get { return AppContext.BaseDirectory; }
        }

        /// <summary>
        /// Files are written straight to disk, so there is nothing left to commit.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
