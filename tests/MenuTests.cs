/*
 * Checks the options page, the message box and tutorial tips through the test Player. Each test
 * resets the game, taps at the y positions held in the constants, and reads the screen listing,
 * the audio sources, Time.timeScale and the settings file. Saved reloads Settings.Sav into a new
 * Settings, so a test sees what a restarted game would read. CreditsY pulls the credits text's y
 * out of the listing to follow its scrolling. Tutorial tests dismiss every tip they open, so no
 * tutorial page is left behind.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    // Positions as the screen listing gives them.
    private const float MUSIC_Y = 1040;
    private const float SOUND_Y = 944;
    private const float BOX_BUTTON_Y = 712;
    private const float SIM_CONTINUE_Y = 896;
    private const float CONTINUE_Y = 912;

    [Fact]
    public void Options_TogglesMusicAndSoundAndSavesAtOnce()
    {
        Player player = TestGame.Reset();
        AudioSource music = GameMaster.s_Instance.GetMusic();
        AudioSource soundFx = GameMaster.s_Instance.GetSoundFx();
        player.Command("open options");

        player.Tap(320, MUSIC_Y);
        Assert.False(music.isPlaying);
        Assert.Contains("\"MUSIC: OFF\"", player.Screen());
        // Reading through a freshly loaded Settings shows the toggle was written to disk at once,
        // without a separate save.
        Assert.False(Saved().GetMusicOn());

        // One sound plays before sound is turned off and none after, so the one-shot count rises
        // by exactly one.
        int played = soundFx.m_lPlayedOneShots.Count;
        GameMaster.s_Instance.PlaySoundFx(eSounds.GMS_MONEY);
        player.Tap(320, SOUND_Y);
        GameMaster.s_Instance.PlaySoundFx(eSounds.GMS_MONEY);
        Assert.Equal(played + 1, soundFx.m_lPlayedOneShots.Count);
        Assert.Contains("\"SOUND FX: OFF\"", player.Screen());
        Assert.False(Saved().GetSoundOn());

        player.Tap(320, MUSIC_Y);
        Assert.True(music.isPlaying);
        Assert.Contains("\"MUSIC: ON\"", player.Screen());

        // The close button at the top right removes the options overlay.
        player.Tap(592, 48);
        Assert.Null(TestGame.Manager().GetOverlayPage());
    }

    [Fact]
    public void Options_CreditsScrollStaysWithinRangeAndCoasts()
    {
        Player player = TestGame.Reset();
        player.Command("open options");
        float top = CreditsY(player);

        // The 720-pixel drag up would pass the end, so the credits stop 500 above the top, the
        // full range; the drag back returns exactly to the top.
        player.Drag(320, 860, 320, 140);
        Assert.Equal(top - 500, CreditsY(player));
        player.Drag(320, 140, 320, 860);
        Assert.Equal(top, CreditsY(player));

        // The finger moves 100; the fling carries the text further, then it stops.
        player.Drag(320, 600, 320, 500);
        float flung = CreditsY(player);
        // The fling carries the text more than 150 up, past the finger's 100, yet stays inside the
        // 500 range.
        Assert.InRange(flung, top - 499, top - 150);
        player.Wait(3.0f);
        float rest = CreditsY(player);
        // While coasting the text only moves further up and stays in range; one more second with
        // no change shows it has stopped.
        Assert.InRange(rest, top - 499, flung);
        player.Wait(1.0f);
        Assert.Equal(rest, CreditsY(player));

        // A touch that begins above the scroll area does not drag.
        player.Drag(100, 100, 100, 600);
        Assert.Equal(rest, CreditsY(player));
    }

    [Fact]
    public void MessageBox_ReportsTheTappedButtonAndCloses()
    {
        Player player = TestGame.Reset();
        int result = -1;
        // The arguments are the message, the label of button 1, the label of button 0, and a
        // callback that gets the tapped button's number.
        MessageBox.GetInstance().Show("SURE?", "YES", "NO", delegate (int iButton) { result = iButton; });
        player.Frames(Player.SETTLE_FRAMES);

        string screen = player.Screen();
        Assert.Contains("\"SURE?\"", screen);
        Assert.Contains("button 1 (200,712) \"YES\"", screen);
        Assert.Contains("button 0 (440,712) \"NO\"", screen);

        // NO is button 0, so tapping it passes 0 to the callback and closes the box.
        player.Tap(440, BOX_BUTTON_Y);
        Assert.Equal(0, result);
        Assert.Null(TestGame.Manager().GetTutorialPage());
    }

    [Fact]
    public void MessageBox_WithoutCancelShowsOnlyOkCentred()
    {
        Player player = TestGame.Reset();
        int result = -1;
        // This first box has no callback; tapping YES closes it, so the second Show starts with no
        // tutorial page.
        MessageBox.GetInstance().Show("FIRST", "YES", "NO");
        player.Frames(Player.SETTLE_FRAMES);
        player.Tap(200, BOX_BUTTON_Y);

        // A null cancel label leaves only button 1, centred at x 320.
        MessageBox.GetInstance().Show("DONE", "OK", null, delegate (int iButton) { result = iButton; });
        player.Frames(Player.SETTLE_FRAMES);
        string screen = player.Screen();
        Assert.Contains("button 1 (320,712) \"OK\"", screen);
        Assert.DoesNotContain("\"NO\"", screen);

        // Where the cancel button stood nothing answers.
        player.Tap(440, BOX_BUTTON_Y);
        Assert.Equal(-1, result);
        player.Tap(320, BOX_BUTTON_Y);
        Assert.Equal(1, result);
        Assert.Null(TestGame.Manager().GetTutorialPage());
    }

    [Fact]
    public void Tutorial_TipShowsOncePausingUntilContinue()
    {
        Player player = TestGame.Reset();

        // The sixth argument true pauses the game (timeScale 0) until Continue, and the tip is
        // marked shown in the saved settings at once.
        Assert.True(Tutorial.GetInstance().InitTutorial(10, "FIRST TIP", "READ ME", 1, false, true));
        player.Frames(Player.SETTLE_FRAMES);
        Assert.Same(Tutorial.s_Instance, TestGame.Manager().GetTutorialPage());
        Assert.Contains("\"FIRST TIP\"", player.Screen());
        Assert.Equal(0.0f, Time.timeScale);
        Assert.True(Saved().GetIsTutorialShown(10));

        player.Tap(320, SIM_CONTINUE_Y);
        Assert.Null(TestGame.Manager().GetTutorialPage());
        Assert.Equal(1.0f, Time.timeScale);

        // The same id a second time returns false and shows nothing, because the tip is already
        // recorded as shown.
        Assert.False(Tutorial.GetInstance().InitTutorial(10, "FIRST TIP", "READ ME", 1, false, true));
        player.Frames(Player.SETTLE_FRAMES);
        Assert.Null(TestGame.Manager().GetTutorialPage());
    }

    [Fact]
    public void Tutorial_NotShownOverAnotherTutorialPage()
    {
        Player player = TestGame.Reset();
        MessageBox.GetInstance().Show("BUSY", "OK");
        player.Frames(Player.SETTLE_FRAMES);

        // While a message box holds the tutorial page, the tip is refused, is not marked shown and
        // does not pause the game.
        Assert.False(Tutorial.GetInstance().InitTutorial(11, "LATER TIP", "BODY", 1, false, true));
        Assert.Same(MessageBox.s_Instance, TestGame.Manager().GetTutorialPage());
        Assert.False(Settings.s_Instance.GetIsTutorialShown(11));
        Assert.Equal(1.0f, Time.timeScale);

        // The tip was not used up: it shows once the box is gone.
        player.Tap(320, BOX_BUTTON_Y);
        Assert.True(Tutorial.GetInstance().InitTutorial(11, "LATER TIP", "BODY", 1, false, true));
        player.Frames(Player.SETTLE_FRAMES);
        // Dismisses the tip so the test ends with no tutorial page.
        player.Tap(320, SIM_CONTINUE_Y);
    }

    [Fact]
    public void Tutorial_LookFollowsSimulatorModeAndAlwaysShowRepeats()
    {
        Player player = TestGame.Reset();
        // Outside simulator mode the tip has a blank continue button at y 912 and uses m_BigFont.
        GameMaster.s_Instance.SetSimulatorMode(false);

        Assert.True(Tutorial.GetInstance().InitTutorial(12, "PLAIN TIP", "BODY", 1, false, false));
        player.Frames(Player.SETTLE_FRAMES);
        Assert.Contains("button 0 (320,912) \"\"", player.Screen());
        Assert.Same(GameMaster.s_Instance.m_BigFont, Shown("PLAIN TIP").font);
        // Not asked to pause.
        Assert.Equal(1.0f, Time.timeScale);
        player.Tap(320, CONTINUE_Y);
        Assert.Null(TestGame.Manager().GetTutorialPage());

        GameMaster.s_Instance.SetSimulatorMode(true);
        // The seventh argument true shows tip 12 again though it was shown above; in simulator
        // mode it gets a CONTINUE button at 896 and m_BigSimFont.
        Assert.True(Tutorial.GetInstance().InitTutorial(12, "SIM TIP", "BODY", 1, false, false, true));
        player.Frames(Player.SETTLE_FRAMES);
        Assert.Contains("button 0 (320,896) \"CONTINUE\"", player.Screen());
        Assert.Same(GameMaster.s_Instance.m_BigSimFont, Shown("SIM TIP").font);
        player.Tap(320, SIM_CONTINUE_Y);
        Assert.Null(TestGame.Manager().GetTutorialPage());
    }

    /// <summary>
    /// Settings.Sav as a restarted game would read it.
    /// </summary>
    private static Settings Saved()
    {
        Settings saved = new Settings();
        saved.Load();
        return saved;
    }

    /// <summary>
    /// Returns the first Text component whose text equals the given string, or null if none does.
    /// </summary>
    private static Text Shown(string text)
    {
        foreach (Text t in Object.FindObjectsOfType<Text>())
        {
            if (t.text == text)
            {
                return t;
            }
        }
        return null;
    }

    /// <summary>
    /// The y of the credits text in the screen listing.
    /// </summary>
    private static float CreditsY(Player player)
    {
        // Finds the listing line for text holding "UID: " and parses the number between the first
        // comma and the closing parenthesis, in invariant culture. For example "text (320,-180)
        // ..." gives -180. Without such a line the result is NaN.
        foreach (string line in player.Screen().Split('\n'))
        {
            if (line.StartsWith("text (") && line.Contains("UID: "))
            {
                int comma = line.IndexOf(',');
                return float.Parse(line.Substring(comma + 1, line.IndexOf(')') - comma - 1), CultureInfo.InvariantCulture);
            }
        }
        return float.NaN;
    }
}
