// Stand-in for UnityEngine.EventSystems: the current EventSystem, selection with select/deselect events, event data and handler interfaces.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>Base of the UI components.</summary>
    public class UIBehaviour : MonoBehaviour
    {
    }

    public interface IEventSystemHandler
    {
    }

    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler : IEventSystemHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public interface ISubmitHandler : IEventSystemHandler
    {
        void OnSubmit(BaseEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
            this.eventSystem = eventSystem;
        }

        public EventSystem eventSystem { get; }

        public BaseInputModule currentInputModule { get { return eventSystem != null ? eventSystem.currentInputModule : null; } }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    /// <summary>An input module on the EventSystem's object; host/ or a test may add one.</summary>
    public class BaseInputModule : UIBehaviour
    {
        public BaseInput input { get { return GetComponent<BaseInput>() ?? gameObject.AddComponent<BaseInput>(); } }
    }

    /// <summary>The input an input module reads: there is no pointer, so no mouse button goes down.</summary>
    public class BaseInput : UIBehaviour
    {
        public virtual bool GetMouseButtonDown(int button) { return false; }
    }

    public class EventSystem : UIBehaviour
    {
        /// <summary>Enabled event systems, the most recently enabled first.</summary>
        static readonly List<EventSystem> systems = new List<EventSystem>();

        static EventSystem()
        {
            Engine.Resetting += () => systems.Clear();
        }

        GameObject selected;

        /// <summary>The most recently enabled EventSystem, or null when none is enabled.</summary>
        public static EventSystem current
        {
            get
            {
                systems.RemoveAll(s => s == null);
                return systems.Count > 0 ? systems[0] : null;
            }
            set
            {
                systems.Remove(value);
                if (value != null)
                {
                    systems.Insert(0, value);
                }
            }
        }

        public GameObject currentSelectedGameObject { get { return selected; } }

        public bool alreadySelecting { get; private set; }

        public BaseInputModule currentInputModule { get { return GetComponent<BaseInputModule>(); } }

        /// <summary>No pointer exists, so nothing is ever under it.</summary>
        public bool IsPointerOverGameObject() { return false; }

        /// <summary>
        /// Sends OnDeselect to the previous selection's handlers, then OnSelect to the new one's.
        /// Selecting from inside a select or deselect handler is refused with an error.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            if (alreadySelecting)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            alreadySelecting = true;
            try
            {
                if (selected == this.selected)
                {
                    return;
                }
                var data = new BaseEventData(this);
                foreach (IDeselectHandler handler in Handlers<IDeselectHandler>(this.selected))
                {
                    handler.OnDeselect(data);
                }
                this.selected = selected;
                foreach (ISelectHandler handler in Handlers<ISelectHandler>(selected))
                {
                    handler.OnSelect(data);
                }
            }
            finally
            {
                alreadySelecting = false;
            }
        }

        /// <summary>The handlers on the object itself, if it is active; disabled behaviours are skipped.</summary>
        static IEnumerable<T> Handlers<T>(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                yield break;
            }
            foreach (T handler in go.GetComponents<T>())
            {
                if (!(handler is Behaviour behaviour) || behaviour.isActiveAndEnabled)
                {
                    yield return handler;
                }
            }
        }

        protected virtual void OnEnable() { current = this; }

        protected virtual void OnDisable() { systems.Remove(this); }
    }
}
