namespace ARSoft.Tools.Net.Dns;

/// <summary>
/// A domain name, made of labels
/// </summary>
public class DomainName
{
    /// <summary>
    /// The root name, which has no labels
    /// </summary>
    public static DomainName Root { get; } = new([]);

    internal string[] Labels { get; }

    internal DomainName(string[] labels) => Labels = labels;

    /// <summary>
    /// Reads a domain name from its dotted text; the trailing dot is optional
    /// </summary>
    public static DomainName Parse(string name) => new(name.Split('.', StringSplitOptions.RemoveEmptyEntries));

    internal int MaximumRecordDataLength => Labels.Sum(label => label.Length + 1);

    /// <summary>
    /// Returns the name with a trailing dot
    /// </summary>
    public override string ToString() => Labels.Length == 0 ? "." : string.Join(".", Labels) + ".";
}
