/*
 * Debug overlay that stores the frame rate of every frame in a 100-slot ring buffer and can draw
 * the lowest of those rates, color-coded, along with the sound count from SoundUtil. Update fills
 * the buffer and refreshes the sound text, and OnGUI reads both on each GUI pass.
 */
using System;
using UnityEngine;

public class HUDFPS : MonoBehaviour
{

    /// <summary>
    /// Toggle for the frame-rate line; together with m_SoundShow it decides whether the box is
    /// drawn at all.
    /// </summary>
    public bool m_Show = false;
	public bool m_SoundShow = false;
	
    /// <summary>
    /// Slots start at zero, so until all 100 have been written once the minimum shown is 0.
    /// </summary>
    private float[] m_FPSHistory = new float[100];
    private float m_LastTime;
    /// <summary>
    /// Index of the next slot to write; it wraps from 99 back to 0.
    /// </summary>
    private int m_Counter;
	private string SoundOut;

    /// <summary>
    /// Keeps the frame rate of the last 100 frames, the oldest overwritten, and the sound count.
    /// </summary>
    private void Update()
    {
        // Real time is used so the rate does not follow Time.timeScale; the first delta is
        // measured from 0.
        float fNow = Time.realtimeSinceStartup;
        float fDelta = fNow - m_LastTime;
        m_LastTime = fNow;
        // A zero delta is skipped to avoid dividing by zero; a 0.02 s delta stores 50.
        if (fDelta > 0.0f)
        {
            m_FPSHistory[m_Counter] = 1.0f / fDelta;
            m_Counter = (m_Counter + 1) % m_FPSHistory.Length;
        }
        if (m_SoundShow)
            SoundOut = "Sound Count : " + SoundUtil.GetSndCount();
    }

    /// <summary>
    /// The box at the top left: the worst frame rate of the kept frames, and the sound count.
    /// </summary>
    private void OnGUI()
    {
        // Nothing, not even the box, is drawn when both toggles are off.
        if (!m_Show && !m_SoundShow)
            return;
        GUILayout.BeginArea(new Rect(10, 10, 200, 60), GUI.skin.box);
        if (m_Show)
            Show(0, m_FPSHistory.Length);
        // Reset to white so the sound line does not take on the frame-rate color.
        GUI.color = Color.white;
        if (m_SoundShow)
            GUILayout.Label(SoundOut);
        GUILayout.EndArea();
    }

    private void Show(int i, int batch)
    {
        // Min and max start from slot i, then batch slots from i are scanned; called with 0 and
        // the full length, it covers the whole buffer.
        float fMinFPS = m_FPSHistory[i];
        float fMaxFPS = m_FPSHistory[i];
        float fAvgFPS = 0.0f;

        for (int j=0; j < batch; j++)
        {
            fMinFPS = Mathf.Min(fMinFPS, m_FPSHistory[i+j]);
            fMaxFPS = Mathf.Max(fMaxFPS, m_FPSHistory[i+j]);
            fAvgFPS += m_FPSHistory[i+j];
        }
        fAvgFPS /= batch;

        // Bands by minimum: below 15 red, 15 to under 20 yellow, 20 to under 30 blue, and 30 or
        // more green.
        if (fMinFPS < 15)
            GUI.color = Color.red;
        else
        if (fMinFPS < 20)
            GUI.color = Color.yellow;
        else
        if (fMinFPS < 30)
            GUI.color = Color.blue;
        else
            GUI.color = Color.green;

        string strFPSMin = String.Format("{0:F2} min FPS", fMinFPS);
        GUILayout.Label(strFPSMin);
    }
}
