using System.Reflection;
using BraroLia.Localization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// What the scene builders share: objects under a parent, UI parts, a serialized private field
    /// set as the scene file would, and blank placeholder art named after its purpose.
    /// </summary>
    public static class Build
    {
        public static GameObject Obj(string name, Transform parent = null, Vector3 position = default)
        {
            GameObject go = new GameObject(name);
            if (parent) go.transform.SetParent(parent, false);
            go.transform.localPosition = position;
            return go;
        }

        /// <summary>A UI object: its transform is a RectTransform.</summary>
        public static GameObject Ui(string name, Transform parent = null)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            if (parent) go.transform.SetParent(parent, false);
            return go;
        }

        public static Text Txt(string name, Transform parent, string text = "")
        {
            Text t = Ui(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Image Img(string name, Transform parent, string sprite = null)
        {
            Image i = Ui(name, parent).AddComponent<Image>();
            if (sprite != null) i.sprite = Art(sprite);
            return i;
        }

        public static Button Btn(string name, Transform parent, UnityAction onClick)
        {
            GameObject go = Img(name, parent, name).gameObject;
            Button b = go.AddComponent<Button>();
            b.onClick.AddListener(onClick);
            return b;
        }

        /// <summary>A Text whose LANRIDORTextLocalizator shows the text for textKey.</summary>
        public static LANRIDORTextLocalizator Loc(string name, Transform parent, string textKey = "")
        {
            LANRIDORTextLocalizator l = Txt(name, parent).gameObject.AddComponent<LANRIDORTextLocalizator>();
            l.textKey = textKey;
            return l;
        }

        /// <summary>Adds to trigger an entry that calls call on the pointer event type.</summary>
        public static void Entry(EventTrigger trigger, EventTriggerType type, UnityAction call)
        {
            EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
            entry.callback.AddListener(data => call());
            trigger.triggers.Add(entry);
        }

        public static Sprite Art(string name)
        {
            return new Sprite { name = name };
        }

        public static AudioClip Clip(string name)
        {
            return new AudioClip { name = name };
        }

        /// <summary>Sets a field by name, private and inherited ones included.</summary>
        public static void Set(object target, string field, object value)
        {
            for (System.Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                if (f != null)
                {
                    f.SetValue(target, value);
                    return;
                }
            }
            throw new System.MissingFieldException(target.GetType().Name, field);
        }
    }
}
