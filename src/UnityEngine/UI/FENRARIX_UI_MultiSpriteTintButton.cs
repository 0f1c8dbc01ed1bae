/*
 * Button that applies its color-tint transition to extra graphics as well as its own target
 * graphic. Once the base transition has run, DoStateTransition picks the ColorBlock color for the
 * new state, and CallTweenColor cross-fades each active, enabled entry in subGraphics to that
 * color over the fade duration.
 */
using UnityEngine.UI;

using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

namespace UnityEngine.UI
{
    public class FENRARIX_UI_MultiSpriteTintButton : Button
    {
        [SerializeField]
        private Graphic[] subGraphics;

        protected override void DoStateTransition(SelectionState state, bool instant)
        {
            base.DoStateTransition(state, instant);

            // The sub-graphics are left alone when the button is inactive, when the transition is
            // not ColorTint, or when the array is empty.
            if (!base.gameObject.activeInHierarchy || this.transition != Transition.ColorTint || subGraphics == null || subGraphics.Length == 0)
            {
                return;
            }
            Color mColor;
            float fTimeFade;
            if (instant)
            {
                // An instant transition gets zero duration, so the colors are set at once.
                fTimeFade = 0f;
            }
            else
            {
                fTimeFade = this.colors.fadeDuration;
            }
            switch (state)
            {
                case SelectionState.Normal:
                    mColor = this.colors.normalColor;
                    this.CallTweenColor(mColor, fTimeFade);
                    break;
                case SelectionState.Highlighted:
                    mColor = this.colors.highlightedColor;
                    this.CallTweenColor(mColor, fTimeFade);
                    break;
                case SelectionState.Pressed:
                    mColor = this.colors.pressedColor;
                    this.CallTweenColor(mColor, fTimeFade);
                    break;
                case SelectionState.Disabled:
                    mColor = this.colors.disabledColor;
                    this.CallTweenColor(mColor, fTimeFade);
                    break;
                // Any state not listed here leaves the sub-graphics as they are.
                default:
                    break;
            }
        }

        private void CallTweenColor(Color targetColor, float duration)
        {
            for (int i = 0; i < subGraphics.Length; i++)
            {
                if (subGraphics[i] == null || !subGraphics[i].isActiveAndEnabled)
                    continue;

                // The true arguments make the fade ignore Time.timeScale and include alpha; null
                // entries and inactive graphics are skipped.
                subGraphics[i].CrossFadeColor(targetColor, duration, true, true);
            }
        }
    }
}
