/*
 * Drives a horizontal strip of game cards. Status_Scroller.Init stores per-game results, sizes the
 * InfinityScrollView to the total number of games, and tweens the last played card into the
 * centre. Each Item_Status card reads its data back through the scroller's getters. A card shows
 * its score breakdown if the game is played, a play button if it is the next game, or just its
 * number otherwise. Cards subscribe to OnScroll and grow as they near the centre point. Trigger
 * colliders and the drag callbacks decide which card gets snapped to and has its button enabled.
 */
using UnityEngine;
using OneP.InfinityScrollView;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class Item_Status : InfinityBaseItem
{
    [Header("_References_")]
    [SerializeField] private Image back;
    [Space(10)]
    [SerializeField] private Transform info_parent;
    [SerializeField] private Image info_back;
    [SerializeField] private Image info_icon;
    [SerializeField] private Text[] info_score_array;
    [SerializeField] private Text[] info_name_array;
    [Space(10)]
    [SerializeField] private Transform text_parent;
    [SerializeField] private Text text_0;
    [SerializeField] Color text_0_play = Color.white;
    [SerializeField] Color text_0_normal;
    [SerializeField] private Text text_1;
    [SerializeField] private Text text_2;
    [SerializeField] private Text points;
    [Space(20)]
    [Header("_Sprites_")]
    [SerializeField] private Sprite back_sp_1;
    [SerializeField] private Sprite back_sp_2;
    [Space(20)]
    [Header("_Buttons_")]
    [SerializeField] private Button play_btn;
    [SerializeField] private Text play_text;
    [Space(20)]
    [Header("_PopUP_")]
    [SerializeField] private Animation popup_anim;
    [SerializeField] private Transform popup_parent;
    [SerializeField] private Text popup_name;
    bool is_playable;
    private float distance, max_dist;
    /// <summary>
    /// Captured in Awake, before any scroll event can resize the card, so that every distance
    /// update scales from the original size.
    /// </summary>
    private Vector3 init_scale;

    void OnEnable()
    {
        play_btn.onClick.AddListener(OnPlayClick);
        Status_Scroller.instance.OnScroll += Update_Distance;
    }

    void OnDisable()
    {
        play_btn.onClick.RemoveListener(OnPlayClick);
        
        Status_Scroller.instance.OnScroll -= Update_Distance;
    }

    private void OnPlayClick()
    {
        Status_Scroller.instance.PlayTheGame();
    }

    /// <summary>
    /// Resets every visual to the "played" defaults first, because rows are reused for different
    /// indices. It then overrides them for the "null" (future) and "play" (next game) states.
    /// </summary>
    public override void Reload(InfinityScrollView _infinity, int _index)
    {
        base.Reload(_infinity, _index);
        is_playable = false;
        text_1.text = Status_Scroller.instance.Get_Position(_index);
        text_0.text = text_1.text;
        string play_action = Status_Scroller.instance.Get_Point(_index);
        text_2.text = play_action;
        text_0.enabled = false;
        text_0.color = text_0_normal;
        text_parent.gameObject.SetActive(false);
        play_btn.gameObject.SetActive(false);
        info_parent.gameObject.SetActive(true);
        back.sprite = back_sp_1;
        // "null" marks games beyond the next one. These show only the number and hide the score
        // details.
        if(play_action == "null")
        {
            text_0.enabled = true;
            is_playable = true;
            info_parent.gameObject.SetActive(false);
        }
        else if(play_action == "play")
        {
            text_0.enabled = true;
            text_0.color = text_0_play;
            play_btn.gameObject.SetActive(true);
            is_playable = true;
            info_parent.gameObject.SetActive(false);
            back.sprite = back_sp_2;
        }
        else
        {
            text_parent.gameObject.SetActive(true);
        }
        // ***FOR INFO
        info_name_array[5].text = "GAME " + text_1.text;
        info_score_array[0].text = Status_Scroller.instance.Get_Game(_index);
        info_score_array[1].text = "+"+Status_Scroller.instance.Get_Win(_index);
        // A multiplier of "1" is hidden. Any other value is shown after the capot score, as in
        // "+2(3x)".
        string multiply = Status_Scroller.instance.Get_Multiply(_index);
        if(multiply == "1")
        {
            multiply = string.Empty;
        }
        else
        {
            multiply = "(" + multiply + "x)";
        }
        info_score_array[2].text = "+"+Status_Scroller.instance.Get_Capot(_index) + multiply;
        info_score_array[3].text = "+"+Status_Scroller.instance.Get_Mars(_index);
        info_score_array[4].text = "+"+Status_Scroller.instance.Get_Total(_index);
        // Removes the handler before adding it, so a card already subscribed in OnEnable is not
        // registered twice and scaled twice per scroll.
        Status_Scroller.instance.OnScroll -= Update_Distance;
        Status_Scroller.instance.OnScroll += Update_Distance;
    }

    /// <summary>
    /// Scales linearly within 4 world units of the centre. At a distance of 1, x=3 and the scale
    /// grows by 0.12 times the initial scale, to 1.12x. At 4 or more units the card stays at its
    /// initial size.
    /// </summary>
    public void Update_Distance(Vector3 v)
    {
        distance = Mathf.Abs(transform.position.x - v.x);
        max_dist = 4f;
        transform.localScale = init_scale;
        if(distance <max_dist)
        {
            float x = (max_dist - distance);
            transform.localScale += init_scale * x * 0.04f;
        }
    }

    public void ShowPopUp()
    {
    }

    public void HidePopUp()
    {
    }

    public void Set_Button(bool b)
    {
        if(play_btn != null)
        {
            play_btn.enabled = b;
        }
    }
    void Awake() {
        init_scale = transform.localScale;
    }
}

/// <summary>
/// Owns the game data and the snapping logic for the card strip. Cards query it by index, and it
/// raises OnScroll and OnGamePlay for listeners.
/// </summary>
public class Status_Scroller : MonoBehaviour, IEndDragHandler, IBeginDragHandler{
    [Space(10)]
    [SerializeField] private Transform center;
    [SerializeField] private RectTransform content;
    [SerializeField] private ScrollRect scrollrect;
    [SerializeField] private InfinityScrollView inf_scroller;
    private Item_Status[] items;
    /// <summary>
    /// drag suppresses trigger-driven focusing while the user is dragging, or while Init is setting
    /// up.
    /// </summary>
    private bool drag, ready;
    private Vector3 start_drag_pos, end_drag_pos;
    private int last_selected_index;
    private Collider2D last_coll, curren_coll;
    // ***INPUTS***/
    private string[] games, wins, capots, marses, multiplies, totals, points;
    /// <summary>
    /// Set in the constructor so that cards can subscribe in OnEnable.
    /// </summary>
    public static Status_Scroller instance;
    public delegate void ScrollDel(Vector3 v);
    public  event ScrollDel OnScroll;
    public delegate void PlayGameDel();
    public event PlayGameDel OnGamePlay;
    // *** PARAMS ***
    [Space(20)]
    public float speed = 500;
    public float backDistance = 0.7f;
    public float distance = 4f;
    int gamesCount;
    int playedCount;
    Status_Scroller()
    {
        instance = this;
    }
    private void Awake() {
    }
    void Start () {
       
    }
    void Update () {
    }
    // ****************************** SERVER ******************************
    // ***BOTH***
    public void Init(string[] game_s, string[] win_s, string[] capot_s, string[] mars_s, string[] multiply_s, string[] total_s, string[] point_s, int gamesCount)
    {
        // Arrays are sized to every game, but only the first playedCount slots are filled.
        // Unplayed slots stay null, which Get_Point masks with "play" or "null".
        playedCount = game_s.Length;
        this.gamesCount = gamesCount;
        games = new string[gamesCount];
        wins = new string[gamesCount];
        capots = new string[gamesCount];
        marses = new string[gamesCount];
        multiplies = new string[gamesCount];
        totals = new string[gamesCount];
        points = new string[gamesCount];
        for(int i=0; i<playedCount; i++)
        {
            games[i] = game_s[i];
            wins[i] = win_s[i];
            capots[i] = capot_s[i];
            marses[i] = mars_s[i];
            multiplies[i] = multiply_s[i];
            totals[i] = total_s[i];
        }
        for(int i=0; i<point_s.Length; i++)
        {
            points[i] = point_s[i];
        }
        inf_scroller.Setup(gamesCount);
        // Blocks OnTriggerEnter2D from refocusing while the initial tween moves cards past the
        // centre collider.
        drag = true;
        curren_coll = inf_scroller.content.GetChild(Mathf.Max(0, playedCount - 1)).GetComponent<Collider2D>();
        // Picks the last played card, clamped to the final card. With 3 played out of 10 this
        // focuses child 2, and with nothing played it focuses child 0.
        Focus(inf_scroller.content.GetChild(playedCount-1 >= gamesCount - 1 ? gamesCount - 1 : Mathf.Max(0, playedCount - 1)).GetComponent<RectTransform>());
        
    }

        
    /// <summary>
    /// Always records the touching card so that OnEndDrag can snap to it. It only focuses when not
    /// dragging and when the card differs from the last one focused, which stops repeated snaps to
    /// the same card.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D coll) {
        curren_coll = coll;
        if (drag)
            return;
        if (last_coll != coll)
            last_coll = coll;
        else
            return;
        Focus(coll.GetComponent<RectTransform>());
        coll.GetComponent<Item_Status>().Set_Button(true);
    }

    private void OnTriggerExit2D(Collider2D coll)
    {
        coll.GetComponent<Item_Status>().Set_Button(false);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Stops inertia and clears last_coll, so that the same card can be refocused after this
        // drag.
        scrollrect.velocity = Vector2.zero;
        start_drag_pos = scrollrect.content.position;
        ready = false;
        drag = true;
        last_coll = null;
        if(curren_coll != null)
            curren_coll.GetComponent<Item_Status>().HidePopUp();
    }

    /// <summary>
    /// Snaps to whichever card last entered the centre trigger and enables its button.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        end_drag_pos = scrollrect.content.position;
        ready = true;
        drag = false;
        if(curren_coll != null)
        {
            Focus(curren_coll.GetComponent<RectTransform>());
            curren_coll.GetComponent<Item_Status>().Set_Button(true);
        }
    }
    /// <summary>
    /// Measures the offset between the content origin and the card in the ScrollRect's local space,
    /// then tweens the content by that amount over 0.2 s. Velocity is zeroed before and after the
    /// tween, so leftover inertia cannot drift the strip off the card.
    /// </summary>
    private void Focus(RectTransform rect)
    {
        Vector2 diff = (Vector2)scrollrect.transform.InverseTransformPoint(content.position) - (Vector2)scrollrect.transform.InverseTransformPoint(rect.position);
        scrollrect.velocity = Vector2.zero;
        DOTween.To(()=> content.anchoredPosition, x=> content.anchoredPosition = x, diff, 0.2f).OnComplete(()=>
            {
                scrollrect.velocity = Vector2.zero;
                rect.GetComponent<Item_Status>().ShowPopUp();
                rect.GetComponent<Item_Status>().Set_Button(true);
            });
    }

    /// <summary>
    /// Broadcasts the centre's world position. Each subscribed card uses it to rescale itself.
    /// </summary>
    public void OnScrollerMove()
    {
        if(OnScroll != null)
        {
            OnScroll(center.position);
        }
    }

    public void PlayTheGame()
    {
        if(OnGamePlay != null)
        {
            OnGamePlay();
        }
    }
    // ** SECTION
    // ** GET
    public string Get_Position(int index){
        return (index+1).ToString();
    }
   
    public string Get_Game(int index){
        return games[index];
    }
    public string Get_Win(int index){
        return wins[index];
    }
    public string Get_Capot(int index){
        return capots[index];
    }
    public string Get_Mars(int index){
        return marses[index];
    }
    public string Get_Multiply(int index){
        return multiplies[index];
    }
    public string Get_Total(int index){
        return totals[index];
    }

    /// <summary>
    /// Classifies a row relative to playedCount. With playedCount=3, rows 0–2 return their stored
    /// points, row 3 returns "play", and rows 4 and above return "null".
    /// </summary>
    public string Get_Point(int index)
    {
        if((index) - (playedCount-1) == 1)
        {
            return "play";
        }
        else if((index) - (playedCount-1) > 1)
        {
            return "null";
        }
        else
        {
            return points[index];
        }
    }
}
