/*
 * Wraps voice memos in a named album with an AlbumKind that can be enumerated directly, so a group
 * can serve as a grid's items source. Enumeration walks the Items list. Every constructor rejects
 * a null name and fills Items with a new list, copying any supplied memos with ToList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

internal class VoiceMemoGroup : IEnumerable<VoiceMemo>
{
    public int Id { get; }    
    
    public string Name { get; }
    
    public AlbumKind Kind { get; }
    
    public List<VoiceMemo> Items { get; set; }
    
    /// <summary>
    /// Joins fixed text, the executing assembly's name and "User" or "Default". Any Kind other than
    /// User gives "Default".
    /// </summary>
    public string KindLabel
    {
        get
        {
            return "ExtractedWordsApp" + Assembly.GetExecutingAssembly().GetName().Name +
                   "VoiceMemosFolderGroup" + (this.Kind == AlbumKind.User ?  "User" : "Default" ) + "(null)";
        }
    }

    internal VoiceMemoGroup(int identifier, string name, AlbumKind groupType)
    {
        this.Id = identifier;
        this.Name = name ?? throw new ArgumentNullException(nameof(name));
        this.Kind = groupType;
        this.Items = new List<VoiceMemo>();
    }

    internal VoiceMemoGroup(int identifier, string name, AlbumKind groupType, params VoiceMemo[] voiceMemos)
    {
        this.Id = identifier;
        this.Name = name ?? throw new ArgumentNullException(nameof(name));
        this.Kind = groupType;
        // An explicit null passed as the params array gives an empty list instead of throwing.
        this.Items = voiceMemos?.ToList() ?? new List<VoiceMemo>();
    }

    internal VoiceMemoGroup(int identifier, string name, AlbumKind groupType,  IEnumerable<VoiceMemo> voiceMemos)
    {
        this.Id = identifier;
        this.Name = name ?? throw new ArgumentNullException(nameof(name));
        this.Kind = groupType;
        this.Items = voiceMemos?.ToList() ?? new List<VoiceMemo>();
    }

    public IEnumerator<VoiceMemo> GetEnumerator()
    {
        return this.Items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.Items.GetEnumerator();
    }
}
