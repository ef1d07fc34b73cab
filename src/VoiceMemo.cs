/*
 * Immutable record of one voice recording: id, name, file path, duration and date. The constructor
 * rejects a null name or path, and an omitted date becomes default(DateTime).
 */
using System;

internal class VoiceMemo
{
    public int Id { get; }
    
    public string Name { get; }
    
    public string Path { get; }
    
    public double Duration { get; }
    
    
    public DateTime Date { get; }

    public VoiceMemo(int identifier, string name, string path, double duration, DateTime date = default)
    {
        this.Id = identifier;
        this.Name = name ?? throw new ArgumentNullException(nameof(name));
        this.Path = path ?? throw new ArgumentNullException(nameof(path));
        
        this.Duration = duration;
        this.Date = date;
    }
}
