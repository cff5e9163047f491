/*
 * Covers saving: Settings round trips through Settings.Sav, the IFF writer and reader, and a full
 * game save carried across two Player processes. The constructor points
 * Application.persistentDataPath at a new temporary folder, and Dispose restores the old path and
 * deletes the folder, so no save files come from earlier tests. The nested ChunkReader and
 * FormReader subclass IFFReader to record what the reader passes them. ChunkReader keeps each
 * chunk's tag and some contents; FormReader keeps the form type and accepts or refuses it as told.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test writes its files in a folder of its own, set as the data folder while it runs.
/// </summary>
public class SaveTests : IDisposable
{
    private const uint TAG_TEXT = 0x54455854;  // "TEXT"
    private const uint TAG_NUM = 0x4E554D20;   // "NUM "
    private const uint TAG_REAL = 0x5245414C;  // "REAL"
    private const uint TAG_ODD = 0x4F444420;   // "ODD "
    private const uint TAG_LAST = 0x4C415354;  // "LAST"
    private const uint TAG_FORM = 0x464F524D;  // "FORM"
    private const uint TAG_LIST = 0x4C495354;  // "LIST"
    private const uint TYPE_TEST = 0x54455354; // "TEST"

    /// <summary>
    /// The data folder in use before the test, put back by Dispose.
    /// </summary>
    private readonly string m_SavedPath;
    private readonly string m_Folder;

    public SaveTests()
    {
        m_SavedPath = Application.persistentDataPath;
        // A GUID in the name keeps the folders of tests running at the same time apart.
        m_Folder = Path.Combine(Path.GetTempPath(), "save-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(m_Folder);
        Application.persistentDataPath = m_Folder;
    }

    public void Dispose()
    {
        Application.persistentDataPath = m_SavedPath;
        Directory.Delete(m_Folder, true);
    }

    [Fact]
    public void Settings_EveryValueSurvivesARestart()
    {
        // Load on the empty folder gives first-run values. No save is called below, so each setter
        // must write the file itself for second to read it back.
        Settings first = new Settings();
        first.Load();
        first.SetMusicOn(false);
        first.SetSoundOn(false);
        first.SetReviewButtonPushed();
        // Pushed twice, so the counter reads 2 after reloading.
        first.SetReviewButtonPushed();
        first.SetNotificationItemId(7);
        first.SetMissionSelectPage(3);
        first.SetSimMissionSelectPage(5);
        first.SetSampleBagData(true);
        first.SetSuppressAds(true);
        first.LabQuestionnaireRewarded();
        first.SetIdToken("token-1234");
        // Marks tutorials 0 and 47, the ends of the 48 flags compared below.
        first.SetTutorialShown(0);
        first.SetTutorialShown(47);
        first.LostData();
        first.SetPromptForReview(false);

        Settings second = new Settings();
        second.Load();
        Assert.False(second.GetIsCleanInstall());
        Assert.False(second.GetMusicOn());
        Assert.False(second.GetSoundOn());
        Assert.False(second.GetPromptForReview());
        Assert.Equal(2, second.GetReviewButtonPushedCounter());
        Assert.Equal(7, second.GetNotificationItemId());
        Assert.Equal(3, second.GetMissionSelectPage());
        Assert.Equal(5, second.GetSimMissionSelectPage());
        Assert.Equal(1, second.GetLostData());
        Assert.True(second.GetSampleBagData());
        Assert.True(second.GetSuppressAds());
        Assert.True(second.isLabQuestionnaireRewarded());
        Assert.Equal("token-1234", second.GetIdToken());
        for (int i = 0; i < 48; i++)
        {
            Assert.Equal(first.GetIsTutorialShown(i), second.GetIsTutorialShown(i));
        }

        // "None" pages and a queue flag with the lost flag cleared.
        second.SetMissionSelectPage(-1);
        second.SetSimMissionSelectPage(-1);
        second.SetNotificationItemId(-1);
        second.ClearLostData();
        // DataOnQueue, called after ClearLostData, sets the lost-data value back to 1 for third;
        // clearing it again in third gives 0 for fourth.
        second.DataOnQueue();
        Settings third = new Settings();
        third.Load();
        Assert.Equal(-1, third.GetMissionSelectPage());
        Assert.Equal(-1, third.GetSimMissionSelectPage());
        Assert.Equal(-1, third.GetNotificationItemId());
        Assert.Equal(1, third.GetLostData());

        third.ClearLostData();
        Settings fourth = new Settings();
        fourth.Load();
        Assert.Equal(0, fourth.GetLostData());
    }

    [Fact]
    public void Settings_FirstRunMarksTutorials40To43Shown()
    {
        Settings settings = new Settings();
        // On an empty folder Load reports a clean install and marks tutorials 40, 41 and 43 shown,
        // but not 39 or 42.
        settings.Load();

        Assert.True(settings.GetIsCleanInstall());
        Assert.True(settings.GetIsTutorialShown(40));
        Assert.True(settings.GetIsTutorialShown(41));
        Assert.False(settings.GetIsTutorialShown(42));
        Assert.True(settings.GetIsTutorialShown(43));
        Assert.False(settings.GetIsTutorialShown(39));
    }

    [Fact]
    public void Settings_TutorialChunkLongerThanKnownIsCutShort()
    {
        IFFWriter writer = new IFFWriter();
        writer.Open("Settings.Sav");
        // A hand-written tutorial chunk with a count of 50 and 50 set bytes, two more than the 48
        // flags used elsewhere, followed by a music chunk.
        writer.BeginChunk(0x54555420); // "TUT "
        writer.WriteU32(50);
        for (int i = 0; i < 50; i++)
        {
            writer.WriteU8(1);
        }
        writer.EndChunk();
        writer.WriteCU32(0x4D555349, 0); // "MUSI" off
        writer.Close();

        Settings settings = new Settings();
        settings.Load();

        // Flag 47 is kept, and the music chunk after the long chunk still reads as off, so the
        // extra bytes do not throw the parse off.
        Assert.True(settings.GetIsTutorialShown(47));
        Assert.False(settings.GetMusicOn());
    }

    [Fact]
    public void GameSave_ProgressSurvivesARestart()
    {
        // Both runs use this folder, so the second process starts from what the first one saved.
        string data = Path.Combine(m_Folder, "data");
        // Finish a flash challenge (next day), log that day's items, earn bucks from the free ad.
        string first = RunPlayer(data, "open flash\ntap 320 568\nwait 30\nnewitems\nopen buybucks\ntap 320 250\nscreen\n");
        // The second run lists the screen first, reading the wallet as loaded, and then repeats
        // the new-items log and the flash challenge.
        string again = RunPlayer(data, "screen\nnewitems\nopen flash\ntap 320 568\nwait 30\nscreen\n");

        string wallet = WalletLine(first);
        // The free ad must have paid something, and the restarted game must show the same total.
        Assert.NotEqual("wallet: 0", wallet);
        Assert.Equal(wallet, WalletLine(again));
        // The log book already holds that day's items, and the next challenge is a day further on.
        Assert.Contains("new items: none", again);
        Assert.Contains("\"LEVEL 1\\nDAY 3\"", again);
    }

    [Fact]
    public void IffReader_ReadsChunksPastPaddingAndFindsValues()
    {
        IFFWriter writer = new IFFWriter();
        writer.Open("Chunks.Sav");
        // Five bytes with the NUL, padded to eight.
        writer.WriteString(TAG_TEXT, "abcd");
        writer.WriteCU32(TAG_NUM, 42);
        // The float is stored as its raw 32-bit pattern, which FindR32 turns back into 2.5.
        writer.WriteCU32(TAG_REAL, BitConverter.SingleToUInt32Bits(2.5f));
        // An odd size written by hand, with its pad byte.
        writer.WriteU32(TAG_ODD);
        writer.WriteU32(3);
        writer.WriteU8(1);
        writer.WriteU8(2);
        writer.WriteU8(3);
        // The zero pad brings the 3-byte body up to 4, so the next chunk starts on an even offset.
        writer.WriteU8(0);
        writer.WriteCU32(TAG_LAST, 7);
        writer.Close();

        ChunkReader reader = new ChunkReader();
        Assert.True(reader.OpenFile("Chunks.Sav"));
        reader.ParseFile();

        // ParseFile calls OnChunck once for each chunk in file order, so all five tags, LAST
        // included, show that the reader got past the odd chunk's pad.
        Assert.Equal(new List<uint> { TAG_TEXT, TAG_NUM, TAG_REAL, TAG_ODD, TAG_LAST }, reader.m_lTags);
        Assert.Equal("abcd", reader.m_Text);
        Assert.Equal(7u, reader.m_Last);
        Assert.True(reader.FindU32(TAG_NUM, out uint num));
        Assert.Equal(42u, num);
        Assert.True(reader.FindR32(TAG_REAL, out float real));
        Assert.Equal(2.5f, real);
        // Past the odd chunk's pad byte, and false for a tag the file doesn't hold.
        Assert.True(reader.FindU32(TAG_LAST, out uint last));
        Assert.Equal(7u, last);
        Assert.False(reader.FindU32(TAG_FORM, out _));
        Assert.False(reader.FindR32(TAG_FORM, out _));
    }

    [Fact]
    public void IffWriter_WritesTheLastChunksPadding()
    {
        IFFWriter writer = new IFFWriter();
        writer.Open("Tail.Sav");
        // Five bytes with the NUL, declared and written as eight.
        writer.WriteString(TAG_TEXT, "abcd");
        writer.Close();

        // The 8 bytes of tag and size plus the string padded to 8 make 16, in the writer's count
        // and on disk.
        Assert.Equal(16, writer.GetFileLength());
        Assert.Equal(16, new FileInfo(Path.Combine(m_Folder, "Tail.Sav")).Length);
    }

    [Fact]
    public void IffReader_StandardFormNeedsFormHeaderAndAcceptedType()
    {
        WriteForm("Good.iff", TAG_FORM);
        WriteForm("List.iff", TAG_LIST);

        // The argument sets what OnSetFileType returns for the form's type.
        FormReader reader = new FormReader(true);
        Assert.True(reader.OpenFile("Good.iff"));
        Assert.True(reader.ParseFile());
        Assert.Equal(TYPE_TEST, reader.m_Type);

        // A LIST outer tag fails the parse even though the type would be accepted.
        reader.OpenFile("List.iff");
        Assert.False(reader.ParseFile());

        // Refusing the type in OnSetFileType fails an otherwise good file.
        FormReader refusing = new FormReader(false);
        refusing.OpenFile("Good.iff");
        Assert.False(refusing.ParseFile());
    }

    private static void WriteForm(string name, uint tag)
    {
        // BeginChunk opens the outer chunk with the given tag, and EndChunk closes it around the
        // type word and one NUM chunk.
        IFFWriter writer = new IFFWriter();
        writer.Open(name);
        writer.BeginChunk(tag);
        writer.WriteU32(TYPE_TEST);
        writer.WriteCU32(TAG_NUM, 1);
        writer.EndChunk();
        writer.Close();
    }

    /// <summary>
    /// Runs the Player program on the data folder with the script on its standard input.
    /// </summary>
    private static string RunPlayer(string dataFolder, string script)
    {
        // Runs the assembly that defines Player under dotnet, with the data folder as its only
        // argument.
        ProcessStartInfo info = new ProcessStartInfo("dotnet");
        info.ArgumentList.Add(typeof(Player).Assembly.Location);
        info.ArgumentList.Add(dataFolder);
        info.RedirectStandardInput = true;
        info.RedirectStandardOutput = true;
        info.RedirectStandardError = true;
        using (Process process = Process.Start(info))
        {
            // The appended quit ends the program after the script, and closing standard input
            // marks the end of input.
            process.StandardInput.Write(script + "quit\n");
            process.StandardInput.Close();
            // Standard error is read and dropped in the background, so a full error pipe cannot
            // stall the process while standard output is read to its end.
            process.ErrorDataReceived += delegate { };
            process.BeginErrorReadLine();
            string output = process.StandardOutput.ReadToEnd();
            // Fails the test if the process has not exited within 60 seconds.
            Assert.True(process.WaitForExit(60000));
            return output;
        }
    }

    /// <summary>
    /// The first wallet line of a screen listing.
    /// </summary>
    private static string WalletLine(string output)
    {
        // Takes the text from "wallet: " up to but not including the next newline.
        int start = output.IndexOf("wallet: ");
        return output.Substring(start, output.IndexOf('\n', start) - start);
    }

    private class ChunkReader : IFFReader
    {
        public List<uint> m_lTags = new List<uint>();
        public string m_Text;
        public uint m_Last;

        public override bool isStandardIFF()
        {
            // Returning false lets ParseFile read a file of bare chunks with no outer FORM chunk,
            // as Chunks.Sav is.
            return false;
        }

        public override bool OnChunck(uint chunkID, uint size, MEMFile rFile)
        {
            m_lTags.Add(chunkID);
            if (chunkID == TAG_TEXT)
            {
                // Reads the TEXT chunk as a string of at most 64 characters.
                rFile.ReadString(out m_Text, 64);
            }
            else if (chunkID == TAG_LAST)
            {
                m_Last = rFile.ReadU32();
            }
            // Returning true lets parsing go on to the next chunk.
            return true;
        }
    }

    private class FormReader : IFFReader
    {
        private readonly bool m_bAccept;
        public uint m_Type;

        public FormReader(bool bAccept)
        {
            m_bAccept = bAccept;
        }

        public override bool OnSetFileType(uint typeID)
        {
            m_Type = typeID;
            return m_bAccept;
        }
    }
}
