/*
 * Reads voice-memo recordings from a device's SQLite database into static album groups, and later
 * copies a single recording's audio into memory. ReadRecordings finds a database path, builds the
 * query from resource strings and turns each row into a VoiceMemo. Every memo goes into the All
 * Recordings group, and rows with a folder id also go into a per-folder group.
 * GetRecordingDataAsync depends on loadedDevice, which only a successful read sets, so a read must
 * come first.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Threading.Tasks;
using was.core.common;
using was.mobiledevice.devicedata;
using was.feature.voicememos.Properties;

internal static class RecordingReader
{
    public const int AllRecordingsId = 0; // "All Recordings" album ID

    private static readonly List<VoiceMemoGroup> albumList = new List<VoiceMemoGroup>();
    private static DeviceData loadedDevice;

    public static IReadOnlyList<VoiceMemoGroup> Albums => albumList.AsReadOnly();

    internal static Task<bool> LoadRecordingsAsync(DeviceData device)
    {
        return Task.Run(() => ReadRecordings(device));
    }

    internal static bool ReadRecordings(DeviceData device)
    {
        // The list is emptied before any check, so a failed or null-device read leaves Albums
        // empty.
        albumList.Clear();

        if (device == null) return false;

        if (!TryGetDatabasePath(device, out var databasePath, out var isModernDatabase)) return false;

        if (!SQLiteUtilities.TryConnectToDatabase(databasePath, out var connection)) return false;

        try
        {
            // Whether this table exists decides both the query and whether columns 5 and 6 are
            // read.
            bool hasFolders = SQLiteUtilities.IsTablePresent(ResourceStringLookup.Lookup(21307), connection);

            string cmdText = hasFolders
                ? ResourceStringLookup.Lookup(20745) + (isModernDatabase ? ResourceStringLookup.Lookup(20839) : ResourceStringLookup.Lookup(21226)) + ResourceStringLookup.Lookup(20713)
                : ResourceStringLookup.Lookup(21299) + (isModernDatabase ? ResourceStringLookup.Lookup(20839) : ResourceStringLookup.Lookup(21226)) + ResourceStringLookup.Lookup(20759);

            using (SQLiteCommand cmd = new SQLiteCommand(cmdText, connection))
            using (SQLiteDataReader reader = cmd.ExecuteReader())
            {
                var allRecordings = new VoiceMemoGroup(AllRecordingsId, Strings.AllRecordings, AlbumKind.AllRecordings);
                var albums = new Dictionary<int, VoiceMemoGroup> { [AllRecordingsId] = allRecordings };
                // Column 1 holds seconds from this UTC epoch, so a value of 86400 becomes
                // 2001-01-02 00:00 UTC.
                var baseDate = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc);

                while (reader.Read())
                {
                    // Rows without a path in column 4 are skipped entirely and appear in no group.
                    if (reader.IsDBNull(4)) continue;

                    string path = reader.GetString(4).Replace(ResourceStringLookup.Lookup(20615), "");
                    string label = reader.IsDBNull(3) ? null : reader.GetString(3);
                    // A null or empty label falls back to the file name without its extension.
                    if (string.IsNullOrEmpty(label))
                        label = Path.GetFileNameWithoutExtension(path);

                    var recording = new VoiceMemo(
                        reader.GetInt32(0),
                        label,
                        path,
                        reader.GetDouble(2),
                        baseDate.AddSeconds(reader.GetDouble(1)));

                    allRecordings.Items.Add(recording);

                    if (hasFolders && !reader.IsDBNull(5))
                    {
                        int folderId = reader.GetInt32(5);
                        // Folder id 0 matches the All Recordings id, so the row is not added to a
                        // second group.
                        if (folderId != AllRecordingsId)
                        {
                            if (albums.TryGetValue(folderId, out var album))
                            {
                                album.Items.Add(recording);
                            }
                            else
                            {
                                // The folder title comes from the first row seen for that id; a
                                // null title becomes Untitled.
                                string title = reader.IsDBNull(6) ? Strings.Untitled : reader.GetString(6);
                                albums[folderId] = new VoiceMemoGroup(folderId, title, AlbumKind.Folder, new[] { recording });
                            }
                        }
                    }
                }

                albumList.AddRange(albums.Values);
            }

            // Set only on success, so GetRecordingDataAsync keeps using the last device that
            // loaded.
            loadedDevice = device;
            return true;
        }
        catch (Exception)
        {
            return false;
        }
        finally
        {
            connection.Close();
        }
    }

    private static bool TryGetDatabasePath(DeviceData device, out string databasePath, out bool isModernDatabase)
    {
        // The first two feature types count as modern and the last two as legacy, which picks the
        // query fragment. Lookup stops at the first non-blank path.
        isModernDatabase = true;
        databasePath = device.GetFilesByFeatureType(EFeatureType.VoiceMemosDb2);
        if (string.IsNullOrWhiteSpace(databasePath))
            databasePath = device.GetFilesByFeatureType(EFeatureType.VoiceMemosDb);
        if (string.IsNullOrWhiteSpace(databasePath))
        {
            isModernDatabase = false;
            databasePath = device.GetFilesByFeatureType(EFeatureType.VoiceMemosDbLegacy);
        }

        if (string.IsNullOrWhiteSpace(databasePath))
            databasePath = device.GetFilesByFeatureType(EFeatureType.VoiceMemos);

        return !string.IsNullOrWhiteSpace(databasePath);
    }

    internal static async Task<MemoryStream> GetRecordingDataAsync(VoiceMemo recording)
    {
        try
        {
            DeviceData deviceData = loadedDevice;
            if (recording == null || deviceData == null) return null;

            string filePath = deviceData.GetFileByRelativePath(recording.Path, ResourceStringLookup.Lookup(21221));
            // Returns null, not an exception, when the path cannot be resolved or the file does
            // not exist.
            if (string.IsNullOrWhiteSpace(filePath) || !File.Exists(filePath)) return null;

            var memoryStream = new MemoryStream();
            using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                await fileStream.CopyToAsync(memoryStream);
            }
            // The file is deleted after copying, and a failed delete is ignored so the data is
            // still returned. The stream's position is left at its end after the copy.
            try { File.Delete(filePath); } catch { }
            return memoryStream;
        }
        catch (Exception)
        {
            return null;
        }
    }
}
