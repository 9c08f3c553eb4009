/*
 * Keeps an ordered list of FindData objects, encodes them as a "FindArray" of their own encodings,
 * and decodes each entry back into a new FindData. A new collection starts with one empty find,
 * while Clear and MsgDecode can leave it with none.
 */
using System.Collections.Generic;
using Analytic.Engine;

namespace Analytic.Schools {
	public class FindDataCollection : IMsgEncodable {
		private List<FindData> _finds = new List<FindData>();

		public FindData this[int index] {
			get {
				return _finds[index];
			}
		}
		public int Count {
			get {
				return _finds.Count;
			}
		}
		public FindDataCollection() {
			Clear();
			FindData found = new FindData();
			_finds.Add(found);
		}
		public virtual void Clear() {
			_finds.Clear();
		}

		public MsgData MsgEncode() {
			MsgDataMap encoded = new MsgDataMap();

			MsgDataArray findData = new MsgDataArray();
			foreach (FindData find in _finds) {
				findData.AddItem(find.MsgEncode());
			}

			encoded.PutItem("FindArray", findData);

			return encoded;
		}
		/// <summary>
		/// If the map has no "FindArray", the collection ends up empty rather than holding the
		/// single find the constructor adds.
		/// </summary>
		public void MsgDecode(MsgData data) {
			Clear();

			MsgDataMap encoded = data as MsgDataMap;
			if (encoded == null) {
				throw new MsgDataTypeException(GetType().Name);
			}

			MsgDataArray findData = encoded.GetArray("FindArray");

			if (findData != null) {
				foreach (MsgData findEntry in findData) {
					var fd = new FindData();
					fd.MsgDecode(findEntry);
					_finds.Add(fd);
				}
			}
		}
		public FindData AddFind() {
			FindData nextFind = new FindData();
			_finds.Add(nextFind);
			return nextFind;
		}

        /// <summary>
        /// Adds the specified find to the collection.
        /// </summary>
		public void AddFind(FindData findData) {
			_finds.Add(findData);
		}

        /// <summary>
        /// Removes the specified find from the collection.
        /// </summary>
		public void DeleteFind(int index) {
			_finds.RemoveAt(index);
		}
		
		/// <summary>
		/// With several finds, each block is headed "Find 1:", "Find 2:" and so on, and blocks are
		/// separated by a blank line; a single find is printed without a heading.
		/// </summary>
		public override string ToString() {
			string result = "";

			int findCount = 0;
			foreach (FindData find in _finds) {
				if (_finds.Count > 1) {
					if (findCount > 0) {
						result += "\r\n";
					}
					result += string.Format("Find {0}:\r\n", findCount + 1);
				}

				result += find.ToString();

				findCount++;
			}

			return result;
		}
	}
}
