/*
 * Keeps a ring of shapes around the body and repeatedly chooses which of them can take damage.
 * Initialize sizes the ring from the current scale, placing one randomly chosen circle or square
 * per 1.5 units of circumference. Update picks a new damageable set every colorChangeTime seconds.
 * It also picks a new set sooner when a check every 0.1 s finds no damageable shape left alive.
 * Each frame the body pulses around originalScale, and the BodyRadius setter updates originalScale
 * so that the pulse follows the new size.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ExoShapes : MonoBehaviour, IExoShape
{
    enum State
    {
        idle,
        rage
    }

    List<Shape> exoshapes = new List<Shape>();
    public Transform circle;
    public Transform triangle;
    public Transform square;
    public float colorChangeTime = 10f;
    /// <summary>
    /// A countdown that is refilled from colorChangeTime each time it drops below zero.
    /// </summary>
    float changeTime = 10f;
    private State state;
    private const float TIME_CHECK_DESTROYABLE_SHAPES = 0.1f;
    private float timeSinceLastDestroyeableCheck = 0f;

    public List<Shape> Shapes
    {
        get { return exoshapes; }
    }

    public GameObject GameObject
    {
        get { return gameObject;  }
    }

    public float BodyRadius
    {
        // Read from the live scale, so the value includes the current pulse offset of up to ±0.05.
        get { return transform.localScale.x / 2; }
        set
        {
            transform.localScale = new Vector3(2 * value, 2 * value, 1);
            // Without this update, the next pulse would snap the scale back to the old size.
            originalScale = transform.localScale;
        }
    }
    public Vector3 originalScale { get; set; }
    public float pulseRate { get; set; }
    public int NumShapes
    {
        get { return Shapes.Count; }
    }

    public int NumShapesAlive { get { return -1; } }
    public int MaxHealth { get { return -1; } }
    public int CurHealth { get { return -1; } }

    void Start()
    {
        pulseRate = 4f;
        originalScale = transform.localScale;

        state = State.idle;

        changeTime = colorChangeTime;
    }


    private void setDamagableShapes()
    {
        foreach (var shape in this.exoshapes)
        {
            // Every shape is reset first, so only the newly chosen subset ends up damageable.
            shape.setDamagable(false);
        }

        int minShapes = Mathf.Min(2, exoshapes.Count);
        // The integer Range excludes its maximum. With 10 shapes the count is 2 to 5. With one
        // shape both bounds are 1, and with no shapes the count is 0.
        int newNumberDamagableShapes = UnityEngine.Random.Range(minShapes, Mathf.Min(6, exoshapes.Count));

        // Shuffling a copy of the list lets the first N entries form a random subset.
        Shape[] shuffledShapes = Helpers.Shuffle(exoshapes.ToArray());
        for (int i = 0; i < newNumberDamagableShapes; i++)
        {
            shuffledShapes[i].setDamagable(true);
        }
    }

    private int NumDestroyableShapes()
    {
        int numDestroyableShapes = 0;
        foreach (Shape shape in exoshapes)
        {
            if (shape.IsAlive && shape.IsDamagable)
            {
                ++numDestroyableShapes;
            }
        }

        return numDestroyableShapes;
    }

    void Update()
    {
        bool updateShapes = false;

        changeTime -= Time.deltaTime;
        if (changeTime < 0)
        {
            changeTime = colorChangeTime;
            updateShapes = true;
        }

        this.timeSinceLastDestroyeableCheck += Time.deltaTime;
        if (timeSinceLastDestroyeableCheck > ExoShapes.TIME_CHECK_DESTROYABLE_SHAPES)
        {
            this.timeSinceLastDestroyeableCheck = 0f;
            // Once no damageable shape is alive, a new set is chosen without waiting for the
            // colour timer.
            if (NumDestroyableShapes() == 0)
            {
                updateShapes = true;
            }
        }


        if (updateShapes)
        {
            this.setDamagableShapes();
        }

        pulse();
    }

    public void startRage(float intensity = .1f)
    {
        foreach (Shape shape in exoshapes)
        {
            shape.startShake(intensity);
        }
    }

    public void stopRage()
    {
        foreach (Shape shape in exoshapes)
        {
            shape.stopShake();
        }
    }


    void createRandomShapes(int numPositions)
    {
        for (int i = 0; i < numPositions; i++)
        {
            // Sine gives x and cosine gives y, so index 0 sits at the top and later indices go
            // clockwise. For example, 4 positions give top, right, bottom and left.
            float step = (float)i / (float)numPositions; // 0 <= t < 1 linear step
            float rot = step * Mathf.PI * 2; // 0 <= rot < 2PI

            float b_radius = transform.localScale.x / 2;
            float x = Mathf.Sin(rot) * b_radius;
            float y = Mathf.Cos(rot) * b_radius;

            // The value is 0 or 1, so each position gets a circle or a square with equal chance.
            int rand = UnityEngine.Random.Range(0, 2);

            GameObject g = new GameObject();
            g.transform.position = new Vector3(x, y, 0);
            g.transform.SetParent(transform);


            switch (rand)
            {
                case 0:
                    createShape(circle, g.transform, new Vector2(x, y));
                    break;
                case 1:
                    createShape(square, g.transform, new Vector2(x, y));
                    break;
            }
        }
    }

    void createShape(Transform shape, Transform parent, Vector2 pos)
    {
        Transform t = Instantiate(shape, pos, Quaternion.identity) as Transform;
        t.localRotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360));

        float randomSize = UnityEngine.Random.Range(1.5f, 3f);
        t.localScale = new Vector3(randomSize, randomSize, 0);

        // The anchor's position is offset by the body's world position before it is handed to the
        // shape.
        parent.position += transform.position;
        t.GetComponent<Shape>().setPosObject(parent);

        // The instance is moved to the origin under the body, and the anchor passed to
        // setPosObject carries its ring position.
        t.position = new Vector3(0, 0, 0);
        t.parent = this.transform;
    }

    public void Initialize()
    {
        exoshapes.Clear();

        float radius = transform.localScale.x / 2;
        float circumference = 2 * Mathf.PI * radius;
        const float UNITS_CIRCUMFERENCE_MET_BY_EACH_SHAPE = 1.5f;
        // The count is truncated: a radius of 2 gives a circumference of about 12.57 and therefore
        // 8 shapes.
        int numPoints = (int) (circumference/UNITS_CIRCUMFERENCE_MET_BY_EACH_SHAPE);

        createRandomShapes(numPoints);


        setDamagableShapes();

    }

    public void addShape(Shape shape)
    {
        exoshapes.Add(shape);
    }

    public void removeShape(Shape shape)
    {
        exoshapes.Remove(shape);
    }

    public void pulse()
    {
        // Both axes get the same sine offset of ±0.1 around originalScale, and z is fixed at 1.
        transform.localScale = new Vector3(originalScale.x + Mathf.Sin(Time.time * pulseRate) * 0.1f,
           originalScale.y + Mathf.Sin(Time.time * pulseRate) * 0.1f, 1);
    }

    public void ChangeDamageableExoShapes()
    {
        setDamagableShapes();
    }
}
