/*
 * Runs a start-of-match countdown: it slows game time to a hundredth, shows 3, 2, 1 and then FIGHT
 * with flashing instead of pulsing, then restores normal time and audio pitch and removes itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameStartCountDown : MonoBehaviour {

    Text m_text;
    Pulsate m_pulse;
    SuperFlashText m_flashing;

    void Start()
    {
        Time.timeScale = 0.01f;
        m_text = GetComponentInChildren<Text>();
        m_pulse = GetComponentInChildren<Pulsate>();
        m_flashing = GetComponentInChildren<SuperFlashText>();
        StartCoroutine(CountDown());
    }

    IEnumerator CountDown()
    {
        yield return 0;
        Time.timeScale = 0.01f;
        MasterAudio.Instance.SetPitch(0.1f);
        int cnt = 3;
        m_text.text = cnt.ToString();
        while (cnt > 0)
        {
            m_text.text = cnt.ToString();
            // WaitForSeconds counts scaled time, so at this time scale 1 × 0.01 is 0.01 game
            // seconds, about one real second.
            yield return new WaitForSeconds(1 * Time.timeScale);
            cnt--;
        }
        m_text.text = "FIGHT";
        m_pulse.enabled = false;
        m_flashing.enabled = true;

        yield return new WaitForSeconds(1.5f * Time.timeScale);
        Time.timeScale = 1;
        MasterAudio.Instance.SetPitch(1);
        Destroy(gameObject);
    }
}
