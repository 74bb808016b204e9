/*
 * Round-trips text through AesUtil file encryption and checks the settings that Get loads for the
 * shipped grades. The second test relies on Get.JsonFileName and the encrypted file holding the
 * same text. It then reads constants, flow bounds, valve delay arrays and controller gains for
 * grades 3095 and 4436, and checks the result for a grade that is not listed.
 */
using Valrolor.Cyvelin.DataLayer;
using Valrolor.Cyvelin.DataLayer.Models;
using Valrolor.Cyvelin.Settings;
using Xunit;

namespace Valrolor.Tests.Controller;

// Get reads the Data.enc that ships beside the Controller (copied beside the tests).
[Collection("DataLayer")]
public class SettingsTests
{
    [Fact]
    public void AesUtil_EncryptFile_DecryptsBackToTheSameText()
    {
        // Two fresh temporary files: one for the plain JSON and one for the encrypted output.
        var (plain, encrypted) = (Path.GetTempFileName(), Path.GetTempFileName());
        File.WriteAllText(plain, "{\"grades\": [3095, 4436]}");
        AesUtil.EncryptFile(plain, encrypted, Get.Password);

        // Encrypted bytes must differ from the plain bytes.
        Assert.NotEqual(File.ReadAllBytes(plain), File.ReadAllBytes(encrypted));
        Assert.Equal("{\"grades\": [3095, 4436]}", AesUtil.DecryptFile(encrypted, Get.Password));
        // ThrowsAny also accepts exception types derived from CryptographicException.
        Assert.ThrowsAny<System.Security.Cryptography.CryptographicException>(() => AesUtil.DecryptFile(encrypted, "wrong"));
    }

    [Fact]
    public void Get_ReadsTheShippedSettings_AndFallsBackTo3095()
    {
        // The plain JSON and the decrypted Data.enc must match, so editing one without the other
        // fails here.
        Assert.Equal(File.ReadAllText(Get.JsonFileName), AesUtil.DecryptFile(Get.JsonEncryptedFileName, Get.Password));
        Get.GetSettings();
        // GetSettings fills the static Constants values checked on the next line.
        Assert.Equal((1.2f, false, 6.5f), (Constants.FlowCoefInStartTracking, Constants.UseMT, Constants.DistanceXrayToLastMillStand));

        var continuous = Get.CoolingStrategy(3095);
        Assert.Equal((QuenchingStrategies.Continuous, CoolingStrategies.Late, 630f, 90f), (continuous.QuenchingStrategy, continuous.CoolingStrategy, continuous.CTDesired, continuous.CoolingRate1));
        Assert.All(continuous.FlowBounds, b => Assert.Equal((100, 170), (b.Lower, b.Upper)));
        // Four delay arrays, one entry per header for each of the 19 headers.
        Assert.Equal([19, 19, 19, 19], new[] { continuous.ValvesTopOnDelays, continuous.ValvesTopOffDelays, continuous.ValvesBottomOnDelays, continuous.ValvesBottomOffDelays }.Select(x => x.Length));
        Assert.Equal((0.5f, 2f), (continuous.MainController.P, continuous.TrimmingController.P));

        var isothermal = Get.CoolingStrategy(4436);
        Assert.Equal((QuenchingStrategies.Isothermal, 600f, 720f, 1.5f), (isothermal.QuenchingStrategy, isothermal.CTDesired, isothermal.IsothermalTempratureDesired, isothermal.InIsothermalSeconds));
        // Grade 1234 gets the same CTDesired as 3095.
        Assert.Equal(continuous.CTDesired, Get.CoolingStrategy(1234).CTDesired);
    }
}
