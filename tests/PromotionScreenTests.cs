/*
 * Exercises the cross-promotion start button and exit panel against three fake apps, the second of
 * which has blank titles. The constructor starts the game and then installs the app list on
 * CrossPromotion.Instance. Helpers build each component with the child objects it reads. Each test
 * advances time with Engine.RunFrame and checks the resulting text, icon, slot visibility and
 * Application.openedURL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PromotionScreenTests : EngineTest
{
    private readonly List<CrossPromotionData> apps = new List<CrossPromotionData>();

    public PromotionScreenTests()
    {
        // Rows are apps and columns are the English and French titles; the blank middle row lets
        // tests check how an app without a name is shown.
        string[,] titles = { { "Game A", "Jeu A" }, { "", "" }, { "Game C", "Jeu C" } };
        for (int i = 0; i < 3; i++)
        {
            this.apps.Add(new CrossPromotionData
            {
                link = "https://store.example/details?id=com.example.app" + i,
                appIcon = new Texture2D(2, 2),
                appNameTranslations = new Dictionary<string, string> { { "en", titles[i, 0] }, { "fr", titles[i, 1] } },
            });
        }
        this.StartGame(new Uri(this.folder + "/none.xml").AbsoluteUri);
        // Assigned after StartGame, so this list replaces whatever promotion data the started game
        // holds.
        CrossPromotion.Instance.crossPromotionData = this.apps;
    }

    private StartCrossPromotion StartButton(string tag)
    {
        StartCrossPromotion start = new GameObject("StartCrossPromotion").AddComponent<StartCrossPromotion>();
        start.currentText = new GameObject("Title").AddComponent<Text>();
        // The title's tag controls letter case: the third test expects the "UpperCase" tag to turn
        // titles into capitals.
        start.currentText.tag = tag;
        start.currentIcon = new GameObject("Icon").AddComponent<RawImage>();
        return start;
    }

    /// <summary>An exit panel whose slots are shaped as a scene holds them.</summary>
    private ExitCrossPromotion ExitPanel(int slots, string tag)
    {
        // Each slot nests Frame and then Content under it, which is why Slot walks down two first
        // children before finding the title and the icon.
        Transform holder = new GameObject("AppsHolder").transform;
        for (int i = 0; i < slots; i++)
        {
            Transform slot = new GameObject("Slot").transform;
            slot.SetParent(holder);
            Transform frame = new GameObject("Frame").transform;
            frame.SetParent(slot);
            Transform content = new GameObject("Content").transform;
            content.SetParent(frame);
            Text text = new GameObject("TextGamePromotion").AddComponent<Text>();
            text.tag = tag;
            text.transform.SetParent(content);
            new GameObject("Icon").AddComponent<RawImage>().transform.SetParent(content);
        }
        GameObject panel = new GameObject("ExitCrossPromotion");
        // The panel is built inactive and only activated once appsHolder is set, so Awake and
        // OnEnable already see the slots when they run on activation.
        panel.SetActive(false);
        ExitCrossPromotion exit = panel.AddComponent<ExitCrossPromotion>();
        exit.appsHolder = holder;
        panel.SetActive(true);
        return exit;
    }

    private static Transform Slot(ExitCrossPromotion exit, int index, string child)
    {
        return exit.appsHolder.GetChild(index).GetChild(0).GetChild(0).Find(child);
    }

    [Fact]
    public void StartButtonShowsEachAppInTurnWrapsRoundAndOpensTheShownOne()
    {
        StartCrossPromotion start = this.StartButton("Untagged");
        List<string> shown = new List<string>();
        for (int i = 0; i < 4; i++)
        {
            Engine.RunFrame(start.refreshDataTime);
            shown.Add(start.currentText.text);
        }
        // Four refresh periods over three apps: the blank-titled app still takes its turn, and the
        // fourth period wraps back to the first app.
        Assert.Equal(new[] { "Game A", "", "Game C", "Game A" }, shown);
        Assert.Same(this.apps[0].appIcon, start.currentIcon.texture);

        start.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(this.apps[0].link, Application.openedURL);
    }

    [Fact]
    public void ExitPanelFillsSlotsHidesTheRestAndOpensTheClickedApp()
    {
        ExitCrossPromotion exit = this.ExitPanel(5, "Untagged");

        Assert.Equal("Game C", Slot(exit, 2, "TextGamePromotion").GetComponent<Text>().text);
        Assert.Same(this.apps[2].appIcon, Slot(exit, 2, "Icon").GetComponent<RawImage>().texture);
        // The blank-titled app's slot stays hidden, and slots 3 and 4 are hidden because there are
        // only three apps to fill them.
        Assert.Equal(new[] { true, false, true, false, false },
            new[] { 0, 1, 2, 3, 4 }.Select(i => exit.appsHolder.GetChild(i).gameObject.activeSelf));

        exit.ItemClicked(2);
        Assert.Equal(this.apps[2].link, Application.openedURL);
    }

    [Fact]
    public void TitlesFollowTheUpperCaseTagAndTheSelectedLanguage()
    {
        StartCrossPromotion start = this.StartButton("UpperCase");
        ExitCrossPromotion exit = this.ExitPanel(3, "UpperCase");
        Engine.RunFrame(start.refreshDataTime);
        Assert.Equal("GAME A", start.currentText.text);
        Assert.Equal("GAME A", Slot(exit, 0, "TextGamePromotion").GetComponent<Text>().text);

        // Changing the language alone is not enough; RefreshAppNames must be called on both
        // components, and the two later frames move the button from the first app to the third.
        LanguageManager.selectedLanguage = "fr";
        start.RefreshAppNames();
        exit.RefreshAppNames();
        Engine.RunFrame(start.refreshDataTime);
        Engine.RunFrame(start.refreshDataTime);

        Assert.Equal("JEU C", start.currentText.text);
        Assert.Equal("JEU C", Slot(exit, 2, "TextGamePromotion").GetComponent<Text>().text);
    }
}
