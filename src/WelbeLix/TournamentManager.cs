/*
 * Coordinates the tournament panels from server data that arrives through FrontEndManager events,
 * kept in per-tournament arrays that share the index order of the tournament list.
 * OnTournamentList stores the list, resets those arrays and asks for user data.
 * OnTournamentGetUser marks joined tournaments and asks for each one's position, and
 * OnTournamentUserPosition fills in score, position and reward. A scroller click sets the static
 * currentIndex and currentId, and the panel openers read the list entry at that index. Static
 * methods forward UI calls to the single instance stored in Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace WelbeLix {
	public class TournamentManager : MonoBehaviour {

		public static int minLevel;

		/// <summary>
		/// Assigned in Awake; the static wrappers dereference it, so they need a live instance.
		/// </summary>
		static TournamentManager instance;
		/// <summary>
		/// Set together by ButtonPressed: currentIndex indexes listJson and the parallel arrays,
		/// and currentId is the unquoted id at that index.
		/// </summary>
		static int currentIndex;
		static string currentId;

		[SerializeField] TournamentHistory tournamentHistory;
		[SerializeField] TournamentJoin tournamentJoin;
		[SerializeField] TournamentAbout tournamentAbout;
		[SerializeField] TournamentGameList tournamentGameList;
		[SerializeField] TournamentGamePick tournamentGamePick;

		/// <summary>
		/// Its order defines the indexes of tourIDs, joinedTours and the user result arrays.
		/// </summary>
		List<JSONObject> listJson;
		/// <summary>
		/// Both filled by OnTournamentGetUser; InitTournamentGames takes entry i of the score list
		/// as belonging to entry i of the joined list.
		/// </summary>
		List<JSONObject> tourScoresListJson;
		List<JSONObject> joinedToursListJson;

		/// <summary>
		/// Picks the entry in each localized JSON list: Bulgarian 0, Russian 1, English 2.
		/// </summary>
		int languageIndex;
		bool[] joinedTours;
		/// <summary>
		/// Starts empty so that OnTournamentGetUser matches nothing if user data arrives before any
		/// tournament list.
		/// </summary>
		string[] tourIDs = new string[0];
		string[] userRewards;
		string[] userScores;
		string[] userPositions;
		int historyGamesCount;

		/// <summary>
		/// Set after a successful join so that the next user-data reply opens the game list.
		/// </summary>
		bool joinWait;


		void Awake() {
			instance = this;
		
		}

		void Start() {

			SetFrontEndListeners();

			SetLanguageIndex();
			LanguageManager.OnLanguageChange += SetLanguageIndex;

			Scroller_Tour.Instance.OnButtonClick += ButtonPressed;
			Status_Scroller.instance.OnGamePlay += _OpenGamePick;
			// Registered after SetLanguageIndex, and delegates run in subscription order, so the
			// names are rebuilt with the already updated index.
			LanguageManager.OnLanguageChange += OnLanguageChange;

		}

		void OnDestroy() {

			LanguageManager.OnLanguageChange -= SetLanguageIndex;
			LanguageManager.OnLanguageChange -= OnLanguageChange;

			FrontEndManager.onTournamentList -= OnTournamentList;
			FrontEndManager.onTournamentJoin -= OnTournamentJoin;
			FrontEndManager.onTournamentUserPosition -= OnTournamentUserPosition;
			FrontEndManager.onTournamentGetUser -= OnTournamentGetUser;
			FrontEndManager.onTournamentHistory -= OnTournamentHistory;
			FrontEndManager.onTournamentTop -= OnTournamentTop;

		}

		void ButtonPressed(int index) {

			currentIndex = index;
			// Requires OnTournamentList to have run; index must be within the list.
			currentId = tourIDs[currentIndex];

			if(joinedTours[index])
				_OpenGameList();
			else 
				_OpenJoin();

		}

		void SetLanguageIndex() {

			// Any other language leaves languageIndex unchanged, starting at 0.
			switch (LanguageManager.language) {

			case LanguageManager.Language.Bulgarian:
				languageIndex = 0;
				break;

			case LanguageManager.Language.Russian:
				languageIndex = 1;
				break;

			case LanguageManager.Language.English:
				languageIndex = 2;
				break;
			}
		}

		//	public

		public static void OpenHistory() {
			
			instance._OpenHistory();

		}

		public static void JoinTournament() {

			// The reply is handled by OnTournamentJoin.
			FrontEndManager.instance.post_getTournamentJoin(currentId);

		}

		public static void OpenJoin() {
			
			instance._OpenJoin();

		}

		public static void OpenAbout(bool fromJoin = false) {

			instance._OpenAbout(fromJoin);

		}

		public static void OpenGameList() {

			instance._OpenGameList();

		}

		public static void OpenGamePick() {

			instance._OpenGamePick();

		}

		public static void PlayGame(string type) {
			MenuManager.SetWaitingForGame();
			PopUps.SetWaitingScreen(true, 5f, true);
			FrontEndManager.instance.sendFindRoom(type, currentId);
		}

		public static void CloseToStartGame() {
			
			instance.tournamentGameList.gameObject.SetActive(false);
			instance.tournamentGamePick.gameObject.SetActive(false);
			instance.tournamentAbout.gameObject.SetActive(false);
			instance.tournamentJoin.gameObject.SetActive(false);
			instance.tournamentHistory.gameObject.SetActive(false);

		}

		//	private

		void _OpenHistory() {
			
			// Marking the tournament joined here sends the next ButtonPressed for it to the game
			// list.
			joinedTours[currentIndex] = true;

			tournamentHistory.Open(historyGamesCount);

		}

		void _OpenJoin() {

			long endDate = Convert.ToInt64(listJson[currentIndex].GetField("endDate").ToString());
			// ToString on a JSON string keeps its quotes; removing the first and last character
			// turns "\"Cup\"" into "Cup".
			string name = listJson[currentIndex].GetField("name").list[languageIndex].ToString().Remove(0,1);
			name = name.Remove(name.Length - 1, 1);
			string description = listJson[currentIndex].GetField("shortDescription").list[languageIndex].ToString().Remove(0,1);
			description = description.Remove(description.Length - 1, 1);
			tournamentJoin.Open(endDate, description, name);

		}

		void _OpenAbout(bool fromJoin) {
			long endDate = Convert.ToInt64(listJson[currentIndex].GetField("endDate").ToString());
			string name = listJson[currentIndex].GetField("name").list[languageIndex].ToString().Remove(0,1);
			name = name.Remove(name.Length - 1, 1);
			string info = listJson[currentIndex].GetField("info").list[languageIndex].ToString().Remove(0,1);
			string rewardInfo = listJson[currentIndex].GetField("rewardInfo").list[languageIndex].ToString().Remove(0,1);
			info = info.Remove(info.Length - 1, 1);
			rewardInfo = rewardInfo.Remove(rewardInfo.Length - 1, 1);
			tournamentAbout.Open(fromJoin, name, endDate, info, rewardInfo);
		}

		void _OpenGameList() {
		
			// Requests the leaderboard first; the reply fills Position_Manager in OnTournamentTop.
			FrontEndManager.instance.post_getTournamentTop(currentId);

			long endDate = Convert.ToInt64(listJson[currentIndex].GetField("endDate").ToString());
			string name = listJson[currentIndex].GetField("name").list[languageIndex].ToString().Remove(0,1);
			name = name.Remove(name.Length - 1, 1);

			DebugConsole.Log("_OpenGameList Score " + userScores[currentIndex] + ", Position " + userPositions[currentIndex] + ", Reward " + userRewards[currentIndex]);

			// Shows cached results, which are null until OnTournamentUserPosition fills them; that
			// handler refreshes this panel via SetPlayerResult when its index is current.
			tournamentGameList.Open(name, endDate, userScores[currentIndex], userPositions[currentIndex], userRewards[currentIndex]);

			List<JSONObject> rewardsJson = listJson[currentIndex].GetField("rewards").list;

			string[] rewardList = new string[rewardsJson.Count];

			for (int i = 0; i < rewardsJson.Count; i++) {
				// Rewards are passed as raw JSON text.
				rewardList[i] = rewardsJson[i].ToString();
			}

			Reward_Manager.instance.InitScroller(rewardList);

			InitTournamentGames();

		}

		void _OpenGameListAfterJoinRequest() {
			joinWait = false;
			// joinWait is cleared first, so a later user-data reply does not reopen the list.
			_OpenGameList();
			tournamentJoin.gameObject.SetActive(false);
			tournamentAbout.gameObject.SetActive(false);
		}

		void InitTournamentGames() {

			// If currentId is not among the joined tournaments, these empty arrays are passed to
			// Status_Scroller.
			string[] capCounts = new string[0];
			string[] scores = new string[0];
			string[] capScores = new string[0];
			string[] marsScores = new string[0];
			string[] winScores = new string[0];
			string[] gamePoints = new string[0];
			string[] totalScores = new string[0];


			//	calculate game scores
			for (int i = 0; i < joinedToursListJson.Count; i++) {
				// The id is compared with quotes added, because the JSON ToString keeps them.
				if(joinedToursListJson[i].GetField("_id").ToString() == "\"" + currentId + "\"") {

					// Uses the same index i in the score list.
					List<JSONObject> gameScores = tourScoresListJson[i].GetField("scores").list;

					capCounts = new string[gameScores.Count];
					scores = new string[gameScores.Count];
					capScores = new string[gameScores.Count];
					marsScores = new string[gameScores.Count];
					winScores = new string[gameScores.Count];
					gamePoints = new string[gameScores.Count];
					totalScores = new string[gameScores.Count];

					for (int u = 0; u < gameScores.Count; u++) {
						gamePoints[u] = gameScores[u].GetField("score").ToString();
						List<JSONObject> dataList = gameScores[u].GetField("info").list;
						for (int o = 0; o < dataList.Count; o++) {

							string type = dataList[o].GetField("type").ToString().Remove(0,1);
							type = type.Remove(type.Length-1,1);

							switch (type) {
							case "gameScore":
								scores[u] = dataList[o].GetField("score").ToString();
								break;

							case "capout":
								capScores[u] = dataList[o].GetField("score").ToString();
								capCounts[u] = dataList[o].GetField("count").ToString();
								break;

							case "win":
								winScores[u] = dataList[o].GetField("score").ToString();
								break;

							case "mars":
								marsScores[u] = dataList[o].GetField("score").ToString();
								break;
							}

						}

						// Missing entry types default to 0, and the cap count defaults to 1.
						if (scores[u] == null)
							scores[u] = 0.ToString();

						if (capScores[u] == null)
							capScores[u] = 0.ToString();

						if (winScores[u] == null)
							winScores[u] = 0.ToString();

						if (marsScores[u] == null)
							marsScores[u] = 0.ToString();

						if (capCounts[u] == null)
							capCounts[u] = 1.ToString();

						// The total sums gameScore, capout, mars and win, but not the game's own
						// score field; for example, 10 + 0 + 3 + 5 gives 18.
						totalScores[u] = (Convert.ToInt32(scores[u]) + Convert.ToInt32(capScores[u]) + Convert.ToInt32(marsScores[u]) + Convert.ToInt32(winScores[u])).ToString();
					}

					break;
				}
			}

			//	get total count of games
			int gameCount = 0;
			// The lookup is by id rather than by currentIndex; gameCount stays 0 if no entry
			// matches.
			for (int i = 0; i < listJson.Count; i++) {
				if(listJson[i].GetField("_id").ToString() == "\"" + currentId + "\"") {
					gameCount = Convert.ToInt32(listJson[i].GetField("gameCount").ToString());
					break;
				}
			}

			Status_Scroller.instance.Init(scores, winScores, capScores, marsScores, capCounts, totalScores, gamePoints, gameCount);
		}


		void _OpenGamePick() {

			long endDate = Convert.ToInt64(listJson[currentIndex].GetField("endDate").ToString());
			string name = listJson[currentIndex].GetField("name").list[languageIndex].ToString().Remove(0,1);
			name = name.Remove(name.Length - 1, 1);

			tournamentGamePick.Open(name, endDate);

		}

		void OnLanguageChange() {
		
			// Nothing to rename before the first list arrives.
			if (listJson == null)
				return;

			string[] names = new string[listJson.Count];

			for (int i = 0; i < listJson.Count; i++) {
				names[i] = listJson[i].GetField("name").list[languageIndex].ToString().Remove(0,1);
				names[i] = names[i].Remove(names[i].Length - 1, 1);
			}

			Scroller_Tour.Instance.UpdateNames(names);
		}
			
		//	FrontEnd Functions

		void SetFrontEndListeners() {
			FrontEndManager.onTournamentList += OnTournamentList;
			FrontEndManager.onTournamentJoin += OnTournamentJoin;
			FrontEndManager.onTournamentUserPosition += OnTournamentUserPosition;
			FrontEndManager.onTournamentGetUser += OnTournamentGetUser;
			FrontEndManager.onTournamentHistory += OnTournamentHistory;
			FrontEndManager.onTournamentTop += OnTournamentTop;
		}

		void OnTournamentTop(JSONObject json) {
			
			// The reply is taken to belong to the currently selected tournament.
			int gameCount = Convert.ToInt32(listJson[currentIndex].GetField("gameCount").ToString());

			string[] names = new string[json.list.Count];
			string[] scores = new string[json.list.Count];
			int[] gameCounts = new int[json.list.Count];

			for (int i = 0; i < json.list.Count; i++) {
				// Names and scores keep their JSON text, quotes included.
				names[i] = json.list[i].GetField("userName").ToString();
				scores[i] = json.list[i].GetField("score").ToString();
				gameCounts[i] = Convert.ToInt32(json.list[i].GetField("gameCount").ToString());
			}

			List<JSONObject> rewardsJson = listJson[currentIndex].GetField("rewards").list;

			string[] rewardList = new string[rewardsJson.Count];

			for (int i = 0; i < rewardsJson.Count; i++) {
				rewardList[i] = rewardsJson[i].ToString();
			}

			Position_Manager.instance.InitScroller(names, scores, gameCounts, rewardList, gameCount);
		}

		void OnTournamentHistory(JSONObject json) {
			
			string[] name = new string[json.list.Count];
			string[] date = new string[json.list.Count];
			string[] rewards = new string[json.list.Count];
			int[] places = new int[json.list.Count];

			historyGamesCount = json.list.Count;
			for (int i = 0; i < json.list.Count; i++) {
				name[i] = json.list[i].GetField("tourId").GetField("name").list[languageIndex].ToString();
				long endTime = Convert.ToInt64(json.list[i].GetField("tourId").GetField("endDate").ToString());
				// endDate is in milliseconds since 1970-01-01; for example, 86400000 gives
				// 1970-01-02, formatted as a short date for the current culture.
				date[i] = (new DateTime(1970, 1, 1).AddMilliseconds(endTime)).ToShortDateString();
			}

			History_Manager.instance.InitScroller(name, date, rewards, places);
		}

		void OnTournamentGetUser(JSONObject json) {

			tourScoresListJson = json.GetField("toursGameScores").list;
			joinedToursListJson = json.GetField("tournaments").list;

			for (int i = 0; i < joinedToursListJson.Count; i++) {

				string id = joinedToursListJson[i].GetField("_id").ToString().Remove(0,1);
				id = id.Remove(id.Length-1,1);

				// Matches each joined tournament to its list index u. Joined tournaments absent
				// from the current list are skipped.
				for (int u = 0; u < tourIDs.Length; u++) {
					if(id == tourIDs[u]) {
						// Passing u lets the reply carry the index back to
						// OnTournamentUserPosition.
						FrontEndManager.instance.post_getTournamentUserPosition(id, u);
						joinedTours[u] = true;
						break;
					}
				}

			}

			if(joinWait)
				_OpenGameListAfterJoinRequest();

			// The waiting screen is hidden whether or not a join was pending.
			PopUps.SetWaitingScreen(false, 0);
		}

		void OnTournamentUserPosition(JSONObject json) {
			// The index echoed from the request selects the slot in the parallel arrays.
			int index = Convert.ToInt32(json.GetField("index").ToString());

			userPositions[index] = json.GetField("position").ToString();

			// Positions are 1-based. For example, position 3 reads reward 2, and if the list has
			// only 2 rewards the stored reward is "0".
			int rewardPos = Convert.ToInt32(userPositions[index]) - 1;

			if(listJson[index].GetField("rewards").Count > rewardPos)
				userRewards[index] = listJson[index].GetField("rewards").list[rewardPos].ToString();
			else 
				userRewards[index] = 0.ToString();
			
			userScores[index] = json.GetField("score").ToString();
			

			if(index == currentIndex) {
				tournamentGameList.SetPlayerResult(userScores[index],userPositions[index],userRewards[index]);
			}
		}

		void OnTournamentList(JSONObject json) {
			// A new list replaces every per-tournament array, which drops earlier joined flags and
			// results until user data is fetched again.
			listJson = json.list;

			string[] names = new string[listJson.Count];
			long[] startTimes = new long[listJson.Count];
			long[] endTimes = new long[listJson.Count];

			tourIDs = new string[listJson.Count];
			joinedTours = new bool[listJson.Count];

			userPositions = new string[listJson.Count];
			userScores = new string[listJson.Count];
			userRewards = new string[listJson.Count];
			

			for (int i = 0; i < listJson.Count; i++) {
				tourIDs[i] = listJson[i].GetField("_id").ToString().Remove(0,1);
				tourIDs[i] = tourIDs[i].Remove(tourIDs[i].Length-1,1);

				names[i] = listJson[i].GetField("name").list[languageIndex].ToString().Remove(0,1);
				names[i] = names[i].Remove(names[i].Length - 1, 1);
				startTimes[i] = Convert.ToInt64(listJson[i].GetField("startDate").ToString());
				endTimes[i] = Convert.ToInt64(listJson[i].GetField("endDate").ToString());
			}

			Scroller_Tour.Instance.Init(names, startTimes, endTimes);

			// User data is requested only now, so tourIDs and joinedTours exist when
			// OnTournamentGetUser runs.
			FrontEndManager.instance.post_getTournamentGetUser();
		}

		void OnTournamentJoin(JSONObject json) {

			if(json.HasField("success")) {

				if(json.GetField("success").b) {
					
					// Instead of opening the game list directly, this refreshes user data;
					// OnTournamentGetUser then sees joinWait and opens it.
					joinWait = true;
					FrontEndManager.instance.post_getTournamentGetUser();

				} else {
					PopUps.SetWaitingScreen(false, 0);
				}

			} else {
				
				PopUps.SetWaitingScreen(false, 0);
			}
		}
	}
}
