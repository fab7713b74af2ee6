/*
 * Styles a UI Text from a shared table. On Awake it finds the scene's TextStylesBase and takes the
 * entry at the index given by the type enum. It then applies the font size and colour, and adds,
 * updates or removes Outline and Shadow effects to match. The component also runs in edit mode,
 * and with isTest set it reapplies the style every frame, so table edits show live.
 */
namespace BraroLia
{
    using UnityEngine;
    using UnityEngine.UI;

    [ExecuteInEditMode]
    public class TextStyle : MonoBehaviour {

        public TextStyleType type;
        private Text text;
        private Shadow shadow;
        private Outline outline;
        private TextStylesBase styleBase;
        private Style style;

        public bool isTest;

        private void Awake() {
            text = GetComponent<Text>();

            styleBase = FindObjectOfType<TextStylesBase>();

            ApplyParams();
        }

        private void ApplyParams() {
            style = styleBase.styles[(int)type];

            text.fontSize = style.textSize;
            text.color = style.textColor;

            outline = GetComponent<Outline>();

            if (style.useOutline) {
                if (outline == null)
                    outline = gameObject.AddComponent<Outline>();

                outline.effectColor = style.outlineColor;
                outline.effectDistance = style.outlineOffset;

            } else if (outline != null) {
                DestroyImmediate(outline);
            }

            // Outline derives from Shadow, so GetComponents<Shadow> also returns outlines. The
            // exact type check picks only a plain Shadow.
            shadow = System.Array.Find(GetComponents<Shadow>(), s => s.GetType() == typeof(Shadow));

            if (style.useShadow) {
                if (shadow == null)
                    shadow = gameObject.AddComponent<Shadow>();

                shadow.effectColor = style.shadowColor;
                shadow.effectDistance = style.shadowOffset;

            } else if (shadow != null) {
                DestroyImmediate(shadow);
            }
        }

        private void Update() {
            if (isTest) ApplyParams();
        }
    }
}
