/*
 * Declares the completion argument types handed to subscribers of world, team, player, draft,
 * training and short-list operations. Two shapes appear. The EventArgs-based ones take a result
 * and caller state in the constructor, start with Error null, and leave Error and UserState
 * settable so the raising code can attach a caught exception afterwards. The
 * AsyncCompletedEventArgs-based ones fix error, cancellation and caller state at construction and
 * expose Result as a property filled in after the object is built. None of these Result getters
 * check Error, so subscribers inspect Error themselves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Server.Sql.Object;
using Server.Tool;

namespace DataBaseLite
{
    /// <summary>
    /// Alongside the result it carries a Login flag taken from the constructor and stored as given;
    /// nothing in these types reads it.
    /// </summary>
    public class WorldConnectionCompletedEventArgs : EventArgs
    {
        public SqlDictionaryInfoCurrent Result { get; set; }
        public Boolean Login { get; set; }
        public Exception Error { get; set; }
        public object UserState { get; set; }

        /// <summary>
        /// Unlike the other EventArgs-based constructors, this one takes a third value, login,
        /// before the caller state.
        /// </summary>
        public WorldConnectionCompletedEventArgs(SqlDictionaryInfoCurrent result, Boolean login, object userState)
        {
            Result = result;
            this.Error = null;
            this.UserState = userState;
            this.Login = login;
        }
    }

    /// <summary>
    /// Reports an update as a StatusInfo; Error stays null unless the raising code assigns a caught
    /// exception after construction.
    /// </summary>
    public class UpdateTeamCompletedEventArgs : EventArgs
    {
        public StatusInfo Result { get; set; }
        public Exception Error { get; set; }
        public object UserState { get; set; }

        public UpdateTeamCompletedEventArgs(StatusInfo result, object userState)
        {
            Result = result;
            this.Error = null;
            this.UserState = userState;
        }
    }

    /// <summary>
    /// Carries a SqlDictionaryPlayerRotation from a select, while the insert and update types that
    /// follow carry only a StatusInfo.
    /// </summary>
    public class SelectPlayerRotationCompletedEventArgs : EventArgs
    {
        public SqlDictionaryPlayerRotation Result { get; set; }
        public Exception Error { get; set; }
        public object UserState { get; set; }

        public SelectPlayerRotationCompletedEventArgs(SqlDictionaryPlayerRotation result, object userState)
        {
            Result = result;
            Error = null;
            UserState = userState;
        }
    }

    public class InsertPlayerRotationCompletedEventArgs : EventArgs
    {
        public StatusInfo Result { get; set; }
        public Exception Error { get; set; }
        public object UserState { get; set; }

        public InsertPlayerRotationCompletedEventArgs(StatusInfo result, object userState)
        {
            this.Result = result;
            this.Error = null;
            this.UserState = userState;
        }
    }
    /// <summary>
    /// Insert and update of a player rotation share this exact shape; only the type tells a
    /// subscriber which one finished.
    /// </summary>
    public class UpdatePlayerRotationCompletedEventArgs : EventArgs
    {
        public StatusInfo Result { get; set; }
        public Exception Error { get; set; }
        public object UserState { get; set; }

        public UpdatePlayerRotationCompletedEventArgs(StatusInfo result, object userState)
        {
            Result = result;
            Error = null;
            UserState = userState;
        }
    }


    /// <summary>
    /// First AsyncCompletedEventArgs-based type in this file; Cancelled is available here, unlike
    /// in the EventArgs-based types above.
    /// </summary>
    public class SelectPlayerJoinMoreCompletedEventArgs : AsyncCompletedEventArgs
    {
        public SqlDictionaryPlayerJoin Result { get; set; }
        /// <summary>
        /// error, cancelled and userState go to the base and are read-only afterwards; only Result
        /// can still be assigned once the object exists.
        /// </summary>
        public SelectPlayerJoinMoreCompletedEventArgs(Exception error, Boolean cancelled, object userState) : base(error, cancelled, userState) { }
    }

    /// <summary>
    /// Result is a SqlDictionaryDraftRoundJoin, assigned after construction like every Result in
    /// this shape.
    /// </summary>
    public class SelectDraftRoundJoinCompletedEventArgs : AsyncCompletedEventArgs
    {
        public SqlDictionaryDraftRoundJoin Result { get; set; }
        public SelectDraftRoundJoinCompletedEventArgs(Exception error, Boolean cancelled, object userState) : base(error, cancelled, userState) { }
    }

    /// <summary>
    /// Result is a SqlInfoDraftTeamPlayerType object rather than a StatusInfo, for both this insert
    /// type and the update type below.
    /// </summary>
    public class InsertInfoDraftTeamPlayerTypeCompletedEventArgs : AsyncCompletedEventArgs
    {
        public SqlInfoDraftTeamPlayerType Result { get; set; }
        public InsertInfoDraftTeamPlayerTypeCompletedEventArgs(Exception error, Boolean cancelled, object userState) : base(error, cancelled, userState) { }
    }


    public class UpdateInfoDraftTeamPlayerTypeCompletedEventArgs : AsyncCompletedEventArgs
    {
        public SqlInfoDraftTeamPlayerType Result { get; set; }
        public UpdateInfoDraftTeamPlayerTypeCompletedEventArgs(Exception error, Boolean cancelled, object userState) : base(error, cancelled, userState) { }
    }
    /// <summary>
    /// Unlike its two neighbours, which return a SqlInfoDraftTeamPlayerType, this one returns only
    /// a StatusInfo.
    /// </summary>
    public class UpdateInfoDraftTeamPlayersCompletedEventArgs : AsyncCompletedEventArgs
    {
        public StatusInfo Result { get; set; }
        public UpdateInfoDraftTeamPlayersCompletedEventArgs(Exception error, Boolean cancelled, object userState) : base(error, cancelled, userState) { }
    }


    /// <summary>
    /// Shares the SqlDictionaryPlayerJoin result type with SelectPlayerJoinMore and
    /// SelectPlayerDepthChart, so the argument type alone tells these operations apart.
    /// </summary>
    public class SelectPlayerJoinDraftListCompletedEventArgs : AsyncCompletedEventArgs
    {
        public SqlDictionaryPlayerJoin Result { get; set; }
        public SelectPlayerJoinDraftListCompletedEventArgs(Exception error, Boolean cancelled, object userState) : base(error, cancelled, userState) { }
    }

    /// <summary>
    /// Returns a SqlDictionaryInfoDraftTeamPlayerType, where the insert and update types return a
    /// single SqlInfoDraftTeamPlayerType.
    /// </summary>
    public class SelectInfoDraftTeamPlayerTypeCompletedEventArgs : AsyncCompletedEventArgs
    {
        public SqlDictionaryInfoDraftTeamPlayerType Result { get; set; }
        public SelectInfoDraftTeamPlayerTypeCompletedEventArgs(Exception error, Boolean cancelled, object userState) : base(error, cancelled, userState) { }
    }

    /// <summary>
    /// Result is a single SqlInfoDraftTeamPlayer, while the delete types that follow report only a
    /// StatusInfo.
    /// </summary>
    public class InsertInfoDraftTeamPlayerCompletedEventArgs : AsyncCompletedEventArgs
    {
        public SqlInfoDraftTeamPlayer Result { get; set; }
        public InsertInfoDraftTeamPlayerCompletedEventArgs(Exception error, Boolean cancelled, object userState) : base(error, cancelled, userState) { }
    }

    public class DeleteInfoDraftTeamPlayerCompletedEventArgs : AsyncCompletedEventArgs
    {
        public StatusInfo Result { get; set; }
        public DeleteInfoDraftTeamPlayerCompletedEventArgs(Exception error, Boolean cancelled, object userState) : base(error, cancelled, userState) { }
    }

    /// <summary>
    /// The two team-level delete types share one shape; which delete finished is known only from
    /// the type.
    /// </summary>
    public class DeleteTeamInfoDraftTeamPlayerTypeCompletedEventArgs : AsyncCompletedEventArgs
    {
        public StatusInfo Result { get; set; }
        public DeleteTeamInfoDraftTeamPlayerTypeCompletedEventArgs(Exception error, Boolean cancelled, object userState) : base(error, cancelled, userState) { }
    }

    public class DeleteTeamInfoDraftTeamPlayerCompletedEventArgs : AsyncCompletedEventArgs
    {
        public StatusInfo Result { get; set; }
        public DeleteTeamInfoDraftTeamPlayerCompletedEventArgs(Exception error, Boolean cancelled, object userState) : base(error, cancelled, userState) { }
    }

    /// <summary>
    /// Back to the EventArgs shape: the constructor takes the result and caller state, and Error is
    /// left null for the raising code to set.
    /// </summary>
    public class SelectPlayerInjuryCompletedEventArgs : EventArgs
    {
        public SqlDictionaryPlayerInjury Result { get; set; }
        public Exception Error { get; set; }
        public object UserState { get; set; }

        public SelectPlayerInjuryCompletedEventArgs(SqlDictionaryPlayerInjury result, object userState)
        {
            Result = result;
            Error = null;
            UserState = userState;
        }
    }

    public class GetChampionsCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// Result maps each TypeChampion to a Champion, so any TypeChampion appears at most once as
        /// a key.
        /// </summary>
        public Dictionary<Tool.Championship.TypeChampion, Tool.Championship.Champion> Result { get; set; }
        public Exception Error { get; set; }
        public object UserState { get; set; }

        public GetChampionsCompletedEventArgs(Dictionary<Tool.Championship.TypeChampion, Tool.Championship.Champion> result, object userState)
        {
            Result = result;
            Error = null;
            UserState = userState;
        }
    }

    public class SelectTeamIdsCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// Result is a list of UInt64 values rather than full records.
        /// </summary>
        public List<UInt64> Result { get; set; }
        public Exception Error { get; set; }
        public object UserState { get; set; }

        public SelectTeamIdsCompletedEventArgs(List<UInt64> result, object userState)
        {
            Result = result;
            Error = null;
            UserState = userState;
        }
    }

    public class SelectTablePlayerTypeCompletedEventArgs : EventArgs
    {
        public SqlDictionaryPlayerType Result { get; set; }
        public Exception Error { get; set; }
        public object UserState { get; set; }

        public SelectTablePlayerTypeCompletedEventArgs(SqlDictionaryPlayerType result, object userState)
        {
            Result = result;
            Error = null;
            UserState = userState;
        }
    }

    public class SelectStatAgrTeamCompletedEventArgs : EventArgs
    {
        public SqlDictionaryStatAgrTeam Result { get; set; }
        public Exception Error { get; set; }
        public object UserState { get; set; }

        public SelectStatAgrTeamCompletedEventArgs(SqlDictionaryStatAgrTeam result, object userState)
        {
            Result = result;
            Error = null;
            UserState = userState;
        }
    }

    /// <summary>
    /// Result is the only type in this file taken from ProviderLite rather than Server.Sql.Object.
    /// </summary>
    public class GetPlayerTypeNumberCompletedEventArgs : AsyncCompletedEventArgs
    {
        public ProviderLite.PlayerTypeNumber Result { get; set; }
        public GetPlayerTypeNumberCompletedEventArgs(Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { }
    }

    /// <summary>
    /// Add and remove on the short list share this shape; both report only a StatusInfo.
    /// </summary>
    public class AddListToShortListCompletedEventArgs : AsyncCompletedEventArgs
    {
        public StatusInfo Result { get; set; }
        public AddListToShortListCompletedEventArgs(Exception error, Boolean cancelled, object userState) : base(error, cancelled, userState) { }
    }

    public class RemoveListFromShortListCompletedEventArgs : AsyncCompletedEventArgs
    {
        public StatusInfo Result { get; set; }
        public RemoveListFromShortListCompletedEventArgs(Exception error, Boolean cancelled, object userState) : base(error, cancelled, userState) { }
    }

    /// <summary>
    /// Uses the EventArgs shape, so it has no Cancelled flag; failure reaches the subscriber
    /// through Error or the StatusInfo.
    /// </summary>
    public class DeleteTransfertCompletedEventArgs : EventArgs
    {
        public StatusInfo Result { get; set; }
        public Exception Error { get; set; }
        public object UserState { get; set; }

        public DeleteTransfertCompletedEventArgs(StatusInfo result, object userState)
        {
            Result = result;
            Error = null;
            UserState = userState;
        }
    }

    public class SelectTwoTeamDepthChartCompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Result holds an array of SqlDictionaryPlayerJoin values in one completion; its length is
        /// whatever the raising code assigns.
        /// </summary>
        public SqlDictionaryPlayerJoin[] Result { get; set; }
        public SelectTwoTeamDepthChartCompletedEventArgs(Exception error, Boolean cancelled, object userState) : base(error, cancelled, userState) { }
    }

    public class SelectPlayerDepthChartCompletedEventArgs : AsyncCompletedEventArgs
    {
        public SqlDictionaryPlayerJoin Result { get; set; }
        public SelectPlayerDepthChartCompletedEventArgs(Exception error, Boolean cancelled, object userState) : base(error, cancelled, userState) { }
    }

    public class SelectTrainingResultCompletedEventArgs : AsyncCompletedEventArgs
    {
        public SqlDictionaryTrainingResult Result { get; set; }
        public SelectTrainingResultCompletedEventArgs(Exception error, Boolean cancelled, object userState) : base(error, cancelled, userState) { }
    }

    public class SelectTrainingGameResultCompletedEventArgs : AsyncCompletedEventArgs
    {
        public SqlDictionaryTrainingGameResult Result { get; set; }
        public SelectTrainingGameResultCompletedEventArgs(Exception error, Boolean cancelled, object userState) : base(error, cancelled, userState) { }
    }

    public class SelectInfoPlayerMatchModifierCompletedEventArgs : AsyncCompletedEventArgs
    {
        public SqlDictionaryInfoPlayerMatchModifier Result { get; set; }
        public SelectInfoPlayerMatchModifierCompletedEventArgs(Exception error, Boolean cancelled, object userState) : base(error, cancelled, userState) { }
    }

    public class SelectInfoTeamMatchModifierCompletedEventArgs : AsyncCompletedEventArgs
    {
        public SqlDictionaryInfoTeamMatchModifier Result { get; set; }
        public SelectInfoTeamMatchModifierCompletedEventArgs(Exception error, Boolean cancelled, object userState) : base(error, cancelled, userState) { }
    }

    public class SelectPlayerAverageKnowledgeCompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Result is a Single, so it reads 0 if never assigned, for example when the raising code
        /// sets only Error; check Error before trusting a zero.
        /// </summary>
        public Single Result { get; set; }
        public SelectPlayerAverageKnowledgeCompletedEventArgs(Exception error, Boolean cancelled, object userState) : base(error, cancelled, userState) { }
    }

    public class CreateWorldCompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Result is a UInt64 and reads 0 when unassigned; New is a separate flag that stays false
        /// until set.
        /// </summary>
        public UInt64 Result { get; set; }
        public Boolean New { get; set; }
        public CreateWorldCompletedEventArgs(Exception error, Boolean cancelled, object userState) : base(error, cancelled, userState) { }
    }

    public class SelectSelectPlayerSkillsNameCompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Two string results come back together; each is null unless the raising code assigns it.
        /// </summary>
        public String Result1 { get; set; }
        public String Result2 { get; set; }
        public SelectSelectPlayerSkillsNameCompletedEventArgs(Exception error, Boolean cancelled, object userState) : base(error, cancelled, userState) { }
    }
}
