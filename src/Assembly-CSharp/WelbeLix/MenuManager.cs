/*
 * Drives the lobby side of the card game: it slides the login, guest and main panels in and out,
 * switches lobby sections, starts matchmaking and fades between the menu and the gameplay canvas.
 * Button clicks and backend events from FrontEndManager, the wheel and the loading screen all end
 * up in this one scene instance, reached by the static wrappers through the instance field set in
 * Awake. A shared canClick flag is cleared when an animated transition starts and set again in its
 * completion callback, so most transitions ignore input until the one in flight has finished.
 * Backend replies update Account, the chip and level texts, the locked-game list and the VIP
 * packs; later calls such as TryUnlockGames and GetVipPackById read that stored state.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Random = System.Random;
namespace WelbeLix
{
    public class MenuManager : MonoBehaviour
    {
		/// <summary>
		/// Static flag that is true while the gameplay canvas is shown; set only by the fade
		/// callbacks, and checked to skip a second fade into the game or to decide whether a return
		/// fade is needed.
		/// </summary>
		public static bool inGame;

		/// <summary>
		/// Input gate shared by every animated transition: a transition that runs clears it, and it
		/// is set again only when that transition's tween completes or the game/menu fade finishes.
		/// </summary>
		private bool canClick = true;

		/// <summary>
		/// Set in Awake, so every static method here works only after this component has woken up.
		/// </summary>
		private static MenuManager instance;
		/// <summary>
		/// Read through the property on each use instead of being cached here.
		/// </summary>
		private static InfiniteScroll scroller { get { return InfiniteScroll.instance; } }

		[SerializeField] private RectTransform loginRect, guestRect, guest2Rect, mainRect, gameplayRect, gamePickRect, badgesRect,
			cashGamesRect, tournamentRect, freeChipsRect, buyChipsRect;

		[Space]
		[SerializeField] private GameObject tournamentScrollerGameobject, tournamentUnlockGameobject, wheelGameobject;

		[Space]
		[SerializeField] private Button loginFBButton, loginOKButton, loginGuestButton,
            submitGuestButton, cancelGuestButton, guest2YesButton, guest2NoButton,
            upperPanelBuyRedChipsButton, upperPanelBuyGoldChipsButton, upperPanelBuyChips2Button, upperPanelVIPButton, upperPanelFreeChipsButton;
		[SerializeField] private InputField guestNameInput;
		[SerializeField] private Toggle guestMaleToggle;

		[Space] 
		[SerializeField] private Button[] toGamePickButtons;
		[SerializeField] private Button toCashGamesButton, toTournamentButton, settingsButton,
			fastGameButton, microGameButton, bigGameButton, trainGameButton, professionalGameButton, bonusGameButton;

		[Space] 
		[SerializeField] private RectTransform submenu1Rect, submenu2Rect, upperPanelRect;
		[SerializeField] private CanvasGroup submenu1CanvasGroup, submenu2CanvasGroup;

		[SerializeField] private Button wheelMenuButton, tournamentHistoryButton;

		[Space] 
		[SerializeField] private Button avatarButton;
		[SerializeField] private UserInfoPanel userInfoPanel;

		[Space] 
		[SerializeField] private RawImage screenFadeImage;

		/// <summary>
		/// The section shown now and the one being slid away; SwitchMenuElement fills both and the
		/// move callbacks use them after the tweens end.
		/// </summary>
		private RectTransform currentMenuElement, prevMenuElement;
		/// <summary>
		/// Button whose click is replayed once a section move ends; SwitchMenuElement clears it at
		/// the start of each switch.
		/// </summary>
		private Button tempButton;

		/// <summary>
		/// Set when the player asks for a room from the menu; event_allow_play fades into the game
		/// only while it is set, then clears it.
		/// </summary>
		private bool waitingGameInMenu;

		[SerializeField] private Text usernameText, redChipsText, yellowChipsText, greenChipsText, levelSimpleText, levelVIPText;
		[SerializeField] private Slider experienceSimpleSlider, experienceVIPSlider;
		[SerializeField] private Image avatarSimpleImage, avatarVIPImage;
		[SerializeField] private GameObject avatarSimpleGameobject, avatarVIPGameobject;
		[SerializeField] private Color simpleColor, vipColor;

		[Space]
		[SerializeField] private Wheel_Controller wheelController;
		[SerializeField] private Localization_CashGames cashGameLocalization;
		
		[Space] 
		[SerializeField] private Canvas upperPanelCanvas;
		[SerializeField] private Canvas gameplayCanvas, mainMenuCanvas;

		/// <summary>
		/// Rebuilt from the game config on each config event and searched by GetVipPackById.
		/// </summary>
		private List<VipPack> vipPacks = new List<VipPack>();

		/// <summary>
		/// Game name to the level that unlocks it, holding only games locked by level rather than
		/// disabled; TryUnlockGames removes each entry once the account level reaches it.
		/// </summary>
		private Dictionary<string, int> lockedGamesLevels = new Dictionary<string, int>();

		[Space] 
		[SerializeField] private OfferWithRealCardAnimation chipsCardOffer, vipCardOffer;
		
		[Space] 
		[SerializeField] private Localization_FastGamePopupLobby fastLobbyLocalization;
		[SerializeField] private Localization_FastGamePopupInGame fastInGameLocalization;
		
		private void Awake()
		{
			instance = this;

			Application.targetFrameRate = 60;
			// Sets the user agent that the embedded web views send.
			UniWebView.SetUserAgent("Android");
		}

		// Use this for initialization
		private void Start () 
		{
			// Panel positions are set first so the login screen is in place before any listener
			// can react to an event.
			MenuInit();
			ButtonsListenersInit();
			FrontEndListeners();
			EventListenersInit();

			currentMenuElement = gamePickRect;

			// Moves the fade overlay to sibling index 10, so it is drawn over the sibling panels
			// that sit at lower indices.
			screenFadeImage.rectTransform.SetSiblingIndex(10);
		}

		private void ButtonsListenersInit()
		{
			loginGuestButton.onClick.AddListener(onGuestButton);
			cancelGuestButton.onClick.AddListener(toLogin);
			guest2NoButton.onClick.AddListener(toGuestfromGuest2);
			submitGuestButton.onClick.AddListener(GoToGuest2);
			// Sends the name typed on the first guest screen and the gender toggle; the result
			// comes back through the FrontEndManager events.
			guest2YesButton.onClick.AddListener(() => { FrontEndManager.instance.PostGuestLogin(guestNameInput.text, guestMaleToggle.isOn); });

			// SwitchMenuElement already selects tab 0; the EnableTab call after it sets the tab
			// this button wants, and it runs even when the switch was ignored because canClick was
			// false.
			upperPanelBuyRedChipsButton.onClick.AddListener(() =>
			{
				SwitchMenuElement("BuyChips");
				BuyChips.EnableTab(0);
			});
			
			upperPanelBuyGoldChipsButton.onClick.AddListener(() =>
			{
				SwitchMenuElement("BuyChips");
				BuyChips.EnableTab(1);
			});
			
			upperPanelBuyChips2Button.onClick.AddListener(() =>
			{
				SwitchMenuElement("BuyChips");
				BuyChips.EnableTab(0);
			});
			
			upperPanelFreeChipsButton.onClick.AddListener(() => { SwitchMenuElement("FreeChips"); });

			upperPanelVIPButton.onClick.AddListener(() =>
			{
				SwitchMenuElement("BuyChips");
				BuyChips.EnableTab(2);
			});
			
			avatarButton.onClick.AddListener(OpenUserPanel);

			toCashGamesButton.onClick.AddListener(() => { SwitchMenuElement("CashGames"); });

			toTournamentButton.onClick.AddListener(() => { SwitchMenuElement("Tournament"); });

			// Each lambda captures no loop variable, so every button in the array opens the same
			// GamePick section.
			for(int i = 0; i < toGamePickButtons.Length; i++)
				toGamePickButtons[i].onClick.AddListener(() => { SwitchMenuElement("GamePick"); });

			// Each game button passes the room type string that onPlayGameButtonClick and the
			// backend expect.
			fastGameButton.onClick.AddListener(() => { onPlayGameButtonClick("fast"); });
			microGameButton.onClick.AddListener(() => { onPlayGameButtonClick("micro"); });
			bigGameButton.onClick.AddListener(() => { onPlayGameButtonClick("big"); });
			trainGameButton.onClick.AddListener(() => { onPlayGameButtonClick("training"); });
			professionalGameButton.onClick.AddListener(() => { onPlayGameButtonClick("professional"); });
			bonusGameButton.onClick.AddListener(() => { onPlayGameButtonClick("bonus"); });
			
			loginFBButton.onClick.AddListener(SocialManager.InitFB);
			loginOKButton.onClick.AddListener(SocialManager.InitOK);
			settingsButton.onClick.AddListener(MenuSettings.OpenSettings);
			tournamentHistoryButton.onClick.AddListener(TournamentManager.OpenHistory);

			wheelMenuButton.onClick.AddListener(onWheelButtonClick);
		}

		/// <summary>
		/// Static events are subscribed once from Start; handlers run on this instance.
		/// </summary>
		private void EventListenersInit()
		{
			Wheel_Controller.OnGetReward += onWheelRewardStart;
			Wheel_Controller.OnEndReward += onWheelRewardEnd;
			LoginLoading.OnLoadingCompleted += event_loading_complete;
		}

		/// <summary>
		/// Starts with the login panel centred and the other panels parked 1920 units to the right
		/// and disabled, so each can slide in from the right.
		/// </summary>
		private void MenuInit()
		{
			loginRect.localPosition = new Vector3(0, 0, 0);
			guestRect.localPosition = new Vector3(1920, 0, 0);
			guest2Rect.localPosition = new Vector3(1920, 0, 0);
			mainRect.localPosition = new Vector3(1920, 0, 0);
			mainRect.gameObject.SetActive(false);
			guestRect.gameObject.SetActive(false);
			guest2Rect.gameObject.SetActive(false);
		}

		/// <summary>
		/// A device that has logged in as a guest before skips the name form and logs in with the
		/// stored guest; otherwise the name form slides in.
		/// </summary>
		public void onGuestButton()
		{
			if (Settings.IsGuestAuthedEver())
				FrontEndManager.instance.post_defaultGuestLogin();

			else
				toGuest();
		}

		/// <summary>
		/// Slides login out to the left and the guest form in from the right over half a second;
		/// OnGuestMenu reopens input and disables the hidden panels.
		/// </summary>
		private void toGuest()
		{
			if (canClick)
			{
				canClick = false;

				guestRect.gameObject.SetActive(true);

				loginRect.DOLocalMoveX(-1920, 0.5f).SetEase(Ease.OutCubic);
				guestRect.DOLocalMoveX(0, 0.5f).SetEase(Ease.OutCubic).OnComplete(OnGuestMenu);
			}
		}

		/// <summary>
		/// Reverse move used by the "No" button: the second guest screen leaves to the right while
		/// the name form returns to the centre.
		/// </summary>
		private void toGuestfromGuest2()
		{
			if (canClick)
			{
				canClick = false;

				guestRect.gameObject.SetActive(true);

				guest2Rect.DOLocalMoveX(1920, 0.5f).SetEase(Ease.OutCubic);
				guestRect.DOLocalMoveX(0, 0.5f).SetEase(Ease.OutCubic).OnComplete(OnGuestMenu);
			}
		}

		/// <summary>
		/// Forward move from the name form to the second guest screen, same 0.5 s timing as the
		/// other guest transitions.
		/// </summary>
		private void toGuest2()
		{
			if (canClick)
			{
				canClick = false;

				guest2Rect.gameObject.SetActive(true);

				guestRect.DOLocalMoveX(-1920, 0.5f).SetEase(Ease.OutCubic);
				guest2Rect.DOLocalMoveX(0, 0.5f).SetEase(Ease.OutCubic).OnComplete(OnGuest2Menu);
			}
		}

		/// <summary>
		/// Static entry point wired to the submit button; needs instance to be set.
		/// </summary>
		public static void GoToGuest2()
		{
			instance.toGuest2();
		}

		public static void Logout()
		{
			instance.logout();
		}
		
		/// <summary>
		/// Fades the overlay to opaque white over 0.6 s, then a second tween delayed by 0.6 s fades
		/// it back to clear; its OnStart runs while the screen is fully white, so the panels jump
		/// into place unseen.
		/// </summary>
		private void logout()
		{
			DOTween.To(
				() => { return screenFadeImage.color; } ,
				(Color x) => { screenFadeImage.color = x; }, new Color(1f, 1f, 1f, 1f), 0.6f).SetEase(Ease.Linear).SetOptions(true);
			
			DOTween.To(
				() => { return screenFadeImage.color; } ,
				(Color x) => { screenFadeImage.color = x; }, new Color(1f, 1f, 1f, 0f), 0.6f).SetEase(Ease.Linear).SetOptions(true).SetDelay(0.6f).OnStart(
				() =>
			{
				loginRect.gameObject.SetActive(true);
				loginRect.DOLocalMoveX(0, 0.5f).SetEase(Ease.OutCubic);
				
				// A zero-length tween moves the main panel off to the right at once, behind the
				// white overlay.
				mainRect.DOLocalMoveX(1920, 0.0f).SetEase(Ease.OutCubic);

				// Guest screens are reset to the right so a later guest login slides in from the
				// same side as on first launch.
				guestRect.localPosition = new Vector3(1920, 0, 0);
				guest2Rect.localPosition = new Vector3(1920, 0, 0);
			});
		}

		/// <summary>
		/// Slides the login panel back in and the guest form out to the right; OnLoginMenu then
		/// disables the guest form.
		/// </summary>
		private void toLogin()
		{
			if (canClick)
			{
				canClick = false;

				loginRect.gameObject.SetActive(true);

				loginRect.DOLocalMoveX(0, 0.5f).SetEase(Ease.OutCubic);
				guestRect.DOLocalMoveX(1920, 0.5f).SetEase(Ease.OutCubic).OnComplete(OnLoginMenu);
			}
		}

		/// <summary>
		/// Called when loading succeeds; it clears canClick without checking it, so it runs even
		/// during another transition, and OnMainMenu sets it again.
		/// </summary>
		public void toMain()
		{
			canClick = false;

			mainRect.gameObject.SetActive(true);

			// The second guest screen is parked on the left, the side it would have left toward.
			guest2Rect.localPosition = new Vector3(-1920, 0, 0);
			// A zero-duration tween snaps the panel to x 0 and still routes through OnComplete, so
			// the cleanup in OnMainMenu runs the same way as after an animated move.
			mainRect.DOLocalMoveX(0, 0f).SetEase(Ease.OutCubic).OnComplete(OnMainMenu);

			LoginLoading.Stop(0.2f);
			
			MusicManager.instance.PlayMusic();
		}

		/// <summary>
		/// Completion callbacks for the panel slides: each reopens input and disables the panels
		/// that are now off screen.
		/// </summary>
		private void OnMainMenu()
		{
			setClickableTrue();
			loginRect.gameObject.SetActive(false);
			guest2Rect.gameObject.SetActive(false);
			guestRect.gameObject.SetActive(false);
		}

		private void OnGuestMenu()
		{
			setClickableTrue();
			loginRect.gameObject.SetActive(false);
			guest2Rect.gameObject.SetActive(false);
		}

		private void OnGuest2Menu()
		{
			setClickableTrue();
			loginRect.gameObject.SetActive(false);
			guestRect.gameObject.SetActive(false);
		}

		private void OnLoginMenu()
		{
			setClickableTrue();
			guestRect.gameObject.SetActive(false);
		}

		private void OpenUserPanel()
		{
			UserInfoPanel.ShowPlayerPanel();
		}

		/// <summary>
		/// Static entry for code outside this class; takes the same names as SwitchMenuElement.
		/// </summary>
		public static void StaticSwitchMenuElement(string elementsName)
		{
			instance.SwitchMenuElement(elementsName);
		}
		
		/// <summary>
		/// Maps a section name to its panel and runs that section's setup, then slides the old
		/// panel up and the new one in; names that match no case leave newElementRect null.
		/// </summary>
		public void SwitchMenuElement(string elementsName)
		{
			if(!canClick) return;

			// Cleared so a click stored by an earlier switch is not replayed when this move ends.
			tempButton = null;

			RectTransform newElementRect = null;
			// Cash games and tournaments wait 0.45 s before moving; the submenu fade uses the same
			// delay so the two stay in step.
			float delay = 0;
			
			switch (elementsName)
			{
				case "BuyChips":
					newElementRect = buyChipsRect;
					BuyChips.Appear(true);
					// "BuyChips" opens the shop on tab 0 and "BuyChips VIP" on tab 2.
					BuyChips.EnableTab(0);
					break;
				
				case "BuyChips VIP":
					newElementRect = buyChipsRect;
					BuyChips.Appear(true);
					BuyChips.EnableTab(2);
					break;
				
				case "FreeChips":
					newElementRect = freeChipsRect;
					FrontEndManager.instance.post_tryViewVideo();
					break;
				
				case "CashGames":
					newElementRect = cashGamesRect;
					delay = 0.45f;
					break;
				
				case "Tournament":
					newElementRect = tournamentRect;
					delay = 0.45f;
					// With minLevel 10 and level 9 only the unlock notice shows; at level 10 only
					// the tournament list shows.
					tournamentScrollerGameobject.SetActive(Account.level >= TournamentManager.minLevel);
					tournamentUnlockGameobject.SetActive(Account.level < TournamentManager.minLevel);
					break;
				
				case "GamePick":
					newElementRect = gamePickRect;
					break;
				
				case "Badges":
					newElementRect = badgesRect;
					break;
			}

			// Picking the section already shown does nothing beyond the setup above, and canClick
			// stays set.
			if (newElementRect != currentMenuElement)
			{
				canClick = false;

				Submenu1Fader(delay);
			
				prevMenuElement = currentMenuElement;
				currentMenuElement = newElementRect;
				currentMenuElement.gameObject.SetActive(true);

				// The shop gets a second Appear call with false once it is the panel being moved
				// in.
				if (newElementRect == buyChipsRect)
					BuyChips.Appear(false);

				// The old panel rises to y 1400 over 0.5 s; the new one starts 0.15 s later, so
				// with delay 0.45 the old moves from 0.45 to 0.95 s and the new from 0.6 to 1.1 s,
				// when input reopens.
				prevMenuElement.DOLocalMoveY(1400, 0.5f).SetEase(Ease.OutCubic).SetDelay(delay).OnComplete(OnPreviousElementMoveComplete);
				currentMenuElement.DOAnchorPos(Vector2.zero, 0.5f).SetEase(Ease.OutCubic).SetDelay(delay + 0.15f).OnComplete(OnElementsMoveComplete);
			}
		}

		/// <summary>
		/// Moves the panel that just left from above the screen to y -1400 and hides it, so its
		/// next entry comes up from below.
		/// </summary>
		private void OnPreviousElementMoveComplete()
		{
			prevMenuElement.localPosition = new Vector3(0, -1400, 0);
			prevMenuElement.gameObject.SetActive(false);
		}

		/// <summary>
		/// Runs when the incoming panel arrives, which is the later of the two tweens, so input
		/// reopens only once both moves are done.
		/// </summary>
		private void OnElementsMoveComplete()
		{
			setClickableTrue();
			if(tempButton != null)
				tempButton.onClick.Invoke();
		}

		/// <summary>
		/// Fades the first submenu out in 0.15 s and back in 0.25 s after that fade began, hiding
		/// the submenu while the panels swap; with delay 0.45 it is hidden from 0.6 to 0.7 s.
		/// </summary>
		private void Submenu1Fader(float delay)
		{
			submenu1CanvasGroup.DOFade(0, 0.15f).SetEase(Ease.OutCubic).SetDelay(delay);
			submenu1CanvasGroup.DOFade(1, 0.15f).SetEase(Ease.OutCubic).SetDelay(delay + 0.25f);
		}
		
		/// <summary>
		/// Same fade-out and fade-in for the second submenu, with no start delay and 0.3 s between
		/// the two fades.
		/// </summary>
		private void SubmenusFader()
		{
			submenu2CanvasGroup.DOFade(0, 0.15f).SetEase(Ease.OutCubic);
			submenu2CanvasGroup.DOFade(1, 0.15f).SetEase(Ease.OutCubic).SetDelay(0.3f);
		}

		/// <summary>
		/// Slides the first submenu off by its own width, brings the second to x 0 after 0.15 s and
		/// raises the upper panel to y 400; input reopens when the second submenu arrives.
		/// </summary>
		private void FromSubmenu1ToSubmenu2()
		{
			if (canClick)
			{
				canClick = false;
            
				SubmenusFader();
            
				// A zero-length fade delayed 0.15 s hides the first submenu at once, after the
				// second has begun its fade.
				submenu1CanvasGroup.DOFade(0, 0).SetDelay(0.15f);
				submenu1Rect.DOAnchorPosX(-submenu1Rect.rect.width, 0.45f);
				submenu2Rect.DOAnchorPosX(0, 0.45f).SetDelay(0.15f).OnComplete(setClickableTrue);
				upperPanelRect.DOAnchorPosY(400, 0.45f).SetEase(Ease.InExpo);
			}
		}

		/// <summary>
		/// Reverse of the move above: the second submenu goes back to x 2600 and the first returns
		/// to x 0; the upper panel is not moved here, and onWheelRewardStart lowers it.
		/// </summary>
		private void FromSubmenu2ToSubmenu1()
		{
			if (canClick)
			{
				canClick = false;
            
				submenu1CanvasGroup.DOFade(1, 0.15f).SetDelay(0.15f);
				SubmenusFader();
            
				submenu1Rect.DOAnchorPosX(0, 0.5f);
				submenu2Rect.DOAnchorPosX(2600, 0.5f).OnComplete(setClickableTrue);
			}
		}

		/// <summary>
		/// Shared completion callback that reopens input for every transition guarded by canClick.
		/// </summary>
		private void setClickableTrue()
		{
			canClick = true;
		}

		/// <summary>
		/// Sorting order 16 draws the upper panel canvas over canvases with a lower order; Down
		/// puts it back at 1.
		/// </summary>
		public static void UpperPanel_Up()
		{
			instance.upperPanelCanvas.sortingOrder = 16;
		}

		public static void UpperPanel_Down()
		{
			instance.upperPanelCanvas.sortingOrder = 1;
		}

		/// <summary>
		/// Shows the simple level only; the VIP level text is refreshed by event_UserInfo.
		/// </summary>
		public static void UpdateLevel()
		{
			instance.levelSimpleText.text = Account.level.ToString();
		}

		/// <summary>
		/// Subtracts at once with no animation or bound check and shows the new totals right away.
		/// </summary>
		public static void RemoveChips(int redChips, int greenChips, int yellow)
		{
			Account.red -= redChips;
			Account.green -= greenChips;
			Account.yellow -= yellow;

			instance.redChipsText.text = Account.red.ToString();
			instance.greenChipsText.text = Account.green.ToString();
			instance.yellowChipsText.text = Account.yellow.ToString();
		}

		public static void AddChips(int red, int green, int yellow, float delayRed, float delayGreen, float delayYellow)
		{
			instance._AddChips(red, green, yellow, delayRed, delayGreen, delayYellow);
		}

		/// <summary>
		/// Each colour with a positive amount counts up from its current value to current plus
		/// amount over 2 s, rewriting its text on every step; zero or negative amounts do nothing.
		/// </summary>
		private void _AddChips(int red, int green, int yellow, float delayRed, float delayGreen, float delayYellow)
		{
            if (red > 0)
            {
                // The end value Account.red + red is read once when the tween is built; the setter
                // then writes Account.red on every step, so the account holds the shown value
                // while the tween runs.
                DOTween.To(
                    () => { return Account.red; },
                    (int x) => { Account.red = x; }, Account.red + red, 2).SetDelay(2).OnUpdate(
                    () => { redChipsText.text = Account.red.ToString(); }).SetDelay(delayRed);
            }

            if (green > 0)
            {
                DOTween.To(
                    () => { return Account.green; },
                    (int x) => { Account.green = x; }, Account.green + green, 2).SetDelay(2).OnUpdate(
                    () => { greenChipsText.text = Account.green.ToString(); }).SetDelay(delayGreen);
            }

            if (yellow > 0)
            {
                DOTween.To(
                    () => { return Account.yellow; },
                    (int x) => { Account.yellow = x; }, Account.yellow + yellow, 2).SetDelay(2).OnUpdate(
                    () => { yellowChipsText.text = Account.yellow.ToString(); }).SetDelay(delayYellow);
            }
		}

		/// <summary>
		/// Ignored while a transition is running; "fast" first needs FastGamePopup.videoViewed, and
		/// otherwise shows the popup instead of searching.
		/// </summary>
		private void onPlayGameButtonClick(string gameType)
		{
			if(!canClick) return;

			switch (gameType)
			{
				case "fast":
				{
					if (FastGamePopup.videoViewed)
					{
						// The waiting flag is set before the room request so that the allow-play
						// reply finds it set.
						waitingGameInMenu = true;
                        FrontEndManager.instance.sendFindRoom("fast");
						// Shows the waiting screen, passing 5; it is closed by the allow-play
						// handlers or by the game fade.
						PopUps.SetWaitingScreen(true, 5);
					}
					else
						FastGamePopup.instance.Show();
				}
					break;
				
				case "micro":
				{
					waitingGameInMenu = true;
                    FrontEndManager.instance.sendFindRoom("micro");
					PopUps.SetWaitingScreen(true, 5);
				}
					break;
				
				case "big":
				{
					waitingGameInMenu = true;
                    FrontEndManager.instance.sendFindRoom("big");
					PopUps.SetWaitingScreen(true, 5);
				}
					break;

				case "training":
				{
					waitingGameInMenu = true;
                    FrontEndManager.instance.sendFindRoom("training");
					PopUps.SetWaitingScreen(true, 5);
				}
					break;
				
				case "professional":
				{
					waitingGameInMenu = true;
                    FrontEndManager.instance.sendFindRoom("professional");
					PopUps.SetWaitingScreen(true, 5);
				}
					break;

				case "bonus":
				{
					waitingGameInMenu = true;
                    FrontEndManager.instance.sendFindRoom("bonus");
					PopUps.SetWaitingScreen(true, 5);
				}
					break;
			}
		}

        /// <summary>
        /// Fades to white after a 1 s delay and swaps to the gameplay canvas in
        /// onToGameFadeComplete; does nothing if the game is already shown.
        /// </summary>
        private void ToGameFromMenu()
		{
			if(inGame) return;

			canClick = false;
			// Kills any earlier tween with the same id and completes it first, so two pending
			// fades never run at once; the new tween gets the same id.
			DOTween.Kill("togamefade", true);
			DOTween.To(
				() => { return screenFadeImage.color; } ,
				(Color x) => { screenFadeImage.color = x; }, new Color(1f, 1f, 1f, 1f), 0.6f).SetEase(Ease.Linear).OnComplete(onToGameFadeComplete).SetOptions(true).SetDelay(1).SetId("togamefade");
        }

		/// <summary>
		/// Tells GameManager to leave, then returns to the menu.
		/// </summary>
		public static void LeaveLobby()
		{
			GameManager.sendForceLeave();
			instance.ToMenuFromGame();
		}

		/// <summary>
		/// Lets other code mark that a room reply should take the player from the menu into the
		/// game.
		/// </summary>
		public static void SetWaitingForGame()
		{
			instance.waitingGameInMenu = true;
		}

        public static void GoMenuFromGame()
		{
			instance.ToMenuFromGame();
		}

		/// <summary>
		/// Fades only when a game is shown; the user info refresh and the full data reload run in
		/// both cases.
		/// </summary>
		private void ToMenuFromGame()
		{
			if(inGame)
			{
				DOTween.To(
					() => { return screenFadeImage.color; } ,
					(Color x) => { screenFadeImage.color = x; }, new Color(1f, 1f, 1f, 1f), 0.6f).SetEase(Ease.Linear).OnComplete(onToMenuFadeComplete).SetOptions(true);
			}

			// Refreshes account data with arguments false and 0, so event_UserInfo takes its
			// branch that redraws the lobby.
			FrontEndManager.instance.post_userInfo(false, 0f);
			GetAllInfo();
		}
		

        /// <summary>
        /// Runs under the opaque overlay: shows an interstitial if none was watched, swaps canvases
        /// back to the menu, parks the gameplay panel at 4000, 4000 and fades the overlay out.
        /// </summary>
        private void onToMenuFadeComplete()
        {
			if (!AdsManager.watchedInter)
			{
				AdsManager.ShowInterstitial();
			}
			
			canClick = true;
			inGame = false;

			gameplayCanvas.enabled = false;
			upperPanelCanvas.enabled = mainMenuCanvas.enabled = true;

			mainRect.gameObject.SetActive(true);

			gameplayRect.localPosition = new Vector3(4000, 4000, 0);

			DOTween.To(
				() => { return screenFadeImage.color; } ,
				(Color x) => { screenFadeImage.color = x; }, new Color(1f, 1f, 1f, 0f), 0.6f).SetEase(Ease.Linear).SetOptions(true);
        }

        /// <summary>
        /// Mirror of the menu callback: enables gameplay, hides the menu canvases and main panel,
        /// closes the tournament view and waiting screen, then fades the overlay out.
        /// </summary>
        private void onToGameFadeComplete()
        {
			canClick = true;
			inGame = true;

			gameplayCanvas.enabled = true;

			upperPanelCanvas.enabled = mainMenuCanvas.enabled = false;

			gameplayRect.localPosition = Vector3.zero;

			mainRect.gameObject.SetActive(false);

			TournamentManager.CloseToStartGame();
			
			PopUps.SetWaitingScreen(false);

			DOTween.To(
				() => { return screenFadeImage.color; } ,
				(Color x) => { screenFadeImage.color = x; }, new Color(1f, 1f, 1f, 0f), 0.6f).SetEase(Ease.Linear).SetOptions(true);
		}

		/// <summary>
		/// Shows the wheel, slides its button to x 200 and only then moves to the second submenu
		/// and grows the wheel, so the two motions run one after the other.
		/// </summary>
		private void onWheelButtonClick()
		{
			wheelGameobject.SetActive(true);
			wheelMenuButton.GetComponent<RectTransform>().DOAnchorPosX(200, 0.5f).OnComplete(() =>
			{
				FromSubmenu1ToSubmenu2();
				wheelController.StartGrow();
			});
		}

		/// <summary>
		/// count is the red chips won; the upper panel comes back to y 0 because the submenu move
		/// for the wheel raised it to 400.
		/// </summary>
		private void onWheelRewardStart(int count)
		{
			upperPanelRect.DOAnchorPosY(0, 0.45f).SetEase(Ease.InExpo);

			// A win opens GamePick and counts the red chips up over 2 s after a 2 s delay; the
			// return to the first submenu runs once that count ends, about 4 s later.
			if (count != 0)
			{
				SwitchMenuElement("GamePick");

				DOTween.To(
					() => { return Account.red; },
					(int x) => { Account.red = x; }, Account.red + count, 2).SetDelay(2).OnUpdate(
					() => { redChipsText.text = Account.red.ToString(); }).OnComplete(FromSubmenu2ToSubmenu1);
			}
			else
			{
				// With no chips won, a tween on a local counter from 0 to 1 does nothing but wait,
				// so the submenu still returns after the same 2 s delay plus 2 s run.
				int i = 0;
				
				// The game config is fetched again and the shop is opened.
				StartCoroutine(FrontEndManager.instance.get_getGameConfig());

				DOTween.To(
					() => { return i; },
					(int x) => { i = x; }, 1, 2).SetDelay(2).OnComplete(FromSubmenu2ToSubmenu1);

				SwitchMenuElement("BuyChips");
			}
			
			// The wheel's shine fades over 1.5 s and the wheel is disabled after 3 s, whichever
			// branch ran.
			wheelController.FadeShine(1.5f);
			wheelController.DisableAfterDelay(3);
		}

		private void onWheelRewardEnd()
		{
		}

		/// <summary>
		/// Only a successful load opens the main menu; on failure the login panels stay as they
		/// are.
		/// </summary>
		private void event_loading_complete(bool success) 
		{
			if (success)
				toMain();
		}

		/// <summary>
		/// Sets the account name and the shown name together.
		/// </summary>
		public static void ChangeName(string username)
		{
			Account.username = username;
			instance.usernameText.text = username;
		}

		#region backend

		/// <summary>
		/// Subscribes to the backend events; each handler below runs when FrontEndManager raises
		/// its event.
		/// </summary>
		private void FrontEndListeners()
		{
			FrontEndManager.onFirstLogin += event_first_login;
			FrontEndManager.onVIPData += event_VIPData;
			FrontEndManager.onUserInfo += event_UserInfo;
			FrontEndManager.onUserInfo2 += event_UserInfo2;
			FrontEndManager.onAllowPlay += event_allow_play;
			FrontEndManager.onVideoViewed += event_video_viewed;
			FrontEndManager.onBuyChips += event_buy_chips;
			FrontEndManager.onWheelData += event_wheel_data;
			FrontEndManager.onWheelRolled += event_wheel_rolled;
			FrontEndManager.onGameConfig += event_game_config;
			FrontEndManager.onCheckLevelUp += event_check_levelup;
			FrontEndManager.onContinueLastSession += event_game_continue;

            FrontEndManager.onSocketDisconnect += event_socket_disconnect;
		}

        /// <summary>
        /// After the first login the wheel, video, config and tournament data are all requested.
        /// </summary>
        private void event_first_login()
        {
            GetAllInfo();
        }

		/// <summary>
		/// On success the game fade runs only if the request came from the menu, then the waiting
		/// flag is cleared and GameManager starts waiting in that room type.
		/// </summary>
		private void event_allow_play(bool allowPlay, string roomType, int error)
		{
			if (allowPlay)
			{
				switch (roomType)
				{
					case "micro":
						break;
					
					case "big":
						break;
					
					case "bonus":
						break;
					
					case "professional":
						break;
					
					case "training":
						break;
				}
				
				if(waitingGameInMenu)
					ToGameFromMenu();

                waitingGameInMenu = false;
				
				PopUps.StopWaitingScreenGameWaiting();
				GameManager.instance.StartWaiting(roomType);
			}
			else
			{
				PopUps.SetWaitingScreen(false, 0, false);
				// Here allowPlay is false, so error 0 or 1 shows the not-enough-chips popup, -2
				// shows maintenance, and any other code only closes the waiting screen.
				if (error == 1 || error == 0 && !allowPlay)
					PopUps.NotEnoughChips();
				else if(error == -2)
					PopUps.Maintenance();
			}
		}

		/// <summary>
		/// An endDate of 0 means no date was sent: the stored end date is kept and the expiry popup
		/// is skipped.
		/// </summary>
		private void event_VIPData(bool isVIP, long endDate, string vipName)
		{
			Account.isVIP = isVIP;
			
			if(endDate != 0)
				Account.SetVIPEndDate(endDate);

			// Expiry popup shows only when the account is not VIP and the new end date is already
			// in the past.
			if(!isVIP && endDate != 0 && Account.vipEndDate < DateTime.UtcNow)
				PopUps.VIP_Expired();

			// A non-empty VIP name replaces the account name and the shown name.
			if(vipName != string.Empty)
			{
				Account.username = vipName;
				usernameText.text = vipName;
			}

			// Name colour and which avatar frame shows both follow isVIP.
			usernameText.color = !isVIP ? simpleColor : vipColor;

			avatarVIPGameobject.SetActive(isVIP);
			avatarSimpleGameobject.SetActive(!isVIP);
		}

        /// <summary>
        /// Every parameter has a default, so missing values arrive as 0, false or null.
        /// </summary>
        private void event_UserInfo(int outs = 0, int wins = 0, int loses = 0, int total = 0, int red = 0, int green = 0, int yellow = 0, int lowedge = 0, int edge = 0, int points = 0, int level = 0, int bestScore = 0, bool inGameplayRequest = false, JSONObject notifications = null)
        {
			// During gameplay, when red and green are unchanged from the stored account, another
			// request is sent with arguments true and 10.
			if (inGameplayRequest && red == Account.red && green == Account.green)
				FrontEndManager.instance.post_userInfo(true, 10f);
			
			// Stats are stored before any text is drawn, so the texts below read the new Account
			// values.
			Account.setStats(outs, wins, loses, total, red, green, yellow, lowedge, edge, points, level, bestScore);
			
			PopUps.CheckNotifications(notifications);
			
			// Lobby-only refresh; a gameplay request stops after storing stats and checking
			// notifications.
			if (!inGameplayRequest)
            {
				// Training is offered only below level 20.
				scroller.SetTrainingActive(level < 20);
				levelSimpleText.text = level.ToString();
				levelVIPText.text = level.ToString();
				// Share of the level already earned: points 150 between lowedge 100 and edge 300
				// gives (150 - 100) / (300 - 100) = 0.25.
				experienceSimpleSlider.value = ((float) points - lowedge) / (edge - lowedge);
				experienceVIPSlider.value = ((float) points - lowedge) / (edge - lowedge);

				mainRect.gameObject.SetActive(true);

				redChipsText.text = Account.red.ToString();
				greenChipsText.text = Account.green.ToString();
				yellowChipsText.text = Account.yellow.ToString();

				// Each lobby refresh asks for pending level-up and badge rewards.
				FrontEndManager.instance.post_getLevelUp();
				FrontEndManager.instance.post_getBadgeRewards();
            }
		}

		/// <summary>
		/// Second part of the user data; LoginLoading.Loaded runs after name and avatar are set on
		/// the account, the lobby and GameManager.
		/// </summary>
		private void event_UserInfo2(string username, int userId, Sprite avatar)
		{
			Account.setStats(username, userId);
            Account.avatar = avatar;
            this.usernameText.text = username;
            this.avatarSimpleImage.sprite = avatar;
            this.avatarVIPImage.sprite = avatar;
            GameManager.instance.setPlayerAvatar(avatar);
            LoginLoading.Loaded();
		}

        /// <summary>
        /// red is the new total, not an increase, and is shown at once; yellow is not used, and
        /// another video check is sent.
        /// </summary>
        private void event_video_viewed(int red, int yellow)
        {
			Account.red = red;
			redChipsText.text = Account.red.ToString();
			FrontEndManager.instance.post_tryViewVideo();
        }

        /// <summary>
        /// Compares the serialized "allowed" field with the text true; any other value hides the
        /// wheel button.
        /// </summary>
        private void event_wheel_data(JSONObject json)
        {
			if (json.GetField("allowed").ToString() == "true")
			{
				wheelMenuButton.gameObject.SetActive(true);
				// Both arrays have 12 slots; the loop fills one per data item and leaves unfilled
				// slots null.
				var kinds = new string[12];
				var texts = new string[12];
				int segment = Convert.ToInt32(json.GetField("segment").ToString());

				var data = json.GetField("data").list;
                    
				for (var i = 0; i < data.Count; i++)
				{
					kinds[i] = data[i].GetField("kind").ToString();
					// ToString of a string field includes its quotes, so the first and last
					// characters are removed: "\"chips\"" becomes "chips".
					kinds[i] = kinds[i].Remove(0, 1);
					kinds[i] = kinds[i].Remove(kinds[i].Length - 1, 1);
					
					texts[i] = data[i].GetField("text").ToString();
					texts[i] = texts[i].Remove(0, 1);
					texts[i] = texts[i].Remove(texts[i].Length - 1, 1);
				}

				// segment is passed with the parsed kinds and texts, plus the value 2.
				wheelController.Init(kinds, texts, segment, 2);
			}
			else
			{
				wheelMenuButton.gameObject.SetActive(false);
			}
        }

        private void event_wheel_rolled(JSONObject json)
        {
            
        }

		/// <summary>
		/// Reads the room settings from the config, updates costs and levels on the cash game and
		/// tournament screens, locks games, then reads chip packs, hot offer, VIP packs and free
		/// chip amounts.
		/// </summary>
		private void event_game_config(JSONObject json)
		{
			int amount = 0;
			int rake = 0;
			int minLevel = 0;
            var rooms = json.GetField("rooms");
			List<string> lockedGameNames = new List<string>();

			string roomName;
			
			// Room name to its scoreEnd value, handed to GameMenuManager after all rooms are read.
			Dictionary<string, int> scoreEndDictionary = new Dictionary<string, int>();

			roomName = "fast";
			
			// "fast" may be missing, disabled or inactive, and each of those only locks it; the
			// other rooms are read without a presence check.
			if (rooms.HasField(roomName))
			{
				var fast = rooms.GetField(roomName);

				bool isDisabled = fast.GetField("disabled").b;
				bool isActive = fast.GetField("active").b;

				if (!isDisabled && isActive)
				{
					amount = Convert.ToInt32(fast.GetField("amount").ToString());
					rake = Convert.ToInt32(fast.GetField("rake").ToString());
					minLevel = Convert.ToInt32(fast.GetField("minLevel").ToString());

					// Shown cost is amount plus rake and the win is twice the amount: amount 100,
					// rake 10 gives cost 110 and win 200.
					cashGameLocalization.SetCost_Fast(amount + rake, amount * 2);
					cashGameLocalization.SetFastEnabled();
					cashGameLocalization.SetLevel_Fast(minLevel);

					if (minLevel > Account.level)
					{
						lockedGameNames.Add("fast");

						// The level lock is added once; a later config with another minLevel keeps
						// the first value.
						if (!lockedGamesLevels.ContainsKey("fast"))
							lockedGamesLevels.Add("fast", minLevel);
					}

					var scoreEnd = (int) fast.GetField("scoreEnd").i;

					// fastGameTime is in milliseconds; 7,200,000 ms gives 2 hours.
					var time = TimeSpan.FromMilliseconds(json.GetField("fastGameTime").i);
					float hours = (float) time.TotalHours;
					
					fastLobbyLocalization.SetValues(amount + rake, scoreEnd, hours);
					fastInGameLocalization.SetValues(amount + rake);
					
					scoreEndDictionary.Add(roomName, scoreEnd);
				}
				else
				{
					lockedGameNames.Add("fast");
				}
			}
			else
			{
				lockedGameNames.Add("fast");
			}

			roomName = "micro";
			
			var micro = rooms.GetField(roomName);
			
			amount = Convert.ToInt32(micro.GetField("amount").ToString());
			rake = Convert.ToInt32(micro.GetField("rake").ToString());
			minLevel = Convert.ToInt32(micro.GetField("minLevel").ToString());

			cashGameLocalization.SetCost_Micro(amount + rake, amount*2);
			TournamentGamePick.SetBetWin("micro", amount + rake, amount*2);

			// Disabled or above the player's level locks the game, but only a level lock is
			// stored, so a disabled game is never unlocked by TryUnlockGames.
			if (minLevel > Account.level || micro.GetField("disabled").b)
			{
				lockedGameNames.Add("micro");
				if (!micro.GetField("disabled").b && !lockedGamesLevels.ContainsKey("micro"))
					lockedGamesLevels.Add("micro", minLevel);
			}
			
			scoreEndDictionary.Add(roomName, (int) micro.GetField("scoreEnd").i);
			
			roomName = "big";
			
			var big = rooms.GetField(roomName);
			
			amount = Convert.ToInt32((big.GetField("amount").ToString()));
			rake = Convert.ToInt32((big.GetField("rake").ToString()));
			minLevel = Convert.ToInt32((big.GetField("minLevel").ToString()));

			cashGameLocalization.SetLevel_Big(minLevel);
			cashGameLocalization.SetCost_Big(amount + rake, amount*2);
			
			TournamentGamePick.SetBetWin("big", amount + rake, amount*2);
            
			TournamentGamePick.SetMinimumLevel("big", minLevel);

			if (minLevel > Account.level || big.GetField("disabled").b)
			{
				lockedGameNames.Add("big");
				if (!big.GetField("disabled").b && !lockedGamesLevels.ContainsKey("big"))
					lockedGamesLevels.Add("big", minLevel);
			}
			scoreEndDictionary.Add(roomName, (int) big.GetField("scoreEnd").i);
			
			roomName = "professional";
			
			var professional = rooms.GetField(roomName);
			
			amount = Convert.ToInt32((professional.GetField("amount").ToString()));
			rake = Convert.ToInt32((professional.GetField("rake").ToString()));
			minLevel = Convert.ToInt32((professional.GetField("minLevel").ToString()));

			cashGameLocalization.SetLevel_Professional(minLevel);
			cashGameLocalization.SetCost_Professional(amount + rake, amount*2);
			
			TournamentGamePick.SetBetWin("professional", amount + rake, amount*2);
			
			TournamentGamePick.SetMinimumLevel("professional", minLevel);

			if (minLevel > Account.level || professional.GetField("disabled").b)
			{
				lockedGameNames.Add("professional");
				if (!professional.GetField("disabled").b && !lockedGamesLevels.ContainsKey("professional"))
					lockedGamesLevels.Add("professional", minLevel);
			}
			
			scoreEndDictionary.Add(roomName, (int) professional.GetField("scoreEnd").i);
			
			roomName = "bonus";
			
			var bonus = rooms.GetField(roomName);
			
			// The bonus room has no rake, so its cost is the bare amount.
			amount = Convert.ToInt32((bonus.GetField("amount").ToString()));
			minLevel = Convert.ToInt32((bonus.GetField("minLevel").ToString()));

			cashGameLocalization.SetLevel_Bonus(minLevel);
			cashGameLocalization.SetCost_Bonus(amount);

			if (minLevel > Account.level || bonus.GetField("disabled").b)
			{
				lockedGameNames.Add("bonus");
				if (!bonus.GetField("disabled").b && !lockedGamesLevels.ContainsKey("bonus"))
					lockedGamesLevels.Add("bonus", minLevel);
			}
			
			scoreEndDictionary.Add(roomName, (int) bonus.GetField("scoreEnd").i);
			
			roomName = "training";
			
			// Training adds only its scoreEnd; it is not locked here.
			var training = rooms.GetField(roomName);
			
			scoreEndDictionary.Add(roomName, (int) training.GetField("scoreEnd").i);

			roomName = "tournaments";
			
			var tournaments = rooms.GetField(roomName);
			
			// Stored before the tournament section checks it in SwitchMenuElement.
			TournamentManager.minLevel = Convert.ToInt32((tournaments.GetField("minLevel").ToString()));

			// All locks are applied at once after every room was checked.
			scroller.Lock(lockedGameNames);

			FindObjectOfType<GameMenuManager>().SetScoreEndDictionary(scoreEndDictionary);

            JSONObject packs = json.GetField("packs");
            List<JSONObject> chipsPacks = packs.GetField("chips").list;
            // The first chips pack with giftCards set to true starts the card offer animation;
            // packs without the field are skipped.
            foreach (var chipsPack in chipsPacks)
            {
                if (!chipsPack.HasField("giftCards"))
                    continue;
                
                if (chipsPack.GetField("giftCards").b)
                {
                    AnimateChipsCardOffer();
                    break;
                }
            }
            string hotOfferType = packs.GetField("hotOfferType").ToString();
            // A one-character value is used as is; otherwise the first and last characters are
            // removed, so "\"2\"" becomes 2.
            if(hotOfferType.Length != 1)
                hotOfferType = hotOfferType.Remove(hotOfferType.Length - 1, 1).Remove(0, 1);
            int _hotOfferType = Convert.ToInt32(hotOfferType);
            long endDateTime = Convert.ToInt64(packs.GetField("endDateTime").ToString());

            try
            {
                // Any system exception from the shop is swallowed, so the VIP packs and free chips
                // below are still read.
                BuyChips.SetNums(_hotOfferType, endDateTime);
            }
            catch (SystemException)
            {
            }
            
            List<JSONObject> vipPacksJSON = json.GetField("vipPacks").list;
            // The list is cleared first, so it holds only the packs from this config.
            vipPacks.Clear();
            foreach (JSONObject vipPackJSON in vipPacksJSON)
            {
                int _id = Convert.ToInt32(vipPackJSON.GetField("id").ToString());
                bool _show = Convert.ToBoolean((bool) vipPackJSON.GetField("show"));
                string _type = vipPackJSON.GetField("type").str;

                Dictionary<string, int> _bonus;
                // Each colour starts at 0 and is overwritten by the matching bonus entry; a type
                // not in the list is added under its own key.
                _bonus = new Dictionary<string, int>()
                {
                    {"red", 0},
                    {"green", 0},
                    {"yellow", 0}
                };

                List<JSONObject> bonusList = vipPackJSON.GetField("bonus").list;

                foreach (JSONObject singleBonus in bonusList)
                {
                    string _bonusType = singleBonus.GetField("type").str;
                    int _bonusAmount = Convert.ToInt32(singleBonus.GetField("amount").ToString());

                    _bonus[_bonusType] = _bonusAmount;
                }

                vipPacks.Add(new VipPack(_id, _show, _type, _bonus));
            }
            
            // Same giftCards check as for the chips packs, starting the VIP card offer.
            foreach (JSONObject vipPackJSON in vipPacksJSON)
            {
                if (!vipPackJSON.HasField("giftCards"))
                    continue;
                
                if (vipPackJSON.GetField("giftCards").b)
                {
                    AnimateVipCardOffer();
                    break;
                }
            }

            JSONObject freeChips = json.GetField("freeChips");

            int inviteChips = 0;
            int videoChips = 0;
            
            // "watch" sets the video reward and the wait for video, "invite" the invite reward;
            // other types are ignored and a missing type leaves its amount at 0.
            foreach (JSONObject freeChip in freeChips.list)
            {
                var type = freeChip.GetField("type").ToString().Remove(0, 1);
                type = type.Remove(type.Length - 1, 1);

                switch (type)
                {
                    case "watch":
                        videoChips = Convert.ToInt32(freeChip.GetField("amount").ToString());
                        int videoLimit = Convert.ToInt32(freeChip.GetField("waitForVideo").ToString());
                        AdsManager.waitForVideo = videoLimit;
                        break;
                    case "invite":
                        inviteChips = Convert.ToInt32(freeChip.GetField("amount").ToString());
                        break;
                }
            }
			
            FreeChipsMenu.instance.SetChips(videoChips, inviteChips);
        }

        /// <summary>
        /// Adds the prizes of every pending level into one total per colour and shows a single
        /// popup: two levels each giving 100 red make sumRed 200.
        /// </summary>
        private void event_check_levelup(JSONObject json)
        {
	        List<JSONObject> levelUps = json.GetField("bonus").list;
			int levelUpsCount = levelUps.Count;

			int sumRed = 0;
            int sumGreen = 0;
            int sumYellow = 0;

			string[] lvlIDs = new string[levelUpsCount];
			
			for (int i = 0; i < levelUpsCount; i++)
			{
				// Level ids are kept as the serialized field text.
				lvlIDs[i] = levelUps[i].GetField("level").ToString();
                
                List<JSONObject> prizes = levelUps[i].GetField("prize").list;
                for(int j = 0; j < prizes.Count; j++)
                {
                    // The type is compared with its quotes because ToString returns the serialized
                    // string; unknown types are skipped.
                    switch (prizes[j].GetField("type").ToString())
                    {
                        case "\"red\"":
                            sumRed += Convert.ToInt32(prizes[j].GetField("amount").ToString());
                            break;
                        
                        case "\"green\"":
                            sumGreen += Convert.ToInt32(prizes[j].GetField("amount").ToString());
                            break;

                        case "\"yellow\"":
                            sumYellow += Convert.ToInt32(prizes[j].GetField("amount").ToString());
                            break;
                    }
                }
			}
			
			PopUps.LevelUp(lvlIDs, sumRed, sumGreen, sumYellow);
		}

        /// <summary>
        /// Resuming an earlier session goes straight to the game fade.
        /// </summary>
        private void event_game_continue()
        {
			ToGameFromMenu();
        }

		public static void AnimateVipCardOffer()
		{
			instance.vipCardOffer.EnableAnimation();
		}
		
		public static void AnimateChipsCardOffer()
		{
			instance.chipsCardOffer.EnableAnimation();
		}

        /// <summary>
        /// red and yellow are new totals, not increases; 0 means no change, and each delta is taken
        /// before its tween starts.
        /// </summary>
        private void event_buy_chips(int red, int yellow, bool fromVIP)
        {
            if (red != 0)
            {
                int redDelta = red - Account.red;
                DOTween.To(
                    () => { return Account.red; },
                    (int x) => { Account.red = x; }, red, 2).OnUpdate(
                    () => { redChipsText.text = Account.red.ToString(); }).OnComplete(
                    () =>
                    {
                        // When the count ends, an active chips card offer opens the real card
                        // form, but only if red rose by exactly 15500.
                        if (chipsCardOffer.IsActive && redDelta == 15500)
                        {
                            PopUps.OpenRealCardSubmitForm();
                        }
                    });
            }

            
            if (yellow != 0)
            {
				// A plain purchase counts yellow up at once; a VIP one waits 1 s, plays the gold
				// chip animation with the increase and checks the VIP card offer for an increase
				// of exactly 500.
				if(!fromVIP)
					DOTween.To(
						() => { return Account.yellow; },
						(int x) => { Account.yellow = x; }, yellow, 2).OnUpdate(
						() => { yellowChipsText.text = Account.yellow.ToString(); });
				else
				{
					int yellowDelta = yellow - Account.yellow;
					DOTween.To(
						() => { return Account.yellow; },
						(int x) => { Account.yellow = x; }, yellow, 2).SetDelay(1).OnUpdate(
						() => { yellowChipsText.text = Account.yellow.ToString(); }).OnComplete(
						() =>
						{
							if (vipCardOffer.IsActive && yellowDelta == 500)
							{
								PopUps.OpenRealCardSubmitForm();
							}
						});

					GoldChipAnimation.ShowChips(yellowDelta);
				}
					
            }
        }

        /// <summary>
        /// Returns to the menu and then logs out, fading through white to the login screen.
        /// </summary>
        private void event_socket_disconnect()
        {
            ToMenuFromGame();
            logout();
        }

        public static VipPack GetVipPackById(int id)
        {
            // SingleOrDefault gives null when no pack has the id and throws when more than one has
            // it.
            return instance.vipPacks.SingleOrDefault(x => x.id == id);
        }

        /// <summary>
        /// Requests are sent in this order; each reply arrives through its FrontEndManager event
        /// and handler here.
        /// </summary>
        private void GetAllInfo()
        {
			FrontEndManager.instance.post_getWheelData();

			FrontEndManager.instance.post_tryViewVideo();
			
			StartCoroutine(FrontEndManager.instance.get_getGameConfig());

			FrontEndManager.instance.post_getTournamentList();
			FrontEndManager.instance.post_getTournamentHistory();
			FrontEndManager.instance.post_getTournamentGetUser();
		}

		public static void TryUnlockGames()
		{
			// Keys are copied to a list because removing from the dictionary while enumerating its
			// keys would throw.
			List<string> lockedGames = instance.lockedGamesLevels.Keys.ToList();
			
			foreach (string lockedGame in lockedGames)
			{
				// A game unlocks once the level reaches its stored minimum: minimum 10 unlocks at
				// level 10, and its entry is removed so it is not unlocked twice.
				if (Account.level >= instance.lockedGamesLevels[lockedGame])
				{
					scroller.Unlock(lockedGame);
					instance.lockedGamesLevels.Remove(lockedGame);
				}
			}
		}
		#endregion
    }
}
