/*
 * Leaderboard button that hides itself at start unless Google Play services are enabled and signed
 * in. A click opens the platform leaderboard UI after checking the same two flags.
 */
using UnityEngine;

public class FWShowLPLeaderBoard : MonoBehaviour
{
    private void Start()
    {
        if (!FWUtilizeInformation.isGooglePlayService || !FWUtilizeInformation.logInGooglePlayService)
        {
            gameObject.SetActive(false);
        }
    }


    private void OnClick()
    {
        if (FWUtilizeInformation.isGooglePlayService && FWUtilizeInformation.logInGooglePlayService)
        {
            Social.ShowLeaderboardUI();
        }
    }
}
