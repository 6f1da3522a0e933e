// Stand-in for UnityEngine.EventSystems (engine not available here): the event system, pointer data and handler interfaces.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }

        protected virtual void OnRectTransformDimensionsChange() { }

        /// <summary>Unity calls OnRectTransformDimensionsChange as the rect appears and when its size changes
        /// (RectTransform.sizeDelta calls DimensionsChanged).</summary>
        internal override void EngineOnEnable()
        {
            if (transform is RectTransform) OnRectTransformDimensionsChange();
        }

        internal void DimensionsChanged() { OnRectTransformDimensionsChange(); }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> live = new List<EventSystem>();

        /// <summary>The first enabled event system, or null.</summary>
        public static EventSystem current { get { return live.Count > 0 ? live[0] : null; } }

        // Nothing is laid out on a screen here, so no pointer is ever over a UI object; the host reaches
        // UI objects by path instead.
        public bool IsPointerOverGameObject(int pointerId) { return false; }

        internal override void EngineOnEnable() { live.Add(this); }

        internal override void EngineOnDisable() { live.Remove(this); }

        internal override void EngineOnDestroy() { live.Remove(this); }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }

        public Vector2 delta { get; set; }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }

    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }

    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }

    public interface IDragHandler { void OnDrag(PointerEventData eventData); }

    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
