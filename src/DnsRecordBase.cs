using System.Buffers.Binary;

namespace ARSoft.Tools.Net.Dns;

/// <summary>
/// Base class of DNS records
/// </summary>
public abstract class DnsRecordBase
{
    /// <summary>
    /// The domain name of the record (owner)
    /// </summary>
    public DomainName Name { get; private set; }

    /// <summary>
    /// The type of the record
    /// </summary>
    public RecordType RecordType { get; private set; }

    /// <summary>
    /// The class of the record
    /// </summary>
    public RecordClass RecordClass { get; private set; }

    /// <summary>
    /// The duration in seconds the record may be cached
    /// </summary>
    public int TimeToLive { get; private set; }

    internal DnsRecordBase() { }

    protected DnsRecordBase(DomainName name, RecordType recordType, RecordClass recordClass, int timeToLive)
    {
        Name = name;
        RecordType = recordType;
        RecordClass = recordClass;
        TimeToLive = timeToLive;
    }

    internal abstract void ParseRecordData(byte[] resultData, int startPosition, int length);

    internal abstract void ParseRecordData(DomainName origin, string[] stringRepresentation);

    internal abstract string RecordDataToString();

    protected internal abstract int MaximumRecordDataLength { get; }

    protected internal abstract void EncodeRecordData(byte[] messageData, int offset, ref int currentPosition, Dictionary<DomainName, ushort> domainNames, bool useCanonical);

    /// <summary>
    /// Reads a name of zone text relative to the origin
    /// </summary>
    protected static DomainName ParseDomainName(DomainName origin, string name)
    {
        if (name == "@")
            return origin;
        DomainName domainName = DomainName.Parse(name);
        return name.EndsWith('.') ? domainName : new DomainName([.. domainName.Labels, .. origin.Labels]);
    }

    /// <summary>
    /// Returns the record in zone text form
    /// </summary>
    public override string ToString() => $"{Name} {TimeToLive} IN {RecordType.ToString().ToUpperInvariant()} {RecordDataToString()}";

    /// <summary>
    /// Writes the record in its wire format (RFC 1035, section 4.1.3)
    /// </summary>
    public byte[] Encode()
    {
        byte[] data = new byte[Name.MaximumRecordDataLength + 1 + 10 + MaximumRecordDataLength];
        int position = 0;
        DnsMessageBase.EncodeDomainName(data, 0, ref position, Name, null, false);
        DnsMessageBase.EncodeUShort(data, ref position, (ushort)RecordType);
        DnsMessageBase.EncodeUShort(data, ref position, (ushort)RecordClass);
        BinaryPrimitives.WriteInt32BigEndian(data.AsSpan(position), TimeToLive);
        int dataStart = position + 6;
        position = dataStart;
        EncodeRecordData(data, 0, ref position, null, false);
        BinaryPrimitives.WriteUInt16BigEndian(data.AsSpan(dataStart - 2), (ushort)(position - dataStart));
        return data[..position];
    }

    /// <summary>
    /// Reads a record from its wire format
    /// </summary>
    public static DnsRecordBase Parse(byte[] data)
    {
        int position = 0;
        DomainName name = DnsMessageBase.ParseDomainName(data, ref position);
        var recordType = (RecordType)DnsMessageBase.ParseUShort(data, ref position);
        var recordClass = (RecordClass)DnsMessageBase.ParseUShort(data, ref position);
        int timeToLive = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(position));
        position += 4;
        int length = DnsMessageBase.ParseUShort(data, ref position);
        DnsRecordBase record = Create(name, recordType, recordClass, timeToLive);
        record.ParseRecordData(data, position, length);
        return record;
    }

    /// <summary>
    /// Reads a record from a line of zone text
    /// </summary>
    public static DnsRecordBase Parse(DomainName origin, string line)
    {
        string[] tokens = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (tokens.Length < 4 || tokens[2] != "IN")
            throw new FormatException();
        DnsRecordBase record = Create(ParseDomainName(origin, tokens[0]), Enum.Parse<RecordType>(tokens[3], true), RecordClass.INet, int.Parse(tokens[1]));
        record.ParseRecordData(origin, tokens[4..]);
        return record;
    }

    private static DnsRecordBase Create(DomainName name, RecordType recordType, RecordClass recordClass, int timeToLive)
    {
        DnsRecordBase record = recordType == RecordType.Svcb ? new SvcbRecord() : throw new NotSupportedException();
        (record.Name, record.RecordType, record.RecordClass, record.TimeToLive) = (name, recordType, recordClass, timeToLive);
        return record;
    }
}
