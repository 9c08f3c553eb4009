using System;
using System.Collections.Generic;
using System.Linq;

namespace Analytic.Schools {
	public static class FolderManagerTools {
		public static IEnumerable<T> TopologicalSort<T>(IEnumerable<T> folders) where T : IFolder {

			//Find out the levels for each left most parent folder.
			//
			//Folder        Level
			//------        -----
			//Farm A        0
			//Task Sheets   0
			//
			//
			Dictionary<T, int> folderLevels = folders.Where(x => x.ParentID == null).ToDictionary(x => x, x => 0);

			//All child folders to be enumerated later.
			T[] remainingFolders = folders.Where(x => x.ParentID != null).ToArray();

			//The level the folder will reside in
			int curLevel = 1;

			//The previous number of folders added
			int addCount = -1;

			//While there are folders to add, extract children from the original collection and set the appropriate 
			//level for those children
			//
			//Sample ex. for previous comment
			//------------------------------
			//Folder            Level
			//------            -----
			//Farm A            0
			//Task Sheets       0
			//Challenge Series  1
			//
			while (addCount != 0) {
				var nextLevelFolders = remainingFolders.Where(remainingFolder =>
					folderLevels.Any(x =>
						x.Key.ID == remainingFolder.ParentID)).ToList();

				addCount = nextLevelFolders.Count();

				foreach (var folderToAdd in nextLevelFolders) {
					folderLevels[folderToAdd] = curLevel;
				}

				remainingFolders = remainingFolders.Except(nextLevelFolders).ToArray();
				curLevel++;
			}

			//Sort through the collection sorting the folder at a level before folders underneath it.
			return folderLevels.Select(x => new { Key = x.Key, Value = x.Value }).OrderBy(x => x.Value).Select(x => x.Key);
		}
		public static string GetNodeFullPath(IFolder folder, IEnumerable<IFolder> allFolders) {
			if (folder == null) {
				return "";
			}

			var nextUpNode = allFolders.FirstOrDefault(x => x.ID == folder.ParentID);
			if (nextUpNode == null) {
				return folder.Name;
			}
			return GetNodeFullPath(nextUpNode, allFolders) + "|" + folder.Name;
		}
	}
}
