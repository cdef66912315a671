/*
 * User control that imports an image through an ImageManager, shows it at 64 pixels square, and
 * records whether the shown image came from a user import. In the click handler, a successful
 * import displays the buffer, a size error shows a localized message, and any other result does
 * nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using LocalizationLib;
using Localization = LocalizationLib.Localization;
using Client.Utils;

namespace Client
{
	public partial class ImageUploader : UserControl
	{
		private const int IMAGE_SIZE = 64;

		private ImageManager _iManager;

		/// <summary>
		/// Setting the buffer does not redraw the control; DisplayBuffer must be called afterward
		/// to show it.
		/// </summary>
		public byte[] Buffer
		{
			get
			{
				return _iManager.Buffer;
			}
			set
			{
				_iManager.Buffer = value;
			}
		}

		public bool ImageUploaded;
		
		public ImageUploader()
		{
			InitializeComponent();
			this.SetValue(LocalizedControl.ControlContentProperty, this.Content);

			// The $SIZE_IMAGE variable below is MaxSize in kilobytes by integer division, so a
			// MaxSize of 16384 gives 16.
			_iManager = new ImageManager(16384);

			//Ajout des variables pour la localisation
			Localization.SetStringVariable("$SIZE_IMAGE", "" + (_iManager.MaxSize / 1024));
		}
		
		public ImageManager GetImageManager()
		{
			return _iManager;
		}
		
		public void Clear()
		{
			ImageContainer.Children.Clear();
		}
		
		public void DisplayBuffer(bool uploadedImage)
		{
			// An empty buffer leaves the current image and ImageUploaded unchanged.
			if (_iManager.Buffer.Length > 0)
			{
				Image im = _iManager.GetImage(IMAGE_SIZE, IMAGE_SIZE, IMAGE_SIZE, IMAGE_SIZE);

				ImageContainer.Children.Clear();
				ImageContainer.Children.Add(im);

				ImageUploaded = uploadedImage;
			}
		}
		
		private void ButtonImport_Click(object sender, RoutedEventArgs e)
		{
			switch (_iManager.ImportImageFile())
			{
				case ImageManager.Loading.Successed:
					DisplayBuffer(true);
					break;

				case ImageManager.Loading.InvalidImageSize:
					FootUsPage.CurrentPage.ShowMessageBox("ERROR_SIZE_IMAGE", true);
					break;
			}
		}
	}
}
