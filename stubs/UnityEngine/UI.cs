// Stand-in for the Unity engine, not the engine: UI components that keep their state. Nothing is laid
// out or drawn, so the pointer is never over UI and buttons are pressed by the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Image : Behaviour { }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Toggle : Behaviour
    {
        public bool isOn = true;
    }

    public class Button : Behaviour
    {
        public Action onClick;
    }

    public class Dropdown : Behaviour
    {
        public int value;
        public List<OptionData> options = new List<OptionData>();

        public void AddOptions(List<string> options) => this.options.AddRange(options.Select(o => new OptionData { text = o }));

        public class OptionData
        {
            public string text;
            public override string ToString() => text;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;

        void Awake() => current = this;

        public bool IsPointerOverGameObject() => false;
    }
}
