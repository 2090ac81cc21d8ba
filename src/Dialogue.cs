/*
 * Runs a general yes/no popup. Init fills the title, message, icon and button captions and stores
 * a handler. A button press or the auto-close timer then calls ButtonActSelect, which plays a
 * sound, passes the choice to the handler and removes the popup. Choice 0 is yes; any other number
 * plays the no sound, and the timer always sends 1.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Dialogue : DCAnimateClose
{
    public Text titleText;
    public Text messageText;
    public Text yesText;
    public Text noText;
    public Text autoText;
    public GameObject yesBtn;
    public GameObject noBtn;

    public Image iconImage;

    /// <summary>
    /// Seconds left before auto-close: 5 when Init is asked to auto-close, otherwise 0, which
    /// leaves Update idle.
    /// </summary>
    private float autoTime;
    private Action<int> selectAction;

    private string noSound;
    private string yesSound;

    void OnEnable()
    {
        DCUtility.soundPopAtOrigin("pop");
        // Both sounds are reset on every enable, so Init must be called after the popup is active
        // for custom sound names to take effect.
        noSound = yesSound = "click";
    }

    // Update is called once per frame
    void Update()
    {
        if (this.autoTime > 0)
        {
            this.autoTime -= Time.deltaTime;
            if (this.autoText != null)
            {
                // Shows whole seconds; for example, 4.6 seconds left displays 5.
                this.autoText.text = Mathf.Round(this.autoTime).ToString();
            }
            if (this.autoTime <= 0)
            {
                this.ButtonActSelect(1);
            }
        }
    }

    public void InitWithColor(string title, Sprite iconSprite, string message, string yesCaption, string noCaption, Action<int> handler, Color spriteColor, bool autoClose = false, string yesSoundName = "", string noSoundName = "")
    {
        this.Init(title, iconSprite, message, yesCaption, noCaption, handler, autoClose, yesSoundName, noSoundName);

        // The tint is applied only when an icon is shown.
        if (iconSprite != null)
        {
            this.iconImage.color = spriteColor;
        }
    }

    public void Init(string title, Sprite iconSprite, string message, string yesCaption, string noCaption, Action<int> handler, bool autoClose = false, string yesSoundName = "", string noSoundName = "")
    {
        if (titleText != null)
        {
            titleText.text = title;
        }
        messageText.text = message;

        this.selectAction = handler;

        // A null or empty caption hides its button, so a one-button popup passes an empty no
        // caption.
        if (string.IsNullOrEmpty(yesCaption))
        {
            this.yesBtn.SetActive(false);
        }
        else
        {
            this.yesBtn.SetActive(true);
            this.yesText.text = yesCaption;
        }

        if (string.IsNullOrEmpty(noCaption))
        {
            this.noBtn.SetActive(false);
        }
        else
        {
            this.noBtn.SetActive(true);
            this.noText.text = noCaption;
        }

        if (iconSprite == null)
        {
            this.iconImage.gameObject.SetActive(false);
        }
        else
        {
            this.iconImage.gameObject.SetActive(true);
            this.iconImage.sprite = iconSprite;
            // Native size is skipped when the image keeps its aspect, so the layout size stays in
            // force.
            if (!this.iconImage.preserveAspect)
            {
                this.iconImage.SetNativeSize();
            }
        }

        if( string.IsNullOrEmpty(yesSoundName) == false )
        {
            yesSound = yesSoundName;
        }
        if( string.IsNullOrEmpty(noSoundName) == false )
        {
            noSound = noSoundName;
        }

        this.autoTime = (autoClose) ? 5 : 0;
        if (this.autoText != null)
        {
            this.autoText.transform.parent.gameObject.SetActive(autoClose);
            this.autoText.text = (this.autoTime).ToString();
        }
    }

    public void ButtonActSelect(int selectOption)
    {
        // Does nothing once either flag inherited from DCAnimateClose is set.
        if(isQuit || isKill)
        {
            return;
        }

        DCUtility.soundPopAtOrigin((selectOption == 0) ? yesSound : noSound);

        if (this.selectAction != null)
        {
            this.selectAction(selectOption);
        }
        // Without a GameObjectProvider the popup is only deactivated; otherwise the provider kills
        // it.
        if (GameObjectProvider.Instance == null)
        {
            gameObject.SetActive(false);
        }
        else
        {
            GameObjectProvider.Instance.KillObject(this.gameObject);
        }
    }
}
