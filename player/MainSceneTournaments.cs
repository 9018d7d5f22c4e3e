using System.Linq;
using OneP.InfinityScrollView;
using UnityEngine;
using UnityEngine.UI;
using WelbeLix;

namespace Player
{
    // The Main scene's tournaments: the list of tournaments in the menu's tournament element (Scroller_Tour, one card
    // a tournament, copied from its template), the unlock sign, and TournamentManager with its five panels (join,
    // about, game list with its status, position and reward tabs, game pick, history), closed until opened.
    public static partial class Scenes
    {
        private static void BuildTournaments()
        {
            // Templates that lists copy their items from: kept under an inactive holder, outside the lists.
            Transform templates = Add<RectTransform>(canvas, "Templates", false);

            // The list of tournaments. Its element stays active, at its hidden place, from the start: the list arrives
            // while signing in and each card starts counting its time then.
            RectTransform tournamentRect = Get<RectTransform>(menu, "tournamentRect");
            tournamentRect.gameObject.SetActive(true);
            Transform scrollerArea = Get<GameObject>(menu, "tournamentScrollerGameobject").transform;
            Scroller_Tour scroller = One(Add<Scroller_Tour>(scrollerArea, "Scroller_Tour"));
            ScrollRect scrollRect = Get<ScrollRect>(scroller, "scrollrect");
            Set(scrollRect, "content", Move(scroller, "contentPanel", scrollRect.transform));
            Item_Effect_Tour card = Add<Item_Effect_Tour>(templates, "tournamentCard");
            card.gameObject.AddComponent<Button>();
            Set(card, "normalSizeDelta", 1f);
            Get<RectTransform>(card, "image_tr").gameObject.AddComponent<Image>();
            Get<RectTransform>(card, "back_img_tr").gameObject.AddComponent<Image>();
            Set(scroller, "item_prefab", card.gameObject);
            Localization_Tournament_Unlock unlock = Add<Localization_Tournament_Unlock>(Get<GameObject>(menu, "tournamentUnlockGameobject").transform, "unlockTexts");
            Hide(unlock.transform.parent);
            Add<Localization_Tournament>(tournamentRect, "tournamentTexts");

            TournamentManager tournaments = One(Add<TournamentManager>(canvas, "TournamentManager"));
            Transform root = tournaments.transform;
            string[] panels = { "tournamentJoin", "tournamentAbout", "tournamentGameList", "tournamentGamePick", "tournamentHistory" };
            foreach (string panel in panels)
            {
                Move(tournaments, panel, root);
            }
            // The buttons' labels on their buttons, the game pick's costs and locks on its games.
            TournamentJoin join = Get<TournamentJoin>(tournaments, "tournamentJoin");
            Localization_Tournament_Join joinTexts = Add<Localization_Tournament_Join>(join.transform, "joinTexts");
            Move(joinTexts, "txt_more", Get<Button>(join, "moreButton").transform);
            Move(joinTexts, "txt_join", Get<Button>(join, "joinButton").transform);
            TournamentAbout about = Get<TournamentAbout>(tournaments, "tournamentAbout");
            Move(Add<Localization_Tournament_About>(about.transform, "aboutTexts"), "txt_join", Get<Button>(about, "joinButton").transform);
            TournamentGamePick gamePick = Get<TournamentGamePick>(tournaments, "tournamentGamePick");
            Localization_Tournament_GamePick gamePickTexts = Add<Localization_Tournament_GamePick>(gamePick.transform, "gamePickTexts");
            foreach (string game in new[] { "micro", "big", "professional" })
            {
                Transform button = Get<Button>(gamePick, game + "Button").transform;
                Move(gamePickTexts, "txt_" + game, button);
                Move(gamePick, game + "CostText", button);
            }
            Move(gamePick, "bigLevelText", Get<Button>(gamePick, "bigButton").transform);
            Move(gamePick, "professionalLevelText", Get<Button>(gamePick, "professionalButton").transform);

            // A joined tournament's games, players' positions and rewards, a tab each.
            TournamentGameList gameList = Get<TournamentGameList>(tournaments, "tournamentGameList");
            Localization_Tournament_GameList gameListTexts = Add<Localization_Tournament_GameList>(gameList.transform, "gameListTexts");
            ToggleGroup tabs = Add<ToggleGroup>(gameList.transform, "tabs");
            Toggle[] toggles = Many<Toggle>(tabs.transform, "tab", 3);
            RectTransform[] contents = Many<RectTransform>(gameList.transform, "tabContent", 3);
            for (int i = 0; i < 3; i++)
            {
                toggles[i].isOn = i == 0;
                toggles[i].group = tabs;
                Move(gameListTexts, new[] { "txt_tab_status", "txt_tab_position", "txt_tab_reward" }[i], toggles[i].transform);
            }
            Set(gameList, "tabToggles", toggles);
            Set(gameList, "tabContentGameobjects", contents.Select(c => c.gameObject).ToArray());

            Status_Scroller status = One(Add<Status_Scroller>(contents[0], "Status_Scroller"));
            Item_Status statusItem = Add<Item_Status>(templates, "statusItem");
            // A game's points show once played (text_parent), its score lines in its info; the next game has its play button.
            Transform info = Get<Transform>(statusItem, "info_parent");
            Set(statusItem, "info_score_array", Many<Text>(info, "score", 5));
            Set(statusItem, "info_name_array", Many<Text>(info, "name", 6));
            Transform points = Get<Transform>(statusItem, "text_parent");
            Move(statusItem, "text_1", points);
            Move(statusItem, "text_2", points);
            Move(statusItem, "points", points);
            Transform play = Get<Button>(statusItem, "play_btn").transform;
            Localization_Tournament_GameList_Status_Button playTexts = Add<Localization_Tournament_GameList_Status_Button>(play, "playTexts");
            Set(playTexts, "txt_play", Get<Text>(statusItem, "play_text"));
            Move(statusItem, "play_text", play);
            List(Get<InfinityScrollView>(status, "inf_scroller"), Get<RectTransform>(status, "content"), statusItem);

            Position_Manager positions = One(Add<Position_Manager>(contents[1], "Position_Manager"));
            Set(positions, "places_sprites", Assets<Sprite>("place", 4));
            Set(positions, "colors", new[] { Color.yellow, Color.white, new Color(0.8f, 0.5f, 0.2f), Color.white, Color.grey });
            List(Get<InfinityScrollView>(positions, "inf_scroller"), null, Add<Position_Item>(templates, "positionItem"));

            Reward_Manager rewards = One(Add<Reward_Manager>(contents[2], "Reward_Manager"));
            Set(rewards, "places_sprites", Assets<Sprite>("place", 4));
            Set(rewards, "colors", new[] { Color.yellow, Color.white, new Color(0.8f, 0.5f, 0.2f), Color.white });
            List(Get<InfinityScrollView>(rewards, "inf_scroller"), null, Add<Reward_Item>(templates, "rewardItem"));

            // The tournaments played: the list shows in the history panel; its keeper starts with the scene.
            TournamentHistory history = Get<TournamentHistory>(tournaments, "tournamentHistory");
            Add<Localization_Tournament_History>(history.transform, "historyTexts");
            History_Manager played = One(root.gameObject.AddComponent<History_Manager>());
            Set(played, "places_sprites", Assets<Sprite>("place", 4));
            Set(played, "colors", new[] { Color.yellow, Color.white, new Color(0.8f, 0.5f, 0.2f), Color.white });
            Move(played, "inf_scroller", history.transform);
            List(Get<InfinityScrollView>(played, "inf_scroller"), null, Add<History_Item>(templates, "historyItem"));

            foreach (string panel in panels)
            {
                Hide(Get<Component>(tournaments, panel));
            }
        }

        // An InfinityScrollView's items go under its content, copied from the template.
        private static void List(InfinityScrollView view, RectTransform content, InfinityBaseItem template)
        {
            if (content != null)
            {
                Set(view, "content", content);
            }
            Set(view, "itemPrefab", template.gameObject);
        }
    }
}
