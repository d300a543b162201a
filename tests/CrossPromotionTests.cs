/*
 * These tests run the cross-promotion loader end to end against a content server that is written
 * as files under the test folder and fetched through file URLs. Serve lays out the assets path
 * XML, icons, covers and a versioned list, and StartGame then restarts the scene and runs frames
 * until loading finishes. One test covers a first download. Another covers restarts that must
 * reuse the disk cache. A third covers inputs that fall back to the bundled list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CrossPromotionTests : EngineTest
{
    private string Data => Application.persistentDataPath;

    /// <summary>
    /// Writes a content server with this game's own entry and the given number of other apps
    /// (every second one without a cover); returns the URL of its AssetbundlesPath.xml.
    /// </summary>
    private string Serve(int version, int otherApps, string title = "Game", string firstIcon = null)
    {
        string server = Path.Combine(this.folder, "server");
        // The trailing slash makes the file URL name a folder, so names appended to it, as in the
        // XML's path and icon_path, resolve inside server.
        string url = new Uri(server + "/").AbsoluteUri;
        Directory.CreateDirectory(server + "/Icons/Android");
        Directory.CreateDirectory(server + "/Covers/Android");
        Directory.CreateDirectory(server + "/Android/" + GlobalVariables.applicationID);
        File.WriteAllText(server + "/AssetbundlesPath.xml", "<xml><path>" + url + "</path></xml>");

        string apps = "";
        // The loop runs from 0 through otherApps, and entry 0 carries this game's own id, so
        // Serve(3, 11) writes 12 entries, 11 of them other apps.
        for (int i = 0; i <= otherApps; i++)
        {
            string id = i == 0 ? GlobalVariables.applicationID : "com.example.other" + i;
            string icon = i == 1 && firstIcon != null ? firstIcon : title + i;
            // Odd entries get a cover and even ones an empty element, so 11 other apps give covers
            // for 1, 3, 5, 7, 9 and 11, six in all.
            string cover = i % 2 == 1 ? "cover" + title + i : "";
            // These bytes open a PNG, the header the Texture2D stub accepts; the covers below open
            // as a JPEG.
            File.WriteAllBytes(server + "/Icons/Android/" + icon + ".png", new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' });
            if (cover != "")
            {
                File.WriteAllBytes(server + "/Covers/Android/" + cover + ".jpg", new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
            }
            apps += "<app><icon>" + icon + "</icon><cover>" + cover + "</cover><link_android>https://store.example/details?id=" + id
                + "</link_android><gameTitle><language id=\"en\">" + title + " " + i + "</language></gameTitle></app>";
        }
        File.WriteAllText(server + "/Android/" + GlobalVariables.applicationID + "/CrossPromotionData.xml",
            "<xml version=\"" + version + "\" icon_path=\"" + url + "Icons/\" cover_path=\"" + url + "Covers/\">" + apps + "</xml>");
        return url + "AssetbundlesPath.xml";
    }

    private static IEnumerable<string> Titles(string title, int count)
    {
        return Enumerable.Range(1, count).Select(i => title + " " + i);
    }

    [Fact]
    public void DownloadStoresTheListIconsAndCoversWithoutTheOwnApp()
    {
        List<string> titles = this.StartGame(this.Serve(3, 11));

        Assert.True(CrossPromotion.crossPromotionLoaded);
        Assert.Equal("HideLoading", ZenvirixCMSBinding.lastMessage);
        // The list holds ten titles, Game 1 to Game 10, while eleven icon files and six covers are
        // expected in the cache.
        Assert.Equal(Titles("Game", 10), titles);
        Assert.All(CrossPromotion.Instance.crossPromotionData, d => Assert.NotNull(d.appIcon));
        Assert.Equal(11, Directory.GetFiles(this.Data + "/Icons").Length);
        Assert.Equal(6, Directory.GetFiles(this.Data + "/Covers").Length);
        Assert.Equal(6, CrossPromotion.Instance.coversCrossPromotionData.Count);
        Assert.True(File.Exists(this.Data + "/DataXML/CrossPromotionData.xml"));
        Assert.Equal(3, PlayerPrefs.GetInt("CrossPromotionVersion"));
    }

    [Theory]
    [InlineData("unchanged version")]
    [InlineData("unreachable server")]
    [InlineData("icons time out")]
    public void RestartLoadsTheCachedList(string restart)
    {
        this.StartGame(this.Serve(3, 11));
        float timeToDownloadIcons = 22f;
        switch (restart)
        {
            case "unchanged version":
                // The server keeps version 3 but has new titles; the titles still read Game, so
                // the cached list is the one kept.
                this.Serve(3, 11, "New");
                break;
            case "unreachable server":
                Directory.Delete(this.folder + "/server", true);
                break;
            case "icons time out":
                // Version 4 is offered, but StartGame's frames last 0.01 s, so the 0.05 s icon
                // limit passes after about five frames; the saved version stays 3 and the old
                // titles remain.
                this.Serve(4, 11, "New");
                timeToDownloadIcons = 0.05f;
                break;
        }

        List<string> titles = this.StartGame(new Uri(this.folder + "/server/AssetbundlesPath.xml").AbsoluteUri, timeToDownloadIcons);

        Assert.True(CrossPromotion.crossPromotionLoaded);
        Assert.Equal(Titles("Game", 10), titles);
        Assert.Equal(3, PlayerPrefs.GetInt("CrossPromotionVersion"));
    }

    [Theory]
    [InlineData("no server, no cache")]
    [InlineData("assets path not XML")]
    [InlineData("assets path without elements")]
    [InlineData("fewer than ten other apps")]
    [InlineData("cached icon gone")]
    [InlineData("icon name leaving its folder")]
    public void FallsBackToTheBundledList(string situation)
    {
        string assetsPathXML = new Uri(this.folder + "/none.xml").AbsoluteUri;
        switch (situation)
        {
            case "assets path not XML":
                File.WriteAllText(this.folder + "/none.xml", "not xml");
                break;
            case "assets path without elements":
                File.WriteAllText(this.folder + "/none.xml", "<xml/>");
                break;
            case "fewer than ten other apps":
                // Nine other apps, one fewer than the ten that the download case lists.
                assetsPathXML = this.Serve(3, 9);
                break;
            case "cached icon gone":
                assetsPathXML = this.Serve(3, 11);
                // A first run fills the cache; deleting one cached icon leaves the second run,
                // with the same version, facing an incomplete cache.
                this.StartGame(assetsPathXML);
                File.Delete(this.Data + "/Icons/Game5.png");
                break;
            case "icon name leaving its folder":
                // Cached under the data folder, Icons/../../escaped.png would land at
                // folder/escaped.png, which the last assert checks is absent.
                assetsPathXML = this.Serve(3, 11, "Game", "../../escaped");
                break;
        }
        // The CMS instance is static, so this flag is reset in finally for the tests that follow.
        ZenvirixCMS.Instance.fakeLoadingReady = true;

        try
        {
            // The bundled list holds Bundled Game 1 to Bundled Game 3, with two covers.
            Assert.Equal(Titles("Bundled Game", 3), this.StartGame(assetsPathXML));
            Assert.False(CrossPromotion.crossPromotionLoaded);
            Assert.Equal("ShowStartInterstitial###1", ZenvirixCMSBinding.lastMessage);
            Assert.All(CrossPromotion.Instance.crossPromotionData, d => Assert.NotNull(d.appIcon));
            Assert.Equal(2, CrossPromotion.Instance.coversCrossPromotionData.Count);
            Assert.False(File.Exists(this.folder + "/escaped.png"));
        }
        finally
        {
            ZenvirixCMS.Instance.fakeLoadingReady = false;
        }
    }
}
