/*
 * Defines the event-argument types that DataBaseLite's asynchronous calls hand to their Completed
 * subscribers, one type per call. Most pair a typed Result with an Error and the caller's
 * UserState, and the constructor sets Error to null. A raiser therefore attaches a failure after
 * construction, as GetListClampGamePlanLight.DoWork does with an object initializer. Results are
 * StatusInfo, bool, byte arrays, a list of StatEntry, or the Sql object and dictionary types. Two
 * types take no user state and leave UserState null. The last two derive from
 * AsyncCompletedEventArgs, which takes the error, the cancelled flag and the state in its
 * constructor, and their Result is assigned only after construction.
 */
namespace DataBaseLite
{
	using System;
	using System.ComponentModel;

	using DataBaseLite.Handler;
	using Server.Sql.Object;
	using Server.Sql.Specific;
	using Server.Tool;

	// The completion data the calls post and the first commit does not hold. Each follows its
	// siblings: the result and the caller's state are stored, and Error stays null until set.

	public class AddToScoutCompletedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Result is whatever the raiser passed, stored by reference. A StatusInfo carries its own
		/// Status flag, as FullTeamHandler's checks of result.Status show, so a handler can see a
		/// failure either as a false Status or as a non-null Error.
		/// </summary>
		public StatusInfo Result { get; set; }
		/// <summary>
		/// The constructor has no error parameter, so this public setter is the only way a failure
		/// reaches the handler. GetListClampGamePlanLight.DoWork shows the pattern: it assigns
		/// Error in an object initializer, which runs after the constructor body.
		/// </summary>
		public Exception Error { get; set; }
		/// <summary>
		/// UserState comes back exactly as the caller handed it in. This lets one handler that
		/// serves several outstanding calls match each completion to its request. Any object, null
		/// included, is accepted.
		/// </summary>
		public object UserState { get; set; }

		/// <summary>
		/// The constructor checks neither argument, so a null Result or a null UserState passes
		/// straight through and the handler has to cope with both.
		/// </summary>
		public AddToScoutCompletedEventArgs(StatusInfo result, object userState)
		{
			this.Result = result;
			// An auto-property of reference type already starts as null, so this assignment
			// changes nothing at runtime. Removing it from this class or any sibling keeps the
			// same behaviour.
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class BuyBudgetCompletedEventArgs : System.EventArgs
	{
		/// <summary>
		/// All three properties have public setters, and one instance is handed to every subscriber
		/// of the event. A handler that overwrites Result or Error therefore changes what the
		/// handlers called after it see.
		/// </summary>
		public StatusInfo Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		/// <summary>
		/// Nothing ties Result to Error: both can be set on the same instance. A handler that reads
		/// Result without first checking Error can act on a value that was produced alongside a
		/// failure.
		/// </summary>
		public BuyBudgetCompletedEventArgs(StatusInfo result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	/// <summary>
	/// An EventHandler&lt;T&gt; event names its args type, so a handler written for this class
	/// cannot be attached to an event that uses a sibling class, even though the members are
	/// identical.
	/// </summary>
	public class ChangeTitularDevelopmentCompletedEventArgs : System.EventArgs
	{
		public StatusInfo Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public ChangeTitularDevelopmentCompletedEventArgs(StatusInfo result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	/// <summary>
	/// Like its EventArgs siblings, this class has no Cancelled member. An abandoned call can only
	/// be reported through Error or through what Result holds.
	/// </summary>
	public class DeleteMailCompletedEventArgs : System.EventArgs
	{
		public StatusInfo Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public DeleteMailCompletedEventArgs(StatusInfo result, object userState)
		{
			// Only the reference is stored. If the raiser keeps the same StatusInfo and changes it
			// later, handlers that read Result afterwards see the change.
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class DeleteTransfertDeclineCompletedEventArgs : System.EventArgs
	{
		public StatusInfo Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public DeleteTransfertDeclineCompletedEventArgs(StatusInfo result, object userState)
		{
			this.Result = result;
			this.Error = null;
			// UserState keeps a reference to the caller's own object. A handler that mutates it
			// changes the object the caller still holds.
			this.UserState = userState;
		}
	}

	/// <summary>
	/// The class is not sealed, so a derived type can add members and still be raised wherever this
	/// type is expected.
	/// </summary>
	public class FirePlayerCompletedEventArgs : System.EventArgs
	{
		public StatusInfo Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public FirePlayerCompletedEventArgs(StatusInfo result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class InsertAccountHandlerCompletedEventArgs : System.EventArgs
	{
		public StatusInfo Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public InsertAccountHandlerCompletedEventArgs(StatusInfo result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class InsertTransfertCompletedEventArgs : System.EventArgs
	{
		public StatusInfo Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public InsertTransfertCompletedEventArgs(StatusInfo result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class LinkAccountToFacebookCompletedEventArgs : System.EventArgs
	{
		public StatusInfo Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public LinkAccountToFacebookCompletedEventArgs(StatusInfo result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	/// <summary>
	/// The properties are plain auto-properties with no locking. If a handler on another thread
	/// writes them while the args are being read, nothing here orders those accesses.
	/// </summary>
	public class LoginWithFacebookCompletedEventArgs : System.EventArgs
	{
		public StatusInfo Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public LoginWithFacebookCompletedEventArgs(StatusInfo result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	/// <summary>
	/// None of these types override Equals. Two instances holding the same Result and UserState
	/// still compare unequal, so code that matches completions must compare the properties
	/// themselves.
	/// </summary>
	public class PurchaseItemCompletedEventArgs : System.EventArgs
	{
		public StatusInfo Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public PurchaseItemCompletedEventArgs(StatusInfo result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class RemoveFromScoutCompletedEventArgs : System.EventArgs
	{
		public StatusInfo Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public RemoveFromScoutCompletedEventArgs(StatusInfo result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class RemoveTransfertWishCompletedEventArgs : System.EventArgs
	{
		public StatusInfo Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public RemoveTransfertWishCompletedEventArgs(StatusInfo result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class ResetPasswordCompletedEventArgs : System.EventArgs
	{
		public StatusInfo Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public ResetPasswordCompletedEventArgs(StatusInfo result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class SaveContractCompletedEventArgs : System.EventArgs
	{
		public StatusInfo Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public SaveContractCompletedEventArgs(StatusInfo result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class SaveDepthChartCompletedEventArgs : System.EventArgs
	{
		public StatusInfo Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public SaveDepthChartCompletedEventArgs(StatusInfo result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class SaveInfoGamePlayerCompletedEventArgs : System.EventArgs
	{
		public StatusInfo Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public SaveInfoGamePlayerCompletedEventArgs(StatusInfo result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class SavePlayerFavoriteCompletedEventArgs : System.EventArgs
	{
		public StatusInfo Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public SavePlayerFavoriteCompletedEventArgs(StatusInfo result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class SendSponsorshipCompletedEventArgs : System.EventArgs
	{
		public StatusInfo Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public SendSponsorshipCompletedEventArgs(StatusInfo result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class UpdateAccountHandlerCompletedEventArgs : System.EventArgs
	{
		public StatusInfo Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public UpdateAccountHandlerCompletedEventArgs(StatusInfo result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class UpdateGamePlanLightCompletedEventArgs : System.EventArgs
	{
		public StatusInfo Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public UpdateGamePlanLightCompletedEventArgs(StatusInfo result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class UpdateScoutCompletedEventArgs : System.EventArgs
	{
		public StatusInfo Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public UpdateScoutCompletedEventArgs(StatusInfo result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class UpdateTeamTypePlaybookCompletedEventArgs : System.EventArgs
	{
		public StatusInfo Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public UpdateTeamTypePlaybookCompletedEventArgs(StatusInfo result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class UpdateTransfertCompletedEventArgs : System.EventArgs
	{
		public StatusInfo Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public UpdateTransfertCompletedEventArgs(StatusInfo result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	/// <summary>
	/// This is the last of the StatusInfo-result classes built with caller state. The classes after
	/// it keep the same constructor form but change the Result type.
	/// </summary>
	public class ValidateTransfertCompletedEventArgs : System.EventArgs
	{
		public StatusInfo Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public ValidateTransfertCompletedEventArgs(StatusInfo result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	/// <summary>
	/// Two classes carry a bool Result. With no StatusInfo, any failure detail beyond true or false
	/// has to travel in Error.
	/// </summary>
	public class CreditSomeCyansCompletedEventArgs : System.EventArgs
	{
		/// <summary>
		/// A bool cannot be null, so a false here is ambiguous. It may be a real false answer or
		/// simply the value passed alongside a failure, and only Error tells them apart.
		/// </summary>
		public bool Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public CreditSomeCyansCompletedEventArgs(bool result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class IsAccountLinkedToFacebookCompletedEventArgs : System.EventArgs
	{
		/// <summary>
		/// As with CreditSomeCyans, false is also the default of a bool. A handler cannot read "not
		/// linked" from Result without first seeing that Error is null.
		/// </summary>
		public bool Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public IsAccountLinkedToFacebookCompletedEventArgs(bool result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class GetMatchSumaryCompletedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Result holds the array the raiser passed, not a copy. Writing into it from a handler
		/// alters the bytes that any other holder of the array sees. Null and a zero-length array
		/// are distinct cases.
		/// </summary>
		public byte[] Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public GetMatchSumaryCompletedEventArgs(byte[] result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class GetStatReplayCompletedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Storage is the same as in GetMatchSumary: the byte array is kept by reference, and its
		/// contents are not read or checked here.
		/// </summary>
		public byte[] Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public GetStatReplayCompletedEventArgs(byte[] result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class GetContractDemandCompletedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Result is a single contract object rather than a dictionary. This type does not say what
		/// an absent contract looks like, so a handler must allow for null.
		/// </summary>
		public SqlContract Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public GetContractDemandCompletedEventArgs(SqlContract result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class GetDataCharacterContainerCompletedEventArgs : System.EventArgs
	{
		public DataCharacterContainer Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public GetDataCharacterContainerCompletedEventArgs(DataCharacterContainer result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class GetSilverGameCompletedEventArgs : System.EventArgs
	{
		public SilverGame Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public GetSilverGameCompletedEventArgs(SilverGame result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class GetAccountCyansCompletedEventArgs : System.EventArgs
	{
		public SqlDictionaryAccount Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public GetAccountCyansCompletedEventArgs(SqlDictionaryAccount result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class GetAllPurchaseCompletedEventArgs : System.EventArgs
	{
		/// <summary>
		/// GetAllPurchase and GetPurchase both deliver a SqlDictionaryPurchase. Only the args type,
		/// not the Result type, tells a handler which of the two calls completed.
		/// </summary>
		public SqlDictionaryPurchase Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public GetAllPurchaseCompletedEventArgs(SqlDictionaryPurchase result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class GetPurchaseCompletedEventArgs : System.EventArgs
	{
		public SqlDictionaryPurchase Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public GetPurchaseCompletedEventArgs(SqlDictionaryPurchase result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class GetNextDraftCompletedEventArgs : System.EventArgs
	{
		/// <summary>
		/// GetNextDraft and SelectTurnExchange share SqlDictionaryTurnExchange as their Result
		/// type. The separate args classes are what keep their events apart.
		/// </summary>
		public SqlDictionaryTurnExchange Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public GetNextDraftCompletedEventArgs(SqlDictionaryTurnExchange result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class SelectTurnExchangeCompletedEventArgs : System.EventArgs
	{
		public SqlDictionaryTurnExchange Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public SelectTurnExchangeCompletedEventArgs(SqlDictionaryTurnExchange result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class SelectBonusAssitantCompletedEventArgs : System.EventArgs
	{
		public SqlDictionaryBonusAssitant Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public SelectBonusAssitantCompletedEventArgs(SqlDictionaryBonusAssitant result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class SelectBonusGMCompletedEventArgs : System.EventArgs
	{
		public SqlDictionaryBonusGM Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public SelectBonusGMCompletedEventArgs(SqlDictionaryBonusGM result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class SelectBonusHCCompletedEventArgs : System.EventArgs
	{
		public SqlDictionaryBonusHC Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public SelectBonusHCCompletedEventArgs(SqlDictionaryBonusHC result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class SelectChampionshipCompletedEventArgs : System.EventArgs
	{
		public SqlDictionaryChampionship Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public SelectChampionshipCompletedEventArgs(SqlDictionaryChampionship result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class SelectContractCompletedEventArgs : System.EventArgs
	{
		public SqlDictionaryContract Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public SelectContractCompletedEventArgs(SqlDictionaryContract result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class SelectFormationCompletedEventArgs : System.EventArgs
	{
		public SqlDictionaryFormation Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public SelectFormationCompletedEventArgs(SqlDictionaryFormation result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class SelectGamePlanLightCompletedEventArgs : System.EventArgs
	{
		public SqlDictionaryGamePlanLight Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public SelectGamePlanLightCompletedEventArgs(SqlDictionaryGamePlanLight result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class SelectInfoGamePlayerCompletedEventArgs : System.EventArgs
	{
		public SqlDictionaryInfoGamePlayer Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public SelectInfoGamePlayerCompletedEventArgs(SqlDictionaryInfoGamePlayer result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class SelectInfoPlayerFavoriteCompletedEventArgs : System.EventArgs
	{
		public SqlDictionaryInfoPlayerFavorite Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public SelectInfoPlayerFavoriteCompletedEventArgs(SqlDictionaryInfoPlayerFavorite result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class SelectInfoPlayerOrderCompletedEventArgs : System.EventArgs
	{
		public SqlDictionaryInfoPlayerOrder Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public SelectInfoPlayerOrderCompletedEventArgs(SqlDictionaryInfoPlayerOrder result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class SelectLeaderPlayersCompletedEventArgs : System.EventArgs
	{
		/// <summary>
		/// The player and team leader results use different dictionary types. A handler written for
		/// one cannot use the other's Result as it stands.
		/// </summary>
		public SqlDictionaryStatLeaderPlayer Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public SelectLeaderPlayersCompletedEventArgs(SqlDictionaryStatLeaderPlayer result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class SelectLeaderTeamsCompletedEventArgs : System.EventArgs
	{
		public SqlDictionaryStatLeaderTeam Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public SelectLeaderTeamsCompletedEventArgs(SqlDictionaryStatLeaderTeam result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class SelectPlayerGameKnowledgeCompletedEventArgs : System.EventArgs
	{
		public SqlDictionaryPlayerGameKnowledge Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public SelectPlayerGameKnowledgeCompletedEventArgs(SqlDictionaryPlayerGameKnowledge result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class SelectPlayerJoinCompletedEventArgs : System.EventArgs
	{
		/// <summary>
		/// SelectPlayerJoin, SelectPlayerJoinLight, SelectPlayerScouted, SelectPlayerTransferable
		/// and SelectPlayerShortList all deliver a SqlDictionaryPlayerJoin. A handler shared across
		/// them cannot tell from the Result type which query ran.
		/// </summary>
		public SqlDictionaryPlayerJoin Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public SelectPlayerJoinCompletedEventArgs(SqlDictionaryPlayerJoin result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class SelectPlayerJoinLightCompletedEventArgs : System.EventArgs
	{
		public SqlDictionaryPlayerJoin Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public SelectPlayerJoinLightCompletedEventArgs(SqlDictionaryPlayerJoin result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class SelectPlayerScoutedCompletedEventArgs : System.EventArgs
	{
		public SqlDictionaryPlayerJoin Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public SelectPlayerScoutedCompletedEventArgs(SqlDictionaryPlayerJoin result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class SelectPlayerTransferableCompletedEventArgs : System.EventArgs
	{
		public SqlDictionaryPlayerJoin Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public SelectPlayerTransferableCompletedEventArgs(SqlDictionaryPlayerJoin result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class SelectPlayerMainStatCompletedEventArgs : System.EventArgs
	{
		public SqlDictionaryStatAgrPlayerMain Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public SelectPlayerMainStatCompletedEventArgs(SqlDictionaryStatAgrPlayerMain result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class SelectPlayerStatLogCompletedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Result is the List itself. A handler that adds or removes entries changes the list the
		/// raiser passed, and an empty list and null are separate cases that this type leaves to
		/// the handler.
		/// </summary>
		public System.Collections.Generic.List<StatEntry> Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public SelectPlayerStatLogCompletedEventArgs(System.Collections.Generic.List<StatEntry> result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class SelectShortListCompletedEventArgs : System.EventArgs
	{
		public SqlDictionaryTeamShortList Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public SelectShortListCompletedEventArgs(SqlDictionaryTeamShortList result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class SelectTeamCompletedEventArgs : System.EventArgs
	{
		public SqlDictionaryTeam Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public SelectTeamCompletedEventArgs(SqlDictionaryTeam result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class SelectTeamScoutCompletedEventArgs : System.EventArgs
	{
		public SqlDictionaryTeamScout Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public SelectTeamScoutCompletedEventArgs(SqlDictionaryTeamScout result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class SelectTransactionCompletedEventArgs : System.EventArgs
	{
		public SqlDictionaryTransaction Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		public SelectTransactionCompletedEventArgs(SqlDictionaryTransaction result, object userState)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = userState;
		}
	}

	public class NewMailCompletedEventArgs : System.EventArgs
	{
		public StatusInfo Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		/// <summary>
		/// Unlike the classes above, this constructor takes no user state, so a raiser cannot pass
		/// a caller's object through it.
		/// </summary>
		public NewMailCompletedEventArgs(StatusInfo result)
		{
			this.Result = result;
			this.Error = null;
			// UserState starts null and stays null unless the raiser assigns it later. A handler
			// cannot match a NewMail completion to a request by its state.
			this.UserState = null;
		}
	}

	public class RegisterTrainingCompletedEventArgs : System.EventArgs
	{
		public StatusInfo Result { get; set; }
		public Exception Error { get; set; }
		public object UserState { get; set; }

		/// <summary>
		/// This is the same single-argument form as NewMailCompletedEventArgs. Error and UserState
		/// both start null, and only the public setters can change them.
		/// </summary>
		public RegisterTrainingCompletedEventArgs(StatusInfo result)
		{
			this.Result = result;
			this.Error = null;
			this.UserState = null;
		}
	}

	/// <summary>
	/// This class derives from AsyncCompletedEventArgs instead of EventArgs. Error, Cancelled and
	/// UserState come from the base class, which sets them once in its constructor and exposes them
	/// read-only.
	/// </summary>
	public class SelectPlayerShortListCompletedEventArgs : AsyncCompletedEventArgs
	{
		/// <summary>
		/// Result is not a constructor argument and starts null. The raiser must assign it after
		/// construction, or handlers see null even for a call that succeeded. Its getter does not
		/// call the base's RaiseExceptionIfNecessary, so reading it never throws, even when Error
		/// is set or Cancelled is true.
		/// </summary>
		public SqlDictionaryPlayerJoin Result { get; set; }

		/// <summary>
		/// All three values pass straight to the base constructor. Unlike the EventArgs siblings,
		/// this type can report cancellation, and its Error cannot be changed after construction.
		/// </summary>
		public SelectPlayerShortListCompletedEventArgs(Exception error, bool cancelled, object userState)
			: base(error, cancelled, userState)
		{
		}
	}

	/// <summary>
	/// This has the same base-class form as SelectPlayerShortListCompletedEventArgs, with a
	/// SqlDictionaryStatAgrTeamGame result.
	/// </summary>
	public class SelectStatAgrTeamGameCompletedEventArgs : AsyncCompletedEventArgs
	{
		/// <summary>
		/// As with the shortlist type, Result is set after construction. A handler has to check
		/// Error and Cancelled itself, because this getter does no checking.
		/// </summary>
		public SqlDictionaryStatAgrTeamGame Result { get; set; }

		/// <summary>
		/// With error null and cancelled false, the base properties report success and only Result,
		/// assigned afterwards, carries data. With a non-null error, Error is fixed for the
		/// lifetime of the instance.
		/// </summary>
		public SelectStatAgrTeamGameCompletedEventArgs(Exception error, bool cancelled, object userState)
			: base(error, cancelled, userState)
		{
		}
	}
}
