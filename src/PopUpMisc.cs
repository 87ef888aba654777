using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message with OK, or a question with yes and no; the answer goes to the callback after the
/// popup has closed.
/// </summary>
public class PopUpMisc : FormBase
{
    public Text txtTitle, txtDesc;
    public GameObject btnOk, btnYes, btnNo;

    System.Action<bool> callback;

    public void ShowPopUp(string title, string desc, System.Action<bool> callback, bool isYesNo)
    {
        this.txtTitle.text = title;
        this.txtDesc.text = desc;
        this.callback = callback;
        this.btnOk.SetActive(!isYesNo);
        this.btnYes.SetActive(isYesNo);
        this.btnNo.SetActive(isYesNo);
        this.Open();
    }

    public void OnClickYes()
    {
        this.Answer(true);
    }

    public void OnClickNo()
    {
        this.Answer(false);
    }

    void Answer(bool answer)
    {
        this.Close();
        if (this.callback != null)
        {
            this.callback(answer);
        }
    }

    /// <summary>
    /// Escape answers no.
    /// </summary>
    public override bool ProcessKey(KeyCode key)
    {
        if (key == KeyCode.Escape && this.isOpened && GUIManager.instance.formStack[GUIManager.instance.formStack.Count - 1] == this)
        {
            this.OnClickNo();
            return true;
        }
        return base.ProcessKey(key);
    }
}
