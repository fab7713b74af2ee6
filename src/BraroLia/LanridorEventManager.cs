/*
 * Keeps named UnityEvents in one persistent object. The first instance survives scene loads and
 * later copies destroy themselves. The static Add, Remove and Trigger methods look events up by
 * name, and each one returns at once while no instance exists, so calls made before the manager
 * wakes have no effect.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

namespace BraroLia
{
	public class LanridorEventManager : MonoBehaviour
	{
		public static LanridorEventManager Instance{ get; private set;}
		
		private Dictionary<string, UnityEvent> eventDictionary;
		
		void Awake ()
		{
			if (Instance == null) {
				Debug.Log ("INSTANCE EVENT MANAGER");
				//первый запуск - само наполнение
				Instance = this; 
				eventDictionary = new Dictionary<string, UnityEvent> (); 
				DontDestroyOnLoad (gameObject);
			} else {
				//присутствует на сцене - уничтожается
				Destroy (gameObject); 
			}
		}
		
		public static void AddEventListener (string eventName, UnityAction listener)
		{
			if (Instance == null) {
				return ; 
			}
			
			UnityEvent unityEvent = null; 
			
			// An event's UnityEvent is created with its first listener and kept after its last
			// listener is removed.
			if (Instance.eventDictionary.TryGetValue (eventName, out unityEvent)) {
				unityEvent.AddListener (listener); 
			} else {
				unityEvent = new UnityEvent (); 
				unityEvent.AddListener (listener); 
				Instance.eventDictionary.Add (eventName, unityEvent); 
			}
		}
		
		public static void RemoveEventListener (string eventName, UnityAction listener)
		{
			if (Instance == null) {
				return ; 
			}
			
			UnityEvent unityEvent = null; 
			if (Instance.eventDictionary.TryGetValue (eventName, out unityEvent)) {
				unityEvent.RemoveListener (listener); 
			}
		}
		
		public static void TriggerEvent (string eventName)
		{
			if (Instance == null) {
				return ; 
			}
			UnityEvent unityEvent = null; 
			// Triggering a name with no listeners does nothing; the listeners run synchronously
			// inside the caller.
			if (Instance.eventDictionary.TryGetValue (eventName, out unityEvent)) {
				unityEvent.Invoke (); 
			}
		}
		
	}
}
