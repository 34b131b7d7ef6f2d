using UnityEngine;

/// <summary>
/// Подгоняет рендеринг UI в линейном пространстве
/// </summary>
public class LinearSpaceTuner : MonoBehaviour
{
    public bool MoreAlpha;
    public Color ColorForced;

    // Для коррекции диалогов
    private void Awake()
    {
        var widget = GetComponent<UIWidget>();
        // In linear colour space with a UIWidget, MoreAlpha sets alpha to 0.98 and otherwise
        // ColorForced replaces the colour. ColorForced is never used outside linear space.
        if (QualitySettings.activeColorSpace == ColorSpace.Linear && widget != null)
        {
            // Выбираем корректировку - просто добавление альфа, или замена цвета полностью
            if (MoreAlpha)
                widget.alpha = 0.98f;
            else
                widget.color = ColorForced;
        }
        else
        {
            // Reached in gamma space or when there is no widget. Only the alpha of a
            // SpriteRenderer changes, and only with MoreAlpha.
            var spri = GetComponent<SpriteRenderer>();
            if (spri != null)
                if (MoreAlpha)
                    spri.color = new Color(spri.color.r, spri.color.g, spri.color.b, 0.98f);
        }
    }
}
