// Stand-in for Unity's UnityEngine.Events: an event with listeners.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public class UnityEvent
	{
		/// <summary>
		/// Unlike Unity, listeners here cannot be removed.
		/// </summary>
		private List<UnityAction> listeners = new List<UnityAction> ();

		public void AddListener (UnityAction call)
		{
			listeners.Add (call);
		}

		public void Invoke ()
		{
			foreach (UnityAction call in listeners.ToArray ()) {
				call ();
			}
		}
	}
}
