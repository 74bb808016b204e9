using Valrolor.Cyvelin.Settings;

// Encrypts a settings JSON into Data.enc (AesUtil.EncryptFile, Get.Password) and reads it back
// with Get. Usage: dotnet run --project Valrolor.Cyvelin.Settings/example -- <Data.json> [<Data.enc>]
AesUtil.EncryptFile(args[0], Get.JsonEncryptedFileName, Get.Password);
Get.GetSettings();
foreach (var grade in new uint[] { 3095, 4436 })
{
    var s = Get.CoolingStrategy(grade);
    Console.WriteLine($"{grade}: {s.QuenchingStrategy} {s.CoolingStrategy} CT {s.CTDesired} flows {s.FlowBounds[0].Lower}..{s.FlowBounds[0].Upper} PID {s.MainController.P}/{s.MainController.I}");
}
if (args.Length > 1)
    File.Copy(Get.JsonEncryptedFileName, args[1], true);
