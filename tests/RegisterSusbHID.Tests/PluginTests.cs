using System;
using System.IO;
using System.Linq;
using System.Threading;
using HP.ExtLib;
using HP.ExtLib.ResourceManager;
using RegisterSusbHID;
using Xunit;

public class PluginTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so tests never share this folder.
    /// </summary>
    private readonly string folder = Directory.CreateTempSubdirectory().FullName;

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }

    [Fact]
    public void StartRegistersSusbHID()
    {
        new ApplicationStartService();

        // Devices is static and shared by all tests, so this looks for the exact tuple rather than
        // any entry. It waits up to five seconds because registration may finish after the
        // constructor returns.
        Assert.True(SpinWait.SpinUntil(
            () => ExtUSB.Devices.Contains(("10203", "5824", "SusbHID")), TimeSpan.FromSeconds(5)));
    }

    [Fact]
    public void StateChangeIsAccepted()
    {
        ApplicationStartService service = new ApplicationStartService();

        Assert.True(service.QueryTransition(ServiceComponentState.Started, string.Empty));
        Assert.True(service.TransitionTo(ServiceComponentState.Started, string.Empty));
    }

    [Fact]
    public void SoapHeaderHoldsTheOtpLinesInOrder()
    {
        string[] expected =
        {
            "<soapenv:Header>",
            "<otp:otp_prt_header>",
            "<otp:X-OTP>PIPPO</otp:X-OTP>",
            "<otp:X-OTP-VERSION>PLUTO</otp:X-OTP-VERSION>",
            "<otp:X-OTP-DEVICE_SERIAL>PAPERINO</otp:X-OTP-DEVICE_SERIAL>",
            "</otp:otp_prt_header>",
            "</soapenv:Header>",
        };

        // RemoveEmptyEntries drops blank lines, so only the order and text of the non-empty lines
        // count.
        Assert.Equal(expected, Util.GetSoapHeader().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
    }

    [Fact]
    public void CleanFolderDeletesOnlyMatchingFilesOfTheFolder()
    {
        Directory.CreateDirectory(Path.Combine(folder, "sub"));
        foreach (string name in new[] { "a.log", "b.txt", "sub/c.log" })
        {
            File.WriteAllText(Path.Combine(folder, name), name);
        }

        // sub/c.log must survive, which shows the pattern is applied to the top folder only.
        Util.CleanFolder(folder, "*.log");

        Assert.False(File.Exists(Path.Combine(folder, "a.log")));
        Assert.True(File.Exists(Path.Combine(folder, "b.txt")));
        Assert.True(File.Exists(Path.Combine(folder, "sub/c.log")));
    }

    [Fact]
    public void StoragePathsFollowTheirOwnDeviceFolder()
    {
        // The inputs start with "/" because GetDirectory returns no trailing separator.
        string extensibility = Util.GetExtensibilityStoragePath("/data.xml");
        string customer = Util.GetCustomerDataStoragePath("/data.xml");

        Assert.Equal(ExtDeviceInfo.GetDirectory(DirectoryPath.EXTENSIBILITY) + "/data.xml", extensibility);
        Assert.Equal(ExtDeviceInfo.GetDirectory(DirectoryPath.CUSTOMER_SETTINGS) + "/data.xml", customer);
        Assert.NotEqual(extensibility, customer);
    }

    [Fact]
    public void ReadFileGivesTextAndBytes()
    {
        string file = Path.Combine(folder, "in.txt");
        File.WriteAllText(file, "line one\nline two");

        Assert.Equal("line one\nline two", Util.ReadFileFromDisk(file));
        Assert.Equal(File.ReadAllBytes(file), Util.GetFileByteArray(file));
    }

    [Fact]
    public void IpListExpandsRangesAndRejectsOtherParts()
    {
        // Each range expands, with the later octet varying fastest: 2.7, 2.8, 3.7, 3.8.
        Assert.Equal(new[] { "10.1.2.7", "10.1.2.8", "10.1.3.7", "10.1.3.8" }, Util.GetIpList("10.1.2-3.7-8"));
        Assert.Equal(new[] { "10.1.5.7", "10.1.5.8" }, Util.GetIpList("10.1.5.7-8"));
        Assert.Throws<FormatException>(() => Util.GetIpList("10.1.x.7"));
    }

    [Fact]
    public void Base64FilesRoundTripOverSeveralChunks()
    {
        // The seed makes the content the same on every run. The encoded file must equal one
        // whole-content Base64 string, so chunking may add no padding or breaks.
        byte[] content = new byte[5000];
        new Random(1).NextBytes(content);
        string input = Path.Combine(folder, "in.bin");
        string encoded = Path.Combine(folder, "in.b64");
        string decoded = Path.Combine(folder, "out.bin");
        File.WriteAllBytes(input, content);

        Util.EncodeFileBase64(input, encoded);
        Util.DecodeFileBase64(encoded, decoded);

        Assert.Equal(Convert.ToBase64String(content), File.ReadAllText(encoded));
        Assert.Equal(content, File.ReadAllBytes(decoded));
    }
}
