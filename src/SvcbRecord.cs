using System;
using System.Collections.Generic;
using System.Linq;


namespace ARSoft.Tools.Net.Dns;

/// <summary>
/// Generic service binding record (experimental)
/// </summary>
/// <remarks>https://tools.ietf.org/html/draft-ietf-dnsop-svcb-https-01</remarks>
public class SvcbRecord : DnsRecordBase
{
    /// <summary>
    /// The priority of the service for clients choice (0 is alias mode, otherwise service mode, lower is higher priority)
    /// </summary>
    public ushort SvcPriority { get; private set; }

    /// <summary>
    /// The target name of the service (if empty, the owner name is to be used)
    /// </summary>
    public DomainName TargetName { get; private set; }

    /// <summary>
    /// Service binding parameters of this instance (only used in service mode)
    /// </summary>
    public List<ServiceBindingParameterBase> Parameters { get; private set; }

    internal SvcbRecord()
    { }

    /// <summary>
    /// Creates a new instance of the <see cref="SvcbRecord"/> class
    /// </summary>
    /// <param name="name">The domainname of the record (owner)</param>
    /// <param name="timeToLive">The duration in seconds the record may be cached, 0 means no caching should be done</param>
    /// <param name="svcPriority">Service instance priority</param>
    /// <param name="targetName">The target name of the record</param>
    /// <param name="parameters">Array of service binding parameters (only used in service mode)</param>
    public SvcbRecord(DomainName name, int timeToLive, ushort svcPriority, DomainName targetName, IEnumerable<ServiceBindingParameterBase> parameters = null) : this(name, RecordType.Svcb, timeToLive, svcPriority, targetName, parameters) { }

    protected SvcbRecord(DomainName name, RecordType recordType, int timeToLive, ushort svcPriority, DomainName targetName, IEnumerable<ServiceBindingParameterBase> parameters = null)
        : base(name, recordType, RecordClass.INet, timeToLive)
    {
        SvcPriority = svcPriority;
        // A null target falls back to the root name, so the encoders and the length calculation
        // never meet a null target.
        TargetName = targetName ?? DomainName.Root;
        // The parameters are copied into a new list, and null becomes an empty list, so Parameters
        // is never null after this constructor.
        Parameters = parameters != null ? new List<ServiceBindingParameterBase>(parameters) : new List<ServiceBindingParameterBase>();
    }

    internal override void ParseRecordData(byte[] resultData, int startPosition, int length)
    {
        int endPos = startPosition + length;
        SvcPriority = DnsMessageBase.ParseUShort(resultData, ref startPosition);
        TargetName = DnsMessageBase.ParseDomainName(resultData, ref startPosition);

        // The parameters take whatever bytes remain between the target name and the end of the
        // record data, so endPos must be fixed before the two reads above advance startPosition.
        Parameters = ServiceBindingParameterBase.ParseAll(resultData, startPosition, endPos - startPosition);
    }

    internal override void ParseRecordData(DomainName origin, string[] stringRepresentation)
    {
        // Zone text needs at least a priority and a target name; the parameters follow them.
        if (stringRepresentation.Length < 2)
            throw new FormatException();

        SvcPriority = ushort.Parse(stringRepresentation[0]);
        TargetName = ParseDomainName(origin, stringRepresentation[1]);

        Parameters = [.. stringRepresentation[2..].Select(ServiceBindingParameterBase.Parse)];
    }


    /// <summary>
    /// Returns the display string of the record data
    /// </summary>
    /// <returns>priority, target name and service parameters</returns>
    public string ToDisplayString()
    {
        string parameters = ServiceBindingParameterBase.ToDisplayString(Parameters);

        // With no parameters, the trailing separator is left out, giving for example "1 ." instead
        // of "1 . ".
        if (parameters.Length > 0)
        {
            return $"{SvcPriority} {TargetName} {parameters}";
        }
        else
        {
            return $"{SvcPriority} {TargetName}";
        }
    }
 
    internal override string RecordDataToString()
    {
        var recordData = SvcPriority.ToString() + " " + TargetName?.ToString();
        if (Parameters is not null && Parameters.Count > 0)
        {
            recordData += " " + string.Join(" ", Parameters.Select((p) => p.ParameterToString()));
        }
        return recordData;
    }

    /// <summary>
    /// Two bytes for the priority, the target name's maximum length plus one, then room for all
    /// parameters.
    /// </summary>
    protected internal override int MaximumRecordDataLength => 2 + TargetName.MaximumRecordDataLength + 1 + ServiceBindingParameterBase.TotalMaximumLength(Parameters);

    protected internal override void EncodeRecordData(byte[] messageData, int offset, ref int currentPosition, Dictionary<DomainName, ushort> domainNames, bool useCanonical)
    {
        DnsMessageBase.EncodeUShort(messageData, ref currentPosition, SvcPriority);
        // No compression dictionary is passed, so the target name is always written uncompressed
        // even when other names in the message are compressed.
        DnsMessageBase.EncodeDomainName(messageData, offset, ref currentPosition, TargetName, null, useCanonical);
        ServiceBindingParameterBase.EncodeAll(Parameters, messageData, ref currentPosition);
    }
}
