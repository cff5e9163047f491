/*
 * Exercises the share page: the wallet sliding in and out, posting the daily report, and the
 * bag-of-the-day card with its screenshot upload, all through FB. Open resets the game and FB and
 * clears both shared flags, so each sharing button starts enabled. AssertPopupButtons checks the
 * page's main state: continue, report and bag buttons present, the card's buttons and caption
 * absent, and the bag button disabled or not. Paying tests compare TestGame.Bucks and the
 * saved-game bytes before and after.
 */
using System.IO;
using System.Reflection;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class ShareTests
{
    private static Player Open()
    {
        Player player = TestGame.Reset();
        FB.Reset();
        ShareMenu.GetInstance().SetDailyReportShared(false);
        ShareMenu.GetInstance().SetBagOfTheDayShared(false);
        player.Command("open share");
        Assert.Same(ShareMenu.s_Instance, TestGame.Manager().GetOverlayPage());
        return player;
    }

    private static void AssertPopupButtons(string screen, bool bBagShareDisabled)
    {
        Assert.Contains("button 0 (320,872)", screen);
        Assert.Contains("button 1 (320,398)", screen);
        // Carriage returns are removed and the match ends at a newline, so " disabled" is tested
        // as present or absent at the very end of the bag button's line.
        Assert.Contains("button 2 (320,758) \"\"" + (bBagShareDisabled ? " disabled" : "") + "\n", screen.Replace("\r", ""));
        Assert.DoesNotContain("button 3", screen);
        Assert.DoesNotContain("button 4", screen);
        Assert.DoesNotContain("Can you find", screen);
    }

    [Fact]
    public void Page_WipesTheWalletInAndContinueWipesItOutAndEndsTheBag()
    {
        Player player = TestGame.Reset();
        // The page is set directly and given two frames, so the wallet's position is read before
        // its move.
        TestGame.Manager().SetOverlayPage(ShareMenu.GetInstance());
        player.Frames(2);
        GameObject wallet = GameObject.Find("MenuContainer/Wallet");
        float start = wallet.transform.localPosition.y;
        player.Wait(1.0f);
        // After one second the wallet has moved more than 100 down.
        Assert.True(start > wallet.transform.localPosition.y + 100);
        GameObject bag = GameObject.Find("MenuContainer/ShareMenu/Bag/Baggage");
        Assert.NotNull(bag);

        // Continue clears the overlay and destroys the bag object; a second later the wallet is
        // inactive.
        player.Tap(320, 872);
        Assert.Null(TestGame.Manager().GetOverlayPage());
        Assert.True(bag.IsDestroyed());
        player.Wait(1.0f);
        Assert.False(wallet.activeSelf);
    }

    [Fact]
    public void DailyReport_ShareLogsInPostsTheReportAndPaysOnce()
    {
        Player player = Open();
        // The C# literal passes a backslash-n to the command, and the shared description comes out
        // with a real newline.
        player.Command("report Scanned 12 bags\\ntoday");
        int before = TestGame.Bucks();
        byte[] saved = TestGame.SavedGame();

        // The first share logs in, posts the report and pays 1000 bucks; the report button then
        // stays disabled.
        player.Tap(320, 398);
        Assert.True(FB.IsLoggedIn);
        SharedLink share = Assert.Single(FB.s_lShares);
        Assert.Equal("Scanned 12 bags\ntoday", share.m_szDescription);
        Assert.Equal("https://www.baggage-check.example/", share.m_Link.ToString());
        Assert.Equal(before + 1000, TestGame.Bucks());
        Assert.NotEqual(saved, TestGame.SavedGame());
        Assert.Contains("button 1 (320,398) \"\" disabled", player.Screen());

        // Still shared on the next opening; a new report (flag cleared) shares again, logged in.
        player.Tap(320, 872);
        player.Command("open share");
        Assert.Contains("button 1 (320,398) \"\" disabled", player.Screen());
        ShareMenu.s_Instance.SetDailyReportShared(false);
        player.Tap(320, 872);
        player.Command("open share");
        player.Tap(320, 398);
        // Already logged in, the second share adds one more post and another 1000.
        Assert.Equal(2, FB.s_lShares.Count);
        Assert.Equal(before + 2000, TestGame.Bucks());
    }

    [Fact]
    public void BagOfTheDay_ShowsTheCardWithItsCaptionAndCancelReturns()
    {
        // The caption of the bag's own item, with its rare flag set each way.
        sBaggageItemDefinition item = GameMaster.s_Instance.GetBagOfTheDay().GetIllegalItem().GetItemDefinition();
        // The rare flag belongs to shared item data, so the finally puts the original value back.
        bool bRare = item.m_bRare;
        try
        {
            foreach (bool bAsRare in new bool[] { false, true })
            {
                item.m_bRare = bAsRare;
                Player player = Open();
                player.Tap(320, 758);
                string card = player.Screen();
                // A rare item drops "the" from the caption, and the listing prints the line break
                // as backslash-n.
                string caption = (bAsRare ? "Can you find\\n" : "Can you find the\\n") + item.m_pszName + "?";
                Assert.Contains("text (320,298) \"" + caption + "\"", card);
                Assert.Contains("button 3 (170,1072)", card);
                Assert.Contains("button 4 (470,1072)", card);
                Assert.DoesNotContain("button 0", card);
                Assert.NotNull(GameObject.Find("MenuContainer/ShareMenu/Bag/Baggage"));
                Assert.Equal(1.8f, GameObject.Find("MenuContainer/ShareMenu/Bag").transform.localScale.x);

                // Button 4 cancels: the card's buttons go, the bag shrinks from 1.8 to 0.8 and the
                // bag button stays enabled.
                player.Tap(470, 1072);
                AssertPopupButtons(player.Screen(), false);
                Assert.Equal(0.8f, GameObject.Find("MenuContainer/ShareMenu/Bag").transform.localScale.x);
            }
        }
        finally
        {
            item.m_bRare = bRare;
        }
    }

    [Fact]
    public void BagOfTheDay_UploadCapturesTheCardWithoutButtonsAndPays()
    {
        Player player = Open();
        player.Tap(320, 758);
        int before = TestGame.Bucks();
        byte[] saved = TestGame.SavedGame();

        // The capture ends the frame of the tap, after the upload buttons went.
        player.Touch(170, 1072, TouchPhase.Began);
        player.Touch(170, 1072, TouchPhase.Ended);
        // By the end of the tap's frame the screenshot is taken but not uploaded, and the upload
        // buttons and their fade plate are hidden while the caption stays.
        Assert.True(GameMaster.s_Instance.ScreenShotTaken());
        Assert.Empty(FB.s_lUploads);
        string captured = player.Screen();
        Assert.DoesNotContain("button 3", captured);
        Assert.DoesNotContain("button 4", captured);
        Assert.Contains("Can you find", captured);
        Assert.False(GameObject.Find("MenuContainer/ShareMenu/BagOfTheDay/UploadButtonsFadePlate").GetComponent<SpriteRenderer>().enabled);

        // The upload goes on the next frame, to me/photos with the captured bytes, which begin
        // with the PNG signature.
        player.Frame();
        Assert.True(FB.IsLoggedIn);
        UploadedPhoto upload = Assert.Single(FB.s_lUploads);
        Assert.Equal("me/photos", upload.m_szQuery);
        Assert.Equal(GameMaster.s_Instance.GetScreenShot(), upload.m_aPng);
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, upload.m_aPng[0..4]);
        Assert.Equal(before + 1000, TestGame.Bucks());
        Assert.NotEqual(saved, TestGame.SavedGame());
        // After a successful upload the bag button is disabled.
        AssertPopupButtons(player.Screen(), true);
    }

    [Fact]
    public void BagOfTheDay_FailedUploadClosesTheCardAndKeepsTheButton()
    {
        Player player = Open();
        player.Tap(320, 758);
        int before = TestGame.Bucks();
        player.Touch(170, 1072, TouchPhase.Began);
        player.Touch(170, 1072, TouchPhase.Ended);

        // An empty capture: the Facebook stand-in then fails the upload.
        typeof(GameMaster).GetField("m_aScreenShot", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(GameMaster.s_Instance, new byte[0]);
        player.Frame();

        Assert.Empty(FB.s_lUploads);
        Assert.Equal(before, TestGame.Bucks());
        // No upload and no bucks, and the bag button stays enabled for another try.
        AssertPopupButtons(player.Screen(), false);
    }
}
