// Stand-in for NGUI's widgets and panels: UIWidget, UILabel, UISprite, UITexture, UIPanel
// and UIAtlas. They hold what the game sets; there is no renderer, so nothing draws.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { Center }

    public Color color = new Color(1f, 1f, 1f, 1f);
    public Pivot pivot = Pivot.Center;
    public int width = 100;
    public int height = 100;
    public int depth;

    public float alpha
    {
        get { return color.a; }
        set { color = new Color(color.r, color.g, color.b, value); }
    }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
    [SerializeField] float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}

public class UITexture : UIWidget
{
}

public class UIPanel : MonoBehaviour
{
    public int depth;
    public Vector2 clipOffset;
}

public class UIAtlas : MonoBehaviour
{
}
