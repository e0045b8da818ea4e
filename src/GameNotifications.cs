/*
 * Runs two popups, a reload progress bar and a health notice with an action button.
 * ShowReloadingNotification starts a fill that Update advances until the bar is nearly full, then
 * the popup animates out and resets. Notify fills the health popup's texts, and ActionButton
 * spends one saved medic to restore health through the GameUI on the same object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameNotifications : MonoBehaviour {

    public GameObject GeneralNotify;
    public GameObject ReloadingNotify;
    public Image ReloadingBar;
    public Text TitleMsg;
    public Text NotifyMsg;
    public Text buttonText;
    public string NotifyType;

    public GameUI Gui;
    bool isLoading;

	// Use this for initialization
	void Start () {
	
        Gui = GetComponent<GameUI>();
	}
	
    public void ShowReloadingNotification()
    {
        // isLoading blocks a second reload popup from restarting while one is filling.
        if (isLoading)
            return;
        ReloadingNotify.SetActive(true);
        isLoading = true;
        ReloadingNotify.GetComponent<Animator>().SetTrigger("PopIn");
    }

    public void HideLoadingNotification()
    {
       StartCoroutine( HideReloading());
    }

    IEnumerator HideReloading()
    {
        ReloadingNotify.GetComponent<Animator>().SetTrigger("PopOut");
        // The wait gives the PopOut animation one second to play before the object is hidden and
        // the bar is reset to empty.
        yield return new WaitForSeconds(1);
        ReloadingNotify.SetActive(false);
        ReloadingBar.fillAmount = 0;
        isLoading = false;
    }

    void Update()
    {
        if (isLoading)
        {
            // The bar fills in about ReloadSpeed seconds; with ReloadSpeed 2 it gains 0.5 per
            // second and closes after about 2 s.
            ReloadingBar.fillAmount += Time.deltaTime / PlayerPrefs.GetFloat("ReloadSpeed");
            print("Reload Speed : "+ PlayerPrefs.GetFloat("ReloadSpeed"));
            if (ReloadingBar.fillAmount >= 0.99f)
            {
                 // The flag is cleared here so later frames stop filling while the hide coroutine
                 // runs.
                 isLoading = false;
                 HideLoadingNotification(); 
            }
        }
    }

    public void ShowHealthNotification()
    {
        GeneralNotify.SetActive(true);
        GeneralNotify.GetComponent<Animator>().SetTrigger("PopIn");
    }

    public void HideHealthNotification()
    {
       StartCoroutine( HideHealth());
    }

    IEnumerator HideHealth()
    {
        GeneralNotify.GetComponent<Animator>().SetTrigger("PopOut");
        yield return new WaitForSeconds(1);
        GeneralNotify.SetActive(false);
    }

    public void Notify(string title,string notice,string type,string btnText)
    {
        NotifyType = type;

        // Only the "health" type updates the texts and shows a popup, while NotifyType is stored
        // for any type.
        if (type == "health")
        {
            TitleMsg.text = title;
            NotifyMsg.text = notice;
            buttonText.text = btnText;
            ShowHealthNotification();
        }
           
    }

    public void closeNotify()
    {
        Gui.isAlert = false;
    }

    public void ActionButton()
    {
        //health
        if (NotifyType == "health")
        {
            // With no medics left, the popup stays open and nothing is spent.
            if (PlayerPrefs.GetInt("CurrentMedic") > 0)
            {
                PlayerPrefs.SetInt("CurrentMedic", PlayerPrefs.GetInt("CurrentMedic") - 1);
                Gui.setHealthRecoverUseMedic();
                Gui.isAlert = false;
                HideHealthNotification();
            }
            else
            {
                print("Not Enough Medics..." + PlayerPrefs.GetInt("CurrentMedic"));
            }
        }
    }
}
