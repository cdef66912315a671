/*
 * Holds the bindable data for the character summary. Name, Avatar and CityName raise change
 * notices through the DataView base, so bound elements refresh when Init assigns them. Avatar
 * holds the image from ImageManager.GetGmImage until a real one is set. In a designer, the
 * constructor fills in placeholder texts.
 */
namespace Client {
    using Client.DataView;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// Represents the main data of this tab.
    /// </summary>
    public class CharacterResumeView : DataView.DataView {

        #region Properties
        private string _name;
        public string Name {
            get {
                return this._name;
            }
            set {
                this._name = value;
                this.RaisePropertyChanged("Name");
            }
        }
        /// <summary>
        /// This is the image shown before CharacterResume.Init assigns the character's own avatar.
        /// </summary>
        private ImageSource _avatar = Utils.ImageManager.GetGmImage();
        public ImageSource Avatar {
            get {
                return this._avatar;
            }
            set {
                this._avatar = value;
                this.RaisePropertyChanged("Avatar");
            }
        }
        private string _CityName;
        public string CityName {
            get {
                return _CityName;
            }
            set {
                _CityName = value;
                RaisePropertyChanged("CityName");
            }
        }

        private string teamName;
        public string TeamName {
            get {
                return teamName;
            }
            set {
                this.teamName = value;
            }
        }

        #endregion //Properties

        public CharacterResumeView() {
            // A new DependencyObject is only used to ask whether the code runs inside a designer;
            // at runtime Name and CityName start as null.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                this.Name = "CharacterName";
                this.CityName = "CityName";
            }
        }
    }
}
