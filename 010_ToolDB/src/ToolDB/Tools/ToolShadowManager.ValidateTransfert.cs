/*
 * Settles pending transfer offers for players on the shadow-managed teams of one world and league.
 * It loads teams, league players and open offers once, then walks each shadow player's offers in
 * Id order. Offers from another shadow team go straight to Transfert.Instance.ValidateTransfert.
 * Offers from other teams are first scored against the player's asking record, using draft rounds
 * and graded draft players where a lower score is better, and may be trimmed to the chosen rounds
 * or players before validation. The first offer whose validation succeeds ends the search for that
 * player and is left in place; each offer examined before it is deleted, with a declined-transfer
 * news item when the bidder is not a shadow team.
 */
namespace ToolDB.Tools
{
    using Server.Sql;
    using Server.Sql.Filter;
    using Server.Sql.Object;
    using Server.Sql.Table;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Tool.Exchange;
    using Tool.NewsInsertion;

    public partial class ToolShadowManager
    {
        /// <summary>
        /// The season argument is not read in this body. Returns false only when GetShadowTeams
        /// yields null, and true once every shadow player's offers have been walked; the result
        /// says nothing about how many transfers were accepted.
        /// </summary>
        public static bool ValidateTransfert(ulong idWorld, uint season, TypeLeague typeLeague)
        {
            // This handler serves only the three bulk reads below and is closed before any offer
            // is processed; every later step builds its own handler.
            SqlHandler sqlHandler = new SqlHandler(ShadowScheduler.Program.SqlConnectionParameters);

            sqlHandler.OpenConnection();

            // Teams run by the shadow logic for this world and league. This set drives the outer
            // loop and also decides, per offer, whether the bidding team is another shadow team.
            SqlDictionaryTeam teams = ToolShadowManager.GetShadowTeams(idWorld, typeLeague, sqlHandler, false);
            // Every player of the league in this world, not only those on shadow teams. Draft
            // players named in offers are looked up here, and the rating below divides by counts
            // taken over this whole list.
            SqlDictionaryPlayer players = SqlQuery.Select<SqlDictionaryPlayer>(new SqlTablePlayer(), new SqlFilterPlayer() { League = typeLeague, IdWorld = (uint)idWorld }, sqlHandler);
            // All open offers (IsOffer true) in the world; they are filtered per player in memory
            // below.
            SqlDictionaryTransfert transferts = SqlQuery.Select<SqlDictionaryTransfert>(new SqlTableTransfert(), new SqlFilterTransfert() { IsOffer = true, IdWorld = idWorld }, sqlHandler);

            sqlHandler.CloseConnection();

            // The null check comes after the connection is closed, so this early return leaves
            // nothing open.
            if (teams == null)
                return false;

            // Each shadow player is handled independently, so accepting an offer for one player
            // does not stop the walk for the others.
            foreach (SqlTeam team in teams.DataList)
            {
                List<SqlPlayer> plys = players.DataList.Where(p => p.IdTeam == team.Id).ToList();
                foreach (SqlPlayer player in plys)
                {
                    // Offers for this player sorted by Id, so the lowest Id is tried first and the
                    // first successful validation wins. Later offers for the same player are
                    // neither validated nor deleted in this run.
                    List<SqlTransfert> trs = transferts.DataList.Where(t => t.IdPlayer == player.Id).OrderBy(t => t.Id).ToList();
                    foreach (SqlTransfert transfert in trs)
                    {
                        // A bid from another shadow team is validated as it stands, with no
                        // scoring against the asking record.
                        if (teams.DataList.Any(t => t.Id == transfert.IdTeam))
                        {
                            // A fresh handler is passed to ValidateTransfert without being opened
                            // here. Success breaks out of the offer loop before the delete at the
                            // bottom runs. Failure falls through to that delete, and no declined
                            // news is written because the bidder is a shadow team.
                            sqlHandler = new SqlHandler(ShadowScheduler.Program.SqlConnectionParameters);

                            if (Transfert.Instance.ValidateTransfert(sqlHandler, transfert).Status)
                                break;
                        }
                        else
                        {
                            // Reads the asking record for this player: the IsOffer false row for
                            // the same world, the same player and the player's own team. Its
                            // DraftTurnMain and DraftTurnOptionValue set the bar (priority1) that
                            // every rewritten offer is measured against.
                            sqlHandler = new SqlHandler(ShadowScheduler.Program.SqlConnectionParameters);
                            sqlHandler.OpenConnection();
                            SqlTransfert transfertOffer = SqlQuery.SelectUnique<SqlTransfert, SqlTableTransfert>(new SqlFilterTransfert() { IsOffer = false, IdWorld = idWorld, IdPlayer = player.Id, IdTeam = team.Id }, sqlHandler);
                            sqlHandler.CloseConnection();

                            // Draft players named in the offer are resolved from the league player
                            // list. An id of 0 or null, or an id not found in that list, leaves
                            // the slot null, and such a slot later grades as 10.
                            SqlPlayer draftPlayerMain = transfert.DraftPlayerMainIdPlayer != 0 && transfert.DraftPlayerMainIdPlayer != null ? players.DataList.Find(p => p.Id == transfert.DraftPlayerMainIdPlayer) : null;
                            SqlPlayer draftPlayerOptionValue = transfert.DraftPlayerOptionValueIdPlayer != 0 && transfert.DraftPlayerOptionValueIdPlayer != null ? players.DataList.Find(p => p.Id == transfert.DraftPlayerOptionValueIdPlayer) : null;


                            // Orders the two offered rounds so that turn1 is the earlier one.
                            // Round 0 means no round, and after the fix-ups below 10 stands for
                            // none. Example: main 0 and option 3 give min 0 and max 3; turn2 stays
                            // 3, then turn1 becomes 3 and turn2 becomes 10. Both 0 end as 10 and
                            // 10, and main 2 with option 5 stays 2 and 5.
                            uint turn1 = (uint)Math.Min(transfert.DraftTurnMain.Value, transfert.DraftTurnOptionValue.Value);
                            uint turn2 = (uint)Math.Max(transfert.DraftTurnMain.Value, transfert.DraftTurnOptionValue.Value);

                            if (turn2 == 0)
                                turn2 = 10;

                            if (turn1 == 0)
                            {
                                turn1 = turn2;
                                turn2 = 10;
                            }

                            // A missing asking option round becomes 10, so it never matches the
                            // exact 4, 6 or 7 cases below.
                            var to = transfertOffer.DraftTurnOptionValue == 0 ? 10u : transfertOffer.DraftTurnOptionValue;

                            int priority1;

                            // Scores the asking rounds from 10 (best) to 130, where smaller means
                            // a more valuable pair. Only exact option rounds 4, 6 and 7 refine
                            // main round 1, and only 6 and 7 refine rounds 2 and 3. Any other
                            // option, such as 5 or none, falls to that round's catch-all: 40 for
                            // round 1, 80 for round 2, 130 for round 3. A main round of 0 or above
                            // 3 scores 130. Example: main 1 with option 6 gives 20.
                            if (transfertOffer.DraftTurnMain == 1 && to == 4)
                                priority1 = 10;
                            else if (transfertOffer.DraftTurnMain == 1 && to == 6)
                                priority1 = 20;
                            else if (transfertOffer.DraftTurnMain == 1 && to == 7)
                                priority1 = 30;
                            else if (transfertOffer.DraftTurnMain == 1)
                                priority1 = 40;
                            else if (transfertOffer.DraftTurnMain == 2 && to == 6)
                                priority1 = 50;
                            else if (transfertOffer.DraftTurnMain == 2 && to == 7)
                                priority1 = 60;
                            else if (transfertOffer.DraftTurnMain == 2)
                                priority1 = 80;
                            else if (transfertOffer.DraftTurnMain == 3 && to == 6)
                                priority1 = 100;
                            else if (transfertOffer.DraftTurnMain == 3 && to == 7)
                                priority1 = 120;
                            else
                                priority1 = 130;

                            int priority2;

                            // Scores the offered rounds on the same scale, but with upper bounds
                            // instead of exact matches. Example: turn1 1 and turn2 5 pass the
                            // turn2 <= 6 test and score 20, which beats an asking pair of main 1
                            // with option 5 (40). No offered round at all (turn1 10) scores 130.
                            if (turn1 <= 1 && turn2 <= 4)
                                priority2 = 10;
                            else if (turn1 <= 1 && turn2 <= 6)
                                priority2 = 20;
                            else if (turn1 <= 1 && turn2 <= 7)
                                priority2 = 30;
                            else if (turn1 <= 1)
                                priority2 = 40;
                            else if (turn1 <= 2 && turn2 <= 6)
                                priority2 = 50;
                            else if (turn1 <= 2 && turn2 <= 7)
                                priority2 = 60;
                            else if (turn1 <= 2)
                                priority2 = 80;
                            else if (turn1 <= 3 && turn2 <= 6)
                                priority2 = 100;
                            else if (turn1 <= 3 && turn2 <= 7)
                                priority2 = 120;
                            else
                                priority2 = 130;


                            // Path for ChoiceTurnPlayer AJOIN. The branches are tried in order:
                            // the rounds as a whole, then one round picked from an optional pair,
                            // then the offered players. The first branch that qualifies rewrites
                            // the offer and validates it; if none qualifies, or validation fails,
                            // the offer is deleted below.
                            if (transfert.ChoiceTurnPlayer == TransfertOption.AJOIN)
                            {
                                // When both rounds are required, at least one round is offered
                                // and they are worth at least the asking price, both rounds are
                                // accepted and any players in the offer are cleared.
                                if (priority2 <= priority1 && turn1 < 10 && transfert.DraftTurnOption == TransfertOption.NONE)
                                {
                                    // Stores the normalized rounds, earlier round first, and
                                    // empties both player slots, so only rounds are validated.
                                    transfert.DraftTurnMain = turn1;
                                    transfert.DraftTurnOptionValue = turn2;
                                    transfert.DraftTurnOption = TransfertOption.NONE;
                                    transfert.DraftPlayerMain = Player_Type.None;
                                    transfert.DraftPlayerOptionValue = Player_Type.None;
                                    transfert.DraftPlayerMainIdPlayer = 0;
                                    transfert.DraftPlayerOptionValueIdPlayer = 0;

                                    sqlHandler = new SqlHandler(ShadowScheduler.Program.SqlConnectionParameters);
                                    if (Transfert.Instance.ValidateTransfert(sqlHandler, transfert).Status)
                                        break;
                                }
                                else if (transfert.DraftTurnOption == TransfertOption.AJOIN && (turn1 < transfertOffer.DraftTurnMain || (turn1 == transfertOffer.DraftTurnMain && transfertOffer.DraftTurnOptionValue == 0)))
                                {
                                    // Reached when the rounds are optional (DraftTurnOption AJOIN)
                                    // and the earlier offered round beats the asking main round,
                                    // or ties it while the asking record has no option round.
                                    // Example: asking main 2 with no option, offered rounds 2 and
                                    // 5; turn1 ties at 2 and qualifies. Only turn1 is kept, and
                                    // the second round and both players are cleared.
                                    transfert.DraftTurnMain = turn1;
                                    transfert.DraftTurnOptionValue = 0;
                                    transfert.DraftTurnOption = TransfertOption.NONE;
                                    transfert.DraftPlayerMain = Player_Type.None;
                                    transfert.DraftPlayerOptionValue = Player_Type.None;
                                    transfert.DraftPlayerMainIdPlayer = 0;
                                    transfert.DraftPlayerOptionValueIdPlayer = 0;
                                    sqlHandler = new SqlHandler(ShadowScheduler.Program.SqlConnectionParameters);
                                    if (Transfert.Instance.ValidateTransfert(sqlHandler, transfert).Status)
                                        break;
                                }
                                else if (!(transfert.DraftPlayerMainIdPlayer == 0 && transfert.DraftPlayerOptionValueIdPlayer == 0))
                                {
                                    // Player grades start at 10, meaning the slot adds nothing.
                                    // Only a resolved player whose Year is below 7 can improve on
                                    // that.
                                    int p1 = 10;
                                    int po1 = 10;

                                    if (draftPlayerMain != null && draftPlayerMain.Year < 7)
                                    {
                                        // Rating is the player's Position divided by the number of
                                        // loaded league players who share their PlayerType.
                                        // Example: Position 18 among 20 of that type gives 0.9.
                                        float rating = (float)draftPlayerMain.Position / players.DataList.Where(p => p.PlayerType == draftPlayerMain.PlayerType).ToList().Count;

                                        // Grades 1 to 7 come from the rating, the player's Year
                                        // and whether the player is a QB; anything left unmatched
                                        // keeps 10. A QB can reach grade 3 at best (rating above
                                        // 0.95) and grade 4 above 0.85. Example: rating 0.9, Year
                                        // 2, not a QB fails the first test because 0.9 is not
                                        // above 0.95, then gets 2 from the rating above 0.85 with
                                        // Year under 4.
                                        if (rating > 0.95 && draftPlayerMain.Year < 4 && draftPlayerMain.PlayerType != Player_Type.QB)
                                            p1 = 1;//First
                                        else if (rating > 0.95 && draftPlayerMain.PlayerType != Player_Type.QB || (rating > 0.85 && draftPlayerMain.Year < 4) && draftPlayerMain.PlayerType != Player_Type.QB)
                                            p1 = 2;//Considered In Case Of Planned Logic
                                        else if (rating > 0.85 && draftPlayerMain.PlayerType != Player_Type.QB || rating > 0.95 && draftPlayerMain.PlayerType == Player_Type.QB)
                                            p1 = 3;//Considered In Case Of Optional Logic
                                        else if ((rating > 0.7 && draftPlayerMain.Year < 3 && draftPlayerMain.PlayerType != Player_Type.QB) || (rating > 0.85 && draftPlayerMain.PlayerType == Player_Type.QB))
                                            p1 = 4;//Secondary Young Player
                                        else if (rating > 0.7 && draftPlayerMain.Year < 5)
                                            p1 = 5;//Sporadically Interested
                                        else if (rating > 0.7)
                                            p1 = 6;//Considered In Case Conviction Or Attraction Of Another Offer
                                        else if (rating > 0.5 && draftPlayerMain.Year < 5)
                                            p1 = 7;//In Case Of Impossibility
                                    }

                                    // The option-value player is graded by the same rules as the
                                    // main player.
                                    if (draftPlayerOptionValue != null && draftPlayerOptionValue.Year < 7)
                                    {
                                        float rating = (float)draftPlayerOptionValue.Position / players.DataList.Where(p => p.PlayerType == draftPlayerOptionValue.PlayerType).ToList().Count;

                                        if (rating > 0.95 && draftPlayerOptionValue.Year < 4 && draftPlayerOptionValue.PlayerType != Player_Type.QB)
                                            po1 = 1;//First
                                        else if (rating > 0.95 && draftPlayerOptionValue.PlayerType != Player_Type.QB || (rating > 0.85 && draftPlayerOptionValue.Year < 4) && draftPlayerOptionValue.PlayerType != Player_Type.QB)
                                            po1 = 2;//Considered In Case Of Planned Logic
                                        else if (rating > 0.85 && draftPlayerOptionValue.PlayerType != Player_Type.QB || rating > 0.95 && draftPlayerOptionValue.PlayerType == Player_Type.QB)
                                            po1 = 3;//Considered In Case Of Optional Logic
                                        else if ((rating > 0.7 && draftPlayerOptionValue.Year < 3 && draftPlayerOptionValue.PlayerType != Player_Type.QB) || (rating > 0.85 && draftPlayerOptionValue.PlayerType == Player_Type.QB))
                                            po1 = 4;//Secondary Young Player
                                        else if (rating > 0.7 && draftPlayerOptionValue.Year < 5)
                                            po1 = 5;//Sporadically Interested
                                        else if (rating > 0.7)
                                            po1 = 6;//Considered In Case Conviction Or Attraction Of Another Offer
                                        else if (rating > 0.5 && draftPlayerOptionValue.Year < 5)
                                            po1 = 7;//In Case Of Impossibility
                                    }

                                    bool swap = false;

                                    // Puts the better (lower) grade in p1 and records whether it
                                    // came from the option-value player. That flag decides below
                                    // which player is kept when only one may be.
                                    if (po1 < p1)
                                    {
                                        int p = p1;
                                        p1 = po1;
                                        po1 = p;
                                        swap = true;
                                    }

                                    int priority3;

                                    // Scores the pair of grades on the same 10 to 130 scale used
                                    // for rounds, so player grades and round numbers are compared
                                    // directly. Example: grades 2 and 6 score 50. A single graded
                                    // player with the other slot at 10 scores 40 for grade 1, 80
                                    // for grade 2 and 130 otherwise.
                                    if (p1 <= 1 && po1 <= 4)
                                        priority3 = 10;
                                    else if (p1 <= 1 && po1 <= 6)
                                        priority3 = 20;
                                    else if (p1 <= 1 && po1 <= 7)
                                        priority3 = 30;
                                    else if (p1 <= 1)
                                        priority3 = 40;
                                    else if (p1 <= 2 && po1 <= 6)
                                        priority3 = 50;
                                    else if (p1 <= 2 && po1 <= 7)
                                        priority3 = 60;
                                    else if (p1 <= 2)
                                        priority3 = 80;
                                    else if (p1 <= 3 && po1 <= 6)
                                        priority3 = 100;
                                    else if (p1 <= 3 && po1 <= 7)
                                        priority3 = 120;
                                    else
                                        priority3 = 130;

                                    // When both players are required and they are worth at least
                                    // the asking price, the players offered are taken (a slot with
                                    // no player stays empty) and the rounds are cleared.
                                    if (priority3 <= priority1 && transfert.DraftPlayerOption == TransfertOption.NONE)
                                    {
                                        // Rounds are cleared and the resolved players are written
                                        // back. A slot whose player was not found is stored as
                                        // None with id 0.
                                        transfert.DraftTurnMain = 0;
                                        transfert.DraftTurnOptionValue = 0;
                                        transfert.DraftTurnOption = TransfertOption.NONE;
                                        transfert.DraftPlayerMain = draftPlayerMain != null ? draftPlayerMain.PlayerType : Player_Type.None;
                                        transfert.DraftPlayerOptionValue = draftPlayerOptionValue != null ? draftPlayerOptionValue.PlayerType : Player_Type.None;
                                        transfert.DraftPlayerMainIdPlayer = draftPlayerMain != null ? draftPlayerMain.Id : 0;
                                        transfert.DraftPlayerOptionValueIdPlayer = draftPlayerOptionValue != null ? draftPlayerOptionValue.Id : 0;
                                        sqlHandler = new SqlHandler(ShadowScheduler.Program.SqlConnectionParameters);

                                        if (Transfert.Instance.ValidateTransfert(sqlHandler, transfert).Status)
                                            break;
                                    }
                                    else if (transfert.DraftPlayerOption == TransfertOption.AJOIN && (p1 < transfertOffer.DraftTurnMain || (p1 == transfertOffer.DraftTurnMain && transfertOffer.DraftTurnOptionValue == 0)))
                                    {
                                        // Optional player choice: the better grade must beat the
                                        // asking main round number, or tie it when the asking
                                        // record has no option round. Only that player is kept in
                                        // the main slot, and all option fields are cleared.
                                        transfert.DraftTurnMain = 0;
                                        transfert.DraftTurnOptionValue = 0;
                                        transfert.DraftTurnOption = TransfertOption.NONE;

                                        // Without a swap, the main player graded at least as well
                                        // and is kept. A swap means the option-value player graded
                                        // strictly better, so it moves into the main slot.
                                        if (!swap && draftPlayerMain != null)
                                        {
                                            transfert.DraftPlayerMain = draftPlayerMain.PlayerType;
                                            transfert.DraftPlayerMainIdPlayer = draftPlayerMain.Id;
                                        }
                                        else
                                        {
                                            transfert.DraftPlayerMain = draftPlayerOptionValue.PlayerType;
                                            transfert.DraftPlayerMainIdPlayer = draftPlayerOptionValue.Id;
                                        }
                                        transfert.DraftPlayerOptionValue = Player_Type.None;
                                        transfert.DraftPlayerOptionValueIdPlayer = 0;
                                        transfert.DraftPlayerOption = TransfertOption.NONE;
                                        sqlHandler = new SqlHandler(ShadowScheduler.Program.SqlConnectionParameters);
                                        if (Transfert.Instance.ValidateTransfert(sqlHandler, transfert).Status)
                                            break;
                                    }
                                }
                            }
                            else
                            {
                                // Path for any other ChoiceTurnPlayer: rounds and players are
                                // pooled into one score instead of being tried separately. t1 and
                                // t2 grade the main and option-value players by the same rules as
                                // above.
                                int t1 = 10;
                                int t2 = 10;

                                if (draftPlayerMain != null && draftPlayerMain.Year < 7)
                                {
                                    float rating = (float)draftPlayerMain.Position / players.DataList.Where(p => p.PlayerType == draftPlayerMain.PlayerType).ToList().Count;

                                    if (rating > 0.95 && draftPlayerMain.Year < 4 && draftPlayerMain.PlayerType != Player_Type.QB)
                                        t1 = 1;//First
                                    else if (rating > 0.95 && draftPlayerMain.PlayerType != Player_Type.QB || (rating > 0.85 && draftPlayerMain.Year < 4) && draftPlayerMain.PlayerType != Player_Type.QB)
                                        t1 = 2;//Considered In Case Of Planned Logic
                                    else if (rating > 0.85 && draftPlayerMain.PlayerType != Player_Type.QB || rating > 0.95 && draftPlayerMain.PlayerType == Player_Type.QB)
                                        t1 = 3;//Considered In Case Of Optional Logic
                                    else if ((rating > 0.7 && draftPlayerMain.Year < 3 && draftPlayerMain.PlayerType != Player_Type.QB) || (rating > 0.85 && draftPlayerMain.PlayerType == Player_Type.QB))
                                        t1 = 4;//Secondary Young Player
                                    else if (rating > 0.7 && draftPlayerMain.Year < 5)
                                        t1 = 5;//Sporadically Interested
                                    else if (rating > 0.7)
                                        t1 = 6;//Considered In Case Conviction Or Attraction Of Another Offer
                                    else if (rating > 0.5 && draftPlayerMain.Year < 5)
                                        t1 = 7;//In Case Of Impossibility
                                }

                                if (draftPlayerOptionValue != null && draftPlayerOptionValue.Year < 7)
                                {
                                    float rating = (float)draftPlayerOptionValue.Position / players.DataList.Where(p => p.PlayerType == draftPlayerOptionValue.PlayerType).ToList().Count;

                                    if (rating > 0.95 && draftPlayerOptionValue.Year < 4 && draftPlayerOptionValue.PlayerType != Player_Type.QB)
                                        t2 = 1;//First
                                    else if (rating > 0.95 && draftPlayerOptionValue.PlayerType != Player_Type.QB || (rating > 0.85 && draftPlayerOptionValue.Year < 4) && draftPlayerOptionValue.PlayerType != Player_Type.QB)
                                        t2 = 2;//Considered In Case Of Planned Logic
                                    else if (rating > 0.85 && draftPlayerOptionValue.PlayerType != Player_Type.QB || rating > 0.95 && draftPlayerOptionValue.PlayerType == Player_Type.QB)
                                        t2 = 3;//Considered In Case Of Optional Logic
                                    else if ((rating > 0.7 && draftPlayerOptionValue.Year < 3 && draftPlayerOptionValue.PlayerType != Player_Type.QB) || (rating > 0.85 && draftPlayerOptionValue.PlayerType == Player_Type.QB))
                                        t2 = 4;//Secondary Young Player
                                    else if (rating > 0.7 && draftPlayerOptionValue.Year < 5)
                                        t2 = 5;//Sporadically Interested
                                    else if (rating > 0.7)
                                        t2 = 6;//Considered In Case Conviction Or Attraction Of Another Offer
                                    else if (rating > 0.5 && draftPlayerOptionValue.Year < 5)
                                        t2 = 7;//In Case Of Impossibility
                                }

                                // An optional player choice keeps only the better-rated player. On
                                // a tie the main player is kept; an offer naming no player keeps
                                // its slots as they are.
                                if (transfert.DraftPlayerOption == TransfertOption.AJOIN && t1 <= t2 && draftPlayerMain != null)
                                {
                                    transfert.DraftPlayerMain = draftPlayerMain.PlayerType;
                                    transfert.DraftPlayerMainIdPlayer = draftPlayerMain.Id;
                                    // t2 is reset so the dropped player no longer counts in the
                                    // pooled score below.
                                    t2 = 10;
                                    transfert.DraftPlayerOptionValue = Player_Type.None;
                                    transfert.DraftPlayerOptionValueIdPlayer = 0;
                                    transfert.DraftPlayerOption = TransfertOption.NONE;
                                }
                                else if (transfert.DraftPlayerOption == TransfertOption.AJOIN && draftPlayerOptionValue != null)
                                {
                                    transfert.DraftPlayerMain = draftPlayerOptionValue.PlayerType;
                                    transfert.DraftPlayerMainIdPlayer = draftPlayerOptionValue.Id;
                                    // The kept player's grade moves into t1, so the pool holds it
                                    // once and the dropped slot counts as nothing.
                                    t1 = t2;
                                    t2 = 10;
                                    transfert.DraftPlayerOptionValue = Player_Type.None;
                                    transfert.DraftPlayerOptionValueIdPlayer = 0;
                                    transfert.DraftPlayerOption = TransfertOption.NONE;
                                }

                                // With optional rounds only the earlier round is kept. turn2 is
                                // reset to 10 so the dropped round is left out of the pool.
                                if (transfert.DraftTurnOption == TransfertOption.AJOIN)
                                {
                                    transfert.DraftTurnMain = turn1;
                                    transfert.DraftTurnOption = TransfertOption.NONE;
                                    transfert.DraftTurnOptionValue = 0;
                                    turn2 = 10;
                                }

                                // Pools both rounds and both player grades. Values of 10 (no round
                                // or no usable player) are dropped, and sorting leaves the two
                                // best entries in list[0] and list[1].
                                List<int> tempList = new List<int>() { (int)turn1, (int)turn2, t1, t2 };
                                List<int> list = tempList.Where(i => i < 10).ToList();

                                list.Sort();

                                int temp;

                                // Scores the pool on the 10 to 130 scale. With two or more entries
                                // only the two smallest count, using the same ladder as the round
                                // and player pairs. Example: turn1 2 and t1 3, with everything
                                // else at 10, give [2, 3], which scores 50.
                                switch (list.Count())
                                {
                                    // A lone entry scores as if it had no partner: 1 gives 40, 2
                                    // gives 80 and anything else 130.
                                    case 1:
                                        if (list[0] == 1)
                                            temp = 40;
                                        else if (list[0] == 2)
                                            temp = 80;
                                        else
                                            temp = 130;
                                        break;
                                    case 2:
                                        if (list[0] <= 1 && list[1] <= 4)
                                            temp = 10;
                                        else if (list[0] <= 1 && list[1] <= 6)
                                            temp = 20;
                                        else if (list[0] <= 1 && list[1] <= 7)
                                            temp = 30;
                                        else if (list[0] <= 1)
                                            temp = 40;
                                        else if (list[0] <= 2 && list[1] <= 6)
                                            temp = 50;
                                        else if (list[0] <= 2 && list[1] <= 7)
                                            temp = 60;
                                        else if (list[0] <= 2)
                                            temp = 80;
                                        else if (list[0] <= 3 && list[1] <= 6)
                                            temp = 100;
                                        else if (list[0] <= 3 && list[1] <= 7)
                                            temp = 120;
                                        else
                                            temp = 130;
                                        break;
                                    case 3:
                                        if (list[0] <= 1 && list[1] <= 4)
                                            temp = 10;
                                        else if (list[0] <= 1 && list[1] <= 6)
                                            temp = 20;
                                        else if (list[0] <= 1 && list[1] <= 7)
                                            temp = 30;
                                        else if (list[0] <= 1)
                                            temp = 40;
                                        else if (list[0] <= 2 && list[1] <= 6)
                                            temp = 50;
                                        else if (list[0] <= 2 && list[1] <= 7)
                                            temp = 60;
                                        else if (list[0] <= 2)
                                            temp = 80;
                                        else if (list[0] <= 3 && list[1] <= 6)
                                            temp = 100;
                                        else if (list[0] <= 3 && list[1] <= 7)
                                            temp = 120;
                                        else
                                            temp = 130;
                                        break;
                                    case 4:
                                        if (list[0] <= 1 && list[1] <= 4)
                                            temp = 10;
                                        else if (list[0] <= 1 && list[1] <= 6)
                                            temp = 20;
                                        else if (list[0] <= 1 && list[1] <= 7)
                                            temp = 30;
                                        else if (list[0] <= 1)
                                            temp = 40;
                                        else if (list[0] <= 2 && list[1] <= 6)
                                            temp = 50;
                                        else if (list[0] <= 2 && list[1] <= 7)
                                            temp = 60;
                                        else if (list[0] <= 2)
                                            temp = 80;
                                        else if (list[0] <= 3 && list[1] <= 6)
                                            temp = 100;
                                        else if (list[0] <= 3 && list[1] <= 7)
                                            temp = 120;
                                        else
                                            temp = 130;
                                        break;
                                    // An empty pool, meaning nothing usable was offered, gets the
                                    // worst score.
                                    default:
                                        temp = 130;
                                        break;
                                }

                                // The offer, possibly trimmed above to one player and one round,
                                // is validated only when its pooled score is no worse than the
                                // asking score priority1; otherwise it falls through to the
                                // delete.
                                if (temp <= priority1)
                                {
                                    sqlHandler = new SqlHandler(ShadowScheduler.Program.SqlConnectionParameters);
                                    if (Transfert.Instance.ValidateTransfert(sqlHandler, transfert).Status)
                                        break;
                                }
                            }
                        }

                        // Reached for every offer that was not accepted, either because it failed
                        // its checks or because ValidateTransfert reported no success. The object
                        // passed to the delete may carry fields rewritten above.
                        sqlHandler = new SqlHandler(ShadowScheduler.Program.SqlConnectionParameters);
                        sqlHandler.OpenConnection();
                        SqlQuery.Delete<SqlTableTransfert, SqlTransfert>(transfert, sqlHandler);

                        // Declined news is inserted only for bids from non-shadow teams; failed
                        // bids between shadow teams are deleted without news. The news uses the
                        // same open handler as the delete, before the connection is closed.
                        if (!teams.DataList.Any(t => t.Id == transfert.IdTeam))
                            News.InsertNewsTransferDeclined(transfert, sqlHandler);

                        sqlHandler.CloseConnection();
                    }
                }
            }
            // Reached once all shadow players are processed, however many transfers were accepted.
            return true;
        }
    }
}
