/*
 * Persistent singleton that opens and closes dialogs. Each DialogType is matched, by the name of a
 * root object in dialogsRoot, to a UIDialogBase whose iTween Show and Hide events animate
 * instances loaded from Resources/Dialogs. Open dialogs are pushed onto curDialogs so that each
 * new one gets a panel depth 101 above the top one. The hide methods pop the top entry, whichever
 * dialog was closed. A shared cover object is reparented under a dialog to block touches behind
 * it, and Parameterize packs key/value pairs that GetUIParams reads back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIManager : Singleton<UIManager> {
    // Constant for dialog's animation
    const string TWEEN_SHOW_NAME = "Show";
    const string TWEEN_HIDE_NAME = "Hide";

    // Constant for iTween animation
    const string POSITION = "position";

    const string ON_COMPLETE = "oncomplete";
    const string ON_COMPLETE_TARGET = "oncompletetarget";
    const string ON_COMPLETE_PARAMS = "oncompleteparams";
    
    string dialogPrefabSrc = "Dialogs/";
    /// <summary>
    /// Open dialogs with the most recent on top; Peek gives the depth base for the next dialog.
    /// </summary>
    Stack<GameObject> curDialogs;

    public GameObject dialog;
    UIMessageDialog dialogScr;
    public GameObject rateDialog;
    public GameObject[] dialogsRoot;
    /// <summary>
    /// Keyed by each root object's name parsed as a DialogType; two roots of the same type make
    /// Dictionary.Add throw in Awake.
    /// </summary>
    Dictionary<DialogType, UIDialogBase> dlgRoots;

    public GameObject objCover;             // Used to ignore touches when other dialogs is shown


    void OnLevelWasLoaded()
    {
        // Frees assets left over from the previous scene, because this object survives scene
        // loads.
        Resources.UnloadUnusedAssets();
    }

	void Awake ()
    {
        DontDestroyOnLoad(gameObject);
        curDialogs = new Stack<GameObject>();
        dlgRoots = new Dictionary<DialogType, UIDialogBase>();
        foreach (GameObject root in dialogsRoot)
        {
            DialogType type = root.name.ParseEnum<DialogType>();
            dlgRoots.Add(type, root.GetComponent<UIDialogBase>());
        }
	}

    void Start()
    {
        Application.runInBackground = true;
    }


    public static void ShowMessageDialog(string message, string btnLeft, string btnRight, string callback1, string callback2 = "")
    {
        // Message dialogs are parented to the main camera rather than to a dialog root, and they
        // get no show animation or cover.
        GameObject dlg = NGUITools.AddChild(Camera.main.gameObject, Singleton<UIManager>.Instance.dialog, DialogType.Message.ToString());
        Singleton<UIManager>.Instance.dialogScr = dlg.GetComponent<UIMessageDialog>();
        Singleton<UIManager>.Instance.dialogScr.Show(btnLeft, btnRight, message, callback1, callback2);
        Singleton<UIManager>.Instance.curDialogs.Push(dlg);
    }

    public static void ShowMessageDialog(string message, string button, string callback = "")
    {
        GameObject dlg = NGUITools.AddChild(Camera.main.gameObject, Singleton<UIManager>.Instance.dialog, DialogType.Message.ToString());
        Singleton<UIManager>.Instance.dialogScr = dlg.GetComponent<UIMessageDialog>();
        Singleton<UIManager>.Instance.dialogScr.Show(button, message, callback);
        Singleton<UIManager>.Instance.curDialogs.Push(dlg);
    }

    public static void ShowDialog(DialogType type, object parameters = null)
    {
        // Instances are named [DLG:Type] so that GameObject.Find can locate them, and an already
        // open dialog of the same type is hidden first.
        string objName = "[DLG:" + type.ToString() + "]";
        GameObject existDialog = GameObject.Find(objName);
        if (existDialog != null) HideDialog(type);

        UIDialogBase dlgRoot = Singleton<UIManager>.Instance.dlgRoots[type];

        GameObject dlgPreb = Resources.Load(Singleton<UIManager>.Instance.dialogPrefabSrc + type.ToString()) as GameObject;
        GameObject dlgInstance = NGUITools.AddChild(dlgRoot.gameObject, dlgPreb, objName);

        // Depth starts at 201 and each new dialog sits 101 above the top one, so a dialog opened
        // over one at depth 302 gets 403.
        int newDepth = 201;
        if (Singleton<UIManager>.Instance.curDialogs.Count > 0 && Singleton<UIManager>.Instance.curDialogs.Peek() != null)
        {
            UIPanel panel = Singleton<UIManager>.Instance.curDialogs.Peek().GetComponent<UIPanel>();
            if (panel != null)
            {
                newDepth = panel.depth + 101;
            }
        }
        if (dlgRoot.useCover)
        {
            ShowCover(dlgInstance);
        }

        UIPanel targetPanel = dlgInstance.GetComponent<UIPanel>();
        if (targetPanel != null)
        {
            targetPanel.depth = newDepth;
        }

        // Start animation
        ShowAnim(dlgRoot.gameObject, dlgInstance, parameters);

        // Pushed after the depth lookup so that Peek above read the previous dialog rather than
        // this one.
        Singleton<UIManager>.Instance.curDialogs.Push(dlgInstance);
    }

    public static void HideDialog(DialogType type)
    {
        GameObject dlgInstance = GameObject.Find("[DLG:" + type.ToString() + "]");
        if (dlgInstance != null)
        {
            // Stops any running show tween on the instance before the hide tween starts.
            iTween.Stop(dlgInstance);
            HideCover();
            HideAnim(dlgInstance.transform.parent.gameObject, dlgInstance);
        }

        // Pops even when no instance was found, so each call shrinks a non-empty stack by one.
        if (Singleton<UIManager>.Instance.curDialogs.Count > 0)
        {
            Singleton<UIManager>.Instance.curDialogs.Pop();
        }
    }

    public static void HideDialog(GameObject dlg)
    {
        iTween.Stop(dlg);
        HideCover();
        HideAnim(dlg.transform.parent.gameObject, dlg);
        Singleton<UIManager>.Instance.curDialogs.Pop();
    }

    public static void HideLastDialog()
    {
        // Requires at least one open dialog, because Stack.Peek and Pop throw when the stack is
        // empty.
        GameObject curDialog = Singleton<UIManager>.Instance.curDialogs.Peek();
        if (curDialog != null)
        {
            iTween.Stop(curDialog);
            HideCover();
            HideAnim(curDialog.transform.parent.gameObject, curDialog);
        }
        Singleton<UIManager>.Instance.curDialogs.Pop();
    }


    private static void ShowCover(GameObject root)
    {
        // Parenting the cover under the dialog places it at the dialog's origin, where it moves
        // with that dialog.
        Singleton<UIManager>.Instance.objCover.transform.parent = root.transform;
        Singleton<UIManager>.Instance.objCover.transform.localPosition = Vector3.zero;
        Singleton<UIManager>.Instance.objCover.SetActive(true);
    }
    private static void HideCover()
    {
        // Reparents the cover back to the manager, which undoes ShowCover.
        Singleton<UIManager>.Instance.objCover.transform.parent = Singleton<UIManager>.Instance.transform;
        Singleton<UIManager>.Instance.objCover.SetActive(false);
    }

    private static void ShowAnim(GameObject root, GameObject target, object parameters = null)
    {
        // Reuses the root's shared iTween event and overwrites its completion target; parameters
        // are written only when given, so values from an earlier show remain when none are passed.
        iTweenEvent evt = iTweenEvent.GetEvent(root, TWEEN_SHOW_NAME);
        evt.Values[ON_COMPLETE_TARGET] = target;
        if (parameters != null)
        {
            evt.Values[ON_COMPLETE_PARAMS] = parameters;
        }
        evt.Play();
    }
    private static void HideAnim(GameObject root, GameObject target)
    {
        iTweenEvent evt = iTweenEvent.GetEvent(root, TWEEN_HIDE_NAME);
        evt.Values[ON_COMPLETE_TARGET] = target;
        evt.Play();
    }


    public static object Parameterize(params object[] parameters)
    {
        Dictionary<string, object> result = new Dictionary<string, object>();

        // An odd argument count such as three returns null; keys are converted with ToString, and
        // a repeated key keeps its last value.
        if (parameters.Length % 2 != 0)
        {
            Debug.Log("Bad parameters");
            return null;
        }
        

        for (int i  = 0; i <= parameters.Length - 2;i += 2)
        {
            if (result.ContainsKey(parameters[i].ToString()))
            {
                result[parameters[i].ToString()] = parameters[i + 1];
            }
            else
            {
                result.Add(parameters[i].ToString(), parameters[i + 1]);
            }
        }

        return result;
    }

    public static Dictionary<string, object> GetUIParams(object parameters)
    {
        try
        {
            // The as cast yields null for a non-dictionary argument instead of throwing.
            return parameters as Dictionary<string, object>;
        }
        catch
        {
            Debug.LogWarning("Cannot parse input parameters");
            return null;
        }
    }

    public static void Busy(bool busy)
    {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
        if (busy)
        {
            Handheld.StartActivityIndicator();
        }
        else
        {
            Handheld.StopActivityIndicator();
        }
    }

    public static void Pop()
    {
        // Used by message dialogs, which destroy themselves and only need their stack entry
        // removed.
        Singleton<UIManager>.Instance.curDialogs.Pop();
    }
}
