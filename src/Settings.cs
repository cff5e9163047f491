/*
 * Holds the player's persistent preferences and flags in one shared instance and stores them as
 * tagged chunks in a save file. Load tries several file locations in turn and parses the first one
 * that opens. OnChunck maps each chunk tag it receives to its field. If no file opens, the
 * constructor defaults stay and a few tutorials are preset as shown. Save writes every field back
 * under the same tags, followed by a separate tutorial chunk. Some setters save at once, while
 * others only change memory until the next Save.
 */
using UnityEngine;

public class Settings : IFFReader
{
	/// <summary>
	/// Assigned only by CreateInstance, so it stays null until that has been called.
	/// </summary>
	public static Settings s_Instance;

	/// <summary>
	/// Length of the tutorial flag array and the count written to the tutorial chunk; a larger
	/// count read from a file is clamped to it.
	/// </summary>
	const int TutorialCount = 48;

	const uint TAG_SAVE = 0x5A534156;             // "ZSAV"
	const uint TAG_VERSION = 0x56455253;          // "VERS"
	const uint TAG_MUSIC = 0x4D555349;            // "MUSI"
	const uint TAG_SFX = 0x53465820;              // "SFX "
	const uint TAG_PROMPT_REVIEW = 0x50465256;    // "PFRV"
	const uint TAG_REVIEW_COUNTER = 0x52425043;   // "RBPC"
	const uint TAG_NOTIFICATION_ID = 0x4E494944;  // "NIID"
	const uint TAG_MISSION_PAGE = 0x4D535020;     // "MSP "
	const uint TAG_SIM_MISSION_PAGE = 0x534D5350; // "SMSP"
	const uint TAG_LOST_DATA = 0x414C4C44;        // "ALLD"
	const uint TAG_DATA_ON_QUEUE = 0x414C4451;    // "ALDQ"
	const uint TAG_SAMPLE_BAG = 0x414C5342;       // "ALSB"
	const uint TAG_SUPPRESS_ADS = 0x53504144;     // "SPAD"
	const uint TAG_LAB_QUESTIONNAIRE = 0x4C515257;// "LQRW"
	const uint TAG_ID_TOKEN = 0x414C4944;         // "ALID"
	const uint TAG_TUTORIAL = 0x54555420;         // "TUT "

	int m_version;
	
	bool[] m_abTutorialShown = new bool[TutorialCount];
	int m_ReviewButtonPushedCounter;
	bool m_bMusic;
	bool m_bSound;
	int m_NotificationItemId;
	bool m_bPromptForReview;
	bool m_bLostData;
	bool m_bDataOnQueue;
	bool m_bSampleBagData;
	int m_MissionSelectPage;
	int m_SimMissionSelectPage;
	string m_IdToken;
	/// <summary>
	/// True until Load opens a save file; it is neither written nor read, so it only reflects what
	/// happened during this run's load.
	/// </summary>
	bool m_bCleanInstall;
	bool m_bSuppressAds;
	bool m_bLabQuestionnaireRewarded;

	public Settings ()
	{
		m_version = 0;
		m_ReviewButtonPushedCounter = 0;
		m_bMusic = true;
		m_bSound = true;
		// Example: -1 is written as 0xFFFFFFFF by the uint cast in Save and comes back as -1
		// through the int cast in OnChunck.
		m_NotificationItemId = -1;
		m_bPromptForReview = true;
		m_bLostData = false;
		m_bDataOnQueue = false;
		m_bSampleBagData = false;
		m_MissionSelectPage = -1;
		for (int i = 0; i < TutorialCount; ++i) 
		{
			m_abTutorialShown[i] = false;
		}
		m_IdToken = string.Empty;
		m_bCleanInstall = true;
		m_bSuppressAds = false;
		m_SimMissionSelectPage = -1;
		m_bLabQuestionnaireRewarded = false;
	}

	public static void CreateInstance()
	{
		s_Instance = new Settings();
	}

	public bool Load()
	{
		// The first location that opens is parsed, and a file found at any of them clears the
		// clean-install flag.
		if (OpenFile("Settings.Sav"))
		{
			m_bCleanInstall = false;
			ParseFile();
		}
		else if (OpenFile("Documents/Settings.Sav"))
		{
	        m_bCleanInstall = false;

			ParseFile();
		}
		else if (OpenFile("/data/data/com.dordevex.android.airportscanner/files/Documents/Settings.Sav"))
		{
			m_bCleanInstall = false;
			ParseFile();
		}
		else
		{
			// New user: these tutorials are marked as already shown.
			SetTutorialShown(40);
			SetTutorialShown(41);
			SetTutorialShown(43);
		}
		
		// Reports success whether a file was parsed or defaults were kept.
		return true;
	}
	
	public void Save()
	{
		IFFWriter	Writer = new IFFWriter();
		
		// Writes only to the first location Load tries, never to the fallback paths.
		Writer.Open("Settings.Sav");
		
		// Save header, version 1.
		Writer.WriteCU32(TAG_SAVE, 0);
		// On load the version is only stored in m_version, and no field is read differently
		// because of it.
		Writer.WriteCU32(TAG_VERSION, 1);
		
		Writer.WriteCU32(TAG_MUSIC, (uint)(m_bMusic ? 1 : 0));
		Writer.WriteCU32(TAG_SFX, (uint)(m_bSound ? 1 : 0));

		Writer.WriteCU32(TAG_PROMPT_REVIEW, (uint)(m_bPromptForReview ? 1 : 0));
		
		Writer.WriteCU32(TAG_REVIEW_COUNTER, (uint)m_ReviewButtonPushedCounter);
		Writer.WriteCU32(TAG_NOTIFICATION_ID, (uint)m_NotificationItemId);
		Writer.WriteCU32(TAG_MISSION_PAGE, (uint)m_MissionSelectPage);
		Writer.WriteCU32(TAG_SIM_MISSION_PAGE, (uint)m_SimMissionSelectPage);
		
		Writer.WriteCU32(TAG_LOST_DATA, (uint)(m_bLostData ? 1 : 0));
		Writer.WriteCU32(TAG_DATA_ON_QUEUE, (uint)(m_bDataOnQueue ? 1 : 0));
		Writer.WriteCU32(TAG_SAMPLE_BAG, (uint)(m_bSampleBagData ? 1 : 0));

		Writer.WriteCU32(TAG_SUPPRESS_ADS, (uint)(m_bSuppressAds ? 1 : 0));
		Writer.WriteCU32(TAG_LAB_QUESTIONNAIRE, (uint)(m_bLabQuestionnaireRewarded ? 1 : 0));

		Writer.WriteString(TAG_ID_TOKEN, m_IdToken);
		
		Writer.EndChunk();
		
		// Save Tutorial State
		Writer.BeginChunk(TAG_TUTORIAL);		
		// The count precedes one byte per flag, 1 for shown and 0 otherwise.
		Writer.WriteU32((uint)TutorialCount);
		for (int i=0; i<TutorialCount; i++)
		{
			Writer.WriteU8 ((byte)(m_abTutorialShown[i] ? 1: 0));
		}
		Writer.EndChunk ();

		Writer.Close();
	}
		
	public override bool OnChunck(uint chunkID, uint size, MEMFile rFile)
	{
		// Tags not listed here leave every field unchanged, and true is returned for every chunk.
		switch (chunkID)
		{
			case TAG_SAVE:
				break;
			
			case TAG_VERSION:
				m_version = (int)rFile.ReadU32 ();
				break;
								
			case TAG_MUSIC:
                m_bMusic = (rFile.ReadU32() == 1);
                break;

            case TAG_SFX:
                m_bSound = (rFile.ReadU32() == 1);
                break;
				
			case TAG_PROMPT_REVIEW:
                m_bPromptForReview = (rFile.ReadU32() == 1);
                break;
				
			case TAG_REVIEW_COUNTER:
                m_ReviewButtonPushedCounter = (int)rFile.ReadU32();
                break;
				
			case TAG_NOTIFICATION_ID:
                m_NotificationItemId = (int)rFile.ReadU32();
                break;
				
			case TAG_MISSION_PAGE:
                m_MissionSelectPage = (int)rFile.ReadU32();
                break;

			case TAG_SIM_MISSION_PAGE:
                m_SimMissionSelectPage = (int)rFile.ReadU32();
                break;

			case TAG_ID_TOKEN:
                // The token read is capped at 128 by this call.
                rFile.ReadString(out m_IdToken, 128);
                break;

			case TAG_LOST_DATA:
                // Both this case and the queue case OR the two flags, so the result does not
                // depend on chunk order: if the queue chunk holds 1 and comes first, a lost-data
                // value of 0 still leaves m_bLostData true.
                m_bLostData = (rFile.ReadU32() == 1) || m_bDataOnQueue;
                break;
				
			case TAG_DATA_ON_QUEUE:
                m_bDataOnQueue = (rFile.ReadU32() == 1);
				m_bLostData = m_bLostData || m_bDataOnQueue;
                break;
				
			case TAG_SAMPLE_BAG:
                m_bSampleBagData = (rFile.ReadU32() == 1);
                break;
				
			case TAG_SUPPRESS_ADS:
                m_bSuppressAds = (rFile.ReadU32() == 1);
                break;
				
			case TAG_LAB_QUESTIONNAIRE:
                m_bLabQuestionnaireRewarded = (rFile.ReadU32() == 1);
                break;
				
			case TAG_TUTORIAL:
				int ntuts = (int)rFile.ReadU32 ();
				// Example: a count of 60 reads 48 flags, while a count of 10 reads 10 and leaves
				// flags 10 to 47 as they were.
				ntuts = ntuts>TutorialCount ? TutorialCount : ntuts;
				for (int i=0; i<ntuts; i++)
				{
					// A flag is true only when its byte is exactly 1.
					m_abTutorialShown[i] = (rFile.ReadS8() == 1);
				}
                break;
		}
		return true;
	}
	
	public override bool OnFileEnd()
	{
		return true;
	}

	public override bool isStandardIFF()
	{
		return false;
	}

	public int GetVersion()
	{
		return m_version;
	}

	public bool GetMusicOn()
	{
		return m_bMusic;
	}

	public void SetMusicOn(bool bMusic)
	{
		m_bMusic = bMusic;
	}

	public bool GetSoundOn()
	{
		return m_bSound;
	}

	public void SetSoundOn(bool bSound)
	{
		m_bSound = bSound;
	}

	public void SetTutorialShown(int iTut)
	{
		// iTut must lie in 0 to TutorialCount-1, or the array access throws; the change persists
		// only after a later Save.
		m_abTutorialShown[iTut] = true;
	}

	public bool GetIsTutorialShown(int iTut)
	{
		return m_abTutorialShown[iTut];
	}

	public int GetReviewButtonPushedCounter()
	{
		return m_ReviewButtonPushedCounter;
	}

	public void SetReviewButtonPushed()
	{
		// Saves immediately so the incremented count is kept on disk without waiting for another
		// Save.
		++m_ReviewButtonPushedCounter;
		Save();
	}
	
	public bool isLabQuestionnaireRewarded()
	{
		return m_bLabQuestionnaireRewarded;
	}
	
	public void LabQuestionnaireRewarded()
	{
		m_bLabQuestionnaireRewarded = true;
	}
	
	public int GetNotificationItemId()
	{
		return m_NotificationItemId;
	}
	
	public void SetNotificationItemId(int id)
	{
		m_NotificationItemId = id;
	}

	public bool GetPromptForReview()
	{
		return m_bPromptForReview;
	}

	public void SetPromptForReview(bool bDo)
	{
		m_bPromptForReview = bDo;
		Save();
	}

	public void SetIdToken(string pszIdToken)
	{
		m_IdToken = pszIdToken;
	}

	public string GetIdToken()
	{
		return m_IdToken;
	}

	public bool GetIsCleanInstall()
	{
		return m_bCleanInstall;
	}

	public bool GetSuppressAds()
	{
		return m_bSuppressAds;
	}

	public void SetSuppressAds(bool bSupressAds)
	{
		m_bSuppressAds = bSupressAds;
	}

	public int GetLostData()
	{
		// Returned as 1 or 0 rather than as a bool.
		return m_bLostData ? 1 : 0;
	}
	
	public void ClearLostData()
	{
		// Both flags are cleared because loading ORs the queue flag into lost data, so leaving it
		// set would bring lost data back on the next load.
		m_bLostData = false;
		m_bDataOnQueue = false;
		Save();
	}
	
	public void LostData()
	{
		m_bLostData = true;
		Save();
	}
	
	public void DataOnQueue()
	{
		// Only the queue flag changes here; GetLostData reflects it after the next load, where
		// OnChunck ORs it into lost data.
		m_bDataOnQueue = true;
		Save();
	}
	
	public bool GetSampleBagData()
	{
		return m_bSampleBagData;
	}
	
	public void SetSampleBagData(bool bSampleBagData)
	{
		// Not saved here; the value persists only when a later call runs Save.
		m_bSampleBagData = bSampleBagData;
	}

	public int GetMissionSelectPage()
	{
		return m_MissionSelectPage;
	}
	
	public void SetMissionSelectPage(int page)
	{
		m_MissionSelectPage = page;
	}
	
	public int GetSimMissionSelectPage()
	{
		return m_SimMissionSelectPage;
	}
	
	public void SetSimMissionSelectPage(int page)
	{
		m_SimMissionSelectPage = page;
	}
}
