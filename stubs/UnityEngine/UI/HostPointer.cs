// A plain stand-in for the player's finger on Unity's event system: the host's click, press, release, tap and scroll.
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public static class HostPointer
    {
        /// <summary>
        /// A touch on go: it becomes the selection, then enter, down, up, click (EventTrigger entries),
        /// Button.onClick, exit.
        /// </summary>
        public static void Click(GameObject go)
        {
            if (!Reachable(ref go)) return;
            EventSystem.current.SetSelectedGameObject(go);
            Send(go, EventTriggerType.PointerEnter, EventTriggerType.PointerDown, EventTriggerType.PointerUp, EventTriggerType.PointerClick);
            go.GetExisting<Button>()?.Press();
            Send(go, EventTriggerType.PointerExit);
        }

        /// <summary>
        /// A finger put down on go and held: it becomes the selection, then enter, down.
        /// </summary>
        public static void Press(GameObject go)
        {
            if (!Reachable(ref go)) return;
            EventSystem.current.SetSelectedGameObject(go);
            Send(go, EventTriggerType.PointerEnter, EventTriggerType.PointerDown);
        }

        /// <summary>
        /// The held finger lifted off go: up, then exit (a touch leaves when it ends), no click.
        /// </summary>
        public static void Release(GameObject go)
        {
            if (!Reachable(ref go)) return;
            Send(go, EventTriggerType.PointerUp, EventTriggerType.PointerExit);
        }

        /// <summary>
        /// A touch on the world at (x, y) through the UI object selectedUi (may be null): OnMouseUp to the
        /// object of the collider under the point (its body's object when it has one).
        /// </summary>
        public static void Tap(float x, float y, GameObject selectedUi)
        {
            Input.touchCount = 1;
            EventSystem.current.SetSelectedGameObject(selectedUi);
            Host.RunFrames(1);
            Collider2D hit = Physics2D.TopmostAt(new Vector2(x, y));
            if (hit != null)
            {
                Rigidbody2D body = hit.attachedRigidbody;
                (body != null ? body.gameObject : hit.gameObject).SendMessage("OnMouseUp");
            }
            Host.RunFrames(1);
            Input.touchCount = 0;
        }

        /// <summary>
        /// Moves the content of the object's ScrollRect to y and fires its onValueChanged.
        /// </summary>
        public static void Scroll(GameObject scrollRectObject, float y)
        {
            ScrollRect scroll = scrollRectObject.GetExisting<ScrollRect>();
            if (scroll == null || scroll.content == null)
            {
                System.Console.WriteLine("no scroll rect: " + scrollRectObject.name);
                return;
            }
            scroll.content.anchoredPosition = new Vector2(scroll.content.anchoredPosition.x, y);
            scroll.ContentMoved();
        }

        /// <summary>
        /// As Unity's event bubbling: the object itself or its nearest parent with an EventTrigger or a
        /// Selectable takes the pointer (go itself when none does); false (and a line) when go is inactive.
        /// </summary>
        private static bool Reachable(ref GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                System.Console.WriteLine("not active: " + go.name);
                return false;
            }
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (t.gameObject.GetExisting<EventTrigger>() != null || t.gameObject.GetExisting<Selectable>() != null)
                {
                    go = t.gameObject;
                    break;
                }
            }
            return true;
        }

        private static void Send(GameObject go, params EventTriggerType[] ids)
        {
            foreach (EventTriggerType id in ids)
            {
                foreach (EventTrigger trigger in go.GetComponents<EventTrigger>())
                {
                    if (trigger.enabled) trigger.Execute(id, new BaseEventData(EventSystem.current));
                }
            }
        }
    }
}
