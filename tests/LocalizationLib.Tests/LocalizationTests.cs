using System.IO;
using System.Reflection;
using System.Text;
using LocalizationLib;
using Xunit;

public class LocalizationTests
{
    const string Xml =
        "<Localized>" +
        "<L ID=\"Hello\" FS=\"0\" FR=\"Bonjour|toi\" EN=\"Hello|you\" />" +
        "<!-- a comment between entries -->" +
        "<L ID=\"Team\" FS=\"1\" FR=\"Equipe %TEAM\" EN=\"Team %TEAM\" />" +
        "</Localized>";

    [Fact]
    public void Init_then_strings_read_in_each_language()
    {
        Localization.Init(new MemoryStream(Encoding.UTF8.GetBytes(Xml)), new[] { "FR", "EN" });
        Assert.Throws<System.Exception>(() => Localization.Init(new MemoryStream(Encoding.UTF8.GetBytes(Xml)), new[] { "FR" }));

        string nl = System.Environment.NewLine;
        Assert.Equal("Bonjour" + nl + "toi ", Localization.TraductString("Hello"));
        Localization.SetStringVariable("%TEAM", "Lions");
        Assert.Equal("Equipe Lions ", Localization.FormatString("Team"));
        // A missing key: TraductString gives it back, FormatString marks it.
        Assert.Equal("Nope", Localization.TraductString("Nope"));
        Assert.Equal("__Nope", Localization.FormatString("Nope"));
        // SetLanguage takes a WPF page, which Mono cannot load: the language is set as it sets it.
        typeof(Localization).GetField("m_sLanguage", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "EN");
        Assert.Equal("Hello" + nl + "you ", Localization.TraductString("Hello"));
    }
}
