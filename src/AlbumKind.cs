/// <summary>
/// What a VoiceMemoGroup holds: every recording, a folder of the device's, or a selection the user made.
/// </summary>
internal enum AlbumKind
{
    AllRecordings,
    Folder,
    User
}
