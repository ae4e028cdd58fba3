/*
 * Drives a popup that shows either a title sprite or a reward image, with one or two buttons. Each
 * Set*View call clears the callbacks first, so SetMethod has to follow it. The box starts at zero
 * scale and appears 0.1 s later, when PlayShowAnimation restores its scale and plays the show
 * clip. Each button hides the box and then runs its callback, if one is set.
 */
using System;
using UnityEngine;

public class MessageBox : MonoBehaviour
{
	public MessageBox.OnClickMessagBox mOnClickMessageBox;

	private MessageBoxType mMessageType;

	/// <summary>
	/// Run by OnConfirm and OnCancel. Cleared by every SetMessageView and SetRewardView call.
	/// </summary>
	private Action mConfirmMethod;

	private Action mCancelMethod;

	public GameObject ConfirmButton;

	public GameObject CancelButton;

	public UISprite TitleSprite;

	public UISprite RewardSprite;

	public UITexture RewardTexture;

	public UISprite RewardBackSprite;

	public UILabel MessageText;

	public MessageBox()
	{
	}

	private void Update()
	{
	}

	public void SetMessageView(MessageTitleType titleType, MessageButtonType buttonType, string message)
	{
		// Drops the previous box's callbacks so they cannot fire for this message. Callers must
		// set new ones after this call.
		this.SetMethod(null, null);
		this.TitleSprite.gameObject.SetActive(true);
		this.RewardBackSprite.gameObject.SetActive(false);
		this.RewardSprite.gameObject.SetActive(false);
		this.SetTitle(titleType);
		this.SetButton(buttonType);
		this.MessageText.text = message;
		this.MessageText.transform.localPosition = new Vector3(0f, 0f, 0f);
		// Zero scale keeps the box invisible until PlayShowAnimation runs 0.1 s later.
		base.gameObject.transform.localScale = Vector3.zero;
		base.gameObject.SetActive(true);
		base.transform.FindChild("VirtualBtn_shadow").gameObject.SetActive(true);
		base.Invoke("PlayShowAnimation", 0.1f);
	}

	public void SetRewardView(string rewardType, string message, bool isShadow)
	{
		this.SetMethod(null, null);
		this.TitleSprite.gameObject.SetActive(false);
		this.RewardBackSprite.gameObject.SetActive(true);
		this.RewardSprite.gameObject.SetActive(true);
		this.SetReward(rewardType);
		this.SetButton(MessageButtonType.OK);
		this.MessageText.text = message;
		// The text sits 6 units lower than in a plain message, below the reward image at y 57.
		this.MessageText.transform.localPosition = new Vector3(0f, -6f, 0f);
		base.gameObject.transform.localScale = Vector3.zero;
		base.gameObject.SetActive(true);
		base.transform.FindChild("VirtualBtn_shadow").gameObject.SetActive(true);
		base.Invoke("PlayShowAnimation", 0.1f);
	}

	public void PlayShowAnimation()
	{
		base.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		base.gameObject.GetComponent<Animation>().Play("MessageBox_Show");
	}

	/// <summary>
	/// Event types show a texture found through the event's product name, and all other types show
	/// the sprite named in RewardLargeTextureNames for that type.
	/// </summary>
	public void SetReward(string type)
	{
		if (Constants.PlayPreference.IsEventType(type))
		{
			this.RewardTexture.gameObject.SetActive(true);
			this.RewardSprite.gameObject.SetActive(false);
			this.RewardTexture.mainTexture = EventDataManager.Instance.GetEventMarkTexture(EventDataManager.Instance.mEventDatas[Constants.PlayPreference.GetEventIndex(type)].mProductName);
			this.RewardTexture.MakePixelPerfect();
			this.RewardTexture.transform.localPosition = new Vector3(0f, 57f, 0f);
		}
		else
		{
			this.RewardTexture.gameObject.SetActive(false);
			this.RewardSprite.gameObject.SetActive(true);
			this.RewardSprite.spriteName = GameData.RewardData.RewardLargeTextureNames[type];
			this.RewardSprite.MakePixelPerfect();
			this.RewardSprite.transform.localPosition = new Vector3(0f, 57f, 0f);
		}
	}

	/// <summary>
	/// A type not listed keeps the previous sprite name, while the position and pixel-perfect size
	/// are still reset.
	/// </summary>
	public void SetTitle(MessageTitleType type)
	{
		switch (type)
		{
		case MessageTitleType.NOTICE:
			this.TitleSprite.spriteName = "07[popup][title]notice";
			break;
		case MessageTitleType.ERROR:
			this.TitleSprite.spriteName = "07[popup][title]error";
			break;
		case MessageTitleType.NETWORK_ERROR:
			this.TitleSprite.spriteName = "07[popup][title]network_error";
			break;
		case MessageTitleType.INVITE:
			this.TitleSprite.spriteName = "07[popup][title]invite";
			break;
		case MessageTitleType.TICKET:
			this.TitleSprite.spriteName = "07[popup][title]ticket";
			break;
		case MessageTitleType.STORE:
			this.TitleSprite.spriteName = "07[popup][title]store";
			break;
		case MessageTitleType.REVIEW_CHANCE:
			this.TitleSprite.spriteName = "07[popup][title]review_event";
			break;
		}
		this.TitleSprite.transform.localPosition = new Vector3(0f, 68f, 0f);
		this.TitleSprite.MakePixelPerfect();
	}

	/// <summary>
	/// OK centres a single button. OK_CANCEL spreads two buttons 140 units apart. Any other type
	/// leaves the buttons as they were.
	/// </summary>
	private void SetButton(MessageButtonType type)
	{
		switch (type)
		{
		case MessageButtonType.OK:
			this.ConfirmButton.gameObject.SetActive(true);
			this.CancelButton.gameObject.SetActive(false);
			this.ConfirmButton.transform.localPosition = new Vector2(0f, -73f);
			break;
		case MessageButtonType.OK_CANCEL:
			this.ConfirmButton.gameObject.SetActive(true);
			this.CancelButton.gameObject.SetActive(true);
			this.ConfirmButton.transform.localPosition = new Vector2(-70f, -73f);
			this.CancelButton.transform.localPosition = new Vector2(70f, -73f);
			break;
		}
	}

	public void SetMethod(Action confirm, Action cancel = null)
	{
		this.mConfirmMethod = confirm;
		this.mCancelMethod = cancel;
	}

	/// <summary>
	/// The box is hidden before the callback runs, so a callback that opens another message on this
	/// box keeps it visible.
	/// </summary>
	public void OnConfirm()
	{
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_DEFAULT_CLICK);
		base.gameObject.SetActive(false);
		if (this.mConfirmMethod != null)
		{
			this.mConfirmMethod.Invoke();
		}
	}

	public void OnCancel()
	{
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_DEFAULT_CLICK);
		base.gameObject.SetActive(false);
		if (this.mCancelMethod != null)
		{
			this.mCancelMethod.Invoke();
		}
	}

	public delegate void OnClickMessagBox(bool bConfirm, MessageBoxType type);
}
