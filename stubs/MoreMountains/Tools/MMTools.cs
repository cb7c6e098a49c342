// Replacement for the MoreMountains.Tools package (not the real package), written from the game's
// calls: a typed event manager that really dispatches, singletons, a canvas group fade, the loading
// scene manager and the inspector attribute.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MoreMountains.Tools
{
    public interface MMEventListenerBase { }

    public interface MMEventListener<T> : MMEventListenerBase
    {
        void OnMMEvent(T eventType);
    }

    public static class MMEventManager
    {
        static readonly Dictionary<Type, List<MMEventListenerBase>> subscribers = new Dictionary<Type, List<MMEventListenerBase>>();

        internal static void Clear() { subscribers.Clear(); }

        public static void AddListener<MMEvent>(MMEventListener<MMEvent> listener) where MMEvent : struct
        {
            List<MMEventListenerBase> list;
            if (!subscribers.TryGetValue(typeof(MMEvent), out list)) subscribers[typeof(MMEvent)] = list = new List<MMEventListenerBase>();
            if (!list.Contains(listener)) list.Add(listener);
        }

        public static void RemoveListener<MMEvent>(MMEventListener<MMEvent> listener) where MMEvent : struct
        {
            List<MMEventListenerBase> list;
            if (subscribers.TryGetValue(typeof(MMEvent), out list)) list.Remove(listener);
        }

        public static void TriggerEvent<MMEvent>(MMEvent newEvent) where MMEvent : struct
        {
            List<MMEventListenerBase> list;
            if (!subscribers.TryGetValue(typeof(MMEvent), out list)) return;
            foreach (var l in list.ToArray()) {
                if (l is UnityEngine.Object o && o == null) continue;
                if (list.Contains(l)) ((MMEventListener<MMEvent>)l).OnMMEvent(newEvent);
            }
        }
    }

    public static class EventRegister
    {
        public static void MMEventStartListening<EventType>(this MMEventListener<EventType> caller) where EventType : struct
        {
            MMEventManager.AddListener<EventType>(caller);
        }

        public static void MMEventStopListening<EventType>(this MMEventListener<EventType> caller) where EventType : struct
        {
            MMEventManager.RemoveListener<EventType>(caller);
        }
    }

    public struct MMGameEvent
    {
        public string EventName;
        public MMGameEvent(string newName) { EventName = newName; }
    }

    static class SceneInstance
    {
        /// <summary>The scene's component of this type, else a new object carrying one.</summary>
        public static T FindOrCreate<T>() where T : Component
        {
            var found = UnityEngine.Object.FindObjectOfType<T>();
            return found != null ? found : new GameObject(typeof(T).Name).AddComponent<T>();
        }
    }

    public class Singleton<T> : MonoBehaviour where T : Component
    {
        protected static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null) _instance = SceneInstance.FindOrCreate<T>();
                return _instance;
            }
        }

        protected virtual void Awake()
        {
            _instance = this as T;
        }
    }

    public class PersistentSingleton<T> : Singleton<T> where T : Component
    {
        protected override void Awake()
        {
            if (_instance == null) {
                _instance = this as T;
                DontDestroyOnLoad(transform.gameObject);
            }
            else if (this != _instance) {
                Destroy(gameObject);
            }
        }
    }

    public static class MMFade
    {
        /// <summary>Eases the group's alpha to the target over the duration, in realtime.</summary>
        public static IEnumerator FadeCanvasGroup(CanvasGroup target, float duration, float targetAlpha)
        {
            if (target == null) yield break;
            var start = target.alpha;
            var t = 0f;
            while (t < duration) {
                t += Time.unscaledDeltaTime;
                target.alpha = Mathf.Lerp(start, targetAlpha, duration <= 0f ? 1f : t / duration);
                yield return null;
            }
            target.alpha = targetAlpha;
        }
    }

    public static class MMGUI
    {
        public static void SetSize(RectTransform rectTrans, Vector2 newSize)
        {
            rectTrans.sizeDelta = newSize;
        }
    }

    public class LoadingSceneManager : MonoBehaviour
    {
        /// <summary>
        /// Switches straight to the named scene with SceneManager.LoadScene; the MoreMountains
        /// LoadingSceneManager first shows its loading scene and loads the target in the
        /// background.
        /// </summary>
        public static void LoadScene(string sceneToLoad) { SceneManager.LoadScene(sceneToLoad); }
    }

    public class InformationAttribute : PropertyAttribute
    {
        public enum InformationType { Error, Info, None, Warning }

        /// <summary>
        /// The message, type and placement are dropped, so nothing is shown in the inspector; the
        /// MoreMountains attribute keeps them for its drawer to display.
        /// </summary>
        public InformationAttribute(string message, InformationType type, bool messageAfterProperty) { }
    }

    public static class GameObjectExtensions
    {
        public static T GetComponentNoAlloc<T>(this GameObject go) where T : Component
        {
            return go.GetComponent<T>();
        }
    }
}
