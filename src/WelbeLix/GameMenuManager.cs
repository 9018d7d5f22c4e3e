/*
 * Drives the in-game HUD: talk, contra, recontra, pass and announce buttons forward choices to
 * GameManager and light up their toggles. Played tricks appear in two card groups that take turns
 * sliding in, and panels slide in and out with DOTween. Start wires the listeners, builds the suit
 * sprite lists, resets the talk toggles and moves the panels to their hidden positions.
 * SetScoreEndDictionary must be called before SetScoreEnd, and SetupCards before any cards are
 * shown.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
	public class GameMenuManager : MonoBehaviour
	{
		[SerializeField] RectTransform settingsRect;
		[SerializeField] RectTransform gameRect;
		[Space]
		[SerializeField] Button[] talkButtons;
		[SerializeField] Button contraButton, recontraButton, passButton, announceButton, cancelAnnounceButton;
		[Space]
		[SerializeField] GameObject talkMenuGameobject;
		[SerializeField] List<GameObject> talkButtonGameobjects;
		[SerializeField] GameObject announcePanelGameobject;
		[Space]
		[SerializeField] Sprite[] heartSprites, diamondSprites, spadeSprites, clubSprites;
		[SerializeField] Sprite cardBackSprite;
		[SerializeField] RectTransform[] showCardGroupRects;
		[SerializeField] Image[] showCardImages;
		[SerializeField] Image[] showCardBackgroundImages;
		/// <summary>
		/// Filled by SetupCards in the order heart, diamond, spade, club, so cardType 0 to 3 picks
		/// a suit and cardNumber picks a sprite within it.
		/// </summary>
		List<Sprite[]> cards = new List<Sprite[]>();
		/// <summary>
		/// Which of the two card groups is currently shown; it alternates 0, 1, 0 and selects a
		/// block of four images in showCardImages.
		/// </summary>
		int lastShowCard;
		bool firstTime = true;
		[Space]

		[SerializeField] Text[] globalScoreTexts;
		[SerializeField] Text[] globalMaxScoreTexts;
		[Space]
		[SerializeField] RectTransform globalScoresRect;
		[SerializeField] RectTransform lastCardsRect;
		[SerializeField] RectTransform settingsButtonRect;
		[SerializeField] RectTransform rightPlayerScoreRect, bottomPlayerScoreRect;
		[SerializeField] WaitingForPlayers waitingForPlayers;
		[SerializeField] Button settingsButton, cancelWaitingButton;
		[SerializeField] Button leaveLobbyButton;
		[SerializeField] Button leaveYesButton;
		[SerializeField] RectTransform settingsDarkMaskRect;
		/// <summary>
		/// Flipped by onSettingsButton; it sets both the slide target and the dark mask target.
		/// </summary>
		bool isSettingsOpened;
		[SerializeField] Sprite[] trainingSprites, fastSprites, microSprites, bigSprites, professionalSprites, bonusSprites;
		[SerializeField] Image tableLogoImage;
		/// <summary>
		/// Maps a room type to the score that ends a game; null until SetScoreEndDictionary runs.
		/// </summary>
		Dictionary<string, int> roomScoreEndValues;

		void Start()
		{
			SetListeners();
			DisableAllTalkMenues();

			// Fills cards, which ShowPlayedCards indexes, so it has to run before any trick is
			// shown.
			SetupCards();

			ResetTalkMenu();
			Restart();
		}
		void Restart()
		{
			firstTime = true;
			// Shifts the panel up by its own height, the same hidden position that
			// ShowGameUI(false) animates to.
			globalScoresRect.anchoredPosition = new Vector3(0, globalScoresRect.rect.height, 0);
			lastCardsRect.anchoredPosition = new Vector3(0, lastCardsRect.rect.height, 0);
			EnableWaitingPanel(false);
		}
		void SetListeners()
		{
			for (int i = 0; i < talkButtons.Length; i++)
			{
				// Copies the loop variable so each lambda captures its own index rather than the
				// last value of i.
				int index = i;
				talkButtons[i].onClick.AddListener(() => { Talk(index); });
			}
			contraButton.onClick.AddListener(Contra);
			recontraButton.onClick.AddListener(Recontra);
			passButton.onClick.AddListener(Pass);
			announceButton.onClick.AddListener(Announce);
			cancelAnnounceButton.onClick.AddListener(CancelAnnounce);

			settingsButton.onClick.AddListener(onSettingsButton);
			leaveLobbyButton.onClick.AddListener(() => { onSettingsButton(); SureLeave.Open(); });
			// Stopping the coroutines keeps a scheduled training close or UI hide from GameEnded
			// from running after the player leaves.
			leaveYesButton.onClick.AddListener(() => { SureLeave.Close(); StopCloseTrainingIE(); ShowGameUI(false); MenuManager.LeaveLobby(); });
            cancelWaitingButton.onClick.AddListener(() => { FrontEndManager.instance.sendStopWaiting(); });

			FrontEndManager.onCancelQueue += () => { ShowGameUI(false); MenuManager.LeaveLobby(); EnableWaitingPanel(false); GameManager.instance.EndWaiting(); };

		}

		public void OpenTalkMenu(bool active)
		{
			talkMenuGameobject.SetActive(active);
		}
		public void DisableAllTalkMenues()
		{
			talkMenuGameobject.SetActive(false);
			announcePanelGameobject.SetActive(false);
		}
		public void ResetGlobalScores()
		{
			globalScoreTexts[0].text = "0";
			globalScoreTexts[1].text = "0";
		}
		public void ResetTalkMenu()
		{
			foreach (GameObject go in talkButtonGameobjects)
			{
				go.GetComponent<OnToggleDownSwitchColor_TalkPanel>().ResetColors();
			}
			contraButton.GetComponent<OnToggleDownSwitchColor_TalkPanel>().ResetColors();
			recontraButton.GetComponent<OnToggleDownSwitchColor_TalkPanel>().ResetColors();
		}

		public void OpenAnnouncement(bool active)
		{
			announcePanelGameobject.SetActive(active);
		}

		void SetupCards()
		{
			cards.Add(heartSprites);
			cards.Add(diamondSprites);
			cards.Add(spadeSprites);
			cards.Add(clubSprites);

			for (int i = 0; i < showCardBackgroundImages.Length; i++)
			{
				showCardBackgroundImages[i].enabled = false;
			}
		}

		void onSearchCancel()
		{
			ShowGameUI(false);
			EnableWaitingPanel(false);
			MenuManager.LeaveLobby();
		}


		void Pass()
		{
			GameManager.instance.Event_Talked_Pass();
		}
		/// <summary>
		/// Lights every talk button up to and including the chosen one, e.g. type 2 toggles buttons
		/// 0, 1 and 2, then reports the choice.
		/// </summary>
		void Talk(int type)
		{
			for (int i = 0; i < type + 1; i++)
			{
				talkButtons[i].GetComponent<OnToggleDownSwitchColor_TalkPanel>().Toggle(true);
			}

			GameManager.instance.Event_Talked_Number(type);
		}
		void Contra()
		{
			GameManager.instance.Event_Talked_Contra();
			contraButton.GetComponent<OnToggleDownSwitchColor_TalkPanel>().Toggle(true);
        }
		void Recontra()
		{
			GameManager.instance.Event_Talked_Recontra();
            recontraButton.GetComponent<OnToggleDownSwitchColor_TalkPanel>().Toggle(true);
        }
		void Announce()
		{
			GameManager.instance.Event_Announce();
			announcePanelGameobject.SetActive(false);
		}
		void CancelAnnounce()
		{
			GameManager.instance.Event_Cancel_Announce();
			announcePanelGameobject.SetActive(false);
		}

		public void OnTalked(int cardType, bool closeContra, bool closeRecontra)
		{
			// Turns the index into a count, e.g. 1 lights buttons 0 and 1; contra and recontra
			// then take the given states directly.
			cardType++;
			for (int i = 0; i < cardType; i++)
			{
				talkButtons[i].GetComponent<OnToggleDownSwitchColor_TalkPanel>().Toggle(true);
			}

			contraButton.GetComponent<OnToggleDownSwitchColor_TalkPanel>().Toggle(closeContra);
            recontraButton.GetComponent<OnToggleDownSwitchColor_TalkPanel>().Toggle(closeRecontra);
		}

		/// <summary>
		/// The shown group slides down to -200 while the other group is refilled, placed at y 200
		/// and slid to 0. Each array holds four cards, and only the card at winCardIndex gets its
		/// background highlight; an index outside 0 to 3 highlights none.
		/// </summary>
		public void ShowPlayedCards(int[] cardType, int[] cardNumber, int winCardIndex)
		{
			showCardGroupRects[lastShowCard].DOLocalMoveY(-200, 1f).SetEase(Ease.OutBack);
			lastShowCard++;
			if (lastShowCard == 2) lastShowCard = 0;

			for (int i = 0; i < 4; i++)
			{
				// Group g uses images 4g to 4g+3, e.g. group 1 uses images 4 to 7.
				showCardImages[4 * lastShowCard + i].sprite = cards[cardType[i]][cardNumber[i]];

				if (i == winCardIndex)
					showCardBackgroundImages[4 * lastShowCard + i].enabled = true;
				else
					showCardBackgroundImages[4 * lastShowCard + i].enabled = false;
			}

			showCardGroupRects[lastShowCard].localPosition = new Vector3(0, 200, 0);
			showCardGroupRects[lastShowCard].DOLocalMoveY(0, 1f).SetEase(Ease.OutBack);
		}

		/// <summary>
		/// Same group swap as ShowPlayedCards, but fills the incoming group with four card backs
		/// and no highlight.
		/// </summary>
		public void ShowCardsBack()
		{
			showCardGroupRects[lastShowCard].DOLocalMoveY(-200, 1f).SetEase(Ease.OutBack);
			lastShowCard++;
			if (lastShowCard == 2) lastShowCard = 0;


			for (int i = 0; i < 4; i++)
			{
				showCardImages[4 * lastShowCard + i].sprite = cardBackSprite;
				showCardBackgroundImages[4 * lastShowCard + i].enabled = false;
			}

			showCardGroupRects[lastShowCard].localPosition = new Vector3(0, 200, 0);
			showCardGroupRects[lastShowCard].DOLocalMoveY(0, 1f).SetEase(Ease.OutBack);
		}

		/// <summary>
		/// Showing activates the panel's GameObject; hiding goes through waitingForPlayers.Disable
		/// instead.
		/// </summary>
		public void EnableWaitingPanel(bool active)
		{
			if (active)
			{
				waitingForPlayers.gameObject.SetActive(active);
			}
			else
			{
				waitingForPlayers.Disable();
			}
		}

		/// <summary>
		/// Slot 0 shows the player's own team: with playerTeam 1 and scores {40, 70}, slot 0 gets
		/// 70 and slot 1 gets 40. Any nonzero team behaves like 1.
		/// </summary>
		public void setGlobalScores(int[] scores, int playerTeam)
		{
			globalScoreTexts[0].text = scores[playerTeam == 0 ? 0 : 1].ToString();
			globalScoreTexts[1].text = scores[playerTeam == 0 ? 1 : 0].ToString();
		}

		public void ShowGameUI(bool active)
		{
			// DOKill(true) completes running tweens on these rects, so the new slide starts from
			// their end state.
			lastCardsRect.DOKill(true);
			globalScoresRect.DOKill(true);
			if (active)
			{
				lastCardsRect.DOAnchorPosY(0, 1);
				globalScoresRect.DOAnchorPosY(0, 1);
				settingsButtonRect.DOAnchorPosX(0, 1);
				rightPlayerScoreRect.DOAnchorPosX(0, 1);
				bottomPlayerScoreRect.DOAnchorPosX(0, 1);
			}
			else
			{
				lastCardsRect.DOAnchorPosY(lastCardsRect.rect.height, 1);
				globalScoresRect.DOAnchorPosY(globalScoresRect.rect.height, 1);
				settingsButtonRect.DOAnchorPosX(-settingsButtonRect.sizeDelta.x, 1);
				rightPlayerScoreRect.DOAnchorPosX(300, 1);
				bottomPlayerScoreRect.DOAnchorPosX(300, 1);
			}
		}
		/// <summary>
		/// Moves only the last-cards panel and both player score panels, leaving the global scores
		/// and settings button in place. The score tweens are killed without completing, so they
		/// restart from wherever they stopped.
		/// </summary>
		public void ShowRoundUI(bool active)
		{
			lastCardsRect.DOKill(true);
			rightPlayerScoreRect.DOKill();
			bottomPlayerScoreRect.DOKill();
			if (active)
			{
				lastCardsRect.DOAnchorPosY(0, 1);
				rightPlayerScoreRect.DOAnchorPosX(0, 1);
				bottomPlayerScoreRect.DOAnchorPosX(0, 1);
			}
			else
			{
				lastCardsRect.DOAnchorPosY(lastCardsRect.rect.height, 1);
				rightPlayerScoreRect.DOAnchorPosX(300, 1);
				bottomPlayerScoreRect.DOAnchorPosX(300, 1);
			}
		}
		void onSettingsButton()
		{
			isSettingsOpened = !isSettingsOpened;
			// Every settings tween carries the id gamesettings, so this cancels a half-finished
			// open or close and the reverse starts from the current positions.
			DOTween.Kill("gamesettings");
			settingsRect.DOAnchorPosX(isSettingsOpened ? 400 : 0, 0.5f).SetId("gamesettings");
			gameRect.DOAnchorPosX(isSettingsOpened ? 400 : 0, 0.5f).SetId("gamesettings");
			if(isSettingsOpened)
			{
				// Opening grows the mask anchors from the centre point (0.5, 0.5) to cover the
				// whole parent; closing shrinks them back to the centre.
				DOTween.To(()=> settingsDarkMaskRect.anchorMin,x=> settingsDarkMaskRect.anchorMin= x,Vector2.zero,0.5f).SetEase(Ease.OutExpo).SetId("gamesettings");
				DOTween.To(()=> settingsDarkMaskRect.anchorMax,x=> settingsDarkMaskRect.anchorMax = x,Vector2.one,0.5f).SetEase(Ease.OutExpo).SetId("gamesettings");
			}
			else
			{
				DOTween.To(()=> settingsDarkMaskRect.anchorMin,x=> settingsDarkMaskRect.anchorMin= x,new Vector2(0.5f,0.5f),0.5f).SetEase(Ease.OutExpo).SetId("gamesettings");
				DOTween.To(()=> settingsDarkMaskRect.anchorMax,x=> settingsDarkMaskRect.anchorMax = x,new Vector2(0.5f,0.5f),0.5f).SetEase(Ease.OutExpo).SetId("gamesettings");
			}

		}

		public void GameEnded(bool win, int myScore, int enemyScore, int currentRedChips, int redChips, int currentGreenChips, int greenChips, int points, int edge, int exp, bool isTournament, int bestScore, bool forceEnd, string roomType)
        {
			// The UI hides six seconds after the end in every room type; training rooms skip the
			// GameEnd summary and return to the menu after their own six-second wait.
			StartCoroutine(HideUIIE());
			if (GameManager.roomType != "training")
			{
				GameEnd.Show(win, myScore, enemyScore, currentRedChips, redChips, currentGreenChips, greenChips, points, edge, exp, isTournament, bestScore, forceEnd, roomType);
			}
            else
            {
				StartCoroutine(CloseTrainingIE());
            }
		}

		public void ShowRoundScore(string[] type1, int[] value1, int[] multiple1, int[] unroundedPlayerScores, string[] type2, int[] value2, int[] multiple2, bool orderX2, bool contraX2, bool contraX4, string ribbonCase, string ribbonColor, int contractSuit)
		{
			Won_Info.Show(type1 ,value1, multiple1 , unroundedPlayerScores , type2 , value2,multiple2 , orderX2 ,contraX2 ,contraX4 ,ribbonCase ,ribbonColor, contractSuit);
		}

		public void SetRoomLogo(string roomType)
		{
			// Each logo array is indexed by language: 0 English, 1 Russian, 2 Uzbek; any other
			// language falls back to 0.
			int languageIndex = 0;
			switch (LanguageManager.language)
			{
				case LanguageManager.Language.English:
					languageIndex = 0;
					break;

				case LanguageManager.Language.Russian:
					languageIndex = 1;
					break;

				case LanguageManager.Language.Uzbek:
					languageIndex = 2;
					break;

				default:
					break;
			}

			// A room type not listed here leaves the current logo unchanged.
			switch (roomType)
			{
				case "training":
					tableLogoImage.sprite = trainingSprites[languageIndex];
					break;

				case "fast":
					tableLogoImage.sprite = fastSprites[languageIndex];
					break;

				case "micro":
					tableLogoImage.sprite = microSprites[languageIndex];
					break;

				case "big":
					tableLogoImage.sprite = bigSprites[languageIndex];
					break;

				case "professional":
					tableLogoImage.sprite = professionalSprites[languageIndex];
					break;

				case "bonus":
					tableLogoImage.sprite = bonusSprites[languageIndex];
					break;
			}
		}

		public void SetScoreEnd(string roomType)
		{
			// A missing key logs an error and leaves the texts as they were; otherwise each text
			// becomes a slash plus the value, e.g. 101 gives /101.
			if(!roomScoreEndValues.ContainsKey(roomType))
			{
				Debug.LogError("GameMenuManager: key "+ roomType+" missing from roomScoreEndValues dictionary");
				return;
            }
			Debug.Log(roomType);
			foreach (Text text in globalMaxScoreTexts)
			{
				text.text = "/" + roomScoreEndValues[roomType];
			}
		}

		public void SetScoreEndDictionary(Dictionary<string,int> dictionary)
		{
			roomScoreEndValues = dictionary;
		}
		public void StopCloseTrainingIE()
        {
			// Stops every coroutine on this component, so a pending HideUIIE is cancelled along
			// with CloseTrainingIE.
			StopAllCoroutines();

		}
		IEnumerator CloseTrainingIE()
        {
			// Runs after a training game ends; StopCloseTrainingIE cancels it during this wait.
			yield return new WaitForSeconds(6f);
			MenuManager.GoMenuFromGame();
        }
		IEnumerator HideUIIE()
        {
			yield return new WaitForSeconds(6f);
			ShowGameUI(false);
		}
	}
}
