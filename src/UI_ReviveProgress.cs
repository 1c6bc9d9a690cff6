/*
 * Radial progress display that follows the AutoReviver. While anyone waits to be revived, it fills
 * its first image by the reviver's progress, and otherwise hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UI_ReviveProgress : MonoBehaviour {
    AutoReviver m_reviver;
    private List<KeyValuePair<float, Revivable>> m_dead;
    private Image[] m_images;
    private Image m_firstImage;

	void Start () {
        m_images = gameObject.GetComponentsInChildren<Image>();
        m_firstImage = gameObject.GetComponentInChildren<Image>();
        m_reviver = AutoReviver.Instance;
        // The Dead list is shared by reference, so later additions and removals in AutoReviver
        // show up here.
        m_dead = m_reviver.Dead;
	}
    private void Update()
    {
        if (m_reviver == null)
        {
            m_reviver = AutoReviver.Instance;
            return;
        }
        transform.position = m_reviver.transform.position;
        if (m_dead == null || m_dead.Count <= 0)
        {
            m_firstImage.enabled = false;
            // The list is fetched again because AutoReviver creates it in its own Start, which may
            // not have run when this Start did.
            m_dead = m_reviver.Dead;
            return;
        }
        m_firstImage.enabled = true;
        m_firstImage.fillAmount = m_reviver.progress;


    }
    void SetPlayerColors()
    {
        ColorMatcher c = ColorMatcher.Instance;
        // Expects at least four child images; each takes one colour from ColorMatcher and then
        // gets half opacity.
        m_images[0].color = c.col1;
        m_images[1].color = c.col2;
        m_images[2].color = c.col3;
        m_images[3].color = c.col4;
        foreach (Image img in m_images)
        {
            Color col = img.color;
            col.a = 0.5f;
            img.color = col;
        }


    }
    void EnableAllImages(bool enable)
    {
        foreach (Image img in m_images)
        {
            img.enabled = enable;
        }
    }
}
