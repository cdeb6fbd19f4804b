/*
 * Static helpers wrap PlayerPrefs integer keys for the player's money, the chosen taxi, two taxi
 * purchase flags and a level count, so any script can read or write them without an instance. Each
 * getter returns 0 when its key has never been written. The setters only call SetInt and leave
 * writing to disk to Unity.
 */
using UnityEngine;

public class PlayerPrefManager : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public static int GetTotalMoney()
    {
        if (PlayerPrefs.HasKey("totalMoney")) {
            return PlayerPrefs.GetInt("totalMoney");
        }
        else
        {
            return 0;
        }
    }

    public static void SetTotalMoney(int money){
        PlayerPrefs.SetInt("totalMoney", money);
    }

    public static int GetTaxiNo(){
        if (PlayerPrefs.HasKey("taxi"))
        {
            return PlayerPrefs.GetInt("taxi");
        }
        else
        {
            return 0;
        }
    }

    public static void setTaxiNo(int taxi)
    {
        PlayerPrefs.SetInt("taxi", taxi);
    }

    public static int GetCivilTaxiPurchase()
    {
        // Only the key's presence is tested, so any stored int, including 0, makes this return 1.
        if (PlayerPrefs.HasKey("civilTaxi"))
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    public static void setCivilTaxiPurchase(int civilTaxiPurchase)
    {
        PlayerPrefs.SetInt("civilTaxi", civilTaxiPurchase);
    }

    public static int GetAudiTaxiPurchase()
    {
        // As with the civil taxi, a saved key of any value counts as purchased.
        if (PlayerPrefs.HasKey("audiTaxi"))
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    public static void SetAudiTaxi(int audiTaxi)
    {
        PlayerPrefs.SetInt("audiTaxi", audiTaxi);
    }

    /// <summary>
    /// Returns 0 until a level count has been saved.
    /// </summary>
    public static int GetLevelCount(){
        if (PlayerPrefs.HasKey("levelCount"))
        {
            return PlayerPrefs.GetInt("levelCount");
        }
        else
        {
            return 0;
        }
    }

    public static void setLevelCount(int levelCount){
        PlayerPrefs.SetInt("levelCount", levelCount);
    }
}
