/*
 * Plays named frame sequences on a UITexture, moving one frame per FPS interval and optionally
 * looping. Awake makes sure a UITexture exists and picks the starting sequence from AnimationName.
 * Update accumulates RealTime.deltaTime and swaps textures, and Play switches sequences by name.
 * onFinished is invoked when a sequence wraps past its last frame and is then cleared.
 */
using UnityEngine;
using System.Collections.Generic;
using System ;

[Serializable]
public class Sequence
{
	public string AnimationName;
	public List<Texture> AnimationTextures = new List<Texture>();
	public int FPS = 30;
	
	public Sequence(string name , List<Texture> list)
	{
		AnimationName = name;
		AnimationTextures = list;
	}
}

public class SequenceAnimation : MonoBehaviour
{
	public delegate void OnFinished();
	
	private bool m_Active = true;
	private int FPS = 30;

	public bool Loop = false;
	public string AnimationName;
	public List<Sequence> Sequences = new List<Sequence>();
	
	private Sequence curAnimation = null;
	private int m_CurAnimationIndex = 0;

	public OnFinished onFinished;
	
	// Use this for initialization
	void Awake () {
		texture = gameObject.GetComponent(typeof(UITexture)) as UITexture;
		if(texture == null)
		{
	    	texture = gameObject.AddComponent(typeof(UITexture)) as UITexture;	
		}
		
		texture.MakePixelPerfect();
		
	    curAnimation = GetAnimation();
			
		AnimationName = curAnimation.AnimationName;
	    FPS = curAnimation.FPS;
	}
	
	void Start () {
	}
	
	private float deltaTime = 0;
    UITexture texture;
	// Update is called once per frame
	void Update () {
	    // Sequences with zero or one texture never advance, and nothing moves outside play mode.
	    if(m_Active && curAnimation != null && curAnimation.AnimationTextures.Count > 1 && UnityEngine.Application.isPlaying && FPS > 0f)
	    {
	    	deltaTime += RealTime.deltaTime;
	    	float rate = 1f / FPS;
	    	
	    	if (rate < deltaTime)
	    	{
	    		// Subtracting one interval instead of zeroing keeps the leftover time, but at most
	    		// one frame advances per Update. At 30 FPS the interval is about 0.033 s, so a
	    		// 0.05 s frame advances one texture and carries about 0.017 s.
	    		deltaTime = (rate > 0f) ? deltaTime - rate : 0f;
	    		if (++m_CurAnimationIndex >= curAnimation.AnimationTextures.Count)
	    		{
	    			m_CurAnimationIndex = 0;
	    			// Playback continues past the last frame only when Loop is set. A non-looping
	    			// sequence keeps its last shown texture, because the texture update below is
	    			// skipped.
	    			m_Active = Loop;

	    			if (onFinished != null)
	    			{
	    				onFinished();
						onFinished = null;
					}
					}

	    		if (m_Active)
	    		{
	    			texture.mainTexture = curAnimation.AnimationTextures[m_CurAnimationIndex];
					texture.MakePixelPerfect();
	    		}
	    	}
	    }
	}
	
	Sequence GetAnimation()
	{
	    // An empty AnimationName selects the first sequence; otherwise this returns the first
	    // sequence with that name, or null when none matches.
	    if (Sequences.Count == 0) return null;
	    
	    Sequence ret = null;
	    if (AnimationName.Equals(string.Empty)&&Sequences.Count>0) 
	    {
		    ret = Sequences[0];
    	    return ret;
	    }
	    
	    foreach(Sequence c in Sequences)
	    {
	    	if(c.AnimationName.Equals(AnimationName))
	    	{
	    		ret = c;
	    		break;
	    	}
	    }
	    
	    return ret;
	}
	
	public bool IsPlaying()
	{
		return m_Active;
	}
	
	public void Play(string name)
	{
		if (name.Equals(string.Empty)) return;
		
		// The inner call finds m_Active false and performs the setup, and the outer call then
		// repeats the same assignments. m_CurAnimationIndex is reset only on this path.
		if(m_Active && !AnimationName.Equals(name)) 
		{
			m_CurAnimationIndex = 0;
		    m_Active = false;
			Play(name);
		}
		
		m_Active = true;
		AnimationName = name;
		
		curAnimation = GetAnimation();
		// An unknown name leaves m_Active true with curAnimation null, which Update treats as
		// nothing to play.
		if(curAnimation == null) return;
		FPS = curAnimation.FPS;
		texture.mainTexture = curAnimation.AnimationTextures[0];
		texture.MakePixelPerfect();	
	}
	
}
