/*
 * Shows a gift panel when no open time is stored or when at least six hours have passed since the
 * last one. Opening it plays a sound, shows a random coin count, flashes the container in and out,
 * and flies the coin icon toward the target icon. When the icon arrives, close adds the coins to
 * the displayed total, saves it under "MONEY" and stores the current time for the next check.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class Gift : MonoBehaviour
{
    public Image container;
    public Text coinText;
    public Text money;
    public Image coinImage;
    public Image targetCoinImage;

    public float timeToWait;
    public float growFactor;

    public AudioClip sound;
    public AudioClip coinSplatter;
    public int maxCoins = 30;

    public int minCoins = 10;

    DateTime currentDate;
    DateTime oldDate;
    TimeSpan difference;
    Color color;

    int awardedCoins;

    AudioSource audioSource;

    void Start()
    {
        gameObject.SetActive(false);
        container.gameObject.SetActive(false);
        // The gap is measured in local time against a DateTime that was stored with ToBinary.
        currentDate = System.DateTime.Now;
        if(PlayerPrefs.GetString("oldDate") != string.Empty)
        {
            long temp = Convert.ToInt64(PlayerPrefs.GetString("oldDate"));
            DateTime oldDate = DateTime.FromBinary(temp);
            difference = currentDate.Subtract(oldDate);
            // Any nonzero day count shows the gift, so 1 day 2 hours qualifies. Within the same
            // day it needs 6 or more hours, so 5 hours 59 minutes keeps it hidden.
            if(difference.Days == 0)
            {
                if(difference.Hours >= 6)
                {
                    gameObject.SetActive(true);
                }
            }else
            {
                gameObject.SetActive(true);
            }
        }else
        {
            gameObject.SetActive(true);
        }
        
        color = container.color;

        audioSource = FindObjectOfType<Controller>().GetComponent<AudioSource>();
    }

    public void open()
    {
        StartCoroutine(startOpening());
    }

    IEnumerator startOpening()
    {
        audioSource.PlayOneShot(sound);
        // Integer Random.Range excludes maxCoins, so the default values give 10 to 29 coins.
        awardedCoins = UnityEngine.Random.Range(minCoins, maxCoins);
        coinText.text = string.Empty + awardedCoins;
        StartCoroutine(flashUp());
        yield return new WaitForSeconds(timeToWait);
        coinText.gameObject.SetActive(false);
        StartCoroutine(flashDown());
        StartCoroutine(transformCoinImage());
    }

    IEnumerator flashUp()
    {
        color.a = 0;
        container.color = color;
        container.gameObject.SetActive(true);
        while (color.a < 0.9f)
        {
            color.a += 3f * Time.deltaTime;
            container.color = color;
            yield return null;
        }
    }

    IEnumerator flashDown()
    {
        while (color.a > 0f)
        {
            color.a -= 0.4f * Time.deltaTime;
            container.color = color;
            yield return null;
        }
    }

    IEnumerator transformCoinImage()
    {
        Vector3 targetPosition = targetCoinImage.transform.position;
        Vector3 direction = (targetPosition - coinImage.transform.position).normalized;
        Vector3 targetSize = targetCoinImage.transform.localScale;
        // The loop ends once the icon passes the target's x, so the target must lie to the icon's
        // left. The icon moves 700 units per second and shrinks by growFactor per second until its
        // x scale drops below the target's.
        while (coinImage.transform.position.x >= targetPosition.x)
        {
            coinImage.transform.position += direction * 700f * Time.deltaTime;
            if (coinImage.transform.localScale.x >= targetSize.x)
            {

                coinImage.transform.localScale -= new Vector3(1, 1, 1) * growFactor * Time.deltaTime;
            }
            yield return null;
        }
        audioSource.PlayOneShot(coinSplatter);
        close();

    }

    void close()
    {
        container.gameObject.SetActive(false);
        gameObject.SetActive(false);
        int tMoney = 0;
        // The total starts from the label's text, and a failed parse counts as 0.
        Int32.TryParse(money.text, out tMoney);
        tMoney += awardedCoins;
        money.text = string.Empty + tMoney;
        PlayerPrefs.SetInt("MONEY", tMoney);
        PlayerPrefs.SetString("oldDate", DateTime.Now.ToBinary().ToString());
    }
}
