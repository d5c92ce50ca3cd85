namespace ARSoft.Tools.Net.Dns;

/// <summary>
/// Type of a DNS record
/// </summary>
public enum RecordType : ushort
{
    /// <summary>
    /// Service binding record
    /// </summary>
    Svcb = 64,
}
