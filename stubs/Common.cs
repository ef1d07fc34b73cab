// Stand-in for the host's was.core library, which can't be had: only the members that the feature calls.
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using was.core.common.framework;

namespace was.core
{
    public static class ApplicationInfo
    {
        /// <summary>
        /// The name of the program that hosts the feature.
        /// </summary>
        public static string Name => Assembly.GetEntryAssembly()?.GetName().Name;
    }
}

namespace was.core.common
{
    public static class FileSystemUtilities
    {
        /// <summary>
        /// The name with each character that Windows does not allow in a file name replaced by '_'.
        /// </summary>
        public static string GetSafeFileName(string name)
        {
            return new string(name.Select(c => c < 32 || "\"<>|:*?\\/".IndexOf(c) >= 0 ? '_' : c).ToArray());
        }

        /// <summary>
        /// The safe name, or a numbered one such as "name (1).ext" when that name is taken in the folder.
        /// </summary>
        public static string GetUniqueSafeFileName(string fileName, string folder)
        {
            string safeName = GetSafeFileName(fileName);
            string candidate = safeName;
            for (int number = 1; File.Exists(Path.Combine(folder, candidate)); number++)
            {
                candidate = Path.GetFileNameWithoutExtension(safeName) + " (" + number + ")" + Path.GetExtension(safeName);
            }

            return candidate;
        }
    }

    public static class SQLiteUtilities
    {
        /// <summary>
        /// Opens the database read-only; false when the file is missing or won't open.
        /// </summary>
        public static bool TryConnectToDatabase(string path, out SQLiteConnection connection)
        {
            connection = null;
            if (!File.Exists(path))
            {
                return false;
            }

            try
            {
                connection = new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = path, ReadOnly = true }.ToString());
                connection.Open();
                return true;
            }
            catch (Exception)
            {
                connection?.Dispose();
                connection = null;
                return false;
            }
        }

        public static bool IsTablePresent(string name, SQLiteConnection connection)
        {
            using (var command = new SQLiteCommand("SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = @name", connection))
            {
                command.Parameters.AddWithValue("@name", name);
                return Convert.ToInt64(command.ExecuteScalar()) > 0;
            }
        }
    }

    /// <summary>
    /// Stands for the host's lookup of the strings that it keeps hidden. It holds none of them: every
    /// call throws, and the caller's own error handling takes over.
    /// </summary>
    public static class ResourceStringLookup
    {
        public static string Lookup(int id)
        {
            throw new KeyNotFoundException("String " + id + " is hidden and not held by this stand-in.");
        }
    }

    public enum ECollectionOperationType
    {
        WSCO_ITUNES_COPY
    }

    /// <summary>
    /// Works through a queue of items and reports each step to its listeners.
    /// </summary>
    public abstract class CollectionOperationWorker<T>
    {
        public event EventHandler<CopyEventArgs> CopyItemStart;
        public event EventHandler<CopyEventArgs> CopyItemComplete;
        public event EventHandler<CopyEventArgs> AllCopyingComplete;

        public Queue<T> ItemsToWork { get; protected set; }

        public bool StopOperation { get; protected set; }

        public void CancelOperation()
        {
            StopOperation = true;
        }

        protected void OnCopyTrackStart(object sender, CopyEventArgs e)
        {
            CopyItemStart?.Invoke(sender, e);
        }

        protected void OnCopyTrackComplete(object sender, CopyEventArgs e)
        {
            CopyItemComplete?.Invoke(sender, e);
        }

        protected void OnAllCopyingComplete(object sender, CopyEventArgs e)
        {
            AllCopyingComplete?.Invoke(sender, e);
        }
    }
}
