// Stand-in for NGUI (UILabel, UISprite, UIRoot, UICamera): a plain stand-in. The widgets keep their values
// and draw nothing; the camera is the behaviour whose enabled flag lets touches through.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
    public Color effectColor = Color.black;
}

public class UISprite : MonoBehaviour
{
    public string spriteName = "";
    public Color color = Color.white;
}

public class UIRoot : MonoBehaviour
{
    public int activeHeight = 720;
}

public class UICamera : MonoBehaviour
{
}
