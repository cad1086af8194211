// Stand-in for the phone's Windows.Storage API (application data: local settings and the local folder).
// The data lives in the folder named by the setting VELSABEX_APPDATA (default: VelsaBex under the
// temporary folder), so that it survives a restart of the app.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace Windows.Storage
{
    public enum CreationCollisionOption { GenerateUniqueName, ReplaceExisting, FailIfExists, OpenIfExists }

    public enum StorageDeleteOption { Default, PermanentDelete }

    /// <summary>The app's data store: its settings and its local folder.</summary>
    public sealed class ApplicationData
    {
        private static ApplicationData current;
        private readonly string root;

        private ApplicationData(string root)
        {
            this.root = root;
            LocalSettings = new ApplicationDataContainer(Path.Combine(root, "settings.json"));
            LocalFolder = new StorageFolder(Path.Combine(root, "LocalState"));
        }

        /// <summary>The data store of the folder the setting names now.</summary>
        public static ApplicationData Current
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("VELSABEX_APPDATA");
                if (string.IsNullOrEmpty(root))
                {
                    root = Path.Combine(Path.GetTempPath(), "VelsaBex");
                }
                root = Path.GetFullPath(root);
                if (current == null || current.root != root)
                {
                    current = new ApplicationData(root);
                }
                return current;
            }
        }

        public ApplicationDataContainer LocalSettings { get; private set; }

        public StorageFolder LocalFolder { get; private set; }

        /// <summary>Removes all the app's settings and files.</summary>
        public Task ClearAsync()
        {
            LocalSettings.Values.Clear();
            if (Directory.Exists(LocalFolder.Path))
            {
                Directory.Delete(LocalFolder.Path, true);
            }
            return Task.CompletedTask;
        }
    }

    public sealed class ApplicationDataContainer
    {
        internal ApplicationDataContainer(string file)
        {
            Values = new PropertySet(file);
        }

        public PropertySet Values { get; private set; }
    }

    /// <summary>Settings kept in a file, written on every change.</summary>
    public sealed class PropertySet
    {
        private readonly string file;

        internal PropertySet(string file)
        {
            this.file = file;
        }

        private Dictionary<string, string> Load()
        {
            if (!File.Exists(file))
            {
                return new Dictionary<string, string>();
            }
            return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file));
        }

        private void Save(Dictionary<string, string> values)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(values));
        }

        public object this[string key]
        {
            get { return Load()[key]; }
            set
            {
                var values = Load();
                values[key] = value == null ? null : value.ToString();
                Save(values);
            }
        }

        public bool ContainsKey(string key)
        {
            return Load().ContainsKey(key);
        }

        public void Clear()
        {
            Save(new Dictionary<string, string>());
        }
    }

    public sealed class StorageFolder
    {
        internal StorageFolder(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public Task<StorageFile> GetFileAsync(string name)
        {
            string path = global::System.IO.Path.Combine(Path, name);
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("The system cannot find the file specified.", name);
            }
            return Task.FromResult(new StorageFile(path));
        }

        public Task<StorageFile> CreateFileAsync(string name, CreationCollisionOption option)
        {
            Directory.CreateDirectory(Path);
            string path = global::System.IO.Path.Combine(Path, name);
            if (File.Exists(path) && option == CreationCollisionOption.FailIfExists)
            {
                throw new IOException("Cannot create a file when that file already exists.");
            }
            if (!File.Exists(path) || option == CreationCollisionOption.ReplaceExisting)
            {
                File.WriteAllText(path, string.Empty);
            }
            return Task.FromResult(new StorageFile(path));
        }
    }

    public sealed class StorageFile
    {
        internal StorageFile(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public Task DeleteAsync(StorageDeleteOption option)
        {
            File.Delete(Path);
            return Task.CompletedTask;
        }
    }

    public static class FileIO
    {
        public static Task<string> ReadTextAsync(StorageFile file)
        {
            return Task.FromResult(File.ReadAllText(file.Path));
        }

        public static Task WriteTextAsync(StorageFile file, string contents)
        {
            File.WriteAllText(file.Path, contents);
            return Task.CompletedTask;
        }
    }
}
