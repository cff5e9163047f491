/*
 * Writes and reads the game's progress through IFFWriter and IFFReader. Save walks the wallet, log
 * book, achievements and simulator position in a fixed order, writing one chunk each. Load opens
 * the file, lets the base class call OnChunck for each chunk, and applies the level and day only
 * after parsing ends. The other chunks are applied as they are read, so the wallet, log book and
 * SimAchievements must exist before Load runs.
 */
using UnityEngine;

/// <summary>
/// The game's progress in Game.Sav, as tagged chunks the way Settings keeps its own: the wallet's
/// bucks, the log book, completed achievements and the simulator's level and day.
/// </summary>
public class GameSave : IFFReader
{
    public const string FILE_NAME = "Game.Sav";

    const uint TAG_SAVE = 0x47534156;         // "GSAV"
    const uint TAG_BUCKS = 0x4255434B;        // "BUCK"
    const uint TAG_LOG_BOOK = 0x4C4F4742;     // "LOGB"
    const uint TAG_ACHIEVEMENTS = 0x41434856; // "ACHV"
    const uint TAG_SIM_LEVEL = 0x53494D4C;    // "SIML"
    const uint TAG_SIM_DAY = 0x53494D44;      // "SIMD"

    private int m_SimLevel;
    private int m_SimDay;

    public static void Save()
    {
        GameMaster gm = GameMaster.s_Instance;
        IFFWriter writer = new IFFWriter();
        if (!writer.Open(FILE_NAME))
        {
            return;
        }

        // Version 1 goes in the header chunk; OnChunck has no case for it, so it is not checked on
        // load.
        writer.WriteCU32(TAG_SAVE, 1);
        writer.WriteCU32(TAG_BUCKS, (uint)gm.GetWallet().GetBucks());

        // Per entry: the item id, then its type and new mark as a byte each.
        LogBook logBook = gm.GetLogBook();
        writer.BeginChunk(TAG_LOG_BOOK);
        writer.WriteU32((uint)logBook.GetNumEntries());
        for (int i = 0; i < logBook.GetNumEntries(); i++)
        {
            writer.WriteU32((uint)logBook.GetEntry(i).m_ItemId);
            writer.WriteU8((byte)logBook.GetEntry(i).m_Type);
            writer.WriteU8((byte)(logBook.GetEntry(i).m_bIsNew ? 1 : 0));
        }
        writer.EndChunk();

        // The count is stored so the reader loops over exactly the flags written, one byte each in
        // enum order.
        int nAchievements = System.Enum.GetValues(typeof(eAchievement)).Length;
        writer.BeginChunk(TAG_ACHIEVEMENTS);
        writer.WriteU32((uint)nAchievements);
        for (int i = 0; i < nAchievements; i++)
        {
            writer.WriteU8((byte)(SimAchievements.s_Instance.isCompleted((eAchievement)i) ? 1 : 0));
        }
        writer.EndChunk();

        writer.WriteCU32(TAG_SIM_LEVEL, (uint)gm.GetSimLevel());
        writer.WriteCU32(TAG_SIM_DAY, (uint)gm.GetSimDay());
        writer.Close();
    }

    /// <summary>
    /// Reads Game.Sav back into the wallet, log book, achievements and simulator; false when
    /// there is no save.
    /// </summary>
    public bool Load()
    {
        if (!OpenFile(FILE_NAME))
        {
            return false;
        }
        GameMaster gm = GameMaster.s_Instance;
        // Seeding with the current values means a save without SIML or SIMD leaves that part of
        // the simulator position unchanged.
        m_SimLevel = gm.GetSimLevel();
        m_SimDay = gm.GetSimDay();
        ParseFile();
        // Level and day are applied together after every chunk, whatever order they came in.
        gm.SetSimGameDay(m_SimLevel, m_SimDay);
        return true;
    }

    public override bool OnChunck(uint chunkID, uint size, MEMFile rFile)
    {
        GameMaster gm = GameMaster.s_Instance;
        switch (chunkID)
        {
            case TAG_BUCKS:
                gm.GetWallet().SetBucks((int)rFile.ReadU32());
                break;

            case TAG_LOG_BOOK:
                int nEntries = (int)rFile.ReadU32();
                for (int i = 0; i < nEntries; i++)
                {
                    int id = (int)rFile.ReadU32();
                    // Written as unsigned bytes and read as signed; the values 0 and 1 read back
                    // the same.
                    eLogEntryType type = (eLogEntryType)rFile.ReadS8();
                    bool bIsNew = (rFile.ReadS8() == 1);
                    // Allowed and prohibited ids are separate sets, so the type decides which
                    // table the id is looked up in.
                    sBaggageItemDefinition def = (type == eLogEntryType.LET_LEGAL) ? BaggageItem.GetOkItemDef(id) : BaggageItem.GetIllegalItemDef(id);
                    // The new mark is restored only for entries AddEntry actually appended, which
                    // makes them the last entry. Ids with no definition and repeated entries are
                    // skipped.
                    if (def != null && gm.GetLogBook().AddEntry(id, type, def.m_ahBoxes[0]))
                    {
                        gm.GetLogBook().GetEntry(gm.GetLogBook().GetNumEntries() - 1).m_bIsNew = bIsNew;
                    }
                }
                break;

            case TAG_ACHIEVEMENTS:
                int nAchievements = (int)rFile.ReadU32();
                for (int i = 0; i < nAchievements; i++)
                {
                    if (rFile.ReadS8() == 1)
                    {
                        SimAchievements.s_Instance.SetCompleted((eAchievement)i);
                    }
                }
                break;

            case TAG_SIM_LEVEL:
                m_SimLevel = (int)rFile.ReadU32();
                break;

            case TAG_SIM_DAY:
                m_SimDay = (int)rFile.ReadU32();
                break;
        }
        // Every chunk is accepted; unknown ids fall through the switch and are ignored.
        return true;
    }

    public override bool isStandardIFF()
    {
        return false;
    }
}
