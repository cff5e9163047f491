/*
 * Drives the simulator's flash challenge and log book through a Player with simulated taps, drags,
 * frames and waits. It asserts on scene objects, game state, the wallet and files in the test data
 * folder. Sort and WaitForItem throw one item at a time and, on the first throw to each zone,
 * check that zone's flash, the sound and the item's icon. AssertRows walks the log book's entries
 * alongside the visible rows of the open tab. Each test starts from TestGame.Reset, records the
 * sim level and day, and restores them in finally, since every test shares the game's state.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SimulatorTests
{
    // Runs frames until the next item has slid in to the centre.
    private static void WaitForItem(Player player)
    {
        Transform item = GameObject.Find("SimFlashChallenge/Item").transform;
        // Vector3.Equals compares exactly, so the loop stops only once the item sits right on the
        // centre; after 120 frames it gives up silently and the caller's drag starts wherever the
        // item is.
        for (int i = 0; i < 120 && !item.localPosition.Equals(new Vector3(320, 528, 0)); i++)
        {
            player.Frame();
        }
    }

    // Throws the current item from the centre to the zone right or wrong for it. The first throw
    // to each zone is short: still flying when the drag ends, so the zone is still flashing.
    private static void Sort(Player player, bool bRight, bool[] aChecked)
    {
        WaitForItem(player);
        GameMaster gm = GameMaster.s_Instance;
        // The count of processed items is the index of the item now in the centre, and later of
        // its Icon child.
        int n = SimFlashChallenge.s_Instance.GetNumProcessedItems();
        // Up means the Prohibited zone: a right throw sends an illegal item up and a legal one
        // down, and a wrong throw does the reverse; e.g. a legal item thrown wrongly gives false
        // == false, so up.
        bool bUp = SimFlashChallenge.s_Instance.GetProcessedItem(n).m_bIllegal == bRight;
        // aChecked records, per zone (0 down, 1 up), whether that zone has had its short throw;
        // later throws go 378 px, to y 150 or 906.
        float distance = aChecked[bUp ? 1 : 0] ? 378 : 100;
        player.Drag(320, 528, 320, bUp ? 528 - distance : 528 + distance);
        if (!aChecked[bUp ? 1 : 0])
        {
            aChecked[bUp ? 1 : 0] = true;
            Color zone = GameObject.Find(bUp ? "SimFlashChallenge/Prohibited" : "SimFlashChallenge/Allowed").GetComponent<SpriteRenderer>().color;
            // A right throw is checked by the zone's green channel, a wrong one by its red.
            Assert.True(bRight ? zone.g > 0.8f : zone.r > 0.9f);
            List<AudioClip> shots = gm.GetSoundFx().m_lPlayedOneShots;
            Assert.Equal(bRight ? "finditem" : "crashes_class", shots[shots.Count - 1].name);
            // The n-th Icon under the challenge marks this item, so icons follow the order in
            // which items were processed.
            GameObject icon = GameObject.Find("SimFlashChallenge").transform.GetChildren().FindAll(t => t.gameObject.name == "Icon")[n].gameObject;
            Assert.Same(gm.m_aGenBoxes[(int)(bRight ? eGenBoxes.GBS_FLASH_CHECK : eGenBoxes.GBS_FLASH_X)], icon.GetComponent<SpriteRenderer>().sprite);
        }
    }

    [Fact]
    public void FlashChallenge_RunOfRightSortsPaysCompletesAndMovesOn()
    {
        Player player = TestGame.Reset();
        GameMaster gm = GameMaster.s_Instance;
        // Bucks is kept to measure the payout; level and day are kept for the finally block.
        int level = gm.GetSimLevel(), day = gm.GetSimDay(), bucks = gm.GetWallet().GetBucks();
        string queue = Path.Combine(TestGame.s_DataPath, Analytics.QUEUE_FILE);
        // The analytics queue may already hold reports from earlier tests, so only the line this
        // run appends is checked.
        int lines = File.Exists(queue) ? File.ReadAllLines(queue).Length : 0;
        // Lost data is cleared first, so the saved count of 1 below comes from this run alone.
        Settings.s_Instance.ClearLostData();
        try
        {
            gm.SetSimGameDay(0, 0);
            player.Command("open flash");
            player.Tap(320, 600);
            bool[] aChecked = new bool[2];
            // Every item is sorted right, so the correct count tracks the loop index.
            for (int i = 0; i < 22; i++)
            {
                Sort(player, true, aChecked);
                Assert.Equal(i + 1, SimFlashChallenge.s_Instance.GetNumCorrect());
            }

            // 22 items end the run before its 20 s; the award waits, then counts up.
            player.Wait(0.25f);
            Assert.NotNull(GameObject.Find("SimFlashChallenge/EndPlate"));
            Assert.Equal(bucks, gm.GetWallet().GetBucks());
            player.Wait(2.5f);
            // Mid-count, the wallet text lies strictly between the old and new balance, while the
            // wallet itself already holds the full 2200.
            int shown = int.Parse(GameObject.Find("WalletBucks").GetComponent<Text>().text, NumberStyles.Number);
            Assert.InRange(shown, bucks + 1, bucks + 2199);
            Assert.Equal(bucks + 2200, gm.GetWallet().GetBucks());

            player.Wait(2.5f);
            // After the count, the challenge hands over to the results page; the all-right run
            // earns the super sorter achievement and advances the day.
            Assert.Same(SimResults.s_Instance, TestGame.Manager().GetPage());
            Assert.True(SimAchievements.s_Instance.isCompleted(eAchievement.AID_SUPER_SORTER));
            Assert.Equal(1, gm.GetSimDay());
            string[] reports = File.ReadAllLines(queue);
            Assert.Equal(lines + 1, reports.Length);
            // reports[lines] is the first new line, because lines counted the file before the run.
            Assert.Contains("items=22 correct=22 wrong=0", reports[lines]);
            // A fresh Settings loaded from disk shows that the lost-data count was saved, not only
            // held in memory.
            Settings saved = new Settings();
            saved.Load();
            Assert.Equal(1, saved.GetLostData());
        }
        finally
        {
            gm.SetSimGameDay(level, day);
        }
    }

    [Fact]
    public void FlashChallenge_WrongSortsScoreWrongAndTimeEndTakesFromWallet()
    {
        Player player = TestGame.Reset();
        GameMaster gm = GameMaster.s_Instance;
        int level = gm.GetSimLevel(), day = gm.GetSimDay(), bucks = gm.GetWallet().GetBucks();
        try
        {
            player.Command("open flash");
            player.Tap(320, 600);
            // Wrong throws until both zones have flashed, or 15 items.
            bool[] aChecked = new bool[2];
            int wrong = 0;
            // A wrong throw sends a legal item up and an illegal one down, so both zones flash
            // only once both kinds of item have come; 15 caps the loop if one kind never does.
            while (wrong < 15 && !(aChecked[0] && aChecked[1]))
            {
                Sort(player, false, aChecked);
                Assert.Equal(++wrong, SimFlashChallenge.s_Instance.GetNumWrong());
            }

            // The time bar shows the time left; the run ends when it runs out.
            WaitForItem(player);
            // fillAmount is the fraction of the 20 s run left, e.g. 0.5 means 10 s; waiting 0.1 s
            // short of that and then 0.2 s more brackets the end.
            player.Wait(GameObject.Find("SimFlashChallenge/TimeBarFull").GetComponent<Image>().fillAmount * 20.0f - 0.1f);
            Assert.Null(GameObject.Find("SimFlashChallenge/EndPlate"));
            player.Wait(0.2f);
            Assert.NotNull(GameObject.Find("SimFlashChallenge/EndPlate"));

            player.Wait(5.0f);
            // Each wrong throw costs 100 bucks, e.g. 3 wrong throws leave bucks - 300.
            Assert.Equal(bucks - 100 * wrong, gm.GetWallet().GetBucks());
        }
        finally
        {
            gm.SetSimGameDay(level, day);
        }
    }

    /// <summary>
    /// Sets the level and day, runs the newitems command and, if that opened an overlay, closes it
    /// with the tap at 592,50.
    /// </summary>
    private static void NewItemsOf(Player player, int level, int day)
    {
        GameMaster.s_Instance.SetSimGameDay(level, day);
        player.Command("newitems");
        if (TestGame.Manager().GetOverlayPage() != null)
        {
            player.Tap(592, 50);
        }
    }

    // The tab's entries newest first from top, each its sprite height + 112 tall (rows above y
    // 210 skipped), with their layers in material colours, names and NEW badges; the list's end.
    private static int AssertRows(eLogEntryType type, int top)
    {
        LogBook book = GameMaster.s_Instance.GetLogBook();
        List<Transform> rows = GameObject.Find("SimLogBookMenu").transform.GetChildren().FindAll(t => t.gameObject.name == "LogEntry" && t.gameObject.activeSelf);
        int y = top, row = 0;
        // Walks from the last entry down, since the newest is at the top, and stops once y reaches
        // the bottom of the 1136-high screen.
        for (int i = book.GetNumEntries() - 1; i >= 0 && y < 1136; i--)
        {
            sLogEntry entry = book.GetEntry(i);
            sBaggageItemDefinition def = (type == eLogEntryType.LET_LEGAL) ? BaggageItem.GetOkItemDef(entry.m_ItemId) : BaggageItem.GetIllegalItemDef(entry.m_ItemId);
            // Entries of the other tab add no height and take no row, so the definition looked up
            // for them is never used.
            int height = (entry.m_Type == type) ? (int)def.m_ahBoxes[0].rect.height + 112 : 0;
            // y is the row's top; e.g. from top 90, a row 212 tall ends at 302, past 210, so it is
            // checked against the next active row.
            if (height > 0 && y + height > 210)
            {
                // Parts by index: 0 onward are the layers, 4 is the NEW badge, 6 is the name.
                List<Transform> parts = rows[row++].GetChildren();
                Assert.Equal(y, parts[0].parent.localPosition.y);
                Assert.Equal(def.m_pszName, parts[6].GetComponent<Text>().text);
                for (int j = 0; j < def.m_nLayers; j++)
                {
                    Assert.Equal(GameMaster.s_Instance.GetScanner().GetMaterialColor(def.m_aMaterials[j]), parts[j].GetComponent<SpriteRenderer>().color);
                }
                Assert.Equal(entry.m_bIsNew, parts[4].GetComponent<SpriteRenderer>().enabled);
            }
            y += height;
        }
        // Every active row must have been matched, so the tab shows no extra rows.
        Assert.Equal(row, rows.Count);
        // Returns the y below the last entry walked, which is the list's end when it fits before
        // 1136.
        return y;
    }

    [Fact]
    public void LogBook_OpensFromFlashPageListsTabsScrollsAndCloses()
    {
        Player player = TestGame.Reset();
        GameMaster gm = GameMaster.s_Instance;
        int level = gm.GetSimLevel(), day = gm.GetSimDay();
        LogBook book = gm.GetLogBook();
        try
        {
            // The assessment level logs all allowed items: more than the page holds.
            NewItemsOf(player, 1, 0);
            player.Command("open flash");
            // The tap at 536,1104 opens the log book over the flash page.
            player.Tap(536, 1104);
            Assert.Same(SimLogBookMenu.s_Instance, TestGame.Manager().GetOverlayPage());
            // Button 2 is the illegal tab, selected on opening.
            Assert.Contains("button 2 (162,129) \"\" selected", player.Screen());
            AssertRows(eLogEntryType.LET_ILLEGAL, 210);

            player.Tap(478, 129);
            Assert.Contains("button 1 (478,129) \"\" selected", player.Screen());
            AssertRows(eLogEntryType.LET_LEGAL, 210);

            // Dragged up as far as it goes, the list ends at y 1136 - 248 + 210.
            player.Drag(320, 1000, 320, 200);
            // The second drag checks that the list stops at its limit rather than wherever one
            // drag leaves it.
            player.Drag(320, 1000, 320, 200);
            // With the list's top at 1098 minus the tab's total height, the walk must end at
            // exactly 1098.
            Assert.Equal(1098, AssertRows(eLogEntryType.LET_LEGAL, 1098 - book.GetLegalHeight()));
            // Dragging down twice brings the top back to 210 and no further.
            player.Drag(320, 300, 320, 1100);
            player.Drag(320, 300, 320, 1100);
            AssertRows(eLogEntryType.LET_LEGAL, 210);

            // Closing the book resumes time and clears every NEW flag.
            player.Tap(592, 50);
            Assert.Null(TestGame.Manager().GetOverlayPage());
            Assert.Equal(1.0f, Time.timeScale);
            for (int i = 0; i < book.GetNumEntries(); i++)
            {
                Assert.False(book.GetEntry(i).m_bIsNew);
            }

            // The flash page's other buttons.
            player.Tap(320, 1104);
            Assert.Same(SimAchievements.s_Instance, TestGame.Manager().GetOverlayPage());
            player.Tap(592, 50);
            // The tap at 104,1104 leaves for the lab front page.
            player.Tap(104, 1104);
            Assert.Same(LabFront.s_Instance, TestGame.Manager().GetPage());
        }
        finally
        {
            gm.SetSimGameDay(level, day);
        }
    }

    [Fact]
    public void LogBook_NewItemsOpensOnlyForAnUnloggedItemAndPausesUntilClosed()
    {
        Player player = TestGame.Reset();
        GameMaster gm = GameMaster.s_Instance;
        int level = gm.GetSimLevel(), day = gm.GetSimDay();
        LogBook book = gm.GetLogBook();
        try
        {
            // Once the assessment level's own lists are logged, it brings nothing new.
            NewItemsOf(player, 1, 0);
            // A second newitems with the same lists opens nothing and leaves time running.
            player.Command("newitems");
            Assert.Null(TestGame.Manager().GetOverlayPage());
            Assert.Equal(1.0f, Time.timeScale);

            // Only level 3's second day brings the golden revolver (prohibited item 6).
            gm.SetSimGameDay(2, 1);
            player.Command("newitems");
            Assert.Same(SimLogBookMenu.s_Instance, TestGame.Manager().GetOverlayPage());
            // A newly logged item opens the book with game time stopped.
            Assert.Equal(0.0f, Time.timeScale);
            sLogEntry added = book.GetEntry(book.GetNumEntries() - 1);
            Assert.True(added.m_bIsNew && added.m_ItemId == 6 && added.m_Type == eLogEntryType.LET_ILLEGAL);
            AssertRows(eLogEntryType.LET_ILLEGAL, 210);
            // One drag is expected to reach the end of the illegal tab.
            player.Drag(320, 1000, 320, 200);
            Assert.Equal(1098, AssertRows(eLogEntryType.LET_ILLEGAL, 1098 - book.GetIllegalHeight()));

            player.Tap(592, 50);
            Assert.Null(TestGame.Manager().GetOverlayPage());
            Assert.Equal(1.0f, Time.timeScale);
            // Closing clears the NEW flag on the added entry.
            Assert.False(added.m_bIsNew);
        }
        finally
        {
            gm.SetSimGameDay(level, day);
        }
    }
}
