/*
 * Sets the tiled sprite to a random one from TLP_1 to TLP_n; the int Random.Range excludes its
 * maximum, hence the +1.
 */
using UnityEngine;

public class FWSetTLPRandomBackgroundSprite : MonoBehaviour
{
    public int backgroundSpriteCount = 1;

    private void Start()
    {
        GetComponent<tk2dTiledSprite>().SetSprite("TLP_" + Random.Range(1, backgroundSpriteCount + 1));
    }
}
