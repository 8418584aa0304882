// Stand-in of Unity's UI and event system (not Unity itself): the state of the widgets that the
// game's scripts set, and the drag and drop handler interfaces that the host calls.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour { public string text = ""; }
    public class Image : MonoBehaviour { public Sprite sprite; }
    public class Button : MonoBehaviour { public bool interactable = true; }
}

namespace UnityEngine
{
    public class CanvasGroup : MonoBehaviour { public bool blocksRaycasts = true; }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler { void OnDrop(PointerEventData eventData); }
}
