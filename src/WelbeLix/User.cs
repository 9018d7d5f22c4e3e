/*
 * Drives one seat's panel at a card table: avatar, name, level badge, score counter, bid signs,
 * speech and chat clouds, gifts, and a pop-out pair of buttons. A caller fills it with setUserInfo
 * and setAvatar, then pushes game events such as setContra, ShowTalk, PlayCard and UpdateScore.
 * Card motion goes to a CardsManager found in Start, and the seat's Location picks card rotation
 * and sign offsets. Non-player seats can flip between a human and a bot look, animated with
 * DOTween tweens tagged by the seat id. All instances share one static event, so opening one
 * seat's buttons closes any other seat's open buttons, and ResetStates returns the panel to an
 * empty seat.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace WelbeLix
{
	public class User : MonoBehaviour
	{
		/// <summary>
		/// Marks the local player's own seat: avatar loading, bot switching and bot-sign flips are
		/// skipped for it, and its cards take a separate path through CardsManager.
		/// </summary>
		[SerializeField]
		bool isPlayer;
		[SerializeField]
		bool isBot;
		/// <summary>
		/// Only seats with this set show a score; UpdateScore and SetScore return at once without
		/// it.
		/// </summary>
		[SerializeField]
		bool haveScore = false;

		private const float talkedCircleDelta = 2.05f;

		//Images
		[SerializeField]
		Image avatarSimpleImage;
		[SerializeField]
		Image avatarVIPImage;
		[SerializeField]
		Image avatarBotImage;
		[SerializeField]
		GameObject avatarSimpleGameobject;
		[SerializeField]
		GameObject avatarVIPGameobject;
		[SerializeField]
		GameObject avatarBotGameobject;

		[SerializeField]
		Text levelText;
		/// <summary>
		/// Set by setUserInfo and setVIP; picks the VIP avatar and level style, and is passed on to
		/// the timeout counter.
		/// </summary>
		bool isVIP;

		//Player info
		[SerializeField]
		int wins;
		[SerializeField]
		int loses;
		[SerializeField]
		int leaves;
		[SerializeField]
		int total;
		[SerializeField]
		int level;
		[SerializeField]
		string username;
		/// <summary>
		/// Shared by all instances and written only from the local player's seat when its score
		/// animation starts.
		/// </summary>
		public static int CurrentScoreUs { get; private set; }
		[SerializeField]
		int score;
		public int id;
		public int team;

		//Position
		public enum Location
		{
			Right = 0,
			Left = 1,
			Top = 2,
			Bottom = 3
		}
		[SerializeField]
		Location playerLocation;

		/// <summary>
		/// Replaced by the reference given to setUserInfo and handed on unchanged to the user info
		/// panel.
		/// </summary>
		private Dictionary<string, int> badgeLevelsDictionary = new Dictionary<string, int>();

		//Timeout
		[SerializeField]
		TimeoutCounter timeoutCounter;

		//Say
		[SerializeField]
		GameObject contraSignGameobject;
		[SerializeField]
		GameObject recontraSignGameobject;
		[SerializeField]
		GameObject firstSignGameobject;
		[SerializeField]
		GameObject talkedGameobject;
		[SerializeField]
		GameObject talkedTypeGameobject;
		[SerializeField]
		Image talkedTypeImage;
		[SerializeField]
		Image levelBackgroundImage;

		[SerializeField]
		Font levelSimpleFont;
		[SerializeField]
		Font levelVIPFont;

		[SerializeField]
		Vector3 talked1Position;
		[SerializeField]
		Vector3 talked2Position;
		Vector2 talkedCircleXY0 = new Vector2(256, 256);
		Vector2 talkedCircleXY1 = new Vector2(516, 256);
		Vector2 talkedCircleXY2 = new Vector2(768, 256);

		[SerializeField]
		RectTransform talkedCircleRect;
		[SerializeField]
		RectTransform recontraRect;
		[SerializeField]
		Sprite[] talkTypeSprites;

		//Name
		[SerializeField]
		Text nameText;

		//Cards
		CardsManager cardsManager;

		//Score
		[SerializeField]
		Text scoreText;

		//Cards
		[SerializeField]
		Transform cardFromPositionTransform;
		[SerializeField]
		Transform cardToPositionTransform;
		[SerializeField]
		Transform cardShowToPositionTransform;
		[SerializeField]
		Transform cardShowFromPositionTransform;

		//Talk
		[SerializeField]
		TalkingCloud talkingCloud;
		[SerializeField]
		ChatCloud chatCloud;
		[SerializeField]
		EmojiShow emojiShow;

		[SerializeField]
		UserGift userGift;

		//Bot sign
		[SerializeField]
		RectTransform levelSignRect;
		[SerializeField]
		RectTransform botSignRect;
		[SerializeField]
		RectTransform levelCircleRect;

		//Loading circle
		[SerializeField]
		RectTransform loadingCircleRect;

		//Buttons
		[SerializeField]
		Button userButton;
		[SerializeField]
		Button userInfoButton;
		[SerializeField]
		Button userGiftButton;
		bool buttonsOpened;

		//Wave animation
		[SerializeField]
		Animation waveAnimation;
		[SerializeField]
		RectTransform waveAnimationRect;

		public delegate void EventWithoutParam();
		/// <summary>
		/// Static, so one subscriber list spans every seat; a seat keeps its CloseButtons
		/// subscribed only while its buttons are open.
		/// </summary>
		public static EventWithoutParam event_user_buttons_opened;

		float sayTime = 2;

		public GameObject AvatarSimpleGameobject => avatarSimpleGameobject;

		/// <summary>
		/// CardsManager is looked up once here, so PlayCard, CollectCards and ShowAnnouncementCards
		/// need Start to have run first.
		/// </summary>
		void Start()
		{
			cardsManager = FindObjectOfType<CardsManager>();

			HideCloud();
			ClearSigns();

			userButton.onClick.AddListener(OnUserButton);
			userInfoButton.onClick.AddListener(OnInfoButton);
			userGiftButton.onClick.AddListener(OnGiftButton);
		}

		/// <summary>
		/// Empties the seat: score "0", no timer, cloud or signs, a human non-VIP avatar, a black
		/// "0" level on white, a blank name, collapsed buttons and no gifts. The "0" level text is
		/// what OnInfoButton later checks before opening the info panel.
		/// </summary>
		public void ResetStates()
		{
			if (haveScore && scoreText != null)
				scoreText.text = "0";

			StopTimeout();
			HideCloud();
			ClearSigns();
			TurnBotSign(false);
			SwitchToBot(false);

			avatarSimpleGameobject.SetActive(true);
			avatarVIPGameobject.SetActive(false);
			// Only other seats lose their avatar sprite; the player's own stays.
			if (!isPlayer)
				avatarSimpleImage.sprite = null;
			levelText.text = "0";
			levelText.color = Color.black;
			levelText.font = levelSimpleFont;
			levelBackgroundImage.color = Color.white;
			// Cleared after SwitchToBot, which may have just written the stored username back into
			// it.
			nameText.text = string.Empty;
			buttonsOpened = false;
			// buttonsOpened was just cleared, so this always unsubscribes; removing a handler that
			// is not subscribed leaves a C# delegate unchanged.
			if (buttonsOpened)
				event_user_buttons_opened += CloseButtons;
			else
				event_user_buttons_opened -= CloseButtons;
			userGiftButton.transform.localScale = Vector3.zero;
			userInfoButton.transform.localScale = Vector3.zero;

			userGift.RemoveGifts();
		}

		/// <summary>
		/// The value is scaled down by 1000 before it reaches the counter, e.g. 15000 becomes 15.
		/// </summary>
		public void Timeout(float time)
		{
			time /= 1000;
			timeoutCounter.Timeout(time, isBot, isVIP);
		}

		public void StopTimeout()
		{
			timeoutCounter.StopTimer();
		}

		/// <summary>
		/// For a bot, only a non-player seat switches to the bot look, and the name and level stay
		/// untouched; for a human, the simple or VIP avatar is shown. VIP styling (gold text on
		/// red) is applied whenever isVIP is set. Gifts, badges, stats and id are stored in every
		/// case.
		/// </summary>
		public void setUserInfo ( int userId, string username, string name, int wins, int loses, int leaves, int total, int level, bool isPlayer, bool isBot, bool isVIP, int[] gifts, Dictionary<string, int> badgeLevels )
		{
			this.isPlayer = isPlayer;
			this.isVIP = isVIP;
			if (isBot)
			{
				if (!isPlayer)
					SwitchToBot(isBot);
			} else
			{
				avatarSimpleGameobject.SetActive(!isVIP);
				avatarVIPGameobject.SetActive(isVIP);
			}	

			if (isVIP)
			{
				levelText.font = levelVIPFont;
				levelText.color = new Color32(242, 205, 75, 255);
				levelBackgroundImage.color = new Color32(195, 18, 24, 255);
			}

			if ( !isBot )
			{
				this.level = level;
				this.username = name;

				nameText.text = name;
				levelText.text = level.ToString ();

				// Non-VIP humans above level 99 get a gold background: level 100 gives (1, 0.8,
				// 0), while level 99 stays white.
				if (!isVIP)
					if (level > 99)
						levelBackgroundImage.color = new Color(1, 0.8f, 0, 1);
					else
						levelBackgroundImage.color = Color.white;
			}

			SetGifts(gifts);
			badgeLevelsDictionary = badgeLevels;

			this.wins = wins;
			this.loses = loses;
			this.total = total;
			this.leaves = leaves;
			
			this.id = userId;
		}

		/// <summary>
		/// Repeats the VIP styling of setUserInfo, and on leaving VIP it restores the level-based
		/// background but not the black text or simple font.
		/// </summary>
		public void setVIP( bool isVIP )
		{
			this.isVIP=isVIP;
			avatarSimpleGameobject.SetActive(!isVIP);
			avatarVIPGameobject.SetActive(isVIP);
			if (isVIP)
			{
				levelText.font = levelVIPFont;
				levelText.color = new Color32(242, 205, 75, 255);
				levelBackgroundImage.color = new Color32(195, 18, 24, 255);
			} else
			{
				if (level > 99)
					levelBackgroundImage.color = new Color(1, 0.8f, 0, 1);
				else
					levelBackgroundImage.color = Color.white;
			}
		}

		/// <summary>
		/// Bots keep their bot sprite in the simple image; the VIP image always takes the new
		/// sprite, and the loading spinner stops.
		/// </summary>
		public void setAvatar(Sprite sprite)
		{
			if (!isBot)
				avatarSimpleImage.sprite = sprite;
			avatarVIPImage.sprite = sprite;

			setLoading(false);
		}

		public void setLevel(int level)
		{	
			levelText.text=level.ToString();
		}

		public void getUserInfo()
		{

		}

		/// <summary>
		/// Pops the sign from 1.4x down to 1x over 0.18 s with a bounce, and moves the wave
		/// animation onto the sign before playing it.
		/// </summary>
		public void setContra()
		{
			contraSignGameobject.SetActive(true);
			contraSignGameobject.transform.localScale = new Vector3(1.4f, 1.4f, 1);
			contraSignGameobject.transform.DOScale(1f, 0.18f).SetEase(Ease.OutBounce);
			waveAnimationRect.localPosition = contraSignGameobject.transform.localPosition;
			waveAnimation.Play();
		}

		public void setRecontra()
		{
			recontraSignGameobject.SetActive(true);
			recontraSignGameobject.transform.localScale = new Vector3(1.4f, 1.4f, 1);
			recontraSignGameobject.transform.DOScale(1f, 0.18f).SetEase(Ease.OutBounce);
			waveAnimationRect.localPosition = recontraSignGameobject.transform.localPosition;
			waveAnimation.Play();
		}

		public void setFirst(bool value=true)
		{
			firstSignGameobject.SetActive(value);
		}

		/// <summary>
		/// cardType must be a valid index into talkTypeSprites; the type marker is turned off here
		/// and back on by TalkedAnimation.
		/// </summary>
		public void setTalk(int cardType)
		{
			talkedTypeGameobject.SetActive(false);
			talkedTypeImage.sprite = talkTypeSprites[cardType];
			TalkedAnimation();
		}

		public void ClearSigns()
		{
			contraSignGameobject.SetActive(false);
			recontraSignGameobject.SetActive(false);
			firstSignGameobject.SetActive(false);
			talkedGameobject.SetActive(false);
		}

		/// <summary>
		/// Side seats rotate cards on Z (Right +90, Left −90), Top and Bottom not at all. Other
		/// seats' cards start at the bot avatar's world position and go to a local target; the
		/// player's own cards go to a world position.
		/// </summary>
		public void PlayCard(int cardType, int cardNumber)
		{
			Vector3 cardCorrection = Vector3.zero;
			if (playerLocation == Location.Right)
				cardCorrection = new Vector3(0, 0, 90);
			else if (playerLocation == Location.Left)
				cardCorrection = new Vector3(0, 0, -90);

			if (!isPlayer)
				cardsManager.PlayCard(cardNumber, cardType, avatarBotGameobject.transform.position, cardToPositionTransform.localPosition, cardCorrection);
			else
				cardsManager.PlayPlayerCard(cardNumber, cardType, cardToPositionTransform.position);
		}

		public void ShowTalk(int cardType)
		{
			talkingCloud.Talk(cardType, false);
		}

		/// <summary>
		/// "Pass", "Contra" and "Recontra" stay up until HideCloud; any other text hides by itself.
		/// </summary>
		public void ShowTalk(string talk)
		{
			bool autohide = true;

			if (talk == "Pass" || talk == "Contra" || talk == "Recontra")
				autohide = false;
			talkingCloud.Talk(talk, autohide);
		}

		public void ChatDialogue(int id)
		{
			chatCloud.Say(id);
		}

		public void ShowEmoji(int index)
		{
			emojiShow.ShowEmoji(index);
		}

		public void SetGifts(int[] gifts)
		{
			userGift.SetGifts(gifts);
		}

		public void ReceiveGift(int giftId, Vector3 from)
		{
			userGift.ReceiveGift(giftId, from);
		}

		/// <summary>
		/// Needs at least one entry. Each entry after the first is translated in place in the
		/// caller's array, and all are joined by newlines into one auto-hiding cloud.
		/// </summary>
		public void PublishAnnounce(string[] announces)
		{
			string publish = LanguageManager.Gameplay_TalkString(announces[0]);
			for (int i = 1; i < announces.Length; i++)
			{
				announces[i] = LanguageManager.Gameplay_TalkString(announces[i]);
				publish += "\n" + announces[i];
			}	
			talkingCloud.Talk(publish, true);
		}

		private void Say(GameObject obj)
		{
			obj.SetActive(true);
		}

		public void HideCloud()
		{
			talkingCloud.HideCloud();
		}

		public void CollectCards()
		{
			cardsManager.CollectCards(cardFromPositionTransform.localPosition);
		}
		
		/// <summary>
		/// Stores the score at once and starts a coroutine that counts the text up to it; a lower
		/// value is not counted down, only written at the end.
		/// </summary>
		public void UpdateScore(int score)
		{
			if (!haveScore)
				return;

			this.score = score;
			StartCoroutine(UpdateScoreIE(score));
		}
		
		IEnumerator UpdateScoreIE(int newScore)
		{
			if (this.scoreText == null)
				yield break;

			if (isPlayer)
				CurrentScoreUs = score;

			// The text must parse as an integer; it is "0" after ResetStates.
			int tempScore = Convert.ToInt32(scoreText.text);
	
			// Steps by 2 every 0.05 s and can overshoot: from "10" to 15 it shows 12, 14, 16, then
			// the last line writes 15.
			while (tempScore < newScore)
			{
				yield return new WaitForSeconds(0.05f);
				tempScore += 2;
				scoreText.text = tempScore.ToString();
			}
	
			// Reads the field rather than newScore, so if a later UpdateScore arrived meanwhile,
			// its value is the one left showing.
			this.scoreText.text = score.ToString();	
		}

		public void SetScore(int score)
		{
			if (!haveScore)
				return;

			if (scoreText == null)
				return;

			this.score = score;
			scoreText.text = score.ToString();
				
		}

		public void SayBlot ()
		{
			talkingCloud.Talk("Blot", true);
		}

		public void SayReblot()
		{
			talkingCloud.Talk("Reblot", true);
		}

		/// <summary>
		/// The spinner turns 360° every 1.5 s, linearly and without end, until DOKill stops it; the
		/// player's seat never shows it.
		/// </summary>
		public void setLoading(bool active)
		{
			if (isPlayer)
				return;

			if (active)
			{
				loadingCircleRect.gameObject.SetActive(true);
				loadingCircleRect.DOLocalRotate(new Vector3(0, 0, 360), 1.5f, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
			} else
			{
				loadingCircleRect.gameObject.SetActive(false);
				loadingCircleRect.DOKill();
			}

		}

		/// <summary>
		/// The talked marker's circle is set to 80×80 on each call.
		/// </summary>
		private void TalkedAnimation ()
		{
			talkedGameobject.SetActive(true);
			talkedTypeGameobject.SetActive(true);

			recontraRect.anchoredPosition = Vector2.zero;
			// While the recontra sign is showing it is shifted by seat (130 right for Left and
			// Bottom, 170 for Top, 130 left for Right), otherwise it stays at zero; the wave
			// follows it either way.
			if (recontraSignGameobject.activeSelf)
				switch (playerLocation)
				{
					case Location.Left:
					case Location.Bottom:
						recontraRect.anchoredPosition = new Vector2(130, 0);
						break;
					case Location.Top:
						recontraRect.anchoredPosition = new Vector2(170, 0);
						break;
					case Location.Right:
						recontraRect.anchoredPosition = new Vector2(-130, 0);
						break;
					default:
						break;
				}
			waveAnimationRect.anchoredPosition = recontraRect.anchoredPosition;

			talkedCircleRect.sizeDelta = new Vector2(80, 80);
		}

		/// <summary>
		/// Other seats use the same Z correction as PlayCard, with 180 for Top and Bottom, and fly
		/// cards between their show positions; the player's seat hands its cards to CardsManager to
		/// announce and return.
		/// </summary>
		public void ShowAnnouncementCards(int[] cardType, int[] cardNumber, float delay)
		{
			Vector3 cardCorrection = new Vector3(0, 0, 180);
			if (!isPlayer)
			{
				if (playerLocation == Location.Right)
					cardCorrection = new Vector3(0, 0, 90);
				else if (playerLocation == Location.Left)
					cardCorrection = new Vector3(0, 0, -90);		

				cardsManager.ShowAnnouncementCards(cardType, cardNumber, cardShowFromPositionTransform.localPosition, cardShowToPositionTransform.localPosition, cardCorrection, delay);
			}
			else
				cardsManager.AnnouncePlayerCardsAndBack(cardNumber, cardType, delay);
		}

#region Bot
		/// <summary>
		/// Only a real change flips the sign, swaps the avatars and swaps the name; setting the
		/// same value again just stores it. The player's seat is never changed.
		/// </summary>
		public void SwitchToBot (bool value)
		{
			if (isPlayer)
				return;

			if (this.isBot != value )
			{
				this.isBot = value;
				TurnBotSign(value); 

				avatarBotGameobject.SetActive(value);
				avatarSimpleGameobject.SetActive(!value && !isVIP);
				avatarVIPGameobject.SetActive(!value && isVIP);

				if (value)
				{
					string name = string.Empty;
					// BotAvatars returns the sprite and fills name by reference, using the seat
					// index and whether the last session is continuing.
					avatarBotImage.sprite = BotAvatars.GetAvatar(ref name, (int)playerLocation, GameManager.isContinuingLastSession);
					nameText.text = name;
				} else
					nameText.text = username;
			
			} else
			{
				this.isBot = value;
			}
		}

		/// <summary>
		/// The outgoing sign turns for 0.175 s and is parked at 270° Y, then the incoming one turns
		/// over the next 0.175 s and lands at 0°, while the level circle pulses to 1.5x and back.
		/// </summary>
		private void TurnBotSign(bool active)
		{
			if (isPlayer)
				return;

			// Completes rather than just stops any running flip for this seat, so the signs reach
			// their final angles first; the seat id in the tag leaves other seats' flips alone.
			DOTween.Kill("botsign"+id, true);
			if (active)
			{
				levelSignRect.DORotate(new Vector3(0, 90, 0), 0.175f, RotateMode.FastBeyond360).SetId("botsign" + id)
					.OnComplete(() => levelSignRect.localEulerAngles = new Vector3(0, 90*3, 0));
				botSignRect.DORotate(new Vector3(0, 90, 0), 0.175f, RotateMode.FastBeyond360).SetDelay(0.175f).SetId("botsign" + id)
					.OnComplete(() => botSignRect.localEulerAngles = new Vector3(0, 0, 0));
				levelCircleRect.DOScale(1.5f, 0.175f).SetId("botsign" + id);
				levelCircleRect.DOScale(1.0f, 0.175f).SetDelay(0.175f).SetId("botsign" + id);
			}
			else
			{
				botSignRect.DORotate(new Vector3(0, 90, 0), 0.175f, RotateMode.FastBeyond360).SetId("botsign" + id)
					.OnComplete(() => botSignRect.localEulerAngles = new Vector3(0, 90 * 3, 0));
				levelSignRect.DORotate(new Vector3(0, 90, 0), 0.175f, RotateMode.FastBeyond360).SetDelay(0.175f).SetId("botsign" + id)
					.OnComplete(() => levelSignRect.localEulerAngles = new Vector3(0, 0, 0));
				levelCircleRect.DOScale(1.5f, 0.175f).SetId("botsign" + id);
				levelCircleRect.DOScale(1.0f, 0.175f).SetDelay(0.175f).SetId("botsign" + id);
			}
		}

		/// <summary>
		/// Shows the bot sign briefly on a human seat: the flip to bot runs from 0 to 0.35 s and
		/// the flip back from 0.7 to 1.05 s, each with a yoyo pulse of the level circle.
		/// </summary>
		public void TurnBotSignAndBack()
		{
			if (isBot)
				return;

			DOTween.Kill("botsign" + id, true);

			levelSignRect.DORotate(new Vector3(0, 90, 0), 0.175f, RotateMode.FastBeyond360).SetId("botsign" + id)
					.OnComplete(() => levelSignRect.localEulerAngles = new Vector3(0, 90 * 3, 0));
			botSignRect.DORotate(new Vector3(0, 90, 0), 0.175f, RotateMode.FastBeyond360).SetDelay(0.175f).SetId("botsign" + id)
					.OnComplete(() => botSignRect.localEulerAngles = new Vector3(0, 0, 0));
			levelCircleRect.DOScale(1.5f, 0.175f).SetId("botsign" + id).SetLoops(2,LoopType.Yoyo);

			botSignRect.DORotate(new Vector3(0, 90, 0), 0.175f, RotateMode.FastBeyond360).SetId("botsign" + id).SetDelay(0.7f)
					.OnComplete(() => botSignRect.localEulerAngles = new Vector3(0, 90 * 3, 0));
			levelSignRect.DORotate(new Vector3(0, 90, 0), 0.175f, RotateMode.FastBeyond360).SetDelay(0.875f).SetId("botsign" + id)
					.OnComplete(() => levelSignRect.localEulerAngles = new Vector3(0, 0, 0));
			levelCircleRect.DOScale(1.5f, 0.175f).SetId("botsign" + id).SetDelay(0.7f).SetLoops(2, LoopType.Yoyo);
		}
#endregion


#region Buttons
		/// <summary>
		/// Toggles the buttons; bot seats ignore taps.
		/// </summary>
		private void OnUserButton()
		{
			if (!isBot)
				OpenButtons(!buttonsOpened);
		}

		/// <summary>
		/// Opening scales gift then info in 0.1 s apart; closing shrinks them in the reverse order.
		/// Running scale tweens are killed first so a quick toggle doesn't fight an old tween.
		/// </summary>
		private void OpenButtons (bool value)
		{
			if (!value)
				CancelInvoke("CloseButtons");
			userGiftButton.transform.DOKill();
			userInfoButton.transform.DOKill();
			if (value)
			{
				userGiftButton.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
				userInfoButton.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack).SetDelay(0.1f);
			}
			else
			{
				userGiftButton.transform.DOScale(0f, 0.2f).SetEase(Ease.InBack).SetDelay(0.1f);
				userInfoButton.transform.DOScale(0f, 0.2f).SetEase(Ease.InBack);
			}

			buttonsOpened = value;
			// Other seats are told to close before this seat subscribes, so it doesn't close
			// itself.
			if (buttonsOpened)
			{
				if (event_user_buttons_opened != null)
					event_user_buttons_opened();
				event_user_buttons_opened += CloseButtons;
			}
			else
				event_user_buttons_opened -= CloseButtons;

			// Each call, open or close, rearms a 2 s auto-close.
			CancelInvoke("CloseButtons");
			Invoke("CloseButtons", 2);
		}

		private void CloseButtons()
		{
			OpenButtons(false);
		}

		/// <summary>
		/// Unsubscribes so the static event keeps no handler of a destroyed seat.
		/// </summary>
		void OnDestroy()
		{
			event_user_buttons_opened -= CloseButtons;
		}

		public void CloseButtons(float delay)
		{
		}

		/// <summary>
		/// For other seats the panel opens only once real data is loaded (level text not "0") and
		/// the seat is not a bot; the player's own seat opens its own panel.
		/// </summary>
		private void OnInfoButton()
		{
			OpenButtons(false);

			if (!isPlayer)
			{
				if (levelText.text != "0" && !isBot)
					UserInfoPanel.ShowUserPanel(id, username, username, wins, loses, leaves, total, level, avatarSimpleImage.sprite, isVIP, badgeLevelsDictionary);
			}
			else
				UserInfoPanel.ShowPlayerPanel();
		}

		/// <summary>
		/// Collapses the buttons before opening the gifts panel for this seat's id.
		/// </summary>
		private void OnGiftButton()
		{
			OpenButtons(false);
			GiftsPanel.Open(id);
		}
#endregion

	}
}
