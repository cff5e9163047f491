using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Keeps the player's id and queues reports in a file beside the settings until they are sent.
/// </summary>
public class Analytics
{
    public const string QUEUE_FILE = "Analytics.queue";

    private static Analytics s_Instance = null;

    public static Analytics getInstance()
    {
        if (s_Instance == null)
        {
            s_Instance = new Analytics();
        }
        return s_Instance;
    }

    /// <summary>
    /// The settings' id token; the first call makes one and saves it.
    /// </summary>
    public string getUserId()
    {
        if (Settings.s_Instance.GetIdToken() == string.Empty)
        {
            Settings.s_Instance.SetIdToken(System.Guid.NewGuid().ToString("N"));
            Settings.s_Instance.Save();
        }
        return Settings.s_Instance.GetIdToken();
    }

    /// <summary>
    /// Appends one line with the last flash challenge's results, item by item, to the queue.
    /// </summary>
    public void reportFlashChallenge()
    {
        SimFlashChallenge flash = SimFlashChallenge.s_Instance;
        StringBuilder sb = new StringBuilder();
        sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "flash_challenge user={0} items={1} correct={2} wrong={3} illegal_probability={4}",
            getUserId(), flash.GetNumProcessedItems(), flash.GetNumCorrect(), flash.GetNumWrong(), flash.GetIllegalItemProbability());
        for (int i = 0; i < flash.GetNumProcessedItems(); i++)
        {
            sProcessedFlashItem item = flash.GetProcessedItem(i);
            sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, " {0}:{1}:{2}:{3:F2}:{4:F2}:{5:F2}:{6:F2}:{7:F2}",
                item.m_ItemId, item.m_bIllegal ? 1 : 0, item.m_Type, item.m_fMoveInTime, item.m_fWaitTime, item.m_fStartDragTime, item.m_fReleaseTime, item.m_fMoveOutTime);
        }
        File.AppendAllText(Application.persistentDataPath + "/" + QUEUE_FILE, sb.ToString() + "\n");
        Settings.s_Instance.DataOnQueue();
    }
}
