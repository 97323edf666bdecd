/*
 * Shows a random sprite from NLP_1 to NLP_n; the int Random.Range excludes its maximum, hence the
 * +1.
 */
using UnityEngine;

public class FWSetNLPRandomBackgroundSprite : MonoBehaviour
{
    public int backgroundSpriteCount = 1;

    private void Start()
    {
        GetComponent<UISprite>().spriteName = "NLP_" + Random.Range(1, backgroundSpriteCount + 1);
    }
}
