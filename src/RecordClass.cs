namespace ARSoft.Tools.Net.Dns;

/// <summary>
/// Class of a DNS record
/// </summary>
public enum RecordClass : ushort
{
    /// <summary>
    /// Internet
    /// </summary>
    INet = 1,
}
