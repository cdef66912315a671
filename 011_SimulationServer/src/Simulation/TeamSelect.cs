/*
 * Picks which team member fills each formation item of a game, keeping a per-player rotation so
 * players alternate between stretches on the field and rest. The constructor loads the team's
 * rotation rows, depth-chart order, per-game assignments and position-replacement table from SQL,
 * and fills in defaults for whatever is missing. GetPlayerByItem is the main entry point: it first
 * advances rotation state from the previous call, then keeps stored assignments, fills the
 * remaining items through a cascade of searches, and finally records who played. The
 * NumberGameOnField and NumberGameRest counters live on the shared Player objects, so rotation
 * state carries from one call to the next.
 */
using System;
using System.Collections.Generic;
using SimulationServer.PlaybookDefinition;
using System.Linq;
using SimulationServer.ServerConfig;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Sql.Filter;

using DicoGamePlayer = System.Collections.Generic.Dictionary<System.UInt32, System.UInt64>;
using DicoGamePlayers = System.Collections.Generic.Dictionary<System.UInt32, System.Collections.Generic.Dictionary<System.UInt32, System.UInt64>>;

namespace SimulationServer.Simulation
{
    //================================================================================================
    //                                          Class TeamSelect
    //================================================================================================

    public class TeamSelect
    {
        /// <summary>
        /// Rotation tuning for one player type: MinRest becomes the number of games a player sits
        /// out, and MaxOnField is the upper bound of the random consecutive-play threshold.
        /// </summary>
        private class RotationChoice
        {
            public int MinRest;
            public int MaxOnField;

            public RotationChoice(int minRest, int maxOnField)
            {
                MinRest = minRest;
                MaxOnField = maxOnField;
            }
        }

        /// <summary>
        /// Dictionary key pairing a player type id with a rank within that type; the constructor
        /// throws if either nullable argument is null, because it reads Value.
        /// </summary>
        private class KeyPlayerTypeOrder
        {
            public uint IdPlayerType;
            public int Order;
            public KeyPlayerTypeOrder(uint? IdPlayerType, int? Order)
            {
                this.IdPlayerType = IdPlayerType.Value;
                this.Order = Order.Value;
            }

            /// <summary>
            /// Equal keys have equal fields, so they hash alike, as Dictionary lookups require;
            /// different keys may collide, e.g. (2,3) and (3,2) both give 1.
            /// </summary>
            public override int GetHashCode()
            {
                return (int)this.IdPlayerType ^ this.Order;
            }

            public static bool operator ==(KeyPlayerTypeOrder keyPlayerTypeOrder1, KeyPlayerTypeOrder keyPlayerTypeOrder2)
            {
                if (keyPlayerTypeOrder1.IdPlayerType != keyPlayerTypeOrder2.IdPlayerType) return false;
                if (keyPlayerTypeOrder1.Order != keyPlayerTypeOrder2.Order) return false;
                return true;
            }
            
            public static bool operator !=(KeyPlayerTypeOrder keyPlayerTypeOrder1, KeyPlayerTypeOrder keyPlayerTypeOrder2)
            {
                if (keyPlayerTypeOrder1.IdPlayerType != keyPlayerTypeOrder2.IdPlayerType) return true;
                if (keyPlayerTypeOrder1.Order != keyPlayerTypeOrder2.Order) return true;
                return false;
            }

            /// <summary>
            /// Orders by type id first and then by rank, so after sorting each type's entries sit
            /// together in ascending rank.
            /// </summary>
            public static int Compare(KeyPlayerTypeOrder keyPlayerTypeOrder1, KeyPlayerTypeOrder keyPlayerTypeOrder2)
            {
                if (keyPlayerTypeOrder1.IdPlayerType != keyPlayerTypeOrder2.IdPlayerType)
                    return ((int)keyPlayerTypeOrder1.IdPlayerType).CompareTo((int)keyPlayerTypeOrder2.IdPlayerType);
                return keyPlayerTypeOrder1.Order.CompareTo(keyPlayerTypeOrder2.Order);
            }

            /// <summary>
            /// Casts the argument, so it is meant only for comparisons with another
            /// KeyPlayerTypeOrder; Dictionary key lookups use this override together with
            /// GetHashCode.
            /// </summary>
            public override bool Equals(Object o)
            {
                return (this == (KeyPlayerTypeOrder)o);
            }

            public bool Equals(KeyPlayerTypeOrder keyPlayerTypeOrder)
            {
                return (this == keyPlayerTypeOrder);
            }
        }

        private uint _idTeam;
        private SimulationServer.Randomize.Rand _rand;
        /// <summary>
        /// Rotation row per player id; after the constructor every player in _playerDic has an
        /// entry, which later lookups index without checking.
        /// </summary>
        private Dictionary<ulong, SqlPlayerRotation> _infoPlayerRotateDic;
        /// <summary>
        /// Depth chart: (type, rank) to player id, renumbered in the constructor so each type's
        /// ranks run 1, 2, 3 with no gaps.
        /// </summary>
        private Dictionary<KeyPlayerTypeOrder, ulong> _infoPlayerOrderDic;
        /// <summary>
        /// Players absent from the depth chart, ranked per type after the last depth-chart rank of
        /// that type.
        /// </summary>
        private Dictionary<KeyPlayerTypeOrder, ulong> _infoPlayerRemainDic;
        /// <summary>
        /// (original type, n) to the type tried as the n-th substitute when no player of the
        /// original type can be found.
        /// </summary>
        private Dictionary<KeyPlayerTypeOrder, uint> _infoPlayerTypeReplaceDic;
        private Dictionary<ulong, Player> _playerDic;
        /// <summary>
        /// Types SearchAnyPlayer may take for each side; P and K appear in both lists.
        /// </summary>
        private Dictionary<TypeGameGeneral, List<Player_Type>> _typeAllowed;
        private SqlDictionaryInfoPlayerOrder _sqlDictionaryInfoPlayerOrder;
        /// <summary>
        /// Stored player-to-formation-item assignments for this team, filtered per game in
        /// GetPlayerByItem.
        /// </summary>
        private SqlDictionaryInfoGamePlayer _infoGamePlayerDic;
        private Match _match;
        /// <summary>
        /// Runs several SQL selects in order, so building an instance does database work; playerDic
        /// is kept by reference, and its players' counters are the ones updated later.
        /// </summary>
        public TeamSelect(Match match, SimulationServer.Randomize.Rand rand, uint idTeam, Dictionary<ulong, Player> playerDic)
        {
            _idTeam = idTeam;
            _playerDic = playerDic;
            _rand = rand;
            _match = match;
            
            // Rotation tuning
            var rotationChoiceByType = new Dictionary<Player_Type, RotationChoice>();
            
            // Every type a team player can have needs an entry here, because the default-rotation
            // loop below indexes this dictionary directly.
            rotationChoiceByType.Add(Player_Type.QB, new RotationChoice( 1, 30));
            rotationChoiceByType.Add(Player_Type.C,      new RotationChoice( 1, 4));

            rotationChoiceByType.Add(Player_Type.G,       new RotationChoice( 1, 5));
            rotationChoiceByType.Add(Player_Type.T,      new RotationChoice( 1, 4));
            rotationChoiceByType.Add(Player_Type.TE,    new RotationChoice( 1, 4));

            rotationChoiceByType.Add(Player_Type.HB, new RotationChoice( 1, 10));
            rotationChoiceByType.Add(Player_Type.FB,    new RotationChoice( 1, 10));
            rotationChoiceByType.Add(Player_Type.WR,new RotationChoice( 1, 10));

            rotationChoiceByType.Add(Player_Type.OLB,     new RotationChoice( 1, 4));
            rotationChoiceByType.Add(Player_Type.MLB,    new RotationChoice( 1, 4));
            rotationChoiceByType.Add(Player_Type.NT,new RotationChoice( 1, 6));

            rotationChoiceByType.Add(Player_Type.DE,  new RotationChoice( 1, 8));
            rotationChoiceByType.Add(Player_Type.DT, new RotationChoice( 1, 8));

            rotationChoiceByType.Add(Player_Type.CB,       new RotationChoice( 1, 10));
            rotationChoiceByType.Add(Player_Type.FS,    new RotationChoice( 1, 10));
            rotationChoiceByType.Add(Player_Type.SS,new RotationChoice( 1, 10));

            rotationChoiceByType.Add(Player_Type.K,    new RotationChoice( 1, 10));
            rotationChoiceByType.Add(Player_Type.P,   new RotationChoice( 1, 10));

            
            
            // Stored rotation rows for the team, indexed by player id; a duplicate IdPlayer would
            // make Add throw.
            var sqlDictionaryPlayerRotation = SqlQuery.Select<SqlTablePlayerRotation, SqlDictionaryPlayerRotation>(
                                new SqlFilterPlayer{IdTeam = new ulong?(_idTeam)}, ServerConfiguration.ConnectionParameters);
            
            _infoPlayerRotateDic = new Dictionary<ulong, SqlPlayerRotation>();
            
            foreach(var sqlPlayerRotation in sqlDictionaryPlayerRotation.Data.Values)
            {
                _infoPlayerRotateDic.Add(sqlPlayerRotation.IdPlayer.Value, sqlPlayerRotation);
            }
            
            // Players without a stored row get a generated one, kept only in memory, so every team
            // member has rotation data.
            foreach (Player player in _playerDic.Values)
            {
                if (!_infoPlayerRotateDic.ContainsKey(player.Id))
                {
                    var rotationChoice = rotationChoiceByType[player.TypePlayer];
                    var sqlPlayerRotation = new SqlPlayerRotation();
                    sqlPlayerRotation.IdPlayer = player.Id;
                    // Random "replace after" threshold in [70% of MaxOnField, MaxOnField] from the
                    // type's tuning, with RandClamped's upper bound exclusive (inferred from the
                    // +1). Example: MaxOnField 10 gives (int)7.0 = 7, so 7 to 10 plays;
                    // QB at 30 gives 21 to 30.
                    sqlPlayerRotation.RotateReplace = (byte)rand.RandClamped((int)(0.7 * rotationChoice.MaxOnField), rotationChoice.MaxOnField + 1);
                    // With every MinRest at 1, a replaced player rests one game before coming
                    // back.
                    sqlPlayerRotation.RotateRest = (byte)rotationChoice.MinRest;
                    _infoPlayerRotateDic.Add(player.Id, sqlPlayerRotation);
                }
            }            
            

            var filterInfoGamePlayer = new SqlFilterInfoGamePlayer{IdTeam=_idTeam};
            // Stored per-game item assignments for this team, reused by GetPlayerByItem as the
            // first choice for each item.
            _infoGamePlayerDic = SqlQuery.Select<SqlTableInfoGamePlayer, SqlDictionaryInfoGamePlayer>(filterInfoGamePlayer, ServerConfiguration.ConnectionParameters);
            
            // Counts depth-chart entries per type id; those counts later seed the ranks given to
            // unlisted players.
            Dictionary<uint, int> orderByType = new Dictionary<uint,int>();
            
            // Get players ordered for starters, depending on their type
            _sqlDictionaryInfoPlayerOrder = SqlQuery.Select<SqlTableInfoPlayerOrder, SqlDictionaryInfoPlayerOrder>(new SqlFilterInfoPlayerOrder{IdTeam=_idTeam}, ServerConfiguration.ConnectionParameters);
            _infoPlayerOrderDic = new Dictionary<KeyPlayerTypeOrder,ulong>();
            foreach(var infoPlayerOrder in _sqlDictionaryInfoPlayerOrder.Data.Values)
            {
                _infoPlayerOrderDic.Add(new KeyPlayerTypeOrder(infoPlayerOrder.IdPlayerType, infoPlayerOrder.Number), infoPlayerOrder.IdPlayer.Value);
                // Counts every depth-chart row of a type, so the count equals the highest rank
                // after renumbering.
                if (orderByType.ContainsKey(infoPlayerOrder.IdPlayerType.Value))
                    orderByType[infoPlayerOrder.IdPlayerType.Value]++;
                else
                    orderByType.Add(infoPlayerOrder.IdPlayerType.Value, 1);
            }

            // Works on a copy of the keys because the loop below adds and removes dictionary
            // entries.
            var keyOrderList = _infoPlayerOrderDic.Keys.ToList();
            keyOrderList.Sort(KeyPlayerTypeOrder.Compare);
            
            // Starting sentinel: a type id of 0 never differs from it, so a first entry with type
            // 0 is not treated as the start of a new type.
            var lastKey = new KeyPlayerTypeOrder(0, 0);
            for(int i = 0; i < keyOrderList.Count; i++)
            {
                var key = keyOrderList[i];
                
                if (key.IdPlayerType != lastKey.IdPlayerType)
                {
                    // The first entry of each type becomes rank 1; e.g. stored ranks 2 and 5 for
                    // one type end up as 1 and 2.
                    if (key.Order != 1)
                    {
                        var newKey = new KeyPlayerTypeOrder(key.IdPlayerType, 1);
                        _infoPlayerOrderDic.Add(newKey, _infoPlayerOrderDic[key]);
                        _infoPlayerOrderDic.Remove(key);
                        key = newKey;
                    }
                }
                else if (key.Order != lastKey.Order + 1)
                {
                    // A gap is closed by taking the previous rank plus one; because of the
                    // ascending sort, that key was already freed.
                    var newKey = new KeyPlayerTypeOrder(key.IdPlayerType, lastKey.Order + 1);
                    _infoPlayerOrderDic.Add(newKey, _infoPlayerOrderDic[key]);
                    _infoPlayerOrderDic.Remove(key);
                    key = newKey;
                }
                
                lastKey = key;
            }
            
            // An unlisted player takes the next rank after its type's count; e.g. with three
            // ranked QBs, the first unlisted QB gets rank 4 and the next gets 5.
            _infoPlayerRemainDic = new Dictionary<KeyPlayerTypeOrder, ulong>();
            foreach(var player in _playerDic.Values)
            {
                if (!_infoPlayerOrderDic.ContainsValue(player.Id))
                {
                    if (orderByType.ContainsKey((uint)player.TypePlayer))
                        orderByType[(uint)player.TypePlayer]++;
                    else
                        orderByType.Add((uint)player.TypePlayer, 1);
                    _infoPlayerRemainDic.Add(
                        new KeyPlayerTypeOrder((uint)player.TypePlayer, orderByType[(uint)player.TypePlayer]),
                        player.Id);
                }
            }

            
            // Get all replacement positions needed depending on number and type
            var sqlDictionaryInfoPlayerTypeReplace = SqlQuery.Select<SqlTableInfoPlayerTypeReplace, SqlDictionaryInfoPlayerTypeReplace>(ServerConfiguration.ConnectionParameters);
            // The replacement table is read without a team filter; a duplicate (type, number) pair
            // would make Add throw.
            _infoPlayerTypeReplaceDic = new Dictionary<KeyPlayerTypeOrder, uint>();
            foreach(var infoPlayerType in sqlDictionaryInfoPlayerTypeReplace.Data.Values)
            {
                _infoPlayerTypeReplaceDic.Add(new KeyPlayerTypeOrder(infoPlayerType.IdPlayerType, infoPlayerType.Number), infoPlayerType.IdPlayerTypeReplace.Value);
            }
            
            // SearchAnyPlayer accepts only players whose type is in the list for the requested
            // side.
            _typeAllowed = new Dictionary<TypeGameGeneral, List<Player_Type>>();
            _typeAllowed.Add(TypeGameGeneral.ATTACK, new List<Player_Type>());
            _typeAllowed[TypeGameGeneral.ATTACK].Add(Player_Type.QB);
            _typeAllowed[TypeGameGeneral.ATTACK].Add(Player_Type.G);
            _typeAllowed[TypeGameGeneral.ATTACK].Add(Player_Type.T);
            _typeAllowed[TypeGameGeneral.ATTACK].Add(Player_Type.TE); 
            _typeAllowed[TypeGameGeneral.ATTACK].Add(Player_Type.C); 
            _typeAllowed[TypeGameGeneral.ATTACK].Add(Player_Type.HB); 
            _typeAllowed[TypeGameGeneral.ATTACK].Add(Player_Type.FB); 
            _typeAllowed[TypeGameGeneral.ATTACK].Add(Player_Type.WR); 
            
            _typeAllowed[TypeGameGeneral.ATTACK].Add(Player_Type.P);
            _typeAllowed[TypeGameGeneral.ATTACK].Add(Player_Type.K);

            _typeAllowed.Add(TypeGameGeneral.DEFENSE, new List<Player_Type>());
            _typeAllowed[TypeGameGeneral.DEFENSE].Add(Player_Type.OLB);
            _typeAllowed[TypeGameGeneral.DEFENSE].Add(Player_Type.NT);  
            _typeAllowed[TypeGameGeneral.DEFENSE].Add(Player_Type.DT);
            _typeAllowed[TypeGameGeneral.DEFENSE].Add(Player_Type.DE);
            _typeAllowed[TypeGameGeneral.DEFENSE].Add(Player_Type.CB);
            _typeAllowed[TypeGameGeneral.DEFENSE].Add(Player_Type.FS); 
            _typeAllowed[TypeGameGeneral.DEFENSE].Add(Player_Type.SS); 
            
            _typeAllowed[TypeGameGeneral.DEFENSE].Add(Player_Type.P);
            _typeAllowed[TypeGameGeneral.DEFENSE].Add(Player_Type.K);
        }
        
        /// <summary>
        /// Returns true if any depth-chart row for the player, at any type, has a stored rank at or
        /// below number; the stored ranks are used here, not the renumbered ones.
        /// </summary>
        public bool IsStarter(ulong idPlayer, int number)
        {
            var first = _sqlDictionaryInfoPlayerOrder.Data.Values.FirstOrDefault(sqlInfoPlayerOrder => (sqlInfoPlayerOrder.IdPlayer == idPlayer) && (sqlInfoPlayerOrder.Number.Value <= number));
            if (first == null)
                return false;

            return true;
        }
        
        
        /// <summary>
        /// Returns false for ids outside the team and for players whose IsAvailable is false;
        /// otherwise decides from rotation state and the play criteria.
        /// </summary>
        private bool IsPlayerAvailable(ulong idPlayer, SqlGamePlanCriteria criteria)
        {
            if (!_playerDic.ContainsKey(idPlayer))
                return false;
            
            var player = _playerDic[idPlayer];
            
            // Relies on the constructor having given every team player a rotation row.
            var infoRotation = _infoPlayerRotateDic[idPlayer];
            
            if(player.IsAvailable)
            {
                // A negative NumberGameRest marks a player in the active phase of rotation; zero
                // or more means the player is resting.
                if (player.NumberGameRest < 0)
                    return true;
                
                // A resting player is called back if any one of the three criteria fields on their
                // rotation row matches the play, and the call is logged as a match event.
                if (    (infoRotation.TypeAttempt == criteria.TypeAttempt)
                     || (infoRotation.TypePosition == criteria.TypePosition)
                     || (infoRotation.TypeYard == criteria.TypeYardToCover))
                {
                    _match.AddEvent("" + player.Id, "Rotation : force by criteria");
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Applies the counts left by the previous UpdateRotationNextGame. Example with
        /// RotateReplace 7 and RotateRest 1: after 7 straight plays the player rests with
        /// NumberGameRest 0; after one game unselected, rest reaches 1 and the player returns with
        /// -1.
        /// </summary>
        private void UpdateRotationLastGame()
        {
            foreach(Player player in _playerDic.Values)
            {
                SqlPlayerRotation infoRotation = _infoPlayerRotateDic[player.Id];
                
                // Reaching the on-field threshold starts a rest: both counters go to 0.
                if (player.NumberGameOnField >= infoRotation.RotateReplace)
                {
                    player.NumberGameOnField = 0;
                    player.NumberGameRest = 0;
                    _match.AddEvent("" + player.Id, "Rotation : leave for " + infoRotation.RotateRest + " games");
                }
                // Checked after the replace test, so with a RotateRest of 0 a replaced player
                // would come straight back in the same call.
                if (player.NumberGameRest >= infoRotation.RotateRest)
                {
                    player.NumberGameOnField = 0;
                    player.NumberGameRest = -1;
                    _match.AddEvent("" + player.Id, "Rotation : come back for " + infoRotation.RotateReplace + " games");
                }
            }
        }

        /// <summary>
        /// Called after selection. Selected players add a play; unselected resting players add a
        /// rest game; unselected active players reset to 0, so NumberGameOnField counts consecutive
        /// plays only.
        /// </summary>
        private void UpdateRotationNextGame(Dictionary<uint,ulong> playerByItemDic)
        {
            foreach(Player player in _playerDic.Values)
            {
                // A resting player forced onto the field adds to NumberGameOnField while their
                // rest count stays as it was.
                if (playerByItemDic.ContainsValue(player.Id))
                {
                    SqlPlayerRotation infoRotation = _infoPlayerRotateDic[player.Id];
                    player.NumberGameOnField ++; 
                }
                else if (player.NumberGameRest >= 0)
                {
                    player.NumberGameRest ++;
                }
                else
                {
                    player.NumberGameOnField = 0;
                }
            }
        }
        
        /// <summary>
        /// Walks ranks 1, 2, 3 of the current type in dicOrder, skipping players already assigned
        /// or unavailable; when the next rank is missing, it moves to the next substitute type; a
        /// result of 0 means nobody was found.
        /// </summary>
        private ulong SearchAvailablePlayer(uint idFormationItem, uint currentPlayerType, SqlGamePlanCriteria criteria, Dictionary<uint, ulong> playerByItemDic, Dictionary<KeyPlayerTypeOrder, ulong> dicOrder)
        {            
            int index = 0;
            int nb = 0;
            ulong idPlayer = 0;
            uint originalPlayerType = currentPlayerType;
            // Player id 0 means none found, so the loop ends only on a real id or on the break.
            while (idPlayer == 0)
            {
                index ++;
                KeyPlayerTypeOrder key = new KeyPlayerTypeOrder(currentPlayerType, index);
                if (dicOrder.ContainsKey(key))
                {
                    ulong idPlayerTry = dicOrder[key];
                    // Stops one player from filling two items in the same game.
                    if (!playerByItemDic.ContainsValue(idPlayerTry))
                    {
                        if (IsPlayerAvailable(idPlayerTry, criteria))
                        {
                            idPlayer = idPlayerTry;
                        }
                    }
                }
                else
                {
                    // Counts missing-rank events; each one moves one step further along the
                    // replacement chain.
                    nb ++;
                    
                    // nb counts substitutions across the whole search and is always looked up
                    // under the position's original type.
                    var search = new KeyPlayerTypeOrder(originalPlayerType, nb);
                    
                    // Once the original type has no further substitute, the search stops and
                    // returns 0.
                    if (!_infoPlayerTypeReplaceDic.ContainsKey(search))
                        break;
                    
                    // If it was not possible to take anyone corresponding to the position,
                    // we look for a player able to play on another position 
                    currentPlayerType = _infoPlayerTypeReplaceDic[search];
                    // The substitute type is scanned from rank 1 again.
                    index = 0;
                }
            }

            return idPlayer;
        }
        
        /// <summary>
        /// Draws team players at random, without repeats, until it finds one allowed for the side,
        /// available and unassigned. Active players are returned at once; resting ones only when
        /// evenRest is true. Returns 0 if none fit.
        /// </summary>
        private ulong SearchAnyPlayer(Dictionary<uint, ulong> playerByItemDic, TypeGameGeneral typeGameGeneral, bool evenRest)
        {            
            var playerList = _playerDic.Values.ToList();

            while(playerList.Count > 0)
            {
                // Uses the shared random source, so the draw order depends on every earlier use of
                // _rand.
                var player = playerList[_rand.RandClamped(playerList.Count)];
                playerList.Remove(player);

                if (!_typeAllowed[typeGameGeneral].Contains(player.TypePlayer))
                    continue;
                
                if (!player.IsAvailable)
                    continue;
                
                if (playerByItemDic.ContainsValue(player.Id))
                    continue;
                
                if (player.NumberGameRest >= 0)
                {
                    if (evenRest)
                    {
                        _match.AddEvent("" + player.Id, "Rotation : force, nobody else");
                        return player.Id;
                    }
                }
                else
                    return player.Id;
            }
            
            // Zero tells GetPlayerByItem to fall through to the next search.
            return 0;
        }

        /// <summary>
        /// Returns formation item id to player id for every GamePlayer of the game, or throws
        /// InvalidOperationException when one item cannot be filled at all. Each call advances
        /// rotation state, so calling it twice for the same game changes the result.
        /// </summary>
        public Dictionary<uint, ulong> GetPlayerByItem(Game game, SqlGamePlanCriteria criteria, TypeGameGeneral typeGameGeneral)
        {
            // Stored assignments are matched by game id and indexed by formation item; two rows
            // for the same item would make Add throw.
            var infoGamePlayerList = _infoGamePlayerDic.Data.Values.Where(item => (item.IdGame == (uint)game.ID)).ToList();
            
            var playerByItemDicMemo = new Dictionary<uint, ulong>();
            foreach( var item in infoGamePlayerList)
                playerByItemDicMemo.Add((uint)item.IdFormationItem.Value, item.IdPlayer.Value);
            
            // The other side, used as a last resort when nobody is found on the requested side.
            var flip = (typeGameGeneral == TypeGameGeneral.ATTACK) ? TypeGameGeneral.DEFENSE : TypeGameGeneral.ATTACK;

            // Must run before any availability check so that the previous call's counts decide who
            // rests now.
            UpdateRotationLastGame();
            
            // Dictionnaire de joueurs produit qui sera associé à chaque formationItem (Item dans Playbook) contenue dans GamePlayer
            var playerByItemDic = new Dictionary<uint, ulong>();
            foreach (GamePlayer gamePlayer in game.GamePlayers)
            {
                // ATTENTION : PENDANT LA PREMIERE PASSE ON RECUPERE LES JOUEURS SEULEMENT SI LES PLAYERCRITERIA CORRESPONDENT 
                var idFormationItem = gamePlayer.PlayerJob.IdFormationItem;
                // Every item gets an entry first, with 0 meaning unfilled; a formation item
                // repeated in GamePlayers would make Add throw.
                playerByItemDic.Add(idFormationItem, 0);

                if (playerByItemDicMemo.ContainsKey(idFormationItem))
                {
                    var idPlayer = playerByItemDicMemo[idFormationItem];
                    // A stored player is kept only if no earlier item has taken them and they pass
                    // the availability check for this play.
                    if (!playerByItemDic.ContainsValue(idPlayer))
                        if (IsPlayerAvailable(idPlayer, criteria))
                            playerByItemDic[idFormationItem] = idPlayer;
                }
            }
            
            // The second pass runs only after every stored assignment is settled, so searches
            // cannot take a player that a later item's stored assignment would have used.
            foreach (GamePlayer gamePlayer in game.GamePlayers)
            {
                var idFormationItem = gamePlayer.PlayerJob.IdFormationItem;
                if (playerByItemDic[idFormationItem] == 0)
                {
                    uint currentPlayerType = (uint)gamePlayer.PlayerJob.type;
                    
                    ulong idPlayerTry = 0;
                    
                    // Find first order ranked player
                    idPlayerTry = SearchAvailablePlayer(idFormationItem, currentPlayerType, criteria, playerByItemDic, _infoPlayerOrderDic);
                        
                    // Find other player
                    if (idPlayerTry == 0)
                        idPlayerTry = SearchAvailablePlayer(idFormationItem, currentPlayerType, criteria, playerByItemDic, _infoPlayerRemainDic);
                    
                    // Find any player
                    if (idPlayerTry == 0)
                        idPlayerTry = SearchAnyPlayer(playerByItemDic, typeGameGeneral, false);
                    // Second try on the same side, now allowing players who are resting.
                    if (idPlayerTry == 0)
                        idPlayerTry = SearchAnyPlayer(playerByItemDic, typeGameGeneral, true);
                    
                    // Find any other player
                    if (idPlayerTry == 0)
                        idPlayerTry = SearchAnyPlayer(playerByItemDic, flip, false);
                    // Last try: resting players from the other side.
                    if (idPlayerTry == 0)
                        idPlayerTry = SearchAnyPlayer(playerByItemDic, flip, true);

                    // Reached only when all six searches return 0, i.e. no unassigned, available
                    // player of either side remains.
                    if (idPlayerTry == 0)
                    {
                        throw new InvalidOperationException("Unable to find player type " + currentPlayerType + " in team " + _idTeam + " for game " + game.ID);
                    }
                        
                    playerByItemDic[idFormationItem] = idPlayerTry;
                }
            }
            
            // Must follow the full assignment, because it reads the final dictionary to tell
            // selected players from unselected ones.
            UpdateRotationNextGame(playerByItemDic);
            
            return playerByItemDic;
        }
    }
}
