/*
 * Shows one ItemEffect's Power as a number with an icon, flashes when it changes and recolours by
 * thresholds. Bind stores the effect, replaces the icon and subscribes to the effect's change
 * stream. Each change calls Populate, which updates the text and restarts the alpha tween. When
 * that tween finishes, UpdateState tweens the colours, slides the bottom panel and switches labels
 * by comparing Power with DangerValue and WarningValue. The subscription is dropped on disable and
 * restored on enable.
 */
using System;
using System.Linq;
using UnityEngine;

public class ResourceStateDisplayer : MonoBehaviour
{
    public UILabel value;
    public Transform IconPosition;
    public EnabledTweenersActivator warningLabel;
    public EnabledTweenersActivator dangerLabel;
    public EnabledTweenersActivator allTimeLabel;
    public bool ShowWranings = true;
    public bool ShowEverytime;
    public int WarningValue = 60;
    public int DangerValue = 14;
    public Color normalColor;
    public Color warningColor;
    public Color dangerColor;

    private Color normalColorFull;
    private Color warningColorFull;
    private Color dangerColorFull;

    public UITweener AlphaTweener;

    public TweenColor[] ColorTweeners;
    public TweenColor ButtomColorTweener;

    public TweenHeight BottomHeightTweener;
    public UIWidget BottomWidget;

    private ItemEffect effect;

    IDisposable binding;
    private float lastValue;

    private UI2DSpriteAnimation createdIcon;

    private void Awake()
    {
        // Colour, panel and label updates run only after the alpha flash finishes, through this
        // callback.
        AlphaTweener.AddOnFinished(UpdateState);
        // The three-argument Color constructor sets alpha to 1, so these are opaque copies, used
        // for the bottom tweener.
        normalColorFull = new Color(normalColor.r, normalColor.g, normalColor.b);
        warningColorFull = new Color(warningColor.r, warningColor.g, warningColor.b);
        dangerColorFull = new Color(dangerColor.r, dangerColor.g, dangerColor.b);
    }

    public void Bind(ItemEffect effect)
    {
        this.effect = effect;

        // Removes the icon from an earlier Bind so rebinding does not stack icons.
        if (createdIcon != null)
            Destroy(createdIcon.gameObject);

        // Если иконка, то показываее её
        var icon = (GameObject) Instantiate(GlobalResourcesIconsHolder.Instance.FindForIcon(effect.Type.Name));
        icon.transform.AttachToNguiParent(transform);
        icon.transform.AlignWithObject(IconPosition);
        createdIcon = icon.GetComponent<UI2DSpriteAnimation>();

        // With Power 25, lastValue becomes -25, so the first Populate sees a difference and plays
        // the flash; with Power 0 the values match and nothing plays.
        lastValue = -effect.Power;

        // Предыдущее состояние чтобы не анимировать.
        warningLabel.gameObject.SetActive(false);
        dangerLabel.gameObject.SetActive(false);

        if (ShowEverytime)
            allTimeLabel.gameObject.SetActive(true);

        // BindListener disposes any earlier subscription first, so rebinding keeps a single
        // listener.
        BindListener();
        Populate(); 
    }

    private void Populate()
    {
        // Flooring turns 1000000.7 into 1000000, which exceeds 999999 and shows "999999+"; -0.5
        // floors to -1.
        var asInt = Mathf.FloorToInt(effect.Power);
        if (asInt > 999999)
            value.text = "999999+";
        else
            value.text = string.Empty + asInt;

        if (lastValue != effect.Power)
        {
            AlphaTweener.ResetToBeginning();
            AlphaTweener.PlayForward();

            if (createdIcon != null)
            {
                createdIcon.ResetToBeginning();
                createdIcon.Play();
            }
        }
    }

    public void OnTooltip()
    {
        TooltipShower.ShowTooltipRuntime(effect.Type.GetLocalizedName());
    }

    public void SetLabelsText(string text)
    {
        dangerLabel.GetComponent<UILabel>().text = text;
        warningLabel.GetComponent<UILabel>().text = text;
        allTimeLabel.GetComponent<UILabel>().text = text;
    }

    private void UpdateState()
    {
        if (ShowWranings)
        {
            // Анимируем цвет
            ColorTweeners.ForEach(tweener => tweener.SetStartToCurrentValue());
            ColorTweeners.ForEach(tweener => tweener.ResetToBeginning());
            ColorTweeners.ForEach(tweener => tweener.to = GetCurrentColor(false));
            ColorTweeners.ForEach(tweener => tweener.PlayForward());
            ButtomColorTweener.SetStartToCurrentValue();
            ButtomColorTweener.ResetToBeginning();
            ButtomColorTweener.to = GetCurrentColor(true);
            ButtomColorTweener.PlayForward();
            // Выдвигаем и задвигаем подложку
            if (!ShowEverytime)
            {
                // Above WarningValue the panel moves back toward its from height; at or below, it
                // moves toward its to height. Each move is skipped if the panel is already there,
                // so it does not replay.
                if (effect.Power > WarningValue)
                {
                    if (BottomWidget.localSize.y != BottomHeightTweener.from)
                        BottomHeightTweener.PlayReverse();
                }
                else if (effect.Power <= WarningValue)
                {
                    if (BottomWidget.localSize.y != BottomHeightTweener.to)
                        BottomHeightTweener.PlayForward();
                }
            }
            else
            {
                BottomHeightTweener.PlayForward();
            }

            // With the defaults of 14 and 60, Power 10 shows the danger label, 30 shows the
            // warning label, and 80 shows neither, or the always-on label if ShowEverytime is set.
            if (effect.Power <= DangerValue)
            {
                dangerLabel.gameObject.SetActive(true);
                warningLabel.PlayReverseAndDisable();
                allTimeLabel.PlayReverseAndDisable();
            }
            else if (effect.Power <= WarningValue)
            {
                warningLabel.gameObject.SetActive(true);
                dangerLabel.PlayReverseAndDisable();
                allTimeLabel.PlayReverseAndDisable();
            }
            else
            {
                if (ShowEverytime)
                    allTimeLabel.gameObject.SetActive(true);
                warningLabel.PlayReverseAndDisable();
                dangerLabel.PlayReverseAndDisable();
            }
        }
    }

    void OnEnable()
    {
        BindListener();
    }

    void OnDisable()
    {
        UnBindListener();
    }

    void BindListener()
    {
        UnBindListener();
        // The effect is null before the first Bind, so an early OnEnable subscribes to nothing.
        if (effect != null)
            binding = effect.ChangedObservable.Subscribe(changed => Populate());
    }

    void UnBindListener()
    {
        if (binding != null)
            binding.Dispose();
    }

    private Color GetCurrentColor(bool fullAlpha)
    {
        if (effect.Power <= DangerValue)
            return fullAlpha ? dangerColorFull : dangerColor;
        // This uses a strict less-than, so Power equal to WarningValue gets the normal colour,
        // while UpdateState's labels treat that value as a warning.
        if (effect.Power < WarningValue)
            return fullAlpha ? warningColorFull : warningColor;
        return fullAlpha ? normalColorFull : normalColor;
    }
}
