/*
 * Shows a money counter panel that slides into view, counts its total up to a new value and
 * launches bill sprites that fly toward it or burst out of it. The constructor builds the panel
 * sprite and its text child under the scene object named MenuContainer. After that, Tick must be
 * called every frame, because it drives the slide, the count-up text and the bills. WipeIn,
 * WipeOut and Hide switch the slide state, and AddBucks starts a count only while the panel is
 * resting. AwardBucks queues an award that Tick plays out in order: wait, slide in, count, wait
 * for the bills, slide out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Slide states of the panel: OFF is hidden and inactive, MOVE_IN and MOVE_OUT animate m_WipeAngle
/// in Tick, and only IDLE lets AddBucks start a counted animation.
/// </summary>
public enum eWalletScreenState
{
    WSS_OFF = 0,
    WSS_MOVE_IN,
    WSS_IDLE,
    WSS_MOVE_OUT,
};

/// <summary>
/// Steps of a queued award run by Tick. WIPE_IN waits out the start delay, and COUNT waits for the
/// panel to reach IDLE. WAIT_COUNT waits for the count time and for the last bill, then slides the
/// panel out and returns to IDLE.
/// </summary>
public enum eAwardBucksState
{
    ABS_IDLE = 0,
    ABS_WIPE_IN,
    ABS_COUNT,
    ABS_WAIT_COUNT,
};

public class Wallet
{
 
    /// <summary>
    /// Needs GameMaster.s_Instance and a scene object named MenuContainer to exist already, since
    /// both are used at once; the panel ends inactive until WipeIn.
    /// </summary>
    public Wallet()
    {
        m_Bucks = 0;
        m_NewBucks = 0;
        m_CountTimer = 1.0f;
        m_CountTime = 1.0f;
        m_ScreenState = eWalletScreenState.WSS_OFF;
        m_eAwardState = eAwardBucksState.ABS_IDLE;
        // Off screen, as Hide leaves it, so the first WipeIn slides the panel in.
        m_WipeAngle = 3.0f * Mathf.Deg2Rad * 90.0f;

        m_hWallet = Resources.Load( "Sprites/menu/menu_wallet" , typeof( Sprite ) ) as Sprite;

        m_MenuContainer = GameObject.Find("MenuContainer");

		m_Wallet = new GameObject( "Wallet" );
		m_Wallet.AddComponent<SpriteRenderer>();
        m_Wallet.GetComponent<SpriteRenderer>().flipY = true;
        // These sorting orders put flying bills (4005) behind the panel (4010) and the text (4015)
        // above it.
        m_Wallet.GetComponent<SpriteRenderer>().sortingOrder = 4010;
        m_Wallet.GetComponent<SpriteRenderer>().sprite = m_hWallet;
		m_Wallet.transform.SetParent( m_MenuContainer.transform , false );

        Vector3 Pos = m_Wallet.transform.localPosition;
        Rect Size = m_Wallet.GetComponent<SpriteRenderer>().sprite.rect;
        Pos.x = Size.width * 0.5f;
        // This starting height is replaced on every Tick, which recomputes y from m_WipeYPos.
        Pos.y = GameMaster.s_Instance.GetViewHeight();
		m_Wallet.transform.localPosition = Pos;


        m_WalletText = new GameObject("WalletBucks");
        m_WalletText.AddComponent<Canvas>();
        // The text gets its own Canvas with an overridden sorting order so it can draw above the
        // panel sprite.
        m_WalletText.GetComponent<Canvas>().overrideSorting = true;
        m_WalletText.GetComponent<Canvas>().sortingOrder = 4015;
        m_WalletText.AddComponent<Text>();
        m_WalletText.GetComponent<Text>().font = GameMaster.s_Instance.m_BigFont;
        m_WalletText.GetComponent<Text>().horizontalOverflow = HorizontalWrapMode.Overflow;
        m_WalletText.GetComponent<Text>().verticalOverflow = VerticalWrapMode.Overflow;
        m_WalletText.GetComponent<Text>().fontSize = 36;
        m_WalletText.GetComponent<Text>().color = new Color(94.0f / 255.0f, 212.0f / 255.0f, 34.0f / 255.0f, 255.0f / 255.0f);
        m_WalletText.GetComponent<Text>().alignment = TextAnchor.UpperCenter;
        Pos.x = -24.0f;
        Pos.y = 18.0f;
        // Set before parenting; SetParent with worldPositionStays false keeps these values as the
        // offset from the panel, so the text sits at (-24, 18) relative to it.
        m_WalletText.transform.localPosition = Pos;
        // A pivot y of 1 anchors the text at its top edge, matching the UpperCenter alignment.
        Pos = m_WalletText.GetComponent<Text>().rectTransform.pivot;
        Pos.y = 1.0f;
        m_WalletText.GetComponent<Text>().rectTransform.pivot = Pos;
        m_WalletText.GetComponent<Text>().rectTransform.SetSizeWithCurrentAnchors( RectTransform.Axis.Horizontal , 220.0f );
        m_WalletText.transform.SetParent( m_Wallet.transform, false );
        // Pos now holds the pivot and is reused as the scale (1, -1, 1), which flips the text
        // vertically as flipY does for the panel sprite.
        Pos.x = Pos.z = 1.0f;
        Pos.y = -1.0f;
        m_WalletText.transform.localScale = Pos;
        m_WalletText.GetComponent<Canvas>().overrideSorting = true;

        m_Wallet.SetActive(false);
    }

    /// <summary>
    /// These are the panel's y offsets from the view height. At m_WipeAngle 0, Tick gives
    /// m_WipeYPos = WALLET_Y = -178; at 3π/2 it gives -178 + 208 = 30, the hidden position.
    /// </summary>
    public static int WALLET_Y = -178;
    public static int WALLET_Y_AMP = (208);

    /// <summary>
    /// Resets at once, with no slide, to the constructor's state: angle 3π/2, y offset 30, both
    /// state machines idle, no count running and every flying bill destroyed. Any pending award is
    /// dropped.
    /// </summary>
    public void Hide()
    {
        m_WipeAngle = 3.0f * Mathf.Deg2Rad * 90.0f;
        m_WipeYPos = WALLET_Y + WALLET_Y_AMP;
        m_ScreenState = eWalletScreenState.WSS_OFF;
        m_eAwardState = eAwardBucksState.ABS_IDLE;
        m_CountTime = 1.0f;
        m_CountTimer = 1.0f;
        m_BillAnimationType = 0;
        m_Wallet.SetActive(false);
        while (m_lFlyingBills.Count > 0)
        {
            Object.Destroy(m_lFlyingBills[0].m_GameObject);
            m_lFlyingBills.RemoveAt(0);
        }
    }

    /// <summary>
    /// Starts the slide from whatever m_WipeAngle holds. After Hide, construction or a finished
    /// slide-out that is 3π/2, but during MOVE_OUT it resumes from the current angle. Setting the
    /// count timer equal to its time ends any running count, so the text shows the full total.
    /// </summary>
    public void WipeIn()
    {
        m_ScreenState = eWalletScreenState.WSS_MOVE_IN;
        m_CountTime = 1.0f;
        m_CountTimer = 1.0f;
        m_BillAnimationType = 0;

        Vector3 Pos = m_Wallet.transform.localPosition;
        // This is only a temporary height; the next Tick overwrites it using m_WipeYPos.
        Pos.y = GameMaster.s_Instance.GetViewHeight() + m_Wallet.GetComponent<SpriteRenderer>().sprite.rect.height * 0.5f;
        m_Wallet.transform.localPosition = Pos;
        m_Wallet.SetActive(true);
        while (m_lFlyingBills.Count > 0)
        {
            Object.Destroy(m_lFlyingBills[0].m_GameObject);
            m_lFlyingBills.RemoveAt(0);
        }
    }

    /// <summary>
    /// Ignored while OFF, so a hidden panel does not start moving; from MOVE_IN it turns back from
    /// the current angle.
    /// </summary>
    public void WipeOut()
    {
        if (m_ScreenState != eWalletScreenState.WSS_OFF)
        {
            m_ScreenState = eWalletScreenState.WSS_MOVE_OUT;
        }
    }

    /// <summary>
    /// Sets the total without animation. Tick rewrites the text every frame from m_Bucks and
    /// m_NewBucks, so the shown value equals bucks only when no count is running.
    /// </summary>
    public void SetBucks( int bucks )
    {
        m_Bucks = bucks;
        m_WalletText.GetComponent<Text>().text = m_Bucks.ToString("N0");
    }

    public int GetBucks()
    {
        return m_Bucks;
    }

    /// <summary>
    /// The total changes at once, but a count-up starts only while IDLE: m_NewBucks becomes the
    /// added amount and the timer restarts from 0 over time seconds, letting a bill spawn on the
    /// next Tick. time is a divisor in Tick, so it must be positive. A second call mid-count
    /// replaces m_NewBucks, so the earlier amount jumps straight into the displayed base.
    /// </summary>
    public void AddBucks(int bucks , float time = 1.0f )
    {
        m_Bucks += bucks;

        if (m_ScreenState == eWalletScreenState.WSS_IDLE)
        {
            m_NewBucks = bucks;
            m_CountTimer = 0.0f;
            m_CountTime = time;
            m_BillSpawnTimer = 0.0f;
        }
    }

    /// <summary>
    /// Order matters here. Timers advance first, then the award step may call WipeIn, WipeOut or
    /// AddBucks. Next the slide updates m_WipeYPos, the bills move toward a target derived from it
    /// and a new bill may spawn. Last, the text and panel position are written from the updated
    /// values.
    /// </summary>
    public void Tick( float timeStep )
    {
        m_CountTimer += timeStep;
        if (m_CountTimer > m_CountTime)
        {
            m_CountTimer = m_CountTime;
        }
        // Clamped to exactly 0 so the equality test before spawning works. Each spawn resets it to
        // 0.05–0.2 s, so a 1 s count launches roughly 5 to 20 bills.
        m_BillSpawnTimer -= timeStep;
        if (m_BillSpawnTimer < 0.0f)
        {
            m_BillSpawnTimer = 0.0f;
        }

        // Not clamped, so it goes negative and GetAwardTimer can return a negative value.
        m_fAwardTimer -= timeStep;

        switch (m_eAwardState)
        {
            case eAwardBucksState.ABS_WIPE_IN:
                if (m_fAwardTimer <= 0.0f)
                {
                    WipeIn();
                    m_eAwardState = eAwardBucksState.ABS_COUNT;
                }
                break;
            case eAwardBucksState.ABS_COUNT:
                // Waits for the slide-in to finish, since AddBucks only animates while IDLE; the
                // award amount enters m_Bucks only at this point.
                if (m_ScreenState == eWalletScreenState.WSS_IDLE)
                {                   
                    SetBillAnimationType(m_AwardAnimType);
                    SetBillSpawnPos(m_vAwardSpawnPos);
                    AddBucks(m_AwardBucks,m_fAwardCountTime);
                    m_eAwardState = eAwardBucksState.ABS_WAIT_COUNT;
                    // WAIT_COUNT reuses the award timer to wait out the count time.
                    m_fAwardTimer = m_fAwardCountTime;
                }
                break;
            case eAwardBucksState.ABS_WAIT_COUNT:
                // Bills spawned late in the count outlive the count time, so the slide-out also
                // waits for the list to empty.
                if (m_lFlyingBills.Count == 0 && m_fAwardTimer <= 0.0f)
                {
                    WipeOut();
                    m_eAwardState = eAwardBucksState.ABS_IDLE;
                }
                break;
            default:
                break;
        }

        switch (m_ScreenState)
        {
            case eWalletScreenState.WSS_MOVE_IN:
                // At 12 rad/s, the slide from 3π/2 to 0 takes about 0.39 s; clamping to exactly 0
                // lands the offset on WALLET_Y.
                m_WipeAngle -= (timeStep * 12.0f);
                if (m_WipeAngle < 0.0f)
                {
                    m_WipeAngle = 0.0f;
                    m_ScreenState = eWalletScreenState.WSS_IDLE;
                    m_BillSpawnTimer = 0.0f;
                }
                // val to the fourth damps the sine as the angle nears 0. At 3π/2, -sin is 1 and
                // val is 1, giving 30. At π/2, -sin is -1 and val is 1/3, giving -178 - 208/81 ≈
                // -180.6, a small overshoot before the panel settles at -178.
                float val = m_WipeAngle / (3.0f * Mathf.Deg2Rad * 90.0f);
                m_WipeYPos = WALLET_Y + WALLET_Y_AMP * -Mathf.Sin(m_WipeAngle) * val * val * val * val;
                break;
            case eWalletScreenState.WSS_MOVE_OUT:
                // At 16 rad/s, sliding out from rest takes about 0.29 s; at 3π/2 the panel is
                // deactivated.
                m_WipeAngle += (timeStep*16.0f);
                if (m_WipeAngle > ( 3.0f*Mathf.Deg2Rad* 90.0f ))
                {
                    m_WipeAngle = 3.0f * Mathf.Deg2Rad * 90.0f;
                    m_ScreenState = eWalletScreenState.WSS_OFF;
                    m_Wallet.SetActive(false);
                }
                float val2 = m_WipeAngle / (3.0f * Mathf.Deg2Rad * 90.0f);
                m_WipeYPos = WALLET_Y + WALLET_Y_AMP * -Mathf.Sin(m_WipeAngle) * val2  *val2 *val2 *val2;
                break;
            default:
                break;
        }

        // This is the target point for bills: x is fixed, and y tracks m_WipeYPos so targets and
        // spawn points move with the sliding panel.
        int BillX = 144;
        int BillY = GameMaster.s_Instance.GetViewHeight() + (int)m_WipeYPos + 75;

        // Iterates backwards so RemoveAt(i) does not skip the next bill.
        for (int i = (m_lFlyingBills.Count - 1); i >= 0; i--)
		{
            switch (m_lFlyingBills[i].m_AnimType)
            {
                case 0:
                    // Type 0: the velocity is the whole spawn-to-target vector scaled by
                    // 2×timeStep. A bill going from (0,0) to (144,400) therefore arrives after
                    // about 0.5 s, then keeps moving until its count-time lifetime ends.
                    m_lFlyingBills[i].m_Angle += (timeStep * 4.0f);
                    m_lFlyingBills[i].m_vecPos += (m_lFlyingBills[i].m_vecVelocity * timeStep *2.0f );
                    m_lFlyingBills[i].m_Time -= timeStep;
                    break;
                case 1:
                    m_lFlyingBills[i].m_Angle += timeStep;
                    // Type 1: the velocity is added once per Tick, not scaled by timeStep, so the
                    // distance covered depends on tick rate. The y velocity starts at -25 to -15
                    // and gains 25 per second.
                    m_lFlyingBills[i].m_vecPos += (m_lFlyingBills[i].m_vecVelocity);
                    m_lFlyingBills[i].m_vecVelocity.y += (125.0f * timeStep/5.0f);
                    m_lFlyingBills[i].m_Time -= timeStep;
                    {
                        float alpha = 1.0f;
                        // The bill fades over its last 0.25 s; with 0.1 s left, alpha is 0.4.
                        if (m_lFlyingBills[i].m_Time < 0.25f)
                        {
                            alpha = m_lFlyingBills[i].m_Time / 0.25f; 
                        }
                        Color col = m_lFlyingBills[i].m_GameObject.GetComponent<SpriteRenderer>().color;
                        col.a = alpha;
                        m_lFlyingBills[i].m_GameObject.GetComponent<SpriteRenderer>().color = col;
                    }
                    break;
                case 2:
                case 3:
                    m_lFlyingBills[i].m_Angle += (timeStep * 6.0f);
                    m_lFlyingBills[i].m_vecPos += (m_lFlyingBills[i].m_vecVelocity * timeStep);
                    m_lFlyingBills[i].m_vecVelocity += (m_lFlyingBills[i].m_vecAcceleration * timeStep);
                    m_lFlyingBills[i].m_Time -= timeStep;
                    {
                        Vector3 scale = m_lFlyingBills[i].m_GameObject.transform.localScale;
                        // Time counts down from the count time, so Time/m_CountTime runs from 1 to
                        // 0: type 2 scale goes from 0.25 to 1, and type 3 from 1 to 0.25.
                        scale.x = scale.y = m_lFlyingBills[i].m_BaseScale + (m_lFlyingBills[i].m_ScaleSpeed* m_lFlyingBills[i].m_Time / m_CountTime);
                        m_lFlyingBills[i].m_GameObject.transform.localScale = scale;
                    }
                    {
                        // Clamped only at 1. Type 2 starts at 0.5 and is fully opaque from a third
                        // of its life on. Type 3 stays opaque until its last quarter, then fades
                        // to 0.
                        float alpha = m_lFlyingBills[i].m_BaseAlpha + (m_lFlyingBills[i].m_AlphaSpeed * m_lFlyingBills[i].m_Time / m_CountTime);
                        if (alpha > 1.0f)
                        {
                            alpha = 1.0f;
                        }
                        Color col = m_lFlyingBills[i].m_GameObject.GetComponent<SpriteRenderer>().color;
                        col.a = alpha;
                        m_lFlyingBills[i].m_GameObject.GetComponent<SpriteRenderer>().color = col;
                    }
                    break;
                default:
                    break;
            }

            m_lFlyingBills[i].m_GameObject.transform.localPosition = m_lFlyingBills[i].m_vecPos;
            Vector3 rot = m_lFlyingBills[i].m_GameObject.transform.localEulerAngles;
            // The angle is kept in radians and is negated and converted to degrees for the z
            // rotation.
            rot.z = -m_lFlyingBills[i].m_Angle * Mathf.Rad2Deg;
            m_lFlyingBills[i].m_GameObject.transform.localEulerAngles = rot;

            if (m_lFlyingBills[i].m_Time < 0.0f)
			{
				// remove flying pickup
				Object.Destroy(m_lFlyingBills[i].m_GameObject);
				m_lFlyingBills.RemoveAt(i);
			}
		}

        // add a flying bill
        if( ( m_BillSpawnTimer == 0.0f )&&( ( m_CountTimer < m_CountTime )  ) )
        {
            sFlyingBill suFlyingBill = new sFlyingBill();
            suFlyingBill.m_AnimType = m_BillAnimationType;

            GameMaster.s_Instance.PlaySoundFx(eSounds.GMS_MONEY);

            switch (m_BillAnimationType)
            {
                case 0:
                    suFlyingBill.m_vecPos = m_vecBillSpawnPos;
                    suFlyingBill.m_Time = m_CountTime;
                    // A random factor of 0.95–1.05 spreads the arrival times so bills do not land
                    // together.
                    suFlyingBill.m_vecVelocity = new Vector2(BillX - suFlyingBill.m_vecPos.x, BillY - suFlyingBill.m_vecPos.y) * (Random.Range(0.95f, 1.05f));
                    suFlyingBill.m_Angle = 0.0f;
                    suFlyingBill.m_BaseScale = 1.0f;
                    suFlyingBill.m_ScaleSpeed = 0.0f;
                    m_BillSpawnTimer = Random.Range(0.05f, 0.2f);
                    break;
                case 1:
                    suFlyingBill.m_vecPos.x = BillX;
                    suFlyingBill.m_vecPos.y = BillY;
                    suFlyingBill.m_Time = 1.0f;
                    // Type 1 starts at the target itself and bursts away from it with a random
                    // starting spin.
                    suFlyingBill.m_vecVelocity = new Vector2(Random.Range(-10.0f, 10.0f), Random.Range(-25.0f, -15.0f)); 
                    suFlyingBill.m_Angle = Random.Range(0.0f, Mathf.PI * 2.0f);
                    suFlyingBill.m_BaseScale = 1.0f;
                    suFlyingBill.m_ScaleSpeed = 0.0f;
                    m_BillSpawnTimer = Random.Range(0.05f, 0.2f);
                    break;
                case 2:
                {
                        suFlyingBill.m_vecPos = m_vecBillSpawnPos;
                        // Scaled by 1.5 / m_CountTime, so over its whole life the bill travels 1.5
                        // times the spawn-to-target distance, passing the target two thirds of the
                        // way through.
                        suFlyingBill.m_vecVelocity = new Vector2(BillX - suFlyingBill.m_vecPos.x, BillY - suFlyingBill.m_vecPos.y) * (Random.Range(1.45f, 1.55f))* (1.0f/m_CountTime);
                        suFlyingBill.m_vecAcceleration.x = 0.0f;
                        suFlyingBill.m_vecAcceleration.y = 0.0f;
                        suFlyingBill.m_Time = m_CountTime;
                        suFlyingBill.m_Dir = 1.0f;
                        suFlyingBill.m_BaseScale = 1.0f;
                        suFlyingBill.m_ScaleSpeed = -0.75f;
                        suFlyingBill.m_BaseAlpha = 2.0f;
                        suFlyingBill.m_AlphaSpeed = -1.5f;

                        m_BillSpawnTimer = Random.Range(0.05f, 0.2f);

                    }
                    break;
                case 3:
                    suFlyingBill.m_vecPos.x = BillX;
                    suFlyingBill.m_vecPos.y = BillY;
                    // Type 3 starts at the target, moves quickly along y and accelerates sideways
                    // in x.
                    suFlyingBill.m_vecVelocity = new Vector2( 0.0f, Random.Range(-1000.0f,-800.0f)); 
                    suFlyingBill.m_vecAcceleration.x = Random.Range(-700.0f,-650.0f);
                    suFlyingBill.m_vecAcceleration.y = Random.Range(10.0f,15.0f);
                    suFlyingBill.m_Time = m_CountTime;
                    suFlyingBill.m_Dir = 1.0f;
                    suFlyingBill.m_BaseScale = 0.25f;
                    suFlyingBill.m_ScaleSpeed = 0.75f;
                    suFlyingBill.m_BaseAlpha = 0.0f;
                    suFlyingBill.m_AlphaSpeed = 4.0f;

                    m_BillSpawnTimer = Random.Range(0.05f, 0.2f);
                    break;
                default:
                    break;
            }


            suFlyingBill.m_GameObject = new GameObject("Bill");
            suFlyingBill.m_GameObject.AddComponent<SpriteRenderer>();
            suFlyingBill.m_GameObject.GetComponent<SpriteRenderer>().flipY = true;
            suFlyingBill.m_GameObject.GetComponent<SpriteRenderer>().sortingOrder = 4005;
            suFlyingBill.m_GameObject.GetComponent<SpriteRenderer>().sprite = GameMaster.s_Instance.m_aGenBoxes[17];
            suFlyingBill.m_GameObject.transform.SetParent( m_MenuContainer.transform, false);
            suFlyingBill.m_GameObject.transform.localPosition = suFlyingBill.m_vecPos;
            Vector3 Scale = suFlyingBill.m_GameObject.transform.localScale;
            // The initial scale is base plus speed, the same value the update formula gives when
            // Time equals the count time: 0.25 for type 2 and 1 for the other types.
            Scale.x = Scale.y = (suFlyingBill.m_BaseScale + suFlyingBill.m_ScaleSpeed);
            suFlyingBill.m_GameObject.transform.localScale = Scale;

            m_lFlyingBills.Add(suFlyingBill);

        }

        Text Tf = m_WalletText.GetComponent<Text>();
        // Shows the part of the total counted so far. With m_Bucks 1500 after adding 500 over 1 s,
        // at 0.4 s this gives 1000 + 200 = 1200; the int cast truncates.
        int CurrBucks = m_Bucks - m_NewBucks + (int)(m_NewBucks * m_CountTimer / m_CountTime);
        Tf.text = (CurrBucks).ToString("N0");

        Vector3 pos = m_Wallet.transform.localPosition;
        pos.y = GameMaster.s_Instance.GetViewHeight() + m_WipeYPos + m_Wallet.GetComponent<SpriteRenderer>().sprite.rect.height * 0.5f;
        m_Wallet.transform.localPosition = pos;
    }

    public void Render()
    {
    }

	public void SetBillSpawnPos( Vector2 vecSpawnPos ) {
		m_vecBillSpawnPos = vecSpawnPos;
	}
  
    public void SetBillAnimationType( int AnimType )
    {
        m_BillAnimationType = AnimType;
    }

    /// <summary>
    /// Ignored while another award is pending, so its bucks are dropped. If the panel is already
    /// resting, the count starts at once and the panel stays up, since no award state is entered.
    /// Otherwise the values are stored, and Tick waits fStartDelay, slides in, counts over
    /// fCountTime and slides out.
    /// </summary>
    public void AwardBucks( int bucks , int animType, Vector2 vSpawnPos , float fCountTime , float fStartDelay )
    {
        if (m_eAwardState == eAwardBucksState.ABS_IDLE)
        {
            if (m_ScreenState == eWalletScreenState.WSS_IDLE)
            {
                SetBillAnimationType(animType);
                SetBillSpawnPos(vSpawnPos);
                AddBucks(bucks, fCountTime);
            }
            else
            {
                m_fAwardTimer = fStartDelay;
                m_AwardBucks = bucks;
                m_fAwardCountTime = fCountTime;
                m_AwardAnimType = animType;
                m_vAwardSpawnPos = vSpawnPos;
                m_eAwardState = eAwardBucksState.ABS_WIPE_IN;
            }
        }
    
    }

    public eAwardBucksState GetAwardState()
    {
        return m_eAwardState;
    }

    public float GetAwardTimer()
    {
        return m_fAwardTimer;
    }

    private int m_Bucks;
    /// <summary>
    /// The amount of the current count-up; the text shows m_Bucks minus this, plus the share
    /// counted so far.
    /// </summary>
    private int m_NewBucks;
    private List<sFlyingBill> m_lFlyingBills = new List<sFlyingBill>();
    /// <summary>
    /// A count is running while m_CountTimer is below m_CountTime; Tick clamps the timer so it
    /// never exceeds that time.
    /// </summary>
    private float m_CountTimer;
    private float m_CountTime;
    /// <summary>
    /// The slide angle in radians: 0 at rest and 3π/2 when hidden.
    /// </summary>
    private float m_WipeAngle;
    private float m_WipeYPos;
    /// <summary>
    /// A value of 0 means a bill may spawn.
    /// </summary>
    private float m_BillSpawnTimer;
    private Vector2 m_vecBillSpawnPos;
    private eWalletScreenState m_ScreenState;
    private eAwardBucksState m_eAwardState;

    /// <summary>
    /// Queued award values, set in AwardBucks and used when the award reaches ABS_COUNT.
    /// </summary>
    private float m_fAwardTimer;
    private int m_AwardBucks;
    private float m_fAwardCountTime;
    private int m_AwardAnimType;
    private Vector2 m_vAwardSpawnPos;

    private Sprite m_hWallet;
    private GameObject m_Wallet;

    private GameObject m_WalletText;
    private GameObject m_MenuContainer;

    private int m_BillAnimationType;
}
