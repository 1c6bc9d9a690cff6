/*
 * One piece of an exo shape that hovers around an anchor transform and takes damage only from
 * bullets whose colour exactly matches its glow colour. setPosObject must be called before Update,
 * because updateShape reads the anchor's position every frame. setPosObject also registers the
 * piece with the ExoShapes component on the anchor or its parents. setDamagable picks one of four
 * colours at random or resets the glow to colNone. On death the piece plays effects, adds score
 * and deactivates itself rather than being destroyed.
 */
using System;
using sdk.messaging.messages;
using sdk.messaging;
using UnityEngine;

public class Shape : MonoBehaviour, IHitable {

    private bool isDamagable;
    public Material mat;

    //setting variables
    private Transform parent;
    /// <summary>
    /// Separate random phases for x and y keep pieces out of sync and make each piece trace a curve
    /// rather than a straight line.
    /// </summary>
    private float randx;
    private float randy;
    private float time;
    private Health health;

    Color col;

    //shake variables
    enum State 
    { 
        pulse, shake 
    };

    State state;
    float timer;
    float shakeStrength = 0.1f;
 


	public bool IsDamagable {
		get{ 
            return isDamagable;
		}
	}

    public bool IsAlive {
        get {
            return health.IsAlive;
        }
    }

    private void Awake()
    {
        randx = UnityEngine.Random.Range(0.0f, 10.0f);
        randy = UnityEngine.Random.Range(0.0f, 10.0f);

        state = State.pulse;
        health = GetComponent<Health>();
        health.OnDeath += Health_OnDeath;

        isDamagable = false;

        col = ColorMatcher.Instance.colNone;
        // The body stays black, and the piece's colour is shown only through its glow.
        GetComponent<MiPartColorSetter>().SetColor(Color.black);
    }

	public void setDamagable(bool damagable){
		this.isDamagable = damagable;
        GetComponent<MiPartColorSetter>().SetColor(Color.black);
        if (damagable)
        {
            // The integer Random.Range(0, 4) returns 0 to 3, so one of the four cases always
            // applies.
            int colIndex = UnityEngine.Random.Range(0, 4);
            switch (colIndex)
            {
                case 0:
                    col = ColorMatcher.Instance.col1;
                    break;
                case 1:
                    col = ColorMatcher.Instance.col2;
                    break;
                case 2:
                    col = ColorMatcher.Instance.col3;
                    break;
                case 3:
                    col = ColorMatcher.Instance.col4;
                    break;
            }
        }
        else 
        {
            col = ColorMatcher.Instance.colNone;
        }
        GetComponent<MiPartColorSetter>().SetGlowColor(col);
    }

    public bool getDamagable()
    {
        return isDamagable;
    }

    private void Health_OnDeath(Health sender)
    {
        GameObject explodeController = GameObject.Find("ExplosionSoundController");
        explodeController.SendMessage("ShapeDied", this);
        Score.Instance.ScoreShapeKill();

        // Negating the viewport point and adding 0.5 centres it. A piece at viewport (0.5, 0.5)
        // gives (0, 0), and one at (1, 1) gives (−0.5, −0.5).
        ShockWave.Instance.InitiateSmallShockWave ((Vector2)(Camera.main.WorldToViewportPoint(transform.position) * -1f + new Vector3(0.5f, 0.5f, 0f)));
        ParticleManager.Instance().ExoDestroyed(transform.position, col);

        CameraShake.Instance.Shake(0.725f, 0.01f);
        // The object is deactivated rather than destroyed, so its components and the reference in
        // ExoShapes remain.
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update ()
    {
		switch (state) {
		case State.pulse:
			updateShape (1.0f, 0.1f);
			break;
		case State.shake:
			// Shaking runs the sine 60 times faster than pulsing and returns to pulse once timer
			// passes 1 second.
			updateShape(60.0f, shakeStrength);
			timer += Time.deltaTime;
            if (timer > 1.0f)
            {
				state = State.pulse;
				timer = 0;
			}
			break;
		default:
			break;
		}
	}

	public void updateShape(float frequency, float strength){
		time += Time.deltaTime * frequency;
        // With strength 0.1, the piece moves up to 0.1 units from the anchor on each axis.
        transform.position = new Vector3(parent.position.x + Mathf.Sin(time + randx) * strength, parent.position.y + Mathf.Sin(time + randy) * strength, 0);
	}

	public void setPosObject (Transform trans) {
		this.parent = trans;
        trans.gameObject.GetComponentInParent<ExoShapes>().addShape(this);
	}

    public void Hit (BulletColor color, float damage, Vector3 bulletPos, GameObject attacker) {
        Color colFromBullet = ColorMatcher.Instance.GetColor(color);
		// A bullet whose mapped colour differs gets only the glancing particle effect.
		if(colFromBullet == col){
            health.Hit(damage, attacker);
			// Resetting timer lets each matching hit restart the full one-second shake.
			timer = 0;
			startShake(0.1f);
			MessagingSystem.Instance.SendMsg (MessageType.SHAPE_DESTROYED.ToString(), new ShapeDestroyedMsg (this));
            ParticleManager.Instance().BulletHit(bulletPos, -bulletPos + transform.position);
            CameraShake.Instance.Shake(0.15f, 0.04f);
		} else {
            ParticleManager.Instance().BulletHitSome(bulletPos, -bulletPos + transform.position);
		}
	}

	public Transform PositionParent {
		get {
            return parent;
		}
	}
		
	public void startShake(float shakeStrength = 0.1f) {
        state = State.shake;
        this.shakeStrength = shakeStrength;
	}

    public void stopShake()
    {
        state = State.pulse;
    }

}
