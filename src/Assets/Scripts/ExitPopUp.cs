/*
 * A confirmation popup: Yes quits the application through Application.Quit, and No only
 * deactivates the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ExitPopUp : MonoBehaviour
{
    [SerializeField] private Button buttonYes;
    [SerializeField] private Button buttonNo;

    void Start()
    {
        buttonYes.onClick.AddListener(OnYes);
        buttonNo.onClick.AddListener(OnNo);
    }

    void OnYes()
    {
        Application.Quit();
    }

    void OnNo()
    {
        gameObject.SetActive(false);
    }
}
