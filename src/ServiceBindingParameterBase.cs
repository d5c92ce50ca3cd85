/*
 * Holds one SVCB parameter as a numeric key and raw value bytes, and converts it between wire form
 * (a key, length and value triple) and zone text in the form keyN="..." with \DDD decimal escapes.
 * ParseAll and EncodeAll walk a whole parameter list through a shared position. TotalMaximumLength
 * gives exactly the bytes EncodeAll writes, so a caller can size the buffer first.
 */
using System.Text.RegularExpressions;

namespace ARSoft.Tools.Net.Dns;

/// <summary>
/// A service binding parameter of an SVCB record
/// </summary>
public class ServiceBindingParameterBase
{
    /// <summary>
    /// The key of the parameter
    /// </summary>
    public ushort Key { get; }

    /// <summary>
    /// The value of the parameter, as on the wire
    /// </summary>
    public byte[] Value { get; }

    /// <summary>
    /// Creates a new parameter from its key and wire value
    /// </summary>
    public ServiceBindingParameterBase(ushort key, byte[] value)
    {
        Key = key;
        Value = value;
    }

    internal string ParameterToString()
    {
        // Bytes outside printable ASCII 0x20 to 0x7e, and also quote and backslash, become a
        // backslash and three decimal digits, so 0x22 prints as \034 and 0x0a as \010.
        string value = string.Concat(Value.Select(b => b < 0x20 || b > 0x7e || b == '"' || b == '\\' ? $"\\{b:D3}" : ((char)b).ToString()));
        return $"key{Key}=\"{value}\"";
    }

    internal static ServiceBindingParameterBase Parse(string parameter)
    {
        // The split is at the first '=' only, so a value may contain '='; text with no '=' leaves
        // a single part, and parts[1] then throws IndexOutOfRangeException.
        string[] parts = parameter.Split('=', 2);
        // Each \DDD escape turns back into one character; a number above 255, such as \300, makes
        // byte.Parse throw.
        string value = Regex.Replace(parts[1].Trim('"'), @"\\\d{3}", match => ((char)byte.Parse(match.Value[1..])).ToString());
        return new(ushort.Parse(parts[0][3..]), [.. value.Select(c => (byte)c)]);
    }

    internal static List<ServiceBindingParameterBase> ParseAll(byte[] resultData, int startPosition, int length)
    {
        List<ServiceBindingParameterBase> parameters = [];
        // Reads key and length pairs until the RDATA length is used up; a value length that runs
        // past the array makes the range slice throw.
        for (int endPosition = startPosition + length; startPosition < endPosition; )
        {
            ushort key = DnsMessageBase.ParseUShort(resultData, ref startPosition);
            int valueLength = DnsMessageBase.ParseUShort(resultData, ref startPosition);
            parameters.Add(new(key, resultData[startPosition..(startPosition + valueLength)]));
            startPosition += valueLength;
        }
        return parameters;
    }

    internal static void EncodeAll(IEnumerable<ServiceBindingParameterBase> parameters, byte[] messageData, ref int currentPosition)
    {
        foreach (var parameter in parameters)
        {
            DnsMessageBase.EncodeUShort(messageData, ref currentPosition, parameter.Key);
            DnsMessageBase.EncodeUShort(messageData, ref currentPosition, (ushort)parameter.Value.Length);
            parameter.Value.CopyTo(messageData, currentPosition);
            currentPosition += parameter.Value.Length;
        }
    }

    /// <summary>
    /// Each parameter takes 2 key bytes, 2 length bytes and its value, so a single 3-byte value
    /// needs 7.
    /// </summary>
    internal static int TotalMaximumLength(IEnumerable<ServiceBindingParameterBase> parameters) => parameters.Sum(parameter => 4 + parameter.Value.Length);

    internal static string ToDisplayString(IEnumerable<ServiceBindingParameterBase> parameters) => string.Join(" ", parameters.Select(parameter => parameter.ParameterToString()));
}
