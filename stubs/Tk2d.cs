// Stand-in for 2D Toolkit (tk2dSprite, tk2dTiledSprite, tk2dUICamera): a plain stand-in. A sprite keeps the
// name of the sprite it was set to and draws nothing.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    public string spriteName { get; private set; } = "";

    public void SetSprite(string newSpriteName)
    {
        spriteName = newSpriteName;
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dTiledSprite : tk2dBaseSprite
{
}

public class tk2dUICamera : MonoBehaviour
{
}
