/*
 * Sways the camera around its start position. Every 1.7 seconds it picks a random offset of up to
 * 0.11, applies it equally to x and y, and eases toward it.
 */
using UnityEngine;

public class TransformCamera : MonoBehaviour
{

    Vector3 originalPosition;

    float rand;
    float current;

    float movementSpeed = 2.0f;
    float movementDistance = 1.1f;
    float updateRate = 1.7f;

    // Use this for initialization
    void Start()
    {
        originalPosition = transform.position;
    }


    // Update is called once per frame
    void Update()
    {
        if (current < updateRate)
        {
            current += Time.deltaTime;
        }
        else
        {
            rand = Random.Range(-0.1f, 0.1f);
            print("RAND " + rand);
            current = 0;
        }


        // Each frame covers a fraction of the remaining distance equal to deltaTime times speed.
        transform.position = Vector3.Lerp(transform.localPosition, new Vector3(rand*movementDistance+originalPosition.x, rand * movementDistance + originalPosition.y , originalPosition.z) ,Time.deltaTime * movementSpeed);

    }
}
