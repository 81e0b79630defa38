/*
 * Singleton that pauses and resumes the game through Time.timeScale and fans events out to
 * registered callbacks: back press, application pause, and game pause and resume. Initialize
 * creates the lists and starts a per-frame coroutine that polls Escape, lets Chartboost take the
 * press first, and otherwise runs the back-press callbacks. The Set methods skip a callback that
 * is already registered.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PelbeLor.Library.Unity;


namespace PelbeLor
{
	public class SystemManager : TMonoSingleton<SystemManager>
	{
		List<VoidCallback> m_onBackPressCallback;
		List<VoidCallback> m_onApplicationPauseCallback;
		List<VoidCallback> m_onUpdatePauseCallback;
		List<VoidCallback> m_onUpdateResumeCallback;

		/// <summary>
		/// Pause sets timeScale to 0 and Resume sets it to 1; anything else that sets it to 0 also
		/// reads as paused.
		/// </summary>
		public bool IsPaused { get { return 0 == Time.timeScale; } }

		public override void Initialize()
		{
			m_onBackPressCallback = new List<VoidCallback>();
			m_onApplicationPauseCallback = new List<VoidCallback>();
			m_onUpdatePauseCallback = new List<VoidCallback>();
			m_onUpdateResumeCallback = new List<VoidCallback>();
			StartCoroutine(PauseCoroutine());
		}

		private void OnApplicationPause()
		{
			// Guards against a call before Initialize has created the lists.
			if(m_onApplicationPauseCallback != null)
			{
				foreach(var callback in m_onApplicationPauseCallback)
				{
					callback();
				}
			}
		}
		
		private System.Collections.IEnumerator PauseCoroutine()
		{
			// Starts at the current time, so the first press is accepted at once.
			DateTime delayTime = DateTime.UtcNow;
			while(true)
			{
				if(delayTime <= DateTime.UtcNow && Input.GetKey(KeyCode.Escape))
				{
					if(TMonoSingleton<DRABEROAdManager>.Instance.OnBackPressed() == false)
					{
						if(m_onBackPressCallback != null)
						{
							foreach(var callback in m_onBackPressCallback)
							{
								callback();
							}
						}
					}

					// Debounce: holding Escape runs the handling at most once per 0.2 seconds,
					// about five times a second.
					delayTime = DateTime.UtcNow.AddSeconds(0.20f);
				}

				yield return null;
			}
		}
		
		public void Pause()
		{
			// Time is stopped before the callbacks run, so they already see IsPaused as true.
			Time.timeScale = 0;

			if(m_onUpdatePauseCallback != null)
			{
				foreach(var callback in m_onUpdatePauseCallback)
				{
					callback();
				}
			}
		}

		public void Resume()
		{
			Time.timeScale = 1;

			if(m_onUpdateResumeCallback != null)
			{
				foreach(var callback in m_onUpdateResumeCallback)
				{
					callback();
				}
			}
		}
		
		public void Quit()
		{
			Application.Quit();
		}

		public void SetOnBackPressCallback(VoidCallback callback)
		{
			// Find returns null when no entry equals the delegate, so each callback is added once;
			// calling this before Initialize fails because the list is null.
			if(m_onBackPressCallback.Find(x => x == callback) == null)
			{
				m_onBackPressCallback.Add(callback);
			}
		}
		
		public void SetOnApplicationPauseCallback(VoidCallback callback)
		{
			if(m_onApplicationPauseCallback.Find(x => x == callback) == null)
			{
				m_onApplicationPauseCallback.Add(callback);
			}
		}
		
		public void SetOnUpdatePauseCallback(VoidCallback callback)
		{
			if(m_onUpdatePauseCallback.Find(x => x == callback) == null)
			{
				m_onUpdatePauseCallback.Add(callback);
			}
		}

		public void SetOnUpdateResumeCallback(VoidCallback callback)
		{
			if(m_onUpdateResumeCallback.Find(x => x == callback) == null)
			{
				m_onUpdateResumeCallback.Add(callback);
			}
		}
	}
}
