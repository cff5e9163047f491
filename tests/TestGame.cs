using System.IO;
using UnityEngine;
using Xunit;

// The game keeps its state in statics: one boot serves every test, one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game booted once through the Player's scene, on a data folder of its own.
/// </summary>
public static class TestGame
{
    private static Player s_Player;

    public static StringWriter s_Output = new StringWriter();
    public static string s_DataPath;

    public static Player Get()
    {
        if (s_Player == null)
        {
            s_DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N"));
            s_Player = new Player(s_DataPath, s_Output);
            s_Player.Frame();
        }
        return s_Player;
    }

    /// <summary>
    /// Back to the lab with nothing over it, game time running and music and sound on.
    /// </summary>
    public static Player Reset()
    {
        Player player = Get();
        MenuManager manager = GameMaster.s_Instance.GetMenuManager();
        manager.ClearTutorialPage(0, true);
        manager.ClearOverlayPage(eOverlayPageFX.FX_NONE);
        player.Frames(Player.SETTLE_FRAMES);
        Settings.s_Instance.SetMusicOn(true);
        Settings.s_Instance.SetSoundOn(true);
        manager.PushPage(LabFront.s_Instance);
        GameMaster.s_Instance.Pause(false);
        player.Wait(1.0f);
        return player;
    }

    public static int Bucks()
    {
        return GameMaster.s_Instance.GetWallet().GetBucks();
    }

    public static byte[] SavedGame()
    {
        string path = Path.Combine(s_DataPath, GameSave.FILE_NAME);
        return File.Exists(path) ? File.ReadAllBytes(path) : null;
    }

    public static MenuManager Manager()
    {
        return GameMaster.s_Instance.GetMenuManager();
    }
}
