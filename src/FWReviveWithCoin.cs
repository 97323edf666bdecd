/*
 * Revive button whose coin price grows with each use: the nth revive costs n times
 * neededCoinCount, e.g. 10, 20 and then 30 with the default. OnEnable shows the price and moves
 * the button to x -600 when the saved CoinCount is below it. A click revives through
 * ManageLevelPlay and subtracts the price through ManageGui.
 */
using UnityEngine;

public class FWReviveWithCoin : MonoBehaviour
{
    public int neededCoinCount = 10;

    private ManageLevelPlay mlp;
    private ManageGui mgi;
    private UILabel ncl;

    private int spendCount;


    private void Awake()
    {
        mlp = GameObject.Find("LevelManager").GetComponent<ManageLevelPlay>();
        mgi = GameObject.Find("LevelManager").GetComponent<ManageGui>();
        ncl = transform.Find("NeededCoinLabel").GetComponent<UILabel>();
    }


    private void OnEnable()
    {
        ncl.text = ((spendCount + 1) * neededCoinCount).ToString();

        if (PlayerPrefs.GetInt("CoinCount") < (spendCount + 1) * neededCoinCount)
        {
            transform.localPosition = new Vector3(-600f, -360f, 0f);
        }
        else
        {
            transform.localPosition = new Vector3(-165f, -360f, 0f);
        }
    }


    private void Start()
    {
    }


    private void OnClick()
    {
        mlp.ReviveLevel();
        mgi.CalculateCoinCount((spendCount + 1) * neededCoinCount * -1);
        // Raised after charging, so the next price is one step higher.
        spendCount++;
    }
}
