using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Client.Utils;
using Client.Utils.Abstract;
using Server.Sql;
using Server.Sql.Object;

namespace Client.DataView
{
    /// <summary>
    /// View model of DepthChart: the players listed for the positions shown, and the rotation of
    /// the player chosen: after how many plays he is replaced (one to his position's most plays
    /// on the field, as the match simulation tunes them) and how many plays he rests; Yard, Attempt
    /// and Position are the indexes of the situations that bring him back on (0 none).
    /// </summary>
    public class DepthChartView : DataView
    {
        private static readonly Dictionary<Player_Type, byte> MaxOnField = new Dictionary<Player_Type, byte>
        {
            { Player_Type.QB, 30 }, { Player_Type.C, 4 }, { Player_Type.G, 5 }, { Player_Type.T, 4 }, { Player_Type.TE, 4 },
            { Player_Type.HB, 10 }, { Player_Type.FB, 10 }, { Player_Type.WR, 10 }, { Player_Type.OLB, 4 }, { Player_Type.MLB, 4 },
            { Player_Type.NT, 6 }, { Player_Type.DE, 8 }, { Player_Type.DT, 8 }, { Player_Type.CB, 10 }, { Player_Type.FS, 10 },
            { Player_Type.SS, 10 }, { Player_Type.K, 10 }, { Player_Type.P, 10 }
        };

        private SqlPlayerRotation _playerRotation;

        public ObservableCollection<SqlPlayer> Roster { get; private set; }
        public ObservableCollection<byte> ReplaceChoices { get; private set; }
        public ObservableCollection<byte> RestChoices { get; private set; }

        public DepthChartView()
        {
            Roster = new ObservableCollection<SqlPlayer>();
            ReplaceChoices = new ObservableCollection<byte>();
            RestChoices = new ObservableCollection<byte>();
        }

        public SqlPlayerRotation PlayerRotation
        {
            get { return _playerRotation; }
            set { _playerRotation = value; RaisePropertyChanged("PlayerRotation"); RaisePropertyChanged("Yard"); RaisePropertyChanged("Attempt"); RaisePropertyChanged("Position"); }
        }

        public int Yard { get { return _playerRotation == null ? -1 : (int?)_playerRotation.TypeYard ?? -1; } set { _playerRotation.TypeYard = (TypeYardToCover)Math.Max(0, value); } }
        public int Attempt { get { return _playerRotation == null ? -1 : (int?)_playerRotation.TypeAttempt ?? -1; } set { _playerRotation.TypeAttempt = (TypeAttempt)Math.Max(0, value); } }
        public int Position { get { return _playerRotation == null ? -1 : (int?)_playerRotation.TypePosition ?? -1; } set { _playerRotation.TypePosition = (TypePosition)Math.Max(0, value); } }

        public void UpdateRotationChoice(Player_Type type)
        {
            byte max = Max(type);
            ReplaceChoices.Clear();
            RestChoices.Clear();
            for (byte i = 1; i <= max; i++)
            {
                ReplaceChoices.Add(i);
                RestChoices.Add(i);
            }
        }

        public SqlPlayerRotation GetDefaultRotation(Player_Type type)
        {
            return new SqlPlayerRotation { RotateReplace = Max(type), RotateRest = 1, TypeYard = TypeYardToCover.NONE, TypeAttempt = TypeAttempt.Empty, TypePosition = TypePosition.NONE };
        }

        private static byte Max(Player_Type type)
        {
            byte max;
            return MaxOnField.TryGetValue(type, out max) ? max : (byte)10;
        }
    }
}
