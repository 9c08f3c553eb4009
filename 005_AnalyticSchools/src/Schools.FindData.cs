/*
 * Holds one set of search criteria as flat field values plus named lists of detail records, and
 * converts them to and from MsgData or readable text. Flat values live in a StringDictionary, and
 * detail data lives in a case-insensitive map from a section name to a list of field dictionaries.
 * MsgEncode writes "MainMap" and "DetailMap" entries and filters every value through
 * MakeFindCharsOnly. MsgDecode clears the object and rebuilds both stores from that same shape.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Analytic.Engine;

namespace Analytic.Schools {
	public class FindData : IMsgEncodable {
		/// <summary>
		/// StringDictionary treats keys case-insensitively and stores them in lower case, so
		/// enumeration yields lower-case keys.
		/// </summary>
		private StringDictionary _dictionary = new StringDictionary();
		private Dictionary<string, List<Dictionary<string, string>>> _detailDictionary = new Dictionary<string, List<Dictionary<string, string>>>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Reading a missing key returns an empty string instead of throwing, and assigning null
		/// stores an empty string, so stored values are never null.
		/// </summary>
		public string this[string key] {
			get {
				if (!_dictionary.ContainsKey(key)) {
					return "";
				}
				return _dictionary[key];
			}
			set {
				if (value == null) {
					value = "";
				}
				_dictionary[key] = value;
			}
		}
		public IEnumerable<string> Keys {
			get {
				return _dictionary.Keys.Cast<string>();
			}
		}

		public FindData() {
			Clear();
		}
		public virtual void Clear() {
			_dictionary.Clear();
			_detailDictionary.Clear();
		}
		public override string ToString() {
			string result = "";
			foreach (System.Collections.DictionaryEntry entry in _dictionary) {
				string key = (string)entry.Key;
				string value = (string)entry.Value;

				// Keys come back lower-cased from the StringDictionary, so these two fields are
				// left out of the text however they were cased when set.
				if (key == "posnassignmentheadersearch" || key == "jobprimaryjob") {
					continue;
				}

				if (value != "") {
					result += key.ToUpper() + ": " + value + "\r\n";
				}
			}

			foreach (KeyValuePair<string, List<Dictionary<string, string>>> pair in _detailDictionary) {
				if (HasNonEmptyData(pair.Value)) {
					result += pair.Key.ToUpper() + ":\r\n";
					int detailCount = 1;

					foreach (Dictionary<string, string> detailEntry in pair.Value) {
						// Item headings appear only when a section holds more than one record; two
						// records produce "   ITEM 1:" and "   ITEM 2:", each followed by its
						// non-empty fields.
						if (pair.Value.Count > 1) {
							result += string.Format("   ITEM {0}:\r\n", detailCount);
						}

						foreach (KeyValuePair<string, string> detailPair in detailEntry) {
							if (detailPair.Value != "") {
								result += "      " + detailPair.Key.ToUpper() + ": " + detailPair.Value + "\r\n";
							}
						}

						detailCount++;
					}
				}
			}


			return result;
		}
		/// <summary>
		/// Returns true as soon as any field in any record has a non-empty value, so sections with
		/// no records or only empty values are left out of ToString.
		/// </summary>
		private bool HasNonEmptyData(List<Dictionary<string, string>> detailData) {
			foreach (Dictionary<string, string> detailEntry in detailData) {
				foreach (KeyValuePair<string, string> detailPair in detailEntry) {
					if (detailPair.Value.Length > 0) {
						return true;
					}
				}
			}
			return false;
		}

		public MsgData MsgEncode() {
			MsgDataMap encoded = new MsgDataMap();

			MsgDataMap mainMap = new MsgDataMap();
			foreach (System.Collections.DictionaryEntry entry in _dictionary) {
				mainMap.PutValue((string)entry.Key, ((string)entry.Value).MakeFindCharsOnly());
			}
			encoded.PutItem("MainMap", mainMap);


			MsgDataMap mainDetailMap = new MsgDataMap();
			foreach (KeyValuePair<string, List<Dictionary<string, string>>> pair in _detailDictionary) {
				MsgDataArray detailArray = new MsgDataArray();
				foreach (Dictionary<string, string> detailEntry in pair.Value) {
					MsgDataMap detailMap = new MsgDataMap();
					foreach (KeyValuePair<string, string> detailPair in detailEntry) {
						detailMap.PutValue(detailPair.Key, detailPair.Value.MakeFindCharsOnly());
					}
					detailArray.AddItem(detailMap);
				}
				mainDetailMap.PutItem(pair.Key, detailArray);
			}

			encoded.PutItem("DetailMap", mainDetailMap);

			return encoded;
		}
		/// <summary>
		/// Clear runs first, so the previous contents are lost even if decoding then throws. Every
		/// value must be a MsgDataScalar and every detail entry an array of maps, or a cast fails.
		/// </summary>
		public void MsgDecode(MsgData data) {
			Clear();

			MsgDataMap encoded = data as MsgDataMap;
			if (encoded == null) {
				throw new MsgDataTypeException(GetType().Name);
			}

			//Main elements
			MsgDataMap mainMap = encoded.GetMap("MainMap");
			if (mainMap != null) {
				foreach (KeyValuePair<string, MsgData> pair in mainMap) {
					this[pair.Key] = ((MsgDataScalar)pair.Value).Data;
				}
			}

			//Detail elements
			MsgDataMap mainDetailMap = encoded.GetMap("DetailMap");
			if (mainDetailMap != null) {
				foreach (KeyValuePair<string, MsgData> outerPair in mainDetailMap) {
					string outer = outerPair.Key;
					MsgDataArray detailArray = (MsgDataArray)outerPair.Value;
					List<Dictionary<string, string>> dictList = new List<Dictionary<string, string>>();

					foreach (MsgDataMap detailMap in detailArray.Cast<MsgDataMap>()) {
						var detailDictionary = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

						foreach (KeyValuePair<string, MsgData> innerPair in detailMap) {
							string key = innerPair.Key;
							string value = ((MsgDataScalar)innerPair.Value).Data;
							detailDictionary[key] = value;
						}

						dictList.Add(detailDictionary);
					}

					_detailDictionary[outer] = dictList;
				}
			}
		}

		/// <summary>
		/// For an unknown key this creates and stores an empty list, so even a read adds the
		/// section. It returns the stored list itself, which lets callers add or change records in
		/// place.
		/// </summary>
		public List<Dictionary<string, string>> GetDetailData(string key) {
			if (!_detailDictionary.ContainsKey(key)) {
				_detailDictionary[key] = new List<Dictionary<string, string>>();
			}

			return _detailDictionary[key];
		}

		public int GetDetailCount(string key) {
			return GetDetailData(key).Count;
		}
	}
}
