using UnityEngine;

//This class will show dialogs on screen
//Realize your dialogs only throung this class
public class DialogWindowManager : SceneSingleton<DialogWindowManager>
{
    public GameObject DialogPrefab;
    public GameObject LightDialogPrefab;

    //We need Instance in several places, so..
    public static DialogWindowManager Instance
    {
        get { return mInstance as DialogWindowManager; }
    }


    /// <summary>
    /// The stack is static and survives scene loads. Leftover entries would keep every new dialog
    /// hidden, because a dialog shows only when it is the sole entry.
    /// </summary>
    private void Awake ()
    {
        mInstance = this;
        DialogWindowHolder.stack.Clear();
    }

	//This function will create new dialog window and will return it. More on DialogWindowHolder class
	public DialogWindowHolder ShowDialog()
    {
        // The dialog starts active. FinalizeLayout decides whether it stays visible.
        var holder = NGUITools.AddChild(gameObject, DialogPrefab);

        return holder.GetComponent<DialogWindowHolder>();
    }

    public DialogWindowHolder ShowLightDialog()
    {
        var holder = NGUITools.AddChild(gameObject, LightDialogPrefab);

        return holder.GetComponent<DialogWindowHolder>();
    }

    public void ClearDialogQueue()
    {
        // This only empties the list. Dialog objects that already exist are neither hidden nor
        // destroyed.
        DialogWindowHolder.stack.Clear();
    }

    public bool HasDialogQueue()
    {
        return DialogWindowHolder.stack.Count != 0;
    }
}
