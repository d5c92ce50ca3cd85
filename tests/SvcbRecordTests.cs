/*
 * xUnit tests that pin the wire bytes and zone text of SvcbRecord through DnsRecordBase's encode
 * and parse paths, all relative to the example.com. origin.
 */
using System;
using ARSoft.Tools.Net.Dns;
using Xunit;

public class SvcbRecordTests
{
    private static readonly DomainName Origin = DomainName.Parse("example.com.");

    [Fact]
    public void WritesAndReadsWireFormat()
    {
        var record = new SvcbRecord(Origin, 300, 1, null, [new ServiceBindingParameterBase(1, [0x68, 0x32, 0x22])]);
        byte[] wire = record.Encode();
        // The header gives type 64, class 1, TTL 300 and an RDATA length of 10: 2 bytes for
        // priority 1, 1 for the root target and 7 for key 1 with its 3-byte value.
        Assert.Equal("076578616d706c6503636f6d00" + "0040" + "0001" + "0000012c" + "000a" + "0001" + "00" + "00010003683222", Convert.ToHexStringLower(wire));
        Assert.Equal("example.com. 300 IN SVCB 1 . key1=\"h2\\034\"", DnsRecordBase.Parse(wire).ToString());
    }

    [Fact]
    public void ReadsZoneText()
    {
        var record = (SvcbRecord)DnsRecordBase.Parse(Origin, "_dns 3600 IN svcb 0 @");
        Assert.Equal("_dns.example.com. 3600 IN SVCB 0 example.com.", record.ToString());
        Assert.Equal("0 example.com.", record.ToDisplayString());
        Assert.Equal("a.example.net. 1 IN SVCB 1 b.example.com. key1=\"h2\\034\"", DnsRecordBase.Parse(Origin, "a.example.net. 1 IN SVCB 1 b key1=\"h2\\034\"").ToString());
    }

    /// <summary>
    /// The CH line and the three-token line fail DnsRecordBase.Parse's token check; the first line
    /// passes that check and is expected to fail while its record data is read.
    /// </summary>
    [Theory]
    [InlineData("_dns 3600 IN SVCB 0")]
    [InlineData("_dns 3600 CH SVCB 0 @")]
    [InlineData("_dns 3600 IN")]
    public void RejectsBadZoneText(string line) => Assert.Throws<FormatException>(() => DnsRecordBase.Parse(Origin, line));
}
