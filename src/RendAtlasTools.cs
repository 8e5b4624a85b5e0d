using System;

using UnityEngine;

/// <summary>
/// Names a texture and the material slot and property on a renderer. Serializable so Unity can edit
/// it in the inspector.
/// </summary>
[System.Serializable]
public class LoTextureMaterial
{
	public string _TextureName;
	public Renderer _Renderer;	
	public int _MaterialIndex;
	public string _MaterialProperty;
	
}

/**
 Description: 
 Data structure for keeping the data about text that is going to be rendered to a 
 RenderTexture.
**/
public class DelayedRenderData
{
	public Camera mCam;
	public GUIText mGuitext;
	public RenderTexture mInTexture;
	public GUITexture mBkgTexture;
	public string mText;
	public TextAlignment mTextAlignment;
	public Color mColor;
	public Font mFont;
	
	public void DoRender()
	{
		mGuitext.text = mText;
		mGuitext.alignment = mTextAlignment;
		// The queued font is assigned first, so the saved color goes to its material.
		mGuitext.font = mFont;
		mGuitext.font.material.color = mColor;
		
		UtUtilities.TextRenderTexture(mCam, mGuitext, mInTexture, mBkgTexture);
		
		// Scene references are dropped after rendering so the pooled entry holds none. Text, color
		// and font stay.
		mInTexture = null;
		mCam = null;
		mGuitext = null;
		mBkgTexture = null;
	}
}

/**
 Description: It is necessary to render text that is going to be used on an textures
 in OnRender if we want to use only 1 camera.
**/
public class GrTextDelayRenderer : MonoBehaviour
{
	void OnPreRender()
	{
		if(mNumDelayedIndex > 0)
		{
			// Every queued entry renders before the camera draws, then the count resets. Entry
			// objects are kept for reuse.
			for(int i = 0;i < mNumDelayedIndex;i++)
			{
				mRenderList[i].DoRender();
			}
			mNumDelayedIndex = 0;
		}
	}
	
	public void AddDelayedRender(Camera cam, GUIText guitext, string intext, TextAlignment textAlignment, RenderTexture inTexture, GUITexture bkgTexture)
	{
		// At most 30 entries per frame. Extra requests are logged and dropped without rendering.
		if(mNumDelayedIndex < mRenderList.Length)
		{
			if(mRenderList[mNumDelayedIndex] == null)
			{
				mRenderList[mNumDelayedIndex] = new DelayedRenderData();
			}
			
			mRenderList[mNumDelayedIndex].mCam = cam;
			mRenderList[mNumDelayedIndex].mGuitext = guitext;
			mRenderList[mNumDelayedIndex].mInTexture = inTexture;
			mRenderList[mNumDelayedIndex].mBkgTexture = bkgTexture;
			mRenderList[mNumDelayedIndex].mText = intext;
			mRenderList[mNumDelayedIndex].mTextAlignment = textAlignment;
			
			//saving the value, for a wierd bug, if saving the reference of the font.material.color and it changes before the 
			mRenderList[mNumDelayedIndex].mColor = guitext.font.material.color;
			
			mRenderList[mNumDelayedIndex].mFont = guitext.font;
	
			mNumDelayedIndex++;
		}
		else
		{
			Debug.LogError("DelayedRender Data overflow");
		}
	}
	
	DelayedRenderData[] mRenderList = new DelayedRenderData[30];
	
	int mNumDelayedIndex = 0;
}
