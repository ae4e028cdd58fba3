/*
 * Picks one item at random, weighting each item by a count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SAProb
{	
	string[] mItemFlags;
	List<string> mItemList = new List<string>() ;
	
	//確率計算のクラス
	public SAProb(string[] itemFlags , int[] ratio)
	{
		if(itemFlags == null || ratio == null || ratio.Length != itemFlags.Length + 1)
		{
			throw new ArgumentNullException();
		}
		
		mItemFlags = itemFlags;
		MakeCoreProb(ratio);
	}
	
	void MakeCoreProb(int[] t)
	{
		for(int i = 0 ; i < mItemFlags.Length ; ++i)
		{
			for(int j = 0 ; j < t[i]; ++j)
				mItemList.Add(mItemFlags[i]);
		}
	}
	
	void Shuffle(List<string> listToShuffle)
	{		
		for(int i = 0 ; i < listToShuffle.Count ; ++i )
		{
			string tempStr = listToShuffle[i];			
			int rnd = UnityEngine.Random.Range(i ,listToShuffle.Count);
			listToShuffle[i] = listToShuffle[rnd];
			listToShuffle[rnd] = tempStr;
		}		
	}
	
	/// <summary>
	/// Shuffles the whole list and returns its first entry, so flags "A" and "B" with weights 3 and
	/// 1 give "A" three times in four. If every weight is zero the list is empty and indexing it
	/// throws.
	/// </summary>
	public string GetProb()
	{
		Shuffle(mItemList);
		return mItemList[0];
	}
}
