/*
 * Runs the player shop as a carousel: player prefabs sit along playerHolder 3 units apart, plus
 * one extra slot past the last player that shows the social panel. Swipes in the middle half of
 * the screen move between slots, and the player in view spins idly. buyStatus picks among the
 * play, buy, disabled-buy and social buttons for the current slot. Coins come from PlayerPrefs
 * "MONEY", with 10 more after each finished ad. Play saves the chosen index and loads the scene
 * named by the stored game mode.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{
    public Transform playerHolder;
    public SpriteRenderer glow;
    public Color[] glowColors;
    public float rotateDelay;

    public Button play;
    public Button buy;
    public Button buy_disabled;
    public GameObject social;
    public Text money;

    public AudioClip clickSound;
    public AudioClip coinSound;

    public Image fade;
    public Button seeAd;
    public Text gameModeText;

    Rect slidePadRect;
    Advert advert;

    AudioSource myAudioSource;
    AudioManager audioManager;

    /// <summary>
    /// rotateEnabled lets only one Rotate coroutine run at a time, and slideEnabled blocks new
    /// swipes until the current slide finishes.
    /// </summary>
    bool rotateEnabled = true;
    bool slideEnabled = true;

    Box currentBox;
    /// <summary>
    /// Ranges from 0 to numberOfPlayers, where the last value is the social slot.
    /// </summary>
    int currentBoxIndex = 0;

    PlayerManager playerManager;

    void Start()
    {
        playerManager = GetComponent<PlayerManager>();
        // shiftToPlayer replaces this right away with the saved player.
        currentBox = playerManager.getPlayer(0);
        shiftToPlayer();

        money.text = string.Empty + PlayerPrefs.GetInt("MONEY");
        buyStatus();

        audioManager = FindObjectOfType<AudioManager>();
        myAudioSource = GetComponent<AudioSource>();

        slidePadRect = new Rect();
        // The pad spans the full width and the middle half of the height: on a 1080 by 1920 screen
        // it starts at (0, 480) and is 1080 by 960.
        slidePadRect.size = new Vector2(Screen.width, Screen.height * 0.5f);
        slidePadRect.position = new Vector3(Screen.width * 0.5f - slidePadRect.width * 0.5f, Screen.height * 0.5f - slidePadRect.height * 0.5f, 0);

        advert = GetComponent<Advert>();
        checkAd();

        // With no mode saved, "Classic" becomes the default, and that name is also the scene that
        // go loads.
        if(PlayerPrefs.GetString("GameMode") == string.Empty)
        {
            PlayerPrefs.SetString("GameMode", "Classic");
        }
        gameModeText.text = PlayerPrefs.GetString("GameMode");
    }

    void checkAd()
    {
        if (advert.isReady())
        {
            seeAd.gameObject.SetActive(true);
        }
        else
        {
            seeAd.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (currentBox != null)
        {
            // A new coroutine starts every frame, but any started while one is already running
            // finds rotateEnabled false and ends at once.
            StartCoroutine(Rotate());
        }


        slideInput();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    void shiftToPlayer()
    {
        // The holder sits at index × -3, so a saved index of 2 places it at x = -6 with player 2
        // in view.
        currentBoxIndex = PlayerPrefs.GetInt("Current_Player");
        playerHolder.position = new Vector3(currentBoxIndex * -3f, 0, 0);
        glow.color = glowColors[currentBoxIndex];
        currentBox = playerManager.getPlayer(currentBoxIndex);
    }

    IEnumerator Rotate()
    {
        if (rotateEnabled)
        {
            rotateEnabled = false;
            Quaternion currentRotation = currentBox.transform.rotation;

            bool[] turns = new[] { true, false };

            // Picks clockwise or counterclockwise at random, then turns by the box's rotation
            // angle at its velocity in degrees per second.
            bool turn = turns[UnityEngine.Random.Range(0, turns.Length)];

            Quaternion targetRotation;

            if (turn)
            {
                targetRotation = currentRotation * Quaternion.Euler(0f, 0f, -currentBox.rotation);
            }
            else
            {
                targetRotation = currentRotation * Quaternion.Euler(0f, 0f, currentBox.rotation);
            }

            while (currentRotation.eulerAngles.z != targetRotation.eulerAngles.z)
            {
                // A swipe sets currentBox to null, which ends the turn early.
                if (currentBox == null)
                {
                    break;
                }
                currentBox.transform.rotation = Quaternion.RotateTowards(currentBox.transform.rotation, targetRotation, currentBox.velocity * Time.deltaTime);
                currentRotation = currentBox.transform.rotation;
                yield return null;
            }


            yield return new WaitForSeconds(rotateDelay);
            rotateEnabled = true;
        }

    }


    void slideInput()
    {

        if (slidePadRect.Contains(Input.mousePosition))
        {
            // A right swipe goes back one slot and a left swipe goes forward, up to the social
            // slot. currentBox is cleared to stop the idle turn.
            if (SwipeManager.Instance.isSwiping(SwipeDirection.Right) && slideEnabled && currentBoxIndex > 0)
            {
                currentBox = null;
                if (audioManager.getSoundStatus())
                {
                    myAudioSource.PlayOneShot(clickSound);
                }
                StartCoroutine(leftAnimation());
                // StartCoroutine runs the animation up to its first yield before returning, so
                // currentBoxIndex has already changed when buyStatus reads it.
                buyStatus();

            }
            if (SwipeManager.Instance.isSwiping(SwipeDirection.Left) && slideEnabled && currentBoxIndex < playerManager.numberOfPlayers())
            {
                currentBox = null;
                if (audioManager.getSoundStatus())
                {
                    myAudioSource.PlayOneShot(clickSound);
                }
                StartCoroutine(rightAnimation());
                buyStatus();
            }
        }
    }

    IEnumerator leftAnimation()
    {
        slideEnabled = false;
        currentBoxIndex--;
        float nextHolderPosition;
        // Leaving the social slot moves 5 units instead of 3, which matches the wider gap that
        // rightAnimation uses past the last player.
        if (currentBoxIndex == playerManager.numberOfPlayers() - 1)
        {
            nextHolderPosition = playerHolder.position.x + 5f;
        }
        else
        {
            nextHolderPosition = playerHolder.position.x + 3f;
        }
        while (playerHolder.position.x < nextHolderPosition)
        {
            Vector3 diff = new Vector3(1, 0, 0) * 14f * Time.deltaTime;
            // At 14 units per second, the holder snaps to the target instead of overshooting it,
            // and the glow eases toward the new slot's color on the way.
            if ((playerHolder.position + diff).x > nextHolderPosition)
            {
                playerHolder.position = new Vector3(nextHolderPosition, 0, 0);
            }
            else
            {
                glow.color = Color.Lerp(glow.color, glowColors[currentBoxIndex], 7f * Time.deltaTime);
                playerHolder.position += diff;
            }
            yield return null;
        }
        currentBox = playerManager.getPlayer(currentBoxIndex);
        // Resets the rotation of the box just left behind. Coming from the social slot there is no
        // such box, so the current box is reset instead.
        if (currentBoxIndex != playerManager.numberOfPlayers() - 1)
        {
            playerManager.getPlayer(currentBoxIndex + 1).transform.localRotation = Quaternion.identity;
        }
        else
        {
            playerManager.getPlayer(currentBoxIndex).transform.localRotation = Quaternion.identity;
        }
        PlayerPrefs.SetInt("Current_Player", currentBoxIndex);
        slideEnabled = true;
    }

    IEnumerator rightAnimation()
    {
        slideEnabled = false;
        currentBoxIndex++;
        float nextHolderPosition;
        // Index numberOfPlayers is the social slot, so glowColors needs an entry for it as well.
        if (currentBoxIndex == playerManager.numberOfPlayers())
        {
            nextHolderPosition = playerHolder.position.x - 5f;
        }
        else
        {
            nextHolderPosition = playerHolder.position.x - 3f;
        }

        while (playerHolder.position.x > nextHolderPosition)
        {
            Vector3 diff = new Vector3(-1, 0, 0) * 14f * Time.deltaTime;
            if ((playerHolder.position + diff).x < nextHolderPosition)
            {
                playerHolder.position = new Vector3(nextHolderPosition, 0, 0);
            }
            else
            {
                glow.color = Color.Lerp(glow.color, glowColors[currentBoxIndex], 7f * Time.deltaTime);
                playerHolder.position += diff;
            }
            yield return null;
        }

        // On the social slot currentBox stays null, so nothing spins and the saved player index is
        // left unchanged.
        if (currentBoxIndex != playerManager.numberOfPlayers())
        {
            currentBox = playerManager.getPlayer(currentBoxIndex);
            playerManager.getPlayer(currentBoxIndex - 1).transform.localRotation = Quaternion.identity;
            PlayerPrefs.SetInt("Current_Player", currentBoxIndex);
        }

        slideEnabled = true;
    }

    private void buyStatus()
    {
        int tStatus;
        // Status 2 marks the social slot, and every other value comes from playerBuyStatus.
        if (currentBoxIndex == playerManager.numberOfPlayers())
        {
            tStatus = 2;// 2 for cross
        }
        else
        {
            tStatus = playerManager.playerBuyStatus(currentBoxIndex);
        }
        if (tStatus == 1)
        {
            play.gameObject.SetActive(true);
            buy.gameObject.SetActive(false);
            buy_disabled.gameObject.SetActive(false);
            social.SetActive(false);
        }
        else if (tStatus == -1)
        {
            play.gameObject.SetActive(false);
            buy.gameObject.SetActive(false);
            buy_disabled.gameObject.SetActive(true);
            social.SetActive(false);
            // The price is written to the button's child named "Text".
            Text tDisabledPriceText = Find.findInsideGameObject(buy_disabled.gameObject, "Text").GetComponent<Text>();
            tDisabledPriceText.text = string.Empty + playerManager.getPrice(currentBoxIndex);
        }
        else if (tStatus == 0)
        {
            play.gameObject.SetActive(false);
            buy.gameObject.SetActive(true);
            buy_disabled.gameObject.SetActive(false);
            social.SetActive(false);
            Text tPriceText = Find.findInsideGameObject(buy.gameObject, "Text").GetComponent<Text>();
            tPriceText.text = string.Empty + playerManager.getPrice(currentBoxIndex);
        }
        else
        {
            play.gameObject.SetActive(false);
            buy.gameObject.SetActive(false);
            buy_disabled.gameObject.SetActive(false);
            social.SetActive(true);
        }
    }

    public void buyPlayer()
    {
        if (audioManager.getSoundStatus())
        {
            myAudioSource.PlayOneShot(clickSound);
            myAudioSource.PlayOneShot(coinSound);
        }

        Flash flash = GameObject.Find("flash").GetComponent<Flash>();
        flash.startFlash();
        playerManager.buyPlayer(currentBoxIndex);
        // Once bought, the player reads as owned, so the play button appears and the label shows
        // the lowered balance.
        buyStatus();
        money.text = string.Empty + PlayerPrefs.GetInt("MONEY");

    }

    public void showAd()
    {
        if (audioManager.getSoundStatus())
        {
            myAudioSource.PlayOneShot(clickSound);
        }
        advert.showAdForCoins();
    }

    public void adFinished()
    {
        checkAd();
        // Each finished ad adds 10 coins. checkAd runs first so the ad button hides when no
        // further ad is ready.
        PlayerPrefs.SetInt("MONEY", PlayerPrefs.GetInt("MONEY") + 10);
        money.text = string.Empty + PlayerPrefs.GetInt("MONEY");
        buyStatus();
    }

    public void openUrl(string url)
    {
        if (audioManager.getSoundStatus())
        {
            myAudioSource.PlayOneShot(clickSound);
        }
        Application.OpenURL(url);
    }


    public void openScene(string scene)
    {
        if (audioManager.getSoundStatus())
        {
            myAudioSource.PlayOneShot(clickSound);
        }
        StartCoroutine(Fade(scene));
    }

    public void go()
    {
        if (audioManager.getSoundStatus())
        {
            myAudioSource.PlayOneShot(clickSound);
        }
        PlayerPrefs.SetInt("Current_Player", currentBoxIndex);
        // The scene loaded is the one named by the game mode label, for example "Classic".
        StartCoroutine(Fade(gameModeText.text));
    }

    IEnumerator Fade(string scene)
    {
        fade.gameObject.SetActive(true);
        Color color = fade.color;
        // Alpha rises by 3 per second, about a third of a second from clear to opaque.
        while (fade.color.a < 1f)
        {
            color.a += 3f * Time.deltaTime;
            fade.color = color;
            yield return null;
        }
        SceneManager.LoadScene(scene);
    }


}
