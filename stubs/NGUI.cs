// Stand-in for NGUI (Tasharen Entertainment's UI kit): the widgets the scripts read and write; nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
}

public class UISprite : MonoBehaviour
{
	public string spriteName = string.Empty;
	public Color color;
}

public class UISlider : MonoBehaviour
{
	public float value = 1;
}

// NGUI sets UIButton.current to the button whose click is being handled.
public class UIButton : MonoBehaviour
{
	public static UIButton current;
}
