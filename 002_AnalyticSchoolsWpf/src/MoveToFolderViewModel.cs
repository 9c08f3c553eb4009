/*
 * Backs a dialog where the user picks a target folder from the Folders list. The pick is bound to
 * SelectedFolder, and validation reports an error while it is null. When OK is clicked, the chosen
 * folder's ID is copied into FolderID.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Analytic.Engine.Wpf;

namespace Analytic.Schools.Wpf
{
    internal class MoveToFolderViewModel : ValidatingDialogViewModel
    {
        public int FolderID
        {
            get => _folderID;
            set
            {
                if( _folderID == value )
                    return;
                _folderID = value;
                OnPropertyChanged( nameof( FolderID ) );
            }
        }
        int _folderID;
        public ObservableCollection<IFolder> Folders
        {
            get => _folders;
            set
            {
                if( Equals( _folders, value ) )
                    return;
                _folders = value;
                OnPropertyChanged( nameof( Folders ) );
            }
        }
        ObservableCollection<IFolder> _folders = new();
        public IFolder SelectedFolder
        {
            get => _selectedFolder;
            set
            {
                if( Equals( _selectedFolder, value ) )
                    return;
                _selectedFolder = value;
                OnPropertyChanged( nameof( SelectedFolder ) );
            }
        }
        IFolder _selectedFolder;

        /// <summary>
        /// With no selection this returns false and leaves FolderID at its previous value, which is
        /// 0 if it was never set. Otherwise FolderID takes the selected folder's ID and the result
        /// is true.
        /// </summary>
        protected override Task<bool> OnOkClicked()
        {
            if( SelectedFolder == null )
                return Task.FromResult( false );
            FolderID = SelectedFolder.ID;
            return Task.FromResult( true );
        }

        protected override string[] ValidatingProperties => ValidatingPropertyNames;
        /// <summary>
        /// A single static array shared by all instances. SelectedFolder is the only property
        /// checked.
        /// </summary>
        static readonly string[] ValidatingPropertyNames = { nameof( SelectedFolder ) };
        protected override string GetValidationError( string property )
        {
            // Returns null for every other property, and for SelectedFolder once a folder is
            // chosen.
            if( property == nameof( SelectedFolder ) && SelectedFolder == null )
                return "You must select a folder";
            return null;
        }
    }
}
