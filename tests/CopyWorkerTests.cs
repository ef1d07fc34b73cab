/*
 * Tests CopyWorker on two folder groups holding five recordings. Its three events record which
 * titles started, how each item ended and the final status. Each test gets its own temporary
 * destination, which Dispose deletes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using was.core.common.framework;
using was.optionsengine;
using Xunit;

public class CopyWorkerTests : IDisposable
{
    /// <summary>
    /// A new folder name for each test instance. Nothing here creates it, so the copy run must make
    /// it, and Dispose deletes it only if it exists.
    /// </summary>
    private readonly string destination = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
    private readonly List<string> started = new List<string>();
    private readonly List<ECopyStatus> completed = new List<ECopyStatus>();
    private ECopyStatus? allComplete;

    public void Dispose()
    {
        // ReplaceOnCopyIfPresent is static, so resetting it stops the test that turns it on from
        // affecting later tests.
        OptionsEngine.ReplaceOnCopyIfPresent = false;
        if (Directory.Exists(destination))
            Directory.Delete(destination, true);
    }

    private CopyWorker NewCopier(bool cancelOnStart = false)
    {
        // The titles "Work: notes" and "Call?" contain characters that Windows does not allow in
        // file names.
        var copier = new CopyWorker(new[]
        {
            new VoiceMemoGroup(1, "Work: notes", AlbumKind.Folder,
                new VoiceMemo(1, "First", "Recordings/1.m4a", 1), new VoiceMemo(2, "Call?", "Recordings/2.m4a", 1), new VoiceMemo(3, "Third", "Recordings/3.m4a", 1)),
            new VoiceMemoGroup(2, "Home", AlbumKind.Folder,
                new VoiceMemo(4, "Fourth", "Recordings/4.m4a", 1), new VoiceMemo(5, "Fifth v1.2", "Recordings/5.m4a", 1))
        });
        copier.CopyItemStart += (sender, e) => { started.Add(e.Title); e.ShouldCancel = cancelOnStart; };
        copier.CopyItemComplete += (sender, e) => completed.Add(e.CopyStatus);
        copier.AllCopyingComplete += (sender, e) => allComplete = e.CopyStatus;
        return copier;
    }

    [Fact]
    public async Task CopyAll_TwoGroups_ReportsEachRecordingInItsGroupsFolder()
    {
        var copier = NewCopier();
        Assert.Equal(5, copier.TotalCount);

        await copier.CopyAllAsync(destination);

        Assert.True(Directory.Exists(Path.Combine(destination, "Work_ notes")));
        Assert.True(Directory.Exists(Path.Combine(destination, "Home")));
        // Each expected title is the recording's title with ".m4a" added and each disallowed
        // character replaced by '_', in group order.
        Assert.Equal(new[] { "First.m4a", "Call_.m4a", "Third.m4a", "Fourth.m4a", "Fifth v1.2.m4a" }, started);
        // No device is loaded, so no recording's data can be read.
        Assert.Equal(Enumerable.Repeat(ECopyStatus.WCS_COPY_FAILED, 5), completed);
        Assert.Equal(ECopyStatus.WCS_COPY_COMPLETE, allComplete);
        // Five failed copies still give a CopiedCount of 5, so the expected count covers items
        // worked through, not successful copies.
        Assert.Equal(5, copier.CopiedCount);
    }

    [Fact]
    public async Task CopyAll_WithoutFolders_MakesNoSubfolders()
    {
        await NewCopier().CopyAllAsync(destination, false);

        // GetDirectories throws when the folder is missing, so this also checks that the
        // destination was created without subfolders.
        Assert.Empty(Directory.GetDirectories(destination));
        Assert.Equal(5, started.Count);
        Assert.Equal(ECopyStatus.WCS_COPY_COMPLETE, allComplete);
    }

    [Fact]
    public async Task CopyAll_FileAlreadyPresent_GetsNewNameUnlessReplacing()
    {
        Directory.CreateDirectory(destination);
        File.WriteAllText(Path.Combine(destination, "First.m4a"), "");

        await NewCopier().CopyAllAsync(destination, false);
        OptionsEngine.ReplaceOnCopyIfPresent = true;
        await NewCopier().CopyAllAsync(destination, false);

        // The first run started five items, so index 5 is the second run's first title, which
        // keeps its name because replacing is on.
        Assert.NotEqual("First.m4a", started[0]);
        Assert.Equal("First.m4a", started[5]);
    }

    [Fact]
    public async Task CopyAll_CancelledFromStart_StartsNothingMoreAndReportsStopped()
    {
        await NewCopier(cancelOnStart: true).CopyAllAsync(destination);

        // Setting ShouldCancel in the first CopyItemStart stops the run before that item
        // completes.
        Assert.Equal(new[] { "First.m4a" }, started);
        Assert.Empty(completed);
        Assert.Equal(ECopyStatus.WCS_COPY_STOPED, allComplete);
    }

    [Fact]
    public async Task CopyAll_DestinationCannotBeCreated_ReportsStopped()
    {
        Directory.CreateDirectory(destination);
        string file = Path.Combine(destination, "file");
        File.WriteAllText(file, "");

        // A folder can't be made under an existing file, so the destination can't be created.
        await NewCopier().CopyAllAsync(Path.Combine(file, "folder"));

        Assert.Empty(started);
        Assert.Equal(ECopyStatus.WCS_COPY_STOPED, allComplete);
    }
}
