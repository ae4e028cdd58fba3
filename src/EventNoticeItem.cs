/*
 * Shows one notice image and remembers its click link. SetData assigns the texture and, for the
 * notice view, scales it to 374 wide while keeping its aspect ratio. It then sizes the box
 * collider to match, so that GetImgHeight can report the final height for layout.
 */
using UnityEngine;

public class EventNoticeItem : MonoBehaviour
{
    [HideInInspector]
    public string mClickUrl;
    public Vector2 mResize = new Vector2();

    void OnClick()
    {
    }

    public void SetData(Texture2D texture, string clickUrl, bool isNoticeView)
    {
        BoxCollider boxCollider = GetComponent<BoxCollider>();

        UITexture uiTexture = transform.FindChild("Background").GetComponent<UITexture>();
        uiTexture.mainTexture = texture;
        uiTexture.MakePixelPerfect();

        if (isNoticeView)
        {
            Vector2 texSize = new Vector2(uiTexture.width,uiTexture.height);
            // For example, a 748 by 300 texture gives a ratio of 0.5 and a height of 150. The
            // (int) cast drops any fraction.
            float resizeRatio = 374f / texSize.x;
            uiTexture.width = 374;
            float Getheight = texSize.y * resizeRatio;
            uiTexture.height = (int)Getheight;
        }
       
        mResize = new Vector2((float)uiTexture.width, (float)uiTexture.height);
        boxCollider.size = mResize;
        mClickUrl = clickUrl;
    }
    
    public float GetImgHeight()
    {
        return mResize.y;
    }
}
