/*
 * Runs a game round. It builds the player and a collider-less duplicate, restores sound and music
 * settings, spawns colored collectables, and tracks score and money. It also handles pause, game
 * over, a one-time continue by rewarded ad, and scene changes. State goes from Idle to Running on
 * the first tap in a subclass's Rotate, from Running to Paused and back, and to Gameover on a
 * mismatch. Spawning and ColorSwitch act only while Running. Score and money live in the Text
 * labels and are parsed back on each change, while money and high scores persist in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Controller : MonoBehaviour
{
    /// <summary>
    /// Subclasses switch this from Idle to Running. Other scripts read it through getGameState.
    /// </summary>
    protected States currentState;

    public Transform spawnPoint;

    public Collectable[] collectables;

    /// <summary>
    /// Seconds between spawns. Each spawn lowers it by 0.01, clamped to the range 1 to 3.
    /// </summary>
    public float spawnTime;

    /// <summary>
    /// Taken from the spawned player's palette, so collectables, borders and ColorSwitch use only
    /// colors the Box can match.
    /// </summary>
    protected Color[] colors;

    /// <summary>
    /// Added to the collectable velocity on each spawn. The player's rotation speed grows by 200
    /// times this amount.
    /// </summary>
    public float obsSpeedFactor;

    public Vector3 playerPosition;

    public float velocity = 0.15f;

    protected Box player;

    public Text score;

    public Text money;

    public GameObject borderLeft;

    public GameObject borderRight;

    public GameObject pauseMenu;

    public Sprite disableSoundSprite;
    public Sprite enabledSoundSprite;
    public Sprite disableMusicSprite;
    public Sprite enabledMusicSprite;

    public GameObject adsMenu;
    public GameObject gameOverMenu;
    public GameObject star;

    public AudioClip clickSound;

    public Image fade;

    public Blink tap;

    /// <summary>
    /// Factor by which gameOver slows time. A value of 10 gives a timeScale of 0.1.
    /// </summary>
    public float slowness = 10;


    private AudioSource myAudioSource;
    private Text incMoneyText;
    private AudioManager audioManager;
    private Advert advert;

    /// <summary>
    /// Holds the timeScale saved at game over so gameOverAnimation can restore it.
    /// </summary>
    protected float timeScale;

    /// <summary>
    /// Limits the continue-by-ad offer to one per scene load.
    /// </summary>
    private bool adSeenOneTime = false;

    private Color borderColor;

    /// <summary>
    /// pause saves these in GetComponentsInChildren order, and resume reapplies them by index.
    /// </summary>
    private List<Vector2> collectableVelocities = new List<Vector2>();

    /// <summary>
    /// InstantiatePlayer must run first, because instantiateCommonObjects mutes or unmutes the
    /// player's audio sources.
    /// </summary>
    private void Start()
    {
        this.InstantiatePlayer();
        this.instantiateCommonObjects();
        this.start();

    }


    private void instantiateCommonObjects()
    {
        pauseMenu.SetActive(false);
        this.currentState = States.Idle;
        this.score.text = "00";
        this.money.text = "" + PlayerPrefs.GetInt("MONEY");

        // Needs a scene object named moneyInc that has a Text.
        this.incMoneyText = GameObject.Find("moneyInc").GetComponent<Text>();
        this.myAudioSource = this.GetComponent<AudioSource>();

        // A missing key enables sound; any stored value other than "TRUE" disables it.
        if (PlayerPrefs.GetString("SOUND") != string.Empty)
        {
            if (PlayerPrefs.GetString("SOUND") == "TRUE")
            {
                enableSound();

            }
            else
            {
                disableSound();

            }
        }
        else
        {
            enableSound();

        }

        this.audioManager = FindObjectOfType<AudioManager>();

        // getAudioStatus returns the music source's mute flag, so false means music is playing.
        if (!this.audioManager.getAudioStatus())
        {
            enableMusic();
        }
        else
        {
            disableMusic();
        }

    }

    /// <summary>
    /// Instantiate The Player according to the value in PlayerPref Current_Player
    /// </summary>
    protected void InstantiatePlayer()
    {
        // PlayerManager on this object maps the stored index to a prefab. A missing key reads as
        // 0.
        Box playerPrefab = this.GetComponent<PlayerManager>().getPlayer(PlayerPrefs.GetInt("Current_Player"));

        this.player = Instantiate(playerPrefab.gameObject, this.playerPosition, Quaternion.identity).GetComponent<Box>();
        // This second copy loses its Box, AudioSource and Collider2D and is untagged, so it only
        // displays and animates. Collectable triggers its TransformAnimator on a match, and Box
        // keeps it rotated together with the player.
        GameObject playerDuplicate = Instantiate(playerPrefab.gameObject, this.playerPosition, Quaternion.identity);
        playerDuplicate.name = "playerDuplicate";
        playerDuplicate.tag = "Untagged";
        Destroy(playerDuplicate.GetComponent<Box>());
        Destroy(playerDuplicate.GetComponent<AudioSource>());
        Destroy(playerDuplicate.GetComponent<Collider2D>());
        playerDuplicate.AddComponent<TransformAnimator>();
        this.player.duplicate = playerDuplicate.GetComponent<TransformAnimator>();
        this.colors = this.player.colors;
    }

    /// <summary>
    /// Calls tap.Start directly so Blink has its image and scale cached before startBlink enables
    /// it.
    /// </summary>
    protected virtual void start()
    {
        tap.Start();
        tap.startBlink();

    }

    protected virtual IEnumerator spawnCollectables()
    {
        // The first money carrier comes after 3 to 9 spawns and later ones every 5 to 14, since
        // the int upper bound is excluded. Each carrier is worth 1 to 3.
        int nextTransfer = Random.Range(3, 10);
        int i = 0;
        while (true)
        {
            // The wait runs even when the game is not Running, so spawning picks up again within
            // one interval.
            yield return new WaitForSeconds(this.spawnTime);
            if (this.currentState == States.Running)
            {
                // For example, a spawnTime of 1.5 becomes 1.49.
                this.spawnTime = Mathf.Clamp(this.spawnTime - 0.01f, 1, 3);

                i++;
                Collectable toSpawn = this.collectables[Random.Range(0, this.collectables.Length)];
                Color color = this.colors[Random.Range(0, this.colors.Length)];
                Collectable col = Instantiate(toSpawn, this.spawnPoint.position, this.spawnPoint.rotation);
                // Parented to the controller so pause, resume and gameOver can find it among the
                // children.
                col.transform.parent = this.gameObject.transform;
                col.setColor(color);
            

                if (i == nextTransfer)
                {
                    int moneyValue = Random.Range(1, 4);
                    col.setMoney(moneyValue);
                    i = 0;
                    nextTransfer = Random.Range(5,15);
                }

                // Every spawn starts a new border fade, which takes over from the previous one.
                this.StartCoroutine(changeBorderColor());
                col.velocity = this.velocity;
                // Later collectables fall faster, because Collectable uses velocity as its gravity
                // scale.
                this.velocity += this.obsSpeedFactor;
                player.velocity += this.obsSpeedFactor*200f;
            }

        }
    }

    protected IEnumerator changeBorderColor()
    {
        SpriteRenderer borderLeftRenderer = this.borderLeft.GetComponent<SpriteRenderer>();
        SpriteRenderer borderRightRenderer = this.borderRight.GetComponent<SpriteRenderer>();
        Color color = this.colors[Random.Range(0, this.colors.Length)];
        // A later call takes over the borders, and this one stops.
        this.borderColor = color;

        // The loop ends when the left border reaches the color or when a newer call has changed
        // borderColor.
        while (borderLeftRenderer.color != color && this.borderColor == color)
        {
            borderLeftRenderer.color = Color.Lerp(borderLeftRenderer.color, color, Time.deltaTime * 8);
            // The right border is computed from the left border's already-updated color, so both
            // show nearly the same shade.
            borderRightRenderer.color = Color.Lerp(borderLeftRenderer.color, color, Time.deltaTime * 8);
            yield return null;
        }
    }

    public Color[] getColors()
    {
        return this.colors;
    }

    public States getGameState()
    {
        return this.currentState;
    }



    public void incScore(int points)
    {
        int score = 0;
        // The label is the only store for the score. For example, "07" parses to 7, adding 5 gives
        // 12, and 12 is written without padding.
        int.TryParse(this.score.text, out score);
        score += points;
        if (score < 10)
        {
            this.score.text = "0" + score;
        }
        else
        {
            this.score.text = "" + score;
        }

    }


    public void incMoney(int moneyToInc)
    {
        if (moneyToInc != 0)
        {
            int money = 0;
            // The label starts from the saved MONEY value, so the new total is both displayed and
            // saved.
            int.TryParse(this.money.text, out money);
            money += moneyToInc;
            this.money.text = "" + money;
            PlayerPrefs.SetInt("MONEY", money);
            this.incMoneyText.text = "+" + moneyToInc;
            Color incMoneyColor = this.incMoneyText.color;
            // Makes the pop-up fully opaque before the fade coroutine runs.
            incMoneyColor.a = 1;
            this.incMoneyText.color = incMoneyColor;
            StartCoroutine(incMoneyAnimation());
        }

    }

    IEnumerator incMoneyAnimation()
    {
        yield return new WaitForSeconds(0.2f);
        Vector2 defaultPosition = incMoneyText.gameObject.transform.localPosition;
        Color color = this.incMoneyText.color;
        Vector3 position = new Vector3(0, 0, 0);

        // The offset per second is -1.5 times the starting y, so text at a positive y moves down.
        // Alpha drops 0.03 per frame, which takes 34 frames to fall below 0, and then the position
        // snaps back.
        position.y = defaultPosition.y;

        while (color.a >= 0)
        {
            color.a -= 0.03f;
            this.incMoneyText.color = color;
            this.incMoneyText.gameObject.transform.localPosition += position * -1.5f * Time.deltaTime;
            yield return null;
        }

        incMoneyText.gameObject.transform.localPosition = defaultPosition;
    }

    public void pause()
    {

        if (this.currentState == States.Running)
        {
            this.currentState = States.Paused;
            pauseMenu.SetActive(true);
            if (audioManager.getSoundStatus())
            {
                this.myAudioSource.PlayOneShot(this.clickSound);
            }
            Rigidbody2D[] collectables = this.gameObject.GetComponentsInChildren<Rigidbody2D>();

            for (int i = 0; i < collectables.Length; i++)
            {

                Vector2 velocity = collectables[i].velocity;
                this.collectableVelocities.Add(velocity);
                // Static bodies stop moving, so the velocity is saved first for resume to restore.
                collectables[i].bodyType = RigidbodyType2D.Static;
            }
        }

    }

    public void resume()
    {
        this.currentState = States.Running;
        if (audioManager.getSoundStatus())
        {
            this.myAudioSource.PlayOneShot(this.clickSound);
        }
        pauseMenu.SetActive(false);

        int spawnedObjects = this.gameObject.GetComponentsInChildren<Collectable>().Length;

        // With more than two collectables present, the third one in child order is removed before
        // play continues.
        if (spawnedObjects > 2)
        {
            Destroy(this.gameObject.GetComponentsInChildren<Collectable>()[2].gameObject);

        }

        Rigidbody2D[] collectables = this.gameObject.GetComponentsInChildren<Rigidbody2D>();

        for (int i = 0; i < collectables.Length; i++)
        {
            collectables[i].bodyType = RigidbodyType2D.Dynamic;
            // Velocities are matched by position in the child list that was captured during pause.
            collectables[i].velocity = this.collectableVelocities[i];
        }

        this.collectableVelocities.Clear();

    }

    public void toggleSound()
    {
        // The player's own AudioSource mute flag serves as the sound on/off state.
        if (this.player.GetComponent<AudioSource>().mute)
        {
            enableSound();
            myAudioSource.PlayOneShot(this.clickSound);
        }
        else
        {
            disableSound();
        }
    }

    void disableSound()
    {
        // Index 5 of the pause menu's Image components is taken as the sound button, which depends
        // on the child order.
        pauseMenu.GetComponentsInChildren<Image>()[5].sprite = this.disableSoundSprite;
        this.player.GetComponent<AudioSource>().mute = true;
        AudioSource[] playerAudioSource = this.player.GetComponentsInChildren<AudioSource>();
        this.myAudioSource.mute = true;

        for (int i = 0; i < playerAudioSource.Length; i++)
        {
            playerAudioSource[i].mute = true;

        }

        PlayerPrefs.SetString("SOUND", "FALSE");
    }

    void enableSound()
    {
        pauseMenu.GetComponentsInChildren<Image>()[5].sprite = this.enabledSoundSprite;
        this.player.GetComponent<AudioSource>().mute = false;
        AudioSource[] playerAudioSource = this.player.GetComponentsInChildren<AudioSource>();
        this.myAudioSource.mute = false;

        for (int i = 0; i < playerAudioSource.Length; i++)
        {
            playerAudioSource[i].mute = false;
        }

        PlayerPrefs.SetString("SOUND", "TRUE");
    }

    public void toggleMusic()
    {
        // A mute flag of true means music is off, so this branch turns it on.
        if (this.audioManager.getAudioStatus())
        {
            enableMusic();
            if (audioManager.getSoundStatus())
            {
                this.myAudioSource.PlayOneShot(this.clickSound);
            }

        }
        else
        {
            disableMusic();
            if (audioManager.getSoundStatus())
            {
                this.myAudioSource.PlayOneShot(this.clickSound);
            }
        }
    }

    void disableMusic()
    {
        // Index 4 of the pause menu's Image components is taken as the music button.
        pauseMenu.GetComponentsInChildren<Image>()[4].sprite = this.disableMusicSprite;
        this.audioManager.Mute(true);
    }

    void enableMusic()
    {
        pauseMenu.GetComponentsInChildren<Image>()[4].sprite = this.enabledMusicSprite;
        this.audioManager.Mute(false);
    }


    public virtual void gameOver(float seconds)
    {
        this.currentState = States.Gameover;
        Collectable[] collectables = this.gameObject.GetComponentsInChildren<Collectable>();
        for (int i = 0; i < collectables.Length; i++)
        {
            Destroy(collectables[i].gameObject);
        }
        this.timeScale = Time.timeScale;
        // With slowness 10, time runs at 0.1 and the fixed step shrinks tenfold, so physics steps
        // keep pace with the slowed time.
        Time.timeScale = 1.0f / this.slowness;
        Time.fixedDeltaTime = Time.fixedDeltaTime / this.slowness;
        StartCoroutine(gameOverAnimation(seconds));
    }


    protected IEnumerator gameOverAnimation(float seconds)
    {

        // WaitForSeconds uses scaled time, so 1.5 seconds at timeScale 0.1 lasts 15 real seconds.
        yield return new WaitForSeconds(seconds);
        Time.timeScale = this.timeScale;
        // Multiplying by slowness undoes the division done in gameOver.
        Time.fixedDeltaTime = Time.fixedDeltaTime * this.slowness;
        advert = this.GetComponent<Advert>();

        // A continue is offered only when an ad is loaded and none has been watched this scene.
        // Otherwise the results appear directly.
        if ( advert.isReady() && !adSeenOneTime ) {

            print ("Ad available");
            adsMenu.SetActive(true);

        } else {
            print ("Ad not available");
            gameOverContent();
        }

    }

    public void cancelAd(){
        if (audioManager.getSoundStatus())
        {
            this.myAudioSource.PlayOneShot(this.clickSound);
        }
        adsMenu.SetActive(false);
        gameOverContent();
    }

    public void showAd(){
        advert.showAd();
    }

    /// <summary>
    /// Advert calls this after a finished video. The run continues from its current score, and no
    /// further ad is offered.
    /// </summary>
    public void adFinished(){
        adsMenu.SetActive(false);
        this.currentState = States.Running;
        this.adSeenOneTime = true;

    }



    public void gameOverContent()
    {

        // Needs an active object named Gameplay. gameOverMenu must contain Container,
        // currentScore, HighScoreText and money.
        GameObject gameplay = GameObject.Find("Gameplay");
        gameplay.SetActive(false);
        this.gameOverMenu.SetActive(true);
        GameObject container = Find.findInsideGameObject(gameOverMenu, "Container");
        Text currentScore = Find.findInsideGameObject(container, "currentScore").GetComponent<Text>();
        star.SetActive (false);
        currentScore.text = this.score.text;
        // High scores are stored per GameMode, under the key HIGHSCORE_ followed by the mode
        // string.
        int highScore = PlayerPrefs.GetInt("HIGHSCORE_" + PlayerPrefs.GetString("GameMode"));
        int scoreValue = 0;
        int.TryParse(this.score.text, out scoreValue);

        // The star shows only when this run beats the stored best. A tie does not count.
        if (scoreValue > highScore )
        {
            highScore = scoreValue;
            PlayerPrefs.SetInt("HIGHSCORE_" + PlayerPrefs.GetString("GameMode"), highScore);
            star.SetActive(true);

        }


        Text txtHighScore = Find.findInsideGameObject(container, "HighScoreText").GetComponent<Text>();
        txtHighScore.text = "" + highScore;

        Text mon = Find.findInsideGameObject(this.gameOverMenu, "money").GetComponent<Text>();
        mon.text = "" + PlayerPrefs.GetInt("MONEY");
    }


    public void loadScene(string name)
    {

        if (audioManager.getSoundStatus())
        {
            this.myAudioSource.PlayOneShot(this.clickSound);
        }
        StartCoroutine(Fade(name));
    }

    IEnumerator Fade(string name)
    {
        this.fade.gameObject.SetActive(true);
        Color color = this.fade.color;
        // Alpha rises by 3 per second, so a fade from transparent takes about a third of a second
        // before the scene loads.
        while (this.fade.color.a < 1f)
        {
            color.a += 3f * Time.deltaTime;
            this.fade.color = color;
            yield return null;
        }
        SceneManager.LoadScene(name);
    }
}
