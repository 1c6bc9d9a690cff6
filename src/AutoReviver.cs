/*
 * Keeps dead players in a first-in, first-out queue together with their time of death. It shows a
 * fading clone of the front player at this object's position and revives that player once
 * reviveTime has passed since their death. The dead and corpses lists are parallel: index 0 of one
 * belongs to index 0 of the other, and entries are removed from both together. Each revive also
 * turns on a shield for a short while and plays particles and a sound.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutoReviver : MonoBehaviour
{
    // Singleton
    public static AutoReviver instance;
    public static AutoReviver Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Distance in world units from the top-left corner of the view, applied in
    /// PositionMeCorrectly.
    /// </summary>
    public float offsetX = 3;
    public float offsetY = 2;

    public float reviveTime = 5f;

    /// <summary>
    /// Fraction of reviveTime that has passed for the front of the queue. It is above 1 on the
    /// frame the revive happens, because the animation runs before the revive check.
    /// UI_ReviveProgress reads it.
    /// </summary>
    public float progress;
    private ParticleEmitter m_particles;

    private List<KeyValuePair<float, Revivable>> dead;
    public List<KeyValuePair<float, Revivable>> Dead
    {
        get { return dead; }
    }
    private List<GameObject> corpses;

    /// <summary>
    /// Spawn point for corpse clones, far from the origin, until UpdateReviveAnimation moves the
    /// front one into place.
    /// </summary>
    private Vector3 theAbyss = new Vector3(-1000f, -1000f, 0f);


    private Vector3 originalScale;
    private SpriteRenderer[] circleSpriterenderers;
    private Color[] circleColors; // cycle color
    private Color[] originalColors;
    private CircleCollider2D circleCollider;


    private float shieldsOnDuration = 2.33f;

    /// <summary>
    /// The instance is set in Awake, so other scripts can already reach it from their Start.
    /// </summary>
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // init lists
        this.dead = new List<KeyValuePair<float, Revivable>>();
        this.corpses = new List<GameObject>();

        originalScale = this.transform.localScale;
        circleCollider = GetComponent<CircleCollider2D>();

        circleSpriterenderers = GetComponentsInChildren<SpriteRenderer>();
        originalColors = new Color[circleSpriterenderers.Length];
        for (int i = 0; i < circleSpriterenderers.Length; ++i)
        {
            originalColors[i] = circleSpriterenderers[i].color;
        }

        Rotate[] rotates = GetComponentsInChildren<Rotate>();
        foreach (Rotate rot in rotates)
        {
            rot.StartRotating(UnityEngine.Random.Range(-100f, 100f));
        }

        PositionMeCorrectly();

        m_particles = GetComponentInChildren<ParticleEmitter>();
    }

    /// <summary>
    /// The first argument is read before the compound assignment runs, so the result is the larger
    /// of the old time and the old time multiplied by the player count. For example, 5 with 2
    /// players gives Max(5, 10) = 10, and with 0 players gives Max(5, 0) = 5.
    /// </summary>
    public void Initialize(int numberOfPlayers)
    {
        reviveTime = Mathf.Max(reviveTime, reviveTime *= numberOfPlayers);
    }

    void PositionMeCorrectly()
    {
        // This is the top-left corner of an orthographic camera's view when the camera is centred
        // on the origin. With size 5 and aspect 1.6 that is (-8, 5), and the offsets move it to
        // (-5, 3).
        Vector3 worldPos = new Vector3(-Camera.main.orthographicSize * Camera.main.aspect, Camera.main.orthographicSize, 0);
        this.transform.position = worldPos + new Vector3(offsetX, -offsetY, 0);
    }

    public void RegisterTheDead(Revivable revivable)
    {
        // disarm player
        WeaponProvider.DisarmPlayer(revivable.gameObject);

        // arm him up with a random weapon
        WeaponProvider.AssignRandomWpnToPlayer(revivable.gameObject);

        // Time.time is the death time from which both the fade and the revive delay are measured.
        this.dead.Add(new KeyValuePair<float, Revivable> (Time.time, revivable));
        // create mock player
        corpses.Add(this.CreateMockPlayer(revivable.gameObject));
        Score.Instance.ScoreDead();
    }

    /// <summary>
    /// The clone keeps the player's sprites but has every MonoBehaviour destroyed, so it cannot
    /// move or act; its scale is copied from the original's Motion.
    /// </summary>
    private GameObject CreateMockPlayer(GameObject original)
    {
        GameObject mock = GameObject.Instantiate(original, theAbyss, Quaternion.identity) as GameObject;
        // remove components
        Vector3 originalScale = original.GetComponent<Motion>().OriginalScale;
        foreach (MonoBehaviour comp in mock.GetComponentsInChildren(typeof(MonoBehaviour)))
        {
            Destroy(comp);
        }

        mock.transform.localScale = originalScale;

        // remove glowing parts
        Destroy(mock.transform.FindChild("Body").GetChild(0).gameObject);
        // Destroy takes effect at the end of the frame, so GetChild(1) still refers to the
        // original second child, not one that has shifted into index 0.
        Destroy(mock.transform.FindChild("Body").GetChild(1).gameObject);

        // remove engine
        Destroy(mock.transform.FindChild("Thruster").gameObject);

        return mock;
    }

    void Update()
    {
        UpdateReviveAnimation();
        ReviveLogic();
    }

    private void UpdateReviveAnimation()
    {
        // Only the front of the queue is animated. With reviveTime 5 and a death 2.5 seconds ago,
        // progress is 0.5 and the corpse's sprites are drawn at half opacity.
        if (dead.Count == 0)
            return;

        // revive progress
        progress = (Time.time - dead[0].Key) / reviveTime;

        // set transform
        corpses[0].transform.position = this.transform.position;

        // set opacity on children
        foreach (Transform child in corpses[0].transform)
        {
            SpriteRenderer spr = child.GetComponent<SpriteRenderer>();
            if (spr)
            {
                Color col = spr.color;
                col.a = progress;
                spr.color = col;
            }
        }
    }

    /// <summary>
    /// Only index 0 is checked, and each player's wait counts from their own death. With reviveTime
    /// 5, players dying at 0 and 1 revive just after 5 and 6, so a queued player may revive soon
    /// after the one ahead.
    /// </summary>
    private void ReviveLogic()
    {
        if (dead.Count == 0)
            return;


        // revive..
        if (Time.time - dead[0].Key > reviveTime)
        {
            // bring player from the abyss to my position
            dead[0].Value.transform.position = this.transform.position;

            // destroy corpse
            Destroy(corpses[0]);

            // revive player
            dead[0].Value.Revive();

            // remove from all lists
            corpses.RemoveAt(0);
            dead.RemoveAt(0);

            // shields up
            CancelInvoke("ShieldOff");
            // Because any pending ShieldOff is cancelled first, a second revive within
            // shieldsOnDuration restarts the full shield time rather than being cut short.
            Invoke("ShieldOff", shieldsOnDuration);
            ShieldOn();
            m_particles.Emit(64);
            SoundEffects.ReviveSFX();
        }
    }

    void ShieldOn()
    {
        circleCollider.enabled = true;
        for (int i = 0; i < circleSpriterenderers.Length; ++i)
        {
            // The tint keeps each sprite's original alpha; ShieldOff restores the colours saved in
            // Start.
            circleSpriterenderers[i].color = new Color(0.2f, 0.8f, 0.5f, originalColors[i].a);
        }
    }

    void ShieldOff()
    {
        circleCollider.enabled = false;
        for (int i = 0; i < circleSpriterenderers.Length; ++i)
        {
            circleSpriterenderers[i].color = originalColors[i];
        }
    }
}
