/*
 * Moves a pooled projectile in a straight line along its local up axis, colors it from its
 * BulletColor, and hands it back to BulletPool when its lifetime ends, when it leaves every
 * camera's view, or when it hits something. Callers set position, rotation and owner with
 * SetStartState and then call Activate. The owner is passed on to whatever the bullet hits.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

    public float speed = 10;
    public float timeToLive = 3;
    public float damage = 1;

    public BulletColor color;

    public bool isFriendly;

    public Vector2 direction = new Vector2(1,0);

    /// <summary>
    /// When this is false, Activate leaves the bullet inert: it neither moves, ages nor reacts to
    /// triggers.
    /// </summary>
    bool aliveFromTheStart = true;
    int prefabId = -1;


    float timeAlive = 0;
    bool alive = false;

    GameObject owner;

    public bool AliveFromTheStart {
        get { return aliveFromTheStart; }
        set { aliveFromTheStart = value; }
    }

    public int PrefabId {
        get { return prefabId; }
        set { prefabId = value; }
    }

    public bool IsAlive {
        get { return alive; }
    }

    
	// Use this for initialization
	void Start () {
        // Start runs once per instance, so later reuses from the pool keep this cached renderer.
        sRenderer = GetComponent<SpriteRenderer>();

        // With NULL, the sprite keeps its own color.
        if (color != BulletColor.NULL)
            sRenderer.color = ColorMatcher.Instance.GetColor(color);
        CalcMoveVector();
        Activate();
	}

    public static BulletColor GetRandomBulletColor()
    {
        // The int overload excludes the upper bound, so this yields the enum values 1 to 4.
        return (BulletColor)Random.Range(1, 5);
    }

    public void RefreshColor()
    {
        if (color != BulletColor.NULL)
            GetComponent<SpriteRenderer>().color = ColorMatcher.Instance.GetColor(color);
    }

    public void SetStartState(Vector3 position, Quaternion rotation, GameObject owner)
    {
        transform.position = position;
        transform.rotation = rotation;
        this.owner = owner;
        CalcMoveVector();
    }

    public void SetStartState(Vector3 position, Vector2 direction, GameObject owner)
    {
        transform.position = position;
        // LookRotation with forward as the view axis turns local up toward direction, which is the
        // axis CalcMoveVector moves along.
        transform.rotation = Quaternion.LookRotation(Vector3.forward,direction.normalized);
        this.owner = owner;
        CalcMoveVector();
    }



    void CalcMoveVector()
    {
        // moveVector is cached, so every change to rotation or speed must be followed by this
        // call.
        moveVector = transform.rotation * Vector3.up * speed;
    }

    void SetBulletProps(float speed, float timeToLive, float damage)
    {
        this.speed = speed;
        this.timeToLive = timeToLive;
        this.damage = damage;
        CalcMoveVector();
    }

    Rigidbody2D rigid;
    Vector3 moveVector;
    SpriteRenderer sRenderer;
    public void Activate()
    {
        timeAlive = 0;
        alive = aliveFromTheStart;
    }

    void Deactivate()
    {
        alive = false;
        BulletPool.Instance.BulletDied(this);
    }

	// Update is called once per frame
	void Update () {
        if (alive) { 
            timeAlive += Time.deltaTime;
            // isVisible is false when no camera renders the sprite, so bullets that leave the
            // screen are recycled before timeToLive runs out.
            if (timeAlive > timeToLive || !sRenderer.isVisible)
            {
                Deactivate();
            } else
            {
                transform.position += moveVector * Time.deltaTime;
            }
        }
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        // Bullets parked in the pool, or never activated, ignore triggers.
        if (!alive) return;

        if (other.name == "Mi")
        {
            Deactivate();
            return;
        }
        // Colliders without IHitable are passed through. A hit delivers color, damage, position
        // and owner, and then the bullet is recycled.
        IHitable hitable = other.GetComponent<IHitable>();
        if (hitable != null)
        {
            hitable.Hit(color, damage, transform.position, owner);
            Deactivate();
        }
    }
}
