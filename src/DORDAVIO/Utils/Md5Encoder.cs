/*
 * Returns the MD5 digest of UTF-8 text as 32 lowercase hex characters, optionally after prefixing
 * a salt and an underscore. The salt comes either from setSalt, which keeps it on the shared
 * instance, or from the call itself; the integer overloads hash the number's decimal text.
 */
using UnityEngine;
using System.Security.Cryptography;
using System;

namespace DORDAVIO.Utils {
	public class Md5Encoder {
		private static Md5Encoder _instance = null;
		public static Md5Encoder Instance {
			get {
				_instance = (_instance == null)?new Md5Encoder():_instance;
				return _instance;
			}
		}

		private string _salt = string.Empty;

		public void setSalt(string salt) {
			this._salt = salt;
		}

		public string Encode(string src){
			// A null or empty salt adds nothing; salt "s" turns "abc" into "s_abc" before hashing.
			if (this._salt != string.Empty && this._salt != null) {
				src = _salt + "_" +  src;
			}

			System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
			byte[] bytes = ue.GetBytes(src);
			MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
			byte[] hashBytes = md5.ComputeHash(bytes);

			string hashString = string.Empty;
			for (int i = 0; i < hashBytes.Length; i++)
			{
				// Each byte becomes two hex digits, so the 16-byte digest gives 32 characters.
				hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
			}
			return hashString.PadLeft(32, '0');
		}

		public string Encode(string src, string salt) {
			// This overload ignores any salt stored through setSalt.
			if (salt != string.Empty && salt != null) {
				src = salt + "_" + src;
			}

			System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
			byte[] bytes = ue.GetBytes(src);
			MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
			byte[] hashBytes = md5.ComputeHash(bytes);

			string hashString = string.Empty;
			for (int i = 0; i < hashBytes.Length; i++)
			{
				hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
			}
			return hashString.PadLeft(32, '0');
		}

		public string Encode(int src){
			return Encode(string.Empty + src);
		}

		public string Encode(int src, string salt) {
			return Encode(string.Empty + src, salt);
		}
	}
}
