using UnityEngine;
using System.Collections.Generic;

namespace PelbeLor.Library.Unity
{
	public static class TouchUtility
	{
		public delegate void TouchCallback(TouchPhase phase, Vector3 pos);

		public class Entry
		{
			public GameObject target;
			public TouchCallback callback;
			public int priority;
		}

		private static List<Entry> m_entries = new List<Entry>();

		/// <summary>
		/// Handlers registered before TouchManager exists are kept here; it reads them on each touch.
		/// </summary>
		public static List<Entry> Entries { get { return m_entries; } }

		/// <summary>
		/// Registers the handler of the scene object of that name; the highest priority wins where
		/// objects overlap.
		/// </summary>
		public static void SetCallback(string objectName, TouchCallback callback, int priority = 0)
		{
			Entry entry = new Entry();
			entry.target = GameObject.Find(objectName);
			entry.callback = callback;
			entry.priority = priority;
			m_entries.Add(entry);
		}
	}
}
