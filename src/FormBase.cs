using System.Collections.Generic;
using RenbeDor;
using UnityEngine;

/// <summary>
/// A menu form: shown on top of the form stack while open; closing the last one goes back to the
/// main screen.
/// </summary>
public class FormBase : BaseGameObject
{
    public bool isOpened;

    public virtual void Open()
    {
        this.isOpened = true;
        this.gameObject.SetActive(true);
        GUIManager.instance.AddToFormStack(this);
        GUIManager.instance.ShowButtonBack(true);
    }

    public virtual void Close()
    {
        this.isOpened = false;
        this.gameObject.SetActive(false);
        GUIManager.instance.RemoveFromFormStack(this);
        if (GUIManager.instance.formStack.Count == 0)
        {
            GUIManager.instance.BackToMainScreen();
        }
    }

    /// <summary>
    /// Escape closes this form when it is the top one.
    /// </summary>
    public override bool ProcessKey(KeyCode key)
    {
        List<FormBase> stack = GUIManager.instance.formStack;
        if (key == KeyCode.Escape && this.isOpened && stack[stack.Count - 1] == this)
        {
            this.Close();
            return true;
        }
        return base.ProcessKey(key);
    }
}
