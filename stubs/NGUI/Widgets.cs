// Stand-in for NGUI's widgets, panel and root: they hold what the game sets on them (text, colour, sprite, size, alpha) and draw nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { Center }

    public class AnchorPoint { public int absolute; }

    public Color color = Color.white;
    /// <summary>
    /// These are plain fields with no lower bound, unlike NGUI, whose width and height setters
    /// clamp to the widget's minimum size (2 by default).
    /// </summary>
    public int width = 100, height = 100;
    public Pivot pivot;
    public bool autoResizeBoxCollider;
    public AnchorPoint leftAnchor = new AnchorPoint(), rightAnchor = new AnchorPoint(), bottomAnchor = new AnchorPoint(), topAnchor = new AnchorPoint();

    public float alpha
    {
        get { return color.a; }
        set { var c = color; c.a = value; color = c; }
    }

    public Vector2 localSize { get { return new Vector2(width, height); } }

    public void SetDimensions(int w, int h) { width = w; height = h; }

    public void ResizeCollider() { }
    public void SetAnchor(Transform t) { }
    public void UpdateAnchors() { }
    public void SetDirty() { }
    public void Invalidate(bool includeChildren) { }
    public void Update() { }
}

public class UILabel : UIWidget { public string text = ""; }

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;
    public float fillAmount = 1f;
}

public class UISprite : UIWidget
{
    public string spriteName;
    public void MakePixelPerfect() { }
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
    public void Update() { }
}

public class UIRoot : MonoBehaviour { public int manualHeight, maximumHeight; }
