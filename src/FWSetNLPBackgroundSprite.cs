/*
 * Names the sprite NLP_ followed by the last digit of the step number in step selection, otherwise
 * of the grade number; for example, step 12 gives NLP_2.
 */
using UnityEngine;

public class FWSetNLPBackgroundSprite : MonoBehaviour
{
    private void Start()
    {
        if (FWUtilizeInformation.isStepSelection)
        {
            GetComponent<UISprite>().spriteName = "NLP_" + FWUtilizeInformation.loadedStepNumber % 10;
        }
        else
        {
            GetComponent<UISprite>().spriteName = "NLP_" + FWUtilizeInformation.loadedGradeNumber % 10;
        }
    }
}
