/*
 * Holds one image's bytes for a viewer. The array starts empty and raises a notice only when a
 * different array is assigned.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Analytic.Schools.Wpf
{
	class ImageViewerViewModel
		:
		ObservableObject
	{
		public byte[] ImageBytes
		{
			get => _imageBytes;
			set
			{
				if( Equals( _imageBytes, value ) )
					return;
				_imageBytes = value;
				OnPropertyChanged( nameof( ImageBytes ) );
			}
		}
		byte[] _imageBytes = Array.Empty<byte>();
	}
}
