/*
 * Drives the buy-bucks page through the test Player: opening it, scrolling its pack list, closing
 * it, buying packs and earning bucks from a rewarded video. Each test starts from TestGame.Reset
 * through Open. It then taps, drags or touches at screen coordinates and checks the text listing
 * from player.Screen, TestGame.Bucks and the saved-game bytes. Tests that change shared static
 * state (StandInStore.s_bPays, the AdColony zone, the OnV4VCResult delegate) put it back in a
 * finally block, so later tests see the same setup.
 */
using System.Globalization;
using System.IO;
using Stores;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class BuyBucksTests
{
    /// <summary>
    /// The zone the free-bucks button plays; the disabled-button test configures another zone and
    /// then restores this one.
    /// </summary>
    private const string GAME_ZONE = "YOUR_ADCOLONY_ZONE_ID";

    private static Player Open()
    {
        // Every test starts from a reset game, so the list is at its top and nothing has been
        // bought; the assert makes sure the command really made this page the tutorial page.
        Player player = TestGame.Reset();
        player.Command("open buybucks");
        Assert.Same(BuyBucksMenu.s_Instance, TestGame.Manager().GetTutorialPage());
        return player;
    }

    [Fact]
    public void Page_ListsEveryPackAndScrollsWithinItsRange()
    {
        Player player = Open();

        string top = player.Screen();
        Assert.Contains("button 8 (320,250) \"FREE!\"", top);
        Assert.Contains("button 1 (320,480) \"$0.99\"", top);
        // Pack descriptions can hold line breaks, so Quote turns them into the form the listing
        // prints.
        Assert.Contains("text (430,334) " + Quote(Purchaser.s_aProducts[0].m_szDescription), top);

        // Far past the end: the last pack stops at the bottom of the list (range 1136 - 2074).
        player.Drag(320, 1100, 320, 100);
        // Each drag moves 1000 up, 2000 in all, far more than the 938-pixel range, so only the
        // clamp sets where the last pack ends.
        player.Drag(320, 1100, 320, 100);
        string bottom = player.Screen();
        Assert.Contains("button 7 (320,922) \"$99.99\"", bottom);
        // No single screen shows all seven packs, so each description and price is looked for in
        // the top and bottom listings together.
        string[] aPrices = { "$0.99", "$2.99", "$4.99", "$9.99", "$19.99", "$49.99", "$99.99" };
        for (int i = 0; i < 7; i++)
        {
            Assert.Contains(Quote(Purchaser.s_aProducts[i].m_szDescription), top + bottom);
            Assert.Contains(Quote(aPrices[i]), top + bottom);
        }

        // Two 800-pixel drags down overshoot the top, which clamps the FREE! button back to y 250.
        player.Drag(320, 300, 320, 1100);
        player.Drag(320, 300, 320, 1100);
        Assert.Contains("button 8 (320,250) \"FREE!\"", player.Screen());
    }

    [Fact]
    public void CloseButton_ClosesThePage()
    {
        Player player = Open();

        // Closing clears the tutorial page and leaves LabFront as the main page.
        player.Tap(592, 48);

        Assert.Null(TestGame.Manager().GetTutorialPage());
        Assert.Same(LabFront.s_Instance, TestGame.Manager().GetPage());
    }

    [Fact]
    public void Pack_UnpaidAddsNothingPaidAddsItsBucksAndSaves()
    {
        Player player = Open();
        int before = TestGame.Bucks();

        // The store answers on the frame after the tap: until then the packs are disabled.
        player.Touch(320, 480, TouchPhase.Began);
        player.Touch(320, 480, TouchPhase.Ended);
        string busy = player.Screen();
        // While a purchase is pending both paid packs are disabled, but the free button is not.
        Assert.Contains("\"$0.99\" disabled", busy);
        Assert.Contains("\"$2.99\" disabled", busy);
        Assert.DoesNotContain("\"FREE!\" disabled", busy);

        // With s_bPays false the store answers without paying: no bucks, the packs enabled again
        // and the page still open.
        player.Frames(Player.SETTLE_FRAMES);
        Assert.Equal(before, TestGame.Bucks());
        Assert.DoesNotContain("disabled", player.Screen());
        Assert.Same(BuyBucksMenu.s_Instance, TestGame.Manager().GetTutorialPage());

        byte[] saved = TestGame.SavedGame();
        // Setting s_bPays makes the store complete the purchase; the finally resets it so no later
        // test gets paid.
        StandInStore.s_bPays = true;
        try
        {
            player.Tap(320, 710);
        }
        finally
        {
            StandInStore.s_bPays = false;
        }
        // The tap at y 710 is the second pack, so its m_Bucks are added and the saved game
        // changes.
        Assert.Equal(before + Purchaser.s_aProducts[1].m_Bucks, TestGame.Bucks());
        Assert.NotEqual(saved, TestGame.SavedGame());
    }

    [Fact]
    public void FreeButton_DisabledWithoutAVideoAndPlaysNothing()
    {
        Player player = Open();
        int before = TestGame.Bucks();
        try
        {
            // With the game's zone missing from the configuration there is no video for it, and
            // after one frame FREE! is disabled.
            AdColony.Configure("version:1.0,store:google", "YOUR_ADCOLONY_APP_ID", "another-zone");
            player.Frame();
            Assert.Contains("\"FREE!\" disabled", player.Screen());

            player.Tap(320, 250);
            // Calling PlayV4VCAd directly shows that even a forced play pays nothing and leaves
            // the music running.
            BuyBucksMenu.s_Instance.PlayV4VCAd(GAME_ZONE, true, false);
            Assert.True(GameMaster.s_Instance.GetMusic().isPlaying);
            Assert.Equal(before, TestGame.Bucks());
            Assert.Same(BuyBucksMenu.s_Instance, TestGame.Manager().GetTutorialPage());
        }
        finally
        {
            AdColony.Configure("version:1.0,store:google", "YOUR_ADCOLONY_APP_ID", GAME_ZONE);
        }
        player.Frame();
        Assert.DoesNotContain("\"FREE!\" disabled", player.Screen());
    }

    [Fact]
    public void FreeButton_PlaysTheAdAndPaysItsRewardWithTheMusicPaused()
    {
        Player player = Open();
        int before = TestGame.Bucks();
        byte[] saved = TestGame.SavedGame();
        bool bMusicDuringAd = true;
        // Wraps the game's handler so the music state can be read at the moment the reward
        // arrives, then passes the result on unchanged.
        AdColony.V4VCResultDelegate gameResult = AdColony.OnV4VCResult;
        AdColony.OnV4VCResult = delegate (bool success, string name, int amount)
        {
            bMusicDuringAd = GameMaster.s_Instance.GetMusic().isPlaying;
            gameResult(success, name, amount);
        };
        try
        {
            player.Tap(320, 250);
        }
        finally
        {
            AdColony.OnV4VCResult = gameResult;
        }

        // The expected total is the starting bucks plus the amount AdColony reports for the
        // reward.
        int after = before + AdColony.s_CurrencyAmount;
        Assert.False(bMusicDuringAd);
        Assert.True(GameMaster.s_Instance.GetMusic().isPlaying);
        Assert.Equal(after, TestGame.Bucks());
        Assert.NotEqual(saved, TestGame.SavedGame());
        Assert.Null(TestGame.Manager().GetTutorialPage());

        // A third of a second into the one-second count, with bills flying to the wallet.
        Text shown = GameObject.Find("MenuContainer/Wallet/WalletBucks").GetComponent<Text>();
        // The wallet text has thousands separators in the current culture, so it is parsed that
        // way; mid-count it lies strictly between the old and new totals.
        int counted = int.Parse(shown.text, NumberStyles.AllowThousands, CultureInfo.CurrentCulture);
        Assert.InRange(counted, before + 1, after - 1);
        Assert.Contains(Object.FindObjectsOfType<SpriteRenderer>(), r => r.name == "Bill");

        // After 1.5 seconds the one-second count is done and the text equals the N0 form of the
        // total.
        player.Wait(1.5f);
        Assert.Equal(after.ToString("N0"), shown.text);
    }

    /// <summary>
    /// Wraps the text in quotes and writes each newline as backslash-n, matching how the screen
    /// listing prints strings.
    /// </summary>
    private static string Quote(string s)
    {
        return "\"" + s.Replace("\n", "\\n") + "\"";
    }
}
