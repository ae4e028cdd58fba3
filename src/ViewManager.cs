/*
 * Scene-level screen switcher, and Initialize must run first. RegisterView finds each named root
 * view as a child of the MonoBehaviour passed to Initialize and keeps it in mRootObject,
 * optionally with a DocumentBase in mDocumentMap. ShowChildView and ActivieView set mCurrentKey
 * and open one root or child while closing the rest through ViewBase. That key then drives
 * GetDocument, CloseView, the child lookups and SendMessage. Scene changes load asynchronously
 * behind a camera fade, and the message box and the loading and network indicators are toggled
 * here too.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using GameData;

public class ViewManager : MonoBehaviour
{
	private static ViewManager mInstance = null ;
	private const string EXCLUDE_OBJ_NAME = "NotChild";
	
	private ViewBase mCurrentView;
	private string mCurrentKey;
	private MonoBehaviour mBaseMonBehaviour = null;

	public LobbyUpdateFlag mLobbyFlag;
	
	// Info for Popup Message //
	public GameObject mMessageBox;

	//lobby쪽 update flag
	public enum LobbyUpdateFlag
	{
		NORMAL = 0,
		ITEM,
		CREATE,
		JOIN,
		MENU_ACTIVE,
		MENU_DEACTIVE,
		FAILED_MAKEROOM,
		TICKET_UPDATE,
		LOBBY_ENTER_COLLECTION,
		STORE_ENTER_TICKET,
		STORE_ENTER_COIN,
		STORE_ENTER_STAMP,
		STORE_UPDATE_DATA,
		NEWMESSAGE_ACTIVE,
		NEWEVENT_ACTIVE,
		LOGGEDIN_FACEBOOK,
		GOTCHA_BUTTON_VISIBLE
	}

	//waitroom update flag
	public enum WaitUpdateFlag
	{
		SEND_MAKE_ROOM = 200,
		ENTRY_MAKE_ROOM,
		ENTRY_JOIN_ROOM
		
	}

	//gameroom update flag
	public enum GameRoomUpdateFlag
	{
		ADD_USER = 100,
		ENTRY_MAKE_ROOM,
		MAKE_ROOM,
		JOIN_ROOM,
		ENTRY_JOIN_ROOM,
		REMOVE_USER,
		GET_OUT,
		OK_GO_WAITROOM,
		START_GAME,
		CHANGE_SLOT_COUNT,
		END_WAIT_ROOM
	}
	
	//RootView를 담아 화면 전환시 관리한다.
	private Dictionary<string, GameObject> mRootObject = new Dictionary<string, GameObject>();
	
	//key : ParentView, value : document
	private Dictionary<string, DocumentBase> mDocumentMap = new Dictionary<string, DocumentBase>();

	//보이는 자식 뷰.
	private string mCurrentChildViewName = string.Empty;

	/// <summary>
	/// Searches the scene only while no instance is cached; returns null when no ViewManager
	/// exists.
	/// </summary>
	public static ViewManager Instance()
	{
		//instance가 생성되지 않았을 때만 검색하여 instance를 생성한다.
		if(mInstance == null)
			mInstance = UnityEngine.Object.FindObjectOfType(typeof(ViewManager)) as ViewManager;
		return mInstance;
	}
	
	private void Update()
	{
	}
	
	private void OnGUI()
	{

	}
	
	// 사용을 위해 초기하하면서 MonoBehaviour 객체를 넘겨줌
	public void Initialize(MonoBehaviour baseMonoBehaviour)
	{
		mBaseMonBehaviour = baseMonoBehaviour;

		// The fade object iTween adds is what FadeScreen later animates.
		GameObject cameraFade = iTween.CameraFadeAdd ();
		if (cameraFade != null) {
			mCameraFade = cameraFade;
		}
	}
	
	/// <summary>
	/// Looks up a child of the base MonoBehaviour by name; names already registered are ignored.
	/// </summary>
	public void RegisterView(string name)
	{
		if(!mRootObject.ContainsKey(name))
		{
			GameObject obj = mBaseMonBehaviour.transform.FindChild(name).gameObject;
			mRootObject.Add(name, obj);
		}
	}
	
	/// <summary>
	/// The document is stored only when the view is new. A name already given a document through
	/// RegisterOnlyDocument makes Dictionary.Add throw ArgumentException after the root is
	/// registered.
	/// </summary>
	public void RegisterView(string name, DocumentBase doc)
	{
		if(!mRootObject.ContainsKey(name))
		{
			GameObject obj = mBaseMonBehaviour.transform.FindChild(name).gameObject;
			mRootObject.Add(name, obj);
			mDocumentMap.Add(name, doc);
		}
	}

	/// <summary>
	/// Without a child name, switches the whole root view and updates mCurrentView. With one, opens
	/// that child of the parent and closes its other ViewBase children, leaving the root views and
	/// mCurrentView as they are.
	/// </summary>
	public void ShowChildView(string parentName, string childName = null)
	{
		ViewBase childView = null;

		if (mRootObject.ContainsKey(parentName)) {
			// parent view는 객체가 모두 사라지거나 보여 짐.
			if(string.Empty.Equals(childName) || childName == null)
			{
				if(mRootObject.ContainsKey(parentName))
				{
					mCurrentChildViewName = null;
					mCurrentKey = parentName;
					ShowRootView(parentName);

					GameObject obj = (GameObject) mRootObject[parentName];
					mCurrentView = obj.GetComponent(typeof(ViewBase)) as ViewBase;
				}
			}
			else {
				// Asking again for the current child of the current parent does nothing, so its
				// views are not reopened.
				if(childName.Equals(mCurrentChildViewName) && parentName.Equals(mCurrentKey)) return;

				mCurrentChildViewName = childName;
				mCurrentKey = parentName;

				var parentObj = mRootObject[parentName].transform;
				int childCount = parentObj.childCount;
				for(int e = 0; e < childCount; e++)	
				{
					// Children named NotChild are skipped and keep their state.
					if(EXCLUDE_OBJ_NAME.Equals(parentObj.GetChild(e).name))
						continue;

					childView = (ViewBase) parentObj.GetChild(e).gameObject.GetComponent(typeof(ViewBase)) as ViewBase;
					string objName = parentObj.GetChild(e).name;
					if(childName.Equals(objName))
					{
						if(childView != null) {
							childView.OnOpen();
						}
					}
					else
					{
						if(childView != null) {
							childView.OnClose();
						}
					}
				}
			}
		}
		else
		{
			new System.ArgumentException();
		}
	}

	//parent view 전환 관련.
	private void ShowRootView(string visibleName)
	{
		GameObject obj = null;
		ViewBase v = null;

		// Every other root first resets its children to their initial visibility, then closes
		// itself. The named root opens, its children are left alone, and it must carry a ViewBase
		// component.
		foreach (string key in mRootObject.Keys)
		{
			obj = mRootObject[key];
			if(!visibleName.Equals(key))
			{
				var childObj = obj.transform;
				int childCount = childObj.childCount;
				for(int e = 0; e < childCount; e++)	
				{
					if(EXCLUDE_OBJ_NAME.Equals(childObj.GetChild(e).name))
						continue;
					
					v = (ViewBase) childObj.GetChild(e).gameObject.GetComponent(typeof(ViewBase)) as ViewBase;
					if(v != null) {
						v.OnCloseByInitVisibleFlag();
					}
				}
				
				v = (ViewBase) obj.GetComponent(typeof(ViewBase)) as ViewBase;
				if(v != null)
				{
					v.OnClose();
				}
			}
			else
			{
				v = (ViewBase) obj.GetComponent(typeof(ViewBase)) as ViewBase;
				v.OnOpen();
			}
		}
	}
	
	public string GetCurrentChildViewName()
	{
		return mCurrentChildViewName;
	}
	
	/// <summary>
	/// Returns false without replacing when the name already has a document.
	/// </summary>
	public bool RegisterOnlyDocument(string name, DocumentBase doc)
	{
		if(!mDocumentMap.ContainsKey(name))
		{
			mDocumentMap.Add(name, doc);
			return true;
		}
		return false;
	}
	
	public bool IsCreatedView(string name)
	{
		return mRootObject.ContainsKey (name);
	}
	
	/// <summary>
	/// Only the root entry is removed; its document stays in mDocumentMap.
	/// </summary>
	public void UnRegisterView(string name)
	{
		if(mRootObject.ContainsKey(name))
		{
			mRootObject.Remove(name);
		}
	}

	//Load Scene에서 SetActive True로 다시할경우 view OnStart()실행 안됨. 수정할경우 MobView수정할것.
	public void ActivieView(string name)
	{
		// Same switch as ShowChildView without a child, except mCurrentView is set before
		// ShowRootView runs.
		if(mRootObject.ContainsKey(name))
		{
			mCurrentChildViewName = null;
			mCurrentKey = name;
			GameObject obj = (GameObject) mRootObject[name];
			mCurrentView = obj.GetComponent(typeof(ViewBase)) as ViewBase;
			ShowRootView(name);
		}
	}

	//scene 가림 유무
	public void FadeScreen(bool isFadeIn, GameObject target = null, string callback = "")
	{	
		// Half-second fade. Amount 1 covers the screen with the fade object and 0 clears it. The
		// callback is attached only when a target is given and a callback name was passed, and
		// iTween then calls it by name on that target.
		float fadeTime = 0.5F;

		// Fade Out
		if (!isFadeIn) {
			if (target != null && callback != string.Empty) {
				iTween.CameraFadeTo (iTween.Hash ("amount", 0, "time", fadeTime, "easeType", iTween.EaseType.easeOutCirc,
				                                      "onComplete", callback, "onCompleteTarget", target));
			} else {
				iTween.CameraFadeTo (iTween.Hash ("amount", 0, "time", fadeTime, "easeType", iTween.EaseType.easeOutCirc));
			}
		} 
		// Fade In
		else {
			if (target != null && callback != string.Empty) {
				iTween.CameraFadeTo (iTween.Hash ("amount", 1, "time", fadeTime, "easeType", iTween.EaseType.easeInCirc,
				                                      "onComplete", callback, "onCompleteTarget", target));
			} else {
				iTween.CameraFadeTo (iTween.Hash ("amount", 1, "time", fadeTime, "easeType", iTween.EaseType.easeInCirc));
			}
		}
	}

	private AsyncOperation mAsyncOperation;
	public GameObject mCameraFade = null;
	public void AsyncLoadScene(string scene)
	{
		GameInfo.CURRENT_SCENE = scene;

		// Loading starts with activation held back; DelayAsyncLoadScene waits for the load before
		// fading.
		mAsyncOperation = Application.LoadLevelAsync(scene);
		mAsyncOperation.allowSceneActivation = false;

		// Started by name, so renaming the coroutine breaks this call.
		StartCoroutine("DelayAsyncLoadScene");
	}

	//게임씬에 보내기전 체크, 게임씬으로 옮기기전에 체크할게 있을경우 수정할것.
	public void AsyncLoadSceneComplete()
	{
		// Reached as the FadeScreen callback once the screen is covered, so the new scene
		// activates behind the fade.
		mAsyncOperation.allowSceneActivation = true;
		mAsyncOperation = null;
	}

    IEnumerator DelayAsyncLoadScene()
    {
        while (!mAsyncOperation.isDone)
        {
            // While activation is held, Unity stops progress at 0.9 and isDone stays false, so
            // this check is the loop's only way out.
            if (mAsyncOperation.progress >= 0.9f)
            {
                FadeScreen(true, this.gameObject, "AsyncLoadSceneComplete");
                break;
            }

            yield return null;
        }
    }

	//btn_coin에 callback 테스트 하는 함수.
	void onstart()
	{
	}
	void oncomplete()
	{
	}

	void oncompletetarget()
	{
	}
    
	public void NetworkVisible(bool flag)
	{
		// Child of this object, unlike Loading, which lives under the base MonoBehaviour.
		transform.FindChild ("NetworkVisible").gameObject.SetActive (flag);
	}

	public bool isNetworkVisible()
	{
		// activeSelf reports the object's own flag, ignoring inactive parents.
		return transform.FindChild ("NetworkVisible").gameObject.activeSelf;
	}

    #region Show popup and message form

    public void SetMethod(System.Action confirm, System.Action cancel = null)
    {
        // Forwards confirm and cancel handlers to the MessageBox on mMessageBox.
        var messageBox = mMessageBox.GetComponent<MessageBox>();
        messageBox.SetMethod(confirm, cancel);
    }

    public void ShowMessagePopup(MessageTitleType titleType, MessageButtonType buttonType, string message)
    {
        var messageBox = mMessageBox.GetComponent<MessageBox>();
        messageBox.SetMessageView(titleType, buttonType, message);
    }

    /// <summary>
    /// Shorthand for a NOTICE title with an OK button.
    /// </summary>
    public void ShowMessagePopup(string message)
    {
        var messageBox = mMessageBox.GetComponent<MessageBox>();
        messageBox.SetMessageView(MessageTitleType.NOTICE, MessageButtonType.OK, message);
    }

	public void ShowRewardPopup(string rewardType, string message, bool isShadow = true)
	{
		var messageBox = mMessageBox.GetComponent<MessageBox>();
		messageBox.SetRewardView(rewardType, message, isShadow);
	}

    public void HideMessage()
    {
        // Acts only while the box is active; isVisibleMessageBox already returns false for an
        // unassigned box.
        if (isVisibleMessageBox() && mMessageBox != null)
            mMessageBox.GetComponent<MessageBox>().OnCancel();
    }
    GameObject mGo;

    /// <summary>
    /// Waits, then bounces mGo from 1.2 to normal scale over 0.15 seconds; mGo must be assigned
    /// before starting it.
    /// </summary>
    IEnumerator DelayTime(float time)
    {
        yield return new WaitForSeconds(time);

        TweenScale ts = TweenScale.Begin (mGo, 0.15f, Vector3.one);
        ts.from = new Vector3(1.2f, 1.2f, 1.2f);
        ts.method = UITweener.Method.BounceIn;
    }

    public bool isVisibleMessageBox()
    {
        if (mMessageBox == null)
            return false;

        return mMessageBox.gameObject.activeSelf;
    }
    #endregion
    
	#region Get functions
	public DocumentBase GetDocument()
	{
        // Null before any view has been shown, and when the current root has no document.
        if (mCurrentKey == null)
        {
            return null;
        }

		if(mDocumentMap.ContainsKey(mCurrentKey))
		{
			return mDocumentMap[mCurrentKey];
		}
		return null;
	}
	
	public T GetDocument<T>(string name) where T : DocumentBase
	{
		if(mDocumentMap.ContainsKey(name))
		{
			// A stored document of another type makes the cast throw InvalidCastException.
			return (T) mDocumentMap[name];
		}
		return null;
	}
	
	public DocumentBase GetDocument(string name)
	{
		if(mDocumentMap.ContainsKey(name))
		{
			return mDocumentMap[name];
		}
		return null;
	}

	//child일 경우 document는 부모에 있음.
	public DocumentBase GetChildDocument(string name)
	{
		// Looks the name up directly with no parent resolution, so callers pass the parent's name.
		if(mDocumentMap.ContainsKey(name))
		{
			return mDocumentMap[name];
		}
		return null;
	}

    public void CloseView()
    {
        // Deactivates the current root without ViewBase.OnClose, so its mIsEnable stays set;
        // mCurrentKey must be set.
        mRootObject[mCurrentKey].SetActive(false);
    }
	
	#endregion
	
	#region view, object sync
	//현재 root view을 받음
	public ViewBase GetParentView()
	{
		// Updated only by root switches, not by child switches.
		return mCurrentView;
	}
	
	public ViewBase GetChidVView(string childViewName)
	{
		// mCurrentKey must name a registered root, or the indexer throws.
		GameObject currentParent = mRootObject[mCurrentKey];
		if(currentParent != null)
		{
			Transform child = currentParent.transform.FindChild(childViewName);
			if(child != null)
			{
				return child.gameObject.GetComponent(typeof(ViewBase)) as ViewBase;
			}
		}
		return null;
	}
	
	public ViewBase GetChidVViewByPath(string objPath)
	{
		GameObject currentParent = mRootObject[mCurrentKey];
		if(currentParent != null)
		{
			// Walks one path segment at a time, e.g. "Panel/List" finds Panel, then List under it;
			// a missing segment leaves null and the method returns null.
			string[] names = objPath.Split(new char[] {'/'});
			if(names.Length > 0)
			{
				Transform obj = currentParent.transform;
				foreach(string objName in names)
				{
					if(obj != null) obj = obj.FindChild(objName);
				}
				
				if(obj != null)
				{
					return obj.gameObject.GetComponent(typeof(ViewBase)) as ViewBase;
				}
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Overload of Unity's SendMessage that targets a child of the current root by name; a missing
	/// child is ignored.
	/// </summary>
	public void SendMessage(string gameObject, string methodName, object msg)
	{
		GameObject currentParent = mRootObject[mCurrentKey];
		if(currentParent != null)
		{
			Transform target = currentParent.transform.FindChild(gameObject);
			if(target != null) target.SendMessage(methodName, msg);
		}
	}
	#endregion

	//로딩바.
	public void ShowLoading(bool isShow)
	{
		// Loading must be a child of the base MonoBehaviour passed to Initialize.
		GameObject obj = mBaseMonBehaviour.transform.Find("Loading").gameObject;
		if(isShow)
		{
			obj.SetActive(true);
		}
		else
		{
			obj.SetActive(false);
		}
	}

	public MonoBehaviour GetBaseMonoBehaviour()
	{
		return mBaseMonBehaviour;
	}
}
