/*
 * Drives the game through the Player and checks its animation: emitted particle effects, the
 * shield effect's crash sound, and the wallet's counting balance, flying bills and awards. Each
 * test starts from TestGame.Reset, advances simulated time with Wait or Frame, and reads results
 * from the stub scene: new children under Background and HUD, the sound source's one-shot list,
 * and the WalletBucks text. Look snapshots taken before a wait reveal movement, and IsDestroyed
 * reveals an ended particle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AnimationTests
{
    // Emits the effect at (320, 500); the objects it made under Background and HUD.
    private static List<GameObject> Emit(Player player, string effect)
    {
        // Objects are compared by reference with this snapshot, so only those the command created
        // count: 3 children before and 5 after give the 2 new ones.
        List<GameObject> before = Children("Background", "HUD");
        player.Command("emit " + effect + " 320 500");
        return Children("Background", "HUD").FindAll(o => !before.Contains(o));
    }

    private static List<GameObject> Children(params string[] aParents)
    {
        List<GameObject> all = new List<GameObject>();
        foreach (string parent in aParents)
        {
            all.AddRange(GameObject.Find(parent).transform.GetChildren().ConvertAll(t => t.gameObject));
        }
        return all;
    }

    private static string Look(GameObject o)
    {
        // Vector3 prints one decimal place, so a move under 0.05 units may leave the text
        // unchanged; an object with no SpriteRenderer adds an empty alpha part.
        return o.transform.localPosition + " " + o.transform.localScale + " " + o.GetComponent<SpriteRenderer>()?.color.a;
    }

    private static bool Shown(GameObject o)
    {
        // Uses the sprite's enabled flag when there is one, otherwise the Text's; an object with
        // neither would throw.
        return o.GetComponent<SpriteRenderer>()?.enabled ?? o.GetComponent<Text>().enabled;
    }

    private static int Played(string sound)
    {
        return GameMaster.s_Instance.GetSoundFx().m_lPlayedOneShots.FindAll(c => c.name == sound).Count;
    }

    [Fact]
    public void Particles_EffectsAppearMoveAndEnd()
    {
        Player player = TestGame.Reset();
        string[] aEffects = { "debris", "smoke", "stars", "reward-hold", "reward-first", "fail-hold", "fail-first", "fail-crew", "shield", "score" };
        // The simulator's shield break: backdrop, a star per rating left, the breaking star, two
        // pieces and the explosion.
        int[] aCounts = { 1, 10, 10, 14, 14, 1, 1, 1, 5 + GameMaster.s_Instance.GetRating(), 1 };
        player.Wait(4.0f);
        for (int e = 0; e < aEffects.Length; e++)
        {
            List<GameObject> made = Emit(player, aEffects[e]);
            Assert.Equal(aCounts[e], made.Count);
            Assert.Equal(aCounts[e], Particles.s_Instance.NumActiveParticles());
            List<string> looks = made.ConvertAll(Look);
            player.Wait(0.2f);
            // Passes if at least one made object still exists and looks different after 0.2 s, so
            // held or still pieces need not move.
            Assert.Contains(made, o => !o.IsDestroyed() && Look(o) != looks[made.IndexOf(o)]);
            // 3.7 s in all, past the held score's 0.125 s hold plus 3.5 s life, which ends at
            // 3.625 s.
            player.Wait(3.5f);
            Assert.All(made, o => Assert.True(o.IsDestroyed()));
            Assert.Equal(0, Particles.s_Instance.NumActiveParticles());
        }
    }

    [Fact]
    public void Particles_HeldParticleStaysHiddenAndStillUntilItsHoldEnds()
    {
        Player player = TestGame.Reset();
        // The 12 bubbles and the score wait 0.125 s; the icon shows at once.
        List<GameObject> held = Emit(player, "reward-first").FindAll(o => !Shown(o));
        Assert.Equal(13, held.Count);
        List<string> looks = held.ConvertAll(Look);
        player.Wait(0.1f);
        Assert.Equal(looks, held.ConvertAll(Look));
        Assert.DoesNotContain(held, Shown);
        // 0.15 s in all, past the 0.125 s hold, so every held object is now shown.
        player.Wait(0.05f);
        Assert.All(held, o => Assert.True(Shown(o)));

        // The score's 3.5 s life starts when its hold ends.
        GameObject score = held.Find(o => o.GetComponent<Text>() != null);
        // Total 3.55 s, before 0.125 + 3.5 = 3.625 s; the next 0.1 s reaches 3.65 s, past it.
        player.Wait(3.4f);
        Assert.False(score.IsDestroyed());
        player.Wait(0.1f);
        Assert.True(score.IsDestroyed());
    }

    [Fact]
    public void Particles_ShieldEndPlaysCrashWhileSoundOn()
    {
        Player player = TestGame.Reset();
        int crashes = Played("crashes_class");
        try
        {
            // In simulator mode only the breaking star sounds, as it ends after 0.3 s.
            Emit(player, "shield");
            player.Wait(0.25f);
            Assert.Equal(crashes, Played("crashes_class"));
            player.Wait(0.1f);
            Assert.Equal(crashes + 1, Played("crashes_class"));
            player.Wait(2.5f);
            Assert.Equal(crashes + 1, Played("crashes_class"));

            // Otherwise the shield ends after 0.5 s, among four smoke puffs and two pieces.
            GameMaster.s_Instance.SetSimulatorMode(false);
            Assert.Equal(7, Emit(player, "shield").Count);
            player.Wait(0.45f);
            Assert.Equal(crashes + 1, Played("crashes_class"));
            player.Wait(0.1f);
            Assert.Equal(crashes + 2, Played("crashes_class"));

            Settings.s_Instance.SetSoundOn(false);
            Emit(player, "shield");
            player.Wait(1.0f);
            Assert.Equal(crashes + 2, Played("crashes_class"));
        }
        finally
        {
            // Put back even when an assertion fails, since Particles_EffectsAppearMoveAndEnd
            // counts the simulator's shield break.
            GameMaster.s_Instance.SetSimulatorMode(true);
        }
    }

    [Fact]
    public void Wallet_ShowsBalanceCountsUpFliesBillsOfEachTypeAndSlidesOut()
    {
        Player player = TestGame.Reset();
        Wallet wallet = GameMaster.s_Instance.GetWallet();
        int bucks = wallet.GetBucks();
        Text text = GameObject.Find("WalletBucks").GetComponent<Text>();
        // N0 adds the current culture's group separators, e.g. 1234 shows as 1,234; the parse
        // below reads it back with the same culture.
        Assert.Equal(bucks.ToString("N0"), text.text);
        for (int type = 0; type < 4; type++)
        {
            int money = Played("money");
            wallet.SetBillAnimationType(type);
            wallet.SetBillSpawnPos(new Vector2(320, 600));
            wallet.AddBucks(100, 0.5f);

            // Types 0 and 2 fly from the spawn position down to the wallet; 1 and 3 rise from it.
            player.Frame();
            GameObject bill = Children("MenuContainer").Find(o => o.name == "Bill");
            Assert.Equal((type % 2 == 0) ? new Vector3(320, 600, 0) : new Vector3(144, 1136 + Wallet.WALLET_Y + 75, 0), bill.transform.localPosition);
            player.Wait(0.2f);
            Assert.True((type % 2 == 0) ? bill.transform.localPosition.y > 600 : bill.transform.localPosition.y < 1033);
            // Mid-count the balance must lie strictly between old and new, e.g. from 1,000 it
            // reads 1,001 to 1,099, so it counts rather than jumps.
            Assert.InRange(int.Parse(text.text, System.Globalization.NumberStyles.Number), bucks + 1, bucks + 99);
            Assert.True(Played("money") > money);

            // Type 1 bills live 1 s, the others as long as the count.
            player.Wait(1.5f);
            Assert.True(bill.IsDestroyed());
            Assert.DoesNotContain(Children("MenuContainer"), o => o.name == "Bill");
            bucks += 100;
            Assert.Equal(bucks.ToString("N0"), text.text);
        }
        wallet.WipeOut();
        player.Wait(0.4f);
        Assert.Null(GameObject.Find("WalletBucks"));
    }

    [Fact]
    public void Wallet_AwardWaitsWipesInCountsOutAndIgnoresAnotherWhilePending()
    {
        Player player = TestGame.Reset();
        Wallet wallet = GameMaster.s_Instance.GetWallet();
        int bucks = wallet.GetBucks();
        Vector2 spawn = new Vector2(320, 600);
        wallet.Hide();
        wallet.AwardBucks(300, 0, spawn, 1.0f, 0.5f);
        // Sent while the first award is still waiting; the later totals show that only the 300
        // arrives.
        wallet.AwardBucks(900, 0, spawn, 1.0f, 0.0f);
        player.Wait(0.45f);
        // 0.45 s is still within the first award's 0.5 s wait, so the wallet is not yet shown and
        // the balance is unchanged.
        Assert.Null(GameObject.Find("Wallet"));
        Assert.Equal(bucks, wallet.GetBucks());
        player.Wait(0.1f);
        Assert.NotNull(GameObject.Find("Wallet"));
        player.Wait(0.5f);
        Assert.Equal(eAwardBucksState.ABS_WAIT_COUNT, wallet.GetAwardState());
        Assert.Equal(bucks + 300, wallet.GetBucks());
        // An award during the count is ignored too: 3 s later the state is idle and the balance is
        // still only 300 higher.
        wallet.AwardBucks(900, 0, spawn, 1.0f, 0.0f);
        player.Wait(3.0f);
        Assert.Equal(eAwardBucksState.ABS_IDLE, wallet.GetAwardState());
        Assert.Null(GameObject.Find("Wallet"));
        Assert.Equal(bucks + 300, wallet.GetBucks());
    }
}
