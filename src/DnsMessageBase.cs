/*
 * Reads and writes the big-endian 16-bit integers and length-prefixed ASCII names of the DNS wire
 * format. Each method moves a shared position index past what it handled, so calls can chain
 * through one buffer.
 */
using System.Buffers.Binary;
using System.Text;

namespace ARSoft.Tools.Net.Dns;

/// <summary>
/// Base class of DNS messages
/// </summary>
public abstract class DnsMessageBase
{
    internal static ushort ParseUShort(byte[] resultData, ref int currentPosition)
    {
        ushort value = BinaryPrimitives.ReadUInt16BigEndian(resultData.AsSpan(currentPosition));
        currentPosition += 2;
        return value;
    }

    internal static DomainName ParseDomainName(byte[] resultData, ref int currentPosition)
    {
        List<string> labels = [];
        // Each length byte is read, and the loop step then skips that many label bytes; a zero
        // byte ends the name, so 07 example 03 com 00 gives two labels and leaves the position
        // just after the zero.
        for (int length; (length = resultData[currentPosition++]) > 0; currentPosition += length)
            labels.Add(Encoding.ASCII.GetString(resultData, currentPosition, length));
        return new DomainName([.. labels]);
    }

    internal static void EncodeUShort(byte[] messageData, ref int currentPosition, ushort value)
    {
        BinaryPrimitives.WriteUInt16BigEndian(messageData.AsSpan(currentPosition), value);
        currentPosition += 2;
    }

    internal static void EncodeDomainName(byte[] messageData, int offset, ref int currentPosition, DomainName name, Dictionary<DomainName, ushort> domainNames, bool useCanonical)
    {
        foreach (string label in name.Labels)
        {
            messageData[currentPosition++] = (byte)label.Length;
            currentPosition += Encoding.ASCII.GetBytes(useCanonical ? label.ToLowerInvariant() : label, 0, label.Length, messageData, currentPosition);
        }
        // This zero root label is the +1 that DnsRecordBase.Encode adds to DomainName's
        // label-length sum when it sizes the buffer.
        messageData[currentPosition++] = 0;
    }
}
