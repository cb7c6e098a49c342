/*
 * Drives the language system through the Town scene: choosing a pack with an option button,
 * loading packs by code, the fallback for unknown codes and missing keys, and restoring the saved
 * choice after the host is reset. Labels are found through their LangChild key, so each check
 * reads the same Text component the game updates.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LanguageTests : GameTest
{
    static Text LabelFor(string key)
    {
        // Takes the first LangChild with a matching key; if no label has that key, First throws
        // and the test fails instead of getting null.
        return Object.FindObjectsOfType<LangChild>().First(c => c.key == key).GetComponent<Text>();
    }

    [Fact]
    public void PickingGermanSwitchesLabelsAndButtonsAndClosesThePicker()
    {
        Host.LoadScene("Town");
        Host.RunSeconds(0.5f);
        var buttons = Object.FindObjectsOfType<LanguageOptionButton>();
        var german = buttons.First(b => b.langcode == "de");

        german.ClickSelect();

        Assert.Equal("de", Lang.instance.currentLanguageCode);
        Assert.Equal("START", LabelFor("start").text);
        Assert.Equal("Teilen", LabelFor("share").text);
        Assert.Equal("merchant", LabelFor("merchant").text);
        // closing re-enables every button (LanguageOptionUI.ClickCloseMe), then the picker hides
        Assert.All(buttons, b => Assert.True(b.GetComponent<Button>().interactable));
        Assert.False(LanguageOptionUI.instance.gameObject.activeSelf);
    }

    [Theory]
    [InlineData("fr", "start", "COMMENCER")]
    [InlineData("de", "start", "START")]
    [InlineData("es", "start", "JUGAR")]
    [InlineData("hu", "start", "JÁTÉK")]
    [InlineData("id", "start", "MAIN")]
    [InlineData("ko", "start", "플레이")]
    [InlineData("pl", "start", "GRAJ")]
    [InlineData("pt", "start", "COMEÇAR")]
    // the offer and store labels say what the game does
    [InlineData("hu", "share_for_10_rubies", "Oszd meg a játékot 10 rubintért")]
    [InlineData("ko", "restore_purchase", "구매 복원")]
    public void EveryPackIsReachableByItsCode(string code, string key, string text)
    {
        Host.LoadScene("Town");
        // Each row loads one pack directly by its code, without going through the picker, and
        // reads one key back.
        Lang.instance.initLanguageWithCode(code);
        Assert.Equal(text, Lang.instance.getText(key));
    }

    [Fact]
    public void UnknownCodeKeepsTheTextsAndMissingKeysShowThemselves()
    {
        Host.LoadScene("Town");
        Lang.instance.initLanguageWithCode("es");
        // A code with no pack, given after Spanish, is expected to leave the Spanish texts loaded,
        // and a key that has no text comes back as the key itself.
        Lang.instance.initLanguageWithCode("xx");
        Assert.Equal("Compartir", Lang.instance.getText("share"));
        Assert.Equal("no_such_key", Lang.instance.getText("no_such_key"));
    }

    [Fact]
    public void TheChoiceSurvivesARestart()
    {
        Host.LoadScene("Town");
        Lang.instance.setLanguageNameAndCode("Polski", "pl");

        // Resetting the host and registering the scenes again acts as a restart, so Polish can
        // only come back from what setLanguageNameAndCode saved in the data folder.
        Host.Reset();
        Scenes.Register();
        Host.LoadScene("Town");
        Assert.Equal("pl", Lang.instance.currentLanguageCode);
        Assert.Equal("Polski", Lang.instance.currentLanguageName);
        Assert.Equal("Udostępnij", Lang.instance.getText("share"));
        // The lookup already gives Polish right after loading, but the on-screen label is checked
        // only after half a second of play.
        Host.RunSeconds(0.5f);
        Assert.Equal("Udostępnij", LabelFor("share").text);
    }
}
