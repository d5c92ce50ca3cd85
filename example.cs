/*
 * Round-trips an SVCB zone line, from the first argument or a default, through text, hex wire
 * bytes and back.
 */
#:project src/Dns.csproj
using ARSoft.Tools.Net.Dns;

var record = DnsRecordBase.Parse(DomainName.Parse("example.com."), args.Length > 0 ? args[0] : "_dns 300 IN SVCB 1 svc.example.net.");
byte[] wire = record.Encode();
Console.WriteLine(record);
Console.WriteLine(Convert.ToHexStringLower(wire));
Console.WriteLine(DnsRecordBase.Parse(wire));
