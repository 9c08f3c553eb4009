/*
 * Backs a dialog that gathers a list of files from repeated open-file prompts. The constructor
 * wires AddCommand to Add and RemoveCommand to Remove. Add requires OpenFileService and Options to
 * be assigned first. It forces multi-select on the options, runs the service, and appends only
 * files whose paths are not already listed. Remove drops a file by its ID. No property is
 * validated, so the dialog reports no errors.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Analytic.Engine;
using Analytic.Engine.Wpf;
using CommunityToolkit.Mvvm.Input;

namespace Analytic.Schools.Wpf
{
	class MultiFileOpenViewModel
		:
		ValidatingDialogViewModel
	{
		public ObservableCollection<FileDescriptor> Files
		{
			get => _files;
			set
			{
				if( Equals( _files, value ) )
					return;
				_files = value;
				OnPropertyChanged( nameof( Files ) );
			}
		}
		ObservableCollection<FileDescriptor> _files = new();
		public string Title
		{
			get => _title;
			set
			{
				if( String.Equals( _title, value, StringComparison.Ordinal ) )
					return;
				_title = value;
				OnPropertyChanged( nameof( Title ) );
			}
		}
		string _title = "";
		public string Message
		{
			get => _message;
			set
			{
				if( String.Equals( _message, value, StringComparison.Ordinal ) )
					return;
				_message = value;
				OnPropertyChanged( nameof( Message ) );
			}
		}
		string _message = "";
		public Analytic.Engine.Wpf.IOpenFileService OpenFileService
		{
			get => _openFileService;
			set
			{
				if( Equals( _openFileService, value ) )
					return;
				_openFileService = value;
				OnPropertyChanged( nameof( OpenFileService ) );
			}
		}
		Analytic.Engine.Wpf.IOpenFileService _openFileService;
		public SelectFileOptions Options
		{
			get => _options;
			set
			{
				if( Equals( _options, value ) )
					return;
				_options = value;
				OnPropertyChanged( nameof( Options ) );
			}
		}
		SelectFileOptions _options;
		public RelayCommand AddCommand
		{
			get => _addCommand;
			set
			{
				if( Equals( _addCommand, value ) )
					return;
				_addCommand = value;
				OnPropertyChanged( nameof( AddCommand ) );
			}
		}
		RelayCommand _addCommand;
		public async void Add()
		{
			if( OpenFileService == null )
				throw new InvalidOperationException( $"{nameof( MultiFileOpenViewModel )}.{nameof( OpenFileService )} not set" );
			if( Options == null )
				throw new InvalidOperationException( $"{nameof( MultiFileOpenViewModel )}.{nameof( Options )} not set" );
			// Options is changed in place, so MultiSelect stays true on the object that was
			// assigned.
			Options.MultiSelect = true;
			var files = await OpenFileService.Run( Options );
			// A null result means nothing was picked, and the current list is left as it is.
			if( files == null )
				return;
			// Paths are compared with EqualsNoCase, so "C:\A.txt" and "c:\a.txt" count as one and
			// the copy already listed is kept. Files grows inside the loop, so a repeat within the
			// same batch is also skipped.
			foreach( var file in files )
				if( !Files.Any( x => x.FilePath.EqualsNoCase( file.FilePath ) ) )
					Files.Add( file );
		}
		public RelayCommand<string> RemoveCommand
		{
			get => _removeCommand;
			set
			{
				if( Equals( _removeCommand, value ) )
					return;
				_removeCommand = value;
				OnPropertyChanged( nameof( RemoveCommand ) );
			}
		}
		RelayCommand<string> _removeCommand;
		/// <summary>
		/// An unknown or null id does nothing. Only the first file with a matching ID is removed.
		/// </summary>
		public void Remove( string id )
		{
			var file = Files.FirstOrDefault( x => x.ID == id );
			if( file == null )
				return;
			Files.Remove( file );
		}

		protected override string[] ValidatingProperties => Array.Empty<string>();
		protected override string GetValidationError( string name ) => null;

		public MultiFileOpenViewModel() : base()
		{
			AddCommand = new RelayCommand( Add );
			RemoveCommand = new RelayCommand<string>( Remove );
		}
	}
}
