// Stand-in for UnityEngine.UI and UnityEngine.Events: Text, Image, Button and UnityEvent with both
// runtime listeners and persistent ones (the calls a scene wires in the inspector), which are
// cloned with their prefab. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>A call wired in a scene or prefab: a method of a target, with an optional string argument.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object Target;
        public string Method;
        public string Argument;
    }

    [Serializable]
    public class UnityEvent
    {
        [SerializeField] List<PersistentCall> persistentCalls = new List<PersistentCall>();
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void AddPersistentListener(Object target, string method, string argument = null)
        {
            persistentCalls.Add(new PersistentCall { Target = target, Method = method, Argument = argument });
        }

        public void Invoke()
        {
            foreach (var call in persistentCalls)
            {
                var args = call.Argument == null ? new object[0] : new object[] { call.Argument };
                call.Target.GetType().GetMethod(call.Method, Array.ConvertAll(args, a => a.GetType())).Invoke(call.Target, args);
            }
            foreach (var listener in listeners.ToArray()) listener();
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    [RequireComponent(typeof(RectTransform))]
    public class Button : Behaviour
    {
        [Serializable]
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;
    }
}
