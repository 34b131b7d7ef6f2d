/*
 * Fills a status panel during Bind. It sets the name, picks a background color from the mood, and
 * lays out the effects. The effects go either into a table of cards built from a prefab or into a
 * fixed set of stat slots, depending on whether EffectsTable is assigned.
 */
using UnityEngine;
using System;
using System.Linq;

public class StatusUiView : StatusUiViewViewBase
{
    public GameObject InfluenceItemPrefab;

    public UILabel Name;
    public UI2DSprite Background;

    public UILabel LengthLeft;

    public UITable EffectsTable;


    public GameObject[] StatHolders;

    public override void Bind()
    {
        base.Bind();

        // A missing localization key gives an empty name instead of the raw key.
        if (Localization.Exists(Status.NameKey))
            Name.text = Localization.Get(Status.NameKey);
        else
            Name.text = string.Empty;

        // The NETURAL mood uses the captain color. Any other unlisted mood throws
        // ArgumentOutOfRangeException, which stops the rest of Bind.
        switch (Status.Mood)
        {
            case StatusMood.NEGATIVE:
                Background.color = GlobalColorsHolder.Instance.statusEventNegative;
                break;
            case StatusMood.POSITIVE:
                Background.color = GlobalColorsHolder.Instance.statusEventPositive;
                break;
            case StatusMood.NETURAL:
                Background.color = GlobalColorsHolder.Instance.statusCaptain;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        // The table layout is used when EffectsTable is assigned; otherwise the fixed StatHolders
        // are used.
        if (EffectsTable != null)
        {
            // Effects flagged VARIABLE are skipped only here; the StatHolders branch fills slots
            // from every effect by index.
            Status.Effects.Where(effect => !effect.Type.Flags.Contains(EffectFlag.VARIABLE)).ForEach(x =>
            {
                var newEffect = NGUITools.AddChild(EffectsTable.gameObject, InfluenceItemPrefab);
                var effectCard = newEffect.GetComponent<InfluenceCardViewHolder>();
                PopulateInfluence(x, effectCard);
            });

            // The table is repositioned after all cards are added, then the wrapper is resized;
            // this needs a ResizerToWrap on the same GameObject.
            EffectsTable.Reposition();
            GetComponent<ResizerToWrap>().WrapContent();
        }
        else
            StatHolders.Each((holder, index) =>
            {
                // Holders past the last effect are hidden. For example, with 2 effects and 4
                // holders, indexes 0 and 1 are filled and 2 and 3 are hidden.
                if (Status.Effects.Count - 1 < index)
                    holder.SetActive(false);
                else
                {
                    var influence = Status.Effects[index];
                    // Each holder needs child objects named "Icon" and "Value".
                    var icon = holder.transform.FindChild("Icon").GetComponent<UI2DSprite>();
                    var value = holder.transform.FindChild("Value").GetComponent<UILabel>();
                    icon.sprite2D = GlobalResourcesIconsHolder.Instance.FindSpriteForIcon(influence.Type.Name);
                    value.text = influence.GetStringValue();
                }
            });
    }

    public void PopulateInfluence(ItemEffectModifier influence, InfluenceCardViewHolder influenceCardHolder)
    {
        // The label key is "EFFECT_" plus the effect type name, and the result is shown in upper
        // case.
        influenceCardHolder.Name.text = Localization.Get("EFFECT_" + influence.Type.Name).ToUpper();
        influenceCardHolder.Value.text = influence.GetStringValue();
    }
}
