/*
 * Turns a reference-type object into bytes with BinaryFormatter and back.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace PelbeLor.Library
{
	public static class BinaryUtil<T> where T : class
	{
		public static byte[] Serialize(T obj)
		{
			using(MemoryStream stream = new MemoryStream())
			{
				new BinaryFormatter().Serialize(stream, obj);
				return stream.ToArray();
			}
		}

		/// <summary>
		/// Gives null for bytes that don't deserialize to T.
		/// </summary>
		public static T Deserialize(byte[] bytes)
		{
			try
			{
				using(MemoryStream stream = new MemoryStream(bytes))
				{
					return new BinaryFormatter().Deserialize(stream) as T;
				}
			}
			catch(Exception)
			{
				// Every exception is caught, including the one a null byte array raises.
				return null;
			}
		}
	}
}
