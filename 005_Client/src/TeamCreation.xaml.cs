/*
 * Drives a WPF form for creating or editing a team: name and city fields, stadium and latitude
 * combo boxes with localized help text, two colour swatches that recolour a uniform preview, and
 * an emblem image. The constructor resets the form to defaults and then renders the previews.
 * SetBaseTeam loads an existing FullTeam into the fields, and GetFullTeam reads them back into a
 * new FullTeam. The validate and confirm buttons both run CheckData first and raise their own
 * event only when it passes. Combo indexes are zero-based, while the stored stadium and latitude
 * values are one higher.
 */
using System;
using Client.ImageNS;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System.IO;
using System.IO.Compression;
using LocalizationLib;
using Localization = LocalizationLib.Localization;
using Server;
using Client.Utils;
using Client.SpriteAnimation;
using ShadowScheduler;
using DataBaseLite.Handler;

namespace Client
{
	public partial class TeamCreation : UserControl
	{
		/// <summary>
		/// Carries no data. Handlers identify the form through the sender, which is always this
		/// control.
		/// </summary>
		public class TeamCreationValidationEventArgs : EventArgs
		{
		}
		public delegate void TeamCreationValidationEventHandler(object sender, TeamCreationValidationEventArgs e);
		public event TeamCreationValidationEventHandler TeamCreationValidation;
		public class TeamInscriptionValidationEventArgs : EventArgs
		{
		}
		public delegate void TeamInscriptionValidationEventHandler(object sender, TeamInscriptionValidationEventArgs e);
		public event TeamInscriptionValidationEventHandler TeamInscriptionValidation;
		/// <summary>
		/// Indexed directly by the matching combo's SelectedIndex, so the order must follow the
		/// combo items. A fourth item would throw IndexOutOfRangeException.
		/// </summary>
		private string[] strHelpStadium = { "HELP_GRASS", "HELP_OPEN", "HELP_COVER" };
		private string[] strHelpLatitude = { "HELP_NORTH", "HELP_CENTER", "HELP_SOUTH" };
		
		public TeamCreation()
		{
			InitializeComponent();
			SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
			// The defaults must come first, because the recolouring methods cast the swatch
			// backgrounds to SolidColorBrush and read their colours.
			SetDefault();
			ChangeUniformColor();
            ChangeHelmetColor();
		}
		
		public void Show()
		{
			// Passing true plays any transition into the Loaded visual state instead of jumping to
			// it.
			VisualStateManager.GoToState(this, "Loaded", true);
		}

        private void OnStadiumCBSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
			int index = stadiumCB.SelectedIndex;
			// SelectedIndex is -1 when nothing is selected. In that case the help text is left
			// unchanged instead of indexing the array.
			if (index >= 0)
			{
				stadiumHelp.Text = Localization.FormatString(strHelpStadium[index]);
			}
        }

        private void OnLatitudeCBSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
			int index = latitudeCB.SelectedIndex;
			if (index >= 0)
			{
				latitudeHelp.Text = Localization.FormatString(strHelpLatitude[index]);
			}
        }

        /// <summary>
        /// Takes the picker's current colour for whichever button was clicked. Only the primary and
        /// secondary buttons also repaint their swatch, and both previews are then rebuilt from the
        /// swatches.
        /// </summary>
        private void ColorButtonClick(object sender, RoutedEventArgs e)
        {
            Color color = colorPicker.GetColor();
            Button b = sender as Button;
            b.Background = new SolidColorBrush(color);
            if (b == primaryColorButton)
            {
                primaryColor.Background = new SolidColorBrush(color);
            }
            if (b == secondaryColorButton)
            {
                secondaryColor.Background = new SolidColorBrush(color);
            }
            ChangeUniformColor();
            ChangeHelmetColor();
        }

        private void ChangeUniformColor()
        {
            // Throws InvalidCastException if a swatch background is anything other than a
            // SolidColorBrush.
            Color colorPrimary = ((SolidColorBrush)primaryColor.Background).Color;
            Color colorSecondary = ((SolidColorBrush)secondaryColor.Background).Color;

            using (typeof(TeamCreation).Assembly.GetManifestResourceStream("uniform.zip"))
            {
                Uri uri = new Uri("Client;component/Images/uniform.jpg", UriKind.Relative);
                StreamResourceInfo sri = Application.GetResourceStream(uri);
                Stream stream = sri.Stream;
                // The resource bytes are read as 4 bytes per pixel with no decoding, so 734 × 900
                // pixels need 2,642,400 bytes. The bytes are taken in the order alpha, red, green,
                // blue, matching the arguments of FromArgb.
                int width = 734;
                int height = 900;
                int nbBytes = width * height * 4;
                byte[] array = new byte[nbBytes];
                stream.Seek(0, SeekOrigin.Begin);
                stream.Read(array, 0, nbBytes);
                EditableImage image = new EditableImage(width, height);
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        // Row-major offset, for example x = 2, y = 1 gives (1 × 734 + 2) × 4 =
                        // 2944.
                        int index = (y * width + x) * 4;
                        Color color = Color.FromArgb(array[index], array[index + 1], array[index + 2], array[index + 3]);
                        // The helmet uses the same key values and adapt flag, so both previews are
                        // recoloured by one rule.
                        int keyR = 105, keyG = 135, keyB = 225, keyA = 255;
                        bool adapt = false;
                        Color newColor = StaticSpritePlayer.Instance.ChangePixelColor(color, keyR, keyG, keyB, keyA, colorPrimary, colorSecondary, adapt);
                        image.SetPixel(x, y, newColor);
                    }
                }
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                // OnLoad makes EndInit read the whole encoded stream at once, so the stream does
                // not have to stay open for later rendering.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = image.GetStream();
                bitmapImage.EndInit();
                _uniformImage.Source = bitmapImage;
            }
        }

        /// <summary>
        /// Follows the same per-pixel recolouring as the uniform, on a 256 × 256 image, which is
        /// 262,144 bytes at 4 bytes per pixel.
        /// </summary>
        private void ChangeHelmetColor()
        {
            Color colorPrimary = ((SolidColorBrush)primaryColor.Background).Color;
            Color colorSecondary = ((SolidColorBrush)secondaryColor.Background).Color;

            using (Stream stream = typeof(TeamCreation).Assembly.GetManifestResourceStream("Client.helmet.zip"))
            {
                Uri uri = new Uri("Client;component/Images/helmet.jpg", UriKind.Relative);
                StreamResourceInfo sri2 = Application.GetResourceStream(uri);
                Stream stream2 = sri2.Stream;
                int width = 256;
                int height = 256;
                int nbBytes = width * height * 4;
                byte[] array = new byte[nbBytes];
                stream2.Seek(0, SeekOrigin.Begin);
                stream2.Read(array, 0, nbBytes);
                EditableImage image = new EditableImage(width, height);
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        int index = (y * width + x) * 4;
                        Color color = Color.FromArgb(array[index], array[index + 1], array[index + 2], array[index + 3]);
                        int keyR = 105, keyG = 135, keyB = 225, keyA = 255;
                        bool adapt = false;
                        Color newColor = StaticSpritePlayer.Instance.ChangePixelColor(color, keyR, keyG, keyB, keyA, colorPrimary, colorSecondary, adapt);
                        image.SetPixel(x, y, newColor);
                    }
                }
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = image.GetStream();
                bitmapImage.EndInit();
            }
        }

		/// <summary>
		/// Returns the swatch colour packed by ImageManager.ConvertColor into the uint form stored
		/// on SqlTeam. The swatch's own brush is changed in place.
		/// </summary>
		private uint GetColor(Border border)
		{
			SolidColorBrush colorBrush = (SolidColorBrush)border.Background;
			colorBrush.Opacity = 1.0; // displayed color are transparent, so we set it back to 1 to have correct values in db
			return ImageManager.ConvertColor(colorBrush.Color);
		}
		
		private void SetColor(Border border, uint? intColor)
		{
			border.Background = ImageManager.GetBrush(intColor);
		}
        

        /// <summary>
        /// The length test runs before spaces are removed, so "a b" passes it and is then checked
        /// as "ab". The pattern \W matches anything other than a letter, digit or underscore, so
        /// "St-Louis" is rejected but "New York" is accepted.
        /// </summary>
        private bool CheckString(string text)
        {
            if (text.Length < 3)
                return false;

            text = text.Replace(" ", "");

            if (System.Text.RegularExpressions.Regex.IsMatch(text, @"\W"))
                return false;
            return true;
        }
        
        /// <summary>
        /// Checks the name, then the city, then the emblem, and stops at the first failure with a
        /// localized message. Only a failure stops the loading indicator, so on success the caller
        /// keeps responsibility for it.
        /// </summary>
        private bool CheckData()
        {
            if (CheckString(teamNameField.Text) == false)
            {
                FootUsPage.CurrentPage.ShowMessageBox("ERROR_TEAM_NAME", true);
                LoadingManager.Instance.StopWaiting();
                return false;
            }

            if (CheckString(cityNameField.Text) == false)
            {
                FootUsPage.CurrentPage.ShowMessageBox("ERROR_CITY_NAME", true);
                LoadingManager.Instance.StopWaiting();
                return false;
            }

            if (emblemImage.Buffer == null)
            {
                FootUsPage.CurrentPage.ShowMessageBox("ERROR_IMAGE_EMPTY", true);
                LoadingManager.Instance.StopWaiting();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Raises TeamCreationValidation only if the data passes and at least one handler is
        /// attached.
        /// </summary>
        private void OnValidateButtonClick(object sender, RoutedEventArgs e)
        {
            if (CheckData() == false)
            {
                return;
            }
			
			if (TeamCreationValidation != null)
			{
				TeamCreationValidation((object)this, new TeamCreationValidationEventArgs());
			}
        }

		
        /// <summary>
        /// Assumes this control sits exactly two levels below a PageHandlerCreation, and returns
        /// the wizard to Step2.
        /// </summary>
        private void backClick(object sender, RoutedEventArgs e)
        {
            ((this.Parent as FrameworkElement).Parent as PageHandlerCreation).GotoStep(Steps.eStep.Step2);
        }

		public void Clear()
		{
			SetDefault();
		}
		/// <summary>
		/// The colour constants are packed uint colours in the format that ImageManager.GetBrush
		/// accepts. The emblem is cleared, so CheckData fails until a new image is set.
		/// </summary>
		private void SetDefault()
		{
			teamNameField.Text = "";
			cityNameField.Text = "";
			stadiumCB.SelectedIndex = 0;	
			latitudeCB.SelectedIndex = 0;
			SetColor(primaryColor, 4280111000u);
			SetColor(secondaryColor, 4280222000u);
            emblemImage.Clear();
		}
        public void SetBaseTeam(FullTeam baseTeam)
        {
            teamNameField.Text = baseTeam.sqlTeam.Name;
            cityNameField.Text = baseTeam.sqlTeam.City;
			// Reading Value throws InvalidOperationException if the stored field is null.
			// Subtracting one maps a stored value of 2 to index 1, which selects "HELP_OPEN";
			// GetFullTeam adds the one back.
			stadiumCB.SelectedIndex = (int)baseTeam.sqlTeam.Stadium.Value - 1;
			latitudeCB.SelectedIndex = (int)baseTeam.sqlTeam.Latitude.Value - 1;
			SetColor(primaryColor, baseTeam.sqlTeam.ColorPrimary);
			SetColor(secondaryColor, baseTeam.sqlTeam.ColorSecondary);
            ChangeUniformColor();
            ChangeHelmetColor();

            // Display emblem
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(baseTeam.DefaultLogo));

            byte[] pixelsColor;
            using (MemoryStream stream = new MemoryStream())
            {
                encoder.Save(stream);
                pixelsColor = stream.ToArray();
            }
            emblemImage.Buffer = pixelsColor;
            emblemImage.DisplayBuffer(false);
        }
        /// <summary>
        /// Builds a fresh FullTeam from the current fields. The jersey is an empty SqlImage, and
        /// the league and all reference ids are fixed at PRO and 0.
        /// </summary>
        public FullTeam GetFullTeam()
        {
            FullTeam prop = new FullTeam();
            prop.sqlTeam = new Server.Sql.Object.SqlTeam();
            prop.sqlTeam.Name = teamNameField.Text;
            prop.sqlTeam.City = cityNameField.Text;
            prop.sqlTeam.Stadium = (Server.Sql.TypeStadium)(stadiumCB.SelectedIndex + 1);
            prop.sqlTeam.Latitude = (Server.Sql.TypeLatitude)(latitudeCB.SelectedIndex + 1);
            prop.sqlTeam.ColorPrimary = GetColor(primaryColor);
            prop.sqlTeam.ColorSecondary = GetColor(secondaryColor);

            // A null emblem tells the receiver to keep the existing image rather than store the
            // buffer again.
            if (emblemImage.GetImageManager().ImageChanged)
            {
                prop.sqlImageEmblem = new Server.Sql.Object.SqlImage();
                prop.sqlImageEmblem.Data = emblemImage.Buffer;
            }
            else
            {
                prop.sqlImageEmblem = null; // Image did not change
            }

            prop.sqlImageJersey = new Server.Sql.Object.SqlImage();

            prop.sqlTeam.League = Server.Sql.TypeLeague.PRO;
            prop.sqlTeam.IdImageIcon = 0;
            prop.sqlTeam.IdImageMotif = 0;
            prop.sqlTeam.IdObjectiveHead = 0;
            prop.sqlTeam.IdObjectiveDef = 0;
            prop.sqlTeam.IdObjectiveAtt = 0;
            prop.sqlTeam.IdGeneralManager = 0;
            prop.sqlTeam.IdHeadCoach = 0;
            prop.sqlTeam.IdAssistDef = 0;
            prop.sqlTeam.IdAssistAtt = 0;
            prop.sqlTeam.IdWorld = 0;
            prop.sqlTeam.IdOwner = 0;
            prop.sqlTeam.IdTypeBonusGM = 0;
            prop.sqlTeam.IdTypeBonusHC = 0;
            prop.sqlTeam.IdTypeBonusAssitant = 0;

            return prop;
        }

        /// <summary>
        /// Same check as the validate button, but raises TeamInscriptionValidation instead.
        /// </summary>
        private void Confirm_Click(object sender, RoutedEventArgs e)
        {
            if (CheckData() == false)
            {
                return;
            }

            if (TeamInscriptionValidation != null)
            {
                TeamInscriptionValidation((object)this, new TeamInscriptionValidationEventArgs());
            }
        }
	}
}
