/*
 * Spawns a burst of particles one at a time, each a child of this object, each tinted from the
 * running Controller's palette, and each sized and pushed by random values drawn from min/max
 * pairs.
 */
using System.Collections;
using UnityEngine;

public class Explode : MonoBehaviour
{
    public GameObject particle;
    public float delay;
    public int numberOfParticles;
    public Vector2 size;
    public Vector2 forceX;
    public Vector2 forceY;
    Color[] particleColors;
    public float destroyTime;

    // Use this for initialization
    void Start()
    {
        particleColors = FindObjectOfType<Controller>().getColors();
        StartCoroutine(explode());
    }


    void FixedUpdate()
    {
        // Called every physics step, this schedules the object's destruction destroyTime seconds
        // ahead. The particles are children, so they are destroyed with it.
        Destroy(gameObject, destroyTime);
    }


    IEnumerator explode()
    {
        for (int k = 0; k < numberOfParticles; k++)
        {
            GameObject particleGO = Instantiate(particle, transform.position, transform.rotation);
            particleGO.transform.parent = gameObject.transform;
            Color randomColor = particleColors[Random.Range(0, particleColors.Length)];
            particleGO.GetComponent<SpriteRenderer>().color = randomColor;
            particleGO.GetComponent<TrailRenderer>().startColor = randomColor;

            // Each Vector2 range is read as (min, max): with size (0.2, 0.6) and Random.value 0.5,
            // the scale is 0.4.
            float particleSize = Random.value * (size.y - size.x) + size.x;
            particleGO.transform.localScale = new Vector2(particleSize, particleSize);
            Rigidbody2D rigidbody = particleGO.GetComponent<Rigidbody2D>();
            rigidbody.AddForce(new Vector2(Random.value * (forceX.y - forceX.x) + forceX.x, Random.value * (forceY.y - forceY.x) + forceY.x));
            yield return new WaitForSeconds(delay);
        }
    }
}
