/*
 * Keeps a FIFO list of timed messages and shows each one in the normal box or the big banner, with
 * spoken countdown cues for the texts "1" to "10". ShowMessage appends a message and schedules
 * Show after the total show-plus-delay time of every message already queued, less the time since
 * the first of them was shown. Show reads the head of the list and schedules Hide, and Hide
 * removes that head, so the next Show finds its own message at index 0. The tip methods put each
 * localized tutorial hint into the same queue at most once, unless forced.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using TMPro;

public class MessageBox : Singleton<MessageBox>, IDestroyable
{
	/// <summary>
	/// One queued entry: its text, how long it stays visible, the extra gap before the next entry,
	/// and which layout or icon it uses.
	/// </summary>
	public class Message
	{
		public string MessageText;
		public float MessageShowTime;
		/// <summary>
		/// Not waited on by Show or Hide; it only lengthens the delay ShowMessage computes for
		/// later messages.
		/// </summary>
		public float MessageDelayAfter;
		public MessageBox.MessageType mtype;

		public Message(string MessageText, float MessageShowTime, float MessageDelayAfter, MessageBox.MessageType mtype)
		{
			this.MessageText = MessageText;
			this.MessageShowTime = MessageShowTime;
			this.mtype = mtype;
			this.MessageDelayAfter = MessageDelayAfter;
		}
	}

	/// <summary>
	/// Info, Warning and Done each switch on their matching icon; TextOnly shows no icon, and Big
	/// uses the banner instead of Handler.
	/// </summary>
	public enum MessageType
	{
		TextOnly,
		Info,
		Warning,
		Done,
		Big
	}

	private const float DefaultShowTime = 2f;

	private const float DefaultDelayTime = 0.3f;

	public TextMeshProUGUI UI;

	public GameObject Handler;

	public GameObject Info;

	public GameObject Warning;

	public GameObject Done;

	public GameObject BigMessage;

	public TextMeshProUGUI BigMessageText;

	/// <summary>
	/// Index 0 is the message on screen or due next; Hide removes it once its show time ends.
	/// </summary>
	private List<Message> Messages = new List<Message>();

	/// <summary>
	/// When the entry at index 0 was or will be shown.
	/// </summary>
	private float headStart;

	private bool isMoveTipShowed;

	private bool isStopTipShowed;

	private bool isAimTipShowed;

	private bool isFireTipShowed;

	private bool isSettingsTipShowed;

	private bool isInteractTipShowed;

	private bool isMedkitTipShowed;

	private bool isGrenadeTipShowed;

	private bool isSilenceTipShowed;

	private bool isFlashlightTipShowed;

	private bool isArrowTipShowed;

	/// <summary>
	/// Called by name through Invoke from ShowMessage, so renaming this method stops messages from
	/// appearing.
	/// </summary>
	private void Show()
	{
		this.UI.text = this.Messages[0].MessageText;
		// Each icon is set on or off every time, so an icon left from the previous message is
		// cleared.
		this.Info.SetActive(this.Messages[0].mtype == MessageBox.MessageType.Info);
		this.Warning.SetActive(this.Messages[0].mtype == MessageBox.MessageType.Warning);
		this.Done.SetActive(this.Messages[0].mtype == MessageBox.MessageType.Done);
		// A Big message activates only the banner, and Handler stays hidden.
		if (this.Messages[0].mtype != MessageBox.MessageType.Big)
		{
			this.Handler.SetActive(true);
		}
		else
		{
			this.BigMessageText.text = this.Messages[0].MessageText;
			this.BigMessage.SetActive(true);
		}
		string messageText = this.Messages[0].MessageText;
		// Only the exact texts "1" to "10" play a sound, and the camera's PlaySound handler
		// receives the same text as its argument.
		switch (messageText)
		{
			case "10":
			{
				Camera.main.SendMessage("PlaySound", "10");
				break;
			}
			case "9":
			{
				Camera.main.SendMessage("PlaySound", "9");
				break;
			}
			case "8":
			{
				Camera.main.SendMessage("PlaySound", "8");
				break;
			}
			case "7":
			{
				Camera.main.SendMessage("PlaySound", "7");
				break;
			}
			case "6":
			{
				Camera.main.SendMessage("PlaySound", "6");
				break;
			}
			case "5":
			{
				Camera.main.SendMessage("PlaySound", "5");
				break;
			}
			case "4":
			{
				Camera.main.SendMessage("PlaySound", "4");
				break;
			}
			case "3":
			{
				Camera.main.SendMessage("PlaySound", "3");
				break;
			}
			case "2":
			{
				Camera.main.SendMessage("PlaySound", "2");
				break;
			}
			case "1":
			{
				Camera.main.SendMessage("PlaySound", "1");
				break;
			}
		}
		// Hide runs after this message's own show time, so its delay-after gap is not waited here.
		base.Invoke("Hide", this.Messages[0].MessageShowTime);
	}

	/// <summary>
	/// Invoked by name from Show; both panels are turned off because either one may be showing.
	/// </summary>
	private void Hide()
	{
		this.BigMessage.SetActive(false);
		this.Handler.SetActive(false);
		this.headStart = Time.time + this.Messages[0].MessageDelayAfter;
		this.Messages.RemoveAt(0);
	}

	/// <summary>
	/// The wait is the sum of show time plus delay for every queued entry, including the one on
	/// screen, less the time since that entry was shown. With one default entry queued and shown
	/// 1 s ago (2 + 0.3 - 1), the new message is shown 1.3 s later.
	/// </summary>
	public void ShowMessage(string message, MessageBox.MessageType mtype = MessageBox.MessageType.TextOnly, float timer = DefaultShowTime, float delayafter = DefaultDelayTime)
	{
		if (this.Messages.Count == 0)
		{
			this.headStart = Time.time;
		}
		float delay = this.headStart - Time.time;
		for (int i = 0; i < this.Messages.Count; i++)
		{
			delay += this.Messages[i].MessageShowTime + this.Messages[i].MessageDelayAfter;
		}
		this.Messages.Add(new Message(message, timer, delayafter, mtype));
		base.Invoke("Show", delay);
	}

	/// <summary>
	/// After one second it queues four tips back to back. On an empty queue they start at 0, 2.3,
	/// 4.6 and 6.9 seconds.
	/// </summary>
	private IEnumerator Start()
	{
		yield return new WaitForSeconds(1f);
		Singleton<MessageBox>.GetInstance().ShowMoveTip(false);
		Singleton<MessageBox>.GetInstance().ShowAimTip(false);
		Singleton<MessageBox>.GetInstance().ShowFireTip(false);
		Singleton<MessageBox>.GetInstance().ShowSettingsTip(false);
		yield break;
	}

	/// <summary>
	/// Reads the saved Tutorial setting on every call, so a change takes effect for the next tip.
	/// </summary>
	private bool isTooltipEnabled()
	{
		return PlayerBinaryDataManager.SettingsData.Tutorial;
	}

	public void ShowMoveTip(bool force = false)
	{
		// Returns before the shown flag is set, so a tip skipped while tutorials are off can still
		// appear once they are turned on. The other tip methods follow the same pattern.
		if (!this.isTooltipEnabled())
		{
			return;
		}
		// force bypasses the once-only flag but not the tutorial setting.
		if (this.isMoveTipShowed && !force)
		{
			return;
		}
		this.isMoveTipShowed = true;
		this.ShowMessage(Singleton<LocalizationManager>.GetInstance().Localize("<TipMove>"), MessageBox.MessageType.Info, DefaultShowTime, DefaultDelayTime);
	}

	public void ShowStopTip(bool force = false)
	{
		if (!this.isTooltipEnabled())
		{
			return;
		}
		if (this.isStopTipShowed && !force)
		{
			return;
		}
		this.isStopTipShowed = true;
		this.ShowMessage(Singleton<LocalizationManager>.GetInstance().Localize("<TipStop>"), MessageBox.MessageType.Info, DefaultShowTime, DefaultDelayTime);
	}

	public void ShowAimTip(bool force = false)
	{
		if (!this.isTooltipEnabled())
		{
			return;
		}
		if (this.isAimTipShowed && !force)
		{
			return;
		}
		this.isAimTipShowed = true;
		this.ShowMessage(Singleton<LocalizationManager>.GetInstance().Localize("<TipAim>"), MessageBox.MessageType.Info, DefaultShowTime, DefaultDelayTime);
	}

	public void ShowFireTip(bool force = false)
	{
		if (!this.isTooltipEnabled())
		{
			return;
		}
		if (this.isFireTipShowed && !force)
		{
			return;
		}
		this.isFireTipShowed = true;
		// The AutoFire setting chooses between the auto-fire hint and the manual fire hint.
		this.ShowMessage(Singleton<LocalizationManager>.GetInstance().Localize((!PlayerBinaryDataManager.SettingsData.AutoFire) ? "<TipFire>" : "<TipAutoFire>"), MessageBox.MessageType.Info, DefaultShowTime, DefaultDelayTime);
	}

	public void ShowSettingsTip(bool force = false)
	{
		if (!this.isTooltipEnabled())
		{
			return;
		}
		if (this.isSettingsTipShowed && !force)
		{
			return;
		}
		this.isSettingsTipShowed = true;
		this.ShowMessage(Singleton<LocalizationManager>.GetInstance().Localize("<TipSettings>"), MessageBox.MessageType.Info, DefaultShowTime, DefaultDelayTime);
	}

	public void ShowInteractTip(bool force = false)
	{
		if (!this.isTooltipEnabled())
		{
			return;
		}
		if (this.isInteractTipShowed && !force)
		{
			return;
		}
		this.isInteractTipShowed = true;
		this.ShowMessage(Singleton<LocalizationManager>.GetInstance().Localize("<TipInteract>"), MessageBox.MessageType.Info, DefaultShowTime, DefaultDelayTime);
	}

	public void ShowMedkitTip(bool force = false)
	{
		if (!this.isTooltipEnabled())
		{
			return;
		}
		if (this.isMedkitTipShowed && !force)
		{
			return;
		}
		this.isMedkitTipShowed = true;
		this.ShowMessage(Singleton<LocalizationManager>.GetInstance().Localize("<TipMedkit>"), MessageBox.MessageType.Info, DefaultShowTime, DefaultDelayTime);
	}

	public void ShowGrenadeTip(bool force = false)
	{
		if (!this.isTooltipEnabled())
		{
			return;
		}
		if (this.isGrenadeTipShowed && !force)
		{
			return;
		}
		this.isGrenadeTipShowed = true;
		this.ShowMessage(Singleton<LocalizationManager>.GetInstance().Localize("<TipGrenade>"), MessageBox.MessageType.Info, DefaultShowTime, DefaultDelayTime);
	}

	public void ShowSilenceTip(bool force = false)
	{
		if (!this.isTooltipEnabled())
		{
			return;
		}
		if (this.isSilenceTipShowed && !force)
		{
			return;
		}
		this.isSilenceTipShowed = true;
		this.ShowMessage(Singleton<LocalizationManager>.GetInstance().Localize("<TipSilence>"), MessageBox.MessageType.Info, DefaultShowTime, DefaultDelayTime);
	}

	public void ShowFlashlightTip(bool force = false)
	{
		if (!this.isTooltipEnabled())
		{
			return;
		}
		if (this.isFlashlightTipShowed && !force)
		{
			return;
		}
		this.isFlashlightTipShowed = true;
		this.ShowMessage(Singleton<LocalizationManager>.GetInstance().Localize("<TipFlashlight>"), MessageBox.MessageType.Info, DefaultShowTime, DefaultDelayTime);
	}

	public void ShowArrowTip(bool force = false)
	{
		if (!this.isTooltipEnabled())
		{
			return;
		}
		if (this.isArrowTipShowed && !force)
		{
			return;
		}
		this.isArrowTipShowed = true;
		// This tip uses the "<TipNavigation>" key.
		this.ShowMessage(Singleton<LocalizationManager>.GetInstance().Localize("<TipNavigation>"), MessageBox.MessageType.Info, DefaultShowTime, DefaultDelayTime);
	}
}
