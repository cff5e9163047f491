/*
 * Starts the game and holds the services every page reaches through s_Instance. Awake publishes
 * the instance. Start then loads settings, sprites and sounds, builds the scanner, log book,
 * wallet and menu pages, reads Game.Sav and opens LabFront. Each Update turns the device's touches
 * into 640 by 1136 view coordinates with y down and passes them, with unscaled time, to the menu
 * manager before it ticks. The simulator's level and day live here; GameSave reads and writes
 * them. A screenshot asked for during a frame is captured in that frame's LateUpdate.
 */
using UnityEngine;
using System.Collections.Generic;
using Stores;

/// <summary>
/// The game's start and its shared services: view size, wallet, log book, music and sound, the
/// simulator's progress and the menus, which it feeds each frame's touches and time.
/// </summary>
public class GameMaster : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so any code that runs after it, including GameSave and the pages, can reach
    /// the services through it.
    /// </summary>
    public static GameMaster s_Instance = null;

    public static string s_szAppVersion = "1.0";
    public static int s_AppBuildNumber = 1;

    public const int ORDER_IN_LAYER_BACK = 2400;
    public const int ORDER_IN_LAYER_MENUG = 2490;

    public enum SPRITE_BOXES
    {
        SB_WHITE_CENTRE = 4,
    };

    private const int VIEW_WIDTH = 640;
    private const int VIEW_HEIGHT = 1136;
    /// <summary>
    /// Start loads genbox_0 to genbox_33 into these slots; eGenBoxes names slots 31 and 32, so the
    /// count must stay above them.
    /// </summary>
    private const int NUM_GEN_BOXES = 34;

    /// <summary>
    /// PlaySoundFx indexes the loaded clips by eSounds value, so this order must match that enum's
    /// order.
    /// </summary>
    private static string[] s_aszSounds = { "crashes_class", "finditem", "money" };

    /// <summary>
    /// The simulator's levels, each a list of days; one level is an assessment, whose items come
    /// from Baggage's assessment lists instead of its day.
    /// </summary>
    private static sGameDay[][] s_aaSimGameDays =
    {
        new sGameDay[]
        {
            new sGameDay(new int[] { 2, 1, 0 }, new int[] { 1, 1, 0 }),
            new sGameDay(new int[] { 3, 1, 0 }, new int[] { 2, 1, 0 }),
            new sGameDay(new int[] { 3, 2, 1 }, new int[] { 2, 2, 1 }),
        },
        new sGameDay[]
        {
            new sGameDay(new int[] { 0, 0, 0 }, new int[] { 0, 0, 0 }),
        },
        new sGameDay[]
        {
            new sGameDay(new int[] { 3, 3, 1 }, new int[] { 2, 2, 1 }),
            new sGameDay(new int[] { 3, 3, 2 }, new int[] { 2, 2, 2 }),
        },
    };
    /// <summary>
    /// Indexed by level, parallel to s_aaSimGameDays; level 1 is the assessment, and its single day
    /// holds only zeros.
    /// </summary>
    private static bool[] s_abAssessmentLevel = { false, true, false };

    // Set in the scene.
    public Font m_BigFont;
    public Font m_SmallFont;
    public Font m_BigSimFont;
    public Font m_SmallSimFont;

    /// <summary>
    /// Start replaces whatever the scene assigned here with the sprites it loads.
    /// </summary>
    public Sprite[] m_aGenBoxes;

    private Wallet m_Wallet;
    private LogBook m_LogBook;
    private Scanner m_Scanner;
    private Baggage m_BagOfTheDay;
    private MenuManager m_MenuManager;
    private AudioSource m_Music;
    private AudioSource m_SoundFx;
    private AudioClip[] m_ahSounds;
    private List<TouchEvent> m_lTouches = new List<TouchEvent>();

    private bool m_bSimulatorMode;
    private int m_SimLevel;
    private int m_SimDay;
    // Ratings left; the simulator's shield break shows this many stars and breaks the next.
    private int m_Rating = 2;

    private bool m_bScreenShotRequested;
    private bool m_bScreenShotTaken;
    private byte[] m_aScreenShot;

    void Awake()
    {
        s_Instance = this;
    }

    void Start()
    {
        // Settings must be loaded first, because later steps read its music, sound and id token
        // values.
        Settings.CreateInstance();
        Settings.s_Instance.Load();

        m_aGenBoxes = new Sprite[NUM_GEN_BOXES];
        for (int i = 0; i < NUM_GEN_BOXES; i++)
        {
            m_aGenBoxes[i] = Resources.Load("Sprites/genboxes/genbox_" + i, typeof(Sprite)) as Sprite;
        }
        m_ahSounds = new AudioClip[s_aszSounds.Length];
        for (int i = 0; i < s_aszSounds.Length; i++)
        {
            m_ahSounds[i] = Resources.Load("Sounds/" + s_aszSounds[i], typeof(AudioClip)) as AudioClip;
        }
        m_Music = gameObject.AddComponent<AudioSource>();
        m_SoundFx = gameObject.AddComponent<AudioSource>();

        m_Scanner = new Scanner();
        m_LogBook = new LogBook();
        m_Wallet = new Wallet();
        // The constructors publish their own s_Instance; nothing here keeps another reference to
        // them.
        new IngameMenu();
        new Purchaser();

        m_MenuManager = new MenuManager();
        m_MenuManager.AddPage(MessageBox.GetInstance());
        m_MenuManager.AddPage(Tutorial.GetInstance());
        m_MenuManager.AddPage(OptionsMenu.GetInstance());
        m_MenuManager.AddPage(BuyBucksMenu.GetInstance());
        m_MenuManager.AddPage(ShareMenu.GetInstance());
        m_MenuManager.AddPage(SimLogBookMenu.GetInstance());
        m_MenuManager.AddPage(SimFlashChallenge.GetInstance());
        m_MenuManager.AddPage(SimAchievements.GetInstance());
        m_MenuManager.AddPage(SimResults.GetInstance());
        m_MenuManager.AddPage(LabFront.GetInstance());

        // The save is read only after the pages exist, since loading it sets achievements through
        // SimAchievements.s_Instance and fills the log book.
        new GameSave().Load();
        // Default log book items are added only when the save gave no entries, so a save that
        // lists items is not topped up.
        if (m_LogBook.GetNumEntries() == 0)
        {
            SimLogBookMenu.s_Instance.AddDefaultItems();
        }
        m_BagOfTheDay = new Baggage();

        // LabFront is pushed last, so it becomes the first page shown.
        m_MenuManager.PushPage(LabFront.s_Instance);
    }

    /// <summary>
    /// Hands this frame's touches, in view coordinates with y down, and the unscaled frame time
    /// to the menus.
    /// </summary>
    void Update()
    {
        m_lTouches.Clear();
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            // Phases not matched below, such as a stationary finger, stay as moves.
            eTouchEvent evt = eTouchEvent.TE_MOVE;
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    evt = eTouchEvent.TE_BEGIN;
                    break;
                case TouchPhase.Ended:
                    evt = eTouchEvent.TE_END;
                    break;
                case TouchPhase.Canceled:
                    evt = eTouchEvent.TE_CANCEL;
                    break;
            }
            // Unity's touch y grows upward, so it is flipped. On a 1280 by 2272 screen a touch at
            // (640, 2272) becomes (320, 0), the top of the view.
            Vector2 pos = new Vector2(touch.position.x * VIEW_WIDTH / Screen.width, VIEW_HEIGHT - touch.position.y * VIEW_HEIGHT / Screen.height);
            m_lTouches.Add(new TouchEvent(evt, pos));
        }
        // Touches are handled before the tick, so a page reacts to this frame's input within the
        // same frame.
        m_MenuManager.OnTouch(Time.unscaledDeltaTime, m_lTouches);
        m_MenuManager.OnTick(Time.unscaledDeltaTime);
    }

    /// <summary>
    /// A screenshot asked for during the frame is captured at its end.
    /// </summary>
    void LateUpdate()
    {
        if (m_bScreenShotRequested)
        {
            // Runs after every Update of the frame; the PNG bytes are held until the next capture
            // replaces them.
            m_aScreenShot = ScreenCapture.CaptureScreenshotAsTexture().EncodeToPNG();
            m_bScreenShotRequested = false;
            m_bScreenShotTaken = true;
        }
    }

    public int GetViewWidth()
    {
        return VIEW_WIDTH;
    }

    public int GetViewHeight()
    {
        return VIEW_HEIGHT;
    }

    public Vector2 GetViewCenter()
    {
        // Halving by shift gives (320, 568).
        return new Vector2(VIEW_WIDTH >> 1, VIEW_HEIGHT >> 1);
    }

    public Wallet GetWallet()
    {
        return m_Wallet;
    }

    public LogBook GetLogBook()
    {
        return m_LogBook;
    }

    public Scanner GetScanner()
    {
        return m_Scanner;
    }

    public Baggage GetBagOfTheDay()
    {
        return m_BagOfTheDay;
    }

    public MenuManager GetMenuManager()
    {
        return m_MenuManager;
    }

    /// <summary>
    /// Always airport 0.
    /// </summary>
    public int GetCurrentAirportId()
    {
        return 0;
    }

    /// <summary>
    /// Always style pack 0.
    /// </summary>
    public int GetCurrentStylePack()
    {
        return 0;
    }

    public int GetRating()
    {
        return m_Rating;
    }

    public bool GetSimulatorMode()
    {
        return m_bSimulatorMode;
    }

    public void SetSimulatorMode(bool bSimulatorMode)
    {
        m_bSimulatorMode = bSimulatorMode;
    }

    public int GetSimLevel()
    {
        return m_SimLevel;
    }

    public int GetSimDay()
    {
        return m_SimDay;
    }

    public int GetNumSimLevels()
    {
        return s_aaSimGameDays.Length;
    }

    public int GetNumSimGameDays(int level)
    {
        return s_aaSimGameDays[level].Length;
    }

    public void SetSimGameDay(int level, int day)
    {
        m_SimLevel = level;
        m_SimDay = day;
    }

    public sGameDay GetSimGameDay(int level, int day)
    {
        return s_aaSimGameDays[level][day];
    }

    public sGameDay GetCurrentSimGameDay()
    {
        return GetSimGameDay(m_SimLevel, m_SimDay);
    }

    /// <summary>
    /// Reads the flag for the current level, so it follows SetSimGameDay.
    /// </summary>
    public bool isAssessmentLevel()
    {
        return s_abAssessmentLevel[m_SimLevel];
    }

    /// <summary>
    /// Pausing stops game time; the menus run on unscaled time and go on.
    /// </summary>
    public void Pause(bool bPause)
    {
        // Only scaled time stops; Update hands the menus unscaled time, so they keep running.
        Time.timeScale = bPause ? 0.0f : 1.0f;
    }

    /// <summary>
    /// Plays the named track from Resources "Music/", while the settings have music on.
    /// </summary>
    public void PlayMusic(string pszName)
    {
        AudioClip clip = Resources.Load("Music/" + pszName, typeof(AudioClip)) as AudioClip;
        // The track is started only when it differs or has stopped, so asking again for the
        // playing track does not restart it.
        if (m_Music.clip != clip || !m_Music.isPlaying)
        {
            m_Music.clip = clip;
            StartMusic();
        }
    }

    public void StartMusic()
    {
        // With music off the clip is still assigned, so a later StartMusic plays it.
        if (Settings.s_Instance.GetMusicOn())
        {
            m_Music.Play();
        }
    }

    public void StopMusic()
    {
        m_Music.Stop();
    }

    public void PauseMusic()
    {
        m_Music.Pause();
    }

    public AudioSource GetMusic()
    {
        return m_Music;
    }

    public AudioSource GetSoundFx()
    {
        return m_SoundFx;
    }

    public void PlaySoundFx(eSounds eSound)
    {
        if (Settings.s_Instance.GetSoundOn())
        {
            // The enum value is the clip's index in m_ahSounds.
            m_SoundFx.PlayOneShot(m_ahSounds[(int)eSound]);
        }
    }

    /// <summary>
    /// Writes Game.Sav. The flags have no use in this code.
    /// </summary>
    public void Save(bool bFlag1, bool bFlag2)
    {
        GameSave.Save();
    }

    public void TakeScreenShot()
    {
        // Clears the taken flag, so ScreenShotTaken stays false until LateUpdate captures the new
        // image.
        m_bScreenShotRequested = true;
        m_bScreenShotTaken = false;
    }

    public bool ScreenShotTaken()
    {
        return m_bScreenShotTaken;
    }

    /// <summary>
    /// The last screenshot as PNG bytes.
    /// </summary>
    public byte[] GetScreenShot()
    {
        // Null until the first capture has been taken.
        return m_aScreenShot;
    }
}
