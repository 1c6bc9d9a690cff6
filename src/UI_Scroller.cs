/*
 * Auto-scrolls the highscore list. It first pushes the list just below the bottom, then scrolls up
 * by 0.33 of the content per second. It pauses while the highlighted entry from GetScore sits
 * between 16% and 50% of the screen height, and stops once the position passes the top.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Scroller : MonoBehaviour
{
    private ScrollRect m_scrollRect;
    private float m_position;
    private float m_delta;
    private float m_direction;

    private bool wasAtBottom = false;

    void Start()
    {
        m_scrollRect = GetComponent<ScrollRect>();
        m_scrollRect.verticalNormalizedPosition = 0;
        m_direction = 1;
    }

    void Update()
    {
        // Past 1 the list has reached the top and scrolling ends.
        if (m_position > 1f)
        {
            return;
        }

        float speed = 0.33f;

        if (GetScore.scoreTransform != null && wasAtBottom)
        {
            float pos = Camera.main.WorldToScreenPoint(GetScore.scoreTransform.position).y / Camera.main.pixelHeight;
            if (wasAtBottom && pos < 0.5f && pos > 0.16f)
            {
                return;
            }
        }
                

        // The first frame sets the position to -0.1, and the next frame sees a negative value and
        // marks the bottom as reached.
        if (!wasAtBottom)
            if (m_scrollRect.verticalNormalizedPosition >= 0)
            {
                m_scrollRect.verticalNormalizedPosition = -0.1f;
            }
            else
            {
                wasAtBottom = true;
            }
        else
        {
            // The position starts at 0, so reaching the top takes about 3 seconds of unpaused
            // scrolling.
            m_position += m_direction * Time.deltaTime * speed;
            m_scrollRect.verticalNormalizedPosition = m_position;
        }
    }
}
