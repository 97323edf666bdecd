/*
 * Tints the UISprite with nlpBackgroundColor's entry for the loaded step, which is 1-based, so
 * step 1 reads index 0.
 */
using UnityEngine;

public class FWSetNLPBackgroundColor : MonoBehaviour
{
    private void Start()
    {
        GetComponent<UISprite>().color = FWManageRGB.GetRGBColorFromName(FWUtilizeInformation.nlpBackgroundColor[FWUtilizeInformation.loadedStepNumber - 1]);
    }
}
