// Stands in for the game's Unity scene: the objects that the scripts find by name, the
// inspector values of GameMaster and Particles, and blank sprites of the sizes the layout needs.
using UnityEngine;
using UnityEngine.UI;

public static class PlayerScene
{
    public static void Build()
    {
        GameObject.ClearScene();
        GameObject menu = new GameObject("MenuContainer");
        new GameObject("Background");
        new GameObject("HUD");

        GameObject master = new GameObject("GameMaster");
        // The inspector fields are set right after AddComponent. In Unity, AddComponent runs Awake
        // at once, before these assignments, but the Player sends Awake only after Build has
        // returned.
        GameMaster gm = master.AddComponent<GameMaster>();
        gm.m_BigFont = new Font("BigFont");
        gm.m_SmallFont = new Font("SmallFont");
        gm.m_BigSimFont = new Font("BigSimFont");
        gm.m_SmallSimFont = new Font("SmallSimFont");

        // Prefabs are assets, not part of the scene: they sit under an inactive holder.
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        Particles particles = master.AddComponent<Particles>();
        particles.m_ScannerSmoke = MakeSprite("ScannerSmoke", prefabs, 32, 32);
        particles.m_aBagDebris = new GameObject[] { MakeSprite("BagDebris1", prefabs, 24, 24), MakeSprite("BagDebris2", prefabs, 24, 24), MakeSprite("BagDebris3", prefabs, 24, 24) };
        particles.m_aHitStars = new GameObject[] { MakeSprite("HitStar1", prefabs, 32, 32), MakeSprite("HitStar2", prefabs, 32, 32) };
        particles.m_BubblePop = MakeSprite("BubblePop", prefabs, 16, 16);
        particles.m_HoldRewardIcon = MakeSprite("HoldRewardIcon", prefabs, 64, 64);
        particles.m_HoldFailIcon = MakeSprite("HoldFailIcon", prefabs, 64, 64);
        particles.m_FirstClassRewardIcon = MakeSprite("FirstClassRewardIcon", prefabs, 64, 64);
        particles.m_FirstClassFailIcon = MakeSprite("FirstClassFailIcon", prefabs, 64, 64);
        particles.m_FlightCrewFailIcon = MakeSprite("FlightCrewFailIcon", prefabs, 64, 64);
        particles.m_Shield = MakeSprite("Shield", prefabs, 80, 80);
        particles.m_ShieldPieceLeft = MakeSprite("ShieldPieceLeft", prefabs, 60, 60);
        particles.m_ShieldPieceRight = MakeSprite("ShieldPieceRight", prefabs, 60, 60);
        particles.m_ScoreParticle = MakeText("ScoreParticle", prefabs, gm.m_BigFont, 36, "");

        BuildFlashChallenge(menu, gm);
        BuildLogBook(menu, gm);
    }

    private static void BuildFlashChallenge(GameObject menu, GameMaster gm)
    {
        GameObject flash = new GameObject("SimFlashChallenge");
        flash.transform.SetParent(menu.transform, false);
        MakeSprite("Bg", flash, 1, 1);
        MakeSprite("WhiteBoard", flash, 1, 1);
        MakeSprite("Allowed", flash, 600, 140);
        MakeSprite("Prohibited", flash, 600, 140);
        MakeText("Intro", flash, gm.m_SmallSimFont, 32, "");
        GameObject item = new GameObject("Item");
        item.transform.SetParent(flash.transform, false);
        for (int i = 0; i < 4; i++)
        {
            MakeSprite("ItemLayer" + i, item, 1, 1);
        }
        MakeSprite("PlateTop", flash, 640, 40);
        MakeSprite("PlateBottom", flash, 640, 40);
        MakeSprite("PlateMid", flash, 640, 16);
        MakeSprite("Footer", flash, 32, 64);
        MakeSprite("TimeBarEmpty", flash, 560, 24);
        MakeSprite("TimeBarFull", flash, 560, 16).AddComponent<Image>();
        MakeSprite("Icon", flash, 26, 32);
        GameObject endPlate = MakeSprite("EndPlate", flash, 500, 400);
        MakeText("EndText", endPlate, gm.m_BigSimFont, 36, "").transform.localPosition = new Vector3(0.0f, -120.0f, 0.0f);
        MakeSprite("Bill", endPlate, 64, 32).transform.localPosition = new Vector3(-80.0f, 80.0f, 0.0f);
        MakeText("Bucks", endPlate, gm.m_BigSimFont, 36, "").transform.localPosition = new Vector3(40.0f, 60.0f, 0.0f);
    }

    private static void BuildLogBook(GameObject menu, GameMaster gm)
    {
        GameObject fade = MakeSprite("SimLogBookMenuFadePlate", menu, 1, 1);
        fade.GetComponent<SpriteRenderer>().color = new Color(0.0f, 0.0f, 0.0f, 0.5f);
        GameObject logBook = new GameObject("SimLogBookMenu");
        logBook.transform.SetParent(menu.transform, false);
        MakeSprite("Header", logBook, 640, 100);
        GameObject tabBar = MakeSprite("TabBar", logBook, 640, 62);
        MakeText("TabLabel", tabBar, gm.m_SmallSimFont, 28, "ALLOWED").transform.localPosition = new Vector3(158.0f, -16.0f, 0.0f);
        MakeText("TabLabel", tabBar, gm.m_SmallSimFont, 28, "PROHIBITED").transform.localPosition = new Vector3(-158.0f, -16.0f, 0.0f);
        MakeText("Title", logBook, gm.m_BigSimFont, 40, "LOG BOOK");
        MakeSprite("Bg", logBook, 640, 64);
        MakeSprite("FadeBar", logBook, 620, 32);
        MakeSprite("NewLegalBadge", logBook, 80, 32);
        MakeSprite("NewIllegalBadge", logBook, 80, 32);
    }

    private static GameObject MakeSprite(string name, GameObject parent, int width, int height)
    {
        GameObject obj = new GameObject(name);
        // This Sprite is made from a name and a pixel size alone, with no texture, while Unity
        // makes sprites from a texture through Sprite.Create.
        obj.AddComponent<SpriteRenderer>().sprite = new Sprite(name, width, height);
        obj.GetComponent<SpriteRenderer>().flipY = true;
        obj.transform.SetParent(parent.transform, false);
        return obj;
    }

    private static GameObject MakeText(string name, GameObject parent, Font font, int fontSize, string text)
    {
        GameObject obj = new GameObject(name);
        obj.AddComponent<Canvas>();
        Text t = obj.AddComponent<Text>();
        t.font = font;
        t.fontSize = fontSize;
        t.text = text;
        t.alignment = TextAnchor.UpperCenter;
        obj.transform.SetParent(parent.transform, false);
        obj.transform.localScale = new Vector3(1.0f, -1.0f, 1.0f);
        return obj;
    }
}
