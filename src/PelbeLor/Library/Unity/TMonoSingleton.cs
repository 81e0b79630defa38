using UnityEngine;

namespace PelbeLor.Library.Unity
{
	/// <summary>
	/// One manager of its kind: Create makes it once, on an object named after it that is kept
	/// across scene loads, then calls Initialize.
	/// </summary>
	public class TMonoSingleton<T> : MonoBehaviour where T : TMonoSingleton<T>
	{
		private static T m_instance;

		public static T Instance { get { return m_instance; } }

		public static void Create()
		{
			if(m_instance != null)
			{
				return;
			}

			GameObject obj = new GameObject(typeof(T).Name);
			DontDestroyOnLoad(obj);
			m_instance = obj.AddComponent<T>();
			m_instance.Initialize();
		}

		public virtual void Initialize()
		{
		}
	}
}
