/*
 * Base for dialog view models. OkCommand runs OnOk, which validates, awaits the OnOkClicked hook,
 * sets WasOkClicked and then raises CloseRequested; CancelCommand only raises CloseRequested.
 * Whoever closes the window can read WasOkClicked to tell the two apart, since cancelling leaves
 * it false.
 */
using System;
using System.Threading.Tasks;
using Analytic.Engine.Wpf;
using CommunityToolkit.Mvvm.Input;

namespace Analytic.Schools.Wpf
{
	public abstract class ValidatingDialogViewModel : ValidatingObservableObject
	{
		public event EventHandler CloseRequested;

		private bool _wasOkClicked;
		public bool WasOkClicked
		{
			get => _wasOkClicked;
			set
			{
				if (_wasOkClicked == value)
					return;
				_wasOkClicked = value;
				OnPropertyChanged(nameof(WasOkClicked));
			}
		}

		private RelayCommand _okCommand;
		public RelayCommand OkCommand
		{
			get => _okCommand;
			set
			{
				if (Equals(_okCommand, value))
					return;
				_okCommand = value;
				OnPropertyChanged(nameof(OkCommand));
			}
		}

		/// <summary>
		/// Either check can stop the sequence: a failed Validate or a false OnOkClicked leaves the
		/// dialog open and WasOkClicked unchanged.
		/// </summary>
		public async void OnOk()
		{
			if (!Validate())
				return;

			if (!await OnOkClicked())
				return;

			WasOkClicked = true;

			CloseDialog();
		}

		private RelayCommand _cancelCommand;
		public RelayCommand CancelCommand
		{
			get => _cancelCommand;
			set
			{
				if (Equals(_cancelCommand, value))
					return;
				_cancelCommand = value;
				OnPropertyChanged(nameof(CancelCommand));
			}
		}

		public void OnCancel() => CloseDialog();

		public ValidatingDialogViewModel()
		{
			OkCommand     = new RelayCommand(OnOk);
			CancelCommand = new RelayCommand(OnCancel);
		}

		protected virtual Task<bool> OnOkClicked() => Task.FromResult(true);

		/// <summary>
		/// Turns IsValidating on before reading IsValid. When the result is invalid, it re-raises
		/// PropertyChanged for every name in ValidatingProperties so bound fields re-read their
		/// errors.
		/// </summary>
		protected virtual bool Validate()
		{
			IsValidating = true;

			var isValid = IsValid;

			if (!isValid)
			{
				foreach(var property in ValidatingProperties)
					OnPropertyChanged(property);
			}

			return isValid;
		}

		protected virtual void CloseDialog() => CloseRequested?.Invoke(this, new EventArgs());
	}
}
