using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Analytic.Engine;
using CommunityToolkit.Mvvm.Messaging;

namespace Analytic.Schools.Wpf
{
	/// <summary>
	/// View model used by <see cref="AddFolderWindow"/> to add a folder
	/// </summary>
	internal class AddFolderViewModel : ValidatingDialogViewModel
	{
		#region Private vars

		private string? _name = "";
		private int? _parentID;
		private ObservableCollection<IFolder> _folders = new ObservableCollection<IFolder>();
		private bool _isSubFolder;
		private IFolder? _selectedFolder;

		#endregion
		#region Public properties

		/// <summary>
		/// The name of the folder to create
		/// </summary>
		public string? Name
		{
			get => _name;
			set
			{
				if (string.Equals(_name, value, StringComparison.Ordinal)) return;
				_name = value;
				OnPropertyChanged(nameof(Name));
			}
		}

		/// <summary>
		/// The parent folder for the folder to be created
		/// </summary>
		public int? ParentID
		{
			get => _parentID;
			set
			{
				if (Equals(_parentID, value)) return;
				_parentID = value;
				OnPropertyChanged(nameof(ParentID));
			}
		}

		/// <summary>
		/// The selected parent folder
		/// </summary>
		public IFolder? SelectedFolder
		{
			get => _selectedFolder;
			set
			{
				if (Equals(_selectedFolder, value)) return;
				_selectedFolder = value;
				OnPropertyChanged(nameof(SelectedFolder));

				if (value != null) IsSubFolder = true;
			}
		}

		/// <summary>
		/// The folders to select a parent from (used when <see cref="IsSubFolder"/> is set)
		/// </summary>
		public ObservableCollection<IFolder> Folders
		{
			get => _folders;
			set
			{
				if (Equals(_folders, value)) return;
				_folders = value;
				OnPropertyChanged(nameof(Folders));
			}
		}

		/// <summary>
		/// Whether this is a subfolder (a 'child' of another folder)
		/// </summary>
		public bool IsSubFolder
		{
			get => _isSubFolder;
			set
			{
				if (_isSubFolder == value) return;
				_isSubFolder = value;
				OnPropertyChanged(nameof(IsSubFolder));
			}
		}
		#endregion

		#region Commands

		protected override Task<bool> OnOkClicked()
		{
			ParentID = !IsSubFolder ? null : SelectedFolder?.ID;
			return Task.FromResult(true);
		}

		#endregion

		#region Validation methods

		private static readonly string[] ValidatingPropertyNames = new[] { nameof(Name), nameof(SelectedFolder) };
		protected override string[] ValidatingProperties => ValidatingPropertyNames;

		protected override string? GetValidationError(string property)
		{
			switch (property)
			{
				case nameof(Name):
					Name = Name.MakeStandardIdentifierCharsOnly();
					if (Name.NullIfEmpty() == null) return "The folder name cannot be blank";
					var parentID = !IsSubFolder ? null : (int?)(SelectedFolder?.ID ?? -1);
					if(Folders.Where(x => x.ParentID == parentID).Any(x => x.Name.EqualsNoCase(Name))) return "There is already a folder with the same name";
					break;
				case nameof(SelectedFolder):
					if (IsSubFolder && SelectedFolder == null) return "Subfolders must have a parent folder selected";
					break;
			}

			return null;
		}

		#endregion
	}
}
