/*
 * Reads CSV text assets from Resources/Data and sprites from Resources, and adds an array shuffle
 * extension. GetData parses the file again on every call, while GetDataWithLabel and GetSprite
 * cache results by name for the life of the app, so repeated lookups return the same objects.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public static class DataManager {
	
	// データファイル読み込み
	public static List<string[]> GetData(string filename) {
		TextAsset csvFile = Resources.Load ("Data/" + filename) as TextAsset;
		StringReader reader = new StringReader(csvFile.text);
		List<string[]> ret = new List<string[]>();
		while (reader.Peek () > -1) {
			string line = reader.ReadLine();
			// Fields are split on every comma with no quote handling.
			string[] data = line.Split(',');
			ret.Add(data);
		}
		return ret;
	}
	
	static Dictionary<string, List<Dictionary<string, string>>> _cache = new Dictionary<string, List<Dictionary<string, string>>>();
	
	// カラム付きデータファイル読み込み
	public static List<Dictionary<string, string>> GetDataWithLabel(string filename) {
		if(_cache.ContainsKey(filename)) {
			return _cache[filename];
		}
		TextAsset csvFile = Resources.Load ("Data/" + filename) as TextAsset;
		StringReader reader = new StringReader(csvFile.text);
		List<string> labels = new List<string>();
		List<Dictionary<string, string>> ret = new List<Dictionary<string, string>>();
		while (reader.Peek () > -1) {
			string line = reader.ReadLine();
			string[] data = line.Split(',');
			// The first line becomes the column labels, and each later line maps label to value,
			// with "|" turned into a newline; cells beyond the label count are dropped.
			if(labels.Count == 0) {
				foreach(string label in data) {
					labels.Add(label);
				}
			}
			else {
				Dictionary<string, string> dict = new Dictionary<string, string>();
				for(int i = 0 ; i < data.Length ; i++) {
					if(labels.Count<=i)break;
					dict[labels[i]] = data[i].Replace("|", "\n");
					// On a non-Japanese device a column such as name_en also overwrites name, so
					// callers can read the base key in either language; this only holds when the
					// _en column comes after the base one.
					if( Application.systemLanguage != SystemLanguage.Japanese ) {		// 英語でプレイの場合、日本語も英語で表示
						if( labels[i].LastIndexOf("_en")>=0 ) {
							dict[labels[i].Replace("_en",string.Empty)] = data[i].Replace("|", "\n");
						}
					}
				}
				ret.Add(dict);
			}
		}
		// Callers share the cached list, so changing a returned row changes it for later calls.
		_cache.Add(filename, ret);
		return ret;
	}
	
	static Dictionary<string, Sprite> _sprite_cache = new Dictionary<string, Sprite>();
	
	public static Sprite GetSprite(string fileName, string spriteName) {
		string key = fileName + "_" + spriteName;
		if(_sprite_cache.ContainsKey(key)) {
			return _sprite_cache[key];
		}
		Sprite[] sprites = Resources.LoadAll<Sprite>(fileName);
		// Array.Find returns null when no sprite has that name, and that null is cached too.
		Sprite ret = Array.Find<Sprite>(sprites, sprite => sprite.name.Equals(spriteName));
		
		_sprite_cache.Add(key, ret);
		return ret;
	}
	
	/// <summary>
	/// Shuffles a copy and leaves the input unchanged; for length 3, n drops to 2 and a[2] swaps
	/// with a random index from 0 to 2, then a[1] swaps with one from 0 to 1, and the loop stops at
	/// n = 1.
	/// </summary>
	public static T[] Shuffle<T> (this T[] array) {
		var length = array.Length;
		var rng = new System.Random();
		var a = new T[length];
		Array.Copy (array, a, length);
		for (var n = length; 1 < n;) {
			var k = rng.Next (--n + 1);
			var t = a [k];
			a [k] = a [n];
			a [n] = t;
		}
		return a;
	}
}
