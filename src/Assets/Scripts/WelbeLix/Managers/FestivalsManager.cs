using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    // The festivals (the server's current events) on the menu's banner; the server sends them as [{"name": ...}, ...].
    // The banner hides while there are none.
    public class FestivalsManager : MonoBehaviour
    {
        #region Fields

        public static FestivalsManager instance;

        [SerializeField]
        private GameObject bannerGameobject;

        [SerializeField]
        private Text festivalsText;

        #endregion

        #region Unity

        private void Awake()
        {
            instance = this;
            bannerGameobject.SetActive(false);
        }

        #endregion

        #region Parse

        public void Parse(JSONObject json)
        {
            List<string> names = new List<string>();
            if (json.list != null)
            {
                foreach (JSONObject festival in json.list)
                {
                    if (festival.HasField("name"))
                        names.Add(festival.GetField("name").str);
                }
            }

            festivalsText.text = string.Join(", ", names);
            bannerGameobject.SetActive(names.Count > 0);
        }

        #endregion
    }
}
