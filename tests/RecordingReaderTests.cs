/*
 * Tests RecordingReader's loading and data lookup against an empty temporary folder that the stub
 * DeviceData treats as the device. Each test gets a new folder, and Dispose deletes it.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Threading.Tasks;
using was.mobiledevice.devicedata;
using Xunit;

// Settings and the reader's list are static, so no two tests run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RecordingReaderTests : IDisposable
{
    private readonly string deviceFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

    public void Dispose()
    {
        Directory.Delete(deviceFolder, true);
    }

    [Fact]
    public async Task Load_DatabaseWhoseQueryIsHidden_GivesFalseAndNoAlbums()
    {
        // Gives the folder a VoiceMemosDb2.db that the stub finds by name, holding only one empty
        // table, so loading must fail even though a database exists.
        using (var connection = new SQLiteConnection("Data Source=" + Path.Combine(deviceFolder, "VoiceMemosDb2.db")))
        {
            connection.Open();
            new SQLiteCommand("CREATE TABLE Recordings (Id INTEGER)", connection).ExecuteNonQuery();
        }

        Assert.False(await RecordingReader.LoadRecordingsAsync(new DeviceData(deviceFolder)));
        Assert.Empty(RecordingReader.Albums);
    }

    [Fact]
    public async Task Load_WithoutDeviceOrDatabase_GivesFalseAndNoAlbums()
    {
        Assert.False(await RecordingReader.LoadRecordingsAsync(null));
        // The empty folder holds no database, so the device gives no file path.
        Assert.False(await RecordingReader.LoadRecordingsAsync(new DeviceData(deviceFolder)));
        Assert.Empty(RecordingReader.Albums);
    }

    [Fact]
    public async Task GetRecordingData_NoDeviceLoaded_GivesNull()
    {
        Assert.Null(await RecordingReader.GetRecordingDataAsync(new VoiceMemo(1, "Memo", "Recordings/1.m4a", 2.5)));
    }
}
