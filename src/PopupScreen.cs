/*
 * Modal alert box with either a single OK button or a Yes/No pair. Each ShowMessage overload opens
 * the box, fills in the message and title, stores the callbacks and sets which buttons are
 * visible. The button handlers then invoke the stored callback. Opening sets Time.timeScale to 0
 * and closing sets it back to 1, so the game stays paused while the box is up.
 */
using UnityEngine;

public class PopupScreen : MonoBehaviour, IScreen {

	public UIButton OKButton;
	public UIButton YesButton;
	public UIButton NoButton;

	public UILabel messageLabel;
	public UILabel titleLabel;

	public delegate void PopupAction();

	public PopupAction OKAction;

	public PopupAction YesAction;
	public PopupAction NoAction;

	public void ShowMessageOK(string message, PopupAction OKAction) {
		this.Show();
		this.messageLabel.text = message;
		this.titleLabel.text = Localization.Get("alert");
		this.OKAction = OKAction;

		OKButton.gameObject.SetActive(true);
		YesButton.gameObject.SetActive(false);
		NoButton.gameObject.SetActive(false);
	}

	public void ShowMessageYesNo(string message, PopupAction YesAction, PopupAction NoAction) {
		this.Show();
		this.messageLabel.text = message;
		this.titleLabel.text = Localization.Get("alert");
		this.YesAction = YesAction;
		this.NoAction = NoAction;

		OKButton.gameObject.SetActive(false);
		YesButton.gameObject.SetActive(true);
		NoButton.gameObject.SetActive(true);
	}

	/// <summary>
	/// Without a No callback, No simply closes the popup.
	/// </summary>
	public void ShowMessageYesNo(string message, PopupAction YesAction) {
		this.Show();
		this.messageLabel.text = message;
		this.titleLabel.text = Localization.Get("alert");
		this.YesAction = YesAction;
		this.NoAction = new PopupAction(this.Hide);

		OKButton.gameObject.SetActive(false);
		YesButton.gameObject.SetActive(true);
		NoButton.gameObject.SetActive(true);
	}

	public void ShowMessageOK(string message) {
		this.Show();
		this.messageLabel.text = message;
		this.titleLabel.text = Localization.Get("alert");
		this.OKAction = new PopupAction(this.Hide);

		OKButton.gameObject.SetActive(true);
		YesButton.gameObject.SetActive(false);
		NoButton.gameObject.SetActive(false);
	}

	/// <summary>
	/// Same as the message-only OK overload, but the caller supplies the title instead of the
	/// localized alert title.
	/// </summary>
	public void ShowMessageOK(string message, string title) {
		this.Show();
		this.messageLabel.text = message;
		this.titleLabel.text = title;
		this.OKAction = new PopupAction(this.Hide);

		OKButton.gameObject.SetActive(true);
		YesButton.gameObject.SetActive(false);
		NoButton.gameObject.SetActive(false);
	}

	/// <summary>
	/// This only invokes the stored callback. The popup stays open and the game stays paused unless
	/// that callback calls Hide, as the default callbacks do.
	/// </summary>
	public void ExecuteOKAction() {
		OKAction();
	}

	public void ExecuteYesAction() {
		YesAction();
	}

	public void ExecuteNoAction() {
		NoAction();
	}

	public void Show() {
		AudioManager.Instance.PlaySound("77936__soundartist__ropeswoosh-1-ICONIN");
		this.gameObject.SetActive(true);
		Time.timeScale = 0f;
	}
	public void Hide() {
		AudioManager.Instance.PlaySound("77936__soundartist__ropeswoosh-1-ICONOUT");
		Time.timeScale = 1f;
		this.gameObject.SetActive(false);
	}

}
