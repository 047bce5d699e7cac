/*
 * Wraps tower operations as Service.Async requests under "TowerService", built from the shared
 * client, a camelCase method name and the arguments in parameter order. Tab and open methods
 * return FUpdate, and actions such as favorites, quiz steps, sale and voting return bool.
 * Complaints, moves and bets return object. Most methods take a tower id as their first argument.
 */
namespace Gen {
	public class TowerService
	{
		/// <summary>
		/// Set once in the constructor and reused by every request.
		/// </summary>
		private readonly DALRITRO.Client.UserClient _client;

		public TowerService(DALRITRO.Client.UserClient client)
		{
			_client = client;
		}

		public Service.Async<bool> AddFavoriteTower(FUUID towerId)
		{
			return new Service.Async<bool>(_client,
				"TowerService",
				"addFavoriteTower",
				new object[]{towerId});
		}

		public Service.Async<object> Complain(FUUID towerId, string text)
		{
			return new Service.Async<object>(_client,
				"TowerService",
				"complain",
				new object[]{towerId, text});
		}

		/// <summary>
		/// Sent under the method name "deletePublication" with the towerId value as its only
		/// argument. It has a bool result, unlike PublicationService.DeletePublication, which has
		/// an object one.
		/// </summary>
		public Service.Async<bool> DeletePublication(FUUID towerId)
		{
			return new Service.Async<bool>(_client,
				"TowerService",
				"deletePublication",
				new object[]{towerId});
		}

		public Service.Async<bool> FinishPrivateTowerQuiz(FUUID towerId)
		{
			return new Service.Async<bool>(_client,
				"TowerService",
				"finishPrivateTowerQuiz",
				new object[]{towerId});
		}

		public Service.Async<FAuctionRulesUpdate> GetAuctionRules()
		{
			return new Service.Async<FAuctionRulesUpdate>(_client,
				"TowerService",
				"getAuctionRules",
				new object[]{});
		}

		public Service.Async<FUpdate> GetPrivateTowerAuctionTab(FUUID towerId)
		{
			return new Service.Async<FUpdate>(_client,
				"TowerService",
				"getPrivateTowerAuctionTab",
				new object[]{towerId});
		}

		public Service.Async<FUpdate> GetPrivateTowerMoveTab(FUUID towerId)
		{
			return new Service.Async<FUpdate>(_client,
				"TowerService",
				"getPrivateTowerMoveTab",
				new object[]{towerId});
		}

		public Service.Async<FUpdate> GetPrivateTowerVoteTab(FUUID towerId)
		{
			return new Service.Async<FUpdate>(_client,
				"TowerService",
				"getPrivateTowerVoteTab",
				new object[]{towerId});
		}

		public Service.Async<FUpdate> GetTowerRatingTab(FUUID towerId)
		{
			return new Service.Async<FUpdate>(_client,
				"TowerService",
				"getTowerRatingTab",
				new object[]{towerId});
		}

		public Service.Async<FUpdate> GetTowerVoteTab(FUUID towerId)
		{
			return new Service.Async<FUpdate>(_client,
				"TowerService",
				"getTowerVoteTab",
				new object[]{towerId});
		}

		/// <summary>
		/// The hash is sent as a string and the result is a bool; computing the hash from an image
		/// is left to the caller.
		/// </summary>
		public Service.Async<bool> HasImageHash(string hash)
		{
			return new Service.Async<bool>(_client,
				"TowerService",
				"hasImageHash",
				new object[]{hash});
		}

		/// <summary>
		/// Latitude and longitude go as doubles after the tower id, latitude first.
		/// </summary>
		public Service.Async<object> MovePrivateTower(FUUID towerId, double latitude, double longitude)
		{
			return new Service.Async<object>(_client,
				"TowerService",
				"movePrivateTower",
				new object[]{towerId, latitude, longitude});
		}

		public Service.Async<FUpdate> OpenTower(FUUID towerId)
		{
			return new Service.Async<FUpdate>(_client,
				"TowerService",
				"openTower",
				new object[]{towerId});
		}

		/// <summary>
		/// Adds the selected publication id as a second argument to what OpenTower sends.
		/// </summary>
		public Service.Async<FUpdate> OpenTowerWithSelectedPublication(FUUID towerId, FUUID selectedPublicationId)
		{
			return new Service.Async<FUpdate>(_client,
				"TowerService",
				"openTowerWithSelectedPublication",
				new object[]{towerId, selectedPublicationId});
		}

		public Service.Async<FPublication> PostSelfieChallenge(FSelfieChallenge selfieChallenge)
		{
			return new Service.Async<FPublication>(_client,
				"TowerService",
				"postSelfieChallenge",
				new object[]{selfieChallenge});
		}

		/// <summary>
		/// The bet goes as an FGold value, not a bare number.
		/// </summary>
		public Service.Async<object> PutBet(FUUID towerId, FGold bet)
		{
			return new Service.Async<object>(_client,
				"TowerService",
				"putBet",
				new object[]{towerId, bet});
		}

		public Service.Async<bool> RemoveFavoriteTower(FUUID towerId)
		{
			return new Service.Async<bool>(_client,
				"TowerService",
				"removeFavoriteTower",
				new object[]{towerId});
		}

		/// <summary>
		/// Saving sends the FQuizToSave with the tower id; FinishPrivateTowerQuiz is a separate
		/// request that takes only the tower id.
		/// </summary>
		public Service.Async<bool> SavePrivateTowerQuiz(FUUID towerId, FQuizToSave quizToSave)
		{
			return new Service.Async<bool>(_client,
				"TowerService",
				"savePrivateTowerQuiz",
				new object[]{towerId, quizToSave});
		}

		public Service.Async<bool> SellTowerToSystem(FUUID towerId)
		{
			return new Service.Async<bool>(_client,
				"TowerService",
				"sellTowerToSystem",
				new object[]{towerId});
		}

		/// <summary>
		/// initialPrice, betStep and finishTime are all long and are sent in that order after the
		/// tower id; their units are not defined here.
		/// </summary>
		public Service.Async<FUpdate> StartPrivateAuction(FUUID towerId, long initialPrice, long betStep, long finishTime)
		{
			return new Service.Async<FUpdate>(_client,
				"TowerService",
				"startPrivateAuction",
				new object[]{towerId, initialPrice, betStep, finishTime});
		}

		public Service.Async<bool> VoteOption(FUUID towerId, FUUID voteOptionId)
		{
			return new Service.Async<bool>(_client,
				"TowerService",
				"voteOption",
				new object[]{towerId, voteOptionId});
		}


	}
}
