/*
 * Falling object that either scores or ends the run when it touches the player. Each physics step
 * sets gravity scale from velocity, and the object is removed once it drops below y -10. On
 * contact with the Player-tagged object, the Box compares this sprite's color with its facing
 * side. A match adds score and any money set through setMoney and plays sounds. A mismatch plays
 * the explosion and flash and calls game over after 1.5 seconds. In both cases the object is
 * destroyed.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class Collectable : MonoBehaviour
{
    
    Rigidbody2D rigidBody;
    public float velocity = 0.3f;

    public GameObject explodeParticle;
    public ParticleSystem coinParticle;
    public AudioClip collectSound;
    public AudioClip explosion;
    public AudioClip coinSound;
    public int score;
    public ParticleSystem trail;
    public SpriteRenderer glow;

    private Controller gameController;

    private int money = 0;

    // Use this for initialization
    void Start()
    {
        rigidBody = GetComponent<Rigidbody2D>();
        // Needs an object named GameController in the scene that holds a Controller.
        this.gameController = GameObject.Find("GameController").GetComponent<Controller>();
    }

    void FixedUpdate()
    {
        rigidBody.gravityScale = velocity;

        if (this.transform.position.y < -10)
        {
            Destroy(this.gameObject);

        }


    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            Box boxPlayer = col.gameObject.GetComponent<Box>();
            bool success = boxPlayer.checkCollision(this.GetComponent<SpriteRenderer>().color);
            if (success)
            {
                boxPlayer.duplicate.StartAnimation();
                col.gameObject.GetComponent<AudioSource>().PlayOneShot(this.collectSound);
                this.gameController.incScore(this.score);

                // money stays 0 unless the spawner called setMoney. When it is set, the coin
                // particle is parented to the controller so it outlives this object.
                if(this.money != 0){
                    this.gameController.incMoney(this.money);
                    ParticleSystem coin = Instantiate(this.coinParticle, this.transform.position, Quaternion.identity);
                    coin.transform.parent = this.gameController.transform;
                    col.gameObject.GetComponent<AudioSource>().PlayOneShot(this.coinSound);
                }

                Destroy(this.gameObject);
            }
            else
            {
                Instantiate(explodeParticle, this.transform.position, Quaternion.identity);
                GameObject flash = GameObject.Find("flash");
                Flash flashController = flash.GetComponent<Flash>();

                flashController.startFlash();

                col.gameObject.GetComponent<AudioSource>().PlayOneShot(this.explosion);
                this.gameController.gameOver(1.5f);
                Destroy(this.gameObject);
            }

        }
    }

    public void setColor(Color color)
    {
        GetComponent<SpriteRenderer>().color = color;
        this.trail.startColor = color;
        // Color is a struct, so only the glow gets half alpha. The sprite and trail were already
        // set at full alpha.
        color.a = 0.5f;
        this.glow.color = color;
    }


    public void setMoney(int newMoney)
    {
        this.money = newMoney;
    }

}
