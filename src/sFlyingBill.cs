/*
 * Holds the position, motion, angle, timing, scale and alpha values for one animated game object,
 * with no behaviour of its own.
 */
using UnityEngine;

public class sFlyingBill
{
    public GameObject m_GameObject;
    public Vector2 m_vecPos = new Vector2();
    public Vector2 m_vecVelocity = new Vector2();
    public Vector2 m_vecAcceleration = new Vector2();
    public float m_Angle;
    public float m_Time;
    public float m_Dir;
    public float m_BaseScale;
    public float m_ScaleSpeed;
    public float m_BaseAlpha;
    public float m_AlphaSpeed;
    public int m_AnimType;
}
