/*
 * Base for screens that ViewManager opens and closes. mIsEnable records whether OnOpen ran, and
 * only then does a close call the subclass CloseView. Subclasses must return VISIBLE or INVISIBLE
 * from GetInitialVisible; NONE throws.
 */
using UnityEngine;

public abstract class ViewBase : MonoBehaviour
{
	public enum VisibleFlag // visible로 설정할 오브젝트를 지정
	{
		NONE,
		VISIBLE,
		INVISIBLE
	}

	protected VisibleFlag mInitVisibleFlag;
	protected bool mIsEnable = false;

	public abstract void OnUpdate ();
	public abstract void OnUpdate (int flag, params object[] param);
	protected abstract void CloseView ();

	// 첫 사용시 VISIBLE 상태인지 INVISIBLE 상태인지 지정
	protected abstract VisibleFlag GetInitialVisible();

	/// <summary>
	/// Resets to the initial visibility whether or not the view was open, closing it first if it
	/// was.
	/// </summary>
	public void OnCloseByInitVisibleFlag()
	{
		if(mIsEnable)
		{
			CloseView ();
		}

		VisibleFlag flag = GetInitialVisible ();
		if(flag == VisibleFlag.NONE)
			throw new System.ArgumentException("When was the First use You must set InitialFlag in the GetInitialVisible method");
		if(flag == VisibleFlag.VISIBLE)
		{
			this.gameObject.SetActive (true);
		}
		else
		{
			this.gameObject.SetActive (false);
		}

		mIsEnable = false;
	}

	/// <summary>
	/// Does nothing for a view that was never opened.
	/// </summary>
	public void OnClose()
	{
		if(mIsEnable) {
			CloseView ();

			VisibleFlag flag = GetInitialVisible ();
			if(flag == VisibleFlag.NONE)
				throw new System.ArgumentException("When was the First use You must set InitialFlag in the GetInitialVisible method");
			this.gameObject.SetActive (false);

			mIsEnable = false;
		}
	}

	public void OnOpen()
	{
		mIsEnable = true;
		this.gameObject.SetActive(true);
	}
}
