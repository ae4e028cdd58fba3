/*
 * Counts elapsed seconds with a background system timer, independent of the game's frame clock. A
 * System.Timers.Timer fires every 1000 ms on a thread-pool thread and adds one to mRealTime. The
 * RealTime property reads or overwrites that count under the same lock.
 */
using UnityEngine;


	/// <summary>
	/// システムクロックからリアルタイムに秒数を取得します。
	/// </summary>
	public class RealTimer : MonoBehaviour
	{
		private System.Timers.Timer mSystemTimer;
		private float mRealTime;
		private readonly object mLock = new object();

		// インスタンスへの参照
		private static RealTimer mInstance = null;

		// 共有インスタンスへのアクセス
		public static RealTimer Instance
		{
			get
			{
				// Searches the scene on every access and creates a new object named RealTimer when
				// none is found.
				mInstance = FindObjectOfType( typeof( RealTimer ) ) as RealTimer ;
				
				// 見つからなければ新規作成する
				if( mInstance == null )
				{
					mInstance = new GameObject( "RealTimer" ).AddComponent< RealTimer >() ;
				}
				return mInstance ;
			}
		}
		
		
		// Use this for initialization
		void Awake ()
		{
			DontDestroyOnLoad( this ) ;

			mSystemTimer = new System.Timers.Timer(1000) ;
		    mSystemTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnTimer);
			mSystemTimer.Start();
		}

		/// <summary>
		/// Stopping and closing the timer ends the background increments, and clearing mInstance
		/// drops the static reference.
		/// </summary>
		void OnApplicationQuit()
		{
			if(mSystemTimer != null)
			{
				mSystemTimer.Stop() ;
				mSystemTimer.Close() ;
			}
			mSystemTimer = null ;
			mInstance = null ;
		}

		private void OnTimer(object source, System.Timers.ElapsedEventArgs e)
	    {
			// The count grows only in whole seconds, so RealTime reads 0, 1, 2 and so on from
			// Awake or from the last value set.
			lock(mLock) ++mRealTime ;
	    }

		public float RealTime
		{
			get { lock(mLock) return mRealTime ; }
			set { lock(mLock) mRealTime = value ; }
		}
	}
