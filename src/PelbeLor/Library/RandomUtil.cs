using System.Collections.Generic;

namespace PelbeLor.Library
{
	public static class RandomUtil<T>
	{
		/// <summary>
		/// Draws one key, each with probability weight / total of the weights.
		/// </summary>
		public static T GenerateProbResult(List<KeyValuePair<T, int>> list)
		{
			int total = 0;
			foreach(KeyValuePair<T, int> pair in list)
			{
				total += pair.Value;
			}

			int pick = UnityEngine.Random.Range(0, total);
			foreach(KeyValuePair<T, int> pair in list)
			{
				if(pick < pair.Value)
				{
					return pair.Key;
				}
				pick -= pair.Value;
			}
			return default(T);
		}
	}
}
