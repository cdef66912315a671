/*
 * Builds one displayable row for a game from three server records: the game, its formation and its
 * game type. The constructor joins the three names into one label, keeps each name separately, and
 * wraps the type name in a LocalizedString. It also copies the game's class list and derives the
 * row's visibility from the enabled flag, so a disabled row is collapsed.
 */
using System;
using System.Collections.Generic;

using Server.Sql;
using Server.Sql.FullObject;
using Server.Sql.Join;
using System.Windows;

using Client.Utils;
using Client.Utils.Abstract;


namespace Client.DataView
{
    public class GameOwnLine : AbstractNotityPropertyChanged
    {
        public UInt64 IdGame { get; set; }
        public String Label { get; set; }
        public LocalizedString LabelType { get; set; }
        public String LabelFormation { get; set; }
        public String LabelGame { get; set; }

        private bool _enabled;
        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                _enabled = value;
                // Enabled true maps to Visible and false to Collapsed, and a collapsed row takes
                // no layout space.
                Visible = _enabled ? Visibility.Visible : Visibility.Collapsed;
                SetField<bool>(ref _enabled, value, "Enabled");
            }
        }
        public Visibility Visible { get; set; }

        public List<TypeGameClass> ListGameClass;

        public GameOwnLine(UInt64 idGame, SqlFullGame sqlFullGame, SqlInfoFormation sqlInfoFormation, SqlInfoGameType sqlInfoGameType, bool enabled)
        {
            IdGame = idGame;
            // For example, type "A", formation "B" and game "C" give "A/B/C".
            Label = sqlInfoGameType.Name + "/" + sqlInfoFormation.Name + "/" + sqlFullGame.Name;
            LabelType = new LocalizedString(sqlInfoGameType.Name);
            LabelFormation = sqlInfoFormation.Name;
            LabelGame = sqlFullGame.Name;
            Enabled = enabled;
            Visible = enabled ? Visibility.Visible : Visibility.Collapsed;
            ListGameClass = sqlFullGame.ListGameClass;
        }
    }
}
