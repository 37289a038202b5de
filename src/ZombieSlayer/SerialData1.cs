using System;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Security.Cryptography;
using UnityEngine;

namespace ZombieSlayer
{
	/// <summary>
	/// Save store. Every save is one file under Application.persistentDataPath: the data as JSON
	/// (public fields), encrypted with AES. It is a component on the start-data object and also
	/// made with new, so it never touches its gameObject.
	/// </summary>
	public class SerialData1 : MonoBehaviour
	{
		/// <summary>
		/// Fixed file names of the saves; single item files get names from GetRandomFilename.
		/// </summary>
		[Serializable]
		public class SaveFileTable
		{
			public string basicData = "basic_data1";
			public string ownedWeapons = "owned_weapons1";
			public string equipedWeapons = "equiped_weapons1";
			public string ownedSoldiers = "owned_soldiers1";
			public string deployedSoldiers = "deployed_soldiers1";
			public string purchasedItems = "purchased_items1";
			public string donePhases = "done_phases1";
		}

		public SaveFileTable saveFileTable = new SaveFileTable();

		private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };

		// The key is made in code from a fixed text; each file has its own random IV before the data.
		private static readonly byte[] key = SHA256.HashData(Encoding.UTF8.GetBytes("ZombieSlayer.SerialData1.save"));

		private const string fileChars = "abcdefghijklmnopqrstuvwxyz0123456789";

		string GetPath(string file)
		{
			return Path.Combine(Application.persistentDataPath, file);
		}

		/// <summary>
		/// Reads a save back. A missing, unreadable or corrupt file gives null (default), which
		/// callers take as "no save yet".
		/// </summary>
		public T DecFile<T>(string file)
		{
			try
			{
				if(string.IsNullOrEmpty(file))
					return default(T);

				string path = GetPath(file);
				if(!File.Exists(path))
					return default(T);

				byte[] data = File.ReadAllBytes(path);
				if(data.Length <= 16)
					return default(T);

				byte[] iv = new byte[16];
				Array.Copy(data, iv, 16);
				byte[] cipher = new byte[data.Length - 16];
				Array.Copy(data, 16, cipher, 0, cipher.Length);

				byte[] plain;
				using(Aes aes = Aes.Create())
				{
					aes.Key = key;
					plain = aes.DecryptCbc(cipher, iv);
				}

				return JsonSerializer.Deserialize<T>(Encoding.UTF8.GetString(plain), jsonOptions);
			}
			catch(Exception e)
			{
				Debug.Log("SerialData1 - DecFile(" + file + ") : " + e.Message);
				return default(T);
			}
		}

		/// <summary>
		/// Writes data to the file, replacing what was there.
		/// </summary>
		public void EncFile(string file, object data)
		{
			string json = (data == null) ? "null" : JsonSerializer.Serialize(data, data.GetType(), jsonOptions);

			byte[] cipher;
			byte[] iv = RandomNumberGenerator.GetBytes(16);
			using(Aes aes = Aes.Create())
			{
				aes.Key = key;
				cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(json), iv);
			}

			byte[] bytes = new byte[iv.Length + cipher.Length];
			iv.CopyTo(bytes, 0);
			cipher.CopyTo(bytes, iv.Length);

			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllBytes(GetPath(file), bytes);
		}

		/// <summary>
		/// Removes the file; a file that is not there is no error.
		/// </summary>
		public void Delete(string file)
		{
			if(string.IsNullOrEmpty(file))
				return;

			string path = GetPath(file);
			if(File.Exists(path))
			{
				File.Delete(path);
			}
		}

		/// <summary>
		/// A new file name of len letters and digits that no file in the data folder has yet.
		/// </summary>
		public string GetRandomFilename(int len)
		{
			while(true)
			{
				StringBuilder sb = new StringBuilder(len);
				for(int i = 0; i < len; i++)
				{
					sb.Append(fileChars[RandomNumberGenerator.GetInt32(fileChars.Length)]);
				}

				string name = sb.ToString();
				if(!File.Exists(GetPath(name)))
					return name;
			}
		}
	}
}
