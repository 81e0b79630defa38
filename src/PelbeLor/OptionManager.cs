using UnityEngine;
using PelbeLor.Library.Unity;

namespace PelbeLor
{
	public class OptionManager : TMonoSingleton<OptionManager>
	{
		private const string m_kSoundKey = "SoundEnable";
		private bool m_soundEnable;

		public bool SoundEnable { get { return m_soundEnable; } }

		/// <summary>
		/// Sound is on until the player turns it off; the choice is kept for the next launch.
		/// </summary>
		public override void Initialize()
		{
			m_soundEnable = PlayerPrefs.HasKey(m_kSoundKey) == false || PlayerPrefs.GetInt(m_kSoundKey) == 1;
			applySound();
		}

		public void ToggleSound()
		{
			m_soundEnable = !m_soundEnable;
			PlayerPrefs.SetInt(m_kSoundKey, m_soundEnable ? 1 : 0);
			applySound();
		}

		private void applySound()
		{
			AudioListener.volume = m_soundEnable ? 1 : 0;
		}
	}
}
