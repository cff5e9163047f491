// Stands in for the Unity player: builds the scene, calls the scripts' Awake, Start, Update and
// LateUpdate as Unity does, runs frames of 1/60 s with the touches of each frame, and reads
// commands. Commands that open pages or call members stand in for the parts of the game that are
// not in this code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Player
{
    public const int FRAMES_PER_SECOND = 60;
    // Frames run after an input so that transitions and throws settle.
    public const int SETTLE_FRAMES = 30;
    private const int DRAG_STEPS = 10;

    private TextWriter m_Out;

    public Player(string dataPath, TextWriter output)
    {
        m_Out = output;
        // Unity's Application.persistentDataPath is read-only and chosen by the platform. Here it
        // is set to the given folder, made absolute, and the folder is created if it is missing.
        Application.persistentDataPath = Path.GetFullPath(dataPath);
        Directory.CreateDirectory(Application.persistentDataPath);
        Time.timeScale = 1.0f;
        PlayerScene.Build();
        foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            mb.SendMessageIfPresent("Awake");
        }
        foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            // Start is sent without the enabled check that Update and LateUpdate get below. Unity
            // calls Start only on an enabled script, just before that script's first Update.
            mb.SendMessageIfPresent("Start");
        }
    }

    public void Frame()
    {
        // Each frame counts as exactly 1/60 s of unscaled time, however much real time passes,
        // whereas Unity measures it; Time.deltaTime is not set in this method.
        Time.unscaledDeltaTime = 1.0f / FRAMES_PER_SECOND;
        // Store answers arrive at the start of a frame, before any Update. A purchase started
        // during one frame is therefore answered in the next frame.
        UnityEngine.Purchasing.UnityPurchasing.DeliverPending();
        foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            if (mb.enabled)
            {
                mb.SendMessageIfPresent("Update");
            }
        }
        foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            if (mb.enabled)
            {
                mb.SendMessageIfPresent("LateUpdate");
            }
        }
        // A touch lasts one frame: the touch added by Touch is seen only by that frame's Update
        // and LateUpdate and is then dropped.
        Input.s_lTouches.Clear();
    }

    public void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Frame();
        }
    }

    public void Wait(float seconds)
    {
        Frames((int)Math.Round(seconds * FRAMES_PER_SECOND));
    }

    /// <summary>
    /// One frame with a touch at x, y of the view (y down), given to Input in screen pixels (y up).
    /// </summary>
    public void Touch(float x, float y, TouchPhase phase)
    {
        UnityEngine.Touch touch = new UnityEngine.Touch();
        // View units are scaled to screen pixels and y is flipped. For example, with a 640×960
        // view and a 1280×1920 screen, view point (100, 100) becomes pixel (200, 1720).
        touch.position = new Vector2(x * UnityEngine.Screen.width / GameMaster.s_Instance.GetViewWidth(), UnityEngine.Screen.height - y * UnityEngine.Screen.height / GameMaster.s_Instance.GetViewHeight());
        touch.phase = phase;
        Input.s_lTouches.Add(touch);
        Frame();
    }

    public void Tap(float x, float y)
    {
        Touch(x, y, TouchPhase.Began);
        Touch(x, y, TouchPhase.Ended);
        Frames(SETTLE_FRAMES);
    }

    public void Drag(float x1, float y1, float x2, float y2)
    {
        Touch(x1, y1, TouchPhase.Began);
        for (int i = 1; i <= DRAG_STEPS; i++)
        {
            Touch(x1 + (x2 - x1) * i / DRAG_STEPS, y1 + (y2 - y1) * i / DRAG_STEPS, TouchPhase.Moved);
        }
        Touch(x2, y2, TouchPhase.Ended);
        Frames(SETTLE_FRAMES);
    }

    /// <summary>
    /// Runs one command line; false for quit.
    /// </summary>
    public bool Command(string line)
    {
        line = line.Trim();
        int space = line.IndexOf(' ');
        string verb = (space < 0) ? line : line.Substring(0, space);
        string rest = (space < 0) ? "" : line.Substring(space + 1).Trim();
        string[] args = rest.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        MenuManager manager = GameMaster.s_Instance.GetMenuManager();
        switch (verb)
        {
            case "":
                break;
            case "quit":
                return false;
            case "tap":
                Tap(Number(args[0]), Number(args[1]));
                break;
            case "drag":
                Drag(Number(args[0]), Number(args[1]), Number(args[2]), Number(args[3]));
                break;
            case "wait":
                Wait(Number(args[0]));
                break;
            case "screen":
                m_Out.Write(Screen());
                break;
            case "open":
                Open(manager, rest);
                Frames(SETTLE_FRAMES);
                break;
            case "message":
                string[] aMessage = rest.Split('|');
                MessageBox.GetInstance().Show(aMessage[0], (aMessage.Length > 1) ? aMessage[1] : "OK", (aMessage.Length > 2) ? aMessage[2] : null,
                    delegate (int iButton) { m_Out.WriteLine("message: button " + iButton); });
                Frames(SETTLE_FRAMES);
                break;
            case "tip":
                string[] aTip = rest.Split('|');
                bool bShown = Tutorial.GetInstance().InitTutorial(int.Parse(aTip[0]), aTip[1], aTip[2], 1, false, true);
                m_Out.WriteLine("tip " + aTip[0] + (bShown ? " shown" : " not shown"));
                Frames(SETTLE_FRAMES);
                break;
            case "newitems":
                MenuPage before = manager.GetOverlayPage();
                SimLogBookMenu.s_Instance.ShowNewItems();
                m_Out.WriteLine((manager.GetOverlayPage() != before) ? "new items: log book opened" : "new items: none");
                Frames(SETTLE_FRAMES);
                break;
            case "report":
                ShareMenu.s_Instance.SetDailyReport(rest.Replace("\\n", "\n"));
                break;
            case "emit":
                Emit(args[0], new Vector3(Number(args[1]), Number(args[2]), 0.0f));
                Frame();
                break;
            default:
                m_Out.WriteLine("unknown command: " + verb);
                break;
        }
        return true;
    }

    private static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    private void Open(MenuManager manager, string page)
    {
        switch (page)
        {
            case "options":
                manager.SetOverlayPage(OptionsMenu.GetInstance());
                break;
            case "buybucks":
                manager.SetTutorialPage(BuyBucksMenu.GetInstance(), true);
                break;
            case "share":
                manager.SetOverlayPage(ShareMenu.GetInstance());
                break;
            case "logbook":
                manager.SetOverlayPage(SimLogBookMenu.GetInstance());
                break;
            case "achievements":
                manager.SetOverlayPage(SimAchievements.GetInstance());
                break;
            case "flash":
                manager.PushPage(SimFlashChallenge.GetInstance());
                break;
            case "lab":
                manager.PushPage(LabFront.GetInstance());
                break;
            default:
                m_Out.WriteLine("unknown page: " + page);
                break;
        }
    }

    private void Emit(string effect, Vector3 pos)
    {
        Particles p = Particles.s_Instance;
        switch (effect)
        {
            case "debris":
                p.EmitBagDebris(pos);
                break;
            case "smoke":
                p.EmitScannerSmoke(pos);
                break;
            case "stars":
                p.EmitHitStars(pos);
                break;
            case "reward-hold":
                p.EmitPassengerReward(pos, 0, "+100");
                break;
            case "reward-first":
                p.EmitPassengerReward(pos, 1, "+200");
                break;
            case "fail-hold":
                p.EmitPassengerFail(pos, eSpecialPassengerBehaviour.SPB_HOLD);
                break;
            case "fail-first":
                p.EmitPassengerFail(pos, eSpecialPassengerBehaviour.SPB_FIRST_CLASS);
                break;
            case "fail-crew":
                p.EmitPassengerFail(pos, eSpecialPassengerBehaviour.SPB_FLIGHT_CREW);
                break;
            case "shield":
                p.EmitShieldBreak(pos);
                break;
            case "score":
                p.EmitScore(pos, "+100");
                break;
            default:
                m_Out.WriteLine("unknown effect: " + effect);
                break;
        }
    }

    /// <summary>
    /// A text hangs down from its position, so one that starts above the view may still show.
    /// </summary>
    private static bool InView(Vector3 pos, bool bHangsDown)
    {
        int height = GameMaster.s_Instance.GetViewHeight();
        return pos.x >= 0 && pos.x <= GameMaster.s_Instance.GetViewWidth() && pos.y >= (bHangsDown ? -height : 0) && pos.y <= height;
    }

    private static string Name(MenuPage page)
    {
        return (page != null) ? page.GetType().Name : "-";
    }

    private static string Quote(string s)
    {
        return "\"" + s.Replace("\n", "\\n") + "\"";
    }

    /// <summary>
    /// What is drawn: the pages, each shown text, button, X-ray item layer and NEW badge with its
    /// view position, the wallet, the music and sound, the shares and the particles.
    /// </summary>
    public string Screen()
    {
        GameMaster gm = GameMaster.s_Instance;
        MenuManager manager = gm.GetMenuManager();
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("page: " + Name(manager.GetPage()) + "  overlay: " + Name(manager.GetOverlayPage()) + "  tutorial: " + Name(manager.GetTutorialPage()));
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            Vector3 pos = text.transform.GetRootPosition();
            // Button labels are listed with their buttons.
            if (text.enabled && text.text != "" && text.name != "Label" && text.name != "Shadow" && InView(pos, true))
            {
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "text ({0:F0},{1:F0}) {2}", pos.x, pos.y, Quote(text.text)));
            }
        }
        MenuPage[] aShown = { manager.GetPage(), manager.GetOverlayPage(), manager.GetTutorialPage() };
        foreach (MenuPage page in aShown)
        {
            if (page == null)
            {
                continue;
            }
            foreach (MenuButtonItem item in page.GetItems())
            {
                Vector3 pos = item.GetGameObject().transform.GetRootPosition();
                if (item.GetGameObject().activeInHierarchy && InView(pos, false))
                {
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "button {0} ({1:F0},{2:F0}) {3}{4}{5}", item.GetId(), pos.x, pos.y, Quote(item.GetText()),
                        item.isDisabled() ? " disabled" : "", item.isSelected() ? " selected" : ""));
                }
            }
        }
        // X-ray item layers are the item tables' sprites, named by item; NEW badges by their object.
        HashSet<Sprite> itemLayers = new HashSet<Sprite>();
        for (int id = 1; BaggageItem.GetOkItemDef(id) != null; id++)
        {
            itemLayers.UnionWith(BaggageItem.GetOkItemDef(id).m_ahBoxes);
        }
        for (int id = 1; BaggageItem.GetIllegalItemDef(id) != null; id++)
        {
            itemLayers.UnionWith(BaggageItem.GetIllegalItemDef(id).m_ahBoxes);
        }
        itemLayers.Remove(null);
        foreach (SpriteRenderer sprite in UnityEngine.Object.FindObjectsOfType<SpriteRenderer>())
        {
            Vector3 pos = sprite.transform.GetRootPosition();
            bool bItemLayer = itemLayers.Contains(sprite.sprite);
            string name = bItemLayer ? sprite.sprite.name : sprite.gameObject.name;
            if (sprite.enabled && sprite.sprite != null && (bItemLayer || name.StartsWith("New") && name.EndsWith("Badge")) && InView(pos, false))
            {
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "sprite ({0:F0},{1:F0}) {2}", pos.x, pos.y, name));
            }
        }
        sb.AppendLine("wallet: " + gm.GetWallet().GetBucks().ToString("N0", CultureInfo.InvariantCulture));
        AudioSource music = gm.GetMusic();
        sb.AppendLine("music: " + ((music.clip != null) ? music.clip.name : "-") + (music.isPlaying ? " playing" : " stopped") + "  sound fx: " + (Settings.s_Instance.GetSoundOn() ? "on" : "off") + ", " + gm.GetSoundFx().m_lPlayedOneShots.Count + " played");
        sb.AppendLine("facebook: " + Facebook.Unity.FB.s_lShares.Count + " shares, " + Facebook.Unity.FB.s_lUploads.Count + " uploads");
        sb.AppendLine("particles: " + Particles.s_Instance.NumActiveParticles());
        return sb.ToString();
    }
}
