/*
 * Saves and loads values through EncryptedPlayerPrefs, where every value is kept as a string. Save
 * and Load pick their format from typeof(T), so a key must be read with the same T it was written
 * with. int, float, bool and string are written with ToString. Arrays of these types are joined
 * with a separator, and any other type is binary-serialized and Base64-encoded.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Text.RegularExpressions;

public class Prefs
{
	/// <summary>
	/// Joins array elements when saving; Load splits on it with Regex.Split, and it has no regex
	/// metacharacters, so it matches literally.
	/// </summary>
	private const string split = "#spl#";
	public static void Save<T> (string name, T instance)
	{
		if (typeof(T).Equals (typeof(int))) {
			string StringData = instance.ToString ();
			EncryptedPlayerPrefs.SetString (name, StringData);
		} else if (typeof(T).Equals (typeof(int[]))) {		//array
			int[] intArray = (int[])(object)instance;
			System.Text.StringBuilder builder = new System.Text.StringBuilder ();
			for (int i = 0; i < intArray.Length; i++) {
				if (i > 0)
					builder.Append (split);
				builder.Append (intArray [i].ToString ());
			}
			string StringData = builder.ToString ();
			EncryptedPlayerPrefs.SetString (name, StringData);
		} else if (typeof(T).Equals (typeof(float))) {
			// Parses the float's text and then writes it back as text.
			float floatValue = float.Parse (instance.ToString ());
			EncryptedPlayerPrefs.SetString (name, floatValue.ToString ());
		} else if (typeof(T).Equals (typeof(string))) {
			string StringData = instance.ToString ();
			EncryptedPlayerPrefs.SetString (name, StringData);
		} else if (typeof(T).Equals (typeof(string[]))) {
			string[] stringArray = (string[])(object)instance;
			System.Text.StringBuilder builder = new System.Text.StringBuilder ();
			for (int i = 0; i < stringArray.Length; i++) {
				if (i > 0)
					builder.Append (split);
				builder.Append (stringArray [i]);
			}
			string StringData = builder.ToString ();
			EncryptedPlayerPrefs.SetString (name, StringData);
		} else if (typeof(T).Equals (typeof(bool))) {
			// bool.ToString writes "True" or "False", which bool.Parse reads back.
			string StringData = instance.ToString ();			
			EncryptedPlayerPrefs.SetString (name, StringData); 
		} else if (typeof(T).Equals (typeof(bool[]))) {
			bool[] values = (bool[])(object)instance;
			System.Text.StringBuilder builder = new System.Text.StringBuilder ();
			for (int i = 0; i < values.Length; i++) {
				if (i > 0)
					builder.Append (split);
				builder.Append (values [i].ToString ());
			}
			string StringData = builder.ToString ();
			EncryptedPlayerPrefs.SetString (name, StringData);
		} else {
			// The fallback type must be marked serializable, or BinaryFormatter.Serialize throws.
			using (MemoryStream memoryStream = new MemoryStream()) {
				new BinaryFormatter ().Serialize (memoryStream, instance);
				EncryptedPlayerPrefs.SetString (name, System.Convert.ToBase64String (memoryStream.ToArray ()));
			}
		}

	}

	public static T Load<T> (string name)
	{
		// A missing key gives default(T): 0, false, or null for arrays, strings and objects.
		if (!EncryptedPlayerPrefs.HasKey (name)) {
			return default(T);
		}

		if (typeof(T).Equals (typeof(int))) {
			string loadValue = EncryptedPlayerPrefs.GetString (name);
			return (T)(object)int.Parse (loadValue);
		} else if (typeof(T).Equals (typeof(int[]))) {
			string loadValue = EncryptedPlayerPrefs.GetString (name);
			// An empty array is stored as an empty string.
			string[] values = loadValue == string.Empty ? new string[0] : Regex.Split (loadValue, split);

			// int.Parse throws FormatException on an element that is not numeric.
			int[] intValues = new int[values.Length];
			for (int i = 0; i < values.Length; i++) {
				intValues [i] = int.Parse (values [i]);
			}
			return (T)(object)intValues;
		} else if (typeof(T).Equals (typeof(float))) {
			string loadValue = EncryptedPlayerPrefs.GetString (name);
			return (T)(object)float.Parse (loadValue);
		} else if (typeof(T).Equals (typeof(string))) {
			return (T)(object)EncryptedPlayerPrefs.GetString (name);
		} else if (typeof(T).Equals (typeof(string[]))) {
			string loadValue = EncryptedPlayerPrefs.GetString (name);
			// Unlike the int[] and bool[] branches, this one does not check for the empty string
			// before splitting.
			string[] values = Regex.Split (loadValue, split);
			return (T)(object)values;
		} else if (typeof(T).Equals (typeof(bool))) {
			string loadValue = EncryptedPlayerPrefs.GetString (name);
			return (T)(object)bool.Parse (loadValue);
		} else if (typeof(T).Equals (typeof(bool[]))) {
			string loadValue = EncryptedPlayerPrefs.GetString (name);
			// An empty array is stored as an empty string.
			string[] values = loadValue == string.Empty ? new string[0] : Regex.Split (loadValue, split);

			bool[] boolValues = new bool[values.Length];
			for (int i = 0; i < values.Length; i++) {
				boolValues [i] = bool.Parse (values [i]);
			}
			return (T)(object)boolValues;
		} else {
			// Reverses the Base64 and binary encoding; the cast throws if the stored object is not
			// a T.
			byte[] b = System.Convert.FromBase64String (EncryptedPlayerPrefs.GetString (name));
			using (MemoryStream memoryStream = new MemoryStream (b)) {
				object instance = new BinaryFormatter ().Deserialize (memoryStream);
				return (T)instance;
			}
		}
	}

	/// <summary>
	/// Forwards to EncryptedPlayerPrefs; it adds no behavior of its own.
	/// </summary>
	public static void DeleteKey (string _key)
	{
		EncryptedPlayerPrefs.DeleteKey (_key);
	}

	public static bool HasKey (string _key)
	{
		return EncryptedPlayerPrefs.HasKey (_key);
	}

}
