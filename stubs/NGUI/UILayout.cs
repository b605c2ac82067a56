// Stand-in for NGUI's layout and scrolling parts: UIGrid, UIScrollView, UIDragScrollView,
// UICenterOnChild, SpringPanel and UISlider. Nothing is dragged by touch here, so the scroll and
// centering callbacks are held but never called.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow;

    protected void Start()
    {
        Reposition();
    }

    protected void Update()
    {
        if (repositionNow)
        {
            Reposition();
        }
    }

    // Places the active children in child order, left to right and row after row down,
    // maxPerLine to a row (0: a single row), keeping each child's z.
    public void Reposition()
    {
        repositionNow = false;
        int i = 0;
        for (int c = 0; c < transform.childCount; c++)
        {
            Transform t = transform.GetChild(c);
            if (!t.gameObject.activeSelf)
            {
                continue;
            }
            int x = maxPerLine > 0 ? i % maxPerLine : i;
            int y = maxPerLine > 0 ? i / maxPerLine : 0;
            t.localPosition = new Vector3(x * cellWidth, -y * cellHeight, t.localPosition.z);
            i++;
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    public OnDragNotification onDragStarted;
    public OnDragNotification onStoppedMoving;

    public UIPanel panel
    {
        get { return GetComponent<UIPanel>(); }
    }
}

public class UIDragScrollView : MonoBehaviour
{
}

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public OnCenterCallback onCenter;
}

public class SpringPanel : MonoBehaviour
{
}

public class UISlider : MonoBehaviour
{
    [SerializeField] float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}
