/*
 * Defines two serializable data holders and a Captcha that picks random uppercase letters and
 * builds a XAML markup string to draw them. The first Captcha constructed fills a static
 * dictionary shared by every instance, parsing one .xaml file per letter plus a "line" file. Each
 * instance then draws its letters with a cryptographic generator and joins the matching letter
 * elements into a horizontal StackPanel inside a Grid, followed by the line element. Only XAML is
 * a DataMember, so the letters stay with the instance that checks the answer.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

namespace DataBaseLite.Handler {
	[Serializable]
	public class DataCharacterContainer {
		public Server.Sql.Object.SqlDictionaryFullManager DicFullManager;
	}
}

namespace DataBaseLite.Handler {
	[Serializable]
	public class SettingContainer {
		public bool LimitedMode;
		public string ShopPageAddress;
		public DateTime ServerTime;
		public Server.Sql.Object.SqlDictionaryPurchasePrice DicPrice;
	}
}

namespace DataBaseLite.Account {
	/// <summary>
	/// Captchaクラス
	/// </summary>
	[DataContract]
	public class Captcha {
		private static Dictionary<string, XDocument> letterDict = null;

		private static readonly Random lRandom = new Random();

		private const int defaultLenght = 4;

		// 英語大文字のみ使用可能
		private const String characters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

		private string letters = string.Empty;

		private string xaml = string.Empty;

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		public Captcha() : this(defaultLenght) { }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="length"></param>
		public Captcha(int length) {
			// Loaded only on the first construction; if any letter file is missing or not valid
			// XML, that constructor throws.
			if (letterDict == null)
				letterDict = this.LoadLetterDict();
			// Letters must be set before the markup is built, because GetXAML(dict) reads
			// this.letters.
			this.letters = this.GetRandomLetters(length);
			this.xaml = GetXAML(letterDict);
		}

		/// <summary>
		/// キャプチャの妥当性をテストします。
		/// </summary>
		/// <remarks>テストは大文字と小文字を区別しません</remarks>
		/// <param name="captchaValidation"></param>
		/// <returns>一致する場合は true。それ以外の場合は false。</returns>
		public bool IsValidCaptcha(string captchaValidation) {
			// Both sides are lowercased, so "abcd" matches "ABCD"; a null argument throws
			// NullReferenceException.
			if (Letters.ToLowerInvariant() != captchaValidation.ToLowerInvariant())
				return false;
			return true;
		}

		/// <summary>
		/// XAMLを指定した辞書から取得する。
		/// </summary>
		/// <param name="dict"></param>
		/// <returns></returns>
		private String GetXAML(Dictionary<string, XDocument> dict) {
			StringBuilder builder = new StringBuilder();

			builder.Append("<Grid xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\">");
			builder.Append("<StackPanel Orientation=\"Horizontal\">");
			try {
				foreach (char item in this.letters) {
					// Every letter comes from characters, and LoadLetterDict adds a key for each
					// of them, so this lookup finds an entry.
					XDocument doc = dict[item.ToString()];
					// Only the root element is appended, without formatting, so it can be nested
					// inside the StackPanel markup.
					builder.Append(doc.Root.ToString(SaveOptions.DisableFormatting));
				}
				builder.Append("</StackPanel>");
				// The line is drawn across the letters.
				XDocument line = dict["line"];
				builder.Append(line.Root.ToString(SaveOptions.DisableFormatting));
				builder.Append("</Grid>");
				return builder.ToString();
			} catch (Exception ex) {
				throw ex;
			}
		}

		/// <summary>
		/// スキューを追加する
		/// </summary>
		/// <param name="uielement"></param>
		private static void CreateTransform(System.Windows.UIElement uielement) {
			RotateTransform myRotateTransform = new RotateTransform();
			myRotateTransform.Angle = lRandom.Next(-15, 15);
			uielement.SetValue(
				UIElement.RenderTransformProperty,
				myRotateTransform);

			SkewTransform mySkewTransform = new SkewTransform();
			mySkewTransform.AngleX = lRandom.Next(-15, 15);
			mySkewTransform.AngleY = lRandom.Next(-15, 15);
			uielement.SetValue(
				UIElement.RenderTransformProperty,
				mySkewTransform);
		}

		/// <summary>
		/// 文字
		/// </summary>
		public string Letters { get { return letters; } }

		/// <summary>
		/// XAML
		/// </summary>
		[DataMember]
		public string XAML {
			get { return this.xaml; }
			set { this.xaml = value; }
		}

		/// <summary>
		/// ランダムな文字を取得する
		/// </summary>
		/// <param name="length"></param>
		/// <returns></returns>
		private string GetRandomLetters(int length) {
			var str = new StringBuilder(length);
			using (var rng = RandomNumberGenerator.Create()) {
				byte[] buffer = new byte[4];
				for (int i = 0; i < length; ++i) {
					rng.GetBytes(buffer);
					// The four random bytes become an unsigned integer reduced modulo 26; for
					// example, 30 gives index 4, which is 'E'.
					int index = (int)(BitConverter.ToUInt32(buffer, 0) % (uint)characters.Length);
					str.Append(characters, index, 1);
				}
			}
			return str.ToString();
		}

		private Dictionary<string, XDocument> LoadLetterDict() {
			var dict = new Dictionary<string, XDocument>();
			// Keys are single uppercase letters; the extra "line" key is added after them.
			foreach (char letter in characters)
				dict.Add(letter.ToString(), GetXAML(letter.ToString()));
			dict.Add("line", GetXAML("line"));
			return dict;
		}

		/// <summary>
		/// XAMLを指定した文字から取得する。
		/// </summary>
		/// <param name="letter"></param>
		/// <returns></returns>
		private static XDocument GetXAML(string letter) {
			// Plain concatenation, so RootDirectory must end with a separator: "C:/app/" gives
			// "C:/app/Account/letters/A.xaml".
			string path = ConfigurationManager.AppSettings.Get("RootDirectory") + "Account/letters/" + letter.ToString() + ".xaml";
			FileStream fs = null;
			StreamReader reader = null;
			StringReader sr = null;
			try {
				fs = File.Open(path, FileMode.Open, FileAccess.Read);
				reader = new StreamReader(fs);
				XDocument doc = XDocument.Parse(reader.ReadToEnd());
				return doc;
			} catch (Exception e) {
				throw e;
			} finally {
				if (sr != null)
					sr.Close();
				// Closing the StreamReader also closes its FileStream, so the stream is closed
				// directly only when the reader was never created.
				if (reader != null)
					reader.Close();
				else if (fs != null)
					fs.Close();
			}
		}
	}
}
