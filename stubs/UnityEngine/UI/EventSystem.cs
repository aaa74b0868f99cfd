// Stands in for UnityEngine.EventSystems (EventSystem, PointerEventData, drag handlers, PhysicsRaycaster); the start's tap, drag and type go through it.
using System;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    /// <summary>
    /// This raycaster does nothing; Unity's PhysicsRaycaster casts pointer rays against 3D
    /// colliders to find event targets.
    /// </summary>
    public class PhysicsRaycaster : UIBehaviour { }

    public class PointerEventData
    {
        public int pointerId;
        public Vector2 position;
        /// <summary>
        /// The eventSystem argument is dropped here; Unity's PointerEventData keeps it.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class EventSystem : UIBehaviour
    {
        static GameObject FindActive(string path)
        {
            var go = GameObject.Find(path);
            if (go == null) Debug.Log("no active object at " + path);
            return go;
        }

        static T Usable<T>(string path) where T : Selectable
        {
            var c = GameObject.Find(path)?.GetComponent<T>();
            if (c != null && c.Usable) return c;
            Debug.Log($"no active, interactable {typeof(T).Name} at {path}");
            return null;
        }

        internal static void Tap(string path) => Usable<Button>(path)?.onClick.Invoke();

        internal static void Type(string path, string text)
        {
            var field = Usable<InputField>(path);
            if (field != null) field.text = text;
        }

        // Presses at the screen centre and moves by (dx, dy); the returned action releases (null when nothing is there).
        internal static Action BeginDrag(string path, float dx, float dy)
        {
            var go = FindActive(path);
            if (go == null) return null;
            var start = new Vector2(Screen.width / 2f, Screen.height / 2f);
            var data = new PointerEventData(null) { pointerId = 0, position = start };
            go.GetComponent<IBeginDragHandler>()?.OnBeginDrag(data);
            data.position = new Vector2(start.x + dx, start.y + dy);
            go.GetComponent<IDragHandler>()?.OnDrag(data);
            return () => { if (go != null) go.GetComponent<IEndDragHandler>()?.OnEndDrag(data); };
        }
    }
}
