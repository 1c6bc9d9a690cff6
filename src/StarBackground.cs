/*
 * Scatters starCount star objects as children at random distances and sizes around this object,
 * then spins the whole group each frame about a fixed tilted axis. Only stars whose world z is
 * below zero are shown, and those turn to face the main camera.
 */
using UnityEngine;
using System.Collections.Generic;

public class StarBackground : MonoBehaviour {
    public GameObject starPrefab;
    public float minScale = 0.05f;
    public float maxScale = 0.1f;
    public float minDistance = 4.0f;
    public float maxDistance = 10.0f;
    public int starCount = 100;
    public float rotationSpeed = 10.0f;

    List<Star> stars = new List<Star>();

    // Use this for initialization
    void Start()
    {

        for (int i = 0; i < starCount; i++)
        {
            Star star = new Star();
            star.transform = ((GameObject)Instantiate(starPrefab)).transform;
            star.transform.parent = transform;
            //put stars on unit sphere, and move to required distance
            star.transform.localPosition = Random.onUnitSphere * UnityEngine.Random.Range(minDistance, maxDistance);
            float scale = UnityEngine.Random.Range(minScale, maxScale);
            star.transform.localScale = new Vector3(scale, scale, scale);
            stars.Add(star);
        }

    }

    float rotation;

    // Update is called once per frame
    void Update()
    {

        // Rotation accumulates in degrees; at speed 10 the group turns a full circle in 36
        // seconds.
        rotation += rotationSpeed * Time.deltaTime;
        transform.rotation = Quaternion.AngleAxis(rotation, new Vector3(8, 100, 0).normalized);

        foreach (Star star in stars)
        {
            // Stars at or beyond world z = 0 are hidden, so only those on the negative-z side are
            // drawn.
            bool shouldBeActive = star.transform.position.z < 0;
            if (shouldBeActive)
            {
                star.transform.gameObject.SetActive(true);
                star.transform.LookAt(Camera.main.transform.position);
            }
            else
            {
                star.transform.gameObject.SetActive(shouldBeActive);
            }
        }

    }
}
