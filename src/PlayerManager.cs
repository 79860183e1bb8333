/*
 * Holds the player prefabs and their prices, and records purchases in PlayerPrefs under "PLAYER_"
 * plus the index, spending from "MONEY".
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour
{

    public Box[] players;
    public int[] prices;


    public int numberOfPlayers()
    {
        return players.Length;
    }

    public Box getPlayer(int index)
    {
        if (index < players.Length)
        {
            return players[index];
        }
        return null;
    }

    public int getPrice(int index)
    {
        if (index < prices.Length)
        {
            return prices[index];
        }
        return -1;
    }

    public int playerBuyStatus(int index)
    {
        // Index 0 always counts as owned. The method returns 1 when the player is owned, -1 when
        // coins fall short, and 0 when the player can be bought.
        if (PlayerPrefs.GetString("PLAYER_" + index) == "BUYIED" || index == 0)
        {
            //green skip buy dialog
            return 1;
        }
        else if (PlayerPrefs.GetInt("MONEY") < prices[index])
        {
            //red show money
            return -1;
        }
        //ask dialog
        return 0;
    }



    public void buyPlayer(int index)
    {
        // Deducts without checking the balance, so this should be reached only after
        // playerBuyStatus has returned 0.
        PlayerPrefs.SetInt("MONEY", PlayerPrefs.GetInt("MONEY") - prices[index]);
        PlayerPrefs.SetString("PLAYER_" + index, "BUYIED");
    }
}
