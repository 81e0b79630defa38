using UnityEngine;
using PelbeLor.Library.Unity;

namespace PelbeLor
{
	public class TouchManager : TMonoSingleton<TouchManager>
	{
		public bool isTouchEnabled = true;

		/// <summary>
		/// Each touch that begins goes, once, to the highest-priority handler among the registered
		/// objects under it.
		/// </summary>
		private void Update()
		{
			if(isTouchEnabled == false)
			{
				return;
			}

			// Handlers whose object or owner is gone (e.g. after a scene load) are dropped.
			TouchUtility.Entries.RemoveAll(x => x.target == null || (x.callback.Target as Object) == null);

			foreach(Touch touch in Input.touches)
			{
				if(touch.phase != TouchPhase.Began)
				{
					continue;
				}

				Vector3 pos = Camera.main.ScreenToWorldPoint(touch.position);
				TouchUtility.Entry best = null;
				foreach(Collider2D col in Physics2D.OverlapPointAll(pos))
				{
					foreach(TouchUtility.Entry entry in TouchUtility.Entries)
					{
						if(entry.target == col.gameObject && (best == null || best.priority < entry.priority))
						{
							best = entry;
						}
					}
				}

				if(best != null)
				{
					best.callback(touch.phase, pos);
				}
			}
		}
	}
}
